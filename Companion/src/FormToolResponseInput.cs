/*
 * Shows and edits the input settings of one ToolResponseInput in a small tool window, and reports
 * each edit through the ehToolResponseInput event. Every control handler writes into the shared
 * tri object, sets tri.wcLast to say which group changed (settings, filter or routing), usually
 * redraws through SetDisplay, then raises the event through ToolResponseInputGo. The displaying
 * flag is raised whenever the form sets controls itself, so their change handlers return early
 * instead of writing back into tri. The eventing flag is raised while listeners run, and
 * SetDisplay does nothing during that time. NewSettings lets other code point the form at a
 * different settings object and redraw it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PEN = VeldaTro.Britenix.Library;
using PEP = VeldaTro.Britenix.Portable;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
	/// <summary>
	/// Form to handle input filters for a tool or question response.
	/// </summary>
	public class FormToolResponseInput : Form {
		/// <summary>
		/// Supplies the general font and the help provider, and is passed on to the entry chooser
		/// dialogs.
		/// </summary>
		private Companion mainClass;
		/// <summary>
		/// Used to look up typed filter names in textBoxFilter_TextChanged and passed to the
		/// chooser dialogs.
		/// </summary>
		private PEN.ProjectDistinct pdMain;									// The project
		/// <summary>
		/// The settings being edited. Handlers write into it, SetDisplay reads from it, and
		/// NewSettings replaces it.
		/// </summary>
		private ToolResponseInput tri;												// The tool response input
		/// <summary>
		/// True while SetDisplay or a handler sets control states itself. GetSettings, GetFilter,
		/// GetRouting and the filter handlers return at once while it is set, so those changes do
		/// not loop back into tri or raise the event.
		/// </summary>
		private bool displaying;
		/// <summary>
		/// True only while ehToolResponseInput listeners run. SetDisplay returns at once in that
		/// time, so a NewSettings call made by a listener swaps tri without redrawing the controls.
		/// </summary>
		private bool eventing;
		private System.Windows.Forms.Label labelWhich;
		private System.Windows.Forms.Label labelHowMany;
		private System.Windows.Forms.CheckBox checkBoxRefuse;
		private System.Windows.Forms.CheckBox checkBoxSingle;
		private System.Windows.Forms.CheckBox checkBoxFixed;
		private System.Windows.Forms.CheckBox checkBoxEmbedded;
		private System.Windows.Forms.CheckBox checkBoxIgnore;
		private System.Windows.Forms.CheckBox checkBoxFilter;
		private System.Windows.Forms.TextBox textBoxFilter;
		private System.Windows.Forms.Button buttonChoose;
		private System.Windows.Forms.HelpProvider helpProviderCompanion;
		private System.Windows.Forms.TextBox textBoxRRoutingText;
		/// <summary>
		/// Read-only. It is filled only from the question chooser that opens when it is clicked,
		/// while textBoxRRoutingText takes typed text.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxRRoutingQuestion;
		private System.Windows.Forms.RadioButton radioButtonRRoutingText;
		private System.Windows.Forms.RadioButton radioButtonRRoutingQuestion;
		private System.Windows.Forms.RadioButton radioButtonRRoutingIneligible;
		private System.Windows.Forms.RadioButton radioButtonRRoutingClose;
		private System.Windows.Forms.CheckBox checkBoxRouting;
		private System.Windows.Forms.CheckBox checkBoxSuspend;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Delegate for ToolResponseInput event.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="eaToolResponseInput">Event</param>
		public delegate void EventHandlerToolResponseInput(object sender, EventArgsToolResponseInput eaToolResponseInput);

		/// <summary>
		/// Event for ToolResponseInput.
		/// </summary>
		public event EventHandlerToolResponseInput ehToolResponseInput;

		/// <summary>
		/// InitializeComponent must run first because the later lines use the controls it creates.
		/// The controls are not filled here; the Load handler does that through SetDisplay.
		/// </summary>
		public FormToolResponseInput(Companion mainClassIn, PEN.ProjectDistinct pdMainIn, ToolResponseInput triIn) {
			InitializeComponent();
			mainClass = mainClassIn;
			pdMain = pdMainIn;
			tri = triIn;
			this.Font = mainClass.psMain.GetFontGeneral();
			// Replaces the provider built in InitializeComponent, where the help keywords for this
			// form's controls were registered.
			helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initialize the component.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormToolResponseInput));
			this.checkBoxRefuse = new System.Windows.Forms.CheckBox();
			this.checkBoxSingle = new System.Windows.Forms.CheckBox();
			this.checkBoxFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxIgnore = new System.Windows.Forms.CheckBox();
			this.checkBoxEmbedded = new System.Windows.Forms.CheckBox();
			this.labelHowMany = new System.Windows.Forms.Label();
			this.labelWhich = new System.Windows.Forms.Label();
			this.checkBoxFilter = new System.Windows.Forms.CheckBox();
			this.textBoxFilter = new System.Windows.Forms.TextBox();
			this.buttonChoose = new System.Windows.Forms.Button();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.textBoxRRoutingText = new System.Windows.Forms.TextBox();
			this.textBoxRRoutingQuestion = new System.Windows.Forms.TextBox();
			this.radioButtonRRoutingText = new System.Windows.Forms.RadioButton();
			this.radioButtonRRoutingQuestion = new System.Windows.Forms.RadioButton();
			this.radioButtonRRoutingIneligible = new System.Windows.Forms.RadioButton();
			this.radioButtonRRoutingClose = new System.Windows.Forms.RadioButton();
			this.checkBoxRouting = new System.Windows.Forms.CheckBox();
			this.checkBoxSuspend = new System.Windows.Forms.CheckBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxRefuse
			// 
			this.checkBoxRefuse.AutoSize = true;
			this.checkBoxRefuse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRefuse, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRefuse, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxRefuse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxRefuse.Location = new System.Drawing.Point(206, 92);
			this.checkBoxRefuse.Name = "checkBoxRefuse";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRefuse, true);
			this.checkBoxRefuse.Size = new System.Drawing.Size(109, 22);
			this.checkBoxRefuse.TabIndex = 19;
			this.checkBoxRefuse.Text = "Refuse input";
			this.checkBoxRefuse.CheckedChanged += new System.EventHandler(this.checkBoxRefuse_CheckedChanged);
			// 
			// checkBoxSingle
			// 
			this.checkBoxSingle.AutoSize = true;
			this.checkBoxSingle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSingle, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSingle, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxSingle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxSingle.Location = new System.Drawing.Point(7, 32);
			this.checkBoxSingle.Name = "checkBoxSingle";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSingle, true);
			this.checkBoxSingle.Size = new System.Drawing.Size(157, 22);
			this.checkBoxSingle.TabIndex = 20;
			this.checkBoxSingle.Text = "Single response only";
			this.checkBoxSingle.CheckedChanged += new System.EventHandler(this.checkBoxSingle_CheckedChanged);
			// 
			// checkBoxFixed
			// 
			this.checkBoxFixed.AutoSize = true;
			this.checkBoxFixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFixed, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFixed, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxFixed.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxFixed.Location = new System.Drawing.Point(7, 62);
			this.checkBoxFixed.Name = "checkBoxFixed";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFixed, true);
			this.checkBoxFixed.Size = new System.Drawing.Size(116, 22);
			this.checkBoxFixed.TabIndex = 21;
			this.checkBoxFixed.Text = "Fixed position";
			this.checkBoxFixed.CheckedChanged += new System.EventHandler(this.checkBoxFixed_CheckedChanged);
			// 
			// checkBoxIgnore
			// 
			this.checkBoxIgnore.AutoSize = true;
			this.checkBoxIgnore.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxIgnore, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxIgnore, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxIgnore.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxIgnore.Location = new System.Drawing.Point(7, 92);
			this.checkBoxIgnore.Name = "checkBoxIgnore";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxIgnore, true);
			this.checkBoxIgnore.Size = new System.Drawing.Size(191, 22);
			this.checkBoxIgnore.TabIndex = 22;
			this.checkBoxIgnore.Text = "Ignore response restrictor";
			this.checkBoxIgnore.CheckedChanged += new System.EventHandler(this.checkBoxIgnore_CheckedChanged);
			// 
			// checkBoxEmbedded
			// 
			this.checkBoxEmbedded.AutoSize = true;
			this.checkBoxEmbedded.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxEmbedded, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxEmbedded, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxEmbedded.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxEmbedded.Location = new System.Drawing.Point(206, 32);
			this.checkBoxEmbedded.Name = "checkBoxEmbedded";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxEmbedded, true);
			this.checkBoxEmbedded.Size = new System.Drawing.Size(138, 22);
			this.checkBoxEmbedded.TabIndex = 18;
			this.checkBoxEmbedded.Text = "Embedded reject";
			this.checkBoxEmbedded.CheckedChanged += new System.EventHandler(this.checkBoxEmbedded_CheckedChanged);
			// 
			// labelHowMany
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.labelHowMany, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.labelHowMany, System.Windows.Forms.HelpNavigator.Topic);
			this.labelHowMany.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHowMany.Location = new System.Drawing.Point(399, 8);
			this.labelHowMany.Name = "labelHowMany";
			this.helpProviderCompanion.SetShowHelp(this.labelHowMany, true);
			this.labelHowMany.Size = new System.Drawing.Size(105, 23);
			this.labelHowMany.TabIndex = 25;
			// 
			// labelWhich
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.labelWhich, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.labelWhich, System.Windows.Forms.HelpNavigator.Topic);
			this.labelWhich.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelWhich.Location = new System.Drawing.Point(26, 8);
			this.labelWhich.Name = "labelWhich";
			this.helpProviderCompanion.SetShowHelp(this.labelWhich, true);
			this.labelWhich.Size = new System.Drawing.Size(366, 23);
			this.labelWhich.TabIndex = 24;
			// 
			// checkBoxFilter
			// 
			this.checkBoxFilter.AutoSize = true;
			this.checkBoxFilter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxFilter, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxFilter.Location = new System.Drawing.Point(7, 128);
			this.checkBoxFilter.Name = "checkBoxFilter";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxFilter, true);
			this.checkBoxFilter.Size = new System.Drawing.Size(121, 22);
			this.checkBoxFilter.TabIndex = 26;
			this.checkBoxFilter.Text = "Response filter";
			this.checkBoxFilter.CheckedChanged += new System.EventHandler(this.checkBoxFilter_CheckedChanged);
			// 
			// textBoxFilter
			// 
			this.textBoxFilter.AllowDrop = true;
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxFilter, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxFilter, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxFilter.Location = new System.Drawing.Point(131, 128);
			this.textBoxFilter.Name = "textBoxFilter";
			this.helpProviderCompanion.SetShowHelp(this.textBoxFilter, true);
			this.textBoxFilter.Size = new System.Drawing.Size(106, 24);
			this.textBoxFilter.TabIndex = 27;
			this.textBoxFilter.TextChanged += new System.EventHandler(this.textBoxFilter_TextChanged);
			// 
			// buttonChoose
			// 
			this.buttonChoose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonChoose.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.helpProviderCompanion.SetHelpKeyword(this.buttonChoose, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.buttonChoose, System.Windows.Forms.HelpNavigator.Topic);
			this.buttonChoose.Location = new System.Drawing.Point(239, 127);
			this.buttonChoose.Margin = new System.Windows.Forms.Padding(0);
			this.buttonChoose.Name = "buttonChoose";
			this.helpProviderCompanion.SetShowHelp(this.buttonChoose, true);
			this.buttonChoose.Size = new System.Drawing.Size(29, 28);
			this.buttonChoose.TabIndex = 28;
			this.buttonChoose.Text = "...";
			this.buttonChoose.Click += new System.EventHandler(this.buttonChoose_Click);
			// 
			// helpProviderCompanion
			// 
			this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
			// 
			// textBoxRRoutingText
			// 
			this.textBoxRRoutingText.Enabled = false;
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRRoutingText, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRRoutingText, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxRRoutingText.Location = new System.Drawing.Point(416, 128);
			this.textBoxRRoutingText.Name = "textBoxRRoutingText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRRoutingText, true);
			this.textBoxRRoutingText.Size = new System.Drawing.Size(112, 24);
			this.textBoxRRoutingText.TabIndex = 35;
			this.textBoxRRoutingText.TextChanged += new System.EventHandler(this.textBoxRRoutingText_TextChanged);
			// 
			// textBoxRRoutingQuestion
			// 
			this.textBoxRRoutingQuestion.Enabled = false;
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRRoutingQuestion, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRRoutingQuestion, System.Windows.Forms.HelpNavigator.Topic);
			this.textBoxRRoutingQuestion.Location = new System.Drawing.Point(444, 96);
			this.textBoxRRoutingQuestion.Name = "textBoxRRoutingQuestion";
			this.textBoxRRoutingQuestion.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxRRoutingQuestion, true);
			this.textBoxRRoutingQuestion.Size = new System.Drawing.Size(84, 24);
			this.textBoxRRoutingQuestion.TabIndex = 33;
			// 
			// radioButtonRRoutingText
			// 
			this.radioButtonRRoutingText.AutoSize = true;
			this.radioButtonRRoutingText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingText, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingText, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRRoutingText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonRRoutingText.Location = new System.Drawing.Point(360, 128);
			this.radioButtonRRoutingText.Name = "radioButtonRRoutingText";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingText, true);
			this.radioButtonRRoutingText.Size = new System.Drawing.Size(60, 22);
			this.radioButtonRRoutingText.TabIndex = 34;
			this.radioButtonRRoutingText.Text = "Text";
			this.radioButtonRRoutingText.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingText_CheckedChanged);
			// 
			// radioButtonRRoutingQuestion
			// 
			this.radioButtonRRoutingQuestion.AutoSize = true;
			this.radioButtonRRoutingQuestion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingQuestion, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingQuestion, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRRoutingQuestion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonRRoutingQuestion.Location = new System.Drawing.Point(360, 96);
			this.radioButtonRRoutingQuestion.Name = "radioButtonRRoutingQuestion";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingQuestion, true);
			this.radioButtonRRoutingQuestion.Size = new System.Drawing.Size(86, 22);
			this.radioButtonRRoutingQuestion.TabIndex = 32;
			this.radioButtonRRoutingQuestion.Text = "Question";
			this.radioButtonRRoutingQuestion.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingQuestion_CheckedChanged);
			// 
			// radioButtonRRoutingIneligible
			// 
			this.radioButtonRRoutingIneligible.AutoSize = true;
			this.radioButtonRRoutingIneligible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingIneligible, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingIneligible, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRRoutingIneligible.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonRRoutingIneligible.Location = new System.Drawing.Point(360, 64);
			this.radioButtonRRoutingIneligible.Name = "radioButtonRRoutingIneligible";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingIneligible, true);
			this.radioButtonRRoutingIneligible.Size = new System.Drawing.Size(82, 22);
			this.radioButtonRRoutingIneligible.TabIndex = 30;
			this.radioButtonRRoutingIneligible.Text = "Ineligible";
			this.radioButtonRRoutingIneligible.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingIneligible_CheckedChanged);
			// 
			// radioButtonRRoutingClose
			// 
			this.radioButtonRRoutingClose.AutoSize = true;
			this.radioButtonRRoutingClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonRRoutingClose, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonRRoutingClose, System.Windows.Forms.HelpNavigator.Topic);
			this.radioButtonRRoutingClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonRRoutingClose.Location = new System.Drawing.Point(458, 64);
			this.radioButtonRRoutingClose.Name = "radioButtonRRoutingClose";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonRRoutingClose, true);
			this.radioButtonRRoutingClose.Size = new System.Drawing.Size(64, 22);
			this.radioButtonRRoutingClose.TabIndex = 31;
			this.radioButtonRRoutingClose.Text = "Close";
			this.radioButtonRRoutingClose.CheckedChanged += new System.EventHandler(this.radioButtonRRoutingClose_CheckedChanged);
			// 
			// checkBoxRouting
			// 
			this.checkBoxRouting.AutoSize = true;
			this.checkBoxRouting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRouting, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRouting, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxRouting.Location = new System.Drawing.Point(349, 32);
			this.checkBoxRouting.Name = "checkBoxRouting";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRouting, true);
			this.checkBoxRouting.Size = new System.Drawing.Size(172, 22);
			this.checkBoxRouting.TabIndex = 36;
			this.checkBoxRouting.Text = "Routing after response";
			this.checkBoxRouting.CheckedChanged += new System.EventHandler(this.checkBoxRouting_CheckedChanged);
			// 
			// checkBoxSuspend
			// 
			this.checkBoxSuspend.AutoSize = true;
			this.checkBoxSuspend.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxSuspend, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxSuspend, System.Windows.Forms.HelpNavigator.Topic);
			this.checkBoxSuspend.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxSuspend.Location = new System.Drawing.Point(206, 62);
			this.checkBoxSuspend.Name = "checkBoxSuspend";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxSuspend, true);
			this.checkBoxSuspend.Size = new System.Drawing.Size(121, 22);
			this.checkBoxSuspend.TabIndex = 37;
			this.checkBoxSuspend.Text = "Suspend input";
			this.checkBoxSuspend.CheckedChanged += new System.EventHandler(this.checkBoxSuspend_CheckedChanged);
			// 
			// pictureBox1
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.pictureBox1, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this.pictureBox1, System.Windows.Forms.HelpNavigator.Topic);
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(7, 11);
			this.pictureBox1.Name = "pictureBox1";
			this.helpProviderCompanion.SetShowHelp(this.pictureBox1, true);
			this.pictureBox1.Size = new System.Drawing.Size(14, 16);
			this.pictureBox1.TabIndex = 38;
			this.pictureBox1.TabStop = false;
			// 
			// FormToolResponseInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(538, 165);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.checkBoxSuspend);
			this.Controls.Add(this.checkBoxRouting);
			this.Controls.Add(this.textBoxRRoutingText);
			this.Controls.Add(this.textBoxRRoutingQuestion);
			this.Controls.Add(this.textBoxFilter);
			this.Controls.Add(this.radioButtonRRoutingText);
			this.Controls.Add(this.radioButtonRRoutingQuestion);
			this.Controls.Add(this.radioButtonRRoutingIneligible);
			this.Controls.Add(this.radioButtonRRoutingClose);
			this.Controls.Add(this.buttonChoose);
			this.Controls.Add(this.checkBoxFilter);
			this.Controls.Add(this.labelHowMany);
			this.Controls.Add(this.labelWhich);
			this.Controls.Add(this.checkBoxRefuse);
			this.Controls.Add(this.checkBoxSingle);
			this.Controls.Add(this.checkBoxFixed);
			this.Controls.Add(this.checkBoxIgnore);
			this.Controls.Add(this.checkBoxEmbedded);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/response_input_settings.htm");
			this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "FormToolResponseInput";
			this.helpProviderCompanion.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.Text = "Response input settings";
			this.Load += new System.EventHandler(this.FormToolResponseInputSettings_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private void FormToolResponseInputSettings_Load(object sender, EventArgs e) {
			// Do all one-time things here, i.e. add event handlers.
			// (Adding them in the designer causes things to happen repeatedly)
			this.labelHowMany.Font = new Font(labelHowMany.Font, FontStyle.Bold);
			// Closing_Click never sets e.Cancel, so it does not block closing; it only reactivates
			// the owner.
			Closing += new System.ComponentModel.CancelEventHandler(Closing_Click);
			// Runs before the Click and drag handlers below are attached, and it runs under the
			// displaying guard, so filling the controls triggers no edits.
			SetDisplay();
			textBoxRRoutingQuestion.Click += new System.EventHandler(this.textBoxRRoutingQuestion_Click);
			// The designer sets AllowDrop on textBoxFilter; these handlers decide what a drop
			// means.
			textBoxFilter.DragEnter += new DragEventHandler(this.textBoxFilter_DragEnter);
			textBoxFilter.DragDrop += new DragEventHandler(this.textBoxFilter_DragDrop);
		}

		private void Closing_Click(Object sender, CancelEventArgs e) {
			// Form is closing, so give control back to Companion.
			if (Owner != null) {
				Owner.Activate();
			}
		}

		private void textBoxFilter_DragEnter(object sender, DragEventArgs dea) {
			// The data format key is the full type name of FilterEntry. Only drags that carry that
			// format get the Copy effect, and all others are refused.
			string filterEntry = typeof(FilterEntry).ToString();
			if (dea.Data.GetDataPresent(filterEntry)) {
				dea.Effect = DragDropEffects.Copy;
			}
			else {
				dea.Effect = DragDropEffects.None;
			}
		}

		private void textBoxFilter_DragDrop(object sender, DragEventArgs dea) {
			// Drag and drop from list box
			string filterEntry = typeof(FilterEntry).ToString();
			if (dea.Data.GetDataPresent(filterEntry)) {
				// The dropped object is read as an Entry, and only its Name is kept, as the name
				// of a user-type filter.
				string itemName = ((Entry)(dea.Data.GetData(filterEntry))).Name;
				// A drop always turns the filter on, whatever the check box showed before. The
				// form then redraws and raises the event.
				tri.csFilter = CheckState.Checked;
				tri.wcLast = ToolResponseInput.WhatChanged.Filter;
				tri.bfResponse = new BaseFilter(FilterTypes.User, itemName);
				SetDisplay();
				ToolResponseInputGo();
			}
		}

		/// <summary>
		/// Called by other code to show another response's settings. The form redraws unless a
		/// listener is running, because SetDisplay returns early while eventing is set.
		/// </summary>
		internal void NewSettings(ToolResponseInput triIn) {
			tri = triIn;
			SetDisplay();
		}

		/// <summary>
		/// Runs on every keystroke. The text counts only when it is the exact name of a Filter
		/// entry. For example, typing "Ag" toward an entry "Age" is not found, so the check box is
		/// unchecked and tri stays as it was.
		/// </summary>
		private void textBoxFilter_TextChanged(object sender, EventArgs e) {
			if (displaying) { return; }
			bool readyToGo = true;
			string newName = textBoxFilter.Text;
			// Returns a 1-based entry number, with zero or less meaning no match. For example, a
			// result of 3 is read from Entries[2] below.
			int entryNumber = pdMain.Pdp.EntryFindEntryBase1(newName);
			if (entryNumber <= 0) {
				// No such entry
				readyToGo = false;
			} else if (pdMain.Pdp.Entries[entryNumber - 1].EntryType != Portable.Library.EntryTypes.Filter) {
				// An entry with this name exists but is not a filter, so it is rejected like an
				// unknown name.
				readyToGo = false;
			}
			if (readyToGo) {
				tri.csFilter = CheckState.Checked;
				tri.wcLast = ToolResponseInput.WhatChanged.Filter;
				tri.bfResponse = new BaseFilter(FilterTypes.User, newName);
			} else {
				// Not readyToGo; reset the check box
				displaying = true;
				// Because displaying is set, checkBoxFilter_CheckedChanged returns early, so tri
				// keeps its old filter and no event is raised. The typed text stays in the box.
				checkBoxFilter.CheckState = CheckState.Unchecked;
				displaying = false;
				return;
			}
			// SetDisplay writes the same name back into textBoxFilter. That nested TextChanged
			// returns at once under the displaying guard.
			SetDisplay();
			ToolResponseInputGo();
		}

		/// <summary>
		/// This handler and the next five all go through GetSettings, which copies all six check
		/// states at once, not just the one that changed.
		/// </summary>
		private void checkBoxSingle_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		private void checkBoxFixed_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		private void checkBoxIgnore_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		private void checkBoxEmbedded_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		private void checkBoxSuspend_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		private void checkBoxRefuse_CheckedChanged(object sender, EventArgs e) {
			GetSettings();
		}

		/// <summary>
		/// The displaying check is repeated in GetFilter. This early return also covers the resets
		/// done at 473 and 571.
		/// </summary>
		private void checkBoxFilter_CheckedChanged(object sender, EventArgs e) {
			if (displaying) { return; }
			GetFilter(true);
		}

		/// <summary>
		/// SetDisplay enables this button only while a user filter is shown as Checked.
		/// </summary>
		private void buttonChoose_Click(object sender, EventArgs e) {
			GetFilter(false);
		}
		
		/// <summary>
		/// The check box path of GetRouting either starts routing as Ineligible or clears it.
		/// </summary>
		private void checkBoxRouting_CheckedChanged(object sender, EventArgs e) {
			GetRouting(true, false);
		}

		/// <summary>
		/// CheckedChanged also fires on the button that loses its check. Acting only when Checked
		/// means each switch between the four radio buttons runs GetRouting once.
		/// </summary>
		private void radioButtonRRoutingIneligible_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRRoutingIneligible.Checked) {
				GetRouting(false, false);
			}
		}

		private void radioButtonRRoutingClose_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRRoutingClose.Checked) {
				GetRouting(false, false);
			}
		}

		private void radioButtonRRoutingQuestion_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRRoutingQuestion.Checked) {
				GetRouting(false, false);
			}
		}

		private void radioButtonRRoutingText_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRRoutingText.Checked) {
				GetRouting(false, false);
			}
		}

		/// <summary>
		/// This box is enabled only for the NamedQuestion type, so a click always means choosing a
		/// question.
		/// </summary>
		private void textBoxRRoutingQuestion_Click(object sender, EventArgs e) {
			GetRouting(false, true);
		}

		private void textBoxRRoutingText_TextChanged(object sender, EventArgs e) {
			GetRouting(false, true);
		}

		/// <summary>
		/// The event is raised without redrawing, since these check boxes already show what was
		/// copied.
		/// </summary>
		private void GetSettings() {
			if (displaying) { return; }
			tri.wcLast = ToolResponseInput.WhatChanged.Settings;
			tri.csSuspend = checkBoxSuspend.CheckState;
			tri.csRefuse = checkBoxRefuse.CheckState;
			tri.csSingle = checkBoxSingle.CheckState;
			tri.csFixed = checkBoxFixed.CheckState;
			tri.csEmbedded = checkBoxEmbedded.CheckState;
			tri.csIgnore = checkBoxIgnore.CheckState;
			ToolResponseInputGo();
		}

		/// <summary>
		/// isCheckBox is true when called from checkBoxFilter and false when called from the Choose
		/// button. Checking the box opens the chooser, and any other box state clears the filter.
		/// From the button, a cancelled chooser leaves everything else unchanged, although wcLast
		/// has already been set.
		/// </summary>
		private void GetFilter(bool isCheckBox) {
			if (displaying) { return; }
			tri.wcLast = ToolResponseInput.WhatChanged.Filter;
			if (isCheckBox) {
				// Clicked on checkBoxFilter
				if (checkBoxFilter.CheckState == CheckState.Checked) {
					if (!ChooseFilter()) {
						// Reset 'indeterminate'
						displaying = true;
						// A cancelled chooser restores the box from tri.csFilter and returns, so
						// tri keeps its filter and no event is raised.
						checkBoxFilter.CheckState = tri.csFilter;
						displaying = false;
						return;
					}
				} else {
					// Unchecked: set the filter to null:
					tri.bfResponse = null;
				}
				// Only reached after a successful choice or an uncheck, so csFilter and bfResponse
				// change together.
				tri.csFilter = checkBoxFilter.CheckState;
			} else {
				// If the Choose button has not been clicked, then do nothing
				if (!ChooseFilter()) { return; }
			}
			SetDisplay();
			ToolResponseInputGo();
		}

		/// <summary>
		/// Opens the chooser limited to filters, with the current filter name preselected when
		/// there is one. It returns false and leaves tri unchanged on any result other than OK.
		/// </summary>
		private bool ChooseFilter() {
			string chosenEntryName = null;
			if (tri.bfResponse != null) { chosenEntryName = tri.bfResponse.BaseName; }
			Program.FormEntryChoose.EntryChooseTypes ect = Program.FormEntryChoose.EntryChooseTypes.FiltersOnly;
			Program.FormEntryChoose formEC = new Program.FormEntryChoose(mainClass, pdMain, ect, chosenEntryName, null);
			if (formEC.ShowDialog() != DialogResult.OK) {
				return false;
			}
			// This line depends on the dialog having at least one selected item whenever it
			// returns OK.
			chosenEntryName = formEC.listViewEntryChoose.SelectedItems[0].Text;
			tri.bfResponse = new BaseFilter(FilterTypes.User, chosenEntryName);
			return true;
		}

		/// <summary>
		/// There are three paths. isCheckBox is set for the routing check box, isTextChanged for
		/// the two target boxes, and neither for a radio button change. Each path that completes
		/// sets wcLast to Routing and raises the event once.
		/// </summary>
		private void GetRouting(bool isCheckBox, bool isTextChanged) {
			if (displaying) { return; }
			tri.wcLast = ToolResponseInput.WhatChanged.Routing;
			if (isCheckBox) {
				// Clicked on checkBoxRouting
				if (checkBoxRouting.CheckState == CheckState.Checked) {
					// Initialise to ineligible if there isn't a full record
					displaying = true;
					// The radio button is checked under the displaying guard so its handler does
					// not run GetRouting again. The block is then set to Ineligible explicitly.
					radioButtonRRoutingIneligible.Checked = true;
					displaying = false;
					tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Ineligible, null);
				} else {
					// Unchecked: set the routing to null:
					tri.rabResponse = null;
				}
				tri.csRouting = checkBoxRouting.CheckState;
				SetDisplay();
			} else if (isTextChanged) {
				// Typed text updates the block without SetDisplay, so textBoxRRoutingText is not
				// rewritten while the user types, but every change still raises the event. A
				// cancelled question chooser returns with no event.
				if (radioButtonRRoutingQuestion.Checked) {
					if (!ChooseRouting()) { return; }
					SetDisplay();
				} else if (radioButtonRRoutingText.Checked) {
					// Checked response text box
					tri.rabResponse = new RoutingAfterBlock(RoutingTypes.ResponseText, textBoxRRoutingText.Text);
				}
			} else {
				if (radioButtonRRoutingIneligible.Checked) {
					tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Ineligible, null);
				} else if (radioButtonRRoutingClose.Checked) {
					tri.rabResponse = new RoutingAfterBlock(RoutingTypes.Close, null);
				} else if (radioButtonRRoutingQuestion.Checked) {
					// The chooser result is ignored here. On cancel, tri keeps its old block, and
					// SetDisplay then re-checks the old button. For example, if routing was Close
					// and the user clicks Question and cancels, Close is checked again.
					ChooseRouting();
				} else if (radioButtonRRoutingText.Checked) {
					// SetDisplay clears this box whenever another type is shown, so switching to
					// Text first stores an empty routing text.
					tri.rabResponse = new RoutingAfterBlock(RoutingTypes.ResponseText, textBoxRRoutingText.Text);
				}
				SetDisplay();
			}
			ToolResponseInputGo();
		}

		/// <summary>
		/// Preselects the current RoutingText whatever the current routing type is, then limits the
		/// choice to questions the chooser offers as targets. On OK it stores a NamedQuestion
		/// block, and on cancel it returns false and leaves tri unchanged.
		/// </summary>
		private bool ChooseRouting() {
			string chosenEntryName = null;
			if (tri.rabResponse != null) { chosenEntryName = tri.rabResponse.RoutingText; }
			Program.FormEntryChoose.EntryChooseTypes ect = Program.FormEntryChoose.EntryChooseTypes.AnyQuestionAfter;
			Program.FormEntryChoose formEC = new Program.FormEntryChoose(mainClass, pdMain, ect, chosenEntryName, null);
			if (formEC.ShowDialog() != DialogResult.OK) {
				return false;
			}
			chosenEntryName = formEC.listViewEntryChoose.SelectedItems[0].Text;
			tri.rabResponse = new RoutingAfterBlock(RoutingTypes.NamedQuestion, chosenEntryName);
			return true;
		}

		/// <summary>
		/// Rewrites every control from tri under the displaying guard. The change events fired by
		/// these assignments therefore return early and cannot alter tri.
		/// </summary>
		private void SetDisplay() {
			if (eventing) { return; }
			displaying = true;
			checkBoxSuspend.Enabled = tri.isInUse;
			checkBoxRefuse.Enabled = tri.isInUse;
			checkBoxSingle.Enabled = tri.isInUse;
			checkBoxFixed.Enabled = tri.isInUse;
			checkBoxEmbedded.Enabled = tri.isInUse;
			checkBoxIgnore.Enabled = tri.isInUse;
			checkBoxFilter.Enabled = tri.isInUse;
			checkBoxRouting.Enabled = tri.isInUse;
			if (tri.isInUse) {
				// Status and which response is selected
				if (tri.howMany > 1) {
					labelWhich.Text = tri.sAppliesTo;
					labelHowMany.Text = tri.howMany.ToString() + " " + AllTexts.INF_List_Selected;
				} else {
					labelWhich.Text = tri.sAppliesTo + "/" + tri.ResponseAppliesTo.ToString();
					labelHowMany.Text = null;
				}
				// Input options:
				checkBoxSuspend.CheckState = tri.csSuspend;
				checkBoxRefuse.CheckState = tri.csRefuse;
				checkBoxSingle.CheckState = tri.csSingle;
				checkBoxFixed.CheckState = tri.csFixed;
				checkBoxEmbedded.CheckState = tri.csEmbedded;
				checkBoxIgnore.CheckState = tri.csIgnore;
				checkBoxFilter.CheckState = tri.csFilter;
				textBoxFilter.Enabled = true;
				// Filters:
				if (checkBoxFilter.CheckState == CheckState.Checked) {
					if (tri.bfResponse == null) {
						checkBoxFilter.CheckState = CheckState.Indeterminate;
					} else if (tri.bfResponse.FilterType != FilterTypes.User) {
						checkBoxFilter.CheckState = CheckState.Indeterminate;
					}
				}
				// The name and the Choose button are shown only for a fully set user filter.
				if (checkBoxFilter.CheckState == CheckState.Checked) {
					// Filter is set
					textBoxFilter.Text = tri.bfResponse.BaseName;
					buttonChoose.Enabled = true;
				} else {
					textBoxFilter.Text = "";
					buttonChoose.Enabled = false;
				}
				// Routing:
				checkBoxRouting.CheckState = tri.csRouting;
				// Routing follows the same rule: Checked with a null block or type None is shown
				// as Indeterminate, and the radio buttons are then disabled.
				if (checkBoxRouting.CheckState == CheckState.Checked) {
					if (tri.rabResponse == null) {
						checkBoxRouting.CheckState = CheckState.Indeterminate;
					} else if (tri.rabResponse.RoutingType == RoutingTypes.None) {
						checkBoxRouting.CheckState = CheckState.Indeterminate;
					}
				}
				if (checkBoxRouting.CheckState == CheckState.Checked) {
					// Routing after response is set
					radioButtonRRoutingIneligible.Enabled = true;
					radioButtonRRoutingClose.Enabled = true;
					radioButtonRRoutingQuestion.Enabled = true;
					radioButtonRRoutingText.Enabled = true;
					// The radio button handlers fire here but return at once, because GetRouting
					// checks displaying.
					if (tri.rabResponse.RoutingType == RoutingTypes.Ineligible) {
						radioButtonRRoutingIneligible.Checked = true;
						textBoxRRoutingQuestion.Text = "";
						textBoxRRoutingText.Text = "";
					} else if (tri.rabResponse.RoutingType == RoutingTypes.Close) {
						radioButtonRRoutingClose.Checked = true;
						textBoxRRoutingQuestion.Text = "";
						textBoxRRoutingText.Text = "";
					} else if (tri.rabResponse.RoutingType == RoutingTypes.NamedQuestion) {
						radioButtonRRoutingQuestion.Checked = true;
						// Only the target box that belongs to the chosen routing type is enabled.
						// The other box is cleared and disabled.
						textBoxRRoutingQuestion.Enabled = true;
						textBoxRRoutingText.Enabled = false;
						textBoxRRoutingQuestion.Text = tri.rabResponse.RoutingText;
						textBoxRRoutingText.Text = "";
					} else if (tri.rabResponse.RoutingType == RoutingTypes.ResponseText) {
						radioButtonRRoutingText.Checked = true;
						textBoxRRoutingText.Enabled = true;
						textBoxRRoutingQuestion.Enabled = false;
						textBoxRRoutingText.Text = tri.rabResponse.RoutingText;
						textBoxRRoutingQuestion.Text = "";
					} else {
						// Shouldn't happen, anyway
						radioButtonRRoutingIneligible.Checked = true;
						textBoxRRoutingQuestion.Text = "";
						textBoxRRoutingText.Text = "";
					}
				} else {
					// Routing after response is not set
					radioButtonRRoutingIneligible.Enabled = false;
					radioButtonRRoutingClose.Enabled = false;
					radioButtonRRoutingQuestion.Enabled = false;
					radioButtonRRoutingText.Enabled = false;
					textBoxRRoutingQuestion.Enabled = false;
					textBoxRRoutingText.Enabled = false;
					textBoxRRoutingQuestion.Text = "";
					textBoxRRoutingText.Text = "";
				}
			} else {
				// Check boxes show indeterminate so that the user can use both check marks and X marks in doing review,
				// and yet have no confusion about IN-USE responses.
				labelWhich.Text = null;
				// Both labels are cleared because no response is in use.
				labelHowMany.Text = null;
				checkBoxSuspend.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxRefuse.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxSingle.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxFixed.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxEmbedded.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxIgnore.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				checkBoxFilter.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				textBoxFilter.Text = "";
				textBoxFilter.Enabled = false;
				buttonChoose.Enabled = false;
				checkBoxRouting.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				radioButtonRRoutingIneligible.Enabled = false;
				radioButtonRRoutingClose.Enabled = false;
				radioButtonRRoutingQuestion.Enabled = false;
				radioButtonRRoutingText.Enabled = false;
				textBoxRRoutingQuestion.Text = "";
				textBoxRRoutingQuestion.Enabled = false;
				textBoxRRoutingText.Text = "";
				textBoxRRoutingText.Enabled = false;
			}
			// Cleared only at the end, so every assignment above stays guarded.
			displaying = false;
		}

		/// <summary>
		/// Raises ehToolResponseInput with this form and the current tri, but only when there is at
		/// least one listener.
		/// </summary>
		private void ToolResponseInputGo() {
			if (ehToolResponseInput != null) {											// Ensure delegate is not null
				// Set before listeners run so that a SetDisplay call made during the event returns
				// at once. It is reset after the try block, whether or not a listener throws.
				eventing = true;
				try {
					ehToolResponseInput(this, new EventArgsToolResponseInput(this, tri));	// Fire event
				} catch (Exception photoEx) {
					// A listener's exception is shown in a message box instead of being passed
					// back to the control handler that raised the event.
					MessageBox.Show(photoEx.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				eventing = false;
			}
		}

	}
}
