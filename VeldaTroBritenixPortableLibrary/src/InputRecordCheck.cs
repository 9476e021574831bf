/*
 * Supports checking one answer in an input window. InputRecordCheck bundles the record, its edit
 * checks, its log and the entry being checked. InputWindowEntry holds the old and new value for
 * one on-screen entry. Its CheckNewValue decides whether the new value needs checking, hands it to
 * Irb.CheckQuestionInput and keeps the resulting log item type in Dlit. The remaining classes
 * carry display and session settings.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace VeldaTro.Britenix.Portable.Library
{
    public class InputRecordCheck
	{
        /// <summary>
        /// The constructor does not set irct, so it stays null until assigned, yet CheckNewValue
        /// dereferences it.
        /// </summary>
        public RawSerialDetail rsd;
        public InputRecordInfo iri;
        public DataEditChecks dec;
        public DataLog dlLog;
        public InputRecordCheckThis irct;
        public int UpdateSequence;

        /// <summary>
        /// IeiDataValues must hold at least three entries, with index 1 boxing a long and index 2
        /// an int. Unboxing needs the exact type, so a boxed int at index 1, or a null, throws
        /// here.
        /// </summary>
        public InputRecordCheck(int UpdateSequenceNew, DataEditChecks decNew, InputRecordInfo iriNew, DataLog dlLogNew)
        {
            UpdateSequence = UpdateSequenceNew;
            dec = decNew;
            iri = iriNew;
            dlLog = dlLogNew;
            rsd = new RawSerialDetail((long)iri.IeiDataValues[1].ievCurrent.ObjectValue, (int)iri.IeiDataValues[2].ievCurrent.ObjectValue);
        }

        public class InputRecordCheckThis
        {
            public Entry entry;
            public string strExtra;
            public InputEntryInfo iei;
            public bool DataChanged;

            public InputRecordCheckThis(Entry entryNew, InputEntryInfo ieiNew)
            {
                entry = entryNew;
                strExtra = null;
                iei = ieiNew;
                DataChanged = false;
            }
        }
    }

    public class ListViewContent
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string Text { get; set; }

        public string Background { get; set; }

        public string Foreground { get; set; }

        public int IndexRandom { get; set; }

        /// <summary>
        /// Background and Foreground are strings, so these defaults are names, not brush objects.
        /// </summary>
        public ListViewContent()
        {
            Background = "NotReached";
            Foreground = "Control";
        }
    }

    public class InputWindowEntry
    {
        public object Uc { get; set; }

        public InputWindowOptions Iwo { get; set; }

        public InputRecordBlock Irb { get; set; }

        public int IndexEntry { get; set; }

        public int IndexRandomEntry { get; set; }

        public InputRecordCheck Irc { get; set; }

        public int PositionOnScreen { get; set; }

        public double HeightAvailable { get; set; }

        public double WidthAvailable { get; set; }

        public Entry Entry { get; set; }

        public QueVarEntry Qve { get; set; }

        public InputModeInUse Imiu { get; set; }

        public InputEntryValue IevOld { get; set; }

        public InputEntryValue IevNew { get; set; }

        public DataLogItemTypes Dlit { get; set; }

        public List<int> SelectedResps { get; set; }

        public ResponseCollection RcToShow { get; set; }

        public string StrQuestion { get; set; }

        public string StrInstruct { get; set; }

        public SolidColorBrush SbrInstruct { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Starts in Input mode with old and new values both Untouched, update sequence 0 and a
        /// null value. NewHasBeenSet therefore returns false until a value or a ManualEmpty status
        /// is set.
        /// </summary>
        public InputWindowEntry() 
        {
            Imiu = InputModeInUse.Input;
            IevOld = new InputEntryValue(0, InputEntryStatus.Untouched);
            IevNew = new InputEntryValue(0, InputEntryStatus.Untouched);
        }

        /// <summary>
        /// Resets the log and Dlit first, so every early return leaves Dlit at None. Only non-ZZZ
        /// question entries reach the real check, and Irb, Irc and its irct must all be set.
        /// </summary>
        public void CheckNewValue(InputWhenChecking iwc)
        {
            try
            {
                Irc.dlLog.RestartDataLog();
                Dlit = DataLogItemTypes.None;
                if (Irc.irct.entry.EntryType != EntryTypes.Question)
                    return;
                if (Irc.irct.entry.IsZZZ)
                    return;
                // If using clicking and clicking back then don't bother changing things, else will be noted as edited
                if (iwc == InputWhenChecking.Backwards)
                    if (IevNew.Ies == InputEntryStatus.ClickingMeansIWantToEmptyIt)
                        return;
                // Closing so no need to do complicated checking
                if (iwc == InputWhenChecking.Closing)
                    return;
                // On a normal pass an unset value becomes ErrorEmpty unless the old status is
                // Existing or ExistingEmpty. A FromMultipleCatiSequence pass never flags it.
                if (!NewHasBeenSet(iwc))
                {
                    if (iwc != InputWhenChecking.FromMultipleCatiSequence)
                        if (IevOld.Ies != InputEntryStatus.Existing && IevOld.Ies != InputEntryStatus.ExistingEmpty)
                            Dlit = DataLogItemTypes.ErrorEmpty;
                    return;
                }
                // Clearing iei.dlit before the call means Dlit reflects only what
                // CheckQuestionInput records now, not a result left from an earlier check.
                Irc.irct.iei.dlit = DataLogItemTypes.None;
                Irb.CheckQuestionInput(Irc, IevNew);
                Dlit = Irc.irct.iei.dlit;
            }
            catch(System.Exception exc)
            {
                // Marks the outcome Unknown before the exception leaves the method, so the entry
                // does not keep a stale result.
                Dlit = DataLogItemTypes.Unknown;
                throw exc;
            }
        }

        public string GetItemTypeText()
        {
            if (Dlit == DataLogItemTypes.None)
                return "";
            return DataLogItem.GetRealError(Dlit);
        }

        /// <summary>
        /// Decides whether IevNew counts as an entered value. With a null value it counts only if
        /// the status is ManualEmpty, or ClickingMeansIWantToEmptyIt while the old status was
        /// ManualEmpty. With a non-null value it fails only when the old status was RejectAdded and
        /// the new one is ClickingMeansIWantToEmptyIt. For example, null with Untouched gives
        /// false.
        /// </summary>
        public bool NewHasBeenSet(InputWhenChecking iwc)
        {
            if (IevNew.ObjectValue == null)
            {
                if (IevNew.Ies == InputEntryStatus.ClickingMeansIWantToEmptyIt)
                {
                    if (IevOld.Ies != InputEntryStatus.ManualEmpty)
                        return false;
                }
                else if (IevNew.Ies != InputEntryStatus.ManualEmpty)
                    return false;
            } 
            else if (IevOld.Ies == InputEntryStatus.RejectAdded)
                if (IevNew.Ies == InputEntryStatus.ClickingMeansIWantToEmptyIt)
                    return false;
            return true;
        }
    }

    public class InputWindowOptions
    {
        public InputFileOptions Ifo { get; set; }
        public InputStartupDetails Isd { get; set; }
        public bool UsingDataInput { get; set; }
        public EntryCollection EcToTest { get; set; }
        public bool SelectedOnly { get; set; }
        public bool UpdateAllowed { get; set; }
        public bool ShowVerbatim { get; set; }
        public bool WarnedOldZZZ { get; set; }
        
        public InputWindowOptions()
		{
        }

        public InputWindowOptions(InputFileOptions ifoIn, bool UpdateAllowedIn)
        {
            Ifo = ifoIn.Clone();
            UpdateAllowed = UpdateAllowedIn;
        }

        /// <summary>
        /// Replaces Ifo and Isd on the memberwise copy with their Clone() results, so both must be
        /// non-null. EcToTest is shared with the original.
        /// </summary>
        public InputWindowOptions Clone()
        {
            var iwoClone = (InputWindowOptions)MemberwiseClone();
            iwoClone.Ifo = Ifo.Clone();
            iwoClone.Isd = Isd.Clone();
            return iwoClone;
        }

        /// <summary>
        /// Copies only the display switches, five in Ifo plus ShowVerbatim. iwoOverwrite and its
        /// Ifo must be non-null.
        /// </summary>
        public void CopyShowTo(InputWindowOptions iwoOverwrite)
        {
            iwoOverwrite.Ifo.ShowResponseKeys = Ifo.ShowResponseKeys;
            iwoOverwrite.Ifo.ShowEntryList = Ifo.ShowEntryList;
            iwoOverwrite.Ifo.ShowFilters = Ifo.ShowFilters;
            iwoOverwrite.Ifo.ShowVariables = Ifo.ShowVariables;
            iwoOverwrite.Ifo.ShowZZZ = Ifo.ShowZZZ;
            iwoOverwrite.ShowVerbatim = ShowVerbatim;
        }
    }

    public class InputStartupDetails
    {
        public string StrMachineName { get; set; }

        public string StrUserDomainName { get; set; }

        public string StrUserName { get; set; }

        public System.DateTime DtAtStartup { get; set; }

        public System.DateTime TmAtStartup { get; set; }

        public InputStartupDetails() 
        {
        }

        /// <summary>
        /// Makes a memberwise copy. Every member is a string or DateTime, so nothing mutable is
        /// shared.
        /// </summary>
        public InputStartupDetails Clone()
        {
            return (InputStartupDetails)MemberwiseClone();
        }
    }

    public class InputWindowInfo
    {
        public ProjectDetailsPortable Pdp { get; set; }

        public InputRecordInfo IriCurrent { get; set; }

        public List<InputWindowEntryInfo> IweiListRandomDo { get; set; }

        public System.Collections.ObjectModel.Collection<InputWindowEntry> IweAll { get; set; }

        public long SerialCurrent { get; set; }
    }

    public class InputWindowEntryInfo
    {
        public InputEntryShowingStatus Iess { get; set; }

        public int IndexEntry { get; set; }

        public bool ShowEntry { get; set; }

        public bool NeedsImage { get; set; }

        public bool FirstOnScreen { get; set; }

        public InputWindowEntryInfo(int Index, bool Show)
        {
            IndexEntry = Index;
            ShowEntry = Show;
        }
    }
}
