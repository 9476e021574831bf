/*
 * Runs a modal dialog where the user builds an arithmetic expression over tables, as text like
 * "#T1 + #T2 * 2", either by typing or by picking a table or a constant and pressing an operator
 * button. Every edit of the expression reruns ArithCheckArithOK, which parses the text into a
 * TableArithCollection, checks its syntax and table references, and shows an OK or faulty image.
 * When that check does not report a definition fault, MakeTablesList rebuilds the pick list,
 * offering only tables shaped like the first table the expression names. SetButtons enables the
 * operator buttons. The accepted text ends in StrNewSyntax.
 */
namespace VeldaTro.Britenix.Program {
    using System.Windows;
    using System;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Office2013.Drawing;
    using HandleOpenXML;
    using VeldaTro.Britenix.Portable.Library;
    using VeldaTro.Britenix.Library;
    using Microsoft.Win32;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Logique d'interaction pour WpfArithmetic.xaml
    /// </summary>
    public partial class WpfArithmetic : Window {
        /// <summary>
        /// Project context used for the help call, and passed to the syntax and reference checks
        /// and to the log window.
        /// </summary>
        readonly ProjectDetailsPortable Pdp;

        readonly ProjectSettings psMain;
        /// <summary>
        /// Source of all tables: it is searched by name when reading the expression and scanned in
        /// order to fill the pick list.
        /// </summary>
        readonly TablesDetailsClassic tdc;
        readonly string strOldSyntax;
        /// <summary>
        /// Tables the dialog was opened for; MakeTablesList ends its scan at the first of these it
        /// meets in tdc.TcList, so only tables listed before them are offered.
        /// </summary>
        readonly List<TableClassic> selectedTablesList;
        /// <summary>
        /// Bound as ItemsSource of ArithTablesList; it is created in Window_Loaded, and
        /// MakeTablesList clears and refills it rather than replacing it.
        /// </summary>
        public ObservableCollection<TableClassic> tcChooseList;

        /// <summary>
        /// Result of the dialog. It starts equal to the incoming syntax, so it stays unchanged when
        /// no text is committed. It is overwritten on OK, and on closing, whenever the check does
        /// not report a definition fault.
        /// </summary>
        public string StrNewSyntax;

        public WpfArithmetic(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, TablesDetailsClassic tdcIn, List<TableClassic> selectedTablesListIn, string strOldSyntaxIn) {
            InitializeComponent();

            psMain = psMainIn;

            Pdp = pdpIn;
            tdc = tdcIn;
            strOldSyntax = strOldSyntaxIn;
            StrNewSyntax = strOldSyntax;
            selectedTablesList = selectedTablesListIn;

            // Font family and scaled size come from the project settings.
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            Closing += WpfArithmetic_Closing;
            // The list is created before the text is set, because assigning the text can raise
            // TextChanged, which reaches MakeTablesList and clears this list.
            tcChooseList = new ObservableCollection<TableClassic>();
            TextBoxArithSyntax.Text = strOldSyntax;

            // Also called directly, because assigning text equal to the current content raises no
            // TextChanged, e.g. an empty old syntax into an empty box.
            MakeTablesList();
        }

        private void WpfArithmetic_Closing(object sender, CancelEventArgs e) {
            // Empty, Multiple and OK results all pass this test. Because the handler runs on every
            // close, the copy also happens when the window is closed through Cancel, and an empty
            // box gives an empty StrNewSyntax.
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Definition) {
                StrNewSyntax = TextBoxArithSyntax.Text;
            }
        }

