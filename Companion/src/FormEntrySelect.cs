/*
 * Lets the user edit an EntrySelectionCriteria object through grouped check boxes, radio buttons
 * and text boxes, and writes the result back into the same object the caller passed in. On load,
 * ShowCurrentChoices copies the criteria into the controls with the updating flag set so the
 * handlers stay quiet, and the Enable methods then grey out each group whose "Not used" option is
 * chosen. While the dialog is open, the CheckedChanged handlers keep each group consistent. An
 * empty selection falls back to "Not used", the filter boxes stay in step, and switching between
 * simple and regex search escapes or unescapes the typed text. OK runs GetCurrentChoices, which
 * stores every section and compiles the name and text patterns into Regex objects, while Cancel
 * writes nothing back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Dialog that edits an EntrySelectionCriteria in place. The caller passes esc in, and on OK
	/// the control states are written back into that same object.
	/// </summary>
	public class FormEntrySelect : Form
	{
		/// <summary>
		/// Supplies the project settings for the dialog font and the shared help provider, and is
		/// passed on to the entry chooser.
		/// </summary>
		private Companion mainClass;

		/// <summary>
		/// Project whose first selected entry gives the chooser its starting name when neither the
		/// reference box nor the criteria hold one.
		/// </summary>
		private ProjectDistinct pdMain;

		/// <summary>
		/// Internal, so code in the same assembly can read the edited criteria after the dialog
		/// closes. The object is read on load and overwritten field by field on OK.
		/// </summary>
		internal EntrySelectionCriteria esc;

		/// <summary>
		/// Search mode that was last in force for the name box. Switching between simple and regex
		/// converts the text only when the mode really changes.
		/// </summary>
		private SearchTypes stNamePrevious;

		/// <summary>
		/// Same role as stNamePrevious, but for the text box. Picking "Not used" does not change
		/// it, so a later switch still converts from the last simple or regex mode.
		/// </summary>
		private SearchTypes stTextPrevious;

		/// <summary>
		/// Set while controls are changed from code, so that their CheckedChanged handlers do not
		/// cascade, reset groups to "Not used" or open the entry chooser.
		/// </summary>
		private bool updating;

		private HelpProvider helpProviderCompanion;

		private GroupBox groupBox1;

		private CheckBox checkBoxTypeQuestion;

		private CheckBox checkBoxTypeFilter;

		private CheckBox checkBoxTypeVariable;

		private CheckBox checkBoxTypeOther;

		private CheckBox checkBoxFilterHold;

		private CheckBox checkBoxFilterOther;

		private GroupBox groupBox2;

		private CheckBox checkBoxSingle;

		private CheckBox checkBoxMulti;

		private CheckBox checkBoxFloat;

		private CheckBox checkBoxInteger;

		private CheckBox checkBoxDate;

		private CheckBox checkBoxTime;

		private CheckBox checkBoxCharacter;

		private CheckBox checkBoxVerbatim;

		private CheckBox checkBoxInterviewer;

		private Button buttonCancel;

		private Button buttonOK;

		private GroupBox groupBox3;

		private RadioButton radioButtonNameAny;

		private RadioButton radioButtonNameSimple;

		private RadioButton radioButtonNameRegular;

		private GroupBox groupBox4;

		private RadioButton radioButtonRefAny;

		private RadioButton radioButtonRefDirect;

		private TextBox textBoxRefName;

		private GroupBox groupBoxTexts;

		private CheckBox checkBoxTextEntry;

		private CheckBox checkBoxTextInstructions;

		private CheckBox checkBoxTextResponse;

		private RadioButton radioButtonTextSimple;

		private RadioButton radioButtonTextRegular;

		private RadioButton radioButtonTextAny;

		private CheckBox checkBoxTextBase;

		private RadioButton radioButtonTypeAny;

		private RadioButton radioButtonTypeSelect;

		private RadioButton radioButtonAnswerSelect;

		private RadioButton radioButtonAnswerAny;

		private TextBox textBoxName;

		private TextBox textBoxText;

		private GroupBox groupBox5;

		private RadioButton radioButtonOnly;

		private RadioButton radioButtonAdd;

		private RadioButton radioButtonDeselect;

		private RadioButton radioButtonRefNeededDirect;

		private RadioButton radioButtonRefNeededIndirect;

		private RadioButton radioButtonAllBut;

		private RadioButton radioButtonRefIndirect;

		private Container components = null;

		/// <summary>
		/// Font and help provider are assigned after InitializeComponent, so they replace what the
		/// designer code set up, and child controls without their own font pick up the project
		/// font.
		/// </summary>
		public FormEntrySelect(Companion mainClassIn, ProjectDistinct pdMainIn, EntrySelectionCriteria escIn)
		{
			InitializeComponent();
			mainClass = mainClassIn;
			pdMain = pdMainIn;
			esc = escIn;
			Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires a CheckedChanged handler to every check box and radio button
		/// outside the Action group. The Action choice is only read when OK is pressed. OK and
		/// Cancel are also the form's AcceptButton and CancelButton, so Enter and Escape reach the
		/// same Click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VeldaTro.Britenix.Program.FormEntrySelect));
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonTypeSelect = new System.Windows.Forms.RadioButton();
			this.radioButtonTypeAny = new System.Windows.Forms.RadioButton();
			this.checkBoxFilterOther = new System.Windows.Forms.CheckBox();
			this.checkBoxFilterHold = new System.Windows.Forms.CheckBox();
			this.checkBoxTypeOther = new System.Windows.Forms.CheckBox();
			this.checkBoxTypeVariable = new System.Windows.Forms.CheckBox();
			this.checkBoxTypeFilter = new System.Windows.Forms.CheckBox();
			this.checkBoxTypeQuestion = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonAnswerSelect = new System.Windows.Forms.RadioButton();
			this.radioButtonAnswerAny = new System.Windows.Forms.RadioButton();
			this.checkBoxInterviewer = new System.Windows.Forms.CheckBox();
			this.checkBoxVerbatim = new System.Windows.Forms.CheckBox();
			this.checkBoxCharacter = new System.Windows.Forms.CheckBox();
			this.checkBoxTime = new System.Windows.Forms.CheckBox();
			this.checkBoxDate = new System.Windows.Forms.CheckBox();
			this.checkBoxInteger = new System.Windows.Forms.CheckBox();
			this.checkBoxFloat = new System.Windows.Forms.CheckBox();
			this.checkBoxMulti = new System.Windows.Forms.CheckBox();
			this.checkBoxSingle = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radioButtonNameRegular = new System.Windows.Forms.RadioButton();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.radioButtonNameSimple = new System.Windows.Forms.RadioButton();
			this.radioButtonNameAny = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.radioButtonRefIndirect = new System.Windows.Forms.RadioButton();
			this.radioButtonRefNeededIndirect = new System.Windows.Forms.RadioButton();
			this.radioButtonRefNeededDirect = new System.Windows.Forms.RadioButton();
			this.textBoxRefName = new System.Windows.Forms.TextBox();
			this.radioButtonRefDirect = new System.Windows.Forms.RadioButton();
			this.radioButtonRefAny = new System.Windows.Forms.RadioButton();
			this.groupBoxTexts = new System.Windows.Forms.GroupBox();
			this.radioButtonTextAny = new System.Windows.Forms.RadioButton();
			this.textBoxText = new System.Windows.Forms.TextBox();
			this.radioButtonTextRegular = new System.Windows.Forms.RadioButton();
			this.radioButtonTextSimple = new System.Windows.Forms.RadioButton();
			this.checkBoxTextBase = new System.Windows.Forms.CheckBox();
			this.checkBoxTextResponse = new System.Windows.Forms.CheckBox();
			this.checkBoxTextInstructions = new System.Windows.Forms.CheckBox();
			this.checkBoxTextEntry = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.radioButtonAllBut = new System.Windows.Forms.RadioButton();
			this.radioButtonDeselect = new System.Windows.Forms.RadioButton();
			this.radioButtonAdd = new System.Windows.Forms.RadioButton();
			this.radioButtonOnly = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBoxTexts.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProviderCompanion
			// 
			this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(355, 488);
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
			this.buttonCancel.Size = new System.Drawing.Size(91, 32);
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(236, 488);
			this.buttonOK.Name = "buttonOK";
			this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
			this.buttonOK.Size = new System.Drawing.Size(91, 32);
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.radioButtonTypeSelect);
			this.groupBox1.Controls.Add(this.radioButtonTypeAny);
			this.groupBox1.Controls.Add(this.checkBoxFilterOther);
			this.groupBox1.Controls.Add(this.checkBoxFilterHold);
			this.groupBox1.Controls.Add(this.checkBoxTypeOther);
			this.groupBox1.Controls.Add(this.checkBoxTypeVariable);
			this.groupBox1.Controls.Add(this.checkBoxTypeFilter);
			this.groupBox1.Controls.Add(this.checkBoxTypeQuestion);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBox1, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.groupBox1, System.Windows.Forms.HelpNavigator.Topic);
			this.groupBox1.Location = new System.Drawing.Point(310, 8);
			this.groupBox1.Name = "groupBox1";
			this.helpProviderCompanion.SetShowHelp(this.groupBox1, true);
			this.groupBox1.Size = new System.Drawing.Size(182, 272);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Entry types";
			// 
			// radioButtonTypeSelect
			// 
			this.radioButtonTypeSelect.AutoSize = true;
			this.radioButtonTypeSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTypeSelect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTypeSelect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonTypeSelect.Location = new System.Drawing.Point(19, 56);
			this.radioButtonTypeSelect.Name = "radioButtonTypeSelect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTypeSelect, true);
			this.radioButtonTypeSelect.Size = new System.Drawing.Size(151, 22);
			this.radioButtonTypeSelect.TabIndex = 1;
			this.radioButtonTypeSelect.Text = "Selected types only";
			this.radioButtonTypeSelect.CheckedChanged += new System.EventHandler(this.radioButtonTypeSelect_CheckedChanged);
			// 
			// radioButtonTypeAny
			// 
			this.radioButtonTypeAny.AutoSize = true;
			this.radioButtonTypeAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTypeAny, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTypeAny, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonTypeAny.Location = new System.Drawing.Point(19, 24);
			this.radioButtonTypeAny.Name = "radioButtonTypeAny";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTypeAny, true);
			this.radioButtonTypeAny.Size = new System.Drawing.Size(87, 22);
			this.radioButtonTypeAny.TabIndex = 0;
			this.radioButtonTypeAny.Text = "Not used";
			this.radioButtonTypeAny.CheckedChanged += new System.EventHandler(this.radioButtonTypeAny_CheckedChanged);
			// 
			// checkBoxFilterOther
			// 
			this.checkBoxFilterOther.AutoSize = true;
			this.checkBoxFilterOther.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilterOther, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilterOther, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxFilterOther.Location = new System.Drawing.Point(47, 192);
			this.checkBoxFilterOther.Name = "checkBoxFilterOther";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFilterOther, true);
			this.checkBoxFilterOther.Size = new System.Drawing.Size(103, 22);
			this.checkBoxFilterOther.TabIndex = 6;
			this.checkBoxFilterOther.Text = "Other filters";
			this.checkBoxFilterOther.CheckedChanged += new System.EventHandler(this.checkBoxFilterOther_CheckedChanged);
			// 
			// checkBoxFilterHold
			// 
			this.checkBoxFilterHold.AutoSize = true;
			this.checkBoxFilterHold.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilterHold, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilterHold, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxFilterHold.Location = new System.Drawing.Point(47, 168);
			this.checkBoxFilterHold.Name = "checkBoxFilterHold";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFilterHold, true);
			this.checkBoxFilterHold.Size = new System.Drawing.Size(95, 22);
			this.checkBoxFilterHold.TabIndex = 5;
			this.checkBoxFilterHold.Text = "Hold filters";
			this.checkBoxFilterHold.CheckedChanged += new System.EventHandler(this.checkBoxFilterHold_CheckedChanged);
			// 
			// checkBoxTypeOther
			// 
			this.checkBoxTypeOther.AutoSize = true;
			this.checkBoxTypeOther.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTypeOther, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTypeOther, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTypeOther.Location = new System.Drawing.Point(33, 224);
			this.checkBoxTypeOther.Name = "checkBoxTypeOther";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTypeOther, true);
			this.checkBoxTypeOther.Size = new System.Drawing.Size(143, 22);
			this.checkBoxTypeOther.TabIndex = 7;
			this.checkBoxTypeOther.Text = "Other entry types";
			this.checkBoxTypeOther.CheckedChanged += new System.EventHandler(this.checkBoxTypeOther_CheckedChanged);
			// 
			// checkBoxTypeVariable
			// 
			this.checkBoxTypeVariable.AutoSize = true;
			this.checkBoxTypeVariable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTypeVariable, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTypeVariable, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTypeVariable.Location = new System.Drawing.Point(33, 112);
			this.checkBoxTypeVariable.Name = "checkBoxTypeVariable";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTypeVariable, true);
			this.checkBoxTypeVariable.Size = new System.Drawing.Size(85, 22);
			this.checkBoxTypeVariable.TabIndex = 3;
			this.checkBoxTypeVariable.Text = "Variables";
			this.checkBoxTypeVariable.CheckedChanged += new System.EventHandler(this.checkBoxTypeVariable_CheckedChanged);
			// 
			// checkBoxTypeFilter
			// 
			this.checkBoxTypeFilter.AutoSize = true;
			this.checkBoxTypeFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTypeFilter, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTypeFilter, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTypeFilter.Location = new System.Drawing.Point(33, 144);
			this.checkBoxTypeFilter.Name = "checkBoxTypeFilter";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTypeFilter, true);
			this.checkBoxTypeFilter.Size = new System.Drawing.Size(92, 22);
			this.checkBoxTypeFilter.TabIndex = 4;
			this.checkBoxTypeFilter.Text = "Any filters";
			this.checkBoxTypeFilter.CheckedChanged += new System.EventHandler(this.checkBoxTypeFilter_CheckedChanged);
			// 
			// checkBoxTypeQuestion
			// 
			this.checkBoxTypeQuestion.AutoSize = true;
			this.checkBoxTypeQuestion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTypeQuestion, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTypeQuestion, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTypeQuestion.Location = new System.Drawing.Point(33, 88);
			this.checkBoxTypeQuestion.Name = "checkBoxTypeQuestion";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTypeQuestion, true);
			this.checkBoxTypeQuestion.Size = new System.Drawing.Size(93, 22);
			this.checkBoxTypeQuestion.TabIndex = 2;
			this.checkBoxTypeQuestion.Text = "Questions";
			this.checkBoxTypeQuestion.CheckedChanged += new System.EventHandler(this.checkBoxTypeQuestion_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.radioButtonAnswerSelect);
			this.groupBox2.Controls.Add(this.radioButtonAnswerAny);
			this.groupBox2.Controls.Add(this.checkBoxInterviewer);
			this.groupBox2.Controls.Add(this.checkBoxVerbatim);
			this.groupBox2.Controls.Add(this.checkBoxCharacter);
			this.groupBox2.Controls.Add(this.checkBoxTime);
			this.groupBox2.Controls.Add(this.checkBoxDate);
			this.groupBox2.Controls.Add(this.checkBoxInteger);
			this.groupBox2.Controls.Add(this.checkBoxFloat);
			this.groupBox2.Controls.Add(this.checkBoxMulti);
			this.groupBox2.Controls.Add(this.checkBoxSingle);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBox2, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.groupBox2, System.Windows.Forms.HelpNavigator.Topic);
			this.groupBox2.Location = new System.Drawing.Point(498, 8);
			this.groupBox2.Name = "groupBox2";
			this.helpProviderCompanion.SetShowHelp(this.groupBox2, true);
			this.groupBox2.Size = new System.Drawing.Size(179, 320);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Answer types";
			// 
			// radioButtonAnswerSelect
			// 
			this.radioButtonAnswerSelect.AutoSize = true;
			this.radioButtonAnswerSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAnswerSelect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAnswerSelect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonAnswerSelect.Location = new System.Drawing.Point(18, 56);
			this.radioButtonAnswerSelect.Name = "radioButtonAnswerSelect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonAnswerSelect, true);
			this.radioButtonAnswerSelect.Size = new System.Drawing.Size(151, 22);
			this.radioButtonAnswerSelect.TabIndex = 1;
			this.radioButtonAnswerSelect.Text = "Selected types only";
			this.radioButtonAnswerSelect.CheckedChanged += new System.EventHandler(this.radioButtonAnswerSelect_CheckedChanged);
			// 
			// radioButtonAnswerAny
			// 
			this.radioButtonAnswerAny.AutoSize = true;
			this.radioButtonAnswerAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAnswerAny, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAnswerAny, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonAnswerAny.Location = new System.Drawing.Point(18, 24);
			this.radioButtonAnswerAny.Name = "radioButtonAnswerAny";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonAnswerAny, true);
			this.radioButtonAnswerAny.Size = new System.Drawing.Size(87, 22);
			this.radioButtonAnswerAny.TabIndex = 0;
			this.radioButtonAnswerAny.Text = "Not used";
			this.radioButtonAnswerAny.CheckedChanged += new System.EventHandler(this.radioButtonAnswerAny_CheckedChanged);
			// 
			// checkBoxInterviewer
			// 
			this.checkBoxInterviewer.AutoSize = true;
			this.checkBoxInterviewer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxInterviewer, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxInterviewer, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxInterviewer.Location = new System.Drawing.Point(35, 280);
			this.checkBoxInterviewer.Name = "checkBoxInterviewer";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxInterviewer, true);
			this.checkBoxInterviewer.Size = new System.Drawing.Size(130, 22);
			this.checkBoxInterviewer.TabIndex = 10;
			this.checkBoxInterviewer.Text = "Interviewer text";
			this.checkBoxInterviewer.CheckedChanged += new System.EventHandler(this.checkBoxInterviewer_CheckedChanged);
			// 
			// checkBoxVerbatim
			// 
			this.checkBoxVerbatim.AutoSize = true;
			this.checkBoxVerbatim.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxVerbatim, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxVerbatim, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxVerbatim.Location = new System.Drawing.Point(35, 256);
			this.checkBoxVerbatim.Name = "checkBoxVerbatim";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxVerbatim, true);
			this.checkBoxVerbatim.Size = new System.Drawing.Size(87, 22);
			this.checkBoxVerbatim.TabIndex = 9;
			this.checkBoxVerbatim.Text = "Verbatim";
			this.checkBoxVerbatim.CheckedChanged += new System.EventHandler(this.checkBoxVerbatim_CheckedChanged);
			// 
			// checkBoxCharacter
			// 
			this.checkBoxCharacter.AutoSize = true;
			this.checkBoxCharacter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxCharacter, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxCharacter, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxCharacter.Location = new System.Drawing.Point(35, 232);
			this.checkBoxCharacter.Name = "checkBoxCharacter";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxCharacter, true);
			this.checkBoxCharacter.Size = new System.Drawing.Size(93, 22);
			this.checkBoxCharacter.TabIndex = 8;
			this.checkBoxCharacter.Text = "Character";
			this.checkBoxCharacter.CheckedChanged += new System.EventHandler(this.checkBoxCharacter_CheckedChanged);
			// 
			// checkBoxTime
			// 
			this.checkBoxTime.AutoSize = true;
			this.checkBoxTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTime, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTime, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTime.Location = new System.Drawing.Point(35, 208);
			this.checkBoxTime.Name = "checkBoxTime";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTime, true);
			this.checkBoxTime.Size = new System.Drawing.Size(62, 22);
			this.checkBoxTime.TabIndex = 7;
			this.checkBoxTime.Text = "Time";
			this.checkBoxTime.CheckedChanged += new System.EventHandler(this.checkBoxTime_CheckedChanged);
			// 
			// checkBoxDate
			// 
			this.checkBoxDate.AutoSize = true;
			this.checkBoxDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxDate, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxDate, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxDate.Location = new System.Drawing.Point(35, 184);
			this.checkBoxDate.Name = "checkBoxDate";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxDate, true);
			this.checkBoxDate.Size = new System.Drawing.Size(62, 22);
			this.checkBoxDate.TabIndex = 6;
			this.checkBoxDate.Text = "Date";
			this.checkBoxDate.CheckedChanged += new System.EventHandler(this.checkBoxDate_CheckedChanged);
			// 
			// checkBoxInteger
			// 
			this.checkBoxInteger.AutoSize = true;
			this.checkBoxInteger.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxInteger, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxInteger, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxInteger.Location = new System.Drawing.Point(35, 136);
			this.checkBoxInteger.Name = "checkBoxInteger";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxInteger, true);
			this.checkBoxInteger.Size = new System.Drawing.Size(77, 22);
			this.checkBoxInteger.TabIndex = 4;
			this.checkBoxInteger.Text = "Integer";
			this.checkBoxInteger.CheckedChanged += new System.EventHandler(this.checkBoxInteger_CheckedChanged);
			// 
			// checkBoxFloat
			// 
			this.checkBoxFloat.AutoSize = true;
			this.checkBoxFloat.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFloat, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFloat, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxFloat.Location = new System.Drawing.Point(35, 160);
			this.checkBoxFloat.Name = "checkBoxFloat";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFloat, true);
			this.checkBoxFloat.Size = new System.Drawing.Size(62, 22);
			this.checkBoxFloat.TabIndex = 5;
			this.checkBoxFloat.Text = "Float";
			this.checkBoxFloat.CheckedChanged += new System.EventHandler(this.checkBoxFloat_CheckedChanged);
			// 
			// checkBoxMulti
			// 
			this.checkBoxMulti.AutoSize = true;
			this.checkBoxMulti.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMulti, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMulti, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxMulti.Location = new System.Drawing.Point(35, 108);
			this.checkBoxMulti.Name = "checkBoxMulti";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxMulti, true);
			this.checkBoxMulti.Size = new System.Drawing.Size(103, 22);
			this.checkBoxMulti.TabIndex = 3;
			this.checkBoxMulti.Text = "Multi-coded";
			this.checkBoxMulti.CheckedChanged += new System.EventHandler(this.checkBoxMulti_CheckedChanged);
			// 
			// checkBoxSingle
			// 
			this.checkBoxSingle.AutoSize = true;
			this.checkBoxSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSingle, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSingle, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxSingle.Location = new System.Drawing.Point(35, 88);
			this.checkBoxSingle.Name = "checkBoxSingle";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSingle, true);
			this.checkBoxSingle.Size = new System.Drawing.Size(111, 22);
			this.checkBoxSingle.TabIndex = 2;
			this.checkBoxSingle.Text = "Single-coded";
			this.checkBoxSingle.CheckedChanged += new System.EventHandler(this.checkBoxSingle_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Controls.Add(this.radioButtonNameRegular);
			this.groupBox3.Controls.Add(this.textBoxName);
			this.groupBox3.Controls.Add(this.radioButtonNameSimple);
			this.groupBox3.Controls.Add(this.radioButtonNameAny);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBox3, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.groupBox3, System.Windows.Forms.HelpNavigator.Topic);
			this.groupBox3.Location = new System.Drawing.Point(21, 8);
			this.groupBox3.Name = "groupBox3";
			this.helpProviderCompanion.SetShowHelp(this.groupBox3, true);
			this.groupBox3.Size = new System.Drawing.Size(283, 144);
			this.groupBox3.TabIndex = 0;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Entry names";
			// 
			// radioButtonNameRegular
			// 
			this.radioButtonNameRegular.AutoSize = true;
			this.radioButtonNameRegular.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNameRegular, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNameRegular, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonNameRegular.Location = new System.Drawing.Point(14, 80);
			this.radioButtonNameRegular.Name = "radioButtonNameRegular";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonNameRegular, true);
			this.radioButtonNameRegular.Size = new System.Drawing.Size(213, 22);
			this.radioButtonNameRegular.TabIndex = 2;
			this.radioButtonNameRegular.Text = "Matching a regular expression";
			this.radioButtonNameRegular.CheckedChanged += new System.EventHandler(this.radioButtonNameRegular_CheckedChanged);
			// 
			// textBoxName
			// 
			this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxName, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxName, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxName.Location = new System.Drawing.Point(51, 112);
			this.textBoxName.Name = "textBoxName";
			this.helpProviderCompanion.SetShowHelp(this.textBoxName, true);
			this.textBoxName.Size = new System.Drawing.Size(215, 24);
			this.textBoxName.TabIndex = 3;
			// 
			// radioButtonNameSimple
			// 
			this.radioButtonNameSimple.AutoSize = true;
			this.radioButtonNameSimple.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNameSimple, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNameSimple, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonNameSimple.Location = new System.Drawing.Point(14, 56);
			this.radioButtonNameSimple.Name = "radioButtonNameSimple";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonNameSimple, true);
			this.radioButtonNameSimple.Size = new System.Drawing.Size(168, 22);
			this.radioButtonNameSimple.TabIndex = 1;
			this.radioButtonNameSimple.Text = "Matching a simple text";
			this.radioButtonNameSimple.CheckedChanged += new System.EventHandler(this.radioButtonNameSimple_CheckedChanged);
			// 
			// radioButtonNameAny
			// 
			this.radioButtonNameAny.AutoSize = true;
			this.radioButtonNameAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNameAny, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNameAny, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonNameAny.Location = new System.Drawing.Point(14, 24);
			this.radioButtonNameAny.Name = "radioButtonNameAny";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonNameAny, true);
			this.radioButtonNameAny.Size = new System.Drawing.Size(87, 22);
			this.radioButtonNameAny.TabIndex = 0;
			this.radioButtonNameAny.Text = "Not used";
			this.radioButtonNameAny.CheckedChanged += new System.EventHandler(this.radioButtonNameAny_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox4.Controls.Add(this.radioButtonRefIndirect);
			this.groupBox4.Controls.Add(this.radioButtonRefNeededIndirect);
			this.groupBox4.Controls.Add(this.radioButtonRefNeededDirect);
			this.groupBox4.Controls.Add(this.textBoxRefName);
			this.groupBox4.Controls.Add(this.radioButtonRefDirect);
			this.groupBox4.Controls.Add(this.radioButtonRefAny);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBox4, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.groupBox4, System.Windows.Forms.HelpNavigator.Topic);
			this.groupBox4.Location = new System.Drawing.Point(21, 160);
			this.groupBox4.Name = "groupBox4";
			this.helpProviderCompanion.SetShowHelp(this.groupBox4, true);
			this.groupBox4.Size = new System.Drawing.Size(283, 168);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "References to or from named entry";
			// 
			// radioButtonRefIndirect
			// 
			this.radioButtonRefIndirect.AutoSize = true;
			this.radioButtonRefIndirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRefIndirect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRefIndirect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRefIndirect.Location = new System.Drawing.Point(14, 141);
			this.radioButtonRefIndirect.Name = "radioButtonRefIndirect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRefIndirect, true);
			this.radioButtonRefIndirect.Size = new System.Drawing.Size(252, 22);
			this.radioButtonRefIndirect.TabIndex = 4;
			this.radioButtonRefIndirect.Text = "... References to this entry (indirect)";
			this.radioButtonRefIndirect.CheckedChanged += new System.EventHandler(this.radioButtonRefIndirect_CheckedChanged);
			// 
			// radioButtonRefNeededIndirect
			// 
			this.radioButtonRefNeededIndirect.AutoSize = true;
			this.radioButtonRefNeededIndirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRefNeededIndirect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRefNeededIndirect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRefNeededIndirect.Location = new System.Drawing.Point(14, 48);
			this.radioButtonRefNeededIndirect.Name = "radioButtonRefNeededIndirect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRefNeededIndirect, true);
			this.radioButtonRefNeededIndirect.Size = new System.Drawing.Size(235, 22);
			this.radioButtonRefNeededIndirect.TabIndex = 1;
			this.radioButtonRefNeededIndirect.Text = "Needed for this entry (indirect) ...";
			this.radioButtonRefNeededIndirect.CheckedChanged += new System.EventHandler(this.radioButtonRefNeededIndirect_CheckedChanged);
			// 
			// radioButtonRefNeededDirect
			// 
			this.radioButtonRefNeededDirect.AutoSize = true;
			this.radioButtonRefNeededDirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRefNeededDirect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRefNeededDirect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRefNeededDirect.Location = new System.Drawing.Point(14, 70);
			this.radioButtonRefNeededDirect.Name = "radioButtonRefNeededDirect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRefNeededDirect, true);
			this.radioButtonRefNeededDirect.Size = new System.Drawing.Size(225, 22);
			this.radioButtonRefNeededDirect.TabIndex = 2;
			this.radioButtonRefNeededDirect.Text = "Needed for this entry (direct) ...";
			this.radioButtonRefNeededDirect.CheckedChanged += new System.EventHandler(this.radioButtonRefNeededDirect_CheckedChanged);
			// 
			// textBoxRefName
			// 
			this.textBoxRefName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRefName, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRefName, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxRefName.Location = new System.Drawing.Point(51, 95);
			this.textBoxRefName.Name = "textBoxRefName";
			this.textBoxRefName.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxRefName, true);
			this.textBoxRefName.Size = new System.Drawing.Size(215, 24);
			this.textBoxRefName.TabIndex = 5;
			// 
			// radioButtonRefDirect
			// 
			this.radioButtonRefDirect.AutoSize = true;
			this.radioButtonRefDirect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRefDirect, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRefDirect, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRefDirect.Location = new System.Drawing.Point(14, 117);
			this.radioButtonRefDirect.Name = "radioButtonRefDirect";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRefDirect, true);
			this.radioButtonRefDirect.Size = new System.Drawing.Size(242, 22);
			this.radioButtonRefDirect.TabIndex = 3;
			this.radioButtonRefDirect.Text = "... References to this entry (direct)";
			this.radioButtonRefDirect.CheckedChanged += new System.EventHandler(this.radioButtonRefDirect_CheckedChanged);
			// 
			// radioButtonRefAny
			// 
			this.radioButtonRefAny.AutoSize = true;
			this.radioButtonRefAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRefAny, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRefAny, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRefAny.Location = new System.Drawing.Point(14, 24);
			this.radioButtonRefAny.Name = "radioButtonRefAny";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRefAny, true);
			this.radioButtonRefAny.Size = new System.Drawing.Size(87, 22);
			this.radioButtonRefAny.TabIndex = 0;
			this.radioButtonRefAny.Text = "Not used";
			this.radioButtonRefAny.CheckedChanged += new System.EventHandler(this.radioButtonRefAny_CheckedChanged);
			// 
			// groupBoxTexts
			// 
			this.groupBoxTexts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxTexts.Controls.Add(this.radioButtonTextAny);
			this.groupBoxTexts.Controls.Add(this.textBoxText);
			this.groupBoxTexts.Controls.Add(this.radioButtonTextRegular);
			this.groupBoxTexts.Controls.Add(this.radioButtonTextSimple);
			this.groupBoxTexts.Controls.Add(this.checkBoxTextBase);
			this.groupBoxTexts.Controls.Add(this.checkBoxTextResponse);
			this.groupBoxTexts.Controls.Add(this.checkBoxTextInstructions);
			this.groupBoxTexts.Controls.Add(this.checkBoxTextEntry);
			this.groupBoxTexts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.groupBoxTexts, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.groupBoxTexts, System.Windows.Forms.HelpNavigator.Topic);
			this.groupBoxTexts.Location = new System.Drawing.Point(21, 331);
			this.groupBoxTexts.Name = "groupBoxTexts";
			this.helpProviderCompanion.SetShowHelp(this.groupBoxTexts, true);
			this.groupBoxTexts.Size = new System.Drawing.Size(471, 144);
			this.groupBoxTexts.TabIndex = 4;
			this.groupBoxTexts.TabStop = false;
			this.groupBoxTexts.Text = "Entry texts";
			// 
			// radioButtonTextAny
			// 
			this.radioButtonTextAny.AutoSize = true;
			this.radioButtonTextAny.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTextAny, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTextAny, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonTextAny.Location = new System.Drawing.Point(14, 24);
			this.radioButtonTextAny.Name = "radioButtonTextAny";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTextAny, true);
			this.radioButtonTextAny.Size = new System.Drawing.Size(87, 22);
			this.radioButtonTextAny.TabIndex = 0;
			this.radioButtonTextAny.Text = "Not used";
			this.radioButtonTextAny.CheckedChanged += new System.EventHandler(this.radioButtonTextAny_CheckedChanged);
			// 
			// textBoxText
			// 
			this.textBoxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxText, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxText, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxText.Location = new System.Drawing.Point(29, 112);
			this.textBoxText.Name = "textBoxText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxText, true);
			this.textBoxText.Size = new System.Drawing.Size(260, 24);
			this.textBoxText.TabIndex = 3;
			// 
			// radioButtonTextRegular
			// 
			this.radioButtonTextRegular.AutoSize = true;
			this.radioButtonTextRegular.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTextRegular, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTextRegular, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonTextRegular.Location = new System.Drawing.Point(14, 80);
			this.radioButtonTextRegular.Name = "radioButtonTextRegular";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTextRegular, true);
			this.radioButtonTextRegular.Size = new System.Drawing.Size(213, 22);
			this.radioButtonTextRegular.TabIndex = 2;
			this.radioButtonTextRegular.Text = "Matching a regular expression";
			this.radioButtonTextRegular.CheckedChanged += new System.EventHandler(this.radioButtonTextRegular_CheckedChanged);
			// 
			// radioButtonTextSimple
			// 
			this.radioButtonTextSimple.AutoSize = true;
			this.radioButtonTextSimple.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTextSimple, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTextSimple, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonTextSimple.Location = new System.Drawing.Point(14, 56);
			this.radioButtonTextSimple.Name = "radioButtonTextSimple";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTextSimple, true);
			this.radioButtonTextSimple.Size = new System.Drawing.Size(168, 22);
			this.radioButtonTextSimple.TabIndex = 1;
			this.radioButtonTextSimple.Text = "Matching a simple text";
			this.radioButtonTextSimple.CheckedChanged += new System.EventHandler(this.radioButtonTextSimple_CheckedChanged);
			// 
			// checkBoxTextBase
			// 
			this.checkBoxTextBase.AutoSize = true;
			this.checkBoxTextBase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextBase, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextBase, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextBase.Location = new System.Drawing.Point(322, 104);
			this.checkBoxTextBase.Name = "checkBoxTextBase";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextBase, true);
			this.checkBoxTextBase.Size = new System.Drawing.Size(96, 22);
			this.checkBoxTextBase.TabIndex = 7;
			this.checkBoxTextBase.Text = "Base texts";
			this.checkBoxTextBase.CheckedChanged += new System.EventHandler(this.checkBoxTextBase_CheckedChanged);
			// 
			// checkBoxTextResponse
			// 
			this.checkBoxTextResponse.AutoSize = true;
			this.checkBoxTextResponse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextResponse, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextResponse, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextResponse.Location = new System.Drawing.Point(322, 80);
			this.checkBoxTextResponse.Name = "checkBoxTextResponse";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextResponse, true);
			this.checkBoxTextResponse.Size = new System.Drawing.Size(127, 22);
			this.checkBoxTextResponse.TabIndex = 6;
			this.checkBoxTextResponse.Text = "Response texts";
			this.checkBoxTextResponse.CheckedChanged += new System.EventHandler(this.checkBoxTextResponse_CheckedChanged);
			// 
			// checkBoxTextInstructions
			// 
			this.checkBoxTextInstructions.AutoSize = true;
			this.checkBoxTextInstructions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextInstructions, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextInstructions, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextInstructions.Location = new System.Drawing.Point(322, 56);
			this.checkBoxTextInstructions.Name = "checkBoxTextInstructions";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextInstructions, true);
			this.checkBoxTextInstructions.Size = new System.Drawing.Size(105, 22);
			this.checkBoxTextInstructions.TabIndex = 5;
			this.checkBoxTextInstructions.Text = "Instructions";
			this.checkBoxTextInstructions.CheckedChanged += new System.EventHandler(this.checkBoxTextInstructions_CheckedChanged);
			// 
			// checkBoxTextEntry
			// 
			this.checkBoxTextEntry.AutoSize = true;
			this.checkBoxTextEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxTextEntry, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxTextEntry, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxTextEntry.Location = new System.Drawing.Point(322, 32);
			this.checkBoxTextEntry.Name = "checkBoxTextEntry";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxTextEntry, true);
			this.checkBoxTextEntry.Size = new System.Drawing.Size(102, 22);
			this.checkBoxTextEntry.TabIndex = 4;
			this.checkBoxTextEntry.Text = "Entry texts";
			this.checkBoxTextEntry.CheckedChanged += new System.EventHandler(this.checkBoxTextEntry_CheckedChanged);
			// 
			// groupBox5
			// 
			this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox5.Controls.Add(this.radioButtonAllBut);
			this.groupBox5.Controls.Add(this.radioButtonDeselect);
			this.groupBox5.Controls.Add(this.radioButtonAdd);
			this.groupBox5.Controls.Add(this.radioButtonOnly);
			this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox5.Location = new System.Drawing.Point(498, 331);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(179, 145);
			this.groupBox5.TabIndex = 5;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Action";
			// 
			// radioButtonAllBut
			// 
			this.radioButtonAllBut.AutoSize = true;
			this.radioButtonAllBut.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonAllBut.Location = new System.Drawing.Point(14, 116);
			this.radioButtonAllBut.Name = "radioButtonAllBut";
			this.radioButtonAllBut.Size = new System.Drawing.Size(145, 22);
			this.radioButtonAllBut.TabIndex = 3;
			this.radioButtonAllBut.Text = "Select all but these";
			// 
			// radioButtonDeselect
			// 
			this.radioButtonDeselect.AutoSize = true;
			this.radioButtonDeselect.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonDeselect.Location = new System.Drawing.Point(14, 88);
			this.radioButtonDeselect.Name = "radioButtonDeselect";
			this.radioButtonDeselect.Size = new System.Drawing.Size(120, 22);
			this.radioButtonDeselect.TabIndex = 2;
			this.radioButtonDeselect.Text = "Deselect these";
			// 
			// radioButtonAdd
			// 
			this.radioButtonAdd.AutoSize = true;
			this.radioButtonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonAdd.Location = new System.Drawing.Point(14, 60);
			this.radioButtonAdd.Name = "radioButtonAdd";
			this.radioButtonAdd.Size = new System.Drawing.Size(147, 22);
			this.radioButtonAdd.TabIndex = 1;
			this.radioButtonAdd.Text = "Select these as well";
			// 
			// radioButtonOnly
			// 
			this.radioButtonOnly.AutoSize = true;
			this.radioButtonOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButtonOnly.Location = new System.Drawing.Point(14, 32);
			this.radioButtonOnly.Name = "radioButtonOnly";
			this.radioButtonOnly.Size = new System.Drawing.Size(135, 22);
			this.radioButtonOnly.TabIndex = 0;
			this.radioButtonOnly.Text = "Select only these";
			// 
			// FormEntrySelect
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(682, 531);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBoxTexts);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/entry_select.htm");
			this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "FormEntrySelect";
			this.helpProviderCompanion.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Entry select";
			this.Load += new System.EventHandler(this.FormEntrySelect_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBoxTexts.ResumeLayout(false);
			this.groupBoxTexts.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Order matters here: the controls must hold the loaded values before the Enable methods
		/// read the radio buttons to decide which check boxes to grey out.
		/// </summary>
		private void FormEntrySelect_Load(object sender, EventArgs e)
		{
			ShowCurrentChoices();
			EnableTypeChecks();
			EnableAnswerChecks();
			EnableTextChecks();
			// The reference box is read-only, so a click is the way to pick another entry. The
			// handler is attached here rather than with the other events.
			textBoxRefName.Click += textBoxRefName_Click;
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			// The result is set before the choices are read. A bad pattern shows a message, but
			// the dialog still closes with OK.
			DialogResult = DialogResult.OK;
			GetCurrentChoices();
		}

		/// <summary>
		/// Nothing is written to esc on this path, so it keeps whatever it held when the dialog
		/// opened.
		/// </summary>
		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Disables the name box but keeps its text and leaves stNamePrevious unchanged. Example:
		/// regex, then "Not used", then simple still unescapes the text.
		/// </summary>
		private void radioButtonNameAny_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}
			if (radioButtonNameAny.Checked)
			  {
				  EnableNameChecks();
			   }
		  }

		private void radioButtonNameSimple_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}
			if (radioButtonNameSimple.Checked)
			  {
				  if (stNamePrevious == SearchTypes.REGEX && textBoxName.Text.Length > 0)
				  {
					  // Turns a pattern back into literal text, for example "a\.b" becomes "a.b".
					  // Unescape throws on an invalid escape sequence.
					  try
					  {
						  textBoxName.Text = Regex.Unescape(textBoxName.Text);
					  }
					  catch (ArgumentException)
					  {
					  }
				  }
				  // Recorded even when no conversion happened, for example when the box was empty
				  // or Unescape failed and left the text unchanged.
				  stNamePrevious = SearchTypes.SIMPLE;

				  EnableNameChecks();
			   }

		  }

		private void radioButtonNameRegular_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}

			if (radioButtonNameRegular.Checked)
			{
				// If the criteria were loaded as ANY and no other mode has been picked since,
				// stNamePrevious is ANY and the text is taken over unconverted.
				if (stNamePrevious == SearchTypes.SIMPLE && textBoxName.Text.Length > 0)
				{
					// Keeps the typed literal meaning when moving to regex mode, for example "a.b"
					// becomes "a\.b" so the dot no longer matches any character.
					textBoxName.Text = Regex.Escape(textBoxName.Text);

				}
				stNamePrevious = SearchTypes.REGEX;


				EnableNameChecks();
			}
		}

		/// <summary>
		/// This handler has no updating guard, so it also runs during load. It only sets Enabled
		/// states, and the Load handler sets those again afterwards.
		/// </summary>
		private void radioButtonTypeAny_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonTypeAny.Checked)
			{
				EnableTypeChecks();
			}

		}

		private void radioButtonTypeSelect_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonTypeSelect.Checked )
			{
				EnableTypeChecks();
			}
		}

		/// <summary>
		/// Every entry-type box funnels into SetTypesNone. Unticking the last one flips the group
		/// to "Not used", and that radio handler then disables all six boxes.
		/// </summary>
		private void checkBoxTypeQuestion_CheckedChanged(object sender, EventArgs e)
		{
			SetTypesNone();
		}

		private void checkBoxTypeVariable_CheckedChanged(object sender, EventArgs e)
		{
			SetTypesNone();
		}

		/// <summary>
		/// Ticking "Any filters" ticks or clears both filter subtypes. The flag stops their
		/// handlers from writing back to this box while they change.
		/// </summary>
		private void checkBoxTypeFilter_CheckedChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				updating = true;
				if (checkBoxTypeFilter.Checked)
				{
					checkBoxFilterHold.Checked = true;
					checkBoxFilterOther.Checked = true;
				}
				else
				{
					checkBoxFilterHold.Checked = false;
					checkBoxFilterOther.Checked = false;
				}
				// Cleared before the call below, because SetTypesNone returns early while the flag
				// is set.
				updating = false;
			}
			// This runs outside the guard so that clearing the last box still falls back to "Not
			// used".
			SetTypesNone();
		}

		/// <summary>
		/// Example: with Other already ticked, ticking Hold makes SetEntryTypeFilter tick "Any
		/// filters". That box's handler sees updating set and neither cascades nor checks for an
		/// empty group, so the final SetTypesNone here does that check.
		/// </summary>
		private void checkBoxFilterHold_CheckedChanged(object sender, EventArgs e)
		{
			SetEntryTypeFilter();

			SetTypesNone();
		}

		private void checkBoxFilterOther_CheckedChanged(object sender, EventArgs e)
		{
			SetEntryTypeFilter();
			SetTypesNone();
		}

		private void checkBoxTypeOther_CheckedChanged(object sender, EventArgs e)
		{
			SetTypesNone();
		}

		/// <summary>
		/// Keeps "Any filters" ticked exactly when both Hold and Other are ticked. Example: Hold on
		/// and Other off leaves it unticked.
		/// </summary>
		private void SetEntryTypeFilter()
		{
			// Without this guard, ticking "Any filters" would set Hold first, and with Other still
			// clear this method would untick "Any filters" again in the middle of the cascade.
			if (!updating)
			{
				updating = true;
				checkBoxTypeFilter.Checked = checkBoxFilterHold.Checked && checkBoxFilterOther.Checked;
				updating = false;
			}
		}

		/// <summary>
		/// An empty type selection is shown as "Not used" rather than as "Selected types only" with
		/// nothing ticked.
		/// </summary>
		private void SetTypesNone()
		{
			if (updating)
			{
				return;
			}
			// "Any filters" is tested too, even though it mirrors the two subtypes. All six boxes
			// must be clear before the fallback.
			if (!checkBoxTypeQuestion.Checked 
				&& !checkBoxTypeVariable.Checked 
				&& !checkBoxTypeFilter.Checked
				&& !checkBoxFilterHold.Checked 
				&& !checkBoxFilterOther.Checked 
				&& !checkBoxTypeOther.Checked)
			{
				radioButtonTypeAny.Checked = true;
			}
		}
		private void radioButtonAnswerAny_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonAnswerAny.Checked)
			{
				EnableAnswerChecks();
			}
		}

		/// <summary>
		/// Enables the nine boxes but ticks none of them. Unlike the text group, there is no step
		/// that ticks everything.
		/// </summary>
		private void radioButtonAnswerSelect_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonAnswerSelect.Checked)
			{
				EnableAnswerChecks();
			}
		}

		/// <summary>
		/// Each answer-type box funnels into SetAnswersNone. None of them cascades the way the
		/// filter boxes do.
		/// </summary>
		private void checkBoxSingle_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxMulti_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxInteger_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxFloat_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxDate_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxTime_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxCharacter_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxVerbatim_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}

		private void checkBoxInterviewer_CheckedChanged(object sender, EventArgs e)
		{
			SetAnswersNone();
		}
		/// <summary>
		/// An empty answer-type selection is shown as "Not used", in the same way as entry types.
		/// </summary>
		private void SetAnswersNone()
		{
			if (updating)
			{
				return;
			}
			// Once the fallback fires, the radio handler disables the nine boxes, so the user must
			// pick "Selected types only" again to tick any.
			if (!checkBoxSingle.Checked && !checkBoxMulti.Checked && !checkBoxInteger.Checked
						&& !checkBoxFloat.Checked && !checkBoxDate.Checked && !checkBoxTime.Checked
						&& !checkBoxCharacter.Checked && !checkBoxVerbatim.Checked
						&& !checkBoxInterviewer.Checked)
			{
				radioButtonAnswerAny.Checked = true;
			}
		}

		private void radioButtonRefAny_CheckedChanged(object sender, EventArgs e)
		{
			textBoxRefName.Enabled = radioButtonRefDirect.Checked;
		}

		/// <summary>
		/// Selecting this option enables the name box and opens the chooser at once. The updating
		/// guard keeps both from happening while saved values are restored.
		/// </summary>
		private void radioButtonRefNeededIndirect_CheckedChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				textBoxRefName.Enabled = radioButtonRefNeededIndirect.Checked;
				if (radioButtonRefNeededIndirect.Checked)
				{
					GetRefName();
				}
			}
		}

		private void radioButtonRefNeededDirect_CheckedChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				textBoxRefName.Enabled = radioButtonRefNeededDirect.Checked;
				if (radioButtonRefNeededDirect.Checked)
				{
					GetRefName();
				}
			}
		}

		private void radioButtonRefDirect_CheckedChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				textBoxRefName.Enabled = radioButtonRefDirect.Checked;
				if (radioButtonRefDirect.Checked)
				{
					GetRefName();
				   }
			}
		}

		private void radioButtonRefIndirect_CheckedChanged(object sender, EventArgs e)
		{
			if (!updating)
			{
				textBoxRefName.Enabled = radioButtonRefIndirect.Checked;
				if (radioButtonRefIndirect.Checked)
				{
					GetRefName();
				}
			}
		}

		/// <summary>
		/// Clicking the read-only box reopens the chooser, which starts from the name already
		/// shown.
		/// </summary>
		private void textBoxRefName_Click(object sender, EventArgs e)
		{
			if (!updating)
			{
				GetRefName();
			}
		}

		/// <summary>
		/// The chooser opens on the name in the box, then on the saved criteria name, then on the
		/// first selected entry in the project. If the chooser is cancelled, the box still receives
		/// that starting name, which may be null.
		/// </summary>
		private void GetRefName()
		{
			FormEntryChoose.EntryChooseTypes ect = FormEntryChoose.EntryChooseTypes.AnyWithReferences;
			string sName = null;
			// The box text wins over esc.sRefName, so a name picked earlier in this session is
			// preferred to the saved one.
			if (textBoxRefName.Text.Length > 0)
			{
				sName = textBoxRefName.Text;
			}
			else if (esc.sRefName != null)
			{
				sName = esc.sRefName;
			}
			else if (pdMain.Pdp.EntryListInfoSelected != null
				&& pdMain.Pdp.EntryListInfoSelected.Count > 0)
			{
				sName = pdMain.Pdp.EntryListInfoSelected[0].EntryGet.Name;
			}
			// The chooser shows only entries with references.
			FormEntryChoose formEntryChoose = new FormEntryChoose(
				mainClass, pdMain, ect, sName, null);
			if (formEntryChoose.ShowDialog() == DialogResult.OK)
			{
				// Only the first selected item is used.
				sName = formEntryChoose.listViewEntryChoose.SelectedItems[0].Text;
			}
			textBoxRefName.Text = sName;
		}

		/// <summary>
		/// Only disables the text box and the text-kind boxes. Their ticks and stTextPrevious are
		/// left as they are.
		/// </summary>
		private void radioButtonTextAny_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}
			if (radioButtonTextAny.Checked)
			{
				EnableTextChecks();
			}
		}

		private void radioButtonTextSimple_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}
			if (radioButtonTextSimple.Checked)
			{
				// Same conversion as for names. An invalid escape sequence leaves the text as
				// typed, but the mode still switches.
				if (stTextPrevious == SearchTypes.REGEX && textBoxText.Text.Length > 0)
				{
					try
					{
						textBoxText.Text = Regex.Unescape(textBoxText.Text);
					}
					catch (ArgumentException)
					{
					}
				}

				stTextPrevious = SearchTypes.SIMPLE;

				EnableTextChecks();
				// Entering a text search with no text kinds ticked ticks all four. Without this,
				// SetTextsNone would leave no part of the text to search.
				SetTextsAll();
			}
		}

		private void radioButtonTextRegular_CheckedChanged(object sender, EventArgs e)
		{
			if (updating)
			{
				return;
			}

			if (radioButtonTextRegular.Checked)
			{
				if (stTextPrevious == SearchTypes.SIMPLE && textBoxText.Text.Length > 0)
				{
					textBoxText.Text = Regex.Escape(textBoxText.Text);

				}
				stTextPrevious = SearchTypes.REGEX;

				EnableTextChecks();
				SetTextsAll();
			}

		}

		/// <summary>
		/// Each text-kind box funnels into SetTextsNone, the counterpart of SetTextsAll.
		/// </summary>
		private void checkBoxTextEntry_CheckedChanged(object sender, EventArgs e)
		{
			SetTextsNone();
		}

		private void checkBoxTextInstructions_CheckedChanged(object sender, EventArgs e)
		{
			SetTextsNone();
		}

		private void checkBoxTextResponse_CheckedChanged(object sender, EventArgs e)
		{
			SetTextsNone();
		}

		private void checkBoxTextBase_CheckedChanged(object sender, EventArgs e)
		{
			SetTextsNone();
		}

		/// <summary>
		/// Ticks all text kinds when none is ticked.
		/// </summary>
		private void SetTextsAll()
		{
			if (updating)
			{
				return;
			}

			if (!checkBoxTextEntry.Checked && !checkBoxTextInstructions.Checked
				&& !checkBoxTextResponse.Checked
				&& !checkBoxTextBase.Checked)
			{
				// Entry is ticked first, so each SetTextsNone call triggered by these assignments
				// already sees a ticked box and does not fall back to "Not used".
				checkBoxTextEntry.Checked = true;
				checkBoxTextInstructions.Checked = true;
				checkBoxTextResponse.Checked = true;
				checkBoxTextBase.Checked = true;
			}
		}

		/// <summary>
		/// Clearing the last text kind switches the text search back to "Not used".
		/// </summary>
		private void SetTextsNone()
		{
			if (updating)
			{
				return;
			}
			if (!checkBoxTextEntry.Checked && !checkBoxTextInstructions.Checked
				&& !checkBoxTextResponse.Checked && !checkBoxTextBase.Checked)
			{
				radioButtonTextAny.Checked = true;
			}
		}

		private void ShowCurrentChoices()
		{
			// With updating set, loading a criteria object with a reference type does not pop up
			// the entry chooser. Loading a regex also does not get unescaped by the simple-mode
			// handler.
			updating = true;
			try
			{
				// The previous mode must be set before the radio buttons, so a later user switch
				// converts from the mode that was loaded.
				stNamePrevious = esc.stName;

				if (esc.stName == SearchTypes.REGEX)
				{
					radioButtonNameRegular.Checked = true;
					textBoxName.Text = esc.sName;
				}
				else if (esc.stName == SearchTypes.SIMPLE)
				{
					radioButtonNameSimple.Checked = true;
					textBoxName.Text = esc.sName;
				}
				else
				{
					radioButtonNameAny.Checked = true;
				}

				// Set directly because the load path never calls EnableNameChecks, and the name
				// radio handlers return early while updating is set.
				textBoxName.Enabled = radioButtonNameSimple.Checked
					|| radioButtonNameRegular.Checked;

                if (esc.EntryTypesAll)
                {
                    radioButtonTypeAny.Checked = true;
                }
                else
                {
                    radioButtonTypeSelect.Checked = true;
                }
                // Checkbox values are restored even when "Not used" is chosen, so they reappear if
                // the user switches back to "Selected types only".
                checkBoxTypeQuestion.Checked = esc.EntryTypesQuestions;
                checkBoxTypeVariable.Checked = esc.EntryTypesVariables;
                // While updating is set, "Any filters" is restored exactly as saved rather than
                // recomputed from Hold and Other.
                checkBoxTypeFilter.Checked = esc.EntryTypesFilters;
                checkBoxFilterHold.Checked = esc.EntryTypesFiltersHold;
                checkBoxFilterOther.Checked = esc.EntryTypesFiltersOther;
                checkBoxTypeOther.Checked = esc.EntryTypesOther;
                if (esc.ResponseTypesAll)
                {
                    radioButtonAnswerAny.Checked = true;
                }
                else
                {
                    radioButtonAnswerSelect.Checked = true;
                }
                checkBoxSingle.Checked = esc.ResponseTypesSingle;
                checkBoxMulti.Checked = esc.ResponseTypesMulti;
                checkBoxInteger.Checked = esc.ResponseTypesInteger;
                checkBoxFloat.Checked = esc.ResponseTypesFloat;
                checkBoxDate.Checked = esc.ResponseTypesDate;
                checkBoxTime.Checked = esc.ResponseTypesTime;
                checkBoxCharacter.Checked = esc.ResponseTypesCharacter;
                checkBoxVerbatim.Checked = esc.ResponseTypesVerbatim;
                checkBoxInterviewer.Checked = esc.ResponseTypesInterviewer;

				// NONE or any other value falls through to "Not used", and the name box is not
				// filled.
				if (esc.ertRefName == EntryReferenceTypes.NEED_DIRECT)
				{
					radioButtonRefNeededDirect.Checked = true;
					textBoxRefName.Text = esc.sRefName;
				}
				else if (esc.ertRefName == EntryReferenceTypes.NEED_INDIRECT)
				{
					radioButtonRefNeededIndirect.Checked = true;
					textBoxRefName.Text = esc.sRefName;
				}
				else if (esc.ertRefName == EntryReferenceTypes.REF_DIRECT)
				{
					radioButtonRefDirect.Checked = true;
					textBoxRefName.Text = esc.sRefName;
				}

				else if (esc.ertRefName == EntryReferenceTypes.REF_INDIRECT)
				{
					radioButtonRefIndirect.Checked = true;
					textBoxRefName.Text = esc.sRefName;
				}
				else
				{
					radioButtonRefAny.Checked = true;
				}

				stTextPrevious = esc.stText;

				if (esc.stText == SearchTypes.REGEX)
				{
					radioButtonTextRegular.Checked = true;
					textBoxText.Text = esc.sText;
				}
				else if (esc.stText == SearchTypes.SIMPLE)
				{
					radioButtonTextSimple.Checked = true;
					textBoxText.Text = esc.sText;
				}
				else
				{
					radioButtonTextAny.Checked = true;
				}

				// Set directly for the same reason as the name box. EnableTextChecks in the Load
				// handler repeats this and also covers the four text-kind boxes.
				textBoxText.Enabled = radioButtonTextSimple.Checked
					|| radioButtonTextRegular.Checked;

                checkBoxTextEntry.Checked = esc.TextEntry;
                checkBoxTextInstructions.Checked = esc.TextInstructions;
                checkBoxTextResponse.Checked = esc.TextResponse;
                checkBoxTextBase.Checked = esc.TextBase;

				// Any value other than ADD, DESELECT or ALL_BUT shows as "Select only these",
				// which matches the ONLY fallback GetCurrentChoices writes back.
				if (esc.esa == EntrySelectActions.ADD)
				{
					radioButtonAdd.Checked = true;
				}
				else if (esc.esa == EntrySelectActions.DESELECT)
				{
					radioButtonDeselect.Checked = true;
				}
				else if (esc.esa == EntrySelectActions.ALL_BUT)
				{
					radioButtonAllBut.Checked = true;
				}
				else
				{
					radioButtonOnly.Checked = true;
				}
			}
			catch
			{
            }

			// This runs after the try block, so the flag is cleared even if a step inside throws.
			updating = false;
		}

		/// <summary>
		/// Only the name box depends on the name mode, because there are no name check boxes.
		/// </summary>
		private void EnableNameChecks()
		{
			bool b = radioButtonNameSimple.Checked || radioButtonNameRegular.Checked;

			textBoxName.Enabled = b;
		}

		/// <summary>
		/// The type checkboxes are editable only in "Selected types only" mode. Their ticks are
		/// kept while they are disabled.
		/// </summary>
		private void EnableTypeChecks()
		{
			checkBoxTypeQuestion.Enabled = radioButtonTypeSelect.Checked;
			checkBoxTypeVariable.Enabled = radioButtonTypeSelect.Checked;
			checkBoxTypeFilter.Enabled = radioButtonTypeSelect.Checked;
			checkBoxFilterHold.Enabled = radioButtonTypeSelect.Checked;
			checkBoxFilterOther.Enabled = radioButtonTypeSelect.Checked;
			checkBoxTypeOther.Enabled = radioButtonTypeSelect.Checked;
		}

		/// <summary>
		/// Same rule as EnableTypeChecks, applied to the nine answer kinds.
		/// </summary>
		private void EnableAnswerChecks()
		{
			checkBoxSingle.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxMulti.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxInteger.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxFloat.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxDate.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxTime.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxCharacter.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxVerbatim.Enabled = radioButtonAnswerSelect.Checked;
			checkBoxInterviewer.Enabled = radioButtonAnswerSelect.Checked;

		}

		/// <summary>
		/// The text box and the text-kind checkboxes are enabled only when a simple or regex text
		/// search is chosen.
		/// </summary>
		private void EnableTextChecks()
		{
			bool b = radioButtonTextSimple.Checked || radioButtonTextRegular.Checked;
			textBoxText.Enabled = b;

			checkBoxTextEntry.Enabled = b;
			checkBoxTextInstructions.Enabled = b;
			checkBoxTextResponse.Enabled = b;
			checkBoxTextBase.Enabled = b;
		}

		/// <summary>
		/// Each section is read separately. The name, reference and text parts reset their own
		/// fields first, so stale values from an earlier run do not remain.
		/// </summary>
		private void GetCurrentChoices()
		{
			// The type and answer flags are written in every mode. Ticks made under "Selected
			// types only" therefore survive a switch to "Not used" and reappear on the next load.
			try
			{
				GetCurrentName();

				// Example: "Selected types only" with only Questions ticked stores EntryTypesAll
				// false and EntryTypesQuestions true, and the other five type flags false.
				esc.EntryTypesAll = !radioButtonTypeSelect.Checked;
				esc.EntryTypesQuestions = checkBoxTypeQuestion.Checked;
				esc.EntryTypesVariables = checkBoxTypeVariable.Checked;
				esc.EntryTypesFilters = checkBoxTypeFilter.Checked;
				esc.EntryTypesFiltersHold = checkBoxFilterHold.Checked;
				esc.EntryTypesFiltersOther = checkBoxFilterOther.Checked;
				esc.EntryTypesOther = checkBoxTypeOther.Checked;

				esc.ResponseTypesAll = !radioButtonAnswerSelect.Checked;
				esc.ResponseTypesSingle = checkBoxSingle.Checked;
				esc.ResponseTypesMulti = checkBoxMulti.Checked;
				esc.ResponseTypesInteger = checkBoxInteger.Checked;
				esc.ResponseTypesFloat = checkBoxFloat.Checked;
				esc.ResponseTypesDate = checkBoxDate.Checked;
				esc.ResponseTypesTime = checkBoxTime.Checked;
				esc.ResponseTypesCharacter = checkBoxCharacter.Checked;
				esc.ResponseTypesVerbatim = checkBoxVerbatim.Checked;
				esc.ResponseTypesInterviewer = checkBoxInterviewer.Checked;

				GetCurrentRef();
				GetCurrentText();

                // Text-kind flags are stored even when the text search is "Not used", as with the
                // type flags.
                esc.TextEntry = checkBoxTextEntry.Checked;
                esc.TextInstructions = checkBoxTextInstructions.Checked;
                esc.TextResponse = checkBoxTextResponse.Checked;
                esc.TextBase = checkBoxTextBase.Checked;

                if (radioButtonAdd.Checked)
				{
					esc.esa = EntrySelectActions.ADD;
				}

				else if (radioButtonDeselect.Checked)
				{
					esc.esa= EntrySelectActions.DESELECT;
				}

				else if (radioButtonAllBut.Checked)
				{
					esc.esa = EntrySelectActions.ALL_BUT;
				}

				else
				{
					esc.esa = EntrySelectActions.ONLY;
				}
			}
			catch
			{
            }
		}

		private void GetCurrentName()
		{
			// Cleared first, so "Not used" leaves no name or compiled pattern behind.
			esc.sName = null;
			esc.regexName = null;

			// Example: a regex entry of "q 1" is stored as typed. Because of
			// IgnorePatternWhitespace the compiled pattern drops the space and matches "Q1", with
			// case ignored.
			if (radioButtonNameRegular.Checked)
			{
				try
				{
					esc.stName = SearchTypes.REGEX;
					esc.sName = textBoxName.Text;
					// On a parse error only regexName is cleared. sName and stName keep the typed
					// pattern so it can be shown again.
					esc.regexName = new Regex(
						esc.sName, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					esc.regexName = null;
				}
			}

			else if (radioButtonNameSimple.Checked)
			{
				try
				{
					esc.stName = SearchTypes.SIMPLE;
					// Only the simple name is trimmed. Regex.Escape also escapes spaces, so
					// IgnorePatternWhitespace does not drop them.
					esc.sName = textBoxName.Text.Trim();
					// Example: " a.b " is stored as "a.b" and compiled from "a\.b", which matches
					// "A.B" but not "axb".
					string sPattern = Regex.Escape(esc.sName);
					esc.regexName = new Regex(
						sPattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
				}
				catch
				{
                    esc.regexName = null;
				}
			}

			else
			{
				// For "Not used", sName and regexName keep the nulls set at the top.
				esc.stName = SearchTypes.ANY;
			}

		}

		private void GetCurrentRef()
		{
			// Defaults to no reference unless one of the four reference options is ticked.
			esc.sRefName = null;
			esc.ertRefName = EntryReferenceTypes.NONE;

			try
			{
			// Each reference option stores the box text as shown. The four branches differ only in
			// the reference type they record.
			if (radioButtonRefNeededDirect.Checked)
			{
				esc.ertRefName = EntryReferenceTypes.NEED_DIRECT;
				esc.sRefName = textBoxRefName.Text;
			}

			else if (radioButtonRefNeededIndirect.Checked)
			{
				esc.ertRefName = EntryReferenceTypes.NEED_INDIRECT;
				esc.sRefName = textBoxRefName.Text;
			}

			else if (radioButtonRefDirect.Checked)
			{
				esc.ertRefName = EntryReferenceTypes.REF_DIRECT;
				esc.sRefName = textBoxRefName.Text;
			}

			else if (radioButtonRefIndirect.Checked)
			{
				esc.ertRefName = EntryReferenceTypes.REF_INDIRECT;
				esc.sRefName = textBoxRefName.Text;
			}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				esc.sRefName = null;
			}

		}

		private void GetCurrentText()
		{
			// Both fields are cleared before the mode is read. A failed compile below therefore
			// leaves regexText null while stText and sText keep the typed pattern.
			esc.sText = null;
			esc.regexText = null;

			if (radioButtonTextRegular.Checked)
			{
				try
				{
					esc.stText = SearchTypes.REGEX;
					esc.sText = textBoxText.Text;
					// Unlike the name pattern, text patterns do not ignore pattern whitespace, so
					// spaces in them match literally.
					esc.regexText = new Regex(esc.sText, RegexOptions.IgnoreCase);


				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
						MessageBoxButtons.OK, MessageBoxIcon.Error);

					esc.regexText = null;
				}
			}

			else if (radioButtonTextSimple.Checked)
			{
				try
				{
					esc.stText = SearchTypes.SIMPLE;
					// Text is not trimmed, so leading and trailing spaces take part in the match.
					esc.sText = textBoxText.Text;
					// Example: "a+b" compiles from "a\+b", so the plus is matched literally and
					// case is ignored.
					string sPattern = Regex.Escape(esc.sText);
					esc.regexText = new Regex(sPattern, RegexOptions.IgnoreCase);
				}
				catch
				{
                    esc.regexText = null;
				}
			}

			else
			{
				esc.stText = SearchTypes.ANY;
			}
		}
	}
}
