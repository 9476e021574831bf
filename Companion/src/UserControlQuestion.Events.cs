/*
 * Connects the question-editing control's UI events to the shared update routines. Each handler
 * reacts to a text, check, radio, list, timer or drag event. It passes the changed part, as a
 * Library.EntryParts value, to EntryUpdateQuestion or to one of the Change helpers, and often
 * redraws through EntryUpdateShowQuestion. The question being edited is eui.euib.QeShowing, which
 * some handlers also change directly. The flag eui.euib.InEntryShow is shared state: code sets it
 * while it changes controls itself, and many handlers test it so that those programmatic changes
 * are not written back into the entry. The constructor stores the references every handler uses;
 * Load then rebuilds the tabs, styles the lists and attaches further handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using VeldaTro.Britenix.Portable;

namespace VeldaTro.Britenix.Program
{
    using Library = VeldaTro.Britenix.Portable.Library;

    /// <summary>
    /// Class to support creation, navigation and update of question
    /// </summary>
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Initialise control
        /// </summary>
        public UserControlQuestion(Companion mainClassIn, VeldaTro.Britenix.Library.ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            // The references are stored before InitializeComponent so that they are already set if
            // designer code raises events. Pdp is read from pdMainIn, so a null project object
            // fails here.
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            Pdp = pdMain.Pdp;
            eui = euiIn;
            InitializeComponent();
            // Setting Font after InitializeComponent replaces whatever font the designer code gave
            // the control with the project's general font.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void UserControlQuestion_Load(object sender, EventArgs e)
        {
            // The flag is raised while the tabs are cleared and re-added, because that can change
            // the selected tab and raise SelectedIndexChanged. With the flag set, that handler
            // records the index but does not redraw the question.
            eui.euib.InEntryShow = true;
            tabControlQuestion.SuspendLayout();
            // The order of the Add calls fixes the tab order: Question, Extra, Filters, Settings,
            // Responses. Later code finds tabs with IndexOf, so it does not depend on these
            // positions.
            tabControlQuestion.Controls.Clear();
            tabControlQuestion.Controls.Add(tabPageQuestionQuestion);
            tabControlQuestion.Controls.Add(tabPageQuestionExtra);
            tabControlQuestion.Controls.Add(tabPageQuestionFilters);
            tabControlQuestion.Controls.Add(tabPageQuestionSettings);
            tabControlQuestion.Controls.Add(tabPageQuestionResponses);
            tabControlQuestion.ResumeLayout(false);
            eui.euib.InEntryShow = false;
            // All three lists use the main class's entry-type image list and the project's
            // list-view font, so their icons and text match the rest of the program.
            listViewQuestionResponses.SmallImageList = mainClass.imageListEntryType;
            listViewQuestionResponses.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewQuestionResponsesFull.SmallImageList = mainClass.imageListEntryType;
            listViewQuestionResponsesFull.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

            listViewFiltersApplied.SmallImageList = mainClass.imageListEntryType;
            listViewFiltersApplied.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            // Both focus indices start below zero, so neither refers to a response yet. They start
            // at different values, -1 and -2, so they are not equal at first.
            indexResponseWithFocus = -1;
            indexResponseWithFocusDisplay = -2;
            // With the NamesUpper project setting on, the name box turns letters to upper case as
            // they are typed, so names reach EntryUpdateQuestion already upper-cased.
            if (Pdp.NamesUpper)
            {
                textBoxQuestionName.CharacterCasing = CharacterCasing.Upper;
            }
            // Clicking these text boxes starts their pickers, and the list events route
            // double-clicks and drag-and-drop to the handlers below.
            textBoxCodeToEntry.Click += new System.EventHandler(textBoxCodeToEntry_Click);
            textBoxPreSelectEntry.Click += new System.EventHandler(textBoxPreSelectEntry_Click);
            textBoxRoutingQuestion.Click += new System.EventHandler(textBoxRoutingQuestion_Click);
            textBoxRandomize.Click += new System.EventHandler(textBoxRandomize_Click);
            listViewQuestionResponses.DoubleClick += new System.EventHandler(listViewQuestionResponses_DoubleClick);
            listViewFiltersApplied.DragEnter += new System.Windows.Forms.DragEventHandler(listViewFiltersApplied_DragEnter);
            listViewFiltersApplied.DragDrop += new System.Windows.Forms.DragEventHandler(listViewFiltersApplied_DragDrop);
            listViewQuestionResponsesFull.DragEnter += new System.Windows.Forms.DragEventHandler(listViewQuestionResponsesFull_DragEnter);
            listViewQuestionResponsesFull.DragOver += new System.Windows.Forms.DragEventHandler(listViewQuestionResponsesFull_DragOver);
            listViewQuestionResponsesFull.DragDrop += new System.Windows.Forms.DragEventHandler(listViewQuestionResponsesFull_DragDrop);

        }

        private void timerSelect_Tick(object sender, EventArgs e)
        {
            // timerResponse is stopped first, so each start of that timer gives one update. If the
            // control is still filling its fields, the tick does nothing.
            timerResponse.Stop();
            if (!eui.euib.InEntryShow)
            {
                // Reads the selected responses, then shows the response part using that selection.
                GetResponsesSelected(true, false);
                EntryUpdateShowResponse();
            }
        }

        private void tabControlQuestion_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlQuestion.SelectedIndex >= 0)
            {
                // The last selected tab is kept even while the control is filling its fields. A
                // SelectedIndex of -1 means no tab is selected and is ignored.
                tabIndexQuestionLast = tabControlQuestion.SelectedIndex;
                // The question is redrawn only when the user moves to the Question tab. Other tabs
                // and programmatic changes made under the flag skip the redraw.
                if ((!eui.euib.InEntryShow) && (tabControlQuestion.SelectedIndex == tabControlQuestion.TabPages.IndexOf(tabPageQuestionQuestion)))
                {
                    EntryUpdateShowQuestion(Library.EntryParts.RandomName, true, false);
                }
            }
        }
        private void textBoxQuestionName_TextChanged(object sender, EventArgs e)
        {
            // No flag check here, so a name set by code is also passed to EntryUpdateQuestion.
            EntryUpdateQuestion(Library.EntryParts.Name, null);
        }
        private void comboBoxQuestionResponseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // A new answer type can change which settings apply, so the update is followed by
                // a redraw of every part. Focus then goes back to the combo box.
                EntryUpdateQuestion(Library.EntryParts.AnswerType, null);
                EntryUpdateShowQuestion(Library.EntryParts.All, true, false);
                comboBoxQuestionResponseType.Focus();
            }
        }

        private void textBoxExe_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // Ignored while the control fills its fields; otherwise the text is recorded
                // through the Exe part.
                EntryUpdateQuestion(Library.EntryParts.Exe, null);
            }
        }
        private void textBoxWidth_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // Width edits are recorded through the Repeat part, the same part used by the
                // repeats box below.
                EntryUpdateQuestion(Library.EntryParts.Repeat, null);
            }
        }
        private void textBoxRepeats_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                EntryUpdateQuestion(Library.EntryParts.Repeat, null);
            }
        }
        private void textBoxDecimalPlaces_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // Decimal-place edits are recorded through the SetDefault part.
                EntryUpdateQuestion(Library.EntryParts.SetDefault, null);
            }
        }
        private void checkBoxIndividualLocations_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!eui.euib.InEntryShow)
                {
                    // The flag is raised here so that setting the width and repeats text below
                    // does not run their TextChanged handlers.
                    eui.euib.InEntryShow = true;
                    if (checkBoxIndividualLocations.Checked)
                    {
                        // When individual locations are on, width and repeats no longer apply.
                        // Both boxes lose any warning colour and are disabled.
                        textBoxWidth.ResetBackColor(); textBoxRepeats.ResetBackColor();
                        textBoxWidth.Enabled = false; textBoxRepeats.Enabled = false;
                    }
                    else
                    {
                        // Width becomes editable again, refilled from the stored DataWidth, only
                        // for a new entry or when the project is not set to
                        // QuestionsKeepDataWidth. Otherwise the box stays as it was.
                        if (eui.euib.NewThisEntry || (Pdp.DataLocationTreatment != Library.DataLocationTreatments.QuestionsKeepDataWidth))
                        {
                            textBoxWidth.Enabled = true;
                            textBoxWidth.Text = eui.euib.QeShowing.DataWidth.ToString();
                        }
                        // Repeats are restored only for numeric questions, under the same
                        // new-entry or treatment rule as width.
                        if (eui.euib.QeShowing.AnswerType == Library.AnswerType.Numeric)
                        {
                            if (eui.euib.NewThisEntry || (Pdp.DataLocationTreatment != Library.DataLocationTreatments.QuestionsKeepDataWidth))
                            {
                                textBoxRepeats.Enabled = true;
                                textBoxRepeats.Text = eui.euib.QeShowing.DataRepeats.ToString();
                            }
                        }
                    }
                    // The flag is lowered before the update, so EntryUpdateQuestion and the full
                    // redraw run as a user change.
                    eui.euib.InEntryShow = false;
                    EntryUpdateQuestion(Library.EntryParts.Repeat, null);
                    EntryUpdateShowQuestion(Library.EntryParts.All, true, false);
                }
            }
            catch (Exception excep)
            {
                // Any exception is shown in an error box and not thrown further, so the control
                // stays open.
                MessageBox.Show(excep.Message, Library.AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void textBoxLocation_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // The location is applied only when CompanionTools.ValueFromTextBox accepts the
                // text as a number from 1 to int.MaxValue; other text leaves the entry unchanged.
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocation, false, 1, int.MaxValue))
                {
                    // The caret and selection are saved because the full redraw can move focus and
                    // the selection. They are put back afterwards, so a user typing "12" with the
                    // caret at 2 keeps typing at 2.
                    int i1 = textBoxLocation.SelectionStart; int i2 = textBoxLocation.SelectionLength;
                    EntryUpdateQuestion(Library.EntryParts.Locate, null);
                    EntryUpdateShowQuestion(Library.EntryParts.All, true, false);
                    textBoxLocation.Focus();
                    textBoxLocation.SelectionStart = i1; textBoxLocation.SelectionLength = i2;
                }
            }
        }
        private void textBoxQuestionText_TextChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Text, null);
        }
        private void textBoxInstructions_TextChanged(object sender, EventArgs e)
        {
            // Text edits call ChangeInstruct with false and Color.Empty; the colour buttons below
            // call it with true.
            ChangeInstruct(false, Color.Empty);
        }
        private void buttonInstructColor_Click(object sender, EventArgs e)
        {
            // The dialog opens on Color.Empty unless the question's instruction already holds an
            // ARGB string.
            colorDialogInstruct.Color = Color.Empty;
            if (eui.euib.QeShowing.Instruct != null)
            {
                if (eui.euib.QeShowing.Instruct.ARGB != null)
                {
                    // The stored ARGB is a hexadecimal string parsed into one int. For example,
                    // "FF0000FF" parses to -16776961, which Color.FromArgb reads as opaque blue,
                    // because a hex parse into int allows the top bit to be set.
                    Color colU = Color.FromArgb(int.Parse(eui.euib.QeShowing.Instruct.ARGB, System.Globalization.NumberStyles.HexNumber));
                    colorDialogInstruct.Color = colU;
                }
            }
            // The colour is applied only if the user confirms. Cancel leaves the instruction
            // colour unchanged.
            if (colorDialogInstruct.ShowDialog() == DialogResult.OK)
            {
                ChangeInstruct(true, colorDialogInstruct.Color);
            }
        }
        private void buttonInstructNoColor_Click(object sender, EventArgs e)
        {
            // Passing Color.Empty with true clears the instruction colour.
            ChangeInstruct(true, Color.Empty);
        }

        private void listViewQuestionResponses_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // Takes the front selected response, then redraws the RandomName part with false
                // as the second argument. The double-click handler below passes true as the third
                // argument instead.
                GetResponsesSelectedFront();
                EntryUpdateShowQuestion(Library.EntryParts.RandomName, false, false);
            }
        }
        private void listViewQuestionResponses_DoubleClick(object sender, EventArgs e)
        {
            // Unlike the selection handler, the double-click handler does not check InEntryShow.
            GetResponsesSelectedFront();
            EntryUpdateShowQuestion(Library.EntryParts.RandomName, false, true);
        }
        private void listViewFiltersApplied_DragEnter(object sender, DragEventArgs dea)
        {
            // The effect starts as None, so any drag that matches no case below is refused. Each
            // accepted case sets Copy and returns at once.
            dea.Effect = DragDropEffects.None;
            // Data formats are keyed by the full type name from typeof(...).ToString(). The same
            // keys must be used by DragDrop and by whatever starts the drag.
            if (dea.Data.GetDataPresent(typeof(Library.FilterEntry).ToString()))
            {
                dea.Effect = DragDropEffects.Copy; return;
            }
            // A question or variable is accepted only if it has at least one response. Because the
            // checks form an else-if chain, a question without responses is refused even if the
            // data also holds other formats.
            if (dea.Data.GetDataPresent(typeof(Library.QuestionEntry).ToString()))
            {
                if (((Library.QuestionEntry)dea.Data.GetData(typeof(Library.QuestionEntry).ToString())).HasOnePlusResponses)
                {
                    dea.Effect = DragDropEffects.Copy; return;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(Library.VariableEntry).ToString()))
            {
                if (((Library.VariableEntry)dea.Data.GetData(typeof(Library.VariableEntry).ToString())).HasOnePlusResponses)
                {
                    dea.Effect = DragDropEffects.Copy; return;
                }
            }
            else if (dea.Data.GetDataPresent(typeof(Library.EntryCollection).ToString()))
            {
                Library.EntryCollection eCollection = (Library.EntryCollection)dea.Data.GetData(typeof(Library.EntryCollection).ToString());
                bool isOk = false;
                // A collection is accepted if any one member qualifies. For example, a collection
                // holding a question without responses and a filter is accepted because of the
                // filter.
                foreach (Library.Entry e in eCollection)
                {
                    if (e.EntryType == Library.EntryTypes.Filter)
                    {
                        isOk = true; break;
                    }
                    else if (e.EntryType == Library.EntryTypes.Question)
                    {
                        if (((Library.QuestionEntry)e).HasOnePlusResponses)
                        {
                            isOk = true; break;
                        }
                    }
                    else if (e.EntryType == Library.EntryTypes.Variable)
                    {
                        if (((Library.VariableEntry)e).HasOnePlusResponses)
                        {
                            isOk = true; break;
                        }
                    }
                }
                if (isOk)
                {
                    dea.Effect = DragDropEffects.Copy; return;
                }
            }
        }
        private void listViewFiltersApplied_DragDrop(object sender, DragEventArgs dea)
        {
            try
            {
                // The drop checks the formats in the same order as DragEnter. Each accepted entry
                // is added to the question as a BaseFilter, between AddFilterStart and
                // AddFilterEnd.
                if (dea.Data.GetDataPresent(typeof(Library.FilterEntry).ToString()))
                {
                    AddFilterStart();
                    Library.FilterEntry fe = (Library.FilterEntry)dea.Data.GetData(typeof(Library.FilterEntry).ToString());
                    Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Filter, fe.Name);
                    eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                    AddFilterEnd();
                }
                else if (dea.Data.GetDataPresent(typeof(Library.QuestionEntry).ToString()))
                {
                    Library.QuestionEntry qe = (Library.QuestionEntry)dea.Data.GetData(typeof(Library.QuestionEntry).ToString());
                    if (qe.HasOnePlusResponses)
                    {
                        AddFilterStart();
                        Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Question, qe.Name);
                        eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                        AddFilterEnd();
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(Library.VariableEntry).ToString()))
                {
                    Library.VariableEntry ve = (Library.VariableEntry)dea.Data.GetData(typeof(Library.VariableEntry).ToString());
                    if (ve.HasOnePlusResponses)
                    {
                        AddFilterStart();
                        // A variable is added with FilterTypes.Question, the same filter type as a
                        // question.
                        Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Question, ve.Name);
                        eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                        AddFilterEnd();
                    }
                }
                else if (dea.Data.GetDataPresent(typeof(Library.EntryCollection).ToString()))
                {
                    // For a collection, AddFilterStart runs first, but AddFilterEnd runs only if
                    // at least one member was added. Filters count as added even though the flag
                    // is named questionsIncluded. Members without responses are skipped.
                    AddFilterStart();
                    Library.EntryCollection eCollection = (Library.EntryCollection)dea.Data.GetData(typeof(Library.EntryCollection).ToString());
                    bool questionsIncluded = false;
                    foreach (Library.Entry e in eCollection)
                    {
                        if (e.EntryType == Library.EntryTypes.Filter)
                        {
                            Library.FilterEntry fe = (Library.FilterEntry)e;
                            Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Filter, fe.Name);
                            eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                            questionsIncluded = true;
                        }
                        else if (e.EntryType == Library.EntryTypes.Question)
                        {
                            Library.QuestionEntry qe = (Library.QuestionEntry)e;
                            if (qe.HasOnePlusResponses)
                            {
                                Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Question, qe.Name);
                                eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                                questionsIncluded = true;
                            }
                        }
                        else if (e.EntryType == Library.EntryTypes.Variable)
                        {
                            Library.VariableEntry ve = (Library.VariableEntry)e;
                            if (ve.HasOnePlusResponses)
                            {
                                Library.BaseFilter bf = new Library.BaseFilter(Library.FilterTypes.Question, ve.Name);
                                eui.euib.QeShowing.FiltersApplied.AddBase(bf);
                                questionsIncluded = true;
                            }
                        }
                    }
                    if (questionsIncluded)
                    {
                        AddFilterEnd();
                    }
                }
            }
            catch (Exception excep)
            {
                // Errors while adding filters are reported in an error box with the screen banner,
                // and the drop is abandoned.
                MessageBox.Show(excep.Message, Library.AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void toolBarFiltersApplied_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The four add buttons each choose an image type for AddFilterApplication and return,
            // so only one action runs per click.
            if (e.Button == toolBarButtonAFQuestion)
            {
                AddFilterApplication(FiltersAppliedImages.Question); return;
            }
            if (e.Button == toolBarButtonAFNotQuestion)
            {
                AddFilterApplication(FiltersAppliedImages.NotQuestion); return;
            }
            if (e.Button == toolBarButtonAFResponse)
            {
                AddFilterApplication(FiltersAppliedImages.Response); return;
            }
            if (e.Button == toolBarButtonAFNotResponse)
            {
                AddFilterApplication(FiltersAppliedImages.NotResponse); return;
            }
            if (e.Button == toolBarButtonAFSelectAll)
            {
                FilterApplicationSelectAll(); return;
            }
            if (e.Button == toolBarButtonAFCut)
            {
                // Cut deletes only when the copy succeeded, so a failed copy leaves the applied
                // filters in place.
                if (FilterApplicationCopy())
                {
                    FilterApplicationDelete();
                };
            }
            else if (e.Button == toolBarButtonAFCopy)
            {
                FilterApplicationCopy();
            }
            else if (e.Button == toolBarButtonAFPaste)
            {
                FilterApplicationPaste();
            }
        }

        private void menuContextQFQuestion_Click(object sender, EventArgs e)
        {
            // The context menu offers only the Question and Response additions, without the Not
            // forms, plus select all, cut, copy, paste and delete.
            AddFilterApplication(FiltersAppliedImages.Question);
        }
        private void menuContextQFResponse_Click(object sender, EventArgs e)
        {
            AddFilterApplication(FiltersAppliedImages.Response);
        }
        private void menuContextQFSelectAll_Click(object sender, EventArgs e)
        {
            FilterApplicationSelectAll();
        }
        private void menuContextQFCut_Click(object sender, EventArgs e)
        {
            // As with the toolbar, cut deletes only after a successful copy.
            if (FilterApplicationCopy())
            {
                FilterApplicationDelete();
            };
        }
        private void menuContextQFCopy_Click(object sender, EventArgs e)
        {
            FilterApplicationCopy();
        }
        private void menuContextQFPaste_Click(object sender, EventArgs e)
        {
            FilterApplicationPaste();
        }
        private void menuContextQFDelete_Click(object sender, EventArgs e)
        {
            FilterApplicationDelete();
        }
        private void listViewFiltersApplied_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void textBoxBaseText_TextChanged(object sender, EventArgs e)
        {
            // Base text edits are recorded through the Display part.
            EntryUpdateQuestion(Library.EntryParts.Display, null);
        }
        private void radioButtonBegin_CheckedChanged(object sender, EventArgs e)
        {
            // Switching radio buttons raises CheckedChanged on both the old and the new button.
            // Acting only on the checked one gives one Click update per switch.
            if (radioButtonBegin.Checked)
            {
                EntryUpdateQuestion(Library.EntryParts.Click, null);
            }
        }
        private void radioButtonAsList_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonAsList.Checked)
            {
                EntryUpdateQuestion(Library.EntryParts.Click, null);
            }
        }
        private void radioButtonEnd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonEnd.Checked)
            {
                EntryUpdateQuestion(Library.EntryParts.Click, null);
            }
        }
        private void checkBoxSuspend_CheckedChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // The options are recorded first. Suspended input that does not allow a blank
                // answer then ticks Blank under the flag and records the options again, so
                // suspended input always ends up with blank allowed.
                EntryUpdateQuestion(Library.EntryParts.Option, null);
                if (eui.euib.QeShowing.SuspendInput && (!eui.euib.QeShowing.BlankAllowed))
                {
                    eui.euib.InEntryShow = true;
                    checkBoxBlank.Checked = true;
                    eui.euib.InEntryShow = false;
                    EntryUpdateQuestion(Library.EntryParts.Option, null);
                }
            }
        }
        private void checkBoxBlank_CheckedChanged(object sender, EventArgs e)
        {
            // Each option check box records the whole Option part; none of them checks
            // InEntryShow.
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void checkBoxMoveOnFull_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void checkBoxRandomize_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void checkBoxQuestionSample_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void checkBoxQuestionQuota_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void checkBoxAnswerLock_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void radioButtonUpper_CheckedChanged(object sender, EventArgs e)
        {
            // These three case buttons do not test Checked, so one switch runs the Option update
            // for both the old and the new button.
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void radioButtonAsTyped_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void radioButtonLower_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateQuestion(Library.EntryParts.Option, null);
        }
        private void textBoxMinimum_TextChanged(object sender, EventArgs e)
        {
            int iLast;
            if (!eui.euib.InEntryShow)
            {
                // Blank text is accepted here. The parsed value comes back in iLast, and the box
                // is checked across the whole int range.
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxMinimum, true, int.MinValue, int.MaxValue, out iLast, false))
                {
                    EntryUpdateQuestion(Library.EntryParts.Range, null);
                    // Text that is empty after trimming clears the lower bound to null. Otherwise
                    // the bound is stored as iLast.ToString(), so the stored text is the parsed
                    // number, not the raw text.
                    if (textBoxMinimum.Text.Trim().Length == 0)
                        eui.euib.QeShowing.ValidRangeLow = null;
                    else
                        eui.euib.QeShowing.ValidRangeLow = iLast.ToString();
                    // After storing the bound, the tab images for the Range part are refreshed and
                    // the change is reported through CompanionTools.EntryHasBeenChanged.
                    TabsQuestionImages(Library.EntryParts.Range);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                }
            }
        }
        private void textBoxMaximum_TextChanged(object sender, EventArgs e)
        {
            int iLast;
            if (!eui.euib.InEntryShow)
            {
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxMaximum, true, int.MinValue, int.MaxValue, out iLast, false))
                {
                    EntryUpdateQuestion(Library.EntryParts.Range, null);
                    // Same rule as the minimum: blank clears the upper bound to null, and other
                    // accepted text stores the parsed number as text.
                    if (textBoxMaximum.Text.Trim().Length == 0)
                        eui.euib.QeShowing.ValidRangeHigh = null;
                    else
                        eui.euib.QeShowing.ValidRangeHigh = iLast.ToString();
                    TabsQuestionImages(Library.EntryParts.Range);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                }
            }
        }
        private void textBoxPlus1_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                // ChangePlus runs only when the text passes validation, with blank allowed, over
                // the whole int range. Invalid text leaves the entry unchanged.
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxPlus1, true, int.MinValue, int.MaxValue))
                {
                    ChangePlus();
                }
            }
        }
        private void textBoxPlus2_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxPlus2, true, int.MinValue, int.MaxValue))
                {
                    ChangePlus();
                }
            }
        }
        private void textBoxPlus3_TextChanged(object sender, EventArgs e)
        {
            if (!eui.euib.InEntryShow)
            {
                if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxPlus3, true, int.MinValue, int.MaxValue))
                {
                    ChangePlus();
                }
            }
        }

        private void textBoxRandomize_Click(object sender, EventArgs e)
        {
            // After ChangeRandom, the box shows the question's StrRandomName, so it displays
            // whatever ChangeRandom stored.
            ChangeRandom();
            textBoxRandomize.Text = eui.euib.QeShowing.StrRandomName;
        }
        private void radioButtonCodeToNone_CheckedChanged(object sender, EventArgs e)
        {
            // Each code-to radio button calls ChangeCodeTo only when it becomes checked. The entry
            // box click calls it only while CodeTo is selected.
            if (radioButtonCodeToNone.Checked)
            {
                ChangeCodeTo();
            }
        }
        private void radioButtonCodeTo_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCodeTo.Checked)
            {
                ChangeCodeTo();
            }
        }
        private void textBoxCodeToEntry_Click(object sender, EventArgs e)
        {
            if (radioButtonCodeTo.Checked)
            {
                ChangeCodeTo();
            }
        }

        private void radioButtonPreselectNone_CheckedChanged(object sender, EventArgs e)
        {
            // Nothing happens while the control fills its fields or when no question is shown.
            if (radioButtonPreselectNone.Checked)
            {
                if (eui.euib.InEntryShow)
                {
                }
                else
                {
                    if (eui.euib.QeShowing == null)
                    {
                    }
                    else
                    {
                        ChangePreSelect();
                    }
                }
            }
        }
        private void radioButtonPreselect_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonPreselect.Checked)
            {
                if (eui.euib.InEntryShow)
                {
                }
                else
                {
                    if (eui.euib.QeShowing == null)
                    {
                    }
                    else
                    {
                        // When moving away from a constant preselect, the stored source entry name
                        // is cleared before ChangePreSelect runs.
                        if (eui.euib.QeShowing.EntryPreSelect != null)
                        {
                            if (eui.euib.QeShowing.EntryPreSelect.ConstantSelect)
                            {
                                eui.euib.QeShowing.EntryPreSelect.SelectFromEntryName = null;
                            }
                        }
                        // If ChangePreSelect returns false, the control falls back to None.
                        // Checking that button runs its handler, which calls ChangePreSelect
                        // again.
                        if (!ChangePreSelect())
                        {
                            radioButtonPreselectNone.Checked = true;
                        }
                    }
                }
            }
        }
        private void radioButtonPreselectAuto_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonPreselectAuto.Checked)
            {
                if (eui.euib.InEntryShow)
                {
                }
                else
                {
                    if (eui.euib.QeShowing == null)
                    {
                    }
                    else
                    {
                        // Auto preselect uses the same fallback to None when ChangePreSelect
                        // fails.
                        if (!ChangePreSelect())
                        {
                            radioButtonPreselectNone.Checked = true;
                        }
                    }
                }
            }
        }
        private void radioButtonConstantSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonConstantSelect.Checked)
            {
                if (eui.euib.InEntryShow)
                {
                }
                else
                {
                    if (eui.euib.QeShowing == null)
                    {
                    }
                    else
                    {
                        // Constant preselect also falls back to None on failure.
                        if (!ChangePreSelect())
                        {
                            radioButtonPreselectNone.Checked = true;
                        }
                    }
                }
            }
        }
        private void textBoxPreSelectEntry_Click(object sender, EventArgs e)
        {
            // The entry picker takes part only in the Preselect and Auto modes. Clicks in other
            // modes are ignored.
            if (radioButtonPreselect.Checked || radioButtonPreselectAuto.Checked)
            {
                ChangePreSelect();
            }
        }
        private void textBoxConstant_TextChanged(object sender, EventArgs e)
        {
            // Constant text is applied only in constant mode. The caret and selection are saved
            // and restored around ChangePreSelect, as in the location box.
            if (radioButtonConstantSelect.Checked)
            {
                int i1 = textBoxConstant.SelectionStart;
                int i2 = textBoxConstant.SelectionLength;
                ChangePreSelect();
                textBoxConstant.Focus();
                textBoxConstant.SelectionStart = i1;
                textBoxConstant.SelectionLength = i2;
            }
        }

        private void checkBoxPicture_CheckedChanged(object sender, EventArgs e)
        {
            // ChangeImage runs whether the box is ticked or cleared. Clicking the picture runs it
            // only while the box is ticked.
            ChangeImage();
        }
        private void pictureBoxImage_Click(object sender, EventArgs e)
        {
            if (checkBoxPicture.Checked)
            {
                ChangeImage();
            }
        }

        private void radioButtonRoutingNone_CheckedChanged(object sender, EventArgs e)
        {
            // Each routing radio button calls ChangeRouting only when it becomes checked.
            if (radioButtonRoutingNone.Checked)
            {
                ChangeRouting();
            }
        }
        private void radioButtonRoutingQuestion_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRoutingQuestion.Checked)
            {
                ChangeRouting();
            }
        }
        private void radioButtonRoutingText_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRoutingText.Checked)
            {
                ChangeRouting();
            }
        }
        private void textBoxRoutingQuestion_Click(object sender, EventArgs e)
        {
            // The routing question box and routing text box act only while their own mode is
            // selected, so edits made in another mode do not change the routing.
            if (radioButtonRoutingQuestion.Checked)
            {
                ChangeRouting();
            }
        }
        private void textBoxRoutingText_TextChanged(object sender, EventArgs e)
        {
            if (radioButtonRoutingText.Checked)
            {
                ChangeRouting();
            }
        }

        private void textBoxQABefore1_TextChanged(object sender, EventArgs e)
        {
            // Each of the six before and after text boxes calls ChangeExtra on every text change.
            ChangeExtra();
        }
        private void textBoxQABefore2_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }
        private void textBoxQABefore3_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }
        private void textBoxQAAfter1_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }
        private void textBoxQAAfter2_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }
        private void textBoxQAAfter3_TextChanged(object sender, EventArgs e)
        {
            ChangeExtra();
        }
    }
}
