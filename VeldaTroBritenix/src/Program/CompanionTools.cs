/*
 * Static helpers for a WinForms project editor. They enable, disable and clear child controls in
 * bulk, and they validate numbers or codes typed into TextBoxes, marking faulty boxes and
 * optionally showing a message. They copy objects through the clipboard as XML and save and load
 * projects. Project files are gzip-compressed XML of ProjectDetailsPortable, while input and
 * analysis packages add an AES-encrypted options blob whose key and IV are built from project byte
 * arrays plus eight random bytes stored in the header. Edits pass through ProjectHasBeenChanged or
 * EntryHasBeenChanged, which first try to hold the project file open through LockTheQDF before
 * raising the project's change event, and CloseTheQDF releases that hold. Most methods catch their
 * own exceptions and show them in a message box instead of throwing, returning false, null or an
 * empty result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Diagnostics.CodeAnalysis;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Every member is static, so the class acts only as a container for helpers; the attribute
    /// keeps it out of code-coverage figures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CompanionTools
    {
        #region Controls

        /// <summary>
        /// Disables each control held directly in the collection; children of those controls are
        /// not visited. The first exception thrown ends the loop and is returned instead of thrown,
        /// and null means every control was handled, so callers must test the return value rather
        /// than catch.
        /// </summary>
        public static Exception DisableControls(Control.ControlCollection cc)
        {
            try
            {
                foreach (Control c in cc)
                {
                    c.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                return exc;
            }
            return null;
        }

        /// <summary>
        /// Mirror of DisableControls: enables each direct member of the collection and returns any
        /// exception instead of throwing, with null meaning success.
        /// </summary>
        public static Exception EnableControls(Control.ControlCollection cc)
        {
            try
            {
                foreach (Control c in cc)
                {
                    c.Enabled = true;
                }
            }
            catch (Exception exc)
            {
                return exc;
            }
            return null;
        }

        /// <summary>
        /// Puts the direct children into an empty, inactive state according to their type. An
        /// exception stops the loop and is returned, leaving the controls before it already reset
        /// and the ones after it untouched.
        /// </summary>
        public static Exception ClearControls(Control.ControlCollection cc)
        {
            try
            {
                foreach (Control c in cc)
                {
                    // Matching is on the exact runtime type name, so a class derived from
                    // CheckBox, TextBox and so on takes none of these branches and falls through
                    // to the last one, which only disables it.
                    if (c.GetType().Name == "CheckBox")
                    {
                        CheckBox cb = (CheckBox)c;
                        cb.Checked = false;
                        c.Enabled = false;
                    }
                    else if (c.GetType().Name == "ComboBox")
                    {
                        ComboBox cb = (ComboBox)c;
                        cb.SelectedIndex = -1;
                        c.Enabled = false;
                    }
                    else if (c.GetType().Name == "ListBox")
                    {
                        ListBox lb = (ListBox)c;
                        // List controls are emptied and hidden rather than disabled, so they stay
                        // invisible until a caller shows them again.
                        lb.Items.Clear();
                        lb.Hide();
                    }
                    else if (c.GetType().Name == "ListView")
                    {
                        ListView lv = (ListView)c;
                        lv.Items.Clear();
                        lv.Hide();
                    }
                    else if (c.GetType().Name == "RadioButton")
                    {
                        RadioButton rb = (RadioButton)c;
                        rb.Checked = false;
                        c.Enabled = false;
                    }
                    else if (c.GetType().Name == "TextBox")
                    {
                        // TextBox needs no cast, since Text is available on the base Control;
                        // clearing it and disabling the box is enough.
                        c.Text = "";
                        c.Enabled = false;
                    }
                    else if (c.GetType().Name == "ToolBar")
                    {
                        // A ToolBar is only hidden; its buttons and their state are left
                        // unchanged.
                        ToolBar tb = (ToolBar)c;
                        tb.Hide();
                    }
                    else if (c.GetType().Name != "Splitter")
                    {
                        c.Enabled = false;
                    }
                }
            }
            catch (Exception exc)
            {
                return exc;
            }
            return null;
        }

        /// <summary>
        /// Range check that discards the parsed number and never shows a message box, so the box
        /// colour is the only visible result.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, int MinValue, int MaxValue)
        {
            int ValueFound;
            return ValueFromTextBox(ps, tbIn, allowBlank, MinValue, MaxValue, out ValueFound, false);
        }

        /// <summary>
        /// Uses the full Int32 range, so failure can come only from blank text when blanks are not
        /// allowed or from text that is not an integer.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out int ValueFound, bool ShowError)
        {
            return ValueFromTextBox(ps, tbIn, allowBlank, int.MinValue, int.MaxValue, out ValueFound, ShowError);
        }

        /// <summary>
        /// Central Int32 validator to which the two shorter overloads delegate. Blank or
        /// whitespace-only text succeeds with ValueFound 0 when allowBlank is set; otherwise the
        /// box is coloured with the project's faulty colour and false is returned. Other text must
        /// parse and lie inclusively within MinValue..MaxValue: with 1..10, "10" passes, while "11"
        /// and "abc" fail.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, int MinValue, int MaxValue, out int ValueFound, bool ShowError = false)
        {
            // Set first so that every return path, the failures included, leaves the out parameter
            // assigned; a failure always reports 0.
            ValueFound = 0;
            try
            {
                // The null test comes first so Trim is never called on null text.
                if (tbIn.Text == null || tbIn.Text.Trim().Length == 0)
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                else
                {
                    int ParsedValue;
                    // TryParse uses the current culture with integer style, so surrounding spaces
                    // and a leading sign are accepted, while "1.5" or a number beyond Int32 fails
                    // here and shows the range message rather than the faulty one.
                    if (!Int32.TryParse(tbIn.Text, out ParsedValue) || ParsedValue < MinValue || ParsedValue > MaxValue)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Integer_Range, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                    // Only reached after both bounds pass, so ValueFound never holds an
                    // out-of-range number.
                    ValueFound = ParsedValue;
                }
                // ResetBackColor removes the faulty colour left by an earlier failed check, so a
                // corrected entry looks normal again.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                // Reached on unexpected exceptions; the null guard keeps the colouring step from
                // throwing a second time.
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Int64 counterpart of the full-range Int32 overload.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out Int64 ValueFound, bool ShowError)
        {
            return ValueFromTextBox(ps, tbIn, allowBlank, Int64.MinValue, Int64.MaxValue, out ValueFound, ShowError);
        }

        /// <summary>
        /// Same rules as the Int32 validator for 64-bit values. Blank text passes only when
        /// allowBlank is set, and a parsed value must lie inclusively between MinValue and
        /// MaxValue.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, Int64 MinValue, Int64 MaxValue, out Int64 ValueFound, bool ShowError)
        {
            ValueFound = 0;
            try
            {
                if (tbIn.Text.Trim().Length == 0)
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                else
                {
                    Int64 ParsedValue;
                    // With the full Int64 range, "9223372036854775808" fails because TryParse
                    // reports overflow, not because of the bounds test.
                    if (!Int64.TryParse(tbIn.Text, out ParsedValue) || ParsedValue < MinValue || ParsedValue > MaxValue)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Integer_Range, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                    ValueFound = ParsedValue;
                }
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Double parse with no range. Blank text gives 0 and succeeds when allowed, while other
        /// text is parsed with the current culture. ValueFound is assigned on every path, on
        /// success by the parse call itself.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out double ValueFound, bool ShowError)
        {
            try
            {
                if (tbIn.Text.Trim().Length == 0)
                {
                    ValueFound = 0;
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                else
                {
                    // NumberStyles.Float accepts surrounding whitespace, a leading sign, a decimal
                    // point and an exponent, but not thousands separators. Under a culture using
                    // "," as decimal mark, "1,5" gives 1.5; under one using ".", "1,000" is
                    // rejected; "1e3" gives 1000.
                    if (!Double.TryParse(tbIn.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out ValueFound))
                    {
                        ValueFound = 0;
                        if (tbIn != null)
                        {
                            tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        }
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                // Clears any faulty colour from a previous failed attempt once the value is
                // accepted.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                ValueFound = 0;
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Ranged double validator that parses like the unranged overload and then applies the
        /// bounds. A value outside MinValue..MaxValue fails with the range message and ValueFound
        /// is reset to 0. With 0..100, "100.5" parses but fails the range test, while "100" passes
        /// because both bounds are inclusive.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, double MinValue, double MaxValue, out double ValueFound, bool ShowError)
        {
            ValueFound = 0;
            try
            {
                if (tbIn.Text.Trim().Length == 0)
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                else
                {
                    if (!Double.TryParse(tbIn.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out ValueFound))
                    {
                        ValueFound = 0;
                        if (tbIn != null)
                        {
                            tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        }
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                    // The bounds are tested only after a successful parse, so a parse failure and
                    // a range failure show different messages.
                    if (ValueFound < MinValue || ValueFound > MaxValue)
                    {
                        ValueFound = 0;
                        if (tbIn != null)
                        {
                            tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        }
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Range, AllTexts.INF_Banner_User,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Accepts a single code character that appears in DataCodeOrder. Length is measured on the
        /// trimmed text, while the character taken is the first raw character. With DataCodeOrder
        /// "ABC", "B" yields 'B' and true, while "BC" or "D" yields ' ' and false. On success the
        /// back colour is set to SystemColors.Window instead of being reset.
        /// </summary>
        public static bool CodeFromTextBox(ProjectSettings ps, string DataCodeOrder, TextBox tbIn, out char ValueFound, bool ShowError)
        {
            bool Faulty = false;
            try
            {
                // The || short-circuits, so Text[0] is read only when the trimmed text has length
                // 1, which guarantees the raw text is not empty.
                if (tbIn.Text.Trim().Length != 1 || DataCodeOrder.IndexOf(tbIn.Text[0]) < 0)
                {
                    Faulty = true;
                }
                if (Faulty)
                {
                    ValueFound = ' ';
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                    if (ShowError)
                    {
                        MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                ValueFound = tbIn.Text[0];
                tbIn.BackColor = SystemColors.Window;
                return true;
            }
            catch
            {
                ValueFound = ' ';
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }
        #endregion

        #region Clipboard Support
        /// <summary>
        /// Serializes objectOut to indented UTF-16 XML and puts the same string on the clipboard
        /// under two formats. One is plain Unicode text that other programs can paste; the other is
        /// a custom format named after the object's type, which ClipboardObjectPresent and
        /// ClipboardObjectGet look for. ExtraTypes lets the serializer handle derived types in the
        /// object graph. Errors are shown to the user and give false.
        /// </summary>
        public static bool ClipboardObjectOut(object objectOut, Type[] ExtraTypes)
        {
            MemoryStream msTest = null;
            XmlTextWriter xtrTest = null;
            try
            {
                Type myType = objectOut.GetType();
                // Type.ToString returns the namespace-qualified type name, which becomes the
                // custom clipboard format; readers compute the same name from the Type they are
                // given, so the types must match exactly.
                String strName = myType.ToString();

                msTest = new MemoryStream();

                xtrTest = new XmlTextWriter(msTest, System.Text.Encoding.Unicode);
                xtrTest.Formatting = Formatting.Indented;
                XmlSerializer xmlSerial = new XmlSerializer(myType, ExtraTypes);

                xmlSerial.Serialize(xtrTest, objectOut);

                // Flush pushes the buffered XML into the memory stream; without it the read-back
                // below could miss its end.
                xtrTest.Flush();

                // Rewinds so the reader starts at the first byte, decoding with the same UTF-16
                // encoding the writer used.
                msTest.Position = 0;
                StreamReader srTest = new StreamReader(msTest, System.Text.Encoding.Unicode);
                string sResult = srTest.ReadToEnd();

                msTest.Close();
                // Clearing the variable stops the finally block from closing the stream a second
                // time.
                msTest = null;

                DataObject dob = new DataObject();
                dob.SetData(DataFormats.UnicodeText, sResult);
                dob.SetData(strName, sResult);

                // Passing true keeps the data on the clipboard after this program exits.
                Clipboard.SetDataObject(dob, true);

                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                if (msTest != null)
                {
                    msTest.Close();
                }
            }
        }

        /// <summary>
        /// Reports whether the clipboard holds data in the custom format named after the type, as
        /// placed there by ClipboardObjectOut; the same XML present only as plain text does not
        /// count.
        /// </summary>
        public static bool ClipboardObjectPresent(Type typeOfObject)
        {
            String strName = typeOfObject.ToString();

            DataObject dobTest = (DataObject)Clipboard.GetDataObject();

            if (dobTest.GetDataPresent(strName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reverse of ClipboardObjectOut: it fetches the XML string stored under the type's format,
        /// writes it into a memory stream as UTF-16 and deserializes it with the given ExtraTypes.
        /// It returns null both when the format is absent and when any step fails, so null does not
        /// say which happened.
        /// </summary>
        public static object ClipboardObjectGet(Type typeOfObject, Type[] ExtraTypes)
        {
            MemoryStream msTest = null;
            XmlTextReader xtrTest = null;

            try
            {
                String strName = typeOfObject.ToString();

                DataObject dobTest = (DataObject)Clipboard.GetDataObject();

                if (dobTest.GetDataPresent(strName))
                {
                    string sReceived = (string)dobTest.GetData(strName);
                    dobTest = null;

                    msTest = new MemoryStream();

                    // The string is written in UTF-16, matching the encoding the XML was produced
                    // in, and flushed before rewinding so every character is in the stream when
                    // parsing starts.
                    StreamWriter swTest = new StreamWriter(msTest, System.Text.Encoding.Unicode);
                    swTest.Write(sReceived);
                    swTest.Flush();

                    msTest.Position = 0;
                    xtrTest = new XmlTextReader(msTest);
                    // With DTDs prohibited, a document containing one makes the reader throw, and
                    // the catch turns that into a null result.
                    xtrTest.DtdProcessing = DtdProcessing.Prohibit;

                    XmlSerializer xmlSerial = new XmlSerializer(typeOfObject, ExtraTypes);
                    object objectIn = xmlSerial.Deserialize(xtrTest);

                    msTest.Close();

                    return objectIn;
                }
                return null;
            }
            catch
            {
                if (msTest != null)
                {
                    msTest.Close();
                }
                return null;
            }
        }
        #endregion

        #region Project File Methods
        /// <summary>
        /// Works out how long records must be for the project's data locations, using
        /// CheckEntryClass.CheckDataLocationsExtend, which also fills cncSuggested with card
        /// numbers to propose. When the computed length exceeds RecordLength, the length grows
        /// either silently under Ignore treatment or after a Yes/No/Cancel prompt. The result is
        /// true only when a prompted extension was applied, asking the caller to reload; a silent
        /// extension returns false.
        /// </summary>
        public static bool DataLocationsExtend(EntryLog elLog, ProjectDistinct pdCheck, bool logErrors)
        {
            bool ReloadRequested = false;

            CardNumberCollection cncSuggested = new CardNumberCollection();
            int CalculatedLength;
            CheckEntryClass.CheckDataLocationsExtend(elLog, pdCheck.Pdp, cncSuggested, out CalculatedLength);
            if (pdCheck.Pdp.CardDataFormat)
            {
                if (CalculatedLength > pdCheck.Pdp.RecordLength)
                {
                    // In card format the new length is capped one below DigitsForCardDivisor: with
                    // a divisor of 1000 and a calculated length of 1200, the length becomes 999.
                    if (CalculatedLength > (pdCheck.Pdp.DigitsForCardDivisor - 1))
                    {
                        CalculatedLength = pdCheck.Pdp.DigitsForCardDivisor - 1;
                    }
                    if (pdCheck.Pdp.DataLocationTreatment == DataLocationTreatments.Ignore)
                    {
                        // Under Ignore treatment card records are at least 80 long: with
                        // RecordLength 40 and a calculated 60, RecordLength becomes 80.
                        if (CalculatedLength < 80)
                        {
                            CalculatedLength = 80;
                        }
                        pdCheck.Pdp.RecordLength = CalculatedLength;
                    }
                    else
                    {
                        // Starts as No, so once NoWarningExtended is set the question is skipped
                        // and the extension is applied exactly as if the user had answered No.
                        DialogResult drHere = DialogResult.No;
                        if (!pdCheck.Pdp.NoWarningExtended)
                        {
                            drHere = MessageBox.Show(CalculatedLength + AllTexts.QUE_Length_Extend,
                                AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        }
                        // Yes and No both apply the new length and request a reload; only Cancel
                        // leaves RecordLength unchanged. No also sets NoWarningExtended so later
                        // extensions happen without asking.
                        if (drHere == DialogResult.Yes || drHere == DialogResult.No)
                        {
                            pdCheck.Pdp.RecordLength = CalculatedLength;
                            ReloadRequested = true;
                        }
                        if (drHere == DialogResult.No)
                        {
                            pdCheck.Pdp.NoWarningExtended = true;
                        }
                    }
                }
                // Suggested card numbers are offered whether or not the length changed; they are
                // sorted and shown space-separated, e.g. "3 7 12", ahead of the question text.
                if (cncSuggested.Count > 0)
                {
                    cncSuggested.Sort();
                    StringBuilder sbQues = new StringBuilder();
                    foreach (CardNumber cn in cncSuggested)
                    {
                        if (sbQues.Length > 0)
                        {
                            sbQues.Append(" ");
                        }
                        sbQues.Append(cn.CardNumberValue.ToString());
                    }
                    if (MessageBox.Show(sbQues.ToString() + AllTexts.QUE_Card_Add, AllTexts.INF_Banner_Question,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // The project's card list may be null, so it is created on demand; the new
                        // numbers are appended and the whole list is then re-sorted.
                        if (pdCheck.Pdp.CardNumberCollection == null)
                        {
                            pdCheck.Pdp.CardNumberCollection = new CardNumberCollection();
                        }
                        foreach (CardNumber cn in cncSuggested)
                        {
                            pdCheck.Pdp.CardNumberCollection.Add(cn);
                        }
                        pdCheck.Pdp.CardNumberCollection.Sort();
                    }
                }
            }
            else if (CalculatedLength > pdCheck.Pdp.RecordLength)
            {
                if (pdCheck.Pdp.DataLocationTreatment == DataLocationTreatments.Ignore)
                {
                    pdCheck.Pdp.RecordLength = CalculatedLength;
                }
                else
                {
                    DialogResult drHere = DialogResult.No;
                    if (!pdCheck.Pdp.NoWarningExtended)
                    {
                        drHere = MessageBox.Show(CalculatedLength + AllTexts.QUE_Length_Extend,
                            AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    }
                    if (drHere == DialogResult.Yes || drHere == DialogResult.No)
                    {
                        pdCheck.Pdp.RecordLength = CalculatedLength;
                        ReloadRequested = true;
                    }
                    if (drHere == DialogResult.No)
                    {
                        pdCheck.Pdp.NoWarningExtended = true;
                    }
                }
            }
            // Runs on every path after any length change, so its check sees the final
            // RecordLength.
            CheckEntryClass.CheckDataLocations(elLog, pdCheck.Pdp, logErrors);
            return ReloadRequested;
        }

        /// <summary>
        /// Builds a one-line summary of an entry's settings for display, joining labels from
        /// AllTexts with the separator that AddTextToSB inserts. Labels that carry a value have it
        /// appended straight after, such as the picture label followed by the file name. Only
        /// question and variable entries produce text; other entry types, or entries with nothing
        /// set, give "". An exception is shown in a message box and the text built so far is
        /// returned.
        /// </summary>
        public static string EntrySettingsAsText(ProjectDistinct pdMain, Entry entry)
        {
            StringBuilder sbSettings = new StringBuilder();

            try
            {
                if (entry.EntryType == EntryTypes.Question)
                {
                    QuestionEntry qeHere = (QuestionEntry)entry;
                    // Begin and End placements are listed only when the project ignores data
                    // location problems.
                    if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Ignore)
                    {
                        if (qeHere.DataLocationPlacement == DataLocationPlacements.Begin)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_BeginLocations);
                        }
                        else if (qeHere.DataLocationPlacement == DataLocationPlacements.End)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_EndLocations);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(qeHere.strProcessRecord))
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Execute);
                        sbSettings.Append(qeHere.strProcessRecord);
                    }
                    if (qeHere.FlagsInputQV != InputFlags.NoFlags)
                    {
                        // A working copy of the input flags, with bits removed that do not apply
                        // to this answer type, decides whether any input setting is listed; the
                        // settings below are still read from their own properties.
                        InputFlags iftTest = qeHere.FlagsInputQV;
                        if (entry.AnswerType != VeldaTro.Britenix.Portable.Library.AnswerType.AmountFromList &&
                            qeHere.AnswerType != VeldaTro.Britenix.Portable.Library.AnswerType.AmountInitialList)
                        {
                            // For answer types other than the two amount list types the
                            // previous-sample and previous-quota bits are removed, so a question
                            // carrying only those bits lists no input settings.
                            iftTest &= ~(InputFlags.FromPreviousSample); 
                            iftTest &= ~(InputFlags.FromPreviousQuota); 
                        }
                        if (!qeHere.HasResponseFromList)
                        {
                            // Likewise IgnoreCase is counted only for questions whose responses
                            // come from a list.
                            iftTest &= ~(InputFlags.IgnoreCase); 
                        }
                        if (iftTest != InputFlags.NoFlags)
                        {
                            if (qeHere.SuspendInput)
                            {
                                CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Suspend);
                            }
                            if (qeHere.AnswerType == AnswerType.CodeInitialList)
                            {
                                if (qeHere.UseForSample)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Sample);
                                }
                                if (qeHere.UseForQuota)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Quota);
                                }
                            }
                            // For DisplayOnly answers none of the answer-related settings below
                            // are listed, even when set.
                            if (qeHere.AnswerType != VeldaTro.Britenix.Portable.Library.AnswerType.DisplayOnly)
                            {
                                if (qeHere.AnswerLock)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_AnswerLock);
                                }
                                if (qeHere.BlankAllowed)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Blank);
                                }
                                if (qeHere.RandomizeResponses)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Random);
                                    if (!string.IsNullOrWhiteSpace(qeHere.StrRandomName))
                                    {
                                        // The random name, when present, follows the random label
                                        // in parentheses, e.g. "(R1)".
                                        sbSettings.Append("(" + qeHere.StrRandomName + ")");
                                    }
                                }
                                if (qeHere.CaseLower)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Lower);
                                }
                                if (qeHere.CaseUpper)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Upper);
                                }
                                if (qeHere.MoveOnFull)
                                {
                                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_MoveOnFull);
                                }
                            }
                        }
                    }
                    if (qeHere.FlagsAnalysisQV != AnalysisFlags.NoFlags)
                    {
                        if (qeHere.ZeroSuppress)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                        }
                        if (qeHere.PercentCumulative)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_PercentsCumulative);
                        }
                    }
                    // The low and high bounds are tested separately, so a range with only one side
                    // set lists only that side.
                    if (qeHere.EntryValidRange != null)
                    {
                        if (qeHere.ValidRangeLow != null)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Min);
                            sbSettings.Append(qeHere.ValidRangeLow);
                        }
                        if (qeHere.ValidRangeHigh != null)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Max);
                            sbSettings.Append(qeHere.ValidRangeHigh);
                        }
                    }
                    // Adds the Extra label and the input key once for every response in the list.
                    if (qeHere.HasResponseAsValue && qeHere.HasOnePlusResponses)
                    {
                        foreach (QuestionResponse qrResponse in qeHere.ResponseList)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Extra);
                            sbSettings.Append(qrResponse.InputKey);
                        }
                    }
                    if (qeHere.strCodeToEntryName != null)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_CodeTo);
                        sbSettings.Append(qeHere.strCodeToEntryName);
                    }
                    if (qeHere.EntryPreSelect != null)
                    {
                        EntryPreSelectBlock epsb = qeHere.EntryPreSelect;
                        if (epsb.ConstantSelect)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_ConstantSelect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                        else if (epsb.AutoSelect)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Autoselect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                        else
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Preselect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                    }
                    if (qeHere.strPictureFullPath != null)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Picture);
                        // Any exception while extracting the file name is swallowed, leaving the
                        // picture label without a name rather than ending the summary.
                        try
                        {
                            sbSettings.Append(Path.GetFileName(qeHere.strPictureFullPath));
                        }
                        catch
                        {
                        }
                    }
                    // Only next-question and display routing are listed at entry level; other
                    // routing types add nothing.
                    if (qeHere.RoutingAfter != null)
                    {
                        RoutingAfterBlock rabHere = qeHere.RoutingAfter;
                        if (rabHere.RoutingType == RoutingTypes.NextQuestion)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingQuestion);
                            sbSettings.Append(rabHere.RoutingText);
                        }
                        else if (rabHere.RoutingType == RoutingTypes.Display)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingText);
                            sbSettings.Append(rabHere.RoutingText);
                        }
                    }
                }
                else if (entry.EntryType == EntryTypes.Variable)
                {
                    // For variables only sample and quota use (for code-initial-list answers),
                    // ignore case, undefined-as-zero and the two analysis flags are considered.
                    VariableEntry veHere = (VariableEntry)entry;
                    if (veHere.FlagsInputQV != InputFlags.NoFlags)
                    {
                        if (entry.AnswerType == VeldaTro.Britenix.Portable.Library.AnswerType.CodeInitialList)
                        {
                            if (veHere.UseForSample)
                            {
                                CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Sample);
                            }
                            if (veHere.UseForQuota)
                            {
                                CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Quota);
                            }
                        }
                        // Each of these is listed only when its answer form applies: ignore case
                        // for list responses, undefined-as-zero for value responses.
                        if (veHere.HasResponseFromList && veHere.IgnoreCase)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_IgnoreCase);
                        }
                        if (veHere.HasResponseAsValue && veHere.UndefinedAsZero)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_UndefinedAsZero);
                        }
                    }
                    if (veHere.FlagsAnalysisQV != AnalysisFlags.NoFlags)
                    {
                        if (veHere.ZeroSuppress)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                        }
                        if (veHere.PercentCumulative)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_PercentsCumulative);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            return "";
        }

        /// <summary>
        /// Summarises a response's input flags in a fixed order. For question responses it then
        /// adds the response filter name when IncludeFilter is set, followed by any routing after
        /// the response. Close and Ineligible routing list only a label, while next-question and
        /// display routing also append the routing text. Errors are shown and the partial text is
        /// returned.
        /// </summary>
        public static string ResponseInputSettingsAsText(Response response, bool IncludeFilter)
        {
            StringBuilder sbSettings = new StringBuilder();

            try
            {
                // The test on the whole flag set skips every individual check when no flag is set.
                if (response.FlagsResponse != ResponseFlags.NoFlags)
                {
                    if (response.RejectSupplemental)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Supplemental);
                    }
                    if (response.RejectEmbedded)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Embedded);
                    }
                    if (response.RefuseInput)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Refuse);
                    }
                    if (response.SuspendInput)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Suspend);
                    }
                    if (response.SingleOnly)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Single);
                    }
                    if (response.FixedPosition)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Fixed);
                    }
                    if (response.IgnoreFilter)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_IgnoreFilter);
                    }
                }
                if (response.EntryType == EntryTypes.Question)
                {
                    // The response is cast to QuestionResponse only after EntryType confirms a
                    // question; only filters of type ResponseFilter are listed, by their base
                    // name.
                    if (IncludeFilter && ((QuestionResponse)response).BaseFilter != null &&
                        ((QuestionResponse)response).BaseFilter.FilterType == FilterTypes.ResponseFilter)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_FilterResponse);
                        sbSettings.Append(((QuestionResponse)response).BaseFilter.BaseName);
                    }
                    if (((QuestionResponse)response).RoutingAfter != null &&
                        ((QuestionResponse)response).RoutingAfter.RoutingType != RoutingTypes.NoRouting)
                    {
                        RoutingAfterBlock rabHere = ((QuestionResponse)response).RoutingAfter;
                        if (rabHere.RoutingType == RoutingTypes.Close)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Close);
                        }
                        else if (rabHere.RoutingType == RoutingTypes.Ineligible)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Ineligible);
                        }
                        else if (rabHere.RoutingType == RoutingTypes.NextQuestion)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingQuestion);
                            sbSettings.Append(rabHere.RoutingText);
                        }
                        else if (rabHere.RoutingType == RoutingTypes.Display)
                        {
                            CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingText);
                            sbSettings.Append(rabHere.RoutingText);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            return "";
        }

        /// <summary>
        /// Summarises a response's analysis settings. The score text comes first when IncludeScore
        /// is set and ScoreAsText is not blank, followed by each set analysis flag in a fixed
        /// order.
        /// </summary>
        public static string ResponseAnalysisSettingsAsText(Response response, bool IncludeScore)
        {
            StringBuilder sbSettings = new StringBuilder();

            try
            {
                if (IncludeScore && !string.IsNullOrWhiteSpace(response.ScoreAsText))
                {
                    CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Score);
                    sbSettings.Append(response.ScoreAsText);
                }
                // As in the input summary, an empty flag set skips all the flag checks at once.
                if (response.FlagsResponse != ResponseFlags.NoFlags)
                {
                    if (response.ZeroSuppress)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                    }
                    if (response.Suppress)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Suppress);
                    }
                    if (response.RankBegin)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RankBegin);
                    }
                    if (response.RankEnd)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_RankEnd);
                    }
                    if (response.PageThrow)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_PageThrow);
                    }
                    if (response.BaseForFollowing)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_BaseForFollowing);
                    }
                    if (response.NoFigures)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_NoFigures);
                    }
                    if (response.Sum)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_SumRows);
                    }
                    if (response.Ignore)
                    {
                        CompanionTools.AddTextToSB(sbSettings, AllTexts.INF_Settings_Ignore);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            return "";
        }

        /// <summary>
        /// Adds the separator only when text is already present, so the result never starts with
        /// one: adding "A" then "B" gives "A", the separator, then "B".
        /// </summary>
        private static void AddTextToSB(StringBuilder sbSoFar, string strText)
        {
            if (sbSoFar.Length > 0)
            {
                sbSoFar.Append(AllTexts.INF_Separator_Comma);
            }
            sbSoFar.Append(strText);
        }

        /// <summary>
        /// Replaces each Environment.NewLine with the display marker so multi-line text can be
        /// shown on one line, and turns null into "". Because the whole newline sequence is
        /// matched, a lone "\n" is left as it is on Windows, where NewLine is "\r\n".
        /// </summary>
        public static string TextToDisplay(string Text)
        {
            if (Text == null) { return ""; }

            return Text.Replace(Environment.NewLine, AllTexts.INF_Display_Newline);
        }
        /// <summary>
        /// Switches data location treatment to Error and reports a project change only when it is
        /// not already Error, so repeated calls raise no further change events.
        /// </summary>
        public static void FixDataLocations(ProjectDistinct pdMain, Form formOwner)
        {
            if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Error)
            {
                pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.Error;
                CompanionTools.ProjectHasBeenChanged(pdMain, formOwner);
            }
        }
        /// <summary>
        /// Same pattern for the CSV data flag: it is set once, with a single change notification.
        /// </summary>
        public static void FixForCSVData(ProjectDistinct pdMain, Form formOwner)
        {
            if (!pdMain.Pdp.HasCSVData)
            {
                pdMain.Pdp.HasCSVData = true; 
                CompanionTools.ProjectHasBeenChanged(pdMain, formOwner);
            }
        }

        /// <summary>
        /// Before raising the project-changed event, tries to lock a project that has a file on
        /// disk and is not yet locked. Clipboard projects, locked projects, projects that already
        /// failed to lock and projects without a path go straight to the event. If locking led to a
        /// reload request, the method returns without raising the event. If the file could not be
        /// opened, the user chooses between reloading, which raises no event, and carrying on
        /// unable to save, which raises it.
        /// </summary>
        public static void ProjectHasBeenChanged(ProjectDistinct pdMain, Form formOwner)
        {
            if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked &&
                !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
            {
                bool RestartRequired;

                LockTheQDF(pdMain, out RestartRequired);
                if (RestartRequired)
                {
                    return;
                }

                // Reached when LockTheQDF neither locked the file nor asked for a reload, for
                // instance when opening the file threw; the HasFailedToLock flag set in
                // UnableToLockTheQDF stops later edits from asking again.
                if (!pdMain.Pdp.HasBeenLocked)
                {
                    UnableToLockTheQDF(pdMain.Pdp, formOwner, out RestartRequired);
                    if (RestartRequired)
                    {
                        return;
                    }
                }
            }
            // Raised after any lock attempt, so the project's listeners see the change only once
            // the file hold has been settled.
            pdMain.Pdp.ProjectChangedPostEvent(true, formOwner);
        }

        /// <summary>
        /// Same locking sequence as ProjectHasBeenChanged, but it raises the entry-changed event
        /// for entryChanged; a null project skips everything, the event included.
        /// </summary>
        public static void EntryHasBeenChanged(ProjectDistinct pdMain, Form formOwner, Entry entryChanged)
        {
            if (pdMain != null)
            {
                if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked &&
                    !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
                {
                    bool RestartRequired;

                    LockTheQDF(pdMain, out RestartRequired);
                    if (RestartRequired)
                    {
                        return;
                    }

                    if (!pdMain.Pdp.HasBeenLocked)
                    {
                        UnableToLockTheQDF(pdMain.Pdp, formOwner, out RestartRequired);
                        if (RestartRequired)
                        {
                            return;
                        }
                    }
                }
                pdMain.Pdp.EntryChangedPostEvent(formOwner, entryChanged);
            }
        }

        /// <summary>
        /// Holds the project file by keeping a FileStream open in pdMain.FileStreamQDF. If the file
        /// was written after DtLastChangedQDF, it marks the lock as failed, raises the reload
        /// request and sets ReloadRequested instead of locking. Errors while opening are shown but
        /// leave both HasBeenLocked and ReloadRequested false, which the callers treat as a failed
        /// lock.
        /// </summary>
        public static void LockTheQDF(ProjectDistinct pdMain, out bool ReloadRequested)
        {
            ReloadRequested = false;
            try
            {
                if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked &&
                    !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
                {
                    // Releases any stream still held so the file can be reopened; CloseTheQDF also
                    // clears both lock flags.
                    CloseTheQDF(pdMain);

                    try
                    {
                        // Compares the file's UTC write time with DtLastChangedQDF; any later
                        // write, say 10:05 against a recorded 10:00, means the file on disk
                        // changed since this copy was read.
                        if (File.GetLastWriteTimeUtc(pdMain.Pdp.FullPath) > pdMain.Pdp.DtLastChangedQDF)
                        {
                            pdMain.Pdp.HasFailedToLock = true;
                            MessageBox.Show(pdMain.Pdp.FullPath + " " + AllTexts.ERR_File_Modified,
                                AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Other parts of the program handle the reload through this event; the
                            // method itself only reports the request.
                            pdMain.Pdp.ReloadRequestedPostEvent();
                            ReloadRequested = true;
                            return;
                        }

                        // ReadWrite access with FileShare.Read lets other programs read the file
                        // but refuses any open that wants to write, for as long as this stream
                        // stays open.
                        pdMain.FileStreamQDF = new FileStream(pdMain.Pdp.FullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                        pdMain.Pdp.HasBeenLocked = true;
                    }
                    catch (Exception exc)
                    {
                        // Two messages are shown: the file name with a general explanation, then
                        // the system's own error text.
                        MessageBox.Show(pdMain.Pdp.FullPath + " " + AllTexts.ERR_File_PreLock,
                            AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MessageBox.Show(exc.Message,
                            AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message,
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Marks the lock as failed, then asks whether to reload. Yes raises the reload event and
        /// sets ReloadRequested; No warns that changes cannot be saved.
        /// </summary>
        static void UnableToLockTheQDF(ProjectDetailsPortable Pdp, Form formOwner, out bool ReloadRequested)
        {
            ReloadRequested = false;
            Pdp.HasFailedToLock = true;
            if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Pdp.ReloadRequestedPostEvent();
                ReloadRequested = true;
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes the held stream and resets HasBeenLocked and HasFailedToLock so the next change
        /// tries to lock again. When no stream is held nothing changes, the flags included.
        /// </summary>
        public static void CloseTheQDF(ProjectDistinct pdMain)
        {
            try
            {
                if (pdMain.FileStreamQDF != null)
                {
                    pdMain.FileStreamQDF.Close();
                    pdMain.FileStreamQDF = null;
                    pdMain.Pdp.HasBeenLocked = false;
                    pdMain.Pdp.HasFailedToLock = false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Picks an image index for an entry from the numeric value of its EntryType, so reordering
        /// that enum shifts the index. Case filters and program entries of type FileExe or
        /// FileProject get fixed indices instead.
        /// </summary>
        public static int GetImageIndexForEntry(Entry entry)
        {
            int imageIndex = 0;
            imageIndex = (int)entry.EntryType;

            if (entry.EntryType == EntryTypes.Filter && ((FilterEntry)entry).FilterEntryType == FilterEntryTypes.CaseFilter)
            {
                imageIndex = 9;
            }

            if (entry.EntryType == EntryTypes.Program)
            {
                if (((ProgramEntry)entry).ProgramEntryType == ProgramEntryTypes.FileExe)
                {
                    imageIndex = 11;
                }
                else if (((ProgramEntry)entry).ProgramEntryType == ProgramEntryTypes.FileProject)
                {
                    imageIndex = 12;
                }
            }
            return imageIndex;
        }

        /// <summary>
        /// Writes pdSave.Pdp to sFileName as indented, gzip-compressed XML, overwriting any
        /// existing file. Empty collections are first set to null so the serializer omits them. The
        /// result is true only when serialization finished, and errors are shown in a message box.
        /// </summary>
        public static bool SaveQPSMRpr(string sFileName, ProjectDistinct pdSave)
        {
            RemoveEmptyArrays(pdSave);

            bool Written = false;

            FileStream fsHere = null;
            GZipStream gzsHere = null;               
            XmlWriter xwHere = null;
            XmlWriterSettings xwsHere = null;

            try
            {
                // File.Create truncates an existing file at once, so a failure part-way leaves a
                // shortened file rather than the old content.
                fsHere = File.Create(sFileName);

                gzsHere = new GZipStream(fsHere, CompressionMode.Compress);

                xwsHere = new XmlWriterSettings();
                // Entitize writes line breaks inside text as character references, so they read
                // back unchanged instead of being normalized by the reader.
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.Indent = true;
                xwsHere.IndentChars = " ";
                // CloseOutput makes closing the writer close the gzip stream, which in turn closes
                // the file stream.
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                // The extra types from General let the serializer handle the derived entry and
                // response classes held in the project.
                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                prSerial.Serialize(xwHere, pdSave.Pdp);
                xwHere.WriteWhitespace("    ");
                Written = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Cleanup closes the outermost object that exists, since that closes everything
            // beneath it; clearing the inner variables stops them being closed twice. Closing also
            // writes the last compressed block, so the file is complete only after this step.
            if (xwHere != null)
            {
                xwHere.Close();
                gzsHere = null;
                fsHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                fsHere = null;
            }
            if (fsHere != null)
            {
                fsHere.Close();
            }

            return Written;
        }

        /// <summary>
        /// Reads a project file in the format SaveQPSMRpr writes. pdCheck is always a new
        /// ProjectDistinct, even on failure, so callers must check the returned bool. The message
        /// on error includes the inner exception because the serializer wraps the real cause, such
        /// as an unexpected element, in an outer exception.
        /// </summary>
        public static bool LoadQPSMRpr(string strFullName, out ProjectDistinct pdCheck)
        {
            pdCheck = new ProjectDistinct();
            bool Loaded = false;

            FileStream fsHere = null;
            GZipStream gzsHere = null;
            XmlReader xrHere = null;

            try
            {
                fsHere = new FileStream(strFullName, FileMode.Open, FileAccess.Read);
                gzsHere = new GZipStream(fsHere, CompressionMode.Decompress);
                xrHere = XmlReader.Create(gzsHere, new XmlReaderSettings { CloseInput = true }); // closing the reader closes the file

                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                pdCheck.Pdp = (ProjectDetailsPortable)prSerial.Deserialize(xrHere);
                // After deserializing, entry locations are refreshed, the file type is marked as
                // OnlyQDF and strFullName is recorded as the project's path, in that order.
                pdCheck.Pdp.EntryLocsGlobalChanged();
                pdCheck.Pdp.ftiu = FileTypeInUse.OnlyQDF;
                GeneralProject.SetProjectFullPath(pdCheck.Pdp, strFullName);
                Loaded = true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + " " + (exc.InnerException != null ? exc.InnerException.Message : ""), 
                    AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Same outermost-first cleanup as in SaveQPSMRpr, needed here only when an exception
            // interrupted reading.
            if (xrHere != null)
            {
                xrHere.Close();
                gzsHere = null;
                fsHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                fsHere = null;
            }
            if (fsHere != null)
            {
                fsHere.Close();
            }

            return Loaded;
        }

        /// <summary>
        /// Builds an input package header holding metadata, an options blob that is compressed and
        /// then AES-encrypted, and the project as compressed but unencrypted XML. The key is a copy
        /// of InputFileKey with 8 random non-zero bytes written at offset 12. The IV is InputFileIV
        /// reversed, with byte 7 replaced by random byte 5. The random bytes are stored in
        /// ifhOut.Key so GetInputFileHeader can rebuild both; on error the message is shown and a
        /// partly filled header is returned.
        /// </summary>
        public static InputFileHeader CreateInputFileHeader(ProjectDistinct pdMain)
        {
            InputFileHeader ifhOut = new InputFileHeader();
            // Which starts at 5 and becomes 6 below, giving the offsets Which + Which = 12, Which
            // + 1 = 7 and Which - 1 = 5. GetInputFileHeader reaches 6 by 4 + 2, and both must end
            // on the same value for decryption to work.
            int Which = 5;
            MemoryStream msHere = null;
            GZipStream gzsHere = null;               
            XmlWriter xwHere = null;
            XmlWriterSettings xwsHere = null;

            try
            {
                // Clone leaves the project's own key untouched when the random bytes are copied
                // in.
                byte[] bKey = (byte[])pdMain.Pdp.InputFileKey.Clone();
                int ivLength = pdMain.Pdp.InputFileIV.Length;
                Which += 1;
                byte[] SeedIV = new byte[ivLength];
                // Reverses the stored IV: IV bytes 1, 2, 3, 4 become 4, 3, 2, 1.
                for (int i = 0; i < ivLength; i++)
                {
                    SeedIV[ivLength - i - 1] = pdMain.Pdp.InputFileIV[i];
                }
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                byte[] RandomKey = new byte[8];
                rng.GetNonZeroBytes(RandomKey);
                ifhOut.Version = "QPSMR Input V1";
                ifhOut.ProjectName = pdMain.Pdp.ProjectName;
                ifhOut.UserCreated = Environment.UserName;
                ifhOut.DateCreated = DateTime.Now;
                ifhOut.Key = RandomKey; 
                // Copying 8 bytes at offset 12 needs a key of at least 20 bytes, otherwise CopyTo
                // throws.
                ifhOut.Key.CopyTo(bKey, Which + Which);
                SeedIV[Which + 1] = ifhOut.Key[Which - 1]; 
                AesCryptoServiceProvider acService = new AesCryptoServiceProvider();
                acService.KeySize = EntryConstants.KeySizePackage;
                acService.BlockSize = EntryConstants.BlockSizePackage;
                // The key and IV lengths must suit KeySizePackage and BlockSizePackage; AES
                // rejects lengths it does not support.
                acService.Key = bKey;
                acService.IV = SeedIV;
                msHere = new MemoryStream();
                // Data flows from the XmlWriter through GZipStream and CryptoStream into the
                // MemoryStream, so options are compressed before they are encrypted.
                gzsHere = new GZipStream(new CryptoStream(msHere, acService.CreateEncryptor(), 
                    CryptoStreamMode.Write), CompressionMode.Compress);

                xwsHere = new XmlWriterSettings();
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                XmlSerializer opSerial = new XmlSerializer(typeof(InputFileOptions));
                opSerial.Serialize(xwHere, pdMain.Pdp.ifo);
                // Closing the writer closes the gzip and CryptoStream beneath it, which writes the
                // final padded block; only then is the buffer complete, and ToArray still works on
                // the closed MemoryStream.
                xwHere.Close();
                xwHere = null;
                // Clearing these variables marks the chain as already closed for the cleanup
                // below.
                gzsHere = null;
                ifhOut.Options = msHere.ToArray();
                // The questionnaire blob uses the same XML and gzip settings but no encryption.
                msHere = new MemoryStream();
                gzsHere = new GZipStream(msHere, CompressionMode.Compress);

                xwsHere = new XmlWriterSettings();
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                prSerial.Serialize(xwHere, pdMain.Pdp);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                ifhOut.Questionnaire = msHere.ToArray();
                msHere = null;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (xwHere != null)
            {
                xwHere.Close();
                gzsHere = null;
                msHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                gzsHere = null;
                msHere = null;
            }
            return ifhOut;
        }

        /// <summary>
        /// Reverses CreateInputFileHeader. It rebuilds the AES key and IV from a freshly
        /// constructed project's defaults plus the 8 bytes in ifh.Key, then decrypts and
        /// decompresses the options and decompresses the questionnaire. The result is true only
        /// when the questionnaire deserializes, and ifo and pdCheck are always assigned, possibly
        /// to new empty objects. An error outside the questionnaire step shows a message and
        /// returns false.
        /// </summary>
        public static bool GetInputFileHeader(InputFileHeader ifh, out InputFileOptions ifo, out ProjectDistinct pdCheck)
        {
            bool LoadedFile = false;
            ifo = new InputFileOptions();
            pdCheck = new ProjectDistinct();
            int Which = 4;

            MemoryStream msHere = null;
            CryptoStream cstHere = null;
            XmlReader xwHere = null;
            GZipStream gzsHere = null;               
            XmlSerializer opSerial = null;

            try
            {
                // The base key and IV come from the new pdCheck, not from any loaded project, so
                // they are whatever ProjectDetailsPortable starts with; decryption succeeds only
                // if they equal those the creating project used.
                byte[] bKey = (byte[])pdCheck.Pdp.InputFileKey.Clone();
                int ivLength = pdCheck.Pdp.InputFileIV.Length;
                Which += 2;
                byte[] SeedIV = new byte[ivLength];
                for (int i = 0; i < ivLength; i++)
                {
                    SeedIV[ivLength - i - 1] = pdCheck.Pdp.InputFileIV[i];
                }
                // Offset 12 for the random bytes and IV byte 7 taken from random byte 5 mirror
                // CreateInputFileHeader exactly.
                ifh.Key.CopyTo(bKey, Which + Which);
                SeedIV[Which + 1] = ifh.Key[Which - 1];
                AesCryptoServiceProvider acService = new AesCryptoServiceProvider();
                acService.KeySize = EntryConstants.KeySizePackage;
                acService.BlockSize = EntryConstants.BlockSizePackage;
                acService.Key = bKey;
                acService.IV = SeedIV;

                msHere = new MemoryStream(ifh.Options);
                // Reading runs through CryptoStream, then GZipStream, then XmlReader, the reverse
                // of the write order.
                cstHere = new CryptoStream(msHere, acService.CreateDecryptor(), CryptoStreamMode.Read);
                gzsHere = new GZipStream(cstHere, CompressionMode.Decompress);
                XmlReaderSettings xrs = new XmlReaderSettings();
                // IgnoreWhitespace drops whitespace-only nodes while the options are read.
                xrs.IgnoreWhitespace = true;
                xwHere = XmlReader.Create(gzsHere, xrs);
                opSerial = new XmlSerializer(typeof(InputFileOptions));
                ifo = (InputFileOptions)opSerial.Deserialize(xwHere);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                cstHere = null;
                // The questionnaire was never encrypted, so it is only decompressed.
                msHere = new MemoryStream(ifh.Questionnaire);
                gzsHere = new GZipStream(msHere, CompressionMode.Decompress);
                xwHere = XmlReader.Create(gzsHere);
                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());

                try
                {
                    // pdCheck is replaced only when deserialization succeeds; otherwise it keeps
                    // the empty project created above.
                    pdCheck = new ProjectDistinct() { Pdp = (ProjectDetailsPortable)prSerial.Deserialize(xwHere) };
                    LoadedFile = true;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message + " " + exc.InnerException.Message,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Outermost-first cleanup: each branch clears the variables beneath the one it closes,
            // so no stream is closed twice.
            if (xwHere != null)
            {
                xwHere.Close();
                gzsHere = null;
                cstHere = null;
                msHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                cstHere = null;
                msHere = null;
            }
            if (cstHere != null)
            {
                cstHere.Close();
                msHere = null;
            }
            if (msHere != null)
            {
                msHere.Close();
            }
            return LoadedFile;
        }

        /// <summary>
        /// Analysis package header built like the input header, but from AnalysisFileKey and
        /// AnalysisFileIV and with IV byte 5 taking random byte 7. It adds a third compressed,
        /// unencrypted blob holding drb.DataSet serialized as XML.
        /// </summary>
        public static AnalysisFileHeader CreateAnalysisFileHeader(ProjectDistinct pdMain, DataRecordBlock drb)
        {
            AnalysisFileHeader afhOut = new AnalysisFileHeader();
            // Which becomes 4 + 2 = 6, giving key offset 12; GetAnalysisFileHeader reaches the
            // same 6 from 5 + 1.
            int Which = 4;
            MemoryStream msHere = null;
            GZipStream gzsHere = null;               
            XmlWriter xwHere = null;
            XmlWriterSettings xwsHere = null;

            try
            {
                byte[] bKey = (byte[])pdMain.Pdp.AnalysisFileKey.Clone();
                int ivLength = pdMain.Pdp.AnalysisFileIV.Length;
                Which += 2;
                byte[] SeedIV = new byte[ivLength];
                for (int i = 0; i < ivLength; i++)
                {
                    SeedIV[ivLength - i - 1] = pdMain.Pdp.AnalysisFileIV[i];
                }
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
                byte[] RandomKey = new byte[8];
                rng.GetNonZeroBytes(RandomKey);
                afhOut.Version = "QPSMR Analysis V1";
                afhOut.ProjectName = pdMain.Pdp.ProjectName;
                afhOut.UserCreated = Environment.UserName;
                afhOut.DateCreated = DateTime.Now;
                afhOut.Key = RandomKey; 
                afhOut.Key.CopyTo(bKey, Which + Which);
                // SeedIV[5] takes Key[7], the reverse of the positions used for input packages.
                SeedIV[Which - 1] = afhOut.Key[Which + 1]; 
                AesCryptoServiceProvider acService = new AesCryptoServiceProvider();
                acService.KeySize = EntryConstants.KeySizePackage;
                acService.BlockSize = EntryConstants.BlockSizePackage;
                acService.Key = bKey;
                acService.IV = SeedIV;

                msHere = new MemoryStream();
                gzsHere = new GZipStream(new CryptoStream(msHere, acService.CreateEncryptor(),
                    CryptoStreamMode.Write), CompressionMode.Compress);
                xwsHere = new XmlWriterSettings();
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                XmlSerializer opSerial = new XmlSerializer(typeof(AnalysisFileOptions));
                opSerial.Serialize(xwHere, pdMain.Pdp.afo);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                // Read only after the writer chain was closed, so the final encrypted block is
                // included.
                afhOut.Options = msHere.ToArray();

                msHere = new MemoryStream();
                gzsHere = new GZipStream(msHere, CompressionMode.Compress);

                xwsHere = new XmlWriterSettings();
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                prSerial.Serialize(xwHere, pdMain.Pdp);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                afhOut.Questionnaire = msHere.ToArray();
                msHere = null;

                msHere = new MemoryStream();
                gzsHere = new GZipStream(msHere, CompressionMode.Compress);

                xwsHere = new XmlWriterSettings();
                xwsHere.NewLineHandling = NewLineHandling.Entitize;
                xwsHere.CloseOutput = true;
                xwHere = XmlWriter.Create(gzsHere, xwsHere);
                // The DataSet goes through XmlSerializer like the other blobs and is read back by
                // GetAnalysisFileHeader with a serializer for the same type.
                XmlSerializer dsSerial = new XmlSerializer(typeof(DataSet));
                dsSerial.Serialize(xwHere, drb.DataSet);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                afhOut.DataSet = msHere.ToArray();
                msHere = null;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (xwHere != null)
            {
                xwHere.Close();
                gzsHere = null;
                msHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                msHere = null;
            }
            return afhOut;
        }

        /// <summary>
        /// Reverses CreateAnalysisFileHeader: the options are decrypted, and the project and
        /// DataSet are decompressed. The project is read into a ProjectDistinct built with the
        /// current user name. A failure on the project is reported but reading continues, and the
        /// result is true only when the DataSet deserializes.
        /// </summary>
        public static bool GetAnalysisFileHeader(AnalysisFileHeader afh, out AnalysisFileOptions afo,
            out ProjectDistinct pdCheck, out DataSet dataset)
        {
            bool LoadedFile = false;
            afo = new AnalysisFileOptions();
            pdCheck = new ProjectDistinct();
            dataset = new DataSet();
            int Which = 5;

            MemoryStream msHere = null;
            CryptoStream cstHere = null;
            XmlReader xwHere = null;
            GZipStream gzsHere = null;               
            XmlSerializer opSerial = null;

            try
            {
                byte[] bKey = (byte[])pdCheck.Pdp.AnalysisFileKey.Clone();
                int ivLength = pdCheck.Pdp.AnalysisFileIV.Length;
                Which += 1;
                byte[] SeedIV = new byte[ivLength];
                for (int i = 0; i < ivLength; i++)
                {
                    SeedIV[ivLength - i - 1] = pdCheck.Pdp.AnalysisFileIV[i];
                }
                // Offsets mirror CreateAnalysisFileHeader: random bytes at key offset 12, and IV
                // byte 5 from random byte 7.
                afh.Key.CopyTo(bKey, Which + Which);
                SeedIV[Which - 1] = afh.Key[Which + 1];
                AesCryptoServiceProvider acService = new AesCryptoServiceProvider();
                acService.KeySize = EntryConstants.KeySizePackage;
                acService.BlockSize = EntryConstants.BlockSizePackage;
                acService.Key = bKey;
                acService.IV = SeedIV;

                msHere = new MemoryStream(afh.Options);
                cstHere = new CryptoStream(msHere, acService.CreateDecryptor(), CryptoStreamMode.Read);
                gzsHere = new GZipStream(cstHere, CompressionMode.Decompress);
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.IgnoreWhitespace = true;
                xwHere = XmlReader.Create(gzsHere, xrs);
                opSerial = new XmlSerializer(typeof(AnalysisFileOptions));
                afo = (AnalysisFileOptions)opSerial.Deserialize(xwHere);
                xwHere.Close();
                xwHere = null;
                gzsHere = null;
                cstHere = null;
                msHere = new MemoryStream(afh.Questionnaire);
                gzsHere = new GZipStream(msHere, CompressionMode.Decompress);
                xwHere = XmlReader.Create(gzsHere);
                XmlSerializer prSerial = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());

                try
                {
                    // Unlike the input reader, the new project is created with the current user
                    // name before the deserialized details are attached.
                    pdCheck = new ProjectDistinct(Environment.UserName) { Pdp = (ProjectDetailsPortable)prSerial.Deserialize(xwHere) };
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message + " " + exc.InnerException.Message,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                msHere = new MemoryStream(afh.DataSet);
                gzsHere = new GZipStream(msHere, CompressionMode.Decompress);
                xwHere = XmlReader.Create(gzsHere);
                XmlSerializer dsSerial = new XmlSerializer(typeof(DataSet));
                try
                {
                    // LoadedFile depends only on this step, so a true result can come with the
                    // empty pdCheck created at the start.
                    dataset = (DataSet)dsSerial.Deserialize(xwHere);
                    LoadedFile = true;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message + " " + exc.InnerException.Message,
                        AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (xwHere != null)
            {
                xwHere.Close();
                gzsHere = null;
                cstHere = null;
                msHere = null;
            }
            if (gzsHere != null)
            {
                gzsHere.Close();
                cstHere = null;
                msHere = null;
            }
            if (cstHere != null)
            {
                cstHere.Close();
                msHere = null;
            }
            if (msHere != null)
            {
                msHere.Close();
            }
            return LoadedFile;
        }

        /// <summary>
        /// Sets empty collections on each entry to null so serialization omits them. This covers
        /// entry groups, response lists of entries that do not take responses from a list, and
        /// additional text lists on questions and their responses. Lists with items are left as
        /// they are, and an error is shown and ends the pass, leaving earlier entries tidied.
        /// </summary>
        public static void RemoveEmptyArrays(ProjectDistinct pdTidy)
        {
            try
            {
                foreach (Entry entry in pdTidy.Pdp.Entries)
                {
                    if (entry.EntryGroupCollection != null && entry.EntryGroupCollection.Count == 0)
                    {
                        entry.EntryGroupCollection = null;
                    }
                    if (entry.IsQuestionOrVariable)
                    {
                        QueVarEntry qveHere = (QueVarEntry)entry;
                        // A response list is kept even when empty if the entry takes responses
                        // from a list.
                        if (!qveHere.HasResponseFromList && qveHere.ResponseList != null && qveHere.ResponseList.Count == 0)
                        {
                            qveHere.ResponseList = null;
                        }
                        if (entry.EntryType == EntryTypes.Question)
                        {
                            QuestionEntry qeHere = (QuestionEntry)qveHere;
                            if (qeHere.AdditionalTextList != null && qeHere.AdditionalTextList.Count == 0)
                            {
                                qeHere.AdditionalTextList = null;
                            }
                            // Response-level text lists are tidied only for questions reported to
                            // have at least one response.
                            if (qeHere.HasOnePlusResponses)
                            {
                                foreach (QuestionResponse qrResponse in qeHere.ResponseList)
                                {
                                    if (qrResponse.AdditionalTextList != null && qrResponse.AdditionalTextList.Count == 0)
                                    {
                                        qrResponse.AdditionalTextList = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Check Password
        /// <summary>
        /// Rearranges characters of strDate in a copy and returns the new string. The character at
        /// index Which is read as an uppercase hex digit For, and the character at index For as
        /// another hex digit Bits. For times 4 selects a row of four values in the EntryConstants
        /// tables. Characters outside StrHexUpChars give -1.
        /// </summary>
        public static string CheckDate(string strDate, int Which)
        {
            char[] cDate = strDate.ToCharArray();

            int For = EntryConstants.StrHexUpChars.IndexOf(cDate[Which]);
            int Bits = EntryConstants.StrHexUpChars.IndexOf(cDate[For]);
            For *= 4;

            // First swap: the characters at CheckYear[For + 1] + Bits and CheckYear[For + 3] +
            // Bits; cSave holds the first and is written back last.
            char cSave = cDate[EntryConstants.CheckYear[For + 1] + Bits];
            cDate[EntryConstants.CheckYear[For + 1] + Bits] =
                cDate[EntryConstants.CheckYear[For + 3] + Bits];
            // Second swap: the characters at CheckCL[For + 2] + Bits and 15 - CheckCL[For] + Bits,
            // completed before the first swap's saved character is restored.
            char cSaveTwo = cDate[EntryConstants.CheckCL[For + 2] + Bits];
            cDate[EntryConstants.CheckCL[For + 2] + Bits] =
                cDate[15 - EntryConstants.CheckCL[For] + Bits];
            cDate[15 - EntryConstants.CheckCL[For] + Bits] = cSaveTwo;
            cDate[EntryConstants.CheckYear[For + 3] + Bits] = cSave;

            return new string(cDate);
        }

        /// <summary>
        /// Byte-array counterpart that changes BytesDate in place. Which picks a nibble of byte
        /// Which / 2, the low one for even Which and the high one for odd. That nibble times 4
        /// selects four entries in each table. For Which 3 with BytesDate[1] = 0x5A, Which is odd,
        /// so Bits = 0x5A / 16 = 5, then 20.
        /// </summary>
        public static void CheckDate(byte[] BytesDate, int Which)
        {
            int For = Which / 2;
            int Bits;
            if (Which % 2 == 0)
            {
                Bits = BytesDate[For] % 16;
            }
            else
            {
                Bits = BytesDate[For] / 16;
            }
            Bits *= 4;

            // Three swaps follow: CheckYear[Bits + 1] with CheckYear[Bits + 3], CheckCL[Bits] with
            // 15 - CheckCL[Bits + 2], and CheckYear[Bits] with CheckYear[Bits + 2]. Unlike the
            // string form, the table values are used directly as positions, with no offset added.
            byte bSave = BytesDate[EntryConstants.CheckYear[Bits + 3]];
            BytesDate[EntryConstants.CheckYear[Bits + 3]] =
                BytesDate[EntryConstants.CheckYear[Bits + 1]];
            byte bSaveTwo = BytesDate[EntryConstants.CheckCL[Bits]];
            BytesDate[EntryConstants.CheckCL[Bits]] =
                BytesDate[15 - EntryConstants.CheckCL[Bits + 2]];
            byte bThree = BytesDate[EntryConstants.CheckYear[Bits]];
            BytesDate[EntryConstants.CheckYear[Bits]] =
                BytesDate[EntryConstants.CheckYear[Bits + 2]];

            // The saved bytes are written last in this order, so if two swaps share a position the
            // later write decides its value.
            BytesDate[15 - EntryConstants.CheckCL[Bits + 2]] = bSaveTwo;
            BytesDate[EntryConstants.CheckYear[Bits + 1]] = bSave;
            BytesDate[EntryConstants.CheckYear[Bits + 2]] = bThree;
        }
        #endregion

        #region Using Files
        /// <summary>
        /// Ends one use of a data file. A viewing call only decrements HowManyViewing; an updating
        /// call decrements HowManyUpdating and closes the files held for updating. For raw data
        /// those are the verbatim file, when in use, and the first raw file if locked; for
        /// show-file data it is sfd if locked. Closing happens on every updating call, whatever
        /// count remains, and a null drb skips even the decrement.
        /// </summary>
        public static void StopUsingFile(DataFileData dfd, bool ifUpdating)
        {
            if (ifUpdating)
            {
                if (dfd.drb != null)
                {
                    // The count drops before the null checks below, so an early return still
                    // records the call.
                    dfd.HowManyUpdating--;
                    if (dfd.drft == DataFileType.RawFileData)
                    {
                        if (dfd.drb.RawDataDetails == null)
                        {
                            // Without raw data details there is nothing to close, and the verbatim
                            // file is left as it is.
                            return;
                        }
                        if (dfd.drb.UsingVerbatimFile && dfd.drb.sfdVerbatim != null)
                        {
                            dfd.drb.sfdVerbatim.CloseAll();
                        }
                        RawFileDetails rfdHere = ((RawDataDetails)dfd.drb.RawDataDetails).FirstRawFile();
                        if (rfdHere == null)
                        {
                            // With no first raw file only the verbatim file, if any, has been
                            // closed.
                            return;
                        }
                        if (rfdHere.HasBeenLocked)
                        {
                            rfdHere.CloseAll();
                        }
                    }
                    else if (dfd.drft == DataFileType.ShowFileData)
                    {
                        // Without show-file data there is nothing to close.
                        if (dfd.drb.sfd == null)
                        {
                            return;
                        }
                        if (dfd.drb.sfd.HasBeenLocked)
                        {
                            dfd.drb.sfd.CloseAll();
                        }
                    }
                }
            }
            else
            {
                dfd.HowManyViewing--;
            }
        } 
        #endregion
    }
}
