/*
 * Applies user edits to the filters and responses of the variable entry being shown: adding,
 * copying, pasting and deleting applied filters, and taking changes made in the response and
 * arithmetic definition editors. Each editing path calls EntryUpdateVariable or KeepForUndo before
 * it changes the entry, then runs BasesTidy where filters changed, redraws the affected part and
 * reports the entry as changed through CompanionTools.EntryHasBeenChanged. The row order in
 * listViewFiltersApplied is taken to match FiltersApplied.BaseList, so list view indices are used
 * directly as list indices. An entry with no applied filters holds null rather than an empty
 * block.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : UserControl
    {
        #region filtersapplied

        /// <summary>
        /// Lets the user pick one entry in a filters-only chooser and appends a Question or
        /// NotQuestion filter keyed by that entry's text; returns false on cancel or on any
        /// exception, whose message is shown.
        /// </summary>
        internal bool AddFilterApplication(FiltersAppliedImages fai)
        {
            try
            {
                FormEntryChoose.EntryChooseTypes srt = FormEntryChoose.EntryChooseTypes.FiltersOnly;
                FormEntryChoose feq = new FormEntryChoose(mainClass, pdMain, srt, eui.euib.VeShowing.Name, eui.euib.VeShowing.Name);
                if (feq.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Runs only after the dialog returns OK, so a cancelled choice leaves the entry
                // untouched.
                AddFilterStart();

                // Takes the first selected row; with no selection this index throws and the catch
                // below reports it and returns false.
                string key = feq.listViewEntryChoose.SelectedItems[0].Text;
                BaseFilter bas = null;
                // Only the two question kinds produce a filter here; fai picks which of them is
                // built.
                if (fai == FiltersAppliedImages.Question)
                {
                    bas = new BaseFilter(FilterTypes.Question, key);
                }
                else if (fai == FiltersAppliedImages.NotQuestion)
                {
                    bas = new BaseFilter(FilterTypes.NotQuestion, key);
                }

                eui.euib.VeShowing.FiltersApplied.AddBase(bas);
                AddFilterEnd();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared opening step for adding filters: EntryUpdateVariable is called while the entry is
        /// still unchanged, then an empty block is created if none exists so AddBase has a target.
        /// </summary>
        private void AddFilterStart()
        {
            EntryUpdateVariable(EntryParts.FiltersApplied, null);
            if (eui.euib.VeShowing.FiltersApplied == null)
            {
                eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock();
            }
        }

        /// <summary>
        /// Shared closing step: tidies the block, redraws the filters part and marks the entry as
        /// changed.
        /// </summary>
        private void AddFilterEnd()
        {
            pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);

            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        internal void FilterApplicationSelectAll()
        {

            foreach (ListViewItem lvi in listViewFiltersApplied.Items)
            {
                lvi.Selected = true;
            }
        }

        /// <summary>
        /// Puts the selected filters on the clipboard; when every row is selected the whole
        /// FiltersAppliedBlock goes out, otherwise clones of the selected filters go out as a
        /// BaseFilterCollection, and FilterApplicationPaste handles each type differently.
        /// </summary>
        internal bool FilterApplicationCopy()
        {
            if (listViewFiltersApplied.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (listViewFiltersApplied.SelectedItems.Count == listViewFiltersApplied.Items.Count)
            {
                return CompanionTools.ClipboardObjectOut(eui.euib.VeShowing.FiltersApplied, General.GetExtraTypes());
            }

            // Clones are copied so the clipboard collection does not share filter objects with the
            // entry.
            BaseFilterCollection filtersApplied = new BaseFilterCollection();

            // Selected indices are used directly as positions in BaseList, which relies on the
            // rows matching the list order.
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                BaseFilter bf = eui.euib.VeShowing.FiltersApplied.BaseList[i].Clone();
                filtersApplied.Add(bf);
            }
            return CompanionTools.ClipboardObjectOut(filtersApplied, General.GetExtraTypes());
        }

        internal void FilterApplicationDelete()
        {
            if (listViewFiltersApplied.SelectedItems.Count == 0)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Called before any removal, as in the other editing paths.
            EntryUpdateVariable(EntryParts.FiltersApplied, null);

            int removeCount = 0;
            // Each removal shifts later items down by one, so the running count is subtracted;
            // with rows 1 and 3 selected, RemoveAt(1) runs first, then RemoveAt(3 - 1 = 2) removes
            // what was originally row 3.
            foreach (int i in listViewFiltersApplied.SelectedIndices)
            {
                eui.euib.VeShowing.FiltersApplied.BaseList.RemoveAt(i - removeCount);
                ++removeCount;
            }

            pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);

            // An emptied block is replaced by null so the entry has no applied filters, matching
            // FilterApplicationDeleteAll.
            if (eui.euib.VeShowing.FiltersApplied.BaseList.Count == 0)
            {
                eui.euib.VeShowing.FiltersApplied = null;
            }

            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        /// <summary>
        /// Pastes either a whole FiltersAppliedBlock or a BaseFilterCollection from the clipboard;
        /// items of type Filter and NotFilter are never taken, and any exception is shown as a
        /// message.
        /// </summary>
        internal void FilterApplicationPaste()
        {
            try
            {
                if (CompanionTools.ClipboardObjectPresent(typeof(FiltersAppliedBlock)))
                {
                    FiltersAppliedBlock flc = (FiltersAppliedBlock)CompanionTools.ClipboardObjectGet(typeof(FiltersAppliedBlock), General.GetExtraTypes());
                    if (flc == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Walks backwards so RemoveAt does not shift the items still to be checked;
                    // e.g. with 3 items, removing index 2 leaves indices 0 and 1 in place.
                    if (flc.BaseCount > 0)
                    {
                        for (int i = flc.BaseCount - 1; i >= 0; i--)
                        {
                            BaseFilter flb = flc.BaseList[i];
                            if ((flb.FilterType == FilterTypes.Filter || flb.FilterType == FilterTypes.NotFilter))
                            {
                                flc.BaseList.RemoveAt(i);
                            }
                        }
                    }

                    // EntryUpdateVariable is called before the entry changes, as in the other
                    // editing paths.
                    EntryUpdateVariable(EntryParts.FiltersApplied, null);

                    // Despite its name, replaceExisting true means the pasted filters are appended
                    // to the existing ones, which happens when the user does not answer Yes;
                    // answering Yes, or having no filters yet, replaces the block with a clone of
                    // the pasted one.
                    bool replaceExisting = false;
                    if (eui.euib.VeShowing.HasFiltersApplied)
                    {
                        if (MessageBox.Show(AllTexts.QUE_Paste_Replace, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        {
                            replaceExisting = true;
                        }
                    }

                    if (replaceExisting)
                    {
                        foreach (BaseFilter filterOut in flc.BaseList)
                        {
                            if (filterOut.FilterType != FilterTypes.Filter && filterOut.FilterType != FilterTypes.NotFilter)
                            {
                                eui.euib.VeShowing.FiltersApplied.AddBase(filterOut);
                            }
                        }
                    }
                    else
                    {
                        eui.euib.VeShowing.FiltersApplied = flc.Clone();
                    }

                    // Tidies whichever result was produced, appended or replaced.
                    pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);

                    EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                else if (CompanionTools.ClipboardObjectPresent(typeof(BaseFilterCollection)))
                {
                    BaseFilterCollection bfc = (BaseFilterCollection)CompanionTools.ClipboardObjectGet(typeof(BaseFilterCollection), General.GetExtraTypes());
                    if (bfc == null)
                    {
                        MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    EntryUpdateVariable(EntryParts.FiltersApplied, null);
                    // Creates the block first so AddBase has a target when the entry had no
                    // filters.
                    if (eui.euib.VeShowing.FiltersApplied == null)
                    {
                        eui.euib.VeShowing.FiltersApplied = new FiltersAppliedBlock();
                    }

                    foreach (BaseFilter filterOut in bfc)
                    {
                        if (filterOut.FilterType != FilterTypes.Filter && filterOut.FilterType != FilterTypes.NotFilter)
                        {
                            eui.euib.VeShowing.FiltersApplied.AddBase(filterOut);
                        }
                    }
                    pdMain.Pdp.Entries.BasesTidy(eui.euib.VeShowing.FiltersApplied);

                    EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
                    CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
                }
                else
                {
                    MessageBox.Show(AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes every applied filter by setting the block to null; with no block at all the user
        /// gets the nothing-selected error instead.
        /// </summary>
        internal void FilterApplicationDeleteAll()
        {
            if (eui.euib.VeShowing.FiltersApplied == null)
            {
                MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            EntryUpdateVariable(EntryParts.FiltersApplied, null);

            eui.euib.VeShowing.FiltersApplied = null;

            EntryUpdateShowVariable(EntryParts.FiltersApplied, true, false);
            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        #endregion
        #region variableresponses

        /// <summary>
        /// Applies a change from the response definition editor to the active response, keeping an
        /// undo snapshot where needed, then redraws that response's row in both response lists.
        /// </summary>
        private void FilterUpdatedDo(FilterWhatChanged fwc)
        {
            // Changes raised while the entry is being shown, or with no entry showing, are
            // ignored.
            if (eui.euib.InEntryShow || eui.euib.VeShowing == null)
            {
                return;
            }

            // Stays 0 if fwc matches none of the three cases, so none of the copy steps below run.
            EntryParts eue = 0;

            if (fwc == FilterWhatChanged.Definition)
            {
                eue = EntryParts.ResponseDefinition;
            }
            else if (fwc == FilterWhatChanged.Text)
            {
                eue = EntryParts.ResponseText;
            }
            else if (fwc == FilterWhatChanged.TextAndDefinition)
            {
                eue = EntryParts.ResponseTextAndDefinition;
            }

            eui.euib.VeShowing.ResponseThatChanged = eui.euib.ResponseActive;
            VariableResponse vr = (VariableResponse)eui.euib.ResponseActive;

            // A snapshot is kept only while the response's definition is Set or None;
            // DefinitionUndoDone then blocks further snapshots for definition edits, while text
            // edits always take one.
            if (vr.dtc.DefinitionStatus == DefStatus.Set || vr.dtc.DefinitionStatus == DefStatus.None)
            {
                if (!eui.euib.DefinitionUndoDone || eue == EntryParts.ResponseText)
                {
                    eui.euib.VeShowing.KeepForUndo(eue);
                    eui.euib.DefinitionUndoDone = true;
                }
            }

            if (eue == EntryParts.ResponseTextAndDefinition || eue == EntryParts.ResponseDefinition)
            {
                // The editor's definition is copied only once it is Set; clearing
                // DefinitionUndoDone lets the next change take a fresh snapshot. E.g. a partial
                // definition keeps the flag true, so later partial edits add no undo steps until a
                // Set definition is copied in.
                if (eui.euib.Dtc.DefinitionStatus == DefStatus.Set)
                {
                    vr.dtc = eui.euib.Dtc.Clone();
                    eui.euib.DefinitionUndoDone = false;
                }
            }

            if (eue == EntryParts.ResponseTextAndDefinition || eue == EntryParts.ResponseText)
            {
                vr.Text = eui.euib.DefinitionText;
            }

            // Redraws the selected row in the full list and paints all its cells in the highlight
            // colour from the project settings.
            SetResponseLine(vr, lviResponseSelected);

            foreach (ListViewItem.ListViewSubItem lvsi in lviResponseSelected.SubItems)
            {
                lvsi.BackColor = HandleProjectSettings.GetColorHighlight(mainClass.psMain);
            }
            listViewVariableResponsesFull.Invalidate(true);

            // The shorter response list shows the same response through its own row, so it is
            // redrawn separately.
            SetResponseLineFront(vr, lviResponseSelectedFront);
            listViewVariableResponses.Invalidate(true);

            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        /// <summary>
        /// Applies a change from the arithmetic editor to the entry itself, following the same undo
        /// and copy rules as FilterUpdatedDo, with an extra case for input flags.
        /// </summary>
        private void ArithMeticUpdatedDo(ArithmeticUpdated au)
        {
            if (eui.euib.InEntryShow || eui.euib.VeShowing == null)
            {
                return;
            }

            // Stays 0 if au.wcLast matches none of the four cases.
            EntryParts eue = 0;

            if (au.wcLast == ArithmeticUpdated.WhatChanged.ArithmeticAndText)
            {
                eue = EntryParts.ArithmeticAndText;
            }
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.Definition)
            {
                eue = EntryParts.ArithmeticDefinition;
            }
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.Text)
            {
                eue = EntryParts.ArithmeticText;
            }
            else if (au.wcLast == ArithmeticUpdated.WhatChanged.InputFlags)
            {
                eue = EntryParts.ArithmeticInputFlags;
            }

            // The snapshot rule looks at the entry's stored arithmetic definition; text edits
            // always take a snapshot, others only when DefinitionUndoDone is false.
            if (eui.euib.VeShowing.dac.DefinitionStatus == DefStatus.Set || eui.euib.VeShowing.dac.DefinitionStatus == DefStatus.None)
            {
                if (!eui.euib.DefinitionUndoDone || eue == EntryParts.ArithmeticText)
                {
                    eui.euib.VeShowing.KeepForUndo(eue);
                    eui.euib.DefinitionUndoDone = true;
                }
            }

            if (eue == EntryParts.ArithmeticAndText || eue == EntryParts.ArithmeticDefinition)
            {
                // Only a Set definition from the editor replaces the stored one, and it is cloned
                // so the entry does not share it with the editor.
                if (eui.euib.Dac.DefinitionStatus == DefStatus.Set)
                {
                    eui.euib.VeShowing.dac = eui.euib.Dac.Clone();
                    eui.euib.DefinitionUndoDone = false;
                }
            }

            if (eue == EntryParts.ArithmeticAndText || eue == EntryParts.ArithmeticText)
            {
                eui.euib.VeShowing.Text = eui.euib.DefinitionText;
            }

            // An input-flags change copies only UndefinedAsZero and leaves the definition and text
            // as they are.
            if (eue == EntryParts.ArithmeticInputFlags)
            {
                eui.euib.VeShowing.UndefinedAsZero = eui.euib.UndefinedAsZero;
            }

            CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.VeShowing);
        }

        #endregion
    }
}
