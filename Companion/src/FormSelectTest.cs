/*
 * Dialog that builds one logic test on a chosen entry. The user picks the kind of test with radio
 * buttons and gives its value through numeric spinners, a list of responses or a text box. On
 * Load, ShowStart shows the buttons the entry's answer type allows and loads any test passed in
 * (dte). ShowControls then shows the inputs for the checked button, and ShowResponses fills the
 * list. The spinners and the list are kept in step through fromLong and toLong. A shared showing
 * flag mutes every control handler while code is changing controls. OK, or a double-click in
 * single-value list mode, runs MakeNewTest, which leaves its result in dteNew.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Modal form. DialogResult OK is set only after MakeNewTest succeeds. Cancel closes without
    /// clearing dteNew, which ChangeEntry or ChangeCompareEntry may already have filled while the
    /// dialog was open.
    /// </summary>
    public class FormSelectTest : Form
    {
        #region Private Variables

        /// <summary>
        /// Source of the project settings (psMain) used for the form and list fonts, and of the
        /// shared help provider; it is also passed to every entry chooser opened from here.
        /// </summary>
        private Companion mainClass;
        /// <summary>
        /// Project whose Pdp holds the entry table. Entries are found by name with
        /// EntryFindEntryBase1 and then read from Pdp.Entries with the 1-based position lowered by
        /// one.
        /// </summary>
        private ProjectDistinct pdMain;
        /// <summary>
        /// Passed unchanged to every FormEntryChoose opened from this dialog.
        /// </summary>
        private string sNameInside;
        /// <summary>
        /// Entry under test. The handlers and Show methods read it directly, so it must be non-null
        /// from construction on. ChangeEntry replaces it, after which ShowStart, ShowControls and
        /// ShowResponses run again.
        /// </summary>
        private Entry entry;
        /// <summary>
        /// Entry on the other side of a compare test. It is null until ChangeCompareEntry picks one
        /// or ShowControls resolves the name stored in dte. The compare branches of MakeNewTest
        /// dereference it.
        /// </summary>
        private Entry entryCompare;
        /// <summary>
        /// Test to edit, or null for a new one. ShowStart and ShowControls read it to set the
        /// controls, and ChangeCompareEntry may replace it with a DefTestValueCompare.
        /// </summary>
        private DefTestEntry dte;
        /// <summary>
        /// Result of the last MakeNewTest call. It is set to null at the start of each call and
        /// stays null when no test could be built; it is internal, so other code in the assembly
        /// can read it.
        /// </summary>
        internal DefTestEntry dteNew;
        /// <summary>
        /// Re-entrancy guard. It is true while ShowStart, ShowControls, ShowResponses,
        /// SelectResponses or GetSelectedResponses change controls, and every event handler returns
        /// at once while it is set.
        /// </summary>
        private bool showing;
        /// <summary>
        /// Negation flag mirrored from the checkbox. MakeNewTest passes it to each new test, and
        /// ShowResponses uses it to choose the row label prefix.
        /// </summary>
        private bool isNot;
        /// <summary>
        /// Lower end of the list selection as a 1-based response number, or the integer value
        /// loaded from dte. Outside Range mode toLong is kept equal to it.
        /// </summary>
        private long fromLong;
        /// <summary>
        /// Upper end of the list selection, or the high bound of a stored integer range;
        /// ShowResponses and SelectResponses treat fromLong..toLong as inclusive.
        /// </summary>
        private long toLong;
        /// <summary>
        /// Float value loaded from a stored float test; only ShowStart sets it, while MakeNewTest
        /// reads the spinners directly.
        /// </summary>
        private double fromFloat;
        /// <summary>
        /// High bound loaded from a stored float range, or a copy of fromFloat for a single-value
        /// test.
        /// </summary>
        private double toFloat;

        #endregion

        #region Controls

        private Label labelTo;
        /// <summary>
        /// Upper bound, visible only in Range mode. ShowStart replaces the designer's ±999999
        /// limits with 1..Count for list answers, or with the decimal or long range for value
        /// answers.
        /// </summary>
        private NumericUpDown numericUpDownTo;
        private Label labelFrom;
        /// <summary>
        /// Single value or lower bound. For list answers it holds a 1-based response number and is
        /// mirrored into the list selection by its ValueChanged handler.
        /// </summary>
        private NumericUpDown numericUpDownFrom;
        private CheckBox checkBoxNegative;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelName;
        /// <summary>
        /// Responses of a list answer, one row per response in list order. MultiSelect is on only
        /// in Range mode, and a user selection is copied back into the spinners by
        /// GetSelectedResponses.
        /// </summary>
        private ListView listViewResponses;
        private ColumnHeader columnHeaderValue;
        private ColumnHeader columnHeaderText;
        private Label labelText;
        private RadioButton radioButtonBlank;
        private RadioButton radioButtonUndefined;
        private RadioButton radioButtonOne;
        private RadioButton radioButtonLess;
        private RadioButton radioButtonMore;
        private RadioButton radioButtonRange;
        private RadioButton radioButtonSingle;
        private RadioButton radioButtonMulti;
        /// <summary>
        /// Text compared by a character One value test; it is shown only when the entry's answer
        /// type is AsCharacter and One value is checked.
        /// </summary>
        private TextBox textBoxChars;
        private Label labelChars;
        private Button buttonChangeEntry;
        /// <summary>
        /// Created in InitializeComponent and used there for every control's help settings, then
        /// replaced in the constructor by the provider from mainClass.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private Button buttonCompare;
        private Label labelCompareName;
        private Label labelCompareText;
        private RadioButton radioButtonCompareMore;
        private RadioButton radioButtonCompareLess;
        private RadioButton radioButtonCompareEqual;
        /// <summary>
        /// Designer container. InitializeComponent never assigns it, so it stays null and Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Initialisation

        /// <summary>
        /// InitializeComponent must run first because it creates the controls. The entry and the
        /// test are only stored here; the controls are filled from them in the Load handler.
        /// </summary>
        public FormSelectTest(Companion mainClassIn, ProjectDistinct pdMainIn, string sNameInsideIn,
            Entry entryIn, DefTestEntry dteIn)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Properties are read/write
            //
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            sNameInside = sNameInsideIn;
            entry = entryIn;
            dte = dteIn;

            // Project font for the whole form, set after InitializeComponent so it overrides the
            // designer's font.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // Points the field at the shared provider from mainClass instead of the one the
            // designer created.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Standard dispose pattern: components are disposed only when disposing is true, and the
        /// base Form is always disposed.
        /// </summary>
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

        //Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSelectTest));
            this.labelTo = new System.Windows.Forms.Label();
            this.numericUpDownTo = new System.Windows.Forms.NumericUpDown();
            this.labelFrom = new System.Windows.Forms.Label();
            this.numericUpDownFrom = new System.Windows.Forms.NumericUpDown();
            this.checkBoxNegative = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelName = new System.Windows.Forms.Label();
            this.listViewResponses = new System.Windows.Forms.ListView();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderText = new System.Windows.Forms.ColumnHeader();
            this.labelText = new System.Windows.Forms.Label();
            this.radioButtonOne = new System.Windows.Forms.RadioButton();
            this.radioButtonRange = new System.Windows.Forms.RadioButton();
            this.radioButtonLess = new System.Windows.Forms.RadioButton();
            this.radioButtonMore = new System.Windows.Forms.RadioButton();
            this.radioButtonUndefined = new System.Windows.Forms.RadioButton();
            this.radioButtonBlank = new System.Windows.Forms.RadioButton();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.radioButtonMulti = new System.Windows.Forms.RadioButton();
            this.textBoxChars = new System.Windows.Forms.TextBox();
            this.labelChars = new System.Windows.Forms.Label();
            this.buttonChangeEntry = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonCompare = new System.Windows.Forms.Button();
            this.labelCompareName = new System.Windows.Forms.Label();
            this.labelCompareText = new System.Windows.Forms.Label();
            this.radioButtonCompareMore = new System.Windows.Forms.RadioButton();
            this.radioButtonCompareLess = new System.Windows.Forms.RadioButton();
            this.radioButtonCompareEqual = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTo
            // 
            this.labelTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.labelTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTo, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTo, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTo.Location = new System.Drawing.Point(384, 346);
            this.labelTo.Name = "labelTo";
            this.helpProviderCompanion.SetShowHelp(this.labelTo, true);
            this.labelTo.Size = new System.Drawing.Size(46, 17);
            this.labelTo.TabIndex = 21;
            this.labelTo.Text = "&To";
            this.labelTo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numericUpDownTo
            // 
            this.numericUpDownTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownTo, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownTo, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownTo.Location = new System.Drawing.Point(438, 344);
            this.numericUpDownTo.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownTo.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownTo.Name = "numericUpDownTo";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownTo, true);
            this.numericUpDownTo.Size = new System.Drawing.Size(105, 24);
            this.numericUpDownTo.TabIndex = 22;
            this.numericUpDownTo.ValueChanged += new System.EventHandler(this.numericUpDownTo_ValueChanged);
            // 
            // labelFrom
            // 
            this.labelFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.labelFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelFrom, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelFrom, System.Windows.Forms.HelpNavigator.Topic);
            this.labelFrom.Location = new System.Drawing.Point(206, 345);
            this.labelFrom.Name = "labelFrom";
            this.helpProviderCompanion.SetShowHelp(this.labelFrom, true);
            this.labelFrom.Size = new System.Drawing.Size(59, 17);
            this.labelFrom.TabIndex = 19;
            this.labelFrom.Text = "&From";
            this.labelFrom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numericUpDownFrom
            // 
            this.numericUpDownFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownFrom, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownFrom, System.Windows.Forms.HelpNavigator.Topic);
            this.numericUpDownFrom.Location = new System.Drawing.Point(273, 344);
            this.numericUpDownFrom.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numericUpDownFrom.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownFrom.Name = "numericUpDownFrom";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownFrom, true);
            this.numericUpDownFrom.Size = new System.Drawing.Size(105, 24);
            this.numericUpDownFrom.TabIndex = 20;
            this.numericUpDownFrom.ValueChanged += new System.EventHandler(this.numericUpDownFrom_ValueChanged);
            // 
            // checkBoxNegative
            // 
            this.checkBoxNegative.AutoSize = true;
            this.checkBoxNegative.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxNegative, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxNegative, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxNegative.Location = new System.Drawing.Point(7, 79);
            this.checkBoxNegative.Name = "checkBoxNegative";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxNegative, true);
            this.checkBoxNegative.Size = new System.Drawing.Size(133, 22);
            this.checkBoxNegative.TabIndex = 3;
            this.checkBoxNegative.Text = "&Negative (not...)";
            this.checkBoxNegative.CheckedChanged += new System.EventHandler(this.checkBoxNegative_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(326, 404);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(91, 32);
            this.buttonCancel.TabIndex = 26;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(186, 404);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(91, 32);
            this.buttonOK.TabIndex = 25;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // labelName
            // 
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelName, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelName.Location = new System.Drawing.Point(7, 8);
            this.labelName.Name = "labelName";
            this.helpProviderCompanion.SetShowHelp(this.labelName, true);
            this.labelName.Size = new System.Drawing.Size(371, 23);
            this.labelName.TabIndex = 1;
            // 
            // listViewResponses
            // 
            this.listViewResponses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewResponses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderValue,
            this.columnHeaderText});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewResponses, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewResponses, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewResponses.HideSelection = false;
            this.listViewResponses.Location = new System.Drawing.Point(192, 80);
            this.listViewResponses.Name = "listViewResponses";
            this.helpProviderCompanion.SetShowHelp(this.listViewResponses, true);
            this.listViewResponses.Size = new System.Drawing.Size(400, 253);
            this.listViewResponses.TabIndex = 15;
            this.listViewResponses.UseCompatibleStateImageBehavior = false;
            this.listViewResponses.View = System.Windows.Forms.View.Details;
            this.listViewResponses.SelectedIndexChanged += new System.EventHandler(this.listViewResponses_SelectedIndexChanged);
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Response";
            this.columnHeaderValue.Width = 87;
            // 
            // columnHeaderText
            // 
            this.columnHeaderText.Text = "Text";
            this.columnHeaderText.Width = 149;
            // 
            // labelText
            // 
            this.labelText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelText, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelText.Location = new System.Drawing.Point(7, 32);
            this.labelText.Name = "labelText";
            this.helpProviderCompanion.SetShowHelp(this.labelText, true);
            this.labelText.Size = new System.Drawing.Size(588, 40);
            this.labelText.TabIndex = 2;
            // 
            // radioButtonOne
            // 
            this.radioButtonOne.AutoSize = true;
            this.radioButtonOne.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonOne, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonOne, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonOne.Location = new System.Drawing.Point(7, 163);
            this.radioButtonOne.Name = "radioButtonOne";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonOne, true);
            this.radioButtonOne.Size = new System.Drawing.Size(93, 22);
            this.radioButtonOne.TabIndex = 6;
            this.radioButtonOne.Text = "&One value";
            this.radioButtonOne.CheckedChanged += new System.EventHandler(this.radioButtonOne_CheckedChanged);
            // 
            // radioButtonRange
            // 
            this.radioButtonRange.AutoSize = true;
            this.radioButtonRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRange, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRange, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonRange.Location = new System.Drawing.Point(7, 241);
            this.radioButtonRange.Name = "radioButtonRange";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonRange, true);
            this.radioButtonRange.Size = new System.Drawing.Size(135, 22);
            this.radioButtonRange.TabIndex = 9;
            this.radioButtonRange.Text = "&Range (inclusive)";
            this.radioButtonRange.CheckedChanged += new System.EventHandler(this.radioButtonRange_CheckedChanged);
            // 
            // radioButtonLess
            // 
            this.radioButtonLess.AutoSize = true;
            this.radioButtonLess.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonLess, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonLess, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonLess.Location = new System.Drawing.Point(7, 187);
            this.radioButtonLess.Name = "radioButtonLess";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonLess, true);
            this.radioButtonLess.Size = new System.Drawing.Size(90, 22);
            this.radioButtonLess.TabIndex = 7;
            this.radioButtonLess.Text = "&Less than";
            this.radioButtonLess.CheckedChanged += new System.EventHandler(this.radioButtonLess_CheckedChanged);
            // 
            // radioButtonMore
            // 
            this.radioButtonMore.AutoSize = true;
            this.radioButtonMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMore, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMore, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonMore.Location = new System.Drawing.Point(7, 211);
            this.radioButtonMore.Name = "radioButtonMore";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonMore, true);
            this.radioButtonMore.Size = new System.Drawing.Size(94, 22);
            this.radioButtonMore.TabIndex = 8;
            this.radioButtonMore.Text = "&More than";
            this.radioButtonMore.CheckedChanged += new System.EventHandler(this.radioButtonMore_CheckedChanged);
            // 
            // radioButtonUndefined
            // 
            this.radioButtonUndefined.AutoSize = true;
            this.radioButtonUndefined.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonUndefined, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonUndefined, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonUndefined.Location = new System.Drawing.Point(7, 133);
            this.radioButtonUndefined.Name = "radioButtonUndefined";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonUndefined, true);
            this.radioButtonUndefined.Size = new System.Drawing.Size(93, 22);
            this.radioButtonUndefined.TabIndex = 5;
            this.radioButtonUndefined.Text = "&Undefined";
            this.radioButtonUndefined.CheckedChanged += new System.EventHandler(this.radioButtonUndefined_CheckedChanged);
            // 
            // radioButtonBlank
            // 
            this.radioButtonBlank.AutoSize = true;
            this.radioButtonBlank.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonBlank, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonBlank, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonBlank.Location = new System.Drawing.Point(7, 109);
            this.radioButtonBlank.Name = "radioButtonBlank";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonBlank, true);
            this.radioButtonBlank.Size = new System.Drawing.Size(64, 22);
            this.radioButtonBlank.TabIndex = 4;
            this.radioButtonBlank.Text = "&Blank";
            this.radioButtonBlank.CheckedChanged += new System.EventHandler(this.radioButtonBlank_CheckedChanged);
            // 
            // radioButtonSingle
            // 
            this.radioButtonSingle.AutoSize = true;
            this.radioButtonSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonSingle, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonSingle, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonSingle.Location = new System.Drawing.Point(7, 271);
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonSingle, true);
            this.radioButtonSingle.Size = new System.Drawing.Size(67, 22);
            this.radioButtonSingle.TabIndex = 10;
            this.radioButtonSingle.Text = "Single";
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.radioButtonSingle_CheckedChanged);
            // 
            // radioButtonMulti
            // 
            this.radioButtonMulti.AutoSize = true;
            this.radioButtonMulti.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMulti, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMulti, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonMulti.Location = new System.Drawing.Point(7, 295);
            this.radioButtonMulti.Name = "radioButtonMulti";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonMulti, true);
            this.radioButtonMulti.Size = new System.Drawing.Size(59, 22);
            this.radioButtonMulti.TabIndex = 11;
            this.radioButtonMulti.Text = "Multi";
            this.radioButtonMulti.CheckedChanged += new System.EventHandler(this.radioButtonMulti_CheckedChanged);
            // 
            // textBoxChars
            // 
            this.textBoxChars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxChars, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxChars, System.Windows.Forms.HelpNavigator.Topic);
            this.textBoxChars.Location = new System.Drawing.Point(273, 372);
            this.textBoxChars.Name = "textBoxChars";
            this.helpProviderCompanion.SetShowHelp(this.textBoxChars, true);
            this.textBoxChars.Size = new System.Drawing.Size(270, 24);
            this.textBoxChars.TabIndex = 24;
            // 
            // labelChars
            // 
            this.labelChars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelChars.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelChars, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelChars, System.Windows.Forms.HelpNavigator.Topic);
            this.labelChars.Location = new System.Drawing.Point(186, 376);
            this.labelChars.Name = "labelChars";
            this.helpProviderCompanion.SetShowHelp(this.labelChars, true);
            this.labelChars.Size = new System.Drawing.Size(80, 17);
            this.labelChars.TabIndex = 23;
            this.labelChars.Text = "Text";
            this.labelChars.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // buttonChangeEntry
            // 
            this.buttonChangeEntry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.buttonChangeEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonChangeEntry, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonChangeEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonChangeEntry.Location = new System.Drawing.Point(385, 4);
            this.buttonChangeEntry.Name = "buttonChangeEntry";
            this.helpProviderCompanion.SetShowHelp(this.buttonChangeEntry, true);
            this.buttonChangeEntry.Size = new System.Drawing.Size(210, 27);
            this.buttonChangeEntry.TabIndex = 0;
            this.buttonChangeEntry.Text = "&Change the entry";
            this.buttonChangeEntry.Click += new System.EventHandler(this.buttonChangeEntry_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // buttonCompare
            // 
            this.buttonCompare.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.buttonCompare.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCompare, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCompare, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCompare.Location = new System.Drawing.Point(179, 211);
            this.buttonCompare.Name = "buttonCompare";
            this.helpProviderCompanion.SetShowHelp(this.buttonCompare, true);
            this.buttonCompare.Size = new System.Drawing.Size(210, 27);
            this.buttonCompare.TabIndex = 16;
            this.buttonCompare.Text = "&Select entry to compare with";
            this.buttonCompare.Click += new System.EventHandler(this.buttonCompare_Click);
            // 
            // labelCompareName
            // 
            this.labelCompareName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCompareName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelCompareName, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelCompareName, System.Windows.Forms.HelpNavigator.Topic);
            this.labelCompareName.Location = new System.Drawing.Point(179, 241);
            this.labelCompareName.Name = "labelCompareName";
            this.helpProviderCompanion.SetShowHelp(this.labelCompareName, true);
            this.labelCompareName.Size = new System.Drawing.Size(418, 23);
            this.labelCompareName.TabIndex = 17;
            // 
            // labelCompareText
            // 
            this.labelCompareText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCompareText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelCompareText, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelCompareText, System.Windows.Forms.HelpNavigator.Topic);
            this.labelCompareText.Location = new System.Drawing.Point(179, 268);
            this.labelCompareText.Name = "labelCompareText";
            this.helpProviderCompanion.SetShowHelp(this.labelCompareText, true);
            this.labelCompareText.Size = new System.Drawing.Size(418, 63);
            this.labelCompareText.TabIndex = 18;
            // 
            // radioButtonCompareMore
            // 
            this.radioButtonCompareMore.AutoSize = true;
            this.radioButtonCompareMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonCompareMore, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonCompareMore, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonCompareMore.Location = new System.Drawing.Point(7, 373);
            this.radioButtonCompareMore.Name = "radioButtonCompareMore";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonCompareMore, true);
            this.radioButtonCompareMore.Size = new System.Drawing.Size(183, 22);
            this.radioButtonCompareMore.TabIndex = 14;
            this.radioButtonCompareMore.Text = "More than another entry";
            this.radioButtonCompareMore.CheckedChanged += new System.EventHandler(this.radioButtonCompareMore_CheckedChanged);
            // 
            // radioButtonCompareLess
            // 
            this.radioButtonCompareLess.AutoSize = true;
            this.radioButtonCompareLess.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonCompareLess, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonCompareLess, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonCompareLess.Location = new System.Drawing.Point(7, 349);
            this.radioButtonCompareLess.Name = "radioButtonCompareLess";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonCompareLess, true);
            this.radioButtonCompareLess.Size = new System.Drawing.Size(179, 22);
            this.radioButtonCompareLess.TabIndex = 13;
            this.radioButtonCompareLess.Text = "Less than another entry";
            this.radioButtonCompareLess.CheckedChanged += new System.EventHandler(this.radioButtonCompareLess_CheckedChanged);
            // 
            // radioButtonCompareEqual
            // 
            this.radioButtonCompareEqual.AutoSize = true;
            this.radioButtonCompareEqual.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonCompareEqual, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonCompareEqual, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonCompareEqual.Location = new System.Drawing.Point(7, 325);
            this.radioButtonCompareEqual.Name = "radioButtonCompareEqual";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonCompareEqual, true);
            this.radioButtonCompareEqual.Size = new System.Drawing.Size(171, 22);
            this.radioButtonCompareEqual.TabIndex = 12;
            this.radioButtonCompareEqual.Text = "Equal to another entry";
            this.radioButtonCompareEqual.CheckedChanged += new System.EventHandler(this.radioButtonCompareEqual_CheckedChanged);
            // 
            // FormSelectTest
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(602, 447);
            this.Controls.Add(this.radioButtonCompareMore);
            this.Controls.Add(this.radioButtonCompareLess);
            this.Controls.Add(this.radioButtonCompareEqual);
            this.Controls.Add(this.labelCompareText);
            this.Controls.Add(this.labelCompareName);
            this.Controls.Add(this.buttonCompare);
            this.Controls.Add(this.buttonChangeEntry);
            this.Controls.Add(this.labelChars);
            this.Controls.Add(this.textBoxChars);
            this.Controls.Add(this.radioButtonMulti);
            this.Controls.Add(this.radioButtonSingle);
            this.Controls.Add(this.radioButtonBlank);
            this.Controls.Add(this.radioButtonUndefined);
            this.Controls.Add(this.radioButtonMore);
            this.Controls.Add(this.radioButtonLess);
            this.Controls.Add(this.radioButtonRange);
            this.Controls.Add(this.radioButtonOne);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.numericUpDownTo);
            this.Controls.Add(this.labelFrom);
            this.Controls.Add(this.numericUpDownFrom);
            this.Controls.Add(this.checkBoxNegative);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.listViewResponses);
            this.Controls.Add(this.labelText);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/select_test.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormSelectTest";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Select test";
            this.Load += new System.EventHandler(this.FormSelectTest_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFrom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Event Handling

        private void FormSelectTest_Load(object sender, System.EventArgs e)
        {

            // Set on load rather than in the constructor, so the list keeps its own font after the
            // form font is applied.
            listViewResponses.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

            // Set up all the details
            //
            ShowStart();
            // Runs after ShowStart has checked a mode button, because the visibility of every
            // input depends on which button is checked.
            ShowControls();
            // Preselects the rows fromLong..toLong that ShowStart set, so an edited list test
            // opens with its responses highlighted.
            ShowResponses();

            // Ok, now we can set these up
            //
            numericUpDownFrom.TextChanged += numericUpDownFrom_ValueChanged;
            // TextChanged is hooked here as well as ValueChanged, so typed digits update the list
            // before the spinner commits. Because this is hooked after the Show calls, the initial
            // setup never reaches these handlers.
            numericUpDownTo.TextChanged += numericUpDownTo_ValueChanged;
            // The double-click shortcut is also attached only after the list has been filled.
            listViewResponses.DoubleClick += listViewResponses_DoubleClick;
        }

        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // The dialog stays open when no test can be built; the caller reads dteNew only after
            // an OK result.
            if (MakeNewTest(true))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The designer already gives this button DialogResult Cancel and makes it the form's
        /// CancelButton, so Escape and a click close the same way.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonChangeEntry_Click(object sender, EventArgs e)
        {
            ChangeEntry();
        }

        private void buttonCompare_Click(object sender, EventArgs e)
        {
            ChangeCompareEntry();
        }

        private void checkBoxNegative_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the change when ShowStart sets the checkbox from a stored negative test.
            if (showing)
            {
                return;
            }

            // Negation changes the list labels, so the responses are rebuilt as well as the
            // controls.
            isNot = checkBoxNegative.Checked;
            ShowControls();
            ShowResponses();
        }

        /// <summary>
        /// Each mode button only reshows the inputs; no test is built until OK, a double-click, or
        /// a change of entry or compare entry.
        /// </summary>
        private void radioButtonBlank_CheckedChanged(object sender, EventArgs e)
        {
            // The guard matters here because ShowStart checks these buttons from dte while it
            // builds the form.
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        private void radioButtonUndefined_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        /// <summary>
        /// For list answers, One value is also the default for a new test, checked by ShowStart
        /// when dte is null.
        /// </summary>
        private void radioButtonOne_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        private void radioButtonLess_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        private void radioButtonMore_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        /// <summary>
        /// Switching into or out of Range changes MultiSelect on the list in ShowControls, which
        /// may reduce a multi-row selection to one row.
        /// </summary>
        private void radioButtonRange_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        /// <summary>
        /// Single and Multi are visible only for AsResponseSingle list answers and take no further
        /// input.
        /// </summary>
        private void radioButtonSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        private void radioButtonMulti_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();
        }

        private void radioButtonCompareEqual_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();

            // Checking a compare button with no compare entry yet opens the chooser at once; an
            // existing compare test keeps its entry. The handler fires for the button being
            // checked and also for the one being unchecked, and only the checked one acts.
            if (radioButtonCompareEqual.Checked)
            {
                // dte is either the test passed in or the compare test made by an earlier
                // ChangeCompareEntry. After the first choice, switching between Equal, Less and
                // More keeps the chosen compare entry without asking again.
                if (dte == null || (dte.TestRefersToEntryCompare == false))
                {
                    ChangeCompareEntry();
                }
            }
        }

        private void radioButtonCompareLess_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();

            // Same rule as Equal: only the newly checked button opens the chooser, and only when
            // no compare test exists yet.
            if (radioButtonCompareLess.Checked)
            {
                if (dte == null || (dte.TestRefersToEntryCompare == false))
                {
                    ChangeCompareEntry();
                }
            }
        }

        private void radioButtonCompareMore_CheckedChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            ShowControls();

            // Same rule as Equal and Less for the More comparison.
            if (radioButtonCompareMore.Checked)
            {
                if (dte == null || (dte.TestRefersToEntryCompare == false))
                {
                    ChangeCompareEntry();
                }
            }
        }

        private void numericUpDownFrom_ValueChanged(object sender, EventArgs e)
        {
            // Also reached from TextChanged after Load, so typing a number moves the list
            // selection as well.
            if (showing)
            {
                return;
            }

            // Only list-based entries keep the spinners tied to the list view; for value answers
            // the spinner is read directly in MakeNewTest.
            if (entry.HasResponseFromList == false)
            {
                return;
            }

            try
            {
                // The cast drops any fraction, which is harmless here because list entries use
                // zero decimal places. Outside Range mode the single value is both ends of the
                // selection.
                fromLong = (long) numericUpDownFrom.Value;
                // In Range mode only the lower end moves, and the upper end keeps its last value.
                if (radioButtonRange.Checked == false)
                {
                    toLong = fromLong;
                }
                SelectResponses(true);
                // Scrolls to the row for this response number; EnsureVisible takes a 0-based
                // index, so number 1 is row 0. Errors from a value past the list are swallowed by
                // the catch.
                listViewResponses.EnsureVisible((int)fromLong - 1);
            }
            catch
            {
                // Ignore it
            }
        }

        /// <summary>
        /// Moves only the upper end of the range. If From is above To, SelectResponses clears the
        /// selection and its loop selects nothing until the spinners are put back in order.
        /// </summary>
        private void numericUpDownTo_ValueChanged(object sender, EventArgs e)
        {
            if (showing)
            {
                return;
            }

            if (entry.HasResponseFromList == false)
            {
                return;
            }

            try
            {
                toLong = (long) numericUpDownTo.Value;
                SelectResponses(true);
                // Scrolls the list to the row of the new upper end, with the same 0-based offset
                // as the From handler.
                listViewResponses.EnsureVisible((int)toLong - 1);
            }
            catch
            {
                // Ignore it
            }
        }

        /// <summary>
        /// Copies a selection the user made in the list back into fromLong, toLong and both
        /// spinners.
        /// </summary>
        private void listViewResponses_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (showing)
            {
                return;
            }

            GetSelectedResponses();
        }

        private void listViewResponses_DoubleClick(object sender, System.EventArgs e)
        {
            if (showing)
            {
                return;
            }

            // Accepts the dialog in single-value list mode; see ResponsesDouble.
            ResponsesDouble();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Builds dteNew from the checked button and the current entry. Returns false and leaves
        /// dteNew null when the checked button has no test for this entry type. ShowError controls
        /// only the "nothing selected" message; exceptions are always shown.
        /// </summary>
        private bool MakeNewTest(bool ShowError)
        {
            // Now we do a check to see what operation was selected
            //
            try
            {
                // Cleared first, so a failed or unmatched case never leaves a test from an earlier
                // call in dteNew.
                dteNew = null;

                // Special entries ignore the buttons and always produce a test for response 1,
                // which respects only the negative flag.
                if (entry.EntryType == EntryTypes.Special)
                {
                    DefTestValue test = new DefTestValue(entry.Name, isNot, DefTestTypes.IsResponse, 1);
                    // DefToInteger is applied to every Special and list-response test, and to
                    // value tests unless the answer type is AsFloat.
                    test.DefToInteger();
                    dteNew = test;
                }

                else if (radioButtonBlank.Checked == true)
                {
                    // Blank and Undefined tests carry no value, only the entry name, the negation
                    // and the test type.
                    dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.IsBlank);
                }

                else if (radioButtonUndefined.Checked == true)
                {
                    dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.IsUndefined);
                }

                else if (radioButtonOne.Checked == true)
                {
                    // Get the argument
                    //
                    if (entry.HasResponseFromList == true)
                    {
                        // The spinner's decimal is cast to double. For list answers it is a whole
                        // response number, because ShowStart sets zero decimal places.
                        DefTestValue test = new DefTestValue(entry.Name, isNot, DefTestTypes.IsResponse, 
                            (double) numericUpDownFrom.Value);
                        test.DefToInteger();
                        dteNew = test;
                    }
                    else if (entry.HasResponseAsValue == true)
                    {
                        // Same value test as the list case; only the integer conversion below
                        // depends on the answer type.
                        DefTestValue test = new DefTestValue(entry.Name, isNot, DefTestTypes.IsResponse, 
                            (double) numericUpDownFrom.Value);
                        // Integer value answers are converted to integer tests; float answers keep
                        // the fractional value.
                        if (entry.AnswerType != AnswerType.AsFloat)
                        {
                            test.DefToInteger();
                        }
                        dteNew = test;
                    }
                    else if (entry.AnswerType == AnswerType.AsCharacter)
                    {
                        // The character test takes the text box contents as they stand. If an
                        // entry has none of the list, value or character answer types, One value
                        // builds nothing and the nothing message follows.
                        dteNew = new DefTestCharacter(entry.Name, isNot, textBoxChars.Text);
                    }
                }

                // Check if asked question was less
                //
                else if (radioButtonLess.Checked == true)
                {
                    // Less is built only for value answers. For other entry types dteNew stays
                    // null and the nothing message is shown.
                    if (entry.HasResponseAsValue == true)
                    {
                        DefTestValue test = new DefTestValue(entry.Name, isNot, DefTestTypes.LessThan, 
                            (double)numericUpDownFrom.Value);
                        if (entry.AnswerType != AnswerType.AsFloat)
                        {
                            test.DefToInteger();
                        }
                        dteNew = test;
                    }
                }

                // Check if asked question was more
                //
                else if (radioButtonMore.Checked == true)
                {
                    // More follows the same rule as Less, with MoreThan as the type.
                    if (entry.HasResponseAsValue == true)
                    {
                        DefTestValue test = new DefTestValue(entry.Name, isNot, DefTestTypes.MoreThan, 
                            (double)numericUpDownFrom.Value);
                        if (entry.AnswerType != AnswerType.AsFloat)
                        {
                            test.DefToInteger();
                        }
                        dteNew = test;
                    }
                }

                // Check if asked question was inside a range
                //
                else if (radioButtonRange.Checked == true)
                {
                    // Compared as decimals before any integer conversion, so a From value greater
                    // than To is refused here rather than producing an empty range.
                    if (numericUpDownFrom.Value > numericUpDownTo.Value)
                    {
                        MessageBox.Show(AllTexts.ERR_Range_Backwards, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return false;
                    }

                    if (entry.HasResponseFromList == true)
                    {
                        // This overload takes the low and high bounds and no test type; list
                        // ranges are always converted to integer.
                        DefTestValue test = new DefTestValue(entry.Name, isNot, (double) numericUpDownFrom.Value, 
                            (double) numericUpDownTo.Value);
                        test.DefToInteger();
                        dteNew = test;
                    }
                    else if (entry.HasResponseAsValue == true)
                    {
                        // Value ranges keep fractional bounds only for AsFloat answers, as in the
                        // single-value case.
                        DefTestValue test = new DefTestValue(entry.Name, isNot, (double) numericUpDownFrom.Value, 
                            (double) numericUpDownTo.Value);
                        if (entry.AnswerType != AnswerType.AsFloat)
                        {
                            test.DefToInteger();
                        }
                        dteNew = test;
                    }
                }

                // Check if asked question was a single response
                //
                else if (radioButtonSingle.Checked == true)
                {
                    if (entry.AnswerType == AnswerType.AsResponseSingle)
                    {
                        // No value is needed; the test checks only the kind of response given.
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.IsResponseSingle);
                    }
                }

                // Check if asked question was a multi response
                //
                else if (radioButtonMulti.Checked == true)
                {
                    // Both Single and Multi apply only to entries whose answer type is
                    // AsResponseSingle, which matches the only case in which ShowStart makes these
                    // buttons visible.
                    if (entry.AnswerType == AnswerType.AsResponseSingle)
                    {
                        dteNew = new DefTestEntry(entry.Name, isNot, DefTestTypes.IsResponseMulti);
                    }
                }

                // Check if asked question was equal to another entry
                //
                else if (radioButtonCompareEqual.Checked == true)
                {
                    // entryCompare is null until an entry has been chosen or read from dte, so
                    // this throws; the catch reports it and the method returns false.
                    DefTestValueCompare test = new DefTestValueCompare(entry.Name, isNot,
                        DefTestTypes.EqualCompare, entryCompare.Name);
                    dteNew = test;
                }

                // Check if asked question was less than another entry
                //
                else if (radioButtonCompareLess.Checked == true)
                {
                    // Same requirement on entryCompare as the Equal case, with LessCompare as the
                    // type.
                    DefTestValueCompare test = new DefTestValueCompare(entry.Name, isNot,
                        DefTestTypes.LessCompare, entryCompare.Name);
                    dteNew = test;
                }

                // Check if asked question was more than another entry
                //
                else if (radioButtonCompareMore.Checked == true)
                {
                    // Same requirement on entryCompare, with MoreCompare as the type.
                    DefTestValueCompare test = new DefTestValueCompare(entry.Name, isNot,
                        DefTestTypes.MoreCompare, entryCompare.Name);
                    dteNew = test;
                }

                // Check if we have entered something valid
                //
                if (dteNew == null)
                {
                    // ChangeEntry calls with ShowError false, so its silent rebuild never shows
                    // this message.
                    if (ShowError) MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

            }
            catch (Exception exc)
            {
                // In every branch dteNew is assigned last, so after an exception it is still null
                // and the method returns false.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            // The result depends only on dteNew, so the nothing-selected path, the backwards-range
            // path and the exception path all return false.
            if (dteNew == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lets the user replace the tested entry with any entry usable in logic, then rebuilds
        /// every control for it. dte is kept, so ShowStart reapplies the old test's type and values
        /// where the new entry's buttons and limits allow.
        /// </summary>
        private void ChangeEntry()
        {
            // Ok, some weird things can happen here, if we are in the invalid situation where
            // valid data has changed but the radio-buttons currently say InvalidValue, we need to 
            // try and set them before we carry on, to be able to preserve data
            //
            MakeNewTest(false);

            // Now change the entry
            //
            try
            {
                // The chooser opens with the current entry preselected.
                string sOld = entry.Name;

                FormEntryChoose.EntryChooseTypes choose = FormEntryChoose.EntryChooseTypes.AnyUsableInLogic;

                FormEntryChoose formChoose = new FormEntryChoose(mainClass, pdMain, choose, sOld, sNameInside);
                // Cancelling the chooser leaves the entry and all controls as they were.
                if (formChoose.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // On OK the chooser is assumed to have a selected item; an empty selection throws
                // and is reported by the catch.
                string s = formChoose.listViewEntryChoose.SelectedItems[0].Text;

                // A name that is not found gives zero or less, and the dialog keeps the old entry.
                int i = pdMain.Pdp.EntryFindEntryBase1(s);
                if (i <= 0)
                {
                    return;
                }

                // Entries is 0-based while the lookup is 1-based, so position 1 is Entries[0].
                entry = pdMain.Pdp.Entries[i-1];

                // The order matters: ShowStart sets the buttons and ranges for the new entry,
                // ShowControls uses those buttons, and ShowResponses fills the list using the
                // reset range.
                ShowStart();
                ShowControls();
                ShowResponses();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Lets the user pick the entry to compare with, offering only entries usable in
        /// arithmetic, and makes dte a compare test so ShowControls and ShowStart show it.
        /// </summary>
        private void ChangeCompareEntry()
        {
            // Now change the entry
            //
            try
            {
                // The chooser opens on the current compare entry when dte already has one,
                // otherwise on the tested entry.
                string sOld = entry.Name;

                // Falls back to the tested entry when dte is null or is not a compare test.
                if (dte != null)
                {
                    if (dte.TestRefersToEntryCompare == true)
                    {
                        // The cast is done only under the TestRefersToEntryCompare check, as
                        // elsewhere in this form.
                        sOld = ((DefTestValueCompare)dte).CompareEntryName;
                    }
                }

                // Only entries usable in arithmetic are offered here, a narrower filter than
                // ChangeEntry's AnyUsableInLogic.
                FormEntryChoose.EntryChooseTypes choose = FormEntryChoose.EntryChooseTypes.AnyUsableInArithmetic;

                FormEntryChoose formChoose = new FormEntryChoose(mainClass, pdMain, choose, sOld, sNameInside);
                if (formChoose.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string s = formChoose.listViewEntryChoose.SelectedItems[0].Text;

                // As in ChangeEntry, a miss returns without touching dte or the labels.
                int i = pdMain.Pdp.EntryFindEntryBase1(s);
                if (i <= 0)
                {
                    return;
                }

                // 1-based lookup result converted to the 0-based Entries index.
                entryCompare = pdMain.Pdp.Entries[i - 1];

                if (dte != null)
                {
                    // An existing compare test is edited in place, keeping its type and negation
                    // and changing only the compare entry name.
                    if (dte.TestRefersToEntryCompare == true)
                    {
                        ((DefTestValueCompare)dte).CompareEntryName = entryCompare.Name;
                    }

                    else
                    {
                        // An existing value test keeps its direction: MoreThan becomes
                        // MoreCompare, LessThan becomes LessCompare, and anything else becomes
                        // EqualCompare. Entry name and negation are carried over.
                        DefTestTypes type = DefTestTypes.EqualCompare;
                        if (dte.TestType == DefTestTypes.MoreThan)
                        {
                            type = DefTestTypes.MoreCompare;
                        }
                        else if (dte.TestType == DefTestTypes.LessThan)
                        {
                            type = DefTestTypes.LessCompare;
                        }

                        DefTestValueCompare test = new DefTestValueCompare(dte.EntryName, 
                            dte.NegativeTest, type, entryCompare.Name);
                        dte = test;
                    }
                }
                else
                {
                    // With no test passed in, a compare test is started using the current negation
                    // and Equal as the default.
                    DefTestValueCompare test = new DefTestValueCompare(entry.Name, isNot,
                        DefTestTypes.EqualCompare, entryCompare.Name);
                    dte = test;
                }

                // The labels are set directly here; ShowControls refreshes them from dte only when
                // a compare button is checked.
                labelCompareName.Text = entryCompare.Name;
                labelCompareText.Text = entryCompare.Text;

                // Rebuilds dteNew from the buttons as they are now checked, so the chosen entry is
                // picked up at once.
                MakeNewTest(true);

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Resets the form for the current entry. It shows the mode buttons the answer type allows
        /// and sets the spinner limits and decimals; if dte is set, it checks the matching button
        /// and loads the stored values, otherwise it defaults to One value. It must run before
        /// ShowControls and ShowResponses, which depend on the checked button and on fromLong and
        /// toLong.
        /// </summary>
        private void ShowStart()
        {
            // While this is set, every control handler returns at once, so the programmatic
            // changes below do not call back into ShowControls or change the selection.
            showing = true;

            try
            {
                // Fill in the top fields that always operate
                //
                isNot = false;
                // The checkbox is cleared together with isNot and is set again below only if dte
                // is negative.
                checkBoxNegative.Checked = false;
                // These are reset before reading dte, so values left from a previous entry do not
                // carry over after the entry is changed.
                fromLong = 0;
                toLong = 0;
                fromFloat = 0;
                toFloat = 0;

                if (entry.HasResponseFromList == true) 
                {
                    // List responses are 1-based, so a new test starts on the first response and
                    // never on zero.
                    fromLong = 1;
                    toLong = 1;
                }

                // Name and question text of the entry shown at the top.
                labelName.Text = entry.Name;
                labelText.Text = entry.Text;
                // Questions and variables are grouped by answer form: list, value, character, then
                // the rest.
                if (entry.IsQuestionOrVariable == true)
                {
                    // The cast is done only under the IsQuestionOrVariable check.
                    QueVarEntry que = (QueVarEntry)entry;
                    if (que.HasResponseFromList == true)
                    {
                        // Set buttons
                        //
                        radioButtonUndefined.Visible = false;
                        // List answers offer Blank rather than Undefined, and no Less or More.
                        radioButtonBlank.Visible = true;
                        radioButtonOne.Visible = true;
                        radioButtonLess.Visible = false;
                        radioButtonMore.Visible = false;
                        radioButtonRange.Visible = true;
                        radioButtonSingle.Visible = (que.AnswerType == AnswerType.AsResponseSingle);
                        radioButtonMulti.Visible = (que.AnswerType == AnswerType.AsResponseSingle);
                        // Comparing with another entry is offered for list answers only when the
                        // answer type is integer.
                        radioButtonCompareEqual.Visible = (que.AnswerType == AnswerType.AsInteger);
                        radioButtonCompareLess.Visible = (que.AnswerType == AnswerType.AsInteger);
                        radioButtonCompareMore.Visible = (que.AnswerType == AnswerType.AsInteger);

                        // Set up control
                        //
                        numericUpDownFrom.DecimalPlaces = 0;
                        numericUpDownTo.DecimalPlaces = 0;
                        // The spinner limits are tied to the response count, so a list with N
                        // responses accepts only 1..N. An empty list would make Maximum 0 with
                        // Minimum 1.
                        numericUpDownFrom.Minimum = 1;
                        numericUpDownFrom.Maximum = que.ResponseList.Count;
                        // Each Value is set after its Minimum and Maximum, since NumericUpDown
                        // throws when Value falls outside them. For example, a list of 5 responses
                        // accepts 1..5.
                        numericUpDownFrom.Value = fromLong;
                        numericUpDownTo.Minimum = 1;
                        numericUpDownTo.Maximum = que.ResponseList.Count;
                        numericUpDownTo.Value = toLong;
                    }
                    else if (que.HasResponseAsValue == true)
                    {
                        // Set buttons
                        //
                        radioButtonUndefined.Visible = true;
                        radioButtonBlank.Visible = false;
                        radioButtonOne.Visible = true;
                        radioButtonLess.Visible = true;
                        radioButtonMore.Visible = true;
                        radioButtonRange.Visible = true;
                        radioButtonSingle.Visible = false;
                        radioButtonMulti.Visible = false;
                        radioButtonCompareEqual.Visible = true;
                        radioButtonCompareLess.Visible = true;
                        radioButtonCompareMore.Visible = true;

                        // Set up control
                        //
                        if (que.AnswerType == AnswerType.AsFloat)
                        {
                            // One decimal place by default; a stored float test may raise it
                            // further down.
                            numericUpDownFrom.DecimalPlaces = 1;
                            numericUpDownTo.DecimalPlaces = 1;
                            // Float answers get the full decimal range, and integer answers the
                            // long range, replacing the designer's ±999999 limits.
                            numericUpDownFrom.Minimum = decimal.MinValue;
                            numericUpDownFrom.Maximum = decimal.MaxValue;
                            numericUpDownTo.Minimum = decimal.MinValue;
                            numericUpDownTo.Maximum = decimal.MaxValue;
                        }
                        else
                        {
                            numericUpDownFrom.DecimalPlaces = 0;
                            numericUpDownTo.DecimalPlaces = 0;
                            // long converts implicitly to decimal, so these limits are exact.
                            numericUpDownFrom.Minimum = long.MinValue;
                            numericUpDownTo.Minimum = long.MinValue;
                            numericUpDownFrom.Maximum = long.MaxValue;
                            numericUpDownTo.Maximum = long.MaxValue;
                        }
                    }
                    else if (que.AnswerType == AnswerType.AsCharacter)
                    {
                        // Set buttons
                        //
                        radioButtonUndefined.Visible = false;
                        // Character answers offer only Blank and One value, the latter tested
                        // against the text box.
                        radioButtonBlank.Visible = true;
                        radioButtonOne.Visible = true;
                        radioButtonLess.Visible = false;
                        radioButtonMore.Visible = false;
                        radioButtonRange.Visible = false;
                        radioButtonSingle.Visible = false;
                        radioButtonMulti.Visible = false;
                        radioButtonCompareEqual.Visible = false;
                        radioButtonCompareLess.Visible = false;
                        radioButtonCompareMore.Visible = false;
                    }
                    else
                    {
                        radioButtonUndefined.Visible = false;
                        // Any other answer type offers at most Blank, and only when it is AsMemo.
                        if (que.AnswerType == AnswerType.AsMemo)
                        {
                            radioButtonBlank.Visible = true;
                        }
                        else
                        {
                            radioButtonBlank.Visible = false;
                        }
                        radioButtonOne.Visible = false;
                        radioButtonLess.Visible = false;
                        radioButtonMore.Visible = false;
                        radioButtonRange.Visible = false;
                        radioButtonSingle.Visible = false;
                        radioButtonMulti.Visible = false;
                        radioButtonCompareEqual.Visible = false;
                        radioButtonCompareLess.Visible = false;
                        radioButtonCompareMore.Visible = false;
                    }
                }
                else
                {
                    // Entries that are not questions or variables show no mode buttons; for
                    // Special entries MakeNewTest still builds a response-1 test.
                    radioButtonUndefined.Visible = false;
                    radioButtonBlank.Visible = false;
                    radioButtonOne.Visible = false;
                    radioButtonLess.Visible = false;
                    radioButtonMore.Visible = false;
                    radioButtonRange.Visible = false;
                    radioButtonSingle.Visible = false;
                    radioButtonMulti.Visible = false;
                    radioButtonCompareEqual.Visible = false;
                    radioButtonCompareLess.Visible = false;
                    radioButtonCompareMore.Visible = false;
                }

                // Loads the stored test into the controls. A button is checked only if it is
                // visible for this entry type.
                if (dte != null)
                {
                    // Start setting it up
                    //
                    if (dte.TestIsNegative == true)
                    {
                        // The guard keeps the checkbox handler from running ShowControls and
                        // ShowResponses midway through setup.
                        checkBoxNegative.Checked = true;
                        isNot = true;
                    }

                    if (dte.TestType == DefTestTypes.IsUndefined ||
                        dte.TestType == DefTestTypes.IsBlank)
                    {
                        // Blank and Undefined are one test family here; whichever of the two
                        // buttons the entry type shows is checked. Only one of them is visible for
                        // any entry type.
                        radioButtonUndefined.Checked = radioButtonUndefined.Visible;
                        radioButtonBlank.Checked = radioButtonBlank.Visible;
                    }
                    else if (dte.TestType == DefTestTypes.IsResponseSingle)
                    {
                        radioButtonSingle.Checked = radioButtonSingle.Visible;
                    }
                    else if (dte.TestType == DefTestTypes.IsResponseMulti)
                    {
                        radioButtonMulti.Checked = radioButtonMulti.Visible;
                    }
                    else if (dte.TestType == DefTestTypes.IsResponse)
                    {
                        // If One value is hidden for this entry type, no button ends up checked,
                        // since the default below applies only when dte is null.
                        radioButtonOne.Checked = radioButtonOne.Visible;
                        if (entry.HasResponseFromList == true)
                        {
                            if (dte.TestIsInteger)
                            {
                                DefTestValue test = (DefTestValue)dte;
                                // For a list answer the stored integer is a response number.
                                fromLong = test.TestValue;
                                // A stored response number outside 1..Count, for example after the
                                // response list has shrunk, is reset to the first response so that
                                // setting Value cannot throw.
                                if ((fromLong < numericUpDownFrom.Minimum) ||
                                    (fromLong > numericUpDownFrom.Maximum))
                                {
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;    
                                // For a single-value test, To mirrors From so that a later switch
                                // to Range starts with a one-row span.
                                numericUpDownTo.Value = fromLong;    
                            }
                        }
                        else if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                // Same loading as the list case, but checked against the long
                                // limits set for integer value answers.
                                fromLong = test.TestValue;
                                if ((fromLong < numericUpDownFrom.Minimum) ||
                                    (fromLong > numericUpDownFrom.Maximum))
                                {
                                    // For value answers, an out-of-limit stored value falls back
                                    // to zero, while list answers fall back to 1.
                                    fromLong = 0;
                                }

                                numericUpDownFrom.Value = fromLong;    
                                numericUpDownTo.Value = fromLong;    
                            }

                            // A float test on a non-float entry is skipped, leaving the spinner
                            // values as they were.
                            if (dte.TestIsFloat && entry.AnswerType == AnswerType.AsFloat)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                // The spinners take the precision of the stored value so that a
                                // value such as 2.25 is not shown rounded to one decimal place.
                                int decimals = test.HowManyDecimalPlaces();
                                numericUpDownFrom.DecimalPlaces = decimals;
                                numericUpDownTo.DecimalPlaces = decimals;
                                fromFloat = test.TestValueFloat;
                                // The double-to-decimal cast throws for values out of decimal
                                // range; the catch below reports it as a message box.
                                numericUpDownFrom.Value = (decimal)fromFloat;    
                                numericUpDownTo.Value = (decimal)fromFloat;    
                            }
                        }
                        else if (entry.AnswerType == AnswerType.AsCharacter)
                        {
                            if (dte.TestIsCharacter)
                            {
                                DefTestCharacter test = (DefTestCharacter) dte;
                                // The stored string is copied into the text box, which
                                // ShowControls shows while One value is checked.
                                textBoxChars.Text = test.TestString;
                            }
                        }
                        // The single value also becomes the upper end, so SelectResponses and
                        // ShowResponses see a one-item span.
                        toLong = fromLong;
                        toFloat = fromFloat;
                    }
                    else if (dte.TestType == DefTestTypes.InRange)
                    {
                        // Range is visible for list and value answers, so the stored bounds load
                        // for both.
                        radioButtonRange.Checked = radioButtonRange.Visible;
                        if (entry.HasResponseFromList == true)
                        {
                            if (dte.TestIsInteger)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                fromLong = test.TestValue;
                                if ((fromLong < numericUpDownFrom.Minimum) ||
                                    (fromLong > numericUpDownFrom.Maximum))
                                {
                                    fromLong = 1;
                                }

                                numericUpDownFrom.Value = fromLong;    

                                // Example: a stored range 2..9 on a 5-response list keeps From at
                                // 2 and collapses To to 2, because 9 is above the limit of 5.
                                toLong = test.TestValueHigh;
                                // The upper bound is checked against the From spinner's limits;
                                // both spinners share the same limits after the setup above. An
                                // invalid upper bound collapses the range to a single value.
                                if ((toLong < numericUpDownFrom.Minimum) ||
                                    (toLong > numericUpDownFrom.Maximum))
                                {
                                    toLong = fromLong;
                                }

                                // Set after its limits were established above, so it cannot throw
                                // for a checked value.
                                numericUpDownTo.Value = toLong;    
                            }
                        }
                        else if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger)
                            {
                                DefTestValue test = (DefTestValue) (dte);

                                // Integer value range: both bounds are checked against the long
                                // limits before being shown.
                                fromLong = test.TestValue;
                                if ((fromLong < numericUpDownFrom.Minimum) ||
                                    (fromLong > numericUpDownFrom.Maximum))
                                {
                                    fromLong = 1;
                                }
                                numericUpDownFrom.Value = fromLong;    

                                toLong = test.TestValueHigh;
                                if ((toLong < numericUpDownFrom.Minimum) ||
                                    (toLong > numericUpDownFrom.Maximum))
                                {
                                    toLong = fromLong;
                                }
                                numericUpDownTo.Value = toLong;    
                            }

                            if (dte.TestIsFloat && entry.AnswerType == AnswerType.AsFloat)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                int decimals = test.HowManyDecimalPlaces();
                                numericUpDownFrom.DecimalPlaces = decimals;
                                numericUpDownTo.DecimalPlaces = decimals;

                                fromFloat = test.TestValueFloat;
                                numericUpDownFrom.Value = (decimal)fromFloat;

                                // The high bound comes from its own property, and both spinners
                                // share the decimals of the stored test.
                                toFloat = test.TestValueHighFloat;
                                numericUpDownTo.Value = (decimal)toFloat;  
                            }
                        }
                    }
                    else if (dte.TestType == DefTestTypes.LessThan || dte.TestType == DefTestTypes.MoreThan)
                    {
                        // A stored test that the current entry type cannot show leaves no button
                        // checked, so MakeNewTest will find nothing and report it.
                        radioButtonLess.Checked = radioButtonLess.Visible && (dte.TestType == DefTestTypes.LessThan);
                        radioButtonMore.Checked = radioButtonMore.Visible && (dte.TestType == DefTestTypes.MoreThan);
                        // Less and More load only the From spinner, since ShowControls hides To
                        // for them.
                        if (entry.HasResponseAsValue == true)
                        {
                            if (dte.TestIsInteger)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                fromLong = test.TestValue;
                                if ((fromLong < numericUpDownFrom.Minimum) ||
                                    (fromLong > numericUpDownFrom.Maximum))
                                {
                                    fromLong = 0;
                                }
                                numericUpDownFrom.Value = fromLong;    
                            }

                            if (dte.TestIsFloat && entry.AnswerType == AnswerType.AsFloat)
                            {
                                DefTestValue test = (DefTestValue) dte;
                                int decimals = test.HowManyDecimalPlaces();
                                numericUpDownFrom.DecimalPlaces = decimals;
                                numericUpDownTo.DecimalPlaces = decimals;

                                fromFloat = test.TestValueFloat;
                                numericUpDownFrom.Value = (decimal)fromFloat;      
                            }
                        }
                    }
                    else if (dte.TestRefersToEntryCompare == true)
                    {
                        // Only the button type is restored here; ShowControls resolves the stored
                        // compare entry name into entryCompare and its text.
                        radioButtonCompareEqual.Checked = radioButtonCompareEqual.Visible 
                            && (dte.TestType == DefTestTypes.EqualCompare);
                        radioButtonCompareLess.Checked = radioButtonCompareLess.Visible 
                            && (dte.TestType == DefTestTypes.LessCompare);
                        radioButtonCompareMore.Checked = radioButtonCompareMore.Visible 
                            && (dte.TestType == DefTestTypes.MoreCompare);
                    }
                }
                else
                {
                    // A new test defaults to One value when that button is visible.
                    radioButtonOne.Checked = radioButtonOne.Visible;
                }
            }
            catch (Exception exc)
            {
                // An error while loading is reported, and the form stays open with whatever was
                // set before it.
                MessageBox.Show(exc.Message, 
                    AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            // Cleared after the catch, so an error does not leave the handlers muted.
            showing = false;
        }

        /// <summary>
        /// Sets which inputs are visible or enabled from the checked mode button and the entry
        /// type, without changing which buttons are shown. It is called after ShowStart and on
        /// every mode change.
        /// </summary>
        private void ShowControls()
        {
            // Handlers are muted while controls change visibility and selection.
            showing = true;

            try
            {
                // The compare buttons take priority: while one is checked, every value and text
                // input is hidden whatever the entry type.
                bool comparing = false;
                // Any one of the three compare buttons puts the form in compare mode.
                if (radioButtonCompareEqual.Checked || radioButtonCompareLess.Checked 
                    || radioButtonCompareMore.Checked)
                {
                    comparing = true;
                }

                if (comparing)
                {
                    listViewResponses.Visible = false;
                    labelFrom.Visible = false;
                    numericUpDownFrom.Visible = false;
                    labelTo.Visible = false;
                    numericUpDownTo.Visible = false;
                    labelChars.Visible = false;
                    textBoxChars.Visible = false;
                    buttonCompare.Visible = true;
                    labelCompareName.Visible = true;
                    labelCompareText.Visible = true;

                    // With a stored compare test, the compare labels are refreshed from its entry
                    // name.
                    if (dte != null)
                    {
                        if (dte.TestRefersToEntryCompare == true)
                        {
                            DefTestValueCompare test = (DefTestValueCompare)dte;
                            labelCompareName.Text = test.CompareEntryName;

                            // EntryFindEntryBase1 returns a 1-based position, with zero or less
                            // meaning not found. On a miss this returns early, leaving the compare
                            // text as it was.
                            int i = pdMain.Pdp.EntryFindEntryBase1(test.CompareEntryName);
                            if (i <= 0)
                            {
                                // The closing line below follows the try/catch and is not reached
                                // on this early return, so the flag is cleared here.
                                showing = false;
                                return;
                            }

                            // Resolved here so that MakeNewTest finds entryCompare set when
                            // editing a stored compare test.
                            entryCompare = pdMain.Pdp.Entries[i - 1];
                            labelCompareText.Text = entryCompare.Text;
                        }
                    }
                }
                else
                {
                    // Outside compare mode the compare controls are hidden whatever dte holds.
                    buttonCompare.Visible = false;
                    labelCompareName.Visible = false;
                    labelCompareText.Visible = false;

                    // Visibility of the list view and its contents
                    //
                    if (entry.HasResponseFromList == true)
                    {
                        // The list is shown for every list answer, but enabled below only for One
                        // value and Range.
                        listViewResponses.Visible = true;

                        // Make sure that not more than one is selected in single mode
                        //
                        if (radioButtonRange.Checked == false)
                        {
                            // Leaving Range mode may leave several rows selected; only the first
                            // one is kept because MultiSelect is about to be turned off.
                            if (listViewResponses.SelectedIndices.Count > 1)
                            {
                                // SelectedIndices is in list order, so the kept row is the topmost
                                // selected one.
                                int index = listViewResponses.SelectedIndices[0];
                                listViewResponses.SelectedItems.Clear();
                                listViewResponses.Items[index].Selected = true;

                                // Collapsing to one selected row also collapses the numeric range,
                                // so From and To agree again before single-value mode is used.
                                numericUpDownTo.Value = numericUpDownFrom.Value;
                            }
                        }
                        // Multi-selection is allowed only for an inclusive range.
                        listViewResponses.MultiSelect = (radioButtonRange.Checked);
                    }
                    else
                    {
                        // Value and other answers have no list, so it is hidden.
                        listViewResponses.Visible = false;
                    }

                    // Read only field
                    //
                    if (entry.AnswerType == AnswerType.AsCharacter)
                    {
                        // The text box appears only for the One value test on a character answer;
                        // Blank needs no input.
                        if (radioButtonOne.Checked)
                        {
                            labelChars.Visible = true;
                            textBoxChars.Visible = true;
                        }
                        else
                        {
                            labelChars.Visible = false;
                            textBoxChars.Visible = false;
                        }
                        // Character answers are tested through the text box alone, so the list and
                        // the numeric spinners are disabled or hidden.
                        listViewResponses.Enabled = false;
                        labelFrom.Visible = false;
                        numericUpDownFrom.Visible = false;
                        labelTo.Visible = false;
                        numericUpDownTo.Visible = false;
                    }

                    // Otherwise we do entry types
                    //
                    else
                    {
                        // Single-value, Less and More tests use only From; Range uses both
                        // spinners.
                        if (radioButtonOne.Checked || radioButtonLess.Checked || radioButtonMore.Checked)
                        {
                            // Less and More also enable the list, although for value answers it is
                            // hidden and those buttons appear only there.
                            listViewResponses.Enabled = true;
                            labelFrom.Visible = true;
                            numericUpDownFrom.Visible = true;
                            labelTo.Visible = false;
                            numericUpDownTo.Visible = false;
                        }
                        else if (radioButtonRange.Checked)
                        {
                            listViewResponses.Enabled = true;
                            labelFrom.Visible = true;
                            numericUpDownFrom.Visible = true;
                            labelTo.Visible = true;
                            numericUpDownTo.Visible = true;
                        }
                        else
                        {
                            // Blank, Undefined, Single, Multi, or no checked button need no value
                            // input.
                            listViewResponses.Enabled = false;
                            labelFrom.Visible = false;
                            numericUpDownFrom.Visible = false;
                            labelTo.Visible = false;
                            numericUpDownTo.Visible = false;
                        }
                        // The text box is used only by character answers.
                        labelChars.Visible = false;
                        textBoxChars.Visible = false;
                    }  
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            showing = false;
        }

        /// <summary>
        /// Rebuilds the list from the entry's responses and preselects the rows fromLong..toLong.
        /// Entries without list responses leave the list untouched.
        /// </summary>
        private void ShowResponses()
        {
            // Set before the list is rebuilt so the SelectedIndexChanged events from adding
            // pre-selected items do not overwrite fromLong and toLong.
            showing = true;
            if (entry.IsQuestionOrVariable == true)
            {
                QueVarEntry que = (QueVarEntry)entry;
                if (que.HasResponseFromList == true)
                {
                    // BeginUpdate and EndUpdate stop the list from redrawing for each added item;
                    // EndUpdate runs after the catch so it always matches.
                    listViewResponses.BeginUpdate();
                    // Cleared inside BeginUpdate, so the empty list is never drawn.
                    listViewResponses.Items.Clear();
                    try
                    {
                        long lCounter = 0;
                        foreach (Response res in que.ResponseList)
                        {
                            ListViewItem item = null;
                            if (isNot)
                            {
                                // The shown label carries the negation prefix, so the list must be
                                // rebuilt whenever isNot changes; the negative checkbox handler
                                // calls ShowResponses for that reason.
                                item = new ListViewItem("/n" + res.ResponseNumber.ToString());
                            }
                            else
                            {
                                item = new ListViewItem("/" + res.ResponseNumber.ToString());
                            }

                            // Second column: the response text.
                            item.SubItems.Add(res.Text);

                            lCounter++;

                            // lCounter is the 1-based position in the list, not the response
                            // number, so the selection follows list order. With fromLong 2 and
                            // toLong 4, the second, third and fourth rows start selected.
                            if ((lCounter >= fromLong) && (lCounter <= toLong))
                            {
                                item.Selected = true;
                            }

                            listViewResponses.Items.Add(item); 
                        }
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                    // Outside the try, so the BeginUpdate above is always matched even after an
                    // error.
                    listViewResponses.EndUpdate(); 
                }
            }

            showing = false;
        }

        /// <summary>
        /// Pushes fromLong..toLong into the list selection. With RefreshAll true it replaces the
        /// selection rather than adding to it; both callers in this form pass true.
        /// </summary>
        private void SelectResponses(bool RefreshAll)
        {
            if (entry.HasResponseFromList == false)
            {
                return;
            }

            // Set before changing the selection, since each selection change raises
            // SelectedIndexChanged, which would read the range back mid-update.
            showing = true;
            listViewResponses.BeginUpdate();
            try
            {
                if (RefreshAll == true)
                {
                    // With RefreshAll, the old selection is cleared first so that only
                    // fromLong..toLong stays selected; otherwise the range is added to what is
                    // already selected.
                    listViewResponses.SelectedItems.Clear();    
                }

                // Range walk over the 1-based response numbers fromLong..toLong; items are
                // 0-based, so number n is item n-1. An out-of-range value throws inside the try
                // and shows a message box.
                for (long i = fromLong; i <= toLong; i++)
                {
                    // Rows already selected are skipped, so only the missing rows in the span
                    // change.
                    if (listViewResponses.Items[(int)i - 1].Selected == false)
                    {
                        listViewResponses.Items[(int)i - 1].Selected = true;
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // EndUpdate and the flag reset follow the catch, so they run even after an index
            // error.
            listViewResponses.EndUpdate();
            showing = false;
        }

        /// <summary>
        /// Reads the list selection back into fromLong, toLong and both spinners, the reverse of
        /// SelectResponses. With nothing selected, fromLong and toLong keep their previous values.
        /// </summary>
        private void GetSelectedResponses()
        {
            if (entry.HasResponseFromList == false)
            {
                return;
            }

            // From here to the end of the method, control events fired by these writes are
            // ignored.
            showing = true;
            try
            {
                bool fromSet = false;
                bool toSet = false;
                foreach (ListViewItem item in this.listViewResponses.Items)
                {
                    if (item.Selected)
                    {
                        // The first selected item seeds both ends, and later items only widen
                        // them. Selecting rows 3 and 5 gives fromLong 3 and toLong 5, even if row
                        // 4 is unselected, so a gap in a multi-selection is read as a full range.
                        if (fromSet == false || ((item.Index + 1) < fromLong))
                        {
                            // Item indices are 0-based, so row index 2 becomes response number 3.
                            fromLong = item.Index + 1;
                            fromSet = true;
                        }

                        if (toSet == false || ((item.Index + 1) > toLong))
                        {
                            toLong = item.Index + 1;
                            toSet = true;
                        }
                    }
                }
                // Setting the spinners fires ValueChanged, which would call SelectResponses and
                // reselect the whole range; the showing flag set above stops that loop. A value
                // outside the spinner limits throws and is reported.
                numericUpDownFrom.Value = fromLong;
                numericUpDownTo.Value = toLong;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            showing = false;
        }

        /// <summary>
        /// Double-click shortcut for OK, with the same messages from MakeNewTest and the same
        /// closing with an OK result.
        /// </summary>
        private void ResponsesDouble()
        {
            try
            {
                // A double-click accepts the dialog only in single-value mode on a list answer; a
                // range needs several rows, so there it does nothing.
                if (entry.HasResponseFromList && radioButtonOne.Checked)
                {
                    // A false result, for example when nothing usable was chosen, keeps the dialog
                    // open just as the OK button does.
                    if (MakeNewTest(true))
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        #endregion
    }
}
