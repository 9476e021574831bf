/*
 * Fills the project settings form's tabs from the working copy held in pdNewGlobal.Pdp, and adds
 * new card numbers to that copy. ShowGlobal first clears every tab page, then runs one section per
 * area (general options, raw data layout, input, FTP, CATI, card types, texts). It enables or
 * disables each control according to a few derived flags and the project's values.
 * ShowReservedSerials and ShowGlobalRanges are called from inside ShowGlobal to fill their parts
 * of the input and CATI sections. GlobalAddCard checks a typed card number and appends it to the
 * collection, then hands off to GlobalChanged. SetGlobalForReflect removes the tabs that Reflect
 * projects do not use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	public partial class FormProjectGlobal : Form
	{
		#region enums
		/// <summary>
		/// Unknown is -1 and the other members run 0 to 6; GlobalAddCard passes CardTypes to
		/// GlobalChanged to say which area was edited.
		/// </summary>
		enum ProjectGlobalTabs
		{
			Unknown = -1,
			General = 0,
			RawData = 1,
			Input = 2,
			FTP = 3,
			CATI = 4,
			CardTypes = 5,
			Texts = 6
		}
		#endregion enums

		#region methods
		/// <summary>
		/// Rebuilds the whole form from pdNewGlobal.Pdp. inGlobalShow is raised at the start and
		/// lowered at the end. Most sections sit in their own try block, so a failure shows a
		/// message box titled with that section's name and the method carries on to the next
		/// section.
		/// </summary>
		void ShowGlobal()
		{
			this.inGlobalShow = true;

			foreach (TabPage tabPage in this.tabControlGlobal.TabPages)
			{
				// ClearControls reports a failure by returning the exception rather than throwing
				// it, so the result is checked and shown here and the loop goes on to the next
				// page.
				Exception ex = CompanionTools.ClearControls(tabPage.Controls);
				if (ex != null)
				{
					MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// A job is present only when JobName is neither null nor empty; this flag gates the
			// job name and job location boxes below.
			bool hasJob = pdNewGlobal.Pdp.JobName != null && pdNewGlobal.Pdp.JobName != "";

			bool withCards = pdNewGlobal.Pdp.CardDataFormat;

			bool frozenLocations = pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.FrozenLocations;

			// Frozen locations count as manual too, so manualLocations is true for both Manual and
			// Frozen treatment. Anything that needs "manual but not frozen" must test both flags.
			bool manualLocations = pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.ManualLocations || frozenLocations;

			try
			{
				this.labelStudyName.Enabled = true;
				this.textBoxStudyName.Enabled = true;
				this.labelEntryLength.Enabled = true;
				this.comboBoxEntryLength.Enabled = true;
				this.checkBoxUpperNames.Enabled = true;
				// These options follow pdMain, the project behind the form, rather than the
				// working copy, and are locked when that project is a Reflect project.
				this.checkBoxPasteAsMulti.Enabled = !this.pdMain.Pdp.ProjectIsReflect;
				this.checkBoxIndividualNew.Enabled = !this.pdMain.Pdp.ProjectIsReflect;
				this.checkBoxNoScanBeforeSave.Enabled = !this.pdMain.Pdp.ProjectIsReflect;
				this.checkBoxAllowEmptyTexts.Enabled = true;
				this.checkBoxIgnoreCarry.Enabled = true;
				this.checkBoxIgnoreAmbiguous.Enabled = true;
				this.checkBoxZeroFillResponses.Enabled = !this.pdMain.Pdp.ProjectIsReflect;
				this.checkBoxMultiFixed.Enabled = !this.pdMain.Pdp.ProjectIsReflect;
				this.checkBoxNoExportUnallocated.Enabled = true;
				this.checkBoxNoExportEmpty.Enabled = true;
				this.checkBoxDialler.Enabled = true;
				this.checkBoxQuestionNames.Enabled = true;
				this.checkBoxOldLabelsCL.Enabled = true;
				this.checkBoxAveragesAsQuestion.Enabled = true;
				this.checkBoxMinimum.Enabled = true;
				this.textBoxStudyName.Text = pdNewGlobal.Pdp.strStudyName;
				// Picks the combo entry whose text matches EntryNameMax exactly. If no entry
				// matches, the last entry is used instead. For example, a value of 40 with entries
				// "8", "16", "32" selects "32".
				int selectedItem = this.comboBoxEntryLength.FindStringExact(pdNewGlobal.Pdp.EntryNameMax.ToString());
				if (selectedItem < 0)
				{
					selectedItem = this.comboBoxEntryLength.Items.Count - 1;
				}
				this.comboBoxEntryLength.SelectedIndex = selectedItem;
				this.checkBoxUpperNames.Checked = pdNewGlobal.Pdp.NamesUpper;
				this.checkBoxIndividualNew.Checked = pdNewGlobal.Pdp.IndividualForNew;
				this.checkBoxPasteAsMulti.Checked = pdNewGlobal.Pdp.PasteAsMulti;
				this.checkBoxZeroFillResponses.Checked = pdNewGlobal.Pdp.ZeroFillResponses;
				this.checkBoxMultiFixed.Checked = pdNewGlobal.Pdp.MultiFixedResponses;
				this.checkBoxNoScanBeforeSave.Checked = pdNewGlobal.Pdp.NoScanBeforeSave;
				this.checkBoxNoExportUnallocated.Checked = pdNewGlobal.Pdp.NoExportUnallocated;
				this.checkBoxNoExportEmpty.Checked = pdNewGlobal.Pdp.NoExportEmpty;
				this.checkBoxAllowEmptyTexts.Checked = pdNewGlobal.Pdp.AllowEmptyTexts;
				this.checkBoxIgnoreCarry.Checked = pdNewGlobal.Pdp.IgnoreCarryForward;
				this.checkBoxIgnoreAmbiguous.Checked = pdNewGlobal.Pdp.IgnoreAmbiguous;
				this.checkBoxQuestionNames.Checked = pdNewGlobal.Pdp.QuestionNames;
				this.checkBoxOldLabelsCL.Checked = pdNewGlobal.Pdp.OldStyleLabelsSTP;
				this.checkBoxAveragesAsQuestion.Checked = pdNewGlobal.Pdp.MeansAsQuestion;
				// A MinimumToShow of zero or less means the option is off: the check box is
				// cleared and the box is emptied and disabled. A value such as 5 ticks the box and
				// shows "5".
				if (pdNewGlobal.Pdp.MinimumToShow > 0)
				{
					this.checkBoxMinimum.Checked = true;
					this.textBoxMinimum.Text = pdNewGlobal.Pdp.MinimumToShow.ToString();
					this.textBoxMinimum.Enabled = true;
				}
				else
				{
					this.checkBoxMinimum.Checked = false;
					this.textBoxMinimum.Text = "";
					this.textBoxMinimum.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			try
			{
				this.groupBoxRawData.Enabled = true;
				this.groupBoxRawStructure.Enabled = true;
				this.groupBoxLocations.Enabled = true;
				this.checkBoxHasCSVData.Enabled = true;
				// Frozen locations lock the data layout: the automatic choice, the format and card
				// radio buttons, the code order, job, serial and card fields are all disabled. The
				// Manual and Frozen buttons stay usable so the treatment can still be changed.
				this.radioButtonLocationsAutomatic.Enabled = !frozenLocations;
				this.radioButtonLocationsManual.Enabled = true;
				this.radioButtonLocationsFrozen.Enabled = true;
				this.radioButtonCharacter.Enabled = !frozenLocations;
				this.radioButtonBinary.Enabled = !frozenLocations;
				this.radioButtonOne.Enabled = !frozenLocations;
				this.radioButtonMultiple.Enabled = !frozenLocations;
				this.labelCodeOrder.Enabled = true;
				this.textBoxCodeOrder.Enabled = !frozenLocations;
				// The total record length is edited here only for single-record data; with cards
				// the length is edited on the card types tab instead.
				this.textBoxTotal.Enabled = !withCards;
				this.checkBoxHasJob.Enabled = !frozenLocations;
				this.textBoxJobName.Enabled = !frozenLocations && hasJob;
				this.textBoxLocationJob.Enabled = !frozenLocations && manualLocations && hasJob;
				this.labelSerialWidth.Enabled = true;
				this.textBoxSerialWidth.Enabled = !frozenLocations;
				this.labelLocationSerial.Enabled = true;
				this.textBoxLocationSerial.Enabled = !frozenLocations && manualLocations;
				this.textBoxCardWidth.Enabled = !frozenLocations && withCards;
				// Location boxes need manual (or frozen) treatment and, when frozen, stay
				// disabled. The card location box also needs card format. For example, Manual with
				// cards enables it; Automatic with cards does not.
				this.textBoxLocationCard.Enabled = !frozenLocations && manualLocations && withCards;
				this.checkBoxHasCSVData.Checked = pdNewGlobal.Pdp.HasCSVData;
				this.radioButtonCharacter.Checked = !pdNewGlobal.Pdp.BinaryDataFormat;
				this.radioButtonBinary.Checked = pdNewGlobal.Pdp.BinaryDataFormat;
				this.radioButtonOne.Checked = !withCards;
				this.radioButtonMultiple.Checked = withCards;
				// Frozen is tested before manual because manualLocations is also true for frozen.
				// Testing in the other order would tick Manual for a frozen project.
				if (frozenLocations)
				{
					this.radioButtonLocationsFrozen.Checked = true;
				}
				else if (manualLocations)
				{
					this.radioButtonLocationsManual.Checked = true;
				}
				else
				{
					this.radioButtonLocationsAutomatic.Checked = true;
				}
				this.textBoxCodeOrder.Text = pdNewGlobal.Pdp.DataCodeOrder;
				if (!withCards)
				{
					this.labelTotal.Enabled = true;
					this.textBoxTotal.Text = pdNewGlobal.Pdp.RecordLength.ToString();
				}
				this.checkBoxHasJob.Checked = hasJob;
				// Job name and location are filled only when a job exists; otherwise those boxes
				// keep the empty text left by the clearing step.
				if (hasJob)
				{
					this.labelJobName.Enabled = true;
					this.textBoxJobName.Text = pdNewGlobal.Pdp.JobName;
					this.labelLocationJob.Enabled = true;
					this.textBoxLocationJob.Text = pdNewGlobal.Pdp.LocationJob.ToString();
				}
				this.textBoxSerialWidth.Text = pdNewGlobal.Pdp.WidthSerial.ToString();
				this.textBoxLocationSerial.Text = pdNewGlobal.Pdp.LocationSerial.ToString();
				if (withCards)
				{
					this.labelCardWidth.Enabled = true;
					this.textBoxCardWidth.Text = pdNewGlobal.Pdp.WidthCard.ToString();
					this.labelLocationCard.Enabled = true;
					this.textBoxLocationCard.Text = pdNewGlobal.Pdp.LocationCard.ToString();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_RawData, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			try
			{
				this.checkBoxClassicInput.Enabled = true;
				this.checkBoxUnallocated.Enabled = true;
				this.checkBoxUseAllDigits.Enabled = true;
				this.checkBoxShowLocations.Enabled = true;
				this.checkBoxBackupEveryRecord.Enabled = true;

				this.checkBoxClassicInput.Checked = pdNewGlobal.Pdp.ClassicInput;
				this.checkBoxUnallocated.Checked = pdNewGlobal.Pdp.RejectUnallocated;
				this.checkBoxUseAllDigits.Checked = pdNewGlobal.Pdp.UseAllDigits;
				this.checkBoxShowLocations.Checked = pdNewGlobal.Pdp.LocationsInInput;
				this.checkBoxBackupEveryRecord.Checked = pdNewGlobal.Pdp.BackupEveryRecord;
				// Fills the reserved serial controls on the input tab from the same working copy.
				this.ShowReservedSerials();

				this.checkBoxUseExecute.Enabled = true;
				this.checkBoxUseExecute.Checked = pdNewGlobal.Pdp.UsesExecute;
				if (pdNewGlobal.Pdp.UsesExecute)
				{
					this.textBoxExecuteFile.Enabled = true;
					this.textBoxExecuteFile.Text = pdNewGlobal.Pdp.StrExecuteFile;
					this.labelExecuteFile.Enabled = true;
				}
				else
				{
					this.textBoxExecuteFile.Enabled = false;
					this.textBoxExecuteFile.Text = "";
					this.labelExecuteFile.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			this.checkBoxUseDownload.Enabled = true;
			this.checkBoxUseDownload.Checked = pdNewGlobal.Pdp.UsesDownload;
			// The stored download URL, user and password are held in scrambled form and run
			// through the Scramble helpers before display. When download is off, all three boxes
			// are emptied and disabled.
			if (pdNewGlobal.Pdp.UsesDownload)
			{
				this.textBoxURLForFTPDown.Enabled = true;
				this.textBoxUserForFTPDown.Enabled = true;
				this.textBoxPasswordForFTPDown.Enabled = true;
				this.textBoxURLForFTPDown.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrDownloadURL);
				this.textBoxUserForFTPDown.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrDownloadUser);
				this.textBoxPasswordForFTPDown.Text = Scramble.UnscrambleTwo(pdNewGlobal.Pdp.StrDownloadPassword);
				this.labelURLforFTPDown.Enabled = true;
				this.labelUserForFTPDown.Enabled = true;
				this.labelPasswordForFTPDown.Enabled = true;
			}
			else
			{
				this.textBoxURLForFTPDown.Enabled = false;
				this.textBoxUserForFTPDown.Enabled = false;
				this.textBoxPasswordForFTPDown.Enabled = false;
				this.textBoxURLForFTPDown.Text = "";
				this.textBoxUserForFTPDown.Text = "";
				this.textBoxPasswordForFTPDown.Text = "";
				this.labelURLforFTPDown.Enabled = false;
				this.labelUserForFTPDown.Enabled = false;
				this.labelPasswordForFTPDown.Enabled = false;
			}

			this.checkBoxUseUpload.Enabled = true;
			this.checkBoxUseUpload.Checked = pdNewGlobal.Pdp.UsesUpload;
			// Same treatment as the download block, using the upload values.
			if (pdNewGlobal.Pdp.UsesUpload)
			{
				this.textBoxURLForFTP.Enabled = true;
				this.textBoxUserForFTP.Enabled = true;
				this.textBoxPasswordForFTP.Enabled = true;
				this.textBoxURLForFTP.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrUploadURL);
				this.textBoxUserForFTP.Text = Scramble.UnscrambleText(pdNewGlobal.Pdp.StrUploadUser);
				this.textBoxPasswordForFTP.Text = Scramble.UnscrambleTwo(pdNewGlobal.Pdp.StrUploadPassword);
				this.labelURLforFTP.Enabled = true;
				this.labelUserForFTP.Enabled = true;
				this.labelPasswordForFTP.Enabled = true;
			}
			else
			{
				this.textBoxURLForFTP.Enabled = false;
				this.textBoxUserForFTP.Enabled = false;
				this.textBoxPasswordForFTP.Enabled = false;
				this.textBoxURLForFTP.Text = "";
				this.textBoxUserForFTP.Text = "";
				this.textBoxPasswordForFTP.Text = "";
				this.labelURLforFTP.Enabled = false;
				this.labelUserForFTP.Enabled = false;
				this.labelPasswordForFTP.Enabled = false;
			}

			try
			{
				this.checkBoxAvailableAddSerial.Enabled = true;
				this.checkBoxAvailableNotTried.Enabled = true;
				this.checkBoxAvailableSample.Enabled = true;
				this.checkBoxPrivateApps.Enabled = true;
				this.checkBoxPhoneHide.Enabled = true;
				// When no dialler is needed, every dialler control is cleared and disabled,
				// including both socket radio buttons, the PDS button option, the wait time and
				// the call end option.
				if (pdNewGlobal.Pdp.NeedsDialler)
				{
					this.checkBoxDialler.Checked = true;
					this.textBoxDiallerAddress.Text = pdNewGlobal.Pdp.strDiallerAddress;
					this.textBoxDiallerAddress.Enabled = true;
					this.labelDiallerAddress.Enabled = true;
					this.textBoxDiallerPort.Text = pdNewGlobal.Pdp.strDiallerPort;
					this.textBoxDiallerPort.Enabled = true;
					this.labelDiallerPort.Enabled = true;
					this.radioButtonNativePDS.Enabled = true;
					this.radioButtonInvadePDS.Enabled = true;
					// Only PDSInvader selects the second radio button; any other SocketToUse value
					// shows the native choice.
					if (pdNewGlobal.Pdp.SocketToUse == SocketCATI.PDSInvader)
					{
						this.radioButtonNativePDS.Checked = false;
						this.radioButtonInvadePDS.Checked = true;
					}
					else
					{
						this.radioButtonNativePDS.Checked = true;
						this.radioButtonInvadePDS.Checked = false;
					}
					// The stored flag hides the PDS button, so the check box shows its inverse.
					// The wait time is only editable while the button is available.
					this.checkBoxAvailablePDS.Checked = !pdNewGlobal.Pdp.HideButtonPDS;
					this.checkBoxAvailablePDS.Enabled = true;
					if (!pdNewGlobal.Pdp.HideButtonPDS)
					{
						this.labelSecondsWait.Enabled = true;
						this.textBoxSecondsWait.Enabled = true;
						this.textBoxSecondsWait.Text = pdNewGlobal.Pdp.SecondsWaitForPDS.ToString();
					}
					else
					{
						this.labelSecondsWait.Enabled = false;
						this.textBoxSecondsWait.Enabled = false;
						this.textBoxSecondsWait.Text = "";
					}
					this.checkBoxInputCallEnd.Checked = pdNewGlobal.Pdp.NeedsCallEndInfo;
					this.checkBoxInputCallEnd.Enabled = true;
				}
				else
				{
					this.checkBoxDialler.Checked = false;
					this.textBoxDiallerAddress.Text = "";
					this.textBoxDiallerAddress.Enabled = false;
					this.labelDiallerAddress.Enabled = false;
					this.textBoxDiallerPort.Text = "";
					this.textBoxDiallerPort.Enabled = false;
					this.labelDiallerPort.Enabled = false;
					this.radioButtonNativePDS.Enabled = false;
					this.radioButtonInvadePDS.Enabled = false;
					this.radioButtonNativePDS.Checked = false;
					this.radioButtonInvadePDS.Checked = false;
					this.checkBoxAvailablePDS.Checked = false;
					this.checkBoxAvailablePDS.Enabled = false;
					this.labelSecondsWait.Enabled = false;
					this.textBoxSecondsWait.Enabled = false;
					this.textBoxSecondsWait.Text = "";
					this.checkBoxInputCallEnd.Checked = false;
					this.checkBoxInputCallEnd.Enabled = false;
				}
				// Each "available" check box is the inverse of the matching Hide flag.
				this.checkBoxAvailableAddSerial.Checked = !pdNewGlobal.Pdp.HideButtonAddSerial;
				this.checkBoxAvailableNotTried.Checked = !pdNewGlobal.Pdp.HideButtonNotTried;
				this.checkBoxAvailableSample.Checked = !pdNewGlobal.Pdp.HideButtonSample;
				// The stored hours value is one more than the number shown, and zero or less means
				// the option is off. For example, a stored 25 shows 24, and a stored 1 shows 0
				// with the option ticked.
				if (pdNewGlobal.Pdp.HoursWaitForMeAPP > 0)
				{
					this.textBoxHours.Enabled = true;
					this.labelHoursWait.Enabled = true;
					this.checkBoxPrivateApps.Checked = true;
					this.textBoxHours.Text = (pdNewGlobal.Pdp.HoursWaitForMeAPP - 1).ToString();
				}
				else
				{
					this.checkBoxPrivateApps.Checked = false;
					this.textBoxHours.Text = "";
				}
				this.checkBoxPhoneHide.Checked = pdNewGlobal.Pdp.PhoneNumbersHide;
				this.labelSetRanges.Enabled = true;
				this.buttonRangeApp.Enabled = true;
				this.buttonRangeDead.Enabled = true;
				this.labelRangeApp.Enabled = true;
				this.labelRangeDead.Enabled = true;
				// Writes the appointment and dead response ranges into their labels.
				this.ShowGlobalRanges();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			try
			{
				// Without card format only the "not card types" label is shown, and the card
				// controls are left as the clearing step set them.
				if (!withCards)
				{
					this.labelNotCardTypes.Visible = true;
				}
				else
				{
					this.labelNotCardTypes.Visible = false;
					this.radioButton2Digit.Enabled = !frozenLocations;
					this.radioButton3Digit.Enabled = !frozenLocations;
					this.labelCardLength.Enabled = true;
					this.textBoxCardLength.Enabled = !frozenLocations;
					this.labelCardNew.Enabled = manualLocations;
					this.textBoxCardNew.Enabled = manualLocations;
					this.buttonAddCard.Enabled = manualLocations;
					this.listViewCardTypes.SmallImageList = this.imageListCardTypes;
					// After the clear nothing is selected, so the SelectedIndices checks below
					// make the Fixed check box and delete button start disabled.
					this.listViewCardTypes.Items.Clear();
					this.listViewCardTypes.Show();
					this.listViewCardTypes.Enabled = !frozenLocations && manualLocations;
					this.checkBoxFixed.Enabled = manualLocations && this.listViewCardTypes.SelectedIndices.Count > 0 && this.listViewCardTypes.SelectedIndices[0] >= 0;
					this.buttonDeleteCard.Enabled = !frozenLocations && manualLocations && this.listViewCardTypes.SelectedIndices.Count > 0 && this.listViewCardTypes.SelectedIndices[0] >= 0;
					if (pdNewGlobal.Pdp.DigitsForCard == 3)
					{
						this.radioButton3Digit.Checked = true;
					}
					else
					{
						this.radioButton2Digit.Checked = true;
					}
					this.textBoxCardLength.Text = pdNewGlobal.Pdp.RecordLength.ToString();
					// A missing collection is replaced by an empty one. This lets the sort and
					// loop run and lets GlobalAddCard add to it later.
					if (pdNewGlobal.Pdp.CardNumberCollection == null)
					{
						pdNewGlobal.Pdp.CardNumberCollection = new CardNumberCollection();
					}
					pdNewGlobal.Pdp.CardNumberCollection.Sort();
					// nextCard ends one past the highest card number, starting at 1. For example,
					// cards 1, 2 and 5 give 6, and an empty collection gives 1. The result is
					// offered as the next card to add.
					short nextCard = 1;
					foreach (CardNumber cardNumber in pdNewGlobal.Pdp.CardNumberCollection)
					{
						ListViewItem listViewItem = new ListViewItem(cardNumber.CardNumberValue.ToString()) { Tag = cardNumber };
						// Image 0 marks Reminder cards and image 1 marks every other type.
						if (cardNumber.CardType == CardTypes.Reminder)
						{
							listViewItem.ImageIndex = 0;
						}
						else
						{
							listViewItem.ImageIndex = 1;
						}
						this.listViewCardTypes.Items.Add(listViewItem);
						if (cardNumber.CardNumberValue >= nextCard)
						{
							nextCard = (short)(cardNumber.CardNumberValue + 1);
						}
					}
					this.textBoxCardNew.Text = nextCard.ToString();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_CardTypes, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			try
			{
				this.labelDescription.Enabled = true;
				this.textBoxDescription.Enabled = true;
				this.labelTitle.Enabled = true;
				this.textBoxTitle.Enabled = true;
				this.labelFooter.Enabled = true;
				this.textBoxFooter.Enabled = true;
				// The description box shows ProjectTitle and the title box shows AnalysisTitle.
				this.textBoxDescription.Text = pdNewGlobal.Pdp.ProjectTitle;
				this.textBoxTitle.Text = pdNewGlobal.Pdp.AnalysisTitle;
				this.textBoxFooter.Text = pdNewGlobal.Pdp.Footer;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Texts, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			this.inGlobalShow = false;
		}

		/// <summary>
		/// A start value of 1 or less counts as not set and shows strNotSet. Otherwise the label
		/// shows "start - end". For example, an appointment start of 100 and end of 199 shows "100
		/// - 199". Only the start is checked, so the end is printed as stored.
		/// </summary>
		void ShowGlobalRanges()
		{
			try
			{
				if (pdNewGlobal.Pdp.ResponseAppStart <= 1)
				{
					this.labelRangeApp.Text = strNotSet;
				}
				else
				{
					this.labelRangeApp.Text = pdNewGlobal.Pdp.ResponseAppStart.ToString() + " - " + pdNewGlobal.Pdp.ResponseAppEnd.ToString();
				}
				if (pdNewGlobal.Pdp.ResponseDeadStart <= 1)
				{
					this.labelRangeDead.Text = strNotSet;
				}
				else
				{
					this.labelRangeDead.Text = pdNewGlobal.Pdp.ResponseDeadStart.ToString() + " - " + pdNewGlobal.Pdp.ResponseDeadEnd.ToString();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns 99999 for any serial width of five or less, so widths 1 to 5 all share that
		/// limit. Wider serials get their limit from General.GetMaxLong for that width.
		/// </summary>
		long GetMaxSerial()
		{
			if (pdNewGlobal.Pdp.WidthSerial <= 5)
			{
				return 99999;
			}
			else
			{
				return General.GetMaxLong(pdNewGlobal.Pdp.WidthSerial);
			}
		}

		/// <summary>
		/// Reserved serials are used only when the list holds at least six values, read as three
		/// from/to pairs: indices 0 and 1 for sample, 2 and 3 for program, 4 and 5 for user.
		/// </summary>
		void ShowReservedSerials()
		{
			try
			{
				this.checkBoxReserve.Enabled = true;
				List<long> rs = pdNewGlobal.Pdp.ReservedSerials;
				bool reserved = (rs != null) && (rs.Count >= 6);
				this.checkBoxReserve.Checked = reserved;
				this.textBoxSampleFrom.Enabled = reserved;
				this.textBoxSampleTo.Enabled = reserved;
				this.textBoxProgramFrom.Enabled = reserved;
				this.textBoxProgramTo.Enabled = reserved;
				this.textBoxUserFrom.Enabled = reserved;
				this.textBoxUserTo.Enabled = reserved;
				this.labelSerialFrom.Enabled = reserved;
				this.labelSerialTo.Enabled = reserved;
				this.labelReserveSample.Enabled = reserved;
				this.labelReserveProgram.Enabled = reserved;
				this.labelReserveUser.Enabled = reserved;
				this.labelReserveLeave.Enabled = reserved;
				// Each pair is shown only when both ends are above zero; otherwise both boxes are
				// blanked. For example, [1000, 1999, 0, 0, 5000, 5999] fills sample and user and
				// leaves program empty.
				if (reserved)
				{
					if (rs[0] > 0 && rs[1] > 0)
					{
						this.textBoxSampleFrom.Text = rs[0].ToString();
						this.textBoxSampleTo.Text = rs[1].ToString();
					}
					else
					{
						this.textBoxSampleFrom.Text = "";
						this.textBoxSampleTo.Text = "";
					}
					if (rs[2] > 0 && rs[3] > 0)
					{
						this.textBoxProgramFrom.Text = rs[2].ToString();
						this.textBoxProgramTo.Text = rs[3].ToString();
					}
					else
					{
						this.textBoxProgramFrom.Text = "";
						this.textBoxProgramTo.Text = "";
					}
					if (rs[4] > 0 && rs[5] > 0)
					{
						this.textBoxUserFrom.Text = rs[4].ToString();
						this.textBoxUserTo.Text = rs[5].ToString();
					}
					else
					{
						this.textBoxUserFrom.Text = "";
						this.textBoxUserTo.Text = "";
					}
				}
				else
				{
					this.textBoxSampleFrom.Text = "";
					this.textBoxSampleTo.Text = "";
					this.textBoxProgramFrom.Text = "";
					this.textBoxProgramTo.Text = "";
					this.textBoxUserFrom.Text = "";
					this.textBoxUserTo.Text = "";
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Global_Controls, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		void CheckReservedSerials()
		{
			List<long> rs = pdNewGlobal.Pdp.ReservedSerials;
			bool reserved = (rs != null) && (rs.Count >= 6);
		}

		/// <summary>
		/// Reads the number typed for a new card, accepting only 1 to 999. It refuses a duplicate,
		/// adds the card to the working copy, reports the change, then selects the new card's list
		/// item.
		/// </summary>
		void GlobalAddCard()
		{
			int cardValue;
			// If the text cannot be read as a value in range, an error is shown and the box is
			// focused with its text selected, so it can be retyped.
			if (!CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxCardNew, false, 1, 999, out cardValue, false))
			{
				MessageBox.Show(AllTexts.ERR_Global_Card, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.textBoxCardNew.Focus();
				this.textBoxCardNew.SelectAll();
				return;
			}
			short shortValue = (short)cardValue;
			try
			{
				CardNumber cardNumber = null;
				// Card 1 is always created as a Reminder card; every other number becomes a Normal
				// card.
				if (shortValue == 1)
				{
					cardNumber = new CardNumber(shortValue, CardTypes.Reminder);
				}
				else
				{
					cardNumber = new CardNumber(shortValue, CardTypes.Normal);
				}
				// When IsThisCardValid returns true for the number, the card is treated as already
				// present: a duplicate error is shown and nothing is added.
				if (pdNewGlobal.Pdp.CardNumberCollection.IsThisCardValid(shortValue))
				{
					MessageBox.Show(AllTexts.ERR_Card_Duplicate + " " + cardNumber.CardNumberValue.ToString(), AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				pdNewGlobal.Pdp.CardNumberCollection.Add(cardNumber);
				// The change is reported for the card types area before the list is searched. The
				// new card can only be selected if the list then holds an item for it.
				this.GlobalChanged(ProjectGlobalTabs.CardTypes, true);
				foreach (ListViewItem listViewItem in this.listViewCardTypes.Items)
				{
					// The match is on the CardNumber object itself, not on its value, so only an
					// item tagged with the card just created is selected.
					if ((CardNumber)listViewItem.Tag == cardNumber)
					{
						listViewItem.Selected = true;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(AllTexts.ERR_Global_Card + " " + ex.Message, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.textBoxCardNew.Focus();
				this.textBoxCardNew.SelectAll();
			}
		}

		/// <summary>
		/// Removes the data, input, CATI, cards and texts pages from the tab control, leaving the
		/// other pages in place. The pages are only taken out of the tab collection; the controls
		/// on them still exist.
		/// </summary>
		void SetGlobalForReflect()
		{
			this.tabControlGlobal.TabPages.Remove(this.tabPageData);
			this.tabControlGlobal.TabPages.Remove(this.tabPageInput);
			this.tabControlGlobal.TabPages.Remove(this.tabPageCATI);
			this.tabControlGlobal.TabPages.Remove(this.tabPageCards);
			this.tabControlGlobal.TabPages.Remove(this.tabPageTexts);
		}
		#endregion methods
	}
}
