/*
 * Shows a dialog where responses are typed, pasted or dropped in, one per line, and a label shows
 * the one-based numbers they will take, counting on from indexResponseFirst. Every text edit and
 * every toggle of the empty-lines checkbox calls ShowWhichResponses, which counts the non-blank
 * and blank lines again and updates the label. Drag-and-drop handlers are attached at Load, and
 * each drop appends text at the end on a fresh line. OK closes the dialog with DialogResult.OK
 * only when the text holds something other than whitespace. The text box and both checkboxes are
 * internal, so other code in the assembly can read them after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Responses Add form
    /// </summary>
    public class FormResponsesAdd : System.Windows.Forms.Form
    {
        // Module explained in 'CompanionClassTemplate.cs'.

        //
        // Variables
        //

        private Companion mainClass;        // Easy access to Companion main class

        // Various values set when dialog first opened:
        private int indexResponseFirst;     // Index of the first response to add

        //
        // Controls
        //

        internal System.Windows.Forms.CheckBox checkBoxScoreAtEnd;
        /// <summary>
        /// Holds one response per line, and its Text is what ShowWhichResponses scans.
        /// </summary>
        internal System.Windows.Forms.RichTextBox richTextBoxResponsesAdd;
        /// <summary>
        /// When checked, blank lines count as responses. ShowWhichResponses enables it only while
        /// the text has at least one blank line.
        /// </summary>
        internal System.Windows.Forms.CheckBox checkBoxAddResponsesEmpty;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelAddResponses;
        /// <summary>
        /// The constructor replaces this reference with the main class's provider, after
        /// InitializeComponent has registered keywords on the provider it created.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.ContextMenu contextMenuResponsesAdd;
        private System.Windows.Forms.MenuItem menuContextUndo;
        /// <summary>
        /// Has no Click handler and sits at menu index 2, between the undo/redo items and the
        /// clipboard items.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuContextCut;
        private System.Windows.Forms.MenuItem menuContextCopy;
        private System.Windows.Forms.MenuItem menuContextPaste;
        private System.Windows.Forms.MenuItem menuContextDelete;
        /// <summary>
        /// Has no Click handler and sits at menu index 6, just before Delete.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuContextRedo;
        private System.Windows.Forms.Button buttonReverseAll;
        /// <summary>
        /// Stays null unless designer components are added, which is why Dispose checks it before
        /// use.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Dialog defaults
        /// </summary>
        /// <param name="mainClassIn">Main class</param>
        /// <param name="indexResponseFirstIn">Index of the first response to add</param>
        public FormResponsesAdd(Companion mainClassIn, int indexResponseFirstIn)
        {
            //
            // Windows Form Designer support
            //
            InitializeComponent();

            //
            // Variables
            //

            mainClass = mainClassIn;
            // Zero-based index. ShowWhichResponses adds one to it for the first displayed number
            // and adds the response count for the last.
            indexResponseFirst = indexResponseFirstIn;

            //
            // Set up Help
            //

            // Set general font rather than Windows "Microsoft Sans Serif" default
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // Help provider set in main form
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        ///<summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization, and the base form is always disposed after them.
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

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormResponsesAdd));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelAddResponses = new System.Windows.Forms.Label();
            this.checkBoxAddResponsesEmpty = new System.Windows.Forms.CheckBox();
            this.checkBoxScoreAtEnd = new System.Windows.Forms.CheckBox();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.richTextBoxResponsesAdd = new System.Windows.Forms.RichTextBox();
            this.contextMenuResponsesAdd = new System.Windows.Forms.ContextMenu();
            this.menuContextUndo = new System.Windows.Forms.MenuItem();
            this.menuContextRedo = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuContextCut = new System.Windows.Forms.MenuItem();
            this.menuContextCopy = new System.Windows.Forms.MenuItem();
            this.menuContextPaste = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuContextDelete = new System.Windows.Forms.MenuItem();
            this.buttonReverseAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // labelAddResponses
            // 
            resources.ApplyResources(this.labelAddResponses, "labelAddResponses");
            this.labelAddResponses.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelAddResponses, resources.GetString("labelAddResponses.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelAddResponses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelAddResponses.HelpNavigator"))));
            this.labelAddResponses.Name = "labelAddResponses";
            this.helpProviderCompanion.SetShowHelp(this.labelAddResponses, ((bool)(resources.GetObject("labelAddResponses.ShowHelp"))));
            // 
            // checkBoxAddResponsesEmpty
            // 
            resources.ApplyResources(this.checkBoxAddResponsesEmpty, "checkBoxAddResponsesEmpty");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAddResponsesEmpty, resources.GetString("checkBoxAddResponsesEmpty.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAddResponsesEmpty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxAddResponsesEmpty.HelpNavigator"))));
            this.checkBoxAddResponsesEmpty.Name = "checkBoxAddResponsesEmpty";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxAddResponsesEmpty, ((bool)(resources.GetObject("checkBoxAddResponsesEmpty.ShowHelp"))));
            this.checkBoxAddResponsesEmpty.CheckedChanged += new System.EventHandler(this.checkBoxAddResponsesEmpty_CheckedChanged);
            // 
            // checkBoxScoreAtEnd
            // 
            resources.ApplyResources(this.checkBoxScoreAtEnd, "checkBoxScoreAtEnd");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxScoreAtEnd, resources.GetString("checkBoxScoreAtEnd.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxScoreAtEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxScoreAtEnd.HelpNavigator"))));
            this.checkBoxScoreAtEnd.Name = "checkBoxScoreAtEnd";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxScoreAtEnd, ((bool)(resources.GetObject("checkBoxScoreAtEnd.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // richTextBoxResponsesAdd
            // 
            this.richTextBoxResponsesAdd.AllowDrop = true;
            resources.ApplyResources(this.richTextBoxResponsesAdd, "richTextBoxResponsesAdd");
            this.richTextBoxResponsesAdd.ContextMenu = this.contextMenuResponsesAdd;
            this.helpProviderCompanion.SetHelpKeyword(this.richTextBoxResponsesAdd, resources.GetString("richTextBoxResponsesAdd.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.richTextBoxResponsesAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("richTextBoxResponsesAdd.HelpNavigator"))));
            this.richTextBoxResponsesAdd.Name = "richTextBoxResponsesAdd";
            this.helpProviderCompanion.SetShowHelp(this.richTextBoxResponsesAdd, ((bool)(resources.GetObject("richTextBoxResponsesAdd.ShowHelp"))));
            this.richTextBoxResponsesAdd.TextChanged += new System.EventHandler(this.richTextBoxResponsesAdd_TextChanged);
            // 
            // contextMenuResponsesAdd
            // 
            this.contextMenuResponsesAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuContextUndo,
            this.menuContextRedo,
            this.menuItem2,
            this.menuContextCut,
            this.menuContextCopy,
            this.menuContextPaste,
            this.menuItem1,
            this.menuContextDelete});
            // 
            // menuContextUndo
            // 
            this.menuContextUndo.Index = 0;
            resources.ApplyResources(this.menuContextUndo, "menuContextUndo");
            this.menuContextUndo.Click += new System.EventHandler(this.menuContextUndo_Click);
            // 
            // menuContextRedo
            // 
            this.menuContextRedo.Index = 1;
            resources.ApplyResources(this.menuContextRedo, "menuContextRedo");
            this.menuContextRedo.Click += new System.EventHandler(this.menuContextRedo_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuContextCut
            // 
            this.menuContextCut.Index = 3;
            resources.ApplyResources(this.menuContextCut, "menuContextCut");
            this.menuContextCut.Click += new System.EventHandler(this.menuContextCut_Click);
            // 
            // menuContextCopy
            // 
            this.menuContextCopy.Index = 4;
            resources.ApplyResources(this.menuContextCopy, "menuContextCopy");
            this.menuContextCopy.Click += new System.EventHandler(this.menuContextCopy_Click);
            // 
            // menuContextPaste
            // 
            this.menuContextPaste.Index = 5;
            resources.ApplyResources(this.menuContextPaste, "menuContextPaste");
            this.menuContextPaste.Click += new System.EventHandler(this.menuContextPaste_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 6;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuContextDelete
            // 
            this.menuContextDelete.Index = 7;
            resources.ApplyResources(this.menuContextDelete, "menuContextDelete");
            this.menuContextDelete.Click += new System.EventHandler(this.menuContextDelete_Click);
            // 
            // buttonReverseAll
            // 
            resources.ApplyResources(this.buttonReverseAll, "buttonReverseAll");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonReverseAll, resources.GetString("buttonReverseAll.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonReverseAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonReverseAll.HelpNavigator"))));
            this.buttonReverseAll.Name = "buttonReverseAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonReverseAll, ((bool)(resources.GetObject("buttonReverseAll.ShowHelp"))));
            this.buttonReverseAll.Click += new System.EventHandler(this.buttonReverseAll_Click);
            // 
            // FormResponsesAdd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonReverseAll);
            this.Controls.Add(this.richTextBoxResponsesAdd);
            this.Controls.Add(this.checkBoxScoreAtEnd);
            this.Controls.Add(this.checkBoxAddResponsesEmpty);
            this.Controls.Add(this.labelAddResponses);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormResponsesAdd";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormResponsesAdd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Add drap/drop events
        /// </summary>
        private void FormResponsesAdd_Load(object sender, System.EventArgs e)
        {
            // Drag/drop from/to GridView
            richTextBoxResponsesAdd.DragEnter += new System.Windows.Forms.DragEventHandler(this.richTextBoxResponsesAdd_DragEnter);
            // AllowDrop is set to true in InitializeComponent, so these handlers receive drops
            // once they are attached here.
            richTextBoxResponsesAdd.DragDrop += new System.Windows.Forms.DragEventHandler(this.richTextBoxResponsesAdd_DragDrop);
        }

        /// <summary>
        /// Context menu undo typed character
        /// </summary>
        private void menuContextUndo_Click(object sender, System.EventArgs e)
        {
            // Any exception is swallowed, so a failed undo leaves the text as it was and shows no
            // message. The other context menu handlers follow the same pattern.
            try
            {
                richTextBoxResponsesAdd.Undo();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Context menu redo typed character
        /// </summary>
        private void menuContextRedo_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reapplies the last undone edit in the RichTextBox.
                richTextBoxResponsesAdd.Redo();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Context menu cut text
        /// </summary>
        private void menuContextCut_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Moves the selection to the clipboard, and the change raises TextChanged, which
                // recounts the responses.
                richTextBoxResponsesAdd.Cut();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Context menu copy selected text to clipboard
        /// </summary>
        private void menuContextCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                richTextBoxResponsesAdd.Copy();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Context menu paste from clipboard
        /// </summary>
        private void menuContextPaste_Click(object sender, System.EventArgs e)
        {
            // If the clipboard has no text format, nothing is inserted and no error is shown.
            try
            {
                // Accept text only if clipboard contains such a format
                richTextBoxResponsesAdd.Paste(DataFormats.GetFormat(DataFormats.Text));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Context menu delete all text
        /// </summary>
        private void menuContextDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Empties the box, and the resulting TextChanged sets the label to the empty-list
                // text and disables the empty-lines checkbox.
                richTextBoxResponsesAdd.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cancel button does nothing except tell caller to ignore dialog result
        /// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
            // Closing with Cancel tells the caller to ignore the text box.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OK button tests for valid entries
        /// </summary>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // Tests text box less and more leading and trailing spaces; can't trust RichTextBox.TextLength

            // Allow no strings
            if (richTextBoxResponsesAdd.Text.Trim().Length == 0)
            {
                // For example, text made of only spaces and line breaks trims to length 0, so
                // nothing happens.
                return;    // Leaves dialog box open
            }

            // Reached only when at least one non-whitespace character exists.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Reverse all lines in textbox
        /// </summary>
		private void buttonReverseAll_Click(object sender, System.EventArgs e)
        {
            // Get all of the lines in the textbox
            string[] textBoxLines = (string[])richTextBoxResponsesAdd.Lines.Clone();

            // Reverse them
            Array.Reverse(textBoxLines);

            // Put them back
            richTextBoxResponsesAdd.Lines = textBoxLines;
        }

        /// <summary>
        /// Check text to see number of responses being added
        /// </summary>
        private void richTextBoxResponsesAdd_TextChanged(object sender, System.EventArgs e)
        {
            // Recounts on every keystroke, paste, drop, clear or reversal so the label always
            // matches the text.
            ShowWhichResponses();
        }

        /// <summary>
        /// Check whether drop format is acceptable
        /// </summary>
        private void richTextBoxResponsesAdd_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Offers Copy only for Unicode or plain text, so any other dragged data shows the
            // no-drop cursor and DragDrop is not raised for it.
            if (e.Data.GetDataPresent(DataFormats.UnicodeText) || e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drop into RichTextBox
        /// </summary>
        private void richTextBoxResponsesAdd_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string dragText = null;

            // Unicode text is preferred, and plain Text is read only when no Unicode form is
            // present.
            if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                dragText = e.Data.GetData(DataFormats.UnicodeText).ToString();
            }
            else if (e.Data.GetDataPresent(DataFormats.Text))
            {
                dragText = e.Data.GetData(DataFormats.Text).ToString();
            }

            // Add new line before text if not new RTF
            if (richTextBoxResponsesAdd.Text.Length == 0 || richTextBoxResponsesAdd.Text.EndsWith(Environment.NewLine))
            {
                // The drop is always appended at the end, whatever the drop point. Text that is
                // empty or already ends in a line break gets the dragged text directly.
                richTextBoxResponsesAdd.Text = richTextBoxResponsesAdd.Text + dragText;
            }
            else
            {
                // Starts the dragged text on a new line so it becomes a separate response. For
                // example, "a" plus "b" gives "a", a newline, then "b". If neither text format was
                // present, dragText is null and only the line break is appended.
                richTextBoxResponsesAdd.Text = richTextBoxResponsesAdd.Text + Environment.NewLine + dragText;
            }
        }

        /// <summary>
        /// Check text to see number of responses being added
        /// </summary>
        private void checkBoxAddResponsesEmpty_CheckedChanged(object sender, System.EventArgs e)
        {
            // Blank lines add to the count only while this box is checked, so the label must be
            // recomputed on each toggle.
            ShowWhichResponses();
        }

        // Routines:

        /// <summary>
        /// Show numbers of responses added
        /// </summary>
        private void ShowWhichResponses()
        {
            // Scan response for blank lines
            StringReader stringReaderResponse = new StringReader(richTextBoxResponsesAdd.Text);

            // countResponses holds the non-blank lines, and countBlank holds lines that are empty
            // or whitespace-only.
            int countResponses = 0;
            int countBlank = 0;
            string responseLine;

            while (true)
            {
                // ReadLine returns null at the end and does not return an extra empty line after a
                // trailing line break. For example, "a", blank, "b" followed by a newline gives
                // three lines: 2 responses and 1 blank.
                responseLine = stringReaderResponse.ReadLine();

                if (responseLine == null)
                {
                    break;
                }

                // Whitespace-only lines count as blank, not as responses.
                if (responseLine.Trim().Length > 0)
                {
                    countResponses++;
                }
                else
                {
                    countBlank++;
                }
            }

            // Count blank lines as responses if empty ones made
            if (countBlank > 0 && checkBoxAddResponsesEmpty.Checked)
            {
                // In the example of 2 responses and 1 blank line, checking the box raises the
                // count to 3.
                countResponses += countBlank;
            }

            // Show the indexes that the new responses will have
            if (countResponses > 0)
            {
                // Internal is zero-based; displayed is one higher
                int firstNumber = indexResponseFirst + 1;
                // For example, indexResponseFirst 4 with 3 responses shows 5, the separator, then
                // 7.
                int lastNumber = indexResponseFirst + countResponses;
                labelAddResponses.Text = String.Format(
                    "{0} {1} {2}",
                    firstNumber.ToString(),
                    VeldaTro.Britenix.Portable.Library.AllTexts.INF_Separator_Thru,
                    lastNumber.ToString());
            }
            else
            {
                // Reached for empty text, or for text with only blank lines while the checkbox is
                // unchecked.
                labelAddResponses.Text = VeldaTro.Britenix.Portable.Library.AllTexts.ERR_List_Empty;
            }

            // Disable checkbox if no empty-line responses
            if (countBlank > 0)
            {
                // Disabling the box does not clear its Checked state, so a checked box applies
                // again as soon as blank lines return.
                checkBoxAddResponsesEmpty.Enabled = true;
            }
            else
            {
                checkBoxAddResponsesEmpty.Enabled = false;
            }
        }
    }
}
