/*
 * Runs a find-and-replace over the texts of the entries selected in the project, with a preview
 * mode and a replace mode that share one routine. On load the form fills its controls from a copy
 * of the passed BlockReplaceInfo, and it writes the control values back into the original only
 * when the Close button is clicked. Each preview or replace first builds the Regex in GetRegex and
 * checks that at least one text kind is ticked. It then walks the selected entries, adding an RTF
 * line for every text that changes and, when replacing, keeping undo data before the text is
 * overwritten. Any edit to an option hides the stale preview; the updating flag suppresses that
 * while the code itself sets controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;  // for EntryPart, Entry, and AllTexts
using VeldaTro.Britenix.Library;  // for ProjectDistinct

namespace VeldaTro.Britenix.Program
{
	public class FormTextReplace : Form
	{
		// private variables
		Companion mainClass;
		ProjectDistinct pdMain;
		/// <summary>
		/// Settings object owned by the caller; it is changed only in buttonClose_Click.
		/// </summary>
		BlockReplaceInfo briMain;
		/// <summary>
		/// Working copy, read in FormTextReplace_Load to fill the controls.
		/// </summary>
		BlockReplaceInfo bri;
		/// <summary>
		/// True while code sets controls, so the change handlers neither clear the preview nor
		/// convert the boxes.
		/// </summary>
		bool updating;
		/// <summary>
		/// Pattern and replacement exactly as handed to the Regex, set by GetRegex; in plain mode
		/// they are the escaped forms, so 'a.b' becomes 'a\.b' and '$5' becomes '$$5'.
		/// </summary>
		string strSearch, strReplace;
		/// <summary>
		/// Rebuilt at the start of each DoTextReplace; PreviewRtf relies on it and on strReplace
		/// being current.
		/// </summary>
		Regex regex;
		CheckBox checkBoxRegular;
		CheckBox checkBoxIgnoreCase;
		TextBox textBoxReplace;
		TextBox textBoxSearch;
		Label label3;
		Label label2;
		HelpProvider helpProviderCompanion;
		Button buttonClose;
		Button buttonReplace;
		CheckBox checkBoxTextBase;
		CheckBox checkBoxTextResponse;
		CheckBox checkBoxTextInstructions;
		CheckBox checkBoxTextEntry;
		RichTextBox richTextBoxShow;
		Button buttonChanges;
		private System.ComponentModel.Container components = null;

		public FormTextReplace(Companion mainClassIn, ProjectDistinct pdMainIn, BlockReplaceInfo briIn)
		{
			InitializeComponent();

			mainClass = mainClassIn;
			pdMain = pdMainIn;
			briMain = briIn;
			bri = briMain.Clone(); // make a copy to work it
			Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}
		// disposal routine that releases the resources
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		// Windows Form Designer generated code, required for the InitializeComponent call
		// modifying this with the Forms Designer will not update this version of InitializeComponent
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTextReplace));
			this.checkBoxRegular = new System.Windows.Forms.CheckBox();
			this.checkBoxIgnoreCase = new System.Windows.Forms.CheckBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.textBoxReplace = new System.Windows.Forms.TextBox();
			this.textBoxSearch = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.buttonReplace = new System.Windows.Forms.Button();
			this.checkBoxTextBase = new System.Windows.Forms.CheckBox();
			this.checkBoxTextResponse = new System.Windows.Forms.CheckBox();
			this.checkBoxTextInstructions = new System.Windows.Forms.CheckBox();
			this.checkBoxTextEntry = new System.Windows.Forms.CheckBox();
			this.buttonChanges = new System.Windows.Forms.Button();
			this.richTextBoxShow = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// checkBoxRegular
			// 
			this.checkBoxRegular.AutoSize = true;
			this.checkBoxRegular.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRegular, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRegular, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxRegular.Location = new System.Drawing.Point(104, 9);
			this.checkBoxRegular.Name = "checkBoxRegular";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRegular, true);
			this.checkBoxRegular.Size = new System.Drawing.Size(266, 22);
			this.checkBoxRegular.TabIndex = 0;
			this.checkBoxRegular.Text = "Regular &expression search and replace";
			this.checkBoxRegular.CheckedChanged += new System.EventHandler(this.checkBoxRegular_CheckedChanged);
			// 
			// checkBoxIgnoreCase
			// 
			this.checkBoxIgnoreCase.AutoSize = true;
			this.checkBoxIgnoreCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnoreCase, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnoreCase, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxIgnoreCase.Location = new System.Drawing.Point(104, 33);
			this.checkBoxIgnoreCase.Name = "checkBoxIgnoreCase";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnoreCase, true);
			this.checkBoxIgnoreCase.Size = new System.Drawing.Size(211, 22);
			this.checkBoxIgnoreCase.TabIndex = 1;
			this.checkBoxIgnoreCase.Text = "&Ignore case in search pattern";
			this.checkBoxIgnoreCase.CheckedChanged += new System.EventHandler(this.checkBoxIgnoreCase_CheckedChanged);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonClose, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonClose, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonClose.Location = new System.Drawing.Point(399, 240);
			this.buttonClose.Name = "buttonClose";
			this.helpProviderCompanion.SetShowHelp(this.buttonClose, true);
			this.buttonClose.Size = new System.Drawing.Size(126, 32);
			this.buttonClose.TabIndex = 13;
			this.buttonClose.Text = "&Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// textBoxReplace
			// 
			this.textBoxReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxReplace, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxReplace, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxReplace.Location = new System.Drawing.Point(104, 96);
			this.textBoxReplace.Name = "textBoxReplace";
			this.helpProviderCompanion.SetShowHelp(this.textBoxReplace, true);
			this.textBoxReplace.Size = new System.Drawing.Size(281, 24);
			this.textBoxReplace.TabIndex = 5;
			this.textBoxReplace.TextChanged += new System.EventHandler(this.textBoxReplace_TextChanged);
			// 
			// textBoxSearch
			// 
			this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxSearch, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxSearch, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxSearch.Location = new System.Drawing.Point(104, 64);
			this.textBoxSearch.Name = "textBoxSearch";
			this.helpProviderCompanion.SetShowHelp(this.textBoxSearch, true);
			this.textBoxSearch.Size = new System.Drawing.Size(281, 24);
			this.textBoxSearch.TabIndex = 3;
			this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label3, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.label3, System.Windows.Forms.HelpNavigator.Topic);
			this.label3.Location = new System.Drawing.Point(4, 99);
			this.label3.Name = "label3";
			this.helpProviderCompanion.SetShowHelp(this.label3, true);
			this.label3.Size = new System.Drawing.Size(95, 17);
			this.label3.TabIndex = 4;
			this.label3.Text = "&Replace with";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.label2, System.Windows.Forms.HelpNavigator.Topic);
			this.label2.Location = new System.Drawing.Point(7, 67);
			this.label2.Name = "label2";
			this.helpProviderCompanion.SetShowHelp(this.label2, true);
			this.label2.Size = new System.Drawing.Size(91, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "&Search for";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// helpProviderCompanion
			// 
			this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
			// 
			// buttonReplace
			// 
			this.buttonReplace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonReplace.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonReplace, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonReplace, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonReplace.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonReplace.Location = new System.Drawing.Point(399, 184);
			this.buttonReplace.Name = "buttonReplace";
			this.helpProviderCompanion.SetShowHelp(this.buttonReplace, true);
			this.buttonReplace.Size = new System.Drawing.Size(126, 32);
			this.buttonReplace.TabIndex = 12;
			this.buttonReplace.Text = "&Text replace";
			this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
			// 
			// checkBoxTextBase
			// 
			this.checkBoxTextBase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxTextBase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextBase, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextBase, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextBase.Location = new System.Drawing.Point(413, 80);
			this.checkBoxTextBase.Name = "checkBoxTextBase";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextBase, true);
			this.checkBoxTextBase.Size = new System.Drawing.Size(112, 24);
			this.checkBoxTextBase.TabIndex = 10;
			this.checkBoxTextBase.Text = "Base texts";
			this.checkBoxTextBase.CheckedChanged += new System.EventHandler(this.checkBoxTextBase_CheckedChanged);
			// 
			// checkBoxTextResponse
			// 
			this.checkBoxTextResponse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxTextResponse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextResponse, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextResponse, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextResponse.Location = new System.Drawing.Point(413, 56);
			this.checkBoxTextResponse.Name = "checkBoxTextResponse";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextResponse, true);
			this.checkBoxTextResponse.Size = new System.Drawing.Size(112, 24);
			this.checkBoxTextResponse.TabIndex = 9;
			this.checkBoxTextResponse.Text = "Response texts";
			this.checkBoxTextResponse.CheckedChanged += new System.EventHandler(this.checkBoxTextResponse_CheckedChanged);
			// 
			// checkBoxTextInstructions
			// 
			this.checkBoxTextInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxTextInstructions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextInstructions, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextInstructions, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextInstructions.Location = new System.Drawing.Point(413, 32);
			this.checkBoxTextInstructions.Name = "checkBoxTextInstructions";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextInstructions, true);
			this.checkBoxTextInstructions.Size = new System.Drawing.Size(112, 24);
			this.checkBoxTextInstructions.TabIndex = 8;
			this.checkBoxTextInstructions.Text = "Instructions";
			this.checkBoxTextInstructions.CheckedChanged += new System.EventHandler(this.checkBoxTextInstructions_CheckedChanged);
			// 
			// checkBoxTextEntry
			// 
			this.checkBoxTextEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxTextEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextEntry, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextEntry, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextEntry.Location = new System.Drawing.Point(413, 8);
			this.checkBoxTextEntry.Name = "checkBoxTextEntry";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextEntry, true);
			this.checkBoxTextEntry.Size = new System.Drawing.Size(112, 24);
			this.checkBoxTextEntry.TabIndex = 7;
			this.checkBoxTextEntry.Text = "Entry texts";
			this.checkBoxTextEntry.CheckedChanged += new System.EventHandler(this.checkBoxTextEntry_CheckedChanged);
			// 
			// buttonChanges
			// 
			this.buttonChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonChanges.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonChanges, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonChanges, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonChanges.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonChanges.Location = new System.Drawing.Point(399, 144);
			this.buttonChanges.Name = "buttonChanges";
			this.helpProviderCompanion.SetShowHelp(this.buttonChanges, true);
			this.buttonChanges.Size = new System.Drawing.Size(126, 32);
			this.buttonChanges.TabIndex = 11;
			this.buttonChanges.Text = "Preview changes";
			this.buttonChanges.Click += new System.EventHandler(this.buttonChanges_Click);
			// 
			// richTextBoxShow
			// 
			this.richTextBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.richTextBoxShow, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.richTextBoxShow, System.Windows.Forms.HelpNavigator.Topic);
			this.richTextBoxShow.Location = new System.Drawing.Point(7, 128);
			this.richTextBoxShow.Name = "richTextBoxShow";
			this.helpProviderCompanion.SetShowHelp(this.richTextBoxShow, true);
			this.richTextBoxShow.Size = new System.Drawing.Size(378, 144);
			this.richTextBoxShow.TabIndex = 6;
			this.richTextBoxShow.Text = "";
			// 
			// FormTextReplace
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(539, 283);
			this.Controls.Add(this.buttonChanges);
			this.Controls.Add(this.richTextBoxShow);
			this.Controls.Add(this.checkBoxTextBase);
			this.Controls.Add(this.checkBoxTextResponse);
			this.Controls.Add(this.checkBoxTextInstructions);
			this.Controls.Add(this.checkBoxTextEntry);
			this.Controls.Add(this.buttonReplace);
			this.Controls.Add(this.checkBoxRegular);
			this.Controls.Add(this.checkBoxIgnoreCase);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.textBoxReplace);
			this.Controls.Add(this.textBoxSearch);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/text_find_replace.htm");
			this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "FormTextReplace";
			this.helpProviderCompanion.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Text find and replace";
			this.Load += new System.EventHandler(this.FormTextReplace_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		// actions
		private void FormTextReplace_Load(object sender, System.EventArgs e)
		{
			// Set before the controls are filled so their handlers return early; otherwise ticking
			// checkBoxRegular here would escape the loaded search text a second time.
			updating = true;
			checkBoxRegular.Checked = bri.IsRegular;
			checkBoxIgnoreCase.Checked = bri.IgnoreCase;
			textBoxSearch.Text = bri.StrSearch;
			textBoxReplace.Text = bri.StrReplace;
			checkBoxTextEntry.Checked = bri.TextEntry;
			checkBoxTextInstructions.Checked = bri.TextInstructions;
			checkBoxTextResponse.Checked = bri.TextResponse;
			checkBoxTextBase.Checked = bri.TextBase;
			ClearChanges();
			updating = false;
			// Subscribed after loading, so that every way of closing hands activation back to the
			// owning window.
			Closing += new CancelEventHandler(Closing_Click);
		}
		private void Closing_Click(object sender, CancelEventArgs e)
		{
			if (Owner != null)
			{
				Owner.Activate();
			}
		}
		/// <summary>
		/// Converts the boxes between plain and regex form so the same search keeps working:
		/// ticking escapes metacharacters and doubles '$' so the literal text is still matched and
		/// inserted, and unticking undoes both. For example, search 'a.b' becomes 'a\.b' and
		/// replace '$1' becomes '$$1'.
		/// </summary>
		private void checkBoxRegular_CheckedChanged(object sender, System.EventArgs e)
		{
			if (updating)
				return;

			ClearChanges();
			if (checkBoxRegular.Checked)
			{
				if (textBoxSearch.Text.Length > 0)
				{
					textBoxSearch.Text = Regex.Escape(textBoxSearch.Text);
				}
				if (textBoxReplace.Text.Length > 0)
				{
					textBoxReplace.Text = textBoxReplace.Text.Replace("$", "$$");
				}
			}
			else
			{
				if (textBoxSearch.Text.Length > 0)
				{
					// This reverses the Regex.Escape done when the box was ticked. A pattern the
					// user typed in regex mode may unescape to different text, or, if it cannot be
					// unescaped, it is left as it is.
					try
					{
						textBoxSearch.Text = Regex.Unescape(textBoxSearch.Text);
					}
					catch (ArgumentException)
					{
					}
				}
				if (textBoxReplace.Text.Length > 0)
				{
					// In regex mode '$$' inserts a single '$', so turning it back to '$' restores
					// the plain text.
					textBoxReplace.Text = textBoxReplace.Text.Replace("$$", "$");
				}
			}
		}
		/// <summary>
		/// This handler and the ones below hide the preview whenever an option changes, so any
		/// preview on screen matches the current settings.
		/// </summary>
		private void checkBoxIgnoreCase_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void textBoxSearch_TextChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void textBoxReplace_TextChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void checkBoxTextEntry_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void checkBoxTextInstructions_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void checkBoxTextResponse_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		private void checkBoxTextBase_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!updating)
				ClearChanges();
		}
		/// <summary>
		/// Preview runs the same walk with DoReplace false, so nothing is changed and no undo data
		/// is kept.
		/// </summary>
		private void buttonChanges_Click(object sender, System.EventArgs e)
		{
			DoTextReplace(false);
		}
		private void buttonReplace_Click(object sender, System.EventArgs e)
		{
			DoTextReplace(true);
		}
		private void ClearChanges()
		{
			richTextBoxShow.Clear();
			richTextBoxShow.Hide();
		}
		/// <summary>
		/// countEntries counts entries with at least one changed text; countResponses counts each
		/// changed response separately, in preview as well as replace.
		/// </summary>
		private void DoTextReplace(bool DoReplace)
		{
			// Not colors: in RTF, \b and \b0 turn bold on and off.
			string emphasizeColor = "\\b ";
			string emphasizeClose = "\\b0 ";
			richTextBoxShow.Clear();
			richTextBoxShow.Show();
			int countEntries = 0;
			int countResponses = 0;

			StringBuilder sb = new StringBuilder(1024);
			// RTF header and color table; the empty slot before the first ';' is color 0, the
			// default, so \cf1 to \cf4 below pick these four colors in order.
			sb.Append("{\\rtf\\ansi\\deff0");
			sb.Append("{\\colortbl ;");
			sb.Append("\\red0\\green0\\blue128;");
			sb.Append("\\red128\\green0\\blue0;");
			sb.Append("\\red128\\green0\\blue128;");
			sb.Append("\\red0\\green128\\blue0;");
			sb.Append("}");

			// Restored in finally, whichever way the try block ends.
			Cursor cr = Cursor;
			Cursor = Cursors.WaitCursor;
			try
			{
				// An early return restores the cursor and leaves the method, so the preview stays
				// shown but empty and no count message appears.
				if (!GetRegex())
				{
					return;
				}
				if (!TextsSelected())
				{
					return;
				}

				string strValue = null;
				string strResult = null;
				foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
				{
					bool foundThis = false;
					Entry entry = eli.EntryGet;
					try
					{
						if (checkBoxTextEntry.Checked && entry.Text != null)
						{
							strValue = entry.Text;
							strResult = regex.Replace(strValue, strReplace);
							// Only texts that actually differ after replacing are listed or
							// stored, so a match replaced by identical text counts as no change.
							if (String.Compare(strValue, strResult) != 0)
							{
								// Backslashes and braces are escaped only in the copy shown in
								// the RTF preview, because there they would start an RTF control
								// word or group. strResult is computed from the text as it is, so
								// the saved text keeps its original backslashes.
								sb.Append("\\cf1 "); // 1 = dark blue
								sb.Append(entry.Name);
								sb.Append("   ");
								sb.Append("\\cf0 "); // back to black for original
								// Each match is rewritten in the preview as the replacement
								// wrapped in \b and \b0, so the changed part shows in bold.
								sb.Append(PreviewRtf(strValue, emphasizeColor, emphasizeClose));
								sb.Append("\\par ");
								foundThis = true;
								if (DoReplace)
								{
									// Undo data is kept before the text is overwritten.
									entry.KeepForUndo((EntryParts.Text | EntryParts.Flags));
									entry.Text = strResult;
								}
							}
						}
						// Instructions exist only on question entries, hence the type test before
						// the casts.
						if (checkBoxTextInstructions.Checked && entry.EntryType == EntryTypes.Question && ((QuestionEntry)entry).Instruct != null
							&& ((QuestionEntry)entry).Instruct.Text != null)
						{
							strValue = ((QuestionEntry)entry).Instruct.Text;
							strResult = regex.Replace(strValue, strReplace);
							if (String.Compare(strValue, strResult) != 0)
							{
								sb.Append("\\cf2 "); // 2 = dark red
								sb.Append(entry.Name);
								sb.Append("   ");
								sb.Append("\\cf0 "); // back to black for original
								sb.Append(PreviewRtf(strValue, emphasizeColor, emphasizeClose));
								sb.Append("\\par ");
								foundThis = true;
								if (DoReplace)
								{
									entry.KeepForUndo(EntryParts.Instruct);
									((QuestionEntry)entry).Instruct.Text = strResult;
								}
							}
						}
						// Base text and responses are examined only on questions and variables.
						if (entry.IsQuestionOrVariable)
						{
							QueVarEntry qve = (QueVarEntry)entry;
							if (checkBoxTextBase.Checked && qve.HasFiltersApplied && qve.FiltersApplied.BaseText != null)
							{
								strValue = qve.FiltersApplied.BaseText;
								strResult = regex.Replace(strValue, strReplace);
								if (String.Compare(strValue, strResult) != 0)
								{
									sb.Append("\\cf3 "); // 3 = purple
									sb.Append(qve.Name);
									sb.Append("   ");
									sb.Append("\\cf0 "); // back to black for original
									sb.Append(PreviewRtf(strValue, emphasizeColor, emphasizeClose));
									sb.Append("\\par ");
									foundThis = true;
									if (DoReplace)
									{
										qve.KeepForUndo((EntryParts.Text | EntryParts.IfThen));
										qve.FiltersApplied.BaseText = strResult;
									}
								}
							}
							// Two passes: the first only checks whether any response would change,
							// so undo data and the list clone are made once per entry and only
							// when needed; the second lists and changes each response.
							if (checkBoxTextResponse.Checked && qve.HasOnePlusResponses)
							{
								bool foundResponse = false;
								foreach (Response r in qve.ResponseList)
								{
									if (r.Text != null)
									{
										strValue = r.Text;
										strResult = regex.Replace(strValue, strReplace);
										if (String.Compare(strValue, strResult) != 0)
										{
											foundResponse = true;
											break;
										}
									}
								}
								if (foundResponse)
								{
									foundThis = true;
									if (DoReplace)
									{
										qve.KeepForUndo(EntryParts.Responses);
										// After this the second loop walks and edits the clone now
										// held in ResponseList.
										qve.ResponseList = qve.ResponseList.Clone();
									}
									foreach (Response r in qve.ResponseList)
									{
										if (r.Text != null)
										{
											strValue = r.Text;
											strResult = regex.Replace(strValue, strReplace);
											if (String.Compare(strValue, strResult) != 0)
											{
												sb.Append("\\cf4 "); // 4 = dark green
												sb.Append(qve.Name);
												sb.Append("/");
												sb.Append(r.ResponseNumber);
												sb.Append("   ");
												sb.Append("\\cf0 "); // back to black for original
												sb.Append(PreviewRtf(strValue, emphasizeColor, emphasizeClose));
												sb.Append("\\par ");
												countResponses++;
												if (DoReplace)
												{
													r.Text = strResult;
												}
											}
										}
									}
								}
							}
						}
						if (foundThis)
						{
							countEntries++;
							if (DoReplace)
							{
								// this gives the signal to refresh
								CompanionTools.EntryHasBeenChanged(pdMain, this, entry);
							}
						}
					}
					catch (Exception ex)
					{
						// An error on one entry names that entry and stops the walk; changes
						// already made to earlier entries stay.
						MessageBox.Show(entry.Name + " " + ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor = cr;
			}
			// Closes the group opened by the RTF header.
			sb.Append("}");
			richTextBoxShow.Rtf = sb.ToString();
			// Shown for preview and replace alike.
			if (countEntries == 0)
			{
				MessageBox.Show(AllTexts.INF_Changes_None, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			if (DoReplace)
			{
				if (countEntries > 0)
				{
					MessageBox.Show(countEntries.ToString() + " " + AllTexts.INF_Changes_Entries, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				if (countResponses > 0)
				{
					MessageBox.Show(countResponses.ToString() + " " + AllTexts.INF_Changes_Responses, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		/// <summary>
		/// The preview of value as RTF: each match shows as its replacement between emphasizeColor
		/// and emphasizeClose. The text is escaped piece by piece after matching, so the escapes
		/// cannot change what the search finds.
		/// </summary>
		private string PreviewRtf(string value, string emphasizeColor, string emphasizeClose)
		{
			StringBuilder sbPreview = new StringBuilder();
			int last = 0;
			for (Match m = regex.Match(value); m.Success; m = m.NextMatch())
			{
				// Example: value 'a-b-c', pattern '-', replacement '+' gives 'a\b +\b0 b\b +\b0
				// c'.
				sbPreview.Append(EscapeRtf(value.Substring(last, m.Index - last)));
				sbPreview.Append(emphasizeColor + EscapeRtf(m.Result(strReplace)) + emphasizeClose);
				// Moves past the match; with a zero-length match last stays at its index, and
				// NextMatch itself advances past it.
				last = m.Index + m.Length;
			}
			sbPreview.Append(EscapeRtf(value.Substring(last)));
			return sbPreview.ToString();
		}
		private static string EscapeRtf(string text)
		{
			// The backslash is doubled first, so the backslashes added before braces are not
			// doubled again.
			return text.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
		}
		/// <summary>
		/// When no text kind is ticked it reports this and ticks all four, so the next click
		/// searches every kind; updating keeps those ticks from clearing the preview.
		/// </summary>
		private bool TextsSelected()
		{
			if (updating)
			{
				return (false);
			}
			if (!checkBoxTextEntry.Checked && !checkBoxTextInstructions.Checked && !checkBoxTextResponse.Checked && !checkBoxTextBase.Checked)
			{
				MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
				updating = true;
				checkBoxTextEntry.Checked = true;
				checkBoxTextInstructions.Checked = true;
				checkBoxTextResponse.Checked = true;
				checkBoxTextBase.Checked = true;
				updating = false;
				return (false);
			}
			return (true);
		}
		private bool GetRegex()
		{
			regex = null;
			strSearch = null;
			strReplace = null;
			// replace is allowed to be null; but search is not
			if (textBoxSearch.Text.Length == 0)
			{
				// Replace may be empty, which deletes each match, but an empty search is refused
				// here.
				MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxSearch.Focus();
				return (false);
			}
			// possible test for no selected project or projects
			if (mainClass.SetSelectedList(true) <= 0)  // true = copy the ProjectListInfo to the ProjectList
				return (false);
			// A space or # in a regular-expression search is matched as typed.
			RegexOptions ro = RegexOptions.None;
			if (checkBoxIgnoreCase.Checked)
			{
				ro |= RegexOptions.IgnoreCase;
			}
			try
			{
				if (checkBoxRegular.Checked)
				{
					strSearch = textBoxSearch.Text;
					strReplace = textBoxReplace.Text;
				}
				else
				{
					// Plain mode: the search is escaped and '$' doubled so both are taken
					// literally; replace 'cost $5' becomes 'cost $$5', which the Regex outputs as
					// 'cost $5'.
					strSearch = Regex.Escape(textBoxSearch.Text);
					strReplace = textBoxReplace.Text.Replace("$", "$$");
				}
				// An invalid pattern throws here and is reported under ERR_Regex_Create, leaving
				// regex null.
				regex = new Regex(strSearch, ro);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.ERR_Regex_Create, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return (false);
			}
			return (true);
		}
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Only this path writes the settings back; Escape reaches it too because this button
			// is the CancelButton, but the window's own close box does not.
			briMain.IsRegular = checkBoxRegular.Checked;
			briMain.IgnoreCase = checkBoxIgnoreCase.Checked;
			briMain.StrSearch = textBoxSearch.Text;
			briMain.StrReplace = textBoxReplace.Text;
			briMain.TextEntry = checkBoxTextEntry.Checked;
			briMain.TextInstructions = checkBoxTextInstructions.Checked;
			briMain.TextResponse = checkBoxTextResponse.Checked;
			briMain.TextBase = checkBoxTextBase.Checked;
			Close();
		}
	}
}
