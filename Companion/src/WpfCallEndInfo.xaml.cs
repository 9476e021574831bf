/*
 * Dialog that fetches a call recording from the dialler and saves it locally. The serial and file
 * name shown in the dialog are validated, and the user picks a save location. Telephone, agent and
 * study values are then taken from the dash-separated file name and sent as an HTTP query. The
 * downloaded file is written out, started as a process, and the dialog closes.
 */
using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program {
	public partial class WpfCallEndInfo : Window {
		ProjectDetailsPortable Pdp;
		ProjectSettings psMain;

		public WpfCallEndInfo() {
			InitializeComponent();
		}

		/// <summary>
		/// Applies the project's general font settings and prefills both text boxes.
		/// </summary>
		public WpfCallEndInfo(ProjectDetailsPortable pdpIn, ProjectSettings psMainIn, long SerialIn, string strInfoIn) : this() {
			Pdp = pdpIn;
			psMain = psMainIn;
			FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf (psMain);
			FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf (psMain);

			textBoxSerial.Text = SerialIn.ToString ();
			textBoxFile.Text = strInfoIn;
		}

		private void ButtonGet_Click(object sender, RoutedEventArgs e) {
			try {
				string strSerial = textBoxSerial.Text;
				string strFile = textBoxFile.Text;

				long lSerial;
				if (!Int64.TryParse (strSerial, out lSerial)) {
					MessageBox.Show ("Serial is not numeric", "EndInformation", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				if (string.IsNullOrWhiteSpace (strFile)) {
					MessageBox.Show ("No File name supplied", "EndInformation", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}

				string strTempFileName = Path.GetFileNameWithoutExtension (strFile);
				string strTempFileExtension = Path.GetExtension (strFile);
				// For example, a file of "call.wav" with serial 42 suggests "call+42.wav".
				string strTempFilesuggestion = strTempFileName + "+" + lSerial.ToString () + strTempFileExtension;

				SaveFileDialog sfd = new SaveFileDialog {
					Title = "Choose location to save file",
					InitialDirectory = Pdp.ProjectDirectory,
					DefaultExt = strTempFileExtension,
					FileName = strTempFilesuggestion,
					Filter = strTempFileExtension + "|*" + strTempFileExtension
				};
				if (sfd.ShowDialog () != true) {
					return;
				}
				string strLocalFile = sfd.FileName;

				// The name must split on '-' into at least six parts. Fields 1, 2 and 4 are used,
				// so "a-b-c-d-e-f.wav" gives telephone b, agent c and study e.
				string[] strSplitFile = strFile.Split('-');
				if (strSplitFile.Length < 6) {
					MessageBox.Show ("Missing file information", "EndInformation", MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				string strTelephone = strSplitFile [1];
				string strAgent = strSplitFile [2];
				string strStudy = strSplitFile [4];

				// Every query value is URL-escaped, and the full original file name is sent as the
				// recording file.
				Stream	stream = WebRequest.Create(System.Convert.ToString("http://"+Pdp.strDiallerAddress)+"/recordingfile.php?" + "telephonenumber=" + Uri.EscapeDataString (strTelephone) + "&" + "agentid=" + Uri.EscapeDataString (strAgent) + "&" + "studyid=" + Uri.EscapeDataString (strStudy) + "&" + "recordingfile=" + Uri.EscapeDataString (strFile)).GetResponse().GetResponseStream();
				StreamReader	reader = new StreamReader(stream);

				// File.Create truncates, so a shorter download over an existing larger
				// file leaves none of its old tail bytes.
				using (FileStream fileStream = File.Create (strLocalFile)) {
					stream.CopyTo(fileStream);
				}

				Process p = new Process();
				p.StartInfo.FileName = "\"" + strLocalFile + "\"";
				p.Start();

				Close ();
			} catch (Exception excThrown) {
				MessageBox.Show (excThrown.Message + "", "Call End Information", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
	}
}
