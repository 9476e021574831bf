/*
 * Wires the table editor window to its event handlers. It hooks window lifetime events, menus,
 * toolbar buttons, the groups, entries and tables lists, and the table property editors. The File
 * menu also gets six items built here, slotted around the Save item. Each binding uses +=, so the
 * method must run only once per window, or every handler would fire twice per event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VeldaTro.Britenix.Program
   {
   public partial class WpfTablesWindow : Window
      {
      // Hooks the window, its menus, toolbar and property editors to their handlers
      private void ConnectLayout ( )
         {
         // Loaded is raised once the window has been laid out and rendered, and Closing before it
         // shuts, so their handlers can rely on the named controls existing.
         Loaded += Window_Loaded ;
         Closing += Window_Closing ;
         // The binding sits on the window itself, so the Help command (F1 by default) reaches
         // Help_Executed from any focused element that does not handle it first.
         CommandBindings.Add( new CommandBinding( ApplicationCommands.Help, Help_Executed ) ) ;

         // File menu
         var newTableWithCols = new MenuItem( ) ;
         // These items are built here rather than taken from named elements, so they only appear
         // in the UI once inserted into the File menu below.
         newTableWithCols.Click += CreateNewTableWithCols_Click ;
         var newTableWithRows = new MenuItem( ) ;
         newTableWithRows.Click += CreateNewTableWithRows_Click ;
         var newGridTable = new MenuItem( ) ;
         newGridTable.Click += CreateNewGridTable_Click ;
         var newTableMixed = new MenuItem( ) ;
         newTableMixed.Click += CreateNewTableMixed_Click ;
         var fileNew = new MenuItem( ) ;
         fileNew.Click += MenuFileNew_Click ;
         var fileOpen = new MenuItem( ) ;
         fileOpen.Click += MenuFileOpen_Click ;
         // Save and Save As are existing named items, and Save also marks where the new items are
         // inserted.
         MenuFileSave.Click += MenuFileSave_Click ;
         MenuFileSaveAs.Click += MenuFileSaveAs_Click ;
         var fileExit = new MenuItem( ) ;
         fileExit.Click += MenuFileExit_Click ;

         // If Save has no ItemsControl parent, the insertions are skipped, and the six items built
         // above are never shown, so their handlers can't be reached.
         var fileMenu = MenuFileSave.Parent as ItemsControl ;
         if ( fileMenu != null )
            {
            var at = fileMenu.Items.IndexOf( MenuFileSave ) ;
            // IndexOf returns -1 when Save is not among the items, which would make Insert throw,
            // so the block falls back to the top of the menu.
            if ( at < 0 ) at = 0 ;
            // Each insert goes before Save and pushes it down one place. With Save at index 2, the
            // new items take indexes 2 to 7, ending as columns, rows, grid, mixed, new, open, and
            // Save moves to 8.
            fileMenu.Items.Insert( at++, newTableWithCols ) ;
            fileMenu.Items.Insert( at++, newTableWithRows ) ;
            fileMenu.Items.Insert( at++, newGridTable ) ;
            fileMenu.Items.Insert( at++, newTableMixed ) ;
            fileMenu.Items.Insert( at++, fileNew ) ;
            // No increment here, because this is the last insertion before Save.
            fileMenu.Items.Insert( at, fileOpen ) ;
            // Exit is appended after everything already in the menu, so it is always the final
            // item.
            fileMenu.Items.Add( fileExit ) ;
            }

         // Global menu
         EditGlobal.Click += EditGlobal_Click ;
         // Global menu items and toolbar buttons each have their own handlers, so a change to one
         // action may be needed in both places.
         MenuGlobalRenumber.Click += MenuGlobalRenumber_Click ;
         MenuGlobalScan.Click += MenuGlobalScan_Click ;
         EditHideGroups.Click += EditHideGroups_Click ;
         MenuGlobalDefaultFormats.Click += MenuGlobalDefaultFormats_Click ;
         MenuGlobalToReflect.Click += MenuGlobalToReflect_Click ;
         MenuGlobalList.Click += MenuGlobalList_Click ;

         // Entries menu
         MenuEntriesShowZZZ.Click += MenuEntriesShowZZZ_Click ;
         MenuEntriesShowFilters.Click += MenuEntriesShowFilters_Click ;
         MenuEntriesShowVariables.Click += MenuEntriesShowVariables_Click ;

         // Add menu
         MenuAddHeaderAfter.Click += MenuAddHeaderAfter_Click ;
         MenuAddFooterAfter.Click += MenuAddFooterAfter_Click ;
         MenuAddStandardAfter.Click += MenuAddStandardAfter_Click ;
         MenuAddCLTablesAfter.Click += MenuAddCLTablesAfter_Click ;
         MenuAddCLManipAfter.Click += MenuAddCLManipAfter_Click ;
         MenuAddCLArithAfter.Click += MenuAddCLArithAfter_Click ;
         MenuAddGridAfter.Click += MenuAddGridAfter_Click ;
         MenuAddHeaderBefore.Click += MenuAddHeaderBefore_Click ;
         MenuAddHeaderTop.Click += MenuAddHeaderTop_Click ;
         MenuAddHeaderBottom.Click += MenuAddHeaderBottom_Click ;
         MenuAddFooterBefore.Click += MenuAddFooterBefore_Click ;
         MenuAddFooterTop.Click += MenuAddFooterTop_Click ;
         MenuAddFooterBottom.Click += MenuAddFooterBottom_Click ;
         MenuAddStandardBefore.Click += MenuAddStandardBefore_Click ;
         MenuAddStandardTop.Click += MenuAddStandardTop_Click ;
         MenuAddStandardBottom.Click += MenuAddStandardBottom_Click ;
         MenuAddCLTablesBefore.Click += MenuAddCLTablesBefore_Click ;
         MenuAddCLTablesTop.Click += MenuAddCLTablesTop_Click ;
         MenuAddCLTablesBottom.Click += MenuAddCLTablesBottom_Click ;
         MenuAddCLManipBefore.Click += MenuAddCLManipBefore_Click ;
         MenuAddCLManipTop.Click += MenuAddCLManipTop_Click ;
         MenuAddCLManipBottom.Click += MenuAddCLManipBottom_Click ;
         MenuAddArithBefore.Click += MenuAddArithBefore_Click ;
         MenuAddArithTop.Click += MenuAddArithTop_Click ;
         MenuAddArithBottom.Click += MenuAddArithBottom_Click ;
         MenuAddGridBefore.Click += MenuAddGridBefore_Click ;
         MenuAddGridTop.Click += MenuAddGridTop_Click ;
         MenuAddGridBottom.Click += MenuAddGridBottom_Click ;

         // Edit menu
         MenuCut.Click += MenuCut_Click ;
         MenuCopy.Click += MenuCopy_Click ;
         MenuPaste.Click += MenuPaste_Click ;
         MenuPasteBefore.Click += MenuPasteBefore_Click ;
         MenuPasteTop.Click += MenuPasteTop_Click ;
         MenuPasteBottom.Click += MenuPasteBottom_Click ;
         MenuPasteSpecial.Click += MenuPasteSpecial_Click ;
         MenuPasteSpecialBefore.Click += MenuPasteSpecialBefore_Click ;
         MenuPasteSpecialTop.Click += MenuPasteSpecialTop_Click ;
         MenuPasteSpecialBottom.Click += MenuPasteSpecialBottom_Click ;
         MenuDelete.Click += MenuDelete_Click ;
         MenuMoveUp.Click += MenuMoveUp_Click ;
         MenuMoveDown.Click += MenuMoveDown_Click ;

         // Select menu
         MenuSelectSameColumn.Click += MenuSelectSameColumn_Click ;
         MenuSelectSameRow.Click += MenuSelectSameRow_Click ;
         MenuSelectMainRow.Click += MenuSelectMainRow_Click ;
         MenuSelectMainNotRow.Click += MenuSelectMainNotRow_Click ;

         // Run menu
         MenuRunAllTables.Click += MenuRunAllTables_Click ;
         MenuRunSelectedTables.Click += MenuRunSelectedTables_Click ;

         // Toolbar
         ToolFileSave.Click += ToolFileSave_Click ;
         ToolTablesGlobal.Click += ToolTablesGlobal_Click ;
         ToolRenumber.Click += ToolRenumber_Click ;
         ToolScan.Click += ToolScan_Click ;
         ToolHideGroups.Click += ToolHideGroups_Click ;
         ToolAddHeader.Click += ToolAddHeader_Click ;
         ToolAddFooter.Click += ToolAddFooter_Click ;
         ToolAddTable.Click += ToolAddTable_Click ;
         ToolAddCLTables.Click += ToolAddCLTables_Click ;
         ToolAddCLManip.Click += ToolAddCLManip_Click ;
         ToolAddArith.Click += ToolAddArith_Click ;
         ToolAddGrid.Click += ToolAddGrid_Click ;
         ToolCut.Click += ToolCut_Click ;
         ToolCopy.Click += ToolCopy_Click ;
         ToolPaste.Click += ToolPaste_Click ;
         ToolPasteSpecial.Click += ToolPasteSpecial_Click ;
         ToolDelete.Click += ToolDelete_Click ;
         ToolMoveUp.Click += ToolMoveUp_Click ;
         ToolMoveDown.Click += ToolMoveDown_Click ;
         ToolRunTablesSelected.Click += ToolRunTablesSelected_Click ;
         ToolRunTables.Click += ToolRunTables_Click ;

         // Lists: the drag setters of the list items come from IStyleConnector.Connect (97 groups, 100 entries)
         var groupsItemStyle = new Style( typeof( ListViewItem ) ) ;
         ( (System.Windows.Markup.IStyleConnector) this ).Connect( 97, groupsItemStyle ) ;
         // Connect adds the setters before the style is assigned. A Style becomes sealed once it
         // is in use and then rejects new setters.
         GroupsList.ItemContainerStyle = groupsItemStyle ;
         var entriesItemStyle = new Style( typeof( ListViewItem ) ) ;
         ( (System.Windows.Markup.IStyleConnector) this ).Connect( 100, entriesItemStyle ) ;
         EntriesList.ItemContainerStyle = entriesItemStyle ;
         EntriesList.SelectionChanged += EntriesList_SelectionChanged ;
         TablesListView.Drop += TablesListView_Drop ;
         TablesListView.DragEnter += TablesListView_DragEnter ;
         // DragEnter and DragOver share one handler, so the drop effect is decided the same way
         // when the pointer enters the list and on every move inside it.
         TablesListView.DragOver += TablesListView_DragEnter ;
         TablesListView.SelectionChanged += TablesListView_SelectionChanged ;
         // These bindings sit on the list, not the window. Cut, Copy, Paste and Delete (with their
         // standard key gestures) reach them only while focus is inside the tables list, and the
         // CanExecute handlers decide whether the commands are enabled there.
         TablesListView.CommandBindings.Add( new CommandBinding( ApplicationCommands.Cut, TablesListCut_Executed, TablesListCut_CanExecute ) ) ;
         TablesListView.CommandBindings.Add( new CommandBinding( ApplicationCommands.Copy, TablesListCopy_Executed, TablesListCopy_CanExecute ) ) ;
         TablesListView.CommandBindings.Add( new CommandBinding( ApplicationCommands.Paste, TablesListPaste_Executed, TablesListPaste_CanExecute ) ) ;
         TablesListView.CommandBindings.Add( new CommandBinding( ApplicationCommands.Delete, TablesListDelete_Executed, TablesListDelete_CanExecute ) ) ;

         // Table properties
         CheckBoxTranspose.Click += CheckBoxTranspose_Click ;
         // TextChanged fires on every keystroke and also when code assigns Text, so these handlers
         // also run when the editors are filled from the selected table.
         SheetName.TextChanged += SheetName_TextChanged ;
         HeaderText.TextChanged += HeaderText_TextChanged ;
         FooterText.TextChanged += FooterText_TextChanged ;
         SyntaxText.TextChanged += SyntaxText_TextChanged ;
         TableName.TextChanged += TableName_TextChanged ;
         ButtonNameCheck.Click += ButtonNameCheck_Click ;
         Overlay.Click += Overlay_Click ;
         ComboLevel.SelectionChanged += ComboLevel_SelectionChanged ;
         TitleText.TextChanged += TitleText_TextChanged ;
         FootnoteText.TextChanged += FootnoteText_TextChanged ;

         // Arithmetic
         ButtonArithmetic.Click += ButtonArithmetic_Click ;
         ButtonArithmeticDef.Click += ButtonArithmeticDef_Click ;
         ArithmeticDef.TextChanged += ArithmeticDef_TextChanged ;

         // Columns
         ButtonColumn.Click += ButtonColumn_Click ;
         ColsEntry.TextChanged += ColsEntry_TextChanged ;
         // The tunnelling PreviewDragOver reaches the handler before the TextBox's own text drop
         // handling sees DragOver. DragEnter and DragOver share the same handler, so all three
         // report one drop effect.
         ColsEntry.PreviewDragOver += ColsEntry_DragEnter ;
         ColsEntry.DragEnter += ColsEntry_DragEnter ;
         ColsEntry.DragOver += ColsEntry_DragEnter ;
         // Drop has a separate handler from the drag feedback above. Drag events only set the
         // allowed effect, while this one applies the dropped data.
         ColsEntry.Drop += ColsEntry_Drop ;
         ButtonColCheck.Click += ButtonColCheck_Click ;
         SingleColumn.Click += SingleColumn_Click ;
         ColText.TextChanged += ColText_TextChanged ;
         ColHeaderText.TextChanged += ColHeaderText_TextChanged ;
         UseColFilter.Click += UseColFilter_Click ;
         ShowColFilter.Click += ShowColFilter_Click ;
         ButtonWhichColumn.Click += ButtonWhichColumn_Click ;
         WhichColumn.TextChanged += WhichColumn_TextChanged ;

         // Rows
         ButtonRow.Click += ButtonRow_Click ;
         RowsEntry.TextChanged += RowsEntry_TextChanged ;
         // Rows use the same three-event drag pattern as columns, so both editors accept drops the
         // same way.
         RowsEntry.PreviewDragOver += RowsEntry_DragEnter ;
         RowsEntry.DragEnter += RowsEntry_DragEnter ;
         RowsEntry.DragOver += RowsEntry_DragEnter ;
         RowsEntry.Drop += RowsEntry_Drop ;
         ButtonRowCheck.Click += ButtonRowCheck_Click ;
         StatsOnly.Click += StatsOnly_Click ;
         RowText.TextChanged += RowText_TextChanged ;
         UseRowFilter.Click += UseRowFilter_Click ;
         ShowRowFilter.Click += ShowRowFilter_Click ;
         ButtonMaxRows.Click += ButtonMaxRows_Click ;
         MaxRows.TextChanged += MaxRows_TextChanged ;

         // Filter
         ButtonFilter.Click += ButtonFilter_Click ;
         ButtonFilterDef.Click += ButtonFilterDef_Click ;
         FilterDef.TextChanged += FilterDef_TextChanged ;
         FilterText.TextChanged += FilterText_TextChanged ;

         // Formats
         ButtonFormats.Click += ButtonFormats_Click ;
         ButtonFormatsDef.Click += ButtonFormatsDef_Click ;
         Formats.TextChanged += Formats_TextChanged ;

         // Quantity
         ButtonQuantity.Click += ButtonQuantity_Click ;
         ButtonQuantityCheck.Click += ButtonQuantityCheck_Click ;
         Quantity.TextChanged += Quantity_TextChanged ;
         // Quantity uses the same drag pattern as the column and row editors. A change to how
         // drops are accepted should be matched in all three.
         Quantity.PreviewDragOver += Quantity_DragEnter ;
         Quantity.DragEnter += Quantity_DragEnter ;
         Quantity.DragOver += Quantity_DragEnter ;
         Quantity.Drop += Quantity_Drop ;
         }
      }
   }
