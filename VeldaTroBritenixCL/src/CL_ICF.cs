/*
 * Declares classes with sequential, 2-byte-packed layout whose fields mirror fixed binary records:
 * two leading records of counts and sizes, a per-stage record and a per-variable record. Only the
 * variable record has behaviour: ConvertStrings turns its raw name bytes into a trimmed string.
 * The byte-array fields have no initializer, so each stays null until assigned, while the Int32
 * and Int16 arrays are created at their stated lengths when an instance is constructed.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Sequential layout keeps fields in declaration order when marshalled, and Pack = 2 caps
    /// alignment at two bytes, so an Int32 following an Int16 starts at the next even offset rather
    /// than a four-byte boundary.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class CL_ICF_First
    {
        public byte[] bBegin;
        public byte[] bType;
        public byte[] bVersion;
        public byte[] bBlockSize;
        public byte[] DummyA;
        public byte[] bModified;
        public byte[] DummyB;
        public byte[] bCreated;
        public byte[] DummyC;
        public byte[] DummyD;
        public byte[] bHeader;
        public byte[] DummyE;
        public Int16 i2ErrLev;
        public byte[] DummyF;
        public Int32 i4SizeFile;
        public Int32 i4MinShow;
        public Int32 i4AddTabDir;
        public Int16 i2Tables;
        public Int16 i2TablesInput;
        public Int16 i2FileVersion;
        public Int16 i2Stages;
        /// <summary>
        /// Always created with 442 elements. i2Stages is a separate field, and nothing here ties
        /// the count to the array length.
        /// </summary>
        public Int32[] i4AddStages = new Int32[442];

    }
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class CL_IDF_First
    {
        public byte[] bBegin;
        public byte[] DummyA;
        public byte[] bVersionCreate;
        public byte[] bVersionUpdate;
        public Int16 i2Usable;
        public Int16 i2Variables; // including X variables
        public Int16 i2OldSizeRecord;
        public Int16 i2FileVersion;
        public Int32 i4SizeFile;
        public Int32 i4Records;
        public Int32 i4MinShow;
        public Int32 i4SizeRecord; // size of occurrence (record)
        public byte[] DummyB;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class CL_ICF_StageHeader
    {
        public byte[] szType;
        public byte[] szVersion;
        public Int32 i4AddCode;
        public Int32 i4AddVarDirUse;
        public Int32 i4AddTabDir;
        public Int32 i4AddEndStage;
        public Int32 i4AddTabBeg;
        public Int32 i4AddTabEnd;
        public Int32 i4AddCardList;
        public Int32 i4AddVarDirOut;
        public Int32 i4SizeCode;
        public Int32 i4SizeRecUse;
        public Int32 i4SizeList;
        public Int32 i4SizeITR;
        public Int32 i4SizeRecOut;
        public Int32 i4SizeBuffer;
        public Int32 i4SizeBase;
        public Int32 i4SizeArray;
        public Int32 i4SizeRAMTables;
        public Int32 i4SizeRecIn;
        public Int32 i4SizeRAMCode;
        /// <summary>
        /// Fixed-length arrays are created here: i4Dummy with 2 entries, i2SerialCol with 26,
        /// i2CardCol with 2 and i2Dummy with 4.
        /// </summary>
        public Int32[] i4Dummy = new Int32[2];
        public Int16 i2ErrLev;
        public Int16 i2NumVarUse;
        public Int16 i2NumTabUse;
        public Int16 i2IfUsedTLT;
        public Int16 i2NumTabIn;
        public Int16 i2SizeCardList;
        public Int16 i2NumVarOut;
        public Int16 i2MaxWriteMark;
        public Int16 i2MinWriteBack;
        public Int16 i2IfPreserveTemp;
        public Int16 i2DataType;
        public Int16 i2NumSer;
        public Int16 i2NumCard;
        public Int16[] i2SerialCol = new Int16[26];
        public Int16[] i2CardCol = new Int16[2];
        public Int16 i2NumVarIn;
        public Int16[] i2Dummy = new Int16[4];

    }
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class CL_ICF_Variable
    {
        public byte[] szName;
        public Int32 i4AddV;
        public Int32 i4AddH;
        public Int32 i4AddVT;
        public Int32 i4AddHT;
        public Int32 i4AddBT;
        public Int32 i4AddFT;
        public Int32 i4AddFL;
        public Int32 i4WordAdd;
        public Int16 i2Type;
        public Int16 i2Length;
        public Int16 i2BitAdd;
        public Int16 i2BitSize;
        public Int16 i2Level;
        public Int16 i2WhichIDF;
        public Int16 i2Referred;
        public Int16 i2Dummy1;
        /// <summary>
        /// Not part of the raw record: stays null until ConvertStrings runs.
        /// </summary>
        public string strName;

        /// <summary>
        /// Decodes every byte of szName and strips only trailing NUL and space characters. For
        /// example, the bytes of "AGE" followed by two zero bytes and a space give "AGE". Leading
        /// spaces and interior NULs are kept. szName must be non-null, or reading its Length throws
        /// NullReferenceException before decoding starts.
        /// </summary>
        public void ConvertStrings()
        {
            // Encoding.Default is the system ANSI code page on .NET Framework but UTF-8 on .NET
            // Core and later, so bytes above 127 can decode differently by platform.
            strName = System.Text.Encoding.Default.GetString(szName, 0, szName.Length);
            strName = strName.TrimEnd(new char[] { '\0', ' ' });
        }
    }

}
