/*
 * Reopens a project data file through a FormDataOpen window and writes its records back out,
 * either over the same file or, when converting, to a new binary, CSV or Excel/OpenXML file the
 * user names. RefreshOpen stores the options and starts FileToReadOpen. The form's DataOpenNewFile
 * event captures the opened file, and its DataOpenFinished event chooses the target and calls
 * DataSaveRaw, DataSaveCSV or DataSaveOpenXML. Those save methods normally end in
 * DataRefreshStopUsingFile, which logs how long the file was held and releases it. A failed lock
 * before an in-place save can start a reload that runs the same event cycle again, so the fields
 * for the current file, form and open time are shared across these calls.
 */
namespace VeldaTro.Britenix.Program
{
	using VeldaTro.Britenix.Library;
	using VeldaTro.Britenix.Portable.Library;
	using System;
	using System.Data;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using DocumentFormat.OpenXml.Spreadsheet;
	using System.Collections.Generic;

	/// <summary>
	/// Groups the OpenXML objects for one worksheet in one object, along with a list of rows, a
	/// running row count and the sheet's name.
	/// </summary>
	public class TableSheetDetails
	{
		public Worksheet Worksheet { get; set; }

		public SheetData SheetData { get; set; }

		public Hyperlinks Hyperlinks { get; set; }

		public List<Row> ListOfRows { get; set; }

		public int RowsSoFar { get; set; }

		public string StrSheetName { get; set; }
	}

	public class DataRefresh
	{
		/// <summary>
		/// Owning window, which supplies the open-file collection dfdc, the project settings
		/// psMain, the cursor and the project directory used below.
		/// </summary>
		private Companion mainClass;
		private ProjectDistinct pdMain;

		private bool BuildingSampleForCATI;

		/// <summary>
		/// Edit checks passed to DataFileOptions. FileToReadOpen sets them to None, and the reload
		/// paths reuse the value.
		/// </summary>
		internal DataEditChecks dec;
		/// <summary>
		/// Record block of the file currently open. It is set in formDO_DataOpenNewFile and read by
		/// the save methods.
		/// </summary>
		internal DataRecordBlock drb;
		/// <summary>
		/// Filled by FormDataOpen, with slot 0 holding the number of the opened file. The reload
		/// paths write dataFileNumber back into that slot before opening again.
		/// </summary>
		private DataFileDataList dfdl;
		/// <summary>
		/// The open-data form in progress. It is null once DataOpenFinished has run, until a reload
		/// creates another.
		/// </summary>
		private FormDataOpen formDO;

		/// <summary>
		/// Set when a file is opened. DataRefreshStopUsingFile turns the time since then into whole
		/// seconds for the close history line.
		/// </summary>
		private DateTime dtWhenOpened;

		/// <summary>
		/// Key into mainClass.dfdc, kept so a reload can reopen the same file after dfd has been
		/// cleared.
		/// </summary>
		private int dataFileNumber;
		/// <summary>
		/// The open file's entry. It is null after DataRefreshStopUsingFile, which is how
		/// DataReload tells a first open from a reopen.
		/// </summary>
		private DataFileData dfd;

		/// <summary>
		/// True when writing to a new user-chosen file. False means saving over the opened file,
		/// which needs the lock and archive steps.
		/// </summary>
		private bool convert;

		#region Data refresh routines and event handlers

		/// <summary>
		/// The later event handlers read these values from fields, so they are stored before the
		/// open form is started.
		/// </summary>
		public void RefreshOpen(
		Companion mainClassIn,
		ProjectDistinct pdMainIn,
			bool convertIn,
			bool BuildingSampleForCATIIn)
		{
			mainClass = mainClassIn;
			pdMain = pdMainIn;
			convert = convertIn;
			BuildingSampleForCATI = BuildingSampleForCATIIn;

			FileToReadOpen();
		}

