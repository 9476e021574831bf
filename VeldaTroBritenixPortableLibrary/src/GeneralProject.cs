using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Paths of a project and of the files it names, kept relative to the project's folder where possible
    /// </summary>
    public static class GeneralProject
    {
        /// <summary>
        /// Set where the project file is, and so its folder
        /// </summary>
        public static void SetProjectFullPath(ProjectDetailsPortable Pdp, string strFullPath)
        {
            Pdp.FullPath = strFullPath;
            Pdp.ProjectDirectory = Path.GetDirectoryName(strFullPath);
        }

        /// <summary>
        /// The full name given relative to the project's folder (e.g. "Data\x.dat" or "..\x.dat"); unchanged when it cannot be made relative
        /// </summary>
        public static string GetRelativeToProject(ProjectDetailsPortable Pdp, string strFullName)
        {
            if (string.IsNullOrWhiteSpace(strFullName) || string.IsNullOrWhiteSpace(Pdp.ProjectDirectory) || !Path.IsPathRooted(strFullName))
                return strFullName;
            Uri uriFolder = new Uri(Path.GetFullPath(Pdp.ProjectDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
            Uri uriFile = new Uri(Path.GetFullPath(strFullName));
            if (uriFolder.Scheme != uriFile.Scheme || !string.Equals(uriFolder.Host, uriFile.Host, StringComparison.OrdinalIgnoreCase))
                return strFullName;
            Uri uriRelative = uriFolder.MakeRelativeUri(uriFile);
            if (uriRelative.IsAbsoluteUri)
                return strFullName;
            return Uri.UnescapeDataString(uriRelative.ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The full name of a name relative to the project's folder; a full name stays as it is
        /// </summary>
        public static string SetRelativeToProject(ProjectDetailsPortable Pdp, string strRelativeName)
        {
            if (string.IsNullOrWhiteSpace(strRelativeName))
                return strRelativeName;
            strRelativeName = strRelativeName.Trim();
            if (Path.IsPathRooted(strRelativeName) || string.IsNullOrWhiteSpace(Pdp.ProjectDirectory))
                return strRelativeName;
            return Path.GetFullPath(Path.Combine(Pdp.ProjectDirectory, strRelativeName));
        }

        /// <summary>
        /// The data file relative to the project
        /// </summary>
        public static string GetDataRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.DataFullPath);
        }

        /// <summary>
        /// Set the data file from a name relative to the project
        /// </summary>
        public static void SetDataRelativePath(ProjectDetailsPortable Pdp, string strRelativeName)
        {
            Pdp.DataFullPath = SetRelativeToProject(Pdp, strRelativeName);
        }

        /// <summary>
        /// The quota file relative to the project
        /// </summary>
        public static string GetQuotaRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.QuotaFullPath);
        }

        /// <summary>
        /// Set the quota file from a name relative to the project
        /// </summary>
        public static void SetQuotaRelativePath(ProjectDetailsPortable Pdp, string strRelativeName)
        {
            Pdp.QuotaFullPath = SetRelativeToProject(Pdp, strRelativeName);
        }

        /// <summary>
        /// The tables file relative to the project
        /// </summary>
        public static string GetTableRelativePath(ProjectDetailsPortable Pdp)
        {
            return GetRelativeToProject(Pdp, Pdp.TablesFullPath);
        }

        /// <summary>
        /// Set the tables file from a name relative to the project
        /// </summary>
        public static void SetTableRelativePath(ProjectDetailsPortable Pdp, string strRelativeName)
        {
            Pdp.TablesFullPath = SetRelativeToProject(Pdp, strRelativeName);
        }
    }
}
