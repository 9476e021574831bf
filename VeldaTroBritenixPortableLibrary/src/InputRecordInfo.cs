/*
 * Holds one record's state during input. That covers each entry's current value with a history of
 * replaced values, the positions reached in the random display order, and a random ordering
 * described as entry ranges or sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Device.Location;
// ReSharper disable TooWideLocalVariableScope

namespace VeldaTro.Britenix.Portable.Library
{
    public class RandomProgram
    {
        public string strName;
        public int[] OrderList;
        public List<RandomEntryRange> rerRandomOnly;
        public List<RandomEntryRange> rerAll;

        public int RandomSeed { get; set; }

        public RandomProgram() 
        {
            rerRandomOnly = new List<RandomEntryRange>();
            rerAll = new List<RandomEntryRange>();
        }
    }

    public class RandomEntryRange
    {
        /// <summary>
        /// True if this is a set, false is a range
        /// </summary>
        public bool IsRandomSet;

        public int FromWhich;
        
        public int ToWhich;

        /// <summary>
        /// Both bounds start at -1 until the caller sets them.
        /// </summary>
        public RandomEntryRange(bool IsRandomSetNew)
        {
            IsRandomSet = IsRandomSetNew;
            FromWhich = -1;
            ToWhich = -1;
        }
    }
    
    public class InputRecordInfo
    {
        public DataRow DrSource { get; set; }

        public DateTime DtLastZZZSEC { get; set; }

        public DateTime DtStartSerial { get; set; }

        public InputEntryInfo[] IeiDataValues { get; set; }

        public InputWhyZZZEND IwZZZEND { get; set; }

        public GeoCoordinate GcAtStart { get; set; }

        public int SeedToUse { get; set; }

        public int IndexRandomZZZEND { get; set; }

        public int IndexRandomReachedLQN { get; set; }

        public int IndexRandomClosedQFE { get; set; }

        public int IndexRandomNow { get; set; }

        public int IndexRandomReached { get; set; }

        public int IndexRandomEndReached { get; set; }

        public int IndexRandomFirstShowing { get; set; }

        public int IndexFirstToShow { get; set; }

        public long VerifyChangesMade { get; set; }

        public bool[] ReachedEntry { get; set; }

        public bool HasBeenUpdated { get; set; }

        /// <summary>
        /// Sets the ZZZEND, current, end-reached and ClosedQFE positions to -1 and the two reached
        /// counters to 0, and stamps DtLastZZZSEC with local time. IeiDataValues and ReachedEntry
        /// stay null.
        /// </summary>
        public InputRecordInfo() 
        {
            DtLastZZZSEC = DateTime.Now;
            IwZZZEND = InputWhyZZZEND.Unknown;
            IndexRandomZZZEND = -1;
            IndexRandomNow = -1;
            IndexRandomReached = 0;
            IndexRandomReachedLQN = 0;
            IndexRandomEndReached = -1;
            IndexRandomClosedQFE = -1;
        }
    }

    public class InputEntryInfo
    {
        public DataLogItemTypes dlit;
        public InputEntryValue ievCurrent;
        public Collection<InputEntryValue> ievHistory;

        /// <summary>
        /// Copies only the current value: the history is not carried over and dlit restarts at
        /// Unknown. ObjectValue is the same reference as in the source.
        /// </summary>
        public InputEntryInfo Clone()
        {
            return new InputEntryInfo(ievCurrent.UpdateSequence, ievCurrent.Ies, ievCurrent.ObjectValue);
        }

        public InputEntryInfo(int updateSequenceNew, InputEntryStatus iesNew, object objectValueNew)
        {
            dlit = DataLogItemTypes.Unknown;
            ievCurrent = new InputEntryValue(updateSequenceNew, iesNew, objectValueNew);
        }

        public InputEntryInfo(int updateSequenceNew, InputEntryStatus iesNew)
        {
            dlit = DataLogItemTypes.Unknown;
            ievCurrent = new InputEntryValue(updateSequenceNew, iesNew);
        }

        /// <summary>
        /// Creates the history on first replacement. Each call appends the outgoing current value,
        /// so the history runs oldest first and the latest value is always ievCurrent. For example,
        /// after two replacements the history holds the original and the first replacement.
        /// </summary>
        public void ReplaceQuestionValue(int UpdateSequence, InputEntryStatus ies, object objNewValue)
        {
            if (ievHistory == null) ievHistory = new Collection<InputEntryValue>();
            ievHistory.Add(ievCurrent);
            ievCurrent = new InputEntryValue(UpdateSequence, ies, objNewValue);
        }

        /// <summary>
        /// Works the same as the overload above but leaves the new value null.
        /// </summary>
        public void ReplaceQuestionValue(int UpdateSequence, InputEntryStatus ies)
        {
            if (ievHistory == null) ievHistory = new Collection<InputEntryValue>();
            ievHistory.Add(ievCurrent);
            ievCurrent = new InputEntryValue(UpdateSequence, ies);
        }
    }

    public class InputEntryValue
    {
        /// <summary>
        /// Leaves UpdateSequence at 0, Ies at the enum's zero value and ObjectValue null.
        /// </summary>
        public InputEntryValue()
        {
        }
        
        public InputEntryValue(int UpdateSequenceNew, InputEntryStatus iesNew, object objectValueNew)
        {
            UpdateSequence = UpdateSequenceNew;
            Ies = iesNew;
            ObjectValue = objectValueNew;
        }

        public InputEntryValue(int UpdateSequenceNew, InputEntryStatus iesNew)
        {
            UpdateSequence = UpdateSequenceNew;
            Ies = iesNew;
            ObjectValue = null;
        }

        public int UpdateSequence { get; set; }

        public InputEntryStatus Ies { get; set; }

        public object ObjectValue { get; set; }

        /// <summary>
        /// A shallow copy: the new value points at the same ObjectValue object.
        /// </summary>
        public InputEntryValue Clone()
        {
            return new InputEntryValue(UpdateSequence, Ies, ObjectValue);
        }
    }
}
