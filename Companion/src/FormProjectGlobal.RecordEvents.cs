/*
 * Handles edits on the project's Global tab, which covers raw record layout, card types, titles
 * and data-location treatment. Each handler ignores events while inGlobalShow is set, so filling
 * the controls from the project is not taken as an edit. Numeric boxes are parsed and
 * range-checked by CompanionTools.ValueFromTextBox, and only an accepted value is written into
 * pdNewGlobal.Pdp. Every accepted change then goes through GlobalChanged, which flags the project
 * as changed, remembers the tab and, when asked, redraws through ShowGlobal. Handlers ask for a
 * redraw only when the change alters values that other controls display.
 */
using System;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    /// <summary>
    /// This segment of the Form contains event handlers for the Global Tab
    /// </summary>
    public partial class FormProjectGlobal : Form {

        #region Texts

        /// <summary>
        /// The total record length is taken from this box only when CardDataFormat is false;
        /// accepted values run from 1 to int.MaxValue. No redraw is requested, because nothing else
        /// on the tab is changed.
        /// </summary>
        private void textBoxTotal_TextChanged(object sender, EventArgs e) {
            int iLoop;
            // First, number of columns
            if (!inGlobalShow && pdNewGlobal.Pdp.CardDataFormat == false && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxTotal, false, 1, int.MaxValue, out iLoop)) {
                pdNewGlobal.Pdp.RecordLength = iLoop;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        #endregion

        #region Raw records of data

        /// <summary>
        /// When the box is checked and there is no job name yet, the name is set to "?" and its
        /// location to 1, so the job fields have a value to show. Unchecking sets JobName to null.
        /// True is passed so the tab is redrawn with these values.
        /// </summary>
        private void checkBoxHasJob_CheckedChanged(object sender, System.EventArgs e) {
            if (!inGlobalShow) {
                if (checkBoxHasJob.Checked) {
                    // Get a default value, if there is none at present!
                    if (pdNewGlobal.Pdp.JobName == null || pdNewGlobal.Pdp.JobName == "") {
                        pdNewGlobal.Pdp.JobName = "?";
                        pdNewGlobal.Pdp.LocationJob = 1;
                    }
                } else
                    pdNewGlobal.Pdp.JobName = null;
                GlobalChanged(ProjectGlobalTabs.RawData, true);
            }
        }

        /// <summary>
        /// The text is stored as typed, empty included, with no check of any kind.
        /// </summary>
        private void textBoxJobName_TextChanged(object sender, EventArgs e) {
            if (!inGlobalShow) {
                pdNewGlobal.Pdp.JobName = textBoxJobName.Text;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxLocationJob_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxLocationJob, false, 1, int.MaxValue, out iLoop)) {
                pdNewGlobal.Pdp.LocationJob = iLoop;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        /// <summary>
        /// The serial width may be 0 to 15. If the record is shorter than the serial, the record is
        /// lengthened: RecordLength 10 with width 12 gives RecordLength 12. The redraw is then
        /// requested so the total box shows the new length.
        /// </summary>
        private void textBoxSerialWidth_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxSerialWidth, false, 0, 15, out iLoop)) {
                pdNewGlobal.Pdp.WidthSerial = iLoop;
                if (pdNewGlobal.Pdp.RecordLength < iLoop) {
                    pdNewGlobal.Pdp.RecordLength = iLoop;
                    GlobalChanged(ProjectGlobalTabs.RawData, true);
                } else {
                    GlobalChanged(ProjectGlobalTabs.RawData, false);
                }
                // The non-zero length serials have already been updated (FormShow)
                if (iLoop == 0)
                    pdNewGlobal.Pdp.LocationSerial = 0;
            }
        }

        /// <summary>
        /// The card width is limited to 1 to 9.
        /// </summary>
        private void textBoxCardWidth_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxCardWidth, false, 1, 9, out iLoop)) {
                pdNewGlobal.Pdp.WidthCard = iLoop;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        /// <summary>
        /// Zero is refused here (minimum 1); a zero serial location is set only by the serial-width
        /// handler when the width is 0.
        /// </summary>
        private void textBoxLocationSerial_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxLocationSerial, false, 1, int.MaxValue, out iLoop)) {
                pdNewGlobal.Pdp.LocationSerial = iLoop;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }

        private void textBoxLocationCard_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain,
                textBoxLocationCard, false, 1, int.MaxValue, out iLoop)) {
                pdNewGlobal.Pdp.LocationCard = iLoop;
                GlobalChanged(ProjectGlobalTabs.RawData, false);
            }
        }
        #endregion

        #region Card types

        /// <summary>
        /// CheckedChanged fires both when a radio button is set and when it is cleared, so only the
        /// newly checked button acts.
        /// </summary>
        private void radioButton2Digit_CheckedChanged(object sender, EventArgs e) {
            if (!inGlobalShow && radioButton2Digit.Checked) {
                pdNewGlobal.Pdp.DigitsForCard = 2;
                GlobalChanged(ProjectGlobalTabs.CardTypes, false);
            }
        }

        /// <summary>
        /// Anything but Yes sets radioButton2Digit checked. Its own handler then runs, with
        /// inGlobalShow false, and stores DigitsForCard 2. The value 3 is stored only after the
        /// user confirms.
        /// </summary>
        private void radioButton3Digit_CheckedChanged(object sender, EventArgs e) {
            if (!inGlobalShow && radioButton3Digit.Checked) {
                MessageBox.Show(AllTexts.WAR_Classic_No, AllTexts.INF_Banner_User,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                // We checked radio 3 .. do it the wrong way round
                if (MessageBox.Show(AllTexts.QUE_Classic_No, AllTexts.INF_Banner_Question,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    radioButton2Digit.Checked = true;
                } else {
                    pdNewGlobal.Pdp.DigitsForCard = 3;
                    GlobalChanged(ProjectGlobalTabs.CardTypes, false);
                }
            }
        }

        /// <summary>
        /// The upper limit depends on the current card-digit setting through DigitsForCardDivisor
        /// minus one, and the lower limit is 10. An accepted value is stored as RecordLength.
        /// </summary>
        private void textBoxCardLength_TextChanged(object sender, EventArgs e) {
            int iLoop;
            if (!inGlobalShow && CompanionTools.ValueFromTextBox(mainClass.psMain, 
                textBoxCardLength, false, 10, pdNewGlobal.Pdp.DigitsForCardDivisor - 1, out iLoop)) {
                pdNewGlobal.Pdp.RecordLength = iLoop;
                GlobalChanged(ProjectGlobalTabs.CardTypes, false);
            }
        }

        /// <summary>
        /// The value is only checked against 1 to 999, so a bad entry is reported while typing;
        /// nothing is stored here.
        /// </summary>
        private void textBoxCardNew_TextChanged(object sender, EventArgs e) {
            if (!inGlobalShow) {
                // Simply test here
                CompanionTools.ValueFromTextBox(mainClass.psMain,
                    textBoxCardNew, false, 1, 999);
            }
        }

        private void buttonAddCard_Click(object sender, EventArgs e) {
            GlobalAddCard();
        }

        /// <summary>
        /// inGlobalShow is raised while checkBoxFixed is set from the selected card, so
        /// checkBoxFixed_CheckedChanged does not treat this as a user edit. With locations frozen
        /// to the project file (ProjectFile), or with no selection, the fixed box and the delete
        /// button are disabled.
        /// </summary>
        private void listViewCardTypes_SelectedIndexChanged(object sender, EventArgs e) {
            inGlobalShow = true;
            if (listViewCardTypes.SelectedItems.Count > 0) {
                CardNumber crdSel = (CardNumber)listViewCardTypes.SelectedItems[0].Tag;
                checkBoxFixed.Checked = (crdSel.CardType == CardTypes.Fixed);
                if (pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.ProjectFile) {
                    checkBoxFixed.Enabled = false;
                    buttonDeleteCard.Enabled = false;
                } else {
                    checkBoxFixed.Enabled = true;
                    buttonDeleteCard.Enabled = true;
                }
            } else {
                checkBoxFixed.Enabled = false;
                buttonDeleteCard.Enabled = false;
            }
            inGlobalShow = false;
        }

        /// <summary>
        /// This reads the first selected index and relies on the box being enabled only while a
        /// card is selected. The CardNumber in the item's Tag is changed in place, and after the
        /// redraw the item at the saved index is selected again.
        /// </summary>
        private void checkBoxFixed_CheckedChanged(object sender, EventArgs e) {
            if (!inGlobalShow) {
                // Remember where we are ...
                int iCardSel = listViewCardTypes.SelectedIndices[0];
                CardNumber crdSel = (CardNumber)listViewCardTypes.SelectedItems[0].Tag;
                if (checkBoxFixed.Checked) {
                    crdSel.CardType = CardTypes.Fixed;
                } else {
                    crdSel.CardType = CardTypes.Variable;
                }
                GlobalChanged(ProjectGlobalTabs.CardTypes, true);
                // Return to where we were
                listViewCardTypes.Items[iCardSel].Selected = true;
            }
        }

        /// <summary>
        /// After removal the index is pulled back into range for reselection. With three cards,
        /// deleting index 2 leaves two, so index 1 is selected. Deleting the only card gives -1,
        /// and nothing is selected.
        /// </summary>
        private void buttonDeleteCard_Click(object sender, EventArgs e) {
            if (!inGlobalShow) {
                int iCard = listViewCardTypes.SelectedIndices[0];
                if (iCard >= 0) {
                    pdNewGlobal.Pdp.CardNumberCollection.RemoveAt(iCard);
                    GlobalChanged(ProjectGlobalTabs.CardTypes, true);
                    // Make sure the iCard value goes back into range!
                    if (iCard >= pdNewGlobal.Pdp.CardNumberCollection.Count) {
                        iCard--;
                    }
                    if (iCard >= 0) {
                        listViewCardTypes.Items[iCard].Selected = true;
                    }
                }
            }
        }

        #endregion

        #region Texts

        /// <summary>
        /// The description box feeds ProjectTitle; like the other text boxes in this region, no
        /// redraw is requested.
        /// </summary>
        private void textBoxDescription_TextChanged(object sender, System.EventArgs e) {
            if (!inGlobalShow) {
                pdNewGlobal.Pdp.ProjectTitle = textBoxDescription.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }

        private void textBoxTitle_TextChanged(object sender, EventArgs e) {
            if (!inGlobalShow) {
                pdNewGlobal.Pdp.AnalysisTitle = textBoxTitle.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }

        private void textBoxFooter_TextChanged(object sender, EventArgs e) {
            if (!inGlobalShow) {
                pdNewGlobal.Pdp.Footer = textBoxFooter.Text;
                GlobalChanged(ProjectGlobalTabs.Texts, false);
            }
        }
        #endregion

        #region Locations

        /// <summary>
        /// We update ProjectLocations, if there are changes
        /// </summary>
        private void GlobalChangedLocations() {
            // The new treatment comes from the radio buttons: Frozen gives ProjectFile, Manual
            // gives Manual, and anything else gives Automatic. Moving away from the current
            // treatment asks for OK or Cancel. Cancel calls ShowGlobal to put the buttons back and
            // returns with nothing changed. Choosing the treatment already in force asks nothing.
            if (!inGlobalShow) {
                // This is a state change: the addition/deletion of card types does not impact this
                DataLocationTreatments dltOld = pdNewGlobal.Pdp.DataLocationTreatment;
                if (radioButtonLocationsFrozen.Checked) {
                    if (dltOld != DataLocationTreatments.ProjectFile) {
                        if (MessageBox.Show(AllTexts.INF_Location_Frozen, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel,
                               MessageBoxIcon.Warning) != DialogResult.OK) {
                            // Reset
                            ShowGlobal();
                            return;
                        }
                    }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.ProjectFile;
                } else if (radioButtonLocationsManual.Checked) {
                    if (dltOld == DataLocationTreatments.ProjectFile) {
                        if(MessageBox.Show(AllTexts.INF_Location_FrozenManual, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel,
                               MessageBoxIcon.Warning) != DialogResult.OK) {
                            // Reset
                            ShowGlobal();
                            return;
                        }
                    } else if(dltOld == DataLocationTreatments.Automatic) {
                        if (MessageBox.Show(AllTexts.INF_Location_AutoManual, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel,
                               MessageBoxIcon.Warning) != DialogResult.OK) {
                            // Reset
                            ShowGlobal();
                            return;
                        }
                    }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.Manual;
                } else {
                    // Required Automatic calculations
                    if (dltOld != DataLocationTreatments.Automatic) {
                        if (MessageBox.Show(AllTexts.INF_Location_Automatic, AllTexts.INF_Banner_Warning, MessageBoxButtons.OKCancel,
                               MessageBoxIcon.Warning) != DialogResult.OK) {
                            // Reset
                            ShowGlobal();
                            return;
                        }
                    }
                    pdNewGlobal.Pdp.DataLocationTreatment = DataLocationTreatments.Automatic;
                }
                // The test amounts to "the old or the new treatment is Automatic". Automatic to
                // Manual, and any change to Automatic, reallocate the data locations; Manual to
                // ProjectFile does not.
                bool bCheck = pdNewGlobal.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic;
                if ((dltOld == DataLocationTreatments.Automatic && !bCheck) || bCheck) {
                    pdNewGlobal.Pdp.DataLocationsGlobalAllocate();
                }
                // No need to reget the cards, they have not changed
                GlobalChanged(ProjectGlobalTabs.RawData, true);
            }
        }
        #endregion
        #region Status

        /// <summary>
        /// Centralise the setting whenever a change has occurred in the Tab. This keeps track of the ongoing colours and 
        /// results in significantly neater code.
        /// </summary>
        /// <param name="pgtChanged">New changed tab</param>
        /// <param name="ShowChanged">Whether or not to redraw ... false if not</param>
        private void GlobalChanged(ProjectGlobalTabs pgtChanged, bool ShowChanged) {
            // This carries its own inGlobalShow guard, so calls made while the tab is being filled
            // leave globalHasChanged and pgtLast untouched. pgtLast keeps only the most recently
            // changed tab. A redraw happens only when ShowChanged is true.
            if (!inGlobalShow) {
                // Something has changed
                globalHasChanged = true;
                // Should refresh the whole thing, if it has changed anything
                pgtLast = pgtChanged;
                if (ShowChanged) {
                    ShowGlobal();
                }
            }
        }
        #endregion
    }
}
