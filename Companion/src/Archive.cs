using System;
using System.IO;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Archive copies of project files, kept in a folder under the project's folder.
    /// </summary>
    public static class Archive
    {
        /// <summary>
        /// The archive folder under the folder of the project file; made when missing.
        /// </summary>
        public static string GetArchiveFolder(ProjectDetailsPortable pdp)
        {
            string folder = Path.Combine(Path.GetDirectoryName(pdp.FullPath), AllTexts.CON_Archive_Folder);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Full name in the archive folder for a copy of the file, its name stamped with the current time.
        /// </summary>
        public static string GetArchiveFileName(string folder, string fullPath)
        {
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(fullPath) + "_"
                + DateTime.Now.ToString("yyyyMMdd_HHmmss") + Path.GetExtension(fullPath));
        }
    }
}
