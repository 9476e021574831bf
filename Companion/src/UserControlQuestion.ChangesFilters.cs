/*
 * Event-side logic for the question editor: each method reads the editor's controls, optionally
 * asks the user for a target through a FormEntryChoose dialog or a file dialog, and writes the
 * result into the question being shown, eui.euib.QeShowing. A change usually goes through
 * EntryUpdateQuestion with the part being edited. EntryUpdateShowQuestion with the same part then
 * redraws that part of the panel, and many paths finish with CompanionTools.EntryHasBeenChanged so
 * the owner form learns the entry was altered. The filter methods add, copy, paste and delete
 * entries in the question's FiltersApplied block, using the list view rows as positions in
 * BaseList. They exchange either a whole FiltersAppliedBlock or a BaseFilterCollection through the
 * clipboard.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Rebuilds the question's response list from the three textBoxPlus boxes, adding one
        /// response per box that parses as an int and is not blank; any exception is shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void ChangePlus()
        {
            try
            {
                eui.euib.ChangedThisEntry = true;

                // Called before ResponseList is replaced, so it runs while the previous response
                // list is still attached to the question.
                eui.euib.QeShowing.KeepForUndo(EntryParts.Plus);

                // The old list is dropped, not edited, so clearing all three boxes leaves the
                // question with an empty response collection.
                eui.euib.QeShowing.ResponseList = new ResponseCollection();

                int num;

                // The length check under the parse call skips a box that is blank or whitespace,
                // whatever the parse call reported for it.
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxPlus1, true, int.MinValue, int.MaxValue, out num, false))
                    if (this.textBoxPlus1.Text.Trim().Length > 0)
                    {
                        QuestionResponse qrPlus = new QuestionResponse();
                        qrPlus.Text = AllTexts.INF_Response_Valid;
                        qrPlus.InputKey = num.ToString();
                        // The number is read from the list's current highest plus one each time,
                        // after any earlier box has been added.
                        qrPlus.ResponseNumber = eui.euib.QeShowing.ResponseList.HighestResponseNumber + 1;
                        eui.euib.QeShowing.ResponseList.Add(qrPlus);
                    }

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxPlus2, true, int.MinValue, int.MaxValue, out num, false))
                    if (this.textBoxPlus2.Text.Trim().Length > 0)
                    {
                        QuestionResponse qrPlus = new QuestionResponse();
                        qrPlus.Text = AllTexts.INF_Response_Valid;
                        qrPlus.InputKey = num.ToString();
                        qrPlus.ResponseNumber = eui.euib.QeShowing.ResponseList.HighestResponseNumber + 1;
                        eui.euib.QeShowing.ResponseList.Add(qrPlus);
                    }

                if (CompanionTools.ValueFromTextBox(mainClass.psMain, this.textBoxPlus3, true, int.MinValue, int.MaxValue, out num, false))
                    if (this.textBoxPlus3.Text.Trim().Length > 0)
                    {
                        QuestionResponse qrPlus = new QuestionResponse();
                        qrPlus.Text = AllTexts.INF_Response_Valid;
                        qrPlus.InputKey = num.ToString();
                        qrPlus.ResponseNumber = eui.euib.QeShowing.ResponseList.HighestResponseNumber + 1;
                        eui.euib.QeShowing.ResponseList.Add(qrPlus);
                    }

                this.TabsQuestionImages(EntryParts.Plus);

                CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Sets or clears the question's code-to target and returns true when a value was stored,
        /// false when nothing was changed.
        /// </summary>
        private bool ChangeCodeTo()
        {
            // Returns false without touching anything while InEntryShow is set or no question is
            // loaded.
            if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
                return false;

            FormEntryChoose.EntryChooseTypes choose;
            string choice = null;

            if (this.radioButtonCodeTo.Checked == true)
            {
                // The dialog opens on the stored target if there is one, otherwise on the
                // question's own name.
                if (eui.euib.QeShowing.strCodeToEntryName != null)
                    choice = eui.euib.QeShowing.strCodeToEntryName;

                choose = FormEntryChoose.EntryChooseTypes.QuestionWithResponses;

                if (choice == null)
                    choice = eui.euib.QeShowing.Name;

                FormEntryChoose fcb = new FormEntryChoose(this.mainClass, this.pdMain, choose, choice, null);
                DialogResult dR = fcb.ShowDialog();

                if (dR == DialogResult.OK)
                {
                    // Only the first selected row is used as the new target.
                    choice = fcb.listViewEntryChoose.SelectedItems[0].Text;
                }
                else
                {
                    // Cancelling with a stored target falls through, so choice still holds that
                    // stored name and the same target is written back; cancelling with none
                    // redraws the panel and stops.
                    if (eui.euib.QeShowing.strCodeToEntryName == null)
                    {
                        this.EntryUpdateShowQuestion(EntryParts.CodeTo, true, false);
                        return false;
                    }
                }
            }

            // When the radio button is not checked, choice is still null here, and that null is
            // what gets stored.
            this.EntryUpdateQuestion(EntryParts.CodeTo, choice);
            this.EntryUpdateShowQuestion(EntryParts.CodeTo, true, false);

            return true;
        }

        /// <summary>
        /// Sets the question's preselect from the radio buttons: an entry picked in a dialog (plain
        /// or auto), a typed constant, or nothing.
        /// </summary>
        private bool ChangePreSelect()
        {
            if (this.radioButtonPreselect.Checked == true || this.radioButtonPreselectAuto.Checked == true)
            {
                FormEntryChoose.EntryChooseTypes choose = FormEntryChoose.EntryChooseTypes.Unknown;
                // Only these answer types map to a chooser type; any other leaves choose at
                // Unknown.
                if (eui.euib.QeShowing.AnswerType == AnswerType.Character)
                    choose = FormEntryChoose.EntryChooseTypes.Character;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Date)
                    choose = FormEntryChoose.EntryChooseTypes.Date;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Decimal)
                    choose = FormEntryChoose.EntryChooseTypes.Float;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Integer)
                    choose = FormEntryChoose.EntryChooseTypes.Integer;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Single)
                    choose = FormEntryChoose.EntryChooseTypes.Single;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Time)
                    choose = FormEntryChoose.EntryChooseTypes.Time;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.MultiOrInteger)
                    choose = FormEntryChoose.EntryChooseTypes.MultiOrInteger;
                else if (eui.euib.QeShowing.AnswerType == AnswerType.Text)
                    choose = FormEntryChoose.EntryChooseTypes.WithText;

                // Ends with false, before any dialog, when choose still holds the enum's zero
                // value.
                if (choose == 0)
                    return false;

                string choice = null;

                // An existing preselect that refers to an entry supplies the dialog's starting
                // selection; otherwise the question's own name is used.
                if (eui.euib.QeShowing.EntryPreSelect != null && eui.euib.QeShowing.EntryPreSelect.RefersToEntry)
                    choice = eui.euib.QeShowing.EntryPreSelect.SelectFromEntryName;

                if(choice == null)
                    choice = eui.euib.QeShowing.Name;

                // The question's own name is also passed as the last argument, as in ChangeRouting
                // and AddFilterApplication.
                FormEntryChoose fcb = new FormEntryChoose(this.mainClass, this.pdMain, choose, choice, eui.euib.QeShowing.Name);
                DialogResult dR = fcb.ShowDialog();

                if (dR == DialogResult.OK)
                {
                    // Cancelling the dialog stores nothing here, but the method still redraws the
                    // panel and returns true.
                    string selectedEntry = fcb.listViewEntryChoose.SelectedItems[0].Text;

                    // The second flag passed to EntryPreSelectBlock is true only for the auto
                    // radio button; the third is false for both entry-based choices.
                    if (this.radioButtonPreselect.Checked == true)
                        this.EntryUpdateQuestion(EntryParts.Preselect, new EntryPreSelectBlock(selectedEntry, false, false));
                    else if (this.radioButtonPreselectAuto.Checked == true)
                        this.EntryUpdateQuestion(EntryParts.Preselect, new EntryPreSelectBlock(selectedEntry, true, false));
                }
            }
            else if (this.radioButtonConstantSelect.Checked == true)
            {
                // TrimEnd removes only trailing whitespace, so leading spaces in the constant are
                // kept; the third flag marks the block as a constant.
                string constant = this.textBoxConstant.Text.TrimEnd();
                this.EntryUpdateQuestion(EntryParts.Preselect, new EntryPreSelectBlock(constant, false, true));
            }
            else
                this.EntryUpdateQuestion(EntryParts.Preselect, null);

            this.EntryUpdateShowQuestion(EntryParts.Preselect, true, false);

            return true;
        }

        /// <summary>
        /// Lets the user pick a picture file for the question when the check box is ticked, or
        /// removes the picture when it is cleared.
        /// </summary>
        private bool ChangeImage()
        {
            if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
                return false;

            string choice = null;

            if (this.checkBoxPicture.Checked == true)
            {
                // The file dialog starts in the project directory and, when a picture is already
                // stored, with that path filled in.
                this.openFileDialogPicture.InitialDirectory = this.Pdp.ProjectDirectory;

                if(eui.euib.QeShowing.strPictureFullPath != null)
                    this.openFileDialogPicture.FileName = eui.euib.QeShowing.strPictureFullPath;

                DialogResult dr = this.openFileDialogPicture.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    choice = this.openFileDialogPicture.FileName;
                }
                else
                {
                    // Cancelling redraws the picture part and returns false, leaving the stored
                    // path as it was.
                    this.EntryUpdateShowQuestion(EntryParts.Picture, true, false);
                    return false;
                }
            }

            // The update call runs with null before the path is written directly on the question
            // on the next lines.
            this.EntryUpdateQuestion(EntryParts.Picture, null);

            if (this.checkBoxPicture.Checked == true)
                eui.euib.QeShowing.strPictureFullPath = choice;
            else
                eui.euib.QeShowing.strPictureFullPath = null;

            this.EntryUpdateShowQuestion(EntryParts.Picture, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);

            return true;
        }

        /// <summary>
        /// Sets the question's routing to another question (picked in a dialog), to free text, or
        /// to none, and returns false when a cancelled dialog left it unchanged.
        /// </summary>
        private bool ChangeRouting()
        {
            if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
                return false;

            FormEntryChoose.EntryChooseTypes choose;
            string choice = null;

            // An existing route's text, of either type, becomes the dialog's starting selection;
            // with no route the question's own name is used instead.
            if(eui.euib.QeShowing.RoutingAfter != null)
                choice = eui.euib.QeShowing.RoutingAfter.RoutingText;

            if (this.radioButtonRoutingQuestion.Checked == true)
            {
                if (choice == null)
                    choice = eui.euib.QeShowing.Name;

                choose = FormEntryChoose.EntryChooseTypes.AnyQuestionAfter;

                FormEntryChoose fcb = new FormEntryChoose(this.mainClass, this.pdMain, choose, choice, eui.euib.QeShowing.Name);
                DialogResult dR = fcb.ShowDialog();

                if (dR == DialogResult.OK)
                {
                    choice = fcb.listViewEntryChoose.SelectedItems[0].Text;
                }
                else
                {
                    // With a stored route to a question, cancelling returns false without a
                    // redraw.
                    if (eui.euib.QeShowing.RoutingAfter != null && eui.euib.QeShowing.RoutingAfter.RoutingType == RoutingTypes.ToQuestion)
                        return false;

                    // Cancelling with no routing, or with a text route, redraws the panel so the
                    // radio button goes back to its stored state.
                    if (eui.euib.QeShowing.RoutingAfter == null || eui.euib.QeShowing.RoutingAfter.RoutingType != RoutingTypes.ToQuestion)
                    {
                        this.EntryUpdateShowQuestion(EntryParts.Route, true, false);
                        return false;
                    }
                }
            }

            RoutingAfterBlock rab = null;

            // With neither radio button checked, rab stays null and the route is cleared.
            if (this.radioButtonRoutingQuestion.Checked == true)
                rab = new RoutingAfterBlock(RoutingTypes.ToQuestion, choice);
            else if (this.radioButtonRoutingText.Checked == true)
                rab = new RoutingAfterBlock(RoutingTypes.ToText, this.textBoxRoutingText.Text.Trim());

            this.EntryUpdateQuestion(EntryParts.Route, rab);
            this.EntryUpdateShowQuestion(EntryParts.Route, true, false);

            return true;
        }

        /// <summary>
        /// Collects the non-empty before, after and data-entry text boxes into one
        /// AdditionalTextCollection and stores it on the question.
        /// </summary>
        private void ChangeExtra()
        {
            if (eui.euib.InEntryShow || eui.euib.QeShowing == null)
                return;

            // The collection is created only when the first non-empty box is found, so with every
            // box empty null is stored.
            AdditionalTextCollection atc = null;

            if (this.textBoxQABefore1.Text != null && this.textBoxQABefore1.Text != "")
            {
                // Text in the first box enables the second, and text in the second enables the
                // third; this method never disables a box.
                this.textBoxQABefore2.Enabled = true;

                AdditionalText at = new AdditionalText(AdditionalTexts.DataBefore, this.textBoxQABefore1.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            if (this.textBoxQABefore2.Text != null && this.textBoxQABefore2.Text != "")
            {
                this.textBoxQABefore3.Enabled = true;

                AdditionalText at = new AdditionalText(AdditionalTexts.DataBefore, this.textBoxQABefore2.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            // Texts are added in a fixed order: three before boxes, three after boxes, then the
            // data entry box.
            if (this.textBoxQABefore3.Text != null && this.textBoxQABefore3.Text != "")
            {
                AdditionalText at = new AdditionalText(AdditionalTexts.DataBefore, this.textBoxQABefore3.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            if (this.textBoxQAAfter1.Text != null && this.textBoxQAAfter1.Text != "")
            {
                this.textBoxQAAfter2.Enabled = true;

                AdditionalText at = new AdditionalText(AdditionalTexts.DataAfter, this.textBoxQAAfter1.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            if (this.textBoxQAAfter2.Text != null && this.textBoxQAAfter2.Text != "")
            {
                this.textBoxQAAfter3.Enabled = true;

                AdditionalText at = new AdditionalText(AdditionalTexts.DataAfter, this.textBoxQAAfter2.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            if (this.textBoxQAAfter3.Text != null && this.textBoxQAAfter3.Text != "")
            {
                AdditionalText at = new AdditionalText(AdditionalTexts.DataAfter, this.textBoxQAAfter3.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }
            if (this.textBoxQADataEntry.Text != null && this.textBoxQADataEntry.Text != "")
            {
                AdditionalText at = new AdditionalText(AdditionalTexts.DataEntry, this.textBoxQADataEntry.Text);

                if (atc == null)
                    atc = new AdditionalTextCollection();

                atc.Add(at);
            }

            this.EntryUpdateQuestion(EntryParts.EntryTexts, atc);
        }

        /// <summary>
        /// Picks a named random from a dialog and writes it straight to StrRandomName, returning
        /// true on OK.
        /// </summary>
        private bool ChangeRandom()
        {
            // The current name, which may be null, is passed as the dialog's starting selection.
            string choice = eui.euib.QeShowing.StrRandomName;
            FormEntryChoose.EntryChooseTypes choose = FormEntryChoose.EntryChooseTypes.NamedRandom;

            FormEntryChoose fcb = new FormEntryChoose(this.mainClass, this.pdMain, choose, choice, null);
            DialogResult dR = fcb.ShowDialog();

            if (dR == DialogResult.OK)
            {
                eui.euib.QeShowing.StrRandomName = fcb.listViewEntryChoose.SelectedItems[0].Text;
            }
            else
            {
                // Cancelling clears the stored name as well as returning false.
                eui.euib.QeShowing.StrRandomName = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one question or response filter, plain or negated, chosen from a dialog, to the
        /// question's FiltersApplied block; returns true when a filter was added.
        /// </summary>
        internal bool AddFilterApplication(FiltersAppliedImages fai)
        {
            try
            {
                FormEntryChoose.EntryChooseTypes select = FormEntryChoose.EntryChooseTypes.Unknown;
                // Question kinds offer filter entries only, response kinds offer entries with
                // responses; any other value returns false before a dialog opens.
                if (fai == FiltersAppliedImages.Question || fai == FiltersAppliedImages.NotQuestion)
                    select = FormEntryChoose.EntryChooseTypes.FiltersOnly;
                else if (fai == FiltersAppliedImages.Response || fai == FiltersAppliedImages.NotResponse)
                    select = FormEntryChoose.EntryChooseTypes.WithResponses;
                else
                    return false;

                FormEntryChoose fcb = new FormEntryChoose(this.mainClass, this.pdMain, select, eui.euib.QeShowing.Name, eui.euib.QeShowing.Name);
                DialogResult dR = fcb.ShowDialog();

                if (dR != DialogResult.OK)
                    return false;

                // AddFilterStart is called only after the dialog returns OK, so a cancelled dialog
                // leaves the filters untouched.
                this.AddFilterStart();

                string choice = fcb.listViewEntryChoose.SelectedItems[0].Text;
                BaseFilter bf = null;                

                if(fai == FiltersAppliedImages.Question)
                    bf = new BaseFilter(FilterTypes.AQuestion, choice);
                else if(fai == FiltersAppliedImages.NotQuestion)
                    bf = new BaseFilter(FilterTypes.NotAQuestion, choice);
                else if(fai == FiltersAppliedImages.Response)
                    bf = new BaseFilter(FilterTypes.Response, choice);
                else if(fai == FiltersAppliedImages.NotResponse)
                    bf = new BaseFilter(FilterTypes.NotResponse, choice);

                if (eui.euib.QeShowing.FiltersApplied == null)
                {
                    eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();
                }

                eui.euib.QeShowing.FiltersApplied.AddBase(bf);

                // AddFilterEnd tidies the block, redraws the filter list and marks the entry
                // changed; errors anywhere are reported and give false.
                this.AddFilterEnd();
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// First half of the pair used around a filter edit: it passes the filter part to
        /// EntryUpdateQuestion with null, then makes sure a FiltersAppliedBlock exists to add to.
        /// </summary>
        private void AddFilterStart()
        {
            this.EntryUpdateQuestion(EntryParts.FilterApplied, null);
            
            if (eui.euib.QeShowing.FiltersApplied == null)
            {
                eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();
            }
        }
        
        /// <summary>
        /// Second half of that pair: BasesTidy runs on the block before the list is redrawn, so the
        /// redraw shows the tidied block.
        /// </summary>
        private void AddFilterEnd()
        {
            this.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);

            this.EntryUpdateShowQuestion(EntryParts.FilterApplied, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        /// <summary>
        /// Selects each row of the filter list view, for use before copy or delete.
        /// </summary>
        internal void FilterApplicationSelectAll()
        {
            foreach (ListViewItem lvi in this.listViewFiltersApplied.Items)
            {
                lvi.Selected = true;
            }
        }

        /// <summary>
        /// Copies the selected filters to the clipboard and returns the clipboard call's result, or
        /// false after a message when nothing is selected.
        /// </summary>
        internal bool FilterApplicationCopy()
        {
            if (this.listViewFiltersApplied.SelectedItems.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // With every row selected, the whole block is copied; FilterApplicationPaste reads
            // this as a FiltersAppliedBlock.
            if (this.listViewFiltersApplied.SelectedItems.Count == this.listViewFiltersApplied.Items.Count)
                return CompanionTools.ClipboardObjectOut(eui.euib.QeShowing.FiltersApplied, General.GetExtraTypes());
            else
            {
                BaseFilterCollection gbc = new BaseFilterCollection();

                // List view indices are used as BaseList positions, so the rows must be in the
                // same order as the list; each selected filter is cloned into a new collection.
                foreach (int i in this.listViewFiltersApplied.SelectedIndices)
                {
                    BaseFilter bf = eui.euib.QeShowing.FiltersApplied.BaseList[i].Clone();

                    gbc.Add(bf);
                }

                return CompanionTools.ClipboardObjectOut(gbc, General.GetExtraTypes());
            }
        }

        /// <summary>
        /// Removes the selected filters from the question, after showing a message and stopping
        /// when nothing is selected.
        /// </summary>
        internal void FilterApplicationDelete()
        {
            if (this.listViewFiltersApplied.SelectedItems.Count <= 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            this.EntryUpdateQuestion(EntryParts.FilterApplied, null);

            // Each removal shifts the later filters down one place, so skip counts removals
            // already made. For selected indices 1 and 3 in that order: RemoveAt(1), then
            // RemoveAt(3 - 1 = 2), which is the filter first at position 3.
            int skip = 0;

            foreach (int i in this.listViewFiltersApplied.SelectedIndices)
            {
                eui.euib.QeShowing.FiltersApplied.BaseList.RemoveAt(i - skip);
                skip++;
            }

            this.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);

            // A block left with no filters is replaced by null, the same state
            // FilterApplicationDeleteAll leaves.
            if (eui.euib.QeShowing.FiltersApplied.BaseList.Count == 0)
                eui.euib.QeShowing.FiltersApplied = null;

            this.EntryUpdateShowQuestion(EntryParts.FilterApplied, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
        }

        /// <summary>
        /// Pastes filters from the clipboard, accepting a whole FiltersAppliedBlock first, then a
        /// BaseFilterCollection; anything else, or an object that cannot be read, gives an error
        /// message.
        /// </summary>
        internal void FilterApplicationPaste()
        {
            try
            {
                if (CompanionTools.ClipboardObjectPresent(typeof(FiltersAppliedBlock)))
                {
                    FiltersAppliedBlock game = (FiltersAppliedBlock)CompanionTools.ClipboardObjectGet(typeof(FiltersAppliedBlock), General.GetExtraTypes());

                    // A present but unreadable object is reported and the question is left
                    // unchanged.
                    if (game == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    this.EntryUpdateQuestion(EntryParts.FilterApplied, null);

                    bool replace = false;

                    // The Yes/No question is asked only when the question already has filters.
                    if (eui.euib.QeShowing.HasFiltersApplied == true)
                        if (MessageBox.Show(AllTexts.QUE_Paste_Replace, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != System.Windows.Forms.DialogResult.Yes)
                            replace = true;

                    if(replace == true)
                    {
                        foreach (BaseFilter bf in game.BaseList)
                            eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                    }
                    else
                        eui.euib.QeShowing.FiltersApplied = game.Clone();

                    this.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);

                    this.EntryUpdateShowQuestion(EntryParts.FilterApplied, true, false);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
                }
                else if (CompanionTools.ClipboardObjectPresent(typeof(BaseFilterCollection)))
                {
                    // A collection pasted this way is always added to the existing filters,
                    // creating the block if the question had none.
                    BaseFilterCollection bsf = (BaseFilterCollection)CompanionTools.ClipboardObjectGet(typeof(BaseFilterCollection), General.GetExtraTypes());

                    if (bsf == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    this.EntryUpdateQuestion(EntryParts.FilterApplied, null);

                    if (eui.euib.QeShowing.FiltersApplied == null)
                        eui.euib.QeShowing.FiltersApplied = new FiltersAppliedBlock();

                    foreach (BaseFilter bs in bsf)
                    {
                        eui.euib.QeShowing.FiltersApplied.AddBase(bs);
                    }

                    // The block is tidied after the filters are added, as in the other filter
                    // edits.
                    this.Pdp.Entries.BasesTidy(eui.euib.QeShowing.FiltersApplied);

                    this.EntryUpdateShowQuestion(EntryParts.FilterApplied, true, false);
                    CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
                }
                else
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex1)
            {
                // Any exception during paste is shown to the user rather than thrown to the
                // caller.
                MessageBox.Show(ex1.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Removes the question's whole filter block at once; with no block it shows the
        /// nothing-selected message and stops.
        /// </summary>
        internal void FilterApplicationDeleteAll()
        {
            if (eui.euib.QeShowing.FiltersApplied == null)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            this.EntryUpdateQuestion(EntryParts.FilterApplied, null);

            // The block is set to null rather than emptied.
            eui.euib.QeShowing.FiltersApplied = null;

            this.EntryUpdateShowQuestion(EntryParts.FilterApplied, true, false);
            CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
        }
    }
}
