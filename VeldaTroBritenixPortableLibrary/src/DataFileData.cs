using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One data file known to the program: its name and kind, its records (drb), how far reading
    /// and checking have got, and how many windows view or update it.
    /// </summary>
    public class DataFileData
    {
        public string strFullName;
        public DataRecordBlock drb;
        public DataEditChecks dec;
        public DataFileType drft;
        public DataReadStatus drs;
        public DataReadProgress drp;
        public DataCheckProgress dcp;
        public RawDataProgress rdp;
        public CSVDataProgress csvdp;
        public DateTime dtLastWritten;

        public bool IsLoadingNow { get; set; }

        public int HowManyViewing { get; set; }

        public int HowManyUpdating { get; set; }

        /// <summary>
        /// Whether the main window's selection applies when the data is checked.
        /// </summary>
        public bool MainWindowSelected { get; set; }

        /// <summary>
        /// Whether the ZZZ system entries are checked too.
        /// </summary>
        public bool CheckZZZ { get; set; }

        public bool NoHistory { get; set; }

        public int RecordsInData
        {
            get { return drb?.DataTable == null ? 0 : drb.DataTable.Rows.Count; }
        }

        public DataFileData(string strFullNameNew, DataEditChecks decNew)
        {
            strFullName = strFullNameNew;
            dec = decNew;
            drs = DataReadStatus.New;
        }

        /// <summary>
        /// Sets drft from the file's extension.
        /// </summary>
        public void GetFileTypeFromSuffix()
        {
            drft = DataGeneral.GetFileTypeFromName(strFullName, out _);
        }

        /// <summary>
        /// True when records are held and not being loaded; with MustBeChecked also only once the
        /// checks are done.
        /// </summary>
        public bool IsDataAvailable(bool MustBeChecked)
        {
            if (IsLoadingNow || drs == DataReadStatus.Dead || drb?.DataTable == null)
                return false;
            return !MustBeChecked || dcp == DataCheckProgress.Checked || dcp == DataCheckProgress.Unneeded;
        }

        /// <summary>
        /// True when reading stopped before the end of the file.
        /// </summary>
        public bool IsDataPartial()
        {
            return drs == DataReadStatus.Partial || rdp == RawDataProgress.Stopped || drp == DataReadProgress.Stopped
                || csvdp == CSVDataProgress.Stopped || (drb != null && drb.WasStopped);
        }

        /// <summary>
        /// Whether the data held can be used now: UseNow when read whole and checked, ReloadWhole
        /// when only part was read and the whole is wanted, ReadRawAgain when the raw file changed
        /// or was never read, otherwise UseFiledataList to finish what is left.
        /// </summary>
        public UseDataAnswer UseDataNow(bool MustBeWhole)
        {
            if (MustBeWhole && IsDataPartial())
                return UseDataAnswer.ReloadWhole;
            if (drb == null || (File.Exists(strFullName) && File.GetLastWriteTime(strFullName) != dtLastWritten && dtLastWritten != DateTime.MinValue))
                return UseDataAnswer.ReadRawAgain;
            if (IsDataAvailable(true))
                return UseDataAnswer.UseNow;
            return UseDataAnswer.UseFiledataList;
        }

        /// <summary>
        /// Forgets how far reading and checking got, so the next use reads again.
        /// </summary>
        public void ClearProgress()
        {
            drs = DataReadStatus.Unknown;
            drp = DataReadProgress.NoData;
            dcp = DataCheckProgress.NoData;
            rdp = RawDataProgress.NoData;
            csvdp = CSVDataProgress.NoData;
            IsLoadingNow = false;
        }

        /// <summary>
        /// Frees the records and files; the entry stays in the list (its index is kept) as dead.
        /// </summary>
        public void MarkAsDead()
        {
            drb?.ClearAll();
            drb = null;
            drs = DataReadStatus.Dead;
            IsLoadingNow = false;
        }
    }
}
