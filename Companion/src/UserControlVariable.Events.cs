/*
 * Hosts the event handlers of the user control that edits one variable entry, and turns each
 * control change into an update of the entry being shown. Nearly every handler either calls
 * EntryUpdateVariable with the EntryParts value it affects or calls one of the response or filter
 * list helpers. The eui.euib flag InEntryShow is shared state. While it is set, the handlers and
 * EntryUpdateVariable do nothing, so filling the controls from the entry never writes back into
 * it. EntryUpdateVariable records an undo copy before any change, applies the one part to
 * eui.euib.VeShowing, then refreshes the response rows, tab images, form enables and the project's
 * change tracking.
 */
namespace VeldaTro.Britenix.Program {
    using VeldaTro.Britenix.Library;
    using System;
    using System.Windows.Forms;
    using VeldaTro.Britenix.Portable.Library;
    public partial class UserControlVariable : UserControl {
        /// <summary>
        /// Stores the main class, project and entry update info before InitializeComponent, so code
        /// run during control creation or later loading can use them. The font and help provider
        /// come from the main class's shared settings.
        /// </summary>
        public UserControlVariable(Companion mainClassIn, VeldaTro.Britenix.Library.ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn) {
            this.mainClass = mainClassIn;
            this.pdMain = pdMainIn;
            this.eui = euiIn;
            this.InitializeComponent();
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Sets up the three list views and wires handlers that are attached in code rather than by
        /// the designer.
        /// </summary>
        private void UserControlVariable_Load(object sender, EventArgs e) {
            this.listViewVariableResponses.SmallImageList = this.mainClass.imageListEntryType;
            this.listViewVariableResponses.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);
            this.listViewVariableResponsesFull.SmallImageList = this.mainClass.imageListEntryType;
            this.listViewVariableResponsesFull.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);
            this.listViewFiltersApplied.SmallImageList = this.mainClass.imageListEntryType;
            this.listViewFiltersApplied.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);
            // The two focus indexes start at different negative values, so the first comparison
            // between them does not match.
            this.indexResponseWithFocus = -1;
            this.indexResponseWithFocusDisplay = -2;
            // A failure while starting the filter control is shown in a message box and loading
            // continues. The FilterChanged handler is then not attached.
            try {
                this.userControlFilterVR.UserControlFilterStart(this.mainClass, this.pdMain, this.eui);
                this.userControlFilterVR.FilterChanged += new EventHandlerFilterUpdated(this.UserControlVariable_FilterChanged);
            }
            catch (Exception exception1) {
                MessageBox.Show(exception1.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            this.UCArithmeticCreate();
            this.listViewVariableResponses.DoubleClick += new EventHandler(this.listViewVariableResponses_DoubleClick);
            this.panelVVBottom.SizeChanged += new EventHandler(this.panelVVBottom_SizeChanged);
            this.panelVVBottom.LocationChanged += new EventHandler(this.panelVVBottom_LocationChanged);
            // When the project keeps names in upper case, the text box converts letters as they
            // are typed.
            if (this.pdMain.Pdp.NamesUpper) {
                this.textBoxVariableName.CharacterCasing = CharacterCasing.Upper;
            }
            // Only a new entry gets the caret in its name box, so the name can be typed straight
            // away.
            if (this.eui.euib.NewThisEntry) {
                this.textBoxVariableName.Select();
            }
            this.listViewFiltersApplied.DragEnter += new DragEventHandler(this.listViewFiltersApplied_DragEnter);
            this.listViewFiltersApplied.DragDrop += new DragEventHandler(this.listViewFiltersApplied_DragDrop);
        }

        /// <summary>
        /// Passes the filter control's change data on to FilterUpdatedDo.
        /// </summary>
        private void UserControlVariable_FilterChanged(object sender, EventArgsFilterUpdated eafu) {
            this.FilterUpdatedDo(eafu.fcw);
        }

        /// <summary>
        /// Passes the arithmetic control's update on to ArithMeticUpdatedDo.
        /// </summary>
        private void UserControlVariable_ehArithmeticUpdated(object sender, EventArgsArithmeticUpdated eaau) {
            this.ArithMeticUpdatedDo(eaau.au);
        }

        /// <summary>
        /// Validates the definition and remembers the tab being left for. Switching to the variable
        /// tab redisplays the definition. Nothing runs while the entry is being shown.
        /// </summary>
        private void tabControlVariable_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.IsDefinitionFaulty(true);
                this.tabIndexVariableLast = this.tabControlVariable.SelectedIndex;
                if (this.tabControlVariable.SelectedIndex == this.tabControlVariable.TabPages.IndexOf(this.tabPageVariableVariable)) {
                    this.EntryUpdateShowVariable(EntryParts.Definition, true, false);
                }
            }
        }

        /// <summary>
        /// Size and location changes of the bottom panel both resize the arithmetic control, so it
        /// keeps following the panel.
        /// </summary>
        private void panelVVBottom_SizeChanged(object sender, EventArgs e) {
            this.UCArithmeticSize();
        }

        private void panelVVBottom_LocationChanged(object sender, EventArgs e) {
            this.UCArithmeticSize();
        }

        /// <summary>
        /// No InEntryShow guard here, because EntryUpdateVariable checks that flag itself.
        /// </summary>
        private void textBoxVariableName_TextChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.Name, null);
        }

        /// <summary>
        /// A new answer type can change which fields apply, so the entry is redisplayed and focus
        /// is put back on the combo box afterwards.
        /// </summary>
        private void comboBoxVariableResponseType_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.EntryUpdateVariable(EntryParts.AnswerType, null);
                this.EntryUpdateShowVariable(EntryParts.ClassicAuto, true, false);
                this.comboBoxVariableResponseType.Focus();
            }
        }

        /// <summary>
        /// All four check boxes send UseForSample, because that case in EntryUpdateVariable reads
        /// every one of them. A click on any of them saves all four flags.
        /// </summary>
        private void checkBoxVariableSample_CheckedChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.UseForSample, null);
        }

        private void checkBoxVariableQuota_CheckedChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.UseForSample, null);
        }

        private void checkBoxIgnoreCase_CheckedChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.UseForSample, null);
        }

        private void checkBoxAllowForward_CheckedChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.UseForSample, null);
        }

        /// <summary>
        /// Toggling storage can assign or clear a data location, so the entry is redisplayed. The
        /// location box gets focus only when storage was switched on.
        /// </summary>
        private void checkBoxDataLocation_CheckedChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.EntryUpdateVariable(EntryParts.Location, null);
                this.EntryUpdateShowVariable(EntryParts.ClassicAuto, true, false);
                if (this.checkBoxDataLocation.Checked) {
                    this.textBoxDataLocation.Focus();
                }
            }
        }

        /// <summary>
        /// Width and repeats both go through the Lengths part, which reads both boxes and resets
        /// locations only if a value really changed.
        /// </summary>
        private void textBoxWidth_TextChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.EntryUpdateVariable(EntryParts.Lengths, null);
            }
        }

        private void textBoxRepeats_TextChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.EntryUpdateVariable(EntryParts.Lengths, null);
            }
        }

        private void textBoxDecimalPlaces_TextChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.EntryUpdateVariable(EntryParts.DecimalPlaces, null);
            }
        }

        /// <summary>
        /// Acts only once the box holds a whole number from 1 up. The caret and selection are saved
        /// and restored around the update and redisplay, so typing continues where it was.
        /// </summary>
        private void textBoxDataLocation_TextChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow && CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxDataLocation, false, 1, int.MaxValue)) {
                int selectionStart = this.textBoxDataLocation.SelectionStart;
                int selectionLength = this.textBoxDataLocation.SelectionLength;
                this.EntryUpdateVariable(EntryParts.Location, null);
                this.EntryUpdateShowVariable(EntryParts.ClassicAuto, true, false);
                this.textBoxDataLocation.Focus();
                this.textBoxDataLocation.SelectionStart = selectionStart;
                this.textBoxDataLocation.SelectionLength = selectionLength;
            }
        }

        private void textBoxVariableText_TextChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.Text, null);
        }

        /// <summary>
        /// Records the selection in the short response list and redisplays the definition.
        /// </summary>
        private void listViewVariableResponses_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.GetVResponsesSelectedFront();
                this.EntryUpdateShowVariable(EntryParts.Definition, false, false);
            }
        }

        /// <summary>
        /// A double click redisplays the definition with the last flag set, unlike the plain
        /// selection change.
        /// </summary>
        private void listViewVariableResponses_DoubleClick(object sender, EventArgs e) {
            this.GetVResponsesSelectedFront();
            this.EntryUpdateShowVariable(EntryParts.Definition, false, true);
        }

        /// <summary>
        /// Refuses the drop by default. A copy is offered for a single dragged filter entry, or for
        /// a dragged entry collection that holds at least one filter.
        /// </summary>
        private void listViewFiltersApplied_DragEnter(object sender, DragEventArgs dea) {
            dea.Effect = DragDropEffects.None;
            if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString())) {
                dea.Effect = DragDropEffects.Copy;
            }
            else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString())) {
                EntryCollection entryCollection = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString());
                bool flag = false;
                foreach (Entry current in entryCollection) {
                    if (current.EntryType == EntryTypes.Filter) {
                        flag = true;
                        break;
                    }
                }
                if (flag) {
                    dea.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Each dropped filter is added to the entry's applied filters as a base filter by its
        /// name, between AddFilterStart and AddFilterEnd.
        /// </summary>
        private void listViewFiltersApplied_DragDrop(object sender, DragEventArgs dea) {
            try {
                if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString())) {
                    this.AddFilterStart();
                    FilterEntry textItem = (FilterEntry)dea.Data.GetData(typeof(FilterEntry).ToString());
                    BaseFilter baseFilter = new BaseFilter(FilterTypes.Filter, textItem.Name);
                    this.eui.euib.VeShowing.FiltersApplied.AddBase(baseFilter);
                    this.AddFilterEnd();
                }
                else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString())) {
                    // For a collection, entries that are not filters are skipped. AddFilterEnd
                    // runs only when at least one filter was added.
                    this.AddFilterStart();
                    EntryCollection entryCollection = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString());
                    bool flag = false;
                    foreach (Entry current in entryCollection) {
                        if (current.EntryType == EntryTypes.Filter) {
                            FilterEntry filterEntry = (FilterEntry)current;
                            BaseFilter baseFilter2 = new BaseFilter(FilterTypes.Filter, filterEntry.Name);
                            this.eui.euib.VeShowing.FiltersApplied.AddBase(baseFilter2);
                            flag = true;
                        }
                    }
                    if (flag) {
                        this.AddFilterEnd();
                    }
                }
            }
            catch (Exception exception1) {
                MessageBox.Show(exception1.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Cut copies first and deletes only when the copy reports success, so a failed copy never
        /// loses the selected filters.
        /// </summary>
        private void toolBarFiltersApplied_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            if (e.Button == this.toolBarButtonAFQuestion) {
                this.AddFilterApplication(FiltersAppliedImages.Question);
            }
            else if (e.Button == this.toolBarButtonAFNotQuestion) {
                this.AddFilterApplication(FiltersAppliedImages.NotQuestion);
            }
            else if (e.Button == this.toolBarButtonAFSelectAll) {
                this.FilterApplicationSelectAll();
            }
            else if (e.Button == this.toolBarButtonAFCut) {
                if (this.FilterApplicationCopy()) {
                    this.FilterApplicationDelete();
                }
            }
            else if (e.Button == this.toolBarButtonAFCopy) {
                this.FilterApplicationCopy();
            }
            else if (e.Button == this.toolBarButtonAFPaste) {
                this.FilterApplicationPaste();
            }
        }

        private void menuContextVFAdd_Click(object sender, EventArgs e) {
            this.AddFilterApplication(FiltersAppliedImages.Question);
        }

        private void menuContextVFSelectAll_Click(object sender, EventArgs e) {
            this.FilterApplicationSelectAll();
        }

        private void menuContextVFCut_Click(object sender, EventArgs e) {
            if (this.FilterApplicationCopy()) {
                this.FilterApplicationDelete();
            }
        }

        private void menuContextVFCopy_Click(object sender, EventArgs e) {
            this.FilterApplicationCopy();
        }

        private void menuContextVFPaste_Click(object sender, EventArgs e) {
            this.FilterApplicationPaste();
        }

        private void menuContextVFDelete_Click(object sender, EventArgs e) {
            this.FilterApplicationDelete();
        }

        /// <summary>
        /// The selection change of the applied filters list is handled with no action.
        /// </summary>
        private void listViewFiltersApplied_SelectedIndexChanged(object sender, EventArgs e) {
        }

        private void textBoxBaseText_TextChanged(object sender, EventArgs e) {
            this.EntryUpdateVariable(EntryParts.BaseText, null);
        }

        /// <summary>
        /// Sends each response toolbar button to its helper. Insert and paste pass true for the
        /// before position and false for the after position.
        /// </summary>
        private void toolBarVariableResponses_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            if (e.Button == this.toolBarButtonVRAdd) {
                this.VResponsesAdd();
            }
            else if (e.Button == this.toolBarButtonVRIns) {
                this.VResponseInsert(false);
            }
            else if (e.Button == this.toolBarButtonVRInsBefore) {
                this.VResponseInsert(true);
            }
            else if (e.Button == this.toolBarButtonVRReverse) {
                this.VResponsesReverse();
            }
            else if (e.Button == this.toolBarButtonVRSelectAll) {
                this.VResponseSelectAll();
            }
            else if (e.Button == this.toolBarButtonVRCut) {
                // As with filters, cut deletes the selected responses only after VResponsesCopy
                // returns true.
                if (this.VResponsesCopy()) {
                    this.VResponsesDelete();
                }
            }
            else if (e.Button == this.toolBarButtonVRCopy) {
                this.VResponsesCopy();
            }
            else if (e.Button == this.toolBarButtonVRPaste) {
                this.VResponsesPaste(false);
            }
            else if (e.Button == this.toolBarButtonVRFirst) {
                this.VResponseFirst();
            }
            else if (e.Button == this.toolBarButtonVRPrevious) {
                this.VResponsePrevious();
            }
            else if (e.Button == this.toolBarButtonVRNext) {
                this.VResponseNext();
            }
            else if (e.Button == this.toolBarButtonVRLast) {
                this.VResponseLast();
            }
            else if (e.Button == this.toolBarButtonVRMoveUp) {
                this.VResponseMoveUp();
            }
            else if (e.Button == this.toolBarButtonVRMoveDown) {
                this.VResponseMoveDown();
            }
        }

        /// <summary>
        /// Validates the current definition before the selection moves, then loads the newly
        /// selected responses and shows the active one.
        /// </summary>
        private void listViewVariableResponsesFull_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.eui.euib.InEntryShow) {
                this.IsDefinitionFaulty(true);
                this.GetVResponsesSelected(true, false, false);
                this.EntryUpdateShowVResponse();
            }
        }

        private void menuContextVRInsertBefore_Click(object sender, EventArgs e) {
            this.VResponseInsert(true);
        }

        private void menuContextVRInsertAfter_Click(object sender, EventArgs e) {
            this.VResponseInsert(false);
        }

        private void menuContextVRSelectAll_Click(object sender, EventArgs e) {
            this.VResponseSelectAll();
        }

        private void menuContextVRCut_Click(object sender, EventArgs e) {
            if (this.VResponsesCopy()) {
                this.VResponsesDelete();
            }
        }

        private void menuContextVRCopy_Click(object sender, EventArgs e) {
            this.VResponsesCopy();
        }

        private void menuContextVRDelete_Click(object sender, EventArgs e) {
            this.VResponsesDelete();
        }

        private void menuContextVRPasteBefore_Click(object sender, EventArgs e) {
            this.VResponsesPaste(true);
        }

        private void menuContextVRPasteAfter_Click(object sender, EventArgs e) {
            this.VResponsesPaste(false);
        }

        /// <summary>
        /// Writes one part of the shown variable from its control and then refreshes everything
        /// that depends on it. It does nothing while the entry is being shown or when no variable
        /// is shown. Any exception is caught and reported in a message box, so a failed update
        /// never escapes into the event that called it.
        /// </summary>
        internal void EntryUpdateVariable(EntryParts entryPart, object ObjectChanged = null) {
            if (!this.eui.euib.InEntryShow && this.eui.euib.VeShowing != null) {
                try {
                    // The entry is marked changed and an undo copy is kept before any field is
                    // written, so undo restores the value held before this edit.
                    this.eui.euib.ChangedThisEntry = true;
                    if (Entry.EntryPartIsResponseOne(entryPart)) {
                        // For parts that belong to a single response, the entry remembers which
                        // response was active when it changed.
                        this.eui.euib.VeShowing.ResponseThatChanged = this.eui.euib.ResponseActive;
                    }
                    this.eui.euib.VeShowing.KeepForUndo(entryPart);
                    int num;
                    switch (entryPart) {
                        case EntryParts.AnswerType:
                            // The combo's zero-based index is shifted by one into the answer type
                            // value. Index 0 maps to value 1.
                            this.eui.euib.VeShowing.AnswerType = (AnswerType)(short)(this.comboBoxVariableResponseType.SelectedIndex + 1);
                            break;
                        case EntryParts.Location: {
                            var veShowing = this.eui.euib.VeShowing;
                            // The old storage flag is kept so the code can tell whether storage
                            // was just switched on or off.
                            bool storeInData = veShowing.StoreInData;
                            veShowing.StoreInData = this.checkBoxDataLocation.Checked;
                            // An entry that is not stored in the data keeps no location.
                            if (!veShowing.StoreInData) {
                                veShowing.DataLocation = 0;
                            }
                            // When storage is switched on and no location is set, the entry takes
                            // the first free location after the last one used. Width and repeats
                            // are then sized from the answer type.
                            if (!storeInData && veShowing.StoreInData && veShowing.DataLocation == 0) {
                                int num2 = this.pdMain.Pdp.LocationLastUsed() + 1;
                                this.pdMain.Pdp.NextFreeDataLocation(1, ref num2);
                                veShowing.DataLocation = num2;
                                switch (veShowing.AnswerType) {
                                    case AnswerType.ReadBeforeInterview: {
                                        if (veShowing.ResponseList == null) {
                                            veShowing.DataWidth = 1;
                                            break;
                                        }
                                        // The width fits the response count's digits: 12 responses
                                        // give "12", width 2. With no response list the width is
                                        // 1.
                                        veShowing.DataWidth = veShowing.ResponseList.Count.ToString().Length;
                                        break;
                                    }
                                    case AnswerType.ReadAfterInterview: {
                                        if (veShowing.ResponseList == null) {
                                            veShowing.DataWidth = 1;
                                            // With no response list, a default of width 1 and 9
                                            // repeats is used.
                                            veShowing.DataRepeats = 9;
                                            break;
                                        }
                                        veShowing.DataWidth = veShowing.ResponseList.Count.ToString().Length;
                                        // One repeat is kept per response. Outside card format,
                                        // repeats are capped at 100.
                                        veShowing.DataRepeats = veShowing.ResponseList.Count;
                                        if (!this.pdMain.Pdp.CardDataFormat) {
                                            if (veShowing.DataRepeats > 100) {
                                                veShowing.DataRepeats = 100;
                                            }
                                        }
                                        else {
                                            // In card format, the repeats must fit the space after
                                            // the card end. Record length 80, card end 10 and
                                            // width 2 allow 70 / 2 = 35 repeats.
                                            int num3 = this.pdMain.Pdp.RecordLength - this.pdMain.Pdp.LocationCardEnd;
                                            if (veShowing.DataRepeats > num3 / veShowing.DataWidth) {
                                                veShowing.DataRepeats = num3 / veShowing.DataWidth;
                                            }
                                        }
                                        break;
                                    }
                                    case AnswerType.OpenDate: {
                                        veShowing.DataWidth = 15;
                                        break;
                                    }
                                    case AnswerType.OpenDateTime: {
                                        veShowing.DataWidth = 9;
                                        break;
                                    }
                                }
                            }
                            // Switching storage on or off moves this entry's space in the data, so
                            // locations are recalculated from the entry's last known base.
                            if (storeInData != this.eui.euib.VeShowing.StoreInData) {
                                this.pdMain.Pdp.EntryLocsReset(this.eui.euib.EntryShowing, this.eui.euib.EliShowing.LastKnownBase1);
                            }
                            // A valid number typed in the enabled location box that differs from
                            // the entry's current location becomes the new location, and locations
                            // are recalculated.
                            if (this.eui.euib.VeShowing.StoreInData && this.textBoxDataLocation.Enabled && CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxDataLocation, false, 1, int.MaxValue, out num, false) && num != this.eui.euib.EntryShowing.DataLocation) {
                                this.eui.euib.EntryShowing.DataLocation = num;
                                this.pdMain.Pdp.EntryLocsReset(this.eui.euib.EntryShowing, this.eui.euib.EliShowing.LastKnownBase1);
                            }
                            break;
                        }
                        case EntryParts.DecimalPlaces:
                            // Decimal places are accepted from 1 up to two less than the data
                            // width. A width of 6 allows at most 4.
                            if (this.textBoxDecimalPlaces.Enabled && CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxDecimalPlaces, true, 1, this.eui.euib.VeShowing.DataWidth - 2, out num, false) && num != this.eui.euib.VeShowing.DecimalPlaces) {
                                this.eui.euib.VeShowing.DecimalPlaces = num;
                            }
                            break;
                        // Filters and definition leave at once, after the changed flag and undo
                        // copy. The row, tab, enable and change refreshes below are skipped.
                        case EntryParts.FiltersApplied:
                        case EntryParts.Definition:
                            return;
                        case EntryParts.BaseText:
                            // A base text creates the applied filters block when there is none. An
                            // empty text clears it, and the block is dropped when no base filters
                            // remain.
                            if (this.textBoxBaseText.Text.Length > 0) {
                                if (this.eui.euib.VeShowing.FiltersApplied == null) {
                                    this.eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock();
                                }
                                this.eui.euib.VeShowing.FiltersApplied.BaseText = this.textBoxBaseText.Text;
                            }
                            else if (this.eui.euib.VeShowing.FiltersApplied != null) {
                                this.eui.euib.VeShowing.FiltersApplied.BaseText = null;
                                if (this.eui.euib.VeShowing.FiltersApplied.BaseCount == 0) {
                                    this.eui.euib.VeShowing.FiltersApplied = null;
                                }
                            }
                            break;
                        case EntryParts.UseForSample:
                            this.eui.euib.VeShowing.AllowForward = this.checkBoxAllowForward.Checked;
                            this.eui.euib.VeShowing.UseForSample = this.checkBoxVariableSample.Checked;
                            // For a dialler project using the BlaiseCAWI socket, a sample variable
                            // must also be a quota variable. Checking the quota box raises its
                            // CheckedChanged, which runs this part again before the flags below
                            // are read.
                            if (this.pdMain.Pdp.NeedsDialler && this.pdMain.Pdp.SocketToUse == SocketCATI.BlaiseCAWI && this.eui.euib.VeShowing.UseForSample) {
                                this.checkBoxVariableQuota.Checked = true;
                            }
                            this.eui.euib.VeShowing.UseForQuota = this.checkBoxVariableQuota.Checked;
                            this.eui.euib.VeShowing.IgnoreCase = this.checkBoxIgnoreCase.Checked;
                            break;
                        case EntryParts.Name:
                            // A read-only name box is never written back.
                            if (this.textBoxVariableName.ReadOnly) {
                                break;
                            }
                            // Illegal characters are removed one at a time. Each removal before
                            // the caret moves the caret back one place: removing index 2 of five
                            // characters with the caret at 5 leaves the caret at 4.
                            if (this.textBoxVariableName.Text.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0) {
                                int selectionStart = this.textBoxVariableName.SelectionStart;
                                string text = this.textBoxVariableName.Text;
                                while (true) {
                                    int num4 = text.IndexOfAny(EntryConstants.IllegalCharsInNames);
                                    if (num4 < 0) {
                                        break;
                                    }
                                    text = text.Remove(num4, 1);
                                    if (num4 < selectionStart) {
                                        selectionStart--;
                                    }
                                }
                                // InEntryShow is raised around the write-back so the TextChanged
                                // it fires returns at once instead of re-entering this method.
                                this.eui.euib.InEntryShow = true;
                                this.textBoxVariableName.Text = text;
                                this.textBoxVariableName.SelectionStart = selectionStart;
                                this.eui.euib.InEntryShow = false;
                            }
                            // The name and, below, the text are echoed in the form's status bar.
                            this.eui.euib.VeShowing.Name = this.textBoxVariableName.Text;
                            this.eui.statusBarPanelName.Text = this.eui.euib.VeShowing.Name;
                            break;
                        case EntryParts.Lengths: {
                            bool lengthsChanged = false;
                            // Width is checked against the minimum and maximum classic width for
                            // the variable and applied before repeats are read. The repeats limit
                            // is therefore taken after any width change.
                            if (this.textBoxWidth.Enabled && CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxWidth, false, this.eui.euib.VeShowing.GetMinWidthClassic(), this.eui.euib.VeShowing.GetMaxWidthClassic(), out num, false) && num != this.eui.euib.VeShowing.DataWidth) {
                                this.eui.euib.VeShowing.DataWidth = num;
                                lengthsChanged = true;
                            }
                            if (this.textBoxRepeats.Enabled && CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRepeats, false, 1, this.eui.euib.VeShowing.GetMaxRepeatsClassic(), out num, false) && num != this.eui.euib.VeShowing.DataRepeats) {
                                this.eui.euib.VeShowing.DataRepeats = num;
                                lengthsChanged = true;
                            }
                            // Locations are recalculated only when width or repeats actually
                            // changed.
                            if (lengthsChanged) {
                                this.pdMain.Pdp.EntryLocsReset(this.eui.euib.VeShowing, this.eui.euib.EliShowing.LastKnownBase1);
                            }
                            break;
                        }
                        case EntryParts.Text:
                            this.eui.euib.VeShowing.Text = this.textBoxVariableText.Text;
                            this.eui.statusBarPanelText.Text = this.eui.euib.VeShowing.Text;
                            break;
                    }
                    // For a response part, the selected row is redrawn in the full list in the
                    // highlight colour and in the short list, and both lists are invalidated so
                    // the edit shows at once.
                    if (Entry.EntryPartIsResponseOne(entryPart)) {
                        this.SetResponseLine((VariableResponse)this.eui.euib.ResponseActive, this.lviResponseSelected);
                        foreach (ListViewItem.ListViewSubItem listViewSubItem2 in this.lviResponseSelected.SubItems) {
                            listViewSubItem2.BackColor = HandleProjectSettings.GetColorHighlight(this.mainClass.psMain);
                        }
                        this.listViewVariableResponsesFull.Invalidate(true);
                        this.SetResponseLineFront((VariableResponse)this.eui.euib.ResponseActive, this.lviResponseSelectedFront);
                        this.listViewVariableResponses.Invalidate(true);
                    }
                    // Tab images, form button enables and the project's change notice are
                    // refreshed last, after the entry holds its new value.
                    this.TabsVariableImages(entryPart);
                    ((FormEntryUpdate)this.eui.formOwner).EntryUpdateSetEnables();
                    CompanionTools.EntryHasBeenChanged(this.pdMain, this.eui.formOwner, this.eui.euib.VeShowing);
                }
                catch (Exception exception1) {
                    MessageBox.Show(exception1.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
    }
}