        void Help_Executed(object sender, ExecutedRoutedEventArgs rea) {
            Pdp.DoHelpCall("arithmetic_table_definition");
            rea.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            // A definition fault keeps the dialog open without a message; the faulty image and the
            // log from ButtonDefArith show the reason.
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Definition) {
                StrNewSyntax = TextBoxArithSyntax.Text;
                DialogResult = true;
                Close();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Rebuilds the pick list in two passes. The first pass reads the row and column response
        /// counts of the first known table the expression names. The second adds each ordinary
        /// table of tdc.TcList whose counts match.
        /// </summary>
        private void MakeTablesList() {
            // The binding is detached while the bound collection is cleared and refilled, and
            // attached again at the end.
            ArithTablesList.ItemsSource = null;
            tcChooseList.Clear();

            // The enable states depend on the selection, which the rebuild drops, so they are
            // reset here.
            SetButtons();

            int intCols = 0;
            int intRows = 0;
            bool boolHasTable = false;

            if (!string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text)) {
                // Splitting on the space and the four operators leaves table references as items
                // that start with '#'. For example, "#T1 + 2" gives "#T1", "", "", "2", and only
                // "#T1" is a reference, naming table T1.
                string[] arrTables = TextBoxArithSyntax.Text.Split(new char[] { ' ', '/', '*', '+', '-' });

                foreach (string strOneItem in arrTables) {
                    // A lone "#" is skipped because it names no table.
                    if (strOneItem.StartsWith("#") && strOneItem.Length > 1) {
                        string strTableName = strOneItem.Substring(1);
                        TableClassic tc = tdc.GetTable(strTableName);

                        // Names unknown to tdc are passed over, so the search goes on with the
                        // next reference.
                        if (tc != null) {
                            int intTempRows = 0;
                            int intTempCols = 0;

                            // A missing row or column entry counts as zero responses.
                            if (tc.EntryRow != null) {
                                intTempRows = tc.EntryRow.NumberOfResponses();
                            }

                            if (tc.EntryCol != null) {
                                intTempCols = tc.EntryCol.NumberOfResponses();
                            }

                            // The loop ends at the first table found, so only that table sets the
                            // shape.
                            if (!boolHasTable) {
                                boolHasTable = true;
                                intRows = intTempRows;
                                intCols = intTempCols;
                                break;
                            }
                        }
                    }
                }
            }

            foreach (TableClassic tc in tdc.TcList) {
                // Syntax or special tables, overlays and row-value tables are never offered.
                if (tc.IsSyntaxOrSpecial || tc.IsOverlay || tc.IsRowAValue) {
                    continue;
                }

                // This ends the whole scan, not just this table: no table after the first selected
                // one in TcList is offered.
                if (selectedTablesList.Contains(tc)) {
                    break;
                }

                // With no table named, every remaining table is offered; otherwise both counts
                // must match exactly. For example, if #T1 has 3 row and 4 column responses, a
                // table with 3 rows and 4 columns is added. A table with 3 rows and no column
                // entry is skipped, since its 0 differs from 4.
                if (boolHasTable) {
                    if (tc.EntryRow != null) {
                        if (intRows != tc.EntryRow.NumberOfResponses()) {
                            continue;
                        }
                    } else {
                        if (intRows != 0) {
                            continue;
                        }
                    }

                    if (tc.EntryCol != null) {
                        if (intCols != tc.EntryCol.NumberOfResponses()) {
                            continue;
                        }
                    } else {
                        if (intCols != 0) {
                            continue;
                        }
                    }
                }

                tcChooseList.Add(tc);
            }

            ArithTablesList.ItemsSource = tcChooseList;
        }

        //SetButtons =================================================================================================================================================

