using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The project: entries, locations, copies and events
    /// </summary>
    public partial class ProjectDetailsPortable
    {
        /// <summary>Asks the program to read the project again</summary>
        public delegate void EventHandlerReloadRequested(object sender, EventArgs e);
        /// <summary>Asks the program to show a help topic</summary>
        public delegate void EventHandlerHelpCall(object sender, EventArgsHelpCall e);

        /// <summary>An entry has changed</summary>
        public event EventHandlerEntryChanged EhEntryChanged;
        /// <summary>The project should be read again</summary>
        public event EventHandlerReloadRequested EhReloadRequested;
        /// <summary>The selection of entries has changed</summary>
        public event EventHandlerSelectedChanged EhSelectedChanged;
        /// <summary>The project has changed as a whole</summary>
        public event EventHandler EhProjectChanged;
        /// <summary>Help is asked for</summary>
        public event EventHandlerHelpCall EhHelpCall;
        /// <summary>Input: an entry was completed</summary>
        public event EventHandlerInputCompletedEntry EhInputCompletedEntry;
        /// <summary>Input: a new value was given</summary>
        public event EventHandlerInputNewValue EhInputNewValue;
        /// <summary>Input: focus is to be reset</summary>
        public event EventHandlerInputResetFocus EhInputResetFocus;
        /// <summary>Input: an error is to be shown</summary>
        public event EventHandlerInputShowError EhInputShowError;
        /// <summary>Input: a text is to be shown</summary>
        public event EventHandlerInputShowText EhInputShowText;
        /// <summary>Input: the Num Lock key (key event arguments)</summary>
        public event EventHandler EhInputNumlock;
        /// <summary>Input: skip the entry (key event arguments)</summary>
        public event EventHandler EhInputSkipEntry;
        /// <summary>Input: up or down keys (key event arguments)</summary>
        public event EventHandler EhInputUpDown;

        /// <summary>Tell listeners that an entry has changed</summary>
        public void EntryChangedPostEvent(object sender, Entry entryChanged) { HasChanged = true; EhEntryChanged?.Invoke(sender, new EventArgsEntryChanged(entryChanged)); }
        /// <summary>Ask for the project to be read again</summary>
        public void ReloadRequestedPostEvent() { EhReloadRequested?.Invoke(this, EventArgs.Empty); }
        /// <summary>Tell listeners that the selection has changed</summary>
        public void SelectedChangedPostEvent() { EhSelectedChanged?.Invoke(this, EventArgs.Empty); }
        /// <summary>Note whether the project has changed and tell listeners</summary>
        public void ProjectChangedPostEvent(bool hasChanged, object sender) { HasChanged = hasChanged; EhProjectChanged?.Invoke(sender, EventArgs.Empty); }
        /// <summary>Ask for the help topic given</summary>
        public void DoHelpCall(string strTopic) { EhHelpCall?.Invoke(this, new EventArgsHelpCall(strTopic)); }
        /// <summary>Input: an entry was completed</summary>
        public void DoInputCompletedEntry(object sender, EventArgsBool e) { EhInputCompletedEntry?.Invoke(sender, e); }
        /// <summary>Input: a new value was given</summary>
        public void DoInputNewValue(object sender, EventArgsInt e) { EhInputNewValue?.Invoke(sender, e); }
        /// <summary>Input: focus is to be reset</summary>
        public void DoInputResetFocus(object sender, EventArgs e) { EhInputResetFocus?.Invoke(sender, e); }
        /// <summary>Input: an error is to be shown</summary>
        public void DoInputShowError(object sender, EventArgsString e) { EhInputShowError?.Invoke(sender, e); }
        /// <summary>Input: a text is to be shown</summary>
        public void DoInputShowText(object sender, EventArgsString e) { EhInputShowText?.Invoke(sender, e); }
        /// <summary>Input: the Num Lock key</summary>
        public void DoInputNumlock(object sender, EventArgs e) { EhInputNumlock?.Invoke(sender, e); }
        /// <summary>Input: skip the entry</summary>
        public void DoInputSkipEntry(object sender, EventArgs e) { EhInputSkipEntry?.Invoke(sender, e); }
        /// <summary>Input: up or down keys</summary>
        public void DoInputUpDown(object sender, EventArgs e) { EhInputUpDown?.Invoke(sender, e); }

        // Entries -------------

        /// <summary>
        /// Add an entry at the end
        /// </summary>
        /// <returns>its position (base 0)</returns>
        public int AddEntry(Entry entry, bool hasChanged)
        {
            Entries.Add(entry);
            if (hasChanged)
                HasChanged = true;
            return Entries.Count - 1;
        }

        /// <summary>
        /// Insert an entry at the position given (base 0)
        /// </summary>
        public void InsertEntry(int indexBase0, Entry entry)
        {
            Entries.Insert(indexBase0, entry);
            HasChanged = true;
        }

        /// <summary>
        /// Remove the entry at the position given (base 1)
        /// </summary>
        public void RemoveEntryBase1(int positionBase1)
        {
            Entries.RemoveAt(positionBase1 - 1);
            HasChanged = true;
        }

        /// <summary>
        /// The entry of the name given, or null
        /// </summary>
        public Entry FindEntry(string name)
        {
            return Entries.GetEntry(name);
        }

        /// <summary>
        /// Position (base 1) of the entry of the name given, looking first where last known; 0 when none
        /// </summary>
        public int EntryFindEntryBase1(string name, int lastKnownBase1 = 0)
        {
            return Entries.EntryFindEntryBase1(name, lastKnownBase1);
        }

        /// <summary>
        /// Position (base 1) of the entry, looking first where last known; 0 when not in the project
        /// </summary>
        public int EntryFindEntryBase1(Entry entry, int lastKnownBase1 = 0)
        {
            if (lastKnownBase1 > 0 && lastKnownBase1 <= Entries.Count && Entries[lastKnownBase1 - 1] == entry)
                return lastKnownBase1;
            return Entries.IndexOf(entry) + 1;
        }

        /// <summary>
        /// Position (base 1) of the entry: where last known, else wherever it is, else by its name; 0 when none
        /// </summary>
        public int EntryFindEntryOrNameBase1(Entry entry, int lastKnownBase1)
        {
            int found = EntryFindEntryBase1(entry, lastKnownBase1);
            if (found > 0)
                return found;
            return entry == null ? 0 : Entries.EntryFindEntryBase1(entry.Name, lastKnownBase1);
        }

        /// <summary>
        /// The entries of the list follow each other in the project
        /// </summary>
        public bool AreInfoConsectiveEntries(EntryListInfoCollection elic)
        {
            int last = 0;
            foreach (EntryListInfo eli in elic)
            {
                int now = EntryFindEntryOrNameBase1(eli.EntryGet, eli.LastKnownBase1);
                if (now == 0 || (last > 0 && now != last + 1))
                    return false;
                last = now;
            }
            return true;
        }

        /// <summary>
        /// List of all entries
        /// </summary>
        public void GetEntryListInfoAll(ref EntryListInfoCollection elic)
        {
            elic = new EntryListInfoCollection(Entries);
        }

        /// <summary>
        /// A name not used by any entry, made from the name given with a number added when needed
        /// </summary>
        public string NewNameForCopy(string name)
        {
            if (!Entries.IsNameUsed(name))
                return name;
            int i = 1;
            while (Entries.IsNameUsed(name + i.ToString()))
                i++;
            return name + i.ToString();
        }

        /// <summary>
        /// The project has no entries
        /// </summary>
        public bool IsProjectEmpty()
        {
            return Entries.Count == 0;
        }

        /// <summary>
        /// The project has a file name
        /// </summary>
        public bool IsProjectNamed()
        {
            return !string.IsNullOrWhiteSpace(FullPath);
        }

        /// <summary>
        /// The text of a test definition (filter)
        /// </summary>
        public string TestDefinitionToText(DefTestCollection dtc)
        {
            return dtc == null ? "" : dtc.ToStringSpaced();
        }

        /// <summary>
        /// Variable of the serial number at its data location
        /// </summary>
        public VariableEntry MakeSerialEntry()
        {
            return new VariableEntry { Name = AllTexts.CON_Serial_Name, AnswerType = AnswerType.Integer, DataLocation = LocationSerial, DataWidth = WidthSerial, StoreInData = true };
        }

        /// <summary>
        /// Question made from a variable
        /// </summary>
        public Entry MakeQuestionFromVariable(VariableEntry ve)
        {
            return ve.ConvertToQuestion();
        }

        /// <summary>
        /// Variable response that is true for the response given of the entry given ("$name/number")
        /// </summary>
        public VariableResponse MakeVariableResponseFrom(Entry entry, Response response)
        {
            return new VariableResponse
            {
                ResponseNumber = response.ResponseNumber, Text = response.Text, Score = response.Score,
                dtc = new DefTestCollection("$" + entry.Name + "/" + response.ResponseNumber.ToString())
            };
        }

        /// <summary>
        /// Variable made from a question or variable under a name not yet used, each response defined by the matching
        /// response of the entry, a value defined as the entry; null when the entry has no answer, or has one that the
        /// project file keeps no variable definition for (a date, a time or a text). A count or a score counts or scores
        /// the entry's answers.
        /// </summary>
        public VariableEntry MakeVariableFrom(Entry entry, bool isCount, bool isScore)
        {
            QueVarEntry qve = entry as QueVarEntry;
            if (qve == null)
                return null;
            VariableEntry ve = new VariableEntry { Name = NewNameForCopy(entry.Name), Text = entry.Text, AnswerType = qve.AnswerType, DataWidth = qve.DataWidth, DataRepeats = qve.DataRepeats, DecimalPlaces = qve.DecimalPlaces };
            if (isCount || isScore)
            {
                ve.AnswerType = isCount ? AnswerType.Integer : AnswerType.Float;
                ve.DefinitionArithSyntax = new DefArithEntry(isCount ? DefArithTypes.Count : DefArithTypes.Score, entry.Name).ToStringQDF();
                return ve;
            }
            if (!qve.HasResponseFromList && qve.AnswerType != AnswerType.Integer && qve.AnswerType != AnswerType.Float)
                return null;
            if (qve.HasResponseAsValue)
                ve.DefinitionArithSyntax = new DefArithEntry(entry.Name).ToStringQDF();
            if (qve.HasResponseFromList && qve.HasOnePlusResponses)
            {
                ve.ResponseListMake();
                foreach (Response response in qve.ResponseList)
                {
                    ve.ResponseList.Add(MakeVariableResponseFrom(entry, response));
                }
            }
            return ve;
        }

        /// <summary>
        /// Move the location and data code (base 1) given on to the next code not used by a response of the entry,
        /// going to the next location after the last code of DataCodeOrder; a multi in text data takes a location a response
        /// </summary>
        public void NextFreeDataCode(QueVarEntry qve, ref int location, ref int dataCode)
        {
            int codes = Math.Min(string.IsNullOrEmpty(DataCodeOrder) ? 12 : DataCodeOrder.Length, 12);
            int loc = location, code = dataCode;
            Func<bool> isUsed = () => !string.IsNullOrEmpty(DataCodeOrder) && qve.ResponseList != null && qve.ResponseList.OfType<QuestionResponse>()
                .Any(qr => qr.DataLocationGet(qve.DataLocation) == loc && qr.DataCodeAsIntBase1(DataCodeOrder) == code);
            do
            {
                if (loc < qve.DataLocation)
                {
                    loc = qve.DataLocation;
                    code = 0;
                }
                code++;
                if (code > codes || (code > 1 && !BinaryDataFormat && qve.AnswerType == AnswerType.Multi))
                {
                    code = 1;
                    loc++;
                }
            }
            while (isUsed());
            location = loc;
            dataCode = code;
        }

        /// <summary>
        /// Undo the last change kept for the entry, keeping the entry as it is now for redo
        /// </summary>
        /// <returns>the part of the entry changed, None when nothing to undo</returns>
        public EntryParts Undo(Entry entry)
        {
            return UndoRedo(entry, entry.UndoList, entry.RedoList);
        }

        /// <summary>
        /// Redo the last change undone for the entry
        /// </summary>
        /// <returns>the part of the entry changed, None when nothing to redo</returns>
        public EntryParts Redo(Entry entry)
        {
            return UndoRedo(entry, entry.RedoList, entry.UndoList);
        }

        /// <summary>
        /// Put back the entry stored last in one list, storing the present one in the other; the entry object stays the same
        /// </summary>
        private EntryParts UndoRedo(Entry entry, List<UpdateDetails> from, List<UpdateDetails> to)
        {
            if (from.Count == 0)
                return EntryParts.None;
            UpdateDetails ud = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            Entry stored = ud.AsObject as Entry;
            if (stored == null)
            {
                // a single response: put its copy back in place of the response of the same number
                QueVarEntry qve = (QueVarEntry)entry;
                ResponseOne ro = (ResponseOne)ud.AsObject;
                int index = qve.ResponseList.FindIndex(r => r.ResponseNumber == ro.ResponseReal.ResponseNumber);
                to.Add(new UpdateDetails(ud.EntryPart, new ResponseOne(qve.ResponseList[index]), ud.AsString));
                qve.ResponseList[index] = ro.ResponseClone;
                qve.ResponseThatChanged = ro.ResponseClone;
            }
            else
            {
                to.Add(new UpdateDetails(ud.EntryPart, entry.Clone(), ud.AsString));
                List<UpdateDetails> undo = entry.UndoList, redo = entry.RedoList;
                foreach (FieldInfo fi in entry.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy))
                    fi.SetValue(entry, fi.GetValue(stored));
                for (Type t = entry.GetType().BaseType; t != null; t = t.BaseType)
                    foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        fi.SetValue(entry, fi.GetValue(stored));
                entry.UndoList = undo;
                entry.RedoList = redo;
            }
            HasChanged = true;
            return ud.EntryPart;
        }

        // Groups -------------

        /// <summary>
        /// Rebuild the list of groups from the entries, keeping whether each is hidden
        /// </summary>
        public void MakeEntryGroupList()
        {
            EntryGroupCollection egcOld = egc ?? new EntryGroupCollection();
            egc = new EntryGroupCollection();
            foreach (Entry entry in Entries.Where(e => e.HasEntryGroups && e.EntryGroupCollection != null))
            {
                foreach (EntryGroup eg in entry.EntryGroupCollection)
                {
                    EntryGroup egNow = GetEntryGroup(eg.strGroupName, true);
                    egNow.NumberOfEntries++;
                }
            }
            foreach (EntryGroup eg in egc)
            {
                EntryGroup egKept = egcOld.Find(e => string.Compare(e.strGroupName, eg.strGroupName, true) == 0);
                if (egKept != null)
                {
                    eg.HideGroup = egKept.HideGroup;
                    eg.GroupColourARGB = egKept.GroupColourARGB;
                }
            }
            egc.Sort();
        }

        /// <summary>
        /// The group of the name given (any case); made when not there and asked for, else null
        /// </summary>
        public EntryGroup GetEntryGroup(string strGroupName, bool create)
        {
            EntryGroup eg = egc.Find(e => string.Compare(e.strGroupName, strGroupName, true) == 0);
            if (eg == null && create)
            {
                eg = new EntryGroup(strGroupName);
                egc.Add(eg);
            }
            return eg;
        }

        /// <summary>
        /// The entry belongs to a hidden group of the project
        /// </summary>
        public bool IsEntryHidden(Entry entry)
        {
            return IsEntryHidden(entry, egc);
        }

        /// <summary>
        /// The entry belongs to a group hidden in the groups given
        /// </summary>
        public bool IsEntryHidden(Entry entry, EntryGroupCollection egcHere)
        {
            if (egcHere == null || !entry.HasEntryGroups || entry.EntryGroupCollection == null)
                return false;
            return entry.EntryGroupCollection.Any(eg => egcHere.Any(h => h.HideGroup && string.Compare(h.strGroupName, eg.strGroupName, true) == 0));
        }

        // Locations -------------

        /// <summary>
        /// Data columns (first, last) taken by the serial number, card, job name (in card format, those on the card
        /// of the location given) and entries with data
        /// </summary>
        private IEnumerable<Tuple<int, int>> LocationsUsed(int location = 0)
        {
            int card = CardDataFormat ? location - location % DigitsForCardDivisor : 0;
            if (LocationSerial > 0 && WidthSerial > 0) yield return Tuple.Create(card + LocationSerial, card + LocationSerialEnd);
            if (LocationCard > 0 && WidthCard > 0) yield return Tuple.Create(card + LocationCard, card + LocationCardEnd);
            if (LocationJob > 0 && General.TextLength(JobName) > 0) yield return Tuple.Create(card + LocationJob, card + LocationJobEnd);
            foreach (Entry e in Entries)
            {
                if (e.DataLocation > 0 && e.HasAnswerInData)
                    yield return Tuple.Create(e.DataLocation, (e as QueVarEntry)?.DataLocationEnd ?? e.DataLocation);
            }
        }

        /// <summary>
        /// Last data column in use, 0 when none
        /// </summary>
        public int LocationLastUsed()
        {
            return LocationsUsed().Select(t => t.Item2).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Move the location given on to the first place where the width given is free
        /// </summary>
        public void NextFreeDataLocation(int width, ref int location)
        {
            if (location < 1)
                location = 1;
            bool moved = true;
            while (moved)
            {
                moved = false;
                foreach (Tuple<int, int> t in LocationsUsed(location).ToList())
                {
                    if (t.Item1 <= location + width - 1 && t.Item2 >= location)
                    {
                        location = t.Item2 + 1;
                        moved = true;
                    }
                }
                int onCard = LocationOnCard(ref width, location);
                moved |= onCard != location;
                location = onCard;
            }
        }

        /// <summary>
        /// In card format, the location given when the width given fits there within the record length on a card of
        /// the project (or after the last card, from card 1), else the first column of the next card; a width that
        /// does not fit on an empty card after the last one fits on no card: it takes that card's first free column (when
        /// that card has no free column, the location given, past its record length)
        /// </summary>
        private int LocationOnCard(ref int width, int location)
        {
            if (!CardDataFormat)
                return location;
            int div = DigitsForCardDivisor, card = location / div, column = location % div;
            List<int> cards = (CardNumberCollection ?? new CardNumberCollection()).Select(cn => (int)cn.CardNumberValue).ToList();
            int last = cards.DefaultIfEmpty(0).Max();
            bool fits = column > 0 && column + width - 1 <= RecordLength;
            if (fits && (cards.Contains(card) || card > last))
                return location;
            bool emptyAfterLast = card > last && !Entries.Any(e => e.HasAnswerInData && e.DataLocation / div == card);
            if (emptyAfterLast && width > 1)
            {
                width = 1;
                return card * div + 1;
            }
            return emptyAfterLast && column > 0 ? location : cards.Where(c => c * div + 1 > location).DefaultIfEmpty(card + 1).Min() * div + 1;
        }

        /// <summary>
        /// Give each response of the question that takes data its own location and code, in order from the question's location
        /// </summary>
        public void AllocateResponseLocations(QuestionEntry qe)
        {
            if (qe.ResponseList == null)
                return;
            List<QuestionResponse> qrs = qe.ResponseList.OfType<QuestionResponse>().Where(qr => qr.NeedsDataLocation).ToList();
            qrs.ForEach(qr => qr.SetDataCodeAsIntBase1(DataCodeOrder, 0));
            int location = qe.DataLocation, code = 0;
            foreach (QuestionResponse qr in qrs)
            {
                NextFreeDataCode(qe, ref location, ref code);
                qr.DataLocationSet(qe.DataLocation, location);
                qr.SetDataCodeAsIntBase1(DataCodeOrder, code);
            }
            HasChanged = true;
            EntryLocsGlobalChanged();
        }

        /// <summary>
        /// Give the entries with data new locations, in order, after the location given; an entry that fits on no card
        /// goes into the log given
        /// </summary>
        public void DataLocationsAllocate(int locationAfter, EntryLog log = null)
        {
            List<Entry> withData = Entries.Where(e => e.HasAnswerInData).ToList();
            withData.ForEach(e => e.DataLocation = 0);
            int location = locationAfter + 1;
            foreach (Entry e in withData)
            {
                // A filter stored in the data takes one column
                QueVarEntry qve = e as QueVarEntry;
                int width = qve == null ? 1 : qve.DataWidth * (qve.DataRepeats > 1 ? qve.DataRepeats : 1);
                NextFreeDataLocation(width, ref location);
                // In card format an entry placed after the project's last card adds that card
                int cardAt = CardAddAfterLast(location);
                if (cardAt > 0 && (location % DigitsForCardDivisor + width - 1 > RecordLength ||
                    LocationsUsed(location).Any(t => t.Item1 <= location + width - 1 && t.Item2 >= location)))
                    log?.AddFault(Entries.IndexOf(e) + 1, e.Name, width.ToString(), AllTexts.ERR_Entry_WidthBig);
                e.DataLocation = location;
                location += width;
            }
            HasChanged = true;
            EntryLocsGlobalChanged();
        }

        /// <summary>
        /// In card format, the card the location given is on (0 in one-record data), added to the card list when it
        /// comes after the project's last card
        /// </summary>
        public int CardAddAfterLast(int location)
        {
            int cardAt = CardDataFormat ? location / DigitsForCardDivisor : 0;
            if (cardAt > 0 && CardNumberCollection?.All(cn => cn.CardNumberValue < cardAt) == true)
                CardNumberCollection.Add(new CardNumber((short)cardAt, CardTypes.Fixed));
            return cardAt;
        }

        /// <summary>
        /// Give all entries new locations after the serial number, card and job name
        /// </summary>
        public void DataLocationsGlobalAllocate()
        {
            DataLocationsAllocate(0);
        }

        /// <summary>
        /// In card format, add the cards of the copy given that its entries with data are placed on and this project lacks
        /// </summary>
        public void CardsAddUsed(ProjectDetailsPortable pdpFrom)
        {
            if (CardDataFormat && CardNumberCollection != null && pdpFrom.CardNumberCollection != null)
                CardNumberCollection.AddRange(pdpFrom.CardNumberCollection.Where(cn => !CardNumberCollection.IsThisCardValid(cn.CardNumberValue) &&
                    pdpFrom.Entries.Any(e => e.HasAnswerInData && e.DataLocation / DigitsForCardDivisor == cn.CardNumberValue)).ToList());
        }

        /// <summary>
        /// Move the locations of all entries with data by the amount given
        /// </summary>
        public void DataLocationsMove(int moveBy)
        {
            foreach (Entry qve in Entries.Where(q => q.DataLocation > 0))
            {
                qve.DataLocation += moveBy;
            }
            HasChanged = true;
            EntryLocsGlobalChanged();
        }

        /// <summary>
        /// The data locations have changed globally: work them out again
        /// </summary>
        public void EntryLocsGlobalChanged()
        {
            if (DataLocs == null)
                DataLocs = new DataLocInfoCollection(this);
            DataLocs.DataLocsChanged();
        }

        /// <summary>
        /// The locations of one entry have changed
        /// </summary>
        public void EntryLocsReset(Entry entry, int positionBase1)
        {
            HasChanged = true;
            EntryLocsGlobalChanged();
        }

        /// <summary>
        /// Give the questions new response keys
        /// </summary>
        public void ResponseKeysSet()
        {
            foreach (QuestionEntry qe in Entries.OfType<QuestionEntry>())
            {
                qe.AllocateResponseKeys(UseAllDigits);
            }
        }

        /// <summary>
        /// Make the keys used while this project is open; they are not saved
        /// </summary>
        public void SetTempValues()
        {
            Key1 = new byte[16];
            Key2 = new byte[16];
            Key3 = new byte[16];
            Key4 = new byte[16];
            // AES keys of 256 bits and blocks of 128 bits (EntryConstants.KeySizePackage, BlockSizePackage)
            InputFileKey = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2018 + EntryConstants.StrKey2020);
            InputFileIV = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2023);
            InputFileWhich = new int[] { 3, 11, 17, 13, 7, 9 };
            AnalysisFileKey = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2024 + EntryConstants.StrKey2019);
            AnalysisFileIV = HandleRandom.GetBytesFromHexString(EntryConstants.StrKey2026);
        }

        // Copies -------------

        /// <summary>
        /// Copy every field from the project given, except events and the fields named
        /// </summary>
        private void CopyFieldsFrom(ProjectDetailsPortable pdpFrom, params string[] keep)
        {
            foreach (FieldInfo fi in typeof(ProjectDetailsPortable).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!typeof(Delegate).IsAssignableFrom(fi.FieldType) && !keep.Any(k => fi.Name == k || fi.Name == "<" + k + ">k__BackingField"))
                    fi.SetValue(this, fi.GetValue(pdpFrom));
            }
        }

        /// <summary>
        /// Empty the project, keeping its user and listeners
        /// </summary>
        public void ClearAll()
        {
            CopyFieldsFrom(new ProjectDetailsPortable(strUserName), nameof(DataLocs));
            DataLocs.Clear();
        }

        /// <summary>
        /// A copy for changing the global settings, with its own empty entry list, selection and locations and a copy of the groups
        /// </summary>
        public ProjectDetailsPortable CloneGlobal()
        {
            ProjectDetailsPortable pdpNew = (ProjectDetailsPortable)MemberwiseClone();
            pdpNew.Entries = new EntryCollection();
            pdpNew.egc = egc?.Clone();
            pdpNew.EntryListInfoSelected = new EntryListInfoCollection();
            pdpNew.DataLocs = new DataLocInfoCollection(pdpNew);
            if (CardNumberCollection != null)
            {
                pdpNew.CardNumberCollection = new CardNumberCollection();
                pdpNew.CardNumberCollection.AddRange(CardNumberCollection.Select(cn => new CardNumber(cn.CardNumberValue, cn.CardType)));
            }
            pdpNew.ReservedSerials = ReservedSerials?.ToList();
            return pdpNew;
        }

        /// <summary>
        /// Take the global settings of the copy given, keeping the entries, groups and selections
        /// </summary>
        public void GlobalReplace(ProjectDetailsPortable pdpGlobal)
        {
            CopyFieldsFrom(pdpGlobal, nameof(Entries), nameof(egc), nameof(EntryListInfoSelected), nameof(EntryListInfoFlagged), nameof(DataLocs));
            HasChanged = true;
        }

        /// <summary>
        /// A copy with copies of the entries (leaving out hidden ones if asked), for reading or writing data
        /// </summary>
        public ProjectDetailsPortable CloneForData(bool excludeHidden)
        {
            ProjectDetailsPortable pdpNew = CloneGlobal();
            pdpNew.Entries = new EntryCollection();
            pdpNew.Entries.AddRange(Entries.Where(e => !(excludeHidden && IsEntryHidden(e))).Select(e => e.Clone()));
            pdpNew.DataLocs = new DataLocInfoCollection(pdpNew);
            return pdpNew;
        }

        /// <summary>
        /// A copy with copies of the entries (leaving out hidden ones if asked), for exporting
        /// </summary>
        public ProjectDetailsPortable CloneForExport(bool excludeHidden)
        {
            return CloneForData(excludeHidden);
        }
    }
}
