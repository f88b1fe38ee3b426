// Stand-in for Outlook's interop types and the VSTO ribbon's event arguments: only the members that
// the add-in calls, so that it builds and runs without Office. A mail holds its attachments' bytes.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public class Inspector
    {
        public Inspector(object currentItem) { CurrentItem = currentItem; }
        public object CurrentItem { get; }
    }

    public class MailItem
    {
        public Attachments Attachments { get; } = new Attachments();
    }

    public class Attachments : IEnumerable
    {
        private readonly List<Attachment> items = new List<Attachment>();
        public int Count { get { return items.Count; } }
        public Attachment Add(string Source)
        {
            // Outlook's Add also takes optional type, position and display name; this stub takes
            // only the source and names the attachment after its file.
            Attachment attachment = new Attachment(Path.GetFileName(Source), File.ReadAllBytes(Source));
            items.Add(attachment);
            return attachment;
        }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Attachment
    {
        private readonly byte[] content;
        public Attachment(string fileName, byte[] content) { FileName = fileName; this.content = content; }
        public string FileName { get; }
        public void SaveAsFile(string Path) { File.WriteAllBytes(Path, content); }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonControl
    {
        public RibbonControl(object context) { Context = context; }
        public object Context { get; }
    }

    public class RibbonControlEventArgs
    {
        public RibbonControlEventArgs(RibbonControl control) { Control = control; }
        public RibbonControl Control { get; }
    }
}
