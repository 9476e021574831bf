/*
 * Edit handlers for the global project settings dialog. All edits go to pdNewGlobal, a copy cloned
 * from pdMain when the dialog loads, and reach pdMain only through GlobalReplace when OK is
 * pressed. Almost every handler returns early while inGlobalShow is set. That flag is raised
 * whenever the form fills controls itself, so loading values or setting one control from code is
 * not recorded as a user edit. Each accepted edit calls GlobalChanged with the tab it belongs to,
 * and OK, closing the window and switching tabs all run GlobalFlagsOK before going on.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Forms;

    using Library;
    using Portable.Library;

    using Scramble = VeldaTro.Britenix.Library.Scramble;

    public partial class FormProjectGlobal : System.Windows.Forms.Form
    {
        /// <summary>
        /// Prepares a fresh editing session, so it must run before any handler can act on
        /// pdNewGlobal.
        /// </summary>
        private void FormProjectGlobal_Load(object sender, System.EventArgs e)
        {
            this.listViewCardTypes.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);

            this.Invalidate();

            // Keeps the label's text as loaded in strNotSet before ShowGlobal runs.
            this.strNotSet = this.labelRangeApp.Text;

            // inGlobalShow stays set while ShowGlobal fills the controls, so the many
            // CheckedChanged and TextChanged events that filling raises do not count as edits.
            this.inGlobalShow = true;
            this.inGlobalCheck = false;
            this.globalHasChanged = false;
            this.pgtLast = ProjectGlobalTabs.Unknown;
            this.strUploadChecked = string.Empty;
            this.strDownloadChecked = string.Empty;
            // Edits go to this clone; pdMain is only touched in ButtonOK_Click, so Cancel leaves
            // the project as it was.
            this.pdNewGlobal = this.pdMain.CloneGlobal();

            if (this.showTexts)
            {
                // Opens on the texts tab when showTexts is set. This happens before ShowGlobal,
                // while inGlobalShow is set, and tabControlGlobal_SelectedIndexChanged does not
                // check that flag.
                this.tabControlGlobal.SelectedIndex = this.tabControlGlobal.TabPages.IndexOf(this.tabPageTexts);
            }

            this.ShowGlobal();

            // The closing handler is attached only at the end of loading, so the prompt for
            // unsaved changes covers user edits and not the setup above.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Closing_Click);
        }

        /// <summary>
        /// Asks about unsaved edits only when globalHasChanged is set. Cancel keeps the form open,
        /// Yes runs the OK steps, and No lets the form close without saving.
        /// </summary>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.globalHasChanged)
            {
                DialogResult result = System.Windows.Forms.MessageBox.Show(AllTexts.QUE_Closing_Global, AllTexts.INF_Banner_Question, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // OK's steps; they leave globalHasChanged set when GlobalFlagsOK fails
                    this.ButtonOK_Click(sender, e);
                    // The form stays open only if the OK steps left globalHasChanged set, which
                    // happens when GlobalFlagsOK rejects the values.
                    e.Cancel = this.globalHasChanged;
                }
            }
        }

        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            // globalHasChanged is cleared before Close so Closing_Click does not ask about the
            // edits being thrown away.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalHasChanged = false;
            this.Close();
        }

        /// <summary>
        /// With edits pending, it validates them, copies them into pdMain, and then brings
        /// dependent project data up to date. With no edits it closes with DialogResult.Cancel.
        /// </summary>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            if (this.globalHasChanged)
            {
                // Invalid settings keep the dialog open with the flag still set. Closing_Click
                // relies on this to cancel the close.
                if (!this.GlobalFlagsOK())
                {
                    return;
                }

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                // Replaces the project's global settings with the edited copy. Every step below
                // reads pdMain, so it must come after this line.
                this.pdMain.GlobalReplace(this.pdNewGlobal);
                // Cleared before Close is called below, so Closing_Click does not prompt a second
                // time.
                this.globalHasChanged = false;

                this.pdMain.Pdp.EntryLocsGlobalChanged();
                // In automatic location mode, locations are reallocated at once, and a log window
                // opens only if the allocation wrote something to the log.
                if (this.pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic)
                {
                    EntryLog elLocations = new EntryLog(AllTexts.INF_Log_Locations, this.pdMain.Pdp.FullPath);
                    this.pdMain.Pdp.DataLocationsAllocate(0, elLocations);
                    if (elLocations.HasContents)
                        new FormLog(this.mainClass, elLocations).Show();
                }

                // Response keys are set only after locations may have been reallocated above.
                this.pdMain.Pdp.ResponseKeysSet();

                CompanionTools.ProjectHasBeenChanged(this.pdMain, this);

                // scanNeeded is set on this form, for instance when multiple fixed responses are
                // turned on. The scan runs only when locations are not automatic.
                if (this.scanNeeded && (this.pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Automatic))
                {
                    this.mainClass.ProjectScan();
                }

                // Warns, without blocking, when the serial number has no location or no width. By
                // then the settings are already saved.
                if ((this.pdMain.Pdp.LocationSerial == 0) || (this.pdMain.Pdp.WidthSerial == 0))
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show(AllTexts.WAR_Serial_None, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }

            this.Close();
        }

        /// <summary>
        /// Switching tabs re-runs the checks so problems show up as the user moves on. The result
        /// is ignored, so an invalid tab does not stop the switch, and inGlobalCheck keeps the
        /// checks from running inside themselves.
        /// </summary>
        private void tabControlGlobal_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalCheck)
            {
                this.GlobalFlagsOK();
            }
        }

        private void textBoxStudyName_TextChanged(object sender, System.EventArgs e)
        {
            // Also ignored while inGlobalCheck is set, so text written during the checks is not
            // taken as an edit.
            if ((!this.inGlobalShow) && (!this.inGlobalCheck))
            {
                this.pdNewGlobal.Pdp.strStudyName = this.textBoxStudyName.Text;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        /// <summary>
        /// Reads the maximum entry name length from the chosen combo item.
        /// </summary>
        private void comboBoxEntryLength_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // If no item is selected, ToString on null throws, and the empty catch swallows
                // it. A text that does not parse leaves EntryNameMax as it was. In both cases the
                // edit is still marked as changed below.
                try
                {
                    int temp;
                    if (int.TryParse(this.comboBoxEntryLength.SelectedItem.ToString(), out temp))
                    {
                        if ((temp >= int.MinValue) && (temp <= int.MaxValue))
                        {
                            this.pdNewGlobal.Pdp.EntryNameMax = temp;
                        }
                    }
                }
                catch
                {
                }

                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxUpperNames_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.NamesUpper = this.checkBoxUpperNames.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxAllowEmptyTexts_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.AllowEmptyTexts = this.checkBoxAllowEmptyTexts.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxIgnoreCarry_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.IgnoreCarryForward = this.checkBoxIgnoreCarry.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxIgnoreAmbiguous_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.IgnoreAmbiguous = this.checkBoxIgnoreAmbiguous.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxIndividualNew_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.IndividualForNew = this.checkBoxIndividualNew.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxPasteAsMulti_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.PasteAsMulti = this.checkBoxPasteAsMulti.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxNoScanBeforeSave_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.NoScanBeforeSave = this.checkBoxNoScanBeforeSave.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxInputAllDigits_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.UseAllDigits = this.checkBoxUseAllDigits.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        /// <summary>
        /// Most of the check boxes in this section copy their state straight into the matching
        /// pdNewGlobal.Pdp field and mark the General tab as changed.
        /// </summary>
        private void checkBoxZeroFillResponses_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.ZeroFillResponses = this.checkBoxZeroFillResponses.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxMultiFixed_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.MultiFixedResponses = this.checkBoxMultiFixed.Checked;
                // Turning multiple fixed responses on asks for a project scan after OK. Turning it
                // off does not clear scanNeeded, so a scan asked for earlier in the session still
                // runs.
                if (this.pdNewGlobal.Pdp.MultiFixedResponses)
                {
                    this.scanNeeded = true;
                }

                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxNoExportUnallocated_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.NoExportUnallocated = this.checkBoxNoExportUnallocated.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxNoExportEmpty_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.NoExportEmpty = this.checkBoxNoExportEmpty.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxQuestionNames_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.QuestionNames = this.checkBoxQuestionNames.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxOldLabelsCL_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.OldStyleLabelsSTP = this.checkBoxOldLabelsCL.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        private void checkBoxAveragesAsQuestion_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.MeansAsQuestion = this.checkBoxAveragesAsQuestion.Checked;
                this.GlobalChanged(ProjectGlobalTabs.General, false);
            }
        }

        /// <summary>
        /// The check box maps onto MinimumToShow as 1 for on and 0 for off, so 0 stands for "no
        /// minimum". This call passes true as the second argument of GlobalChanged, unlike the
        /// plain flag handlers.
        /// </summary>
        private void checkBoxMinimum_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.checkBoxMinimum.Checked)
                {
                    this.pdNewGlobal.Pdp.MinimumToShow = 1;
                }
                else
                {
                    this.pdNewGlobal.Pdp.MinimumToShow = 0;
                }

                this.GlobalChanged(ProjectGlobalTabs.General, true);
            }
        }

        /// <summary>
        /// Passes 1 and int.MaxValue as the bounds, so a typed 0 does not pass and the off value
        /// can only be set through the check box. Text that does not pass leaves the stored value
        /// unchanged.
        /// </summary>
        private void textBoxMinimum_TextChanged(object sender, System.EventArgs e)
        {
            int temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxMinimum, false, 1, int.MaxValue, out temp, false))
                {
                    this.pdNewGlobal.Pdp.MinimumToShow = temp;
                    this.GlobalChanged(ProjectGlobalTabs.General, false);
                }
            }
        }

        /// <summary>
        /// From here the handlers belong to the Input tab.
        /// </summary>
        private void checkBoxClassicInput_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.ClassicInput = this.checkBoxClassicInput.Checked;
                this.GlobalChanged(ProjectGlobalTabs.Input, false);
            }
        }

        private void checkBoxUnallocated_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.RejectUnallocated = this.checkBoxUnallocated.Checked;
                // Rejecting unallocated data also ticks the "no export of unallocated" box.
                // inGlobalShow is raised around that change so the other box's handler returns
                // early. Unticking this box leaves the other one as it is.
                if (this.checkBoxUnallocated.Checked)
                {
                    this.inGlobalShow = true;
                    this.checkBoxNoExportUnallocated.Checked = true;
                    this.inGlobalShow = false;
                }

                this.GlobalChanged(ProjectGlobalTabs.Input, false);
            }
        }

        private void checkBoxUseAllDigits_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.UseAllDigits = this.checkBoxUseAllDigits.Checked;
                this.GlobalChanged(ProjectGlobalTabs.Input, false);
            }
        }

        private void checkBoxShowLocations_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.LocationsInInput = this.checkBoxShowLocations.Checked;
                this.GlobalChanged(ProjectGlobalTabs.Input, false);
            }
        }

        private void checkBoxBackupEveryRecord_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.BackupEveryRecord = this.checkBoxBackupEveryRecord.Checked;
                this.GlobalChanged(ProjectGlobalTabs.Input, false);
            }
        }

        /// <summary>
        /// Turning reservation on builds the reserved serial list from the current serial width.
        /// Turning it off sets the list to null. Either way, the six range boxes are shown again
        /// afterwards.
        /// </summary>
        private void checkBoxReserve_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.checkBoxReserve.Checked)
                {
                    // A serial width under 5 is refused. Setting Checked to false raises this
                    // handler again, and inGlobalShow is not set at that point, so the unchecked
                    // branch runs too: it clears the list, marks the change and redraws the ranges
                    // before this call returns.
                    if (this.pdNewGlobal.Pdp.WidthSerial < 5)
                    {
                        DialogResult result = System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Serial_Width, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        this.pdNewGlobal.Pdp.ReservedSerials = null;
                        this.checkBoxReserve.Checked = false;
                        return;
                    }

                    List<long> reserved;
                    // SetReservedSerials fills the list from the serial width. The handlers below
                    // write at positions 0 to 5.
                    InputTools.SetReservedSerials(this.pdNewGlobal.Pdp.WidthSerial, out reserved);
                    this.pdNewGlobal.Pdp.ReservedSerials = reserved;
                }
                else
                {
                    this.pdNewGlobal.Pdp.ReservedSerials = null;
                }

                this.GlobalChanged(ProjectGlobalTabs.Input, false);

                // Filling the range text boxes would otherwise fire their six TextChanged handlers
                // and write back into ReservedSerials.
                this.inGlobalShow = true;
                this.ShowReservedSerials();
                this.inGlobalShow = false;
            }
        }

        /// <summary>
        /// The six range boxes map onto ReservedSerials in pairs: sample from/to at 0 and 1,
        /// program from/to at 2 and 3, user from/to at 4 and 5. Each accepts values from 1 up to
        /// GetMaxSerial().
        /// </summary>
        private void textBoxSampleFrom_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSampleFrom, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    // Each range box writes straight into the ReservedSerials list, which is
                    // replaced or set to null when the reserve box changes.
                    this.pdNewGlobal.Pdp.ReservedSerials[0] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void textBoxSampleTo_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSampleTo, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    this.pdNewGlobal.Pdp.ReservedSerials[1] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void textBoxProgramFrom_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxProgramFrom, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    this.pdNewGlobal.Pdp.ReservedSerials[2] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void textBoxProgramTo_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxProgramTo, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    this.pdNewGlobal.Pdp.ReservedSerials[3] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void textBoxUserFrom_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxUserFrom, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    this.pdNewGlobal.Pdp.ReservedSerials[4] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void textBoxUserTo_TextChanged(object sender, System.EventArgs e)
        {
            long temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxUserTo, true, 1, this.GetMaxSerial(), out temp, false))
                {
                    this.pdNewGlobal.Pdp.ReservedSerials[5] = temp;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        /// <summary>
        /// Switching download on or off marks the FTP tab as changed, with true as GlobalChanged's
        /// second argument.
        /// </summary>
        private void checkBoxUseDownload_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.UsesDownload = this.checkBoxUseDownload.Checked;
                this.GlobalChanged(ProjectGlobalTabs.FTP, true);
            }
        }

        private void textBoxURLForFTPDown_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // Download address, user and password are stored only while download is on in
                // pdNewGlobal. Text typed while it is off changes nothing and marks nothing.
                if (this.pdNewGlobal.Pdp.UsesDownload)
                {
                    // The URL and user name are stored through Scramble.ScrambleText. The password
                    // boxes use Scramble.ScrambleTwo instead.
                    this.pdNewGlobal.Pdp.StrDownloadURL = Scramble.ScrambleText(this.textBoxURLForFTPDown.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        private void textBoxUserForFTPDown_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.UsesDownload)
                {
                    this.pdNewGlobal.Pdp.StrDownloadUser = Scramble.ScrambleText(this.textBoxUserForFTPDown.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        private void textBoxPasswordForFTPDown_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.UsesDownload)
                {
                    this.pdNewGlobal.Pdp.StrDownloadPassword = Scramble.ScrambleTwo(this.textBoxPasswordForFTPDown.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        /// <summary>
        /// Same pattern as download: the flag is always written, and the three text boxes below
        /// store text only while upload is on.
        /// </summary>
        private void checkBoxUseUpload_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.UsesUpload = this.checkBoxUseUpload.Checked;
                this.GlobalChanged(ProjectGlobalTabs.FTP, true);
            }
        }

        private void textBoxURLForFTP_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.UsesUpload)
                {
                    this.pdNewGlobal.Pdp.StrUploadURL = Scramble.ScrambleText(this.textBoxURLForFTP.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        private void textBoxUserForFTP_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.UsesUpload)
                {
                    this.pdNewGlobal.Pdp.StrUploadUser = Scramble.ScrambleText(this.textBoxUserForFTP.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        private void textBoxPasswordForFTP_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.UsesUpload)
                {
                    this.pdNewGlobal.Pdp.StrUploadPassword = Scramble.ScrambleTwo(this.textBoxPasswordForFTP.Text);
                    this.GlobalChanged(ProjectGlobalTabs.FTP, false);
                }
            }
        }

        /// <summary>
        /// Although it sits next to the FTP settings, the execute option and its file name are
        /// marked as Input tab changes.
        /// </summary>
        private void checkBoxUseExecute_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.UsesExecute = this.checkBoxUseExecute.Checked;
                this.GlobalChanged(ProjectGlobalTabs.Input, true);
            }
        }

        private void textBoxExecuteFile_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // The file name is kept unchanged, without scrambling, and only while UsesExecute
                // is on.
                if (this.pdNewGlobal.Pdp.UsesExecute)
                {
                    this.pdNewGlobal.Pdp.StrExecuteFile = this.textBoxExecuteFile.Text;
                    this.GlobalChanged(ProjectGlobalTabs.Input, false);
                }
            }
        }

        private void checkBoxDialler_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.NeedsDialler = this.checkBoxDialler.Checked;
                // Turning the dialler on makes the PDS button visible again. Turning it off leaves
                // HideButtonPDS as it was.
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    this.pdNewGlobal.Pdp.HideButtonPDS = false;
                }

                this.GlobalChanged(ProjectGlobalTabs.CATI, true);
            }
        }

        private void textBoxDiallerAddress_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // Dialler address and port are stored as typed, and only while the dialler is on.
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    this.pdNewGlobal.Pdp.strDiallerAddress = this.textBoxDiallerAddress.Text;
                    this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                }
            }
        }

        private void textBoxDiallerPort_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    this.pdNewGlobal.Pdp.strDiallerPort = this.textBoxDiallerPort.Text;
                    this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                }
            }
        }

        private void radioButtonNativePDS_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    // Both radio buttons raise CheckedChanged when the choice moves. Only the one
                    // that became checked writes SocketToUse, so each switch stores one value.
                    if (this.radioButtonNativePDS.Checked)
                    {
                        this.pdNewGlobal.Pdp.SocketToUse = SocketCATI.Native;
                        this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                    }
                }
            }
        }

        private void radioButtonInvadePDS_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    if (this.radioButtonInvadePDS.Checked)
                    {
                        this.pdNewGlobal.Pdp.SocketToUse = SocketCATI.InVade;
                        this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                    }
                }
            }
        }

        private void checkBoxAvailablePDS_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // The "available" boxes are inverted here, because the project stores whether each
                // button is hidden.
                this.pdNewGlobal.Pdp.HideButtonPDS = !this.checkBoxAvailablePDS.Checked;
                this.GlobalChanged(ProjectGlobalTabs.CATI, true);
            }
        }

        private void textBoxSecondsWait_TextChanged(object sender, System.EventArgs e)
        {
            int temp;
            if (!this.inGlobalShow)
            {
                // The wait for the dialler is accepted only between 10 and 600 seconds, per the
                // bounds passed. Text outside that range leaves the old value.
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxSecondsWait, false, 10, 600, out temp, false))
                {
                    this.pdNewGlobal.Pdp.SecondsWaitForPDS = temp;
                    this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                }
            }
        }

        private void checkBoxInputCallEnd_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // Call-end input is stored only while the dialler is on.
                if (this.pdNewGlobal.Pdp.NeedsDialler)
                {
                    this.pdNewGlobal.Pdp.NeedsCallEndInfo = this.checkBoxInputCallEnd.Checked;
                    this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                }
            }
        }

        private void checkBoxAvailableAddSerial_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.HideButtonAddSerial = !this.checkBoxAvailableAddSerial.Checked;
                this.GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        private void checkBoxAvailableNotTried_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.HideButtonNotTried = !this.checkBoxAvailableNotTried.Checked;
                this.GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        private void checkBoxAvailableSample_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.HideButtonSample = !this.checkBoxAvailableSample.Checked;
                this.GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        /// <summary>
        /// HoursWaitForMeAPP uses 0 for "private appointments off" and the entered hours plus one
        /// for "on". Ticking the box stores 1, which is on with 0 hours.
        /// </summary>
        private void checkBoxPrivateApps_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // The flag is raised while the hours controls are enabled or disabled, so any
                // events that raises are ignored.
                this.inGlobalShow = true;
                if (this.checkBoxPrivateApps.Checked)
                {
                    this.labelHoursWait.Enabled = true;
                    this.textBoxHours.Enabled = true;
                    this.pdNewGlobal.Pdp.HoursWaitForMeAPP = 1;
                }
                else
                {
                    this.textBoxHours.Enabled = false;
                    this.labelHoursWait.Enabled = false;
                    this.pdNewGlobal.Pdp.HoursWaitForMeAPP = 0;
                }

                this.inGlobalShow = false;
                this.GlobalChanged(ProjectGlobalTabs.CATI, true);
            }
        }

        private void textBoxHours_TextChanged(object sender, System.EventArgs e)
        {
            int temp;
            if (!this.inGlobalShow)
            {
                if (CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxHours, false, 0, 240, out temp, false))
                {
                    // Adds one so that 0 hours still counts as on. For example, entering 24 stores
                    // 25 and entering 0 stores 1. Accepted input runs from 0 to 240.
                    this.pdNewGlobal.Pdp.HoursWaitForMeAPP = temp + 1;
                    this.GlobalChanged(ProjectGlobalTabs.CATI, false);
                }
            }
        }

        private void checkBoxPhoneHide_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.PhoneNumbersHide = this.checkBoxPhoneHide.Checked;
                this.GlobalChanged(ProjectGlobalTabs.CATI, false);
            }
        }

        private void buttonRangeApp_Click(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.GetRangeFromZZZSR(SelectRangeType.Appointments);
            }
        }

        private void buttonRangeDead_Click(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.GetRangeFromZZZSR(SelectRangeType.DeadlinesOnly);
            }
        }

        /// <summary>
        /// Opens the range picker for the appointment or deadline response range, seeded with the
        /// range stored now. It needs an entry named ZZZSR0 in the project. The picker's result, or
        /// 0 to 0 if the user cancels, is written back into pdNewGlobal.
        /// </summary>
        private void GetRangeFromZZZSR(SelectRangeType srt)
        {
            long from, to;
            switch (srt)
            {
                case SelectRangeType.Appointments:
                    from = this.pdNewGlobal.Pdp.ResponseAppStart;
                    to = this.pdNewGlobal.Pdp.ResponseAppEnd;
                    break;

                case SelectRangeType.DeadlinesOnly:
                    from = this.pdNewGlobal.Pdp.ResponseDeadStart;
                    to = this.pdNewGlobal.Pdp.ResponseDeadEnd;
                    break;

                default:
                    return;
            }

            // The lookup returns a 1-based position, so any value of 0 or below means the entry
            // was not found, and the list index is one lower.
            int indexZZZSR = this.pdMain.Pdp.Entries.EntryFindEntryBase1("ZZZSR0", 0);
            if (indexZZZSR <= 0)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Global_NoZZZSR0, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            // The entry is taken from pdMain and not from the edited copy, and it is cast to
            // QueVarEntry for the picker.
            QueVarEntry zzzsr = (QueVarEntry)this.pdMain.Pdp.Entries[indexZZZSR - 1];
            FormSelectRange dialogRange = new FormSelectRange(this.mainClass, this.pdMain, srt, false, from, to, zzzsr);
            if (dialogRange.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                from = dialogRange.From;
                to = dialogRange.To;

                // Clamps the chosen range so it starts at 1 or later and never ends before it
                // starts. For example, From 0 and To 0 become 1 to 1, and From 5 and To 3 become 5
                // to 5.
                if (from <= 1)
                {
                    from = 1;
                }

                if (to < from)
                {
                    to = from;
                }
            }
            else
            {
                // Cancelling the picker does not keep the old range: it clears it to 0 to 0.
                from = 0;
                to = 0;
            }

            switch (srt)
            {
                case SelectRangeType.Appointments:
                    // The long values are stored as int, and the range is marked as changed
                    // whether the picker was confirmed or cancelled.
                    this.pdNewGlobal.Pdp.ResponseAppStart = (int)from;
                    this.pdNewGlobal.Pdp.ResponseAppEnd = (int)to;
                    break;

                case SelectRangeType.DeadlinesOnly:
                    this.pdNewGlobal.Pdp.ResponseDeadStart = (int)from;
                    this.pdNewGlobal.Pdp.ResponseDeadEnd = (int)to;
                    break;
            }

            this.GlobalChanged(ProjectGlobalTabs.CATI, true);
        }

        private void checkBoxHasData_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                this.pdNewGlobal.Pdp.HasCSVData = this.checkBoxHasCSVData.Checked;
                this.GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        /// <summary>
        /// Only the location radio button that became checked calls GlobalChangedLocations, so each
        /// switch is handled once.
        /// </summary>
        private void radioButtonLocationsAutomatic_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonLocationsAutomatic.Checked)
                {
                    this.GlobalChangedLocations();
                }
            }
        }

        private void radioButtonLocationsManual_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonLocationsManual.Checked)
                {
                    this.GlobalChangedLocations();
                }
            }
        }

        private void radioButtonLocationsFrozen_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonLocationsFrozen.Checked)
                {
                    this.GlobalChangedLocations();
                }
            }
        }

        private void radioButtonCharacter_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonCharacter.Checked)
                {
                    // Inside this branch the checked state is true, so this stores false:
                    // character format means the data is not binary.
                    this.pdNewGlobal.Pdp.BinaryDataFormat = !this.radioButtonCharacter.Checked;
                    this.GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
            }
        }

        private void radioButtonBinary_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonBinary.Checked)
                {
                    this.pdNewGlobal.Pdp.BinaryDataFormat = this.radioButtonBinary.Checked;
                    this.GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
            }
        }

        private void radioButtonOne_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonOne.Checked)
                {
                    // Inside this branch this always stores false, meaning data on one card.
                    this.pdNewGlobal.Pdp.CardDataFormat = !this.radioButtonOne.Checked;
                    this.GlobalChanged(ProjectGlobalTabs.RawData, true);
                }
            }
        }

        private void radioButtonMultiple_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                if (this.radioButtonMultiple.Checked)
                {
                    // Moving from one card to multiple cards first resets the record length to 80
                    // and the card width to 2. If multiple cards were already stored, the existing
                    // values are kept.
                    if (!this.pdNewGlobal.Pdp.CardDataFormat)
                    {
                        this.pdNewGlobal.Pdp.RecordLength = 80;
                        this.pdNewGlobal.Pdp.WidthCard = 2;
                    }

                    this.pdNewGlobal.Pdp.CardDataFormat = this.radioButtonMultiple.Checked;
                    // This goes through GlobalChangedLocations and not through GlobalChanged,
                    // unlike the one-card option.
                    this.GlobalChangedLocations();
                }
            }
        }

        private void textBoxCodeOrder_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.inGlobalShow)
            {
                // The code order is trimmed and then checked by CheckEntryClass.DataCodeOrderOK.
                // Only text that passes is stored and marked as changed.
                string temp = this.textBoxCodeOrder.Text.Trim();
                if (CheckEntryClass.DataCodeOrderOK(temp))
                {
                    this.textBoxCodeOrder.BackColor = System.Drawing.SystemColors.Window;

                    this.pdNewGlobal.Pdp.DataCodeOrder = temp;
                    this.GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
                else
                {
                    // Invalid text is shown in the fault colour and not stored, so pdNewGlobal
                    // keeps the last valid code order until the text passes again.
                    this.textBoxCodeOrder.BackColor = HandleProjectSettings.GetColorFaulty(this.mainClass.psMain);
                }
            }
        }
    }
}
