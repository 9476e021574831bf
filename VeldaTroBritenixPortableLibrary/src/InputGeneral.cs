/*
 * Static helpers: one derives a working key and IV from a project's stored input-file bytes, the
 * other computes a small hash of a string.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    public class InputGeneral
	{
		/// <summary>
		/// Key is a new reversed copy of InputFileKey and IV a clone of InputFileIV, so the
		/// project's arrays stay unchanged. Mirror-image pairs are then swapped, and Key[14] and
		/// Key[19] trade with IV[7] and IV[9], so Key needs at least 20 bytes and IV at least 10.
		/// </summary>
		public static void GetInputInfo(ProjectDetailsPortable Pdp, out byte[] Key, out byte[] IV)
		{
            IV = (byte[])Pdp.InputFileIV.Clone();
			
            byte b;
		    int Count = Pdp.InputFileKey.Length;
			Key = new byte[Count];
			for(int i= 0; i < Count; i++)
                Key[(Count - i - 1)] = Pdp.InputFileKey[i];
			for(int i = 5; i < (Count/2); i += 3)
			{
                b = Key[i];
                Key[i] = Key[Count - i - 1];
                Key[Count - i - 1] = b;
			}
			Count = IV.Length;
			for(int i = 4; i < (Count/2); i += 2)
			{
                b = IV[i];
                IV[i] = IV[Count - i - 1];
                IV[Count - i - 1] = b;
			}
            b = Key[14];
            Key[14] = IV[7];
            IV[7] = b;
            b = Key[19];
            Key[19] = IV[9];
            IV[9] = b;
		}

        public static int SimpleHash(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0;
            // Starts at 23 and multiplies by 31 before adding each character, so "A" gives
            // 23*31+65 = 778. The int arithmetic wraps on overflow in C#'s default unchecked
            // context.
            int hash = 23;
            foreach (char c in text)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
	}
}
