/*
 * Shows a data record block's table in a WPF grid and can export it to an Excel workbook. The
 * constructor stores the settings and data block, applies fonts from the settings, and queues grid
 * building on the dispatcher at background priority. While the grid is being built a flag is set,
 * and the export button does nothing until it clears. Export writes a timestamped file into the
 * project directory and then opens it.
 */
#region using

using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

#endregion

namespace VeldaTro.Britenix.Program
{
    #region class definitions

    public class ListViewTestsData
    {
        public ImageSource TestImage { get; set; }
        public string Test { get; set; }
        public string TestType { get; set; }
        public string Value { get; set; }
        public string EndValue { get; set; }
    }

    #endregion

    /// <summary>
    /// Interaction logic for WpfDataDisplay.xaml
    /// </summary>
    public partial class WpfDataDisplay : Window
    {
        #region data

        ProjectSettings psMain;
        DataRecordBlock drb;
        /// <summary>
        /// True only while DrawDataGrid runs; ExcelView_Click reads it to skip export during grid
        /// setup.
        /// </summary>
        bool preparing;

        internal delegate void InvokeDelegate();

        #endregion

        #region constructor

        public WpfDataDisplay()
        {
            InitializeComponent();
        }

        public WpfDataDisplay(ProjectSettings psMainIn, DataRecordBlock drbIn) : this()
        {
            // initialise data pointers 
            drb = drbIn;
            psMain = psMainIn;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            DataGridView.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            DataGridView.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            // Queued at background priority, so the columns are built after the pending window
            // work, not inside the constructor.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new InvokeDelegate(DrawDataGrid));
        }

        #endregion

        #region user input

        void ExcelView_Click(object sender, RoutedEventArgs e)
        {
            if (!preparing)
            {
                DataToExcel();
            }
        }

        #endregion

        #region DataGrid

        void DrawDataGrid()
        {
            System.Windows.Input.Cursor HoldCursor;
            // The cursor is saved here and restored at the end even after an error, because the
            // catch handles every exception and falls through.
            HoldCursor = Cursor;
            Cursor = System.Windows.Input.Cursors.Wait;
            preparing = true;
            try
            {
                // add in serial
                DataGridTextColumn dgtc = new DataGridTextColumn();
                dgtc.Header = AllTexts.CON_Serial_Name;
                dgtc.Binding = new System.Windows.Data.Binding("Serial");
                DataGridView.Columns.Add(dgtc);
                // now do the rest
                for (int index = 0; index < drb.PdpForData.Entries.Count; index++)
                {
                    // ColumnsInData is read by entry index; a negative value means that entry has
                    // no table column and is skipped.
                    int column = drb.ColumnsInData[index];
                    if (column >= 0)
                    {
                        Entry entry = drb.PdpForData.Entries[index];
                        if (entry.EntryType == EntryTypes.GridEntry)
                        {
                            dgtc = new DataGridTextColumn();
                            dgtc.Header = entry.Name;
                            string path = drb.DataTable.Columns[column].ColumnName;
                            // Square brackets make this an indexer path on each row view, so a
                            // column named Temp binds as "[Temp]".
                            path = "[" + path + "]";
                            dgtc.Binding = new System.Windows.Data.Binding(path);
                            DataGridView.Columns.Add(dgtc);
                        }
                    }
                }
                // Set after all columns exist, so rows bind against the full column list.
                DataGridView.ItemsSource = drb.DataTable.DefaultView;
            }
            catch (Exception exc)
            {
                // If an exception occurs, the grid keeps whatever columns were added before it.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            preparing = false;
            Cursor = HoldCursor;
        }

        #endregion

        #region create spreadsheet

        void DataToExcel()
        {
            // set name and location
            DateTime now = DateTime.Now;
            // The timestamp is to the second, so two exports by the same user within one second
            // get the same path.
            string name = AllTexts.CON_Name_Data + "_" + Environment.UserName + "_" +
                now.ToString("yyyyMMdd_HHmmss") + ".xlsx";
            string pathName = Path.Combine(drb.PdpForData.ProjectDirectory, name);
            DataTableOptions dto = new DataTableOptions();
            dto.Dtos = DataTableOutputScope.AllMeasurements;
            // Only the columns that ColumnsWithLocations returns are written, with strings
            // converted to numbers.
            dto.ColumnsOut = drb.ColumnsWithLocations();
            dto.StringsToNumbers = true;
            OpenXMLHandling.CreateExcelDocument(dto, drb.DataTable, pathName);
            OpenXMLHandling.ViewFileInExcel(psMain, pathName);
        }

        #endregion
    }
}
