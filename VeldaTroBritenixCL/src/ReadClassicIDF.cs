/*
 * Loads a staged data set from two binary files that share the project's base name: an .icf file
 * that describes the stage and its variables, and an .idf file that holds compressed records.
 * ReadIDF first reads the .icf header and seeks to the first stage header. It then reads the
 * variable directory and maps each variable to a DataTable column and an entry by name. Next it
 * reads each .idf record, unpacks it with ExpandRecord and decodes each variable by its type code
 * into a new DataRow. ExpandRecord fills runs from the previous record, so ReadIDF passes the same
 * holder buffer for every record, in file order. Failures are shown in message boxes and make
 * ReadIDF return false.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.CL
{
    public class ReadClassicIDF
    {
        /// <summary>
        /// dfdOut is assigned, with the new data record block attached, before any check, so
        /// callers receive it even when false is returned. The status fields are set only after a
        /// full read.
        /// </summary>
        public static bool ReadIDF(ProjectDetailsPortable pdp, string strProject, out DataFileData dfdOut)
        {
            DataRecordBlock drb = new DataRecordBlock(pdp);
            drb.MakeDataSet();

            dfdOut = new DataFileData(strProject, DataEditChecks.NoCheck)
            { drb = drb };

            // Only the extension is replaced, so "survey.prj" becomes "survey.icf". Both files
            // must exist before either is opened.
            string strFullIcf = Path.ChangeExtension(strProject, ".icf");
            if (!File.Exists(strFullIcf))
            {
                MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strFullIcf, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            string strFullIdf = Path.ChangeExtension(strProject, ".idf");
            if (!File.Exists(strFullIdf))
            {
                MessageBox.Show(AllTexts.ERR_File_NotFound + Environment.NewLine + strFullIdf, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            CL_ICF_First data = new CL_ICF_First();
            CL_ICF_StageHeader dataStageHeader = new CL_ICF_StageHeader();
            CL_IDF_First dataIDF = new CL_IDF_First();
            CL_ICF_Variable[] cl_ICFVariable = null;
            Int32[] int32ColumnNumberIDF = null;
            Entry[] entryOut = null;

            int PlaceOfIOBS = -1;

            // open the icf file. Read the header, the stage header and the list of variables
            try
            {
                using (FileStream fsIcf = new FileStream(strFullIcf, FileMode.Open, FileAccess.Read))
                {
                    // Reads are positional and little-endian. Each field width must match the file
                    // exactly, or every later field will be misread.
                    BinaryReader brIcf = new BinaryReader(fsIcf);
                    data.bBegin = brIcf.ReadBytes(8);
                    data.bType = brIcf.ReadBytes(8);                                                        // 16
                    data.bVersion = brIcf.ReadBytes(8);
                    data.bBlockSize = brIcf.ReadBytes(8);                                                   // 32
                    data.DummyA = brIcf.ReadBytes(64);
                    data.bModified = brIcf.ReadBytes(8);
                    data.DummyB = brIcf.ReadBytes(8);
                    data.bCreated = brIcf.ReadBytes(8);                                                     // 120
                    data.DummyC = brIcf.ReadBytes(8);
                    data.DummyD = brIcf.ReadBytes(16);
                    data.bHeader = brIcf.ReadBytes(80);

                    data.DummyE = brIcf.ReadBytes(32);
                    data.i2ErrLev = brIcf.ReadInt16();
                    data.DummyF = brIcf.ReadBytes(2);
                    data.i4SizeFile = brIcf.ReadInt32();
                    data.i4MinShow = brIcf.ReadInt32();
                    data.i4AddTabDir = brIcf.ReadInt32();
                    data.i2Tables = brIcf.ReadInt16();
                    data.i2TablesInput = brIcf.ReadInt16();
                    data.i2FileVersion = brIcf.ReadInt16();
                    data.i2Stages = brIcf.ReadInt16();
                    // 442 stage addresses are read, and only the first is used below.
                    for (Int32 i0 = 0; i0 < 442; i0++)
                        data.i4AddStages[i0] = brIcf.ReadInt32();

                    // Addresses in the file count from 1, so subtracting 1 gives the stream
                    // offset: address 1025 means position 1024.
                    if (fsIcf.Position != (data.i4AddStages[0] - 1))
                        fsIcf.Position = data.i4AddStages[0] - 1;
                    dataStageHeader.szType = brIcf.ReadBytes(8);
                    dataStageHeader.szVersion = brIcf.ReadBytes(8);                         // 16
                    dataStageHeader.i4AddCode = brIcf.ReadInt32();
                    dataStageHeader.i4AddVarDirUse = brIcf.ReadInt32();
                    dataStageHeader.i4AddTabDir = brIcf.ReadInt32();
                    dataStageHeader.i4AddEndStage = brIcf.ReadInt32();
                    dataStageHeader.i4AddTabBeg = brIcf.ReadInt32();
                    dataStageHeader.i4AddTabEnd = brIcf.ReadInt32();
                    dataStageHeader.i4AddCardList = brIcf.ReadInt32();
                    dataStageHeader.i4AddVarDirOut = brIcf.ReadInt32();
                    dataStageHeader.i4SizeCode = brIcf.ReadInt32();
                    dataStageHeader.i4SizeRecUse = brIcf.ReadInt32();
                    dataStageHeader.i4SizeList = brIcf.ReadInt32();
                    dataStageHeader.i4SizeITR = brIcf.ReadInt32();
                    dataStageHeader.i4SizeRecOut = brIcf.ReadInt32();
                    dataStageHeader.i4SizeBuffer = brIcf.ReadInt32();
                    dataStageHeader.i4SizeBase = brIcf.ReadInt32();
                    dataStageHeader.i4SizeArray = brIcf.ReadInt32();
                    dataStageHeader.i4SizeRAMTables = brIcf.ReadInt32();
                    dataStageHeader.i4SizeRecIn = brIcf.ReadInt32();
                    dataStageHeader.i4SizeRAMCode = brIcf.ReadInt32();
                    dataStageHeader.i4Dummy[0] = brIcf.ReadInt32();
                    dataStageHeader.i4Dummy[1] = brIcf.ReadInt32();
                    dataStageHeader.i2ErrLev = brIcf.ReadInt16();
                    dataStageHeader.i2NumVarUse = brIcf.ReadInt16();
                    dataStageHeader.i2NumTabUse = brIcf.ReadInt16();
                    dataStageHeader.i2IfUsedTLT = brIcf.ReadInt16();
                    dataStageHeader.i2NumTabIn = brIcf.ReadInt16();
                    dataStageHeader.i2SizeCardList = brIcf.ReadInt16();
                    dataStageHeader.i2NumVarOut = brIcf.ReadInt16();
                    dataStageHeader.i2MaxWriteMark = brIcf.ReadInt16();
                    dataStageHeader.i2MinWriteBack = brIcf.ReadInt16();
                    dataStageHeader.i2IfPreserveTemp = brIcf.ReadInt16();
                    dataStageHeader.i2DataType = brIcf.ReadInt16();
                    dataStageHeader.i2NumSer = brIcf.ReadInt16();
                    dataStageHeader.i2NumCard = brIcf.ReadInt16();
                    for (Int32 i0 = 0; i0 < 26; i0++)
                        dataStageHeader.i2SerialCol[i0] = brIcf.ReadInt16();

                    dataStageHeader.i2CardCol[0] = brIcf.ReadInt16();
                    dataStageHeader.i2CardCol[1] = brIcf.ReadInt16();
                    dataStageHeader.i2NumVarIn = brIcf.ReadInt16();
                    dataStageHeader.i2Dummy[0] = brIcf.ReadInt16();
                    dataStageHeader.i2Dummy[1] = brIcf.ReadInt16();
                    dataStageHeader.i2Dummy[2] = brIcf.ReadInt16();
                    dataStageHeader.i2Dummy[3] = brIcf.ReadInt16();
                    // Sized by the number of output variables. A negative count throws and is
                    // handled by the catch below.
                    cl_ICFVariable = new CL_ICF_Variable[dataStageHeader.i2NumVarOut];

                    // The variable directory address also counts from 1.
                    fsIcf.Position = dataStageHeader.i4AddVarDirOut - 1;
                    for (Int32 i0 = 0; i0 < dataStageHeader.i2NumVarOut; i0++)
                    {
                        cl_ICFVariable[i0] = new CL_ICF_Variable();
                        CL_ICF_Variable dataVar = cl_ICFVariable[i0];
                        // Each directory entry takes 80 bytes: a 32-byte name, eight 4-byte
                        // integers and eight 2-byte integers.
                        dataVar.szName = brIcf.ReadBytes(32);
                        dataVar.i4AddV = brIcf.ReadInt32();
                        dataVar.i4AddH = brIcf.ReadInt32();
                        dataVar.i4AddVT = brIcf.ReadInt32();
                        dataVar.i4AddHT = brIcf.ReadInt32();
                        dataVar.i4AddBT = brIcf.ReadInt32();
                        dataVar.i4AddFT = brIcf.ReadInt32();
                        dataVar.i4AddFL = brIcf.ReadInt32();
                        dataVar.i4WordAdd = brIcf.ReadInt32();
                        dataVar.i2Type = brIcf.ReadInt16();
                        dataVar.i2Length = brIcf.ReadInt16();
                        dataVar.i2BitAdd = brIcf.ReadInt16();
                        dataVar.i2BitSize = brIcf.ReadInt16();
                        dataVar.i2Level = brIcf.ReadInt16();
                        dataVar.i2WhichIDF = brIcf.ReadInt16();
                        dataVar.i2Referred = brIcf.ReadInt16();
                        dataVar.i2Dummy1 = brIcf.ReadInt16();
                        dataVar.ConvertStrings();
                    }
                    int32ColumnNumberIDF = new Int32[dataStageHeader.i2NumVarOut];
                    entryOut = new Entry[dataStageHeader.i2NumVarOut];

                    // for each data item find its column and its entry
                    for (Int32 i0 = 0; i0 < dataStageHeader.i2NumVarOut; i0++)
                    {
                        CL_ICF_Variable dataVar = cl_ICFVariable[i0];
                        // IndexOf returns -1 when no column has this name. Such variables are
                        // skipped when rows are filled.
                        int32ColumnNumberIDF[i0] = drb.DataTable.Columns.IndexOf(dataVar.strName);

                        // The match ignores case. If more than one variable matches, the last one
                        // becomes the IOBS source.
                        if (string.Compare(dataVar.strName, "IOBS", true) == 0)
                            PlaceOfIOBS = i0;

                        // If several entries point at the same column, the last one found is kept.
                        // With no match the slot stays null.
                        foreach (EntryDataInfo edi in drb.edic)
                            if (edi.columnInData == int32ColumnNumberIDF[i0])
                                entryOut[i0] = edi.entry;
                    }
                }
            }
            catch (Exception ex)
            {
                // Two boxes are shown: the exception text, then the file that failed.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                MessageBox.Show(AllTexts.ERR_File_Open + Environment.NewLine + strFullIcf, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            // if ok then open the data file .idf containing staged data
            try
            {
                using (FileStream fsIdf = new FileStream(strFullIdf, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader brIdf = new BinaryReader(fsIdf);
                    // The .idf header is a fixed 196 bytes ahead of the first record.
                    dataIDF.bBegin = brIdf.ReadBytes(40);
                    dataIDF.DummyA = brIdf.ReadBytes(40);
                    dataIDF.bVersionCreate = brIdf.ReadBytes(10);
                    dataIDF.bVersionUpdate = brIdf.ReadBytes(10);
                    dataIDF.i2Usable = brIdf.ReadInt16();
                    dataIDF.i2Variables = brIdf.ReadInt16();
                    dataIDF.i2OldSizeRecord = brIdf.ReadInt16();
                    dataIDF.i2FileVersion = brIdf.ReadInt16();
                    dataIDF.i4SizeFile = brIdf.ReadInt32();
                    dataIDF.i4Records = brIdf.ReadInt32();
                    dataIDF.i4MinShow = brIdf.ReadInt32();
                    dataIDF.i4SizeRecord = brIdf.ReadInt32();
                    dataIDF.DummyB = brIdf.ReadBytes(76);

                    Int32[] int32Holder = new Int32[1];
                    long[] long64Holder = new long[1];
                    Double[] double64Holder = new Double[1];

                    // Marker values: a value equal to one of these is not written to the row. The
                    // double markers are compared by exact equality.
                    Double cdouble64VMax360 = double.MinValue;
                    Double cdouble64VMaxCMax1Dot2e34 = -1.23456789e+34;
                    Int32 int32MissingValue = -1234567890;
                    short ms64Hundreds = 100;

                    Int64 numberNOTmissingIOBS = 0;
                    Int64 numberMissingIOBS = 0;

                    DataLog dataLogIDF = new DataLog(AllTexts.INF_Log_Update, strProject, ms64Hundreds);

                    drb.dlLog = dataLogIDF;

                    // Holds the previous expanded record between calls to ExpandRecord. New arrays
                    // are zero-filled, so runs copied from the "previous" record when reading the
                    // first record come out as zeros.
                    Int16[] i2Holder = new Int16[dataStageHeader.i4SizeRecOut];
                    i2Holder.Initialize();

                    for (Int32 DSrow = 0; DSrow < dataIDF.i4Records; DSrow++)
                    {
                        // The length prefix counts 16-bit words, so twice as many bytes are read.
                        Int32 i4Octects = brIdf.ReadInt32();
                        Byte[] bCOmpressedData = brIdf.ReadBytes(i4Octects * 2);
                        Int16[] dataOut = new Int16[dataStageHeader.i4SizeRecOut];

                        ExpandRecord(bCOmpressedData, i4Octects, dataStageHeader.i4SizeRecOut, i2Holder, dataOut);

                        // Only the first three slots are filled: 1, then an identifier, then a
                        // counter. With an IOBS variable, the identifier comes from the record and
                        // slot 2 counts rows. Without one, slot 1 counts rows and slot 2 is 0. An
                        // IOBS variable whose type is neither 4 nor 8 leaves slot 1 null.
                        object[] aDSrow = new object[5];
                        aDSrow[0] = 1;
                        if (PlaceOfIOBS >= 0)
                        {
                            CL_ICF_Variable DataVar = cl_ICFVariable[PlaceOfIOBS];
                            // i4WordAdd counts 16-bit words from 1. The byte offset is (word - 1)
                            // * 2, so word 5 starts at byte 8.
                            int i0 = (DataVar.i4WordAdd - 1) * 2;
                            if (DataVar.i2Type == 4)
                            {
                                System.Buffer.BlockCopy(dataOut, i0, int32Holder, 0, 4);
                                if (dataIDF.i2FileVersion <= 3)     // older files hold the words in reverse order
                                    int32Holder[0] = (int32Holder[0] << 16) | (int)((uint)int32Holder[0] >> 16);
                                aDSrow[1] = (long)int32Holder[0];
                            }
                            else if (DataVar.i2Type == 8)
                            {
                                System.Buffer.BlockCopy(dataOut, i0, long64Holder, 0, 8);
                                aDSrow[1] = long64Holder[0];
                            }
                            aDSrow[2] = ++numberMissingIOBS;
                        }
                        else
                        {
                            aDSrow[1] = ++numberNOTmissingIOBS;
                            aDSrow[2] = 0;
                        }

                        DataRow drRow = drb.MakeDataRow(aDSrow, dataLogIDF);

                        // for each column, convert 16 bit data back to original type, placing in right column position

                        for (Int32 i4Col = 0; i4Col < dataStageHeader.i2NumVarOut; i4Col++)
                        {
                            // Variables with no matching column (-1) are skipped.
                            Int32 int32ColumnNumber = int32ColumnNumberIDF[i4Col];
                            if (int32ColumnNumber >= 0)
                            {
                                CL_ICF_Variable DataVar = cl_ICFVariable[i4Col];
                                int i0 = DataVar.i4WordAdd - 1;     // needs to be 16 bit array index into DataOut
                                int i1 = i0 * 2;                    // needs to be index into a byte array

                                //Flattened index is always the 16-bit index
                                if (DataVar.i2Type == 1)
                                {
                                    // Bit field: shifting left by i2BitAdd drops the bits before
                                    // the field. Shifting right by 16 - i2BitSize keeps i2BitSize
                                    // bits. Example: word 0x1E00 with BitAdd 3 and BitSize 4 gives
                                    // 0xF000 after the left shift and 15 after the right shift.
                                    UInt16 x = (UInt16)dataOut[i0];
                                    x <<= DataVar.i2BitAdd;
                                    x >>= 16 - DataVar.i2BitSize;
                                    drRow[int32ColumnNumber] = (int)x;
                                }
                                else if (DataVar.i2Type == 2)
                                {
                                    // Lists, from 1 upward, the positions of set bits. Counting
                                    // starts at i2BitAdd in word i0, continues into the following
                                    // words and stops after i2Length positions. Each position is
                                    // followed by a space, and the trailing space is trimmed.
                                    StringBuilder strbOutput = new StringBuilder();

                                    int i6 = 1;
                                    int i7 = i0;
                                    short s0 = (short)(16 - DataVar.i2BitAdd);

                                    short dataValue = (short)(dataOut[i7] << DataVar.i2BitAdd);
                                    while (true)
                                    {
                                        // The top bit is tested through the sign. Example with
                                        // BitAdd 0, Length 4 and word 0xA000: bit 1 is set and bit
                                        // 3 is set, then the value reaches 0 with i6 = 4 and s0 =
                                        // 13. i6 then jumps to 17, past the length, and the result
                                        // is "1 3".
                                        while (dataValue != 0)
                                        {
                                            if (i6 > DataVar.i2Length)
                                                break;

                                            if (dataValue < 0)
                                                strbOutput.Append(i6.ToString() + " ");

                                            dataValue <<= 1;

                                            i6++;
                                            s0--;
                                        }
                                        // When no set bits remain in the word, the skip jumps past
                                        // its unread bits (s0). The next word is then read in
                                        // full, 16 bits.
                                        i6 += s0;
                                        if (i6 > DataVar.i2Length)
                                            break;

                                        s0 = 16;
                                        dataValue = dataOut[++i7];
                                    }
                                    drRow[int32ColumnNumber] = strbOutput.ToString().TrimEnd();
                                }
                                else if (DataVar.i2Type == 3)
                                {
                                    // Reverses the four words of the double in place (0,1,2,3
                                    // becomes 3,2,1,0). This changes dataOut only, not the
                                    // previous-record buffer, which ExpandRecord has already
                                    // filled.
                                    if (dataIDF.i2FileVersion <= 3)
                                    {
                                        // older files hold the words in reverse order
                                        Int16 s4Holder = dataOut[i0];
                                        Int16 s5Holder = dataOut[i0 + 1];
                                        dataOut[i0] = dataOut[i0 + 3];
                                        dataOut[i0 + 3] = s4Holder;
                                        dataOut[i0 + 1] = dataOut[i0 + 2];
                                        dataOut[i0 + 2] = s5Holder;

                                        System.Buffer.BlockCopy(dataOut, i1, double64Holder, 0, 8);
                                        // A marker value leaves the cell as MakeDataRow set it.
                                        if (double64Holder[0] != cdouble64VMaxCMax1Dot2e34)
                                            drRow[int32ColumnNumber] = double64Holder[0];       // assign as Double!!!
                                    }
                                    else
                                    {
                                        System.Buffer.BlockCopy(dataOut, i1, double64Holder, 0, 8);

                                        if (double64Holder[0] != cdouble64VMax360)
                                            drRow[int32ColumnNumber] = double64Holder[0];       // assign as Double!!!
                                    }
                                }
                                else if (DataVar.i2Type == 4)
                                {
                                    // Need to check if this should be treated as a date or a number
                                    // Then convert if date
                                    // Otherwise assign as int32
                                    bool bNumberPresent = false;

                                    if (dataIDF.i2FileVersion <= 3)
                                    {
                                        // older files hold the words in reverse order
                                        Int16 s4Holder = dataOut[i0];
                                        // Swaps the two words of the 32-bit value in place before
                                        // it is read.
                                        dataOut[i0] = dataOut[i0 + 1];
                                        dataOut[i0 + 1] = s4Holder;
                                        System.Buffer.BlockCopy(dataOut, i1, int32Holder, 0, 4);
                                        if (int32Holder[0] != int32MissingValue)      // only if not the missing value
                                            bNumberPresent = true;
                                    }
                                    else
                                    {
                                        System.Buffer.BlockCopy(dataOut, i1, int32Holder, 0, 4);
                                        // In newer files int.MinValue marks no value.
                                        if (int32Holder[0] > int.MinValue)
                                            bNumberPresent = true;
                                    }

                                    if (bNumberPresent == true)
                                    {
                                        bool bBuildDate = false;
                                        // Possibly the column type is DataTime
                                        if (drb.DataTable.Columns[int32ColumnNumber].DataType == typeof(DateTime))
                                        {
                                            DateTime dtProduced = DateTime.MinValue;
                                            if (entryOut[i4Col].AnswerType == AnswerType.Time)
                                                bBuildDate = DataConvertDT.HHMMSSToDateTime(int32Holder[0], out dtProduced);
                                            else if (entryOut[i4Col].AnswerType == AnswerType.DMY)
                                                bBuildDate = DataConvertDT.YYYYMMDDToDateTime(int32Holder[0], out dtProduced);

                                            if (bBuildDate == true)
                                                drRow[int32ColumnNumber] = dtProduced;
                                        }
                                        else
                                        {
                                            drRow[int32ColumnNumber] = int32Holder[0];
                                        }
                                    }
                                }
                                else if (DataVar.i2Type == 7)
                                {
                                    // string
                                    byte[] bDataOut = new byte[DataVar.i2Length];
                                    System.Buffer.BlockCopy(dataOut, i1, bDataOut, 0, DataVar.i2Length);
                                    Encoding cdaUNICODE = Encoding.Default;
                                    string sIN = cdaUNICODE.GetString(bDataOut, 0, DataVar.i2Length);
                                    drRow[int32ColumnNumber] = sIN.TrimEnd();
                                }
                                else if (DataVar.i2Type == 8)
                                {
                                    // Int64 aka long
                                    System.Buffer.BlockCopy(dataOut, i1, long64Holder, 0, 8);
                                    // long.MinValue marks no value and leaves the cell unset.
                                    if (long64Holder[0] > long.MinValue)
                                        drRow[int32ColumnNumber] = long64Holder[0];
                                }
                            }
                        }

                        // add the completed row to the table
                        drb.DataTable.Rows.Add(drRow);
                    }

                    // These checks run once, after every record has been added.
                    DataEditChecks decNone = DataEditChecks.NoCheck;
                    drb.CheckDataPrepare(false, false, decNone, null);
                    drb.CheckDataBackground();
                }
                // Reached only when both files were read without an exception.
                dfdOut.drft = DataFileType.IDF;
                dfdOut.drp = DataReadProgress.Complete;
                dfdOut.drs = DataReadStatus.Complete;
                dfdOut.strFullName = strProject;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                MessageBox.Show(AllTexts.ERR_File_Open + Environment.NewLine + strFullIdf, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Unpacks one compressed record of 16-bit words into dataOut, using dataOutPrevious (the
        /// last expanded record) as the source for unchanged runs. Each control word carries a run
        /// length in its low 13 bits (0x1FFF, so up to 8191 words). With bit 0x4000 clear, that
        /// many literal words follow. With 0x4000 and 0x2000 both set, the run is copied from the
        /// same place in the previous record. With 0x4000 set and 0x2000 clear, the run is zeros.
        /// Exceptions are shown in a message box and then rethrown, so the caller stops reading.
        /// </summary>
        static private void ExpandRecord(byte[] dataCompressed, Int32 i4SizeCompressed, Int32 i4SizeRecOut, Int16[] dataOutPrevious, Int16[] dataOut)
        {
            // s000 marks the last control word. The loop below runs only while the current control
            // word's top bit is clear.
            Int16 s000 = unchecked((Int16)0x8000); // MS16FIRSTBIT
            Int16 s110 = unchecked((Int16)0x4000); // MS16IDFNONZERO
            Int16 s001 = unchecked((Int16)0x1FFF); // MS16IDFLENGTH
            Int16 s100 = unchecked((Int16)0x2000); // MS16IDFNOTTHESAME
            Int32 indexIn = 0;
            Int32 indexOut = 0;

            Int16 firstbit = -1;
            try
            {
                Int16[] dataIn = new Int16[i4SizeCompressed];
                // If fewer bytes were read than the length prefix claims, this copy throws. The
                // exception is then reported and rethrown.
                System.Buffer.BlockCopy(dataCompressed, 0, dataIn, 0, i4SizeCompressed * 2);

                // In a do-while, continue jumps to the while test, so the last-word bit is checked
                // after every run type.
                do
                {
                    if (indexOut >= i4SizeRecOut)
                        break;

                    firstbit = (Int16)(dataIn[indexIn] & s000);
                    Int16 shiftCount = (Int16)(dataIn[indexIn] & s001);

                    if ((dataIn[indexIn] & s110) == 0)         // Literal data count
                    {
                        // Literal run: the words after the control word are copied. Control 0x0003
                        // followed by three words copies those three, and indexIn moves on by 4.
                        Array.Copy(dataIn, ++indexIn, dataOut, indexOut, shiftCount);
                        indexOut += shiftCount;
                        indexIn += shiftCount;
                        continue;
                    }

                    if ((dataIn[indexIn] & s100) != 0)           // Nochange, copy from the previous record
                    {
                        indexIn++;
                        // Unchanged run: the same output positions are copied from the previous
                        // record, and no data words are used.
                        Array.Copy(dataOutPrevious, indexOut, dataOut, indexOut, shiftCount);
                        indexOut += shiftCount;
                        continue;
                    }

                    // Zero length packing
                    indexIn++;

                    // Zero run: only the control word is used.
                    for (int i0 = 0; i0 < shiftCount; i0++)
                        dataOut[indexOut++] = 0;
                    if (indexOut >= i4SizeRecOut)
                        break;

                } while (firstbit == 0);

                if (i4SizeRecOut > indexOut)            // not filled the record - shouldn't happen
                    Array.Copy(dataIn, indexIn, dataOut, indexOut, i4SizeRecOut - indexOut);

                // The finished record becomes the "previous" record for the next call, so records
                // must be expanded in file order through one shared buffer.
                Array.Copy(dataOut, dataOutPrevious, i4SizeRecOut);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Rethrowing hands the error to ReadIDF's catch, which shows its own messages and
                // returns false.
                throw;
            }
        }
    }
}
