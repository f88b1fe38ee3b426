namespace SlimIOFiles
{
    public class ClassFiles
    {
        /// <summary>
        /// A file size as short text: bytes, KB, MB or GB.
        /// </summary>
        public string GetShortName_FileSize(long FileSize)
        {
            string[] Units = { "bytes", "KB", "MB", "GB" };
            double Size = FileSize;
            int UnitIndex = 0;
            while (Size >= 1024 && UnitIndex < Units.Length - 1)
            {
                Size /= 1024;
                UnitIndex++;
            }
            return Size.ToString("0.##") + " " + Units[UnitIndex];
        }
    }
}
