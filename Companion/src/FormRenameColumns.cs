/*
 * Shows a modal dialog for renaming the columns of a DataTable passed in by the caller. On load
 * every column name is copied into two parallel arrays indexed by column position, and the list
 * view and text box edit the entry at toBeChanged. Names can also be taken, by position, from a
 * table loaded from a chosen file. Apply runs ChangesOK and then ChangesDo, which renames the
 * columns in two passes. The redrawing flag stops event handlers from reacting to control changes
 * made by the code itself.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	public class FormRenameColumns : Form
	{
		private Companion mainClass;

		private ProjectDistinct pdMain;

		private System.Data.DataTable dt;

		private int numberOfColumns;

		/// <summary>
		/// Column names as they were at load. Used as the baseline for showing changes and for
		/// rolling back.
		/// </summary>
		private string[] oldNames;

		/// <summary>
		/// Pending names at the same indices as oldNames. An empty or null entry means the column
		/// keeps its old name.
		/// </summary>
		private string[] newNames;

		/// <summary>
		/// Index of the column being edited, or -1 when none is. At -1, ShowChangeArea clears and
		/// disables the text box.
		/// </summary>
		private int toBeChanged;

		/// <summary>
		/// True while code is updating controls. The selection and text handlers ignore events
		/// raised during that time, and ShowChangeArea returns at once.
		/// </summary>
		private bool redrawing;

		private IContainer components;

		private HelpProvider helpProviderCompanion;

		private Button buttonCancel;

		private Button buttonApply;

		private TextBox textNameNew;

		private ListView listViewChanges;

		private ColumnHeader columnNameOld;

		private ColumnHeader columnNameNew;

		private ImageList imageListRename;

		private Button buttonDown;

		private Button buttonUp;

		private Label labelNameOld;

		private Button buttonGetFile;

		private OpenFileDialog openFileDialogCSV;

		public FormRenameColumns(Companion mainClassIn, ProjectDistinct pdMainIn, System.Data.DataTable dtIn)
		{
			InitializeComponent();
			mainClass = mainClassIn;
			pdMain = pdMainIn;
			dt = dtIn;
			//
			// Apply appropriate fonts.
			//
			Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		private void FormRenameColumns_Load(object sender, EventArgs e)
		{
			listViewChanges.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
			// ChangesList below sets this back to 0 and selects the first row, so the edit area
			// opens on column 1.
			toBeChanged = -1;
			numberOfColumns = dt.Columns.Count;
			//
			// Arrays to hold column names.
			//
			oldNames = new string[numberOfColumns];
			newNames = new string[numberOfColumns];
			for (int i = 0; i < numberOfColumns; i++)
			{
				DataColumn dc = dt.Columns[i];
				oldNames[i] = dc.ColumnName;
				newNames[i] = dc.ColumnName;
			}
			ChangesList();
			ShowChangeArea(false);
		}

		/// <summary>
		/// A user click chooses the single selected row, or -1 when the selection is cleared. Focus
		/// then stays on the list.
		/// </summary>
		private void listViewChanges_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!redrawing)
			{
				toBeChanged = -1;
				if (listViewChanges.SelectedItems.Count == 1)
				{
					toBeChanged = listViewChanges.SelectedIndices[0];
				}
				ShowChangeArea(false);
			}
		}

		/// <summary>
		/// Selects the row below the current one and stops on the last row. With 5 rows and index 4
		/// selected, the index stays 4. Holding redrawing keeps this selection from going through
		/// listViewChanges_SelectedIndexChanged. Focus then moves to the text box.
		/// </summary>
		private void buttonDown_Click(object sender, EventArgs e)
		{
			redrawing = true;
			try
			{
				toBeChanged = 0;
				if (listViewChanges.SelectedItems.Count > 0)
				{
					toBeChanged = listViewChanges.SelectedIndices[0];
					if (toBeChanged < listViewChanges.Items.Count - 1)
					{
						toBeChanged++;
					}
					listViewChanges.Items[toBeChanged].Selected = true;
					listViewChanges.EnsureVisible(toBeChanged);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			redrawing = false;
			ShowChangeArea(true);
		}

		/// <summary>
		/// Mirror of buttonDown_Click: it stops on row 0 instead of the last row.
		/// </summary>
		private void buttonUp_Click(object sender, EventArgs e)
		{
			redrawing = true;
			try
			{
				toBeChanged = 0;
				if (listViewChanges.SelectedItems.Count > 0)
				{
					toBeChanged = listViewChanges.SelectedIndices[0];
					if (toBeChanged > 0)
					{
						toBeChanged--;
					}
					listViewChanges.Items[toBeChanged].Selected = true;
					listViewChanges.EnsureVisible(toBeChanged);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			redrawing = false;
			ShowChangeArea(true);
		}

		private void buttonGetFile_Click(object sender, EventArgs e)
		{
			GetFromFile();
		}

		private void textNameNew_TextChanged(object sender, EventArgs e)
		{
			if (redrawing || toBeChanged < 0)
			{
				return;
			}
			string text = textNameNew.Text;
			//
			// Remove illegal characters.
			//
			bool flag = false;
			int num;
			// Removes illegal characters one at a time until none remain, so "a?b" becomes "ab" if
			// '?' is in the set.
			while ((num = text.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
			{
				text = text.Remove(num, 1);
				flag = true;
			}
			ListViewItem listViewItem = listViewChanges.Items[toBeChanged];
			newNames[toBeChanged] = text;
			redrawing = true;
			try
			{
				// Writing the cleaned text back raises TextChanged again. redrawing is already
				// set, so that call returns at once.
				if (flag)
				{
					textNameNew.Text = text;
				}
				// A culture-sensitive compare. The second column shows the new name only when it
				// differs from the old one, and stays blank otherwise.
				if (string.Compare(text, oldNames[toBeChanged]) != 0)
				{
					listViewItem.SubItems[1].Text = text;
				}
				else
				{
					listViewItem.SubItems[1].Text = "";
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			redrawing = false;
		}

		/// <summary>
		/// When validation fails, the form stays open and the list is rebuilt.
		/// </summary>
		private void buttonApply_Click(object sender, EventArgs e)
		{
			if (ChangesOK())
			{
				ChangesDo();
			}
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			base.Close();
		}

		private void GetFromFile()
		{
			SpreadFileDetails sfdNew = new SpreadFileDetails(false);
			try
			{
				openFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();
				if (openFileDialogCSV.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				if (openFileDialogCSV.FileName == null)
				{
					return;
				}
				sfdNew.StrFullFileName = openFileDialogCSV.FileName;
				//
				// Log file.
				//
				sfdNew.ElLogSpread = new EntryLog(AllTexts.INF_Log_Load, sfdNew.StrFullFileName);
				sfdNew.CftSpread = HandleSpread.GetSpreadFileType(sfdNew.StrFullFileName);
				// Excel files must open through OpenSpreadData first, and a false result ends the
				// import. Other file types go straight to loading. An exception here is only
				// reported, and loading still runs.
				if (sfdNew.CftSpread == CSVFileType.Excel && !SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfdNew))
				{
					return;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			Cursor cursor = Cursor;
			Cursor = Cursors.WaitCursor;
			try
			{
				SpreadDataTools.LoadSpreadFileToDataSet(sfdNew);
			}
			catch (Exception ex2)
			{
				MessageBox.Show(ex2.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			Cursor = cursor;
			try
			{
				// When loading wrote anything to the log, the user must confirm before any names
				// are taken.
				if (sfdNew.ElLogSpread.HasContents && new FormLog(mainClass, sfdNew.ElLogSpread, AllTexts.QUE_Ask_Proceed).ShowDialog() != DialogResult.OK)
				{
					return;
				}
				if (sfdNew.DsSpread != null && sfdNew.DsSpread.Tables != null)
				{
					if (sfdNew.DsSpread.Tables.Count > 1)
					{
						new FormRawCSVType(mainClass, pdMain, sfdNew).ShowDialog();
					}
					sfdNew.DtInUse = sfdNew.DsSpread.Tables[sfdNew.WhichWorksheet];
					// Copies names by position only. For a 5-column table and a 3-column file,
					// indices 0–2 are replaced and 3–4 keep their pending names.
					for (int i = 0; i < numberOfColumns; i++)
					{
						if (i < sfdNew.DtInUse.Columns.Count)
						{
							newNames[i] = sfdNew.DtInUse.Columns[i].ColumnName;
						}
					}
				}
			}
			catch (Exception ex3)
			{
				MessageBox.Show(ex3.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// Not reached after the early returns above.
			sfdNew.CloseAll();
			ChangesList();
		}

		private void ChangesList()
		{
			listViewChanges.BeginUpdate();
			// Clearing the sorter keeps row index equal to column index, which toBeChanged and
			// both arrays depend on.
			listViewChanges.ListViewItemSorter = null;
			Cursor cursor = listViewChanges.Cursor;
			listViewChanges.Cursor = Cursors.WaitCursor;
			redrawing = true;
			try
			{
				listViewChanges.Items.Clear();
				for (int i = 0; i < numberOfColumns; i++)
				{
					ListViewItem listViewItem = new ListViewItem(oldNames[i], 0);
					if (string.Compare(newNames[i], oldNames[i]) != 0)
					{
						listViewItem.SubItems.Add(newNames[i]);
					}
					else
					{
						listViewItem.SubItems.Add("");
					}
					listViewChanges.Items.Add(listViewItem);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				redrawing = false;
				listViewChanges.EndUpdate();
				listViewChanges.Cursor = cursor;
			}
			// Runs after redrawing is reset, so a change of selection here reaches the selection
			// handler normally.
			listViewChanges.Items[0].Selected = true;
			toBeChanged = 0;
		}

		private void ShowChangeArea(bool SetFocusToNew)
		{
			// This guard is why the button handlers clear redrawing before calling this method.
			if (redrawing)
			{
				return;
			}
			redrawing = true;
			try
			{
				if (toBeChanged < 0)
				{
					labelNameOld.Text = "";
					textNameNew.Text = "";
					textNameNew.Enabled = false;
				}
				else
				{
					// Shows a 1-based column number, so toBeChanged 2 displays column 3.
					labelNameOld.Text = AllTexts.INF_File_Column + " " + (toBeChanged + 1) + " " + AllTexts.INF_New_Name;
					// A name emptied in the text box is restored to the old name the next time its
					// row is shown.
					if (newNames[toBeChanged] == "")
					{
						newNames[toBeChanged] = oldNames[toBeChanged];
					}
					textNameNew.Text = newNames[toBeChanged];
					textNameNew.Select();
					textNameNew.Enabled = true;
					if (SetFocusToNew)
					{
						textNameNew.Focus();
					}
					else
					{
						listViewChanges.Select();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			redrawing = false;
		}

		private bool ChangesOK()
		{
			try
			{
				for (int i = 0; i < numberOfColumns; i++)
				{
					// Blank entries are filled before the duplicate check, so a column left blank
					// takes part under its old name.
					if (newNames[i] == null || newNames[i] == "")
					{
						newNames[i] = oldNames[i];
					}
				}
				//
				// Error if duplicates, case-insensitive.
				//
				StringBuilder stringBuilder = new StringBuilder();
				for (int j = 0; j < numberOfColumns; j++)
				{
					string text = newNames[j];
					// Each matching pair adds the name once. For "A", "a", "A" the pairs (0,1),
					// (0,2) and (1,2) produce " A A a".
					for (int k = j + 1; k < numberOfColumns; k++)
					{
						string text2 = newNames[k];
						if (string.Compare(text, text2, ignoreCase: true) == 0)
						{
							stringBuilder.Append(" " + text);
						}
					}
				}
				if (stringBuilder.Length > 0)
				{
					MessageBox.Show(stringBuilder.ToString() + Environment.NewLine + AllTexts.ERR_Rename_Duplicate, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					// Rebuilding the list reselects row 0 and keeps the form open for correction.
					ChangesList();
					return false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			return true;
		}

		private void ChangesDo()
		{
			Cursor cursor = Cursor;
			Cursor = Cursors.WaitCursor;
			bool flag = false;
			try
			{
				// First pass: each changed column gets a unique GUID name (32 hex digits). A
				// DataTable rejects a name already used by another column, so swapping "A" and "B"
				// directly would fail on the first assignment.
				for (int i = 0; i < numberOfColumns; i++)
				{
					// An ordinal !=, so a change that only alters case, such as "name" to "Name",
					// still counts.
					if (newNames[i] != null && newNames[i] != "" && newNames[i] != oldNames[i])
					{
						flag = true;
						dt.Columns[i].ColumnName = Guid.NewGuid().ToString("N");
					}
				}
				for (int i = 0; i < numberOfColumns; i++)
				{
					if (newNames[i] != null && newNames[i] != "" && newNames[i] != oldNames[i])
					{
						dt.Columns[i].ColumnName = newNames[i];
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure rolls the table back to its original names. Errors during the
				// rollback are ignored, and the form stays open.
				try
				{
					RestoreOldNames();
				}
				catch (Exception)
				{
				}
				Cursor = cursor;
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			Cursor = cursor;
			// OK is returned only when at least one column was renamed, and Cancel otherwise.
			if (flag)
			{
				base.DialogResult = DialogResult.OK;
			}
			else
			{
				base.DialogResult = DialogResult.Cancel;
			}
			base.Close();
		}

		/// <summary>
		/// Uses the same two-pass scheme as ChangesDo, in reverse, and touches only columns whose
		/// current name differs from the one at load.
		/// </summary>
		private void RestoreOldNames()
		{
			for (int i = 0; i < numberOfColumns; i++)
			{
				if (dt.Columns[i].ColumnName != oldNames[i])
				{
					dt.Columns[i].ColumnName = Guid.NewGuid().ToString("N");
				}
			}
			for (int i = 0; i < numberOfColumns; i++)
			{
				if (dt.Columns[i].ColumnName != oldNames[i])
				{
					dt.Columns[i].ColumnName = oldNames[i];
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = (new System.ComponentModel.Container());
			System.ComponentModel.ComponentResourceManager resources = (new System.ComponentModel.ComponentResourceManager(typeof(FormRenameColumns)));
			this.helpProviderCompanion = (new System.Windows.Forms.HelpProvider());
			this.buttonCancel = (new System.Windows.Forms.Button());
			this.buttonApply = (new System.Windows.Forms.Button());
			this.textNameNew = (new System.Windows.Forms.TextBox());
			this.listViewChanges = (new System.Windows.Forms.ListView());
			this.columnNameOld = (new System.Windows.Forms.ColumnHeader());
			this.columnNameNew = (new System.Windows.Forms.ColumnHeader());
			this.buttonDown = (new System.Windows.Forms.Button());
			this.imageListRename = (new System.Windows.Forms.ImageList(this.components));
			this.buttonUp = (new System.Windows.Forms.Button());
			this.labelNameOld = (new System.Windows.Forms.Label());
			this.buttonGetFile = (new System.Windows.Forms.Button());
			this.openFileDialogCSV = (new System.Windows.Forms.OpenFileDialog());
			this.SuspendLayout();
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonApply, resources.GetString("buttonApply.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonApply.HelpNavigator"))));
			this.buttonApply.Name = "buttonApply";
			this.helpProviderCompanion.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// textNameNew
			// 
			resources.ApplyResources(this.textNameNew, "textNameNew");
			this.helpProviderCompanion.SetHelpKeyword(this.textNameNew, resources.GetString("textNameNew.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textNameNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textNameNew.HelpNavigator"))));
			this.textNameNew.HideSelection = false;
			this.textNameNew.Name = "textNameNew";
			this.helpProviderCompanion.SetShowHelp(this.textNameNew, ((bool)(resources.GetObject("textNameNew.ShowHelp"))));
			this.textNameNew.TextChanged += new System.EventHandler(this.textNameNew_TextChanged);
			// 
			// listViewChanges
			// 
			this.listViewChanges.AllowColumnReorder = true;
			resources.ApplyResources(this.listViewChanges, "listViewChanges");
			this.listViewChanges.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnNameOld,
			this.columnNameNew});
			this.helpProviderCompanion.SetHelpKeyword(this.listViewChanges, resources.GetString("listViewChanges.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewChanges, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewChanges.HelpNavigator"))));
			this.listViewChanges.HideSelection = false;
			this.listViewChanges.MultiSelect = false;
			this.listViewChanges.Name = "listViewChanges";
			this.helpProviderCompanion.SetShowHelp(this.listViewChanges, ((bool)(resources.GetObject("listViewChanges.ShowHelp"))));
			this.listViewChanges.UseCompatibleStateImageBehavior = false;
			this.listViewChanges.View = System.Windows.Forms.View.Details;
			this.listViewChanges.SelectedIndexChanged += new System.EventHandler(this.listViewChanges_SelectedIndexChanged);
			// 
			// columnNameOld
			// 
			resources.ApplyResources(this.columnNameOld, "columnNameOld");
			// 
			// columnNameNew
			// 
			resources.ApplyResources(this.columnNameNew, "columnNameNew");
			// 
			// buttonDown
			// 
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
			this.buttonDown.ImageList = this.imageListRename;
			this.buttonDown.Name = "buttonDown";
			this.helpProviderCompanion.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// imageListRename
			// 
			this.imageListRename.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRename.ImageStream")));
			this.imageListRename.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListRename.Images.SetKeyName(0, "");
			this.imageListRename.Images.SetKeyName(1, "");
			// 
			// buttonUp
			// 
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
			this.buttonUp.ImageList = this.imageListRename;
			this.buttonUp.Name = "buttonUp";
			this.helpProviderCompanion.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// labelNameOld
			// 
			resources.ApplyResources(this.labelNameOld, "labelNameOld");
			this.labelNameOld.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelNameOld, resources.GetString("labelNameOld.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelNameOld, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameOld.HelpNavigator"))));
			this.labelNameOld.Name = "labelNameOld";
			this.helpProviderCompanion.SetShowHelp(this.labelNameOld, ((bool)(resources.GetObject("labelNameOld.ShowHelp"))));
			// 
			// buttonGetFile
			// 
			resources.ApplyResources(this.buttonGetFile, "buttonGetFile");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonGetFile, resources.GetString("buttonGetFile.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonGetFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonGetFile.HelpNavigator"))));
			this.buttonGetFile.Name = "buttonGetFile";
			this.helpProviderCompanion.SetShowHelp(this.buttonGetFile, ((bool)(resources.GetObject("buttonGetFile.ShowHelp"))));
			this.buttonGetFile.Click += new System.EventHandler(this.buttonGetFile_Click);
			// 
			// openFileDialogCSV
			// 
			this.openFileDialogCSV.AddExtension = false;
			this.openFileDialogCSV.CheckFileExists = false;
			this.openFileDialogCSV.DefaultExt = "csv";
			resources.ApplyResources(this.openFileDialogCSV, "openFileDialogCSV");
			this.openFileDialogCSV.RestoreDirectory = true;
			// 
			// FormRenameColumns
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonGetFile);
			this.Controls.Add(this.labelNameOld);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.textNameNew);
			this.Controls.Add(this.listViewChanges);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MinimizeBox = false;
			this.Name = "FormRenameColumns";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.FormRenameColumns_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
