/*
 * Pushes edits made in the response-input tool onto the responses selected in the shown question.
 * It then redraws the matching part of the question entry, and marks the entry as changed when a
 * value really differed. QuestionToolResponseInputChanged reads from the tool which part changed
 * (settings, filter or routing) and writes it to each selected response. How many responses are
 * selected decides whether the single-response part or the group part is refreshed. The remaining
 * helpers read and set the question name and text boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlQuestion : UserControl
    {
        /// <summary>
        /// Does nothing when rcSelected is null. With an empty selection the loops run zero times,
        /// no part is redrawn and bnChanged stays false, so the entry is not marked changed.
        /// </summary>
        internal void QuestionToolResponseInputChanged(ToolResponseInput tri)
        {
            try
            {
                if (rcSelected != null)
                {
                    bool bnChanged = false;

                    // With one response selected, only the entry part for the kind of change named
                    // by wcLast is updated before the new values are written.
                    if (rcSelected.Count == 1)
                    {
                        if (tri.wcLast == ToolResponseInput.WhatChanged.Settings)
                        {
                            EntryUpdateQuestion(EntryParts.ResponseFlags, null);
                        }
                        else if (tri.wcLast == ToolResponseInput.WhatChanged.Filter)
                        {
                            EntryUpdateQuestion(EntryParts.QuestionResponseFilter, null);
                        }
                        else if (tri.wcLast == ToolResponseInput.WhatChanged.Routing)
                        {
                            EntryUpdateQuestion(EntryParts.QuestionResponseRouting, null);
                        }
                    }
                    else if (rcSelected.Count > 1)
                    {   // these number of as group checkstates, when checked or unchecked apply to each response within a selected group
                        // The group part is updated once, whatever kind of change came in.
                        EntryUpdateQuestion(EntryParts.ResponseGroup, null);

                        // Every selected response that matches an item of the shown question's
                        // ResponseList by == is replaced in both lists by its clone. The edits
                        // below then land on the same new object in both places.
                        for (int j = 0; j < eui.euib.QeShowing.ResponseList.Count; j++)
                        {
                            for (int i = 0; i < rcSelected.Count; i++)
                            {
                                if (rcSelected[i] == eui.euib.QeShowing.ResponseList[j])
                                {   // check since clone might be required
                                    rcSelected[i] = rcSelected[i].Clone();
                                    eui.euib.QeShowing.ResponseList[j] = rcSelected[i];
                                }
                            }
                        }
                    }


                    if (tri.wcLast == ToolResponseInput.WhatChanged.Settings)
                    {
                        // The selection is cast to List<Response>, and the foreach casts each item
                        // to QuestionResponse.
                        foreach (QuestionResponse qrSel in (List<Response>)rcSelected)
                        {
                            // Holds the flags as they were before the edits. Comparing them with
                            // FlagsResponse at the end of the loop sets bnChanged only when some
                            // flag actually differs.
                            ResponseFlags rfTemp = qrSel.FlagsResponse;

                            // Indeterminate leaves the property untouched, so a group with mixed
                            // values keeps them. For example, with SingleOnly true on one response
                            // and false on another, an indeterminate csSingle leaves both as they
                            // were.
                            if (tri.csSingle == CheckState.Checked)
                                qrSel.SingleOnly = true;
                            else if (tri.csSingle == CheckState.Unchecked)
                                qrSel.SingleOnly = false;

                            if (tri.csFixed == CheckState.Checked)
                                qrSel.FixedPosition = true;
                            else if (tri.csFixed == CheckState.Unchecked)
                                qrSel.FixedPosition = false;

                            if (tri.csIgnore == CheckState.Checked)
                                qrSel.IgnoreFilter = true;
                            else if (tri.csIgnore == CheckState.Unchecked)
                                qrSel.IgnoreFilter = false;

                            // Checking embedded also clears RejectSupplemental, so this path never
                            // leaves both rejections set. Unchecking it leaves RejectSupplemental
                            // as it is.
                            if (tri.csEmbedded == CheckState.Checked)
                            {
                                qrSel.RejectSupplemental = false;
                                qrSel.RejectEmbedded = true;
                            }
                            else if (tri.csEmbedded == CheckState.Unchecked)
                                qrSel.RejectEmbedded = false;

                            if (tri.csSuspend == CheckState.Checked)
                                qrSel.SuspendInput = true;
                            else if (tri.csSuspend == CheckState.Unchecked)
                                qrSel.SuspendInput = false;

                            if (tri.csRefuse == CheckState.Checked)
                                qrSel.RefuseInput = true;
                            else if (tri.csRefuse == CheckState.Unchecked)
                                qrSel.RefuseInput = false;


                            if (qrSel.FlagsResponse != rfTemp)
                                bnChanged = true;
                        }


                        // One response redraws its flags part; several redraw the group part.
                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.ResponseFlags, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.ResponseGroup, true, false);
                        }
                    }
                    else if (tri.wcLast == ToolResponseInput.WhatChanged.Filter)
                    {
                        foreach (QuestionResponse qrSel in (List<Response>)rcSelected)
                        {
                            // A filter is applied only when the box is checked and the tool holds
                            // a filter. It counts as a change when the response had none or the
                            // BaseName differs by a case-sensitive compare. The clone is stored
                            // even when the names match.
                            if(tri.csFilter == CheckState.Checked && tri.bfResponse != null)
                            {
                                if(qrSel.BaseFilter == null || string.Compare(qrSel.BaseFilter.BaseName,tri.bfResponse.BaseName,false) != 0)
                                    bnChanged = true;
                                qrSel.BaseFilter = tri.bfResponse.Clone();
                            }

                            // Unchecked removes any filter. An indeterminate box leaves each
                            // response's filter as it was.
                            if (tri.csFilter == CheckState.Unchecked)
                            {
                                if (qrSel.BaseFilter != null)
                                    bnChanged = true;
                                qrSel.BaseFilter = null;
                            }
                        }


                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.QuestionResponseFilter, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.ResponseGroup, true, false);
                        }
                    }
                    else if (tri.wcLast == ToolResponseInput.WhatChanged.Routing)
                    {
                        foreach (QuestionResponse qrSel in (List<Response>)rcSelected)
                        {
                            // A routing whose type is None is never applied, even when checked.
                            if (tri.csRouting == CheckState.Checked && tri.rabResponse != null && tri.rabResponse.RoutingType != RoutingTypes.None)
                            {
                                // A missing routing or a different type counts as a change. With
                                // the same type, only Response and Closing also compare
                                // RoutingText case-sensitively. For example, two Closing routings
                                // whose texts differ only in case count as changed, while other
                                // same-type routings count as unchanged.
                                if (qrSel.RoutingAfter == null || qrSel.RoutingAfter.RoutingType != tri.rabResponse.RoutingType)
                                    bnChanged = true;
                                else if (tri.rabResponse.RoutingType == RoutingTypes.Response)
                                {
                                    if (string.Compare(qrSel.RoutingAfter.RoutingText, tri.rabResponse.RoutingText, false) != 0)
                                        bnChanged = true;
                                }
                                else if (tri.rabResponse.RoutingType == RoutingTypes.Closing)
                                {
                                    if (string.Compare(qrSel.RoutingAfter.RoutingText, tri.rabResponse.RoutingText, false) != 0)
                                        bnChanged = true;
                                }

                                // The clone replaces the response's routing whether or not a
                                // change was detected.
                                qrSel.RoutingAfter = tri.rabResponse.Clone();
                            }

                            if (tri.csRouting == CheckState.Unchecked)
                            {
                                if (qrSel.RoutingAfter != null)
                                    bnChanged = true;
                                qrSel.RoutingAfter = null;
                            }
                        }


                        if (rcSelected.Count == 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.QuestionResponseRouting, true, false);
                        }
                        else if (rcSelected.Count > 1)
                        {
                            EntryUpdateShowQuestion(EntryParts.ResponseGroup, true, false);
                        }
                    }


                    // The owner is told of the change only when at least one response really
                    // differed, so re-applying identical values does not mark the entry as
                    // changed.
                    if (bnChanged)
                        CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.QeShowing);
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown in an error box titled with the banner text and goes no
                // further.
                MessageBox.Show(ex.Message,AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void SetFocusToName()
        {
            // Select comes before Focus so the name box is both selected and given keyboard focus.
            textBoxQuestionName.Select();
            textBoxQuestionName.Focus();
        }

        internal bool IsNameSet()
        {
            // A name of only whitespace counts as not set.
            if (textBoxQuestionName.Text != null && textBoxQuestionName.Text.Trim().Length > 0)
                return true;
            return false;
        }

        internal void SetName(string NewName)
        {
            textBoxQuestionName.Text = NewName;
        }

        internal bool IsTextSet()
        {
            // Like IsNameSet, text of only whitespace counts as not set.
            if (textBoxQuestionText.Text != null && textBoxQuestionText.Text.Trim().Length > 0)
                return true;
            return false;
        }



        /// <summary>
        /// Backed by Int16, with the default values Empty 0, HasContent 1, Missing 2 and Question
        /// 3.
        /// </summary>
        private enum QuestionTabImages : Int16
        {
            Empty,
            HasContent,
            Missing,
            Question,
        };

    }
}
