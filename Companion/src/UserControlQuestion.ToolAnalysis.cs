/*
 * Moves the selection through a question's responses, renumbers them, and keeps two response tool
 * windows in step with the selected responses. The two ...Set methods read every response in
 * rcSelected and fold their flags into one CheckState per setting in the shared eui.tra or eui.tri
 * object, then push that object to eui.formTRA or eui.formTRI through NewSettings. After the fold,
 * Checked or Unchecked means every selected response agrees and Indeterminate means they differ.
 * QuestionToolResponseAnalysisChanged works the other way: it writes the analysis tool's Checked
 * and Unchecked states back onto the selected responses and leaves Indeterminate settings alone.
 * For a selection of several responses it first replaces the selected objects with clones, and it
 * reports a change through CompanionTools.EntryHasBeenChanged only when a value really differed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// ResponseNext
        /// </summary>
        internal void ResponseNext()
        {
            // The responses tab is brought to the front first, even when there is no response list
            // to move through.
            tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
            // Without a response list nothing is moved, but GetResponsesSelected still runs at the
            // end.
            if (eui.euib.QeShowing.ResponseList != null)
            {
                // An empty full list view leaves the selection as it is.
                if (listViewQuestionResponsesFull.Items.Count > 0)
                {
                    // default to end of list
                    int iSelect = listViewQuestionResponsesFull.Items.Count - 1;
                    // if already SELECTED any, go there
                    if (listViewQuestionResponsesFull.SelectedIndices.Count > 0)
                    {
                        // The next item is one past the last entry in SelectedIndices. With 5
                        // items and items 1 and 2 selected, item 3 is chosen. With item 4
                        // selected, 5 is clamped back to 4, so the selection stays on the final
                        // item instead of wrapping or going out of range.
                        iSelect = listViewQuestionResponsesFull.SelectedIndices[listViewQuestionResponsesFull.SelectedIndices.Count - 1] + 1; // always use last selected
                        if (iSelect >= listViewQuestionResponsesFull.Items.Count)
                            iSelect = listViewQuestionResponsesFull.Items.Count - 1;
                    }
                    // The earlier selection, which may hold several items, is cleared so that only
                    // iSelect ends up selected.
                    ClearResponsesSelected(true);
                    listViewQuestionResponsesFull.Items[iSelect].Selected = true;
                    // EnsureVisible scrolls the list view so the newly selected item is in view.
                    listViewQuestionResponsesFull.EnsureVisible(iSelect);
                }
            }
            // This call runs on every path, including those that moved nothing, so the
            // selection-based state is always taken again from the list view.
            GetResponsesSelected(true, true);
        }
        /// <summary>
        /// ResponseLast
        /// </summary>
        internal void ResponseLast()
        {
            tabControlQuestion.SelectedIndex = tabControlQuestion.TabPages.IndexOf(tabPageQuestionResponses);
            // Unlike ResponseNext, the clearing call runs before the list checks, so it happens
            // even when the list is missing or empty.
            ClearResponsesSelected(true);
            if (eui.euib.QeShowing.ResponseList != null)
            {
                // The count comes from listViewQuestionResponses, not from the full list view that
                // is checked in ResponseNext.
                if (listViewQuestionResponses.Items.Count > 0)
                {
                    // The index is the last position of listViewQuestionResponses, and it is
                    // selected and scrolled to in listViewQuestionResponsesFull on the next two
                    // lines.
                    int iSelect = listViewQuestionResponses.Items.Count - 1;
                    listViewQuestionResponsesFull.Items[iSelect].Selected = true;
                    listViewQuestionResponsesFull.EnsureVisible(iSelect);
                }
            }
            GetResponsesSelected(true, true);
        }
        /// <summary>
        /// ResponsesStartAtZero
        /// </summary>
        /// <param name="ZeroIsSet"></param>
        internal void ResponsesStartAtZero(bool ZeroIsSet)
        {
            // The flag is stored first, so the key allocation, the redisplay and the change report
            // that follow all run after the question carries the new value. Only Pdp.UseAllDigits
            // is passed to the allocation.
            eui.euib.QeShowing.ZeroStart = ZeroIsSet;
            // change response numbers to match
            this.eui.euib.QeShowing.AllocateResponseKeys(this.Pdp.UseAllDigits);
            // The whole entry (EntryParts.All) is redisplayed, because the new numbering can touch
            // every response shown.
            EntryUpdateShowQuestion(EntryParts.All, true, false);
            // The change is reported each time, even when ZeroIsSet equals the value the question
            // already had.
            CompanionTools.EntryHasBeenChanged(pdMain, this.eui.formOwner, this.eui.euib.QeShowing);
        }
        /// <summary>
        /// ResponsesTidy
        /// </summary>
        internal void ResponsesTidy()
        {
            // DictResponseTexts is cleared before the list checks, so a question with no responses
            // loses it too.
            this.eui.euib.QeShowing.DictResponseTexts = null;

            if (eui.euib.QeShowing.ResponseList != null)
            {
                if (eui.euib.QeShowing.ResponseList.Count > 0)
                {
                    // The order is response numbers first, then keys, then, for columnar data
                    // only, the response data locations. All three work on the question being
                    // shown.
                    eui.euib.QeShowing.AllocateResponseNumbers();
                    this.eui.euib.QeShowing.AllocateResponseKeys(this.Pdp.UseAllDigits);

                    // InputDataAllocate Columns...
                    if (Pdp.DataLocationTreatment == DataLocationTreatments.Columnar)
                        Pdp.AllocateResponseLocations(this.eui.euib.QeShowing);
                }
            }
            // Both tool windows are refreshed on every path, including when the list is null or
            // empty, so they show whatever rcSelected now holds.
            QuestionToolResponseInputSet();
            QuestionToolResponseAnalysisSet();
        }
        /// <summary>
        /// QuestionToolResponseAnalysisSet
        /// </summary>
        internal void QuestionToolResponseAnalysisSet()
        {
            // Any exception is shown in a message box instead of reaching the caller. A failure
            // part way through can leave tra half filled and NewSettings not called.
            try
            {
                // When the analysis window is not present, nothing runs and the shared eui.tra is
                // left untouched.
                if (this.eui.formTRA != null)
                {
                    ToolResponseAnalysis tra = this.eui.tra;

                    // ClearAll runs before any check on QeShowing or rcSelected. With no question
                    // or no selection, the window therefore receives a cleared tra.
                    tra.ClearAll();
                    // bDifferent starts false and becomes true once the first response has seeded
                    // every field. Every later response is folded against that seed.
                    bool bDifferent = false;

                    if (this.eui.euib.QeShowing != null)
                    {
                        if (rcSelected != null)
                        {
                            tra.isInUse = true;
                            // With an empty rcSelected, howMany is 0 and the loop does nothing, so
                            // tra keeps its cleared states apart from the three fields set here.
                            tra.howMany = rcSelected.Count;
                            tra.sAppliesTo = this.eui.euib.QeShowing.Name;
                            // scoreStart becomes true once two different score texts have been
                            // seen. After that, text comparison stops and sScoreAsText stays null
                            // for the rest of the loop.
                            bool scoreStart = false;
                            foreach (QuestionResponse QR in rcSelected)
                            {
                                if (!bDifferent)
                                {
                                    // ResponseAppliesTo is taken from the first response in
                                    // rcSelected only.
                                    tra.ResponseAppliesTo = QR.ResponseNumber;
                                    // A null and an empty ScoreAsText both count as having no
                                    // score.
                                    if (QR.ScoreAsText != null && QR.ScoreAsText.Length > 0)
                                    {
                                        tra.csScore = System.Windows.Forms.CheckState.Checked;
                                        tra.sScoreAsText = QR.ScoreAsText;
                                    }
                                    else
                                    {
                                        tra.csScore = System.Windows.Forms.CheckState.Unchecked;
                                        tra.sScoreAsText = null;
                                    }

                                    if (QR.Suppress)
                                        tra.csSuppress = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csSuppress = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.ZeroSuppress)
                                        tra.csZero = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csZero = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.RankBegin)
                                        tra.csRankStart = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csRankStart = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.RankEnd)
                                        tra.csRankFinish = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csRankFinish = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.PageThrow)
                                        tra.csNewPage = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csNewPage = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.BaseForFollowing)
                                        tra.csBase = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csBase = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.NoFigures)
                                        tra.csNoFigures = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csNoFigures = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.Sum)
                                        tra.csSum = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csSum = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.Ignore)
                                        tra.csIgnore = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tra.csIgnore = System.Windows.Forms.CheckState.Unchecked;

                                    // From here on, every further response goes to the else
                                    // branch, which only moves states towards Indeterminate.
                                    bDifferent = true;
                                }
                                else
                                {
                                    // shared corrected - 20131122 move on if already decided pick
                                    if (QR.ScoreAsText != null && QR.ScoreAsText.Length > 0)
                                    {
                                        // A scored response that follows unscored ones turns
                                        // Unchecked into Indeterminate. An unscored response that
                                        // follows scored ones turns Checked into Indeterminate.
                                        // Texts none, "5", "5" end as Indeterminate with
                                        // sScoreAsText "5". Texts "5", "5", "7" end as
                                        // Indeterminate with null.
                                        if (tra.csScore == System.Windows.Forms.CheckState.Unchecked)
                                            tra.csScore = System.Windows.Forms.CheckState.Indeterminate;
                                        if (!scoreStart)
                                        {
                                            // compare
                                            if (tra.sScoreAsText == null)
                                            {
                                                // No candidate text is held yet, which happens when
                                                // earlier responses had no score, so this response's
                                                // text becomes the one to compare against.
                                                tra.sScoreAsText = QR.ScoreAsText;

                                            }
                                            else if (string.Compare(QR.ScoreAsText, tra.sScoreAsText, true) != 0)
                                            {
                                                // The comparison ignores case, so "High" and "high"
                                                // count as the same score and leave the state
                                                // Checked.
                                                tra.csScore = System.Windows.Forms.CheckState.Indeterminate;
                                                tra.sScoreAsText = null;
                                                scoreStart = true;
                                            }
                                        }
                                    }
                                    else if (tra.csScore == System.Windows.Forms.CheckState.Checked)
                                        tra.csScore = System.Windows.Forms.CheckState.Indeterminate;

                                    // Every flag below follows the same rule. A Checked or
                                    // Unchecked state becomes Indeterminate as soon as one
                                    // response disagrees, and Indeterminate never changes back
                                    // because neither test matches it. Suppress values true,
                                    // false, true give Checked, then Indeterminate, then still
                                    // Indeterminate.
                                    if (tra.csSuppress == System.Windows.Forms.CheckState.Checked && !QR.Suppress)
                                        tra.csSuppress = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csSuppress == System.Windows.Forms.CheckState.Unchecked && QR.Suppress)
                                        tra.csSuppress = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csZero == System.Windows.Forms.CheckState.Checked && !QR.ZeroSuppress)
                                        tra.csZero = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csZero == System.Windows.Forms.CheckState.Unchecked && QR.ZeroSuppress)
                                        tra.csZero = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csRankStart == System.Windows.Forms.CheckState.Checked && !QR.RankBegin)
                                        tra.csRankStart = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csRankStart == System.Windows.Forms.CheckState.Unchecked && QR.RankBegin)
                                        tra.csRankStart = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csRankFinish == System.Windows.Forms.CheckState.Checked && !QR.RankEnd)
                                        tra.csRankFinish = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csRankFinish == System.Windows.Forms.CheckState.Unchecked && QR.RankEnd)
                                        tra.csRankFinish = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csNewPage == System.Windows.Forms.CheckState.Checked && !QR.PageThrow)
                                        tra.csNewPage = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csNewPage == System.Windows.Forms.CheckState.Unchecked && QR.PageThrow)
                                        tra.csNewPage = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csBase == System.Windows.Forms.CheckState.Checked && !QR.BaseForFollowing)
                                        tra.csBase = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csBase == System.Windows.Forms.CheckState.Unchecked && QR.BaseForFollowing)
                                        tra.csBase = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csNoFigures == System.Windows.Forms.CheckState.Checked && !QR.NoFigures)
                                        tra.csNoFigures = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csNoFigures == System.Windows.Forms.CheckState.Unchecked && QR.NoFigures)
                                        tra.csNoFigures = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csSum == System.Windows.Forms.CheckState.Checked && !QR.Sum)
                                        tra.csSum = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csSum == System.Windows.Forms.CheckState.Unchecked && QR.Sum)
                                        tra.csSum = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tra.csIgnore == System.Windows.Forms.CheckState.Checked && !QR.Ignore)
                                        tra.csIgnore = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tra.csIgnore == System.Windows.Forms.CheckState.Unchecked && QR.Ignore)
                                        tra.csIgnore = System.Windows.Forms.CheckState.Indeterminate;
                                }
                            }
                        }
                    }
                    // NewSettings is called whenever formTRA exists, including when there is no
                    // question or no selection, in which case it receives the cleared tra.
                    this.eui.formTRA.NewSettings(this.eui.tra);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// QuestionToolResponseAnalysisChanged
        /// </summary>
        /// <param name="tra"></param>
        internal void QuestionToolResponseAnalysisChanged(ToolResponseAnalysis tra)
        {
            // Exceptions are shown in a message box. By then some responses may already be cloned
            // or changed, and the EntryHasBeenChanged report at the end is skipped.
            try
            {
                // With no selection nothing is written and no change is reported.
                if (rcSelected != null)
                {
                    //     gather / clone if needs be, in the custom list control order | set new flags using current values
                    //     show result

                    bool bChanges = false;

                    // With one response, only the entry part linked to the change is updated:
                    // TermFull for a score change and Information for a settings change. Any other
                    // wcLast value updates nothing here.
                    if (rcSelected.Count == 1)
                    {
                        if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                            EntryUpdateQuestion(EntryParts.TermFull, null);
                        else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                            EntryUpdateQuestion(EntryParts.Information, null);
                    }
                    else if (rcSelected.Count > 1)
                    {
                        // just in case never changed
                        EntryUpdateQuestion(EntryParts.All, null);
                        // check go along responses - if the actual response is not located 
                        // then have to clone
                        for (int rIndex = 0; rIndex < eui.euib.QeShowing.ResponseList.Count; ++rIndex)
                        {
                            // Responses are matched by reference, not by value. This takes one
                            // pass over the selection for each entry in ResponseList.
                            for (int rcIndex = 0; rcIndex < rcSelected.Count; ++rcIndex)
                            {
                                // A selected response that is the same object as a list entry is
                                // replaced in both lists by its Clone, so the edits below land on
                                // the clone. Selected responses not found in ResponseList are
                                // edited in place. A single selection skips this step and edits
                                // the original object.
                                if (object.ReferenceEquals(rcSelected[rcIndex], eui.euib.QeShowing.ResponseList[rIndex]))
                                {
                                    // previously shared
                                    rcSelected[rcIndex] = rcSelected[rcIndex].Clone();
                                    eui.euib.QeShowing.ResponseList[rIndex] = rcSelected[rcIndex];
                                }
                            }
                        }
                    }

                    // Each call applies only one kind of change, chosen by wcLast. The states of
                    // the other kind in tra are ignored.
                    if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Score)
                    {
                        foreach (QuestionResponse QR in rcSelected)
                        {
                            // compare
                            string sTxt = QR.ScoreAsText;

                            // Checked writes the tool's text to every selected response. bChanges
                            // uses a case-sensitive compare, so a change of letter case alone
                            // counts as a change here, although the fold in
                            // QuestionToolResponseAnalysisSet ignores case.
                            if (tra.csScore == System.Windows.Forms.CheckState.Checked)
                            {
                                QR.ScoreAsText = tra.sScoreAsText;
                                if (string.Compare(QR.ScoreAsText, sTxt) != 0)
                                    bChanges = true;
                            }
                            else if (tra.csScore == System.Windows.Forms.CheckState.Unchecked)
                            {
                                // Unchecked removes the score. Only a response that had non-empty
                                // text counts as changed. Indeterminate skips both branches and
                                // keeps each response's own score.
                                QR.ScoreAsText = null;
                                if (sTxt != null && sTxt.Length > 0)
                                    bChanges = true;
                            }
                            // if Indeterminate not applied
                        }
                        // The redisplay runs whether or not anything changed: TermFull for one
                        // response, the whole entry for several.
                        if (rcSelected.Count == 1)
                            EntryUpdateShowQuestion(EntryParts.TermFull, true, false);
                        else if (rcSelected.Count > 1)
                            EntryUpdateShowQuestion(EntryParts.All, true, false);
                    }
                    else if (tra.wcLast == ToolResponseAnalysis.WhatChanged.Settings)
                    {
                        // rfWas is captured before any setter runs, so the comparison at the end
                        // of each pass sees the flags as they were.
                        foreach (QuestionResponse QR in rcSelected)
                        {
                            // compare
                            ResponseFlags rfWas = QR.FlagsResponse;

                            // Each flag follows a three-way rule: Checked sets it, Unchecked
                            // clears it, and Indeterminate leaves the response's own value. A
                            // mixed selection therefore keeps its mix unless the user picks a
                            // definite state for that flag.
                            if (tra.csSuppress == System.Windows.Forms.CheckState.Checked)
                                QR.Suppress = true;
                            else if (tra.csSuppress == System.Windows.Forms.CheckState.Unchecked)
                                QR.Suppress = false;

                            if (tra.csZero == System.Windows.Forms.CheckState.Checked)
                                QR.ZeroSuppress = true;
                            else if (tra.csZero == System.Windows.Forms.CheckState.Unchecked)
                                QR.ZeroSuppress = false;

                            if (tra.csRankStart == System.Windows.Forms.CheckState.Checked)
                                QR.RankBegin = true;
                            else if (tra.csRankStart == System.Windows.Forms.CheckState.Unchecked)
                                QR.RankBegin = false;

                            if (tra.csRankFinish == System.Windows.Forms.CheckState.Checked)
                                QR.RankEnd = true;
                            else if (tra.csRankFinish == System.Windows.Forms.CheckState.Unchecked)
                                QR.RankEnd = false;

                            if (tra.csNewPage == System.Windows.Forms.CheckState.Checked)
                                QR.PageThrow = true;
                            else if (tra.csNewPage == System.Windows.Forms.CheckState.Unchecked)
                                QR.PageThrow = false;

                            if (tra.csBase == System.Windows.Forms.CheckState.Checked)
                                QR.BaseForFollowing = true;
                            else if (tra.csBase == System.Windows.Forms.CheckState.Unchecked)
                                QR.BaseForFollowing = false;

                            if (tra.csNoFigures == System.Windows.Forms.CheckState.Checked)
                                QR.NoFigures = true;
                            else if (tra.csNoFigures == System.Windows.Forms.CheckState.Unchecked)
                                QR.NoFigures = false;

                            if (tra.csSum == System.Windows.Forms.CheckState.Checked)
                                QR.Sum = true;
                            else if (tra.csSum == System.Windows.Forms.CheckState.Unchecked)
                                QR.Sum = false;

                            if (tra.csIgnore == System.Windows.Forms.CheckState.Checked)
                                QR.Ignore = true;
                            else if (tra.csIgnore == System.Windows.Forms.CheckState.Unchecked)
                                QR.Ignore = false;

                            // A change is judged only by comparing FlagsResponse with rfWas. The
                            // individual flag values are not compared one by one.
                            if (QR.FlagsResponse != rfWas)
                                bChanges = true;
                        }
                        // The redisplay uses Information for one response and the whole entry for
                        // several, whether or not bChanges was set.
                        if (rcSelected.Count == 1)
                            EntryUpdateShowQuestion(EntryParts.Information, true, false);
                        else if (rcSelected.Count > 1)
                            EntryUpdateShowQuestion(EntryParts.All, true, false);
                    }
                    // The entry is reported as changed only when some score text or flag value
                    // really differed. The redisplay above ran either way.
                    if (bChanges)
                        CompanionTools.EntryHasBeenChanged(this.pdMain, eui.formOwner, eui.euib.QeShowing);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// QuestionToolResponseInputSet
        /// </summary>
        internal void QuestionToolResponseInputSet()
        {
            // Errors are shown in a message box as in the analysis method. The input window may
            // then not receive NewSettings.
            try
            {
                // When the input window is not present, nothing runs and eui.tri is left
                // untouched.
                if (this.eui.formTRI != null)
                {
                    ToolResponseInput tri = this.eui.tri;
                    // ClearAll runs before the QeShowing and rcSelected checks, so without a
                    // question or a selection the window receives a cleared tri.
                    tri.ClearAll();
                    // bFilterType marks that the first response has seeded tri. bBaseFilter and
                    // bRoutingType stop the filter and routing comparisons after their first
                    // mismatch.
                    bool bFilterType = false;
                    bool bBaseFilter = false;
                    bool bRoutingType = false;
                    if (this.eui.euib.QeShowing != null)
                    {
                        if (rcSelected != null)
                        {
                            tri.isInUse = true;
                            tri.howMany = rcSelected.Count;
                            tri.sAppliesTo = this.eui.euib.QeShowing.Name;

                            foreach (QuestionResponse QR in rcSelected)
                            {
                                if (!bFilterType)
                                {
                                    // ResponseAppliesTo is taken from the first response in
                                    // rcSelected only.
                                    tri.ResponseAppliesTo = QR.ResponseNumber;
                                    if (QR.SingleOnly)
                                        tri.csSingle = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csSingle = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.FixedPosition)
                                        tri.csFixed = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csFixed = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.IgnoreFilter)
                                        tri.csIgnore = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csIgnore = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.RejectEmbedded)
                                        tri.csEmbedded = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csEmbedded = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.SuspendInput)
                                        tri.csSuspend = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csSuspend = System.Windows.Forms.CheckState.Unchecked;

                                    if (QR.RefuseInput)
                                        tri.csRefuse = System.Windows.Forms.CheckState.Checked;
                                    else
                                        tri.csRefuse = System.Windows.Forms.CheckState.Unchecked;

                                    // A filter counts only when BaseFilter exists and its
                                    // FilterType is FilterTypes.BaseFilter. Any other filter
                                    // object is treated as no filter.
                                    if (QR.BaseFilter != null && QR.BaseFilter.FilterType == FilterTypes.BaseFilter)
                                    {
                                        tri.csFilter = System.Windows.Forms.CheckState.Checked;
                                        tri.bfResponse = QR.BaseFilter;
                                    }
                                    else
                                        tri.csFilter = System.Windows.Forms.CheckState.Unchecked;

                                    // Routing counts only when RoutingAfter exists and its type is
                                    // not RoutingTypes.None.
                                    if (QR.RoutingAfter != null && QR.RoutingAfter.RoutingType != RoutingTypes.None)
                                    {
                                        tri.csRouting = System.Windows.Forms.CheckState.Checked;
                                        tri.rabResponse = QR.RoutingAfter;
                                    }
                                    else
                                        tri.csRouting = System.Windows.Forms.CheckState.Unchecked;
                                    // From here on, every further response goes to the else
                                    // branch.
                                    bFilterType = true;
                                }
                                else
                                {
                                    // shared corrected - 20131122 move on if already decided pick
                                    if (tri.csSingle == System.Windows.Forms.CheckState.Checked && !QR.SingleOnly)
                                        tri.csSingle = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csSingle == System.Windows.Forms.CheckState.Unchecked && QR.SingleOnly)
                                        tri.csSingle = System.Windows.Forms.CheckState.Indeterminate;

                                    // The six flags from csSingle to csRefuse use the same fold as
                                    // the analysis tool: one disagreeing response makes the state
                                    // Indeterminate, and it stays so.
                                    if (tri.csFixed == System.Windows.Forms.CheckState.Checked && !QR.FixedPosition)
                                        tri.csFixed = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csFixed == System.Windows.Forms.CheckState.Unchecked && QR.FixedPosition)
                                        tri.csFixed = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tri.csIgnore == System.Windows.Forms.CheckState.Checked && !QR.IgnoreFilter)
                                        tri.csIgnore = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csIgnore == System.Windows.Forms.CheckState.Unchecked && QR.IgnoreFilter)
                                        tri.csIgnore = System.Windows.Forms.CheckState.Indeterminate;
                                    
                                    if (tri.csEmbedded == System.Windows.Forms.CheckState.Checked && !QR.RejectEmbedded)
                                        tri.csEmbedded = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csEmbedded == System.Windows.Forms.CheckState.Unchecked && QR.RejectEmbedded)
                                        tri.csEmbedded = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tri.csSuspend == System.Windows.Forms.CheckState.Checked && !QR.SuspendInput)
                                        tri.csSuspend = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csSuspend == System.Windows.Forms.CheckState.Unchecked && QR.SuspendInput)
                                        tri.csSuspend = System.Windows.Forms.CheckState.Indeterminate;

                                    if (tri.csRefuse == System.Windows.Forms.CheckState.Checked && !QR.RefuseInput)
                                        tri.csRefuse = System.Windows.Forms.CheckState.Indeterminate;
                                    else if (tri.csRefuse == System.Windows.Forms.CheckState.Unchecked && QR.RefuseInput)
                                        tri.csRefuse = System.Windows.Forms.CheckState.Indeterminate;

                                    // Filters are folded the same way as score texts, with
                                    // BaseName compared case-insensitively. Names "Main" and
                                    // "main" keep the state Checked. "Main" and "Other" give
                                    // Indeterminate, bfResponse null, and no further comparison.
                                    if (QR.BaseFilter != null && QR.BaseFilter.FilterType == FilterTypes.BaseFilter)
                                    {
                                        // An Unchecked state followed by a filtered response
                                        // becomes Indeterminate. If no filter is held yet, this
                                        // response's filter becomes the one to compare against.
                                        if (tri.csFilter == System.Windows.Forms.CheckState.Unchecked)
                                            tri.csFilter = System.Windows.Forms.CheckState.Indeterminate;
                                        if (!bBaseFilter)
                                        {
                                            // compare
                                            if (tri.bfResponse == null)
                                            {
                                                tri.bfResponse = QR.BaseFilter;

                                            }
                                            else if (string.Compare(QR.BaseFilter.BaseName, tri.bfResponse.BaseName, true) != 0)
                                            {
                                                tri.csFilter = System.Windows.Forms.CheckState.Indeterminate;
                                                tri.bfResponse = null;
                                                bBaseFilter = true;
                                            }
                                        }
                                    }
                                    else if (tri.csFilter == System.Windows.Forms.CheckState.Checked)
                                        tri.csFilter = System.Windows.Forms.CheckState.Indeterminate;

                                    // Routing is folded like filters, but the comparison starts
                                    // with RoutingType. Different types give Indeterminate,
                                    // rabResponse null, and no further comparison.
                                    if (QR.RoutingAfter != null && QR.RoutingAfter.RoutingType != RoutingTypes.None)
                                    {
                                        if (tri.csRouting == System.Windows.Forms.CheckState.Unchecked)
                                            tri.csRouting = System.Windows.Forms.CheckState.Indeterminate;
                                        if (!bRoutingType)
                                        {
                                            // compare
                                            if (tri.rabResponse == null)
                                            {
                                                tri.rabResponse = QR.RoutingAfter;

                                            }
                                            else if (QR.RoutingAfter.RoutingType != tri.rabResponse.RoutingType)
                                            {
                                                tri.csRouting = System.Windows.Forms.CheckState.Indeterminate;
                                                tri.rabResponse = null;
                                                bRoutingType = true;
                                            }
                                            else if (QR.RoutingAfter.RoutingType == RoutingTypes.AllSkip)
                                            {
                                                // For AllSkip, the same type is not enough:
                                                // RoutingText must also match, ignoring case.
                                                if (string.Compare(QR.RoutingAfter.RoutingText, tri.rabResponse.RoutingText, true) != 0)
                                                {
                                                    tri.csRouting = System.Windows.Forms.CheckState.Indeterminate;
                                                    tri.rabResponse = null;
                                                    bRoutingType = true;
                                                }
                                            }
                                            else if (QR.RoutingAfter.RoutingType == RoutingTypes.NamedBranch)
                                            {
                                                // For NamedBranch, RoutingText is compared the same
                                                // way. "Q5" and "q5" keep the state Checked, while
                                                // "Q5" and "Q7" give Indeterminate. For any other
                                                // type, a matching type alone counts as the same
                                                // routing.
                                                if (string.Compare(QR.RoutingAfter.RoutingText, tri.rabResponse.RoutingText, true) != 0)
                                                {
                                                    tri.csRouting = System.Windows.Forms.CheckState.Indeterminate;
                                                    tri.rabResponse = null;
                                                    bRoutingType = true;
                                                }
                                            }
                                        }
                                    }
                                    else if (tri.csRouting == System.Windows.Forms.CheckState.Checked)
                                        tri.csRouting = System.Windows.Forms.CheckState.Indeterminate;
                                }
                            }
                        }
                    }
                    // NewSettings is called whenever formTRI exists, including when there is no
                    // question or no selection.
                    this.eui.formTRI.NewSettings(this.eui.tri);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
