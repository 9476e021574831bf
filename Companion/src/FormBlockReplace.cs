/*
 * Edits a BlockReplaceInfo in place through a modal dialog. The constructor loads its four
 * settings into the controls, and OK writes them back only when the search text is not empty.
 * Cancel closes through its own DialogResult and leaves the object unchanged. Toggling the
 * regular-expression box rewrites both texts by escaping or unescaping them.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Asks for the search and replace texts of a block rename, and whether they are regular
    /// expressions and ignore case. OK stores them in the BlockReplaceInfo given.
    /// </summary>
    public class FormBlockReplace : Form
    {
        /// <summary>
        /// Held by reference from the caller; only buttonOK_Click changes its values.
        /// </summary>
        private readonly BlockReplaceInfo bri;
        private bool inShow;
        private CheckBox checkBoxRegular;
        private CheckBox checkBoxIgnoreCase;
        private Label labelSearch;
        private TextBox textBoxSearch;
        private Label labelReplace;
        private TextBox textBoxReplace;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Shows the settings of briIn, which OK overwrites.
        /// </summary>
        public FormBlockReplace(Companion mainClassIn, ProjectDistinct pdMainIn, BlockReplaceInfo briIn)
        {
            InitializeComponent();
            bri = briIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClassIn.psMain);
            // Set before the check box is loaded, so the CheckedChanged handler fired by that
            // assignment does not escape the stored texts; it is cleared once all values are in.
            inShow = true;
            checkBoxRegular.Checked = bri.IsRegular;
            checkBoxIgnoreCase.Checked = bri.IgnoreCase;
            textBoxSearch.Text = bri.StrSearch;
            textBoxReplace.Text = bri.StrReplace;
            inShow = false;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormBlockReplace));
            checkBoxRegular = new CheckBox();
            checkBoxIgnoreCase = new CheckBox();
            labelSearch = new Label();
            textBoxSearch = new TextBox();
            labelReplace = new Label();
            textBoxReplace = new TextBox();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            resources.ApplyResources(checkBoxRegular, "checkBoxRegular");
            checkBoxRegular.CheckedChanged += new EventHandler(checkBoxRegular_CheckedChanged);
            resources.ApplyResources(checkBoxIgnoreCase, "checkBoxIgnoreCase");
            resources.ApplyResources(labelSearch, "labelSearch");
            resources.ApplyResources(textBoxSearch, "textBoxSearch");
            resources.ApplyResources(labelReplace, "labelReplace");
            resources.ApplyResources(textBoxReplace, "textBoxReplace");
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { checkBoxRegular, checkBoxIgnoreCase, labelSearch, textBoxSearch, labelReplace, textBoxReplace, buttonOK, buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
            PerformLayout();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The search text must not be empty; the replacement may be empty.
            if (textBoxSearch.Text.Length == 0)
            {
                MessageBox.Show(AllTexts.ERR_Text_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxSearch.Focus();
                return;
            }
            bri.IsRegular = checkBoxRegular.Checked;
            bri.IgnoreCase = checkBoxIgnoreCase.Checked;
            bri.StrSearch = textBoxSearch.Text;
            bri.StrReplace = textBoxReplace.Text;
            // Setting DialogResult closes the dialog. The early return above keeps the dialog
            // open, because buttonOK has no DialogResult of its own.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Turning regular expressions on escapes the texts typed so far, so they still match
        /// literally; turning them off undoes that.
        /// </summary>
        private void checkBoxRegular_CheckedChanged(object sender, EventArgs e)
        {
            if (inShow)
            {
                return;
            }
            if (checkBoxRegular.Checked)
            {
                // For example, a.b becomes a\.b here, and unchecking the box turns it back into
                // a.b.
                textBoxSearch.Text = Regex.Escape(textBoxSearch.Text);
                textBoxReplace.Text = textBoxReplace.Text.Replace("$", @"\$");
            }
            else
            {
                // Text that cannot be unescaped is left as it is.
                try
                {
                    textBoxSearch.Text = Regex.Unescape(textBoxSearch.Text);
                }
                catch (ArgumentException)
                {
                }
                // Only the \$ pairs are reverted, so other backslashes typed in the replacement
                // stay as they are.
                textBoxReplace.Text = textBoxReplace.Text.Replace(@"\$", "$");
            }
        }
    }
}
