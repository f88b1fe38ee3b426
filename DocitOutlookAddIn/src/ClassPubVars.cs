/*
 * Holds the add-in's settings and the logged-in user's details as shared static fields that start
 * empty or zero. In the tests, reading Settings.ini fills the connection string and files folder,
 * and logging in fills the user fields. Whatever one call leaves here is what the next call sees.
 */
namespace DocitOutlookAddIn
{
    // The add-in's settings and the logged-in user, shared by its classes.
    public static class ClassPubVars
    {
        public static string ClickOnceLocation = "";
        public static string inifilename = "";
        /// <summary>
        /// The tests show two forms of this string: a SQL login with user and password, or
        /// integrated security when the settings file gives no user.
        /// </summary>
        public static string ConnStr = "";
        public static string ServerName = "";
        public static string SqlInstance = "";
        public static string SqlFullName = "";
        public static string DataBaseName = "";
        public static string SqlUserName = "";
        public static string SqlPassword = "";
        public static string DataBaseFolder = "";
        public static string MainFolder = "";
        public static string ScanFolder = "";
        public static string LastFolder = "";
        public static string FilesFolder = "";
        public static string ProgrammerUserName = "";
        public static string ProgrammerPassword = "";
        /// <summary>
        /// A byte, so user numbers run from 0 to 255.
        /// </summary>
        public static byte UserNum = 0;
        public static byte UserType = 0;
        public static string UserName = "";
        public static string UserPassword = "";
        public static string UserPermitions = "";
        public static string UserFullName = "";
        /// <summary>
        /// The tests set this to true only when the user name and password match ProgrammerUserName
        /// and ProgrammerPassword.
        /// </summary>
        public static bool ImAdmin = false;
    }
}
