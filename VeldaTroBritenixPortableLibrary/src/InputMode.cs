/*
 * Defines the state used while entering data. Two fixed-size binary records, a front block and a
 * slot, convert to and from bytes. Small holders carry a file definition, checks and per-serial
 * tracking. StartUpInputDetails gathers the open data and index streams, sizes, sequence counters
 * and the current record's objects in one place.
 */
using System;
using System.Collections.Generic;
using System.Data;
// ReSharper disable UseObjectOrCollectionInitializer
// ReSharper disable UnusedVariable
// ReSharper disable ConvertMethodToExpressionBody

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The five ints fill the first 20 bytes (FrontSizeInfo). ToBytesAll returns a 28-byte
    /// FrontSizeAll array whose last 8 bytes stay zero. Byte order is the machine's, as
    /// BitConverter uses.
    /// </summary>
    public struct StructDataIndexFront
    {
        public const int FrontSizeAll = 28;
        public const int FrontSizeInfo = 20;
        public int Version;
        public int HashHeader;
        public int Slots;
        public int SequenceWholeIndex;
        public int SequenceAnyChange;

        public byte[] ToBytesAll()
        {
            var abF = new byte[FrontSizeAll];
            BitConverter.GetBytes(Version).CopyTo(abF, 0);
            BitConverter.GetBytes(HashHeader).CopyTo(abF, 4);
            BitConverter.GetBytes(Slots).CopyTo(abF, 8);
            BitConverter.GetBytes(SequenceWholeIndex).CopyTo(abF, 12);
            BitConverter.GetBytes(SequenceAnyChange).CopyTo(abF, 16);
            return abF;
        }

        /// <summary>
        /// Reads back only the 20 info bytes, so asBytes needs at least 20 bytes from index 0. Any
        /// trailing bytes are ignored.
        /// </summary>
        public void FromBytesInfo(byte[] asBytes)
        {
            Version = BitConverter.ToInt32(asBytes, 0);
            HashHeader = BitConverter.ToInt32(asBytes, 4);
            Slots = BitConverter.ToInt32(asBytes, 8);
            SequenceWholeIndex = BitConverter.ToInt32(asBytes, 12);
            SequenceAnyChange = BitConverter.ToInt32(asBytes, 16);
        }
    }

    /// <summary>
    /// Two longs and three ints take 28 bytes (SlotSizeInfo), so the 32-byte SlotSizeAll array ends
    /// in 4 zero bytes.
    /// </summary>
    public struct StructDataIndexSlot
    {
        public const int SlotSizeAll = 32;
        public const int SlotSizeInfo = 28;
        public long SerialNumber;
        public long AddressInData;
        public int ByteLength;
        public int SlotSequence;
        public int SlotNumber;

        public byte[] ToBytesAll()
        {
            var abS = new byte[SlotSizeAll];
            BitConverter.GetBytes(SerialNumber).CopyTo(abS, 0);
            BitConverter.GetBytes(AddressInData).CopyTo(abS, 8);
            BitConverter.GetBytes(ByteLength).CopyTo(abS, 16);
            BitConverter.GetBytes(SlotSequence).CopyTo(abS, 20);
            BitConverter.GetBytes(SlotNumber).CopyTo(abS, 24);
            return abS;
        }

        /// <summary>
        /// Uses the same offsets as ToBytesAll (0, 8, 16, 20, 24), so asBytes must hold at least 28
        /// bytes.
        /// </summary>
        public void FromBytesInfo(byte[] asBytes)
        {
            SerialNumber = BitConverter.ToInt64(asBytes, 0);
            AddressInData = BitConverter.ToInt64(asBytes, 8);
            ByteLength = BitConverter.ToInt32(asBytes, 16);
            SlotSequence = BitConverter.ToInt32(asBytes, 20);
            SlotNumber = BitConverter.ToInt32(asBytes, 24);
        }
    }

    public class InputFileDefinition
    {
        public string Version { get; set; }

        public string ProjectName { get; set; }

        public string UserCreated { get; set; }

        public DateTime DateCreated { get; set; }

        public byte[] Key { get; set; }
    }

    public class InputFileCheck
    {
        public DateTime DateCreated { get; set; }

        public string ProjectName { get; set; }

        public string Name2 { get; set; }

        public int EntryLength { get; set; }

        public string Name3 { get; set; }

        public string UserCreated { get; set; }

        public string Name1 { get; set; }
    }

    public class SerialNumberInManaged
    {
        public long SerialNumber { get; set; }

        public int SlotNumber { get; set; }

        public int SlotSequence { get; set; }

        public List<string> ListNamesInput { get; set; }

        public string NameVerify { get; set; }

        public bool HasBeenRead { get; set; }

        public bool HasBeenFound { get; set; }
    }

    public class StartUpInputDetails
    {
        /// <summary>
        /// Sdif and Sdis are public fields rather than properties so callers can change their
        /// members in place, e.g. Sdif.Slots = 3. Through a property the struct would come back as
        /// a copy, and such an assignment would not compile.
        /// </summary>
        public StructDataIndexFront Sdif;
        public StructDataIndexSlot Sdis;
        public object PpiList { get; set; }
        public object Drb { get; set; }
        public ProjectSettings Ps { get; set; }
        public ProjectDetailsPortable Pdp { get; set; }
        public DataEditChecks Dec { get; set; }
        public InputWindowOptions Iwo { get; set; }
        public InputWindowInfo Iwi { get; set; }
        public DataInputType Dit { get; set; }
        public DataInputMode Dim { get; set; }
        public EntryPositionsZZZ EpZZZ { get; set; }
        public bool Preserve { get; set; }
        public bool NewRecord { get; set; }
        public int IndexBase1AtStart { get; set; }
        public List<InputRecordInfo> IriAll { get; set; }
        public bool ChangedData { get; set; }
        /// <summary>
        /// Keyed by a long and enumerated in ascending key order.
        /// </summary>
        public SortedDictionary<long, SerialNumberInManaged> SerialNumbersInManaged { get; set; }
        public List<string> ColumnsFromRecord { get; set; }
        public DataRow DataRowForRecord { get; set; }
        public DataLog DataLogForRecord { get; set; }

        public string StrInputDataFile { get; set; }

        public string StrInputIndexFile { get; set; }

        public InputModeInUse Imiu { get; set; }

        public System.IO.FileStream FileStreamData { get; set; }

        public System.IO.FileStream FileStreamIndex { get; set; }

        public long DataFileSizeNow { get; set; }

        public long DataHeaderSize { get; set; }

        public long UsedSpaceSizeNow { get; set; }

        public long SerialNumberChanged { get; set; }

        public long SerialNumberInUse { get; set; }

        public long WholeIndexFileLockedLength { get; set; }

        public int SlotNumberInUse { get; set; }

        public int SequenceWholeLastRead { get; set; }

        public int IndexVersion { get; set; }

        public int HashHeader { get; set; }

        public int NumberOfKnownSlots { get; set; }

        public bool NotFirstTime { get; set; }
    }
}
