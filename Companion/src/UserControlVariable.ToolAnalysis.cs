/*
 * Applies edits made in a tool response analysis to the variable responses selected in this
 * control, and handles the control's undo, its child arithmetic control, focus and validity check.
 * When a change notice arrives, the entry view is first updated, then the score or the settings of
 * every selected response are set from the tool's check states, and the display is refreshed. The
 * entry is marked changed only when some response value actually differs afterwards. The
 * arithmetic control is created on demand inside the bottom panel and is then consulted for undo
 * and for fault checks.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program {
	public partial class UserControlVariable : UserControl {
		/// <summary>
		/// Does nothing when no responses are selected. One selected response updates the score or
		/// setting part of the entry, while several update the response part as a whole. Any
		/// exception is shown in a message box and not passed on.
		/// </summary>
		internal void VariableToolResponseAnalysisChanged(ToolResponseAnalysis tra) {
			try {
				if (rcSelected != null) {
					bool bChanged = false;

					if (rcSelected.Count == 1) {
						if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score) {
							EntryUpdateVariable (EntryParts.VariableScore);
						} else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings) {
							EntryUpdateVariable (EntryParts.VariableSetting);
						}
					} else if (rcSelected.Count > 1) {
						EntryUpdateVariable (EntryParts.VariableResponse);

						//  Make sure that all the originally selected responses are being dealt with
						for (int iVar = 0; iVar < eui.euib.VeShowing.ResponseList.Count; iVar++) {
							for (int iRe = 0; iRe < rcSelected.Count; iRe++) {
								if (rcSelected [iRe] == eui.euib.VeShowing.ResponseList [iVar]) {
									rcSelected [iRe] = rcSelected [iRe].Clone ();
									eui.euib.VeShowing.ResponseList [iVar] = rcSelected [iRe];		//  Keep list up-to-date
								}
							}
						}
					}

					if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score) {
						foreach (VariableResponse vrResponse in rcSelected) {
							string strOldScore = vrResponse.ScoreAsText;

							// An indeterminate check state leaves the score as it was. For
							// example, with sScoreAsText "5" and an old score "3", the score
							// becomes "5" and the entry counts as changed, but an old score of "5"
							// does not count.
							if (tra.csScore == CheckState.Checked) {
								vrResponse.ScoreAsText = tra.sScoreAsText;
								if (string.Compare (vrResponse.ScoreAsText, strOldScore) != 0) {
									bChanged = true;
								}
							} else if (tra.csScore == CheckState.Unchecked) {
								// Clearing counts as a change only if there was a non-empty score
								// before.
								vrResponse.ScoreAsText = null;
								if (strOldScore != null && strOldScore.Length > 0) {
									bChanged = true;
								}
							}
						}

						if (rcSelected.Count == 1) {
							EntryUpdateShowVariable (EntryParts.VariableScore, true, false);
						} else if (rcSelected.Count > 1) {
							EntryUpdateShowVariable (EntryParts.VariableResponse, true, false);
						}
					} else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings) {	//  Change occurred to some setting "check"
						foreach (VariableResponse vrResponse in rcSelected) {
							// Snapshot taken before the nine settings are applied, so that any
							// difference in FlagsResponse afterwards marks the entry changed. An
							// indeterminate state leaves that setting untouched on every response.
							ResponseFlags rfOld = vrResponse.FlagsResponse;

							if (tra.csSuppress == CheckState.Checked) {
								vrResponse.Suppress = true;
							} else if (tra.csSuppress == CheckState.Unchecked) {
								vrResponse.Suppress = false;
							}
							if (tra.csZero == CheckState.Checked) {
								vrResponse.ZeroSuppress = true;
							} else if (tra.csZero == CheckState.Unchecked) {
								vrResponse.ZeroSuppress = false;
							}
							if (tra.csRankStart == CheckState.Checked) {
								vrResponse.RankBegin = true;
							} else if (tra.csRankStart == CheckState.Unchecked) {
								vrResponse.RankBegin = false;
							}
							if (tra.csRankFinish == CheckState.Checked) {
								vrResponse.RankEnd = true;
							} else if (tra.csRankFinish == CheckState.Unchecked) {
								vrResponse.RankEnd = false;
							}
							if (tra.csNewPage == CheckState.Checked) {
								vrResponse.PageThrow = true;
							} else if (tra.csNewPage == CheckState.Unchecked) {
								vrResponse.PageThrow = false;
							}
							if (tra.csBase == CheckState.Checked) {
								vrResponse.BaseForFollowing = true;
							} else if (tra.csBase == CheckState.Unchecked) {
								vrResponse.BaseForFollowing = false;
							}
							if (tra.csNoFigures == CheckState.Checked) {
								vrResponse.NoFigures = true;
							} else if (tra.csNoFigures == CheckState.Unchecked) {
								vrResponse.NoFigures = false;
							}
							if (tra.csSum == CheckState.Checked) {
								vrResponse.Sum = true;
							} else if (tra.csSum == CheckState.Unchecked) {
								vrResponse.Sum = false;
							}
							if (tra.csIgnore == CheckState.Checked) {
								vrResponse.Ignore = true;
							} else if (tra.csIgnore == CheckState.Unchecked) {
								vrResponse.Ignore = false;
							}
							if (vrResponse.FlagsResponse != rfOld) {
								bChanged = true;
							}
						}

						if (rcSelected.Count == 1) {
							EntryUpdateShowVariable (EntryParts.VariableSetting, true, false);
						} else if (rcSelected.Count > 1) {
							EntryUpdateShowVariable (EntryParts.VariableResponse, true, false);
						}
					}
					// Raised at most once per call, however many responses were edited.
					if (bChanged) {
						CompanionTools.EntryHasBeenChanged (pdMain, eui.formOwner, eui.euib.VeShowing);
					}
				}
			} catch (Exception excThrown) {
				System.Windows.Forms.MessageBox.Show (excThrown.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private enum VariableTabImages : short {			//  Careful, when adding new tabs, to keep sequence in logical sequence
			Empty,				//  Numbered here starting at zero
			HasContent,
			Missing,
			Variable,
		}

		/// <summary>
		/// For the source, text, undefined-as-zero and value parts of a variable whose response is
		/// a value, this copies the showing variable's arithmetic, text and undefined-as-zero flag
		/// back into the entry buffer. It then passes the undo on to the arithmetic control and
		/// redisplays the part.
		/// </summary>
		internal void EntryUpdateUndoVariable(EntryParts entryPart) {
			switch (entryPart) {
			case EntryParts.VariableSource:
			case EntryParts.VariableText:
			case EntryParts.VariableUndefinedAsZero:
			case EntryParts.VariableValue:
				if (eui.euib.VeShowing.HasResponseAsValue) {
					eui.euib.Dac = eui.euib.VeShowing.dac.Clone ();
					eui.euib.DefinitionText = eui.euib.VeShowing.Text;
					eui.euib.UndefinedAsZero = eui.euib.VeShowing.UndefinedAsZero;

					usercontrolA.EntryUpdateUndoArithmetic (entryPart);
				}
				break;
			}

			if (entryPart == EntryParts.VariableTypeChanged) {	//  Clean display if Variable type changed
				EntryUpdateShowVariable (EntryParts.Ignore, true, true);
			} else {
				EntryUpdateShowVariable (entryPart, true, true);
			}
		}

		/// <summary>
		/// The arithmetic control is built and its update handler attached only on the first call,
		/// so later calls just resize it.
		/// </summary>
		private void UCArithmeticCreate() {
			try {
				if (usercontrolA == null) {
					usercontrolA = new UserControlArithmetic(mainClass, pdMain, eui);
					panelVVBottom.Controls.Add(usercontrolA);
					usercontrolA.ehArithmeticUpdated += UserControlVariable_ehArithmeticUpdated;
				}
				UCArithmeticSize();
			} catch (Exception excThrown) {
				MessageBox.Show(excThrown.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Keeps the arithmetic control at the panel's origin and the same size as the panel.
		/// </summary>
		private void UCArithmeticSize() {
			try {
				if (usercontrolA != null) {
					usercontrolA.Location = new System.Drawing.Point (0, 0);
					usercontrolA.Size = panelVVBottom.Size;
				}
			} catch (Exception excThrown) {
				MessageBox.Show (excThrown.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		internal void SetFocusToName() {
			textBoxVariableName.Select();
			textBoxVariableName.Focus();
		}

		/// <summary>
		/// Returns true at the first faulty part found. The arithmetic control is checked when the
		/// response is a value, and the list filter is checked only when exactly one response is
		/// selected. Only the filter receives informOnly.
		/// </summary>
		internal bool IsDefinitionFaulty(bool informOnly) {
			if (eui.euib.VeShowing.HasResponseAsValue && usercontrolA.IsDefinitionFaulty ()) {
				return true;
			}
			if (eui.euib.VeShowing.HasResponseFromList && rcSelected != null && rcSelected.Count == 1) {
				if (userControlFilterVR.IsDefinitionFaulty (informOnly)) {
					return true;
				}
			}
			return false;
		}
	}
}
