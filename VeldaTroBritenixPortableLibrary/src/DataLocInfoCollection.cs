using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The columns in use in the project's raw data: job, serial and card number, then each entry's
    /// columns (one a response and code for entries with individual locations).
    /// </summary>
    public class DataLocInfoCollection : List<DataLocInfo>
    {
        private readonly ProjectDetailsPortable pdp;

        /// <summary>
        /// Raised when the locations have been worked out again.
        /// </summary>
        public event EventHandler EhDataLocsChanged;

        public DataLocInfoCollection(ProjectDetailsPortable pdpIn)
        {
            pdp = pdpIn;
        }

        /// <summary>
        /// Works out all the locations again from the project and marks the columns used twice
        /// (for entries with individual locations, only the same column with the same code).
        /// </summary>
        public void DataLocsChanged()
        {
            Clear();
            // In card format these columns stand on every card of the project, at the card's position
            IEnumerable<int> cards = pdp.CardDataFormat ? (pdp.CardNumberCollection ?? new CardNumberCollection()).Select(cn => cn.CardNumberValue * pdp.DigitsForCardDivisor) : new[] { 0 };
            foreach (int card in cards)
            {
                AddField(DataLocInfoSpecials.LocationIFieldJobI, pdp.LocationJob, pdp.LocationJobEnd, card);
                AddField(DataLocInfoSpecials.LocationIFieldSerI, pdp.LocationSerial, pdp.LocationSerialEnd, card);
                AddField(DataLocInfoSpecials.LocationICardN, pdp.LocationCard, pdp.LocationCardEnd, card);
            }
            foreach (Entry e in pdp.Entries)
            {
                if (!e.HasAnswerInData || e.DataLocation <= 0)
                    continue;
                var qve = e as QueVarEntry;
                if (qve != null && qve.IndividualLocations && qve.ResponseList != null)
                {
                    for (int r = 0; r < qve.ResponseList.Count; r++)
                    {
                        if (qve.ResponseList[r] is QuestionResponse qr && qr.NeedsDataLocation)
                        {
                            DataLocInfo dli = NewForEntry(e, qr.DataLocationGet(e.DataLocation));
                            dli.ResponseBase1 = r + 1;
                            dli.DataCodeAsCharUser = qr.DataCodeAsCharUser;
                            dli.DataCodeAsIntBase1 = qr.DataCodeAsIntBase1(pdp.DataCodeOrder);
                            Add(dli);
                        }
                    }
                }
                else
                {
                    int end = qve != null ? qve.DataLocationEnd : e.DataLocation;
                    for (int loc = e.DataLocation; loc <= end; loc++)
                        Add(NewForEntry(e, loc));
                }
            }
            var seen = new Dictionary<string, DataLocInfo>();
            foreach (DataLocInfo dli in this)
            {
                string key = dli.DataLocation + (dli.ResponseBase1 > 0 ? dli.DataCodeAsCharUser.ToString() : string.Empty);
                if (seen.TryGetValue(key, out DataLocInfo first) || seen.TryGetValue(dli.DataLocation.ToString(), out first))
                    first.Duplicate = dli.Duplicate = true;
                else
                    seen.Add(key, dli);
            }
            EhDataLocsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void AddField(DataLocInfoSpecials dlis, int start, int end, int card)
        {
            for (int loc = card + start; start > 0 && loc <= card + end; loc++)
                Add(new DataLocInfo { DataLocInfoSpecial = dlis, DataLocation = loc, DataLocationDisplay = loc.ToString() });
        }

        private static DataLocInfo NewForEntry(Entry e, int loc)
        {
            return new DataLocInfo
            {
                DataLocInfoSpecial = DataLocInfoSpecials.LocationISentry,
                DataLocation = loc,
                DataLocationDisplay = loc.ToString(),
                Entry = e,
                EntryName = e.Name,
                EntryNameDisplay = e.Name,
                AnswerType = e.AnswerType,
                Faulty = loc <= 0
            };
        }

        /// <summary>
        /// The highest location in use, 0 when none.
        /// </summary>
        public int LocationLastUsed()
        {
            int last = 0;
            foreach (DataLocInfo dli in this)
                if (dli.DataLocation > last)
                    last = dli.DataLocation;
            return last;
        }
    }
}
