/*
 * Edits the arithmetic definition of the entry being shown. The definition is held in eui.euib.Dac
 * as a DefArithCollection of operators, brackets, constants and entry references, alongside a
 * readable text and an undefined-as-zero flag. Edits arrive either as typed syntax or from the
 * buttons on the values tab, and each one changes Dac and then goes through EntryUpdateArithmetic.
 * That method checks the definition, refreshes the values list, the button states and the order
 * drawing, regenerates the text, and raises ehArithmeticUpdated. The owning form fills the control
 * through EntryUpdateShowArithmetic and EntryUpdateUndoArithmetic, and code raises the shared flag
 * eui.euib.InEntryShow whenever it writes into controls, so that their change events are not taken
 * as user edits.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlArithmetic : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised by EntryUpdateArithmetic after each accepted change, carrying a WhatChanged value
        /// that names the part that changed. It is checked for null before raising, so the control
        /// works with no listener attached.
        /// </summary>
        public event EventHandlerArithmeticUpdated ehArithmeticUpdated;
        /// <summary>
        /// Signature for ehArithmeticUpdated. The event args are built from this control and an
        /// ArithmeticUpdated object whose wcLast field carries the kind of change.
        /// </summary>
        public delegate void EventHandlerArithmeticUpdated(object sender, EventArgsArithmeticUpdated eaArithmeticUpdated);

        /// <summary>
        /// Supplies the project settings psMain, the entry type image list for the values list, and
        /// the help provider that replaces the designer one.
        /// </summary>
        private Companion mainClass;

        /// <summary>
        /// Project whose Pdp.Entries is searched for chosen entry names and handed to every check
        /// step, so references are resolved against the current entry table.
        /// </summary>
        private ProjectDistinct pdMain;

        /// <summary>
        /// State shared with the owning form. euib holds the entry being shown, the working
        /// definition Dac, the readable text, the undefined-as-zero flag and the InEntryShow guard,
        /// and formOwner owns the dialogs and log windows opened here.
        /// </summary>
        FormEntryUpdate.EntryUpdateInfo eui;

        /// <summary>
        /// Items picked in the values list, held by reference and null when nothing is selected.
        /// Insert, edit, bracket and delete operations find their position with Dac.IndexOf on
        /// these references, so they work only while the references are items of the current Dac.
        /// Operations that replace items set a new dacSelected so that the refreshed list reselects
        /// them.
        /// </summary>
        private DefArithCollection dacSelected;
        /// <summary>
        /// Item under the list's focus rectangle, read together with the selection.
        /// ArithmeticValuesShow uses it to put the focus back after the list is rebuilt.
        /// </summary>
        private DefArithCollection dacFocused;
        /// <summary>
        /// Log of the most recent CheckDefinition run. It is replaced on every check and stays null
        /// until the first check, and ShowArithmeticLog treats that case like an empty log.
        /// </summary>
        private EntryLog elArithmetic;

        /// <summary>
        /// Size of the whole spaced definition text in fontForLogicShow, measured in
        /// ArithmeticLevelShowPrepare. It sets the drawing width and the y offset of the first
        /// level row.
        /// </summary>
        private SizeF reserveForText;
        /// <summary>
        /// Box sizes for the plus-minus and times-divide markers. They are measured once per
        /// prepare so that paint can centre each marker on its operator.
        /// </summary>
        private SizeF reserveForPlusMinus;
        private SizeF reserveForTimesDivide;
        /// <summary>
        /// Created in Load and used for both measuring and drawing, so positions and drawn text
        /// agree.
        /// </summary>
        private Font fontForLogicShow;

        /// <summary>
        /// Start and end x of each definition item within the spaced text, indexed like Dac. They
        /// are filled in ArithmeticLevelShowPrepare and read on every paint.
        /// </summary>
        private float[] testBegs;
        private float[] testEnds;

        /// <summary>
        /// Deepest OrderLevel in the definition, from Dac.GetLevels. Paint draws rows from this
        /// level down to 0.
        /// </summary>
        private int maxLevelArithmetic;

        /// <summary>
        /// Vertical distance between the undo and lock buttons. It is measured in Load from the
        /// designer layout and stays 0 before that.
        /// </summary>
        private int buttonGap;
        /// <summary>
        /// Result of the latest check, set by CheckDefinition and forced true on first show. It
        /// controls whether the text is regenerated and whether IsDefinitionFaulty asks the user.
        /// </summary>
        private bool isValidDefinition;
        /// <summary>
        /// Toggled by the lock button. While it is true, the readable text is left as written and
        /// listeners are told that only the definition changed.
        /// </summary>
        private bool textIsLocked;

        /// <summary>
        /// Raised around refreshes that follow a constant insert or a constant edit, so
        /// ArithmeticValuesButtons does not reformat the constant box that the user is typing into.
        /// </summary>
        private bool preserveConstant;

        private System.Windows.Forms.ImageList imageListDefinition;
        private System.Windows.Forms.Button buttonUndoText;
        private System.Windows.Forms.Button buttonLock;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Button buttonInsert;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonLower;
        private System.Windows.Forms.Button buttonHigher;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonInsertBefore;
        private System.Windows.Forms.ImageList imageListTabArithmetic;
        private System.Windows.Forms.TabPage tabPageArithmeticSyntax;
        private System.Windows.Forms.TabPage tabPageArithmeticOrder;
        private System.Windows.Forms.Panel panelArith;
        private System.Windows.Forms.PictureBox pictureBoxArithmeticShowLevel;
        private System.Windows.Forms.RadioButton radioButtonMinus;
        private System.Windows.Forms.RadioButton radioButtonPlus;
        private System.Windows.Forms.Button buttonArithmeticDef;
        private System.Windows.Forms.TextBox textBoxArithmeticText;
        private System.Windows.Forms.TabPage tabPageArithmeticValues;
        private System.Windows.Forms.TextBox textBoxArithmeticSyntax;
        private System.Windows.Forms.RadioButton radioButtonDivide;
        private System.Windows.Forms.TabControl tabControlArithmetic;
        private System.Windows.Forms.RadioButton radioButtonTimes;
        private System.Windows.Forms.Button buttonScore;
        private System.Windows.Forms.Button buttonCount;
        private System.Windows.Forms.Label labelArithmeticDefinition;
        private System.Windows.Forms.Label labelArithmeticText;
        private System.Windows.Forms.ListView listViewValues;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
        private System.Windows.Forms.Button buttonConstantBefore;
        private System.Windows.Forms.Button buttonConstant;
        private System.Windows.Forms.TextBox textBoxConstant;
        private System.Windows.Forms.Label labelConstant;
        private System.Windows.Forms.CheckBox checkBoxUndefinedasZero;
        private System.Windows.Forms.Label labelPriority;
        private System.Windows.Forms.Button buttonMax;
        private System.Windows.Forms.Button buttonMin;
        private System.Windows.Forms.Button buttonAddMany;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stores the three collaborators after the designer controls exist, so later setup can use
        /// them. Nothing is shown here; the owning form fills the control later through
        /// EntryUpdateShowArithmetic.
        /// </summary>
        public UserControlArithmetic(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;

            // Set after InitializeComponent so it overrides the font applied from resources. With
            // AutoScaleMode.Font, the child controls inherit it unless they set their own.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // The field now refers to the main class's provider instead of the one created in
            // InitializeComponent.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Standard designer dispose pattern: the component container, which holds the two image
        /// lists, is disposed only on an explicit Dispose, and never from the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. Text, positions and help settings of each control come from the
        /// resource file, and click and change handlers are wired here. The picture box Paint, the
        /// syntax tab Resize and the list DoubleClick are wired later, in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlArithmetic));
            this.imageListDefinition = new System.Windows.Forms.ImageList(this.components);
            this.tabControlArithmetic = new System.Windows.Forms.TabControl();
            this.tabPageArithmeticSyntax = new System.Windows.Forms.TabPage();
            this.buttonAddMany = new System.Windows.Forms.Button();
            this.buttonMax = new System.Windows.Forms.Button();
            this.buttonMin = new System.Windows.Forms.Button();
            this.checkBoxUndefinedasZero = new System.Windows.Forms.CheckBox();
            this.buttonScore = new System.Windows.Forms.Button();
            this.buttonCount = new System.Windows.Forms.Button();
            this.buttonLock = new System.Windows.Forms.Button();
            this.buttonUndoText = new System.Windows.Forms.Button();
            this.buttonArithmeticDef = new System.Windows.Forms.Button();
            this.labelArithmeticDefinition = new System.Windows.Forms.Label();
            this.textBoxArithmeticSyntax = new System.Windows.Forms.TextBox();
            this.labelArithmeticText = new System.Windows.Forms.Label();
            this.textBoxArithmeticText = new System.Windows.Forms.TextBox();
            this.tabPageArithmeticValues = new System.Windows.Forms.TabPage();
            this.labelPriority = new System.Windows.Forms.Label();
            this.labelConstant = new System.Windows.Forms.Label();
            this.textBoxConstant = new System.Windows.Forms.TextBox();
            this.buttonConstantBefore = new System.Windows.Forms.Button();
            this.buttonConstant = new System.Windows.Forms.Button();
            this.radioButtonDivide = new System.Windows.Forms.RadioButton();
            this.radioButtonTimes = new System.Windows.Forms.RadioButton();
            this.buttonInsertBefore = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.radioButtonMinus = new System.Windows.Forms.RadioButton();
            this.radioButtonPlus = new System.Windows.Forms.RadioButton();
            this.buttonHigher = new System.Windows.Forms.Button();
            this.buttonLower = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonInsert = new System.Windows.Forms.Button();
            this.listViewValues = new System.Windows.Forms.ListView();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.tabPageArithmeticOrder = new System.Windows.Forms.TabPage();
            this.panelArith = new System.Windows.Forms.Panel();
            this.pictureBoxArithmeticShowLevel = new System.Windows.Forms.PictureBox();
            this.imageListTabArithmetic = new System.Windows.Forms.ImageList(this.components);
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.tabControlArithmetic.SuspendLayout();
            this.tabPageArithmeticSyntax.SuspendLayout();
            this.tabPageArithmeticValues.SuspendLayout();
            this.tabPageArithmeticOrder.SuspendLayout();
            this.panelArith.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArithmeticShowLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListDefinition
            // 
			this.imageListDefinition.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDefinition.ImageStream")));
			this.imageListDefinition.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListDefinition.Images.SetKeyName(0, "");
			this.imageListDefinition.Images.SetKeyName(1, "");
			this.imageListDefinition.Images.SetKeyName(2, "");
			this.imageListDefinition.Images.SetKeyName(3, "");
			this.imageListDefinition.Images.SetKeyName(4, "");
			// 
			// tabControlArithmetic
			// 
			resources.ApplyResources(this.tabControlArithmetic, "tabControlArithmetic");
			this.tabControlArithmetic.Controls.Add(this.tabPageArithmeticSyntax);
			this.tabControlArithmetic.Controls.Add(this.tabPageArithmeticValues);
			this.tabControlArithmetic.Controls.Add(this.tabPageArithmeticOrder);
			this.helpProviderCompanion.SetHelpKeyword(this.tabControlArithmetic, resources.GetString("tabControlArithmetic.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabControlArithmetic, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabControlArithmetic.HelpNavigator"))));
			this.tabControlArithmetic.ImageList = this.imageListTabArithmetic;
			this.tabControlArithmetic.Name = "tabControlArithmetic";
			this.tabControlArithmetic.SelectedIndex = 0;
			this.helpProviderCompanion.SetShowHelp(this.tabControlArithmetic, ((bool)(resources.GetObject("tabControlArithmetic.ShowHelp"))));
			// 
			// tabPageArithmeticSyntax
			// 
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonAddMany);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonMax);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonMin);
			this.tabPageArithmeticSyntax.Controls.Add(this.checkBoxUndefinedasZero);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonScore);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonCount);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonLock);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonUndoText);
			this.tabPageArithmeticSyntax.Controls.Add(this.buttonArithmeticDef);
			this.tabPageArithmeticSyntax.Controls.Add(this.labelArithmeticDefinition);
			this.tabPageArithmeticSyntax.Controls.Add(this.textBoxArithmeticSyntax);
			this.tabPageArithmeticSyntax.Controls.Add(this.labelArithmeticText);
			this.tabPageArithmeticSyntax.Controls.Add(this.textBoxArithmeticText);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageArithmeticSyntax, resources.GetString("tabPageArithmeticSyntax.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageArithmeticSyntax, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageArithmeticSyntax.HelpNavigator"))));
			resources.ApplyResources(this.tabPageArithmeticSyntax, "tabPageArithmeticSyntax");
			this.tabPageArithmeticSyntax.Name = "tabPageArithmeticSyntax";
			this.helpProviderCompanion.SetShowHelp(this.tabPageArithmeticSyntax, ((bool)(resources.GetObject("tabPageArithmeticSyntax.ShowHelp"))));
			// 
			// buttonAddMany
			// 
			resources.ApplyResources(this.buttonAddMany, "buttonAddMany");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonAddMany, resources.GetString("buttonAddMany.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonAddMany, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAddMany.HelpNavigator"))));
			this.buttonAddMany.Name = "buttonAddMany";
			this.helpProviderCompanion.SetShowHelp(this.buttonAddMany, ((bool)(resources.GetObject("buttonAddMany.ShowHelp"))));
			this.buttonAddMany.Click += new System.EventHandler(this.buttonAddMany_Click);
			// 
			// buttonMax
			// 
			resources.ApplyResources(this.buttonMax, "buttonMax");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonMax, resources.GetString("buttonMax.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonMax, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonMax.HelpNavigator"))));
			this.buttonMax.Name = "buttonMax";
			this.helpProviderCompanion.SetShowHelp(this.buttonMax, ((bool)(resources.GetObject("buttonMax.ShowHelp"))));
			this.buttonMax.Click += new System.EventHandler(this.buttonMax_Click);
			// 
			// buttonMin
			// 
			resources.ApplyResources(this.buttonMin, "buttonMin");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonMin, resources.GetString("buttonMin.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonMin, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonMin.HelpNavigator"))));
			this.buttonMin.Name = "buttonMin";
			this.helpProviderCompanion.SetShowHelp(this.buttonMin, ((bool)(resources.GetObject("buttonMin.ShowHelp"))));
			this.buttonMin.Click += new System.EventHandler(this.buttonMin_Click);
			// 
			// checkBoxUndefinedasZero
			// 
			resources.ApplyResources(this.checkBoxUndefinedasZero, "checkBoxUndefinedasZero");
			this.checkBoxUndefinedasZero.Name = "checkBoxUndefinedasZero";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxUndefinedasZero, ((bool)(resources.GetObject("checkBoxUndefinedasZero.ShowHelp"))));
			this.checkBoxUndefinedasZero.CheckedChanged += new System.EventHandler(this.checkBoxUndefinedasZero_CheckedChanged);
			// 
			// buttonScore
			// 
			resources.ApplyResources(this.buttonScore, "buttonScore");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonScore, resources.GetString("buttonScore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonScore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonScore.HelpNavigator"))));
			this.buttonScore.Name = "buttonScore";
			this.helpProviderCompanion.SetShowHelp(this.buttonScore, ((bool)(resources.GetObject("buttonScore.ShowHelp"))));
			this.buttonScore.Click += new System.EventHandler(this.buttonScore_Click);
			// 
			// buttonCount
			// 
			resources.ApplyResources(this.buttonCount, "buttonCount");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonCount, resources.GetString("buttonCount.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonCount, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCount.HelpNavigator"))));
			this.buttonCount.Name = "buttonCount";
			this.helpProviderCompanion.SetShowHelp(this.buttonCount, ((bool)(resources.GetObject("buttonCount.ShowHelp"))));
			this.buttonCount.Click += new System.EventHandler(this.buttonCount_Click);
			// 
			// buttonLock
			// 
			resources.ApplyResources(this.buttonLock, "buttonLock");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonLock, resources.GetString("buttonLock.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonLock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonLock.HelpNavigator"))));
			this.buttonLock.ImageList = this.imageListDefinition;
			this.buttonLock.Name = "buttonLock";
			this.helpProviderCompanion.SetShowHelp(this.buttonLock, ((bool)(resources.GetObject("buttonLock.ShowHelp"))));
			this.buttonLock.Click += new System.EventHandler(this.buttonLock_Click);
			// 
			// buttonUndoText
			// 
			resources.ApplyResources(this.buttonUndoText, "buttonUndoText");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonUndoText, resources.GetString("buttonUndoText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonUndoText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUndoText.HelpNavigator"))));
			this.buttonUndoText.ImageList = this.imageListDefinition;
			this.buttonUndoText.Name = "buttonUndoText";
			this.helpProviderCompanion.SetShowHelp(this.buttonUndoText, ((bool)(resources.GetObject("buttonUndoText.ShowHelp"))));
			this.buttonUndoText.Click += new System.EventHandler(this.buttonUndoText_Click);
			// 
			// buttonArithmeticDef
			// 
			resources.ApplyResources(this.buttonArithmeticDef, "buttonArithmeticDef");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonArithmeticDef, resources.GetString("buttonArithmeticDef.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonArithmeticDef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonArithmeticDef.HelpNavigator"))));
			this.buttonArithmeticDef.ImageList = this.imageListDefinition;
			this.buttonArithmeticDef.Name = "buttonArithmeticDef";
			this.helpProviderCompanion.SetShowHelp(this.buttonArithmeticDef, ((bool)(resources.GetObject("buttonArithmeticDef.ShowHelp"))));
			this.buttonArithmeticDef.Click += new System.EventHandler(this.buttonArithmeticDef_Click);
			// 
			// labelArithmeticDefinition
			// 
			this.labelArithmeticDefinition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelArithmeticDefinition, resources.GetString("labelArithmeticDefinition.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelArithmeticDefinition, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelArithmeticDefinition.HelpNavigator"))));
			resources.ApplyResources(this.labelArithmeticDefinition, "labelArithmeticDefinition");
			this.labelArithmeticDefinition.Name = "labelArithmeticDefinition";
			this.helpProviderCompanion.SetShowHelp(this.labelArithmeticDefinition, ((bool)(resources.GetObject("labelArithmeticDefinition.ShowHelp"))));
			// 
			// textBoxArithmeticSyntax
			// 
			resources.ApplyResources(this.textBoxArithmeticSyntax, "textBoxArithmeticSyntax");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxArithmeticSyntax, resources.GetString("textBoxArithmeticSyntax.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxArithmeticSyntax, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxArithmeticSyntax.HelpNavigator"))));
			this.textBoxArithmeticSyntax.Name = "textBoxArithmeticSyntax";
			this.helpProviderCompanion.SetShowHelp(this.textBoxArithmeticSyntax, ((bool)(resources.GetObject("textBoxArithmeticSyntax.ShowHelp"))));
			this.textBoxArithmeticSyntax.TextChanged += new System.EventHandler(this.textBoxArithmeticSyntax_TextChanged);
			// 
			// labelArithmeticText
			// 
			resources.ApplyResources(this.labelArithmeticText, "labelArithmeticText");
			this.labelArithmeticText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelArithmeticText, resources.GetString("labelArithmeticText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelArithmeticText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelArithmeticText.HelpNavigator"))));
			this.labelArithmeticText.Name = "labelArithmeticText";
			this.helpProviderCompanion.SetShowHelp(this.labelArithmeticText, ((bool)(resources.GetObject("labelArithmeticText.ShowHelp"))));
			// 
			// textBoxArithmeticText
			// 
			resources.ApplyResources(this.textBoxArithmeticText, "textBoxArithmeticText");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxArithmeticText, resources.GetString("textBoxArithmeticText.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxArithmeticText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxArithmeticText.HelpNavigator"))));
			this.textBoxArithmeticText.Name = "textBoxArithmeticText";
			this.helpProviderCompanion.SetShowHelp(this.textBoxArithmeticText, ((bool)(resources.GetObject("textBoxArithmeticText.ShowHelp"))));
			this.textBoxArithmeticText.TextChanged += new System.EventHandler(this.textBoxArithMeticText_TextChanged);
			// 
			// tabPageArithmeticValues
			// 
			this.tabPageArithmeticValues.Controls.Add(this.labelPriority);
			this.tabPageArithmeticValues.Controls.Add(this.labelConstant);
			this.tabPageArithmeticValues.Controls.Add(this.textBoxConstant);
			this.tabPageArithmeticValues.Controls.Add(this.buttonConstantBefore);
			this.tabPageArithmeticValues.Controls.Add(this.buttonConstant);
			this.tabPageArithmeticValues.Controls.Add(this.radioButtonDivide);
			this.tabPageArithmeticValues.Controls.Add(this.radioButtonTimes);
			this.tabPageArithmeticValues.Controls.Add(this.buttonInsertBefore);
			this.tabPageArithmeticValues.Controls.Add(this.buttonDelete);
			this.tabPageArithmeticValues.Controls.Add(this.radioButtonMinus);
			this.tabPageArithmeticValues.Controls.Add(this.radioButtonPlus);
			this.tabPageArithmeticValues.Controls.Add(this.buttonHigher);
			this.tabPageArithmeticValues.Controls.Add(this.buttonLower);
			this.tabPageArithmeticValues.Controls.Add(this.buttonEdit);
			this.tabPageArithmeticValues.Controls.Add(this.buttonInsert);
			this.tabPageArithmeticValues.Controls.Add(this.listViewValues);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageArithmeticValues, resources.GetString("tabPageArithmeticValues.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageArithmeticValues, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageArithmeticValues.HelpNavigator"))));
			resources.ApplyResources(this.tabPageArithmeticValues, "tabPageArithmeticValues");
			this.tabPageArithmeticValues.Name = "tabPageArithmeticValues";
			this.helpProviderCompanion.SetShowHelp(this.tabPageArithmeticValues, ((bool)(resources.GetObject("tabPageArithmeticValues.ShowHelp"))));
			// 
			// labelPriority
			// 
			this.labelPriority.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.labelPriority, "labelPriority");
			this.labelPriority.Name = "labelPriority";
			this.helpProviderCompanion.SetShowHelp(this.labelPriority, ((bool)(resources.GetObject("labelPriority.ShowHelp"))));
			// 
			// labelConstant
			// 
			this.labelConstant.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.labelConstant, resources.GetString("labelConstant.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.labelConstant, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelConstant.HelpNavigator"))));
			resources.ApplyResources(this.labelConstant, "labelConstant");
			this.labelConstant.Name = "labelConstant";
			this.helpProviderCompanion.SetShowHelp(this.labelConstant, ((bool)(resources.GetObject("labelConstant.ShowHelp"))));
			// 
			// textBoxConstant
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxConstant, resources.GetString("textBoxConstant.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxConstant, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxConstant.HelpNavigator"))));
			resources.ApplyResources(this.textBoxConstant, "textBoxConstant");
			this.textBoxConstant.Name = "textBoxConstant";
			this.helpProviderCompanion.SetShowHelp(this.textBoxConstant, ((bool)(resources.GetObject("textBoxConstant.ShowHelp"))));
			this.textBoxConstant.TextChanged += new System.EventHandler(this.textBoxConstant_TextChanged);
			// 
			// buttonConstantBefore
			// 
			resources.ApplyResources(this.buttonConstantBefore, "buttonConstantBefore");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonConstantBefore, resources.GetString("buttonConstantBefore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonConstantBefore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonConstantBefore.HelpNavigator"))));
			this.buttonConstantBefore.Name = "buttonConstantBefore";
			this.helpProviderCompanion.SetShowHelp(this.buttonConstantBefore, ((bool)(resources.GetObject("buttonConstantBefore.ShowHelp"))));
			this.buttonConstantBefore.Click += new System.EventHandler(this.buttonConstantBefore_Click);
			// 
			// buttonConstant
			// 
			resources.ApplyResources(this.buttonConstant, "buttonConstant");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonConstant, resources.GetString("buttonConstant.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonConstant, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonConstant.HelpNavigator"))));
			this.buttonConstant.Name = "buttonConstant";
			this.helpProviderCompanion.SetShowHelp(this.buttonConstant, ((bool)(resources.GetObject("buttonConstant.ShowHelp"))));
			this.buttonConstant.Click += new System.EventHandler(this.buttonConstant_Click);
			// 
			// radioButtonDivide
			// 
			resources.ApplyResources(this.radioButtonDivide, "radioButtonDivide");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonDivide, resources.GetString("radioButtonDivide.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonDivide, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonDivide.HelpNavigator"))));
			this.radioButtonDivide.Name = "radioButtonDivide";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonDivide, ((bool)(resources.GetObject("radioButtonDivide.ShowHelp"))));
			this.radioButtonDivide.CheckedChanged += new System.EventHandler(this.radioButtonDivide_CheckedChanged);
			// 
			// radioButtonTimes
			// 
			resources.ApplyResources(this.radioButtonTimes, "radioButtonTimes");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonTimes, resources.GetString("radioButtonTimes.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonTimes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonTimes.HelpNavigator"))));
			this.radioButtonTimes.Name = "radioButtonTimes";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonTimes, ((bool)(resources.GetObject("radioButtonTimes.ShowHelp"))));
			this.radioButtonTimes.CheckedChanged += new System.EventHandler(this.radioButtonTimes_CheckedChanged);
			// 
			// buttonInsertBefore
			// 
			resources.ApplyResources(this.buttonInsertBefore, "buttonInsertBefore");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonInsertBefore, resources.GetString("buttonInsertBefore.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonInsertBefore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonInsertBefore.HelpNavigator"))));
			this.buttonInsertBefore.Name = "buttonInsertBefore";
			this.helpProviderCompanion.SetShowHelp(this.buttonInsertBefore, ((bool)(resources.GetObject("buttonInsertBefore.ShowHelp"))));
			this.buttonInsertBefore.Click += new System.EventHandler(this.buttonInsertBefore_Click);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonDelete, resources.GetString("buttonDelete.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonDelete, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDelete.HelpNavigator"))));
			this.buttonDelete.Name = "buttonDelete";
			this.helpProviderCompanion.SetShowHelp(this.buttonDelete, ((bool)(resources.GetObject("buttonDelete.ShowHelp"))));
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// radioButtonMinus
			// 
			resources.ApplyResources(this.radioButtonMinus, "radioButtonMinus");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMinus, resources.GetString("radioButtonMinus.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMinus, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMinus.HelpNavigator"))));
			this.radioButtonMinus.Name = "radioButtonMinus";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonMinus, ((bool)(resources.GetObject("radioButtonMinus.ShowHelp"))));
			this.radioButtonMinus.CheckedChanged += new System.EventHandler(this.radioButtonMinus_CheckedChanged);
			// 
			// radioButtonPlus
			// 
			resources.ApplyResources(this.radioButtonPlus, "radioButtonPlus");
			this.helpProviderCompanion.SetHelpKeyword(this.radioButtonPlus, resources.GetString("radioButtonPlus.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.radioButtonPlus, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonPlus.HelpNavigator"))));
			this.radioButtonPlus.Name = "radioButtonPlus";
			this.helpProviderCompanion.SetShowHelp(this.radioButtonPlus, ((bool)(resources.GetObject("radioButtonPlus.ShowHelp"))));
			this.radioButtonPlus.CheckedChanged += new System.EventHandler(this.radioButtonPlus_CheckedChanged);
			// 
			// buttonHigher
			// 
			resources.ApplyResources(this.buttonHigher, "buttonHigher");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonHigher, resources.GetString("buttonHigher.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonHigher, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHigher.HelpNavigator"))));
			this.buttonHigher.Name = "buttonHigher";
			this.helpProviderCompanion.SetShowHelp(this.buttonHigher, ((bool)(resources.GetObject("buttonHigher.ShowHelp"))));
			this.buttonHigher.Click += new System.EventHandler(this.buttonHigher_Click);
			// 
			// buttonLower
			// 
			resources.ApplyResources(this.buttonLower, "buttonLower");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonLower, resources.GetString("buttonLower.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonLower.HelpNavigator"))));
			this.buttonLower.Name = "buttonLower";
			this.helpProviderCompanion.SetShowHelp(this.buttonLower, ((bool)(resources.GetObject("buttonLower.ShowHelp"))));
			this.buttonLower.Click += new System.EventHandler(this.buttonLower_Click);
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonEdit, resources.GetString("buttonEdit.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonEdit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonEdit.HelpNavigator"))));
			this.buttonEdit.Name = "buttonEdit";
			this.helpProviderCompanion.SetShowHelp(this.buttonEdit, ((bool)(resources.GetObject("buttonEdit.ShowHelp"))));
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonInsert
			// 
			resources.ApplyResources(this.buttonInsert, "buttonInsert");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonInsert, resources.GetString("buttonInsert.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonInsert, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonInsert.HelpNavigator"))));
			this.buttonInsert.Name = "buttonInsert";
			this.helpProviderCompanion.SetShowHelp(this.buttonInsert, ((bool)(resources.GetObject("buttonInsert.ShowHelp"))));
			this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
			// 
			// listViewValues
			// 
			resources.ApplyResources(this.listViewValues, "listViewValues");
			this.listViewValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderValue});
			this.helpProviderCompanion.SetHelpKeyword(this.listViewValues, resources.GetString("listViewValues.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.listViewValues, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewValues.HelpNavigator"))));
			this.listViewValues.HideSelection = false;
			this.listViewValues.Name = "listViewValues";
			this.helpProviderCompanion.SetShowHelp(this.listViewValues, ((bool)(resources.GetObject("listViewValues.ShowHelp"))));
			this.listViewValues.UseCompatibleStateImageBehavior = false;
			this.listViewValues.View = System.Windows.Forms.View.Details;
			this.listViewValues.SelectedIndexChanged += new System.EventHandler(this.listViewValues_SelectedIndexChanged);
			// 
			// columnHeaderValue
			// 
			resources.ApplyResources(this.columnHeaderValue, "columnHeaderValue");
			// 
			// tabPageArithmeticOrder
			// 
			this.tabPageArithmeticOrder.Controls.Add(this.panelArith);
			this.helpProviderCompanion.SetHelpKeyword(this.tabPageArithmeticOrder, resources.GetString("tabPageArithmeticOrder.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.tabPageArithmeticOrder, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tabPageArithmeticOrder.HelpNavigator"))));
			resources.ApplyResources(this.tabPageArithmeticOrder, "tabPageArithmeticOrder");
			this.tabPageArithmeticOrder.Name = "tabPageArithmeticOrder";
			this.helpProviderCompanion.SetShowHelp(this.tabPageArithmeticOrder, ((bool)(resources.GetObject("tabPageArithmeticOrder.ShowHelp"))));
			// 
			// panelArith
			// 
			resources.ApplyResources(this.panelArith, "panelArith");
			this.panelArith.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelArith.Controls.Add(this.pictureBoxArithmeticShowLevel);
			this.helpProviderCompanion.SetHelpKeyword(this.panelArith, resources.GetString("panelArith.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.panelArith, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelArith.HelpNavigator"))));
			this.panelArith.Name = "panelArith";
			this.helpProviderCompanion.SetShowHelp(this.panelArith, ((bool)(resources.GetObject("panelArith.ShowHelp"))));
			// 
			// pictureBoxArithmeticShowLevel
			// 
			this.pictureBoxArithmeticShowLevel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.helpProviderCompanion.SetHelpKeyword(this.pictureBoxArithmeticShowLevel, resources.GetString("pictureBoxArithmeticShowLevel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.pictureBoxArithmeticShowLevel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBoxArithmeticShowLevel.HelpNavigator"))));
			resources.ApplyResources(this.pictureBoxArithmeticShowLevel, "pictureBoxArithmeticShowLevel");
			this.pictureBoxArithmeticShowLevel.Name = "pictureBoxArithmeticShowLevel";
			this.helpProviderCompanion.SetShowHelp(this.pictureBoxArithmeticShowLevel, ((bool)(resources.GetObject("pictureBoxArithmeticShowLevel.ShowHelp"))));
			this.pictureBoxArithmeticShowLevel.TabStop = false;
			// 
			// imageListTabArithmetic
			// 
			this.imageListTabArithmetic.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabArithmetic.ImageStream")));
			this.imageListTabArithmetic.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTabArithmetic.Images.SetKeyName(0, "");
			this.imageListTabArithmetic.Images.SetKeyName(1, "");
			this.imageListTabArithmetic.Images.SetKeyName(2, "");
			this.imageListTabArithmetic.Images.SetKeyName(3, "");
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// UserControlArithmetic
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControlArithmetic);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "UserControlArithmetic";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.UserControlArithmetic_Load);
			this.tabControlArithmetic.ResumeLayout(false);
			this.tabPageArithmeticSyntax.ResumeLayout(false);
			this.tabPageArithmeticSyntax.PerformLayout();
			this.tabPageArithmeticValues.ResumeLayout(false);
			this.tabPageArithmeticValues.PerformLayout();
			this.tabPageArithmeticOrder.ResumeLayout(false);
			this.panelArith.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxArithmeticShowLevel)).EndInit();
			this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs once the control is loaded. It prepares fonts and the list image list, measures the
        /// button spacing, does the first layout, and then attaches the remaining handlers.
        /// </summary>
        private void UserControlArithmetic_Load(object sender, EventArgs e)
        {
            // Used by ArithmeticLevelShowPrepare for measuring and by the paint handler for
            // drawing, so both must see the same font.
            fontForLogicShow = new Font(FontFamily.GenericSansSerif, 10F);

            // The values list shows entries with icons indexed by entry type, and it also uses the
            // fixed image indices chosen in ArithmeticValuesShow for operators, brackets and
            // constants.
            listViewValues.SmallImageList = mainClass.imageListEntryType;
            listViewValues.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

            // Takes the vertical distance between the undo and lock buttons from the designer
            // layout before the first resize, so ResizeDefinition can keep that spacing when it
            // moves the buttons.
            buttonGap = buttonLock.Location.Y - buttonUndoText.Location.Y;

            // First layout, done after buttonGap is known, so the lock button is moved along with
            // the undo button.
            ResizeDefinition();

            // The order drawing is painted on demand from the prepared positions rather than held
            // as a bitmap.
            pictureBoxArithmeticShowLevel.Paint += new PaintEventHandler(pictureBoxArithmeticShowLevel_Paint);

            // Keeps the two text boxes sharing the syntax tab's height whenever the tab changes
            // size.
            tabPageArithmeticSyntax.Resize += new EventHandler(tabPageArithmeticSyntax_Resize);

            // A double click toggles an operator or opens the entry chooser for an entry; see
            // ArithmeticValuesDouble.
            this.listViewValues.DoubleClick += new EventHandler(this.listViewValues_DoubleClick);
        }

        /// <summary>
        /// Redraws the order tab from the positions measured in ArithmeticLevelShowPrepare.
        /// </summary>
        private void pictureBoxArithmeticShowLevel_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphicsLevel = e.Graphics;

            ArithmeticLevelShow(graphicsLevel);
        }

        /// <summary>
        /// Layout only; the definition is not touched.
        /// </summary>
        private void tabPageArithmeticSyntax_Resize(object sender, EventArgs e)
        {
            ResizeDefinition();
        }

        /// <summary>
        /// Routes the flag change through the central handler. The ChangedSyntax argument has no
        /// effect for this part.
        /// </summary>
        private void checkBoxUndefinedasZero_CheckedChanged(object sender, EventArgs e)
        {
            EntryUpdateArithmetic(EntryParts.UndefinedAsZero, false);
        }
        /// <summary>
        /// Opens a multi-select entry chooser and appends the chosen entries joined with plus.
        /// </summary>
        private void buttonAddMany_Click(object sender, EventArgs e)
        {
            AddMany();
        }

        /// <summary>
        /// Each of these four buttons replaces the whole definition with the named function; only
        /// the function type differs between them.
        /// </summary>
        private void buttonCount_Click(object sender, EventArgs e)
        {
            ArithmeticFunction(DefArithTypes.Count);
        }

        private void buttonScore_Click(object sender, EventArgs e)
        {
            ArithmeticFunction(DefArithTypes.Score);
        }
        private void buttonMin_Click(object sender, EventArgs e)
        {
            ArithmeticFunction(DefArithTypes.Min);
        }
        private void buttonMax_Click(object sender, EventArgs e)
        {
            ArithmeticFunction(DefArithTypes.Max);
        }
        /// <summary>
        /// Typed syntax passes ChangedSyntax true, so the text is parsed into a new collection and
        /// checked from the syntax step.
        /// </summary>
        private void textBoxArithmeticSyntax_TextChanged(object sender, EventArgs e)
        {
            EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, true);
        }
        /// <summary>
        /// Hand edits of the readable text are stored without touching the definition.
        /// </summary>
        private void textBoxArithMeticText_TextChanged(object sender, EventArgs e)
        {
            EntryUpdateArithmetic(EntryParts.ArithmeticText, false);
        }
        /// <summary>
        /// Shows the messages of the latest check, or a notice when there are none.
        /// </summary>
        private void buttonArithmeticDef_Click(object sender, EventArgs e)
        {
            ShowArithmeticLog();
        }

        /// <summary>
        /// Offers earlier versions of the readable text to pick from.
        /// </summary>
        private void buttonUndoText_Click(object sender, EventArgs e)
        {
            ArithmeticUndoText();
        }

        /// <summary>
        /// Switches the text lock. Image 4 shows locked and image 3 shows unlocked, and while
        /// locked the readable text is not regenerated.
        /// </summary>
        private void buttonLock_Click(object sender, EventArgs e)
        {
            textIsLocked = !textIsLocked;
            if (textIsLocked)
            {
                buttonLock.ImageIndex = 4;
            }
            else
            {
                buttonLock.ImageIndex = 3;
            }
        }
        /// <summary>
        /// Ignored while the panel is being filled or when no entry is shown.
        /// </summary>
        private void listViewValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both guards keep list refills from code, and states with no entry, from rebuilding
            // the selection.
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            // The selection is read into dacSelected first, because the insert, edit and bracket
            // actions that the buttons enable work from those references.
            ArithmeticValuesGetSelected();
            ArithmeticValuesButtons();
        }
        /// <summary>
        /// Same guards and selection refresh as a change of selection, followed by the double-click
        /// action on the fresh selection.
        /// </summary>
        private void listViewValues_DoubleClick(object sender, EventArgs e)
        {
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            ArithmeticValuesGetSelected();
            ArithmeticValuesButtons();

            ArithmeticValuesDouble();
        }
        /// <summary>
        /// Insert before puts the new entry ahead of the first selected item; plain insert puts it
        /// behind the last one.
        /// </summary>
        private void buttonInsertBefore_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateInsert(true);
        }
        private void buttonInsert_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateInsert(false);
        }
        /// <summary>
        /// Replaces the last selected entry with another one chosen in the entry chooser.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateEdit();
        }
        /// <summary>
        /// Same placement as the two entry inserts, but the new item is a constant 0.
        /// </summary>
        private void buttonConstantBefore_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateInsertConstant(true);
        }
        private void buttonConstant_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateInsertConstant(false);
        }
        /// <summary>
        /// Each keystroke attempts to write the typed value into the selected constant.
        /// </summary>
        private void textBoxConstant_TextChanged(object sender, EventArgs e)
        {
            ArithmeticUpdateConstant();
        }
        /// <summary>
        /// Each radio button acts only when it becomes checked. The one being unchecked fires too,
        /// and is ignored.
        /// </summary>
        private void radioButtonPlus_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonPlus.Checked) ArithmeticUpdateOperator(DefArithTypes.Plus);
        }
        private void radioButtonMinus_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonMinus.Checked) ArithmeticUpdateOperator(DefArithTypes.Minus);
        }
        private void radioButtonTimes_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonTimes.Checked) ArithmeticUpdateOperator(DefArithTypes.Times);
        }
        private void radioButtonDivide_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDivide.Checked) ArithmeticUpdateOperator(DefArithTypes.Divide);
        }

        /// <summary>
        /// Higher wraps the selection in brackets and Lower removes them; the button states decide
        /// when each one is allowed.
        /// </summary>
        private void buttonHigher_Click(object sender, EventArgs e)
        {
            ArithmeticUpdateHigher();
        }

        private void buttonLower_Click(object sender, EventArgs e)
        {
            ArithmeticValuesLower();
        }
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            ArithmeticValuesDelete();
        }
        /// <summary>
        /// Central handler for every change to the arithmetic entry. While InEntryShow is set, the
        /// fields are being filled by code, so this returns and does not record a user edit.
        /// ChangedSyntax is true when the user typed into the syntax box and false when the
        /// collection was changed by the buttons.
        /// </summary>
        private void EntryUpdateArithmetic(EntryParts entryPart, bool ChangedSyntax)
        {
            // Guards against the fills done by EntryUpdateShowArithmetic and the list and button
            // refreshes, which raise InEntryShow while they write controls.
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            try
            {
                // Set before any branch runs, so the entry stays marked as changed in the form
                // even when an invalid typed definition returns before the project is told.
                eui.euib.ChangedThisEntry = true;

                // Each part updates its own stored field and then raises the event with its own
                // WhatChanged value.
                switch(entryPart)
                {
                    case EntryParts.ArithmeticSyntax:

                        if (ChangedSyntax)
                        {
                            // Typed text is parsed into a fresh collection and checked from the
                            // syntax step. The result replaces the stored definition even when the
                            // check fails.
                            DefArithCollection dac = new DefArithCollection(textBoxArithmeticSyntax.Text);
                            // FromSyntax true runs the syntax build step on the parsed text before
                            // the reference and order steps.
                            CheckDefinition(dac, true);
                            eui.euib.Dac = dac;
                        }
                        else
                        {
                            // The collection was changed in place, so its syntax is already built.
                            // It is tidied and checked from the reference step, and the syntax box
                            // is rewritten from it. InEntryShow is raised around the write so that
                            // the box's TextChanged does not come back here as a typed change.
                            eui.euib.Dac.TidyUpDefinition();
                            CheckDefinition(eui.euib.Dac, false);
                            eui.euib.Dac.ReplaceSyntax();
                            bool HadInEntryShowing = eui.euib.InEntryShow;
                            eui.euib.InEntryShow = true;
                            textBoxArithmeticSyntax.Text = eui.euib.Dac.ToString();
                            eui.euib.InEntryShow = HadInEntryShowing;
                        }

                        // When typed text does not check, the values list, the buttons and the
                        // order drawing keep showing the last good definition. Changes made by the
                        // buttons always refresh them.
                        if (!ChangedSyntax || isValidDefinition)
                        {
                            ArithmeticValuesShow();
                            ArithmeticValuesButtons();
                            ArithmeticLevelShowPrepare();
                        }

                        // The readable text is regenerated only from a valid definition, and only
                        // while it is not locked. Locking keeps a hand-written description from
                        // being overwritten.
                        if (isValidDefinition && !textIsLocked)
                        {
                            // ToText builds the readable description from the checked collection,
                            // and the box is written under the guard so this does not come back in
                            // as a hand edit.
                            eui.euib.DefinitionText = eui.euib.Dac.ToText();
                            bool HadInEntryShowing = eui.euib.InEntryShow;
                            eui.euib.InEntryShow = true;
                            textBoxArithmeticText.Text = eui.euib.DefinitionText;
                            eui.euib.InEntryShow = HadInEntryShowing;
                        }
                        // The event fires for typed text that does not check as well, so listeners
                        // see every change to the stored definition.
                        if (ehArithmeticUpdated != null)
                        {
                            ArithmeticUpdated au = new ArithmeticUpdated();
                            // Listeners are told whether only the definition changed (text locked)
                            // or both the definition and the text changed.
                            if (textIsLocked)
                            {
                                au.wcLast = ArithmeticUpdated.WhatChanged.Definition;
                            }
                            else
                            {
                                au.wcLast = ArithmeticUpdated.WhatChanged.ArithmeticAndText;
                            }
                            // Sender and the args both carry this control.
                            ehArithmeticUpdated(this, new EventArgsArithmeticUpdated(this, au));
                        }

                        // An invalid typed definition leaves before the entry is flagged as
                        // changed to the project.
                        if (ChangedSyntax && !isValidDefinition)
                        {
                            return;
                        }

                        break;

                    // Hand edits to the readable text are stored as typed, with no check against
                    // the definition.
                    case EntryParts.ArithmeticText:
                        eui.euib.DefinitionText = textBoxArithmeticText.Text;
                        if (ehArithmeticUpdated != null)
                        {
                            ArithmeticUpdated au = new ArithmeticUpdated();
                            au.wcLast = ArithmeticUpdated.WhatChanged.Text;
                            ehArithmeticUpdated(this, new EventArgsArithmeticUpdated(this, au));
                        }
                        break;

                    case EntryParts.UndefinedAsZero:
                        // Stored straight from the check box; it has no effect on the definition
                        // or on its check.
                        eui.euib.UndefinedAsZero = checkBoxUndefinedasZero.Checked;

                        if (ehArithmeticUpdated != null)
                        {
                            ArithmeticUpdated au = new ArithmeticUpdated();
                            // InputFlags tells listeners that only the flag changed, not the
                            // definition or the text.
                            au.wcLast = ArithmeticUpdated.WhatChanged.InputFlags;
                            ehArithmeticUpdated(this, new EventArgsArithmeticUpdated(this, au));
                        }
                        break;
                }

                // Reached after every successful branch and marks the shown entry as changed in
                // the project.
                CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.EntryShowing);
            }
            catch(Exception exc)
            {
                // Any exception in a branch is shown here and skips EntryHasBeenChanged, so the
                // project is not told about the change; ChangedThisEntry is already set.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }        
        /// <summary>
        /// The definition counts as valid only when the check chain leaves the collection in Fixup
        /// status. Every call starts again from invalid and a fresh log, so ShowArithmeticLog shows
        /// the messages of the latest check only.
        /// </summary>
        private void CheckDefinition(DefArithCollection dac, bool FromSyntax)
        {
            // Builds the definition in three steps (syntax, references, order) that record
            // messages in elArithmetic and advance dac.DefinitionStatus. Only a collection that
            // reaches Fixup counts as valid.
            try
            {
                isValidDefinition = false;
                elArithmetic = new EntryLog("", "");
    
                if(FromSyntax)
                {
                   // Syntax step, run only for text the user typed. It works from the collection's
                   // text and must leave it in a state that the reference step accepts.
                   CheckArithmeticClass.CheckBuildArithSyntax(elArithmetic, pdMain.Pdp, "", pdMain.Pdp.Entries.Count, dac);
                }
                else
                {
                    // A collection built by the buttons already has its syntax, so its status is
                    // set to Syntax and the syntax build step is skipped.
                    dac.DefinitionStatus = DefStatus.Syntax;
                }

                // The reference and order steps run for both typed and button-built collections,
                // against the current project entries.
                CheckArithmeticClass.CheckBuildArithRefs(elArithmetic, pdMain.Pdp, "", pdMain.Pdp.Entries.Count, dac, pdMain.Pdp);
                CheckArithmeticClass.CheckBuildArithOrder(elArithmetic, pdMain.Pdp, "", pdMain.Pdp.Entries.Count, false, dac);

                // Tidied after the checks so the stored collection is in its normal form before
                // its status is read.
                dac.TidyUpDefinition();

                // The definition button shows image 1 for a valid definition and image 0
                // otherwise.
                if(dac.DefinitionStatus == DefStatus.Fixup)
                {
                    isValidDefinition = true;
                    buttonArithmeticDef.ImageIndex = 1;
                }
                else
                {
                    buttonArithmeticDef.ImageIndex = 0;
                }

            }
            catch(Exception exc)
            {
                // On an exception, isValidDefinition stays false from the reset above, and the
                // button image keeps its previous state.
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the log of the latest check in a non-modal window owned by the entry form, so it
        /// can stay open while the user edits.
        /// </summary>
        private void ShowArithmeticLog()
        {
            try
            {
                // elArithmetic is null until the first check, and that case shows the same empty
                // notice as a log with no messages.
                if (elArithmetic != null && elArithmetic.HasContents)
                {
                    // The third argument is passed as null.
                    FormLog fLog = new FormLog(mainClass, elArithmetic, null);
                    eui.formOwner.AddOwnedForm(fLog);
                    fLog.Show();
                }
                else
                {
                    MessageBox.Show(AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Offers the earlier readable texts of this entry for the user to pick from.
        /// </summary>
        private void ArithmeticUndoText()
        {

            try
            {
                // Earlier readable texts stored for this entry. A null list and an empty list both
                // mean there is nothing to undo.
                List<UpdateDetails> list = eui.euib.EntryShowing.GetUndoList(EntryParts.ArithmeticText);
                if (list == null || list.Count == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                // Reversed so that the newest earlier text comes first. The current text is added
                // as the last choice, which is why the array has one extra slot.
                list.Reverse();

                // For example, two earlier texts give an array of three: the two earlier texts in
                // reversed order, then the current text at index 2.
                string[] choices = new string[list.Count + 1];
                int k = 0;

                // Items are read as object and cast back, so every list element must be an
                // UpdateDetails.
                foreach(object o in list)
                {
                    UpdateDetails ud = (UpdateDetails) o;
                    choices[k++] = ud.AsString;
                }

                choices[k++] = eui.euib.DefinitionText;

                FormTextChoose fTC = new FormTextChoose(mainClass, pdMain, choices);
                // Modal, owned by this control. The dialog puts the chosen string in NewText.
                fTC.ShowDialog(this);

                // NewText is null when the dialog was left without a choice. Setting the box goes
                // through TextChanged, so the chosen text is stored like a hand edit.
                if (fTC.NewText != null)
                {
                    // Trailing whitespace is trimmed before the text is stored through
                    // TextChanged.
                    textBoxArithmeticText.Text = fTC.NewText.TrimEnd();
                }

                fTC = null;
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends each chosen entry to the end of the definition, joined with plus, so that A then
        /// B and C gives A + B + C.
        /// </summary>
        private void AddMany()
        {
            try
            {
                // Any entry with usable values can be added, unlike the single insert, which asks
                // for entries usable in arithmetic.
                FormEntryChoose.EntryChooseTypes ecTypes = FormEntryChoose.EntryChooseTypes.AnyWithUsableValues;

                string entryLast = "";

                // When the last item is a simple function, its entry is preselected in the
                // chooser.
                if (eui.euib.Dac.Count > 0 && eui.euib.Dac[eui.euib.Dac.Count - 1].ArithIsSimpleFunction)
                {
                    // Index Count - 1 is the last item; the cast holds because a simple function
                    // is a DefArithEntry.
                    entryLast = ((DefArithEntry)eui.euib.Dac[eui.euib.Dac.Count - 1]).EntryName;
                }

                FormEntryChoose fe = new FormEntryChoose(mainClass, pdMain,
                            ecTypes, entryLast, eui.euib.EntryShowing.Name);

                // Cancel or close leaves the definition unchanged and skips the refresh.
                if (fe.ShowDialog() != DialogResult.OK) return;

                // Entries are appended in the chooser's selection order.
                for (int i = 0; i < fe.listViewEntryChoose.SelectedItems.Count; i++)
                {
                    string nameSelected = fe.listViewEntryChoose.SelectedItems[i].Text;
                    // Returns the 1-based position of the name, searching from the hint 0, and 0
                    // or less when the name is not found; such names are skipped without a
                    // message.
                    int v = pdMain.Pdp.Entries.EntryFindEntryBase1(nameSelected, 0);
                    if (v > 0)
                    {
                        // A definition made of a single constant 0 is taken as a placeholder. It
                        // is dropped so that the first chosen entry is not added to zero.
                        if (eui.euib.Dac.Count == 1)
                        {
                            // For example, a definition holding only constant 0, with A and B
                            // chosen: the 0 is cleared, A goes in with no plus, then plus and B
                            // follow, giving A + B.
                            DefArithValueConstant dac = eui.euib.Dac[0] as DefArithValueConstant;
                            if(dac != null)
                            {
                                if (dac.ArithConstant.DoubleValue == 0.0)
                                {
                                    eui.euib.Dac.Clear();
                                }
                            }
                        }
                        // No leading plus goes in when the definition is empty.
                        if (eui.euib.Dac.Count > 0)
                        {
                            DefArith datP = new DefArith(DefArithTypes.Plus);
                            eui.euib.Dac.Add(datP);
                        }
                        // The new item takes its name from the project entry found, not from the
                        // list text.
                        DefArithEntry dae = new DefArithEntry(((QueVarEntry)pdMain.Pdp.Entries[v - 1]).Name);
                        eui.euib.Dac.Add(dae);
                    }
                }

                // Runs even when no name was found, which re-checks the unchanged definition and
                // refreshes the display.
                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A count, score, min or max function stands alone: it replaces the whole definition.
        /// </summary>
        private void ArithmeticFunction(DefArithTypes datNew)
        {
            try
            {
                // Warns before replacing anything other than an empty definition, a lone constant,
                // or a lone item of the same function type.
                if(eui.euib.Dac.Count > 1 || (eui.euib.Dac.Count == 1 && eui.euib.Dac[0].ArithType != datNew && !eui.euib.Dac[0].ArithIsConstant))
                {
                    if(MessageBox.Show(AllTexts.WAR_Function_Alone, AllTexts.INF_Banner_Warning,
                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                    {
                        return;
                    }
                }

                // Each function restricts the chooser to the entries it accepts: multiple-choice
                // for count, entries with responses for score, and any entry with usable values
                // for min and max.
                FormEntryChoose.EntryChooseTypes ectNew = FormEntryChoose.EntryChooseTypes.Unknown;

                if(datNew == DefArithTypes.Count)
                {
                    ectNew = FormEntryChoose.EntryChooseTypes.Multi;
                }
                else if(datNew == DefArithTypes.Score)
                {
                    ectNew = FormEntryChoose.EntryChooseTypes.WithResponses;
                }
                else if(datNew == DefArithTypes.Min)
                {
                    ectNew = FormEntryChoose.EntryChooseTypes.AnyWithUsableValues;
                }
                else if(datNew == DefArithTypes.Max)
                {
                    ectNew = FormEntryChoose.EntryChooseTypes.AnyWithUsableValues;
                }

                string stSelected = "";

                // When the definition is already a lone simple function, its entry is preselected
                // in the chooser.
                if(eui.euib.Dac.Count == 1 && eui.euib.Dac[0].ArithIsSimpleFunction)
                {
                    // The cast holds because a simple function item is a DefArithEntry.
                    stSelected = ((DefArithEntry) eui.euib.Dac[0]).EntryName;
                }

                FormEntryChoose fe = new FormEntryChoose(mainClass, pdMain,
                            ectNew, stSelected, eui.euib.EntryShowing.Name);

                // Cancel keeps the old definition even after the warning was accepted.
                if(fe.ShowDialog() != DialogResult.OK) return;

                // Min and max take every selected entry. Names that cannot be found are skipped.
                if(datNew == DefArithTypes.Min || datNew == DefArithTypes.Max)
                {
                    // One min or max item holds the whole list of entry names.
                    DefArithMinMax dam = new DefArithMinMax(datNew);
                    EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);

                    for(int i = 0; i < fe.listViewEntryChoose.SelectedItems.Count; i++)
                    {
                        string st = fe.listViewEntryChoose.SelectedItems[i].Text;
                        int v = pdMain.Pdp.Entries.EntryFindEntryBase1(st, 0);
                        if(v > 0)
                        {
                            // The stored name comes from the project entry, not from the list
                            // text.
                            QueVarEntry qve = (QueVarEntry) pdMain.Pdp.Entries[v - 1];
                            dam.EntryNames.Add(new DefArithMMEntry(qve.Name));
                        } 
                    }

                    // The new function becomes the selection, so the list shows it selected after
                    // the refresh.
                    dacSelected = new DefArithCollection();
                    dacSelected.Add(dam);
                    // The old definition is dropped, and the same object is both the only item and
                    // the selection, so the refreshed list shows it selected.
                    eui.euib.Dac = new DefArithCollection();
                    eui.euib.Dac.Add(dam);
                }
                else
                {
                    // Count and score use only the first selected entry.
                    DefArithEntry dae = new DefArithEntry(datNew, fe.listViewEntryChoose.SelectedItems[0].Text);

                    dacSelected = new DefArithCollection();
                    dacSelected.Add(dae);

                    // Replaces the whole definition with the single function item, which is also
                    // the selection.
                    eui.euib.Dac = new DefArithCollection();
                    eui.euib.Dac.Add(dae);
                }

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Inserts an entry next to the selection and joins it with an operator. Before the
        /// selection, the result is "entry op" ahead of the first selected item. After it, the
        /// result is "op entry" behind the last selected item.
        /// </summary>
        private void ArithmeticUpdateInsert(bool IfBefore)
        {
            try
            {
                // The chooser's starting entry is taken from the selection when one exists;
                // daeLast stays null when the selection holds no entry item.
                DefArithEntry daeLast = null;
                if (dacSelected != null)
                {
                    if (IfBefore)
                    {
                        // The chooser opens on the nearest selected entry, or on the entry being
                        // edited when there is none.
                        daeLast = dacSelected.GetFirstWithEntry();
                    }
                    else
                    {
                        daeLast = dacSelected.GetLastWithEntry();
                    }
                }

                // Without a selected entry, the chooser opens on the entry being edited.
                string entryLast = eui.euib.EntryShowing.Name;
                if (daeLast != null) entryLast = daeLast.EntryName;

                FormEntryChoose.EntryChooseTypes ecTypes = FormEntryChoose.EntryChooseTypes.AnyUsableInArithmetic;

                FormEntryChoose fe = new FormEntryChoose(mainClass, pdMain, 
                                    ecTypes, entryLast, eui.euib.EntryShowing.Name);

                if(fe.ShowDialog() != DialogResult.OK) return;

                // Only the first chosen name is used, even when more than one row is selected in
                // the chooser.
                string newEntry = fe.listViewEntryChoose.SelectedItems[0].Text;
                // The name is looked up again, so a name the project does not know leaves the
                // definition unchanged.
                int v = pdMain.Pdp.EntryFindEntryBase1(newEntry);
                if(v <= 0) return;

                Entry entryNew = pdMain.Pdp.Entries[v - 1];

                // Defaults: the operator is plus, pos -1 means append at the end, and extraNew
                // true means the operator comes after the new entry (entry op) rather than before
                // it (op entry).
                DefArithTypes datNew = DefArithTypes.Plus;
                int pos = -1;
                bool extraNew = false;
                if (IfBefore)
                {
                    // Before the selection the default form is "entry op", so the new pair sits in
                    // front of the selected item and leads into it.
                    extraNew = true;
                    if (dacSelected != null)
                    {
                        DefArith datFirst = dacSelected[0];
                        pos = eui.euib.Dac.IndexOf(datFirst);

                        // A selected item that is no longer in the definition falls back to
                        // inserting at the start.
                        if (pos < 0) pos = 0;

                        // When the first selected item is a closing bracket or an operator, the
                        // operator goes in front of the new entry (op entry). When that item is an
                        // operator, the new operator copies its type.
                        if (datFirst.ArithIsClose)
                        {
                            // For example, in ( A + B ) * C with the closing bracket selected,
                            // inserting D before it gives pos 4 and op entry, so the result is ( A
                            // + B + D ) * C.
                            extraNew = false;
                        }
                        else if (datFirst.ArithIsOperator)
                        {
                            extraNew = false;
                            datNew = datFirst.ArithType;
                        }
                    }
                    else
                    {
                        // With nothing selected, inserting before puts the new entry at the very
                        // start.
                        pos = 0;
                    }
                }
                else
                {
                    // With nothing selected, insert after keeps pos -1 and appends.
                    if (dacSelected != null)
                    {
                        DefArith datLast = dacSelected[dacSelected.Count - 1];
                        pos = eui.euib.Dac.IndexOf(datLast);

                        // Insertion goes just behind the last selected item. After an opening
                        // bracket or an operator, the new entry comes first and the operator
                        // follows, and after an operator the new operator copies its type.
                        if (pos >= 0) pos++;

                        if (datLast.ArithIsOpen)
                        {
                            extraNew = true;
                        }
                        else if (datLast.ArithIsOperator)
                        {
                            extraNew = true;
                            datNew = datLast.ArithType;
                        }
                    }

                }

                // Every position at or past the end, and a selection no longer found, turns into
                // appending "op entry". For example, with A + B and B selected, inserting after
                // gives A + B + C, and inserting before gives A + C + B.
                if (pos >= eui.euib.Dac.Count) pos = -1;

                // The inserted items become the new selection.
                dacSelected = new DefArithCollection();

                DefArithEntry daeNew = new DefArithEntry(entryNew.Name);
                DefArith datNewO = new DefArith(datNew);

                // For example, with A + B and B selected, inserting before gives pos 2 with
                // extraNew set: C goes in at 2 and plus at 3, giving A + C + B.
                if (pos >= 0)
                {
                    if (!extraNew)
                    {
                        // pos is advanced after each insert so the next item goes straight behind
                        // it.
                        eui.euib.Dac.Insert(pos++, datNewO);
                        dacSelected.Add(datNewO);
                    }

                    eui.euib.Dac.Insert(pos++, daeNew);
                    dacSelected.Add(daeNew);

                    if (extraNew)
                    {
                        eui.euib.Dac.Insert(pos++, datNewO);
                        dacSelected.Add(datNewO);
                    }
                }
                else
                {
                    // Append path: operator first and then the entry, so the definition keeps
                    // alternating values and operators. An empty definition also gets a leading
                    // operator this way.
                    eui.euib.Dac.Add(datNewO);
                    dacSelected.Add(datNewO);
                    eui.euib.Dac.Add(daeNew);
                    dacSelected.Add(daeNew);
                }

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Same placement rules as ArithmeticUpdateInsert, but inserts a constant 0 that the user
        /// then sets through the constant box.
        /// </summary>
        private void ArithmeticUpdateInsertConstant(bool IfBefore)
        {
            // Receives the parse result of the emptied box below.
            double valLast;

            try
            {
                // Same defaults as the entry insert: plus, append, and "entry op" only where
                // extraNew is set.
                DefArithTypes datNew = DefArithTypes.Plus;
                int pos = -1;
                bool extraNew = false;

                if (IfBefore)
                {
                    extraNew = true;
                    if (dacSelected != null)
                    {
                        DefArith datFirst = dacSelected[0];
                        pos = eui.euib.Dac.IndexOf(datFirst);

                        // A selected item no longer in the definition falls back to the start, as
                        // in the entry insert.
                        if (pos < 0) pos = 0;

                        if (datFirst.ArithIsClose)
                        {
                            extraNew = false;
                        }
                        else if (datFirst.ArithIsOperator)
                        {
                            extraNew = false;
                            datNew = datFirst.ArithType;
                        }
                    }
                    else
                    {
                        pos = 0;
                    }
                }
                else
                {
                    if (dacSelected != null)
                    {
                        DefArith datLast = dacSelected[dacSelected.Count - 1];
                        pos = eui.euib.Dac.IndexOf(datLast);

                        if (pos >= 0) pos++;

                        if (datLast.ArithIsOpen)
                        {
                            extraNew = true;
                        }
                        else if (datLast.ArithIsOperator)
                        {
                            extraNew = true;
                            datNew = datLast.ArithType;
                        }
                    }

                }

                // Positions at or past the end, including an item found as the last one, become an
                // append.
                if (pos >= eui.euib.Dac.Count) pos = -1;

                dacSelected = new DefArithCollection();

                // The new constant starts at 0 and becomes the selection, so the constant box that
                // is focused below edits it.
                DefArithValueConstant daeNew = new DefArithValueConstant((MRdouble)0.0);
                DefArith datNewO = new DefArith(datNew);

                if (pos >= 0)
                {
                    if (!extraNew)
                    {
                        // Same three-way placement as the entry insert, with the constant in the
                        // middle slot.
                        eui.euib.Dac.Insert(pos++, datNewO);
                        dacSelected.Add(datNewO);
                    }

                    eui.euib.Dac.Insert(pos++, daeNew);
                    dacSelected.Add(daeNew);

                    if (extraNew)
                    {
                        eui.euib.Dac.Insert(pos++, datNewO);
                        dacSelected.Add(datNewO);
                    }
                }
                else
                {
                    // Append path: the operator goes in first, then the constant.
                    eui.euib.Dac.Add(datNewO);
                    dacSelected.Add(datNewO);
                    eui.euib.Dac.Add(daeNew);
                    dacSelected.Add(daeNew);
                }

                // Keeps ArithmeticValuesButtons from overwriting the constant box during this
                // refresh.
                preserveConstant = true;
                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reset even when the insert failed. The box is then emptied and focused, so the next
            // typed value goes to the new constant through ArithmeticUpdateConstant.
            preserveConstant = false;

            textBoxConstant.Text = "";
            CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxConstant, false, out valLast, false);
            textBoxConstant.Focus();
        }

        /// <summary>
        /// A double click on a single operator switches it to its partner: plus and minus swap, and
        /// times and divide swap. A double click on an entry opens the entry chooser.
        /// </summary>
        private void ArithmeticValuesDouble()
        {
            // Only a single selected item has a double-click action.
            if (dacSelected == null) return;
            if (dacSelected.Count != 1) return;

            try
            {
                // Brackets and constants have no double-click action and are left alone.
                DefArith dt = dacSelected[0];
                if (dt.ArithIsOperator)
                {
                    if (dt.ArithType == DefArithTypes.Plus)
                    {
                        // ArithmeticUpdateOperator acts on the list's selected rows, which here
                        // are this one operator.
                        ArithmeticUpdateOperator(DefArithTypes.Minus);
                    }
                    else if (dt.ArithType == DefArithTypes.Minus)
                    {
                        ArithmeticUpdateOperator(DefArithTypes.Plus);
                    }
                    else if (dt.ArithType == DefArithTypes.Times)
                    {
                        ArithmeticUpdateOperator(DefArithTypes.Divide);
                    }
                    else if (dt.ArithType == DefArithTypes.Divide)
                    {
                        ArithmeticUpdateOperator(DefArithTypes.Times);
                    }
                }
                else if (dt.ArithRefersToEntry)
                {
                    // Opens the chooser to replace the entry.
                    ArithmeticUpdateEdit();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Replaces the last selected entry with another chosen entry. Nothing happens when no
        /// entry is selected.
        /// </summary>
        private void ArithmeticUpdateEdit()
        {
            try
            {
                DefArithEntry daeLast = null;
                if (dacSelected != null)
                {
                    // With several entries selected, the last one is replaced.
                    daeLast = dacSelected.GetLastWithEntry();
                }
                if (daeLast == null) return;

                string entryLast = daeLast.EntryName;

                FormEntryChoose.EntryChooseTypes ecTypes = FormEntryChoose.EntryChooseTypes.AnyUsableInArithmetic;

                FormEntryChoose fe = new FormEntryChoose(mainClass, pdMain, 
                    ecTypes, entryLast, eui.euib.EntryShowing.Name);

                if(fe.ShowDialog() != DialogResult.OK) return;

                // Only the first chosen row is used.
                entryLast = fe.listViewEntryChoose.SelectedItems[0].Text;
                int v = pdMain.Pdp.EntryFindEntryBase1(entryLast);
                if(v <= 0) return;

                // The new item takes the name as stored in the project.
                DefArithEntry daeNew = new DefArithEntry(pdMain.Pdp.Entries[v - 1].Name);

                // Found by reference in the definition, so the selection must still hold items of
                // the current collection.
                int pos = eui.euib.Dac.IndexOf(daeLast);
                if (pos < 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Replaced in place, so the operators and brackets around it stay as they were.
                eui.euib.Dac[pos] = daeNew;

                // The old reference is gone from Dac, so the selection is rebuilt around the new
                // item.
                dacSelected = new DefArithCollection();
                dacSelected.Add(daeNew);

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the typed constant into the last selected constant. Text that does not parse as a
        /// value is ignored, so half-typed input leaves the definition as it is.
        /// </summary>
        private void ArithmeticUpdateConstant()
        {
            // Also returns during ArithmeticValuesButtons, which fills this box under the guard,
            // so filling the box never writes the value back.
            if (eui.euib.InEntryShow) return;

            try
            {
                DefArithValueConstant dvc = null;
                if (dacSelected != null)
                {
                    // Only a constant in the selection can be edited, and with several constants
                    // selected the last one is used.
                    dvc = dacSelected.GetLastWithConstant();
                }
                if (dvc == null) return;

                double valNew;
                // ValueFromTextBox reports false for text it cannot read as a value, and the
                // method then stops with no change.
                if (!CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxConstant, false, out valNew, false)) return;

                // A new constant object replaces the old one rather than changing it, so the
                // selection has to be renewed below.
                DefArithValueConstant dvcNew = new DefArithValueConstant(new MRdouble(valNew));

                int pos = eui.euib.Dac.IndexOf(dvc);
                if (pos < 0)
                {
                    MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Same position, so neighbouring operators stay.
                eui.euib.Dac[pos] = dvcNew;

                dacSelected = new DefArithCollection();
                dacSelected.Add(dvcNew);

                // While the refresh runs, the box keeps what the user typed and is not reformatted
                // from the stored value.
                preserveConstant = true;
                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reset after the refresh and after a failure alike, so later selection changes
            // rewrite the box again.
            preserveConstant = false;
        }

        // called by group buttons Plus/Minus/Times/Divide
        private void ArithmeticUpdateOperator(DefArithTypes datNew)
        {
            // Returns while ArithmeticValuesButtons sets the radio buttons, so showing a selection
            // never changes its operators.
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            try
            {
                // Works on list indices, which assumes the list rows match the definition items
                // one to one. Only operators in the selection are changed, and selected values are
                // left alone.
                foreach (int i in listViewValues.SelectedIndices)
                {
                    // Row i maps to Dac[i]; see ArithmeticValuesGetSelected.
                    DefArith dt = eui.euib.Dac[i];
                    if (dt.ArithIsOperator)
                    {
                        // Changed in place, so the references in dacSelected remain valid and the
                        // refreshed list keeps the selection.
                        dt.ArithType = datNew;
                    }
                }

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request +
                    AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wraps the selection in brackets so it is worked out first.
        /// </summary>
        private void ArithmeticUpdateHigher()
        {
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            // Needs a selection; the Higher button is enabled only for a selection that can take
            // brackets.
            if (dacSelected == null || dacSelected.Count == 0) return;

            try
            {
                // For example, A + B * C with A + B selected: the closing bracket goes in at 3,
                // then the opening bracket at 0, giving ( A + B ) * C.
                DefArith datFirst = new DefArith(DefArithTypes.Open);
                DefArith datLast = new DefArith(DefArithTypes.Close);

                // The closing bracket goes in before the opening one. Inserting behind the last
                // item does not move the first item, so its index found afterwards is still right.
                int p = eui.euib.Dac.IndexOf(dacSelected[dacSelected.Count - 1]);
                // If the last selected item is not found, no closing bracket is added, but the
                // opening bracket is still tried.
                if(p >= 0)
                {
                    p++;
                    if (p >= eui.euib.Dac.Count)
                    {
                        eui.euib.Dac.Add(datLast);
                    }
                    else
                    {
                        eui.euib.Dac.Insert(p, datLast);
                    }
                }

                p = eui.euib.Dac.IndexOf(dacSelected[0]);
                if (p >= 0)
                {
                    eui.euib.Dac.Insert(p, datFirst);
                }

                // The brackets join the selection, so the list shows the bracketed group selected.
                dacSelected.Insert(0, datFirst);
                dacSelected.Add(datLast);

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request +
                    AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the outer brackets of the selection. The Lower button is enabled only when the
        /// selection starts with an opening bracket and ends with a closing one.
        /// </summary>
        private void ArithmeticValuesLower()
        {
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            if (dacSelected == null || dacSelected.Count == 0) return;

            try
            {
                // step one, remove last
                int p = eui.euib.Dac.IndexOf(dacSelected[dacSelected.Count - 1]);
                if(p >= 0)
                {
                    eui.euib.Dac.RemoveAt(p);
                }

                // step two, remove first
                p = eui.euib.Dac.IndexOf(dacSelected[0]);
                if (p >= 0)
                {
                    eui.euib.Dac.RemoveAt(p);
                }

                // The selection is trimmed to the inner items, so they remain selected after the
                // refresh.
                dacSelected.RemoveAt(dacSelected.Count - 1);
                if(dacSelected.Count > 0)
                {
                    dacSelected.RemoveAt(0);
                }

                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request +
                    AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // delete selected items
        private void ArithmeticValuesDelete()
        {
            if (eui.euib.InEntryShow) return;
            if (eui.euib.EntryShowing == null) return;

            if (dacSelected == null || dacSelected.Count == 0) return;

            try
            {
                // Each item is looked up by reference, and items no longer in the definition are
                // skipped.
                for (int i = dacSelected.Count - 1; i >= 0; i--)
                {
                    int p = eui.euib.Dac.IndexOf(dacSelected[i]);
                    if (p >= 0)
                    {
                        eui.euib.Dac.RemoveAt(p);
                    }
                }
                // Only the selected items are removed; the result is checked again by the refresh.
                EntryUpdateArithmetic(EntryParts.ArithmeticSyntax, false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request +
                    AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Fills the controls from the entry being shown. InEntryShow stays set throughout, so the
        /// change handlers fired by these writes do not record user edits.
        /// </summary>
        internal void EntryUpdateShowArithmetic(EntryParts entryPart, bool SwitchTab, bool IsFirst)
        {
            // Set directly and cleared at the end, not saved and restored, so this method is meant
            // to be called from outside the guarded sections.
            eui.euib.InEntryShow = true;

            try
            {
                // On first showing, the stored definition is taken as valid, and a new entry opens
                // on the syntax tab.
                if (IsFirst)
                {
                    // The stored definition is not checked again on first show; validity is
                    // assumed until the next edit runs CheckDefinition.
                    isValidDefinition = true;
                    if (eui.euib.NewThisEntry)
                    {
                        tabControlArithmetic.SelectedIndex = 0;
                    }
                }

                // ClearControls returns an exception instead of throwing, so each tab is cleared
                // and any failure is reported without stopping the others.
                if (entryPart == EntryParts.All)
                {
                    Exception Exc = null;

                    Exc = CompanionTools.ClearControls(tabPageArithmeticSyntax.Controls);
                    if (Exc != null) MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);


                    Exc = CompanionTools.ClearControls(tabPageArithmeticValues.Controls);
                    if (Exc != null) MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);


                    Exc = CompanionTools.ClearControls(tabPageArithmeticOrder.Controls);
                    if (Exc != null) MessageBox.Show(Exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                    // The function buttons are enabled on every call, whatever part is being
                    // shown.
                    buttonAddMany.Enabled = true;
                    buttonCount.Enabled = true;
                    buttonScore.Enabled = true;
                    buttonMin.Enabled = true;
                    buttonMax.Enabled = true;

                switch(entryPart)
                {
                    case EntryParts.All:
                    case EntryParts.ArithmeticSyntax:
                    case EntryParts.ArithmeticAndText:
                        buttonArithmeticDef.Enabled = true;
                        // The image comes from the stored status, without running the check again.
                        if (eui.euib.Dac != null && eui.euib.Dac.DefinitionStatus == DefStatus.Fixup)
                        {
                            buttonArithmeticDef.ImageIndex = 1;
                        }
                        else
                        {
                            buttonArithmeticDef.ImageIndex = 0;
                        }
                        labelArithmeticDefinition.Enabled = true;
                        textBoxArithmeticSyntax.Enabled = true;
                        // Writing the syntax box here does not parse it, because of the
                        // InEntryShow guard.
                        textBoxArithmeticSyntax.Text = eui.euib.Dac.ToString();

                        // The list is rebuilt before the buttons, because the buttons read the
                        // list's selected rows.
                        ArithmeticValuesShow();
                        ArithmeticValuesButtons();

                        ArithmeticLevelShowPrepare();
                        break;
                }

                switch(entryPart)
                {
                    case EntryParts.All:
                    case EntryParts.ArithmeticText:
                    case EntryParts.ArithmeticAndText:
                        buttonUndoText.Enabled = true;
                        buttonLock.Enabled = true;
                        labelArithmeticText.Enabled = true;
                        textBoxArithmeticText.Enabled = true;
                        // Written under the guard, so the text is not stored again or announced to
                        // listeners.
                        textBoxArithmeticText.Text = eui.euib.DefinitionText;
                        break;
                }

                // Writing Checked fires CheckedChanged, which the guard turns away.
                if(entryPart == EntryParts.All || entryPart == EntryParts.UndefinedAsZero)
                {
                    checkBoxUndefinedasZero.Enabled = true;
                    checkBoxUndefinedasZero.Checked = eui.euib.UndefinedAsZero;
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Cleared on every exit, including after an error shown above.
            eui.euib.InEntryShow = false;
        }
        
        /// <summary>
        /// Rebuilds the values list with one row per definition item and restores the selection and
        /// focus by item identity. The tab icon tells a lone function (0) from an expression (1),
        /// and an empty definition also shows 0.
        /// </summary>
        private void ArithmeticValuesShow()
        {
            // Rebuilt inside BeginUpdate and EndUpdate so the list does not redraw for each added
            // row.
            listViewValues.Show();
            listViewValues.BeginUpdate();
            listViewValues.Items.Clear();

            // Set so that selecting rows here does not reach the selection handlers.
            bool hadInEntryShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;

            try
            {
                if (eui.euib.Dac != null && eui.euib.Dac.Count > 0)
                {
                    // The tab icon depends only on the first item: 0 for a function, 1 for
                    // anything else.
                    if (eui.euib.Dac[0].ArithIsFunction)
                    {
                        tabPageArithmeticValues.ImageIndex = 0;
                    }
                    else
                    {
                        tabPageArithmeticValues.ImageIndex = 1;
                    }

                    for (int i = 0; i < eui.euib.Dac.Count; i++)
                    {
                        DefArith dt = eui.euib.Dac[i];
                        ListViewItem lvi = null;

                        if (dt.ArithType == DefArithTypes.Plus)
                        {
                            // Operators use image 22, brackets 23 and constants 21 of the entry
                            // type image list set in Load; entries use their EntryType as the
                            // index.
                            lvi = new ListViewItem(AllTexts.CON_Arithmetic_Plus, 22);
                        }
                        if (dt.ArithType == DefArithTypes.Minus)
                        {
                            lvi = new ListViewItem(AllTexts.CON_Arithmetic_Minus, 22);
                        }
                        if (dt.ArithType == DefArithTypes.Times)
                        {
                            lvi = new ListViewItem(AllTexts.CON_Arithmetic_Times, 22);
                        }
                        if (dt.ArithType == DefArithTypes.Divide)
                        {
                            lvi = new ListViewItem(AllTexts.CON_Arithmetic_Divide, 22);
                        }
                        else if (dt.ArithIsOpen)
                        {
                            lvi = new ListViewItem(AllTexts.CON_Filter_Open, 23);
                        }
                        else if (dt.ArithIsClose)
                        {
                            lvi = new ListViewItem(AllTexts.CON_Filter_Close, 23);
                        }
                        else if (dt.ArithType == DefArithTypes.ConstantValue)
                        {
                            // Constants show their own string form.
                            lvi = new ListViewItem(((DefArithValueConstant) dt).ToString(), 21);
                        }
                        else if (dt.ArithIsSimpleFunction || dt.ArithRefersToEntry)
                        {
                            // Simple functions and entry references are DefArithEntry items, so
                            // the cast holds for both.
                            DefArithEntry dae = (DefArithEntry)dt;

                            Entry ent = null;

                            // Serial names have no row in the entry table, so a made-up entry
                            // supplies the icon.
                            if(General.IsSerialName(dae.EntryName))
                            {
                                ent = pdMain.Pdp.MakeSerialEntry();
                            }
                            else
                            {
                                // LastBase1 is passed back in as a hint for the search and then
                                // stores the 1-based position found. A value of 0 or less means
                                // the name was not found.
                                dae.LastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1(dae.EntryName, dae.LastBase1);
                                if (dae.LastBase1 > 0)
                                {
                                    ent = pdMain.Pdp.Entries[dae.LastBase1 - 1];
                                }
                            }
                            if (ent != null)
                            {
                                // The entry's type gives its icon.
                                lvi = new ListViewItem(dae.ToString(), (int)ent.EntryType);
                            }
                            else
                            {
                                // A name that cannot be found still gets a row, but with no icon.
                                lvi = new ListViewItem(dae.ToString());
                            }
                        }

                        if (lvi != null)
                        {
                            // Selection and focus are matched by reference, so items replaced by
                            // new objects are reselected only through a new dacSelected.
                            if (dacSelected != null && dacSelected.IndexOf(dt) >= 0)
                            {
                                lvi.Selected = true;
                            }
                            if (dacFocused != null && dacFocused.IndexOf(dt) >= 0)
                            {
                                lvi.Focused = true;
                            }
                            listViewValues.Items.Add(lvi);
                        }
                    }
                }
                else
                {
                    tabPageArithmeticValues.ImageIndex = 0;
                }
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Restored rather than cleared, because callers such as EntryUpdateShowArithmetic may
            // already hold the guard.
            eui.euib.InEntryShow = hadInEntryShow;

            listViewValues.EndUpdate();
            // Re-enabled after every rebuild, including after an error.
            listViewValues.Enabled = true;
        }

        /// <summary>
        /// Reads the selected and focused rows back into definition items, relying on row i
        /// matching item i. Both results are null when nothing is selected or focused.
        /// </summary>
        private void ArithmeticValuesGetSelected()
        {
            // Cleared first, so a list with no selection leaves both null, which the edit actions
            // treat as nothing selected.
            dacSelected = null;
            dacFocused = null;

            try
            {
                for (int i = 0; i < listViewValues.Items.Count; i++)
                {
                    if (listViewValues.Items[i].Selected)
                    {
                        if (dacSelected == null)
                        {
                            dacSelected = new DefArithCollection();
                        }
                        // Item i of the list is taken as item i of Dac, in list order, so
                        // dacSelected keeps definition order.
                        dacSelected.Add(eui.euib.Dac[i]);
                    }
                    if (listViewValues.Items[i].Focused)
                    {
                        if (dacFocused == null)
                        {
                            dacFocused = new DefArithCollection();
                        }
                        dacFocused.Add(eui.euib.Dac[i]);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enables the edit controls to match the current selection. InEntryShow is raised because
        /// setting the operator radio buttons fires CheckedChanged, which would otherwise change
        /// the definition.
        /// </summary>
        private void ArithmeticValuesButtons()
        {
            // Saved and restored, so calling this from a guarded fill keeps the guard raised
            // afterwards.
            bool hadInEntryShow = eui.euib.InEntryShow;
            eui.euib.InEntryShow = true;

            try
            {
                // Insert and constant are always available, because with nothing selected they
                // append.
                buttonInsert.Enabled = true;
                buttonConstant.Enabled = true;

                // Inserting before needs both a definition and a selected row to insert in front
                // of.
                if(eui.euib.Dac.Count > 0 && listViewValues.SelectedItems.Count > 0)
                {
                    buttonInsertBefore.Enabled = true;
                    buttonConstantBefore.Enabled = true;
                }
                else
                {
                    buttonInsertBefore.Enabled = false;
                    buttonConstantBefore.Enabled = false;
                }

                bool isPlus = false;
                bool isMinus = false;
                bool isTimes = false;
                bool isDivide = false;

                bool isService = false;
                bool isValue = false;
                bool isFlip = false;

                bool isFirst = false;
                bool isSecond = false;
 
                bool isIn = false;

                // Counts of selected entry references and constants, which decide edit, constant
                // and delete.
                int nVar = 0;
                int nVal = 0;
                // The value -2 marks "no selected row seen yet".
                int firstSel = -2;
                int prevSel = -2;
                int nFiltOpen = 0;

                // Value of the last selected constant, shown in the constant box when it is the
                // only one.
                double nDblFirst = 0;

                // Used to stop brackets going around the whole definition.
                bool allSelected = eui.euib.Dac.Count == listViewValues.SelectedIndices.Count;

                foreach(int i in listViewValues.SelectedIndices)
                {
                    DefArith dt = eui.euib.Dac[i];

                    // The first selected row starts the contiguity check and records whether the
                    // run begins with an opening bracket or a value.
                    if (firstSel == -2)
                    {
                        firstSel = i;
                        isValue = true;
                        isFirst = dt.ArithIsOpen;
                        isIn = dt.ArithIsValue;
                    }
                    // isValue ends up true only when the selected rows are contiguous.
                    if (prevSel != -2)
                    {
                        if (i != prevSel + 1)
                        {
                            isValue = false;
                        }
                    }
                    prevSel = i;
                    // isSecond and isService keep the state of the last selected row. isFirst and
                    // isIn hold the state of the first.
                    isSecond = dt.ArithIsClose;
                    isService = dt.ArithIsValue;

                    if (dt.ArithRefersToEntry)
                    {
                        nVar++;
                    }
                    else if (dt.ArithIsConstant)
                    {
                        nVal++;
                        // With several constants selected, the last one's value is kept; it is
                        // shown only when exactly one is selected.
                        nDblFirst = ((DefArithValueConstant)dt).ArithConstant.DoubleValue;
                    }
                    else if (dt.ArithIsOpen)
                    {
                        // nFiltOpen tracks bracket depth inside the selection: 0 at the end means
                        // the brackets are balanced.
                        nFiltOpen++;
                    }
                    else if (dt.ArithIsClose)
                    {
                        nFiltOpen--;
                    }
                    else if (dt.ArithIsOperator)
                    {
                        if (dt.ArithType == DefArithTypes.Plus)
                        {
                            isPlus = true;
                        }
                        else if (dt.ArithType == DefArithTypes.Minus)
                        {
                            isMinus = true;
                        }
                        else if (dt.ArithType == DefArithTypes.Times)
                        {
                            isTimes = true;
                        }
                        else if (dt.ArithType == DefArithTypes.Divide)
                        {
                            isDivide = true;
                        }
                        // isFlip notes an operator outside any bracket in the selection. This is
                        // what separates "a + b" (brackets can be added) from "(a + b)" (brackets
                        // can be removed).
                        if (nFiltOpen == 0)
                        {
                            isFlip = true;
                        }
                    }
                }

                // Edit works on exactly one entry, with no constant in the selection.
                if (nVar == 1 && nVal == 0)
                {
                    // Edit replaces one entry, so it is offered only when exactly one entry and no
                    // constant are selected.
                    buttonEdit.Enabled = true;
                }
                else
                {
                    buttonEdit.Enabled = false;
                }

                if (nVar == 0 && nVal == 1)
                {
                    labelConstant.Enabled = true;
                    // Skipped while a constant is being typed, so that the box is not rewritten in
                    // the middle of an edit.
                    if(!preserveConstant)
                    {
                        textBoxConstant.ResetBackColor();
                        MRdouble vce = new MRdouble(nDblFirst);
                        // The box shows the stored value in MRdouble's own string form.
                        textBoxConstant.Text = vce.ToString();
                    }
                    textBoxConstant.Enabled = true;
                }
                else
                {
                    // Any other selection clears and disables the box, so typing cannot reach a
                    // constant.
                    labelConstant.Enabled = false;
                    textBoxConstant.ResetBackColor();
                    textBoxConstant.Text = "";
                    textBoxConstant.Enabled = false;
                }

                if (nVar >= 1 || nVal >= 1)
                {
                    // Deletion needs at least one entry or constant; a selection of only operators
                    // or brackets cannot be deleted.
                    buttonDelete.Enabled = true;
                }
                else
                {
                    buttonDelete.Enabled = false;
                }

                // Brackets can be added to a contiguous, balanced run that starts with an opening
                // bracket or a value, ends with a closing bracket or a value, contains a top-level
                // operator, and is not the whole definition.
                if (isValue && nFiltOpen == 0 && (isFirst || isIn) && (isSecond || isService) && isFlip && !allSelected)
                {
                    // For example, A + B * C with rows 0 to 2 (A + B) selected: contiguous, starts
                    // and ends with a value, balanced, plus at depth 0, not everything selected,
                    // so Higher is enabled.
                    buttonHigher.Enabled = true;
                }
                else
                {
                    buttonHigher.Enabled = false;
                }

                // Brackets can be removed from a contiguous run that is wrapped in brackets and
                // has no operator outside them.
                if (isValue && nFiltOpen == 0 && isFirst && isSecond && !isFlip)
                {
                    // For example, ( A + B ) * C with rows 0 to 4 selected: starts with an opening
                    // bracket, ends with a closing one, and the plus is at depth 1, so isFlip
                    // stays false and Lower is enabled.
                    buttonLower.Enabled = true;
                }
                else
                {
                    buttonLower.Enabled = false;
                }
                // The priority label is greyed out when neither bracket action applies.
                labelPriority.Enabled = buttonHigher.Enabled || buttonLower.Enabled;

                // Counts how many distinct operator types are selected. For example, plus and
                // minus together give 2, which clears and disables all four radio buttons.
                int nType = 0;
                if(isPlus) nType++;
                if(isMinus) nType++;
                if(isTimes) nType++;
                if(isDivide) nType++;
                // When more than one operator type is selected, no radio button is checked and all
                // of them are disabled. A choice is offered only when the selection holds a single
                // operator type.
                if (nType > 1)
                {
                    isPlus = false;
                    isMinus = false;
                    isTimes = false;
                    isDivide = false;
                }
                if (nType == 1)
                {
                    // Checking one button fires CheckedChanged on all of them, which the guard
                    // above turns away.
                    radioButtonPlus.Checked = isPlus;
                    radioButtonMinus.Checked = isMinus;
                    radioButtonTimes.Checked = isTimes;
                    radioButtonDivide.Checked = isDivide;

                    radioButtonPlus.Enabled = true;
                    radioButtonMinus.Enabled = true;
                    radioButtonTimes.Enabled = true;
                    radioButtonDivide.Enabled = true;
                }
                else
                {
                    radioButtonPlus.Checked = false;
                    radioButtonMinus.Checked = false;
                    radioButtonTimes.Checked = false;
                    radioButtonDivide.Checked = false;

                    radioButtonPlus.Enabled = false;
                    radioButtonMinus.Enabled = false;
                    radioButtonTimes.Enabled = false;
                    radioButtonDivide.Enabled = false;
                }

            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            eui.euib.InEntryShow = hadInEntryShow;
        }

        /// <summary>
        /// Measures the layout for the order drawing. Only definitions with more than one item get
        /// a drawing, and the panel is hidden otherwise.
        /// </summary>
        private void ArithmeticLevelShowPrepare()
        {
            // Read before the size check, and then used for the drawing height and the number of
            // rows painted.
            maxLevelArithmetic = eui.euib.Dac.GetLevels();

            if(eui.euib.Dac != null && eui.euib.Dac.Count > 1)
            {
                // Tab icon 1 marks a drawing on the order tab, and 0 marks none.
                tabPageArithmeticOrder.ImageIndex = 1;
                panelArith.Show();
                panelArith.Enabled = true;
                pictureBoxArithmeticShowLevel.Enabled = true;

                // A temporary graphics object for measuring only, disposed below once all sizes
                // are taken.
                Graphics gr = pictureBoxArithmeticShowLevel.CreateGraphics();

                // The large layout widths keep the text on one line while it is measured.
                reserveForText = gr.MeasureString(eui.euib.Dac.ToStringSpaced(), fontForLogicShow,
                                    10000, StringFormat.GenericDefault);

                reserveForPlusMinus = gr.MeasureString(AllTexts.INF_Arith_PlusMinus, fontForLogicShow,
                                    10000, StringFormat.GenericDefault);

                reserveForTimesDivide = gr.MeasureString(AllTexts.INF_Arith_TimesDivide, fontForLogicShow,
                                    10000, StringFormat.GenericDefault);

                // The width leaves 10 pixels beyond the text, and the panel scrolls when the
                // picture box is larger than it.
                pictureBoxArithmeticShowLevel.Width = (int) reserveForText.Width + 10;
                // Leaves room for the text line and then one 20-pixel row per level, from 0 to
                // maxLevelArithmetic. For example, 3 levels add (2 + 1) * 20 = 60 pixels below the
                // text and the 12-pixel margin.
                pictureBoxArithmeticShowLevel.Height = (int) reserveForText.Height + 4 + 8 + (maxLevelArithmetic + 1) * 20 ;

                // Sized to the current item count; paint reads these arrays for every item of Dac.
                testBegs = new float[eui.euib.Dac.Count];
                testEnds = new float[eui.euib.Dac.Count];

                StringBuilder gathered = new StringBuilder();

                // Each item's start and end x come from measuring the text before it and through
                // it, with items joined by single spaces. The order drawing uses these positions
                // to place each item where it appears in the spaced text.
                for(int i = 0; i < eui.euib.Dac.Count; i++)
                {
                    // For example, items A, +, B give begin 0 and end width("A") for A, then begin
                    // width("A ") and end width("A +") for the plus, and so on.
                    testBegs[i] = gr.MeasureString(gathered.ToString(), fontForLogicShow,
                        20000, StringFormat.GenericDefault).Width;

                    gathered.Append(eui.euib.Dac[i].ToString());

                    testEnds[i] = gr.MeasureString(gathered.ToString(), fontForLogicShow,
                        20000, StringFormat.GenericDefault).Width;

                    gathered.Append(" ");
                }

                gr.Dispose();

                // Repaints the panel and the picture box so the new positions are drawn.
                panelArith.Refresh();
            }
            else
            {
                // A definition with one item or none has no order to show.
                tabPageArithmeticOrder.ImageIndex = 0;
                panelArith.Hide();
            }
        }
        /// <summary>
        /// Draws the definition text, then one row per level, starting with the highest level
        /// nearest the text. Each row underlines the values at that level and all items deeper than
        /// it. Operators at that level are marked with a plus-minus or times-divide box centred on
        /// them.
        /// </summary>
        private void ArithmeticLevelShow(Graphics graphicsLevel)
        {
            // No entry means there is nothing to draw.
            if (eui.euib.EntryShowing == null) return;

            if(eui.euib.Dac != null)
            {
                // Brushes and the pen are made on each paint and disposed at its end.
                SolidBrush sbText = new SolidBrush(Color.Black);
                SolidBrush sbPlusMinus = new SolidBrush(Color.LightGreen);
                SolidBrush sbTimesDivide = new SolidBrush(Color.LightSalmon);
                Pen penBlack = new Pen(sbText, 2);

                try
                {
                    for(int i = 0; i < eui.euib.Dac.Count; i++)
                    {
                        DefArith dt = eui.euib.Dac[i];

                        // The definition text runs along the top, with each item at its measured
                        // x.
                        graphicsLevel.DrawString(dt.ToString(), fontForLogicShow,
                            sbText, testBegs[i], 0.0F, StringFormat.GenericDefault);                    
                    }

                    for(int h = maxLevelArithmetic; h >= 0; h--)
                    {
                        // For example, a text height of 16 with maxLevelArithmetic 2 places the
                        // rows at 24 for level 2, 44 for level 1 and 64 for level 0.
                        float heightMove = reserveForText.Height + 8 + (maxLevelArithmetic - h) * 20;

                        for(int i = 0; i < eui.euib.Dac.Count; i++)
                        {
                            DefArith dt = eui.euib.Dac[i];
 
                            // Deeper items are underlined on every shallower row, so the nesting
                            // shows as stacked lines.
                            if (dt.OrderLevel > h)
                            {
                                graphicsLevel.DrawLine(penBlack, testBegs[i], heightMove, testEnds[i], heightMove);
                            }
                            else if(dt.OrderLevel  == h && !dt.ArithIsOperator && !dt.ArithIsOpen && !dt.ArithIsClose)
                            {
                                graphicsLevel.DrawLine(penBlack, testBegs[i], heightMove, testEnds[i], heightMove);
                            }
                        }

                        for(int i = 0; i < eui.euib.Dac.Count; i++)
                        {
                            DefArith dt = eui.euib.Dac[i];
                            if(dt.OrderLevel == h && dt.ArithIsOperator)
                            {

                                float yPlace = heightMove;
                                // Markers are centred on the middle of the operator's text span.
                                float xPlace = (testBegs[i] + testEnds[i]) / 2;

                                // ArithTypeMerged folds minus into plus and divide into times, so
                                // only two marker kinds are drawn.
                                if (dt.ArithTypeMerged == DefArithTypes.Plus)
                                {
                                    yPlace -= reserveForPlusMinus.Height / 2;
                                    xPlace -= reserveForPlusMinus.Width / 2;
                                    graphicsLevel.FillRectangle(sbPlusMinus, xPlace, yPlace, 
                                        reserveForPlusMinus.Width, reserveForPlusMinus.Height);
                                    graphicsLevel.DrawString(AllTexts.INF_Arith_PlusMinus,
                                        fontForLogicShow, sbText, xPlace, yPlace);
                                }
                                if (dt.ArithTypeMerged == DefArithTypes.Times)
                                {
                                    yPlace -= reserveForTimesDivide.Height / 2;
                                    xPlace -= reserveForTimesDivide.Width / 2;
                                    graphicsLevel.FillRectangle(sbTimesDivide, xPlace, yPlace, 
                                        reserveForTimesDivide.Width, reserveForTimesDivide.Height);
                                    graphicsLevel.DrawString(AllTexts.INF_Arith_TimesDivide,
                                        fontForLogicShow, sbText, xPlace, yPlace);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                penBlack.Dispose();
                sbText.Dispose();
                sbPlusMinus.Dispose();
                sbTimesDivide.Dispose();
            }
        }
        /// <summary>
        /// Restores the definition after an undo. When the syntax was undone, it is parsed again
        /// from the stored text and checked, and a clone is saved back to the entry. Otherwise the
        /// stored collection is cloned, so edits here do not change the entry's copy.
        /// </summary>
        internal void EntryUpdateUndoArithmetic(EntryParts entryPart)
        {
            // The shown entry is taken as a VariableEntry, whose stored syntax, collection and
            // text are restored from.
            VariableEntry ve = (VariableEntry)eui.euib.EntryShowing;

            if (entryPart == EntryParts.ArithmeticSyntax || entryPart == EntryParts.ArithmeticAndText)
            {
                // The stored syntax text is parsed again and fully checked, so the validity and
                // the button image match the undone definition.
                eui.euib.Dac = new DefArithCollection(ve.DefinitionArithSyntax);
                CheckDefinition(eui.euib.Dac, true);
                // The entry keeps its own clone, so later edits of Dac do not change it.
                ve.dac = eui.euib.Dac.Clone();
            }
            else
            {
                // Cloning leaves the entry's stored collection untouched by edits made here.
                eui.euib.Dac = ve.dac.Clone();
            }

            // The readable text always follows the undo, whatever part was undone.
            eui.euib.DefinitionText = ve.Text;

            // IsFirst false keeps the validity found by the check, instead of forcing it true.
            EntryUpdateShowArithmetic(entryPart, true, false);

            // Marks the undo as applied.
            eui.euib.DefinitionUndoDone = false;
        }

        /// <summary>
        /// Select and Focus both put the caret into the syntax box, ready for typing.
        /// </summary>
        internal void SetFocusToDefinition()
        {
            textBoxArithmeticSyntax.Select();
            textBoxArithmeticSyntax.Focus();
        }

        /// <summary>
        /// Returns true, meaning the caller should not go on, when the definition is invalid and
        /// the user does not confirm. The default answer is No.
        /// </summary>
        internal bool IsDefinitionFaulty()
        {
            // A valid definition never asks; an invalid one asks, and only a Yes lets the caller
            // go on.
            if (!isValidDefinition)
            {
                if (MessageBox.Show(AllTexts.QUE_Arith_Faulty, AllTexts.INF_Banner_Question,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lays out the two text boxes so they split the syntax tab's height between them. The text
        /// box, its label and the undo button follow the syntax box, and the lock button stays
        /// buttonGap below the undo button.
        /// </summary>
        private void ResizeDefinition()
        {
            try
            {
                // No layout while the owner is minimized.
                if (eui.formOwner.WindowState == FormWindowState.Minimized) return;

                // All positions are read first and written back together after the new height is
                // known.
                int hHow = tabPageArithmeticSyntax.Height;
                Point pNew = textBoxArithmeticSyntax.Location;
                Point prNew = textBoxArithmeticText.Location;
                Point plrt = labelArithmeticText.Location;
                Point pNewbut = buttonUndoText.Location;
                Point pNewButLock = buttonLock.Location;

                // Each box gets half of the height below the syntax box's top, less an 8-pixel
                // gap. For example, a tab height of 300 with the box at Y 20 gives h = (280 / 2) -
                // 8 = 132, and the second row then starts at 20 + 132 + 8 = 160.
                int h = ((hHow - pNew.Y) / 2) - 8;

                textBoxArithmeticSyntax.Height = h;
                textBoxArithmeticText.Height = h;

                // The second row starts one gap below the syntax box.
                int v = pNew.Y + h + 8;

                prNew.Y = v;
                plrt.Y = v;
                pNewbut.Y = v;
                // Uses the gap measured in Load, so the lock button keeps its designer distance
                // below the undo button.
                pNewButLock.Y = v + buttonGap;

                textBoxArithmeticText.Location = prNew;
                labelArithmeticText.Location = plrt;
                buttonUndoText.Location = pNewbut;

                // buttonGap is still 0 until Load has measured it, and in that case the lock
                // button keeps its designer position.
                if (buttonGap == 0) return;

                buttonLock.Location = pNewButLock;
            }
            catch
            {
                // Layout errors are ignored and leave the controls where they were.
                return;
            }
        }

    }
}
