/*
 * Validation rule that parses text as hexadecimal digits without a 0x prefix and checks the value
 * against an inclusive integer range.
 */
namespace VeldaTro.Britenix.Library
{
	using System.Windows.Controls;
	using System.Globalization;
	using Portable.Library;

	public class ValidateHex : ValidationRule
	{
		public int Min { get; set; }
		public int Max { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			int result = 0;
			try
			{
				// HexNumber reads the digits as a 32-bit pattern, so "1F" is 31 and "FFFFFFFF" is
				// -1; null input fails parsing.
				if (!int.TryParse((string)value, NumberStyles.HexNumber, cultureInfo, out result))
					return new ValidationResult(false, AllTexts.ERR_Hex_Range + " " +
						Min.ToString("X") + " - " + Max.ToString("X") + ".");
			}
			catch (System.Exception arg)
			{
				return new ValidationResult(false, arg.Message);
			}

			if (result < Min || result > Max)
				return new ValidationResult(false, AllTexts.ERR_Hex_Range + " " +
					Min.ToString("X") + " - " + Max.ToString("X") + ".");

			return new ValidationResult(true, null);
		}
	}

}
