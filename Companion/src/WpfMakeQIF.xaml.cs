/*
 * Builds a QIF text file describing an interviewing setup, writes the matching QSN serial-number
 * file, and copies the files the QIF names into an output folder. Window_Loaded prefills the form
 * from the project details. QIFOpen_Click can load an existing QIF through ReadFileQIFLocal, which
 * refills the controls and works out the next serial from the QSN stored beside it. Both save
 * buttons run GatherInfoPart1 to validate the form into a QifDetails, then set strStoreFolder,
 * then run GatherInfoPart2, WriteQIFAndQSN and CopyFiles, which all look up destination paths
 * through that folder. The isDrawing flag stops the checkbox handlers from reacting while code
 * fills the controls.
 */
using Microsoft.Win32;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using Path = System.IO.Path;

namespace VeldaTro.Britenix.Program
	{/// <summary> 
	/// R/O et al simple make qif 
	/// </summary>
	public partial class WpfMakeQIF : Window
		{ private readonly ProjectDetailsPortable Pdp;
		/// <summary>
		/// IsCati is fixed at construction. Window_Loaded uses it to choose whether the sample and
		/// quota controls are disabled or hidden.
		/// </summary>
		private readonly ProjectSettings psMain ; private readonly bool IsCati;
		/// <summary>
		/// Folder of the last QIF read by ReadFileQIFLocal, and null until one is read. SaveAs uses
		/// it as the default folder. The copy steps compare it with strStoreFolder and, when they
		/// match, keep existing destination files instead of offering to overwrite them.
		/// </summary>
		private string strOpenedFolder;
		/// <summary>
		/// Output folder chosen by SaveHere_Click or SaveAs_Click. GetDestinationName combines
		/// every destination path with it, so it must be set before GatherInfoPart2 runs.
		/// </summary>
		private string strStoreFolder;
		/// <summary>
		/// True while code is filling controls, so HasSample_Checked and HasQuota_Checked return at
		/// once instead of opening browse dialogs.
		/// </summary>
		private bool isDrawing;

		public WpfMakeQIF() {InitializeComponent();}
		/// <summary>
		/// Chains to this() so InitializeComponent has built the controls before the fields and the
		/// project font settings are applied.
		/// </summary>
		public WpfMakeQIF(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn,bool IsCatiIn) : this()
			{Pdp = pdpIn;psMain = psMainIn;FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
				FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);IsCati = IsCatiIn; }

			/// <summary>
			/// Wraps the prefill in isDrawing. In CATI mode the sample and quota boxes start
			/// disabled, until their checkboxes enable them, and telephone interviewing is
			/// preselected. Otherwise those controls and their checkboxes are collapsed.
			/// </summary>
			private void Window_Loaded(object sender, RoutedEventArgs e)
			{isDrawing = true; if (IsCati)
					{QIFSample.IsEnabled = false;SampleBrowse.IsEnabled = false;QIFQuota.IsEnabled = false;
						QuotaBrowse.IsEnabled = false;RadioTelephone.IsChecked = true;}
				else {QIFSample.Visibility = Visibility.Collapsed;SampleBrowse.Visibility = Visibility.Collapsed;
						QIFQuota.Visibility = Visibility.Collapsed;QuotaBrowse.Visibility = Visibility.Collapsed;
						HasQuota.Visibility = Visibility.Collapsed;HasSample.Visibility = Visibility.Collapsed; } 
				// The main data name is prefilled only for a case-sensitive .asc or .cba ending.
				// For example, a path ending in Survey.cba gives "Survey.cba", while Survey.dat
				// leaves the box as designed.
				if (!string.IsNullOrWhiteSpace(Pdp.DataFullPath))
					{var r = Path.GetFileName(Pdp.DataFullPath);if (r != null)
							{if (r.EndsWith(".asc")||r.EndsWith(".cba"))
									{QIFMain.Text = r;}}}

				QIFQuota.Text = Path.GetFileName(Pdp.QuotaFullPath);
				// The serial file takes the project file's base name, so Survey.qdf gives
				// "Survey.qsn".
				QIFSerial.Text = Path.GetFileNameWithoutExtension(Pdp.FullPath) + ".qsn";
				QIFTitle.Text = Pdp.ProjectTitle;QIFPath.Content = "";QIFName.Content = ""; isDrawing = false;
				// Attached after loading, so every way of closing, including the title bar button,
				// sets DialogResult to false.
				Closing += Closing_Click; }
			private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
				{DialogResult = false; }
			private void ButtonCancel_Click(object sender, RoutedEventArgs e)
				{DialogResult = false;Close(); }
			private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
				{Pdp.DoHelpCall("make_qif");e.Handled = true; }
			/// <summary>
			/// Ticking enables the sample controls and opens the browse dialog straight away when
			/// no name is present. Unticking disables them and clears the name, so GatherInfoPart2
			/// never sees a stale sample. SampleBrowse_Click may untick the box again if the dialog
			/// is cancelled with no name.
			/// </summary>
			private void HasSample_Checked(object sender, RoutedEventArgs e)
				{if (isDrawing) return; if (HasSample.IsChecked == true) //' Boolean check
						{QIFSample.IsEnabled = true;SampleBrowse.IsEnabled = true;if (string.IsNullOrEmpty(QIFSample.Text))
								SampleBrowse_Click(this, new RoutedEventArgs());}
					else {QIFSample.IsEnabled = false;SampleBrowse.IsEnabled = false;QIFSample.Text = "";} }
			/// <summary>
			/// Mirrors HasSample_Checked for the quota file. QuotaBrowse_Click can also untick the
			/// box itself when a dialler study name is missing.
			/// </summary>
			private void HasQuota_Checked(object sender, RoutedEventArgs e)
				{if (isDrawing) return; if (HasQuota.IsChecked == true) //' Boolean check
						{QIFQuota.IsEnabled = true;QuotaBrowse.IsEnabled = true;if (string.IsNullOrEmpty(QIFQuota.Text))
								QuotaBrowse_Click(this, new RoutedEventArgs());}
					else {QIFQuota.IsEnabled = false;QuotaBrowse.IsEnabled = false;QIFQuota.Text = "";} }

			#region Browsing for files
				/// <summary>
				/// The dialog starts in the project directory, or in its Input subfolder when that
				/// exists, which is where SaveHere_Click writes. ReadFileQIFLocal reports its own
				/// errors, so its result is not used here.
				/// </summary>
				private void QIFOpen_Click(object sender, RoutedEventArgs e)
					{var openFileDialog1 = new OpenFileDialog
							{Title = AllTexts.INF_Open_Input, Filter = "Classic Input QIF file | *.qif", DefaultExt = "qif",
								Multiselect = false, CheckFileExists = true, CheckPathExists = true, ValidateNames = true};
						openFileDialog1.InitialDirectory = Pdp.ProjectDirectory;
						var strnew = Path.Combine(Pdp.ProjectDirectory, "Input");
						if (Directory.Exists(strnew)) openFileDialog1.InitialDirectory = strnew;
						if (openFileDialog1.ShowDialog() == true)
							{string strFileName = openFileDialog1.FileName;ReadFileQIFLocal(strFileName);return;}
						return; }
				/// <summary>
				/// The order matters. GatherInfoPart1 checks only form values, and strStoreFolder
				/// must then be set, and Input created if needed, before GatherInfoPart2, because
				/// its FindFiles calls look in the destination.
				/// </summary>
				private void SaveHere_Click(object sender, RoutedEventArgs e)// Modifed 17/07/2017
					{if (!GatherInfoPart1(out var qifFile)) return;
						strStoreFolder = Path.Combine(Pdp.ProjectDirectory, "Input");
						if (!Directory.Exists(strStoreFolder)) Directory.CreateDirectory(strStoreFolder);
						if (!GatherInfoPart2(qifFile)) return;
						try
							{WriteQIFAndQSN(qifFile);CopyFiles(qifFile);
							MessageBox.Show(AllTexts.INF_File_Saved + Environment.NewLine + strStoreFolder,
									AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);}
						catch(Exception u)
							{MessageBox.Show(u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);} }
				/// <summary>
				/// The folder dialog defaults to the last opened QIF folder, or else to the project
				/// directory. Choosing the project directory itself is refused because CopyFiles'
				/// source and destination paths would then be the same file. The test is an exact
				/// string comparison. Cancelling leaves strStoreFolder unchanged.
				/// </summary>
				private void SaveAs_Click(object sender, RoutedEventArgs e)
					{try {
							if (!GatherInfoPart1(out var qifFile)) return;
							var ofd = new FolderBrowserDialog
									{Description = AllTexts.INF_QIF_Folder, ShowNewFolderButton = true};
							if (!string.IsNullOrWhiteSpace(strOpenedFolder)) ofd.SelectedPath = strOpenedFolder;
							else ofd.SelectedPath = Pdp.ProjectDirectory;
							if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
								{var pat = ofd.SelectedPath;if(pat == Pdp.ProjectDirectory)
										{MessageBox.Show(AllTexts.ERR_QIF_NotProjectFolder,AllTexts.INF_Banner_User,MessageBoxButton.OK,MessageBoxImage.Error);return;}
									strStoreFolder = ofd.SelectedPath;}
							else return;
							// As in SaveHere_Click, this runs only after strStoreFolder holds the
							// chosen folder.
							if (!GatherInfoPart2(qifFile)) return;
							if (qifFile != null)
								{WriteQIFAndQSN(qifFile);CopyFiles(qifFile);}
							MessageBox.Show(AllTexts.INF_File_Saved + Environment.NewLine + strStoreFolder,
									AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Asterisk);}
						catch(Exception u)
							{MessageBox.Show(u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);} }
					#endregion
				#region Reading file and setting fields as read, if possible, as well as next serial
				/// <summary>
				/// Resets the form to defaults, then tests each line against every known prefix, so
				/// a later line with the same prefix overrides an earlier one. Returns false for a
				/// missing file, an empty first line or any exception, and true otherwise. Every
				/// exit path clears isDrawing.
				/// </summary>
				private bool ReadFileQIFLocal(string strFilePath)
					{try{isDrawing = true;if (!File.Exists(strFilePath))// Bool check
								{isDrawing = false;return false;}
							// Recorded before the content checks, so even a rejected empty file
							// changes the SaveAs default folder and the same-folder test.
							strOpenedFolder = Path.GetDirectoryName(strFilePath);
							var strArray = File.ReadAllLines(strFilePath);
							// Only the first line is checked, so a file whose first line is blank
							// is rejected even if later lines hold data.
							if (strArray.Length == 0 || strArray[0].Length <= 0)
								{MessageBox.Show(AllTexts.ERR_File_Empty + Environment.NewLine + strFilePath,
										AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
									isDrawing = false;return false;}
							QIFPath.Content = Path.GetDirectoryName(strFilePath);
							QIFName.Content = Path.GetFileName(strFilePath);
							if (strArray.Length==12)
								ChkLogUsage.IsChecked = true;
							// Clearing first means keys absent from the file fall back to defaults
							// rather than to values from an earlier load. The main data box
							// defaults to the project's full data path.
							QIFTitle.Text = "";
							QIFMain.Text = QIFMain.Text = Pdp.DataFullPath;// Changed 12/09/2017 to avoid cross platform issues
							HasSample.IsChecked = false;QIFSample.Text = "";
							HasQuota.IsChecked = false;QIFQuota.Text = "";
							QIFNext.Text = "";
							QIFSerial.Text = Path.GetFileNameWithoutExtension(Pdp.FullPath) + ".qsn";
							ChkLogUsage.IsChecked = false;
							ChkFullNames.IsChecked = false;
							// Each prefix test is a separate if, and Substring keeps everything
							// after the prefix verbatim, including spaces. For example, a title
							// line of StrTitle followed by "Wave 1" sets the title to "Wave 1".
							for (var i = 0; (i <= strArray.Length - 1); i++)
								{var strLoc = strArray[i]; //1) Get the type of interviewing
									// Keywords are tried in the order paper, CAPI, telephone. If
									// none matches, the radio buttons keep their current state.
									if (strLoc.StartsWith(QIFconstants.StrInputType))
										{if (strLoc.Contains(QIFconstants.StrPaper)) RadioPaper.IsChecked = true;
											else if (strLoc.Contains(QIFconstants.StrCAPI)) RadioCAPI.IsChecked = true;
											else if (strLoc.Contains(QIFconstants.StrTelephone))
												RadioTelephone.IsChecked = true;}

									//2) Get the project title
									if (strLoc.StartsWith(QIFconstants.StrTitle))
										QIFTitle.Text = strLoc.Substring(((QIFconstants.StrTitle).Length));
									//3) Get the main data file name
									if (strLoc.StartsWith(QIFconstants.StrMainDataFile))
										QIFMain.Text = strLoc.Substring(((QIFconstants.StrMainDataFile).Length));
									//4) Get the sample data file name (if present)
									if (strLoc.StartsWith(QIFconstants.StrHasSample) && strLoc.EndsWith(QIFconstants.StrYes)) 
										{
											// This only ticks and enables. The sample name comes
											// from its own line, so a Yes with no sample-file line
											// leaves the name empty.
											HasSample.IsChecked = true;QIFSample.IsEnabled = true;SampleBrowse.IsEnabled = true;}
									if (strLoc.StartsWith(QIFconstants.StrSampleFile))  
										QIFSample.Text = strLoc.Substring(((QIFconstants.StrSampleFile).Length));

									//5) Get the quota data file name (if present)
									if (strLoc.StartsWith(QIFconstants.StrHasQuotas) && strLoc.EndsWith(QIFconstants.StrYes))
										{HasQuota.IsChecked = true;QIFQuota.IsEnabled = true;QuotaBrowse.IsEnabled = true;}
									if (strLoc.StartsWith(QIFconstants.StrQuotaFile)) 
										QIFQuota.Text = strLoc.Substring(((QIFconstants.StrQuotaFile).Length));
										//6) Get the serial number allocation method
									if (strLoc.StartsWith(QIFconstants.StrSerialMethod)) 
										{if (strLoc.Contains(QIFconstants.StrIssue)) Issue.IsChecked = true;
											// The issue and remember tests are independent, so a
											// line containing both keywords checks both radio
											// buttons in turn.
											if (strLoc.Contains(QIFconstants.StrRemember)) Choose.IsChecked = true;}
									//7) Get the serial number file name (if being used)
									if (strLoc.StartsWith(QIFconstants.StrSerialFile))
										QIFSerial.Text = strLoc.Substring(((QIFconstants.StrSerialFile).Length));
									//8) Note whether absolute file names are used
									if (strLoc.StartsWith(QIFconstants.StrInputLocation) && strLoc.Contains(QIFconstants.StrLocal))ChkFullNames.IsChecked = true;
									if (strLoc.StartsWith(QIFconstants.StrLogUsage) && strLoc.EndsWith(QIFconstants.StrYes))
										ChkLogUsage.IsChecked = true;}

							// The QSN is looked up beside the opened QIF. If the serial name read
							// from the file is rooted, Path.Combine returns that path unchanged.
							var strSerial = Path.Combine(strOpenedFolder, QIFSerial.Text);
							if (File.Exists(strSerial))
								{var strSerialUsed = File.ReadAllText(strSerial);
									if (!string.IsNullOrEmpty(strSerialUsed))
										{if (strSerialUsed.StartsWith(QIFconstants.StrLastSerialUsed))
												{long lngLast;
													if (long.TryParse(strSerialUsed.Substring(QIFconstants.StrLastSerialUsed.Length),
														out lngLast)) QIFNext.Text = ((lngLast + 1)).ToString();
													else QIFNext.Text = "";}
											else if (strSerialUsed.StartsWith(QIFconstants.StrLastIssuedSerial))
												{long lngLast;
													if (long.TryParse(strSerialUsed.Substring(QIFconstants.StrLastIssuedSerial.Length),out lngLast)) 
														QIFNext.Text = ((lngLast + 1)).ToString();
													else QIFNext.Text = "";}}}
							isDrawing = false;return true;}
						catch (Exception u) {MessageBox.Show(u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);}

						isDrawing = false;return false; }
					#endregion

					#region Organising a QIF
				/// <summary>
				/// Copies the control values into a new QifDetails without touching the disk. At
				/// the first missing or invalid value it shows a message and returns false,
				/// checking in this order: interview type, title, serial method, serial file, next
				/// serial, reserved range. qifFile is non-null on every exit.
				/// </summary>
				private bool GatherInfoPart1(out QifDetails qifFile)
					{qifFile = new QifDetails();// Added 17/07/2017 as was missing and triggering a null error
						qifFile.strProjectFile = Path.GetFileName(Pdp.FullPath);
						try {if (RadioCAPI.IsChecked == true)qifFile.Type = QIFconstants.StrCAPI;
								else if (RadioPaper.IsChecked == true)qifFile.Type = QIFconstants.StrPaper;
								else if (RadioTelephone.IsChecked == true)qifFile.Type = QIFconstants.StrTelephone;
									else
										{MessageBox.Show(AllTexts.ERR_QIF_TypeMissing,
												AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
											return false;}
							// IsNullOrEmpty lets a whitespace-only title through.
							if (!string.IsNullOrEmpty(QIFTitle.Text)) qifFile.Title = QIFTitle.Text;// Handling TextBox.Empty
								else {MessageBox.Show(AllTexts.ERR_QIF_TitleMissing,
										AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
									return false;}
							// The main data file is optional, and an empty box leaves DataFile
							// null. Otherwise the extension is forced to match the project's data
							// format and written back to the box. With binary data, "Survey.asc"
							// or "Survey" becomes "Survey.cba".
							if (!string.IsNullOrEmpty(QIFMain.Text))
								{if (Pdp.BinaryDataFormat)
										{if(!QIFMain.Text.EndsWith(".cba"))
												QIFMain.Text = Path.ChangeExtension(QIFMain.Text, ".cba");}
									else{if(!QIFMain.Text.EndsWith(".asc"))
											QIFMain.Text = Path.ChangeExtension(QIFMain.Text, ".asc");}
									qifFile.DataFile = QIFMain.Text;}

							if (Issue.IsChecked == true) qifFile.SerialMethod = QIFconstants.StrIssue;
								else if (Choose.IsChecked == true) qifFile.SerialMethod = QIFconstants.StrRemember;
									else
										{MessageBox.Show(AllTexts.ERR_QIF_SerialMethod,
												AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
											return false;}
							if (string.IsNullOrEmpty(QIFSerial.Text))
								{MessageBox.Show(AllTexts.ERR_QIF_MissingQSN,
										AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
									return false;}
							// For example, "Survey" or "Survey.txt" becomes "Survey.qsn".
							if (!QIFSerial.Text.EndsWith(".qsn"))QIFSerial.Text = Path.ChangeExtension(QIFSerial.Text, ".qsn");
							qifFile.SerialFile = QIFSerial.Text;
							// The form shows the next serial, but the QSN stores the last one
							// used, so a typed 42 is saved as 41. An empty box saves 0, meaning
							// the next serial is 1. A typed value must lie strictly between 0 and
							// General.GetMaxLong for the project's serial width, and a width of 0
							// or less is reported on its own.
							if (string.IsNullOrEmpty(QIFNext.Text))qifFile.QSNLastSerial = 0;
								else
									{if (long.TryParse(QIFNext.Text, out var t))
											{if (Pdp.WidthSerial > 0)
													{if (t > 0 && t < General.GetMaxLong(Pdp.WidthSerial))
															qifFile.QSNLastSerial = t - 1;
														else
															{MessageBox.Show(
																	AllTexts.ERR_QIF_SerialFaulty,
																	AllTexts.INF_Banner_User,
																	MessageBoxButton.OK, MessageBoxImage.Error);
																return false;}}
												else
													{MessageBox.Show(AllTexts.ERR_Serial_Width,
															AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
														return false;}}
										else{MessageBox.Show(AllTexts.ERR_QIF_SerialFaulty,
												AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
											return false;}}
							// Indexes 2 and 3 act as an inclusive reserved range and count only
							// when both are non-zero. The next serial, last + 1, must fall outside
							// it: with a range of 100 to 199, 150 is rejected and 200 passes. An
							// array shorter than four throws, which the catch below reports.
							if (Pdp.ReservedSerials != null && Pdp.ReservedSerials[2] != 0 && Pdp.ReservedSerials[3] != 0 &&
									qifFile.QSNLastSerial + 1 >= Pdp.ReservedSerials[2] &&	qifFile.QSNLastSerial + 1 <= Pdp.ReservedSerials[3])
								{MessageBox.Show(AllTexts.ERR_QIF_SerialRange,
										AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
									return false;}
							if (ChkFullNames.IsChecked == true)qifFile.InputLoc = QIFconstants.StrLocal;
							else qifFile.InputLoc = QIFconstants.StrRemote;
							return true;}
						catch (Exception fe){MessageBox.Show(fe.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);return false;} }
				/// <summary>
				/// Checks the files on disk, so it needs strStoreFolder. It first resets sample and
				/// quota to No with empty names, so unticked boxes write No. A file counts as
				/// present if it is non-empty in the project directory or already exists in the
				/// destination.
				/// </summary>
				private bool GatherInfoPart2(QifDetails qifFile)
					{qifFile.HasSample = QIFconstants.StrNo;qifFile.SampleFile ="";
						if (HasSample.IsChecked == true) 
							{if (!string.IsNullOrEmpty(QIFSample.Text))
									{if (QIFSample.Text.EndsWith(" Sample.asc") || QIFSample.Text.EndsWith("_Sample.asc"))
											{FindFiles(QIFSample.Text, out var foundInProject, out var foundInDestination);
												if (!foundInProject && !foundInDestination)
													{MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(QIFSample.Text),
															AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
														return false;}
												else {qifFile.HasSample = QIFconstants.StrYes;qifFile.SampleFile = QIFSample.Text;}}
									else {MessageBox.Show(AllTexts.ERR_QIF_SampleName,
												AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
											return false;}
									// SampleFile is set only on the success path just above, so
									// this companion name derives from the accepted sample.
									var strFileName = Path.ChangeExtension(qifFile.SampleFile, ".qsp");
									FindFiles(strFileName, out var b2, out var b3);
									if (!b2 && !b3) {MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(strFileName),
												AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);return false;}}
								else {MessageBox.Show(AllTexts.ERR_QIF_SampleName,
										AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);return false;}}
						//end of Sample processing

						qifFile.HasQuotas = QIFconstants.StrNo;qifFile.QuotaFile ="";
						// Unlike the sample, a blank quota name with the box ticked raises no
						// error and leaves HasQuotas as No.
						if (HasQuota.IsChecked == true) 
							{if (!string.IsNullOrWhiteSpace(QIFQuota.Text))
									{FindFiles(QIFQuota.Text, out var foundInProject, out var foundInDestination);
										if (!foundInProject && !foundInDestination)
											{MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + Path.GetFileName(QIFQuota.Text),
													AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);return false;}
										qifFile.QuotaFile = QIFQuota.Text;
										qifFile.HasQuotas = QIFconstants.StrYes;}}
						//end of Quota processing
						return true; }
				/// <summary>
				/// Writes the QIF lines in a fixed order, adding the log-usage line only when
				/// ticked. Without full names, only file names are stored. Path.GetFileName(null)
				/// gives null, which concatenates as empty, so an absent file becomes a bare
				/// prefix.
				/// </summary>
				private bool WriteQIFAndQSN(QifDetails QifDetails)
					{try {
							var strFinalPart = new List<string>();
							strFinalPart.Add(QIFconstants.StrProjectFile + QifDetails.strProjectFile);
							strFinalPart.Add(QIFconstants.StrInputType + QifDetails.Type);
							strFinalPart.Add(QIFconstants.StrTitle + QifDetails.Title);
							if (ChkFullNames.IsChecked == true) strFinalPart.Add(QIFconstants.StrMainDataFile + QifDetails.DataFile);
								else strFinalPart.Add(QIFconstants.StrMainDataFile + Path.GetFileName(QifDetails.DataFile));
							strFinalPart.Add(QIFconstants.StrHasSample + QifDetails.HasSample);
							if (ChkFullNames.IsChecked == true) strFinalPart.Add(QIFconstants.StrSampleFile + QifDetails.SampleFile);
								else strFinalPart.Add(QIFconstants.StrSampleFile + Path.GetFileName(QifDetails.SampleFile));
							strFinalPart.Add(QIFconstants.StrHasQuotas + QifDetails.HasQuotas);
							if (ChkFullNames.IsChecked == true) strFinalPart.Add(QIFconstants.StrQuotaFile + QifDetails.QuotaFile);
								else strFinalPart.Add(QIFconstants.StrQuotaFile + Path.GetFileName(QifDetails.QuotaFile));
							strFinalPart.Add(QIFconstants.StrSerialMethod + QifDetails.SerialMethod);
							if (ChkFullNames.IsChecked == true) strFinalPart.Add(QIFconstants.StrSerialFile + QifDetails.SerialFile);
								else strFinalPart.Add(QIFconstants.StrSerialFile + Path.GetFileName(QifDetails.SerialFile));
							strFinalPart.Add(QIFconstants.StrInputLocation + QifDetails.InputLoc);
							if (ChkLogUsage.IsChecked == true)
								strFinalPart.Add(QIFconstants.StrLogUsage + QIFconstants.StrYes);
							// The QIF is named after the project, for example "Survey" becomes
							// "Survey.qif" in strStoreFolder.
							var strQifName = Path.ChangeExtension(GetDestinationName(Pdp.ProjectName), ".qif");
							File.WriteAllLines(strQifName, strFinalPart);
							// A QSN missing from the destination is always written. An existing
							// one is kept with a warning when saving back into the folder the QIF
							// was opened from, and otherwise the user decides.
							FindFiles(QifDetails.SerialFile, out var foundInProject, out var foundInDestination);
							var doSave = true;
							if (foundInDestination)
								{if (strStoreFolder == strOpenedFolder)
										{doSave = false;MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.SerialFile),
												AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);}
									else if (MessageBox.Show(AllTexts.QUE_QIF_QSN + Environment.NewLine + GetDestinationName(QifDetails.SerialFile),
												AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
										doSave = false;}
							if (doSave)
								{var strSerial = "";
									// The issue method selects the last-issued prefix and any
									// other method selects the last-used prefix. ReadFileQIFLocal
									// reads both back, so next serial 42 is written as 41.
									if (Issue.IsChecked == true)
										strSerial = QIFconstants.StrLastIssuedSerial + QifDetails.QSNLastSerial;
									else strSerial = QIFconstants.StrLastSerialUsed + QifDetails.QSNLastSerial;
									File.WriteAllText(GetDestinationName(QifDetails.SerialFile),
										strSerial + Environment.NewLine);}
							return true;}
						catch (Exception u) {MessageBox.Show(u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);}
						return false; }
				/// <summary>
				/// Copies from the project directory into strStoreFolder in this order: sample with
				/// its .qsp, quota, main data, verbatim CSV, the project file as .qdf, then
				/// pictures. A data file is copied only if it is non-empty in the project, and an
				/// existing destination copy follows the same keep-or-ask rule as the QSN. The
				/// first exception stops the remaining copies.
				/// </summary>
				private void CopyFiles(QifDetails QifDetails)
					{try {// If the files are already in the new location, then it is not possible to copy over the top of themselves
							if (QifDetails.HasSample == QIFconstants.StrYes)
								{FindFiles(QifDetails.SampleFile, out var foundInProject, out var foundInDestination);
									if (foundInProject)
										{var doSave = true;
											if (foundInDestination)
												{if (strStoreFolder == strOpenedFolder)
														{doSave = false;MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.SampleFile),
																AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);}
													else if (MessageBox.Show(AllTexts.QUE_QIF_Sample + Environment.NewLine + GetDestinationName(QifDetails.SampleFile),
																AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
														doSave = false;}
											if (doSave)
												{var strFileName = Path.ChangeExtension(QifDetails.SampleFile, ".qsp");
													FindFiles(strFileName, out var b2, out var b3);
													// The .qsp is checked only in the project directory.
													// If it is missing there, neither the sample nor the
													// .qsp is copied.
													if (b2)
														{File.Copy(GetNameInProject(QifDetails.SampleFile), GetDestinationName(QifDetails.SampleFile), true);
															File.Copy(GetNameInProject(strFileName), GetDestinationName(strFileName), true);}
													else {MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + GetNameInProject(strFileName),
																AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);}}}}
							//end of Sample file saving

							if (QifDetails.HasQuotas == QIFconstants.StrYes)
								{FindFiles(QifDetails.QuotaFile, out var foundInProject, out var foundInDestination);
									if (foundInProject)
										{var doSave = true;
											if (foundInDestination)
												{if (strStoreFolder == strOpenedFolder)
														{doSave = false;MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.QuotaFile),
																AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);}
													else if (MessageBox.Show(AllTexts.QUE_QIF_Quota + Environment.NewLine + GetDestinationName(QifDetails.QuotaFile),
																AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
														doSave = false;}
											if (doSave)
												File.Copy(GetNameInProject(QifDetails.QuotaFile), GetDestinationName(QifDetails.QuotaFile), true);}}
							//end of Quota file saving
							//Save the main file and then maybe QDF and Verbatim and QSN - the latter being handled by other branch
							FindFiles(QifDetails.DataFile, out var foundIProject, out var foundIDestination);
							if (foundIProject)
								{var doSave = true;
									if (foundIDestination)
										{if (strStoreFolder == strOpenedFolder)
												{doSave = false;MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(QifDetails.DataFile),
														AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);}
											else if (MessageBox.Show(AllTexts.QUE_QIF_Main + Environment.NewLine + GetDestinationName(QifDetails.DataFile),
														AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
												doSave = false;}
									if (doSave) File.Copy(GetNameInProject(QifDetails.DataFile), GetDestinationName(QifDetails.DataFile), true);}
							else if (!foundIDestination && QifDetails.DataFile != null) File.Create(GetDestinationName(QifDetails.DataFile)).Close();
							//And - like QSN - we get a file, even if the main file had to be made anew
							if (Pdp.Entries.HasVerbatimEntries() && QifDetails.DataFile != null)
								{var R1Verbatim = Path.GetFileNameWithoutExtension(QifDetails.DataFile) + " Verbatim.csv";
									FindFiles(R1Verbatim, out var foundInProject, out var foundInDestination);
									if (foundInProject)
										{var doSave = true;
											if (foundInDestination)
												{if (strStoreFolder == strOpenedFolder)// Humane treatment of this situation - that should be almost always
														{doSave = false;MessageBox.Show(AllTexts.WAR_QIF_NotCopied + Environment.NewLine + GetDestinationName(R1Verbatim),
																AllTexts.INF_Banner_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);}
													else if (MessageBox.Show(AllTexts.QUE_QIF_Main + Environment.NewLine + GetDestinationName(R1Verbatim),
																AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
														doSave = false;}
											if (doSave) File.Copy(GetNameInProject(R1Verbatim), GetDestinationName(R1Verbatim), true);}
									else if (!foundInDestination)File.Create(GetDestinationName(R1Verbatim)).Close();}

							// Always copied with overwrite and no prompt, even when saving into
							// the opened folder.
							File.Copy(Pdp.FullPath, GetDestinationName(Pdp.ProjectName + ".qdf"), true);
							// Each picture entry that is a QuestionEntry with a non-blank path is
							// copied from that full path, not from the project directory, into the
							// destination by file name, overwriting any existing copy.
							foreach (var rpdEntry in Pdp.Entries)
								{if(rpdEntry.AnswerType == AnswerType.Pic)
										{var r =  rpdEntry as QuestionEntry;// Null if not a QuestionEntry
											if(r == null || string.IsNullOrWhiteSpace(r.strPictureFullPath))continue;
											var strDst =  GetDestinationName(Path.GetFileName(r.strPictureFullPath));File.Copy(r.strPictureFullPath,strDst, true);
										}}}
						catch(Exception u){MessageBox.Show(u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);} }

				/// <summary>
				/// A blank name leaves both flags false. The project copy counts only if it exists
				/// and is non-empty, while any existing destination file counts even if empty. If
				/// an exception is raised, it is shown and the flags keep the values set up to that
				/// point.
				/// </summary>
				private void FindFiles(string strFileToCheck, out bool foundInProject, out bool foundInDestination)
					{foundInProject = false;foundInDestination = false;
						if (string.IsNullOrWhiteSpace(strFileToCheck)) return;
						try {var strPath = GetNameInProject(strFileToCheck);
							if (!string.IsNullOrWhiteSpace(strPath)&&File.Exists(strPath) && new FileInfo(strPath).Length > 0) foundInProject = true;
							if (File.Exists(GetDestinationName(strFileToCheck))) foundInDestination = true;}
						catch(Exception u){MessageBox.Show("Name check failed." + Environment.NewLine + u.Message, AllTexts.INF_Banner_System,MessageBoxButton.OK, MessageBoxImage.Error);} }
				/// <summary>
				/// Returns the project-directory path with any folder part dropped. It returns null
				/// for a rooted name while full names are ticked, so FindFiles then reports the
				/// file as not found in the project.
				/// </summary>
				private string GetNameInProject(string strFileToCheck)
					{if (ChkFullNames.IsChecked == true && Path.IsPathRooted(strFileToCheck)) return null;
					return Path.Combine(Pdp.ProjectDirectory, Path.GetFileName(strFileToCheck));}
				/// <summary>
				/// Path.Combine keeps a relative name's folder part, and a rooted name replaces
				/// strStoreFolder entirely.
				/// </summary>
				private string GetDestinationName(string strFileToCheck){return Path.Combine(strStoreFolder, strFileToCheck);}

				#endregion

				#region Browsing for files
				/// <summary>
				/// Stores only the file name unless full names are ticked. Cancelling with an empty
				/// name unticks HasSample, whose handler then disables and clears the sample
				/// controls.
				/// </summary>
				private void SampleBrowse_Click(object sender, RoutedEventArgs e)
					{var openFileDialog1 = new OpenFileDialog
							{Title = AllTexts.INF_Sample_Open, InitialDirectory = Pdp.ProjectDirectory, Filter = "Sample data file| *.asc",
								DefaultExt = "asc", Multiselect = false, CheckFileExists = true, CheckPathExists = true, ValidateNames = true};
						if (openFileDialog1.ShowDialog() == true)
							{if (ChkFullNames.IsChecked == false)
									QIFSample.Text = Path.GetFileName(openFileDialog1.FileName);
								else QIFSample.Text = openFileDialog1.FileName;}  
						else {if (string.IsNullOrWhiteSpace(QIFSample.Text))
								HasSample.IsChecked = false;}}
			/// <summary>
			/// The default name is the project name plus " Quota.csv". Projects that need a dialler
			/// use the study name plus "_Quota.csv" instead, and a blank study name aborts and
			/// unticks HasQuota.
			/// </summary>
			private void QuotaBrowse_Click(object sender, RoutedEventArgs e)
					{var strinit = Pdp.ProjectName + " Quota.csv";
						if (Pdp.NeedsDialler)
							{var strSt = Pdp.strStudyName;
								if(string.IsNullOrWhiteSpace(strSt))
									{MessageBox.Show(AllTexts.ERR_Study_Missing, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
										HasQuota.IsChecked = false;return;}
								else strinit = strSt+"_Quota.csv";}
						var openFileDialog1 = new OpenFileDialog
								{Title = AllTexts.INF_Quota_Open, InitialDirectory = Pdp.ProjectDirectory, FileName = strinit,
									Filter = "Quota file | *.csv", DefaultExt = "csv", Multiselect = false, CheckFileExists = true,
									CheckPathExists = true, ValidateNames = true};
						if (openFileDialog1.ShowDialog() == true)
							{if (ChkFullNames.IsChecked == false)
									QIFQuota.Text = Path.GetFileName(openFileDialog1.FileName);
								else QIFQuota.Text = openFileDialog1.FileName;}
						else {if (string.IsNullOrWhiteSpace(QIFQuota.Text))
								HasQuota.IsChecked = false;}}
				/// <summary>
				/// CheckFileExists is false, so a QSN that does not exist yet can be named.
				/// WriteQIFAndQSN creates it.
				/// </summary>
				private void SerialBrowse_Click(object sender, RoutedEventArgs e)
					{var openFileDialog1 = new OpenFileDialog
							{Title = AllTexts.INF_Serial_FileOpen, InitialDirectory = Pdp.ProjectDirectory, Filter = "Serial number file | *.qsn",
								DefaultExt = "qsn", Multiselect = false, CheckFileExists = false, CheckPathExists = true, ValidateNames = true};
						if (openFileDialog1.ShowDialog() == true)
							{if (ChkFullNames.IsChecked == false)
										QIFSerial.Text = Path.GetFileName(openFileDialog1.FileName);
									else QIFSerial.Text = openFileDialog1.FileName;}}
				/// <summary>
				/// The filter follows the project's data format. CheckFileExists is false so a new
				/// main file can be named, and CopyFiles then creates it empty.
				/// </summary>
				private void DataBrowse_Click(object sender, RoutedEventArgs e)
					{var openFileDialog1 = new OpenFileDialog
							{Title = AllTexts.INF_Data_Main, InitialDirectory = Pdp.ProjectDirectory, 
								Multiselect = false, CheckFileExists = false, CheckPathExists = true, ValidateNames = true};
						if (Pdp.BinaryDataFormat)
							{openFileDialog1.Filter = "Main data file| *.cba";openFileDialog1.DefaultExt = "cba";}
						else {openFileDialog1.Filter = "Main data file| *.asc";openFileDialog1.DefaultExt = "asc";}
						if (openFileDialog1.ShowDialog() == true)
							{if (ChkFullNames.IsChecked == false)
										QIFMain.Text = Path.GetFileName(openFileDialog1.FileName);
									else QIFMain.Text = openFileDialog1.FileName;}}
				#endregion 
			}// end of class
	}// end of namespace
