/*
 * Saves a data block to spreadsheet files. ChooseCSV only picks a target through a save dialog and
 * builds the file details. The other three methods do the writing: DataSaveOpenXML writes xlsx,
 * DataSaveCSV writes CSV, and DataSaveToCSV archives the current data and then rewrites a CSV.
 * Each of these three adds a history line and shows a wait cursor that a finally block clears.
 * Each reports errors in a message box and ends by reporting the record count. After CSV output,
 * any '_index' file next to the output is deleted.
 */
using Microsoft.Win32;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace VeldaTro.Britenix.Portable.Library
{
	class HandleCSV
	{
		public static bool ChooseCSV(Companion mainClass, string strDirectory, DataFileType dftPreferred, List<string> NotThese, ref string strFileFullOut, out SpreadFileDetails sfdOut)
		{
			sfdOut = null;
			try
			{
				string strInitialDirectory = strDirectory;
				string strInitialFile = strFileFullOut;
				// A previous full path overrides strDirectory, and its folder and file name seed
				// the dialog.
				if (!string.IsNullOrWhiteSpace(strFileFullOut))
				{
					strInitialDirectory = Path.GetDirectoryName(strFileFullOut);
					strInitialFile = Path.GetFileName(strFileFullOut);
				}
				// FilterIndex is one-based: 1 is UTF8 CSV, 2 is Classic CSV and 3 is xlsx. The
				// code below branches on these numbers, so reordering this filter string changes
				// which file type gets built.
				SaveFileDialog dlgSave = new SaveFileDialog()
				{
					Filter = "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx",
					RestoreDirectory = true,
					InitialDirectory = strInitialDirectory,
					FileName = strInitialFile
				};
				if (dftPreferred == DataFileType.Excel)
				{
					dlgSave.DefaultExt = ".xlsx";
					dlgSave.FilterIndex = 3;
				}
				else
				{
					dlgSave.DefaultExt = ".csv";
					dlgSave.FilterIndex = 1;
				}
				// A cancelled or closed dialog gives false or null, and both cases return false
				// with sfdOut still null.
				bool? okd = dlgSave.ShowDialog();
				if (okd != true)
					return false;
				strFileFullOut = dlgSave.FileName;
				if (string.IsNullOrEmpty(strFileFullOut))
					return false;
				// The chosen path is compared without regard to case against the paths that must
				// not be overwritten. On a match the user is told and nothing is built. A null
				// NotThese throws here and ends in the catch, which returns false.
				foreach (string strThis in NotThese)
				{
					if (string.Compare(strFileFullOut, strThis, true) == 0)
					{
						MessageBox.Show(AllTexts.ERR_File_SaveSame, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
						return false;
					}
				}
				// Only the Classic choice (index 2) builds an ASCII details object; the UTF8 and
				// xlsx choices both pass false.
				bool boolAscii = false;
				if (dlgSave.FilterIndex == 2)
				{
					boolAscii = true;
				}
				sfdOut = new SpreadFileDetails(boolAscii)
				{
					StrFullFileName = strFileFullOut
				};
				// Only the CSV choices get a data log (with 10000 passed) and an entry log. For
				// xlsx these stay as the constructor leaves them.
				if (dlgSave.FilterIndex == 3)
				{
					sfdOut.CftSpread = CSVFileType.OpenXML;
				}
				else
				{
					sfdOut.CftSpread = CSVFileType.Internet;
					sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, strFileFullOut, 10000);
					sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, strFileFullOut);
				}
				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
		}

		/// <summary>
		/// Writes the rows chosen by dsSelected to an xlsx file, copying them into a fresh data set
		/// when not saving everything; with UseModified it writes all rows of DtModified.
		/// </summary>
		public static void DataSaveOpenXML(ProjectDetailsPortable Pdp, DataRecordBlock drb, DataSelected dsSelected, string strFileFullOut, bool UseModified = false)
		{
			// If anything throws, this stays 0, and the closing message still appears and reports
			// 0 records.
			long lngCount = 0;
			System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				new HistoryFileLine(strFileFullOut, AllTexts.CON_Data_Save).HistoryFileAdd();

				// Only the block's columns with locations are written. Which rows are written
				// depends on the table or data set passed below.
				DataTableOptions dtoFile = new DataTableOptions()
				{
					Dtos = DataTableOutputScope.Columns,
					ColumnsOut = drb.ColumnsWithLocations()			// no row filter - actually set on the dataset level
				};

				// UseModified takes precedence, and dsSelected is then ignored.
				if (UseModified)
				{
					lngCount = OpenXMLHandling.CreateExcelDocument(dtoFile, drb.DtModified, strFileFullOut);
				}
				else if (dsSelected == DataSelected.All)
				{
					lngCount = OpenXMLHandling.CreateExcelDocument(dtoFile, drb.DataSet, strFileFullOut);
				}
				else
				{
					// Rows are copied by their item arrays into a new block. Rows.Add throws if an
					// array is longer than the new table's column list, so MakeDataSet must build
					// a layout that matches the source.
					DataRecordBlock dataM = new DataRecordBlock(Pdp);
					dataM.MakeDataSet();
					foreach (DataRow dr in drb.DataTable.Rows)
					{
						if (dsSelected == DataSelected.Uncoded)
						{
							// Column index 3 decides the split: Uncoded keeps rows where it reads
							// 0, and Coded keeps the rest. Any other dsSelected value copies every
							// row.
							if (GetCell.GetIntFromDR(dr[3]) != 0)			// column is already zero based - from dataset
							{
								continue;
							}
						}
						else if (dsSelected == DataSelected.Coded)
						{
							if (GetCell.GetIntFromDR(dr[3]) == 0)			// column is already zero based
							{
								continue;
							}
						}
						dataM.DataTable.Rows.Add(dr.ItemArray);
					}
					lngCount = OpenXMLHandling.CreateExcelDocument(dtoFile, dataM.DataSet, strFileFullOut);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}
			MessageBox.Show(lngCount.ToString() + AllTexts.INF_File_RecordsWritten + strFileFullOut, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}

		/// <summary>
		/// sfdOut must already carry its entry and data logs, as ChooseCSV sets them for CSV
		/// choices. The logs are read outside the try, so this holds even when the save fails.
		/// </summary>
		public static void DataSaveCSV(Companion mainClass, DataRecordBlock drb, DataSelected dsSelected, bool UseModified, SpreadFileDetails sfdOut)
		{
			long lngCount = 0;
			System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save).HistoryFileAdd();

				// Order matters here: sfdOut must be filled before SaveDataToCSV writes it and
				// returns the count.
				drb.OutputCSVData(dsSelected, UseModified, sfdOut);		// uses infrastructure and fills listvalues
				lngCount = HandleSpread.SaveDataToCSV(sfdOut, CSVSaveType.ZZZSetQuotes);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}

			string strTextFile = sfdOut.StrFullFileName;
			if (sfdOut.ElLogSpread.HasContents)
			{
				FormLog frmLog = new FormLog(mainClass, sfdOut.ElLogSpread);
				mainClass.AddOwnedForm(frmLog);
				frmLog.Show();
			}
			if (sfdOut.DlLogSpread.HasContents)
			{
				FormDataLog frmLogData = new FormDataLog(mainClass, sfdOut.DlLogSpread);
				mainClass.AddOwnedForm(frmLogData);
				frmLogData.Show();
			}
			// The index path appends '_index' to the lower-cased extension: 'Data.CSV' gives
			// 'Data.csv_index'. That file is removed after every write.
			string strIndex = Path.ChangeExtension(strTextFile, Path.GetExtension(strTextFile).ToLower() + "_index");
			if (File.Exists(strIndex))
			{
				File.Delete(strIndex);
			}
			MessageBox.Show(lngCount.ToString() + AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			// CloseAll comes last, after the log windows open and the count message is dismissed.
			sfdOut.CloseAll();
		}

		/// <summary>
		/// saving spread file (UTF-8) as requested by user
		/// </summary>
		/// <param name="mainClass">Main form, for display</param>
		/// <param name="pdMain">Details of project - container in which Drb will carry out work</param>
		/// <param name="drb">Data block to save</param>
		/// <param name="requestedUTF8">Which sort of file to save to</param>
		/// <param name="strFileNameOut">Where to save it</param>
		public static bool DataSaveToCSV(Companion mainClass, ProjectDistinct pdMain, DataRecordBlock drb, bool requestedUTF8, string strFileNameOut)
		{
			// This becomes false on a caught error in either phase, but the method still runs the
			// second phase and the reporting.
			bool boolGood = true;
			// Classic, ASCII output by default; the UTF8 request replaces it with a details object
			// that also sets the Internet CftSpread.
			SpreadFileDetails sfdOut = new SpreadFileDetails(true) { CftSpread = CSVFileType.Internet };										//  preset as mostly so here
			if (requestedUTF8)
			{
				sfdOut = new SpreadFileDetails(false) { CftSpread = CSVFileType.Internet };
			}
			sfdOut.StrFullFileName = strFileNameOut;
			sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
			sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
			System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
			try
			{
				// This is the first phase, and it runs before the rewrite. If it fails, the
				// failure is reported but the rewrite still goes ahead.
				SpreadDataTools.ArchiveSpreadData(sfdOut);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
				boolGood = false;
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}

			// Between the two phases the project is adjusted for CSV data and session fields are
			// set on the block. The new logs replace the ones the archive step used, so the
			// windows opened later cover only the rewrite.
			CompanionTools.FixForCSVData(pdMain, mainClass);
			drb.SetSessionZZZ();
			sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
			sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);
			System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
			long lngRecordsWritten = 0;
			try
			{
				new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save).HistoryFileAdd();
				drb.OutputCSVData(DataSelected.All, false, sfdOut);      // uses infrastructure and fills listvalues

				CSVSaveType csvtSave = CSVSaveType.AllFields;
				// The AllFields value is overwritten at once, so ZZZSetQuotes is always the type
				// passed.
				csvtSave = CSVSaveType.ZZZSetQuotes;						// only relevant to old csv
				lngRecordsWritten = HandleSpread.SaveDataToCSV(sfdOut, csvtSave);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Hand);
				boolGood = false;
			}
			finally
			{
				System.Windows.Input.Mouse.OverrideCursor = null;
			}

			if (sfdOut.ElLogSpread.HasContents)
			{
				FormLog formEntryLog = new FormLog(mainClass, sfdOut.ElLogSpread);
				mainClass.AddOwnedForm(formEntryLog);
				formEntryLog.Show();
			}
			if (sfdOut.DlLogSpread.HasContents)
			{
				FormDataLog formDataLog = new FormDataLog(mainClass, sfdOut.DlLogSpread);
				mainClass.AddOwnedForm(formDataLog);
				formDataLog.Show();
			}

			// This is the same '_index' removal as in DataSaveCSV, applied to the rewritten file.
			string strIndex = Path.ChangeExtension(sfdOut.StrFullFileName, Path.GetExtension(sfdOut.StrFullFileName).ToLower() + "_index");
			if (File.Exists(strIndex))
			{
				File.Delete(strIndex);
			}
			MessageBox.Show(lngRecordsWritten.ToString() + AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			sfdOut.CloseAll();
			// The result is true only if both the archive and the rewrite finished without a
			// caught exception.
			return boolGood;
		}
	}
}
