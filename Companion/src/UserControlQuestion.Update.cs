/*
 * Keeps the question editor's controls and the question entry being edited in step, in both
 * directions. EntryUpdateShowResponse copies the active response into the response controls.
 * EntryUpdateQuestion copies one edited part from its control, or from a passed object, into
 * eui.euib.QeShowing, then refreshes the list rows, tabs, owner-form enables and the change
 * notice. The shared eui.euib.InEntryShow flag links them: while it is set, EntryUpdateQuestion
 * and ChangeInstruct return at once. That way, text and checks written by the show code do not
 * come back as user edits. ChangeInstruct handles the instructions text and colour, then
 * redisplays the question.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
	public partial class UserControlQuestion : UserControl
	{
		/// <summary>
		/// Fills the response controls only when an active response exists and exactly one row is
		/// selected; zero or several selected rows disable and clear them instead.
		/// </summary>
		private void EntryUpdateShowResponse()
		{
			// The prior flag value is kept and put back at the end rather than set to false, so
			// this can run inside an outer show without ending that show's suppression early.
			bool wasInShow = eui.euib.InEntryShow;
			eui.euib.InEntryShow = true;
			try
			{
				if ((eui.euib.ResponseActive != null) && (rcSelected != null) && rcSelected.Count == 1)
				{
					SetResponseLine((QuestionResponse)eui.euib.ResponseActive, lviResponseSelected);
					textBoxResponseText.Enabled = true;
					textBoxResponseText.Text = eui.euib.ResponseActive.Text;
					// The supplemental box is editable only for questions with
					// HasOnePlusResponses. Even then, it is editable only on the last response in
					// ResponseList or on one already flagged. With responses A, B and C, only C
					// can be newly ticked, while A, if already flagged, can still be unticked.
					if (!eui.euib.QeShowing.HasOnePlusResponses)
					{
						checkBoxSupplemental.Enabled = false;
					}
					else
					{
						if (eui.euib.ResponseActive.RejectSupplemental || eui.euib.ResponseActive == eui.euib.QeShowing.ResponseList[eui.euib.QeShowing.ResponseList.Count - 1])
						{
							checkBoxSupplemental.Enabled = true;
						}
						else
						{
							checkBoxSupplemental.Enabled = false;
						}
					}
					checkBoxSupplemental.Checked = eui.euib.ResponseActive.RejectSupplemental;
					// Location and code are editable for a new entry under IfNewEntry, or always
					// under AlwaysTry; otherwise they are still shown, read-only. The location is
					// read relative to the question's own DataLocation.
					if (eui.euib.QeShowing.IndividualLocations)
					{
						labelResponseLocation.Enabled = true;
						if (eui.euib.NewThisEntry && Pdp.DataLocationTreatment == DataLocationTreatments.IfNewEntry)
						{
							textBoxResponseLocation.Enabled = true;
							textBoxResponseCode.Enabled = true;
						}
						else if (Pdp.DataLocationTreatment == DataLocationTreatments.AlwaysTry)
						{
							textBoxResponseLocation.Enabled = true;
							textBoxResponseCode.Enabled = true;
						}
						else
						{
							textBoxResponseLocation.Enabled = false;
							textBoxResponseCode.Enabled = false;
						}
						textBoxResponseLocation.Text = ((QuestionResponse)eui.euib.ResponseActive).DataLocationGet(eui.euib.QeShowing.DataLocation).ToString();
						textBoxResponseCode.Text = ((QuestionResponse)eui.euib.ResponseActive).DataCodeAsCharUser.ToString();
					}
					else
					{
						textBoxResponseLocation.Enabled = false;
						textBoxResponseCode.Enabled = false;
						textBoxResponseLocation.Text = null;
						textBoxResponseCode.Text = null;
					}
				}
				else
				{
					// NotSingleResponse only disables, so the values are cleared here.
					NotSingleResponse();
					textBoxResponseText.Text = null;
					checkBoxSupplemental.Checked = false;
					textBoxResponseLocation.Text = null;
					textBoxResponseCode.Text = null;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Restored after the catch, so the flag is reset whether or not an exception was
			// reported.
			eui.euib.InEntryShow = wasInShow;
		}

		/// <summary>
		/// Disables the four single-response controls but leaves their contents; callers clear
		/// them.
		/// </summary>
		private void NotSingleResponse()
		{
			textBoxResponseText.Enabled = false;
			checkBoxSupplemental.Enabled = false;
			textBoxResponseLocation.Enabled = false;
			textBoxResponseCode.Enabled = false;
		}

		/// <summary>
		/// Copies the part named by entryPart into QeShowing. ObjectChanged is read only for
		/// AdditionalText, RelatesToOtherData, PreSelect and RoutingAfter, and it is cast to their
		/// types. A wrong type throws, and the catch shows the exception in a message box.
		/// FiltersApplied, Fixture, Instruct, PostWriteProcess and ResponseList return inside the
		/// switch, so they get only the changed flag and the undo record, and none of the refresh
		/// steps after it.
		/// </summary>
		private void EntryUpdateQuestion(EntryParts entryPart, object ObjectChanged = null)
		{
			if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
			{
				return;
			}
			try
			{
				// Set before any validation, so even an input rejected below marks the entry as
				// changed.
				eui.euib.ChangedThisEntry = true;
				if (Entry.EntryPartIsResponseOne(entryPart))
				{
					// Recorded before KeepForUndo runs, so the active response is already marked
					// when the undo record is taken.
					eui.euib.QeShowing.ResponseThatChanged = eui.euib.ResponseActive;
				}
				eui.euib.QeShowing.KeepForUndo(entryPart);
				int Val;
				switch (entryPart)
				{
					case EntryParts.AdditionalText:
						eui.euib.QeShowing.AdditionalTextList = (AdditionalTextCollection)ObjectChanged;
						break;
					case EntryParts.DataLocation:
						// Accepted only when enabled and parsed within 1 to Int32.MaxValue.
						// EntryLocsReset runs only on a real change of location.
						if (textBoxLocation.Enabled && CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocation, false, 1, Int32.MaxValue, out Val, false))
						{
							if (Val != eui.euib.QeShowing.DataLocation)
							{
								eui.euib.QeShowing.DataLocation = Val;
								Pdp.EntryLocsReset(eui.euib.QeShowing, eui.euib.EliShowing.LastKnownBase1);
							}
						}
						break;
					case EntryParts.DataLocationPlacement:
						if (radioButtonBegin.Enabled)
						{
							if (radioButtonBegin.Checked)
							{
								eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.Start;
							}
							else if (radioButtonEnd.Checked)
							{
								eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.End;
							}
							else
							{
								eui.euib.QeShowing.DataLocationPlacement = DataLocationPlacements.Any;
							}
						}
						break;
					case EntryParts.Flags:
						if (checkBoxSuspend.Enabled)
						{
							eui.euib.QeShowing.SuspendInput = checkBoxSuspend.Checked;
						}
						if (checkBoxBlank.Enabled)
						{
							eui.euib.QeShowing.BlankAllowed = checkBoxBlank.Checked;
						}
						if (checkBoxMoveOnFull.Enabled)
						{
							eui.euib.QeShowing.MoveOnFull = checkBoxMoveOnFull.Checked;
						}
						if (checkBoxRandomize.Enabled)
						{
							// Checked copies the name from textBoxRandomize and enables that box;
							// unchecked, or a disabled checkbox, clears and disables it.
							if (checkBoxRandomize.Checked)
							{
								eui.euib.QeShowing.RandomizeResponses = true;
								eui.euib.QeShowing.StrRandomName = textBoxRandomize.Text;
								textBoxRandomize.Enabled = true;
							}
							else
							{
								eui.euib.QeShowing.RandomizeResponses = false;
								eui.euib.QeShowing.StrRandomName = null;
								textBoxRandomize.Text = null;
								textBoxRandomize.Enabled = false;
							}
						}
						else
						{
							textBoxRandomize.Text = null;
							textBoxRandomize.Enabled = false;
						}
						eui.euib.QeShowing.UseForSample = checkBoxQuestionSample.Checked;
						// With a dialler on the ViglenBlack socket, a sample question forces the
						// quota box on before it is read below, so UseForQuota is then true
						// whenever UseForSample is.
						if (Pdp.NeedsDialler && (Pdp.SocketToUse == SocketCATI.ViglenBlack) && eui.euib.QeShowing.UseForSample)
						{
							checkBoxQuestionQuota.Checked = true;
						}
						eui.euib.QeShowing.UseForQuota = checkBoxQuestionQuota.Checked;
						eui.euib.QeShowing.AnswerLock = checkBoxAnswerLock.Checked;
						if (radioButtonUpper.Enabled)
						{
							// The upper and lower flags never end up both true; the third radio
							// button clears both.
							if (radioButtonUpper.Checked)
							{
								eui.euib.QeShowing.CaseUpper = true;
								eui.euib.QeShowing.CaseLower = false;
							}
							else if (radioButtonLower.Checked)
							{
								eui.euib.QeShowing.CaseLower = true;
								eui.euib.QeShowing.CaseUpper = false;
							}
							else
							{
								eui.euib.QeShowing.CaseUpper = false;
								eui.euib.QeShowing.CaseLower = false;
							}
						}
						break;
					case EntryParts.FiltersApplied:
					case EntryParts.Fixture:
						return;
					case EntryParts.FiltersAppliedBaseText:
						// The FiltersApplied block is created on demand for non-empty base text.
						// Clearing the text drops the block only when its BaseCount is zero;
						// otherwise the block stays with a null BaseText.
						if (textBoxBaseText.Text.Length > 0)
						{
							if (eui.euib.QeShowing.FiltersApplied == null)
							{
								eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();
							}
							eui.euib.QeShowing.FiltersApplied.BaseText = textBoxBaseText.Text;
						}
						else if (eui.euib.QeShowing.FiltersApplied != null)
						{
							eui.euib.QeShowing.FiltersApplied.BaseText = null;
							if (eui.euib.QeShowing.FiltersApplied.BaseCount == 0)
							{
								eui.euib.QeShowing.FiltersApplied = null;
							}
						}
						break;
					case EntryParts.Instruct:
						return;
					case EntryParts.Name:
						if (!textBoxQuestionName.ReadOnly)
						{
							// Each illegal character is removed in turn, and the caret moves back
							// one for each removal before it. A four-character name whose third
							// character is illegal, with the caret at 4, becomes three characters
							// with the caret at 3, still after the last letter.
							if (textBoxQuestionName.Text.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
							{
								int selStart = textBoxQuestionName.SelectionStart;
								string strClean = textBoxQuestionName.Text;
								while (true)
								{
									int idx = strClean.IndexOfAny(EntryConstants.IllegalCharsInNames);
									if (idx < 0)
									{
										break;
									}
									strClean = strClean.Remove(idx, 1);
									if (idx < selStart)
									{
										selStart -= 1;
									}
								}
								// Set around the rewrite so the text-change event this causes
								// returns at once instead of re-entering this method.
								eui.euib.InEntryShow = true;
								textBoxQuestionName.Text = strClean;
								textBoxQuestionName.SelectionStart = selStart;
								eui.euib.InEntryShow = false;
							}
							eui.euib.QeShowing.Name = textBoxQuestionName.Text;
							eui.statusBarPanelName.Text = eui.euib.QeShowing.Name;
						}
						break;
					case EntryParts.PostWriteProcess:
						return;
					case EntryParts.ProcessRecord:
						if (!string.IsNullOrWhiteSpace(textBoxExe.Text))
						{
							eui.euib.QeShowing.strProcessRecord = textBoxExe.Text;
						}
						else
						{
							eui.euib.QeShowing.strProcessRecord = null;
						}
						break;
					case EntryParts.RelatesToOtherData:
						eui.euib.QeShowing.strCodeToEntryName = (string)ObjectChanged;
						break;
					case EntryParts.PreSelect:
						eui.euib.QeShowing.EntryPreSelect = (EntryPreSelectBlock)ObjectChanged;
						break;
					case EntryParts.ResponseList:
						return;
					case EntryParts.RejectSupplemental:
						if (checkBoxSupplemental.Enabled)
						{
							// RejectEmbedded is cleared whenever the supplemental flag is on, and
							// ResponsesTidy runs only when the flag actually flipped.
							bool changed = (eui.euib.ResponseActive.RejectSupplemental != checkBoxSupplemental.Checked);
							eui.euib.ResponseActive.RejectSupplemental = checkBoxSupplemental.Checked;
							if (eui.euib.ResponseActive.RejectSupplemental)
							{
								eui.euib.ResponseActive.RejectEmbedded = false;
							}
							if (changed)
							{
								ResponsesTidy();
							}
						}
						break;
					case EntryParts.ResponseLocation:
						{
							if (textBoxResponseLocation.Enabled)
							{
								if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxResponseLocation, false, 1, Int32.MaxValue, out Val, false))
								{
									((QuestionResponse)eui.euib.ResponseActive).DataLocationSet(eui.euib.QeShowing.DataLocation, Val);
								}
							}
							char Char;
							if (textBoxResponseCode.Enabled)
							{
								// The code character is parsed against Pdp.DataCodeOrder and is
								// stored only if parsing succeeds.
								if (CompanionTools.CodeFromTextBox(mainClass.psMain, Pdp.DataCodeOrder, textBoxResponseCode, out Char, false))
								{
									((QuestionResponse)eui.euib.ResponseActive).DataCodeAsCharUser = Char;
								}
							}
							break;
						}
					case EntryParts.ResponseText:
						if (textBoxResponseText.Enabled)
						{
							// Any stored DictResponseTexts is dropped whenever the response text
							// is edited.
							eui.euib.QeShowing.DictResponseTexts = null;
							eui.euib.ResponseActive.Text = textBoxResponseText.Text;
						}
						break;
					case EntryParts.AnswerType:
						AnswerType atOld = eui.euib.QeShowing.AnswerType;
						// Combo positions map to enum values shifted by one: index 0 gives
						// AnswerType value 1.
						AnswerType atNew = (AnswerType)(comboBoxQuestionResponseType.SelectedIndex + 1);
						eui.euib.QeShowing.AnswerType = atNew;
						if (atNew != atOld)
						{
							bool answerTypeOk = true;
							// For an existing entry in a project with CSV data, only these changes
							// pass: AutoText to AutoNumber, NumeralInteger to NumeralDecimal or
							// NumeralAutocode, and NumeralAutocode to or from NumeralOnly. Any
							// other change restores the type already assigned above and shows an
							// error.
							if (Pdp.HasCSVData && !eui.euib.NewThisEntry)
							{
								answerTypeOk = false;
								if (atOld == AnswerType.AutoText)
								{
									if (atNew == AnswerType.AutoNumber)
									{
										answerTypeOk = true;
									}
								}
								else if (atOld == AnswerType.NumeralInteger)
								{
									if (atNew == AnswerType.NumeralDecimal || atNew == AnswerType.NumeralAutocode)
									{
										answerTypeOk = true;
									}
								}
								else if (atOld == AnswerType.NumeralAutocode)
								{
									if (atNew == AnswerType.NumeralOnly)
									{
										answerTypeOk = true;
									}
								}
								else if (atOld == AnswerType.NumeralOnly)
								{
									if (atNew == AnswerType.NumeralAutocode)
									{
										answerTypeOk = true;
									}
								}
							}
							if (!answerTypeOk)
							{
								eui.euib.QeShowing.AnswerType = atOld;
								MessageBox.Show(AllTexts.ERR_Change_Type, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							else
							{
								// The response list is dropped, with an undo record, when the type
								// moves between the AutoText/AutoNumber pair and any other type,
								// in either direction. Changes within either group keep the list.
								if (atOld == AnswerType.AutoText || atOld == AnswerType.AutoNumber)
								{
									if (atNew != AnswerType.AutoText && atNew != AnswerType.AutoNumber && eui.euib.QeShowing.ResponseList != null)
									{
										eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
										eui.euib.QeShowing.ResponseList = null;
									}
								}
								if (atOld != AnswerType.AutoText && atOld != AnswerType.AutoNumber)
								{
									if (atNew == AnswerType.AutoText || atNew == AnswerType.AutoNumber)
									{
										if (eui.euib.QeShowing.ResponseList != null)
										{
											eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
											eui.euib.QeShowing.ResponseList = null;
										}
									}
								}
								// Date types fix the width to the digit count of their pattern, 8
								// for DDMMYYYY and 6 for MMYYYY.
								if (atNew == AnswerType.DateDDMMYYYY)
								{
									eui.euib.QeShowing.DataWidth = 8;
								}
								else if (atNew == AnswerType.DateMMYYYY)
								{
									eui.euib.QeShowing.DataWidth = 6;
								}
								if (atOld == AnswerType.FreeText || atOld == AnswerType.NumeralOnly)
								{
									if (atNew != AnswerType.FreeText && atNew != AnswerType.NumeralOnly)
									{
										// Leaving FreeText or NumeralOnly for another type moves
										// the question to a fresh location. The search starts one
										// past the last used location, so a last use of 120 starts
										// it at 121, and NextFreeDataLocation may move Start
										// further.
										int Start = Pdp.LocationLastUsed() + 1;
										Pdp.NextFreeDataLocation(1, ref Start);
										eui.euib.QeShowing.DataLocation = Start;
									}
								}
							}
						}
						break;
					case EntryParts.DataFormat:
						// Records whether any layout value changed, so EntryLocsReset runs once at
						// the end rather than after each field.
						bool locOk = false;
						if (checkBoxIndividualLocations.Enabled && (eui.euib.QeShowing.IndividualLocations != checkBoxIndividualLocations.Checked))
						{
							eui.euib.QeShowing.IndividualLocations = checkBoxIndividualLocations.Checked;
							locOk = true;
							if (eui.euib.QeShowing.IndividualLocations)
							{
								// Switching individual locations on takes an undo record first,
								// then replaces the list with a clone before allocating
								// per-response locations into it.
								if (eui.euib.QeShowing.ResponseList != null)
								{
									eui.euib.QeShowing.KeepForUndo(EntryParts.ResponseList);
									eui.euib.QeShowing.ResponseList = eui.euib.QeShowing.ResponseList.Clone();
									Pdp.AllocateResponseLocations(eui.euib.QeShowing);
								}
							}
						}
						if (textBoxWidth.Enabled)
						{
							// Width is bounded by the question's own classic minimum and maximum;
							// repeats are bounded by 1 and its classic maximum.
							if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxWidth, false, eui.euib.QeShowing.GetMinWidthClassic(), eui.euib.QeShowing.GetMaxWidthClassic(), out Val, false))
							{
								if (Val != eui.euib.QeShowing.DataWidth)
								{
									eui.euib.QeShowing.DataWidth = Val;
									locOk = true;
								}
							}
						}
						if (textBoxRepeats.Enabled)
						{
							if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxRepeats, false, 1, eui.euib.QeShowing.GetMaxRepeatsClassic(), out Val, false))
							{
								if (Val != eui.euib.QeShowing.DataRepeats)
								{
									eui.euib.QeShowing.DataRepeats = Val;
									locOk = true;
								}
							}
						}
						if (locOk)
						{
							Pdp.EntryLocsReset(eui.euib.QeShowing, eui.euib.EliShowing.LastKnownBase1);
						}
						break;
					case EntryParts.DecimalPlaces:
						if (textBoxDecimalPlaces.Enabled)
						{
							// The upper bound is two less than the width, so a width of 6 allows 1
							// to 4 decimal places.
							if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDecimalPlaces, true, 1, eui.euib.QeShowing.DataWidth - 2, out Val, false))
							{
								if (Val != eui.euib.QeShowing.DecimalPlaces)
								{
									eui.euib.QeShowing.DecimalPlaces = Val;
								}
							}
						}
						break;
					case EntryParts.Text:
						eui.euib.QeShowing.Text = textBoxQuestionText.Text;
						eui.statusBarPanelText.Text = eui.euib.QeShowing.Text;
						break;
					case EntryParts.RoutingAfter:
						eui.euib.QeShowing.RoutingAfter = (RoutingAfterBlock)ObjectChanged;
						break;
				}
				// For response-level parts, the selected row is redrawn in both list views, and
				// each subitem of the full view's row is repainted in the highlight colour.
				if (Entry.EntryPartIsResponseOne(entryPart))
				{
					SetResponseLine((QuestionResponse)eui.euib.ResponseActive, lviResponseSelected);
					foreach (ListViewItem.ListViewSubItem lsvi in lviResponseSelected.SubItems)
					{
						lsvi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
					}
					listViewQuestionResponsesFull.Invalidate(true);
					SetResponseLineFront((QuestionResponse)eui.euib.ResponseActive, lviResponseSelectedFront);
					listViewQuestionResponses.Invalidate(true);
				}
				// Every part that reaches here refreshes the image tabs, the owner form's enables
				// and the change notice.
				TabsQuestionImages(entryPart);
				((FormEntryUpdate)eui.formOwner).EntryUpdateSetEnables();
				CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns false and changes nothing while showing or with no question. Otherwise it first
		/// calls EntryUpdateQuestion, which marks the entry changed and records undo for Instruct.
		/// It then edits the Instruct block under the show flag, redisplays the question and
		/// returns true.
		/// </summary>
		private bool ChangeInstruct(bool colorChanged, Color colorNew)
		{
			if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
			{
				return false;
			}
			EntryUpdateQuestion(EntryParts.Instruct, null);
			eui.euib.InEntryShow = true;
			try
			{
				if (colorChanged)
				{
					if (colorNew != Color.Empty)
					{
						// The colour is stored as eight hex digits of ARGB, so opaque red,
						// 0xFFFF0000, becomes "FFFF0000".
						string newColourARGB = colorNew.ToArgb().ToString("X8");
						if (eui.euib.QeShowing.Instruct != null)
						{
							eui.euib.QeShowing.Instruct.ARGB = newColourARGB;
						}
						else
						{
							eui.euib.QeShowing.Instruct = new TextColourBlock(null, newColourARGB);
						}
					}
					else
					{
						// Color.Empty removes the colour, and the whole block goes when the
						// instructions text is also blank.
						if (eui.euib.QeShowing.Instruct != null)
						{
							eui.euib.QeShowing.Instruct.ARGB = null;
							if (String.IsNullOrWhiteSpace(textBoxInstructions.Text))
							{
								eui.euib.QeShowing.Instruct = null;
							}
						}
					}
				}
				else
				{
					// Blank text keeps the block only while it still carries a colour; otherwise
					// the block is removed.
					if (String.IsNullOrWhiteSpace(textBoxInstructions.Text))
					{
						if (eui.euib.QeShowing.Instruct != null)
						{
							eui.euib.QeShowing.Instruct.Text = textBoxInstructions.Text;
							if (eui.euib.QeShowing.Instruct.ARGB == null)
							{
								eui.euib.QeShowing.Instruct = null;
							}
						}
					}
					else
					{
						if (eui.euib.QeShowing.Instruct != null)
						{
							eui.euib.QeShowing.Instruct.Text = textBoxInstructions.Text;
						}
						else
						{
							eui.euib.QeShowing.Instruct = new TextColourBlock(textBoxInstructions.Text, null);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Cleared before the redisplay and change notice so that later edits are handled
			// normally again.
			eui.euib.InEntryShow = false;
			EntryUpdateShowQuestion(EntryParts.Instruct, true, false);
			CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
			return true;
		}
	}
}
