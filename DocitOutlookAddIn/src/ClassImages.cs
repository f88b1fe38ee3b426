using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SlimGraphics
{
    public class ClassImages
    {
        /// <summary>
        /// Sets the file's associated icon on the item; the image list holds one icon per file type.
        /// </summary>
        public void SetIconToListViewItem_FromWindowsOriginalIcon(ListViewItem item, string FilePath, ImageList imglist, System.IntPtr MyHandle)
        {
            string FileType = Path.GetExtension(FilePath).ToLower();
            if (imglist.Images.ContainsKey(FileType) == false)
            {
                imglist.Images.Add(FileType, Icon.ExtractAssociatedIcon(FilePath));
            }
            item.ImageKey = FileType;
        }
    }
}
