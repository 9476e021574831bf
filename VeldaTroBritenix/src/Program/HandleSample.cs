/*
 * Encrypts a sample table's phone-number columns (names starting with "Telnum", in any case) into
 * base64 AES text and decrypts them back, and makes a project password string. All keys come from
 * the project key and the Key1 to Key4 arrays on the project details. CreateSampleStrings, usually
 * called through MakeProjectKey, must fill those arrays before GetPasswordString or EncryptSample
 * run. SampleDataCheckColumns records the serial, key and number column indexes, which
 * MakeEncryptedSample and MakeDecryptedSample then read. Each encrypted row gets its own random
 * record key, stored in the row so that decryption can rebuild the same AES key. Failures show a
 * message box and are not thrown.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using CT = VeldaTro.Britenix.Portable.Library.AllTexts;
using EC = VeldaTro.Britenix.Portable.Library.EntryConstants;
using QE = VeldaTro.Britenix.Portable.Library.QuestionEntry;
using PDP = VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable;
using GC = VeldaTro.Britenix.Portable.Library.GetCell;
using SFD = VeldaTro.Britenix.Portable.Library.SpreadFileDetails;
using HR = VeldaTro.Britenix.Portable.Library.HandleRandom;
using SDC = VeldaTro.Britenix.Portable.Library.SampleDataColumns;
using SDOC = VeldaTro.Britenix.Portable.Library.SampleDataOutColumns;
using SCT = VeldaTro.Britenix.Portable.Library.SampleColumnType;
using AnswerType = VeldaTro.Britenix.Portable.Library.AnswerType;

namespace VeldaTro.Britenix.Program
{
    public static class HandleSample
    {
        /// <summary>
        /// Fills Key1 to Key4 on the project by XOR-ing pairs or triples of the fixed hex keys,
        /// with one side read in reverse order. The project key is not used here, so the arrays
        /// come out the same for every project. Pdp.Key1 to Key4 must already hold at least 16
        /// bytes, and each hex key must decode to at least 16 bytes.
        /// </summary>
        public static void CreateSampleStrings(PDP Pdp)
        {
            byte[] bt2018 = HR.GetBytesFromHexString(EC.StrKey2018);
            byte[] bt2019 = HR.GetBytesFromHexString(EC.StrKey2019);
            byte[] bt2020 = HR.GetBytesFromHexString(EC.StrKey2020);
            byte[] bt2021 = HR.GetBytesFromHexString(EC.StrKey2021);
            byte[] bt22 = HR.GetBytesFromHexString(EC.StrKey22);
            byte[] bt2023 = HR.GetBytesFromHexString(EC.StrKey2023);
            byte[] bt2024 = HR.GetBytesFromHexString(EC.StrKey2024);
            byte[] bt2025 = HR.GetBytesFromHexString(EC.StrKey2025);
            byte[] bt2026 = HR.GetBytesFromHexString(EC.StrKey2026);

            // Example for i = 0: Key2[0] = bt2019[0] ^ bt2025[15], and Key4[15] = bt2026[0] ^
            // bt2018[15]. This means Key4 and Key1 are filled from their last byte backwards.
            for (int i = 0; i < 16; i++)
            {
                Pdp.Key2[i] = (byte)(bt2019[i] ^ bt2025[15 - i]);
                Pdp.Key4[15 - i] = (byte)(bt2026[i] ^ bt2018[15 - i]);
                Pdp.Key3[i] = (byte)(bt2020[i] ^ bt2024[15 - i] ^ bt2023[i]);
                Pdp.Key1[15 - i] = (byte)(bt2021[15 - i] ^ bt22[i]);
            }
        }

        /// <summary>
        /// Makes the project key (16 random bytes, as base64) when the project has none, and the
        /// sample strings the keys work with. A key already there is kept, so the samples encrypted
        /// with it still decrypt. True when a key was made.
        /// </summary>
        public static bool MakeProjectKey(PDP Pdp)
        {
            bool made = String.IsNullOrWhiteSpace(Pdp.StrProjectKey);
            if (made)
                Pdp.StrProjectKey = HR.HexToBase64(HR.GetRandomHex(16));
            // Runs even when an existing key is kept, because Key1 to Key4 live only on the
            // project object and EncryptSample and GetPasswordString read them.
            CreateSampleStrings(Pdp);
            return made;
        }

        /// <summary>
        /// Encrypts strPass with AES-128 and zero padding and returns the first cipher block as
        /// base64. The key is the project key after three CompanionTools.CheckDate passes, XOR-ed
        /// with Key1 in reverse order, and the IV is a copy of Key3. Returns null after showing a
        /// message when anything throws, for instance when StrProjectKey is not valid base64.
        /// </summary>
        public static string GetPasswordString(PDP Pdp, string strPass)
        {
            string strRtn = null;
            try
            {
                byte[] bt32 = HR.GetBytesFromHexString(CompanionTools.CheckDate(CompanionTools.CheckDate(CompanionTools.CheckDate(HR.Base64ToHex(Pdp.StrProjectKey), 29), 13), 3));
                byte[] bt16 = new byte[16];
                // Copies Key3 into its own array so that the later CheckDate call on bt16 works on
                // the copy and not on the project's Key3.
                Pdp.Key3.CopyTo(bt16, 0);

                CompanionTools.CheckDate(bt32, 7);

                // Example: bt32[0] ^= Key1[15] and bt32[15] ^= Key1[0]. Only the first 16 key
                // bytes are mixed.
                for (int i = 0; i < 16; i++)
                {
                    bt32[i] = (byte)(bt32[i] ^ Pdp.Key1[15 - i]);
                }

                CompanionTools.CheckDate(bt16, 11);

                byte[] btInput = Encoding.UTF8.GetBytes(strPass);

                CompanionTools.CheckDate(bt32, 23);

                // Zero padding lets any input length be encrypted without a padding block, so a
                // password of up to 16 UTF-8 bytes fills exactly one block.
                AesCryptoServiceProvider aes = new AesCryptoServiceProvider() { KeySize = 128, BlockSize = 128, Padding = PaddingMode.Zeros };
                aes.Key = bt32;
                aes.IV = bt16;
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(btInput, 0, btInput.Length);
                cs.FlushFinalBlock();
                ms.Position = 0;
                BinaryReader br = new BinaryReader(ms, UTF8Encoding.UTF8);
                // Only the first 16 cipher bytes are kept, so for non-empty input the result is 24
                // base64 characters, and text beyond 16 bytes does not affect it.
                strRtn = HR.BytesToBase64(br.ReadBytes(16));
                br.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CT.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return strRtn;
        }

        /// <summary>
        /// Scans the column names of sfd.DtInUse and writes the matching indexes into sdc. "Serial"
        /// and "Encrypt_Key" are matched case-insensitively, and when a name repeats the last match
        /// wins. Returns false after a message when the table is empty or has no Telnum column. Pdp
        /// is not read.
        /// </summary>
        public static bool SampleDataCheckColumns(PDP Pdp, SFD sfd, SDC sdc)
        {
            DataTable dtOrig = sfd.DtInUse;
            if (dtOrig == null || dtOrig.Rows.Count <= 0 || dtOrig.Columns.Count <= 0)
            {
                MessageBox.Show(CT.INF_Log_Nothing, CT.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < dtOrig.Columns.Count; i++)
            {
                string strColName = dtOrig.Columns[i].ColumnName;
                if (String.Compare(strColName, "Serial", true) == 0)
                {
                    sdc.ColSerial = i;
                }

                if (String.Compare(strColName, "Encrypt_Key", true) == 0)
                {
                    sdc.ColKey = i;
                }

                // Only the first six characters are compared, so names such as "TelNum1" or
                // "telnum_home" all count as number columns. Their indexes are appended to
                // ColNumberList as it stands.
                if (strColName.Length >= 6 && String.Compare(strColName.Substring(0, 6), "Telnum", true) == 0)
                {
                    sdc.ColNumberList.Add(i);
                }
            }

            if (sdc.ColNumberList.Count == 0)
            {
                MessageBox.Show(CT.ERR_Sample_NoNumbers, CT.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a new table in which each Telnum column holds base64 AES text under a fresh
        /// per-row record key. The key column holds that record key, and all other columns are
        /// copied. The method then makes or widens project entries so that each output column has a
        /// data location wide enough for it. It needs sdc filled by SampleDataCheckColumns and Key2
        /// and Key4 filled by CreateSampleStrings.
        /// </summary>
        public static DataTable MakeEncryptedSample(PDP Pdp, SFD sfd, SDC sdc)
        {
            DataTable dtOut = new DataTable();
            DataTable dtOrig = sfd.DtInUse;

            if (dtOrig == null || dtOrig.Rows.Count <= 0 || dtOrig.Columns.Count <= 0)
            {
                MessageBox.Show(CT.INF_Log_Nothing, CT.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return dtOut;
            }

            List<SDOC> lsdoc = new List<SDOC>();

            SDOC sdocDetails = null;
            bool bHavekey = false;

            // The tests run in priority order: key column, then serial column, then Telnum prefix,
            // then plain copy. Each source column therefore gets exactly one output column, plus
            // at most one added key column.
            for (int i = 0; i < dtOrig.Columns.Count; i++)
            {
                string strColName = dtOrig.Columns[i].ColumnName;
                if (i == sdc.ColKey)
                {
                    dtOut.Columns.Add(strColName, typeof(string));
                    // MaxColSize starts at 24 because a 16-byte record key is always 24 base64
                    // characters.
                    sdocDetails = new SDOC() { StrName = strColName, Sct = SCT.Key, MaxColSize = 24, InCol = i };
                    lsdoc.Add(sdocDetails);
                }
                else if (i == sdc.ColSerial)
                {
                    dtOut.Columns.Add(strColName, typeof(string));
                    sdocDetails = new SDOC() { StrName = strColName, Sct = SCT.Serial, MaxColSize = 0, InCol = i };
                    lsdoc.Add(sdocDetails);
                }
                else if (strColName.Length >= 6 && String.Compare(strColName.Substring(0, 6), "Telnum", true) == 0)
                {
                    // When the source has no key column, one "Encrypt_Key" column is placed just
                    // before the first Telnum column, and bHavekey stops it from being added
                    // again.
                    if (sdc.ColKey < 0 && bHavekey == false)
                    {
                        dtOut.Columns.Add("Encrypt_Key", typeof(string));
                        bHavekey = true;
                        sdocDetails = new SDOC() { StrName = "Encrypt_Key", Sct = SCT.Key, MaxColSize = 24, InCol = i };
                        lsdoc.Add(sdocDetails);
                    }
                    dtOut.Columns.Add(strColName, typeof(string));
                    sdocDetails = new SDOC() { StrName = strColName, Sct = SCT.Encrypted, MaxColSize = 24, InCol = i };
                    lsdoc.Add(sdocDetails);
                }
                else
                {
                    dtOut.Columns.Add(strColName, dtOrig.Columns[i].DataType);
                    sdocDetails = new SDOC() { StrName = strColName, Sct = SCT.CopyCol, MaxColSize = 0, InCol = i };
                    lsdoc.Add(sdocDetails);
                }
            }

            foreach (DataRow dr in dtOrig.Rows)
            {
                HR.GetRandomBytes(18);
                // A new 16-byte record key is made for every row, so equal numbers in different
                // rows encrypt differently. The base64 form goes into the Key column, and the
                // CheckDate form is what the cipher uses. MakeDecryptedSample applies the same
                // CheckDate call with 14 to the stored key.
                string strRecordKeyHex = HR.GetRandomHex(16);
                string strModildHex = CompanionTools.CheckDate(strRecordKeyHex, 14);
                DataRow drNew = dtOut.NewRow();
                int iRow = 0;
                foreach (SDOC sdocOut in lsdoc)
                {
                    // This also replaces any record key already present in a source key column,
                    // because the Key branch never reads the input cell.
                    if (sdocOut.Sct == SCT.Key)
                    {
                        drNew[iRow++] = HR.HexToBase64(strRecordKeyHex);
                    }
                    else if (sdocOut.Sct == SCT.Encrypted)
                    {
                        // Example: an 11-digit number is 11 UTF-8 bytes, which zero padding rounds
                        // to one 16-byte block, so the output is 24 characters. A 17-byte value
                        // needs two blocks and gives 44 characters, which raises MaxColSize.
                        string strFrom = GC.GetStringFromDR(dr[sdocOut.InCol]);
                        if (!String.IsNullOrWhiteSpace(strFrom))
                        {
                            string strEncryted = EncryptSample(Pdp, strModildHex, strFrom, false);
                            if (strEncryted == null)
                            {
                                // A null result means EncryptSample failed and has already shown a
                                // message. The remaining cells of this row stay empty, but the row
                                // is still added.
                                break;
                            }
                            drNew[iRow++] = strEncryted;
                            if (strEncryted.Length > sdocOut.MaxColSize)
                                sdocOut.MaxColSize = strEncryted.Length;
                        }
                        else
                        {
                            // A blank number is left as DBNull, and iRow still moves on so that
                            // later cells keep their positions.
                            iRow++;
                        }
                    }
                    else
                    {
                        // Serial and copied columns both land here. Their widths are measured on
                        // the string form of the value so that the entry setup below can size
                        // them.
                        drNew[iRow++] = dr[sdocOut.InCol];
                        string strCopiedTo = GC.GetStringFromDR(dr[sdocOut.InCol]);
                        if (!String.IsNullOrWhiteSpace(strCopiedTo))
                        {
                            if (strCopiedTo.Length > sdocOut.MaxColSize)
                            {
                                sdocOut.MaxColSize = strCopiedTo.Length;
                            }
                        }
                    }
                }
                dtOut.Rows.Add(drNew);
            }

            // Set Up Data Entries
            for (int i = 0; i < lsdoc.Count; i++)
            {
                SDOC sdocOut = lsdoc[i];
                // The serial column only raises Pdp.WidthSerial and never becomes an entry.
                if (sdocOut.Sct == SCT.Serial)
                {
                    if (sdocOut.MaxColSize > Pdp.WidthSerial)
                    {
                        Pdp.WidthSerial = sdocOut.MaxColSize;
                    }
                }
                else
                {
                    string strEntryName = sdocOut.StrName;
                    // Columns whose names contain any of EC.IllegalCharsInNames are left without
                    // an entry.
                    if (strEntryName.IndexOfAny(EC.IllegalCharsInNames) < 0)
                    {
                        // EntryFindEntryBase1 returns a 1-based position, so zero or less means no
                        // entry has this name yet.
                        if (Pdp.Entries.EntryFindEntryBase1(strEntryName) <= 0)
                        {
                            // A copied column with no non-blank values keeps MaxColSize 0 and gets
                            // no entry. Key and encrypted columns always have at least 24.
                            if (sdocOut.MaxColSize > 0)
                            {
                                // The search for a free one-character slot starts just past the
                                // last used data location. DataWidth is set to the full column
                                // width regardless.
                                int iDataPos = Pdp.LocationLastUsed() + 1;
                                Pdp.NextFreeDataLocation(1, ref iDataPos);

                                QE nQE = new QE
                                {
                                    Name = strEntryName,
                                    AnswerType = AnswerType.Input,
                                    DataWidth = sdocOut.MaxColSize,
                                    DataLocation = iDataPos,
                                };

                                if (sdocOut.Sct == SCT.Key)
                                {
                                    nQE.Text = CT.INF_Sample_RecordKey;
                                    nQE.AnswerLock = true;
                                    nQE.SuspendInput = true;
                                }
                                else if (sdocOut.Sct == SCT.Encrypted)
                                {
                                    nQE.Text = CT.INF_Sample_Encrypted_Number;
                                    nQE.AnswerLock = true;
                                }
                                else
                                {
                                    nQE.Text = strEntryName;
                                }

                                // A key entry goes directly before the number entry that follows
                                // it when that entry already exists in the project. Converting the
                                // 1-based position to a 0-based index places it in front.
                                // Otherwise the key entry is appended, and the number entry,
                                // handled next in this loop, follows it.
                                if (i + 1 < lsdoc.Count && sdocOut.Sct == SCT.Key && lsdoc[i + 1].Sct == SCT.Encrypted)
                                {
                                    int iRecord = Pdp.Entries.EntryFindEntryBase1(lsdoc[i + 1].StrName);
                                    if (iRecord > 0)
                                    {
                                        Pdp.InsertEntry(iRecord - 1, nQE);
                                    }
                                    else
                                    {
                                        Pdp.AddEntry(nQE, true);
                                    }
                                }
                                else
                                {
                                    Pdp.AddEntry(nQE, true);
                                }
                            }
                        }
                        else if (Pdp.Entries[Pdp.Entries.EntryFindEntryBase1(strEntryName) - 1] is QE qeOld && qeOld.DataWidth < sdocOut.MaxColSize)
                        {
                            // An existing entry is widened to its column, moved on where the wider width is not free
                            int iDataPos = qeOld.DataLocation;
                            qeOld.DataLocation = 0;
                            Pdp.NextFreeDataLocation(sdocOut.MaxColSize, ref iDataPos);
                            qeOld.DataLocation = iDataPos;
                            qeOld.DataWidth = sdocOut.MaxColSize;
                        }
                    }
                }
            }
            return dtOut;
        }

        /// <summary>
        /// Rebuilds the plain table: the key column is dropped, and each Telnum cell is decrypted
        /// with the record key found in the same row. Rows with a blank key keep their number cells
        /// as they stand. sdc.ColKey must point at the key column, because an out-of-range index
        /// throws. The catch then shows the message and returns the rows built so far.
        /// </summary>
        public static DataTable MakeDecryptedSample(PDP Pdp, SFD sfd, SDC sdc)
        {
            DataTable dtOut = new DataTable();
            try
            {
                DataTable dtOrig = sfd.DtInUse;
                if (dtOrig == null || dtOrig.Rows.Count <= 0 || dtOrig.Columns.Count <= 0)
                {
                    MessageBox.Show(CT.INF_Log_Nothing, CT.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return dtOut;
                }

                List<int> liFrom = new List<int>();

                for (int i = 0; i < dtOrig.Columns.Count; i++)
                {
                    if (i != sdc.ColKey)
                    {
                        if (dtOrig.Columns[i].ColumnName.Length >= 6 && String.Compare(dtOrig.Columns[i].ColumnName.Substring(0, 6), "Telnum", true) == 0)
                        {
                            dtOut.Columns.Add(dtOrig.Columns[i].ColumnName, typeof(string));
                            // Number columns are stored as -(i + 10) so that one list can mark
                            // them. Example: column 2 becomes -12 and decodes back to 2. Column 0
                            // becomes -10, which is why the test is <= -10, and ordinary columns
                            // stay non-negative.
                            liFrom.Add(-(i + 10));
                        }
                        else
                        {
                            dtOut.Columns.Add(dtOrig.Columns[i].ColumnName, dtOrig.Columns[i].DataType);
                            liFrom.Add(i);
                        }
                    }
                }

                foreach (DataRow dr in dtOrig.Rows)
                {
                    string strRecordKeyBase64 = GC.GetStringFromDR(dr[sdc.ColKey]);
                    string strRecordHex = "";
                    bool bToBeDecrypted = false;
                    if (!String.IsNullOrWhiteSpace(strRecordKeyBase64))
                    {
                        bToBeDecrypted = true;
                        // This must be the same CheckDate call with 14 that MakeEncryptedSample
                        // applied to the record key, otherwise the AES key differs.
                        strRecordHex = CompanionTools.CheckDate(HR.Base64ToHex(strRecordKeyBase64), 14);
                    }

                    DataRow drNew = dtOut.NewRow();
                    int iRow = 0;

                    foreach (int iWhich in liFrom)
                    {
                        if (iWhich <= -10)
                        {
                            int iCol = -(iWhich + 10);
                            if (bToBeDecrypted)
                            {
                                string strFrom = GC.GetStringFromDR(dr[iCol]);
                                if (!String.IsNullOrWhiteSpace(strFrom))
                                {
                                    string strDecrypted = EncryptSample(Pdp, strRecordHex, strFrom, true);
                                    if (strDecrypted == null)
                                    {
                                        // A null result means decryption failed and was reported.
                                        // The rest of this row stays empty and the row is still
                                        // added.
                                        break;
                                    }
                                    drNew[iRow++] = strDecrypted;
                                }
                                else
                                {
                                    iRow++;
                                }
                            }
                            else
                            {
                                drNew[iRow++] = dr[iCol];
                            }
                        }
                        else
                        {
                            drNew[iRow++] = dr[iWhich];
                        }
                    }
                    dtOut.Rows.Add(drNew);
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CT.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return dtOut;
        }

        /// <summary>
        /// Encrypts or decrypts one value with AES-128 and zero padding. Both directions build the
        /// key and IV with the same steps, which is what makes them reverse each other. The key is
        /// the record-key bytes XOR-ed with Key2. The IV is Key4 XOR-ed with the project key bytes
        /// in reverse order, with CheckDate passes in between. Encryption returns base64 of all
        /// cipher bytes, and decryption returns UTF-8 text. On any exception it shows a message and
        /// returns null.
        /// </summary>
        public static string EncryptSample(PDP Pdp, string strRecordKeyHex, string strOrig, bool Decrypt)
        {
            string strEncrypted = null;
            try
            {
                CompanionTools.CheckDate(strRecordKeyHex, 25);
                byte[] bt32 = HR.GetBytesFromHexString(strRecordKeyHex);
                // The project key must decode to at least 16 bytes, because the loop below reads
                // indexes 15 down to 0.
                byte[] fromBase64 = HR.Base64ToBytes(Pdp.StrProjectKey);
                byte[] bt16 = new byte[16];
                // Key4 is copied so that the CheckDate passes and the XOR change only the local
                // IV.
                Pdp.Key4.CopyTo(bt16, 0);

                CompanionTools.CheckDate(bt32, 4);
                CompanionTools.CheckDate(bt16, 2);

                // Example: bt16[0] = Key4copy[0] ^ projectKey[15]. So the IV depends on the
                // project and the key depends on the row.
                for (int i = 0; i < 16; i++)
                {
                    bt32[i] = (byte)(bt32[i] ^ Pdp.Key2[i]);
                    bt16[i] = (byte)(bt16[i] ^ fromBase64[15 - i]);
                }

                CompanionTools.CheckDate(bt16, 18);

                byte[] btInput = null;
                if (Decrypt)
                {
                    // Ciphertext comes in as base64. With zero padding its byte length must be a
                    // whole number of 16-byte blocks, or the decryptor throws and the catch
                    // returns null.
                    btInput = HR.Base64ToBytes(strOrig);
                }
                else
                {
                    btInput = Encoding.UTF8.GetBytes(strOrig);
                }

                CompanionTools.CheckDate(bt32, 25);

                AesCryptoServiceProvider aes = new AesCryptoServiceProvider() { KeySize = 128, BlockSize = 128, Padding = PaddingMode.Zeros };
                aes.Key = bt32;
                aes.IV = bt16;
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = null;
                if (Decrypt)
                {
                    cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
                }
                else
                {
                    cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
                }
                cs.Write(btInput, 0, btInput.Length);
                cs.FlushFinalBlock();
                ms.Position = 0;
                BinaryReader br = new BinaryReader(ms, UTF8Encoding.UTF8);
                // The whole stream is read, so the cipher text keeps every block, unlike the
                // single block kept by GetPasswordString.
                byte[] bt = br.ReadBytes((int)ms.Length);
                if (Decrypt)
                {
                    // Zero padding leaves trailing zero bytes after decryption, and TrimEnd
                    // removes them to restore the original text.
                    strEncrypted = Encoding.UTF8.GetString(bt).TrimEnd('\0');
                }
                else
                {
                    strEncrypted = HR.BytesToBase64(bt);
                }
                br.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CT.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return strEncrypted;
        }
    }
}
