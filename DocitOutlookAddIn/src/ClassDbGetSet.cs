/*
 * Loads SQL Server connection settings from an INI file whose folder comes from the registry,
 * checks user logins, and builds Windows Forms views of cards, their files, the folders on disk
 * and the document rows in the Docs table. It also saves selected attachments of the open mail
 * item into a card file's folder and records each one in the database. All methods share state
 * through the static ClassPubVars. CheckSettingsINIFile has to run first so that InitParams can
 * set ConnStr and FilesFolder, which later methods read directly. Saving an attachment runs
 * through SaveAttachmentsToDocitCardFile, then SaveMailItem (which writes to a temp folder), then
 * CopyFileToDestFolder (folder record, Docs row, history row, file copy). The tree is built by
 * FillFilesTabs, which calls GetCardFilesNode for each card, then GetCardFileFolders and the
 * recursive GetDirectoriesToTreeNode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Office.Tools.Ribbon;
using SlimDbFunc;
using SlimStrings;
using SlimGraphics;
using SlimIOFiles;

namespace DocitOutlookAddIn
{
    public class ClassDbGetSet
    {

        private ClassDB CDB = new ClassDB();
        private ClassStringFunc CCS = new ClassStringFunc();
        private ClassImages CI = new ClassImages();
        private ClassFiles CF = new ClassFiles();
        public string GetClickOnceLocation()
        {
            System.Reflection.Assembly MyAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            Uri CodeBaseUri = new Uri(MyAssembly.CodeBase);
            string AssemblyFolder = System.IO.Path.GetDirectoryName(CodeBaseUri.LocalPath);
            return AssemblyFolder;
        }
        public bool CheckSettingsINIFile()
        {
            bool res = false;
            // Stored before any check, so the folder is known even when the settings check fails.
            ClassPubVars.ClickOnceLocation = GetClickOnceLocation();
            // The install path is read from HKEY_CLASSES_ROOT. When the key is missing,
            // inifilepath stays empty and the INI path becomes "\Settings.ini" on the current
            // drive root.
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"SOFTWARE\Sybebex\Docit");
            string inifilepath = ""; if (regkey != null) { inifilepath = regkey.GetValue("InstallPath").ToString(); }
            // For example, InstallPath C:\Prog gives C:\Prog\Settings.ini.
            ClassPubVars.inifilename = inifilepath + @"\" + "Settings.ini";
            // The method returns true only when the INI file exists and InitParams leaves a
            // non-empty ConnStr. Every other path shows a message and returns false.
            if (System.IO.File.Exists(ClassPubVars.inifilename) == true)
            {
                InitParams();
                if (ClassPubVars.ConnStr != "")
                {
                    res = true;
                }
                else
                {
                    MessageBox.Show("ישנה בעיה בהגדרת החיבור לתוכנת Docit ! נסה לסדר ההגדרה קודם.", "קובץ הגדרת תוכנת Docit", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
            }
            else { MessageBox.Show("לא קיים קובץ הגדרת Settings.ini לתוכנת Docit !", "קובץ הגדרת תוכנת Docit", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading); }
            return res;
        }
        /// <summary>
        /// Copies the INI values into ClassPubVars and builds ConnStr from them. ConnStr is
        /// assigned only when server, instance and database name are all present.
        /// </summary>
        public void InitParams()
        {
            SlimIni.IniFile IniFile = new SlimIni.IniFile(ClassPubVars.inifilename);

            ClassPubVars.ServerName = IniFile.IniReadValue("SqlServer", "ServerName");
            ClassPubVars.SqlInstance = IniFile.IniReadValue("SqlServer", "SqlInstance");
            ClassPubVars.DataBaseName = IniFile.IniReadValue("DataBase", "DataBaseName");
            ClassPubVars.SqlUserName = IniFile.IniReadValue("SqlServer", "UserName");
            ClassPubVars.SqlPassword = IniFile.IniReadValue("SqlServer", "Password");
            ClassPubVars.DataBaseFolder = IniFile.IniReadValue("DataBase", "DataBaseFolder");
            ClassPubVars.MainFolder = IniFile.IniReadValue("Folders", "MainFolder");
            ClassPubVars.ScanFolder = IniFile.IniReadValue("Folders", "ScanFolder");
            // LastFolder does not come from the INI. It starts at the user's Documents folder.
            ClassPubVars.LastFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ClassPubVars.FilesFolder = IniFile.IniReadValue("Folders", "FilesFolder");
            ClassPubVars.ProgrammerUserName = IniFile.IniReadValue("Programmer", "UserName");
            ClassPubVars.ProgrammerPassword = IniFile.IniReadValue("Programmer", "Password");
            if (ClassPubVars.ServerName != "" && ClassPubVars.SqlInstance != "" && ClassPubVars.DataBaseName != "")
            {
                // For example, ServerName SRV and SqlInstance SQLEXPRESS give SRV\SQLEXPRESS.
                ClassPubVars.SqlFullName = ClassPubVars.ServerName + @"\" + ClassPubVars.SqlInstance;
                // Windows integrated security is used only when both user name and password are
                // empty. If either one is set, a SQL login string is built, with the missing part
                // left empty.
                if (ClassPubVars.SqlUserName == "" && ClassPubVars.SqlPassword == "")
                {
                    ClassPubVars.ConnStr = "Server=" + ClassPubVars.SqlFullName + ";Integrated security=SSPI;DataBase=" + ClassPubVars.DataBaseName + ";";
                }
                else
                {
                    ClassPubVars.ConnStr = @"Data Source = " + ClassPubVars.SqlFullName + @"; Initial Catalog = " + ClassPubVars.DataBaseName + @"; User Id ='" + ClassPubVars.SqlUserName + @"'; Password ='" + ClassPubVars.SqlPassword + @"';";
                }
            }
        }
        /// <summary>
        /// Returns true and fills the user fields in ClassPubVars when the login matches. The
        /// programmer account from the INI is checked first and needs no database. Otherwise the
        /// first Users row with that UserName is compared by exact string match of the Password
        /// column.
        /// </summary>
        public Boolean GetUserInfo(string UserName, string UserPass)
        {
            Boolean res = false;
            // A non-empty programmer password is required, so an empty INI entry turns this
            // shortcut off.
            if (ClassPubVars.ProgrammerPassword != "" && UserName == ClassPubVars.ProgrammerUserName && UserPass == ClassPubVars.ProgrammerPassword)
            {
                ClassPubVars.ImAdmin = true;
                // The programmer login gets type 9 and admin rights without touching the database
                // or UserNum.
                ClassPubVars.UserType = 9;
                ClassPubVars.UserFullName = "Programmer";
                return true;
            }
            SqlConnection CN = null;
            try
            {
                CN = new SqlConnection(ClassPubVars.ConnStr);
                CN.Open();
                // The user name is sent as a parameter; a null name is sent as an empty string.
                SqlCommand UserCmd = new SqlCommand("select * from Users where UserName = @UserName", CN);
                UserCmd.Parameters.AddWithValue("@UserName", UserName ?? "");
                SqlDataAdapter da = new SqlDataAdapter(UserCmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    if (UserPass == dr["Password"].ToString())
                    {
                        // Byte.TryParse writes 0 into the static field when the value is not a
                        // number in 0 to 255.
                        Byte.TryParse(dr["UserNum"].ToString(), out ClassPubVars.UserNum);
                        ClassPubVars.UserName = dr["UserName"].ToString();
                        ClassPubVars.UserPassword = dr["Password"].ToString();
                        Byte.TryParse(dr["UserType"].ToString(), out ClassPubVars.UserType);
                        ClassPubVars.UserPermitions = dr["UserPermits"].ToString();
                        ClassPubVars.UserFullName = dr["Name"].ToString() + " " + dr["Family"].ToString();
                        ClassPubVars.ImAdmin = false;
                        // User types 8 and 9 are the admin types; every other type clears ImAdmin.
                        if (ClassPubVars.UserType == 8 || ClassPubVars.UserType == 9) { ClassPubVars.ImAdmin = true; }
                        res = true;
                    }
                    else
                    {
                        MessageBox.Show("סיסמה שגויה ! נסה שוב .", "סיסמת משתמש", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                }
                else
                {
                    MessageBox.Show("שם משתמש זה לא קיים במערכת ! נסה שוב . ", "שם משתמש", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
            }
            catch (Exception e)
            {
                // Any connection or query error shows its message, and the method returns false.
                MessageBox.Show(e.Message, "Database Connection Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            finally { if (CN != null) CN.Close(); }
            return res;
        }
        /// <summary>
        /// Clears the tree and adds one node per Cards row. ConditionStr is appended after "(1=1)"
        /// here and also to the CardFiles query, so it must be empty or start with " And" and be
        /// valid for both tables. Passing -1 for C_Num or F_Num means no filter on that number.
        /// </summary>
        public void FillFilesTabs(string conStr, TreeView tv, string ConditionStr, int C_Num, int F_Num)
        {
            tv.Nodes.Clear();
            SqlConnection CN = new SqlConnection(conStr);
            // A second connection is needed because the open data reader keeps CN busy.
            // GetCardFilesNode opens and closes CN2 once for each card.
            SqlConnection CN2 = new SqlConnection(conStr);
            CN.Open();
            string sqlstr = "select C_NUM,CardName from Cards Where (1=1) " + ConditionStr;
            if (C_Num != -1) sqlstr += " And C_Num =" + C_Num;
            sqlstr = sqlstr + " order by C_NUM asc";
            SqlCommand mycomd = new SqlCommand(sqlstr, CN);
            SqlDataReader SDR = mycomd.ExecuteReader();
            int MyClientNum = 0;
            string CardName = "";
            if (SDR.HasRows)
            {
                Cursor.Current = Cursors.WaitCursor;
                while (SDR.Read())
                {
                    // Rows with a null C_NUM get no node.
                    if (SDR.IsDBNull(0) == false)
                    {
                        MyClientNum = -1; int.TryParse(SDR["C_NUM"].ToString(), out MyClientNum);
                        CardName = SDR["CardName"].ToString();
                        TreeNode tn = GetCardFilesNode(tv, CN2, ConditionStr, MyClientNum, CardName, F_Num);
                        if (tn != null)
                        {
                            // Numbered cards get image 0. A card number of -1 gets the folder
                            // images 2 and 3.
                            if (MyClientNum != -1) { tn.ImageIndex = 0; tn.SelectedImageIndex = 0; }
                            else { tn.ImageIndex = 2; tn.SelectedImageIndex = 3; }
                            tv.Nodes.Add(tn);
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
                // Uses the last card number read. When a card was shown, the first card and its
                // first file are expanded; with C_Num=5 that is the one requested card.
                if (MyClientNum != -1)
                {
                    if (tv.Nodes.Count > 0)
                    {
                        tv.Nodes[0].Expand();
                        if (tv.Nodes[0].Nodes.Count > 0) { tv.Nodes[0].Nodes[0].Expand(); }
                    }
                }
            }
            CN.Close(); CN2.Close();
        }
        /// <summary>
        /// Builds one card node whose children are file nodes. Each child carries its FileNum as a
        /// string Tag and its disk folder subtree. The card node's Tag holds CardNum as an int.
        /// Condition is glued straight after the card number, so it must start with a space, e.g. "
        /// And X=1".
        /// </summary>
        private TreeNode GetCardFilesNode(TreeView tv, SqlConnection CN, string Condition, int CardNum, string CardName, int MyFileNum)
        {
            TreeNode RetNode = null;
            TreeNode[] SubNodes;
            if (CN.State == ConnectionState.Closed) CN.Open();
            string sqlstr = "select * from CardFiles where C_NUM =" + CardNum + Condition;
            if (MyFileNum != -1) { sqlstr += " And FileNum =" + MyFileNum; }
            // File nodes are ordered by FileRefNum, not FileNum.
            sqlstr = sqlstr + " order by FileRefNum asc";
            SqlDataAdapter da = new SqlDataAdapter(sqlstr, CN);
            DataTable dt = new DataTable();
            da.Fill(dt);
            int MyFileNumber = 0; string MyFileRefNum = ""; string MyFileName = "";
            if (dt.Rows.Count > 0)
            {
                SubNodes = new TreeNode[dt.Rows.Count];
                for (int k = 0; k < dt.Rows.Count; k++)
                {
                    MyFileNumber = 0; MyFileRefNum = "";
                    if (dt.Rows[k]["FileNum"] != null) int.TryParse(dt.Rows[k]["FileNum"].ToString(), out MyFileNumber);
                    if (dt.Rows[k]["FileRefNum"] != null) { MyFileRefNum = dt.Rows[k]["FileRefNum"].ToString(); }
                    if (dt.Rows[k]["FileName"] != null) { MyFileName = dt.Rows[k]["FileName"].ToString(); }
                    SubNodes[k] = new TreeNode(MyFileName);
                    SubNodes[k].Tag = MyFileNumber.ToString();
                    SubNodes[k].ImageIndex = 1; SubNodes[k].SelectedImageIndex = 1;
                    // Each file node is filled from disk under FilesFolder\CardName\FileName using
                    // ClassPubVars.ConnStr, not the CN passed in.
                    GetCardFileFolders(tv, SubNodes[k], ClassPubVars.ConnStr, "FilesFolders", CardNum, MyFileNumber, ClassPubVars.FilesFolder);
                }
                // The children are attached when the card node is created.
                if (SubNodes != null) RetNode = new TreeNode(CardName, SubNodes);
            }
            else { RetNode = new TreeNode(CardName); }
            RetNode.Tag = CardNum;
            // The card icon depends on the file filter: image 0 when one file was requested,
            // folder images otherwise.
            if (MyFileNum != -1) { RetNode.ImageIndex = 0; RetNode.SelectedImageIndex = 0; }
            else { RetNode.ImageIndex = 2; RetNode.SelectedImageIndex = 3; }
            CN.Close();
            return RetNode;
        }
        /// <summary>
        /// Finds the card name and the card file name from their numbers to rebuild the folder
        /// path, then adds that folder's subtree. For example, root D:\Files, card CardA and file
        /// File1 give D:\Files\CardA\File1. If either number is 0, the root folder itself is
        /// scanned.
        /// </summary>
        public void GetCardFileFolders(TreeView tv, TreeNode CardFileNode, string conStr, string TableName, int CardNum, int FileNum, string RootFolder)
        {
            SqlConnection CN = new SqlConnection(conStr);
            string MyCardName = CDB.GetOneFieldByCondition(CN, "Cards", "CardName", "C_NUM=" + CardNum);
            string MyCardFileName = CDB.GetOneFieldByCondition(CN, "CardFiles", "FileName", "C_NUM=" + CardNum + " And FileNum =" + FileNum);
            string FilePath = "";
            if (CardNum != 0 && FileNum != 0)
            {
                FilePath = RootFolder + @"\" + MyCardName + @"\" + MyCardFileName;
            }
            else FilePath = RootFolder;
            GetDirectoriesToTreeNode(tv, CardFileNode, FilePath, conStr, TableName, CardNum, FileNum);
        }
        /// <summary>
        /// Recursively adds one node per subdirectory of path, sorted by full path string. An empty
        /// or missing path adds nothing. Each node's Tag is its full directory path. Its text and
        /// back colour come from the FilesFolders record matching card, file and relative path,
        /// when one exists.
        /// </summary>
        public void GetDirectoriesToTreeNode(TreeView tv, TreeNode parentNode, string path, string conStr, string TableName, int CardNum, int FileNum)
        {
            if (path == "") return;
            if (Directory.Exists(path) == false) return;
            string[] directories = Directory.GetDirectories(path);
            Array.Sort(directories);
            string NoteText = "";
            string MyRecColor = "";
            string MyRelativePath = "";
            for (int i = 0; i < directories.Length; i++)
            {
                // The relative path is cut from ClassPubVars.FilesFolder, not from path, so every
                // scanned directory must lie under FilesFolder. For example, FilesFolder D:\Files
                // and D:\Files\CardA\File1\Inv give CardA\File1\Inv.
                MyRelativePath = directories[i].Substring(ClassPubVars.FilesFolder.Length, directories[i].Length - ClassPubVars.FilesFolder.Length); MyRelativePath = MyRelativePath.Trim('\\');
                // The same FixComma step is used in CreateFileFolder before it stores FolderPath,
                // so the lookup uses the same form as the stored value.
                MyRelativePath = CCS.FixComma(MyRelativePath);
                NoteText = GetFieldFromTable(conStr, TableName, "Description", "(C_NUM=" + CardNum + " And FileNum=" + FileNum + " And FolderPath='" + MyRelativePath + "')");
                TreeNode NewNode = new TreeNode();
                NewNode.Tag = directories[i];
                // If the record has a Description, it replaces the directory's own name as the
                // node text.
                if (NoteText != "") NewNode.Text = NoteText;
                else NewNode.Text = directories[i].Substring(directories[i].LastIndexOf("\\") + 1);
                NewNode.ImageIndex = 2; NewNode.SelectedImageIndex = 3;
                MyRecColor = GetFieldFromTable(conStr, TableName, "Color", "(C_NUM=" + CardNum + " And FileNum=" + FileNum + " And FolderPath='" + MyRelativePath + "')");
                // The stored colour is a colour name resolved by Color.FromName, e.g. "White".
                if (MyRecColor != "") NewNode.BackColor = Color.FromName(MyRecColor);
                DirectoryInfo subDir = new DirectoryInfo(directories[i]);
                ChangeFolderDesignIfHasFiles(tv, NewNode, directories[i]);
                parentNode.Nodes.Add(NewNode);
                DirectoryInfo[] DIRS = subDir.GetDirectories();
                // Recurse only when there are subdirectories. Each directory costs two queries,
                // and each query opens its own connection.
                if (DIRS.Length > 0)
                {
                    GetDirectoriesToTreeNode(tv, NewNode, directories[i], conStr, TableName, CardNum, FileNum);
                }
            }
        }
        /// <summary>
        /// Shows a folder node in bold when the folder itself holds files; files in subfolders do
        /// not count. The font is rebuilt from the tree's font name and size.
        /// </summary>
        public void ChangeFolderDesignIfHasFiles(TreeView tv, TreeNode tn, string FolderPath)
        {
            DirectoryInfo FolderInfo = new DirectoryInfo(FolderPath);
            FileInfo[] FIList = FolderInfo.GetFiles();
            if (FIList.Length > 0)
            {// Set Bold
                tn.NodeFont = new Font(tv.Font.Name, tv.Font.Size, FontStyle.Bold);
            }
            else
            {// Set none bold
                tn.NodeFont = new Font(tv.Font.Name, tv.Font.Size, FontStyle.Regular);
            }
        }
        /// <summary>
        /// Opens a connection just for this one lookup and closes it afterwards.
        /// </summary>
        private string GetFieldFromTable(string conStr, string MyTable, string MyField, string Condition)
        {
            string RetStr = "";
            SqlConnection CN = new SqlConnection(conStr);
            CN.Open();
            RetStr = CDB.GetOneFieldByCondition(CN, MyTable, MyField, Condition);
            CN.Close();
            return RetStr;
        }
        /// <summary>
        /// Order matters: create the destination folder and its record, check the source and
        /// target, insert the Docs row and history entry, then copy. Returns false only when the
        /// source is missing or the target exists and replaceExistFile is false; otherwise it
        /// returns true.
        /// </summary>
        public bool CopyFileToDestFolder(string conStr, int UserNum, int File_RecNum, int c_num, int filenum, string SrcFile, string Folder_Dest, bool DelSrcFile, bool replaceExistFile)
        {
            bool res = true;
            SqlConnection CN = new SqlConnection(conStr);
            // New folders are recorded with colour White and order 0; a folder that already exists
            // is left as it is.
            CreateFileFolder(ClassPubVars.FilesFolder, c_num, filenum, Folder_Dest, "White", 0);
            string NewFileName = ""; string NewFileFullName = "";
            if (File.Exists(SrcFile) == false) { MessageBox.Show("הקובץ " + SrcFile + "  לא קיים ! ", "העתקת קובץ", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading); return false; }
            FileInfo MyFI = new FileInfo(SrcFile);
            NewFileName = MyFI.Name;
            // The copy keeps the source file's name inside Folder_Dest.
            NewFileFullName = Folder_Dest + @"\" + NewFileName;
            if (File.Exists(NewFileFullName) == true)
            {
                // With replace on, the old file is deleted first, so the copy never meets an
                // existing target.
                if (replaceExistFile == true) { File.Delete(NewFileFullName); }
                else { MessageBox.Show("הקובץ " + NewFileFullName + "  קיים ! נסה לשנות את שם הקובץ קודם .", "העתקת קובץ", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading); return false; }
            }
            int MyDocNumber = 0;
            // Inserts with RecNum -1 and archive year and month taken from today. This uses
            // ClassPubVars.ConnStr, while conStr is used only for the history entry and the
            // delete.
            MyDocNumber = SaveFileDetailsToDb(ClassPubVars.ConnStr, "Insert", -1, c_num, filenum, ClassPubVars.FilesFolder, NewFileFullName, DateTime.Now, UserNum, "", DateTime.Now.Year, DateTime.Now.Month);
            // A DocNum of 0 from the insert only skips this history entry; the copy below still
            // runs. Action code 1 is logged here, while the list views read action 2 entries as
            // changes.
            if (MyDocNumber != 0) SaveFileAccessHistory(CN, UserNum, 1, MyDocNumber, DateTime.Now);
            if (!Directory.Exists(Folder_Dest)) //if it doesn't exist, create
            {
                Directory.CreateDirectory(Folder_Dest); // Try to create the directory.
            }
            File.Copy(SrcFile, NewFileFullName, replaceExistFile);
            while (!File.Exists(NewFileFullName)) ; //wait for file to be copied.
            // A move deletes the source, ignoring IO errors. When File_RecNum is non-zero, it also
            // removes that Docs row. The attachment path passes false and 0, so nothing is deleted
            // there.
            if (DelSrcFile)
            {
                try { File.Delete(SrcFile); }
                catch (IOException) { }
                if (File_RecNum != 0)
                {
                    CDB.DeleteByCondition(CN, "Docs", "RecNum=" + File_RecNum);
                }
            }
            return res;
        }
        /// <summary>
        /// Appends one DocAccessHistory row. The whole table is loaded so SqlCommandBuilder can
        /// build the INSERT, and Update then sends only the added row. The connection is closed at
        /// the end even if the caller had it open.
        /// </summary>
        public void SaveFileAccessHistory(SqlConnection CN, int UserNum, byte Action, int DocNum, DateTime ActionDate)
        {
            if (CN.State == ConnectionState.Closed) CN.Open();
            SqlDataAdapter da = new SqlDataAdapter("select * from DocAccessHistory", CN);
            DataTable dt = new DataTable();
            SqlCommandBuilder builder = new SqlCommandBuilder(da);
            da.Fill(dt);
            DataRow dr = dt.Rows.Add();
            dr["UserNum"] = UserNum;
            dr["DocNum"] = DocNum;
            dr["Action"] = Action;
            dr["ActionDate"] = ActionDate;
            dt.GetChanges();
            da.Update(dt);
            CN.Close();
        }
        /// <summary>
        /// Action "Insert" adds a Docs row and returns its new DocNum. "Update" rewrites row RecNum
        /// and returns its existing DocNum. Errors and duplicate names return 0. For example, root
        /// D:\Files and D:\Files\CardA\File1\report.pdf give FilePath CardA\File1, FileName report
        /// and FileType pdf.
        /// </summary>
        public int SaveFileDetailsToDb(string conStr, string Action, int RecNum, int C_Num, int FileNum, string RootPath, string FilePath,
            DateTime AttachDate, int UserNum, string Description, int ArchYear, int ArchMonth)
        {
            SqlConnection CN = new SqlConnection(conStr);
            FileInfo FI = new FileInfo(FilePath);
            string FileName = System.IO.Path.GetFileNameWithoutExtension(FilePath);
            string FileType = FI.Extension;
            FileType = FileType.TrimStart('.');
            string FileDir = FI.DirectoryName;
            string FileDirWithoutRoot = GetFileFolderWithoutRoot(RootPath, FileDir);
            // A row with the same card, file, folder, name and type blocks both insert and update;
            // the three text values are passed as parameters @P0 to @P2.
            if (CDB.CheckIfTableHasRowsByCondition(CN, "Docs", "C_NUM=" + C_Num + " And FileNum =" + FileNum + " And FilePath=@P0 And FileName =@P1 And FileType=@P2", FileDirWithoutRoot, FileName, FileType))
            {
                MessageBox.Show("קובץ עם אותו שם קיים בבסיס הנתונים !", "שמירת קובץ", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                return 0;
            }
            int MyDocNumber = 0;
            try
            {
                if (CN.State == ConnectionState.Closed) CN.Open();
                string strSQLExec = "";
                // For an insert, the full table is loaded only to get its schema for the new row;
                // an update loads just the one row.
                if (Action == "Insert") strSQLExec = "select * from Docs";
                else if (Action == "Update") strSQLExec = "select * from Docs where RecNum =" + RecNum;
                SqlDataAdapter da = new SqlDataAdapter(strSQLExec, CN);
                DataTable dt = new DataTable();
                SqlCommandBuilder builder = new SqlCommandBuilder(da);
                da.Fill(dt);
                DataRow dr = null;
                if (Action == "Insert")
                {
                    dr = dt.Rows.Add();
                    SqlConnection CN2 = new SqlConnection(conStr);
                    // The new DocNum is the value returned for the last DocNum plus one, read over
                    // a separate connection. For example, 41 becomes 42.
                    int LastDocNumber = CDB.GetLastFieldNumByWhere(CN2, "Docs", "DocNum", "");
                    LastDocNumber++;
                    dr["DocNum"] = LastDocNumber;
                    // The card's UsersList is copied into UsersAccessList, so a new document
                    // starts with its card's access list.
                    string UsersList = CDB.GetOneFieldByCondition(CN2, "Cards", "UsersList", "C_NUM=" + C_Num);
                    dr["UsersAccessList"] = UsersList;
                    MyDocNumber = LastDocNumber;
                }
                else if (Action == "Update")
                {
                    if (dt.Rows.Count > 0)
                    {
                        dr = dt.Rows[0];
                        // The update result is the row's stored DocNum; it stays 0 when that
                        // column is null.
                        if (dr.IsNull("DocNum") == false) int.TryParse(dr["DocNum"].ToString(), out MyDocNumber);
                    }
                }
                dr["C_NUM"] = C_Num;
                dr["FileNum"] = FileNum;
                // Empty strings and zero archive values leave the column as it was. On update the
                // old value stays; on insert the column keeps its default.
                if (FilePath != "") dr["FilePath"] = FileDirWithoutRoot;
                if (FileName != "") dr["FileName"] = FileName;
                if (FileType != "") dr["FileType"] = FileType;
                dr["AttachDate"] = AttachDate;
                dr["UserNum"] = UserNum;
                if (Description != "") dr["Description"] = Description;
                if (ArchYear != 0) dr["ArchYear"] = ArchYear;
                if (ArchMonth != 0) dr["ArchMonth"] = ArchMonth;
                dt.GetChanges();
                // The adapter sends the INSERT or UPDATE built by SqlCommandBuilder.
                da.Update(dt);
            }
            catch (Exception ex) { MyDocNumber = 0; MessageBox.Show(ex.Message, "error message", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading); }
            finally { if (CN.State == ConnectionState.Open) CN.Close(); }
            return MyDocNumber;
        }
        /// <summary>
        /// Runs only when the folder does not exist yet. It creates the directory and passes
        /// FilesFolders a record condition plus the column list. The values use the folder's own
        /// name as Description, with the colour and order given.
        /// </summary>
        public void CreateFileFolder(string FilesFolder, int c_num, int filenum, string FolderPath, string Color, int OrderNum)
        {
            if (!Directory.Exists(FolderPath)) //if it doesn't exist, create
            {
                Directory.CreateDirectory(FolderPath); // Try to create the directory.
                DirectoryInfo FolderInfo = new DirectoryInfo(FolderPath);
                string MyFolderName = CCS.FixComma(FolderInfo.Name);
                string relativeFolderPath = CCS.FixComma(GetFileFolderWithoutRoot(FilesFolder, FolderPath));
                // For example, card 3, file 2 and path CardA\File1\Inv give: C_Num=3 And FileNum=2
                // And FolderPath ='CardA\File1\Inv'.
                string recordPathCondition = "C_Num=" + c_num + " And FileNum=" + filenum + " And FolderPath ='" + relativeFolderPath + "'";
                CDB.FillTableRowWithCondition(ClassPubVars.ConnStr, "FilesFolders", recordPathCondition, "C_Num,FileNum,FolderPath,Description,Color,OrderNum", c_num + "," + filenum + ",'" + relativeFolderPath + "','" + MyFolderName + "','" + Color + "'," + OrderNum);
            }
        }
        /// <summary>
        /// Removes the first rootFolder.Length characters without checking that they match, then
        /// trims backslashes at both ends. FolderPath must therefore start with rootFolder. For
        /// example, D:\Files and D:\Files\CardA\x give CardA\x. An empty FolderPath gives "".
        /// </summary>
        public string GetFileFolderWithoutRoot(string rootFolder, string FolderPath)
        {
            string CurrentRelativePath = "";
            if (FolderPath != "")
            {
                CurrentRelativePath = FolderPath.Substring(rootFolder.Length, FolderPath.Length - rootFolder.Length); CurrentRelativePath = CurrentRelativePath.Trim('\\');
            }
            return CurrentRelativePath;
        }
        /// <summary>
        /// Builds "SELECT … from … Where (1=1) filter Order By … asc" from the caller's fragments.
        /// FilterStr must be empty or start with " And", and the select list must include every
        /// column the fill method reads. A ViewOption outside the five names leaves the view
        /// unchanged.
        /// </summary>
        public void FillFilesListView_SqlQuery(ListView lv, string SelectStr, string FromStr, string FilterStr, string OrderFields, string ParentFolder, bool ShowCheckbox, string ViewOption, ImageList imglist, IntPtr MyHandle)
        {
            SqlConnection CN = new SqlConnection(ClassPubVars.ConnStr);
            if (CN.State == ConnectionState.Closed)
                CN.Open();
            string sqlstr = "SELECT " + SelectStr + " from " + FromStr + " Where (1=1) " + FilterStr + " Order By " + OrderFields + " asc";
            SqlCommand mycomd = new SqlCommand(sqlstr, CN);
            SqlDataReader SDR = mycomd.ExecuteReader();
            FillFilesListView_WithCard(SDR, lv, imglist, ParentFolder, MyHandle);
            SDR.Close();
            CN.Close();
            lv.EndUpdate();
            lv.Refresh();
            lv.CheckBoxes = ShowCheckbox;
            switch (ViewOption)
            {
                case "Details": lv.View = View.Details; break;
                case "LargeIcon": lv.View = View.LargeIcon; break;
                case "List": lv.View = View.List; break;
                case "SmallIcon": lv.View = View.SmallIcon; break;
                case "Tile": lv.View = View.Tile; break;
            }
        }
        /// <summary>
        /// Adds one item per row that has a FileName and needs at least 13 list columns, because
        /// subitems 0 to 12 are written. The columns hold: name.type, path, type, card name, file
        /// name, month/year, description, status, attach date, user, last change date, last
        /// changer, and DocNum.
        /// </summary>
        private void FillFilesListView_WithCard(SqlDataReader SDR, ListView lv, ImageList imglist, string ParentFolder, IntPtr MyHandle)
        {
            SqlConnection CN = new SqlConnection(ClassPubVars.ConnStr);
            int ClientNum = 0;
            int FileNumber = 0;
            int DocNumber = 0;
            string MyFileName = "";
            string MyFileType = "";
            string MyFilePath = "";
            string CurrentFile = "";
            FileInfo MyFI;
            int tmpNum = 0;
            string UserName = "";
            lv.LargeImageList = imglist;
            lv.SmallImageList = imglist;
            if (SDR.HasRows)
            {
                lv.BeginUpdate();
                while (SDR.Read())
                {
                    ClientNum = 0; if (SDR["C_NUM"] != null) int.TryParse(SDR["C_NUM"].ToString(), out ClientNum);
                    FileNumber = 0; if (SDR["FileNum"] != null) int.TryParse(SDR["FileNum"].ToString(), out FileNumber);
                    MyFileName = ""; if (SDR["FileName"] != null) MyFileName = SDR["FileName"].ToString();
                    MyFileType = ""; if (SDR["FileType"] != null) MyFileType = SDR["FileType"].ToString();
                    MyFilePath = ""; if (SDR["FilePath"] != null) MyFilePath = SDR["FilePath"].ToString();
                    if (MyFileName != "")
                    {
                        // The file on disk is expected at ParentFolder\FilePath\FileName.FileType.
                        CurrentFile = ParentFolder + @"\" + MyFilePath + @"\" + MyFileName + "." + MyFileType;
                        // The item's Tag holds the Docs RecNum as a string.
                        ListViewItem item1 = new ListViewItem("", 0); item1.Tag = SDR["RecNum"].ToString();
                        for (int kk = 0; kk < lv.Columns.Count - 1; kk++) item1.SubItems.Add("");
                        item1.SubItems[0].Text = MyFileName + "." + MyFileType;
                        item1.SubItems[1].Text = MyFilePath;
                        item1.SubItems[2].Text = MyFileType;
                        item1.SubItems[3].Text = CDB.GetOneFieldByCondition(CN, "Cards", "CardName", "C_NUM =" + ClientNum);
                        item1.SubItems[4].Text = CDB.GetOneFieldByCondition(CN, "CardFiles", "FileName", "C_NUM =" + ClientNum + " And FileNum =" + FileNumber);
                        item1.SubItems[5].Text = SDR["ArchMonth"].ToString() + "/" + SDR["ArchYear"].ToString();
                        item1.SubItems[6].Text = SDR["Description"].ToString();
                        DocNumber = 0;
                        if (SDR["DocNum"] != System.DBNull.Value)
                        {
                            int.TryParse(SDR["DocNum"].ToString(), out DocNumber);
                        }
                        item1.SubItems[12].Text = DocNumber.ToString();
                        byte MyDocStatus = 0;
                        if (SDR["DocStatus"] != null)
                        { Byte.TryParse(SDR["DocStatus"].ToString(), out MyDocStatus); }
                        item1.SubItems[7].Text = CDB.GetOneFieldByCondition(CN, "Kind_DocStatus", "Name", "Code =" + MyDocStatus);
                        // Status 0 is white, 1 yellow and 2 light green; any other code keeps the
                        // default colour.
                        switch (MyDocStatus)
                        {
                            case 0: item1.BackColor = Color.White; break;
                            case 1: item1.BackColor = Color.Yellow; break;
                            case 2: item1.BackColor = Color.LightGreen; break;
                        }
                        DateTime tempDate;
                        if (SDR["AttachDate"] != null)
                        {
                            if (DateTime.TryParse(SDR["AttachDate"].ToString(), out tempDate) == true)
                            {
                                item1.SubItems[8].Text = tempDate.ToShortDateString();
                            }
                        }
                        UserName = "";
                        if (Int32.TryParse(SDR["UserNum"].ToString(), out tmpNum) == true)
                        {
                            UserName = CDB.GetOneFieldByCondition(CN, "Users", "Name + ' ' + Family as UserFullName", "UserNum =" + tmpNum);
                            item1.SubItems[9].Text = UserName;
                        }
                        // Files that exist get their system icon; missing files are shown in Arial
                        // 9 with strikeout.
                        if (File.Exists(CurrentFile) == true)
                        {
                            MyFI = new FileInfo(CurrentFile);
                            CI.SetIconToListViewItem_FromWindowsOriginalIcon(item1, CurrentFile, imglist, MyHandle);
                        }
                        else
                        { item1.Font = new Font("Arial", 9, FontStyle.Strikeout); }
                        DateTime MyDocChangeDate;
                        // The newest action 2 history entry, by ActionDate descending, gives the
                        // last change date and, below, the user who made it.
                        if (DateTime.TryParse(CDB.GetLastRowFieldByWhere(CN, "DocAccessHistory", "ActionDate", "DocNum=" + DocNumber + " And Action=2", "ActionDate", "DESC").ToString(), out MyDocChangeDate) == true)
                        {
                            item1.SubItems[10].Text = MyDocChangeDate.ToString();
                        }
                        UserName = "";
                        int DocOwnerNum = 0;
                        int.TryParse(CDB.GetLastRowFieldByWhere(CN, "DocAccessHistory", "UserNum", "DocNum=" + DocNumber + " And Action=2", "ActionDate", "DESC").ToString(), out DocOwnerNum);
                        if (DocOwnerNum != 0)
                        {
                            item1.SubItems[11].Text = CDB.GetOneFieldByCondition(CN, "Users", "Name + ' ' + Family as UserFullName", "UserNum =" + DocOwnerNum);
                        }
                        lv.Items.Add(item1);
                    }// if (MyFileName != "")
                }//while
            }// if (SDR.HasRows)
        }
        /// <summary>
        /// Sets up the 11 columns that FillDocsListView fills. The last column has the key "DocNum"
        /// and width 0, so it holds the number without showing it.
        /// </summary>
        public void MakeDocsListView(ListView lv, string ViewOption)
        {
            lv.Columns.Clear();
            lv.Columns.Add("שם קובץ", 220);
            lv.Columns.Add("שנה", 70);
            lv.Columns.Add("חודש", 50);
            lv.Columns.Add("גודל", 100);
            lv.Columns.Add("סוג", 50);
            lv.Columns.Add("תאור קובץ", 150);
            lv.Columns.Add("סטטוס", 130);
            lv.Columns.Add("צורף בתאריך", 100);
            lv.Columns.Add("ע'י משתמש", 150);
            lv.Columns.Add("השתנה בתאריך", 160);
            lv.Columns.Add("DocNum", "מספר קובץ", 0);
        }
        /// <summary>
        /// Returns the number of items in the list. When MyFolder does not exist, nothing is
        /// cleared or loaded, and the current count is returned. Rows are selected by card, file
        /// and relative folder. The archive filter is added only when both month and year are
        /// non-zero.
        /// </summary>
        public int FillListViewWithDocs(ListView lv, int ClientNum, int FileNum, string FilesPath, string MyFolder, int archMonth, int archYear, string ViewOption, bool ShowCheckbox, ImageList imglist, IntPtr MyHandle)
        {
            SqlConnection CN = new SqlConnection(ClassPubVars.ConnStr);
            if (Directory.Exists(MyFolder))
            {
                lv.Items.Clear();
                if (CN.State == ConnectionState.Closed)
                    CN.Open();
                string sqlstr = "select * from Docs Where C_NUM =" + ClientNum + " And FileNum =" + FileNum + " And FilePath ='" + CCS.FixComma(FilesPath) + "'";
                if (archMonth != 0 && archYear != 0) { sqlstr = sqlstr + " And (ArchMonth=" + archMonth + " And ArchYear=" + archYear + ")"; }
                sqlstr = sqlstr + " Order By RecNum Asc";
                SqlCommand mycomd = new SqlCommand(sqlstr, CN);
                SqlDataReader SDR = mycomd.ExecuteReader();
                FillDocsListView(SDR, lv, MyFolder, imglist, MyHandle);
                SDR.Close();
                CN.Close();
                lv.EndUpdate();
                lv.Refresh();
                lv.CheckBoxes = ShowCheckbox;
                switch (ViewOption)
                {
                    case "Details": lv.View = View.Details; break;
                    case "LargeIcon": lv.View = View.LargeIcon; break;
                    case "List": lv.View = View.List; break;
                    case "SmallIcon": lv.View = View.SmallIcon; break;
                    case "Tile": lv.View = View.Tile; break;
                }
            }
            return lv.Items.Count;
        }
        /// <summary>
        /// Fills the MakeDocsListView columns. The columns hold: name.type, year, month, size,
        /// type, description, status, attach date, user, last write time, and hidden DocNum. The
        /// file is looked up in MyFolder, or under FilesFolder\FilePath when MyFolder is empty.
        /// </summary>
        private void FillDocsListView(SqlDataReader SDR, ListView lv, string MyFolder, ImageList imglist, IntPtr MyHandle)
        {
            SqlConnection CN = new SqlConnection(ClassPubVars.ConnStr);
            string MyFileName = "";
            string MyFileType = "";
            string CurrentFile = "";
            FileInfo MyFI;
            string MyFileSize = "";
            int tmpNum = 0;
            string UserName = "";
            ListViewItem item1; byte MyDocStatus = 0;
            bool makeItemInVisibleDueToPermitions = false;
            lv.LargeImageList = imglist;
            lv.SmallImageList = imglist;
            if (SDR.HasRows)
            {
                lv.BeginUpdate();
                while (SDR.Read())
                {
                    makeItemInVisibleDueToPermitions = false;
                    tmpNum = 0;
                    int.TryParse(SDR["UserNum"].ToString(), out tmpNum);
                    makeItemInVisibleDueToPermitions = false;
                    if (makeItemInVisibleDueToPermitions == false)
                    {
                        MyFileName = ""; if (SDR["FileName"] != null) MyFileName = SDR["FileName"].ToString();
                        MyFileType = ""; if (SDR["FileType"] != null) MyFileType = SDR["FileType"].ToString();
                        if (MyFileName != "")
                        {
                            if (MyFolder != "")
                                CurrentFile = MyFolder + @"\" + MyFileName + "." + MyFileType;
                            else
                                CurrentFile = ClassPubVars.FilesFolder + @"\" + SDR["FilePath"].ToString() + @"\" + MyFileName + "." + MyFileType;

                            item1 = new ListViewItem(MyFileName + "." + MyFileType, 0);
                            item1.Tag = SDR["RecNum"].ToString();
                            for (int kk = 0; kk < lv.Columns.Count - 1; kk++) item1.SubItems.Add("");
                            if (SDR["ArchYear"] != System.DBNull.Value) item1.SubItems[1].Text = SDR["ArchYear"].ToString();
                            if (SDR["ArchMonth"] != System.DBNull.Value) item1.SubItems[2].Text = SDR["ArchMonth"].ToString();
                            item1.SubItems[4].Text = MyFileType;
                            if (SDR["Description"] != System.DBNull.Value) item1.SubItems[5].Text = SDR["Description"].ToString();
                            MyDocStatus = 0;
                            if (SDR["DocStatus"] != null)
                            { Byte.TryParse(SDR["DocStatus"].ToString(), out MyDocStatus); }
                            item1.SubItems[6].Text = CDB.GetOneFieldByCondition(CN, "Kind_DocStatus", "Name", "Code =" + MyDocStatus);
                            switch (MyDocStatus)
                            {
                                case 0: item1.BackColor = Color.White; break;
                                case 1: item1.BackColor = Color.Yellow; break;
                                case 2: item1.BackColor = Color.LightGreen; break;
                            }
                            DateTime tempDate;
                            if (SDR["AttachDate"] != null)
                            {
                                if (DateTime.TryParse(SDR["AttachDate"].ToString(), out tempDate) == true)
                                {
                                    item1.SubItems[7].Text = tempDate.ToShortDateString();
                                }
                            }
                            UserName = "";
                            if (Int32.TryParse(SDR["UserNum"].ToString(), out tmpNum) == true)
                            {
                                UserName = CDB.GetOneFieldByCondition(CN, "Users", "Name + ' ' + Family as UserFullName", "UserNum =" + tmpNum);
                                item1.SubItems[8].Text = UserName;
                            }
                            if (File.Exists(CurrentFile) == true)
                            {
                                MyFI = new FileInfo(CurrentFile);
                                // Size and last-write time come from the file on disk, not from
                                // the database.
                                MyFileSize = CF.GetShortName_FileSize(MyFI.Length);
                                item1.SubItems[3].Text = MyFileSize;
                                if (DateTime.TryParse(MyFI.LastWriteTime.ToString(), out tempDate) == true)
                                {
                                    item1.SubItems[9].Text = tempDate.ToShortDateString() + " | " + tempDate.ToShortTimeString();
                                }
                                CI.SetIconToListViewItem_FromWindowsOriginalIcon(item1, CurrentFile, imglist, MyHandle);
                            }
                            else
                            { item1.Font = new Font("Arial", 9, FontStyle.Strikeout); }
                            // DocNum goes in the hidden last column.
                            item1.SubItems[10].Text = SDR["DocNum"].ToString();
                            lv.Items.Add(item1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Saves each checked attachment of the open mail item to TempFolder, then copies it into
        /// DestFolder through CopyFileToDestFolder, which adds the Docs record. Returns how many
        /// copies succeeded. The summary divides this by the mail's total attachment count, not the
        /// checked count; for example, 2 saved out of 3 attachments shows 2/3.
        /// </summary>
        public int SaveAttachmentsToDocitCardFile(RibbonControlEventArgs e, CheckedListBox chklst, int DestCardNum, int DestCardFileNum,
            string DestFolder, string TempFolder, bool ReplaceExistFiles)
        {
            int Res = 0;
            Microsoft.Office.Interop.Outlook.Inspector currInspector = (e.Control.Context as Microsoft.Office.Interop.Outlook.Inspector);
            Microsoft.Office.Interop.Outlook.MailItem objMItem = currInspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem;
            // Only a mail item in the current inspector is handled; for any other item, 0 is
            // returned silently.
            if (objMItem != null)
            {
                if (objMItem.Attachments.Count > 0)
                {
                    string TmpFile = "";
                    string MyFileName = "";
                    if (chklst.CheckedItems.Count == 0) { MessageBox.Show("לא סומנו קבצים !", "שמירת קבצים מצורפים", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading); return 0; }
                    for (int i = 0; i < chklst.CheckedItems.Count; i++)
                    {
                        MyFileName = chklst.CheckedItems[i].ToString();
                        if (SaveMailItem(MyFileName, e, TempFolder) == true)
                        {
                            // SaveMailItem returns true only after writing to a non-null path, so
                            // this rebuilds the same non-null temp path.
                            TmpFile = GetPathInFolder(TempFolder, MyFileName);
                            // The temp file is kept and no old record is removed (false and 0).
                            if (CopyFileToDestFolder(ClassPubVars.ConnStr, ClassPubVars.UserNum, 0, DestCardNum, DestCardFileNum, TmpFile, DestFolder, false, ReplaceExistFiles) == true)
                            {
                                Res++;
                            }
                        }
                    }
                    string ResultMessage = "";
                    MessageBoxIcon ResultIcon = MessageBoxIcon.None;
                    if (Res > 0)
                    {
                        ResultMessage = "נשמרו " + Res + "/" + objMItem.Attachments.Count + " בהצלחה.";
                        ResultIcon = MessageBoxIcon.Asterisk;
                    }
                    else
                    {
                        ResultMessage = "לא נשמר אף קובץ מצורף !";
                        ResultIcon = MessageBoxIcon.Hand;
                    }
                    MessageBox.Show(ResultMessage, "שמירת קבצים מצורפים", MessageBoxButtons.OK, ResultIcon, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else MessageBox.Show("אין קבצים מצורפים בהודעה זו !", "שמירת קבצים מצורפים", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            return Res;
        }
        /// <summary>
        /// Saves every attachment whose FileName exactly matches MyFile into TempFolder, creating
        /// the folder if needed. Returns true when at least one was saved. With duplicate names,
        /// the last matching attachment is the one left on disk.
        /// </summary>
        private bool SaveMailItem(string MyFile, RibbonControlEventArgs e, string TempFolder)
        {
            bool Res = false;
            Microsoft.Office.Interop.Outlook.Inspector currInspector = (e.Control.Context as Microsoft.Office.Interop.Outlook.Inspector);
            Microsoft.Office.Interop.Outlook.MailItem objMItem = currInspector.CurrentItem as Microsoft.Office.Interop.Outlook.MailItem;
            if (!Directory.Exists(TempFolder)) //if it doesn't exist, create
            {
                Directory.CreateDirectory(TempFolder); // Try to create the directory.
            }
            string MyDestPath = "";
            foreach (Microsoft.Office.Interop.Outlook.Attachment objAttFile in objMItem.Attachments)
            {
                if (objAttFile.FileName == MyFile)
                {
                    MyDestPath = GetPathInFolder(TempFolder, objAttFile.FileName);
                    if (MyDestPath == null) continue;
                    // Any earlier file with that name is deleted before saving.
                    if (File.Exists(MyDestPath)) File.Delete(MyDestPath);
                    objAttFile.SaveAsFile(MyDestPath);
                    while (!File.Exists(MyDestPath)) ;
                    Res = true;
                }
            }
            return Res;
        }
        /// <summary>
        /// Keeps only the last name part of fileName and joins it to folder. For example, C:\Temp
        /// and "..\x.doc" give C:\Temp\x.doc. A null or empty name, ".", or ".." returns null.
        /// </summary>
        private static string GetPathInFolder(string folder, string fileName)
        {
            string name = System.IO.Path.GetFileName(fileName ?? "");
            if (string.IsNullOrEmpty(name) || name == "." || name == "..") return null;
            return System.IO.Path.Combine(folder, name);
        }
    }
}
