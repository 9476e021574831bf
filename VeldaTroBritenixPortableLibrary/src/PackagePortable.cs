/*
 * Reads a project back out of a list of package parts and picks sample names from its entries.
 * LoadProjectFromPackage uses WhichPackagePartIs to find the first part tagged as Project, then
 * deserializes that part's stream as XML into a ProjectDetailsPortable. If no such part exists it
 * returns null. GetProjectNames works only on an already loaded project. It picks the entry names
 * that lie at about one sixth, one half and five sixths of the summed name length.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
    public class PackagePortable
    {
        public static ProjectDetailsPortable LoadProjectFromPackage(List<PackagePartInfo> ppiList,
           Package zipPack)
        {
            ProjectDetailsPortable pdp = null;

            // A result of -1 means no part has the Project tag, and pdp stays null.
            int intPosPackage = WhichPackagePartIs(ppiList, PackageFileType.Project);
            if (intPosPackage >= 0)
            {
                Stream strProject = ppiList[intPosPackage].Pp.GetStream();
                // The extra types from General.GetExtraTypes let the serializer read types that
                // are not ProjectDetailsPortable itself.
                XmlSerializer xsProject = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                StreamReader stRead = new StreamReader(strProject);
                pdp = (ProjectDetailsPortable)xsProject.Deserialize(stRead);
                stRead.Dispose();
            }
            return (pdp);
        }
        public static int WhichPackagePartIs(List<PackagePartInfo> ppiList, PackageFileType pft)
        {
            for (int i = 0; i < ppiList.Count; i++)
            {
                // The first match wins, so later parts with the same tag are never returned.
                if (ppiList[i].PftType == pft) return (i);
            }
            return (-1);
        }

        public static void GetProjectNames(ProjectDetailsPortable Pdp,
            out string Name1, out string Name2, out string Name3)
        {
            Name1 = null;
            Name2 = null;
            Name3 = null;

            int iTotalLen = 0;
            foreach (Entry e in Pdp.Entries)
            {
                iTotalLen += e.Name.Length;
            }
            // These are thresholds on the running name length: names of lengths 4, 4 and 4 give a
            // total of 12 and thresholds of 2, 6 and 10.
            int iLit = iTotalLen / 6;
            int iMedium = iTotalLen / 2;
            int iLarge = iTotalLen * 5 / 6;

            // Starting at 1 makes each "greater than" test mean "the lengths so far are at least
            // the threshold". In the 4, 4, 4 case the sums are 5, 9 and 13, so the first, second
            // and third names are picked. With no entries, all three names stay null.
            iTotalLen = 1;
            foreach (Entry e in Pdp.Entries)
            {
                iTotalLen += e.Name.Length;

                if (Name1 == null && iTotalLen > iLit)
                {
                    Name1 = e.Name;
                }
                if (Name2 == null && iTotalLen > iMedium)
                {
                    Name2 = e.Name;
                }
                if (Name3 == null && iTotalLen > iLarge)
                {
                    Name3 = e.Name;
                }
            }
        }
    }

}
