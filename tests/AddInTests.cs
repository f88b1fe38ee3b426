/*
 * Tests ClassDbGetSet against a seeded database. Each test gets a new instance, whose constructor
 * reloads the settings, moves FilesFolder to a fresh temp folder, and truncates and reseeds the
 * tables. The Sql helper reads and changes that database directly through Npgsql. Calls that may
 * show message boxes run inside MessageBoxCloser, and the tests assert on the texts it returns.
 * Because ClassPubVars is shared static state, each test depends on the constructor to undo what
 * earlier tests changed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DocitOutlookAddIn;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;
using Npgsql;
using Xunit;

// The add-in's jobs through ClassDbGetSet, against the SQL Server stand-in (tests/Settings.ini's database).
public class AddInTests
{
    private readonly ClassDbGetSet db = new ClassDbGetSet();
    /// <summary>
    /// xUnit builds one instance per test, so each test files documents into its own empty folder.
    /// </summary>
    private readonly string files = NewFolder();
    /// <summary>
    /// The ribbon test reads Settings.ini again, which sets FilesFolder back to this path instead
    /// of the temp folder.
    /// </summary>
    private const string IniFilesFolder = "/tmp/DocitTestFiles"; // tests/Settings.ini's FilesFolder

    public AddInTests()
    {
        SetInstallPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSettings"));
        // Reloading also restores ConnStr and the other settings that earlier tests overwrote.
        Assert.True(db.CheckSettingsINIFile());
        // Must come after the settings are read, since reading them sets FilesFolder from the ini
        // file.
        ClassPubVars.FilesFolder = files;
        // The tables are emptied before the seed runs, so every test starts from the same rows and
        // from document number 1.
        Sql("TRUNCATE Users, Cards, CardFiles, FilesFolders, Docs, DocAccessHistory, Kind_DocStatus;"
            + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleData.sql")));
    }

    private static string NewFolder()
    {
        // The "N" format gives 32 hex digits without hyphens, so each folder name is new.
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "docit-" + Guid.NewGuid().ToString("N"))).FullName;
    }

    private static void SetInstallPath(string folder)
    {
        // CheckSettingsINIFile looks for Settings.ini in the folder stored in this value, as the
        // settings tests show.
        Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"SOFTWARE\Sybebex\Docit").SetValue("InstallPath", folder);
    }

    private static object Sql(string sql, params object[] values)
    {
        // Opens and disposes a connection on each call. Parameters are named p0, p1 and so on,
        // written @p0 in the SQL. count(*) comes back as a long, hence the 1L in the assertions.
        using (NpgsqlConnection cn = new NpgsqlConnection("Host=localhost;Username=docit;Password=docit;Database=DocitTest"))
        {
            cn.Open();
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
            return cmd.ExecuteScalar();
        }
    }

    // Files a document the way the add-in does.
    private void FileDocument(string folder, string name, string content)
    {
        // A fresh source folder lets the name be anything, including quotes, without clashing with
        // other files.
        string source = Path.Combine(NewFolder(), name);
        File.WriteAllText(source, content);
        // Wrapped so that any message box the copy shows is closed instead of blocking the test.
        MessageBoxCloser.Run(() => Assert.True(db.CopyFileToDestFolder(ClassPubVars.ConnStr, 1, 0, 1, 1, source, folder, false, false)));
    }

    // The ribbon button's arguments for an open mail with attachments a.txt and b.txt.
    private static RibbonControlEventArgs OpenMail()
    {
        // Index 0 in the attachment list is a.txt and index 1 is b.txt; the tests check index 1,
        // so only b.txt is filed.
        string source = NewFolder();
        File.WriteAllText(Path.Combine(source, "a.txt"), "aaa");
        File.WriteAllText(Path.Combine(source, "b.txt"), "bbb");
        MailItem mail = new MailItem();
        mail.Attachments.Add(Path.Combine(source, "a.txt"));
        mail.Attachments.Add(Path.Combine(source, "b.txt"));
        return new RibbonControlEventArgs(new RibbonControl(new Inspector(mail)));
    }

    [Fact]
    public void Settings_ConnectionInBothForms()
    {
        // Built from tests/Settings.ini, which gives a user and password, so it takes the
        // SQL-login form.
        Assert.Equal(@"Data Source = localhost\SQLEXPRESS; Initial Catalog = DocitTest; User Id ='docit'; Password ='docit';", ClassPubVars.ConnStr);
        string folder = NewFolder();
        // An ini file with server, instance and database but no user gives the integrated-security
        // form, with server and instance joined by a backslash.
        File.WriteAllText(Path.Combine(folder, "Settings.ini"), "[SqlServer]\nServerName=db1\nSqlInstance=SQLEXPRESS\n[DataBase]\nDataBaseName=Docit\n[Folders]\nFilesFolder=/srv/files\n");
        SetInstallPath(folder);
        Assert.True(db.CheckSettingsINIFile());
        Assert.Equal(@"Server=db1\SQLEXPRESS;Integrated security=SSPI;DataBase=Docit;", ClassPubVars.ConnStr);
        Assert.Equal("/srv/files", ClassPubVars.FilesFolder);
    }

    [Fact]
    public void Settings_MissingFileOrConnectionShowsMessage()
    {
        string folder = NewFolder();
        // The folder has no Settings.ini yet, so the check shows a message and returns false.
        SetInstallPath(folder);
        bool ok = true;
        Assert.Contains("לא קיים קובץ הגדרת Settings.ini", MessageBoxCloser.Run(() => ok = db.CheckSettingsINIFile()));
        Assert.False(ok);
        File.WriteAllText(Path.Combine(folder, "Settings.ini"), "[SqlServer]\nServerName=db1\n");
        // Cleared so that the value from the constructor cannot carry over and hide the failure of
        // a file that gives only a server name.
        ClassPubVars.ConnStr = "";
        Assert.Contains("ישנה בעיה בהגדרת החיבור", MessageBoxCloser.Run(() => ok = db.CheckSettingsINIFile()));
        Assert.False(ok);
    }

    [Fact]
    public void Login_RightPasswordSetsUser_OthersShowMessage()
    {
        bool ok = false;
        // A correct password shows no message and fills the user fields.
        Assert.Equal("", MessageBoxCloser.Run(() => ok = db.GetUserInfo("dana", "1234")));
        Assert.True(ok);
        Assert.Equal("Dana Levi", ClassPubVars.UserFullName);
        Assert.Equal(1, ClassPubVars.UserNum);
        // A wrong password and an unknown user show different messages.
        Assert.Contains("סיסמה שגויה", MessageBoxCloser.Run(() => ok = db.GetUserInfo("dana", "4321")));
        Assert.False(ok);
        Assert.Contains("שם משתמש זה לא קיים", MessageBoxCloser.Run(() => ok = db.GetUserInfo("nobody", "1234")));
        Assert.False(ok);
        // No built-in password opens another user's account, nor a built-in account while none is set.
        Assert.Contains("סיסמה שגויה", MessageBoxCloser.Run(() => ok = db.GetUserInfo("dana", "MASTER_PASSWORD_PLACEHOLDER")));
        Assert.False(ok);
        Assert.Contains("שם משתמש זה לא קיים", MessageBoxCloser.Run(() => ok = db.GetUserInfo("devadmin", "MASTER_PASSWORD_PLACEHOLDER")));
        Assert.False(ok);
        // No failed attempt sets the admin flag.
        Assert.False(ClassPubVars.ImAdmin);
        // With a programmer name and password set, that pair logs in with admin rights even though
        // it is not a seeded user.
        ClassPubVars.ProgrammerUserName = "dev";
        ClassPubVars.ProgrammerPassword = "5ecret";
        Assert.True(db.GetUserInfo("dev", "5ecret") && ClassPubVars.ImAdmin);
        // Pointing ConnStr at a missing database makes the login fail with a connection message;
        // the next constructor restores the string.
        ClassPubVars.ConnStr = ClassPubVars.ConnStr.Replace("DocitTest", "NoSuchDatabase");
        Assert.StartsWith("Database Connection Error", MessageBoxCloser.Run(() => ok = db.GetUserInfo("dana", "1234")));
        Assert.False(ok);
    }

    [Fact]
    public void Tree_CardsFilesAndFolders()
    {
        string cardFile = files + @"\Alpha\Contracts";
        Directory.CreateDirectory(cardFile + @"\Empty");
        Directory.CreateDirectory(cardFile + @"\Letters");
        // The Letters path is taken as the file system lists it, so the FilesFolders row and the
        // expected Tag use exactly that text.
        string letters = Array.Find(Directory.GetDirectories(cardFile), d => d.EndsWith("Letters"));
        File.WriteAllText(letters + @"\offer.txt", "offer");
        // Gives Letters a description, a colour and therefore a bold node; Empty has no row.
        Sql("INSERT INTO FilesFolders VALUES (1, 1, @p0, 'מכתבים', 'Yellow', 0)", db.GetFileFolderWithoutRoot(files, letters));

        TreeView tv = new TreeView();
        db.FillFilesTabs(ClassPubVars.ConnStr, tv, "", -1, -1);
        // The seed holds two cards. Card nodes carry an int Tag, card file nodes carry their
        // number as a string, and the second card's first card file is Letters.
        Assert.Equal(2, tv.Nodes.Count);
        Assert.Equal("Alpha", tv.Nodes[0].Text);
        Assert.Equal(1, tv.Nodes[0].Tag);
        Assert.Equal(new[] { "Contracts", "Invoices" }, new[] { tv.Nodes[0].Nodes[0].Text, tv.Nodes[0].Nodes[1].Text });
        Assert.Equal("2", tv.Nodes[0].Nodes[1].Tag);
        Assert.Equal("Letters", tv.Nodes[1].Nodes[0].Text);
        TreeNode contracts = tv.Nodes[0].Nodes[0];
        Assert.Equal(2, contracts.Nodes.Count);
        // A folder without a FilesFolders row keeps its own name in plain type and comes before
        // Letters.
        Assert.False(contracts.Nodes[0].NodeFont.Bold);
        TreeNode lettersNode = contracts.Nodes[1];
        // A folder with a row has its full path as Tag, its description as text, the row's colour
        // as background, and bold type.
        Assert.Equal(letters, lettersNode.Tag);
        Assert.Equal("מכתבים", lettersNode.Text);
        Assert.Equal(Color.Yellow, lettersNode.BackColor);
        Assert.True(lettersNode.NodeFont.Bold);
    }

    [Fact]
    public void FolderDocuments_RowsAndColumns()
    {
        string folder = files + @"\Alpha\Contracts";
        FileDocument(folder, "offer.pdf", "offer");
        FileDocument(folder, "bill.txt", "bill");
        ListView lv = new ListView();
        db.MakeDocsListView(lv, "Details");
        string relativePath = db.GetFileFolderWithoutRoot(files, new DirectoryInfo(folder).FullName);
        // The return value is the number of rows listed: 2 for card file 1, and 0 for card file 2
        // in the same folder, which holds nothing.
        Assert.Equal(2, db.FillListViewWithDocs(lv, 1, 1, relativePath, folder, 0, 0, "Details", false, new ImageList(), IntPtr.Zero));
        ListViewItem item = lv.Items[0];
        Assert.Equal("offer.pdf", item.Text);
        Assert.Equal(DateTime.Now.Year.ToString(), item.SubItems[1].Text);
        Assert.Equal(DateTime.Now.Month.ToString(), item.SubItems[2].Text);
        // "offer" is 5 bytes: under 1024, so no unit step is taken and "0.##" prints 5.
        Assert.Equal("5 bytes", item.SubItems[3].Text);
        // The type column drops the dot, while the image key keeps it and is lower case.
        Assert.Equal("pdf", item.SubItems[4].Text);
        Assert.Equal("חדש", item.SubItems[6].Text);
        Assert.Equal(DateTime.Now.ToShortDateString(), item.SubItems[7].Text);
        Assert.Equal("Dana Levi", item.SubItems[8].Text);
        Assert.Equal("1", item.SubItems[10].Text);
        Assert.Equal(".pdf", item.ImageKey);
        Assert.Equal("bill.txt", lv.Items[1].Text);
        Assert.Equal(0, db.FillListViewWithDocs(lv, 1, 2, relativePath, folder, 0, 0, "Details", false, new ImageList(), IntPtr.Zero));
    }

    [Fact]
    public void AllDocuments_ThirteenColumnsWithCardFileAndUsers()
    {
        FileDocument(files + @"\Alpha\Contracts", "offer.pdf", "offer");
        // Status 2 shows as the handled text with a light green row. The history row supplies the
        // change date and the user who made the change in columns 10 and 11.
        Sql("UPDATE Docs SET DocStatus = 2; INSERT INTO DocAccessHistory VALUES (1, 1, 2, '2026-03-04 10:20:00')");
        ListView lv = new ListView();
        // Thirteen columns must exist before filling, since the fill writes that many values per
        // row.
        for (int i = 0; i < 13; i++) lv.Columns.Add("c" + i);
        db.FillFilesListView_SqlQuery(lv, "*", "Docs", "", "RecNum", files, false, "Details", new ImageList(), IntPtr.Zero);
        string[] row = new string[13];
        for (int i = 0; i < 13; i++) row[i] = lv.Items[0].SubItems[i].Text;
        string relativePath = db.GetFileFolderWithoutRoot(files, new DirectoryInfo(files + @"\Alpha\Contracts").FullName);
        // The month/year column is not zero-padded, and an empty description stays empty.
        Assert.Equal(new[] { "offer.pdf", relativePath, "pdf", "Alpha", "Contracts", DateTime.Now.Month + "/" + DateTime.Now.Year, "",
            "טופל", DateTime.Now.ToShortDateString(), "Dana Levi", new DateTime(2026, 3, 4, 10, 20, 0).ToString(), "Dana Levi", "1" }, row);
        Assert.Equal(Color.LightGreen, lv.Items[0].BackColor);
    }

    [Fact]
    public void SaveAttachments_CheckedOnesFiledAndRecorded()
    {
        MessageBoxCloser.Run(() => Assert.True(db.GetUserInfo("dana", "1234")));
        RibbonControlEventArgs e = OpenMail();
        CheckedListBox list = new CheckedListBox();
        list.Items.Add("a.txt");
        list.Items.Add("b.txt");
        string folder = files + @"\Alpha\Contracts\Letters";
        string temp = NewFolder();
        int saved = -1;

        // With nothing checked, nothing is saved and the count is 0.
        Assert.Contains("לא סומנו קבצים", MessageBoxCloser.Run(() => saved = db.SaveAttachmentsToDocitCardFile(e, list, 1, 1, folder, temp, false)));
        Assert.Equal(0, saved);

        // Only b.txt is checked.
        list.SetItemChecked(1, true);
        Assert.Contains("נשמרו 1/2 בהצלחה", MessageBoxCloser.Run(() => saved = db.SaveAttachmentsToDocitCardFile(e, list, 1, 1, folder, temp, false)));
        Assert.Equal(1, saved);
        Assert.Equal("bbb", File.ReadAllText(Path.Combine(files, "Alpha", "Contracts", "Letters", "b.txt")));
        Assert.False(File.Exists(Path.Combine(files, "Alpha", "Contracts", "Letters", "a.txt")));
        // The name and type are stored apart, without the dot, and the document belongs to user 1
        // with user 1 alone on its access list.
        Assert.Equal(1L, Sql("SELECT count(*) FROM Docs WHERE DocNum = 1 AND C_NUM = 1 AND FileNum = 1 AND FileName = 'b' AND FileType = 'txt' AND UserNum = 1 AND UsersAccessList = '1'"));
        Assert.Equal(1L, Sql("SELECT count(*) FROM DocAccessHistory WHERE DocNum = 1 AND UserNum = 1 AND Action = 1"));
        // Saving into a folder with no row creates one, with the folder name as description and
        // the path relative to the root, with backslashes.
        Assert.Equal("Letters", Sql("SELECT Description FROM FilesFolders WHERE C_NUM = 1 AND FileNum = 1 AND FolderPath = @p0", @"Alpha\Contracts\Letters"));

        // Saving again without replace finds the file already there, saves nothing, and adds no
        // Docs row.
        string shown = MessageBoxCloser.Run(() => saved = db.SaveAttachmentsToDocitCardFile(e, list, 1, 1, folder, temp, false));
        Assert.Contains("קיים ! נסה לשנות את שם הקובץ", shown);
        Assert.Contains("לא נשמר אף קובץ מצורף", shown);
        Assert.Equal(0, saved);
        Assert.Equal(1L, Sql("SELECT count(*) FROM Docs"));

        // A quote in the name or extension is a value like any other.
        FileDocument(folder, "O'Neil.t'x", "q");
        // The quotes are doubled only in this check's SQL literal; the stored name and type keep
        // single quotes. DocNum 2 follows the earlier document.
        Assert.Equal(1L, Sql("SELECT count(*) FROM Docs WHERE DocNum = 2 AND FileName = 'O''Neil' AND FileType = 't''x'"));
    }

    [Fact]
    public void RibbonButton_LogsInAndSavesTheCheckedAttachment()
    {
        // Removed so that only files from this run can be found there.
        if (Directory.Exists(IniFilesFolder)) Directory.Delete(IniFilesFolder, true);
        string shown = "";
        bool saving = false;
        int logins = 0;
        string[] listed = null;
        // A Forms timer ticks on the UI thread, including inside the modal loops of the dialogs.
        // Each tick acts on the topmost open form.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, ev) =>
        {
            Form f = Application.OpenForms[Application.OpenForms.Count - 1];
            // Only the first login dialog is filled in; a second one would fall through to the
            // modal branch and be closed.
            if (f is FormLogin && logins++ == 0)
            {
                f.Controls["txtUserName"].Text = "dana";
                f.Controls["txtPassword"].Text = "1234";
                ((Button)f.Controls["btnOK"]).PerformClick();
            }
            else if (f is FormSaveAttachments)
            {
                // Keeps later ticks from starting the save a second time while the form is still
                // open.
                if (saving) return;
                saving = true;
                TreeView tv = (TreeView)f.Controls["tvFiles"];
                // Selects the first card file of the first card, so the attachment is saved into
                // that card file's own folder.
                tv.SelectedNode = tv.Nodes[0].Nodes[0];
                ((CheckedListBox)f.Controls["chkAttachments"]).SetItemChecked(1, true);
                // Saved after this tick: the timer does not tick again while its handler runs.
                f.BeginInvoke((Action)(() =>
                {
                    try
                    {
                        ((Button)f.Controls["btnSave"]).PerformClick();
                        ListView.ListViewItemCollection docs = ((ListView)f.Controls["lvDocs"]).Items, allDocs = ((ListView)f.Controls["lvAllDocs"]).Items;
                        // Records both lists after the save, taking the first row's text in each.
                        listed = new[] { docs.Count + " " + docs[0].Text, allDocs.Count + " " + allDocs[0].Text };
                    }
                    finally { f.Close(); }
                }));
            }
            else if (f.Modal)
            {
                // Any other modal form is a message box: its caption is collected and it is
                // closed.
                shown += f.Text;
                f.Close();
            }
        };
        timer.Start();
        // Returns only once the timer has driven the login and save forms to close.
        new RibbonDocit().btnSaveAttachments_Click(null, OpenMail());
        timer.Dispose();
        // Exactly one message box appeared, the one that reports the save.
        Assert.Equal("שמירת קבצים מצורפים", shown);
        // Each list holds only b.txt, since the tables were emptied before this test.
        Assert.Equal(new[] { "1 b.txt", "1 b.txt" }, listed);
        // The card file folder is built from the FilesFolder in tests/Settings.ini, not from the
        // test's temp folder.
        Assert.Equal("bbb", File.ReadAllText(IniFilesFolder + "/Alpha/Contracts/b.txt"));
        Assert.False(File.Exists(IniFilesFolder + "/Alpha/Contracts/a.txt"));
    }
}
