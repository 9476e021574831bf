/*
 * Reads the controls of the one tab named in pgtLast, checks them and writes the results into the
 * settings held by pdNewGlobal.Pdp. Numeric fields pass through CompanionTools.ValueFromTextBox
 * with fixed or derived bounds, and some bounds are computed from values stored earlier in the
 * same pass, so the order of steps inside a case matters. The FTP case stores scrambled
 * credentials and then sends a directory listing request, remembering each failing combination in
 * strDownloadChecked or strUploadChecked across calls. After the switch, a study name rule for
 * Invade diallers runs on the stored values, and any failure selects the matching tab and focuses
 * the box recorded in tbOK.
 */
using System;

using System.Windows.Forms;
using System.IO;
using System.Net;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace VeldaTro.Britenix.Program
{
    public partial class FormProjectGlobal : Form
    {
        #region enumerations
        #endregion

        #region routine
        /// <summary>
        /// Checks and saves only the tab recorded in pgtLast, writing the entries into
        /// pdNewGlobal.Pdp. It shows a message for each invalid entry and returns false, having
        /// moved back to that tab and, where a text box is at fault, focused it. A break inside a
        /// case leaves the switch early, so later fields on that tab keep their old values, but the
        /// study name check and the tab selection below still run.
        /// </summary>
        private bool GlobalFlagsOK()
        {
            // Set for the length of the check and cleared on both return paths.
            this.inGlobalCheck = true;
            // Holds the code order text, so the string that passed DataCodeOrderOK is the same one
            // that is stored.
            string strTryCode;
            // Receives the parsed number from each range check. Every check reuses it, so each
            // store must follow its own check before the next check overwrites it.
            int iTryValue;
            // Starts true and is only ever set to false, so one failed check decides the result
            // even when later checks in the same case pass.
            bool sOK = true;
            // Records the text box that failed a check; while it stays null, the failure path
            // changes no focus.
            TextBox tbOK = null;

            // Each case reads only the controls of its own tab, so settings from other tabs stay
            // as stored until their own tab is checked.
            switch (this.pgtLast)
            {
                case ProjectGlobalTabs.General:
                    {
                        // Stored without trimming. The Invade study name rule after the switch
                        // reads this stored value, so leading or trailing spaces count there as
                        // invalid characters and are dropped.
                        this.pdNewGlobal.Pdp.strStudyName = this.textBoxStudyName.Text;
                        // Only an enabled length box is read. With no selected item, the ToString
                        // call throws as well, and the empty catch again keeps the previous
                        // EntryNameMax.
                        if (this.comboBoxEntryLength.Enabled)
                        {
                            // If the selection does not parse, the previous EntryNameMax is kept.
                            try { this.pdNewGlobal.Pdp.EntryNameMax = int.Parse(comboBoxEntryLength.SelectedItem.ToString()); }
                            catch { }
                        }
                        // These check boxes are copied on every pass, whether or not they are
                        // enabled, unlike the guarded options further down.
                        this.pdNewGlobal.Pdp.NamesUpper = this.checkBoxUpperNames.Checked;
                        this.pdNewGlobal.Pdp.AllowEmptyTexts = this.checkBoxAllowEmptyTexts.Checked;
                        this.pdNewGlobal.Pdp.IgnoreCarryForward = this.checkBoxIgnoreCarry.Checked;
                        this.pdNewGlobal.Pdp.IgnoreAmbiguous = this.checkBoxIgnoreAmbiguous.Checked;

                        this.pdNewGlobal.Pdp.IndividualForNew = this.checkBoxIndividualNew.Checked;
                        this.pdNewGlobal.Pdp.PasteAsMulti = this.checkBoxPasteAsMulti.Checked;
                        // Disabled options are not read, so their stored value stays unchanged.
                        // The same rule applies to the other Enabled checks below.
                        if (this.checkBoxNoScanBeforeSave.Enabled) { this.pdNewGlobal.Pdp.NoScanBeforeSave = this.checkBoxNoScanBeforeSave.Checked; }
                        this.pdNewGlobal.Pdp.ZeroFillResponses = this.checkBoxZeroFillResponses.Checked;
                        this.pdNewGlobal.Pdp.MultiFixedResponses = this.checkBoxMultiFixed.Checked;
                        if (this.checkBoxNoExportUnallocated.Enabled) { this.pdNewGlobal.Pdp.NoExportUnallocated = this.checkBoxNoExportUnallocated.Checked; }
                        if (this.checkBoxNoExportEmpty.Enabled) { this.pdNewGlobal.Pdp.NoExportEmpty = this.checkBoxNoExportEmpty.Checked; }
                        if (this.checkBoxQuestionNames.Enabled) { this.pdNewGlobal.Pdp.QuestionNames = this.checkBoxQuestionNames.Checked; }
                        if (this.checkBoxOldLabelsCL.Enabled) { this.pdNewGlobal.Pdp.OldStyleLabelsSTP = this.checkBoxOldLabelsCL.Checked; }
                        if (this.checkBoxAveragesAsQuestion.Enabled) { this.pdNewGlobal.Pdp.MeansAsQuestion = this.checkBoxAveragesAsQuestion.Checked; }
                        // A disabled or unchecked minimum stores 0. When it is checked, at least 1
                        // must be entered.
                        if (this.checkBoxMinimum.Enabled)
                        {
                            if (this.checkBoxMinimum.Checked)
                            {
                                // Accepts 1 up to int.MaxValue. For example, 0 fails with the
                                // ERR_Global_MinShow message, while 5 is stored as MinimumToShow.
                                if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMinimum, false, 1, int.MaxValue, out iTryValue, false))
                                {
                                    // Recording the box here is what lets the failure path after
                                    // the switch put the focus on it.
                                    tbOK = this.textBoxMinimum;
                                    MessageBox.Show
                                        (Portable.Library.AllTexts.ERR_Global_MinShow, Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    sOK = false;
                                }
                                else { this.pdNewGlobal.Pdp.MinimumToShow = iTryValue; }
                            }
                            else { this.pdNewGlobal.Pdp.MinimumToShow = 0; }
                        }
                        else { this.pdNewGlobal.Pdp.MinimumToShow = 0; }
                    }
                    // Nothing inside the General case breaks, so all its fields are stored even
                    // when the minimum check fails.
                    break;
                // Widths and the record length are stored before the location checks, which read
                // them back from pdNewGlobal.Pdp to compute their upper bounds.
                case ProjectGlobalTabs.RawData:
                    {
                        // Stored from the check box whether or not it is enabled, unlike the two
                        // radio buttons that follow.
                        this.pdNewGlobal.Pdp.HasCSVData = this.checkBoxHasCSVData.Checked;
                        if (this.radioButtonBinary.Enabled) { this.pdNewGlobal.Pdp.BinaryDataFormat = this.radioButtonBinary.Checked; }
                        if (this.radioButtonMultiple.Enabled) { this.pdNewGlobal.Pdp.CardDataFormat = this.radioButtonMultiple.Checked; }
                        #region code order
                        if (this.textBoxCodeOrder.Enabled)
                        {
                            strTryCode = this.textBoxCodeOrder.Text;
                            // DataCodeOrderOK decides what a valid code order is; on failure
                            // DataCodeOrder keeps its old value.
                            if (!Library.CheckEntryClass.DataCodeOrderOK(strTryCode))
                            {
                                tbOK = this.textBoxCodeOrder;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_CodeOrder,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                // Leaves the switch, so record length, job, widths and locations
                                // are not read on this pass.
                                break;
                            }
                            this.pdNewGlobal.Pdp.DataCodeOrder = strTryCode;
                        }
                        #endregion
                        #region record length
                        // RecordLength is written here before the location checks below read it.
                        // With this box disabled, those bounds use the length already stored,
                        // which the CardTypes tab can also set.
                        if (this.textBoxTotal.Enabled)
                        {
                            // The record length must be at least 1. With 0 or text that is not a
                            // number, tbOK points at textBoxTotal and the break skips every later
                            // field of this tab.
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxTotal, false, 1, int.MaxValue, out iTryValue, false))
                            {
                                tbOK = this.textBoxTotal;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_RecordLength,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            this.pdNewGlobal.Pdp.RecordLength = iTryValue;
                        }
                        #endregion
                        // Runs only when the job check box is enabled. A disabled box leaves
                        // JobName as stored, and the job location step then skips too, since it
                        // also needs the box enabled.
                        if (this.checkBoxHasJob.Enabled)
                        {
                            // An unchecked job option clears the job name, which also stops the
                            // job location step below from running.
                            if (this.checkBoxHasJob.Checked)
                            { this.pdNewGlobal.Pdp.JobName = this.textBoxJobName.Text.Trim(); }
                            else
                            { this.pdNewGlobal.Pdp.JobName = ""; }
                        }
                        #region serial width
                        // Runs before the serial location step, whose upper bound uses the
                        // WidthSerial stored here.
                        if (this.textBoxSerialWidth.Enabled)
                        {
                            // The serial width may be 0 to 15.
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSerialWidth, false, 0, 15, out iTryValue, false))
                            {
                                tbOK = this.textBoxSerialWidth;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Serial,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            // Stored even when it is 0; the serial location step below then
                            // computes its bound from this width.
                            this.pdNewGlobal.Pdp.WidthSerial = iTryValue;
                            // A serial width of 0 means there is no serial field, so its location
                            // is reset to 0 as well.
                            if (iTryValue == 0) { this.pdNewGlobal.Pdp.LocationSerial = 0; }
                        }
                        #endregion
                        #region card width
                        // Stored before the card location step, whose upper bound uses this
                        // WidthCard.
                        if (this.textBoxCardWidth.Enabled)
                        {
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxCardWidth, false, 1, int.MaxValue, out iTryValue, false))
                            {
                                tbOK = this.textBoxCardWidth;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Card,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            this.pdNewGlobal.Pdp.WidthCard = iTryValue;
                        }
                        #endregion
                        #region job location
                        // Needs the job box enabled and checked and the location box enabled, so
                        // it runs only when JobName has just been set from textBoxJobName above.
                        if (this.checkBoxHasJob.Enabled && this.checkBoxHasJob.Checked && this.textBoxLocationJob.Enabled)
                        {
                            // The bound keeps the job name inside the record. For example, with
                            // RecordLength 80 and a TextLength of 3 for the job name, iMax is 80 -
                            // 3 + 1 = 78, the last start column from which the name still ends by
                            // column 80.
                            int iMax = int.MaxValue;
                            // With FromColumn the location has no upper bound, only the minimum of
                            // 1.
                            if (this.pdNewGlobal.Pdp.DataLocationTreatment != Portable.Library.DataLocationTreatments.FromColumn)
                            { iMax = this.pdNewGlobal.Pdp.RecordLength - Portable.Library.General.TextLength(this.pdNewGlobal.Pdp.JobName) + 1; }
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationJob, false, 1, iMax, out iTryValue, false))
                            {
                                tbOK = this.textBoxLocationJob;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Job,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            // LocationJob is stored only after passing the bound computed from the
                            // RecordLength and JobName of this same pass.
                            this.pdNewGlobal.Pdp.LocationJob = iTryValue;
                        }
                        #endregion
                        #region serial location
                        if (this.textBoxLocationSerial.Enabled)
                        {
                            // Same rule as for the job location. With RecordLength 80 and
                            // WidthSerial 6, the bound is 80 - 6 + 1 = 75, so a serial starting at
                            // column 75 fills columns 75 to 80.
                            int iMax = int.MaxValue;
                            if (this.pdNewGlobal.Pdp.DataLocationTreatment != Portable.Library.DataLocationTreatments.FromColumn)
                            { iMax = this.pdNewGlobal.Pdp.RecordLength - this.pdNewGlobal.Pdp.WidthSerial + 1; }
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationSerial, false, 1, iMax, out iTryValue, false))
                            {
                                tbOK = this.textBoxLocationSerial;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Serial,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            this.pdNewGlobal.Pdp.LocationSerial = iTryValue;
                        }
                        #endregion
                        #region card location
                        // This is the last step of the tab, so a failure needs no break;
                        // LocationCard then keeps its old value.
                        if (this.textBoxLocationCard.Enabled)
                        {
                            // With RecordLength 80 and WidthCard 2, the upper bound is 80 - 2 + 1
                            // = 79.
                            int iMax = int.MaxValue;
                            if (this.pdNewGlobal.Pdp.DataLocationTreatment != Portable.Library.DataLocationTreatments.FromColumn)
                            { iMax = this.pdNewGlobal.Pdp.RecordLength - this.pdNewGlobal.Pdp.WidthCard + 1; }
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxLocationCard, false, 1, iMax, out iTryValue, false))
                            {
                                tbOK = this.textBoxLocationCard;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Card,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                            }
                            else
                            { this.pdNewGlobal.Pdp.LocationCard = iTryValue; }
                        }
                        #endregion
                    }
                    break;
                case ProjectGlobalTabs.Input:
                    {
                        // All input options are read on every check. The execute file is required
                        // only when execute is used.
                        this.pdNewGlobal.Pdp.ClassicInput = this.checkBoxClassicInput.Checked;
                        this.pdNewGlobal.Pdp.RejectUnallocated = this.checkBoxUnallocated.Checked;
                        this.pdNewGlobal.Pdp.UseAllDigits = this.checkBoxUseAllDigits.Checked;
                        this.pdNewGlobal.Pdp.LocationsInInput = this.checkBoxShowLocations.Checked;
                        this.pdNewGlobal.Pdp.BackupEveryRecord = this.checkBoxBackupEveryRecord.Checked;
                        #region execute
                        // UsesExecute is stored before the file is checked, so a failed check
                        // still leaves it on in the stored settings.
                        this.pdNewGlobal.Pdp.UsesExecute = this.checkBoxUseExecute.Checked;
                        if (this.pdNewGlobal.Pdp.UsesExecute)
                        {
                            // The trimmed path is stored even when it turns out empty; no check
                            // that the file exists is made here.
                            string strExecute = textBoxExecuteFile.Text.Trim();
                            this.pdNewGlobal.Pdp.StrExecuteFile = strExecute;
                            if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrExecuteFile))
                            {
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_ExecuteA,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                // No box is recorded and no break is needed, as this is the last
                                // step of the tab.
                                sOK = false;
                            }
                        }
                        #endregion
                    }
                    break;
                // Download settings are handled first and upload settings second. A break in the
                // download part skips the upload part entirely, leaving UsesUpload and the upload
                // fields as stored.
                case ProjectGlobalTabs.FTP:
                    {
                        #region download
                        // Stored before the fields are checked, so a failed download check still
                        // leaves UsesDownload on.
                        this.pdNewGlobal.Pdp.UsesDownload = this.checkBoxUseDownload.Checked;
                        if (this.pdNewGlobal.Pdp.UsesDownload)
                        {
                            // Trim removes spaces around the values, and the trimmed text is used
                            // both for scrambled storage and for the connection test.
                            string strFtpDown = this.textBoxURLForFTPDown.Text.Trim();
                            string strUserDown = this.textBoxUserForFTPDown.Text.Trim();
                            string strPasswordDown = this.textBoxPasswordForFTPDown.Text.Trim();
                            // The scrambled values are what get stored. The connection test itself
                            // uses the plain trimmed text.
                            this.pdNewGlobal.Pdp.StrDownloadURL = Library.Scramble.ScrambleText(strFtpDown);
                            this.pdNewGlobal.Pdp.StrDownloadUser = Library.Scramble.ScrambleText(strUserDown);
                            this.pdNewGlobal.Pdp.StrDownloadPassword = Library.Scramble.ScrambleTwo(strPasswordDown);
                            // An empty URL, user or password stops the FTP case at once, before
                            // any upload settings are read.
                            if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadURL) || string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadUser) || string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrDownloadPassword))
                            {
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_DownloadFTP,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                // This break also skips the whole upload part below.
                                break;
                            }
                            // The combination is recorded in strDownloadChecked only when the test
                            // fails. So a failing combination is not tested again on the next
                            // save, while a passing one is tested each time.
                            if ((strFtpDown + "/" + strUserDown + "/" + strPasswordDown) != this.strDownloadChecked)
                                /* have not checked this combination yet. Note that this allows the user to hit Cancel and still hit Save and have the combination not checked a second time */
                            {
                                // Declared outside the first try so that the second try can send
                                // the request built here.
                                FtpWebRequest requestDirDown = null;
                                try
                                {
                                    // WebRequest.Create picks the request class from the URL
                                    // scheme. A malformed URL, or a scheme that does not give an
                                    // FtpWebRequest, throws here in the create call or in the cast
                                    // and is caught below.
                                    requestDirDown = (FtpWebRequest)WebRequest.Create(strFtpDown);
                                    // A name listing proves that the login and the path work
                                    // without changing anything on the server.
                                    requestDirDown.Method = WebRequestMethods.Ftp.ListDirectory; //("NLST");
                                    requestDirDown.Credentials = new NetworkCredential(strUserDown, strPasswordDown);
                                    // With EnableSsl, the request asks the server for an encrypted
                                    // connection, so a server without FTPS support fails the test.
                                    requestDirDown.EnableSsl = true;
                                    requestDirDown.KeepAlive = true;
                                    requestDirDown.UseBinary = true;
                                    // In passive mode the client opens the data connection to a
                                    // port that the server names.
                                    requestDirDown.UsePassive = true;
                                    // 120000 ms gives the listing request two minutes.
                                    requestDirDown.Timeout = 120000;
                                }
                                catch (Exception ex)
                                {
                                    // An error while building the request, such as a URL that is
                                    // not an FTP address, is reported with marker (1). Errors
                                    // while getting the response use (2) and (3).
                                    MessageBox.Show(Portable.Library.AllTexts.WAR_Global_DownloadTest + " (1):" + Environment.NewLine + ex.Message,
                                        Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    sOK = false;
                                    this.strDownloadChecked = strFtpDown + "/" + strUserDown + "/" + strPasswordDown;
                                    break;
                                }
                                try
                                {
                                    // The response itself is not read. Getting past this line
                                    // without an exception counts as a passed test, and then
                                    // nothing is recorded in strDownloadChecked.
                                    FtpWebResponse responseDown = (FtpWebResponse)requestDirDown.GetResponse();
                                }
                                catch (WebException ex)
                                {
                                    // A WebException whose status is Success is taken to mean the
                                    // site was reached, so only an information message is shown
                                    // and sOK stays as it was. Every other status counts as a
                                    // failed test.
                                    if ((int)ex.Status == (int)WebExceptionStatus.Success)
                                    {
                                        MessageBox.Show(Portable.Library.AllTexts.INF_FTP_SiteOK,
                                            Portable.Library.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                                    }
                                    else
                                    {
                                        MessageBox.Show(Portable.Library.AllTexts.WAR_Global_DownloadTest + " (2):" + Environment.NewLine + ex.Message,
                                            Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        sOK = false;
                                        this.strDownloadChecked = strFtpDown + "/" + strUserDown + "/" + strPasswordDown;
                                        break;
                                    }
                                }

                                catch (Exception ex)
                                {
                                    // Any exception from GetResponse other than a WebException
                                    // lands here with marker (3).
                                    MessageBox.Show(Portable.Library.AllTexts.WAR_Global_DownloadTest + " (3):" + Environment.NewLine + ex.Message,
                                        Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    sOK = false;
                                    this.strDownloadChecked = strFtpDown + "/" + strUserDown + "/" + strPasswordDown;
                                    break;
                                }

                            }
                        }
                        #endregion
                        #region upload
                        // Unlike the download part, failures here do not break. Since nothing
                        // follows in this case, the effect is the same: the method goes on to the
                        // study name rule.
                        this.pdNewGlobal.Pdp.UsesUpload = this.checkBoxUseUpload.Checked;
                        if (this.pdNewGlobal.Pdp.UsesUpload)
                        {
                            string strFtp = this.textBoxURLForFTP.Text.Trim();
                            string strUser = this.textBoxUserForFTP.Text.Trim();
                            string strPassword = this.textBoxPasswordForFTP.Text.Trim();
                            this.pdNewGlobal.Pdp.StrUploadURL = Library.Scramble.ScrambleText(strFtp);
                            this.pdNewGlobal.Pdp.StrUploadUser = Library.Scramble.ScrambleText(strUser);
                            this.pdNewGlobal.Pdp.StrUploadPassword = Library.Scramble.ScrambleTwo(strPassword);
                            // Tests the scrambled strings for blanks, as the download part does.
                            if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadURL) || string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadUser) || string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.StrUploadPassword))
                            {
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_UploadFTP,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                            }
                            else if ((strFtp + "/" + strUser + "/" + strPassword) != this.strUploadChecked)
                                /* have not checked this combination yet. Note that this allows the user to hit Cancel and still hit Save and have the combination not checked a second time */
                            {
                                // Built and tested exactly like the download request, with the
                                // same SSL, passive, binary and two minute timeout settings.
                                FtpWebRequest requestDir = null;
                                try
                                {
                                    requestDir = (FtpWebRequest)WebRequest.Create(strFtp);
                                    requestDir.Method = WebRequestMethods.Ftp.ListDirectory; //("NLST");
                                    requestDir.Credentials = new NetworkCredential(strUser, strPassword);
                                    requestDir.EnableSsl = true;
                                    requestDir.KeepAlive = true;
                                    requestDir.UseBinary = true;
                                    requestDir.UsePassive = true;
                                    requestDir.Timeout = 120000;
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(Portable.Library.AllTexts.WAR_Global_UploadTest + " (1):" + Environment.NewLine + ex.Message,
                                        Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    sOK = false;
                                    this.strUploadChecked = strFtp + "/" + strUser + "/" + strPassword;
                                    // Leaves the switch and skips the response test.
                                    break;
                                }
                                try
                                {
                                    // As for download, only the absence of an exception matters
                                    // here.
                                    FtpWebResponse response = (FtpWebResponse)requestDir.GetResponse();
                                }
                                catch (WebException ex)
                                {
                                    if ((int)ex.Status == (int)WebExceptionStatus.Success)
                                    {
                                        MessageBox.Show(Portable.Library.AllTexts.INF_FTP_SiteOK,
                                            Portable.Library.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

                                    }
                                    else
                                    {
                                        MessageBox.Show(Portable.Library.AllTexts.WAR_Global_UploadTest + " (2):" + Environment.NewLine + ex.Message,
                                            Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        sOK = false;
                                        this.strUploadChecked = strFtp + "/" + strUser + "/" + strPassword;
                                    }
                                }

                                catch (Exception ex)
                                {
                                    MessageBox.Show(Portable.Library.AllTexts.WAR_Global_UploadTest + " (3):" + Environment.NewLine + ex.Message,
                                        Portable.Library.AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    sOK = false;
                                    this.strUploadChecked = strFtp + "/" + strUser + "/" + strPassword;
                                }
                            }
                        }
                        #endregion
                    }
                    break;
                case ProjectGlobalTabs.CATI:
                    {
                        #region dialler
                        // NeedsDialler is stored first, so the study name rule after the switch
                        // sees the new value even when a later dialler step fails.
                        this.pdNewGlobal.Pdp.NeedsDialler = this.checkBoxDialler.Checked;
                        if (this.pdNewGlobal.Pdp.NeedsDialler)
                        {
                            // Address and port are stored as trimmed text and only checked for
                            // being empty here.
                            this.pdNewGlobal.Pdp.strDiallerAddress = this.textBoxDiallerAddress.Text.Trim();
                            this.pdNewGlobal.Pdp.strDiallerPort = this.textBoxDiallerPort.Text.Trim();
                            // Both fields must be non-blank. An empty one stops the tab before the
                            // socket, wait and button settings are read.
                            if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strDiallerAddress) || string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strDiallerPort))
                            {
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Dialler,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            // If neither socket radio button is checked, the value already held is
                            // kept. A value of None rejects the dialler setting.
                            if (this.radioButtonInvadePDS.Checked) { this.pdNewGlobal.Pdp.SocketToUse = VeldaTro.Britenix.Portable.Library.SocketCATI.Invade; }
                            else if (this.radioButtonNativePDS.Checked) { this.pdNewGlobal.Pdp.SocketToUse = VeldaTro.Britenix.Portable.Library.SocketCATI.Native; }
                            // SocketToUse is read again after the switch, where Invade brings in
                            // the study name rule.
                            if (this.pdNewGlobal.Pdp.SocketToUse == VeldaTro.Britenix.Portable.Library.SocketCATI.None)
                            {
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_Dialler,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            // The hide flags store the opposite of the "available" check boxes.
                            this.pdNewGlobal.Pdp.HideButtonPDS = !this.checkBoxAvailablePDS.Checked;
                            // When the PDS button is hidden, SecondsWaitForPDS keeps its stored
                            // value.
                            if (!this.pdNewGlobal.Pdp.HideButtonPDS)
                            {
                                // The PDS wait is read only when the PDS button is available and
                                // must be 10 to 600 seconds.
                                if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSecondsWait, false, 10, 600, out iTryValue, false))
                                {
                                    tbOK = this.textBoxSecondsWait;
                                    MessageBox.Show
                                        (Portable.Library.AllTexts.ERR_Global_SecondsWait,
                                        Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    sOK = false;
                                    break;
                                }
                                this.pdNewGlobal.Pdp.SecondsWaitForPDS = iTryValue;
                            }
                            // Stored only with a dialler and after all dialler checks pass; any
                            // break above leaves it unchanged.
                            this.pdNewGlobal.Pdp.NeedsCallEndInfo = this.checkBoxInputCallEnd.Checked;
                        }
                        // These button flags and the app setting below are saved even when no
                        // dialler is used.
                        this.pdNewGlobal.Pdp.HideButtonAddSerial = !this.checkBoxAvailableAddSerial.Checked;
                        this.pdNewGlobal.Pdp.HideButtonNotTried = !this.checkBoxAvailableNotTried.Checked;
                        this.pdNewGlobal.Pdp.HideButtonSample = !this.checkBoxAvailableSample.Checked;
                        // The check box decides between the encoded hours below and the 0 stored
                        // for the option being off.
                        if (this.checkBoxPrivateApps.Checked)
                        {
                            // Hours may be 0 to 240.
                            if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxHours, false, 0, 240, out iTryValue, false))
                            {
                                tbOK = this.textBoxHours;
                                MessageBox.Show
                                    (Portable.Library.AllTexts.ERR_Global_HoursWait,
                                    Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                sOK = false;
                                break;
                            }
                            // The stored value is the entered hours plus one, so 0 can stand for
                            // the option being off. For example, entering 0 stores 1 and entering
                            // 240 stores 241.
                            this.pdNewGlobal.Pdp.HoursWaitForMeAPP = iTryValue + 1;
                        }
                        else { this.pdNewGlobal.Pdp.HoursWaitForMeAPP = 0; }
                        // Stored on every pass of this tab, but a failed hours check breaks before
                        // it and leaves PhoneNumbersHide unchanged.
                        this.pdNewGlobal.Pdp.PhoneNumbersHide = this.checkBoxPhoneHide.Checked;
                        #endregion
                    }
                    break;
                // Only the card length is read on this tab, and only when its box is enabled.
                case ProjectGlobalTabs.CardTypes:
                    if (this.textBoxCardLength.Enabled)
                    {
                        #region also record length
                        // Card length must be at least 10 and below DigitsForCardDivisor. For
                        // example, a divisor of 1000 allows up to 999. It is saved as
                        // RecordLength, the same setting the raw data tab edits.
                        if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxCardLength, false, 10, (this.pdNewGlobal.Pdp.DigitsForCardDivisor - 1), out iTryValue, false))
                        {
                            tbOK = this.textBoxCardLength;
                            MessageBox.Show
                                (Portable.Library.AllTexts.ERR_Global_RecordLength,
                                Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            sOK = false;
                        }
                        else { this.pdNewGlobal.Pdp.RecordLength = iTryValue; }
                        #endregion
                    }
                    break;
                case ProjectGlobalTabs.Texts:
                    {
                        // Texts are stored as entered, without trimming, and only from enabled
                        // boxes.
                        if (this.textBoxDescription.Enabled) { this.pdNewGlobal.Pdp.ProjectTitle = this.textBoxDescription.Text; }
                        if (this.textBoxTitle.Enabled) { this.pdNewGlobal.Pdp.AnalysisTitle = this.textBoxTitle.Text; }
                        if (this.textBoxFooter.Enabled) { this.pdNewGlobal.Pdp.Footer = this.textBoxFooter.Text; }
                    }
                    break;
            }
            // This check runs whichever tab was checked, because an Invade dialler needs the study
            // name. Names are allowed only letters, digits and underscore.
            if (this.pdNewGlobal.Pdp.NeedsDialler && this.pdNewGlobal.Pdp.SocketToUse == VeldaTro.Britenix.Portable.Library.SocketCATI.Invade)
            {
                #region check study name
                // NeedsDialler and SocketToUse come from the stored settings, so they may come
                // from an earlier check of the CATI tab rather than this pass. A missing name sets
                // no box and leaves pgtLast as it is, so the failure path selects the tab just
                // checked and changes no focus.
                if (string.IsNullOrWhiteSpace(this.pdNewGlobal.Pdp.strStudyName))
                {
                    MessageBox.Show
                        (Portable.Library.AllTexts.ERR_Global_StudyMissing,
                        Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    sOK = false;
                }
                else
                {
                    // Built one character at a time from the valid characters only.
                    string strStudyNameFixed = "";
                    bool fInvalid = false;
                    // Invalid characters are dropped rather than replaced. A name made only of
                    // invalid characters therefore becomes empty.
                    for (int i = 0; i < this.pdNewGlobal.Pdp.strStudyName.Length; i++)
                    {
                        // Char.IsLetterOrDigit accepts any Unicode letter or digit, not only
                        // ASCII. For example, "Wave 2-B" keeps W, a, v, e, 2 and B and becomes
                        // "Wave2B".
                        if (Char.IsLetterOrDigit(this.pdNewGlobal.Pdp.strStudyName[i]) || this.pdNewGlobal.Pdp.strStudyName[i] == '_')
                        { strStudyNameFixed += this.pdNewGlobal.Pdp.strStudyName[i]; }
                        else
                        {
                            fInvalid = true;
                        }
                    }
                    // The cleaned name is saved and shown, and pgtLast is switched to General, so
                    // the failure below brings the user to the study name tab. Because the stored
                    // value was changed, globalHasChanged is set.
                    if (fInvalid)
                    {
                        this.globalHasChanged = true;
                        this.pdNewGlobal.Pdp.strStudyName = strStudyNameFixed;
                        MessageBox.Show
                            (Portable.Library.AllTexts.ERR_Global_StudyFaulty + Environment.NewLine + strStudyNameFixed,
                            Portable.Library.AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // Updating the text box keeps the General tab showing the stored value, so
                        // the next General check reads the cleaned name.
                        this.textBoxStudyName.Text = strStudyNameFixed;
                        this.pgtLast = ProjectGlobalTabs.General;
                        sOK = false;
                    }
                }
                #endregion
            }
            // Every failure path meets here, after all messages for this pass have been shown.
            if (!sOK)
            {
                #region put this tab on
                // FTP and Unknown have no entry here, so for them the tab selected in the control
                // stays as it is.
                switch (this.pgtLast)
                {
                    // These indices must follow the page order of tabControlGlobal. Reordering the
                    // pages needs the same change here.
                    case ProjectGlobalTabs.General: this.tabControlGlobal.SelectedIndex = 0; break;
                    case ProjectGlobalTabs.RawData: this.tabControlGlobal.SelectedIndex = 1; break;
                    case ProjectGlobalTabs.Input: this.tabControlGlobal.SelectedIndex = 2; break;
                    case ProjectGlobalTabs.CATI: this.tabControlGlobal.SelectedIndex = 4; break;
                    case ProjectGlobalTabs.CardTypes: this.tabControlGlobal.SelectedIndex = 5; break;
                    case ProjectGlobalTabs.Texts: this.tabControlGlobal.SelectedIndex = 6; break;
                }
                #endregion
                // Only checks that set tbOK get focus and selection; the FTP, execute and dialler
                // messages leave the focus where it is.
                if (tbOK != null) { tbOK.Focus(); tbOK.SelectAll(); }
                this.inGlobalCheck = false;
                return false;
            }
            this.inGlobalCheck = false;
            return true;
        }
        #endregion
    }
}
