/*
 * On the ribbon button, the handler runs three steps in order (the settings check, the login
 * dialog, then the save-attachments dialog) and stops at the first that fails or is not confirmed
 * with OK.
 */
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace DocitOutlookAddIn
{
    // The add-in's ribbon: Outlook calls the button's handler with the open mail's inspector.
    public class RibbonDocit
    {
        private ClassDbGetSet CDGS = new ClassDbGetSet();
        public void btnSaveAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            if (CDGS.CheckSettingsINIFile() == false) return;
            // The login form is disposed before the save form opens.
            using (FormLogin FL = new FormLogin())
            {
                if (FL.ShowDialog() != DialogResult.OK) return;
            }
            using (FormSaveAttachments FSA = new FormSaveAttachments(e))
            {
                FSA.ShowDialog();
            }
        }
    }
}
