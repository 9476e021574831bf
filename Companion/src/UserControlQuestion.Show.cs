/*
 * Refreshes the question editor's controls from the entry in eui.euib.QeShowing, either all at
 * once or just the part named by entryPart. EntryUpdateShowQuestion guards itself with
 * eui.euib.InEntryShow so a nested call made while it is already running returns at once, and it
 * clears that flag again at the end. Each block checks entryPart, reads the entry and the project
 * settings in Pdp, and writes text, checked state, visibility and enabled state into the matching
 * controls. The blocks for list responses then hand on to SetResponseLine, SetResponseLineFront,
 * SetResponseFocus and EntryUpdateShowResponse. Any exception is shown in one error box titled
 * with the entry-question banner, and the blocks after the failing one are not updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

using VeldaTro.Britenix.Portable.Library;
namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        #region Update Question

        /// <summary>
        /// Shows the parts of the current question named by entryPart; AlsoFront also rebuilds the
        /// short response list on the question tab, and SwitchTab moves the tab control to the tab
        /// that holds that part. Controls are mostly only ever enabled here, never disabled, so a
        /// part left disabled stays disabled unless a block below turns it on.
        /// </summary>
        internal void EntryUpdateShowQuestion(EntryParts entryPart, bool AlsoFront, bool SwitchTab)
        {
            // Re-entrancy guard, since setting Text, Checked or SelectedIndex below can raise
            // change events that call back into this method; the inner call returns at once and
            // does not reset the flag.
            if (eui.euib.InEntryShow == true) return;    // in here already
            // Nothing to show without a current entry; this return comes before the flag is set,
            // so InEntryShow is not left true.
            if (eui.euib.QeShowing == null) return;
            // Set before the try block and cleared after its catch, so the flag is also reset when
            // a section throws and its error has been shown.
            eui.euib.InEntryShow = true;
            try
            {
                // Runs for every part, including single ones, before any control is cleared or
                // filled.
                TabsQuestionImages(entryPart);
                // Receives the out value of each ValueFromTextBox call below; the value itself is
                // never read in this method.
                int iTemp;
                // A full refresh first empties every tab page and the two panels, so values from
                // the previously shown entry do not carry over into blocks that only write under
                // some conditions.
                if (entryPart == EntryParts.All)
                {
                    Exception ex = null;
                    foreach (TabPage tabPage in tabControlQuestion.TabPages)
                    {
                        // ClearControls returns the exception it hit, or null; each failure is
                        // shown in its own error box and the loop goes on to the next page rather
                        // than stopping.
                        ex = CompanionTools.ClearControls(tabPage.Controls);
                        if (ex != null)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    // The panel above the tabs and the filter base panel are cleared the same way,
                    // each with its own error report.
                    ex = CompanionTools.ClearControls(panelQQTop.Controls);
                    if (ex != null)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    ex = CompanionTools.ClearControls(panelQFBase.Controls);
                    if (ex != null)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Picks a tab only when the caller asked for it; otherwise the user's current tab
                // is kept.
                if (SwitchTab == true)
                {
                    // TabsQuestionWhichTab returns -1 when the part has no tab of its own; the
                    // last tab used is then taken, and if that is also -1 the question tab is
                    // chosen.
                    int tab = this.TabsQuestionWhichTab(entryPart);
                    if (tab == -1)
                    {
                        tab = tabIndexQuestionLast;
                        if (tab == -1)
                        {
                            tab = tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionQuestion);
                        }
                    }
                    // The responses tab is only useful for list questions, so for any other entry
                    // the choice is redirected to the question tab. For example, a last-used tab
                    // equal to the responses tab on a value question lands on the question tab.
                    if (tab == tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionResponses))
                    {
                        if (eui.euib.QeShowing.HasResponseFromList == false)
                        {
                            tab = tabControlQuestion.TabPages.IndexOf(this.tabPageQuestionQuestion);
                        }
                    }
                    tabControlQuestion.SelectedIndex = tab;
                }
                // The top panel is enabled on every call, whatever part is being shown.
                panelQQTop.Enabled = true;
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Name)
                {
                    this.labelQuestionName.Enabled = true;
                    this.textBoxQuestionName.Enabled = true;
                    this.textBoxQuestionName.Text = eui.euib.QeShowing.Name;
                    // The name can only be edited while the entry is new; an existing entry shows
                    // its name read-only.
                    this.textBoxQuestionName.ReadOnly = !eui.euib.NewThisEntry;
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Type)
                {
                    this.labelQuestionResponseType.Enabled = true;
                    // The response type can be changed for a new entry, or for any entry when data
                    // locations are not predefined; otherwise the combo box keeps whatever enabled
                    // state it already had.
                    if (eui.euib.NewThisEntry == true)
                    {
                        this.comboBoxQuestionResponseType.Enabled = true;
                    }
                    else if (Pdp.DataLocationTreatment != DataLocationTreatments.Predefined)
                    {
                        this.comboBoxQuestionResponseType.Enabled = true;
                    }
                    // AnswerType values map onto combo items one below their numeric value, so a
                    // type whose value is 3 selects index 2; a value of 0 would give -1 and leave
                    // nothing selected.
                    this.comboBoxQuestionResponseType.SelectedIndex = (int)eui.euib.QeShowing.AnswerType - 1;
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Command)
                {
                    // The command line box and its label are shown only for process-record
                    // questions and hidden for all other answer types.
                    if (eui.euib.QeShowing.AnswerType == AnswerType.ProcessRecord)
                    {
                        this.textBoxExe.Visible = true;
                        this.labelExe.Visible = true;
                        this.textBoxExe.Enabled = true;
                        this.labelExe.Enabled = true;
                        this.textBoxExe.Text = eui.euib.QeShowing.strProcessRecord;
                    }
                    else
                    {
                        this.textBoxExe.Visible = false;
                        this.labelExe.Visible = false;
                    }
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Field)
                {
                    // Back colours are reset before the width and repeats boxes are written and
                    // passed to ValueFromTextBox, so any colour shown reflects the current entry.
                    textBoxWidth.ResetBackColor();
                    textBoxRepeats.ResetBackColor();
                    // Width applies to text questions, questions answered as a value, and list
                    // questions stored in one shared location; the as QueVarEntry casts below
                    // assume the entry is a QueVarEntry, and a null result throws into the outer
                    // catch.
                    if (eui.euib.QeShowing.AnswerType == AnswerType.Text
                        || eui.euib.QeShowing.HasResponseAsValue == true
                        || (eui.euib.QeShowing.HasResponseFromList == true && (eui.euib.QeShowing as QueVarEntry).IndividualLocations == false))
                    {
                        labelWidth.Enabled = true;
                        // Same editing rule as the response type: editable when new or when
                        // locations are not predefined.
                        if (eui.euib.NewThisEntry == true
                            || Pdp.DataLocationTreatment != DataLocationTreatments.Predefined)
                        {
                            textBoxWidth.Enabled = true;
                        }
                        textBoxWidth.Text = (eui.euib.QeShowing as QueVarEntry).DataWidth.ToString();
                        // Passes the width text with the entry's classic minimum and maximum
                        // widths; the parsed value returned in iTemp is discarded.
                        CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxWidth,
                            false, eui.euib.QeShowing.GetMinWidthClassic(), eui.euib.QeShowing.GetMaxWidthClassic(), out iTemp, false);
                    }
                    // For list questions the individual-locations check box is shown ticked or
                    // clear from the entry, and editable under the same new-or-not-predefined
                    // rule.
                    if (eui.euib.QeShowing.HasResponseFromList == true)
                    {
                        if (eui.euib.NewThisEntry == true
                            || Pdp.DataLocationTreatment != DataLocationTreatments.Predefined)
                        {
                            checkBoxIndividualLocations.Enabled = true;
                        }
                        checkBoxIndividualLocations.Checked = (eui.euib.QeShowing as QueVarEntry).IndividualLocations;
                        // Only when responses share one location does the width apply; with
                        // individual locations the width box is left as it was.
                        if ((eui.euib.QeShowing as QueVarEntry).IndividualLocations == false)
                        {
                            if (eui.euib.NewThisEntry == true
                                || Pdp.DataLocationTreatment != DataLocationTreatments.Predefined)
                            {
                                textBoxWidth.Enabled = true;
                            }
                            textBoxWidth.Text = (eui.euib.QeShowing as QueVarEntry).DataWidth.ToString();
                            CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxWidth,
                                false, eui.euib.QeShowing.GetMinWidthClassic(), eui.euib.QeShowing.GetMaxWidthClassic(), out iTemp, false);
                        }
                    }
                    // Repeats are shown only for check-box questions; the box is filled only when
                    // responses share one location.
                    if (eui.euib.QeShowing.AnswerType == AnswerType.CheckBoxes)
                    {
                        labelRepeats.Visible = true;
                        textBoxRepeats.Visible = true;
                        if ((eui.euib.QeShowing as QueVarEntry).IndividualLocations == false)
                        {
                            if (eui.euib.NewThisEntry == true
                                || Pdp.DataLocationTreatment != DataLocationTreatments.Predefined)
                            {
                                labelRepeats.Enabled = true;
                                textBoxRepeats.Enabled = true;
                            }
                            textBoxRepeats.Text = (eui.euib.QeShowing as QueVarEntry).DataRepeats.ToString();
                            // Repeats are passed to ValueFromTextBox against 1 to the classic
                            // maximum only once a positive width exists, so a zero width leaves
                            // the text unchecked.
                            if ((eui.euib.QeShowing as QueVarEntry).DataWidth > 0)
                            {
                                CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxRepeats,
                                    false, 1, eui.euib.QeShowing.GetMaxRepeatsClassic(), out iTemp, false);
                            }
                        }
                    }
                    else
                    {
                        this.labelRepeats.Visible = false;
                        this.textBoxRepeats.Visible = false;
                    }
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Decimals)
                {
                    // The decimal-places box is shown and enabled only for decimal questions, and
                    // hidden for all other types.
                    textBoxDecimalPlaces.ResetBackColor();
                    if (eui.euib.QeShowing.AnswerType == AnswerType.Decimal)
                    {
                        labelDecimalPlaces.Visible = true;
                        textBoxDecimalPlaces.Visible = true;
                        labelDecimalPlaces.Enabled = true;
                        textBoxDecimalPlaces.Enabled = true;
                        // A zero decimal count is not written, so the box keeps its previous text.
                        // The allowed maximum is the width minus 2; for a width of 8, decimals
                        // from 1 to 6 are accepted.
                        if ((eui.euib.QeShowing as QueVarEntry).DecimalPlaces > 0)
                        {
                            textBoxDecimalPlaces.Text = (eui.euib.QeShowing as QueVarEntry).DecimalPlaces.ToString();
                            CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDecimalPlaces,
                                true, 1, (eui.euib.QeShowing as QueVarEntry).DataWidth - 2, out iTemp, false);
                        }
                    }
                    else
                    {
                        this.labelDecimalPlaces.Visible = false;
                        this.textBoxDecimalPlaces.Visible = false;
                    }
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Location)
                {
                    textBoxLocation.ResetBackColor();
                    // Process-record and information questions have no data location, so the
                    // location controls are left untouched for them.
                    if (eui.euib.QeShowing.AnswerType != AnswerType.ProcessRecord
                        && eui.euib.QeShowing.AnswerType != AnswerType.InformationObject)
                    {
                        labelLocation.Enabled = true;
                        // Location editing follows its own rule, unlike the other fields: with
                        // predefined locations only a new entry can set it, with specific
                        // locations any entry can, and with any other treatment the box is never
                        // enabled here. For example, an existing entry under predefined treatment
                        // shows the location read-only.
                        if (eui.euib.NewThisEntry == true
                            && Pdp.DataLocationTreatment == DataLocationTreatments.Predefined)
                        {
                            textBoxLocation.Enabled = true;
                        }
                        else if (Pdp.DataLocationTreatment == DataLocationTreatments.Specific)
                        {
                            textBoxLocation.Enabled = true;
                        }
                        textBoxLocation.Text = eui.euib.QeShowing.DataLocation.ToString();
                        // The location is passed to ValueFromTextBox against the range 1 to
                        // Int32.MaxValue only while the box is editable.
                        if (textBoxLocation.Enabled == true)
                        {
                            CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxLocation,
                                false, 1, Int32.MaxValue, out iTemp, false);
                        }
                    }
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Text)
                {
                    this.labelQuestionText.Enabled = true;
                    this.textBoxQuestionText.Enabled = true;
                    this.textBoxQuestionText.Text = eui.euib.QeShowing.Text;
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Instruction)
                {
                    // The instruction controls and the colour button are enabled before the stored
                    // colour is applied; the no-colour button is enabled only when a colour is
                    // stored.
                    this.labelInstruction.Enabled = true;
                    this.textBoxInstructions.Enabled = true;
                    this.textBoxInstructions.ResetBackColor();
                    this.buttonInstructColor.Enabled = true;
                    if (eui.euib.QeShowing.Instruct != null)
                    {
                        if (eui.euib.QeShowing.Instruct.ARGB != null)
                        {
                            this.buttonInstructNoColor.Enabled = true;
                            // The stored colour is a hexadecimal ARGB string parsed into one int;
                            // for example "FF00FF00" parses to -16711936, which FromArgb turns
                            // into opaque green. A string that is not valid hex throws into the
                            // outer catch, so the text and all later blocks are not updated.
                            Color new_color = System.Drawing.Color.FromArgb(int.Parse(eui.euib.QeShowing.Instruct.ARGB, System.Globalization.NumberStyles.HexNumber));
                            this.textBoxInstructions.BackColor = new_color;
                        }
                        // The caret offset is read before the text is replaced, and the new text
                        // is padded with spaces up to that length. For example, a caret at 10 and
                        // stored text "Hi" give "Hi" followed by 8 spaces.
                        int SelectStart = textBoxInstructions.SelectionStart;
                        string strSaveText = eui.euib.QeShowing.Instruct.Text;
                        // When the instruction exists but its text is null, the box keeps its
                        // current text; only a missing instruction clears it.
                        if (strSaveText != null)
                        {
                            while (strSaveText.Length < SelectStart)
                            {
                                strSaveText += " ";
                            }
                            this.textBoxInstructions.Text = strSaveText;
                        }
                    }
                    else
                    {
                        this.textBoxInstructions.Text = null;
                    }
                }
                // The short response list on the question tab is rebuilt for a full refresh, a
                // response refresh, or a single-response part, but only when AlsoFront is set and
                // the question has a response list.
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Response
                    || Entry.EntryPartIsResponseOne(entryPart))
                {
                    if (AlsoFront == true)
                    {
                        if (eui.euib.QeShowing.HasResponseFromList == true)
                        {
                            // Cleared first so that rebuilding on each call does not append
                            // duplicates.
                            listViewQuestionResponses.Items.Clear();
                            if ((eui.euib.QeShowing as QueVarEntry).HasOnePlusResponses == true)
                            {
                                foreach (QuestionResponse qr in (eui.euib.QeShowing as QueVarEntry).ResponseList)
                                {
                                    // Add items to Question panel.
                                    ListViewItem new_item = new ListViewItem();
                                    // Each response found in rcSelected is marked selected, and
                                    // lviResponseSelectedFront is left pointing at the last such
                                    // item; the single-response update further down relies on
                                    // this.
                                    if (rcSelected != null)
                                    {
                                        foreach (Response resp in rcSelected)
                                        {
                                            // Each element of rcSelected is cast to
                                            // QuestionResponse and compared with == against the
                                            // list entry; an element of another type throws into
                                            // the outer catch.
                                            if (((QuestionResponse)resp) == qr)
                                            {
                                                new_item.Selected = true;
                                                lviResponseSelectedFront = new_item;
                                            }
                                        }
                                    }
                                    SetResponseLineFront(qr, new_item);
                                    listViewQuestionResponses.Items.Add(new_item);
                                }
                            }
                            listViewQuestionResponses.Show();
                            listViewQuestionResponses.Enabled = true;
                        }
                    }
                }
                // A single-response part also redraws just the active response's line in the short
                // list, but only when exactly one response is selected, so
                // lviResponseSelectedFront is the item for that response.
                if (Entry.EntryPartIsResponseOne(entryPart))
                {
                    if (AlsoFront == true)
                    {
                        if (eui.euib.QeShowing.HasResponseFromList == true)
                        {
                            if (eui.euib.ResponseActive != null)
                            {
                                if (rcSelected != null)
                                {
                                    if (rcSelected.Count == 1)
                                    {
                                        SetResponseLineFront(eui.euib.ResponseActive as QuestionResponse, lviResponseSelectedFront);
                                    }
                                }
                            }
                        }
                    }
                }
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Additional)
                {
                    // Clears and refills three before texts, three after texts and one data-entry
                    // text; the first box of each group is always enabled, and each later box is
                    // enabled only after the box before it is filled.
                    AdditionalTextCollection actList = eui.euib.QeShowing.AdditionalTextList;
                    this.labelQABefore.Enabled = true;
                    this.labelQAAfter.Enabled = true;
                    this.labelQADataEntry.Enabled = true;
                    this.textBoxQABefore1.Text = null;
                    this.textBoxQABefore1.Enabled = true;
                    this.textBoxQABefore2.Text = null;
                    this.textBoxQABefore3.Text = null;
                    this.textBoxQAAfter1.Text = null;
                    this.textBoxQAAfter1.Enabled = true;
                    this.textBoxQAAfter2.Text = null;
                    this.textBoxQAAfter3.Text = null;
                    this.textBoxQADataEntry.Text = null;
                    this.textBoxQADataEntry.Enabled = true;
                    int CountBefore = 0;
                    int CountAfter = 0;
                    int CountDataEntry = 0;
                    if (actList != null)
                    {
                        // Texts are taken in list order, and any beyond the third before, the
                        // third after or the first data-entry text are ignored. For example, two
                        // before texts fill boxes 1 and 2 and enable an empty box 3.
                        foreach (AdditionalText at in actList)
                        {
                            if (at.AddType == AdditionalTexts.Before)
                            {
                                CountBefore++;
                                if (CountBefore == 1)
                                {
                                    this.textBoxQABefore1.Text = at.AddText;
                                    this.textBoxQABefore2.Enabled = true;
                                }
                                else if (CountBefore == 2)
                                {
                                    this.textBoxQABefore2.Text = at.AddText;
                                    this.textBoxQABefore3.Enabled = true;
                                }
                                else if (CountBefore == 3)
                                {
                                    this.textBoxQABefore3.Text = at.AddText;
                                }
                            }
                            if (at.AddType == AdditionalTexts.After)
                            {
                                CountAfter++;
                                if (CountAfter == 1)
                                {
                                    this.textBoxQAAfter1.Text = at.AddText;
                                    this.textBoxQAAfter2.Enabled = true;
                                }
                                else if (CountAfter == 2)
                                {
                                    this.textBoxQAAfter2.Text = at.AddText;
                                    this.textBoxQAAfter3.Enabled = true;
                                }
                                else if (CountAfter == 3)
                                {
                                    this.textBoxQAAfter3.Text = at.AddText;
                                }
                            }
                            if (at.AddType == AdditionalTexts.DataEntry)
                            {
                                CountDataEntry++;
                                if (CountDataEntry == 1)
                                {
                                    this.textBoxQADataEntry.Text = at.AddText;
                                }
                            }
                        }
                    }
                }
                // The filter panel and its toolbar are enabled for a full refresh, the filters
                // part or the base-text part; the filter list itself is rebuilt only for a full
                // refresh or the filters part.
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Filters
                    || entryPart == EntryParts.BaseText)
                {
                    panelQFBase.Enabled = true;

                    this.toolBarFiltersApplied.Show();
                    this.toolBarFiltersApplied.Enabled = true;
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Filters)
                    {
                        this.listViewFiltersApplied.Show();
                        // Cleared first so the list holds only the current entry's filters.
                        this.listViewFiltersApplied.Items.Clear();
                        this.listViewFiltersApplied.Enabled = true;
                        if ((eui.euib.QeShowing as QueVarEntry).HasFiltersApplied == true)
                        {
                            // Each applied base filter becomes one row whose Tag is its 1-based
                            // position; the first filter gets Tag 1.
                            for (int i = 0; i < (eui.euib.QeShowing as QueVarEntry).FiltersApplied.BaseCount; i++)
                            {
                                BaseFilter bf = (eui.euib.QeShowing as QueVarEntry).FiltersApplied.BaseList[i];
                                ListViewItem new_item = new ListViewItem(bf.BaseName);
                                new_item.Tag = i + 1;
                                new_item.ImageIndex = 0;
                                // LastBase1 is a 1-based position into Pdp.Entries, passed back in
                                // as the starting value and stored again on the filter. A result
                                // of 0 or less means no entry was found, and the row keeps image 0
                                // with no third column; a result of 5 reads Pdp.Entries[4].
                                bf.LastBase1 = Pdp.Entries.EntryFindEntryBase1(bf.BaseName, bf.LastBase1);
                                Entry eBase = null;
                                if (bf.LastBase1 > 0)
                                {
                                    eBase = Pdp.Entries[bf.LastBase1 - 1];
                                    new_item.ImageIndex = (int)eBase.EntryType;
                                }
                                // State image 1 to 4 marks the filter as base question, not base
                                // question, base responses or not base responses; any other filter
                                // type keeps the default state image.
                                if (bf.FilterType == FilterTypes.BaseQuestion)
                                {
                                    new_item.StateImageIndex = 1;
                                }
                                else if (bf.FilterType == FilterTypes.NotBaseQuestion)
                                {
                                    new_item.StateImageIndex = 2;
                                }
                                else if (bf.FilterType == FilterTypes.BaseResponses)
                                {
                                    new_item.StateImageIndex = 3;
                                }
                                else if (bf.FilterType == FilterTypes.NotBaseResponses)
                                {
                                    new_item.StateImageIndex = 4;
                                }
                                // The second column is built from the same filter type: an
                                // optional "not" word and a space, followed by the question or
                                // responses wording.
                                StringBuilder sb = new StringBuilder();
                                if (bf.FilterType == FilterTypes.NotBaseQuestion
                                    || bf.FilterType == FilterTypes.NotBaseResponses)
                                {
                                    sb.Append(AllTexts.INF_Logic_Not + " ");
                                }
                                if (bf.FilterType == FilterTypes.BaseQuestion
                                    || bf.FilterType == FilterTypes.NotBaseQuestion)
                                {
                                    sb.Append(AllTexts.INF_Base_Question);
                                }
                                if (bf.FilterType == FilterTypes.BaseResponses
                                    || bf.FilterType == FilterTypes.NotBaseResponses)
                                {
                                    sb.Append(AllTexts.INF_Base_Responses);
                                }
                                new_item.SubItems.Add(sb.ToString());
                                if (eBase != null)
                                {
                                    new_item.SubItems.Add(eBase.Text);
                                }
                                listViewFiltersApplied.Items.Add(new_item);
                            }
                        }
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Filters
                        || entryPart == EntryParts.BaseText)
                    {
                        // Base text is shown and enabled only when the entry has a filter
                        // collection; otherwise the box is emptied and its enabled state is left
                        // alone.
                        if ((eui.euib.QeShowing as QueVarEntry).FiltersApplied != null)
                        {
                            labelBaseText.Enabled = true;
                            textBoxBaseText.Enabled = true;
                            textBoxBaseText.Text = (eui.euib.QeShowing as QueVarEntry).FiltersApplied.BaseText;
                        }
                        else
                        {
                            textBoxBaseText.Text = null;
                        }
                    }
                }
                // Every settings group on the options tab is handled here; a response part enters
                // only for questions answered as a value, because their fixed extra responses are
                // shown in this group.
                if (entryPart == EntryParts.All
                    || entryPart == EntryParts.Options
                    || entryPart == EntryParts.Placement
                    || entryPart == EntryParts.Allowed
                    || entryPart == EntryParts.Image
                    || entryPart == EntryParts.CodeTo
                    || entryPart == EntryParts.PreSelect
                    || entryPart == EntryParts.Routing
                    || (entryPart == EntryParts.Response && eui.euib.QeShowing.HasResponseAsValue == true))
                {
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Placement)
                    {
                        // Exactly one of the three placement radio buttons is checked; any
                        // placement other than Begin or End counts as the list placement.
                        if (eui.euib.QeShowing.DataLocationPlacement == DataLocationPlacements.Begin)
                        {
                            this.radioButtonBegin.Checked = true;
                            this.radioButtonEnd.Checked = false;
                            this.radioButtonAsList.Checked = false;
                        }
                        else if (eui.euib.QeShowing.DataLocationPlacement == DataLocationPlacements.End)
                        {
                            this.radioButtonEnd.Checked = true;
                            this.radioButtonBegin.Checked = false;
                            this.radioButtonAsList.Checked = false;
                        }
                        else
                        {
                            this.radioButtonAsList.Checked = true;
                            this.radioButtonEnd.Checked = false;
                            this.radioButtonBegin.Checked = false;
                        }
                        // The automatic group is enabled only when data locations are handled
                        // automatically.
                        if (Pdp.DataLocationTreatment == DataLocationTreatments.Automatic)
                        {
                            groupBoxQSAutomatic.Enabled = true;
                        }
                    }

                    groupBoxQSResponses.Enabled = true;

                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Options)
                    {
                        // Suspend applies to every answer type; blank-allowed is forced off and
                        // disabled for process-record questions.
                        checkBoxSuspend.Checked = (eui.euib.QeShowing as QueVarEntry).SuspendInput;
                        checkBoxSuspend.Enabled = true;
                        if (eui.euib.QeShowing.AnswerType != AnswerType.ProcessRecord)
                        {
                            checkBoxBlank.Checked = (eui.euib.QeShowing as QueVarEntry).BlankAllowed;
                            checkBoxBlank.Enabled = true;
                        }
                        else
                        {
                            checkBoxBlank.Checked = false;
                            checkBoxBlank.Enabled = false;
                        }
                        // Move-on-full is offered only for choice and text questions, and is
                        // forced off and disabled for all others.
                        if (eui.euib.QeShowing.AnswerType == AnswerType.Choice
                            || eui.euib.QeShowing.AnswerType == AnswerType.Text)
                        {
                            checkBoxMoveOnFull.Checked = (eui.euib.QeShowing as QueVarEntry).MoveOnFull;
                            checkBoxMoveOnFull.Enabled = true;
                        }
                        else
                        {
                            checkBoxMoveOnFull.Checked = false;
                            checkBoxMoveOnFull.Enabled = false;
                        }
                        // Randomizing applies to list questions only; the name box is enabled and
                        // filled only while randomizing is ticked, and cleared otherwise.
                        if (eui.euib.QeShowing.HasResponseFromList == true)
                        {
                            checkBoxRandomize.Checked = (eui.euib.QeShowing as QueVarEntry).RandomizeResponses;
                            checkBoxRandomize.Enabled = true;
                            if ((eui.euib.QeShowing as QueVarEntry).RandomizeResponses == true)
                            {
                                this.textBoxRandomize.Enabled = true;
                                this.textBoxRandomize.Text = eui.euib.QeShowing.StrRandomName;
                            }
                            else
                            {
                                this.textBoxRandomize.Enabled = false;
                                this.textBoxRandomize.Text = null;
                            }
                        }
                        else
                        {
                            this.checkBoxRandomize.Enabled = false;
                            this.textBoxRandomize.Enabled = false;
                            this.textBoxRandomize.Text = null;
                        }
                        // Case handling applies to text and information questions: upper wins over
                        // lower, and when neither is set the as-typed button is checked. For all
                        // other types the three buttons are cleared and disabled.
                        if (eui.euib.QeShowing.AnswerType == AnswerType.Text
                            || eui.euib.QeShowing.AnswerType == AnswerType.InformationObject)
                        {
                            if ((eui.euib.QeShowing as QueVarEntry).CaseUpper == true)
                            {
                                this.radioButtonUpper.Checked = true;
                                this.radioButtonAsTyped.Checked = false;
                                this.radioButtonLower.Checked = false;
                            }
                            else if ((eui.euib.QeShowing as QueVarEntry).CaseLower == true)
                            {
                                this.radioButtonLower.Checked = true;
                                this.radioButtonUpper.Checked = false;
                                this.radioButtonAsTyped.Checked = false;
                            }
                            else
                            {
                                this.radioButtonAsTyped.Checked = true;
                                this.radioButtonLower.Checked = false;
                                this.radioButtonUpper.Checked = false;
                            }
                            this.radioButtonUpper.Enabled = true;
                            this.radioButtonAsTyped.Enabled = true;
                            this.radioButtonLower.Enabled = true;
                        }
                        else
                        {
                            this.radioButtonUpper.Checked = false;
                            this.radioButtonAsTyped.Checked = false;
                            this.radioButtonLower.Checked = false;
                            this.radioButtonUpper.Enabled = false;
                            this.radioButtonAsTyped.Enabled = false;
                            this.radioButtonLower.Enabled = false;
                        }
                        if (eui.euib.QeShowing.AnswerType != AnswerType.ProcessRecord)
                        {
                            groupBoxQSCATI.Enabled = true;
                            // Sample and quota flags are offered only for strict questions.
                            if (eui.euib.QeShowing.AnswerType == AnswerType.Strict)
                            {
                                checkBoxQuestionSample.Checked = (eui.euib.QeShowing as QueVarEntry).UseForSample;
                                // When a dialler is needed on the RDD socket, a question used for
                                // sampling is also marked for quotas; this writes to the entry
                                // itself during display, before the quota box is filled from it.
                                if (Pdp.NeedsDialler && Pdp.SocketToUse == SocketCATI.RDD
                                    && (eui.euib.QeShowing as QueVarEntry).UseForSample == true)
                                {
                                    (eui.euib.QeShowing as QueVarEntry).UseForQuota = true;
                                }
                                checkBoxQuestionQuota.Checked = (eui.euib.QeShowing as QueVarEntry).UseForQuota;
                                checkBoxQuestionSample.Enabled = true;
                                checkBoxQuestionQuota.Enabled = true;
                            }
                            else
                            {
                                checkBoxQuestionSample.Enabled = false;
                                checkBoxQuestionQuota.Enabled = false;
                            }
                            // Answer lock is written for every type except process record, but no
                            // line here enables its check box.
                            checkBoxAnswerLock.Checked = (eui.euib.QeShowing as QueVarEntry).AnswerLock;
                        }
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Allowed)
                    {
                        // The valid range applies only to questions answered as a value; for other
                        // questions the range boxes and labels are cleared and disabled.
                        if (eui.euib.QeShowing.HasResponseAsValue)
                        {
                            textBoxMinimum.Text = eui.euib.QeShowing.ValidRangeLow;
                            textBoxMaximum.Text = eui.euib.QeShowing.ValidRangeHigh;
                            textBoxMinimum.Enabled = true;
                            textBoxMaximum.Enabled = true;
                            labelMinimum.Enabled = true;
                            labelMaximum.Enabled = true;
                        }
                        else
                        {
                            textBoxMinimum.Text = null;
                            textBoxMaximum.Text = null;
                            textBoxMinimum.Enabled = false;
                            textBoxMaximum.Enabled = false;
                            labelMinimum.Enabled = false;
                            labelMaximum.Enabled = false;
                        }
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Response)
                    {
                        // The three extra-response boxes are cleared first, then filled with the
                        // input keys of the first three responses in list order, and any further
                        // responses are not shown. With no responses the boxes stay empty but
                        // enabled.
                        textBoxPlus1.Text = null;
                        textBoxPlus2.Text = null;
                        textBoxPlus3.Text = null;
                        if (eui.euib.QeShowing.HasResponseAsValue)
                        {
                            textBoxPlus1.Enabled = true;
                            textBoxPlus2.Enabled = true;
                            textBoxPlus3.Enabled = true;
                            int CountResponses = 1;
                            if ((eui.euib.QeShowing as QueVarEntry).HasOnePlusResponses == true)
                            {
                                foreach (QuestionResponse qr in (eui.euib.QeShowing as QueVarEntry).ResponseList)
                                {
                                    if (CountResponses == 1)
                                    {
                                        textBoxPlus1.Text = qr.InputKey;
                                    }
                                    else if (CountResponses == 2)
                                    {
                                        textBoxPlus2.Text = qr.InputKey;
                                    }
                                    else if (CountResponses == 3)
                                    {
                                        textBoxPlus3.Text = qr.InputKey;
                                    }
                                    CountResponses++;
                                }
                            }
                            labelPlus.Enabled = true;
                        }
                        else
                        {
                            textBoxPlus1.Enabled = false;
                            textBoxPlus2.Enabled = false;
                            textBoxPlus3.Enabled = false;
                            labelPlus.Enabled = false;
                        }
                    }
                    // The code-to group is enabled for text-answer questions, but it is not
                    // disabled here for other types.
                    if (eui.euib.QeShowing.HasResponseAsText)
                    {
                        this.groupBoxQSCodeTo.Enabled = true;
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.CodeTo)
                    {
                        // A stored code-to entry name checks the code-to button and fills its box;
                        // a null name selects the none button and clears the box.
                        if (eui.euib.QeShowing.strCodeToEntryName != null)
                        {
                            this.radioButtonCodeTo.Checked = true;
                            this.radioButtonCodeToNone.Checked = false;
                            this.textBoxCodeToEntry.Text = eui.euib.QeShowing.strCodeToEntryName;
                        }
                        else
                        {
                            this.radioButtonCodeTo.Checked = false;
                            this.radioButtonCodeToNone.Checked = true;
                            this.textBoxCodeToEntry.Text = null;
                        }
                    }
                    if (eui.euib.QeShowing.AnswerType != AnswerType.ProcessRecord)
                    {
                        this.groupBoxQSPreSelect.Enabled = true;
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.PreSelect)
                    {
                        // The constant box starts disabled on each refresh of this part and is
                        // re-enabled only for a constant preselect on a text question.
                        this.textBoxConstant.Enabled = false;
                        if (eui.euib.QeShowing.AnswerType != AnswerType.ProcessRecord)
                        {
                            if (eui.euib.QeShowing.EntryPreSelect != null)
                            {
                                this.radioButtonPreselectNone.Checked = false;
                                // A constant preselect uses SelectFromEntryName as the constant
                                // itself. On a non-text question this branch leaves all four
                                // preselect buttons unchecked.
                                if (eui.euib.QeShowing.EntryPreSelect.ConstantSelect == true)
                                {
                                    this.radioButtonPreselect.Checked = false;
                                    this.radioButtonPreselectAuto.Checked = false;
                                    this.textBoxPreSelectEntry.Text = null;
                                    if (eui.euib.QeShowing.AnswerType == AnswerType.Text)
                                    {
                                        this.radioButtonConstantSelect.Checked = true;
                                        this.textBoxConstant.Text = eui.euib.QeShowing.EntryPreSelect.SelectFromEntryName;
                                        this.textBoxConstant.Enabled = true;
                                    }
                                    else
                                    {
                                        this.radioButtonConstantSelect.Checked = false;
                                        this.textBoxConstant.Text = null;
                                    }
                                }
                                else if (eui.euib.QeShowing.EntryPreSelect.AutoSelect == true)
                                {
                                    this.radioButtonPreselect.Checked = false;
                                    this.radioButtonPreselectAuto.Checked = true;
                                    this.radioButtonConstantSelect.Checked = false;
                                    this.textBoxPreSelectEntry.Text = eui.euib.QeShowing.EntryPreSelect.SelectFromEntryName;
                                    this.textBoxConstant.Text = null;
                                }
                                else
                                {
                                    this.radioButtonPreselect.Checked = true;
                                    this.radioButtonPreselectAuto.Checked = false;
                                    this.radioButtonConstantSelect.Checked = false;
                                    this.textBoxPreSelectEntry.Text = eui.euib.QeShowing.EntryPreSelect.SelectFromEntryName;
                                    this.textBoxConstant.Text = null;
                                }
                            }
                            else
                            {
                                this.radioButtonPreselectNone.Checked = true;
                                this.radioButtonPreselect.Checked = false;
                                this.radioButtonPreselectAuto.Checked = false;
                                this.radioButtonConstantSelect.Checked = false;
                                this.textBoxPreSelectEntry.Text = null;
                                this.textBoxConstant.Text = null;
                            }

                            this.radioButtonPreselectNone.Enabled = true;
                            this.radioButtonPreselect.Enabled = true;
                            this.radioButtonPreselectAuto.Enabled = true;
                            // The constant option is enabled only for text questions; for other
                            // types its enabled state is not changed here.
                            if (eui.euib.QeShowing.AnswerType == AnswerType.Text)
                            {
                                this.radioButtonConstantSelect.Enabled = true;
                            }
                        }
                        else
                        {
                            this.radioButtonPreselectNone.Checked = false;
                            this.radioButtonPreselect.Checked = false;
                            this.radioButtonPreselectAuto.Checked = false;
                            this.radioButtonPreselectNone.Enabled = false;
                            this.radioButtonPreselect.Enabled = false;
                            this.radioButtonPreselectAuto.Enabled = false;
                            this.radioButtonConstantSelect.Checked = false;
                            this.radioButtonConstantSelect.Enabled = false;
                        }
                    }
                    // Images belong only to process-record questions; for other types the picture
                    // is cleared and its check box disabled.
                    if (eui.euib.QeShowing.AnswerType == AnswerType.ProcessRecord)
                    {
                        this.groupBoxQSImage.Enabled = true;
                    }
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Image)
                    {
                        if (eui.euib.QeShowing.AnswerType == AnswerType.ProcessRecord)
                        {
                            if (eui.euib.QeShowing.strPictureFullPath != null)
                            {
                                this.checkBoxPicture.Checked = true;
                                // The label shows the path relative to the project, while the
                                // image is loaded from the full path.
                                this.labelImageFileName.Text = GeneralProject.GetRelativeToProject(Pdp, eui.euib.QeShowing.strPictureFullPath);
                                try
                                {
                                    // A file that cannot be loaded as an image is shown with the
                                    // system warning icon instead, and the rest of the refresh
                                    // continues.
                                    this.pictureBoxImage.Image = Image.FromFile(eui.euib.QeShowing.strPictureFullPath);
                                }
                                catch
                                {
                                    this.pictureBoxImage.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
                                }
                            }
                            else
                            {
                                this.checkBoxPicture.Checked = false;
                                this.pictureBoxImage.Image = null;
                                this.labelImageFileName.Text = null;
                            }
                            this.checkBoxPicture.Enabled = true;
                        }
                        else
                        {
                            this.checkBoxPicture.Checked = false;
                            this.checkBoxPicture.Enabled = false;
                            this.pictureBoxImage.Image = null;
                            this.labelImageFileName.Text = null;
                        }
                    }
                    // The routing group is enabled for every type handled in this block.
                    this.groupBoxQSRouting.Enabled = true;
                    if (entryPart == EntryParts.All
                        || entryPart == EntryParts.Routing)
                    {
                        // Back-to-question and text routing both keep their value in RoutingText,
                        // so the box that is not in use is cleared. A null RoutingAfter, or any
                        // other routing type, selects no routing.
                        if (eui.euib.QeShowing.RoutingAfter != null && eui.euib.QeShowing.RoutingAfter.RoutingType == RoutingTypes.BackToQuestion)
                        {
                            this.radioButtonRoutingQuestion.Checked = true;
                            this.radioButtonRoutingNone.Checked = false;
                            this.radioButtonRoutingText.Checked = false;
                            this.textBoxRoutingQuestion.Enabled = true;
                            this.textBoxRoutingQuestion.Text = eui.euib.QeShowing.RoutingAfter.RoutingText;
                            this.textBoxRoutingText.Text = null;
                        }
                        else if (eui.euib.QeShowing.RoutingAfter != null && eui.euib.QeShowing.RoutingAfter.RoutingType == RoutingTypes.Text)
                        {
                            this.radioButtonRoutingText.Checked = true;
                            this.radioButtonRoutingNone.Checked = false;
                            this.radioButtonRoutingQuestion.Checked = false;
                            this.textBoxRoutingText.Enabled = true;
                            this.textBoxRoutingText.Text = eui.euib.QeShowing.RoutingAfter.RoutingText;
                            this.textBoxRoutingQuestion.Text = null;
                        }
                        else
                        {
                            this.radioButtonRoutingNone.Checked = true;
                            this.radioButtonRoutingQuestion.Checked = false;
                            this.radioButtonRoutingText.Checked = false;
                            this.textBoxRoutingQuestion.Text = null;
                            this.textBoxRoutingText.Text = null;
                        }
                        this.radioButtonRoutingNone.Enabled = true;
                        this.radioButtonRoutingQuestion.Enabled = true;
                        this.radioButtonRoutingText.Enabled = true;
                    }
                }
                // The full response list is rebuilt for a full refresh, or for a response refresh
                // of a list question.
                if (entryPart == EntryParts.All
                    || (entryPart == EntryParts.Response && eui.euib.QeShowing.HasResponseFromList == true))
                {
                    if (eui.euib.QeShowing.HasResponseFromList == true)
                    {
                        // Response List
                        panelQRBottom.Enabled = true;
                        this.toolBarQuestionResponses.Show();
                        this.toolBarQuestionResponses.Enabled = true;
                        listViewQuestionResponsesFull.Enabled = true;
                        int CountSelected = 0;
                        // Reset to -1 so that, when no response is selected, no row is taken as
                        // focused.
                        indexResponseWithFocus = -1;
                        try
                        {
                            // Only this rebuild has its own catch, so a failure here is reported
                            // and the focus, tool and response updates after it still run.
                            listViewQuestionResponsesFull.Items.Clear();
                            if ((eui.euib.QeShowing as QueVarEntry).HasOnePlusResponses == true)
                            {
                                foreach (QuestionResponse qr in (eui.euib.QeShowing as QueVarEntry).ResponseList)
                                {
                                    ListViewItem new_item = new ListViewItem();
                                    if (rcSelected != null)
                                    {
                                        foreach (Response resp in rcSelected)
                                        {
                                            if (((QuestionResponse)resp) == qr)
                                            {
                                                new_item.Selected = true;
                                                CountSelected++;
                                                // Items.Count read before Add is the index the new
                                                // row will get; a selected third response gets 2.
                                                // When several responses are selected, the last one
                                                // wins.
                                                indexResponseWithFocus = listViewQuestionResponsesFull.Items.Count;
                                                lviResponseSelected = new_item;
                                            }
                                        }
                                    }
                                    SetResponseLine(qr, new_item);
                                    listViewQuestionResponsesFull.Items.Add(new_item);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        listViewQuestionResponsesFull.Show();
                        // Set to -2 before SetResponseFocus runs.
                        indexResponseWithFocusDisplay = -2;
                        SetResponseFocus(true);     // ensures also restores gray for focus lost
                        SetResponseFocusHighlight();
                        // With exactly one selection that response becomes the active one; with
                        // none or several, ResponseActive is left as it was.
                        if (CountSelected == 1)
                        {
                            eui.euib.ResponseActive = rcSelected[0];
                        }

                        // The input and analysis toolbars and the response detail are updated only
                        // after the list, focus and active response have been set.
                        QuestionToolResponseInputSet();
                        QuestionToolResponseAnalysisSet();
                        EntryUpdateShowResponse();
                    }
                }
                // A single-response part refreshes only the response detail, not the full list.
                if (Entry.EntryPartIsResponseOne(entryPart))
                {
                    if (eui.euib.QeShowing.HasResponseFromList == true)
                    {
                        EntryUpdateShowResponse();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Cleared after the catch so that later refreshes are not blocked by the guard at the
            // top.
            eui.euib.InEntryShow = false;
        }
        #endregion
    }
}