        private void SetButtons() {
            // With an empty expression only the Add buttons are enabled, because they start the
            // text without an operator. The other buttons append " - ", " * " or " / " and stay
            // disabled here, so the text never begins with one of those operators.
            if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text)) {
                if (ArithTablesList.SelectedItem == null) {
                    ButtonTableAdd.IsEnabled = false;
                } else {
                    ButtonTableAdd.IsEnabled = true;
                }

                ButtonTableSubtract.IsEnabled = false;
                ButtonTableDivide.IsEnabled = false;
                ButtonTableMultiply.IsEnabled = false;

                // Enabling depends only on whether the box has text; CheckConstant tests on click
                // whether it is a number.
                if (string.IsNullOrWhiteSpace(TextBoxConst.Text)) {
                    ButtonConstAdd.IsEnabled = false;
                } else {
                    ButtonConstAdd.IsEnabled = true;
                }

                ButtonConstSubtract.IsEnabled = false;
                ButtonConstDivide.IsEnabled = false;
                ButtonConstMultiply.IsEnabled = false;

                return;
            }

            if (ArithTablesList.SelectedItem == null) {
                ButtonTableAdd.IsEnabled = false;
                ButtonTableSubtract.IsEnabled = false;
                ButtonTableDivide.IsEnabled = false;
                ButtonTableMultiply.IsEnabled = false;
            } else {
                ButtonTableAdd.IsEnabled = true;
                ButtonTableSubtract.IsEnabled = true;
                ButtonTableDivide.IsEnabled = true;
                ButtonTableMultiply.IsEnabled = true;
            }

            if (string.IsNullOrWhiteSpace(TextBoxConst.Text)) {
                ButtonConstAdd.IsEnabled = false;
                ButtonConstSubtract.IsEnabled = false;
                ButtonConstDivide.IsEnabled = false;
                ButtonConstMultiply.IsEnabled = false;
            } else {
                ButtonConstAdd.IsEnabled = true;
                ButtonConstSubtract.IsEnabled = true;
                ButtonConstDivide.IsEnabled = true;
                ButtonConstMultiply.IsEnabled = true;
            }

            return;
        }

        private void ArithTablesList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            SetButtons();
        }

        private void TextBoxConst_TextChanged(object sender, TextChangedEventArgs e) {
            SetButtons();
        }

        private void ButtonArithClear_Click(object sender, RoutedEventArgs e) {
            // Clearing raises TextChanged, which gives Empty and rebuilds the list with every
            // eligible table.
            TextBoxArithSyntax.Text = "";
        }

        /// <summary>
        /// Every operator handler changes the expression text, which raises TextChanged, so the
        /// check, the image and the pick list follow each change.
        /// </summary>
        private void ButtonTableAdd_Click(object sender, RoutedEventArgs e) {
            if (CheckChosenTable(out TableClassic tc)) {
                // On an empty expression the table starts the text without an operator.
                if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text)) {
                    TextBoxArithSyntax.Text = "#" + tc.StrName;
                } else {
                    TextBoxArithSyntax.Text += " + #" + tc.StrName;
                }

                // Emptying the constant box raises its TextChanged, which resets the constant
                // buttons through SetButtons.
                TextBoxConst.Text = "";
            }
        }

        private void ButtonTableSubtract_Click(object sender, RoutedEventArgs e) {
            if (CheckChosenTable(out TableClassic tc)) {
                // No empty check is needed here, because SetButtons keeps this button disabled
                // while the expression is empty.
                TextBoxArithSyntax.Text += " - #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        private void ButtonTableMultiply_Click(object sender, RoutedEventArgs e) {
            if (CheckChosenTable(out TableClassic tc)) {
                TextBoxArithSyntax.Text += " * #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        private void ButtonTableDivide_Click(object sender, RoutedEventArgs e) {
            if (CheckChosenTable(out TableClassic tc)) {
                TextBoxArithSyntax.Text += " / #" + tc.StrName;
                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstAdd_Click(object sender, RoutedEventArgs e) {
            // The parsed value is written back with double.ToString, so the text holds it as the
            // current culture formats it. For example, input "2.50" becomes "2.5" where the
            // decimal separator is a point.
            if (CheckConstant(out double d)) {
                if (string.IsNullOrWhiteSpace(TextBoxArithSyntax.Text)) {
                    TextBoxArithSyntax.Text = d.ToString();
                } else {
                    TextBoxArithSyntax.Text += " + " + d.ToString();
                }

                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstSubtract_Click(object sender, RoutedEventArgs e) {
            if (CheckConstant(out double d)) {
                TextBoxArithSyntax.Text += " - " + d.ToString();
                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstMultiply_Click(object sender, RoutedEventArgs e) {
            if (CheckConstant(out double d)) {
                // A zero factor is refused with the same message as an unreadable constant, and
                // the constant box keeps its text.
                if (d == 0) {
                    MessageBox.Show(
                        AllTexts.ERR_Arith_ConstFirst,
                        AllTexts.INF_Banner_Request,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                        );

                    return;
                }

                TextBoxArithSyntax.Text += " * " + d.ToString();
                TextBoxConst.Text = "";
            }
        }

        private void ButtonConstDivide_Click(object sender, RoutedEventArgs e) {
            if (CheckConstant(out double d)) {
                // A zero divisor is refused the same way, and the constant box keeps its text.
                if (d == 0) {
                    MessageBox.Show(
                        AllTexts.ERR_Arith_ConstFirst,
                        AllTexts.INF_Banner_Request,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                        );

                    return;
                }

                TextBoxArithSyntax.Text += " / " + d.ToString();
                TextBoxConst.Text = "";
            }
        }

        /// <summary>
        /// Parses with double.TryParse under the current culture. On failure it shows the error and
        /// returns false, with constant set to 0.
        /// </summary>
        private bool CheckConstant(out double constant) {
            if (double.TryParse(TextBoxConst.Text, out constant)) {
                return true;
            }

            MessageBox.Show(
                AllTexts.ERR_Arith_ConstFirst,
                AllTexts.INF_Banner_Request,
                MessageBoxButton.OK,
                MessageBoxImage.Error
                );

            return false;
        }

        private bool CheckChosenTable(out TableClassic tc) {
            if (ArithTablesList.SelectedItem != null) {
                // The selection comes from tcChooseList, which holds only TableClassic items.
                tc = ArithTablesList.SelectedItem as TableClassic;

                return true;
            }

            MessageBox.Show(
                AllTexts.ERR_Arith_TableFirst,
                AllTexts.INF_Banner_Request,
                MessageBoxButton.OK,
                MessageBoxImage.Error
                );

            tc = null;
            return false;
        }

        private void TextBoxArithSyntax_TextChanged(object sender, RoutedEventArgs e) {
            // After a definition fault the previous list is kept, so a half-typed expression does
            // not reshape it.
            if (ArithCheckArithOK(out _, out _) != TablePartStatus.Definition) {
                MakeTablesList();
            }
        }

        private void ButtonDefArith_Click(object sender, RoutedEventArgs e) {
            // Only the log is used here. elLog is created at the start of the check, so el is
            // never null.
            ArithCheckArithOK(out _, out EntryLog el);

            if (el.HasContents) {
                // The log window is owned by this dialog and shown modally.
                WpfLog wl = new WpfLog(Pdp, psMain, el, null) { Owner = this };
                wl.ShowDialog();
            }
        }

        /// <summary>
        /// Classifies the current text and sets the definition image to match. It returns Empty for
        /// blank text and Multiple when the text equals the INF_List_Varies text. It returns OK
        /// when tac.DefinitionStatus is OK after both checks, and Definition otherwise. An
        /// exception is shown in a message box and also yields Definition. Both out values are
        /// assigned first, so callers may discard either.
        /// </summary>
        private TablePartStatus ArithCheckArithOK(out TableArithCollection tac, out EntryLog elLog) {
            tac = null;
            elLog = new EntryLog();

            try {
                string strArithDefOld = TextBoxArithSyntax.Text;

                if (string.IsNullOrWhiteSpace(strArithDefOld)) {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");

                    return TablePartStatus.Empty;
                }

                // This text is compared as a whole and is not parsed.
                if (string.Compare(strArithDefOld, AllTexts.INF_List_Varies) == 0) {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");

                    return TablePartStatus.Multiple;
                }

                //Table arithmetic;
                tac = new TableArithCollection(strArithDefOld);

                //Definition syntax check;
                string strAction = AllTexts.INF_Table_Arithmetic;
                // The checks write their findings into elLog; the result is then read from
                // tac.DefinitionStatus, and the hidden and overlay cell counts are discarded.
                CheckTablesClass.CheckTableArithSyntax(elLog, Pdp, strAction, 0, tac);

                CheckTablesClass.CheckTableArithRefs(elLog, Pdp, tdc, strAction, 0, tac, out int intHiddenCells, out int intOverlayCells);


                if (tac.DefinitionStatus == DefStatus.OK) {
                    ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionOK");

                    return TablePartStatus.OK;
                }

                ButtonArithmeticDefImage.Source = (BitmapImage)FindResource("ImageDefinitionFaulty");

                return TablePartStatus.Definition;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return TablePartStatus.Definition;
        }

        private void RemoveFromListView(int numRows, int numCols) {
            foreach (TableClassic tc in tdc.TcList) {
                int tNumRows = tc.EntryRow.NumberOfResponses();
                int tNumCols = tc.EntryCol.NumberOfResponses();

                if ((tc.EntryRow.NumberOfResponses() != numRows) && (tc.EntryCol.NumberOfResponses() != numCols)) {
                    ArithTablesList.Items.Remove(tc.StrName);
                }
            }

            ArithTablesList.UpdateLayout();
        }
    }
}
