// Stand-in for Outlook and the add-in's installer: writes the registry value that the add-in reads
// (InstallPath: the folder holding Settings.ini, beside the add-in), opens a mail whose attachments
// are the files named on the command line, and presses the add-in's ribbon button.
using System;
using System.IO;
using DocitOutlookAddIn;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string InstallPath = Path.GetDirectoryName(typeof(RibbonDocit).Assembly.Location);
        Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"SOFTWARE\Sybebex\Docit").SetValue("InstallPath", InstallPath);
        MailItem Mail = new MailItem();
        foreach (string FileName in args) Mail.Attachments.Add(FileName);
        Inspector MailInspector = new Inspector(Mail);
        new RibbonDocit().btnSaveAttachments_Click(null, new RibbonControlEventArgs(new RibbonControl(MailInspector)));
    }
}
