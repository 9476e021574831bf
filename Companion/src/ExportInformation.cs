using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Bundles the owning form, the "what" and "how" settings and the overall export kind for a
    /// single export dialogue.
    /// </summary>
    public class ExportTypeInfo
    {
        /// <summary>
        /// The owner of the dialogue
        /// </summary>
        public Form formOwner;

        /// <summary>
        /// My information about what to output
        /// </summary>
        public ExportTypeEntryInfo etei;

        /// <summary>
        /// My information about how to export it
        /// </summary>
        public ExportTypeHowInfo ethi;

        /// <summary>
        /// The overall export type - this is comparable to ExportType but is handled at the meta-level - it means this class knows its output type etc.
        /// </summary>
        public ExportOverall eoExport;

        /// <summary>
        /// Whether it is currently showing
        /// </summary>
        public bool showing;

        /// <summary>
        /// My constructor
        /// </summary>
        /// <param name="formOwnerNew">The current formOwner</param>
        public ExportTypeInfo(Form formOwnerNew, ExportOverall eoNew)
        {
            // A new object starts hidden. etei and ethi are built from the same eoNew as eoExport,
            // so their defaults match the stored export type.
            this.showing = false;
            this.formOwner = formOwnerNew;
            // Entry defaults are derived from the export kind passed in. Changing eoExport later
            // does not reset them; Clear must be called again for that.
            this.etei = new ExportTypeEntryInfo(eoNew);
            this.ethi = new ExportTypeHowInfo(eoNew);
            this.eoExport = eoNew;
        }
    }

    /// <summary>
    /// Marked serializable so the whole settings object can be stored and restored as one unit.
    /// Defaults come only from Clear, which the constructors call.
    /// </summary>
    [Serializable]
    public class ExportTypeEntryInfo // Things to do with what we're exporting
    {
        /// <summary>
        /// Controls whether we should export the serial
        /// </summary>
        public CheckState csGeneralSerial;

        /// <summary>
        /// Controls whether we should export the question name
        /// </summary>
        public CheckState csGeneralQuestion;

        /// <summary>
        /// Whichever used ZZZQUTAP
        /// </summary>
        public CheckState csGeneralZZZ;

        /// <summary>
        /// Whichever used ZZZVAR
        /// </summary>
        public CheckState csGeneralVariable;

        /// <summary>
        /// Whether we should print the filter value
        /// </summary>
        public CheckState csGeneralFilter;

        /// <summary>
        /// Whether we should print a holding value for abandoned responders
        /// </summary>
        public CheckState csGeneralHold;

        /// <summary>
        /// The name for a serial identifier
        /// </summary>
        public string strSerialHeader;

        /// <summary>
        /// Whether single responses should be exported
        /// </summary>
        public CheckState csQSingle;

        /// <summary>
        /// Whether multi responses should be exported
        /// </summary>
        public CheckState csQMulti;

        /// <summary>
        /// Whether whole value calculations should be exported
        /// </summary>
        public CheckState csQInteger;

        /// <summary>
        /// Whether float value calculations should be exported
        /// </summary>
        public CheckState csQFloat;

        /// <summary>
        /// Whether we should export character Qs
        /// </summary>
        public CheckState csQCharacter;

        /// <summary>
        /// Whether we should export verbatim Qs
        /// </summary>
        public CheckState csQVerbatim;

        /// <summary>
        /// Whether we should export dates
        /// </summary>
        public CheckState csQDate;

        /// <summary>
        /// Whether we should export times
        /// </summary>
        public CheckState csQTime;

        /// <summary>
        /// Whether single variables should be exported
        /// </summary>
        public CheckState csVSingle;

        /// <summary>
        /// Whether multi variables should be exported
        /// </summary>
        public CheckState csVMulti;

        /// <summary>
        /// Whether whole value variables should be exported
        /// </summary>
        public CheckState csVInteger;

        /// <summary>
        /// Whether float variables should be exported
        /// </summary>
        public CheckState csVFloat;

        /// <summary>
        /// Blank constructor
        /// </summary>
        public ExportTypeEntryInfo()
        {
            // Without an export kind, the defaults are those of ReadableOpenXML.
            this.Clear(ExportOverall.ReadableOpenXML);
        }

        /// <summary>
        /// Constructor from known values
        /// </summary>
        public ExportTypeEntryInfo(ExportOverall eoNew)
        {
            this.Clear(eoNew);
        }

        /// <summary>
        /// Clears out the data and adds null values
        /// </summary>
        public void Clear(ExportOverall eoNew)
        {
            // Set defaults
            this.strSerialHeader = AllTexts.HDR_Data_Serial;
            this.csGeneralSerial = CheckState.Checked;
            this.csGeneralQuestion = CheckState.Checked;
            this.csGeneralHold = CheckState.Unchecked;

            this.csQSingle = CheckState.Checked;
            this.csQMulti = CheckState.Checked;
            this.csQInteger = CheckState.Checked;
            this.csQFloat = CheckState.Checked;
            this.csQCharacter = CheckState.Checked;
            this.csQVerbatim = CheckState.Checked;
            this.csQDate = CheckState.Checked;
            this.csQTime = CheckState.Checked;

            this.csVSingle = CheckState.Checked;
            this.csVMulti = CheckState.Checked;
            this.csVInteger = CheckState.Checked;
            this.csVFloat = CheckState.Checked;

            // For any other ExportOverall value the ZZZ, variable and filter flags are not
            // touched. On a fresh object they stay at their default Unchecked; on a reused object
            // they keep their earlier values.
            if (eoNew == ExportOverall.ReadableOpenXML || eoNew == ExportOverall.ReadableCSV)
            {
                this.csGeneralZZZ = CheckState.Unchecked;
                this.csGeneralVariable = CheckState.Checked;
                this.csGeneralFilter = CheckState.Checked;
            }
            else if (eoNew == ExportOverall.PortableOpenXML || eoNew == ExportOverall.PortableCSV)
            {
                this.csGeneralZZZ = CheckState.Checked;
                this.csGeneralVariable = CheckState.Unchecked;
                this.csGeneralFilter = CheckState.Unchecked;
            }
            else if (eoNew == ExportOverall.DataListing)
            {
                // This overrides the Checked serial default set above, so it must stay after the
                // shared defaults. Data listings leave out the serial column.
                this.csGeneralSerial = CheckState.Unchecked;
                this.csGeneralZZZ = CheckState.Unchecked;
                this.csGeneralVariable = CheckState.Unchecked;
                this.csGeneralFilter = CheckState.Unchecked;
            }

        }

        /// <summary>
        /// Clones the class
        /// </summary>
        /// <returns>A copy of the class</returns>
        public ExportTypeEntryInfo Clone()
        {
            // A shallow copy is enough to give an independent copy, because every field is a
            // CheckState or an immutable string.
            return (ExportTypeEntryInfo)this.MemberwiseClone();
        }

    }

    /// <summary>
    /// Marked serializable like the entry settings. The Get* members build .NET numeric format
    /// strings from the flags and counts stored here.
    /// </summary>
    [Serializable]
    public class ExportTypeHowInfo // Things to do with how we're exporting
    {
        /// <summary>
        /// The ways in which we can print a true value
        /// </summary>
        public string strTrue;

        /// <summary>
        /// The ways in which we can print a false value
        /// </summary>
        public string strFalse;

        /// <summary>
        /// Whether we should output responses to response values as text or numbers
        /// </summary>
        public CheckState csResponseAsText;

        /// <summary>
        /// Whether we should spot offset values
        /// </summary>
        public CheckState csResponseUnallocated;

        /// <summary>
        /// Whether we should keep responses to codeframe Qs as integers in text
        /// </summary>
        public CheckState csResponseEqual;

        /// <summary>
        /// Whether we should set the size of the response values
        /// </summary>
        public CheckState csResponseSize;

        /// <summary>
        /// The number of digits with which to set the response field
        /// </summary>
        public int responseDigits;

        /// <summary>
        /// Text to add before responses in output
        /// </summary>
        public string strResponseBefore;

        /// <summary>
        /// Text to add before responses in output for single empty responses
        /// </summary>
        public string strResponseEmptySingle;

        /// <summary>
        /// Text to add before responses in output for multi empty responses
        /// </summary>
        public string strResponseEmptyMulti;

        /// <summary>
        /// Whether we should use ; for Mirs in output
        /// </summary>
        public CheckState csMultiOne;

        /// <summary>
        /// Whether we should use a separator unlike what happens on input
        /// </summary>
        public CheckState csMultiSeparator;

        /// <summary>
        /// Whether we should use a binary encoding unlike the what happens on input
        /// </summary>
        public CheckState csMultiBinary;

        /// <summary>
        /// The separator to insert in between Mir responses
        /// </summary>
        public string strMultiSeparator;

        /// <summary>
        /// Text to add after responses in output
        /// </summary>
        public string strMultiAfter;

        /// <summary>
        /// Text to add at the start of a multi dummy variable
        /// </summary>
        public string strMultiHeader;

        /// <summary>
        /// Whether we should print header for every response
        /// </summary>
        public CheckState csMultiEach;

        /// <summary>
        /// Whether we should set the number of columns for multi responses
        /// </summary>
        public CheckState csMultiSetColumns;

        /// <summary>
        /// The number of columns for multi responses
        /// </summary>
        public int multiColumns;

        /// <summary>
        /// Text to add instead of whitespace in a Mir
        /// </summary>
        public string strMultiUseInstead;

        /// <summary>
        /// whether we should keep whole values as integers in text
        /// </summary>
        public CheckState csValueEqual;

        /// <summary>
        /// Whether we should set the size of the integer value
        /// </summary>
        public CheckState csValueSetDigits;

        /// <summary>
        /// Whether we should set the size of the float value
        /// </summary>
        public CheckState csValueSetDecimals;

        /// <summary>
        /// Whether we should use the string below as a value for NULL values (only applies to Cells)
        /// </summary>
        public CheckState csValueUseForUndefined;

        /// <summary>
        /// Whether we should keep float values the same length as dp
        /// </summary>
        public CheckState csValueEqualDecimals;

        /// <summary>
        /// The number of digits with which to set the integer field
        /// </summary>
        public int valueDigits;

        /// <summary>
        /// The number of decimals with which to set the float field
        /// </summary>
        public int valueDecimals;

        /// <summary>
        /// The string to use for NULL values in cell fields
        /// </summary>
        public string strUseForUndefined;

        /// <summary>
        /// Whether we should set the character counts
        /// </summary>
        public CheckState csCharacterLimit;

        /// <summary>
        /// The maximum number of characters to output
        /// </summary>
        public int characterLimit;

        /// <summary>
        /// Whether we should output the whole date as text
        /// </summary>
        public CheckState csDateTimeLong;

        /// <summary>
        /// Whether we should number date and time into a sequence of numbers
        /// </summary>
        public CheckState csDateTimeNumber;

        /// <summary>
        /// Blank constructor
        /// </summary>
        public ExportTypeHowInfo()
        {
            // Without an export kind, the defaults are those of ReadableOpenXML.
            this.Clear(ExportOverall.ReadableOpenXML);
        }

        /// <summary>
        /// Constructor from known values
        /// </summary>
        public ExportTypeHowInfo(ExportOverall eoNew)
        {
            this.Clear(eoNew);
        }

        /// <summary>
        /// Clears out the data and adds any defaults
        /// </summary>
        public void Clear(ExportOverall eoNew)
        {
            // Things set to default
            this.csResponseEqual = CheckState.Unchecked;
            this.csResponseSize = CheckState.Unchecked;
            this.responseDigits = 4;

            this.csMultiSeparator = CheckState.Checked;
            this.csMultiBinary = CheckState.Unchecked;
            this.strMultiAfter = "~";
            this.strMultiHeader = "_";
            this.csMultiEach = CheckState.Unchecked;
            this.csMultiSetColumns = CheckState.Unchecked;
            this.multiColumns = 10;
            this.strMultiUseInstead = "";

            this.csValueEqual = CheckState.Unchecked;
            this.csValueSetDigits = CheckState.Unchecked;
            this.csValueSetDecimals = CheckState.Unchecked;
            this.valueDigits = 9;
            this.valueDecimals = 5;
            this.csDateTimeLong = CheckState.Unchecked;

            // Things set to context specific values
            if (eoNew == ExportOverall.ReadableOpenXML || eoNew == ExportOverall.ReadableCSV)
            {
                this.strFalse = AllTexts.CON_Bool_False;
                this.strTrue = AllTexts.CON_Bool_True;

                this.csResponseAsText = CheckState.Checked;
                this.csResponseUnallocated = CheckState.Unchecked;
                // A trailing space is appended so the label and the response that follows stay
                // separated.
                this.strResponseBefore = AllTexts.CON_Text_Response + " ";
                this.strResponseEmptySingle = "-";
                this.strResponseEmptyMulti = "-";

                this.csMultiOne = CheckState.Unchecked;
                // Readable exports join multi responses with "; ". Portable exports and data
                // listings use a single space.
                this.strMultiSeparator = "; ";

                this.csValueEqualDecimals = CheckState.Checked;

                // The 255 limit is only a stored value here, because csCharacterLimit stays
                // Unchecked in readable mode. The other modes turn the limit on at 2000.
                this.characterLimit = 255;
                this.csCharacterLimit = CheckState.Unchecked;

                this.csDateTimeNumber = CheckState.Unchecked;
            }
            else if (eoNew == ExportOverall.PortableOpenXML || eoNew == ExportOverall.PortableCSV)
            {
                // Portable output writes booleans and empty responses as digits, so the file can
                // be read back as numbers rather than as translated text.
                this.strFalse = "0";
                this.strTrue = "1";

                this.csResponseAsText = CheckState.Unchecked;
                this.csResponseUnallocated = CheckState.Checked;
                this.strResponseBefore = "";
                this.strResponseEmptySingle = "0";
                this.strResponseEmptyMulti = "0";

                this.csMultiOne = CheckState.Checked;
                this.strMultiSeparator = " ";

                this.csValueEqualDecimals = CheckState.Unchecked;

                this.csCharacterLimit = CheckState.Checked;
                this.characterLimit = 2000;

                this.csDateTimeNumber = CheckState.Checked;
            }
            else if (eoNew == ExportOverall.DataListing)
            {
                this.strFalse = AllTexts.CON_Bool_False;
                this.strTrue = AllTexts.CON_Bool_True;

                this.csResponseAsText = CheckState.Unchecked;
                this.csResponseUnallocated = CheckState.Unchecked;
                this.strResponseBefore = "";
                this.strResponseEmptySingle = "0";
                this.strResponseEmptyMulti = "0";

                this.csMultiOne = CheckState.Checked;
                this.strMultiSeparator = " ";

                this.csValueEqualDecimals = CheckState.Unchecked;

                this.csCharacterLimit = CheckState.Checked;
                this.characterLimit = 2000;

                this.csDateTimeNumber = CheckState.Checked;
            }
        }

        /// <summary>
        /// Clones the class
        /// </summary>
        /// <returns>A copy of the class</returns>
        public ExportTypeHowInfo Clone()
        {
            // A shallow copy is enough to give an independent copy, because every field is a value
            // type, an enum or an immutable string.
            return (ExportTypeHowInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// Gets the format for responses
        /// </summary>
        /// <returns>IThe format to apply</returns>
        public string GetResponseFormat
        {
            get
            {
                string strAnswer = @"D";
                // Standard "D" format: "D" alone prints the plain integer, and "D4" left-pads with
                // zeros, so 7 becomes "0007". The padding follows csResponseEqual rather than
                // csResponseSize. "D" is valid only for integral types, so applying it to a double
                // throws FormatException.
                if (this.csResponseEqual == CheckState.Checked) strAnswer = "D" + this.responseDigits.ToString();
                return strAnswer;
            }
        }

        /// <summary>
        /// Gets the format for integer values
        /// </summary>
        /// <returns>IThe format to apply</returns>
        public string GetIntegerFormat
        {
            get
            {
                string strAnswer = @"D";
                // Same rule as the response format but driven by csValueEqual and valueDigits.
                // With the default 9 digits, 42 prints as "000000042".
                if (this.csValueEqual == CheckState.Checked) strAnswer = "D" + this.valueDigits.ToString();
                return strAnswer;
            }
        }

        /// <summary>
        /// Gets the format for float values
        /// </summary>
        /// <returns>The format to apply</returns>
        public string GetFloatFormat
        {
            get
            {
                StringBuilder sbFloatFormat = new StringBuilder();
                // The four branches cover every combination of csValueEqual (integer padding) and
                // csValueEqualDecimals (fixed decimals). Indeterminate counts as not checked,
                // because each test compares against Checked only.
                if (this.csValueEqual != CheckState.Checked && this.csValueEqualDecimals != CheckState.Checked)
                {
                    sbFloatFormat.Append(EntryConstants.StrDoubleFormat);
                }
                else if (this.csValueEqual != CheckState.Checked && this.csValueEqualDecimals == CheckState.Checked)
                {
                    // Fixes the count of decimals only, with no integer padding. With
                    // valueDecimals 5 the format is "0.00000", so 2.5 prints as "2.50000". With
                    // valueDecimals 0 it is just "0.", which rounds to a whole number and prints
                    // no decimal point.
                    sbFloatFormat.Append("0.");
                    sbFloatFormat.Append('0', this.valueDecimals);
                }
                else if (this.csValueEqual == CheckState.Checked && this.csValueEqualDecimals != CheckState.Checked)
                {
                    // Uses the "0" custom digit placeholder: with the defaults of 9 digits and 5
                    // decimals this gives "000000000.00000", so 12.5 prints as "000000012.50000".
                    // A negative valueDigits or valueDecimals makes Append throw
                    // ArgumentOutOfRangeException.
                    sbFloatFormat.Append('0', this.valueDigits);
                    sbFloatFormat.Append(".0");
                    // Nineteen optional "#" places after the forced ".0" keep at least one decimal
                    // but show further ones only when present. With 9 digits the format is
                    // "000000000.0###################", so 3 prints as "000000003.0" and 3.25 as
                    // "000000003.25".
                    sbFloatFormat.Append('#', 19);
                }
                else
                {
                    sbFloatFormat.Append('0', this.valueDigits);
                    sbFloatFormat.Append(".");
                    sbFloatFormat.Append('0', this.valueDecimals);
                }
                return sbFloatFormat.ToString();
            }
        }

        /// <summary>
        /// Gets the format for float values when overriding the Decimal Places preference
        /// </summary>
        /// <param name="DecimalPlaces">The number of decimal places to use</param>
        /// <returns>The format to apply</returns>
        public string GetFloatFormatDecimal(int DecimalPlaces)
        {
            StringBuilder sbFloatFormat = new StringBuilder();
            if (this.csValueEqual != CheckState.Checked)
            {
                // Set just by decimal
                sbFloatFormat.Append("0.");
                // The caller's DecimalPlaces replaces valueDecimals, and csValueEqualDecimals is
                // ignored here. DecimalPlaces 2 gives "0.00", or "000000000.00" when padding is on
                // with 9 digits. A negative DecimalPlaces throws ArgumentOutOfRangeException.
                sbFloatFormat.Append('0', DecimalPlaces);
            }
            else
            {
                // Set everything
                sbFloatFormat.Append('0', this.valueDigits);
                sbFloatFormat.Append(".");
                sbFloatFormat.Append('0', DecimalPlaces);
            }
            return sbFloatFormat.ToString();
        }

    }

    public class EventArgsExportType : EventArgs
    {
        public ExportTypeInfo eti;

        public EventArgsExportType(ExportTypeInfo eti)
        {
            // Stores the reference itself, so handlers see and change the same settings object the
            // sender holds.
            this.eti = eti;
        }
    }
}
