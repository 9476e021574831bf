using System;
using System.IO;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using DocumentFormat.OpenXml.Packaging;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Reads and writes the binary sample index (.qsp) and builds its Excel report. The file holds,
    /// in this order: the header, four fixed name slots, one location per record, one status per
    /// record, then one fixed part per record.
    /// </summary>
    public static class HandleSampleIndex
    {
        struct SampleFirstTwo
        {
            public int SizeofHeader;             // Bytes in the header         /Must equal SizeofHeader          4
            public int SampleVersion;            // Version number of sample    /Must equal or exceed SizeofHeader

        };

        struct SampleHeader
        {
            public int SizeofHeader;             // Bytes in the header         /Must equal or exceed SizeofHeader
            public int SampleVersion;            // Version number of sample    /Must equal or exceed SizeofHeader
            public int Records;                  // Number of non-header records    /To allow for more than 65,535 entries
            public int SizeOfRecord;             // Bytes in a whole record ?   /Must equal SizeOfRecord
            public int SizeOfStatus;             // Bytes for status            /Must equal SizeOfStatus
            public int SizeOfFixed;              // Bytes in the fixed part     /Must equal SizeOfFixed
            public int SampleEntries;            // Entries in sample
            public int NumberOfTelnums;          // Number of telephone numbers in SampleFixed
            public int Encrypted;                // Values actually encrypted
        };

        struct SampleLocation
        {
            public int lWhereBeg;
            public int lWhereEnd;
        };

        struct SampleStatus
        {
            public byte SampleStatusNow;
            public byte SampleTries;             // Count of times used before (0,1,2)
            public byte SampleResults0;          // Response code for latest use
            public byte SampleResults1;          // Response code for previous use
        };

        // the 'special' Telnum01 field is hardwired: it MUST be there and it will be padded out by an extra 8 bytes

        struct SampleFixed
        {
            public long Serial;                  // Index record number (often the same as in the index but could, in multisource, be different)
            public short SamplePoints0;          // A variable value
            public short SamplePoints1;          // A variable value
            public short SamplePoints2;          // A variable value
            public short SamplePoints3;          // A variable value
            public long Telnum1;                 // A fixed length 'telnum' ('' stored as zero)
            public long Telnum2;                 // A fixed length 'telnum' ('' stored as zero)
            public long Telnum3;                 // A fixed length 'telnum' ('' stored as zero)
        };

        struct SampleHeaderV2
        {
            public int SizeofHeader;             // Bytes in the header         /Must equal or exceed SizeofHeader
            public int SampleVersion;            // Version number of sample    /Must equal or exceed SizeofHeader
            public int Records;                  // Number of non-header records    /To allow for more than 65,535 entries
            public int SizeOfRecord;             // Bytes in a whole record ?   /Must equal SizeOfRecord
            public int SizeOfStatus;             // Bytes for status            /Must equal SizeOfStatus
            public int SizeOfFixed;              // Bytes in the fixed part     /Must equal SizeOfFixed
            public int SampleEntries;            // Entries in sample
        };

        struct SampleFixedV2 // assumes telnum must be present as it makes use of the padding
        {
            public long Serial;                  // Index record number  (often the same as in the index but could, in multisource, be different)
            public long Telnum;                  // A fixed length 'telnum' ('' stored as zero)
            public short SamplePoints0;          // A variable value
            public short SamplePoints1;          // A variable value
            public short SamplePoints2;          // A variable value
            public short SamplePoints3;          // A variable value
        };

        const int charsForName = 31;
        const int totalCharsInNames = 4 * charsForName;           // four sample names

        /// <summary>
        /// The index is read twice. The first pass reads the header only, to get the encryption
        /// flag. The second pass builds the tables after the user chooses whether to list records.
        /// Cancel returns null.
        /// </summary>
        public static SampleIndexDetails SampleIndexGet(ProjectSettings psMain, ProjectDetailsPortable Pdp, string strSampleIndexFile)
        {
            SampleIndexDetails sid = new SampleIndexDetails()
            {
                StrFileName = strSampleIndexFile,
                dsIndex = new DataSet()
            };


            if (!ReadSampleIndex(sid, Pdp, sid.dsIndex, true))
                return null;            // a problem so return null

            // decide whether to include the list

            DialogResult dlr = MessageBox.Show(AllTexts.QUE_Sample_List, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dlr == DialogResult.Cancel)
                return null;

            sid.IncludeList = dlr == DialogResult.Yes;

            sid.ShowNumbers = true;
            // Encrypted numbers are not put in the list as plain numbers, so the telnum columns
            // are left out of the records table.
            if (sid.IncludeList && sid.Encrypted != 0)
                sid.ShowNumbers = false;        // don't display as numbers here but later

            if (!ReadSampleIndex(sid, Pdp, sid.dsIndex, false))
                return null;            //  a problem occurred

            return sid;
        }

        /// <summary>
        /// Writes the .qsp file next to the raw data, then reads it back and opens its report.
        /// ArrayPositions must hold one entry more than the rows, because each record ends one byte
        /// before the next one starts.
        /// </summary>
        public static void WriteSampleIndex(ProjectSettings psMain, DataRecordBlock drb, RawDataDetails rdd, long[] ArrayPositions)
        {
            ProjectDetailsPortable pdp = rdd.Pdp;

            string strOutputFile = "";
            BinaryWriter bw = null;
            try
            {
                strOutputFile = Path.ChangeExtension(rdd.FullFileName, @"qsp");
                FileStream fsOutput = new FileStream(strOutputFile, FileMode.Create);
                bw = new BinaryWriter(fsOutput);
            }
            catch (Exception ex)  // if it can't write, OUCH
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // do we have a project key = meaning we might encrypt the sample

            bool isEncryptionPossible = !string.IsNullOrWhiteSpace(drb.pdpMain.StrProjectKey);
            if (isEncryptionPossible)
                HandleSample.CreateSampleStrings(pdp);

            try
            {
                SampleIndexDetails sid = new SampleIndexDetails();

                // get the sample entries, positions and data table

                if (!GetSampleEntries(drb, sid))
                    return;             // get out now

                if (isEncryptionPossible && sid.EdiRecordKey == null)
                {
                    MessageBox.Show(AllTexts.ERR_Sample_NoRecordKey, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Version 2 has room for one number and no flag, so more than one number or any
                // encryption needs version 3.
                int iSampleVersion = 2;     // V2 = Telnum 8 char x 1   V3 = Telnum 8 char x 1-3 & encryption
                if (sid.NumberOfTelnums > 1 | isEncryptionPossible)     // cannot encrypt if inside the space of V2 so must use V3
                    iSampleVersion = 3;

                // prepare and output the header

                DataTable dt = drb.DataTable;
                int iRows = dt.Rows.Count;

                if (iSampleVersion == 2)
                {
                    SampleHeaderV2 shdr = new SampleHeaderV2();

                    // The header size includes the 124 bytes of the four 31-byte name slots that
                    // follow the struct.
                    shdr.SizeofHeader = (short)(Marshal.SizeOf(shdr) + totalCharsInNames);     // ensure that this is big enough for next compileation (buf-padded to a structure size)/			/bytes
                    shdr.SampleVersion = iSampleVersion;                                 // Version number of sample    /Must equal or exceed SizeofHeader
                    shdr.Records = iRows;               			            // Number of non-header records    /To allow for more than 65,535 entries
                    shdr.SizeOfRecord = (short)Marshal.SizeOf(typeof(SampleLocation));     // Bytes in a whole record ?   /Must equal SizeOfRecord
                    shdr.SizeOfStatus = (short)Marshal.SizeOf(typeof(SampleStatus));       // Bytes for status            /Must equal SizeOfStatus
                    shdr.SizeOfFixed = (short)Marshal.SizeOf(typeof(SampleFixedV2));       // Bytes in the fixed part     /Must equal SizeOfFixed
                    shdr.SampleEntries = (short)sid.EdiSamplePoints.Count;               // Entries in sample

                    BinaryWriteObject(bw, shdr);
                }
                else
                {
                    SampleHeader shdr = new SampleHeader();

                    shdr.SizeofHeader = (short)(Marshal.SizeOf(shdr) + totalCharsInNames);     // ensure that this is big enough for next compileation (buf-padded to a structure size)/			/bytes
                    shdr.SampleVersion = iSampleVersion;                                 // Version number of sample    /Must equal or exceed SizeofHeader
                    shdr.Records = iRows;               			            // Number of non-header records    /To allow for more than 65,535 entries
                    shdr.SizeOfRecord = (short)Marshal.SizeOf(typeof(SampleLocation));     // Bytes in a whole record ?   /Must equal SizeOfRecord
                    shdr.SizeOfStatus = (short)Marshal.SizeOf(typeof(SampleStatus));       // Bytes for status            /Must equal SizeOfStatus
                    shdr.SizeOfFixed = (short)Marshal.SizeOf(typeof(SampleFixed));       // Bytes in the fixed part     /Must equal SizeOfFixed
                    shdr.SampleEntries = (short)sid.EdiSamplePoints.Count;               // Entries in sample
                    shdr.NumberOfTelnums = sid.NumberOfTelnums;                          // Number of telephone numbers in SampleFixed
                    shdr.Encrypted = 0;                                                     // Values actually encrypted
                    if (isEncryptionPossible)
                        shdr.Encrypted = 1;

                    BinaryWriteObject(bw, shdr);
                }

                // prepare and output the names

                byte[] buf = new byte[totalCharsInNames];
                for (int i = 0; i < sid.EdiSamplePoints.Count; ++i)
                {
                    int offset = i * charsForName;
                    Encoding.UTF8.GetBytes(sid.EdiSamplePoints[i].entry.Name).CopyTo(buf, offset);
                }

                bw.Write(buf);

                // create placeholder arrays

                SampleLocation[] sarray = new SampleLocation[iRows];
                SampleStatus[] starray = new SampleStatus[iRows];
                SampleFixedV2[] sfarrayV2 = null;
                if (iSampleVersion == 2)
                    sfarrayV2 = new SampleFixedV2[iRows];
                SampleFixed[] sarrayV3 = null;  
                if (iSampleVersion == 3)
                    sarrayV3 = new SampleFixed[iRows];

                // fill arrays

                for (int i = 0; i < iRows; ++i)
                {
                    DataRow dr = dt.Rows[i];
 
                    sarray[i].lWhereBeg = (int)ArrayPositions[i];
                    // The end is the byte before the next record's start, so positions 100 and 150
                    // give an end of 149.
                    sarray[i].lWhereEnd = (int)ArrayPositions[i + 1] - 1;
 
                    if (sid.EdiStatus != null)
                        starray[i].SampleStatusNow = (byte)GetCell.GetIntFromDR(dr[sid.EdiStatus.columnInData]);

                    if (sid.EdiTries != null)
                        starray[i].SampleTries = (byte)GetCell.GetIntFromDR(dr[sid.EdiTries.columnInData]);  

                    if (sid.EdiResults[0] != null &&
                        sid.EdiResults[0].dataType == Type.GetType("System.Int32") &&
                        sid.EdiResults[0] != null)
                        starray[i].SampleResults0 = (byte)GetCell.GetIntFromDR(dr[sid.EdiResults[0].columnInData]);

                    if (sid.EdiResults[1] != null &&
                        sid.EdiResults[1].dataType == Type.GetType("System.Int32") &&
                        sid.EdiResults[1] != null)
                        starray[i].SampleResults1 = (byte)GetCell.GetIntFromDR(dr[sid.EdiResults[1].columnInData]);

                    // there are two structure formats implemented

                    if (iSampleVersion == 2)    // this compilation will have telnum = Telnum01
                    {
                        // The serial is always taken from data column 1.
                        sfarrayV2[i].Serial = GetCell.GetLongFromDR(dr[1]);  // Index record number (often the same as in the index but could) column must be '2' at this stage

                        if (sid.EdiTelnums[0] != null)
                            sfarrayV2[i].Telnum = GetTelnumAsNumber(GetCell.GetStringFromDR(dr[sid.EdiTelnums[0].columnInData]));

                        if (sid.EdiSamplePoints.Count > 0)
                            sfarrayV2[i].SamplePoints0 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[0].columnInData]);

                        if (sid.EdiSamplePoints.Count > 1)
                            sfarrayV2[i].SamplePoints1 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[1].columnInData]);

                        if (sid.EdiSamplePoints.Count > 2)
                            sfarrayV2[i].SamplePoints2 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[2].columnInData]);

                        if (sid.EdiSamplePoints.Count > 3)
                            sfarrayV2[i].SamplePoints3 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[3].columnInData]);
                    }
                    else // this compilation will have telnum = Telnum01, Telnum02 & Telnum03 but will not be compatible with earlier BQS
                    {
                        sarrayV3[i].Serial = GetCell.GetLongFromDR(dr[1]);  // Index record number (often the same as in the index but could) column must be '2' at this stage

                        if (sid.EdiSamplePoints.Count > 0)
                            sarrayV3[i].SamplePoints0 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[0].columnInData]);

                        if (sid.EdiSamplePoints.Count > 1)
                            sarrayV3[i].SamplePoints1 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[1].columnInData]);

                        if (sid.EdiSamplePoints.Count > 2)
                            sarrayV3[i].SamplePoints2 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[2].columnInData]);

                        if (sid.EdiSamplePoints.Count > 3)
                            sarrayV3[i].SamplePoints3 = (short)GetCell.GetIntFromDR(dr[sid.EdiSamplePoints[3].columnInData]);

                        string strRecordsSerialHex = null;
                        if (isEncryptionPossible)
                            strRecordsSerialHex = CompanionTools.CheckDate(HandleRandom.Base64ToHex(GetCell.GetStringFromDR(dr[sid.EdiRecordKey.columnInData])), 14);

                        if (sid.EdiTelnums[0] != null)
                        {
                            string strNumber = GetCell.GetStringFromDR(dr[sid.EdiTelnums[0].columnInData]);
                            if (isEncryptionPossible)
                                strNumber = HandleSample.EncryptSample(pdp, strRecordsSerialHex, strNumber, true);

                            sarrayV3[i].Telnum1 = GetTelnumAsNumber(strNumber);
                        }

                        if (sid.EdiTelnums[1] != null)
                        {
                            string strNumber = GetCell.GetStringFromDR(dr[sid.EdiTelnums[1].columnInData]);
                            if (isEncryptionPossible)
                                strNumber = HandleSample.EncryptSample(pdp, strRecordsSerialHex, strNumber, true);

                            sarrayV3[i].Telnum2 = GetTelnumAsNumber(strNumber);
                        }

                        if (sid.EdiTelnums[2] != null)
                        {
                            string strNumber = GetCell.GetStringFromDR(dr[sid.EdiTelnums[2].columnInData]);
                            if (isEncryptionPossible)
                                strNumber = HandleSample.EncryptSample(pdp, strRecordsSerialHex, strNumber, true);

                            sarrayV3[i].Telnum3 = GetTelnumAsNumber(strNumber);
                        }
                    }
                }

                // now output the arrays

                for (int i = 0; i < iRows; ++i)
                    BinaryWriteObject(bw, sarray[i]);

                for (int i = 0; i < iRows; ++i)
                    BinaryWriteObject(bw, starray[i]);

                if (iSampleVersion == 2)
                    for (int i = 0; i < iRows; ++i)
                        BinaryWriteObject(bw, sfarrayV2[i]);
                else
                    for (int i = 0; i < iRows; ++i)
                        BinaryWriteObject(bw, sarrayV3[i]);

                bw.Close();

                if (iSampleVersion == 3)
                    MessageBox.Show(AllTexts.INF_Sample_Version3, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                DataSet dsRead = new DataSet();
                sid = new SampleIndexDetails()
                {
                    StrFileName = strOutputFile
                };
                // The report is built from the file just written, not from the in-memory arrays.
                ReadSampleIndex(sid, pdp, dsRead, false);
                CreateSampleIndexReport(psMain, sid, dsRead);

            }
            catch (Exception ex)	// report on all exceptions
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return;
        }

        /// <summary>
        /// Stores a phone number as a long by keeping only its digits behind a leading "1", so
        /// leading zeros survive the round trip. For example "0131 555" becomes "10131555" and is
        /// stored as 10131555. A null number gives 0. An empty or digit-free string gives 1, which
        /// reads back as "". If the digits do not fit in a long, TryParse fails and 0 is stored.
        /// </summary>
        private static long GetTelnumAsNumber(string strTelnum)
        {
            if (strTelnum == null)
                return 0;

            StringBuilder sb = new StringBuilder("1");
            long lNum;

            foreach (char c in strTelnum)
            {
                if (Char.IsDigit(c))
                    sb.Append(c);
            }

            Int64.TryParse(sb.ToString(), out lNum);

            return lNum;
        }

        /// <summary>
        /// Drops the leading "1" added by GetTelnumAsNumber, so 10131555 reads back as "0131555". A
        /// stored 0 reads back as "".
        /// </summary>
        private static string GetTelnumAsString(long Telnum)
        {
            string strSamNumber = Telnum.ToString();
            return strSamNumber.Remove(0, 1);
        }

        /// <summary>
        /// Finds the sample points, phone numbers, key, status, tries and result entries by name. A
        /// TELNUM name containing "2" or "3" fills slot 2 or 3, and any other TELNUM name fills
        /// slot 1. NumberOfTelnums is the highest slot found.
        /// </summary>
        private static bool GetSampleEntries(DataRecordBlock drb, SampleIndexDetails sid)
        {

            try
            {
                // we need access to the columnInData fields so we have to save the entries in SampleIndexDetails

                sid.EdiSamplePoints = new List<EntryDataInfo>();    // being cautious

                foreach (EntryDataInfo edi in drb.edic)
                {
                    // An entry with no column in the data (past the sample's last) has no values.
                    if (edi.columnInData < 0)
                        continue;
                    Entry entry = edi.entry;

                    QuestionEntry qe = entry as QuestionEntry;
                    if (qe != null && qe.UseForSample)
                        sid.EdiSamplePoints.Add(edi);

                    VariableEntry ve = entry as VariableEntry;
                    if (ve != null && ve.UseForSample)
                        sid.EdiSamplePoints.Add(edi);

                    // Names are compared in upper case, so the prefixes match regardless of case.
                    string strName = entry.Name.ToUpper();

                    if (strName.StartsWith("ENCRYPT_KEY"))
                        sid.EdiRecordKey = edi;
                    else if (strName.StartsWith("TELNUM"))
                    {
                        if (strName.Contains("2"))
                        {
                            sid.EdiTelnums[1] = edi;
                            if (sid.NumberOfTelnums < 2)
                                sid.NumberOfTelnums = 2;
                        }
                        else if (strName.Contains("3"))
                        {
                            sid.EdiTelnums[2] = edi;
                            if (sid.NumberOfTelnums < 3)
                                sid.NumberOfTelnums = 3;
                        }
                        else
                        {
                            sid.EdiTelnums[0] = edi;
                            if (sid.NumberOfTelnums < 1)
                                sid.NumberOfTelnums = 1;
                        }
                    }
                    else if (strName.StartsWith("ZZZ"))
                    {
                        if (strName.StartsWith("ZZZSST"))
                            sid.EdiStatus = edi;
                        else if (strName.StartsWith("ZZZSTR"))
                            sid.EdiTries = edi;
                        else if (strName.StartsWith("ZZZSR"))
                        {
                            if (strName.Length > 5)           // index out of range
                            {
                                if (Char.IsDigit(strName[5]))
                                {
                                    // The digits after the first five characters give the result
                                    // slot, so ZZZSR1 fills slot 1. Only values below 10 are used.
                                    int iResultDigit = int.Parse(strName.Substring(5));
                                    if (iResultDigit < 10)
                                        sid.EdiResults[iResultDigit] = edi;
                                }
                            }
                        }
                        else if (strName.StartsWith("ZZZLR") && strName.Length > 5 && Char.IsDigit(strName[5]))
                        {
                            int iResultDigit = int.Parse(strName.Substring(5));
                            if (iResultDigit < 10)
                                sid.EdiResults[iResultDigit] = edi;
                        }
                    }
                }
            }
            catch (Exception ex)	// report on all exceptions
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// HeaderOnly stops after the header, having set only sid.Encrypted. SampleIndexGet relies
        /// on this to learn whether numbers are encrypted before it asks the user about the list.
        /// </summary>
        public static bool ReadSampleIndex(SampleIndexDetails sid, ProjectDetailsPortable Pdp, DataSet ds, bool HeaderOnly)
        {
            DataRecordBlock drb = new DataRecordBlock(Pdp);
            drb.MakeDataSet();            

            if (!GetSampleEntries(drb, sid))
                return false;            // a problem so return false

            BinaryReader br = null;
            try
            {
                FileStream fsInput = new FileStream(sid.StrFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, bufferSize: 4);
                br = new BinaryReader(fsInput);
            }
            catch (Exception ex) // if it can't find file
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // read and interpret all the entries (V2 of V3) 

            // get the version and hence set the type of header to use

            try
            {
                SampleFirstTwo fthd = new SampleFirstTwo();
                fthd.SizeofHeader = 0;
                fthd.SampleVersion = 0;

                // Only the first two ints are read here, because the version is needed before the
                // right header struct can be chosen. The position is then rewound so the full
                // header is read from byte 0.
                fthd = (SampleFirstTwo)BinaryReadObject(br, typeof(SampleFirstTwo));   // read the first V2 struct as this contains the version flag at the start of the header
                int iVersion = fthd.SampleVersion;
                br.BaseStream.Position = 0;

                // read the header

                int iLines = 0;

                SampleHeader hdr;
                if (iVersion == 2)
                {
                    SampleHeaderV2 hdrv2 = (SampleHeaderV2)BinaryReadObject(br, typeof(SampleHeaderV2));

                    // A V2 header has no telnum count or encryption flag. It is widened to the V3
                    // shape with one number, and Encrypted is left at 0.
                    hdr = new SampleHeader()
                    {
                        SizeofHeader = hdrv2.SizeofHeader,
                        SampleVersion = hdrv2.SampleVersion,
                        Records = hdrv2.Records,
                        SizeOfRecord = hdrv2.SizeOfRecord,
                        SizeOfStatus = hdrv2.SizeOfStatus,
                        SizeOfFixed = hdrv2.SizeOfFixed,
                        SampleEntries = hdrv2.SampleEntries,
                        NumberOfTelnums = 1                
                    };
                }
                else // assumes V3
                {
                    hdr = (SampleHeader)BinaryReadObject(br, typeof(SampleHeader));
                }

                iLines = hdr.Records;
                sid.Encrypted = hdr.Encrypted;

                if (HeaderOnly)
                {
                    br.Close();
                    return true;
                }

                // read the names in the header

                byte[] bytePad = new byte[32];
                // Only 31 bytes go into a 32-byte buffer, so the last byte stays zero and each
                // name ends in '\0'. The same buffer is reused for all four names.
                br.Read(bytePad, 0, charsForName);           // a 32 char buffer reads a 31 char name
                String strSampleEntryPoint1 = Encoding.UTF8.GetString(bytePad).TrimEnd('\0');
                br.Read(bytePad, 0, charsForName);
                String strSampleEntryPoint2 = Encoding.UTF8.GetString(bytePad).TrimEnd('\0');
                br.Read(bytePad, 0, charsForName);
                String strSampleEntryPoint3 = Encoding.UTF8.GetString(bytePad).TrimEnd('\0');
                br.Read(bytePad, 0, charsForName);
                String strSampleEntryPoint4 = Encoding.UTF8.GetString(bytePad).TrimEnd('\0');

                // read the arrays

                SampleLocation[] sarray = new SampleLocation[iLines];
                for (int i = 0; i < iLines; ++i)
                {
                    long lFp = br.BaseStream.Position;

                    try
                    {
                        sarray[i] = (SampleLocation)BinaryReadObject(br, typeof(SampleLocation));
                    }
                    catch
                    {
                        // If a location cannot be read, the stream skips one record length from
                        // where that record began. The entry stays at its zero default and is
                        // later reported as Locked.
                        br.BaseStream.Position = lFp + hdr.SizeOfRecord;
                    }
                }

                SampleStatus[] starray = new SampleStatus[iLines];
                for (int i = 0; i < iLines; ++i)
                    starray[i] = (SampleStatus)BinaryReadObject(br, typeof(SampleStatus));

                SampleFixed[] sfarray = new SampleFixed[iLines];
                // V2 fixed parts hold a single Telnum in a different field order. They are copied
                // into the V3 shape with Telnum2 and Telnum3 set to 0, so the code below handles
                // only one layout.
                if (iVersion == 2)
                {
                    for (int i = 0; i < iLines; ++i)
                    {
                        SampleFixedV2 sfv2 = (SampleFixedV2)BinaryReadObject(br, typeof(SampleFixedV2));
                        sfarray[i].Serial = sfv2.Serial;
                        sfarray[i].SamplePoints0 = sfv2.SamplePoints0;
                        sfarray[i].SamplePoints1 = sfv2.SamplePoints1;
                        sfarray[i].SamplePoints2 = sfv2.SamplePoints2;
                        sfarray[i].SamplePoints3 = sfv2.SamplePoints3;
                        sfarray[i].Telnum1 = sfv2.Telnum;
                        sfarray[i].Telnum2 = 0;
                        sfarray[i].Telnum3 = 0;
                    }
                }
                else //V3
                {
                    for (int i = 0; i < iLines; ++i)
                        sfarray[i] = (SampleFixed)BinaryReadObject(br, typeof(SampleFixed));
                }
                br.Close();

                // create a dataset with 2 tables

                CreateIndexDataTables(sid, ds);
                CreateIndexSummaryRows(sid, ds);

                DataTable dtSummary = ds.Tables["Summary"];
                DataTable dtRecords = ds.Tables["Records"];

                for (int i = 0; i < iLines; ++i)
                {
                    DataRow dr = dtRecords.NewRow();
                    dr["Serial"] = sfarray[i].Serial;

                    // The telnum columns set here must match the ones CreateIndexDataTables added
                    // for the same ShowNumbers and NumberOfTelnums. Otherwise the column names
                    // would not be found.
                    if (sid.ShowNumbers)
                    {
                        if (sid.NumberOfTelnums == 1)
                            dr["Telnum"] = GetTelnumAsString(sfarray[i].Telnum1);
                        else
                        {
                            if (sid.NumberOfTelnums >= 1)
                                dr["Telnum_1"] = GetTelnumAsString(sfarray[i].Telnum1);

                            if (sid.NumberOfTelnums >= 2)
                                dr["Telnum_2"] = GetTelnumAsString(sfarray[i].Telnum2);

                            if (sid.NumberOfTelnums >= 3)
                                dr["Telnum_3"] = GetTelnumAsString(sfarray[i].Telnum3);
                        }
                    }

                    dr["Status"] = (int)starray[i].SampleStatusNow;
                    dr["Tries"] = (int)starray[i].SampleTries;
                    dr["Latest"] = starray[i].SampleResults0;
                    dr["Previous"] = starray[i].SampleResults1;

                    // The header's SampleEntries count decides how many sample-point columns are
                    // filled. The column names come from the current project's entries, so both
                    // must list the same points in the same order.
                    if (hdr.SampleEntries > 0)
                        dr[sid.EdiSamplePoints[0].entry.Name] = sfarray[i].SamplePoints0;

                    if (hdr.SampleEntries > 1)
                        dr[sid.EdiSamplePoints[1].entry.Name] = sfarray[i].SamplePoints1;

                    if (hdr.SampleEntries > 2)
                        dr[sid.EdiSamplePoints[2].entry.Name] = sfarray[i].SamplePoints2;

                    if (hdr.SampleEntries > 3)
                        dr[sid.EdiSamplePoints[3].entry.Name] = sfarray[i].SamplePoints3;

                    // An end position of 0 or less marks a record with no usable location, and it
                    // is flagged Locked. For any other record, Length includes both ends: Beg 100
                    // and End 149 give Length 50.
                    if (sarray[i].lWhereEnd <= 0)
                        dr["Locked"] = true;
                    else
                    {
                        dr["Position"] = sarray[i].lWhereBeg;
                        dr["Length"] = sarray[i].lWhereEnd - sarray[i].lWhereBeg + 1;
                    }

                    dtRecords.Rows.Add(dr);

                    // count the record in the total row and in the row of each response it has

                    AddSampleCounts(sid, dr, dtSummary.Rows[0]);

                    int iEntry = 0;
                    foreach (EntryDataInfo edi in sid.EdiSamplePoints)
                    {
                        int iValue = GetCell.GetIntFromDR(dr[edi.entry.Name]);
                        if (iValue > 0 && edi.entry.HasResponseFromList)
                        {
                            // A response value v of an entry is counted in the summary row of the
                            // entry's response numbered v. For example, with responses 1, 2 and 9,
                            // a value of 9 goes to the entry's third row. A value of 0 or less, or
                            // one that no response carries, is not counted under any response.
                            int iResponse = ((QueVarEntry)edi.entry).ResponseList.FindIndexOfNumber(iValue);
                            if (iResponse >= 0)
                                AddSampleCounts(sid, dr, dtSummary.Rows[sid.RowIndexFirsts[iEntry] + iResponse]);
                        }
                        ++iEntry;
                    }
                }
            }
            catch (Exception ex)	// report on all exceptions
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Summary columns 2 to 6 are Total, Used, Failed, Left and Fresh. Status 1 counts as used
        /// and status 2 as failed. Any other status counts as left, and also as fresh when Tries is
        /// 0. For example, a record with status 0 and 0 tries adds 1 to Total, Left and Fresh.
        /// </summary>
        private static void AddSampleCounts(SampleIndexDetails sid, DataRow dr, DataRow drSummary)
        {
            AddOneSampleCell(drSummary, 2);   // total

            int iStatus = GetCell.GetIntFromDR(dr["Status"]);
            int iTries = GetCell.GetIntFromDR(dr["Tries"]); 

            if (iStatus == 1)
            {
                AddOneSampleCell(drSummary, 3);         // used total
                return;
            }
            else if (iStatus == 2)
            {
                AddOneSampleCell(drSummary, 4);         // failed total
                return;
            }

            AddOneSampleCell(drSummary, 5);             //  left total
            if (iTries == 0)
                AddOneSampleCell(drSummary, 6);         // fresh total
        }


        private static void AddOneSampleCell(DataRow drSummary, int which)
        {

            // New summary cells start as DBNull, so the first count sets the cell to 1 rather than
            // adding to it.
            if (drSummary[which] == DBNull.Value)
                drSummary[which] = 1;
            else
                drSummary[which] = (int)drSummary[which] + 1;
        }


        /// <summary>
        /// Marshals the struct into a buffer of exactly its own size and writes those bytes, so the
        /// file layout follows the struct field order and packing. The buffer is pinned so its
        /// address stays fixed during the copy.
        /// </summary>
        private static void BinaryWriteObject(BinaryWriter bw, object oToWrite)
        {
            // this function was extensively modified to resize the buffer to the 
            // size of the structure rather than filling a 1Mbyte buffer with zeroes and transmitting that

            byte[] bytes = new byte[Marshal.SizeOf(oToWrite.GetType())];
            GCHandle dh = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(oToWrite, dh.AddrOfPinnedObject(), true);

            bw.Write(bytes, 0, bytes.Length);
            dh.Free();
        }

        private static object BinaryReadObject(BinaryReader br, Type t)
        {
            // this function was extensively modified to resize the buffer to the 
            // size of the structure rather than reading a 1MByte buffer into a buffer
            // so it can all be cast to a structure

            byte[] bytes = new byte[Marshal.SizeOf(t)];

            // A single Read can return fewer bytes than asked, so reading loops until the struct
            // is full. A return of 0 means end of file and throws.
            for (int i = 0; i < bytes.Length;)
            {
                int iRead = br.Read(bytes, i, bytes.Length - i);
                if (iRead == 0)
                    throw new EndOfStreamException();
                i += iRead;
            }

            GCHandle dh = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            object obj = Marshal.PtrToStructure(dh.AddrOfPinnedObject(), t);
            dh.Free();

            return obj;
        }

        public static void CreateSampleIndexReport(ProjectSettings psMain, SampleIndexDetails sid, DataSet ds)
        {
            // name the file & split the path

            string strDirectory = Path.GetDirectoryName(sid.StrFileName);
            // The report is named after the index file plus the report name, with an .xlsx
            // extension, in the same folder as the index.
            string strFileName = Path.GetFileNameWithoutExtension(sid.StrFileName) + @" " + AllTexts.CON_Name_IndexReport + @".xlsx";
            string strExcelOutput = Path.Combine(strDirectory, strFileName);

            // Create spreadsheet

            SpreadsheetDocument xls = OpenXMLHandling.CreateExcelFile(strExcelOutput);

            int iWorkSheetID = 1;

            // write the count data

            DataTableOptions dto = new DataTableOptions()
            {
                Dtos = DataTableOutputScope.Rows,
                StringsToNumbers = false,
                ColumnsOut = new List<int>()
            };

            for (var i = 0; i < ds.Tables["Summary"].Columns.Count; ++i)
                dto.ColumnsOut.Add(i);

            OpenXMLHandling.WriteDataTableToExcel(xls, ref iWorkSheetID, dto, ds.Tables["Summary"]);

            // write the datafile itself

            if (sid.IncludeList)
            {
                dto = new DataTableOptions()
                {
                    Dtos = DataTableOutputScope.Rows,
                    StringsToNumbers = false,
                    ColumnsOut = new List<int>()
                };

                for (var i = 0; i < ds.Tables["Records"].Columns.Count; ++i)
                    dto.ColumnsOut.Add(i);

                OpenXMLHandling.WriteDataTableToExcel(xls, ref iWorkSheetID, dto, ds.Tables["Records"]);
            }


            xls.WorkbookPart.Workbook.Save();
            xls.Close();
            xls = null;

            OpenXMLHandling.ViewFileInExcel(psMain, strExcelOutput);
        }

        /// <summary>
        /// Reads the whole index with its list of records, the numbers shown only when they are
        /// not encrypted (as SampleIndexGet does); null when it cannot be read.
        /// </summary>
        public static SampleIndexDetails SampleIndexRead(ProjectDetailsPortable Pdp, string strSampleIndexFile)
        {
            SampleIndexDetails sid = new SampleIndexDetails() { StrFileName = strSampleIndexFile, dsIndex = new DataSet(), IncludeList = true };
            if (!ReadSampleIndex(sid, Pdp, sid.dsIndex, true))
                return null;
            sid.ShowNumbers = sid.Encrypted == 0;
            if (!ReadSampleIndex(sid, Pdp, sid.dsIndex, false))
                return null;
            return sid;
        }

        /// <summary>
        /// Counts the records by call outcome, one row for each response of ZZZSR0 in its order:
        /// the latest outcome of each record, and with AllCalls the previous one too. An outcome
        /// past the list gets a row of its own value; 0 (not called) is not counted.
        /// </summary>
        public static DataTable CreateOutcomeTable(ProjectDetailsPortable Pdp, DataSet ds, bool AllCalls)
        {
            DataTable dt = new DataTable("Outcomes");
            dt.Columns.Add("Outcome", typeof(string));
            dt.Columns.Add("Total", typeof(int));

            int iZZZSR = Pdp.Entries.EntryFindEntryBase1("ZZZSR0", 0);
            QueVarEntry qve = iZZZSR > 0 ? Pdp.Entries[iZZZSR - 1] as QueVarEntry : null;
            if (qve != null && qve.HasOnePlusResponses)
                foreach (Response rs in qve.ResponseList)
                    dt.Rows.Add(rs.Text, 0);
            int iListed = dt.Rows.Count;

            foreach (DataRow dr in ds.Tables["Records"].Rows)
            {
                foreach (string strColumn in AllCalls ? new[] { "Latest", "Previous" } : new[] { "Latest" })
                {
                    int iValue = GetCell.GetIntFromDR(dr[strColumn]);
                    if (iValue <= 0)
                        continue;
                    DataRow drCount = iValue <= iListed ? dt.Rows[iValue - 1] : dt.Select("Outcome = '" + iValue + "'").FirstOrDefault() ?? dt.Rows.Add(iValue.ToString(), 0);
                    drCount["Total"] = (int)drCount["Total"] + 1;
                }
            }
            return dt;
        }

        /// <summary>
        /// The records whose latest outcome lies in the project's appointment range of ZZZSR0
        /// responses; none when no range is set.
        /// </summary>
        public static DataTable CreateAppointmentTable(ProjectDetailsPortable Pdp, DataSet ds)
        {
            DataTable dt = ds.Tables["Records"].Clone();
            dt.TableName = AllTexts.INF_Range_Appointments;
            foreach (DataRow dr in ds.Tables["Records"].Rows)
            {
                int iLatest = GetCell.GetIntFromDR(dr["Latest"]);
                if (Pdp.ResponseAppStart > 0 && iLatest >= Pdp.ResponseAppStart && iLatest <= Pdp.ResponseAppEnd)
                    dt.ImportRow(dr);
            }
            return dt;
        }

        /// <summary>
        /// Create two data tables - Summary Data (for calculations when the sample is created) and
        /// Data for display (used only to output the index to a spreadsheet now but could be extended to a full
        /// window view.
        /// </summary>

        private static void CreateIndexDataTables(SampleIndexDetails sid, DataSet ds)
        {
            try
            {
                DataTable dtSummary = new DataTable("Summary");
                DataColumn dc = new DataColumn("Entry", typeof(string));
                dc.ExtendedProperties.Add("ExcelColWidth", 15);
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Response", typeof(string));
                dc.ExtendedProperties.Add("ExcelColWidth", 20);
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Total", typeof(int));
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Used", typeof(int));
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Failed", typeof(int));
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Left", typeof(int));
                dtSummary.Columns.Add(dc);
                dc = new DataColumn("Fresh", typeof(int));
                dtSummary.Columns.Add(dc);
                

                ds.Tables.Add(dtSummary);

                DataTable dt = new DataTable("Records");

                dt.Columns.Add("Serial", typeof(System.Int64));

                if (sid.ShowNumbers)
                {
                    if (sid.NumberOfTelnums == 1)
                    {
                        dc = new DataColumn("Telnum", typeof(string));
                        dc.ExtendedProperties.Add("ExcelColWidth", 15);
                        dc.ExtendedProperties.Add("ExcelColIndent", 1);
                        dt.Columns.Add(dc);
                    }
                    else
                    {
                        if (sid.NumberOfTelnums >= 1)
                        {
                            dc = new DataColumn("Telnum_1", typeof(string));
                            dc.ExtendedProperties.Add("ExcelColWidth", 15);
                            dc.ExtendedProperties.Add("ExcelColIndent", 1);
                            dt.Columns.Add(dc);
                        }
                        if (sid.NumberOfTelnums >= 2)
                        {
                            dc = new DataColumn("Telnum_2", typeof(string));
                            dc.ExtendedProperties.Add("ExcelColWidth", 15);
                            dc.ExtendedProperties.Add("ExcelColIndent", 1);
                            dt.Columns.Add(dc);
                        }
                        if (sid.NumberOfTelnums >= 3)
                        {
                            dc = new DataColumn("Telnum_3", typeof(string));
                            dc.ExtendedProperties.Add("ExcelColWidth", 15);
                            dc.ExtendedProperties.Add("ExcelColIndent", 1);
                            dt.Columns.Add(dc);
                        }
                    }
                }

                dt.Columns.Add("Status", typeof(int));
                dt.Columns.Add("Tries", typeof(int));
                dt.Columns.Add("Latest", typeof(int));
                dt.Columns.Add("Previous", typeof(int));
                
                if (sid.EdiSamplePoints.Count > 0)
                    dt.Columns.Add(sid.EdiSamplePoints[0].entry.Name, typeof(int));

                if (sid.EdiSamplePoints.Count > 1)
                    dt.Columns.Add(sid.EdiSamplePoints[1].entry.Name, typeof(int));

                if (sid.EdiSamplePoints.Count > 2)
                    dt.Columns.Add(sid.EdiSamplePoints[2].entry.Name, typeof(int));

                if (sid.EdiSamplePoints.Count > 3)
                    dt.Columns.Add(sid.EdiSamplePoints[3].entry.Name, typeof(int));

                dt.Columns.Add("Locked", typeof(bool));
                dt.Columns.Add("Position", typeof(long));
                dt.Columns.Add("Length", typeof(int));

                ds.Tables.Add(dt);
            }
            catch (Exception ex)	// report on all exceptions
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            return;
        }

        private static void CreateIndexSummaryRows(SampleIndexDetails sid, DataSet ds)
        {
            // total row

            DataTable dt = ds.Tables["Summary"];
            DataRow dr = dt.NewRow();
            dr[0] = "";
            dr[1] = AllTexts.INF_Table_Total;
            dt.Rows.Add(dr);

            // remaining summary rows

            foreach (EntryDataInfo edi in sid.EdiSamplePoints)
            {
                sid.RowIndexFirsts.Add(dt.Rows.Count);

                // now output the rows but only for those with response lists

                if (edi.entry.HasResponseFromList)
                {
                    QueVarEntry questionEntry = (QueVarEntry)edi.entry;
                    foreach (Response rs in questionEntry.ResponseList)
                    {
                        dr = dt.NewRow();
                        dr[0] = questionEntry.Name;
                        dr[1] = rs.Text;
                        dt.Rows.Add(dr);
                    }
                }
            }
        }
    }
}
