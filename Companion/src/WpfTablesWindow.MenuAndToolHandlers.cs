/*
 * Handles the tables window's menu and toolbar clicks and the file, format, selection and
 * insertion work they lead to. Most handlers forward to one shared method and pass a
 * TableWhereToAdd place (After, Before, Top or Bottom), so a menu item and a toolbar button for
 * the same action run the same code. tdc holds the tables now being edited; the open, save, add
 * and format methods read it, and some of them replace it outright. Pdp supplies project data such
 * as global formats, entries, paths and the format array. The selection handlers raise
 * drawingTablesList while they rebuild the list view's selection, then call ShowTablesNowSelected
 * once.
 */
namespace VeldaTro.Britenix.Program {
    public partial class WpfTablesWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        /// <summary>
        /// The formats dialog edits a clone of the global list, and on OK the result is read back as a
        /// string. The project is marked changed, and the new formats are shown, only when that
        /// string differs from the one before.
        /// </summary>
        private void MenuGlobalDefaultFormats_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The old text is kept so that the test after the dialog compares strings rather than
            // list objects.
            string formatsOriginal = Pdp.StrGlobalFormats;
            // With no global list yet, the dialog starts from an empty list. This method does not
            // assign FslTemp back to tdc, so here the result is recorded only in
            // Pdp.StrGlobalFormats.
            VeldaTro.Britenix.Portable.Library.FormatSettingList FslTemp = tdc.Tdcg.FsListGlobal?.Clone() ?? new VeldaTro.Britenix.Portable.Library.FormatSettingList();
            // The dialog is given Pdp, so FiArrayTables is pointed at the project's FiArray before
            // the dialog is built.
            Pdp.FiArrayTables = Pdp.FiArray;
            WpfFormats form = new WpfFormats(psMain, Pdp, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats, VeldaTro.Britenix.Portable.Library.TableWhereFormat.TOP, FslTemp);
            // The owner is set through the interop helper because it is given as a window handle,
            // mainClass.Handle, rather than as a WPF Window.
            System.Windows.Interop.WindowInteropHelper help = new System.Windows.Interop.WindowInteropHelper(form);
            help.Owner = mainClass.Handle;
            // ShowDialog returns a nullable bool. Anything but true, such as Cancel or closing the
            // window, leaves Pdp.StrGlobalFormats as it was.
            if (form.ShowDialog() != true)
                return;
            Pdp.StrGlobalFormats = FslTemp.ToString();
            // Example: if the text was "X" before the dialog and OK gives "X" again, the project
            // is not marked changed and no message appears.
            if (formatsOriginal != Pdp.StrGlobalFormats) {
                CompanionTools.ProjectHasBeenChanged(pdMain, mainClass);
                // The message shows the default-formats label, a space, then the new format text.
                System.Windows.MessageBox.Show(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Formats_Default + " " + Pdp.StrGlobalFormats, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Information, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }
        private void MenuGlobalList_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.TablesListToSpreadsheet();
        }
        private void EditHideGroups_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.HideGroups();
        }
        /// <summary>
        /// The three show options all lead to the same rebuild, and the click passes nothing to
        /// MakeEntryList about which item was chosen.
        /// </summary>
        private void MenuEntriesShowFilters_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MakeEntryList();
        }
        private void MenuEntriesShowVariables_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MakeEntryList();
        }
        private void MenuEntriesShowZZZ_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MakeEntryList();
        }
        private void MenuAddHeaderAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The After menu items and the matching toolbar buttons call the same insertion
            // methods with TableWhereToAdd.After.
            this.AddSpecialHeader(TableWhereToAdd.After);
        }
        private void MenuAddFooterAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialFooter(TableWhereToAdd.After);
        }
        private void MenuAddStandardAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableStandard(TableWhereToAdd.After);
        }
        private void MenuAddCLTablesAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLTables(TableWhereToAdd.After);
        }
        private void MenuAddCLManipAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLManip(TableWhereToAdd.After);
        }
        private void MenuAddCLArithAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            // This After item leads to AddTableArith, the same method the Arith Before, Top and
            // Bottom items use.
            this.AddTableArith(TableWhereToAdd.After);
        }
        private void MenuAddGridAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableGrid(TableWhereToAdd.After);
        }
        private void MenuAddHeaderBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialHeader(TableWhereToAdd.Before);
        }
        private void MenuAddHeaderTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialHeader(TableWhereToAdd.Top);
        }
        private void MenuAddHeaderBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialHeader(TableWhereToAdd.Bottom);
        }
        private void MenuAddFooterBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialFooter(TableWhereToAdd.Before);
        }
        private void MenuAddFooterTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialFooter(TableWhereToAdd.Top);
        }
        private void MenuAddFooterBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialFooter(TableWhereToAdd.Bottom);
        }
        private void MenuAddStandardBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableStandard(TableWhereToAdd.Before);
        }
        private void MenuAddStandardTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableStandard(TableWhereToAdd.Top);
        }
        private void MenuAddStandardBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableStandard(TableWhereToAdd.Bottom);
        }
        private void MenuAddCLTablesBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLTables(TableWhereToAdd.Before);
        }
        private void MenuAddCLTablesTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLTables(TableWhereToAdd.Top);
        }
        private void MenuAddCLTablesBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLTables(TableWhereToAdd.Bottom);
        }
        private void MenuAddCLManipBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLManip(TableWhereToAdd.Before);
        }
        private void MenuAddCLManipTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLManip(TableWhereToAdd.Top);
        }
        private void MenuAddCLManipBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLManip(TableWhereToAdd.Bottom);
        }
        private void MenuAddArithBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableArith(TableWhereToAdd.Before);
        }
        private void MenuAddArithTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableArith(TableWhereToAdd.Top);
        }
        private void MenuAddArithBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableArith(TableWhereToAdd.Bottom);
        }
        private void MenuAddGridBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableGrid(TableWhereToAdd.Before);
        }
        private void MenuAddGridTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableGrid(TableWhereToAdd.Top);
        }
        private void MenuAddGridBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableGrid(TableWhereToAdd.Bottom);
        }
        private void MenuCut_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.CutTables();
        }
        private void MenuCopy_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.CopyTables();
        }
        private void MenuPaste_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Plain Paste inserts After, the same as the toolbar's paste button.
            this.PasteTables(TableWhereToAdd.After);
        }
        private void MenuPasteBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteTables(TableWhereToAdd.Before);
        }
        private void MenuPasteTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteTables(TableWhereToAdd.Top);
        }
        private void MenuPasteBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteTables(TableWhereToAdd.Bottom);
        }
        private void MenuPasteSpecial_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Paste Special has the same four places as Paste but goes through PasteSpecialTables.
            this.PasteSpecialTables(TableWhereToAdd.After);
        }
        private void MenuPasteSpecialBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteSpecialTables(TableWhereToAdd.Before);
        }
        private void MenuPasteSpecialTop_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteSpecialTables(TableWhereToAdd.Top);
        }
        private void MenuPasteSpecialBottom_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteSpecialTables(TableWhereToAdd.Bottom);
        }
        private void MenuDelete_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.DeleteTables();
        }
        private void MenuMoveUp_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MoveTablesUp();
        }
        private void MenuMoveDown_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MoveTablesDown();
        }
        private void MenuSelectSameColumn_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Collects the distinct column names of the selected non-special tables, and the
            // Contains test keeps each name once. Example: three selected tables with columns A, A
            // and B give the list [A, B].
            System.Collections.Generic.List<string> NamesToSelect = new System.Collections.Generic.List<string>();
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tcx in this.TablesListView.SelectedItems) {
                if ((Tcx.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tcx.StrColName) == false)) {
                    NamesToSelect.Add(Tcx.StrColName);
                }
            }
            // If only syntax or special tables were selected, there is nothing to match, so the
            // current selection is left as it is.
            if (NamesToSelect.Count == 0) {
                return;
            }
            // The flag stays true for the whole clear-and-refill and is lowered before the single
            // ShowTablesNowSelected call, so that call sees the finished selection.
            this.drawingTablesList = true;
            this.TablesListView.SelectedItems.Clear();
            // Every item in the list is tested, not just the earlier selection, so a matching
            // table anywhere in the list is picked. Syntax and special tables are never picked.
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tc in this.TablesListView.Items) {
                if ((Tc.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tc.StrColName) == true)) {
                    this.TablesListView.SelectedItems.Add(Tc);
                }
            }
            this.drawingTablesList = false;
            this.ShowTablesNowSelected();
        }
        private void MenuSelectSameRow_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Same steps as the column version, but keyed on StrRowName. Example: selected rows R1
            // and R1 give the single name R1.
            System.Collections.Generic.List<string> NamesToSelect = new System.Collections.Generic.List<string>();
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tcx in this.TablesListView.SelectedItems) {
                if ((Tcx.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tcx.StrRowName) == false)) {
                    NamesToSelect.Add(Tcx.StrRowName);
                }
            }
            // If no non-special table was selected, the method returns without clearing anything.
            if (NamesToSelect.Count == 0) {
                return;
            }
            this.drawingTablesList = true;
            this.TablesListView.SelectedItems.Clear();
            // Picks every non-special table whose row name is among the collected names.
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tc in this.TablesListView.Items) {
                if ((Tc.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tc.StrRowName) == true)) {
                    this.TablesListView.SelectedItems.Add(Tc);
                }
            }
            this.drawingTablesList = false;
            this.ShowTablesNowSelected();
        }
        private void MenuSelectMainRow_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Collections.Generic.List<string> NamesToSelect = new System.Collections.Generic.List<string>();
            // The names come from the entries selected in the project, Pdp.EntryListInfoSelected,
            // not from the tables list. They are then matched against each table's row name.
            foreach (VeldaTro.Britenix.Portable.Library.EntryListInfo Eli in this.Pdp.EntryListInfoSelected) {
                if (NamesToSelect.Contains(Eli.EntryGet.Name) == false) {
                    NamesToSelect.Add(Eli.EntryGet.Name);
                }
            }
            // There is no empty check here. With no entries selected, the list selection is simply
            // cleared and nothing is added.
            this.drawingTablesList = true;
            this.TablesListView.SelectedItems.Clear();
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tc in this.TablesListView.Items) {
                if ((Tc.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tc.StrRowName) == true)) {
                    this.TablesListView.SelectedItems.Add(Tc);
                }
            }
            this.drawingTablesList = false;
            this.ShowTablesNowSelected();
        }
        private void MenuSelectMainNotRow_Click(object sender, System.Windows.RoutedEventArgs e) {
            System.Collections.Generic.List<string> NamesToSelect = new System.Collections.Generic.List<string>();
            // Collects the selected entries' names in the same way as the main-row handler above.
            foreach (VeldaTro.Britenix.Portable.Library.EntryListInfo Eli in this.Pdp.EntryListInfoSelected) {
                if (NamesToSelect.Contains(Eli.EntryGet.Name) == false) {
                    NamesToSelect.Add(Eli.EntryGet.Name);
                }
            }
            this.drawingTablesList = true;
            this.TablesListView.SelectedItems.Clear();
            foreach (VeldaTro.Britenix.Portable.Library.TableClassic Tc in this.TablesListView.Items) {
                // This is the inverse test: non-special tables whose row name is not a selected
                // entry are picked. With no entries selected, every non-special table gets picked.
                if ((Tc.IsSyntaxOrSpecial == false) && (NamesToSelect.Contains(Tc.StrRowName) == false)) {
                    this.TablesListView.SelectedItems.Add(Tc);
                }
            }
            this.drawingTablesList = false;
            this.ShowTablesNowSelected();
        }
        private void MenuRunSelectedTables_Click(object sender, System.Windows.RoutedEventArgs e) {
            // RunTheTables gets true from both Selected handlers and false from both All handlers.
            this.RunTheTables(true);
        }
        private void MenuRunAllTables_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.RunTheTables(false);
        }
        private void ToolFileSave_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.SaveQTF();
        }
        private void ToolTablesGlobal_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The toolbar opens the overall settings with beforeRun false.
            this.ShowTablesGlobal(false);
        }
        private void ToolRenumber_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.TablesDoRenumber();
        }
        private void ToolScan_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The toolbar scan passes true, so a clean result is confirmed with a message.
            this.TablesScan(true);
        }
        private void ToolHideGroups_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.HideGroups();
        }
        private void ToolAddHeader_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialHeader(TableWhereToAdd.After);
        }
        private void ToolAddFooter_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddSpecialFooter(TableWhereToAdd.After);
        }
        private void ToolAddTable_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableStandard(TableWhereToAdd.After);
        }
        private void ToolAddCLTables_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLTables(TableWhereToAdd.After);
        }
        private void ToolAddCLManip_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddCLManip(TableWhereToAdd.After);
        }
        private void ToolAddArith_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableArith(TableWhereToAdd.After);
        }
        private void ToolAddGrid_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.AddTableGrid(TableWhereToAdd.After);
        }
        private void ToolCut_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.CutTables();
        }
        private void ToolCopy_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.CopyTables();
        }
        private void ToolPaste_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteTables(TableWhereToAdd.After);
        }
        private void ToolPasteSpecial_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.PasteSpecialTables(TableWhereToAdd.After);
        }
        private void ToolDelete_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.DeleteTables();
        }
        private void ToolMoveUp_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MoveTablesUp();
        }
        private void ToolMoveDown_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.MoveTablesDown();
        }
        private void ToolRunTablesSelected_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.RunTheTables(true);
        }
        private void ToolRunTables_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.RunTheTables(false);
        }
        /// <summary>
        /// Lets the user pick a tables file and leaves tdc either loaded from that file or built in
        /// memory. It returns true only through OpenQTF. summaryWanted fills in the name "topline"
        /// and, for a file that does not exist yet, builds the default topline tables instead of
        /// using the project's global formats.
        /// </summary>
        private bool ChooseQTF(bool summaryWanted) {
            Microsoft.Win32.OpenFileDialog OpenQtfDialog = new Microsoft.Win32.OpenFileDialog();
            OpenQtfDialog.Title = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Tables_Open;
            OpenQtfDialog.InitialDirectory = Pdp.ProjectDirectory;
            OpenQtfDialog.Filter = "Tables file (qtf) | *.qtf";
            OpenQtfDialog.DefaultExt = "qtf";
            OpenQtfDialog.Multiselect = false;
            // CheckFileExists is off so that a name that does not exist yet can be typed. That
            // case creates the file further down.
            OpenQtfDialog.CheckFileExists = false;
            OpenQtfDialog.CheckPathExists = true;
            OpenQtfDialog.ValidateNames = true;
            if (summaryWanted == true) {
                OpenQtfDialog.FileName = "topline";
            }
            bool? DialogResult = OpenQtfDialog.ShowDialog();
            // On cancel with summaryWanted, tdc becomes a new topline set built in memory, with no
            // path, and false is still returned. Without summaryWanted, a cancel leaves tdc
            // untouched.
            if (DialogResult != true) {
                // No file chosen
                if (summaryWanted == true) {
                    tdc = new VeldaTro.Britenix.Portable.Library.TablesDetailsClassic();
                    tdc.Ftiut = VeldaTro.Britenix.Portable.Library.FileTypeInUseTables.TOPLINE;
                    this.SetDefaultData();
                    this.CreateTopline();
                }
                return (false);
            }
            // tdc is replaced before anything is read, so the previous tables are dropped in both
            // branches that follow.
            tdc = new VeldaTro.Britenix.Portable.Library.TablesDetailsClassic();
            tdc.StrFullPath = OpenQtfDialog.FileName;
            // For a new name, a first file is written to disk so that OpenQTF below can load it
            // like any existing file.
            if (System.IO.File.Exists(OpenQtfDialog.FileName) == false) {
                tdc.StrCreatorProject = Pdp.ProjectName;
                tdc.StrFullPath = OpenQtfDialog.FileName;
                tdc.Ftiut = VeldaTro.Britenix.Portable.Library.FileTypeInUseTables.TOPLINE;
                // Without summary, the global formats come from the project's format string. With
                // summary, CreateTopline sets its own formats and tables.
                if (summaryWanted == false) {
                    this.SetGlobalFormats(Pdp.StrGlobalFormats);
                }
                else {
                    this.CreateTopline();
                }
                this.SetDefaultData();
                VeldaTro.Britenix.Library.TablesFile.SaveQTF(this, Pdp, psMain, tdc);
                // tdc is rebuilt with only the path and the file type, so the load that follows
                // fills it from the file just written rather than from the in-memory copy.
                tdc = new VeldaTro.Britenix.Portable.Library.TablesDetailsClassic();
                tdc.StrFullPath = OpenQtfDialog.FileName;
                tdc.Ftiut = VeldaTro.Britenix.Portable.Library.FileTypeInUseTables.TOPLINE;
            }
            // OpenQTF's result is returned for both new and existing files.
            return (this.OpenQTF());
        }
        /// <summary>
        /// A null, empty or whitespace string sets the global list to null. Otherwise the list is
        /// parsed from the string and passed to CheckFormats with a log named after the global
        /// formats, as a TOP format.
        /// </summary>
        private void SetGlobalFormats(string strFormats) {
            if (string.IsNullOrWhiteSpace(strFormats) == false) {
                VeldaTro.Britenix.Portable.Library.EntryLog EntryLogHere = new VeldaTro.Britenix.Portable.Library.EntryLog(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats, null);
                tdc.Tdcg.FsListGlobal = new VeldaTro.Britenix.Portable.Library.FormatSettingList(strFormats);
                VeldaTro.Britenix.Portable.Library.CheckTablesClass.CheckFormats(EntryLogHere, Pdp, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats, VeldaTro.Britenix.Portable.Library.TableWhereFormat.TOP, 0, tdc.Tdcg.FsListGlobal);
                return;
            }
            tdc.Tdcg.FsListGlobal = null;
        }
        /// <summary>
        /// Builds the topline set in tdc: a fixed global format list that is checked like any
        /// other, three snippet tables appended to TcList, then one table per accepted entry.
        /// </summary>
        private void CreateTopline() {
            tdc.Tdcg.FsListGlobal = new VeldaTro.Britenix.Portable.Library.FormatSettingList("LAB1/LBT2/LBB0/LBH0/NPHT/LBR0/CLW15/HAL/RLW50/SLA101/SLB101");
            VeldaTro.Britenix.Portable.Library.EntryLog EntryLogHere = new VeldaTro.Britenix.Portable.Library.EntryLog(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats, null);
            VeldaTro.Britenix.Portable.Library.CheckTablesClass.CheckFormats(EntryLogHere, Pdp, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats, VeldaTro.Britenix.Portable.Library.TableWhereFormat.TOP, 0, tdc.Tdcg.FsListGlobal);
            VeldaTro.Britenix.Portable.Library.TableClassic Tc;
            Tc = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.SNIPPET);
            Tc.StrSyntax = "% PTR = 'Base for this entry',";
            tdc.TcList.Add(Tc);
            Tc = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.SNIPPET);
            Tc.StrSyntax = "% PTC = ' ',";
            tdc.TcList.Add(Tc);
            Tc = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.SNIPPET);
            Tc.StrSyntax = "GLOBAL BT# unset,";
            tdc.TcList.Add(Tc);
            // i starts at 3 because the three snippets take list positions 0, 1 and 2. The first
            // accepted entry's table goes to position 3, the next to 4, and so on.
            int i = 3;
            // tcShowingNow is cleared and the flag raised before the loop adds and selects tables.
            // The flag is lowered only after the loop, ahead of the single ShowTablesNowSelected
            // call.
            this.tcShowingNow = null;
            this.drawingTablesList = true;
            foreach (VeldaTro.Britenix.Portable.Library.Entry Ent in Pdp.Entries) {
                // An entry is skipped when IsEntryValid with both flags false rejects it, or when
                // its name starts with ZZZ in any letter case, since the name is upper-cased
                // before the test.
                if ((this.IsEntryValid(Ent, false, false) == true) && (Ent.Name.ToUpper().StartsWith("ZZZ") == false)) {
                    Tc = new VeldaTro.Britenix.Portable.Library.TableClassic(Pdp, Ent);
                    this.AddNewAndSelectTable(Tc, i);
                    i += 1;
                }
            }
            this.drawingTablesList = false;
            this.ShowTablesNowSelected();
        }
        /// <summary>
        /// Loads the file at tdc.StrFullPath into tdc, then checks the tables, updates the status
        /// and rebuilds the list. A failed load stops here only when tdc.DoNotOpen is also set.
        /// Otherwise the window shows whatever was read, even after exceptions.
        /// </summary>
        private bool OpenQTF() {
            // The save icon is set to the same image SaveQTF sets after a good save, before the
            // load starts.
            ImageToolFileSave.Source = (System.Windows.Media.Imaging.BitmapImage)this.Resources["BitmapFileSave"];
            bool NoExceptions = VeldaTro.Britenix.Library.TablesFile.LoadQTF(this, pdMain.Pdp, psMain, tdc.StrFullPath, true, tdc);
            if ((NoExceptions == false) && (tdc.DoNotOpen == true)) {
                return (false);
            }
            this.UpdateStatus();
            // The check runs on the loaded tables before the list is drawn from them.
            VeldaTro.Britenix.Library.TablesFile.CheckClassicTables(this, Pdp, psMain, true, tdc);
            this.MakeTablesList();
            return (true);
        }
        /// <summary>
        /// With no path yet, the save becomes a save-as through SaveNewQTF. Otherwise
        /// CheckBeforeSave and AreTablesOK(false) must both pass before NowSaveQTF writes.
        /// HasBeenChanged is cleared only after a good write, so a failed save leaves it as it was.
        /// </summary>
        private bool SaveQTF() {
            if (tdc.StrFullPath == null) {
                return (this.SaveNewQTF());
            }
            if (this.CheckBeforeSave() == false) {
                return (false);
            }
            if (this.AreTablesOK(false) == false) {
                return (false);
            }
            // The write is made for the PROJECTORBACKUP purpose with the project taken from
            // pdMain.
            bool GoodSave = VeldaTro.Britenix.Program.CodeSaveQTF.NowSaveQTF(this, psMain, pdMain.Pdp, VeldaTro.Britenix.Portable.Library.PurposeOfSTP.PROJECTORBACKUP, tdc);
            if (GoodSave == false) {
                return (false);
            }
            tdc.HasBeenChanged = false;
            // The icon is reset only on success, the same as after a load.
            ImageToolFileSave.Source = (System.Windows.Media.Imaging.BitmapImage)this.Resources["BitmapFileSave"];
            return (true);
        }
        /// <summary>
        /// Checks the tables, asks for a path, writes with TablesFile.SaveQTF, then loads the
        /// written file into a fresh tdc so the window shows what is on disk.
        /// </summary>
        private bool SaveNewQTF() {
            if (this.AreTablesOK(false) == false) {
                return (false);
            }
            Microsoft.Win32.SaveFileDialog NewQtfDialog = new Microsoft.Win32.SaveFileDialog();
            NewQtfDialog.Title = VeldaTro.Britenix.Portable.Library.AllTexts.INF_Tables_Save;
            NewQtfDialog.InitialDirectory = Pdp.ProjectDirectory;
            NewQtfDialog.Filter = "Tables file (qtf) | *.qtf";
            NewQtfDialog.DefaultExt = "qtf";
            // OverwritePrompt asks before an existing file is replaced. RestoreDirectory puts the
            // process's current directory back after the dialog closes.
            NewQtfDialog.OverwritePrompt = true;
            NewQtfDialog.RestoreDirectory = true;
            string StrWantedFullPathName;
            bool? DialogResult = NewQtfDialog.ShowDialog();
            if (DialogResult != true) {
                // No file selected
                return (false);
            }
            // The path is set before the write. If the write fails, tdc keeps this path, so the
            // next SaveQTF goes to the plain save rather than asking for a name again.
            tdc.StrFullPath = NewQtfDialog.FileName;
            bool Done = VeldaTro.Britenix.Library.TablesFile.SaveQTF(this, Pdp, psMain, tdc);
            if (Done == false) {
                // Failed for some reason
                return (false);
            }
            // The path is kept aside because tdc is replaced on the next line.
            StrWantedFullPathName = tdc.StrFullPath;
            tdc = new VeldaTro.Britenix.Portable.Library.TablesDetailsClassic();
            tdc.StrFullPath = StrWantedFullPathName;
            // OpenQTF's result is not used; true is returned once the write succeeded.
            this.OpenQTF();
            return (true);
        }
        /// <summary>
        /// Adds one default data file, as a project-relative name, only when tdc has no data names
        /// yet and the project has a data path. A Reflect project tries the .qrfx file beside the
        /// data path, then .qrf, and adds nothing if neither exists. Example: a data path ending in
        /// survey.dat is tried as survey.qrfx, then survey.qrf. Other projects add the data path
        /// itself when that file exists.
        /// </summary>
        private void SetDefaultData() {
            if ((tdc.Tdcg.StrRelativeDataNames.Count == 0) && (string.IsNullOrWhiteSpace(Pdp.DataFullPath) == false)) {
                if (Pdp.ProjectIsReflect == true) {
                    string strRdataTmp = System.IO.Path.ChangeExtension(Pdp.DataFullPath, ".qrfx");
                    if (System.IO.File.Exists(strRdataTmp) == true) {
                        tdc.Tdcg.StrRelativeDataNames.Add(VeldaTro.Britenix.Portable.Library.GeneralProject.GetRelativeToProject(Pdp, strRdataTmp));
                        return;
                    }
                    strRdataTmp = System.IO.Path.ChangeExtension(Pdp.DataFullPath, ".qrf");
                    if (System.IO.File.Exists(strRdataTmp) == true) {
                        tdc.Tdcg.StrRelativeDataNames.Add(VeldaTro.Britenix.Portable.Library.GeneralProject.GetRelativeToProject(Pdp, strRdataTmp));
                        return;
                    }
                    // A Reflect project never falls back to the data file itself, even if it
                    // exists.
                    return;
                }
                if (System.IO.File.Exists(Pdp.DataFullPath) == true) {
                    tdc.Tdcg.StrRelativeDataNames.Add(VeldaTro.Britenix.Portable.Library.GeneralProject.GetRelativeToProject(Pdp, Pdp.DataFullPath));
                }
            }
        }
        /// <summary>
        /// Opens the overall tables dialog, owned by this window, and passes beforeRun through.
        /// Only an OK result sets seenGlobal and marks the tables changed, whether or not anything
        /// was edited. Cancel returns false, and any exception from the dialog is shown by its
        /// message and also returns false.
        /// </summary>
        private bool ShowTablesGlobal(bool beforeRun) {
            try {
                bool? Finished = new VeldaTro.Britenix.Program.WpfTablesOverall(psMain, pdMain.Pdp, tdc, beforeRun) { Owner = this }.ShowDialog();
                if (Finished != true) {
                    return (false);
                }
                this.seenGlobal = true;
                this.SetChangedTrue();
            }
            catch (System.Exception ex) {
                System.Windows.MessageBox.Show(ex.Message, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return (false);
            }
            return (true);
        }
        /// <summary>
        /// AreTablesOK(true) does the checking. This method adds only the "log empty" message, and
        /// only when everything passed and ShowIfNoProblems is true. When problems are found,
        /// nothing more happens here.
        /// </summary>
        private void TablesScan(bool ShowIfNoProblems) {
            bool NoProblem = this.AreTablesOK(true);
            if (NoProblem == true) {
                if (ShowIfNoProblems == true) {
                    System.Windows.MessageBox.Show(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Log_Empty, VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Completed, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }
                return;
            }
        }
        private void TablesDoRenumber() {
            // Numbering starts at 1. The counter is passed by ref so TablesRenumber can advance it
            // across TcList. Afterwards the details pane and the list are redrawn to show the new
            // numbers.
            int tableNum = 1;
            VeldaTro.Britenix.Program.CodeTablesGeneral.TablesRenumber(false, tdc.TcList, ref tableNum);
            this.ShowTableDetails();
            this.RefreshTablesList(true);
        }
        /// <summary>
        /// Saves the project as the Reflect project "data.qrfx" beside the data, the file
        /// SetDefaultData looks for: the writer's Reflect mode, set only for this save, names the
        /// data file and writes the serial and every entry, up to the last question, as questions (an unstored variable stays a variable). The
        /// project keeps its own name; faults of the save are shown in a log.
        /// </summary>
        private void ExportReflect() {
            string strReflect = System.IO.Path.ChangeExtension(Pdp.DataFullPath, ".qrfx");
            VeldaTro.Britenix.Portable.Library.EntryLog elReflect = new VeldaTro.Britenix.Portable.Library.EntryLog(VeldaTro.Britenix.Portable.Library.AllTexts.INF_Log_Save, strReflect);
            // The project name is kept so it can be written back after the save, replacing
            // whatever name the save leaves on Pdp.
            string strName = Pdp.ProjectName;
            // The flag is true only for the SaveAnotherQDF call and is cleared right after it.
            Pdp.IsMakingReflect = true;
            // FindLastIndex gives the position of the last QuestionEntry in Pdp.Entries, or -1
            // when the project has none.
            this.mainClass.SaveAnotherQDF(strReflect, Pdp, Pdp.Entries.FindLastIndex(en => en is VeldaTro.Britenix.Portable.Library.QuestionEntry), elReflect);
            Pdp.IsMakingReflect = false;
            Pdp.ProjectName = strName;
            // The log dialog opens only when the save put something into the log.
            if (elReflect.HasContents) {
                new VeldaTro.Britenix.Library.WpfLog(Pdp, psMain, elReflect, null) { Owner = this }.ShowDialog();
            }
        }
        /// <summary>
        /// Needs egcKeep; without it, the click only beeps. After OK, the entry list is rebuilt and
        /// UsedHideGroups is set. Cancel changes nothing.
        /// </summary>
        private void HideGroups() {
            if (this.egcKeep != null) {
                bool? DialogResult = new VeldaTro.Britenix.Program.WpfHideGroups(Pdp, psMain, egcKeep) { Owner = this }.ShowDialog();
                if (DialogResult == true) {
                    this.MakeEntryList();
                    this.UsedHideGroups = true;
                    return;
                }
                return;
            }
            System.Media.SystemSounds.Beep.Play();
        }
        private void AddSpecialHeader(TableWhereToAdd twta) {
            // The insert position is worked out from the TableWhereToAdd value before the table is
            // built and inserted there.
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.HEADER);
            // The global sheet and the global header text are copied only when they are not blank.
            // Otherwise the new header keeps the values its constructor gave it.
            if (string.IsNullOrWhiteSpace(tdc.Tdcg.StrGlobalSheet) == false) {
                NewTable.StrSheet = tdc.Tdcg.StrGlobalSheet;
            }
            if (string.IsNullOrWhiteSpace(tdc.Tdcg.StrGlobalHeader) == false) {
                NewTable.StrSpecial = tdc.Tdcg.StrGlobalHeader;
            }
            this.InsertNewInList(NewTable, InsertInd);
        }
        private void AddSpecialFooter(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            // A footer gets no global values and no number, only its type.
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.FOOTER);
            this.InsertNewInList(NewTable, InsertInd);
        }
        /// <summary>
        /// Standard, arith and grid tables take their name from lastTableNumberUsed, raised by one
        /// first. Example: if it was 12, the new table is named "13" and the counter stays at 13.
        /// Standard and grid tables also start at lastSelectedLevel.
        /// </summary>
        private void AddTableStandard(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.STANDARD, this.lastSelectedLevel);
            this.lastTableNumberUsed += 1;
            NewTable.StrName = this.lastTableNumberUsed.ToString();
            this.InsertNewInList(NewTable, InsertInd);
        }
        private void AddCLTables(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            // Snippet and manip tables get no number, so lastTableNumberUsed is left unchanged.
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.SNIPPET);
            this.InsertNewInList(NewTable, InsertInd);
        }
        private void AddCLManip(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.MANIP);
            this.InsertNewInList(NewTable, InsertInd);
        }
        /// <summary>
        /// Numbered like a standard table, but the constructor is not given a level.
        /// </summary>
        private void AddTableArith(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.ARITH);
            this.lastTableNumberUsed += 1;
            NewTable.StrName = this.lastTableNumberUsed.ToString();
            this.InsertNewInList(NewTable, InsertInd);
        }
        private void AddTableGrid(TableWhereToAdd twta) {
            int InsertInd = this.GetInsertIndex(twta);
            VeldaTro.Britenix.Portable.Library.TableClassic NewTable;
            NewTable = new VeldaTro.Britenix.Portable.Library.TableClassic(VeldaTro.Britenix.Portable.Library.TableClassicType.GRID, this.lastSelectedLevel);
            this.lastTableNumberUsed += 1;
            NewTable.StrName = this.lastTableNumberUsed.ToString();
            // Grid formats are set before insertion, so the table enters the list with them
            // already in place.
            this.SetFormatsForGrid(NewTable);
            this.InsertNewInList(NewTable, InsertInd);
        }
        /// <summary>
        /// Works out the formats that apply now: a copy of Pdp.FiArray with the global list laid
        /// over it, so neither the project array nor the global list is changed. When NPBF or DTH
        /// is true there, the new grid gets its own format list with that format set to false.
        /// Example: with DTH true and NPBF false, only DTH false is added. When neither is true,
        /// FsList is not created here.
        /// </summary>
        private void SetFormatsForGrid(VeldaTro.Britenix.Portable.Library.TableClassic tcNew) {
            VeldaTro.Britenix.Portable.Library.FormatInfo[] FiArrayTemp = VeldaTro.Britenix.Portable.Library.HandleFormats.CopyFormatArray(Pdp.FiArray);
            if (tdc.Tdcg.FsListGlobal != null) {
                VeldaTro.Britenix.Portable.Library.HandleFormats.FormatArrayUpdateFromList(FiArrayTemp, tdc.Tdcg.FsListGlobal);
            }
            if (VeldaTro.Britenix.Portable.Library.HandleFormats.GetFormatValueBoolean(FiArrayTemp, VeldaTro.Britenix.Portable.Library.FormatID.NPBF) == true) {
                tcNew.CreateFormatListForTable();
                VeldaTro.Britenix.Portable.Library.HandleFormats.AddFormatValueBoolean(VeldaTro.Britenix.Portable.Library.FormatID.NPBF, false, tcNew.FsList);
            }
            if (VeldaTro.Britenix.Portable.Library.HandleFormats.GetFormatValueBoolean(FiArrayTemp, VeldaTro.Britenix.Portable.Library.FormatID.DTH) == true) {
                tcNew.CreateFormatListForTable();
                VeldaTro.Britenix.Portable.Library.HandleFormats.AddFormatValueBoolean(VeldaTro.Britenix.Portable.Library.FormatID.DTH, false, tcNew.FsList);
            }
            // The checks parse the list again from its syntax, so the syntax is set from what was added.
            if (tcNew.FsList != null) {
                tcNew.FsList.StrFormatSyntax = tcNew.FsList.ToString();
            }
        }
    }
}
