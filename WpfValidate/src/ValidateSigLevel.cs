/*
 * Validation rule that accepts blank input, or else a number that is a whole value from 50 to 99
 * or exactly 99.9.
 */
namespace VeldaTro.Britenix.Library
{
	using System;
	using System.Windows.Controls;
	using System.Globalization;
	using Portable.Library;

	public class ValidateSigLevel : ValidationRule
	{
		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{

			double result = 0D;
			int decPortion = 0;
			try
			{
				string text = (string)value;

				if (string.IsNullOrWhiteSpace(text))
					return new ValidationResult(true, null);

				if (!double.TryParse(text, out result))
					return new ValidationResult(false, AllTexts.ERR_Double_Level);
			}
			catch (Exception arg)
			{
				return new ValidationResult(false, arg.Message);
			}

			if (result < 50D || result > 99.9D)
				return new ValidationResult(false, AllTexts.ERR_Double_Level);

			// The cast truncates, so 95.5 gives 95, differs from the value and is rejected, while
			// 95 passes; 99.9 skips this test.
			decPortion = (int)result;
			if (result != 99.9D)
			{
				if (decPortion != result)
					return new ValidationResult(false, AllTexts.ERR_Double_Level);
			}

			return new ValidationResult(true, null);
		}
	}
}
