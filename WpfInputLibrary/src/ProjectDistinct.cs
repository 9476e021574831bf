/*
 * Groups a project description, its scanned package parts and an optional open data-file stream.
 * The clone methods deep-copy only Pdp, through its own clone methods; they share everything else
 * and always drop the stream.
 */
using System.Collections.Generic;
using System.IO;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class ProjectDistinct
    {
        public FileStream FileStreamQDF;
        public List<PackagePartInfo> ppiList;
        public ProjectDetailsPortable Pdp;

        public ProjectDistinct()
        {
            Pdp = new ProjectDetailsPortable();
            ppiList = new List<PackagePartInfo>();
        }
        public ProjectDistinct(string strUserNameStart)
        {
            Pdp = new ProjectDetailsPortable(strUserNameStart);
        }
        public ProjectDistinct CloneGlobal()
        {
            // MemberwiseClone copies references, so the clone and the original share the same
            // ppiList; only Pdp is replaced.
            ProjectDistinct pdNew = (ProjectDistinct)this.MemberwiseClone();
            pdNew.Pdp = Pdp.CloneGlobal();
            //
            // forget Qdf
            //
            pdNew.FileStreamQDF = null;
            return pdNew;
        }
        public ProjectDistinct CloneForData(bool excludeHidden)
        {
            ProjectDistinct pdNew = (ProjectDistinct)this.MemberwiseClone();
            pdNew.Pdp = Pdp.CloneForData(excludeHidden);
            //
            // forget Qdf
            //
            pdNew.FileStreamQDF = null;
            return pdNew;
        }
        public void GlobalReplace(ProjectDistinct pdNewGlobal)
        {
            Pdp.GlobalReplace(pdNewGlobal.Pdp);
            return;
        }
        public void ClearAll()
        {
            // Only the reference to the stream is dropped, and ppiList stays untouched.
            this.FileStreamQDF = null;
            Pdp.ClearAll();
        }
    }
}
