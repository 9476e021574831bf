/*
 * Performs the same check as the integer rule but on 64-bit values, and reuses the integer range
 * message.
 */
namespace VeldaTro.Britenix.Library
{
	using System.Windows.Controls;
	using System.Globalization;
	using Portable.Library;

	public class ValidateLong : ValidationRule
	{
		public long Min { get; set; }
		/// <summary>
		/// With both bounds left at zero, only 0 passes.
		/// </summary>
		public long Max { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			long result = 0L;
			try
			{
				// Blank or null input is never accepted, since TryParse returns false for it.
				if (!long.TryParse((string)value, out result))
					return new ValidationResult(false, AllTexts.ERR_Integer_Range + " " +
						Min.ToString() + " - " + Max.ToString() + ".");
			}
			catch (System.Exception arg)
			{
				return new ValidationResult(false, arg.Message);
			}

			if (result < Min || result > Max)
				return new ValidationResult(false, AllTexts.ERR_Integer_Range + " " +
					Min.ToString() + " - " + Max.ToString() + ".");

			return new ValidationResult(true, null);
		}
	}

}
