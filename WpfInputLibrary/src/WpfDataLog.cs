/*
 * Shows a DataLog in a window: its occasion, details and time span in text boxes and one list row
 * per item, with an icon chosen by item severity. The log can be copied to the clipboard as
 * tab-separated text or written to an .xlsx file that is then opened through
 * OpenXMLHandling.ViewFileInExcel. The Loaded handler sets fonts, fills the list and decides
 * column visibility; the noWhichColumn flag it sets is read later by LogToExcel, so the export
 * depends on Loaded having run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DocumentFormat.OpenXml.Packaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfDataLog : Window
    {
        /// <summary>
        /// Row model bound to the list view; each property holds one display field of a
        /// DataLogItem, and WhichImage selects the severity icon.
        /// </summary>
        public class ListViewDataLogContent
        {
            public DataLogItemTypes Dlit
            {
                get;
                set;
            }
            /// <summary>
            /// 0 for Information, 1 for Warning and 2 for anything else, as set in ShowLog.
            /// </summary>
            public int WhichImage
            {
                get;
                set;
            }
            public string Serial
            {
                get;
                set;
            }
            public string Which
            {
                get;
                set;
            }
            public string Entry
            {
                get;
                set;
            }
            public string Extra
            {
                get;
                set;
            }
            public string Error
            {
                get;
                set;
            }
            public string SystemError
            {
                get;
                set;
            }
        }

        private ProjectSettings psMain;
        private DataLog dlLog;
        private DateTime dtShow;
        /// <summary>
        /// Set in WpfDataLog_Loaded when every added item is shown; LogToExcel then leaves out the
        /// Which column.
        /// </summary>
        bool noWhichColumn;
        public ObservableCollection<ListViewDataLogContent> lvdlcs;

        public WpfDataLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor only loads the XAML; the Loaded handler dereferences
        /// dlLog, so this constructor is the one that gives a working window.
        /// </summary>
        public WpfDataLog(ProjectSettings psMainIn, DataLog dlLogIn) : this()
        {
            psMain = psMainIn;
            dlLog = dlLogIn;
        }

        private void WpfDataLog_Loaded(object sender, EventArgs ea)
        {
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);
            listViewDataLog.FontFamily = WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            listViewDataLog.FontSize = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);

            // Captured once in UTC and shown in local time as the end of the span in WhenBox.
            dtShow = DateTime.UtcNow;
            ShowLog();
            // Without duplicate serials the third grid column is collapsed to zero width.
            if (!dlLog.HasDuplicateSerials)
            {
                ((GridView)listViewDataLog.View).Columns[2].Width = 0;
            }
            // When TotalAdded does not exceed TotalToShow all items are shown, so the not-all
            // notice is hidden and the export omits Which.
            if (dlLog.TotalAdded <= dlLog.TotalToShow)
            {
                noWhichColumn = true;
                textNotAll.Visibility = Visibility.Hidden;
            }

        }

        private void Help_Executed(object sender, RoutedEventArgs rea)
        {
            WpfHelp.ContextHelpShow("data_log");
            rea.Handled = true;
        }

        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            LogCopy();
        }

        private void ExcelView_Click(object sender, RoutedEventArgs e)
        {
            LogToExcel();
        }

        private void ShowLog()
        {
            OccasionBox.Text = dlLog.Occasion;
            DetailsBox.Text = dlLog.Details;
            WhenBox.Text = dlLog.DateTime.ToLocalTime() + AllTexts.INF_Separator_To + dtShow.ToLocalTime();
            lvdlcs = new ObservableCollection<ListViewDataLogContent>();
            // Empties any directly added items before ItemsSource is set, since WPF does not allow
            // ItemsSource while Items holds entries.
            listViewDataLog.Items.Clear();
            foreach (DataLogItem dli in dlLog.DataLogItems)
            {
                ListViewDataLogContent lvdlc = new ListViewDataLogContent();
                
                // Severity is read from the enum name's prefix, so values starting with
                // Information or Warning map to 0 or 1 and all others, such as Bad or
                // NumericNotInRange, map to 2.
                if (dli.DataLogItemType.ToString().StartsWith("Information"))
                {
                    lvdlc.WhichImage = 0;
                }
                else if (dli.DataLogItemType.ToString().StartsWith("Warning"))
                {
                    lvdlc.WhichImage = 1;
                }
                else
                {
                    lvdlc.WhichImage = 2;
                }

                lvdlc.Serial = dli.SerialAsString;
                lvdlc.Which = dli.SequenceAsString;
                lvdlc.Entry = dli.EntryAsString;
                lvdlc.Extra = dli.ExtraAsString;
                lvdlc.Error = dli.ErrorAsString;
                lvdlc.SystemError = dli.ExceptionAsString;
                lvdlc.Dlit = dli.DataLogItemType;

                lvdlcs.Add(lvdlc);
            }
            listViewDataLog.ItemsSource = lvdlcs;
        }

        private void LogCopy()
        {
            // Writes occasion, details and local time as three header lines, then one line per
            // item with six tab-separated fields, and puts the text on the clipboard; the true
            // argument keeps it there after the application exits.
            string sep = "\t";

            StringWriter sw = new StringWriter();

            sw.WriteLine(dlLog.Occasion);
            sw.WriteLine(dlLog.Details);
            sw.WriteLine(dlLog.DateTime.ToLocalTime());

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataLogItem dli in dlLog.DataLogItems)
            {
                // Resetting Length reuses one builder for every row.
                sb.Length = 0;
                sb.Append(dli.SerialAsString);
                sb.Append(sep);
                sb.Append(dli.SequenceAsString);
                sb.Append(sep);
                sb.Append(dli.EntryAsString);
                sb.Append(sep);
                sb.Append(dli.ExtraAsString);
                sb.Append(sep);
                sb.Append(dli.ErrorAsString);
                sb.Append(sep);
                sb.Append(dli.ExceptionAsString);
                sw.WriteLine(sb);
            }

            Clipboard.SetDataObject(sw.ToString(), true);
        }

        /// <summary>
        /// Builds a DataTable with five or six string columns and one row per item, writes it to a
        /// new workbook and opens it; the Which column and its cell are added under the same
        /// noWhichColumn test so values stay aligned with their headers.
        /// </summary>
        private void LogToExcel()
        {
            DataTable dt = new DataTable("Data_log");
            DataColumn dc = new DataColumn("Serial", typeof(string));
            dc.ExtendedProperties.Add("ExcelColWidth", 15); // widen columns
            dt.Columns.Add(dc);
            if (!noWhichColumn)
            {
                dc = new DataColumn("Which", typeof(string));
                dc.ExtendedProperties.Add("ExcelColWidth", 10); // widen columns
                dt.Columns.Add(dc);
            }
            dc = new DataColumn("Entry", typeof(string));
            dc.ExtendedProperties.Add("ExcelColWidth", 15); // widen columns
            dt.Columns.Add(dc);
            dc = new DataColumn("Extra", typeof(string));
            dc.ExtendedProperties.Add("ExcelColWidth", 20); // widen columns
            dt.Columns.Add(dc);
            dc = new DataColumn("Error", typeof(string));
            dc.ExtendedProperties.Add("ExcelColWidth", 20); // widen columns
            dt.Columns.Add(dc);
            dc = new DataColumn("System error", typeof(string));
            dc.ExtendedProperties.Add("ExcelColWidth", 20); // widen columns
            dt.Columns.Add(dc);

            // After the loop iColumn equals the number of cells filled in a row, 6, or 5 without
            // Which; with no items it stays 0 and ColumnsOut stays empty.
            int iColumn = 0;
            foreach (DataLogItem dli in dlLog.DataLogItems)
            {
                DataRow dr = dt.NewRow();
                iColumn = 0;
                dr[iColumn++] = dli.SerialAsString;
                if (!noWhichColumn)
                {
                    dr[iColumn++] = dli.SequenceAsString;
                }
                dr[iColumn++] = dli.EntryAsString;
                dr[iColumn++] = dli.ExtraAsString;
                dr[iColumn++] = dli.ErrorAsString;
                dr[iColumn++] = dli.ExceptionAsString;
                dt.Rows.Add(dr);
            }

            // The name is the log name plus the log time as an eight-digit date and six-digit time
            // number; D6 keeps leading zeros, so 9:30:05 becomes 093005.
            string FileExcel = AllTexts.CON_Name_DataLog + " " + DataConvertDT.DateTimeToYYYYMMDD(dlLog.DateTime).ToString("D8") + " " + DataConvertDT.DateTimeToHHMMSS(dlLog.DateTime).ToString("D6") + ".xlsx";
            // With a project path the file goes into the project's folder; otherwise the bare name
            // is relative to the current directory.
            if (!string.IsNullOrWhiteSpace(dlLog.StrProjectFull))
            {
                FileExcel = Path.Combine(Path.GetDirectoryName(dlLog.StrProjectFull), FileExcel);
            }
            SpreadsheetDocument document = OpenXMLHandling.CreateExcelFile(FileExcel);
            int sheet = 1;

            DataTableOptions dto = new DataTableOptions();
            dto.Dtos = DataTableOutputScope.Source;
            dto.StringsToNumbers = true;
            dto.ColumnsOut = new List<int>();
            for(int i = 0; i < iColumn; i++)
            {
                dto.ColumnsOut.Add(i);
            }            

            // sheet is passed by reference, starting at sheet 1.
            OpenXMLHandling.WriteDataTableToExcel(document, ref sheet, dto, dt);
            // The workbook is saved and closed before ViewFileInExcel opens the file.
            document.WorkbookPart.Workbook.Save();
            document.Close();
            document = null;

            OpenXMLHandling.ViewFileInExcel(psMain, FileExcel);
        }
    }
}
