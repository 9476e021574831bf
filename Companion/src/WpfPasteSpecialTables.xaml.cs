/*
 * Lets the user rename tables taken from the clipboard, and remap the entry names those tables
 * refer to, before they go into the project. The left list holds the pasted tables, renumbered
 * from after the last table number in use. The right list holds each distinct entry name those
 * tables reference through row, column, weight and filter tests. Edits come from the name boxes or
 * from a search-and-replace dialog, and OneChangedLeft and OneChangedRight check them at once. OK
 * re-checks both lists and stays open on any fault; only after both checks pass does UseNewNames
 * write the new names and entries into the pasted tables. ShowingLeft and ShowingRight are raised
 * whenever code fills the boxes, so the text-changed handlers don't treat that as user input.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.Xaml;

using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using VeldaTro.Britenix.Library;


namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfPasteSpecialTables.xaml
    /// </summary>
    public partial class WpfPasteSpecialTables : System.Windows.Window
    {

        /// <summary>
        /// Main program object; here it only owns the non-modal log window that UseNewNames opens.
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// Project access: help calls, the upper-case naming rule, and lookup of entries by name.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;

        // Info about tables and entries
        //
        private readonly ObservableCollection<TableClassic> tcListClip;
        /// <summary>
        /// Tables already in the project; a pasted table's new name is checked against these for
        /// clashes.
        /// </summary>
        private readonly TablesDetailsClassic tdc;
        /// <summary>
        /// Highest table number in use before the paste; CreateLeftList numbers the pasted tables
        /// from the next value.
        /// </summary>
        private readonly int lastTableNumberUsed;

        /// <summary>
        /// Table shown in the left boxes; typed renames are stored on it.
        /// </summary>
        private TableClassic tcWithFocus = null;

        /// <summary>
        /// Distinct entry names gathered from the pasted tables, kept sorted with repeats dropped.
        /// </summary>
        private SortedSet<string> ssNames;
        /// <summary>
        /// One row per name in ssNames, bound to the right list; each row holds an old and a new
        /// entry name.
        /// </summary>
        private ObservableCollection<RightEntryName> renList;


        /// <summary>
        /// Entry row shown in the right boxes; typed renames are stored on it.
        /// </summary>
        private RightEntryName renWithFocus = null;

        // switching events
        //
        private bool ShowingLeft = false;
        /// <summary>
        /// While true, NewNameRight_TextChanged ignores text changes because code is filling the
        /// box; ShowingLeft does the same for NewNameLeft_TextChanged.
        /// </summary>
        private bool ShowingRight = false;


        // block
        //
        private BlockReplaceInfo briLeft = null;
        /// <summary>
        /// Search-and-replace settings, kept per list between openings of the block dialog so the
        /// last search is offered again; each is created on first use with case ignored.
        /// </summary>
        private BlockReplaceInfo briRight = null;


        #region Startup

        /// <summary>
        /// Only stores the inputs and applies the project's general font and size; the lists are
        /// built later in Window_Loaded.
        /// </summary>
        public WpfPasteSpecialTables(
            Companion mainClassIn,
            ProjectSettings psMainIn,
            ProjectDetailsPortable pdpIn,
            TablesDetailsClassic tdcIn,
            ObservableCollection<TableClassic> tcListFromClipIn,
            int lastTableNumberUsedIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;

            Pdp = pdpIn;
            psMain = psMainIn;

            tdc = tdcIn;
            tcListClip = tcListFromClipIn;
            lastTableNumberUsed = lastTableNumberUsedIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }


        /// <summary>
        /// Builds the left list first, which also renumbers the pasted tables, then the right list
        /// of referenced entry names.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CreateLeftList();
            CreateRightList();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }


        /// <summary>
        /// Opens the help topic for this dialog; marking the event handled stops it going further
        /// up the tree.
        /// </summary>
        private void Help_Executed(object sender, RoutedEventArgs rea)
        {
            Pdp.DoHelpCall("paste_special_tables");
            rea.Handled = true;
        }


        /// <summary>
        /// OK closes only when both lists pass validation. The tables' StrName values are changed
        /// only by UseNewNames, which runs after both checks, so a failing check leaves them as
        /// they were and keeps the dialog open.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckLeftList())
            {
                return;
            }
            if (!CheckRightList())
            {
                return;
            }

            // Runs only once both checks have passed; it applies the table renames and the entry
            // remaps.
            UseNewNames();

            // Setting DialogResult to true tells the caller that the paste can go ahead.
            DialogResult = true;
            Close();
        }


        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Reports false; UseNewNames never runs on this path, so no table's StrName is
            // changed.
            DialogResult = false;
            Close();
        }

        #endregion Startup


        #region List of clipped tables
#region Old

        // switching displays
        //
        private void LeftList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears any red fault colour left from the previously shown table.
            NewNameLeft.Foreground = SystemColors.WindowTextBrush;

            int index = LeftList.SelectedIndex;
            if (index >= 0)
            {
                // Blocks NewNameLeft_TextChanged while the boxes are filled below.
                ShowingLeft = true;

                // Previous is enabled from the second row on. Next is enabled up to the last
                // ordinary table that LastIndexInLeft finds, so trailing overlay or syntax tables
                // can't be reached with Next.
                PreviousLeft.IsEnabled = index > 0;
                NextLeft.IsEnabled = index < LastIndexInLeft();

                tcWithFocus = tcListClip[index];
                // Syntax, special and overlay tables are not renamed here: their boxes are cleared
                // and the new-name box is disabled.
                if (tcWithFocus != null && !tcWithFocus.IsSyntaxOrSpecial && !tcWithFocus.IsOverlay)
                {
                    OldLeft.Text = tcWithFocus.StrNameInList;
                    NewNameLeft.Text = tcWithFocus.StrName;
                    NewNameLeft.IsEnabled = true;
                }
                else
                {
                    OldLeft.Text = "";
                    NewNameLeft.Text = "";
                    NewNameLeft.IsEnabled = false;
                }

                ShowingLeft = false;
            }
        }

        private void NewNameLeft_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all the text lets a typed name replace the shown one at once.
            NewNameLeft.SelectAll();
            e.Handled = true;
        }

        private void NewNameLeft_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ShowingLeft)
            {
                // '#' is removed before checking, so typing 'AB#1' is tested as 'AB1'.
                string strNewNameTry = NewNameLeft.Text.Replace("#", string.Empty);
                bool FaultyChars, TooLong, Duplicate;
                // Stores the candidate, with illegal characters removed, in tcWithFocus.StrNewName
                // whatever the outcome; the flags only decide the colour and whether the list
                // redraws.
                OneChangedLeft(false, tcWithFocus, strNewNameTry, out FaultyChars, out TooLong, out Duplicate);
                if (FaultyChars || TooLong || Duplicate)
                {
                    // A faulty name turns red, and the list is not refreshed.
                    NewNameLeft.Foreground = Brushes.Red;
                    return;
                }
                else
                {
                    if (NewNameLeft.Foreground != SystemColors.WindowTextBrush)
                    {
                        NewNameLeft.Foreground = SystemColors.WindowTextBrush;
                    }
                }
                // Redraws the list so its rows show the changed name.
                LeftList.Items.Refresh();
            }
        }

        /// <summary>
        /// Walks back from the selected row to the nearest table that is neither an overlay nor a
        /// syntax or special table. If none qualifies it stops at row 0, whatever that row holds.
        /// Example: row 0 ordinary, row 1 overlay, row 2 selected; the index goes to 1 (skipped),
        /// then to 0 (kept).
        /// </summary>
        private void PreviousLeft_Click(object sender, RoutedEventArgs e)
        {
            int index = LeftList.SelectedIndex;
            if (index >= 0)
            {
                while (index > 0)
                {
                    index--;
                    TableClassic tcIn = tcListClip[index];
                    if (!tcIn.IsOverlay && !tcIn.IsSyntaxOrSpecial)
                    {
                        break;
                    }
                }
                LeftList.SelectedIndex = index;
                // Keeps the newly selected row visible when the list is scrolled.
                LeftList.ScrollIntoView(LeftList.SelectedItem);
            }
        }

        /// <summary>
        /// Walks forward to the next ordinary table, but never past LastIndexInLeft. Example: from
        /// row 2, with row 3 an overlay and row 4 ordinary, row 4 is selected.
        /// </summary>
        private void NextLeft_Click(object sender, RoutedEventArgs e)
        {
            int index = LeftList.SelectedIndex;
            if (index >= 0)
            {
                int lastIndex = LastIndexInLeft();
                while (index < lastIndex)
                {

                    index++;
                    TableClassic tcIn = tcListClip[index];
                    if (!tcIn.IsOverlay && !tcIn.IsSyntaxOrSpecial)
                    {
                        break;
                    }
                }
                LeftList.SelectedIndex = index;
                LeftList.ScrollIntoView(LeftList.SelectedItem);
            }
        }

        /// <summary>
        /// Scans from the end for the last table that is neither an overlay nor a syntax or special
        /// table. With five rows, where rows 3 and 4 are overlays, it returns 2. When no row
        /// qualifies, or the list is empty, it returns 0.
        /// </summary>
        private int LastIndexInLeft()
        {
            int indexLast = 0;

            for (int index = tcListClip.Count - 1; index >= 0; index--)
            {
                indexLast = index;
                TableClassic tc = tcListClip[index];
                if (!(tc.IsOverlay || tc.IsSyntaxOrSpecial))
                {
                    break;
                }
            }
            return indexLast;
        }


        /// <summary>
        /// Applies one search-and-replace to the names of all pasted tables except syntax and
        /// special ones, then shows one warning per fault kind with the number of names it hit.
        /// ShowingLeft is raised for the whole run, and its earlier value is restored on every exit
        /// path.
        /// </summary>
        private void BlockLeft_Click(object sender, RoutedEventArgs e)
        {
            bool ShowingLeftMem = ShowingLeft;
            ShowingLeft = true;
            try
            {
                // The settings persist in briLeft, so the dialog opens with the last search used.
                if (briLeft == null)
                {
                    briLeft = new BlockReplaceInfo();
                    briLeft.IgnoreCase = true;
                }

                WpfBlockReplace wpfBlockReplace = new WpfBlockReplace(Pdp, psMain, briLeft)
                {
                    Owner = Window.GetWindow(this)
                };
                // The block dialog is owned by this window; only a true result goes on to replace.
                bool? bReplace = wpfBlockReplace.ShowDialog();
                // Cancelling the block dialog leaves every name untouched.
                if (bReplace != true)
                {
                    ShowingLeft = ShowingLeftMem;
                    return;
                }

                // settings
                //
                Regex rxSearchText = null;

                // A space or # in a regular-expression search is matched as typed.
                RegexOptions ro = RegexOptions.None;
                if (briLeft.IgnoreCase)
                {
                    ro |= RegexOptions.IgnoreCase;
                }

                // handle the error events while building up the Regexes
                //
                string strSearch = null;
                string strReplace = null;
                try
                {
                    // In regular mode the search and replacement are used as typed, so groups and
                    // substitutions work.
                    if (briLeft.IsRegular)
                    {
                        strSearch = briLeft.StrSearch;
                        strReplace = briLeft.StrReplace;
                    }
                    else
                    {
                        // In plain mode the search is escaped so characters such as '.' or '*'
                        // match themselves; 'A.B' becomes 'A\.B'.
                        strSearch = Regex.Escape(briLeft.StrSearch);
                        strReplace = briLeft.StrReplace.Replace("$", "\\$");
                    }
                    // A bad pattern fails here and is reported before any name is touched.
                    rxSearchText = new Regex(strSearch, ro);
                }
                catch (Exception es)
                {
                    MessageBox.Show(es.Message, AllTexts.ERR_Regex_Create, MessageBoxButton.OK, MessageBoxImage.Error);
                    ShowingLeft = ShowingLeftMem;
                    return;
                }

                // Counts of names hit by each fault kind; one name can add to more than one
                // counter.
                int faultyChars = 0;
                int tooLong = 0;
                int duplicate = 0;

                // replace in all lines
                //
                foreach (TableClassic tc in tcListClip)
                {
                    // Overlay tables are included here, unlike in the Previous and Next walks.
                    if (!tc.IsSyntaxOrSpecial)
                    {
                        string strNameTry = tc.StrName;
                        // Starts from a new name that was already accepted, so repeated replaces
                        // build on each other.
                        if (!string.IsNullOrWhiteSpace(tc.StrNewName) && tc.NewNameSet)
                        {
                            strNameTry = tc.StrNewName;
                        }

                        // replace
                        //
                        string strNewNameTry = rxSearchText.Replace(strNameTry, strReplace);
                        // The project may require upper-case names: replacing 'x' with 'y' in
                        // 'tabx' gives 'taby', which is stored as 'TABY'.
                        if (Pdp.NamesUpper)
                        {
                            strNewNameTry = strNewNameTry.ToUpper();
                        }
                        // Only names that actually changed are checked again. The comparison
                        // counts case, so a name that is only upper-cased also counts as changed.
                        if (string.Compare(strNewNameTry, strNameTry) != 0)
                        {
                            tc.NewNameSet = true;

                            // second name handling
                            //
                            bool OnFaultyChars, OnTooLong, OnDuplicate;
                            // Saving is false here, so clashes among the pasted tables themselves
                            // are tested only when OK is pressed.
                            OneChangedLeft(false, tc, strNewNameTry, out OnFaultyChars, out OnTooLong, out OnDuplicate);
                            if (OnFaultyChars)
                            {
                                faultyChars++;
                            }
                            if (OnTooLong)
                            {
                                tooLong++;
                            }
                            if (OnDuplicate)
                            {
                                duplicate++;
                            }
                        }
                    }
                }

                // differentiated info

                if (faultyChars > 0)
                {
                    // One warning per fault kind, with its count appended, for example '(3)'.
                    MessageBox.Show(AllTexts.ERR_Paste_FaultyChars + " (" + faultyChars.ToString() + ")", AllTexts.INF_Banner_Information,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (tooLong > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Table_Name + " (" + tooLong.ToString() + ")", AllTexts.INF_Banner_Information,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (duplicate > 0)
                {
                    MessageBox.Show(AllTexts.ERR_Table_Duplicate + " (" + duplicate.ToString() + ")", AllTexts.INF_Banner_Information,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ea)
            {
                // Unexpected errors end the run; names changed before the error keep their new
                // values.
                MessageBox.Show(ea.Message, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Restores the flag and redraws the list once, after all names have changed.
            ShowingLeft = ShowingLeftMem;
            LeftList.Items.Refresh();
        }
#endregion Old

        /// <summary>
        /// Stores strNewNameTry as tc's new name with illegal characters removed, and reports
        /// through the flags whether characters were dropped, whether the result exceeds 8
        /// characters, and whether it clashes with a table name. NewNameSet ends true only for a
        /// non-blank result, and only then is the clash test run. The flags never stop the name
        /// from being stored.
        /// </summary>
        private void OneChangedLeft(bool saving, TableClassic tc, string strNewNameTry,
            out bool FaultyChars, out bool TooLong, out bool Duplicate)
        {
            FaultyChars = false;
            Duplicate = false;
            TooLong = false;

            bool ShowingLeftMem = ShowingLeft;
            ShowingLeft = true;
            try
            {
                // NewNameSet is cleared first and set again below only for a non-blank name.
                tc.StrNewName = strNewNameTry;
                tc.NewNameSet = false;

                // possible faulty chars in names
                //
                int index;
                // Removes illegal characters one at a time, rescanning after each removal, until
                // none is left; the other characters keep their order.
                while ((index = tc.StrNewName.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                {
                    tc.StrNewName = tc.StrNewName.Remove(index, 1);
                    FaultyChars = true;
                }

                // too long
                //
                if (!string.IsNullOrWhiteSpace(tc.StrNewName))
                {
                    // A blank or whitespace-only result leaves NewNameSet false, so a blank name
                    // is never tested for clashes.
                    tc.NewNameSet = true;
                }
                // Length is measured after stripping, so a 9-character name that contains one
                // illegal character passes.
                if (tc.StrNewName.Length > 8)
                {
                    TooLong = true;
                }

                if (tc.NewNameSet)
                {
                    // at the other (existing) tables
                    //
                    for (int index2 = 0; index2 < tdc.TcList.Count; index2++)
                    {
                        TableClassic tc2 = (TableClassic)tdc.TcList[index2];
                        // Compared with every non-syntax existing table, ignoring case.
                        if (!tc2.IsSyntaxOrSpecial && string.Compare(tc2.StrName, tc.StrNewName, true) == 0)
                        {
                            // includes test that not overlay if first bpy
                            //
                            if (!tc2.IsFirstOverlay || !tc.IsOverlay)
                            {
                                // Together with the test above, a shared name is allowed only in
                                // two cases: an existing first overlay with a pasted overlay, or
                                // an existing overlay with a pasted first overlay. Any other match
                                // is a clash.
                                if (!tc2.IsOverlay || !tc.IsFirstOverlay)
                                {
                                    Duplicate = true;
                                }
                            }
                        }
                    }

                    // at list of entries to come in its self, because no new table then
                    //
                    if (saving)
                    {
                        // On saving, the table is also compared with the pasted tables that come
                        // before it, so of two equal new names only the later one is flagged. A
                        // pasted overlay table skips this test.
                        foreach (TableClassic tc3 in tcListClip)
                        {
                            if (tc3 == tc)
                            {
                                break;
                            }
                            if (!tc3.IsSyntaxOrSpecial && !tc.IsOverlay)
                            {
                                if (string.Compare(tc3.StrNewName, tc.StrNewName, true) == 0)
                                {
                                    Duplicate = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ea)
            {
                // The error is shown, and each flag keeps whatever value it had reached.
                MessageBox.Show(ea.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            ShowingLeft = ShowingLeftMem;
        }
#endregion List of clipped tables



        #region List of entry names

        // switching displays
        //
        private void RightList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears any red colour left from the previously shown entry.
            NewNameRight.Foreground = SystemColors.WindowTextBrush;

            int index = RightList.SelectedIndex;
            if (index >= 0)
            {
                ShowingRight = true;

                PreviousRight.IsEnabled = index > 0;
                // Next is enabled up to the last row; the right list has no rows to skip.
                NextRight.IsEnabled = index < renList.Count - 1;

                renWithFocus = renList[index];
                OldRight.Text = renWithFocus.StrOldName;

                NewNameRight.Text = renWithFocus.StrNewName;
                // With no new name yet, the old name is shown as a starting point. ShowingRight
                // keeps this from being stored as a rename.
                if (string.IsNullOrWhiteSpace(renWithFocus.StrNewName))
                {
                    NewNameRight.Text = renWithFocus.StrOldName;
                }
                NewNameRight.IsEnabled = true;

                ShowingRight = false;
            }
        }

        private void NewNameRight_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selecting all the text lets a typed name replace the shown one at once.
            NewNameRight.SelectAll();
            e.Handled = true;
        }

        private void NewNameRight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!ShowingRight)
            {
                // Unlike the left box, '#' is not stripped here.
                string strNewNameTry = NewNameRight.Text;
                bool NotFound, InvalidEntry;
                bool FaultyChars;
                // Stores the candidate in renWithFocus.StrNewName whatever the flags say; they
                // only decide the colour and whether the list redraws.
                OneChangedRight(renWithFocus, strNewNameTry, out FaultyChars, out NotFound, out InvalidEntry);
                if (FaultyChars || NotFound || InvalidEntry)
                {
                    NewNameRight.Foreground = Brushes.Red;
                    return;
                }
                else
                {
                    if (NewNameRight.Foreground != SystemColors.WindowTextBrush)
                    {
                        NewNameRight.Foreground = SystemColors.WindowTextBrush;
                    }
                }
                RightList.Items.Refresh();
            }
        }

        private void PreviousRight_Click(object sender, RoutedEventArgs e)
        {
            int index = RightList.SelectedIndex;
            if (index >= 0)
            {
                index = index - 1;
                RightList.SelectedIndex = index;
                RightList.ScrollIntoView(RightList.SelectedItem);
            }
        }

        /// <summary>
        /// Moves one row down unless the last row is already selected.
        /// </summary>
        private void NextRight_Click(object sender, RoutedEventArgs e)
        {
            int index = RightList.SelectedIndex;
            if (index >= 0 && index < renList.Count - 1)
            {
                index = index + 1;
                RightList.SelectedIndex = index;
                RightList.ScrollIntoView(RightList.SelectedItem);
            }
        }


        /// <summary>
        /// Follows the same search-and-replace flow as BlockLeft, over every entry name. It counts
        /// names that had illegal characters, names that match no project entry, and names of
        /// unsuitable entries. Errors in the replace loop are caught apart from other errors, so
        /// they get their own title.
        /// </summary>
        private void BlockRight_Click(object sender, RoutedEventArgs e)
        {
            bool ShowingRightMem = ShowingRight;
            ShowingRight = true;
            try
            {
                // The settings persist in briRight, separate from the left list's.
                if (briRight == null)
                {
                    briRight = new BlockReplaceInfo();
                    briRight.IgnoreCase = true;
                }

                WpfBlockReplace wpfBlockReplace = new WpfBlockReplace(Pdp, psMain, briRight)
                {
                    Owner = Window.GetWindow(this)
                };
                bool? bReplace = wpfBlockReplace.ShowDialog();
                if (bReplace != true)
                {
                    ShowingRight = ShowingRightMem;
                    return;
                }

                // settings
                //
                Regex rxSearchText = null;

                RegexOptions ro = RegexOptions.None;
                if (briRight.IgnoreCase)
                {
                    ro |= RegexOptions.IgnoreCase;
                }

                // handle the error events while building up the Regexes
                //
                string strSearch = null;
                string strReplace = null;
                try
                {
                    if (briRight.IsRegular)
                    {
                        strSearch = briRight.StrSearch;
                        strReplace = briRight.StrReplace;
                    }
                    else
                    {
                        // In plain mode the search is escaped so its characters match literally.
                        strSearch = Regex.Escape(briRight.StrSearch);
                        strReplace = briRight.StrReplace.Replace("$", "\\$");
                    }
                    // A bad pattern fails here, before any entry name changes.
                    rxSearchText = new Regex(strSearch, ro);
                }
                catch (Exception es)
                {
                    MessageBox.Show(es.Message, AllTexts.ERR_Regex_Create, MessageBoxButton.OK, MessageBoxImage.Error);
                    ShowingRight = ShowingRightMem;
                    return;
                }

                try
                {
                    int faultyChars = 0;
                    int notFound = 0;
                    int entryType = 0;

                    // replace in all lines
                    //
                    foreach (RightEntryName ren in renList)
                    {
                        // Starts from the new name if one exists, otherwise from the pasted name.
                        string strNameTry = ren.StrOldName;
                        if (!string.IsNullOrWhiteSpace(ren.StrNewName))
                        {
                            strNameTry = ren.StrNewName;
                        }

                        // replace
                        //
                        string strNewNameTry = rxSearchText.Replace(strNameTry, strReplace);
                        // Applies the project's upper-case rule, as on the left.
                        if (Pdp.NamesUpper)
                        {
                            strNewNameTry = strNewNameTry.ToUpper();
                        }
                        // Only names that changed, case included, are checked and counted.
                        if (string.Compare(strNewNameTry, strNameTry) != 0)
                        {
                            // second name handling
                            //
                            bool OnFaultyChars, OnNotFound, OnInvalidEntry;
                            // Stores the result and sets the flags; at most one of NotFound and
                            // InvalidEntry is set.
                            OneChangedRight(ren, strNewNameTry, out OnFaultyChars, out OnNotFound, out OnInvalidEntry);
                            if (OnFaultyChars)
                            {
                                faultyChars++;
                            }
                            if (OnNotFound)
                            {
                                notFound++;
                            }
                            if (OnInvalidEntry)
                            {
                                entryType++;
                            }
                        }
                    }

                    // differentiated info
                    //
                    if (faultyChars > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Paste_FaultyChars + " (" + faultyChars.ToString() + ")", AllTexts.INF_Banner_Information,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    if (notFound > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Entry_Missing + " (" + notFound.ToString() + ")", AllTexts.INF_Banner_Information,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    if (entryType > 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Entry_Type + " (" + entryType.ToString() + ")", AllTexts.INF_Banner_Information,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                catch (Exception erh)
                {
                    // Errors raised while replacing are reported under the replace title; entries
                    // changed before the error keep their new names.
                    MessageBox.Show(erh.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ea)
            {
                MessageBox.Show(ea.Message, AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            ShowingRight = ShowingRightMem;
            RightList.Items.Refresh();
        }


        /// <summary>
        /// Stores strNewNameTry as ren's new name without illegal characters, then looks the
        /// stripped name up in the project. If no entry is found, NotFound is set. If an entry is
        /// found but is an operator, or the name is new-grid text, InvalidEntry is set instead.
        /// </summary>
        private void OneChangedRight(RightEntryName ren, string strNewNameTry,
            out bool FaultyChars, out bool NotFound, out bool InvalidEntry)
        {
            FaultyChars = false;
            NotFound = false;
            InvalidEntry = false;

            bool ShowingRightMem = ShowingRight;
            ShowingRight = true;
            try
            {
                // Stored before checking, so a faulty name still replaces the previous new name.
                ren.StrNewName = strNewNameTry;

                // possible faulty chars in names
                //
                int index;
                while ((index = ren.StrNewName.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                {
                    ren.StrNewName = ren.StrNewName.Remove(index, 1);
                    FaultyChars = true;
                }

                // search in current base
                //
                Entry entryR = Pdp.FindEntry(ren.StrNewName);
                // An empty name after stripping also goes to the lookup and is judged by
                // FindEntry's result.
                if (entryR == null)
                {
                    NotFound = true;
                }
                else if (entryR.EntryType == EntryTypes.EntryOperator)
                {
                    InvalidEntry = true;
                }
                else if (CheckTablesClass.IsNewGridNameText(ren.StrNewName))
                {
                    InvalidEntry = true;
                }
            }
            catch (Exception ea)
            {
                MessageBox.Show(ea.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Restores the caller's flag value so nested calls from BlockRight_Click keep it
            // raised.
            ShowingRight = ShowingRightMem;
        }


        // get info from tables found and structures
        //
        private void CreateLeftList()
        {
            // ShowingLeft stays raised while the list is rebuilt and the first row selected.
            ShowingLeft = true;

            LeftList.Items.Clear();
            LeftList.ItemsSource = null;

            // the pasted tables. These need new numbers. The others already has
            //
            int nextTable = lastTableNumberUsed + 1;
            // Pasted tables get fresh numbers after the last one used: if 12 was the last,
            // numbering starts at 13. nextTable is passed by reference.
            CodeTablesGeneral.TablesRenumber(true, tcListClip, ref nextTable);

            LeftList.ItemsSource = tcListClip;
            if (tcListClip.Count > 0)
            {
                // Selecting row 0 fills the edit boxes through LeftList_SelectionChanged.
                LeftList.SelectedIndex = 0;
            }
            ShowingLeft = false;
        }

        // get info from tables found and structures
        //
        private void CreateRightList()
        {
            ShowingRight = true;

            // Rebuilt from scratch on each call; a name used by several tables yields one row.
            ssNames = new SortedSet<string>();

            // also entries included in syntax
            //
            renList = new ObservableCollection<RightEntryName>();
            foreach (TableClassic tc in tcListClip)
            {
                // A row name that is new-grid text is left out; in UseNewNames a new-grid column
                // remap sets the row entry as well.
                if (tc.EntryRow != null && !CheckTablesClass.IsNewGridNameText(tc.EntryRow.Name))
                {
                    ssNames.Add(tc.EntryRow.Name);
                }
                if (tc.EntryCol != null)
                {
                    ssNames.Add(tc.EntryCol.Name);
                }
                if (tc.EntryWeight != null)
                {
                    ssNames.Add(tc.EntryWeight.Name);
                }

                // Filter tests of four kinds add their entry names. A compare test adds both of
                // its entries; other test kinds add nothing.
                if (tc.DtcFilter != null && tc.DtcFilter.Count > 0)
                {
                    foreach (DefTest dte in tc.DtcFilter)
                    {
                        DefTestEntry dtEntry = dte as DefTestEntry;
                        if (dtEntry != null)
                        {
                            ssNames.Add(dtEntry.EntryName);
                        }
                        else
                        {
                            DefTestValue dtValue = dte as DefTestValue;
                            if (dtValue != null)
                            {
                                ssNames.Add(dtValue.EntryName);
                            }
                            else
                            {
                                DefTestCharacter dtChar = dte as DefTestCharacter;
                                if (dtChar != null)
                                {
                                    ssNames.Add(dtChar.EntryName);
                                }
                                else
                                {
                                    DefTestValueCompare dtCompare = dte as DefTestValueCompare;
                                    if (dtCompare != null)
                                    {
                                        ssNames.Add(dtCompare.EntryName);
                                        ssNames.Add(dtCompare.CompareEntryName);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (string s in ssNames)
            {
                // ssNames is sorted, so the right list shows the names in sorted order.
                renList.Add(new RightEntryName(s));
            }

            RightList.ItemsSource = renList;
            if (renList.Count > 0)
            {
                // Selecting row 0 fills the right boxes through RightList_SelectionChanged.
                RightList.SelectedIndex = 0;
            }

            ShowingRight = false;
        }
#endregion List of entry names


        #region Checking and saving info

        /// <summary>
        /// Rechecks every pasted table that has a non-blank new name, in saving mode, which adds
        /// the clash test among the pasted tables. Faults go into one log, each name prefixed with
        /// '#'. If anything was logged, it refreshes the list, shows the log modally and returns
        /// false; any error also returns false.
        /// </summary>
        private bool CheckLeftList()
        {
            EntryLog ncLog = new EntryLog(AllTexts.INF_Log_Paste, "");
            try
            {
                foreach (TableClassic tc in tcListClip)
                {
                    if (!string.IsNullOrWhiteSpace(tc.StrNewName))
                    {
                        bool FaultyChars, TooLong, Duplicate;
                        // A name can be both too long and a clash; each fault adds its own log
                        // line.
                        OneChangedLeft(true, tc, tc.StrNewName, out FaultyChars, out TooLong, out Duplicate);
                        if (FaultyChars)
                        {
                            ncLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Paste_FaultyChars);
                        }
                        if (TooLong)
                        {
                            ncLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Table_Name);
                        }
                        if (Duplicate)
                        {
                            ncLog.AddFault("#" + tc.StrNewName, AllTexts.ERR_Table_Duplicate);
                        }
                    }
                }

                if (ncLog.HasContents)
                {
                    LeftList.Items.Refresh();

                    Window wpfLog = new WpfLog(Pdp,psMain,ncLog,null)
                    {
                        Owner = this
                    };
                    // Modal, so the faults are read before editing resumes; returning false keeps
                    // the dialog open.
                    wpfLog.ShowDialog();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the same pattern to entry names. Each non-blank new name is looked up again and
        /// logged when it was stripped, matches no entry, or names an unsuitable entry; any log
        /// line or error returns false.
        /// </summary>
        private bool CheckRightList()
        {
            EntryLog ncLog = new EntryLog(AllTexts.INF_Log_Paste, "");
            try
            {
                // search in current base
                //
                foreach (RightEntryName ren in renList)
                {
                    if (!string.IsNullOrWhiteSpace(ren.StrNewName))
                    {
                        bool FaultyChars, NotFound, InvalidEntry;
                        OneChangedRight(ren, ren.StrNewName, out FaultyChars, out NotFound, out InvalidEntry);
                        if (FaultyChars)
                        {
                            ncLog.AddFault(ren.StrNewName, AllTexts.ERR_Paste_FaultyChars);
                        }
                        if (NotFound)
                        {
                            ncLog.AddFault(ren.StrNewName, AllTexts.ERR_Entry_Missing);
                        }
                        if (InvalidEntry)
                        {
                            ncLog.AddFault(ren.StrNewName, AllTexts.ERR_Entry_Type);
                        }
                    }
                }
                if (ncLog.HasContents)
                {
                    // Redraws the right list so the rows show the names as they were checked.
                    RightList.Items.Refresh();

                    Window wpfLog = new WpfLog(Pdp, psMain, ncLog, null)
                    {
                        Owner = this
                    };
                    wpfLog.ShowDialog();
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.ERR_Regex_Replace, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Applies the checked names to the pasted tables. Table names change first. Then each
        /// table's row, column, weight and filter entries are swapped for the entries named in the
        /// right list. Finally, references between the pasted tables follow the table renames. A
        /// remap the target entry can't serve is logged and the old entry kept; the log opens as a
        /// non-modal window at the end.
        /// </summary>
        private void UseNewNames()
        {
            EntryLog ncLog = new EntryLog(AllTexts.INF_Paste_Tables, null);

            // table names
            //
            Dictionary<string, string> dcTableNames = new Dictionary<string, string>();

            // Builds a map from old to new table name. If two tables share an old name only the
            // first mapping is kept, though each table is renamed.
            foreach (TableClassic tc in tcListClip)
            {
                if (!string.IsNullOrWhiteSpace(tc.StrNewName) && tc.StrName != tc.StrNewName)
                {
                    if (!dcTableNames.ContainsKey(tc.StrName))
                    {
                        dcTableNames.Add(tc.StrName, tc.StrNewName);
                    }
                    tc.StrName = tc.StrNewName;
                }
            }
            // Keyed by the upper-cased pasted name so the lookups below ignore case; each value is
            // the project entry found under the new name.
            Dictionary<string, Entry> dcNames = new Dictionary<string, Entry>();

            // entries
            //
            foreach (RightEntryName ren in renList)
            {
                if (!string.IsNullOrWhiteSpace(ren.StrNewName) && ren.StrNewName != ren.StrOldName)
                {
                    // Looked up again by the new name; CheckRightList has already refused names
                    // that find no entry.
                    Entry eIn = Pdp.FindEntry(ren.StrNewName);
                    dcNames.Add(ren.StrOldName.ToUpper(), eIn);
                }
            }

            foreach (TableClassic tc in tcListClip)
            {
                // Label used in this table's log lines; overlays get a suffix so they can be told
                // apart.
                string strName = tc.StrNewNameInList;
                if (tc.IsOverlay)
                {
                    strName = strName + " " + AllTexts.INF_Table_Overlay;
                }

                // row can never be new grid
                //
                Entry eRow;
                // A row accepts an entry with list or value responses.
                if (tc.EntryRow != null && dcNames.TryGetValue(tc.EntryRow.Name.ToUpper(), out eRow))
                {
                    if (eRow.HasResponseFromList || eRow.HasResponseAsValue)
                    {
                        tc.ChangeRowEntry(Pdp, eRow);
                    }
                    else
                    {
                        ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eRow.Name);
                    }
                }

                Entry eCol;
                if (tc.EntryCol != null && dcNames.TryGetValue(tc.EntryCol.Name.ToUpper(), out eCol))
                {
                    // A new-grid column name brings both a column and a row entry, and the table
                    // is switched to the NewGrid type with both set. If the pair can't be
                    // resolved, the fault is logged and the rest of this table, its weight and
                    // filters, is skipped.
                    if (CheckTablesClass.IsNewGridName(eCol.Name))
                    {
                        Entry eCol2, eRow2;
                        if (!CheckTablesClass.GetNewGridEntries(Pdp, eCol.Name, out eCol2, out eRow2))
                        {
                            ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eCol.Name);
                            continue;
                        }

                        tc.Tct = TableClassicType.NewGrid;
                        tc.StrColName = eCol2.Name;
                        tc.EntryCol = eCol2;

                        tc.ChangeRowEntry(Pdp, eRow2);
                    }
                    else if (eCol.HasResponseFromList)
                    {
                        // Otherwise a column needs list responses.
                        tc.StrColName = eCol.Name;
                        tc.EntryCol = eCol;
                    }
                    else
                    {
                        ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eCol.Name);
                    }
                }

                Entry eWgt;
                if (tc.EntryWeight != null && dcNames.TryGetValue(tc.EntryWeight.Name.ToUpper(), out eWgt))
                {
                    // A weight needs value responses.
                    if (eWgt.HasResponseAsValue)
                    {
                        tc.StrWeight = eWgt.Name;
                        tc.EntryWeight = eWgt;
                    }
                    else
                    {
                        ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eWgt.Name);
                    }
                }

                if (tc.DtcFilter != null && tc.DtcFilter.Count > 0)
                {
                    bool bSyntaxChanged = false;
                    foreach (DefTest dte in tc.DtcFilter)
                    {
                        DefTestEntry dtEntry = dte as DefTestEntry;
                        if (dtEntry != null)
                        {
                            Entry eIn;
                            if (dcNames.TryGetValue(dtEntry.EntryName.ToUpper(), out eIn))
                            {
                                // Entry and value tests accept value, list or route entries.
                                // Character tests below need an entered-character answer, and
                                // compare tests need value or list responses on each side.
                                if (eIn.HasResponseAsValue || eIn.HasResponseFromList || eIn.EntryType == EntryTypes.EntryRoute)
                                {
                                    dtEntry.EntryName = eIn.Name;
                                    bSyntaxChanged = true;
                                }
                                else
                                {
                                    ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eIn.Name);
                                }
                            }
                        }
                        else
                        {
                            DefTestValue dtValue = dte as DefTestValue;
                            if (dtValue != null)
                            {
                                Entry eIn;
                                if (dcNames.TryGetValue(dtValue.EntryName.ToUpper(), out eIn))
                                {
                                    if (eIn.HasResponseAsValue || eIn.HasResponseFromList || eIn.EntryType == EntryTypes.EntryRoute)
                                    {
                                        dtValue.EntryName = eIn.Name;
                                        bSyntaxChanged = true;
                                    }
                                    else
                                    {
                                        ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eIn.Name);
                                    }
                                }
                            }
                            else
                            {
                                DefTestCharacter dtChar = dte as DefTestCharacter;
                                if (dtChar != null)
                                {
                                    Entry eIn;
                                    if (dcNames.TryGetValue(dtChar.EntryName.ToUpper(), out eIn))
                                    {
                                        if (eIn.AnswerType == AnswerType.EnteredCharacter)
                                        {
                                            dtChar.EntryName = eIn.Name;
                                            bSyntaxChanged = true;
                                        }
                                        else
                                        {
                                            ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eIn.Name);
                                        }
                                    }
                                }
                                else
                                {
                                    DefTestValueCompare dtCompare = dte as DefTestValueCompare;
                                    if (dtCompare != null)
                                    {
                                        Entry eIn;
                                        if (dcNames.TryGetValue(dtCompare.EntryName.ToUpper(), out eIn))
                                        {
                                            if (eIn.HasResponseAsValue || eIn.HasResponseFromList)
                                            {
                                                dtCompare.EntryName = eIn.Name;
                                                bSyntaxChanged = true;
                                            }
                                            else
                                            {
                                                ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eIn.Name);
                                            }
                                        }

                                        Entry eInComp;
                                        // The second entry of a compare test is remapped on its
                                        // own, so either side can change without the other.
                                        if (dcNames.TryGetValue(dtCompare.CompareEntryName.ToUpper(), out eInComp))
                                        {
                                            if (eInComp.HasResponseAsValue || eInComp.HasResponseFromList)
                                            {
                                                dtCompare.CompareEntryName = eInComp.Name;
                                                bSyntaxChanged = true;
                                            }
                                            else
                                            {
                                                ncLog.AddFault(0, strName, AllTexts.ERR_Entry_Unusable, eInComp.Name);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The syntax is rebuilt from the updated test objects only when a test name
                    // changed.
                    if (bSyntaxChanged)
                    {
                        tc.DtcFilter.ReplaceSyntax();
                    }
                }
            }

            // tables, also data lines
            //
            CodeTablesGeneral.ChangeReferences(tcListClip, dcTableNames);

            // Faults collected above open in a log window owned by the main program, shown without
            // blocking.
            if (ncLog.HasContents)
            {
                FormLog formLog = new FormLog(mainClass, ncLog, null);
                mainClass.AddOwnedForm(formLog);
                formLog.Show();
                return;
            }
        }
#endregion Checking and saving info
    }
}
