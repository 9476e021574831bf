/*
 * Validation rule that accepts text only if it is exactly one character long, optionally letting
 * blank or null input through.
 */
namespace VeldaTro.Britenix.Library
{
	using System;
	using System.Windows.Controls;
	using System.Globalization;

	public class ValidateChar : ValidationRule
	{
		public bool AllowBlank { get; set; }

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			try
			{
				string text = (string)value;

				if (AllowBlank && string.IsNullOrWhiteSpace(text))
					return new ValidationResult(true, null);

				// With AllowBlank off, null input throws here and the catch returns the exception
				// message as the error.
				if (text.Length != 1)
					return new ValidationResult(false, Portable.Library.AllTexts.ERR_Char_NotSingle);
			}
			catch (Exception arg)
			{
				return new ValidationResult(false, arg.Message);
			}

			return new ValidationResult(true, null);
		}
	}

}