		private void FileToReadOpen()
		{
			try
			{
				dfdl = new DataFileDataList();
				dec = DataEditChecks.None;
				// MustNotBePrepared is set only for in-place saves, and a sample build asks for
				// FileRefresh instead of FileRead.
				DataFileOptions dfo = new DataFileOptions(dec, false, true)
				{
					Dnr = DataNotReferenced.FileRead,
					MustNotBePrepared = !convert,
					BuildingSampleForCATI = BuildingSampleForCATI
				};

				if (BuildingSampleForCATI)
				{
					dfo.Dnr = DataNotReferenced.FileRefresh;
				}

				// The form runs non-modally and the rest of the work happens in the two handlers,
				// so they are attached before Show.
				formDO = new FormDataOpen(mainClass, pdMain, dfdl,
					DataReadRequest.Open, dfo);
				mainClass.AddOwnedForm(formDO);

				formDO.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(formDO_DataOpenNewFile);
				formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);

				formDO.Show();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void formDO_DataOpenNewFile(object sender, EventArgs e)
		{
			try
			{
				// Get the file open instance

				dataFileNumber = dfdl[0];
				// dfdl[0] is filled by the open form, and dfd and drb stay in use until
				// DataRefreshStopUsingFile clears dfd.
				dfd = mainClass.dfdc[dataFileNumber];

				drb  = dfd.drb;
				dtWhenOpened = DateTime.Now;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void formDO_DataOpenFinished(object sender, CancelEventArgs cea)
		{
			// Detaches both handlers so this form's events cannot reach later cycles. Removing the
			// NewFile handler that VerbatimReload never attached does nothing.
			formDO.DataOpenNewFile -= new FormDataOpen.DataOpenNewFileDelegate(formDO_DataOpenNewFile);
			formDO.DataOpenFinished -= new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);

			formDO = null;

			// A cancelled open releases the file and saves nothing.
			if (cea.Cancel)
			{
				DataRefreshStopUsingFile();
				return;
			}

			// Is there data in the data table?

			if (dfd.drb.DataTable.Rows.Count <= 0)
			{
				// An empty table is saved only if the user answers Yes.
				if (MessageBox.Show(AllTexts.QUE_Save_Empty,
					AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					DataRefreshStopUsingFile();
					return;
				}
			}
			try
			{
				string fullFileNameIn = null;

				// The source name comes from the raw details when present, otherwise from the
				// spreadsheet details, and stays null if both are missing. It is used for the
				// same-file check and for in-place saves.
				if (drb.RawDataDetails != null)
				{
					fullFileNameIn = drb.RawDataDetails.FullFileName;
				}
				else if (drb.sfd != null)
				{
					fullFileNameIn = drb.sfd.StrFullFileName;
				}

				if (convert)
				{
					string strOutputName = null;
					bool boolTabDelimited = false;

					// Get the file name from the user

					DataFileType dfTypeRequested;
					DataReadFileSubType dfSubTypeRequested;

					// The suggested sample name is the study name plus _Sample.asc when the
					// dialler uses the Study socket, otherwise the project name plus "
					// Sample.asc". For example, study S1 gives S1_Sample.asc.
					if (BuildingSampleForCATI)
					{
						if (drb.PdpForData != null && drb.PdpForData.NeedsDialler
							&& drb.PdpForData.SocketToUse == SocketCATI.Study)
						{
							string strStudyName = drb.PdpForData.strStudyName;
							if (string.IsNullOrWhiteSpace(strStudyName))
							{
								MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							strOutputName = strStudyName + "_Sample.asc";
						}
						else
						{
							strOutputName = drb.PdpForData.ProjectName + " Sample.asc";
						}
					}

					// Binary projects are offered binary formats with CBA, the fourth entry,
					// preselected; FilterIndex is 1-based.
					if (pdMain.Pdp.BinaryDataFormat)
					{
						SaveFileDialog saveFileDialog = new SaveFileDialog
						{
							Filter = "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx|VeldaTro binary CBA|*.cba|Quantum binary CBE|*.cbe|IBM binary CSI|*.csi",
							RestoreDirectory = true,
							InitialDirectory = mainClass.GetProjectDirectory(),
							FileName = strOutputName,
							DefaultExt = "cba",
							FilterIndex = 4
						};

						if (saveFileDialog.ShowDialog() != DialogResult.OK)
						{
							return;
						}

						strOutputName = saveFileDialog.FileName;
						// Picking the first entry, CSV UTF8, sets boolTabDelimited, which later
						// swaps the CSVC details for SpreadFileDetails(false).
						if (saveFileDialog.FilterIndex == 1)
						{
							boolTabDelimited = true;
						}
					}
					else
					{
						SaveFileDialog saveFileDialog = new SaveFileDialog
						{
							Filter = "Comma separated value UTF8|*.csv|Comma separated value Classic|*.csv|Excel / OpenXML|*.xlsx|Character Classic|*.asc|Character UTF8|*.uni",
							RestoreDirectory = true,
							InitialDirectory = mainClass.GetProjectDirectory(),
							FileName = strOutputName
						};

						// Sample builds default to Character Classic .asc (entry 4), and other
						// conversions default to CSV UTF8 (entry 1).
						if (BuildingSampleForCATI)
						{
							saveFileDialog.DefaultExt = ".asc";
							saveFileDialog.FilterIndex = 4;
						}
						else
						{
							saveFileDialog.DefaultExt = ".csv";
							saveFileDialog.FilterIndex = 1;
						}

						if (saveFileDialog.ShowDialog() != DialogResult.OK)
						{
							return;
						}

						strOutputName = saveFileDialog.FileName;
						if (saveFileDialog.FilterIndex == 1)
						{
							boolTabDelimited = true;
						}
					}

					if (string.IsNullOrEmpty(strOutputName))
					{
						return;
					}

					// The comparison ignores case, so Data.cba and data.CBA both count as the
					// source file and are refused.
					if (string.Compare(strOutputName, fullFileNameIn, true) == 0)
					{
						MessageBox.Show(AllTexts.ERR_File_SaveSame, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// An edited name must still keep a sample suffix. EndsWith here is
					// case-sensitive.
					if (BuildingSampleForCATI
						&& !(strOutputName.EndsWith(" Sample.asc") || strOutputName.EndsWith("_Sample.asc")))
					{
						MessageBox.Show(AllTexts.ERR_QIF_SampleName, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// The extension decides which save runs, and a type matching none of the three
					// branches writes nothing.
					dfTypeRequested = DataGeneral.GetFileTypeFromName(strOutputName, out dfSubTypeRequested);

					if (dfTypeRequested == DataFileType.BinaryType)
					{
						// The output gets new RawDataDetails built from the data's project
						// parameters rather than the source file's details.
						RawDataDetails rddOut = new RawDataDetails(drb.PdpForData)
						{
							BuildingSampleForCATI = BuildingSampleForCATI
						};

						DataSaveRaw(mainClass.psMain, rddOut, strOutputName);
					}
					else if (dfTypeRequested == DataFileType.UnicodeType)
					{
						// CSVC details are the default. When boolTabDelimited is set they are
						// replaced by SpreadFileDetails(false), keeping whatever file type that
						// constructor sets.
						SpreadFileDetails sfdOut = new SpreadFileDetails(true)
						{
							CftSpread = CSVFileType.CSVC
						};
						if (boolTabDelimited)
						{
							sfdOut = new SpreadFileDetails(false);
						}
						sfdOut.StrFullFileName = strOutputName;
						sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
						sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);

						DataSaveCSV(sfdOut);
					}
					else if (dfTypeRequested == DataFileType.OpenXMLType)
					{
						DataSaveOpenXML(strOutputName);
					}
				}
				else if (dfd.drft == DataFileType.BinaryType)
				{
					// Without convert, the data goes back to the file it came from, in the format
					// it was read as.
					DataSaveRaw(mainClass.psMain, drb.RawDataDetails as RawDataDetails,
						fullFileNameIn);
				}
				else if (dfd.drft == DataFileType.UnicodeType)
				{
					DataSaveCSV(drb.sfd);
				}
				else if (dfd.drft == DataFileType.OpenXMLType)
				{
					DataSaveOpenXML(fullFileNameIn);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return;
		}

		/// <summary>
		/// Only the first call after an open writes the close history line and releases the file,
		/// because dfd is then null; ClearDead runs on every call. For example, an open 95.7
		/// seconds ago records "95", since the cast truncates.
		/// </summary>
		private void DataRefreshStopUsingFile()
		{
			if (dfd != null)
			{
				TimeSpan ts = DateTime.Now.Subtract(dtWhenOpened);
				int seconds = (int)ts.TotalSeconds;

				HistoryFileLine hfl = new HistoryFileLine(dfd.strFullName, AllTexts.CON_Data_Close)
				{ strValue = seconds.ToString() };
				hfl.HistoryFileAdd();

				CompanionTools.StopUsingFile(dfd, false);
				dfd = null;
			}

			// Remove closed files from file list

			mainClass.dfdc.ClearDead();
		}

		/// <summary>
		/// Writes the record block as a raw file and reports success. In-place saves lock and
		/// archive the source, then rewrite it starting with the preamble, while conversions open a
		/// new output file. The full path ends by releasing the file through
		/// DataRefreshStopUsingFile.
		/// </summary>
		private bool DataSaveRaw(
			ProjectSettings psMain,		// project settings
			RawDataDetails rddOut,	// This file
			string strFileNameOut
			)
		{

			#region Inital Lock and Archive
			RawDataTypes rdtFileType = default(RawDataTypes);
			bool boolFail = false;

			// Don't try to lock if converting

			if (!convert && !LockRawFileNow())
			{
				return false;
			}

			// Get the path and file name for the file to write with

			RawFileDetails rfdOut = rddOut.FirstRawFile();

			Cursor cCursor;

			if (!convert)
			{
				// Archive the existing read-data

				cCursor = mainClass.Cursor;
				mainClass.Cursor = Cursors.WaitCursor;
				try
				{
					// The archive must be taken before the preamble is written over the same file.
					// If archiving fails, nothing is written over it.
					if (!RawDataTools.ArchiveRawData(rfdOut))
					{
						return false;
					}

					if (drb.UsingVerbatimFile)
					{
						SpreadDataTools.ArchiveSpreadData(dfd.drb.sfdVerbatim);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
					boolFail = true;
				}
				finally
				{
					mainClass.Cursor = cCursor;
				}

				// Flag to close file after save
				dfd.drs = DataReadStatus.ClosedDown;
			}
			#endregion

			#region Initialise settings

			CompanionTools.FixDataLocations(pdMain, mainClass);

			drb.SetSessionZZZ();

			bool boolSaveStarted = false;

			#endregion

			#region First save of data

			DataLog dlLog;
			long lngSaved;

			try
			{
				HistoryFileLine hflSave = new HistoryFileLine(strFileNameOut, AllTexts.CON_Data_Save);
				hflSave.HistoryFileAdd();

				DataLog dlSave = new DataLog(AllTexts.INF_Log_Save, strFileNameOut, 10000);

				if (convert)
				{
					// RawDataOpenWrite reports the type found from the name. A type that doesn't
					// suit the project's binary or character format is shown as an error, but the
					// save still goes ahead.
					if (rddOut.RawDataOpenWrite(strFileNameOut, dlSave, out rdtFileType))
					{
						if (pdMain.Pdp.BinaryDataFormat)
						{
							if (rdtFileType != RawDataTypes.VELDATRO
								&& rdtFileType != RawDataTypes.Quantum
								&& rdtFileType != RawDataTypes.IBMOLD)
							{
								MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
								// Drop through
							}
						}
						else
						{
							if (rdtFileType !=
								RawDataTypes.Unicode
								&& rdtFileType != RawDataTypes.UTF8)
							{
								MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
								// Drop through
							}
						}
						boolSaveStarted = true;
					}

					// Messages gathered while opening are shown whether or not the open succeeded.
					if (dlSave.HasContents)
					{
						FormDataLog formDataLog = new FormDataLog(mainClass, dlSave);

						mainClass.AddOwnedForm(formDataLog);
						formDataLog.Show();
					}
				}
				else
				{
					// For in-place saves the preamble goes to rfdOut, the first raw file of the
					// source details.
					rddOut.RawDataWritePreamble(rfdOut, dlSave);
					boolSaveStarted = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

				return false;

			}

			// An output that could not be opened ends the save here, before any records are
			// written.
			if (!boolSaveStarted)
			{
				return false;
			}
			#endregion

			#region Save data
			dlLog = new DataLog(AllTexts.INF_Log_Save, rddOut.FullFileName, 10000);

			cCursor = mainClass.Cursor;

			mainClass.Cursor = Cursors.WaitCursor;

			lngSaved = 0;

			try
			{
				// Writes all records with no selection and returns the count shown to the user;
				// the count stays 0 if this throws.
				lngSaved = RawDataTools.OutputRawDataPlus(psMain, drb, DataSelected.None, null, rddOut, dlLog);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				boolFail = true;
			}
			finally
			{ mainClass.Cursor = cCursor; }

			if (dlLog.HasContents)
			{
				FormDataLog formDataLog = new FormDataLog(mainClass, dlLog);

				mainClass.AddOwnedForm(formDataLog);

				formDataLog.Show();
			}

			#endregion

			#region Final cleanup. Check for save of verbatim data

			MessageBox.Show(lngSaved + AllTexts.INF_File_RecordsWritten + rddOut.FullFileName,
				AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

			rddOut.Dispose();
			rddOut = null;

			// Now check for verbatim save

			if (dfd.drb.UsingVerbatimFile)
			{
				// The verbatim file sits beside the output with the verbatim label added. For
				// C:\p\out.cba it becomes C:\p\out <label>.csv, where <label> is
				// AllTexts.CON_File_Verbatim.
				SpreadFileDetails sfdVerbatimOut = new SpreadFileDetails(false)
				{
					CftSpread = CSVFileType.CSVC,
					StrFullFileName = Path.GetDirectoryName(strFileNameOut)
					+ Path.DirectorySeparatorChar.ToString() + Path.GetFileNameWithoutExtension(strFileNameOut)
					+ " " + AllTexts.CON_File_Verbatim + ".csv"
				};

				CSVSaveType csvst = CSVSaveType.RawData;
				if (convert)
				{
					csvst = CSVSaveType.RawDataConvert;
				}

				// Save verbatim file (true back means it found an error)

				if (SpreadDataTools.SaveVerbatimFile(mainClass, dfd.drb, DataSelected.None, null,
					sfdVerbatimOut, csvst))
				{
					boolFail = true;
				}

				// Collect messages from export

				FormLog formEntryLog;
				FormDataLog formDataLog;

				if (sfdVerbatimOut.ElLogSpread.HasContents)
				{
					formEntryLog = new FormLog(mainClass, sfdVerbatimOut.ElLogSpread, null);
					mainClass.AddOwnedForm(formEntryLog);
					formEntryLog.Show();
				}

				if (sfdVerbatimOut.DlLogSpread.HasContents)
				{
					formDataLog = new FormDataLog(mainClass, sfdVerbatimOut.DlLogSpread);
					mainClass.AddOwnedForm(formDataLog);
					formDataLog.Show();
				}

				// Inform user

				if (!boolFail)
				{
					// Shown only when no earlier step set boolFail, including the archive, the
					// data write and the verbatim save.
					MessageBox.Show(AllTexts.INF_File_Saved + " " + sfdVerbatimOut.StrFullFileName,
						AllTexts.INF_Banner_Question, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				// Close all down

				sfdVerbatimOut.CloseAll();
				sfdVerbatimOut = null;

			}
			#endregion

			// End by stopping refer and access to the data file

			DataRefreshStopUsingFile();

			// True only if no step flagged a failure; the early exits above return false.
			return !boolFail;
		}

		/// <summary>
		/// Saves the record block as a CSV or QPSMR file through sfdOut and reports success. It
		/// locks only for in-place saves, marks the file for closing, writes, shows logs and a
		/// record count, and finishes by releasing the file.
		/// </summary>
		private bool DataSaveCSV(SpreadFileDetails sfdOut)
		{
			bool boolFail = false;

			if (!convert && !LockRawFileNow())
			{
				return false;
			}

			// Archive the existing read-data

			Cursor c = mainClass.Cursor;
			mainClass.Cursor = Cursors.WaitCursor;
			try
			{
				// Archives whichever file sfdOut names, which when converting is the new output
				// path. A failure is reported and marks the result failed but does not stop the
				// save.
				SpreadDataTools.ArchiveSpreadData(sfdOut);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);

				boolFail = true;
			}
			finally
			{
				mainClass.Cursor = c;
			}

			// Flag to close file after save
			dfd.drs = DataReadStatus.ClosedDown;

			CompanionTools.FixForCSVData(pdMain, mainClass);

			dfd.drb.SetSessionZZZ();

			// Fresh logs are made here, replacing any logs the caller attached to sfdOut.
			sfdOut.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName, 10000);
			sfdOut.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfdOut.StrFullFileName);


			// Save data

			c = mainClass.Cursor;  // c reused

			mainClass.Cursor = Cursors.WaitCursor;

			long lngSaved = 0;

			try
			{
				HistoryFileLine hflSave = new HistoryFileLine(sfdOut.StrFullFileName, AllTexts.CON_Data_Save);
				hflSave.HistoryFileAdd();

				// Fills sfdOut from the record block first; the chosen writer then writes it and
				// returns the record count.
				dfd.drb.OutputCSVData(DataSelected.None, false, sfdOut);

				CSVSaveType csvst = CSVSaveType.RawData;
				if (convert)
				{
					csvst = CSVSaveType.RawDataConvert;
				}

				// QPSMR files use their own writer, and every other CSV type goes through
				// SaveDataToCSV.
				if (sfdOut.CftSpread == CSVFileType.QPSMR)
				{
					lngSaved = HandleSpread.SaveDataToQPSMRda(sfdOut, csvst);
				}
				else
				{
					lngSaved = HandleSpread.SaveDataToCSV(sfdOut, csvst);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				boolFail = true;
			}
			finally
			{ mainClass.Cursor = c; }

			if (sfdOut.ElLogSpread.HasContents)
			{
				FormLog formEntryLog = new FormLog(mainClass, sfdOut.ElLogSpread, null);
				mainClass.AddOwnedForm(formEntryLog);
				formEntryLog.Show();
			}

			if (sfdOut.DlLogSpread.HasContents)
			{
				FormDataLog formDataLog = new FormDataLog(mainClass, sfdOut.DlLogSpread);
				mainClass.AddOwnedForm(formDataLog);
				formDataLog.Show();
			}

			// Delete any index file left beside the saved file

			string fileName = Path.ChangeExtension(sfdOut.StrFullFileName,
				Path.GetExtension(sfdOut.StrFullFileName).ToLower() + "_index");

			// The index name adds _index to the lowered extension, so C:\p\Data.CSV gives
			// C:\p\Data.csv_index.
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}

			// The count is shown even after a failed save, and is 0 if writing threw before
			// returning.
			MessageBox.Show(lngSaved + AllTexts.INF_File_RecordsWritten + sfdOut.StrFullFileName,
				AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

			sfdOut.CloseAll();
			sfdOut = null;

			DataRefreshStopUsingFile();

			return !boolFail;
		}

		/// <summary>
		/// Writes the record block's DataSet to an Excel workbook, including location columns and
		/// totals. It then shows the count and releases the file.
		/// </summary>
		private void DataSaveOpenXML(string strFileNameOut)
		{
			try
			{
				long lngSaved = 0;
				try
				{
					HistoryFileLine hflSave = new HistoryFileLine(strFileNameOut, AllTexts.CON_Data_Save);
					hflSave.HistoryFileAdd();

					DataTableOptions dto = new DataTableOptions
					{
						Dtos = DataTableOutputScope.WithLocationsAndTotals,
						ColumnsOut = drb.ColumnsWithLocations()
					};
					lngSaved = OpenXMLHandling.CreateExcelDocument(dto, drb.DataSet, strFileNameOut);
				}
				catch (Exception ex)
				{
					// A failed write is reported, and the count message still follows, showing 0.
					MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				MessageBox.Show(lngSaved + AllTexts.INF_File_RecordsWritten + strFileNameOut,
					AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Reached on both success and failure, so the file is released after every OpenXML
			// attempt.
			DataRefreshStopUsingFile();
		}

		/// <summary>
		/// Returns true when the in-place lock is taken. On failure it may start a reload of the
		/// data or of the verbatims, as LockRawFile reports, and returns false. The current save
		/// then stops, and the reopened file reaches formDO_DataOpenFinished again.
		/// </summary>
		internal bool LockRawFileNow()
		{
			bool reload, reread;

			// Check that file hasn't been archived

			if (RawDataTools.LockRawFile(dfd.drb, dfd.drft, out reload, out reread))
			{
				return true;
			}

			if (reload)
			{
				DataReload();
			}
			if (reread)
			{
				VerbatimReload();
			}

			return false;
		}

		/// <summary>
		/// With a file still held, this reopens it with a Reload request; otherwise it starts a
		/// fresh open.
		/// </summary>
		private void DataReload()
		{
			if (dfd != null)
			{
				RawFileReadAgain();
			}
			else
			{
				FileToReadOpen();
			}
		}

		/// <summary>
		/// Reopens the same file with an Append request, modally. Only DataOpenFinished is
		/// attached, so dfd, drb and the open time from the first open are kept.
		/// </summary>
		private void VerbatimReload()
		{
			DataFileOptions dfo = new DataFileOptions(dec, false, true);

			// Put back the data file number whose file is to be read

			dfdl[0] = dataFileNumber;

			// Set new form to reload file but with verbatim data

			formDO = new FormDataOpen(mainClass, pdMain, dfdl,
				DataReadRequest.Append, dfo);
			mainClass.AddOwnedForm(formDO);

			formDO.DataOpenFinished +=
				new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);

			formDO.ShowDialog();
		}

		/// <summary>
		/// Releases the file first, so the reopened copy comes back through DataOpenNewFile, which
		/// sets dfd, drb and the open time again. The form runs non-modally, so the result is false
		/// whether or not the reload later succeeds.
		/// </summary>
		public bool RawFileReadAgain()
		{
			try
			{
				// Release lock etc.

				DataRefreshStopUsingFile();

				DataFileOptions dfo = new DataFileOptions(dec, false, true);

				// Put back the data file number whose file is to be read

				dfdl[0] = dataFileNumber;

				// Set new form to reload file

				formDO = new FormDataOpen(mainClass, pdMain, dfdl,
					DataReadRequest.Reload, dfo);
				mainClass.AddOwnedForm(formDO);

				formDO.DataOpenNewFile +=
					new FormDataOpen.DataOpenNewFileDelegate(formDO_DataOpenNewFile);
				formDO.DataOpenFinished +=
					new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);

				formDO.Show();

				return false;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
	}
	#endregion
}
