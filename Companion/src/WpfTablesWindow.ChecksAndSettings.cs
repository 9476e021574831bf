/*
 * Validates the text typed into the table-definition fields (rows, maximum rows, filter, formats,
 * quantity) against the project data in Pdp and the table shown in tcShowingNow. Each check sets
 * its field's check-button icon and enabled state and returns a TablePartStatus. Other methods
 * apply the overlay, single-column and stats-only toggles to the selected tables, fill the row,
 * column and filter text boxes, and start drag-and-drop of entries or groups. The drag handlers
 * share pointDragEntryStart, dragStartLogged and ecDragged or egcDragged, which a button press
 * sets and a button release clears. Code that writes to controls raises drawingTables or
 * drawingTablesList and afterwards restores its earlier value.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using VeldaTro.Britenix.Portable.Library;
using Microsoft.Win32;

using CL = VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Takes one of three routes: grid tables whose text is not a new grid name, arithmetic
        /// tables whose first table has a positive size, and a general entry lookup that every
        /// other case reaches. entryRow is set only for Yes and GridNameOK. ecGrid is filled only
        /// on the grid route.
        /// </summary>
        TablePartStatus CheckRowsOK(out Entry entryRow, out EntryCollection ecGrid)
        {
            entryRow = null;
            // ecGrid starts as an empty collection, so on the non-grid routes callers get an empty
            // collection rather than null.
            ecGrid   = new EntryCollection();
            string t;
            Entry q;
            t = RowsEntry.Text;
            // A new grid name skips this block and is checked by the general lookup below, where
            // it can yield GridNameOK.
            if (tcShowingNow != null && tcShowingNow.Tct == TableClassicType.Grid &&
                !CheckTablesClass.IsNewGridName(t))
            {
                if (string.IsNullOrWhiteSpace(t))
                {
                    ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                    ButtonRowCheck.IsEnabled   = true;
                    return TablePartStatus.No;
                }
                else
                {
                    List<string> sl;
                    int gridRows;
                    // GetGridRowEntries returns the number of grid rows it found; zero means the
                    // full text matched nothing.
                    if ((gridRows = Library.CreateSTP.GetGridRowEntries(Pdp, t, out ecGrid, out sl)) == 0)
                    {
                        int sp;
                        // On a miss, cut the text at its last '%', '_' or '.' and try again. For
                        // "Q5_3", LastIndexOfAny gives 2 and Substring(0, 2) gives "Q5". Text with
                        // none of these characters is rejected at once.
                        if ((sp = t.LastIndexOfAny(new char[] { '%', '_', '.' })) < 0)
                        {
                            ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                            return TablePartStatus.No;
                        }
                        t = t.Substring(0, sp);
                        // The flag is raised around the write back into RowsEntry and then
                        // restored to its earlier value rather than cleared, so an outer caller
                        // that had already set it keeps it set.
                        bool df = drawingTables;
                        drawingTables = true;
                        RowsEntry.Text = t;
                        drawingTables = df;
                        // There is only one retry: "Q5_3_1" is cut to "Q5_3" and no further.
                        gridRows = Library.CreateSTP.GetGridRowEntries(Pdp, t, out ecGrid, out sl);
                    }
                    if (gridRows > 0)
                    {
                        ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        // A grid success leaves entryRow null; the rows come back through ecGrid.
                        return TablePartStatus.SpecialOK;
                    }
                    else
                    {
                        ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                        ButtonRowCheck.IsEnabled   = true;                
                        return TablePartStatus.No;
                    }
                }  //  else next 9.22
            }  //  if grid 9.22
            else 
            if (tcShowingNow != null && tcShowingNow.IsArithmetic)
            {
                int siz, sis;
                SizeOfFirstTableInArith(tcShowingNow.TacArithmetic, out siz, out sis);
                if (sis > 0)
                {
                    q = Pdp.FindEntry(t);
                    // The row entry must have list responses and exactly sis of them. With sis =
                    // 5, an entry with 5 list responses gives Yes and one with 4 gives No.
                    if (q != null && q.HasResponseFromList && q.NumberOfResponses() == sis)
                    {
                        ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        ButtonRowCheck.IsEnabled   = false;
                        entryRow = q;
                        return TablePartStatus.Yes;
                    }
                    else
                    {
                        ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                        ButtonRowCheck.IsEnabled = true;
                        return TablePartStatus.No;
                    }
                }
            }

            // Besides ordinary tables, a grid table with a new grid name and an arithmetic table
            // with sis <= 0 arrive here. Empty text is not an error, so the icon is cleared and
            // there is nothing to check.
            if (string.IsNullOrWhiteSpace(t))
            {
                ButtonRowCheckImage.Source = null;
                ButtonRowCheck.IsEnabled   = false;            
                return TablePartStatus.None;
            }
            else
            if (String.Compare(t, AllTexts.INF_List_Varies) == 0)
            {
                ButtonRowCheckImage.Source = null;
                ButtonRowCheck.IsEnabled = false; 
                return TablePartStatus.Varies;
            }
            else
            {
                q = Pdp.FindEntry(t);
                if (q != null)
                {
                    // A row entry is accepted if it has list responses, has value responses, or
                    // has the Table answer type.
                    if (q.HasResponseFromList || q.HasResponseAsValue || 
                        q.AnswerType == AnswerType.Table)
                    {
                        ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        ButtonRowCheck.IsEnabled = false;
                        entryRow = q;
                        // The same accepted entry is reported as GridNameOK rather than Yes when
                        // its name is a new grid name.
                        if (CheckTablesClass.IsNewGridName(t))
                        {
                            return TablePartStatus.GridNameOK;
                        }
                        else
                        {
                            return TablePartStatus.Yes;
                        }
                    }
                }
                // Reached both when no entry has this name and when the entry has none of the
                // accepted answer kinds.
                ButtonRowCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                ButtonRowCheck.IsEnabled = true;
                return TablePartStatus.No;
            }
        }
        /// <summary>
        /// max is reset to 0, but a parsed non-positive value is left in it. For "-3", TryParse
        /// succeeds with max = -3, the test max &gt; 0 fails, and the result is No with max still
        /// -3.
        /// </summary>
        TablePartStatus CheckMaxRowsOK(out int max)
        {
            max = 0;
            try
            {
                string strMax = MaxRows.Text;
                // An empty field gives None when no table is shown, when the row is not a value or
                // text, or when the table is stats only. Only a value or text row outside
                // stats-only mode turns an empty field into No.
                if (string.IsNullOrWhiteSpace(strMax))
                {
                    if (tcShowingNow == null || tcShowingNow.IsRowAValueOrText == false)
                    {
                        ButtonMaxRowsImage.Source = null;
                        ButtonMaxRows.IsEnabled = false; 
                        return TablePartStatus.None;
                    }
                    else
                    if (tcShowingNow != null && tcShowingNow.IsStatsOnly)
                    {
                        ButtonMaxRowsImage.Source = null;
                        ButtonMaxRows.IsEnabled = false;
                        return TablePartStatus.None;
                    }
                    else
                    {
                        ButtonMaxRowsImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                        ButtonMaxRows.IsEnabled = true; 
                        return TablePartStatus.No;
                    }
                }
                else
                if (String.Compare(strMax, AllTexts.INF_List_Varies) == 0)
                {
                    ButtonMaxRowsImage.Source = null;
                    ButtonMaxRows.IsEnabled = false;
                    return TablePartStatus.Varies;
                }
                else
                if (int.TryParse(strMax, out max))
                {
                    if (max > 0)
                    {
                        ButtonMaxRowsImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        ButtonMaxRows.IsEnabled = false; 
                        return TablePartStatus.Yes;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown, and the method then ends on the same faulty path
                // as bad input.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Shared ending for a non-positive number, unparsable text and a caught exception.
            ButtonMaxRowsImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
            ButtonMaxRows.IsEnabled = true; 
            return TablePartStatus.No;
        }
        /// <summary>
        /// The filter text is parsed into a DefTestCollection and checked in four passes. The
        /// result is Yes only when the collection's status ends as RefsOK, and then text receives
        /// the definition as turned back into text by Pdp.
        /// </summary>
        TablePartStatus CheckFilterOK(out DefTestCollection dtc, out string text)
        {
            dtc  = null;
            text = "";
            string t;
            t = FilterDef.Text;
            // One log collects the messages from every check pass below.
            EntryLog l = new EntryLog(AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition);
            try
            {
                if (string.IsNullOrWhiteSpace(t))
                {
                    ButtonFilterDefImage.Source = null;
                    ButtonFilterDef.IsEnabled = false;
                    return TablePartStatus.None;
                }
                else
                if (string.Compare(t, AllTexts.INF_List_Varies) == 0)
                {
                    ButtonFilterDefImage.Source = null;
                    ButtonFilterDef.IsEnabled = false;
                    return TablePartStatus.Varies;
                }
                else
                if (t.Trim().Length == 1)
                {
                }
                else
                {
                    dtc = new DefTestCollection(t);
                    // The reference, order and tidy passes run only if the syntax pass produced at
                    // least one test. With zero tests the status check below fails, and the result
                    // is No.
                    CheckFilterClass.CheckBuildFilterSyntax(l, Pdp, "", Pdp.Entries.Count + 1, dtc);
                    if (dtc.Count > 0)
                    {
                        CheckFilterClass.CheckBuildFilterRefs(l, Pdp, "", Pdp.Entries.Count + 1, dtc, Pdp);
                        CheckFilterClass.CheckBuildFilterOrder(l, Pdp, "", Pdp.Entries.Count + 1, false, dtc);
                        CheckFilterClass.CheckBuildFilterTidy(l, Pdp, "", Pdp.Entries.Count + 1, dtc);
                    }
                    // Any status other than RefsOK after the passes gives the faulty ending.
                    if (dtc.DefinitionStatus == DefStatus.RefsOK)
                    {
                        ButtonFilterDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                        ButtonFilterDef.IsEnabled = false;
                        text = Pdp.TestDefinitionToText(dtc);
                        return TablePartStatus.Yes;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            ButtonFilterDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
            ButtonFilterDef.IsEnabled = true; 
            return TablePartStatus.No;
        }
        /// <summary>
        /// The formats text is parsed into a FormatSettingList and checked in the context of the
        /// showing table: the overlay context for overlay tables, the table-cell context otherwise,
        /// and the standard-formats name when no table is shown. The result is Yes only when
        /// FormatStatus is High.
        /// </summary>
        TablePartStatus CheckFormatsOK(out FormatSettingList fsl)
        {
            fsl = null;
            string t;
            t = Formats.Text;
            if (string.IsNullOrWhiteSpace(t))
            {
                ButtonFormatsDefImage.Source = null;
                ButtonFormatsDef.IsEnabled = false;
                return TablePartStatus.None;
            }
            else
            if (string.Compare(t, AllTexts.INF_List_Varies) == 0)
            {
                ButtonFormatsDefImage.Source = null;
                ButtonFormatsDef.IsEnabled = false;
                return TablePartStatus.Varies;
            }
            // The log is created only after the empty and Varies cases, which need no checking.
            EntryLog l = new EntryLog(AllTexts.INF_Global_Formats, null);
            try
            {
                fsl = new FormatSettingList(t);
                if (tcShowingNow != null)
                {
                    if (tcShowingNow.IsOverlay)
                    {
                        CheckTablesClass.CheckFormats(l, Pdp, strTableShowingName, 
                            TableWhereFormat.TOL_TableOverlay, 0, fsl);
                    }
                    else
                    {
                        CheckTablesClass.CheckFormats(l, Pdp, strTableShowingName, 
                            TableWhereFormat.TET_TableCell, 0, fsl);
                    }
                }
                else
                {
                    CheckTablesClass.CheckFormats(l, Pdp, AllTexts.INF_Formats_Standard, 
                                                  TableWhereFormat.TET_TableCell, 0, fsl);
                }
                if (fsl.FormatStatus == DefStatus.High)
                {
                    ButtonFormatsDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                    ButtonFormatsDef.IsEnabled = false;
                    return TablePartStatus.Yes;
                }
                else
                {
                    ButtonFormatsDefImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                    ButtonFormatsDef.IsEnabled = true;
                    return TablePartStatus.No;
                }
            }
            catch (Exception ex)
            {
                // After an exception the method returns No without changing the icon or button.
                // fsl keeps whatever was assigned before the throw.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                
            }
            return TablePartStatus.No;
        }  //  CheckFormatsOK
        /// <summary>
        /// The Quantity text must name an entry that has value responses. entryWeight is set only
        /// when the result is Yes.
        /// </summary>
        TablePartStatus CheckQuantityOK(out Entry entryWeight)
        {
            entryWeight = null;
            string data;
            data = Quantity.Text;
            if (string.IsNullOrWhiteSpace(data))
            {
                ButtonQuantityCheckImage.Source = null;
                ButtonQuantityCheck.IsEnabled = false;
                return TablePartStatus.None;
            }
            else
            if (string.Compare(data, AllTexts.INF_List_Varies) == 0)
            {
                ButtonQuantityCheckImage.Source = null;
                ButtonQuantityCheck.IsEnabled = false;
                return TablePartStatus.Varies;
            }
            else
            {
                Entry s = Pdp.FindEntry(data);
                if (s != null && s.HasResponseAsValue)
                {
                    ButtonQuantityCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionOK");
                    ButtonQuantityCheck.IsEnabled = false;
                    entryWeight = s;
                    return TablePartStatus.Yes;
                }
                else
                {
                    ButtonQuantityCheckImage.Source = (ImageSource)this.FindResource("ImageDefinitionFaulty");
                    ButtonQuantityCheck.IsEnabled = true;
                    return TablePartStatus.No;
                }
            }
        }  //  CheckQuantityOK
        /// <summary>
        /// A null isSet changes nothing. false gives each selected overlay table a fresh numeric
        /// name from lastTableNumberUsed: with lastTableNumberUsed = 7 and two overlays selected,
        /// they become "8" and "9". true gives each selected table that is neither syntax/special
        /// nor already an overlay the name of the nearest earlier table in tdc.TcList that is not
        /// syntax/special, and strips formats that are not allowed on overlays.
        /// </summary>
        void SetOverlay(bool? isSet)
        {
            if (!isSet.HasValue) return;
            bool isChange = false;      
            if (isSet == false)
            {
                foreach (TableClassic b in TablesListView.SelectedItems)
                {
                    if (b.IsOverlay)
                    {
                        lastTableNumberUsed++;
                        b.StrName = lastTableNumberUsed.ToString();
                        isChange = true;
                    }
                }
            }  //  if FALSE
            else
            if (isSet == true)
            {
                int k;
                string str;
                foreach (TableClassic b in TablesListView.SelectedItems)
                {
                    if (!b.IsSyntaxOrSpecial && !b.IsOverlay)
                    {
                        // The backward search skips syntax/special tables. If the table is first
                        // in the list, or only syntax/special tables precede it, str stays null
                        // and the name is kept, but format removal below still runs.
                        k = tdc.TcList.IndexOf(b);  
                        str = null;
                        for (int i = k - 1; i >= 0; i--)
                        {
                            if (tdc.TcList[i].IsSyntaxOrSpecial == false)
                            {
                                str = (tdc.TcList[i].StrName);
                                break;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            b.StrName = str;  
                            isChange = true;
                        }
                        if (RemovedFormatsOnOverlay(b))
                        {
                            isChange = true;
                        }
                    }
                }  //  foreach
            }  //  if TRUE
            // TablesSetOverlays runs only after a change, and its return value becomes the new
            // lastTableNumberUsed.
            if (isChange)
            {
                lastTableNumberUsed = tdc.TablesSetOverlays();
                ShowTableDetails();
            }
            // RefreshTablesList is called even when nothing changed, with the change flag passed
            // on.
            RefreshTablesList(isChange);
        }  //  SetOverlay
        /// <summary>
        /// Removes every format setting whose FiArray entry, looked up by WhichFormat, is not
        /// allowed on overlays. Returns true if at least one was removed.
        /// </summary>
        bool RemovedFormatsOnOverlay(TableClassic tcChange)
        {
            bool isChanged = false;
            if (tcChange.FsList != null)
            {
                FormatSetting fs;
                while (true)
                {
                    fs = null;
                    // The scan breaks out as soon as it finds one disallowed setting, and the
                    // removal happens after the loop, so FsList is never changed while it is being
                    // enumerated. The outer loop repeats until a full scan finds nothing.
                    foreach (FormatSetting f1 in tcChange.FsList)
                    {
                        if (!Pdp.FiArray[f1.WhichFormat].AllowedOnOverlay)
                        {
                            fs = f1;
                            break;
                        }
                    }
                    if (fs == null) break;
                    tcChange.FsList.Remove(fs);
                    isChanged = true;
                }
                // An emptied list becomes null. Otherwise StrFormatSyntax is rebuilt from the
                // remaining settings so that the stored text matches them.
                if (isChanged)
                {
                    if (tcChange.FsList.Count == 0)
                    {
                        tcChange.FsList = null;
                    }
                    else
                    {
                        tcChange.FsList.StrFormatSyntax = tcChange.FsList.ToString();                    
                    }
                }
            }
            return isChanged;
        }  //  RemovedFormatsOnOverlay
        /// <summary>
        /// Works on tcSelected as filled by SortSelectedTables and returns early if that count is 0
        /// or less. Syntax/special, arithmetic and grid tables are skipped. false clears BankCol to
        /// 0. true always sets BankCol and marks a change, even when the value is unchanged.
        /// </summary>
        void SetSingleColumn(bool? isSet)
        {
            if (!isSet.HasValue) return;
            bool isChange = false;
            int bankCol = 1;
            if ((SortSelectedTables()) <= 0) return;
            foreach (TableClassic tc in tcSelected)
            {
                if (!tc.IsSyntaxOrSpecial && !tc.IsArithmetic && !tc.IsGrid)
                {
                    if (isSet == false)
                    {
                        if (tc.BankCol != 0)
                        {
                            isChange = true;
                            tc.BankCol = 0;
                        }
                    }  //  if FALSE
                    else
                    if (isSet == true)
                    {
                        // Only an overlay that has a column entry and a BankCol of 0 continues
                        // from the table before it in tdc.TcList. Every other table gets 1,
                        // including one that already has a BankCol such as 2.
                        if(tc.EntryCol != null && tc.BankCol == 0)
                        {
                            if (tc.IsOverlay)
                            {
                                int x = tdc.TcList.IndexOf(tc);  
                                // When the overlay is at index 0, bankCol is not reassigned and
                                // keeps the value left by the previous loop pass, or its initial
                                // 1.
                                if (x > 0)
                                {
                                    // The number wraps back to 1 after the column entry's response
                                    // count. If the earlier table has BankCol 3 and there are 3
                                    // responses, 4 > 3 gives 1; if it has BankCol 2, the result is
                                    // 3. If that earlier table was handled earlier in this loop,
                                    // its new BankCol is the one used.
                                    bankCol = tdc.TcList[x - 1].BankCol + 1;
                                    if (bankCol > tc.EntryCol.NumberOfResponses())
                                    {
                                        bankCol = 1;
                                    }
                                }
                            }
                            else
                            {
                                bankCol = 1;
                            }
                        }
                        else
                        {
                            bankCol = 1;
                        }
                        isChange = true;
                        tc.BankCol = bankCol;
                    }  //  if TRUE
                }
            }  //  foreach 
            if (isChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(isChange);
        }  //  SetSingleColumn
        /// <summary>
        /// A table's own column text is shown in scbNormal with the caret restored from
        /// caretColText. Without it, the column entry's text is shown in scbDefault. If there is
        /// neither, the box is emptied and its foreground is left unchanged.
        /// </summary>
        void SetColTextForeground(TableClassic tc)
        {
            bool save = drawingTables;
            drawingTables = true;
            try
            {
                if (string.IsNullOrWhiteSpace(tc.StrColText))
                {
                    if (tc.EntryCol != null)
                    {
                        ColText.Foreground = scbDefault;
                        ColText.Text = tc.EntryCol.Text;
                    }
                    else
                    {
                        ColText.Text = "";
                    }
                }  //  use specific text
                else
                {
                    ColText.Foreground = scbNormal;
                    ColText.Text = tc.StrColText;
                    ColText.CaretIndex = caretColText;
                }
            }
            catch (Exception eTc)
            {
                MessageBox.Show(eTc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawingTables = save;
        }  //  SetColTextForeground
        /// <summary>
        /// Only tables whose row is a value or text are touched. false turns a MaxRows of 0 into
        /// 100. true sets MaxRows to 0, but only when the row is a value, so text rows keep their
        /// limit.
        /// </summary>
        void SetStatsOnly(bool? isSet)
        {
            if (!isSet.HasValue) return;
            bool isChange = false;
            foreach (TableClassic tc in TablesListView.SelectedItems)
            {
                if (tc.IsRowAValueOrText)
                {
                    if (isSet == false)
                    {
                        if (tc.MaxRows == 0)
                        {
                            tc.MaxRows = 100;
                            isChange = true;
                        }
                    }
                    else
                    if (isSet == true)
                    {
                        if (tc.IsRowAValue && tc.MaxRows != 0)
                        {
                            tc.MaxRows = 0;
                            isChange = true;
                        }
                    }
                }  //  if RowAValueOrText
            }
            if (isChange)
            {
                ShowTableDetails();
            }
            RefreshTablesList(isChange);
        }  //  SetStatsOnly
        /// <summary>
        /// Follows the same order as the column text: the table's own row text in scbNormal with
        /// its caret restored, otherwise the row entry's text in scbDefault, otherwise empty.
        /// </summary>
        void SetRowTextForeground(TableClassic tc)
        {
            bool save = drawingTables;
            drawingTables = true;
            try
            {
                if (string.IsNullOrWhiteSpace(tc.StrRowText))
                {
                    if (tc.EntryRow != null)
                    {
                        RowText.Foreground = scbDefault;
                        RowText.Text = tc.EntryRow.Text;
                    }
                    else
                    {
                        RowText.Text = "";
                    }
                }  //  use specific text
                else
                {
                    RowText.Foreground = scbNormal;
                    RowText.Text = tc.StrRowText;
                    RowText.CaretIndex = caretRowText;
                }
            }
            catch (Exception eTc)
            {
                MessageBox.Show(eTc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawingTables = save;
        }  //  SetRowTextForeground
        /// <summary>
        /// The table's own filter text comes first, in scbNormal with caretFilterText restored.
        /// Next comes StrFilterTextUse in scbDefault. If both are blank, the box is emptied.
        /// </summary>
        void SetFilterTextForeground(TableClassic tc)
        {
            bool save = drawingTables;
            drawingTables = true;
            try
            {
                if (!string.IsNullOrWhiteSpace(tc.StrFilterText))
                {
                    FilterText.Foreground = scbNormal;
                    FilterText.Text = tc.StrFilterText;
                    FilterText.CaretIndex = caretFilterText;
                }  //  use specific text
                else
                if (!string.IsNullOrWhiteSpace(tc.StrFilterTextUse))
                {
                    FilterText.Foreground = scbDefault;
                    FilterText.Text = tc.StrFilterTextUse;
                }
                else
                {
                    FilterText.Text = "";
                }
            }
            catch (Exception eTc)
            {
                MessageBox.Show(eTc.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawingTables = save;
        }  //  SetFilterTextForeground

        /// <summary>
        /// Records the press point, arms a drag, and keeps the sorted selection as it stood at the
        /// moment of the press.
        /// </summary>
        void EntriesList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pointDragEntryStart = e.GetPosition(null);
            dragStartLogged = true;
            ecDragged = SortSelectedEntries();
        }
        private void EntriesList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartLogged = false;
            ecDragged = null;
        }
        /// <summary>
        /// A drag starts only while the left button is still held and the pointer has moved beyond
        /// the system minimum distance on either axis. Clearing dragStartLogged afterwards allows
        /// at most one drag per press.
        /// </summary>
        private void EntriesList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition(null);
            Vector diff = pointDragEntryStart - mousePosition;
            if (dragStartLogged && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // A captured selection of two or more entries is dragged as a collection. With
                    // a single selected entry, the entry dragged is the one whose item container
                    // raised the event, found by casting sender to ListViewItem. The data format
                    // name is the type's full name plus ".WPF".
                    if (ecDragged != null && ecDragged.Count > 1)
                    {
                        DataObject dobj = new DataObject(ecDragged.GetType().ToString() + ".WPF", ecDragged);
                        DragDrop.DoDragDrop(EntriesList, dobj, DragDropEffects.Copy);
                    }
                    else
                    if (EntriesList.SelectedItems.Count == 1)
                    {
                        ListViewItem lvi = (ListViewItem)sender;
                        Entry selEntry = ((EntryDataFigures)EntriesList.ItemContainerGenerator.ItemFromContainer(lvi)).Entry;
                        DataObject dobj = new DataObject(selEntry.GetType().ToString() + ".WPF", selEntry);
                        DragDrop.DoDragDrop(EntriesList, dobj, DragDropEffects.Copy);
                    }
                    dragStartLogged = false;
                }
            }
        }  //  Entries - DragDrop
        /// <summary>
        /// A multiple group selection is collected at press time. A single group is resolved later
        /// in the move handler from the item under the pointer.
        /// </summary>
        void GroupsList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pointDragEntryStart = e.GetPosition(null);
            dragStartLogged = true;
            egcDragged = null;
            if (GroupsList.SelectedItems.Count > 1)
            {
                egcDragged = new EntryGroupCollection();
                foreach (EntryGroup eg in GroupsList.SelectedItems)
                {
                    egcDragged.Add(eg);
                }
            }
        }
        private void GroupsList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartLogged = false;
            egcDragged = null;
        }
        private void GroupsList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition(null);
            Vector diff = pointDragEntryStart - mousePosition;
            if (dragStartLogged && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    if (egcDragged == null && GroupsList.SelectedItems.Count == 1)
                    {
                        egcDragged = new EntryGroupCollection();
                        ListViewItem lvi = (ListViewItem)sender;
                        EntryGroup eg = (EntryGroup)GroupsList.ItemContainerGenerator.ItemFromContainer(lvi);
                        egcDragged.Add(eg);
                    }
                    // The dragged groups are expanded into entries, walking Pdp.Entries in order.
                    // An entry is added when any of its groups matches any dragged group by name,
                    // ignoring case, and done stops both inner loops so each entry is added at
                    // most once.
                    if (egcDragged != null)
                    {
                        EntryCollection ec = new EntryCollection();
                        foreach (Entry entry in Pdp.Entries)
                        {
                            bool done = false;
                            if (entry.EntryGroupCollection != null && entry.EntryGroupCollection.Count > 0)
                            {
                                foreach (EntryGroup egs in entry.EntryGroupCollection)
                                {
                                    foreach (EntryGroup egc in egcDragged)
                                    {
                                        if (String.Compare(egc.NameAsString, egs.NameAsString, true) == 0)
                                        {
                                            ec.Add(entry);
                                            done = true;
                                            break;
                                        }
                                    }
                                    if (done) break;
                                }
                            }  //  if EntryGroup not null
                        }
                        DataObject dobj = new DataObject(ec.GetType().ToString() + ".WPF", ec);
                        // The drag source is EntriesList, as in the entry drag, and not
                        // GroupsList.
                        DragDrop.DoDragDrop(EntriesList, dobj, DragDropEffects.Copy);
                        // Only here is dragStartLogged cleared. egcDragged stays set until the
                        // button is released.
                        dragStartLogged = false;
                    }
                }
            }
        }  //  Group - DragDrop     
        /// <summary>
        /// Shows the wait cursor and raises drawingTablesList while it recomputes every table's
        /// filter and overlays and rebinds the list. Afterwards it clears the flag and restores the
        /// previous cursor, whether or not an exception was shown.
        /// </summary>
        void MakeTablesList()
        {
            Cursor cur = this.Cursor;
            this.Cursor = Cursors.Wait;
            drawingTablesList = true;
            try
            {
                SetAllFiltersForCL();
                // Clearing ItemsSource before assigning tdc.TcList again makes the ListView
                // rebuild its items even though the same list object is set back.
                TablesListView.ItemsSource = null;
                lastTableNumberUsed = tdc.TablesSetOverlays();
                if (tdc != null && tdc.TcList != null)
                {
                    TablesListView.ItemsSource = tdc.TcList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawingTablesList = false;
            this.Cursor = cur;
        }  //  MakeTablesList
        /// <summary>
        /// One EntryLog with null captions is shared by every SetFilterForCL call. The flag is
        /// saved and restored rather than cleared, so when MakeTablesList is the caller it stays
        /// raised until MakeTablesList clears it itself.
        /// </summary>
        void SetAllFiltersForCL()
        {
            bool save = drawingTablesList;
            drawingTablesList = true;
            try
            {
                EntryLog l = new EntryLog(null, null);
                foreach (TableClassic tc in tdc.TcList)
                {
                    SetFilterForCL(l, tc, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            drawingTablesList = save;
        }  //  SetAllFiltersForCL
    }  //  WpfTablesWindow
}  //  VeldaTro.Britenix.Program
