/*
 * Menu, toolbar and status-bar handlers of the main form, nearly all forwarding to a routine of
 * the same partial class, together with the file handling for the project: new, open, close, save,
 * save as, reload, Triple-S import and CL script export. Opening, New and Save As often start a
 * second copy of the executable with the file as its argument, instead of loading into this
 * window. After a Save As this window always exits; after a New it exits only when its own project
 * is blank. Saving works on the shared pdMain project and its locked file stream. It turns off the
 * fswQDF watcher's events while writing and turns them back on afterwards. The sProjectToOpen
 * field is cleared before the open dialog and read after it closes.
 */
using System;
using System.Diagnostics;
using System.IO;

using HandleTripleS;
using VeldaTro.Britenix.CL;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Program;
using System.Deployment.Application;
using System.Drawing;
using System.IO.Compression;
using System.Reflection;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using DocumentFormat.OpenXml;

namespace VeldaTro.Britenix.Program
	{
	public partial class Companion : Form
		{
		/// <summary>
		/// Each handler from here on only forwards to the routine that does the work; a boolean
		/// argument picks the variant, such as all entries versus selected ones.
		/// </summary>
		private void menuItemProjectEntryList_Click(object sender, EventArgs e)
			{
			ProjectListEntries();
			}

			private void menuItemViewSelected_Click(object sender, EventArgs e)
				{
				ProjectViewSelected();
				}

			private void menuProjectClassicPrepare_Click(object sender, EventArgs e)
				{
				ProjectPrepareClassic();
				}

			private void menuItemProjectRefresh_Click(object sender, EventArgs e)
				{
				EntryList();
				}

		private void menuItemInputTestAll_Click(object sender, EventArgs e)
			{
			TestDataInputFromMain(false);
			}

			private void menuItemInputTestSelected_Click(object sender, EventArgs e)
				{
				TestDataInputFromMain(true);
				}

			private void menuItemInputUpdate_Click(object sender, EventArgs e)
				{
				InputUpdateData();
				}

			private void menuItemInputCreate_Click(object sender, EventArgs e)
				{
				InputFileCreate();
				}

		private void menuItemInputUse_Click(object sender, EventArgs e)
			{
			FileOpen(true,false,false);
			}

			private void menuItemAnswersExtract_Click(object sender, EventArgs e)
				{
				InputFileExtract();
				}

			private void menuItemInputDownloadAll_Click(object sender, EventArgs e)
				{
				InputDownloadFiles(false);
				}

			private void menuItemInputDownloadNew_Click(object sender, EventArgs e)
				{
				InputDownloadFiles(true);
				}

			private void menuItemInputConvert_Click(object sender, EventArgs e)
				{
				InputFileConvert();
				}

			private void menuItemInputCombine_Click(object sender, EventArgs e)
				{
				InputFileCombine();
				}

			private void menuItemInputTextToResponse_Click(object sender, EventArgs e)
				{
				DataTextToVariables();
				}

			private void menuItemInputMultiCombinations_Click(object sender, EventArgs e)
				{
				MultiCombinations();
				}

			private void menuItemInputQIF_Click(object sender, EventArgs e)
				{
				// The QIF item for input runs only when LicensedNumber accepts this feature
				// number; the CATI QIF item further down checks its own number and passes
				// QifUsage.ForCati instead.
				if (!LicensedNumber(3069))
					return;
				CatiCreateQIF(QifUsage.ForInput);
				}

			private void menuItemDataRefresh_Click(object sender, EventArgs e)
				{
				DataRefreshData();
				}

		private void menuDataCheck_Click(object sender, EventArgs e)
			{
			DataCheckData();
			}

			private void menuItemDataUpdate_Click(object sender, EventArgs e)
				{
				// Update and View share DataViewData; the first flag is true only here, and the
				// second flag is true only for View Selected.
				DataViewData(true,false);
				}

			private void menuItemDataMerge_Click(object sender, EventArgs e)
				{
				DataMergeData();
				}

			private void menuDataWeight_Click(object sender, EventArgs e)
				{
				DataWeight();
				}

		private void menuDataView_Click(object sender, EventArgs e)
			{
			DataViewData(false, false);
			}

			private void menuDataViewSelected_Click(object sender, EventArgs e)
				{
				DataViewData(false, true);
				}

			private void menuItemDataToAnother_Click(object sender, EventArgs e)
				{
				DataToAnother();
				}

			private void menuDataExport_Click(object sender, EventArgs e)
				{
				DataExportOnly();
				}

			private void menuExportCoding_Click(object sender, EventArgs e)
				{
				DataExportCodeFile();
				}

		private void menuDataReadyList_Click(object sender, EventArgs e)
			{
			// With no entries nothing opens; otherwise the form is shown modeless and owned by
			// this form, so CloseAllDialogs closes it with the others.
			if (HasNoEntries())
				return;

			FormDataOpenUsed fdou = new FormDataOpenUsed(this, pdMain.Pdp, null);
			this.AddOwnedForm(fdou);
			fdou.Show();
			}

			private void menuEmptyDataReady_Click(object sender, EventArgs e)
				{
				DataEmptyList();
				}

		private void MenuItemCATICreateQuota_Click(object sender, EventArgs e)
			{
			CATICreateQuota();
			}

			private void MenuItemCatiViewQuota_Click(object sender, EventArgs e)
				{
				CATIViewQuota(false);
				}

			private void MenuItemCatiEditQuota_Click(object sender, EventArgs e)
				{
				// Viewing a quota needs no licence check, but editing it, the same routine with
				// the flag set, does.
				if (!LicensedNumber(3072))
					return;
				CATIViewQuota(true);
				}

			private void MenuItemCATICreateSample_Click(object sender, EventArgs e)
				{
				CATICreateSample();
				}

			private void MenuItemCATIAddSample_Click(object sender, EventArgs e)
				{
				CATIAddSample();
				}

			private void menuItemCatiSampleReport_Click(object sender, EventArgs e)
				{
				CatiSampleReport();
				}

			private void menuItemCatiCurrent_Click(object sender, EventArgs e)
				{
				CatiCurrentCopy(false);
				}

			private void menuItemCATICurrentExport_Click(object sender, EventArgs e)
				{
				CatiCurrentCopy(true);
				}

			private void menuItemCatiLatestOutcomes_Click(object sender, EventArgs e)
				{
				CatiOutcomeReports(false);
				}

			private void menuItemCatiCallOutcomes_Click(object sender, EventArgs e)
				{
				CatiOutcomeReports(true);
				}

			private void menuItemCatiAppList_Click(object sender, EventArgs e)
				{
				CatiAppointmentList();
				}

			private void menuItemCatiSerialErrors_Click(object sender, EventArgs e)
				{
				CatiSerialList(true);
				}

			private void menuItemCatiSerialFull_Click(object sender, EventArgs e)
				{
				CatiSerialList(false);
				}

			private void menuItemCatiSampleEncrypt_Click(object sender, EventArgs e)
				{
				CatiSampleEncrypt(false);
				}

			private void menuItemCatiSampleDecrypt_Click(object sender, EventArgs e)
				{
				CatiSampleEncrypt(true);
				}

			private void menuItemCatiGetKeys_Click(object sender, EventArgs e)
				{
				CatiGetKeys();
				}

			private void menuItemCatiQIF_Click(object sender, EventArgs e)
				{
				if (!LicensedNumber(3070))
					return;
				CatiCreateQIF(QifUsage.ForCati);
				}


		private void menuReportSummary_Click(object sender, EventArgs e)
			{
			DataViewSummary();
			}

			private void menuReportDrill_Click(object sender, EventArgs e)
				{
				// The drill routine gets drbAnalysis only for an analysis-only project and null
				// otherwise; the toolbar's DDD button passes the same choice.
				DataDrill(pdMain.Pdp.AnalysisOnly ? drbAnalysis : null);
				}

		private void menuAnalysisMake_Click(object sender, EventArgs e)
			{
			if (!LicensedNumber(3068))
				return;
			OpenDataFileGeneral(WhyOpeningDataFile.MakingAnalysis);
			}

			private void menuAnalysisUse_Click(object sender, EventArgs e)
				{
				FileOpen(false, true,false);
				}

			private void menuAnalysisDefaultFormats_Click(object sender, EventArgs e)
				{
				AnalysisDefaultFormats();
				}

			private void menuAnalysisOpenTables_Click(object sender, EventArgs e)
				{
				AnalysisTablesOpen(false);
				}

				private void menuAnalysisSummaryQTF_Click(object sender, EventArgs e)
					{
					AnalysisTablesOpen(true);
					}

			private void menuAnalysisRunTables_Click(object sender, EventArgs e)
				{
				AnalysisTablesRun();
				}

			private void menuAnalysisReflectExport_Click(object sender, EventArgs e)
				{
				DataExportReflect();
				}

		private void menuCLRunPP_Click(object sender, EventArgs e)
			{
			CLChooseAndRunPP();
			}

			private void menuCLRunCL_Click(object sender, EventArgs e)
				{
				CLChooseAndRunCL();
				}

			private void menuCLConvertCSV_Click(object sender, EventArgs e)
				{
				CLConvertCSV();
				}

			private void menuCLCheckSTP_Click(object sender, EventArgs e)
				{
				CLCheckSTP();
				}

			private void menuCLViewErrors_Click(object sender, EventArgs e)
				{
				CLViewErrors();
				}

		private void menuDataRawView_Click(object sender, EventArgs e)
			{
			DataRawView();
			}

			private void menuDataRawCSVView_Click(object sender, EventArgs e)
				{
				// Both raw CSV items build the same details object; the spreadsheet item also sets
				// FromClipboard before the shared viewer runs.
				SpreadFileDetails sfd = new SpreadFileDetails(false);
				DataRawCSVView(sfd);
				}

			private void menuDataRawSpread_Click(object sender, EventArgs e)
				{
				SpreadFileDetails sfd = new SpreadFileDetails(false);
				sfd.FromClipboard = true;
				DataRawCSVView(sfd);
				}

		private void menuToolsActivate_Click(object sender, EventArgs e)
			{
			ToolsActivate();
			}

			private void menuToolsViewLicences_Click(object sender, EventArgs e)
				{
				ToolsViewLicences();
				}

			private void menuToolsOptions_Click(object sender, EventArgs e)
				{
				ToolsOptions(false);
				}

			private void menuToolsMainWidths_Click(object sender, EventArgs e)
				{
				ToolsMainWidths();
				}

	  	private void menuHelpAbout_Click(object sender, EventArgs e)
			{
			HelpAbout();
			}

			private void menuHelpContents_Click(object sender, EventArgs e)
				{
				HelpContents();
				}

			private void menuHelpUpdates_Click(object sender, EventArgs e)
			   {
				InstallUpdateSyncWithInfo();
			   }

		private void toolBarMain_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
			{
			// The clicked button is matched by reference, and the first match wins, so a button
			// that appears in no branch does nothing. The toolbar Open passes ReflectOnly, where
			// the menu items pass InputOnly or AnalysisOnly.
			if (ReferenceEquals(e.Button, toolBarFileOpen))
				FileOpen(false,false,true);
			else
				if (ReferenceEquals(e.Button, toolBarFileSave))
					ProjectFileSave(false);
				else
					if (ReferenceEquals(e.Button, toolBarFileClassic))
						FileClassic();
					else
						if (ReferenceEquals(e.Button, toolBarCut))
							EditCut();
						else
							if (ReferenceEquals(e.Button, toolBarEditCopy))
								EditCopy();
							else
								if (ReferenceEquals(e.Button, toolBarEditPaste))
									EditPaste(false);
								else
									if (ReferenceEquals(e.Button, toolBarEditPasteSpecial))
										EditPasteSpecial(false);
									else
										if (ReferenceEquals(e.Button, toolBarEditUpdate))
											EditUpdate();
										else
											if (ReferenceEquals(e.Button, toolBarMoveUp))
												EntryMoveUp();
											else
												if (ReferenceEquals(e.Button, toolBarMoveDown))
													EntryMoveDown();
												else
													if (ReferenceEquals(e.Button, toolBarInsertQuestion))
														InsertQuestion(false, false);
													else
														if (ReferenceEquals(e.Button, toolBarInsertFilter))
															InsertFilter();
														else
															if (ReferenceEquals(e.Button, toolBarInsertVariable))
																InsertVariable();
															else
																if (ReferenceEquals(e.Button, toolBarProjectGlobal))
																	ProjectGlobal(false);
																else
																	if (ReferenceEquals(e.Button, toolBarProjectScan))
																		ProjectScan();
																	else
																		if (ReferenceEquals(e.Button, toolBarFindReplace))
																			EditTextReplace();
																		else
																			if (ReferenceEquals(e.Button, toolBarBlockUpdate))
																				EditBlockResponses();
																			else
																				if (ReferenceEquals(e.Button, toolBarSelectedTest))
																					TestDataInputFromMain(true);
																				else
																					if (ReferenceEquals(e.Button, toolBarTestInput))
																						TestDataInputFromMain(false);
																					else
																						if (ReferenceEquals(e.Button, toolBarMakeInput))
																							InputFileCreate();
																						else
																							if (ReferenceEquals(e.Button, toolBarCheckData))
																								DataCheckData();
																							else
																								if (ReferenceEquals(e.Button, toolBarViewData))
																									DataViewData(false, false);
																								else
																									if (ReferenceEquals(e.Button, toolBarExportData))
																										DataExportOnly();
																									else
																										if (ReferenceEquals(e.Button, toolBarDDD))
																											DataDrill(pdMain.Pdp.AnalysisOnly ? drbAnalysis : null);
																										else
																											if (ReferenceEquals(e.Button, toolBarMakeAnalysis))
																												OpenDataFileGeneral(WhyOpeningDataFile.MakingAnalysis);
																											else
																												if (ReferenceEquals(e.Button, toolBarTablesSetup))
																													AnalysisTablesOpen(false);
			}

		private void statusBarMainTop_PanelClick(object sender, StatusBarPanelClickEventArgs e)
			{
			// Clicking the Selected panel toggles the selection. If any entry is selected, all are
			// cleared; if none is, every entry is selected. An empty list returns at once.
			if (e.StatusBarPanel == statusBarPanelSelected)
				{
				if (listViewEntries.Items.Count <= 0)
					return;

				// inEntryList stays true only while the selection is changed item by item, inside
				// BeginUpdate and EndUpdate, and is cleared before the highlight and status are
				// refreshed once.
				inEntryList = true;
				listViewEntries.BeginUpdate();
				if (listViewEntries.SelectedItems.Count > 0)
					listViewEntries.SelectedItems.Clear();
				else
					foreach (ListViewItem lvi in listViewEntries.Items)
						lvi.Selected = true;
				listViewEntries.EndUpdate();
				inEntryList = false;
				SetHighlightedInEntryList(pdMain.Pdp.Entries.Count, false, false);
				SelectedToStatus();
				listViewEntries.Focus();
				}
			else
				if (e.StatusBarPanel == statusBarPanelGlobal || e.StatusBarPanel == statusBarPanelLocations)
					ProjectGlobal(false);
			}

		private void statusBarMain_PanelClick(object sender, StatusBarPanelClickEventArgs e)
			{
			// The Changed panel saves as an ordinary save, not a closing one; the Title panel
			// opens the global settings with true and the Letters panel with false.
			if (e.StatusBarPanel == statusBarPanelChanged)
				ProjectFileSave(false);
			else
				if (e.StatusBarPanel == statusBarPanelTitle)
					ProjectGlobal(true);
				else
					if (e.StatusBarPanel == statusBarPanelLetters)
						ProjectGlobal(false);
			}


		// ===========================================================================================================================================
		// === File handling =========================================================================================================================
		// ===========================================================================================================================================

		private bool FileNew()
			{
			// This returns false on a failed licence, a failed save or an exception, and true
			// otherwise, including when the dialog is cancelled.
			if (!LicensedNumber(3001))
				return false;
			try
				{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Title = AllTexts.INF_Save_NewQDF;
				sfd.Filter = "Questionnaire definition file|*.qdf";
				sfd.RestoreDirectory = true;
				sfd.InitialDirectory = GetProjectDirectory();
				sfd.DefaultExt = "qdf";
				sfd.FilterIndex = 1;
				if (sfd.ShowDialog() == DialogResult.OK)
					{
					// A fresh empty project is written straight to the chosen file.
					// ChangeExtension forces the suffix, so a chosen "survey.txt" is saved as
					// "survey.qdf".
					ProjectDistinct pd = new ProjectDistinct(Environment.UserName);
					String sFileName = Path.ChangeExtension(sfd.FileName, ".qdf");
					pd.Pdp.ftiu = FileTypeInUse.QDF;
					Cursor cursorNow = Cursor;
					Cursor = Cursors.WaitCursor;
					try
						{
						// On a failed write nothing is added to the recent list and no new window
						// starts.
						if (!SaveQDF(sFileName, pd.Pdp))
							{
							Cursor = cursorNow;
							return false;
							}

						RecentList.AddToRecentList(psMain, sFileName);
						Cursor = cursorNow;
						// The new project opens in a separate process. This window then exits only
						// when its own project is unchanged, empty and unnamed, so a blank window
						// is replaced rather than left beside the new one.
						OpenAnotherProject(sFileName);
						if (!pdMain.Pdp.HasChanged && pdMain.Pdp.IsProjectEmpty() && !pdMain.Pdp.IsProjectNamed())
							Application.Exit();
						}
					catch (Exception exc)
						{
						MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					// Restoring the cursor here also covers the path where the inner catch showed
					// an exception.
					Cursor = cursorNow;
					}
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
				}
			return true;
			}

		private void FileOpen(bool InputOnly, bool AnalysisOnly, bool ReflectOnly)
			{
			bool bPsmsqRequestsSent, bForceCaseSensitive;
			String sFilterMask;

			try
				{
				// Only a non-null sProjectToOpen after an OK result leads to any opening.
				sProjectToOpen = null;
				FormProjectOpen fpo = new FormProjectOpen(this, GetProjectDirectory(), InputOnly, AnalysisOnly, ReflectOnly);
				if (fpo.ShowDialog() == DialogResult.OK)
					if (sProjectToOpen != null)
						if (pdMain.Pdp.HasChanged || pdMain.Pdp.IsProjectNamed() || !pdMain.Pdp.IsProjectEmpty())
							OpenAnotherProject(sProjectToOpen);
						else
							{
							statusBarPanelFullPath.Text = "";
							// The loader is chosen by extension with a case-sensitive compare, so
							// only the exact lower-case forms listed match. Any other extension,
							// including upper-case ones, is loaded as a plain QDF with the reflect
							// flag false; .qrfx and .qrf load with it true.
							sFilterMask = Path.GetExtension(sProjectToOpen);
							if (String.Compare(sFilterMask, ".qpsmrinp") == 0)
								{
								// An input package stops here when it fails to open or reports
								// bForceCaseSensitive, so the status and mode steps below are
								// skipped.
								if (!OpenQPSMRinp(sProjectToOpen, out bForceCaseSensitive) || bForceCaseSensitive)
									return;
								}
							else
								if (String.Compare(sFilterMask, ".qpsmran") == 0)
									{
									if (!OpenQPSMRan(sProjectToOpen, out bPsmsqRequestsSent))
										return;
									}
								else
									if (String.Compare(sFilterMask, ".qpsmrpr") == 0)
										OpenQPSMRpr(sProjectToOpen);
									else
										if ((String.Compare(sFilterMask, ".qrfx") == 0) || (String.Compare(sFilterMask, ".qrf") == 0))
											OpenQDF(false, sProjectToOpen, pdMain, true);
										else
											OpenQDF(false, sProjectToOpen, pdMain, false);
							// These steps run after every branch that did not return. A project
							// flagged for data entry or analysis then goes straight into that
							// mode.
							SetReflect();
							GlobalToStatus();
							pdMain.Pdp.ProjectChangedPostEvent(false, this);
							if (pdMain.Pdp.DataEntryOnly)
								DoDataEntry();
							if (pdMain.Pdp.AnalysisOnly)
								DoAnalysis();
							}
			}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}

		internal void OpenAnotherProject(String strAnotherProject)
			{
			// The first module of the executing assembly gives the path of the running executable.
			// The quotes keep a path with spaces, such as My Projects\a.qdf, as one argument. The
			// new process is not waited for.
			Module mod = Assembly.GetExecutingAssembly().GetModules()[0];
			Process process = new Process();
			process.StartInfo.FileName = mod.FullyQualifiedName;
			process.StartInfo.Arguments = "\"" + strAnotherProject + "\"";
			process.Start();
			}

		private bool FileClose()
			{
			// With unsaved changes, Cancel keeps the project open and returns false, and Yes saves
			// as a closing save, returning false if that save fails. No discards the changes.
			if (pdMain != null)
				if (pdMain.Pdp.HasChanged)
					{
					DialogResult dr = MessageBox.Show(AllTexts.QUE_Closing_Changed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (dr == DialogResult.Cancel)
						return false;
					if (dr == DialogResult.Yes)
						if (!ProjectFileSave(true))
							return false;
					}
			try
				{
				// The teardown order is owned forms, then the file watcher, then the QDF file,
				// then the project contents, then the title and status. Any exception in it is
				// swallowed, and the method still returns true.
				CloseAllDialogs();
				if (fswQDF != null)
					{
					fswQDF.EnableRaisingEvents = false;
					fswQDF = null;
					}
				CompanionTools.CloseTheQDF(pdMain);
				pdMain.ClearAll();
				Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Short;
				// IntPtr.Size is 8 only in a 64-bit process, so the title gains " 64" there,
				// before the version.
				if (IntPtr.Size == 8)
					Text += " 64";
				Text += " " + EntryConstants.ProgramVersionFull;
				statusBarPanelFullPath.Text = "";
				ChangedToStatus();
				GlobalToStatus();
				EntryList();
				}
			catch
				{
				}
			return true;
			}

		private void CloseAllDialogs()
			{
			// Owned forms named FormLog or FormDataLog stay open; every other owned form is
			// closed.
			if (OwnedForms.GetLength(0) > 0)
				foreach (Form f in OwnedForms)
					if (!f.Name.Equals("FormLog") && !f.Name.Equals("FormDataLog"))
						f.Close();
			}

		internal bool ProjectFileSave(bool closing)
			{
			// A project with no path, one whose file could not be locked, or one opened from an
			// input or analysis package, cannot be saved in place, so the request becomes Save As.
			if (String.IsNullOrWhiteSpace(pdMain.Pdp.FullPath) || pdMain.Pdp.HasFailedToLock || pdMain.Pdp.DataEntryOnly || pdMain.Pdp.AnalysisOnly)
				return FileSaveAs();
			if (!LicensedNumber(3004))
				return false;
			// The selection list is set, then the project is prepared and checked. Either check
			// failing refreshes the list and returns false before the file is touched.
			SetSelectedList(false);
			try
				{
				// The argument is true only for a save that is not closing and a project with
				// NoScanBeforeSave set; a closing save always passes false.
				if (!PrepareForSave(!closing && pdMain.Pdp.NoScanBeforeSave))
					{
					EntryList();
					return false;
					}
				if (!CheckClassic())
					{
					EntryList();
					return false;
					}

				// The project file must be locked to go on. Without the lock the save returns
				// false, leaving the watcher and cursor as they were.
				CompanionTools.LockTheQDF(pdMain, out bool bProjectChanged);
				if (!pdMain.Pdp.HasBeenLocked)
					return false;
				// Before the file is overwritten, its whole current content is read from the
				// locked stream and copied to an archive file named by Archive. An empty file is
				// not archived.
				long iQDFsize = pdMain.FileStreamQDF.Length;
				if (iQDFsize > 0)
					{
					Byte[] buffer = new Byte[(int)iQDFsize];
					pdMain.FileStreamQDF.Position = 0L;
					pdMain.FileStreamQDF.Read(buffer, 0, (int)iQDFsize);
					string s = Archive.GetArchiveFileName(Archive.GetArchiveFolder(pdMain.Pdp),pdMain.Pdp.FullPath);
					FileStream fs = new FileStream(s, FileMode.Create, FileAccess.Write, FileShare.None);
					fs.Write(buffer, 0, (int)iQDFsize);
					fs.Close();
					}
				// The file is closed and the watcher's events are turned off, so the program's own
				// write is not reported as an outside change. Every path that goes on past this
				// point turns them back on.
				CompanionTools.CloseTheQDF(pdMain);
				if (fswQDF != null)
					fswQDF.EnableRaisingEvents = false;
				string sFullPath = pdMain.Pdp.FullPath;
				Cursor cursorNow = Cursor;
				Cursor = Cursors.WaitCursor;
				try
					{
					// A .qpsmrpr project is written by SaveQPSMRpr. The file's new write time is
					// stored in dtAskedReloadQDF and the pending reload question is cleared, so
					// the save is not taken for a change made elsewhere.
					if (String.Compare(Path.GetExtension(pdMain.Pdp.FullPath), ".qpsmrpr") == 0)
						{
						CompanionTools.SaveQPSMRpr(sFullPath, pdMain);
						dtAskedReloadQDF = File.GetLastWriteTimeUtc(sFullPath);
						pdMain.Pdp.DtLastChangedQDF = DateTime.UtcNow;
						isAskingReloadQDF = false;
						pdMain.Pdp.HasChanged = false;
						ChangedToStatus();
						}
					else
						{
						if (!SaveQDF(sFullPath, pdMain.Pdp))
							{
							Cursor = cursorNow;
							if (fswQDF != null)
								fswQDF.EnableRaisingEvents = true;
							return false;
							}
						pdMain.Pdp.HasChanged = false;
						// After an ordinary save the file is loaded again from disk; a closing
						// save skips this.
						if (!closing)
							{
							bool bLogIsOpen = false;
							// bLogIsOpen becomes true when any owned form has a name other than
							// FormLog.
							if (OwnedForms.GetLength(0) > 0)
								foreach (Form f in OwnedForms)
									if (!f.Name.Equals("FormLog"))
										bLogIsOpen = true;
							EntryListInfoCollection elic = pdMain.Pdp.EntryListInfoSelected.CloneList();
							ProjectDistinct pdHere = new ProjectDistinct(Environment.UserName);
							// With no such form, the reload goes into pdMain itself. Otherwise it
							// goes into a separate new project, and only its DtLastChangedQDF is
							// copied back to pdMain.
							if (!bLogIsOpen)
								pdHere = pdMain;
							LoadQDF(false, sFullPath, bLogIsOpen, pdHere, pdMain.Pdp.ProjectIsReflect);
							if (bLogIsOpen)
								pdMain.Pdp.DtLastChangedQDF = pdHere.Pdp.DtLastChangedQDF;
							// The selection is cloned before the reload and restored from that
							// clone afterwards. The highlighted entry is found again by its name
							// and stored position.
							pdMain.Pdp.EntryListInfoSelected = elic.CloneList();
							if (entryInListViewHighlighted != null)
								{
								int module = pdMain.Pdp.EntryFindEntryBase1(entryInListViewHighlighted.Name, entryInListViewHighlightedBase1);
								SetHighlightedInEntryList(module, true, true);
								}
							ChangedToStatus();
							GlobalToStatus();
							EntryList();
							pdMain.Pdp.ProjectChangedPostEvent(false, this);
							}
						}
					Cursor = cursorNow;
					}
				catch (Exception exc)
					{
					Cursor = cursorNow;
					MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// After an exception, a closing save returns false so the close stops. Any
					// other save goes on to turn the watcher back on and returns true.
					if (closing)
						return false;
					}
				if (fswQDF != null)
					fswQDF.EnableRaisingEvents = true;
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
				}
			return true;
			}

		private bool FileSaveAs()
			{
			// The licence is checked only when the project already has a path, so a first save of
			// an unnamed project skips it. The project is always prepared with false, without the
			// NoScanBeforeSave case.
			if (!String.IsNullOrWhiteSpace(pdMain.Pdp.FullPath))
				if (!LicensedNumber(3004))
					return false;
			try
				{
				if (!PrepareForSave(false))
					{
					EntryList();
					return false;
					}
				if (!CheckClassic())
					{
					EntryList();
					return false;
					}
				EntryList();
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.Title = AllTexts.INF_Save_NewQDF;
				sfd.Filter = "Questionnaire definition file|*.qdf";
				sfd.RestoreDirectory = true;
				sfd.InitialDirectory = GetProjectDirectory();
				sfd.DefaultExt = "qdf";
				sfd.FilterIndex = 1;
				// A cancelled dialog returns true with nothing written.
				if (sfd.ShowDialog() == DialogResult.OK)
					{
					pdMain.Pdp.ftiu = FileTypeInUse.QDF;
					String sFileName = Path.ChangeExtension(sfd.FileName, ".qdf");
					Cursor cursorNow = Cursor;
					Cursor = Cursors.WaitCursor;
					// The new name is the project's before writing, so the files it names are written
					// relative to the new folder; a failed save keeps the old name.
					string sOldPath = pdMain.Pdp.FullPath, sOldFolder = pdMain.Pdp.ProjectDirectory;
					GeneralProject.SetProjectFullPath(pdMain.Pdp, sFileName);
					try
						{
						if (!SaveQDF(sFileName, pdMain.Pdp))
							{
							pdMain.Pdp.FullPath = sOldPath;
							pdMain.Pdp.ProjectDirectory = sOldFolder;
							Cursor = cursorNow;
							return false;
							}

						// After a successful write, the new file is added to the recent list,
						// opened in a new process, and this window always exits.
						RecentList.AddToRecentList(psMain, sFileName);
						Cursor = cursorNow;
						OpenAnotherProject(sFileName);
						Application.Exit();
						}
					catch (Exception exc)
						{
						Cursor = cursorNow;
						MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
				}
			return true;
			}

		private Boolean ProjectReload()
			{
			try
				{
				// The file is closed first. With no path the project is just cleared; with one,
				// the file is loaded again by extension, using the same rules as opening.
				CompanionTools.CloseTheQDF(pdMain);
				if ((pdMain.Pdp.FullPath != null) && (pdMain.Pdp.FullPath.Length > 0))
					{
					sProjectToOpen = pdMain.Pdp.FullPath;
					// A successful load returns true at once. A failed one sets the reflect state
					// and asks whether to try again, and each Yes repeats the attempt.
					do
						{
						string s = Path.GetExtension(sProjectToOpen);
						if (String.Compare(s, ".qpsmrpr") == 0)
							{
							if (OpenQPSMRpr(sProjectToOpen))
								return true;
							}
						else
							if ((String.Compare(s, ".qrfx") == 0) || String.Compare(s, ".qrf") == 0)
								{
								if (OpenQDF(false, sProjectToOpen, pdMain, true))
									return true;
								}
							else
								{
								if (OpenQDF(false, sProjectToOpen, pdMain, false))
									return true;
								}
						SetReflect();
						}
					while (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
					}
				else
					pdMain.ClearAll();

				// This is reached only when no load succeeded: after No, with no path, or after an
				// exception. The title is reset, the data file cache is marked for reloading, and
				// false is returned.
				Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Short;
				if (IntPtr.Size == 8)
					Text += " 64";
				Text += " " + EntryConstants.ProgramVersionFull;
				statusBarPanelFullPath.Text = "";
				dfdc.AllNeedReloading();
				}
			catch (Exception exc)
				{
				MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}

			return false;
			}


		// ===========================================================================================================================================
		// === Exports ===============================================================================================================================
		// ===========================================================================================================================================

		/// <summary>
		/// Adds the variables of a chosen Triple-S .xml to the project as entries; with ZeroIsReject
		/// a value coded 0 becomes a reject.
		/// </summary>
		private void ImportTripleS(bool ZeroIsReject)
			{
			// The dialog starts in the project folder; cancelling leaves the project untouched and
			// opens no log.
			openFileDialogXML.InitialDirectory = GetProjectDirectory();
			if (openFileDialogXML.ShowDialog() != DialogResult.OK)
				return;
			String sFileName = openFileDialogXML.FileName;
			EntryLog elLoad = new EntryLog(AllTexts.INF_Log_Load, sFileName);
			try
				{
				// Only a positive count from the loader marks the selection and the project as
				// changed and refreshes the list. Faults from any exception go into the same log,
				// which is shown only when it holds something.
				if (TripleSRead.LoadFromTripleS12File(elLoad, sFileName, pdMain.Pdp, ZeroIsReject) > 0)
					{
					SelectedHasChanged(false);
					CompanionTools.ProjectHasBeenChanged(pdMain, this);
					EntryList();
					}
				}
			catch (Exception ex)
				{
				elLoad.AddFault(sFileName, AllTexts.ERR_File_Read, ex);
				}
			if (elLoad.HasContents)
				{
				FormLog flView = new FormLog(this, elLoad);
				AddOwnedForm(flView);
				flView.Show();
				}
			}

		private void ExportCL()
			{
			// The project must pass the same preparation and classic checks as a save, and a data
			// file name must be chosen. Either failing, or an empty name, ends the export with
			// nothing written.
			if (!PrepareForSave(false))
				{
				EntryList();
				return;
				}
			if (!CheckClassic())
				{
				EntryList();
				return;
				}
			EntryList();
			String sName = GetDataFileName();
			if (String.IsNullOrWhiteSpace(sName))
				return;
			TablesDetailsClassic tdc = new TablesDetailsClassic();
			tdc.Ftiut = FileTypeInUseTables.CL;
			tdc.Tdcg.StrRelativeDataNames.Add(sName);
			DataReadFileSubType fileSub;
			// A data file that GetFileTypeFromName reports as Ascii is marked as CSV in the table
			// details, so the script reads it that way.
			if (DataGeneral.GetFileTypeFromName(sName, out fileSub) == DataFileType.Ascii)
				tdc.Tdcg.IsDataAsCSV = true;

			saveFileDialogSTP.InitialDirectory = GetProjectDirectory();
			// The suggested script name is the project name with .stp in place of its extension,
			// starting in the project folder.
			saveFileDialogSTP.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName, ".stp");
			if (saveFileDialogSTP.ShowDialog() == DialogResult.OK)
				{
				String sSaveFilename = saveFileDialogSTP.FileName;
				EntryLog elog = new EntryLog(AllTexts.INF_Log_Save, sSaveFilename);
				try
					{
					String sOutput;
					// The script is built in memory and then written in one step. new
					// UTF8Encoding(true) makes the file start with a UTF-8 byte order mark. The
					// completion message is shown whenever the write succeeds, even when the log
					// holds warnings.
					CreateSTP.SaveScriptAsString(elog, sSaveFilename, pdMain.Pdp, PurposeOfSTP.ToRun, tdc, out sOutput);
					File.WriteAllText(sSaveFilename, sOutput, new UTF8Encoding(true));
					MessageBox.Show(AllTexts.INF_File_Saved + sSaveFilename, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				catch (Exception exc)
					{
					elog.AddFault(sSaveFilename, AllTexts.ERR_Save_Fail, exc);
					}
				// A failed build or write only adds a fault to the log, which is then shown beside
				// the form.
				if (elog.HasContents)
					{
					FormLog flog = new FormLog(this, elog, null);
					AddOwnedForm(flog);
					flog.Show();
					}
				}
			}
		}
}
