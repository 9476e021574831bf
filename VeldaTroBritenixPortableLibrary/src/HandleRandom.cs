using System;
using System.Security.Cryptography;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Random keys and seeds, and conversions between bytes, upper-case hex and base64 text.
  /// </summary>
  public class HandleRandom
  {
    public static byte[] GetRandomBytes(int count)
    {
      byte[] bt = new byte[count];
      using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        rng.GetBytes(bt);
      return bt;
    }

    /// <summary>
    /// Hex text of count random bytes (two characters each).
    /// </summary>
    public static string GetRandomHex(int count)
    {
      return BytesToHex(GetRandomBytes(count));
    }

    private static string BytesToHex(byte[] bt)
    {
      StringBuilder sb = new StringBuilder(bt.Length * 2);
      foreach (byte b in bt)
        sb.Append(b.ToString("X2"));
      return sb.ToString();
    }

    /// <summary>
    /// Bytes of a hex text (two characters each, any case); an odd last character is ignored.
    /// </summary>
    public static byte[] GetBytesFromHexString(string hex)
    {
      byte[] bt = new byte[hex.Length / 2];
      for (int i = 0; i < bt.Length; i++)
        bt[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
      return bt;
    }

    public static string BytesToBase64(byte[] bt) { return Convert.ToBase64String(bt); }

    public static byte[] Base64ToBytes(string base64) { return Convert.FromBase64String(base64); }

    public static string Base64ToHex(string base64) { return BytesToHex(Base64ToBytes(base64)); }

    public static string HexToBase64(string hex) { return BytesToBase64(GetBytesFromHexString(hex)); }

    /// <summary>
    /// A seed from the first 8 hex characters (a random key), kept positive.
    /// </summary>
    public static int GetValueFrom8Hex(string hex)
    {
      return (int)(Convert.ToUInt32(hex.Substring(0, 8), 16) & 0x7FFFFFFF);
    }
  }
}
