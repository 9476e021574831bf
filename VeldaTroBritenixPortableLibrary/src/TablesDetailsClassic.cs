using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A tables file (QTF): its tables, what applies to all of them, where it is and its lock
    /// </summary>
    public class TablesDetailsClassic
    {
        /// <summary>The tables, overlays following their base table</summary>
        public ObservableCollection<TableClassic> TcList { get; set; } = new ObservableCollection<TableClassic>();
        /// <summary>What applies to all tables</summary>
        public TablesDetailsClassicGlobal Tdcg { get; set; } = new TablesDetailsClassicGlobal();
        /// <summary>Full name of the tables file</summary>
        public string StrFullPath { get; set; }
        /// <summary>Name given to the tables as a whole</summary>
        public string StrGlobalName { get; set; }
        /// <summary>Project that made the tables</summary>
        public string StrCreatorProject { get; set; }
        /// <summary>Kind of tables file</summary>
        public FileTypeInUseTables Ftiut { get; set; }
        /// <summary>The tables came from the clipboard</summary>
        public bool IsClipboard { get; set; }
        /// <summary>The tables belong to another project and are not to be opened</summary>
        public bool DoNotOpen { get; set; }
        /// <summary>The tables have been changed since saved</summary>
        public bool HasBeenChanged { get; set; }
        /// <summary>The file is held open to stop others writing it</summary>
        public bool HasBeenLocked { get; set; }
        /// <summary>Holding the file open failed</summary>
        public bool HasFailedToLock { get; set; }
        /// <summary>The file held open while locked</summary>
        public FileStream FileStreamQTF { get; set; }
        /// <summary>When the file was last written (UTC) as read or saved here</summary>
        public DateTime DtLastChangedQTF { get; set; }

        /// <summary>
        /// Raised when the tables file should be read again
        /// </summary>
        public event EventHandler EhReloadTablesRequested;

        /// <summary>
        /// Ask for the tables file to be read again
        /// </summary>
        public void ReloadRequestedPostEvent()
        {
            EhReloadTablesRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Note that the tables have changed (or not)
        /// </summary>
        public void TablesChangedPostEvent(bool hasChanged, object windowOwner)
        {
            HasBeenChanged = hasChanged;
        }

        /// <summary>
        /// Note that one table has changed
        /// </summary>
        public void TableChangedPostEvent(object windowOwner, TableClassic tcChanged)
        {
            HasBeenChanged = true;
        }

        /// <summary>
        /// The table of the name given (any case), or null
        /// </summary>
        public TableClassic GetTable(string strTableName)
        {
            return TcList.FirstOrDefault(tc => string.Compare(tc.StrName, strTableName, true) == 0);
        }

        /// <summary>
        /// Marks the overlays, tables named (in any case) as the table before them, syntax and
        /// special tables passed over, and the first overlays they follow; an overlay is given the
        /// name of the table it overlays
        /// </summary>
        /// <returns>highest table number used</returns>
        public int TablesSetOverlays()
        {
            int lastNumber = 0;
            TableClassic tcBefore = null;
            foreach (TableClassic tc in TcList)
            {
                if (tc.IsSyntaxOrSpecial)
                    continue;
                tc.IsOverlay = tcBefore != null && !string.IsNullOrEmpty(tc.StrName) && string.Compare(tc.StrName, tcBefore.StrName, true) == 0;
                tc.IsFirstOverlay = false;
                if (tc.IsOverlay)
                {
                    tc.StrName = tcBefore.StrName;
                    tcBefore.IsFirstOverlay = true;
                    continue;
                }
                lastNumber = Math.Max(lastNumber, tc.GetTableNumberPart());
                tcBefore = tc;
            }
            return lastNumber;
        }

        /// <summary>
        /// A copy with its own list of tables and global details (sharing the lock)
        /// </summary>
        public TablesDetailsClassic Clone()
        {
            TablesDetailsClassic tdcNew = (TablesDetailsClassic)MemberwiseClone();
            tdcNew.TcList = new ObservableCollection<TableClassic>(TcList.Select(tc => tc.Clone()));
            tdcNew.Tdcg = Tdcg?.Clone();
            return tdcNew;
        }
    }
}
