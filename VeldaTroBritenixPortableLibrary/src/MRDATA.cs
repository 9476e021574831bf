/*
 * Packs a record into a byte block with a 12-byte intro and unpacks it again. The intro is a
 * 32-bit total size that counts the intro itself, followed by four 16-bit codes; the second code
 * tells a binary Int16 record from a UTF-16 text one. InterpretIntro reads that intro back to give
 * the payload length and kind. RawDataBinaryIn or RawDataUnicodeIn then decode the payload bytes
 * two at a time.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
namespace VeldaTro.Britenix.Portable.Library
{
    public class MRDATA
    {
        /// <summary>
        /// Four bytes for the Int32 size plus four Int16 codes of two bytes each.
        /// </summary>
        public const int BytesForMRDATAIntro = 12;

        public static byte[] RawDataOut(Int16[] BinaryRecord)        
        {
            byte[] returnRecord = null;
            // How big is it - there are 2 bytes in a binary signed 16 bit integer after the initial 12.
            int ByteSizeNeeded = BytesForMRDATAIntro + BinaryRecord.Length * 2;
            BinaryWriter bw = null;
            try
            {
                // The capacity is only a starting size; ToArray returns just the bytes written.
                MemoryStream ms = new MemoryStream(ByteSizeNeeded + 1);
                bw = new BinaryWriter(ms);

                // Now begin.
                bw.Write((Int32)(ByteSizeNeeded));
                bw.Write((Int16)MrdataCodes.RAWDATAINTRO);
                // This sub-code is what InterpretIntro checks to set isBinary.
                bw.Write((Int16)RawDataIntroSubs.RawLineBinary);
                bw.Write((Int16)0);
                bw.Write((Int16)MRDataCodeExtensions.UniqueIDV2);
                foreach (var i in BinaryRecord)
                {
                    bw.Write(i);
                }
                returnRecord = ms.ToArray();
            }
            finally
            {
                if (bw!=null) { bw.Dispose(); }
            }
            return returnRecord;
        }
        public static byte[] RawDataOut(string RecordAsString)
        {
            byte[] returnRecord = null;
            // How big is it - there are 2 bytes in a UTF-16 character after the initial 12.
            int ByteSizeNeeded = BytesForMRDATAIntro + RecordAsString.Length * 2;
            BinaryWriter bw = null;
            try
            {
                MemoryStream ms = new MemoryStream(ByteSizeNeeded + 1);
                // Each char is written as its 16-bit code unit, exactly two bytes, which keeps the
                // header size correct for every char.
                bw = new BinaryWriter(ms, Encoding.Unicode);

                // Now begin.
                bw.Write((Int32)(ByteSizeNeeded));
                bw.Write((Int16)MrdataCodes.RAWDATAINTRO);
                bw.Write((Int16)RawDataIntroSubs.RawLine);
                bw.Write((Int16)0);
                bw.Write((Int16)MRDataCodeExtensions.UniqueIDV2);
                string str = RecordAsString;
                foreach (char ch in str)
                {
                    bw.Write((UInt16)ch);
                }
                returnRecord = ms.ToArray();
            }
            finally
            {
                if (bw != null) { bw.Dispose(); }
            }
            return returnRecord;
        }
        public static void InterpretIntro(byte[] chunk, out int ByteSizeNeeded, out bool isBinary)
        {
            ByteSizeNeeded = 0;
            isBinary = false;
            try
            {
                MemoryStream msIn = new MemoryStream(chunk);
                BinaryReader br = new BinaryReader(msIn);
                msIn.Position = 0;
                // BinaryReader and BinaryWriter both use little-endian order, so the values read
                // here match those RawDataOut wrote.
                int ByteSize = br.ReadInt32();
                br.ReadInt16();
                RawDataIntroSubs rdis = (RawDataIntroSubs)br.ReadInt16();
                br.ReadInt16();
                br.ReadInt16();
                br.Dispose();
                // Turns the stored total into payload length: a header holding 18 gives 6 bytes to
                // read next.
                ByteSizeNeeded = ByteSize - BytesForMRDATAIntro;
                isBinary = (rdis == RawDataIntroSubs.RawLineBinary);
            }
            catch
            { }  
            // If chunk holds fewer than 12 bytes, the read throws and the outputs keep 0 and
            // false.
            return;
        }
        public static Int16[] RawDataBinaryIn(byte[] RecordAsBytes)
        {
            BinaryReader br = new BinaryReader(new System.IO.MemoryStream(RecordAsBytes));
            // Every pair of bytes from the start becomes a value, so an intro left in the array
            // would come back as six leading values. An odd final byte is ignored: 7 bytes give 3
            // values.
            int iElements = RecordAsBytes.Length / 2;
            Int16[] returnRecord = new Int16[iElements];

            for (int i = 0; i < iElements; i++)
            {
                returnRecord[i] = br.ReadInt16();
            }
            br.Dispose();
            return returnRecord;
        }
        public static string RawDataUnicodeIn(byte[] RecordAsBytes)
        {
            BinaryReader br = new BinaryReader(new System.IO.MemoryStream(RecordAsBytes), Encoding.Unicode);
            int iElements = RecordAsBytes.Length / 2;
            StringBuilder sb = new StringBuilder(iElements);
            for (int i = 0; i < iElements; i++)
            {
                // Each code unit is cast straight to char, mirroring how RawDataOut wrote them, so
                // surrogate pairs come back intact.
                sb.Append((char)br.ReadUInt16());
            }
            br.Dispose();
            return sb.ToString();
        }
    }
}
