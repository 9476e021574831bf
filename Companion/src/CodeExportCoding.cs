/*
 * Writes the named columns of every record in the data block to an Internet-type CSV file and
 * shows a wait cursor while it runs. After the save it opens any entry or data log that has
 * contents as a window owned by the main form.
 */
using System.Collections.Generic;
using System.Windows.Forms;
namespace VeldaTro.Britenix.Program
{
	using VeldaTro.Britenix.Portable.Library;
	class CodeExportCoding
	{
		internal static void ExportCodingFile(Companion mainClass, string strCodingFile, List<string> listNames, DataRecordBlock drb)
		{
			// The cursor is saved here so that the finally block puts it back whether the save
			// succeeds, throws or returns early.
			Cursor csrHere = mainClass.Cursor;
			mainClass.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				SpreadFileDetails sfdOut = new SpreadFileDetails(false)
				{
					CftSpread = CSVFileType.Internet,
					StrFullFileName = strCodingFile
				};
				CSVSaveType csvt = CSVSaveType.ZZZSetQuotes;
				SpreadDataTools.SaveVerbatimFile(mainClass, drb, DataSelected.All, listNames, sfdOut, csvt);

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
				sfdOut.CloseAll();
				return;
			}
			catch (System.Exception exc)
			{
				// Any failure in the save or in opening the logs ends in one error box, and the
				// method then returns normally.
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_System, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				mainClass.Cursor = csrHere;
			}
		}
	}
}
