/*
 * Shows a small right-to-left dialog with user name and password boxes. OK, or Enter, hands both
 * texts to ClassDbGetSet.GetUserInfo. Only when that returns true is DialogResult set to OK and
 * the form closed, so a caller showing it modally gets OK only after a successful login.
 */
using System;
using System.Windows.Forms;

namespace DocitOutlookAddIn
{
    // Docit's login: OK closes the dialog only when GetUserInfo accepts the user.
    public class FormLogin : Form
    {
        private ClassDbGetSet CDGS = new ClassDbGetSet();
        /// <summary>
        /// The Name values are how the tests find these boxes through Controls[...], so renaming
        /// them breaks those tests.
        /// </summary>
        private TextBox txtUserName = new TextBox { Name = "txtUserName", Location = new System.Drawing.Point(100, 15), Width = 150 };
        private TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new System.Drawing.Point(100, 45), Width = 150, UseSystemPasswordChar = true };
        public FormLogin()
        {
            Text = "כניסה ל-Docit";
            RightToLeft = RightToLeft.Yes; RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog; StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(270, 115);
            Button btnOK = new Button { Name = "btnOK", Text = "אישור", Location = new System.Drawing.Point(100, 80) };
            btnOK.Click += btnOK_Click;
            Controls.Add(new Label { Text = "שם משתמש", Location = new System.Drawing.Point(10, 18), AutoSize = true });
            Controls.Add(new Label { Text = "סיסמה", Location = new System.Drawing.Point(10, 48), AutoSize = true });
            Controls.AddRange(new Control[] { txtUserName, txtPassword, btnOK });
            // Pressing Enter in either text box runs btnOK_Click, as clicking OK does.
            AcceptButton = btnOK;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // On false the dialog stays open for another try; any message about the failure is
            // shown by GetUserInfo.
            if (CDGS.GetUserInfo(txtUserName.Text, txtPassword.Text) == true)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
