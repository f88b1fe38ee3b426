/*
 * Lets the user file an open mail's checked attachments under a node chosen in a tree of cards,
 * card files and folders. The tree is built by FillFilesTabs. Each selection change refills the
 * upper list with that place's documents and enables Save only when a card file or a folder under
 * it is chosen. Save files the attachments, rebuilds the tree, selects the same path again and
 * refreshes the lower list of every document. MailEvent and imgList are shared by these steps.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;

namespace DocitOutlookAddIn
{
    // Saves the open mail's checked attachments into the card file or folder selected in the archive tree.
    public class FormSaveAttachments : Form
    {
        private ClassDbGetSet CDGS = new ClassDbGetSet();
        /// <summary>
        /// Kept from the constructor because SaveAttachmentsToDocitCardFile reads the mail from it
        /// again when Save is pressed.
        /// </summary>
        private RibbonControlEventArgs MailEvent;
        /// <summary>
        /// Shared by both list views, so an icon added for a file type while filling one is reused
        /// by the other.
        /// </summary>
        private ImageList imgList = new ImageList();
        /// <summary>
        /// Keeps the chosen node highlighted while focus is in the lists or on the buttons.
        /// </summary>
        private TreeView tvFiles = new TreeView { Name = "tvFiles", Location = new Point(10, 10), Size = new Size(250, 560), HideSelection = false };
        private ListView lvDocs = new ListView { Name = "lvDocs", Location = new Point(270, 10), Size = new Size(720, 250), FullRowSelect = true, View = View.Details };
        private ListView lvAllDocs = new ListView { Name = "lvAllDocs", Location = new Point(270, 270), Size = new Size(720, 200), FullRowSelect = true, View = View.Details };
        private CheckedListBox chkAttachments = new CheckedListBox { Name = "chkAttachments", Location = new Point(270, 480), Size = new Size(450, 90), CheckOnClick = true };
        private CheckBox chkReplace = new CheckBox { Name = "chkReplace", Text = "החלף קבצים קיימים", Location = new Point(740, 480), AutoSize = true };
        /// <summary>
        /// Stays disabled until FillDocs finds a card file or folder selected.
        /// </summary>
        private Button btnSave = new Button { Name = "btnSave", Text = "שמור קבצים מצורפים", Location = new Point(740, 520), Size = new Size(150, 30), Enabled = false };
        public FormSaveAttachments(RibbonControlEventArgs e)
        {
            MailEvent = e;
            Text = "שמירת קבצים מצורפים ב-Docit - " + ClassPubVars.UserFullName;
            RightToLeft = RightToLeft.Yes; RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(1000, 580);
            Controls.AddRange(new Control[] { tvFiles, lvDocs, lvAllDocs, chkAttachments, chkReplace, btnSave });
            // The ribbon context is taken as the mail's inspector; when its current item is not a
            // mail, the attachment list stays empty.
            MailItem objMItem = (e.Control.Context as Inspector).CurrentItem as MailItem;
            if (objMItem != null)
            {
                foreach (Attachment objAttFile in objMItem.Attachments) chkAttachments.Items.Add(objAttFile.FileName);
            }
            // lvDocs takes its columns from MakeDocsListView, while lvAllDocs gets its thirteen
            // headers here, one for each value FillFilesListView_SqlQuery writes into a row.
            CDGS.MakeDocsListView(lvDocs, "Details");
            foreach (string ColName in new[] { "שם קובץ", "תיקייה", "סוג", "כרטיס", "תיק", "חודש/שנה", "תאור קובץ", "סטטוס", "צורף בתאריך", "ע'י משתמש", "השתנה בתאריך", "שונה ע'י", "מספר קובץ" })
                lvAllDocs.Columns.Add(ColName, 100);
            // Fires for every selection change, including the one btnSave_Click makes after
            // rebuilding the tree.
            tvFiles.AfterSelect += (sender, args) => FillDocs();
            btnSave.Click += btnSave_Click;
            // Called with the same arguments after saving, so the tree is built the same way both
            // times.
            CDGS.FillFilesTabs(ClassPubVars.ConnStr, tvFiles, "", -1, -1);
            FillAllDocs();
        }
        // The selected card file, or folder in it: its card, its file number and its folder.
        private bool GetSelection(out int CardNum, out int FileNum, out string Folder)
        {
            // Tree levels: 0 is a card, 1 is a card file and 2 or more is a folder inside that
            // card file.
            TreeNode tn = tvFiles.SelectedNode;
            CardNum = 0; FileNum = 0; Folder = "";
            // A card alone has no file number, so no place to save to.
            if (tn == null || tn.Level == 0) return false;
            // Walks up to the level-1 node. For a folder two levels down such as Alpha > Contracts
            // > Letters, FileNode ends at Contracts and its parent Alpha gives the card.
            TreeNode FileNode = tn;
            while (FileNode.Level > 1) FileNode = FileNode.Parent;
            // The card node's Tag must hold a boxed int, or this cast throws.
            CardNum = (int)FileNode.Parent.Tag;
            // The card file's Tag holds the number as text; FileNum stays 0 when the text is not a
            // number.
            int.TryParse(FileNode.Tag.ToString(), out FileNum);
            // A card file's node holds only its number, so its folder is built from the files root
            // and the two node texts; a folder node holds its full path in Tag.
            if (tn.Level == 1) Folder = ClassPubVars.FilesFolder + @"\" + FileNode.Parent.Text + @"\" + FileNode.Text;
            else Folder = tn.Tag.ToString();
            return true;
        }
        private void FillDocs()
        {
            lvDocs.Items.Clear();
            // Clearing first means a selection without a place leaves the list empty and Save
            // disabled.
            btnSave.Enabled = GetSelection(out int CardNum, out int FileNum, out string Folder);
            if (btnSave.Enabled == false) return;
            // FullName normalises the path before the root is stripped, so the relative path has
            // the same form it has when documents are stored.
            string RelativePath = CDGS.GetFileFolderWithoutRoot(ClassPubVars.FilesFolder, new DirectoryInfo(Folder).FullName);
            CDGS.FillListViewWithDocs(lvDocs, CardNum, FileNum, RelativePath, Folder, 0, 0, "Details", false, imgList, Handle);
        }
        private void FillAllDocs()
        {
            lvAllDocs.Items.Clear();
            CDGS.FillFilesListView_SqlQuery(lvAllDocs, "*", "Docs", "", "RecNum", ClassPubVars.FilesFolder, false, "Details", imgList, Handle);
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The selection is read again at click time, so the save uses whatever node is chosen
            // now.
            if (GetSelection(out int CardNum, out int FileNum, out string Folder) == false) return;
            CDGS.SaveAttachmentsToDocitCardFile(MailEvent, chkAttachments, CardNum, FileNum, Folder, Path.GetTempPath(), chkReplace.Checked);
            // FullPath is kept as text so the matching node can be found in the rebuilt tree.
            string SelectedPath = tvFiles.SelectedNode.FullPath;
            CDGS.FillFilesTabs(ClassPubVars.ConnStr, tvFiles, "", -1, -1);
            tvFiles.SelectedNode = FindNode(tvFiles.Nodes, SelectedPath);
            // When no node matches, FillDocs runs with nothing selected: it clears the upper list
            // and disables Save.
            if (tvFiles.SelectedNode == null) FillDocs(); // else AfterSelect has filled it
            // Shows the rows that this save added.
            FillAllDocs();
        }
        /// <summary>
        /// Depth-first search in tree order. It returns the first node whose FullPath matches, or
        /// null when none does.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection Nodes, string FullPath)
        {
            foreach (TreeNode tn in Nodes)
            {
                if (tn.FullPath == FullPath) return tn;
                TreeNode Found = FindNode(tn.Nodes, FullPath);
                if (Found != null) return Found;
            }
            return null;
        }
    }
}
