using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The data files the program knows. Files are never removed while the program runs, only
    /// marked dead, so the indexes held in DataFileDataLists stay valid.
    /// </summary>
    public class DataFileDataCollection : List<DataFileData>
    {
        private bool IsUnused(DataFileData dfd)
        {
            return dfd.HowManyViewing <= 0 && dfd.HowManyUpdating <= 0 && !dfd.IsLoadingNow;
        }

        /// <summary>
        /// Frees the files nobody uses that are dead or hold no usable data.
        /// </summary>
        public void ClearDead()
        {
            foreach (DataFileData dfd in this)
                if (IsUnused(dfd) && dfd.drb != null && (dfd.drs == DataReadStatus.Dead || dfd.drs == DataReadStatus.Dying || !dfd.IsDataAvailable(false)))
                    dfd.MarkAsDead();
        }

        /// <summary>
        /// Frees every file nobody uses.
        /// </summary>
        public void EmptyList()
        {
            foreach (DataFileData dfd in this)
                if (IsUnused(dfd) && dfd.drs != DataReadStatus.Dead)
                    dfd.MarkAsDead();
        }

        /// <summary>
        /// Makes every live file read again when next used (the project has changed).
        /// </summary>
        public void AllNeedReloading()
        {
            foreach (DataFileData dfd in this)
                if (dfd.drs != DataReadStatus.Dead)
                    dfd.ClearProgress();
        }

        /// <summary>
        /// Frees every file and empties the list (the program is closing).
        /// </summary>
        public void ClearAll()
        {
            foreach (DataFileData dfd in this)
                dfd.MarkAsDead();
            Clear();
        }
    }
}
