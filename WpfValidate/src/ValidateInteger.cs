/*
 * Validation rule that accepts text only if it parses as a 32-bit integer within the inclusive Min
 * to Max range.
 */
namespace VeldaTro.Britenix.Library
{
	using System.Windows.Controls;
	using System.Globalization;
	using Portable.Library;

	public class ValidateInteger : ValidationRule
	{
		public int Min { get; set; }
		public int Max { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			int result = 0;
			try
			{
				// Parsing uses the current culture rather than cultureInfo; null, blank or
				// beyond-int text fails and gets the same range message as an out-of-bounds
				// number.
				if (!int.TryParse((string)value, out result))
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
