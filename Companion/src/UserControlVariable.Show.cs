/*
 * Fills the variable editor's controls from the variable being shown (eui.euib.VeShowing), either
 * all at once or only the group of controls tied to one EntryParts value. EntryUpdateShowVariable
 * is the entry point: it updates the tab icons, can clear and switch tabs, and then refreshes each
 * section that matches the part. When the variable takes responses from a list, it rebuilds the
 * response lists and passes the single selected response on to EntryUpdateShowVResponse. That
 * method loads the response's definition into the filter control. The shared flag
 * eui.euib.InEntryShow is raised for the whole refresh, and the selection fields rcSelected,
 * lviResponseSelected and lviResponseSelectedFront link the list rebuild to the later
 * single-response updates.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using VeldaTro.Britenix.Portable.Library;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Refreshes the screen for entryPart; EntryParts.All redraws everything, any other value
        /// touches only the controls of that part. AlsoFront also rebuilds the front response list,
        /// and SwitchTab brings the part's tab forward. It does nothing while a refresh is already
        /// running or when no variable is being shown.
        /// </summary>
        internal void EntryUpdateShowVariable(EntryParts entryPart, Boolean AlsoFront = false, Boolean SwitchTab = false)
        {
            // InEntryShow stops re-entry: control events raised while values are written back into
            // the controls would otherwise start a nested refresh of the same variable.
            if (eui.euib.InEntryShow || (eui.euib.VeShowing == null)) return;

            eui.euib.InEntryShow = true;
            try
            {
                // Tab icons are updated before anything else and for every part, not only for All,
                // so the markers follow the edit that triggered the refresh.
                TabsVariableImages(entryPart);

                int intValue;
                // A full refresh first clears every tab page and both top and bottom panels. A
                // clearing error is reported in a message box, but the loop goes on, so the other
                // pages are still cleared.
                if (entryPart == EntryParts.All)
                {
                    foreach (TabPage ar in tabControlVariable.TabPages)
                    {
                        Exception ex = CompanionTools.ClearControls(ar.Controls);
                        if (ex != null)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                    }
                    Exception r = CompanionTools.ClearControls(panelVVTop.Controls);
                    if (r != null)
                    {
                        System.Windows.Forms.MessageBox.Show(r.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    r = CompanionTools.ClearControls(panelVVBottom.Controls);
                    if (r != null)
                    {
                        System.Windows.Forms.MessageBox.Show(r.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }

                //select the tab of the part, else the last open tab
                if (SwitchTab)
                {
                    // Tab choice falls back in order: the part's own tab, then the last tab used,
                    // then the Variable tab. For example, QueVarName maps to the Variable tab,
                    // while a part with no fixed tab (-1) reopens tabIndexVariableLast when that
                    // is set.
                    int whichTab = TabsVariableWhichTab(entryPart);
                    if (whichTab == -1)
                    {
                        whichTab = tabIndexVariableLast;
                        if (whichTab == -1)
                        {
                            whichTab = tabControlVariable.TabPages.IndexOf(tabPageVariableVariable);
                        }
                    }
                    // The Responses tab is only useful when the variable answers from a list, so a
                    // request for it is redirected to the Variable tab otherwise.
                    if (whichTab == tabControlVariable.TabPages.IndexOf(tabPageVariableResponses))
                    {
                        if (!eui.euib.VeShowing.HasResponseFromList)
                        {
                            whichTab = tabControlVariable.TabPages.IndexOf(tabPageVariableVariable);
                        }
                    }
                    tabControlVariable.SelectedIndex = whichTab;
                }

                panelVVTop.Enabled = true;
                panelVVBottom.Enabled = true;

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarName))
                {
                    labelVariableName.Enabled = true;
                    textBoxVariableName.Enabled = true;
                    textBoxVariableName.Text = eui.euib.VeShowing.Name;
                    // The name can be edited only while the entry is new; for an existing entry it
                    // is shown read-only.
                    textBoxVariableName.ReadOnly = !eui.euib.NewThisEntry;
                }
                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarAnswerType))
                {
                    labelVariableResponseType.Enabled = true;
                    comboBoxVariableResponseType.Enabled = true;
                    // Combo items are expected in AnswerType order starting at enum value 1, so
                    // for example enum value 1 selects index 0.
                    comboBoxVariableResponseType.SelectedIndex = (int)eui.euib.VeShowing.AnswerType - 1;
                }
                // This block also runs for QueVarAnswerType, because the sample, quota and
                // ignore-case boxes depend on the answer type.
                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueForwardFiltersAllowed) || (entryPart == EntryParts.QueVarAnswerType))
                {
                    checkBoxAllowForward.Enabled = true;
                    checkBoxAllowForward.Checked = eui.euib.VeShowing.AllowForward;
                    if (eui.euib.VeShowing.AnswerType == AnswerType.Numeric)
                    {
                        checkBoxVariableSample.Enabled = true;
                        checkBoxVariableQuota.Enabled = true;
                        checkBoxVariableSample.Checked = eui.euib.VeShowing.UseForSample;
                        // When the project needs a dialler, uses the Pause socket and the numeric
                        // variable is marked for sample, UseForQuota is forced on in the variable
                        // itself before the box is shown, so showing the entry can change it.
                        if (pdMain.Pdp.NeedsDialler && (pdMain.Pdp.SocketToUse == SocketCATI.Pause) && eui.euib.VeShowing.UseForSample)
                        {
                            eui.euib.VeShowing.UseForQuota = true;
                        }
                        checkBoxVariableQuota.Checked = eui.euib.VeShowing.UseForQuota;
                    }
                    if (eui.euib.VeShowing.HasResponseFromList)
                    {
                        checkBoxIgnoreCase.Enabled = true;
                        checkBoxIgnoreCase.Checked = eui.euib.VeShowing.IgnoreCase;
                    }
                }
                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarStoreInData))
                {
                    checkBoxDataLocation.Enabled = true;
                    checkBoxDataLocation.Checked = eui.euib.VeShowing.StoreInData;

                    // Back colour is reset before the range check below, for the location box and
                    // likewise for the width, repeats and decimal boxes further down.
                    textBoxDataLocation.ResetBackColor();
                    if (eui.euib.VeShowing.StoreInData)
                    {
                        labelLocation.Enabled = true;
                        // The location box is enabled for a new entry under treatment None, or for
                        // any entry under treatment Full. In other combinations this code leaves
                        // its Enabled state as it was.
                        if (eui.euib.NewThisEntry && (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None))
                        {
                            textBoxDataLocation.Enabled = true;
                        }
                        else if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Full)
                        {
                            textBoxDataLocation.Enabled = true;
                        }
                        // The location is read from EntryShowing, the entry itself, not from
                        // VeShowing, and the text is then checked against the range 1 to
                        // int.MaxValue.
                        textBoxDataLocation.Text = eui.euib.EntryShowing.DataLocation.ToString();
                        CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDataLocation, false, 1, int.MaxValue, out intValue);
                    }
                }

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueDataWidth))
                {
                    textBoxWidth.ResetBackColor();
                    textBoxRepeats.ResetBackColor();
                    // Width applies to values stored in data and also to Periods answers, which
                    // show a width even when not stored.
                    if (eui.euib.VeShowing.StoreInData || (eui.euib.VeShowing.AnswerType == AnswerType.Periods))
                    {
                        labelWidth.Enabled = true;
                        // Width editing has a looser rule than location editing: any new entry, or
                        // any treatment other than None.
                        if (eui.euib.NewThisEntry || (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.None))
                        {
                            textBoxWidth.Enabled = true;
                        }
                        textBoxWidth.Text = eui.euib.VeShowing.DataWidth.ToString();
                        // Allowed width runs from GetMinWidthClassic to GetMaxWidthClassic of the
                        // variable, so the range follows its answer type.
                        CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxWidth, false, eui.euib.VeShowing.GetMinWidthClassic(), eui.euib.VeShowing.GetMaxWidthClassic(), out intValue);
                        if (eui.euib.VeShowing.AnswerType == AnswerType.PunchList)
                        {
                            if (eui.euib.NewThisEntry || (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.None))
                            {
                                labelRepeats.Enabled = true;
                                textBoxRepeats.Enabled = true;
                            }
                            textBoxRepeats.Text = eui.euib.VeShowing.DataRepeats.ToString();
                            // Repeats are range-checked (1 to GetMaxRepeatsClassic) only once a
                            // positive width is set; with width 0 the text is shown unchecked.
                            if (eui.euib.VeShowing.DataWidth > 0)
                            {
                                CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxRepeats, false, 1, eui.euib.VeShowing.GetMaxRepeatsClassic(), out intValue);
                            }
                        }
                    }
                    // Repeats exist only for PunchList, so the pair is hidden for every other
                    // type, whatever the store-in-data setting is.
                    if (eui.euib.VeShowing.AnswerType != AnswerType.PunchList)
                    {
                        labelRepeats.Visible = false;
                        textBoxRepeats.Visible = false;
                    }
                    else
                    {
                        labelRepeats.Visible = true;
                        textBoxRepeats.Visible = true;
                    }
                }

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarDecimalPlaces))
                {
                    textBoxDecimalPlaces.ResetBackColor();
                    if (eui.euib.VeShowing.AnswerType == AnswerType.Decimal)
                    {
                        labelDecimalPlaces.Visible = true;
                        textBoxDecimalPlaces.Visible = true;
                        labelDecimalPlaces.Enabled = true;
                        textBoxDecimalPlaces.Enabled = true;
                        // With zero decimal places the text box is not written, so it keeps
                        // whatever text it already had.
                        if (eui.euib.VeShowing.DecimalPlaces > 0)
                        {
                            textBoxDecimalPlaces.Text = eui.euib.VeShowing.DecimalPlaces.ToString();
                            // Decimal places run from 1 to DataWidth minus 2; for example width 8
                            // allows 1 to 6, and width 3 allows only 1.
                            CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDecimalPlaces, true, 1, eui.euib.VeShowing.DataWidth - 2, out intValue);
                        }
                    }
                    else
                    {
                        labelDecimalPlaces.Visible = false;
                        textBoxDecimalPlaces.Visible = false;
                    }
                }

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarText) || (entryPart == EntryParts.QueVarLeftmostText))
                {
                    labelVariableText.Enabled = true;
                    textBoxVariableText.Enabled = true;
                    textBoxVariableText.Text = eui.euib.VeShowing.Text;
                    // For variables whose answer is a computed value, the plain text box is
                    // hidden; the arithmetic control shown further down holds the text instead.
                    if (!eui.euib.VeShowing.HasResponseAsValue)
                    {
                        labelVariableText.Visible = true;
                        textBoxVariableText.Visible = true;
                    }
                    else
                    {
                        labelVariableText.Visible = false;
                        textBoxVariableText.Visible = false;
                    }
                }

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarResponseList))
                {
                    if (eui.euib.VeShowing.HasResponseFromList)
                    {
                        listViewVariableResponses.Visible = true;
                    }
                    else
                    {
                        listViewVariableResponses.Visible = false;
                    }
                    // The front list is rebuilt only when AlsoFront is set; without it, only its
                    // visibility follows HasResponseFromList.
                    if (AlsoFront && eui.euib.VeShowing.HasResponseFromList)
                    {
                        listViewVariableResponses.Items.Clear();
                        if ((eui.euib.VeShowing.ResponseList != null) && (eui.euib.VeShowing.ResponseList.Count > 0))
                        {
                            foreach (VariableResponse vr in eui.euib.VeShowing.ResponseList)
                            {
                                ListViewItem lvi = new ListViewItem();
                                if (rcSelected != null)
                                {
                                    // Each response that appears in rcSelected is marked selected.
                                    // lviResponseSelectedFront keeps the last item matched, which
                                    // the single-response update below relies on.
                                    foreach (Response itemInList in rcSelected)
                                    {
                                        if (itemInList == vr)
                                        {
                                            lvi.Selected = true;
                                            lviResponseSelectedFront = lvi;
                                        }
                                    }
                                }
                                SetResponseLineFront(vr, lvi);
                                listViewVariableResponses.Items.Add(lvi);
                            }
                        }
                        listViewVariableResponses.Show();
                        listViewVariableResponses.Enabled = true;
                    }
                }
                if (Entry.EntryPartIsResponseOne(entryPart))
                {
                    // For an edit to one response, only that front line is redrawn, and only when
                    // exactly one response is selected and lviResponseSelectedFront was set by an
                    // earlier rebuild.
                    if (AlsoFront && eui.euib.VeShowing.HasResponseFromList && (eui.euib.ResponseActive != null) && (rcSelected != null) && (rcSelected.Count == 1))
                    {
                        SetResponseLineFront((VariableResponse)eui.euib.ResponseActive, lviResponseSelectedFront);
                    }
                }
                // The arithmetic section follows the list, forward-filter and text parts, since
                // all of them can change whether and how the value definition is shown.
                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.QueVarList) || (entryPart == EntryParts.QueForwardFiltersAllowed) || (entryPart == EntryParts.QueVarText) || (entryPart == EntryParts.QueVarLeftmostText))
                {
                    if (eui.euib.VeShowing.HasResponseAsValue)
                    {
                        // The variable gets an empty DefArithCollection if it has none, so Clone
                        // never runs on null. The arithmetic control then works from eui.euib.Dac,
                        // DefinitionText and UndefinedAsZero, which must be set before
                        // EntryUpdateShowArithmetic is called.
                        if (eui.euib.VeShowing.dac == null)
                        {
                            eui.euib.VeShowing.dac = new DefArithCollection();
                        }
                        eui.euib.Dac = eui.euib.VeShowing.dac.Clone();
                        eui.euib.DefinitionText = eui.euib.VeShowing.Text;
                        eui.euib.UndefinedAsZero = eui.euib.VeShowing.UndefinedAsZero;
                        usercontrolA.Enabled = true;
                        usercontrolA.Visible = true;
                        usercontrolA.EntryUpdateShowArithmetic(EntryParts.All, true, true);
                    }
                    else
                    {
                        usercontrolA.Visible = false;
                    }
                }

                if ((entryPart == EntryParts.All) || (entryPart == EntryParts.AQFQueFiltersApplied) || (entryPart == EntryParts.QueVarFiltersApplied))
                {
                    panelVFBaseText.Enabled = true;
                    toolBarFiltersApplied.Show();
                    toolBarFiltersApplied.Enabled = true;
                    labelBaseText.Enabled = true;

                    textBoxBaseText.Enabled = true;
                    // Base text is left null when the variable has no filters applied.
                    if (eui.euib.VeShowing.FiltersApplied != null)
                    {
                        textBoxBaseText.Text = eui.euib.VeShowing.FiltersApplied.BaseText;
                    }
                    else
                    {
                        textBoxBaseText.Text = null;
                    }

                    // The filter list is rebuilt only for All and AQFQueFiltersApplied.
                    // QueVarFiltersApplied updates only the base text and toolbar.
                    if ((entryPart == EntryParts.All) || (entryPart == EntryParts.AQFQueFiltersApplied))
                    {
                        listViewFiltersApplied.Show();
                        listViewFiltersApplied.Items.Clear();
                        listViewFiltersApplied.Enabled = true;

                        if (eui.euib.VeShowing.HasFiltersApplied)
                        {
                            for (int i = 0; i < eui.euib.VeShowing.FiltersApplied.BaseCount; i++)
                            {
                                BaseFilter bfa = eui.euib.VeShowing.FiltersApplied.BaseList[i];
                                // Tag holds the 1-based position in BaseList, and image 0 stays
                                // unless the base entry is found.
                                ListViewItem lvi = new ListViewItem(bfa.BaseName) { Tag = i + 1, ImageIndex = 0 };
                                // The base is looked up by name with the previous position as a
                                // hint, and the result is stored back into LastBase1. It is
                                // 1-based, so a value above 0 is turned into an index by
                                // subtracting 1.
                                bfa.LastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1(bfa.BaseName, bfa.LastBase1);
                                Entry ea = null;
                                if (bfa.LastBase1 > 0)
                                {
                                    ea = pdMain.Pdp.Entries[bfa.LastBase1 - 1];
                                    lvi.ImageIndex = (int)ea.EntryType;
                                }
                                // State images 1 to 4 stand for include base, exclude base,
                                // include response and exclude response. Any other filter type
                                // keeps the default state image.
                                if (bfa.FilterType == FilterTypes.IncludeBase)
                                {
                                    lvi.StateImageIndex = 1;
                                }
                                else if (bfa.FilterType == FilterTypes.ExcludeBase)
                                {
                                    lvi.StateImageIndex = 2;
                                }
                                else if (bfa.FilterType == FilterTypes.IncludeResponse)
                                {
                                    lvi.StateImageIndex = 3;
                                }
                                else if (bfa.FilterType == FilterTypes.ExcludeResponse)
                                {
                                    lvi.StateImageIndex = 4;
                                }
                                // Description text is built from up to two pieces: the logic-not
                                // word for exclude types, then either the base-question or
                                // base-responses text. For example, ExcludeResponse gives the not
                                // word, a space, and the responses text.
                                StringBuilder sb = new StringBuilder();
                                if ((bfa.FilterType == FilterTypes.ExcludeBase) || (bfa.FilterType == FilterTypes.ExcludeResponse))
                                {
                                    sb.Append(AllTexts.INF_Logic_Not + " ");
                                }
                                if ((bfa.FilterType == FilterTypes.IncludeBase) || (bfa.FilterType == FilterTypes.ExcludeBase))
                                {
                                    sb.Append(AllTexts.INF_Base_Question);
                                }
                                if ((bfa.FilterType == FilterTypes.IncludeResponse) || (bfa.FilterType == FilterTypes.ExcludeResponse))
                                {
                                    sb.Append(AllTexts.INF_Base_Responses);
                                }
                                lvi.SubItems.Add(sb.ToString());
                                // Entry text is added as a third column only when the base entry
                                // was found; otherwise the row has two columns.
                                if (ea != null)
                                {
                                    lvi.SubItems.Add(ea.Text);
                                }
                                listViewFiltersApplied.Items.Add(lvi);
                            }
                        }
                    }
                }

                // A partial QueVarResponseList refresh reaches the full list only for
                // list-answering variables, while All always reaches it so the definition panel
                // can be hidden.
                if ((entryPart == EntryParts.All) || ((entryPart == EntryParts.QueVarResponseList) && eui.euib.VeShowing.HasResponseFromList))
                {
                    panelVRDefinition.Visible = eui.euib.VeShowing.HasResponseFromList;
                    if (eui.euib.VeShowing.HasResponseFromList)
                    {
                        toolBarVariableResponses.Show();
                        toolBarVariableResponses.Enabled = true;
                        listViewVariableResponsesFull.Enabled = true;
                        int numSelected = 0;
                        // BeginUpdate and EndUpdate wrap the rebuild so the list draws once.
                        // EndUpdate sits after the catch, so it still runs when adding a line
                        // fails.
                        listViewVariableResponsesFull.BeginUpdate();
                        try
                        {
                            listViewVariableResponsesFull.Items.Clear();
                            if ((eui.euib.VeShowing.ResponseList != null) && (eui.euib.VeShowing.ResponseList.Count > 0))
                            {
                                foreach (VariableResponse vr in eui.euib.VeShowing.ResponseList)
                                {
                                    ListViewItem lvi = new ListViewItem();
                                    if (rcSelected != null)
                                    {
                                        foreach (Response itemInList in rcSelected)
                                        {
                                            if (itemInList == vr)
                                            {
                                                lvi.Selected = true;
                                                numSelected += 1;
                                                // Item count read before the Add equals the index
                                                // this item will get, so the focus index points at
                                                // the selected line.
                                                indexResponseWithFocus = listViewVariableResponsesFull.Items.Count;
                                                lviResponseSelected = lvi;
                                            }
                                        }
                                    }
                                    SetResponseLine(vr, lvi);
                                    listViewVariableResponsesFull.Items.Add(lvi);
                                }
                            }
                        }
                        catch (Exception excp)
                        {
                            System.Windows.Forms.MessageBox.Show(excp.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        listViewVariableResponsesFull.EndUpdate();
                        listViewVariableResponsesFull.Show();
                        indexResponseWithFocusDisplay = -2;
                        // Focus and highlight are set only after the list is filled and the focus
                        // index has been set by the loop above.
                        SetVResponseFocus(true, true);
                        SetVResponseFocusHighlight();
                        // ResponseActive is set only when exactly one list line matched the
                        // selection; with none or several matched, the earlier active response
                        // stays.
                        if (numSelected == 1)
                        {
                            eui.euib.ResponseActive = rcSelected[0];
                        }
                        VariableToolResponseAnalysisSet();
                        // Single-response details are refreshed last, after ResponseActive may
                        // have changed.
                        EntryUpdateShowVResponse();
                    }
                }
                // Edits to one response skip the list rebuild and refresh only the single-response
                // details.
                if (Entry.EntryPartIsResponseOne(entryPart) && eui.euib.VeShowing.HasResponseFromList)
                {
                    EntryUpdateShowVResponse();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the refresh is reported in a message box and not rethrown, so
                // the flag below is always cleared again.
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = false;
        }

        /// <summary>
        /// Loads the single selected response into the definition panel and the filter control, or
        /// disables and clears the filter control when the selection is not exactly one.
        /// </summary>
        private void EntryUpdateShowVResponse()
        {
            // The old flag value is kept and restored at the end. When called from
            // EntryUpdateShowVariable, the flag stays raised for the rest of that refresh.
            Boolean DoingShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;
            try
            {
                if ((rcSelected != null) && (rcSelected.Count == 1))
                {
                    eui.euib.ResponseActive = rcSelected[0];
                    // Response is cast to VariableResponse. Its test collection is cloned into
                    // eui.euib.Dtc and its text into DefinitionText before the filter control
                    // reads them through EntryUpdateShowFilter.
                    eui.euib.Dtc = ((VariableResponse)eui.euib.ResponseActive).dtc.Clone();
                    eui.euib.DefinitionText = eui.euib.ResponseActive.Text;
                    
                    panelVRDefinition.Enabled = true;

                    userControlFilterVR.Enabled = true;
                    userControlFilterVR.EntryUpdateShowFilter(EntryParts.All, true, true);
                    
                    // lviResponseSelected is the full-list line remembered during the last
                    // rebuild; it is redrawn so it shows the active response.
                    lviResponseSelected.SubItems.Clear();
                    SetResponseLine((VariableResponse)eui.euib.ResponseActive, lviResponseSelected);
                }
                else
                {
                    userControlFilterVR.Enabled = false;
                    userControlFilterVR.ClearFilterDetails(true);
                }
            }
            catch
            {
            }
            // Any exception above is dropped by the empty catch, so the flag is still restored
            // here.
            eui.euib.InEntryShow = DoingShow;
        }

        /// <summary>
        /// partially (not all) deal with later screen data going out of sync with current entry.
        /// </summary>
        private void TabsVariableImages(EntryParts entryPart)
        {
            // A full refresh resets the Variable tab icon to image 3; that tab has no other icon
            // logic here.
            if (entryPart == EntryParts.All)
            {
                tabPageVariableVariable.ImageIndex = 3;
            }
            // A part with no fixed tab (-1), which includes All, updates both the Filters and
            // Responses icons; other parts update only their own tab.
            int whichTab = TabsVariableWhichTab(entryPart);
            if ((whichTab == -1) || (whichTab == tabControlVariable.TabPages.IndexOf(tabPageVariableFilters)))
            {
                // Filters icon: 1 when filters are applied, 0 when there are none.
                if (eui.euib.VeShowing.FiltersApplied != null)
                {
                    tabPageVariableFilters.ImageIndex = 1;
                }
                else
                {
                    tabPageVariableFilters.ImageIndex = 0;
                }
            }
            if ((whichTab == -1) || (whichTab == tabControlVariable.TabPages.IndexOf(tabPageVariableResponses)))
            {
                // Responses icon: 0 when the variable does not answer from a list, 1 when its list
                // has responses, and 2 when its list is empty or missing.
                if (eui.euib.VeShowing.HasResponseFromList)
                {
                    Boolean HasSomething = false;
                    if ((eui.euib.VeShowing.ResponseList != null) && (eui.euib.VeShowing.ResponseList.Count > 0))
                    {
                        HasSomething = true;
                    }
                    if (HasSomething)
                    {
                        tabPageVariableResponses.ImageIndex = 1;
                    }
                    else
                    {
                        tabPageVariableResponses.ImageIndex = 2;
                    }
                }
                else
                {
                    tabPageVariableResponses.ImageIndex = 0;
                }
            }
        }

        internal int TabsVariableWhichTab(EntryParts entryPart)
        {
            //this maps the tab on which one EntryPart sits, so I can switch if the passed part is not on the current tab
            //return -1 if the part is not connected to a fixed tab
            int whichTab = -1;
            // Indices come from IndexOf on the live TabPages, so they follow the current page
            // order and are -1 for a page not in the control. Any part not listed here also gives
            // -1.
            switch (entryPart)
            {
                case EntryParts.QueVarAnswerType:
                case EntryParts.QueVarText:
                case EntryParts.QueVarLeftmostText:
                case EntryParts.QueDataWidth:
                case EntryParts.QueVarDecimalPlaces:
                case EntryParts.QueForwardFiltersAllowed:
                case EntryParts.QueVarName:
                case EntryParts.QueVarStoreInData:
                case EntryParts.QueVarList:
                    whichTab = tabControlVariable.TabPages.IndexOf(tabPageVariableVariable);
                    break;
                case EntryParts.QueVarFiltersApplied:
                case EntryParts.AQFQueFiltersApplied:
                    whichTab = tabControlVariable.TabPages.IndexOf(tabPageVariableFilters);
                    break;
                case EntryParts.QueVarResponseList:
                case EntryParts.QueVarDropDownWidth:
                case EntryParts.QueVarDefList:
                case EntryParts.QueVarIgnoreCase:
                case EntryParts.AQFExclamation:
                case EntryParts.AQFSearchPattern:
                case EntryParts.AQFSearchPatternKind:
                    whichTab = tabControlVariable.TabPages.IndexOf(tabPageVariableResponses);
                    break;
            }
            return whichTab;
        }

        /// <summary>
        /// sets up the line for a response very similar to the front IShow IA one
        /// </summary>

        private void SetResponseLine(VariableResponse vr, ListViewItem lviToChange)
        {
            // A null response or line is ignored, so callers can pass lviResponseSelected before
            // any line has been selected.
            if ((vr == null) || (lviToChange == null))
            {
                return;
            }
            // The row colour depends on focus: the project highlight colour for the focused line,
            // otherwise the list's own background.
            if (lviToChange.Focused)
            {
                lviToChange.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
            }
            else
            {
                lviToChange.BackColor = listViewVariableResponsesFull.BackColor;
            }
            lviToChange.SubItems.Clear();
            // UseItemStyleForSubItems is turned off so each column's BackColor, set at the end,
            // takes effect.
            lviToChange.UseItemStyleForSubItems = false;

            // Response number is shown with a leading slash, for example "/3", and kept as the raw
            // number in Tag.
            lviToChange.Text = "/" + vr.ResponseNumber.ToString();
            lviToChange.Tag = vr.ResponseNumber;
            // Icon 16 marks a response whose definition is a single Otherwise test. Otherwise the
            // icon is 15 for numeric variables and 14 for every other answer type.
            if ((vr.dtc != null) && (vr.dtc.Count == 1) && vr.dtc[0].TestType == DefTestTypes.Otherwise)
            {
                lviToChange.ImageIndex = 16;
            }
            else if (eui.euib.VeShowing.AnswerType == AnswerType.Numeric)
            {
                lviToChange.ImageIndex = 15;
            }
            else
            {
                lviToChange.ImageIndex = 14;
            }
            // Columns after the number: text, score, analysis settings, and the spaced definition,
            // which is empty when there is none.
            lviToChange.SubItems.Add(vr.Text);
            lviToChange.SubItems.Add(vr.ScoreAsText);
            lviToChange.SubItems.Add(CompanionTools.ResponseAnalysisSettingsAsText(vr, false));
            lviToChange.SubItems.Add((vr.dtc != null) ? vr.dtc.ToStringSpaced() : string.Empty);
            // Column colours repeat the focus choice made above so the whole row matches the item
            // colour.
            if (lviToChange.Focused)
            {
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
                }
            }
            else
            {
                foreach (ListViewItem.ListViewSubItem lvsi in lviToChange.SubItems)
                {
                    lvsi.BackColor = listViewVariableResponsesFull.BackColor;
                }
            }
        }
    }
}
