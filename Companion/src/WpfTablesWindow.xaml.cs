/*
 * Sets up tables from project entries in a WPF window that shows entry groups, entries and the
 * tables of a loaded table set, plus the settings needed to edit them. Window_Loaded builds the
 * lists and the level combo, then either takes a table set from ChooseQTF or creates a default
 * TablesDetailsClassic, and finally updates the status. The New, Open and Exit handlers and window
 * closing all pass through AllChangesSaved, which can prompt and save before the current tdc is
 * replaced or dropped. The drawingTables and drawingTablesList flags mute the selection handlers
 * while lists are filled or trimmed by code. The Reflect export swaps the file's global formats
 * into the project for the duration of the call and then restores the project's own value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using DocumentFormat.OpenXml.Packaging;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

// ReSharper disable InconsistentNaming
// ReSharper disable PossibleNullReferenceException

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Interaction logic for WpfTablesWindow.xaml
    /// </summary>
    public partial class WpfTablesWindow : Window
    {
        /// <summary>
        /// Brought to the front when this window closes.
        /// </summary>
        private readonly Companion mainClass;
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Taken from pdMain.Pdp in the constructor; most project data and help calls go through
        /// it.
        /// </summary>
        private readonly ProjectDetailsPortable Pdp;
        private readonly ProjectSettings psMain;

        /// <summary>
        /// Bound to GroupsList in Window_Loaded and set to null on close, so it is only valid while
        /// the window is open.
        /// </summary>
        public ObservableCollection<EntryGroup> TablesGroups;
        public ObservableCollection<EntryDataFigures> TablesEntries;
        public List<EntryDataFigures> TablesListUse;

        internal bool UsedHideGroups;
        private TablesDetailsClassic tdc;
        /// <summary>
        /// Filled by SortSelectedTables; null when no table is selected.
        /// </summary>
        private TableClassic[] tcSelected;
        /// <summary>
        /// When true, Window_Loaded unchecks MenuEntriesShowZZZ and, if ChooseQTF returns false,
        /// skips creating a default table set.
        /// </summary>
        private readonly bool summary;

        private BackgroundWorker workerTables;

        private List<BuildCellGridRef> bcgrList;

        private TableOptionsSettings tosGlobal;

        private Point pointDragEntryStart;
        private EntryCollection ecDragged;
        private EntryGroupCollection egcDragged;
        /// <summary>
        /// Clone of Pdp.egc taken on load; null or empty means the group list and its hide controls
        /// are hidden.
        /// </summary>
        private EntryGroupCollection egcKeep;
        /// <summary>
        /// Set to -1 on load; if it is non-negative after MakeEntryList and the entry at that index
        /// is a QuestionEntry, its responses fill the level combo.
        /// </summary>
        private int indexOfLevel;

        private TableStyleBrushes tsb;

        private TableStyleSizes tss;

        private SolidColorBrush scbNormal;
        private SolidColorBrush scbDefault;
        private ExcelTableInfo xti;
        private TableClassic tcShowingNow;
        /// <summary>
        /// No by default; AllowNotUse adds a do-not-use first item to the level combo, and Yes does
        /// not.
        /// </summary>
        private TableUseLevel tul;
        private string strTitleKeep;
        private string strTableShowingName;
        private int caretColsEntry;
        private int caretColText;
        private int caretRowsEntry;
        private int caretRowText;
        private int caretFilterText;
        private int lastTableNumberUsed;
        /// <summary>
        /// Starts at 0, or at 1 when tul is Yes.
        /// </summary>
        private int lastSelectedLevel;
        private bool dragStartLogged;
        private bool fromFilterDef;
        private bool fromArithDef;
        private bool seenGlobal;
        /// <summary>
        /// True while code removes items from TablesListView, so TablesListView_SelectionChanged
        /// ignores those changes.
        /// </summary>
        private bool drawingTablesList;
        /// <summary>
        /// True while the entry list is being built, so EntriesList_SelectionChanged does nothing.
        /// </summary>
        private bool drawingTables;
        private bool onlyNewGridTablesSelected;
        private bool anyNewGridTablesSelected;

        #region Initialisation

        public WpfTablesWindow()
        {
            InitializeComponent();
            ConnectLayout();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that InitializeComponent and ConnectLayout
        /// run before the project fields and fonts are set.
        /// </summary>
        public WpfTablesWindow(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectSettings psMainIn, bool summaryIn)
            : this()
        {
            pdMain = pdMainIn;
            Pdp = pdMain.Pdp;
            mainClass = mainClassIn;
            psMain = psMainIn;
            summary = summaryIn;

            // The window gets the general font, while the three list views get the list-view font;
            // Window_Loaded applies the list-view font again.
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            FontFamily ff = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            double fs = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            GroupsList.FontFamily = ff;
            GroupsList.FontSize = fs;
            EntriesList.FontFamily = ff;
            EntriesList.FontSize = fs;
            TablesListView.FontFamily = ff;
            TablesListView.FontSize = fs;
        }

        private void Window_Loaded(object sender, RoutedEventArgs rea)
        {
            // Keeps the designer title so it can be used again later.
            strTitleKeep = Title;
            if (Pdp.egc != null)
            {
                egcKeep = Pdp.egc.Clone();
            }

            lastTableNumberUsed = 0;
            indexOfLevel = -1;
            xti = new ExcelTableInfo();

            tosGlobal = new TableOptionsSettings();

            tsb = new TableStyleBrushes();
            tss = new TableStyleSizes();
            // Sizes are scaled by the project's DPI scale, using the default global table options.
            CreateSizes(tss, tosGlobal, psMain.DpiScale);

            scbNormal = SystemColors.WindowTextBrush;
            scbDefault = new SolidColorBrush(Colors.Chocolate);

            // The window is its own binding source.
            DataContext = this;
            TablesGroups = new ObservableCollection<EntryGroup>();
            TablesEntries = new ObservableCollection<EntryDataFigures>();

            FontFamily ff = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            GroupsList.FontFamily = ff;
            EntriesList.FontFamily = ff;
            TablesListView.FontFamily = ff;
            double fs = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            GroupsList.FontSize = fs;
            EntriesList.FontSize = fs;
            TablesListView.FontSize = fs;

            GroupsList.ItemsSource = TablesGroups;
            EntriesList.ItemsSource = TablesEntries;
            TablesListView.ItemsSource = null;
            bcgrList = new List<BuildCellGridRef>();

            // All the definition buttons start disabled.
            ButtonNameCheck.IsEnabled = false;
            ButtonArithmeticDef.IsEnabled = false;
            ButtonColCheck.IsEnabled = false;
            ButtonWhichColumn.IsEnabled = false;
            ButtonRowCheck.IsEnabled = false;
            ButtonMaxRows.IsEnabled = false;
            ButtonFilterDef.IsEnabled = false;
            ButtonFormatsDef.IsEnabled = false;
            ButtonQuantityCheck.IsEnabled = false;
            StatusProgress.Visibility = Visibility.Hidden;

            // Background worker for table runs; it supports progress reports and cancellation.
            workerTables = new BackgroundWorker
                { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

            // With no groups, the group row collapses to zero height and the splitter, hide-groups
            // tool and menu item are disabled or hidden.
            if (egcKeep == null || egcKeep.Count == 0)
            {
                RowDefGroupsList.MinHeight = 0;
                GroupsList.Visibility = Visibility.Hidden;
                GroupsSplitter.Visibility = Visibility.Hidden;
                ToolHideGroups.Visibility = Visibility.Hidden;
                EditHideGroups.IsEnabled = false;
            }
            else
            {
                MakeGroupList();
            }

            if (summary)
            {
                MenuEntriesShowZZZ.IsChecked = false;
            }

            // Mutes the entry selection handler while MakeEntryList fills the list; it is cleared
            // again before ChooseQTF.
            drawingTables = true;
            MakeEntryList();

            tul = TableUseLevel.No;
            if (indexOfLevel >= 0)
            {
                // Example: a question with responses 1 and 2 in a non-Reflect project gives the
                // items do-not-use, "1. text", "2. text" with do-not-use selected; in a Reflect
                // project the first response is selected instead.
                if (Pdp.Entries[indexOfLevel] is QuestionEntry qe)
                {
                    if (!Pdp.ProjectIsReflect)
                    {
                        ComboLevel.Items.Add(AllTexts.INF_Level_DoNotUse);
                        tul = TableUseLevel.AllowNotUse;
                    }
                    else
                    {
                        tul = TableUseLevel.Yes;
                    }

                    LevelSet.Visibility = Visibility.Visible;
                    ComboLevel.SelectedIndex = 0;
                    foreach (Response r in qe.ResponseList)
                    {
                        string rout = r.ResponseNumber + ". " + r.Text;
                        ComboLevel.Items.Add(rout);
                    }
                }
            }

            lastSelectedLevel = 0;
            if (tul == TableUseLevel.Yes)
            {
                lastSelectedLevel++;
            }

            drawingTables = false;

            // When ChooseQTF returns false and the returned tdc is marked DoNotOpen, the window
            // closes at once; otherwise a non-summary window gets a fresh table set with the
            // project's global formats and default data.
            if (!ChooseQTF(summary))
            {
                if (tdc != null && tdc.DoNotOpen)
                {
                    Close();
                    return;
                }

                if (!summary)
                {
                    tdc = new TablesDetailsClassic
                    {
                        StrCreatorProject = Pdp.ProjectName, Ftiut = FileTypeInUseTables.Original
                    };
                    SetGlobalFormats(Pdp.StrGlobalFormats);
                    SetDefaultData();
                }

                // Builds the tables list in both the summary and non-summary cases.
                MakeTablesList();
            }

            UpdateStatus();
        }

        /// <summary>
        /// Closing is cancelled when the user cancels the save prompt or the save fails.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs cea)
        {
            if (!AllChangesSaved())
            {
                cea.Cancel = true;
                return;
            }

            // Releases the spreadsheet document held in xti, if one is open.
            if (xti.XlDocument != null)
            {
                xti.XlDocument.Close();
                xti.XlDocument = null;
            }

            // Drops the lists and dragged collections so the closed window no longer holds them.
            TablesGroups = null;
            TablesEntries = null;
            if (tdc != null)
            {
                tdc.TcList = null;
            }

            TablesListUse = null;
            ecDragged = null;
            egcDragged = null;

            mainClass.BringToFront();
            
        }

        /// <summary>
        /// Returns true when nothing changed, when the user answers No, or when the save succeeds.
        /// It returns false on Cancel or a failed save, and callers then stop their action.
        /// </summary>
        private bool AllChangesSaved()
        {
            if (tdc != null && tdc.HasBeenChanged)
            {
                MessageBoxResult mbr = MessageBox.Show(
                    AllTexts.QUE_Closing_Changed + Environment.NewLine + Path.GetFileName(tdc.StrFullPath),
                    AllTexts.INF_Banner_Question, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (mbr == MessageBoxResult.Cancel)
                {
                    return false;
                }

                if (mbr == MessageBoxResult.Yes)
                {
                    // A table set that has never been saved has no path, so it goes through
                    // SaveNewQTF instead.
                    if (string.IsNullOrWhiteSpace(tdc.StrFullPath))
                    {
                        return SaveNewQTF();
                    }

                    return SaveQTF();
                }
            }

            return true;
        }

        #endregion Initialisation

        #region Menus - Help

        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Pdp.DoHelpCall("tables_setup");
            e.Handled = true;
        }

        #endregion Menus - Help

        #region List view selection

        /// <summary>
        /// SortSelectedEntries is called for its side effects; its result is not used here.
        /// </summary>
        private void EntriesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!drawingTables)
            {
                bool onlyOld = false;
                bool onlyNew = false;

                SortSelectedEntries();
                // onlyNew and onlyOld actually record whether any new-grid or any other entry is
                // selected, so both can be true.
                foreach (object o in EntriesList.SelectedItems)
                {
                    if (CheckTablesClass.IsNewGridName(((EntryDataFigures) o).Entry_Name))
                    {
                        onlyNew = true;
                    }
                    else
                    {
                        onlyOld = true;
                    }
                }

                // The context menu items are addressed by position, so their order in the
                // SourceListContext resource must stay as 0, 1, 2, 3.
                ContextMenu cm = FindResource("SourceListContext") as ContextMenu;
                MenuItem menuSQ = cm.Items[0] as MenuItem;
                MenuItem menuCL = cm.Items[1] as MenuItem;
                MenuItem menuGrid = cm.Items[2] as MenuItem;
                MenuItem menuErr = cm.Items[3] as MenuItem;

                // A mix shows only item 3; only old entries show items 0 and 1; only new-grid
                // entries show item 2; an empty selection hides all four.
                if (onlyNew && onlyOld)
                {
                    menuSQ.Visibility = Visibility.Hidden;
                    menuCL.Visibility = Visibility.Hidden;
                    menuGrid.Visibility = Visibility.Hidden;
                    menuErr.Visibility = Visibility.Visible;
                }
                else if (onlyOld && !onlyNew)
                {
                    menuSQ.Visibility = Visibility.Visible;
                    menuCL.Visibility = Visibility.Visible;
                    menuGrid.Visibility = Visibility.Hidden;
                    menuErr.Visibility = Visibility.Hidden;
                }
                else if (!onlyOld && onlyNew)
                {
                    menuSQ.Visibility = Visibility.Hidden;
                    menuCL.Visibility = Visibility.Hidden;
                    menuGrid.Visibility = Visibility.Visible;
                    menuErr.Visibility = Visibility.Hidden;
                }
                else
                {
                    menuSQ.Visibility = Visibility.Hidden;
                    menuCL.Visibility = Visibility.Hidden;
                    menuGrid.Visibility = Visibility.Hidden;
                    menuErr.Visibility = Visibility.Hidden;
                }
            }
        }

        private void TablesListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!drawingTablesList)
            {
                List<TableClassic> tcsNoGrid = new List<TableClassic>();
                // Only multi-selection is checked: arithmetic and old-grid tables are collected
                // because they need confirmation before being selected together with others.
                if (TablesListView.SelectedItems.Count > 1)
                {
                    foreach (TableClassic tc in TablesListView.SelectedItems)
                    {
                        if (tc.IsArithmetic || tc.IsOldGrid)
                        {
                            tcsNoGrid.Add(tc);
                        }
                    }

                    if (tcsNoGrid.Count > 0 && MessageBox.Show(AllTexts.QUE_Table_GridArith, AllTexts.INF_Banner_Question,
                            MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        // Removing items raises SelectionChanged again, so drawingTablesList is
                        // set to stop that nested call from repeating the prompt.
                        drawingTablesList = true;
                        foreach (TableClassic tc in tcsNoGrid)
                        {
                            TablesListView.SelectedItems.Remove(tc);
                        }

                        drawingTablesList = false;

                        // When only one table remains, it is made the single SelectedItem.
                        if (TablesListView.SelectedItems.Count == 1)
                        {
                            TablesListView.SelectedItem = TablesListView.SelectedItems[0];
                        }
                    }
                }

                // Runs once per user change, after any trimming above.
                ShowTableDetails();
            }
        }

        #endregion List view selection

        /// <summary>
        /// Returns the selected entries in SelectedItems order when MenuGlobalUseOrder is checked,
        /// or else in list order. Example: rows picked at positions 5 and then 2 come back as 2, 5
        /// when it is unchecked.
        /// </summary>
        private EntryCollection SortSelectedEntries()
        {
            EntryCollection ec = new EntryCollection();

            if (EntriesList.SelectedItems.Count == 1)
            {
                ec.Add(((EntryDataFigures)EntriesList.SelectedItem).Entry);
            }
            else if (EntriesList.SelectedItems.Count > 1)
            {
                EntryDataFigures[] edfs = new EntryDataFigures[EntriesList.SelectedItems.Count];
                EntriesList.SelectedItems.CopyTo(edfs, 0);

                if (MenuGlobalUseOrder.IsChecked == false)
                {
                    // Sorts by each item's index in EntriesList.Items, which is a linear search
                    // per element.
                    edfs = edfs.OrderBy(element => EntriesList.Items.IndexOf(element)).ToArray();
                }

                foreach (EntryDataFigures edf in edfs)
                {
                    ec.Add(edf.Entry);
                }
            }

            return ec;
        }

        /// <summary>
        /// Stores the selected tables in tcSelected using the same ordering rule as
        /// SortSelectedEntries and returns their count, or 0 with tcSelected set to null.
        /// </summary>
        private int SortSelectedTables()
        {
            if (TablesListView.SelectedItems.Count == 0)
            {
                tcSelected = null;
                return 0;
            }

            if (TablesListView.SelectedItems.Count == 1)
            {
                tcSelected = new TableClassic[1];
                tcSelected[0] = (TableClassic) TablesListView.SelectedItem;
                return 1;
            }

            tcSelected = new TableClassic[TablesListView.SelectedItems.Count];
            TablesListView.SelectedItems.CopyTo(tcSelected, 0);

            if (MenuGlobalUseOrder.IsChecked == false)
            {
                tcSelected = tcSelected.OrderBy(element => TablesListView.Items.IndexOf(element)).ToArray();
            }

            return tcSelected.Length;
        }

        #region Menus - File

        private void MenuFileNew_Click(object sender, RoutedEventArgs e)
        {
            if (!AllChangesSaved())
            {
                return;
            }

            // The old set is kept so it can be restored if the new one is never saved.
            TablesDetailsClassic tdcKeep = tdc;
            tdc = new TablesDetailsClassic
                { StrCreatorProject = Pdp.ProjectName, Ftiut = FileTypeInUseTables.Original };
            SetGlobalFormats(Pdp.StrGlobalFormats);
            SetDefaultData();
            // The new table set has not had its global settings shown yet.
            seenGlobal = false;

            // A new set must be saved to a file before it replaces the current one; if that fails,
            // the previous tdc comes back.
            if (!SaveNewQTF())
            {
                tdc = tdcKeep;
                return;
            }

            MakeTablesList();
            ShowTableDetails();
            UpdateStatus();
        }

        private void MenuFileOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!AllChangesSaved())
            {
                return;
            }

            // A clone is restored if ChooseQTF returns false; when there was no tdc, it stays
            // null.
            TablesDetailsClassic tdcKeep = tdc?.Clone();
            if (ChooseQTF(false) == false)
            {
                tdc = tdcKeep?.Clone();
            }

            ShowTableDetails();
            UpdateStatus();
        }

        private void MenuFileSave_Click(object sender, RoutedEventArgs e)
        {
            // The result is ignored; the status and details are not refreshed here.
            SaveQTF();
        }

        private void MenuFileSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // The details and status are refreshed only after a successful save.
            if (!SaveNewQTF())
            {
                return;
            }

            ShowTableDetails();
            UpdateStatus();
        }

        private void MenuFileExit_Click(object sender, RoutedEventArgs e)
        {
            if (!AllChangesSaved())
            {
                return;
            }
            
            // Close raises Window_Closing, which calls AllChangesSaved again.
            Close();
        }

        #endregion Menus - File

        #region Menus - Global, Reflect

        private void EditGlobal_Click(object sender, RoutedEventArgs e)
        {
            ShowTablesGlobal(false);
        }

        private void MenuGlobalRenumber_Click(object sender, RoutedEventArgs e)
        {
            TablesDoRenumber();
        }

        private void MenuGlobalScan_Click(object sender, RoutedEventArgs e)
        {
            TablesScan(true);
        }

        /// <summary>
        /// Exports to Reflect with the project's global formats set to this table set's formats, or
        /// to empty if it has none, then puts the project's value back.
        /// </summary>
        private void MenuGlobalToReflect_Click(object sender, RoutedEventArgs e)
        {
            if (tdc == null)
            {
                return;
            }

            string formatsBefore = Pdp.StrGlobalFormats;
            Pdp.StrGlobalFormats = "";
            // Assumes tdc.Tdcg is set; FsListGlobal is turned into its string form for the export.
            if (tdc.Tdcg.FsListGlobal != null && tdc.Tdcg.FsListGlobal.Count > 0)
            {
                Pdp.StrGlobalFormats = tdc.Tdcg.FsListGlobal.ToString();
            }

            ExportReflect();

            // The user is told only when the export used non-empty formats that differ from the
            // project's own.
            if (!string.IsNullOrEmpty(Pdp.StrGlobalFormats) && Pdp.StrGlobalFormats != formatsBefore)
            {
                MessageBox.Show(AllTexts.INF_Formats_Default + " " + Pdp.StrGlobalFormats, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            // Restored in all cases, so the export never changes the project's stored global
            // formats.
            Pdp.StrGlobalFormats = formatsBefore;
        }

        #endregion Menus - Global, Reflect
    }
}
