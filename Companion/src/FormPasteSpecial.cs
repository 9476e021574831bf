/*
 * Runs a dialog that pastes entries from a clipboard project into the main project, after letting
 * the user rename pasted entries whose names clash and retarget the names those entries refer to.
 * On load, MakeLists fills one ChangeInfoCollection. Its first numberOfEntries items describe the
 * pasted entries and the remaining items describe referenced names. ChangesList then splits that
 * collection across two list views and tags each row with its 1-based position. Selection
 * handlers, arrow buttons, text boxes and block-replace buttons all edit that shared collection
 * through toBeChangedBase1, and the inShow flag stops handlers from reacting to changes the code
 * itself makes. The Paste button checks names for clashes, renames and relocates the clipboard
 * entries, inserts them at the highlighted position, rebuilds them and extends data locations
 * before closing.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Program
{
    public class FormPasteSpecial : System.Windows.Forms.Form
    {
        /// <summary>
        /// Main application object; supplies settings, fonts, the entry-type image list, the
        /// highlighted entry, the number check for block replace and the help provider.
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// Project receiving the paste; its entries are searched for clashing and referenced names,
        /// and the pasted entries are inserted into it.
        /// </summary>
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// Project holding the entries being pasted; its entries are renamed and their data
        /// locations changed in place before they are added to pdMain.
        /// </summary>
        private readonly ProjectDistinct pdClip;
        /// <summary>
        /// When true the entries go in before the highlighted entry; when false the insert position
        /// is moved one row later.
        /// </summary>
        private readonly bool ifBefore;
        /// <summary>
        /// Re-entrancy guard, set while the code itself changes selections or text so the event
        /// handlers ignore the events this causes. Helper methods that set it save and restore the
        /// previous value, while the event handlers reset it to false when done.
        /// </summary>
        private bool inShow;
        /// <summary>
        /// 1-based entry highlighted in the main window when the dialog loaded; 0 or less, or a
        /// position past the end, makes the paste append.
        /// </summary>
        private int pasteWhereBase1;
        /// <summary>
        /// Block-replace settings for entry names, created on first use and kept for any later
        /// block replace in this dialog.
        /// </summary>
        private BlockReplaceInfo bri;
        /// <summary>
        /// Block-replace settings for reference names, kept separately from bri so the two kinds of
        /// replace do not share a search.
        /// </summary>
        private BlockReplaceInfo briRef;
        /// <summary>
        /// All renames in one list: items 1 to numberOfEntries are pasted entries, and the rest are
        /// names those entries refer to. MakeLists builds it, the rename methods edit it in place,
        /// and EntryDoRename applies it at paste time.
        /// </summary>
        private ChangeInfoCollection cic;
        /// <summary>
        /// 1-based position in cic of the item shown in the edit area, with 0 meaning none. Values
        /// up to numberOfEntries point into the entry list and higher values point into the
        /// reference list.
        /// </summary>
        private int toBeChangedBase1;
        /// <summary>
        /// Size of the entry part of cic. It can be lower than the clipboard's entry count, because
        /// an All-type entry whose name is already listed gets no item.
        /// </summary>
        private int numberOfEntries;
        private System.ComponentModel.IContainer components;
        private HelpProvider helpProviderCompanion;
        private ImageList imageListPaste;
        private Panel panelPasteRight;
        private Splitter splitterPaste;
        private Panel panelPasteLeft;
        private TextBox textBoxNameNew;
        private Label labelProgram;
        private PictureBox pictureBoxProgram;
        private Label labelDup;
        private PictureBox pictureBoxDup;
        private Label label1;
        private Label labelNameOld;
        private ListView listViewChanges;
        private ColumnHeader columnNameOld;
        private ColumnHeader columnNameNew;
        private TextBox textBoxNameNewRef;
        private Label labelNameOldRef;
        private Label labelRef;
        private Label label2;
        private ListView listViewReferences;
        private ColumnHeader columnHeaderOldRef;
        private ColumnHeader columnHeaderNewRef;
        private Button buttonCancel;
        private Button buttonPaste;
        private Button buttonRefUp;
        private Button buttonRefDown;
        private Button buttonDown;
        private Button buttonUp;
        private CheckBox checkBoxLocations;
        private NumericUpDown numericUpDownLocations;
        private Button buttonBlock;
        private Button buttonRefBlock;
        private Button buttonRemoveRef;
        private RadioButton radioButtonAdd;
        private RadioButton radioButtonStart;
        private PictureBox pictureBoxRef;

        /// <summary>
        /// InitializeComponent must run first because it creates the controls the font is applied
        /// to. The lists are filled later in the Load handler.
        /// </summary>
        public FormPasteSpecial(Companion mainClassIn, ProjectDistinct pdMainIn, ProjectDistinct pdClipIn, bool ifBeforeIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            pdClip = pdClipIn;
            ifBefore = ifBeforeIn;
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Designer-built layout: two panels divided by a splitter, with texts, sizes and help
        /// keywords loaded from the form's resources, and each control event wired to a handler
        /// below. Both list views take state icons from imageListPaste. Paste and Cancel serve as
        /// the form's accept and cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPasteSpecial));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.panelPasteRight = new System.Windows.Forms.Panel();
            this.radioButtonAdd = new System.Windows.Forms.RadioButton();
            this.radioButtonStart = new System.Windows.Forms.RadioButton();
            this.buttonRemoveRef = new System.Windows.Forms.Button();
            this.buttonRefBlock = new System.Windows.Forms.Button();
            this.numericUpDownLocations = new System.Windows.Forms.NumericUpDown();
            this.checkBoxLocations = new System.Windows.Forms.CheckBox();
            this.buttonRefDown = new System.Windows.Forms.Button();
            this.imageListPaste = new System.Windows.Forms.ImageList(this.components);
            this.buttonRefUp = new System.Windows.Forms.Button();
            this.pictureBoxRef = new System.Windows.Forms.PictureBox();
            this.textBoxNameNewRef = new System.Windows.Forms.TextBox();
            this.labelNameOldRef = new System.Windows.Forms.Label();
            this.labelRef = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listViewReferences = new System.Windows.Forms.ListView();
            this.columnHeaderOldRef = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderNewRef = new System.Windows.Forms.ColumnHeader();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonPaste = new System.Windows.Forms.Button();
            this.panelPasteLeft = new System.Windows.Forms.Panel();
            this.buttonBlock = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.textBoxNameNew = new System.Windows.Forms.TextBox();
            this.labelProgram = new System.Windows.Forms.Label();
            this.pictureBoxProgram = new System.Windows.Forms.PictureBox();
            this.labelDup = new System.Windows.Forms.Label();
            this.pictureBoxDup = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelNameOld = new System.Windows.Forms.Label();
            this.listViewChanges = new System.Windows.Forms.ListView();
            this.columnNameOld = new System.Windows.Forms.ColumnHeader();
            this.columnNameNew = new System.Windows.Forms.ColumnHeader();
            this.splitterPaste = new System.Windows.Forms.Splitter();
            this.panelPasteRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLocations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRef)).BeginInit();
            this.panelPasteLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDup)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // panelPasteRight
            // 
            this.panelPasteRight.Controls.Add(this.radioButtonAdd);
            this.panelPasteRight.Controls.Add(this.radioButtonStart);
            this.panelPasteRight.Controls.Add(this.buttonRemoveRef);
            this.panelPasteRight.Controls.Add(this.buttonRefBlock);
            this.panelPasteRight.Controls.Add(this.numericUpDownLocations);
            this.panelPasteRight.Controls.Add(this.checkBoxLocations);
            this.panelPasteRight.Controls.Add(this.buttonRefDown);
            this.panelPasteRight.Controls.Add(this.buttonRefUp);
            this.panelPasteRight.Controls.Add(this.pictureBoxRef);
            this.panelPasteRight.Controls.Add(this.textBoxNameNewRef);
            this.panelPasteRight.Controls.Add(this.labelNameOldRef);
            this.panelPasteRight.Controls.Add(this.labelRef);
            this.panelPasteRight.Controls.Add(this.label2);
            this.panelPasteRight.Controls.Add(this.listViewReferences);
            this.panelPasteRight.Controls.Add(this.buttonCancel);
            this.panelPasteRight.Controls.Add(this.buttonPaste);
            resources.ApplyResources(this.panelPasteRight, "panelPasteRight");
            this.helpProviderCompanion.SetHelpKeyword(this.panelPasteRight, resources.GetString("panelPasteRight.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelPasteRight, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelPasteRight.HelpNavigator"))));
            this.panelPasteRight.Name = "panelPasteRight";
            this.helpProviderCompanion.SetShowHelp(this.panelPasteRight, ((bool)(resources.GetObject("panelPasteRight.ShowHelp"))));
            // 
            // radioButtonAdd
            // 
            resources.ApplyResources(this.radioButtonAdd, "radioButtonAdd");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAdd, resources.GetString("radioButtonAdd.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAdd.HelpNavigator"))));
            this.radioButtonAdd.Name = "radioButtonAdd";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAdd, ((bool)(resources.GetObject("radioButtonAdd.ShowHelp"))));
            this.radioButtonAdd.UseVisualStyleBackColor = true;
            this.radioButtonAdd.CheckedChanged += new System.EventHandler(this.radioButtonAdd_CheckedChanged);
            // 
            // radioButtonStart
            // 
            resources.ApplyResources(this.radioButtonStart, "radioButtonStart");
            this.radioButtonStart.Checked = true;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonStart, resources.GetString("radioButtonStart.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonStart.HelpNavigator"))));
            this.radioButtonStart.Name = "radioButtonStart";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonStart, ((bool)(resources.GetObject("radioButtonStart.ShowHelp"))));
            this.radioButtonStart.TabStop = true;
            this.radioButtonStart.UseVisualStyleBackColor = true;
            this.radioButtonStart.CheckedChanged += new System.EventHandler(this.radioButtonStart_CheckedChanged);
            // 
            // buttonRemoveRef
            // 
            resources.ApplyResources(this.buttonRemoveRef, "buttonRemoveRef");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRemoveRef, resources.GetString("buttonRemoveRef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRemoveRef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRemoveRef.HelpNavigator"))));
            this.buttonRemoveRef.Name = "buttonRemoveRef";
            this.helpProviderCompanion.SetShowHelp(this.buttonRemoveRef, ((bool)(resources.GetObject("buttonRemoveRef.ShowHelp"))));
            this.buttonRemoveRef.Click += new System.EventHandler(this.buttonRemoveRef_Click);
            // 
            // buttonRefBlock
            // 
            resources.ApplyResources(this.buttonRefBlock, "buttonRefBlock");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRefBlock, resources.GetString("buttonRefBlock.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRefBlock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRefBlock.HelpNavigator"))));
            this.buttonRefBlock.Name = "buttonRefBlock";
            this.helpProviderCompanion.SetShowHelp(this.buttonRefBlock, ((bool)(resources.GetObject("buttonRefBlock.ShowHelp"))));
            this.buttonRefBlock.Click += new System.EventHandler(this.buttonRefBlock_Click);
            // 
            // numericUpDownLocations
            // 
            resources.ApplyResources(this.numericUpDownLocations, "numericUpDownLocations");
            this.numericUpDownLocations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helpProviderCompanion.SetHelpKeyword(this.numericUpDownLocations, resources.GetString("numericUpDownLocations.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.numericUpDownLocations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numericUpDownLocations.HelpNavigator"))));
            this.numericUpDownLocations.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownLocations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLocations.Name = "numericUpDownLocations";
            this.helpProviderCompanion.SetShowHelp(this.numericUpDownLocations, ((bool)(resources.GetObject("numericUpDownLocations.ShowHelp"))));
            this.numericUpDownLocations.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxLocations
            // 
            resources.ApplyResources(this.checkBoxLocations, "checkBoxLocations");
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxLocations, resources.GetString("checkBoxLocations.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxLocations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxLocations.HelpNavigator"))));
            this.checkBoxLocations.Name = "checkBoxLocations";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxLocations, ((bool)(resources.GetObject("checkBoxLocations.ShowHelp"))));
            this.checkBoxLocations.CheckedChanged += new System.EventHandler(this.checkBoxLocations_CheckedChanged);
            // 
            // buttonRefDown
            // 
            resources.ApplyResources(this.buttonRefDown, "buttonRefDown");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRefDown, resources.GetString("buttonRefDown.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRefDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRefDown.HelpNavigator"))));
            this.buttonRefDown.ImageList = this.imageListPaste;
            this.buttonRefDown.Name = "buttonRefDown";
            this.helpProviderCompanion.SetShowHelp(this.buttonRefDown, ((bool)(resources.GetObject("buttonRefDown.ShowHelp"))));
            this.buttonRefDown.Click += new System.EventHandler(this.buttonRefDown_Click);
            // 
            // imageListPaste
            // 
            this.imageListPaste.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPaste.ImageStream")));
            this.imageListPaste.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPaste.Images.SetKeyName(0, "");
            this.imageListPaste.Images.SetKeyName(1, "");
            this.imageListPaste.Images.SetKeyName(2, "");
            this.imageListPaste.Images.SetKeyName(3, "");
            this.imageListPaste.Images.SetKeyName(4, "");
            this.imageListPaste.Images.SetKeyName(5, "");
            this.imageListPaste.Images.SetKeyName(6, "");
            this.imageListPaste.Images.SetKeyName(7, "");
            this.imageListPaste.Images.SetKeyName(8, "");
            // 
            // buttonRefUp
            // 
            resources.ApplyResources(this.buttonRefUp, "buttonRefUp");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRefUp, resources.GetString("buttonRefUp.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRefUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRefUp.HelpNavigator"))));
            this.buttonRefUp.ImageList = this.imageListPaste;
            this.buttonRefUp.Name = "buttonRefUp";
            this.helpProviderCompanion.SetShowHelp(this.buttonRefUp, ((bool)(resources.GetObject("buttonRefUp.ShowHelp"))));
            this.buttonRefUp.Click += new System.EventHandler(this.buttonRefUp_Click);
            // 
            // pictureBoxRef
            // 
            resources.ApplyResources(this.pictureBoxRef, "pictureBoxRef");
            this.helpProviderCompanion.SetHelpKeyword(this.pictureBoxRef, resources.GetString("pictureBoxRef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.pictureBoxRef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBoxRef.HelpNavigator"))));
            this.pictureBoxRef.Name = "pictureBoxRef";
            this.helpProviderCompanion.SetShowHelp(this.pictureBoxRef, ((bool)(resources.GetObject("pictureBoxRef.ShowHelp"))));
            this.pictureBoxRef.TabStop = false;
            // 
            // textBoxNameNewRef
            // 
            resources.ApplyResources(this.textBoxNameNewRef, "textBoxNameNewRef");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxNameNewRef, resources.GetString("textBoxNameNewRef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxNameNewRef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNameNewRef.HelpNavigator"))));
            this.textBoxNameNewRef.HideSelection = false;
            this.textBoxNameNewRef.Name = "textBoxNameNewRef";
            this.helpProviderCompanion.SetShowHelp(this.textBoxNameNewRef, ((bool)(resources.GetObject("textBoxNameNewRef.ShowHelp"))));
            this.textBoxNameNewRef.TextChanged += new System.EventHandler(this.textBoxNameNewRef_TextChanged);
            // 
            // labelNameOldRef
            // 
            resources.ApplyResources(this.labelNameOldRef, "labelNameOldRef");
            this.labelNameOldRef.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelNameOldRef, resources.GetString("labelNameOldRef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelNameOldRef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNameOldRef.HelpNavigator"))));
            this.labelNameOldRef.Name = "labelNameOldRef";
            this.helpProviderCompanion.SetShowHelp(this.labelNameOldRef, ((bool)(resources.GetObject("labelNameOldRef.ShowHelp"))));
            // 
            // labelRef
            // 
            resources.ApplyResources(this.labelRef, "labelRef");
            this.labelRef.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelRef, resources.GetString("labelRef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelRef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelRef.HelpNavigator"))));
            this.labelRef.Name = "labelRef";
            this.helpProviderCompanion.SetShowHelp(this.labelRef, ((bool)(resources.GetObject("labelRef.ShowHelp"))));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // listViewReferences
            // 
            this.listViewReferences.AllowColumnReorder = true;
            resources.ApplyResources(this.listViewReferences, "listViewReferences");
            this.listViewReferences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderOldRef,
            this.columnHeaderNewRef});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewReferences, resources.GetString("listViewReferences.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewReferences, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewReferences.HelpNavigator"))));
            this.listViewReferences.HideSelection = false;
            this.listViewReferences.MultiSelect = false;
            this.listViewReferences.Name = "listViewReferences";
            this.helpProviderCompanion.SetShowHelp(this.listViewReferences, ((bool)(resources.GetObject("listViewReferences.ShowHelp"))));
            this.listViewReferences.StateImageList = this.imageListPaste;
            this.listViewReferences.UseCompatibleStateImageBehavior = false;
            this.listViewReferences.View = System.Windows.Forms.View.Details;
            this.listViewReferences.SelectedIndexChanged += new System.EventHandler(this.listViewReferences_SelectedIndexChanged);
            // 
            // columnHeaderOldRef
            // 
            resources.ApplyResources(this.columnHeaderOldRef, "columnHeaderOldRef");
            // 
            // columnHeaderNewRef
            // 
            resources.ApplyResources(this.columnHeaderNewRef, "columnHeaderNewRef");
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
            // buttonPaste
            // 
            resources.ApplyResources(this.buttonPaste, "buttonPaste");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonPaste, resources.GetString("buttonPaste.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonPaste, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonPaste.HelpNavigator"))));
            this.buttonPaste.Name = "buttonPaste";
            this.helpProviderCompanion.SetShowHelp(this.buttonPaste, ((bool)(resources.GetObject("buttonPaste.ShowHelp"))));
            this.buttonPaste.Click += new System.EventHandler(this.buttonPaste_Click);
            // 
            // panelPasteLeft
            // 
            this.panelPasteLeft.Controls.Add(this.buttonBlock);
            this.panelPasteLeft.Controls.Add(this.buttonDown);
            this.panelPasteLeft.Controls.Add(this.buttonUp);
            this.panelPasteLeft.Controls.Add(this.textBoxNameNew);
            this.panelPasteLeft.Controls.Add(this.labelProgram);
            this.panelPasteLeft.Controls.Add(this.pictureBoxProgram);
            this.panelPasteLeft.Controls.Add(this.labelDup);
            this.panelPasteLeft.Controls.Add(this.pictureBoxDup);
            this.panelPasteLeft.Controls.Add(this.label1);
            this.panelPasteLeft.Controls.Add(this.labelNameOld);
            this.panelPasteLeft.Controls.Add(this.listViewChanges);
            resources.ApplyResources(this.panelPasteLeft, "panelPasteLeft");
            this.helpProviderCompanion.SetHelpKeyword(this.panelPasteLeft, resources.GetString("panelPasteLeft.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelPasteLeft, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelPasteLeft.HelpNavigator"))));
            this.panelPasteLeft.Name = "panelPasteLeft";
            this.helpProviderCompanion.SetShowHelp(this.panelPasteLeft, ((bool)(resources.GetObject("panelPasteLeft.ShowHelp"))));
            // 
            // buttonBlock
            // 
            resources.ApplyResources(this.buttonBlock, "buttonBlock");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonBlock, resources.GetString("buttonBlock.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonBlock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonBlock.HelpNavigator"))));
            this.buttonBlock.Name = "buttonBlock";
            this.helpProviderCompanion.SetShowHelp(this.buttonBlock, ((bool)(resources.GetObject("buttonBlock.ShowHelp"))));
            this.buttonBlock.Click += new System.EventHandler(this.buttonBlock_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
            this.buttonDown.ImageList = this.imageListPaste;
            this.buttonDown.Name = "buttonDown";
            this.helpProviderCompanion.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
            this.buttonUp.ImageList = this.imageListPaste;
            this.buttonUp.Name = "buttonUp";
            this.helpProviderCompanion.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // textBoxNameNew
            // 
            resources.ApplyResources(this.textBoxNameNew, "textBoxNameNew");
            this.helpProviderCompanion.SetHelpKeyword(this.textBoxNameNew, resources.GetString("textBoxNameNew.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.textBoxNameNew, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNameNew.HelpNavigator"))));
            this.textBoxNameNew.HideSelection = false;
            this.textBoxNameNew.Name = "textBoxNameNew";
            this.helpProviderCompanion.SetShowHelp(this.textBoxNameNew, ((bool)(resources.GetObject("textBoxNameNew.ShowHelp"))));
            this.textBoxNameNew.TextChanged += new System.EventHandler(this.textBoxNameNew_TextChanged);
            // 
            // labelProgram
            // 
            resources.ApplyResources(this.labelProgram, "labelProgram");
            this.labelProgram.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelProgram, resources.GetString("labelProgram.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelProgram, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelProgram.HelpNavigator"))));
            this.labelProgram.Name = "labelProgram";
            this.helpProviderCompanion.SetShowHelp(this.labelProgram, ((bool)(resources.GetObject("labelProgram.ShowHelp"))));
            // 
            // pictureBoxProgram
            // 
            resources.ApplyResources(this.pictureBoxProgram, "pictureBoxProgram");
            this.helpProviderCompanion.SetHelpKeyword(this.pictureBoxProgram, resources.GetString("pictureBoxProgram.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.pictureBoxProgram, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBoxProgram.HelpNavigator"))));
            this.pictureBoxProgram.Name = "pictureBoxProgram";
            this.helpProviderCompanion.SetShowHelp(this.pictureBoxProgram, ((bool)(resources.GetObject("pictureBoxProgram.ShowHelp"))));
            this.pictureBoxProgram.TabStop = false;
            // 
            // labelDup
            // 
            resources.ApplyResources(this.labelDup, "labelDup");
            this.labelDup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelDup, resources.GetString("labelDup.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelDup, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDup.HelpNavigator"))));
            this.labelDup.Name = "labelDup";
            this.helpProviderCompanion.SetShowHelp(this.labelDup, ((bool)(resources.GetObject("labelDup.ShowHelp"))));
            // 
            // pictureBoxDup
            // 
            resources.ApplyResources(this.pictureBoxDup, "pictureBoxDup");
            this.helpProviderCompanion.SetHelpKeyword(this.pictureBoxDup, resources.GetString("pictureBoxDup.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.pictureBoxDup, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pictureBoxDup.HelpNavigator"))));
            this.pictureBoxDup.Name = "pictureBoxDup";
            this.helpProviderCompanion.SetShowHelp(this.pictureBoxDup, ((bool)(resources.GetObject("pictureBoxDup.ShowHelp"))));
            this.pictureBoxDup.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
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
            this.listViewChanges.StateImageList = this.imageListPaste;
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
            // splitterPaste
            // 
            this.splitterPaste.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.splitterPaste, "splitterPaste");
            this.helpProviderCompanion.SetHelpKeyword(this.splitterPaste, resources.GetString("splitterPaste.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.splitterPaste, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitterPaste.HelpNavigator"))));
            this.splitterPaste.Name = "splitterPaste";
            this.helpProviderCompanion.SetShowHelp(this.splitterPaste, ((bool)(resources.GetObject("splitterPaste.ShowHelp"))));
            this.splitterPaste.TabStop = false;
            // 
            // FormPasteSpecial
            // 
            this.AcceptButton = this.buttonPaste;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelPasteLeft);
            this.Controls.Add(this.splitterPaste);
            this.Controls.Add(this.panelPasteRight);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "FormPasteSpecial";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormPasteSpecial_Load);
            this.panelPasteRight.ResumeLayout(false);
            this.panelPasteRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLocations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRef)).EndInit();
            this.panelPasteLeft.ResumeLayout(false);
            this.panelPasteLeft.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDup)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the designer's component container, which owns imageListPaste, before the base
        /// form is cleaned up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the main project's list fonts and entry-type icons, then reads the paste
        /// position from the main window. The location checkbox only shows when the project treats
        /// data locations. The number box defaults to one past the last used location, for example
        /// 41 when 40 is the last used.
        /// </summary>
        private void FormPasteSpecial_Load(object sender, EventArgs e)
        {
            listViewChanges.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewReferences.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            listViewChanges.SmallImageList = mainClass.imageListEntryType;
            listViewReferences.SmallImageList = mainClass.imageListEntryType;
            pasteWhereBase1 = mainClass.GetHighlightedEntryBase1();
            checkBoxLocations.Visible = pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.None;
            numericUpDownLocations.Value = (decimal)(pdMain.Pdp.LocationLastUsed() + 1);
            // cic must exist before ChangesList reads it. ChangesList selects the first row, which
            // fires the selection handler and fills the edit area.
            MakeLists();
            ChangesList();
            // Forces upper-case typing in both name boxes when the project keeps names in upper
            // case; block replace upper-cases its results for the same setting.
            if (pdMain.Pdp.NamesUpper)
            {
                textBoxNameNew.CharacterCasing = CharacterCasing.Upper;
                textBoxNameNewRef.CharacterCasing = CharacterCasing.Upper;
            }
            // Refills the edit area for the current target without moving focus into the name box.
            ShowChangeArea(false);
        }

        /// <summary>
        /// Keeps the Start/Add choice and the number box in step with the checkbox. If neither
        /// radio button is checked, checking the box selects Start so that the number has a
        /// meaning.
        /// </summary>
        private void checkBoxLocations_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLocations.Checked && !radioButtonStart.Checked && !radioButtonAdd.Checked)
            {
                radioButtonStart.Checked = true;
            }
            radioButtonStart.Visible = checkBoxLocations.Checked;
            radioButtonAdd.Visible = checkBoxLocations.Checked;
            numericUpDownLocations.Visible = checkBoxLocations.Checked && (radioButtonStart.Checked || radioButtonAdd.Checked);
        }

        /// <summary>
        /// In Start mode the number is the first data location to use, so it must be at least 1 and
        /// resets to one past the last used location. Minimum is raised before Value is set, so a
        /// negative value left over from Add mode is clamped up instead of rejected.
        /// </summary>
        private void radioButtonStart_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonStart.Checked)
            {
                numericUpDownLocations.Minimum = 1;
                numericUpDownLocations.Value = (decimal)(pdMain.Pdp.LocationLastUsed() + 1);
            }
            numericUpDownLocations.Visible = (checkBoxLocations.Checked && (radioButtonStart.Checked || radioButtonAdd.Checked));
        }

        /// <summary>
        /// In Add mode the number is an offset applied to the pasted locations, so it may be
        /// negative and resets to 0. Minimum is lowered first because 0 is below the Start-mode
        /// minimum of 1, and setting it earlier would throw.
        /// </summary>
        private void radioButtonAdd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonAdd.Checked)
            {
                numericUpDownLocations.Minimum = -1000000;
                numericUpDownLocations.Value = 0;
            }
            numericUpDownLocations.Visible = (checkBoxLocations.Checked && (radioButtonStart.Checked || radioButtonAdd.Checked));
        }

        /// <summary>
        /// Runs in stages, each in its own try block: check names, rename and insert, rebuild the
        /// pasted entries, then extend data locations. Every stage after the check changes the
        /// projects, so a failure in a later stage leaves the earlier changes in place.
        /// </summary>
        private void buttonPaste_Click(object sender, EventArgs e)
        {
            // Test first
            try
            {
                StringBuilder sbDup = new StringBuilder();
                StringBuilder sbRef = new StringBuilder();
                // Compares each item's effective name (the new name if set, otherwise the old one)
                // against every other item, ignoring case. Example: if pasted entry A is renamed
                // to B while B is already a reference, the item for A lands in sbDup and the paste
                // stops.
                foreach (ChangeInfo ci in cic)
                {
                    bool ifDup = false;
                    bool ifRef = false;
                    string strFind = ci.OldName;
                    if (ci.NewName != "")
                    {
                        strFind = ci.NewName;
                    }
                    foreach (ChangeInfo ci1 in cic)
                    {
                        if (ci1 == ci)
                        {
                            continue;
                        }
                        string strMatch = ci1.OldName;
                        if (ci1.NewName != "")
                        {
                            strMatch = ci1.NewName;
                        }
                        if (string.Compare(strFind, strMatch, true) == 0)
                        {
                            // Only a clash on a ReferenceToEntry item is a warning. A clash on any
                            // other type, including ReferenceNotFound and removed references,
                            // blocks the paste.
                            if (ci.Type == ChangeInfoTypes.ReferenceToEntry)
                            {
                                ifRef = true;
                            }
                            else
                            {
                                ifDup = true;
                            }
                        }
                    }
                    // An item still typed DuplicateEntry blocks the paste even with no clash
                    // inside cic, because its lookup in the main project found a match.
                    if (ci.Type == ChangeInfoTypes.DuplicateEntry)
                    {
                        ifDup = true;
                    }
                    if (ifRef)
                    {
                        sbRef.Append(" " + strFind);
                    }
                    if (ifDup)
                    {
                        sbDup.Append(" " + strFind);
                    }
                }
                // Duplicates abort with a message, while reference clashes only need the user's
                // Yes to continue.
                if (sbDup.Length > 0)
                {
                    MessageBox.Show(sbDup.ToString() + Environment.NewLine + AllTexts.ERR_Rename_Duplicate, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (sbRef.Length > 0)
                {
                    if (MessageBox.Show(sbRef.ToString() + AllTexts.QUE_Duplicate_Refs, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the check returns before either project has been touched.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            EntryLog elog = null;
            try
            {
                // Marks the clipboard project changed before its locations and names are altered.
                pdClip.Pdp.HasChanged = true;
                elog = new EntryLog(AllTexts.INF_Log_Paste, pdMain.Pdp.FullPath);
                // Without data location treatment, the clipboard's locations are allocated after
                // the main project's last used location and the result is logged. Otherwise
                // locations only change when the box is checked: Add shifts them by the offset and
                // Start allocates from value - 1. With the default value (last used + 1), Start
                // therefore passes the same number as the first branch; for example, a last used
                // of 40 shows 41 and passes 40.
                if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None)
                {
                    int dataLocLast = pdMain.Pdp.LocationLastUsed();
                    pdClip.Pdp.DataLocationsAllocate(dataLocLast, elog);
                }
                else
                {
                    if (checkBoxLocations.Checked)
                    {
                        if (radioButtonAdd.Checked)
                        {
                            pdClip.Pdp.DataLocationsMove((int)numericUpDownLocations.Value);
                        }
                        else
                        {
                            int dataLocFirst = (int)numericUpDownLocations.Value - 1;
                            pdClip.Pdp.DataLocationsAllocate(dataLocFirst);
                        }
                    }
                }
                // Applies every rename in cic to the clipboard project, checked against the main
                // project, and writes any problems to elog.
                CheckEntryClass.EntryDoRename(this, elog, pdClip.Pdp, cic, pdMain.Pdp, null);
                // Problems are shown with the lists refreshed, and the user must accept the log
                // form before the paste continues.
                if (elog.HasContents)
                {
                    ChangesList();
                    ShowChangeArea(false);
                    FormLog fl = new FormLog(mainClass, elog, AllTexts.QUE_Paste_Go);
                    if (fl.ShowDialog() != DialogResult.OK)
                    {
                        // The clip project has already been renamed and moved, so it cannot be
                        // pasted again from this dialog.
                        buttonPaste.Enabled = false;
                        return;
                    }
                }
                // This log is finished here; each later stage creates its own.
                elog = null;
                // A card the pasted entries are placed on goes into the project's cards.
                if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.None)
                    pdMain.Pdp.CardsAddUsed(pdClip.Pdp);
                // Change the pasted onto here
                pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
                // Pasting after the highlighted entry inserts at the next position. Example:
                // highlight 3 with ifBefore false gives 4, while with ifBefore true the entries go
                // in at 3 and the highlighted entry moves down.
                int entryBase1 = pasteWhereBase1;
                if (entryBase1 > 0)
                {
                    if (!ifBefore)
                    {
                        entryBase1++;
                    }
                }
                // Zero or a position past the end, including "after the last row", falls back to
                // appending.
                if (entryBase1 <= 0 || entryBase1 > pdMain.Pdp.Entries.Count)
                {
                    // Appending treats AddEntry's result plus 1 as the 1-based position, so after
                    // the loop entryBase1 holds the last pasted entry.
                    foreach (Entry ent in pdClip.Pdp.Entries)
                    {
                        entryBase1 = pdMain.Pdp.AddEntry(ent, true) + 1;
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(entryBase1, ent);
                    }
                }
                else
                {
                    // Inserts at rising positions so the clipboard order is kept. Example:
                    // starting at 4 with two entries inserts at indexes 3 and 4 and ends the loop
                    // at 6; the decrement then leaves 5, the last pasted entry.
                    foreach (Entry ent in pdClip.Pdp.Entries)
                    {
                        pdMain.Pdp.InsertEntry(entryBase1 - 1, ent);
                        pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(entryBase1, ent);
                        entryBase1++;
                    }
                    entryBase1--;
                }
                // Refreshes location data, flags the project as changed and highlights the last
                // pasted entry.
                pdMain.Pdp.DataLocs.DataLocsChanged();
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                mainClass.SetHighlightedInEntryList(entryBase1, true, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Now rebuild how
            try
            {
                // Looks up each pasted entry's current position by object instead of using the
                // recorded one, then checks and builds it against the main project.
                elog = new EntryLog(AllTexts.INF_Log_Paste, pdMain.Pdp.FullPath);
                foreach (EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected)
                {
                    Entry ent = eli.EntryGet;
                    int entryBeingBase1 = pdMain.Pdp.EntryFindEntryBase1(ent);
                    CheckEntryClass.CheckBuildEntry(false, elog, pdMain.Pdp, CheckEntryClass.CheckDefDoWhat.Swat, entryBeingBase1, ent, pdMain.Pdp);
                }
                // Problems appear in a non-modal log owned by the main window, so the paste
                // carries on.
                if (elog.HasContents)
                {
                    FormLog fl = new FormLog(mainClass, elog, null);
                    mainClass.AddOwnedForm(fl);
                    fl.Show();
                }
            }
            catch (Exception ex)
            {
                // An exception here returns before Close, so the dialog stays open although the
                // entries are already in the main project.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // And ensure the data locations are large enough
            try
            {
                // Now ensure the data locations are large enough
                elog = new EntryLog(AllTexts.INF_Log_Locations, pdMain.Pdp.FullPath);
                // Only projects that treat data locations are extended; a true result means the
                // project changed, so it is flagged again.
                if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.None)
                {
                    if (CompanionTools.DataLocationsExtend(elog, pdMain, true))
                    {
                        CompanionTools.ProjectHasBeenChanged(pdMain, this);
                    }
                }
                if (elog.HasContents)
                {
                    FormLog fl = new FormLog(mainClass, elog, null);
                    mainClass.AddOwnedForm(fl);
                    fl.Show();
                }
                // The dialog closes only when this last stage completes without an exception.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Closes the dialog; the button also carries the Cancel dialog result.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
		
		/// <summary>
		/// Loads the selected entry row into the edit area and clears the reference list's
		/// selection, so only one list has a selection at a time. A deselection reports zero items,
		/// which sets the target to 0 and empties the edit area. Errors are ignored.
		/// </summary>
		private void listViewChanges_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
			    toBeChangedBase1 = 0;
			    int itemsSelectedNow = listViewChanges.SelectedItems.Count;
                if (itemsSelectedNow > 0)
                {
                    listViewReferences.SelectedItems.Clear();
                }
			    // With MultiSelect off the count is 0 or 1, and the row's Tag holds its 1-based
			    // position in cic.
			    if (itemsSelectedNow == 1)
			    {
			        // Only get here if one item selected
			        toBeChangedBase1 = (int)listViewChanges.SelectedItems[0].Tag;
			    }
			    ShowChangeArea(false);
			}
			catch
			{}

            inShow = false;
		}
		
		/// <summary>
		/// Moves to the next entry row, starting at the first when none is selected and stopping at
		/// the last. inShow keeps the selection handler quiet, so the target is set here instead.
		/// Items is indexed by position - 1 because entry rows line up with the start of cic. Focus
		/// then goes to the name box.
		/// </summary>
		private void buttonDown_Click(object sender, EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
                listViewReferences.SelectedItems.Clear();
			    toBeChangedBase1 = 1;
				if (listViewChanges.SelectedItems.Count > 0)
				{
					// Only get here if one item selected
					toBeChangedBase1 = (int)listViewChanges.SelectedItems[0].Tag;
					if (toBeChangedBase1 < numberOfEntries)
					{
						toBeChangedBase1++;
					}
				}
				// Ordinary listView actually (not library listView). SelectedIndicies is 0-based.
				listViewChanges.Items[toBeChangedBase1-1].Selected = true;
				listViewChanges.EnsureVisible(toBeChangedBase1-1);
				ShowChangeArea(true);
			}
			catch
			{}

			inShow = false;
		}
		
		/// <summary>
		/// Mirror of the Down button: steps to the previous entry, starting from the last when none
		/// is selected and stopping at the first.
		/// </summary>
		private void buttonUp_Click(object sender, EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
                listViewReferences.SelectedItems.Clear();
			    toBeChangedBase1 = numberOfEntries;
				if (listViewChanges.SelectedItems.Count > 0)
				{
					// Only get here if one item selected
					toBeChangedBase1 = (int)listViewChanges.SelectedItems[0].Tag;
					if (toBeChangedBase1 > 1)
					{
						toBeChangedBase1--;
					}
				}
				// Ordinary listView actually (not library listView). SelectedIndicies is 0-based.
				listViewChanges.Items[toBeChangedBase1-1].Selected = true;
				listViewChanges.EnsureVisible(toBeChangedBase1-1);
				ShowChangeArea(true);
			}
			catch
			{}

			inShow = false;
		}

		/// <summary>
		/// Block rename of entry names; ignored while the code is updating the controls.
		/// </summary>
		private void buttonBlock_Click(object sender, EventArgs e)
		{
			if (inShow) return;

			BlockRename();
		}
		
		/// <summary>
		/// Stores each edit of the entry name as the user types. When OneNameChanged reports that
		/// it stripped illegal characters, the box is rewritten with the stored name under inShow,
		/// so the rewrite is not handled as another edit. ShowIcons then refreshes the warnings for
		/// the recomputed type.
		/// </summary>
		private void textBoxNameNew_TextChanged(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			if (OneNameChanged(toBeChangedBase1, textBoxNameNew.Text))
			{
			    inShow = true;
			    try
			    {
			        ChangeInfo ci = cic[toBeChangedBase1 - 1];
			        if (ci.NewName != null && ci.NewName.Length > 0)
			        {
			            textBoxNameNew.Text = ci.NewName;
			        }
			        else
			        {
			            textBoxNameNew.Text = ci.OldName;
			        }
			    }
			    catch
			    { }
			    inShow = false;
			}
			ShowIcons();
		}
		
		/// <summary>
		/// Counterpart of the entry selection handler for the reference list, whose row Tags are
		/// cic positions above numberOfEntries.
		/// </summary>
		private void listViewReferences_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
			    toBeChangedBase1 = 0;
			    int itemsSelectedNow = listViewReferences.SelectedItems.Count;
                if (itemsSelectedNow > 0)
                {
                    listViewChanges.SelectedItems.Clear();
                }
			    if (itemsSelectedNow == 1)
			    {
			        // Only get here if one item selected
			        toBeChangedBase1 = (int)listViewReferences.SelectedItems[0].Tag;
			    }
			    ShowChangeArea(false);
			}
			catch
			{}

            inShow = false;
		}

		/// <summary>
		/// Steps to the next reference, starting at the first (numberOfEntries + 1) and stopping at
		/// cic.Count. The row index subtracts numberOfEntries: with 4 entries, cic position 5 is
		/// reference row 0. ChangesList disables this button when there are no references.
		/// </summary>
		private void buttonRefDown_Click(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
                listViewChanges.SelectedItems.Clear();
			    toBeChangedBase1 = numberOfEntries + 1;
				if (listViewReferences.SelectedItems.Count > 0)
				{
					// Only get here if one item selected
					toBeChangedBase1 = (int)listViewReferences.SelectedItems[0].Tag;
					if (toBeChangedBase1 < cic.Count)
					{
						toBeChangedBase1++;
					}
				}
				// Ordinary listView actually (not library listView). SelectedIndicies is 0-based.
				listViewReferences.Items[toBeChangedBase1-1-numberOfEntries].Selected = true;
				listViewReferences.EnsureVisible(toBeChangedBase1-1-numberOfEntries);
				ShowChangeArea(true);
			}
			catch
			{}

			inShow = false;
		}
		
		/// <summary>
		/// Steps to the previous reference, starting from the last (cic.Count) when none is
		/// selected and stopping at the first (numberOfEntries + 1).
		/// </summary>
		private void buttonRefUp_Click(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			inShow = true;
			
			try
			{
                listViewChanges.SelectedItems.Clear();
			    toBeChangedBase1 = cic.Count;
				if (listViewReferences.SelectedItems.Count > 0)
				{
					// Only get here if one item selected
					toBeChangedBase1 = (int)listViewReferences.SelectedItems[0].Tag;
					if (toBeChangedBase1 > numberOfEntries + 1)
					{
						toBeChangedBase1--;
					}
				}
				// Ordinary listView actually (not library listView). SelectedIndicies is 0-based.
				listViewReferences.Items[toBeChangedBase1-1-numberOfEntries].Selected = true;
				listViewReferences.EnsureVisible(toBeChangedBase1-1-numberOfEntries);
				ShowChangeArea(true);
			}
			catch
			{}

			inShow = false;
		}

		/// <summary>
		/// Block rename of reference names; ignored while the code is updating the controls.
		/// </summary>
		private void buttonRefBlock_Click(object sender, System.EventArgs e)
		{
			if (inShow) return;

			BlockRenameRef();
		}
		
		/// <summary>
		/// Same as the entry name box, but routed to OneNameChangedRef, which also finds the
		/// renamed reference again in the main project.
		/// </summary>
		private void textBoxNameNewRef_TextChanged(object sender, System.EventArgs e)
		{
			if (inShow) return;
			
			if (OneNameChangedRef(toBeChangedBase1, textBoxNameNewRef.Text))
			{
			    inShow = true;
			    try
			    {
			        ChangeInfo ci = cic[toBeChangedBase1 - 1];
			        if (ci.NewName != null && ci.NewName.Length > 0)
			        {
			            textBoxNameNewRef.Text = ci.NewName;
			        }
			        else
			        {
			            textBoxNameNewRef.Text = ci.OldName;
			        }
			    }
			    catch
			    { }
			    inShow = false;
			}
			ShowIcons();
		}

		/// <summary>
		/// Toggles the selected reference between removed and restored. OneNameChangedRemove
		/// returns true in both cases unless its first check throws, so the box is normally
		/// reloaded from the stored name before the icons refresh.
		/// </summary>
		private void buttonRemoveRef_Click(object sender, System.EventArgs e)
		{
			if (inShow) return;

			if (OneNameChangedRemove(toBeChangedBase1))
			{
			    inShow = true;
			    try
			    {
			        ChangeInfo ci = cic[toBeChangedBase1 - 1];
			        if (ci.NewName != null && ci.NewName.Length > 0)
			        {
			            textBoxNameNewRef.Text = ci.NewName;
			        }
			        else
			        {
			            textBoxNameNewRef.Text = ci.OldName;
			        }
			    }
			    catch
			    { }
			    inShow = false;
			}
			ShowIcons();
		}

        #region Private methods
		
		/*PRIVATE*/ private void MakeLists()
		{
            // Builds cic in two passes. The first pass adds one item per pasted entry and types it
            // by looking the name up in the main project. The second pass sends every name those
            // entries mention to AddReference. AddReference only adds names not already in cic, so
            // mentions of other pasted entries never become references.
            try
            {
                toBeChangedBase1 = 0;
                // numberOfEntries is final after the first loop, and every item added afterwards
                // belongs to the reference part.
                numberOfEntries = 0;
                cic = new ChangeInfoCollection();
                foreach (Entry e in pdClip.Pdp.Entries)
                {
                    bool nameToBeChanged = true;
                    // Only All-type entries are deduplicated by name, ignoring case; entries of
                    // other types each get an item even when names repeat.
                    if (e.EntryType == EntryTypes.All)
                    {
                        foreach (ChangeInfo ci in cic)
                        {
                            if (string.Compare(e.Name, ci.OldName, true) == 0)
                            {
                                nameToBeChanged = false;
                                break;
                            }
                        }
                    }
                    if (nameToBeChanged)
                    {
                        ChangeInfo ci = new ChangeInfo(e, ChangeInfoTypes.Nothing);

                        // The only mention so find the new name in the main project
                        ChangeInfoTypes ciType = ChangeInfoTypes.Nothing;
                        // No match in the main project gives NeedToChange; a match where both
                        // entries are All-type gives DuplicateTreatment; any other match gives
                        // DuplicateEntry, which blocks the paste until the entry is renamed.
                        int entryBase1 = ci.FindNewEntryBase1(pdMain);
                        if (entryBase1 <= 0)
                        {
                            ciType = ChangeInfoTypes.NeedToChange;
                        }
                        else
                        {
                            if (e.EntryType == EntryTypes.All &&
                                pdMain.Pdp.Entries[entryBase1 - 1].EntryType == EntryTypes.All)
                            {
                                ciType = ChangeInfoTypes.DuplicateTreatment;
                            }
                            else
                            {
                                ciType = ChangeInfoTypes.DuplicateEntry;
                            }
                        }
                        ci.Type = ciType;
                        cic.Add(ci);
                        numberOfEntries++;
                    }
                }
                // And scan each entry to find further possibles
                foreach (Entry e in pdClip.Pdp.Entries)
                {
                    // Applied filters on questions and variables contribute each filter's base
                    // name.
                    if (e.IsQuestionOrVariable && ((QueVarEntry)e).HasFiltersApplied)
                    {
                        foreach (BaseFilter bf in ((QueVarEntry)e).FiltersApplied.BaseList)
                        {
                            AddReference(bf.BaseName);
                        }
                    }
                    if (e.EntryType == EntryTypes.Question)
                    {
                        // A preselect only counts when it refers to an entry.
                        if (((QuestionEntry)e).EntryPreSelect != null &&
                            ((QuestionEntry)e).EntryPreSelect.RefersToEntry)
                        {
                            AddReference(((QuestionEntry)e).EntryPreSelect.SelectFromEntryName);
                        }
                    }
                    if (e.EntryType == EntryTypes.FilterDefined)
                    {
                        FilterEntry fe = (FilterEntry)e;
                        if (fe.dtc != null)
                        {
                            foreach (DefTest dt in fe.dtc)
                            {
                                // A test that refers to an entry adds its entry name, and a
                                // compare test adds both its own entry name and the compared
                                // entry's name, so either one can be retargeted.
                                if (dt.TestRefersToEntry)
                                {
                                    AddReference(((DefTestEntry)dt).EntryName);
                                }
                                if (dt.TestRefersToEntryCompare)
                                {
                                    AddReference(((DefTestEntry)dt).EntryName);
                                    AddReference(((DefTestValueCompare)dt).CompareEntryName);
                                }
                            }
                        }
                    }
                    if (e.EntryType == EntryTypes.Variable)
                    {
                        VariableEntry ve = (VariableEntry)e;
                        if (ve.dac != null)
                        {
                            foreach (DefArith da in ve.dac)
                            {
                                // Multiply, divide and add-to steps each name one entry, while min
                                // and max steps carry a list of entry names that are each added.
                                if (da.ArithType == DefArithTypes.MultiplyEntry ||
                                    da.ArithType == DefArithTypes.DivideEntry ||
                                    da.ArithType == DefArithTypes.ValueAddto)
                                {
                                    AddReference(((DefArithEntry)da).EntryName);
                                }
                                if (da.ArithType == DefArithTypes.MinValue ||
                                    da.ArithType == DefArithTypes.MaxValue)
                                {
                                    foreach (DefArithMMEntry mm in ((DefArithMinMax)da).EntryNames)
                                    {
                                        AddReference(mm.EntryName);
                                    }
                                }
                            }
                        }
                    }
                    // Only routing by entry number carries a referenced name, held in RoutingText.
                    if (e.EntryType == EntryTypes.Question && ((QuestionEntry)e).RoutingAfter != null)
                    {
                        if (((QuestionEntry)e).RoutingAfter.RoutingType == RoutingTypes.EntryNumber)
                        {
                            AddReference(((QuestionEntry)e).RoutingAfter.RoutingText);
                        }
                    }
                    // Entry text and, for questions, the instruction text are scanned for
                    // carry-forward markers.
                    CheckForCarry(e.Text);
                    if (e.EntryType == EntryTypes.Question)
                    {
                        if (((QuestionEntry)e).Instruct != null && ((QuestionEntry)e).Instruct.Text != null)
                        {
                            CheckForCarry(((QuestionEntry)e).Instruct.Text);
                        }
                    }
                    // Look for options
                    if (e.EntryType == EntryTypes.Question)
                    {
                        QuestionEntry qe = (QuestionEntry)e;
                        // Responses are scanned only for questions with a response list holding at
                        // least one response; each response adds its filter, any entry-number
                        // routing and the carry-forward markers in its text.
                        if (qe.HasResponseFromList && qe.HasOnePlusResponses)
                        {
                            for (int i = 1; i <= qe.ResponseList.Count; i++)
                            {
                                QuestionResponse qr = (QuestionResponse)qe.ResponseList[i - 1];
                                if (qr.BaseFilter != null)
                                {
                                    AddReference(qr.BaseFilter.BaseName);
                                }
                                if (qr.RoutingAfter != null && qr.RoutingAfter.RoutingType == RoutingTypes.EntryNumber)
                                {
                                    AddReference(qr.RoutingAfter.RoutingText);
                                }
                                CheckForCarry(qr.Text);
                            }
                        }
                    }
                    if (e.EntryType == EntryTypes.Variable)
                    {
                        VariableEntry ve = (VariableEntry)e;
                        if (ve.HasResponseFromList && ve.HasOnePlusResponses)
                        {
                            // Variable responses add names from their tests the same way as filter
                            // definitions, plus any markers in their text.
                            for (int i = 1; i <= ve.ResponseList.Count; i++)
                            {
                                VariableResponse vr = (VariableResponse)ve.ResponseList[i - 1];
                                if (vr.dtc != null)
                                {
                                    foreach (DefTest dt in vr.dtc)
                                    {
                                        if (dt.TestRefersToEntry)
                                        {
                                            AddReference(((DefTestEntry)dt).EntryName);
                                        }
                                        if (dt.TestRefersToEntryCompare)
                                        {
                                            AddReference(((DefTestEntry)dt).EntryName);
                                            AddReference(((DefTestValueCompare)dt).CompareEntryName);
                                        }
                                    }
                                }
                                CheckForCarry(vr.Text);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure cic keeps whatever had been built so far; the message is shown
                // and loading carries on.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		
		/*PRIVATE*/ private void CheckForCarry(string TextToScan)
		{
			// Does nothing when the main project ignores carry forward. Texts without '[' skip the
			// regular expression entirely.
			if (pdMain.Pdp.IgnoreCarryForward) return;
			
			if (TextToScan != null && TextToScan.IndexOf('[') >= 0)
			{
				foreach (Match mCarry in RegexStore.regexCarryForwardAll.Matches(TextToScan))
				{
					// For each match with a non-empty carry group, the first and last characters
					// are dropped and the rest is cut at the first space. For example, a captured
					// [AGE 2] yields AGE, which is passed to AddReference.
					if (mCarry.Result("${carry}") != "")
					{
						// Get rid of the brackets in screen add
						string strCarry = mCarry.Result("${carry}");
						string strCrunched = strCarry.Substring(1, strCarry.Length - 2);
						// Get rid of any after a space
						int space = strCrunched.IndexOf(' ');
						if (space >= 0)
						{
							strCrunched = strCrunched.Substring(0, space);
						}
						// Now check that the entry exists
						AddReference(strCrunched);
					}
				}
			}		
		}
		
		/*PRIVATE*/ private void AddReference(string sName)
		{
			// Null or blank names are ignored. A name already in cic, whether an entry or a
			// reference, is not added again (ignoring case), so each name appears only once.
			if (sName == null || sName.Trim().Length == 0) return;
			
			// First ignore if in the list already
			bool nameToBeChanged = true;
			foreach (ChangeInfo ci in cic)
			{
				if (string.Compare(sName, ci.OldName, true) == 0)
				{
					nameToBeChanged = false;
					break;
				}
			}
			if (nameToBeChanged)
			{
				ChangeInfo ci = new ChangeInfo(sName, ChangeInfoTypes.Nothing);

			    // The only mention so find the new name in the main project
				ChangeInfoTypes ciType = ChangeInfoTypes.Nothing;
				// A name missing from the main project becomes ReferenceNotFound and raises a
				// warning. A found name becomes ReferenceToEntry with EntryGet pointing at the
				// main project's entry, which later sets the row icon.
				int entryBase1 = ci.FindNewEntryBase1(pdMain);
				if (entryBase1 <= 0)
				{
					ciType = ChangeInfoTypes.ReferenceNotFound;
				}
				else
				{
					ciType = ChangeInfoTypes.ReferenceToEntry;
					ci.EntryGet = pdMain.Pdp.Entries[entryBase1 - 1];
				}
				ci.Type = ciType;
				cic.Add(ci);
			}		
		}

		/// <summary>
		/// Rebuilds both list views from cic: items up to numberOfEntries go to the entry list and
		/// the rest to the reference list, each tagged with its 1-based cic position. Sorting is
		/// switched off so row order matches cic order, which the index arithmetic in the other
		/// methods relies on.
		/// </summary>
		private void ChangesList()
		{
			// Perform all the changes to the listViews one time only
			listViewChanges.BeginUpdate();
			listViewReferences.BeginUpdate();
			// Switch off the sorting capacity
			listViewChanges.ListViewItemSorter = null;
			listViewReferences.ListViewItemSorter = null;
			Cursor oldListViewChangesCursor = listViewChanges.Cursor;
			listViewChanges.Cursor = Cursors.WaitCursor;
			Cursor oldListViewReferencesCursor = listViewReferences.Cursor;
			listViewReferences.Cursor = Cursors.WaitCursor;
			
			try
			{
                // The reference arrows are enabled only when cic holds reference items.
                buttonRefDown.Enabled = (cic.Count > numberOfEntries);
                buttonRefUp.Enabled = (cic.Count > numberOfEntries);
                // No changes to this list, so clear it
			    listViewChanges.Items.Clear();
			    listViewReferences.Items.Clear();
                int entryBase1 = 0;
                foreach (ChangeInfo ci in cic)
                {
                    entryBase1++;
                    Entry e = ci.EntryGet;
                    ListViewItem lvi = null;
                    // Image 0 is used when there is no entry; otherwise the entry type's value is
                    // used, and All-type names get a suffix. The state icon index is the
                    // ChangeInfo type's value in imageListPaste.
                    if (e == null)
                    {
                        lvi = new ListViewItem(ci.OldName, 0);
                        lvi.ImageIndex = 0;
                    }
                    else if (e.EntryType == EntryTypes.All)
                    {
                        lvi = new ListViewItem(ci.OldName + " " + AllTexts.INF_Entry_All, 0);
                        lvi.ImageIndex = (int)e.EntryType;
                    }
                    else
                    {
                        lvi = new ListViewItem(ci.OldName, 0);
                        lvi.ImageIndex = (int)e.EntryType;
                    }
                    lvi.StateImageIndex = (int)ci.Type;
                    lvi.Tag = entryBase1;
                    // Removed references show the removal text instead of a new name.
                    if (ci.Type == ChangeInfoTypes.RemoveFromReference)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Entry_Remove);
                    }
                    else
                    {
                        lvi.SubItems.Add(ci.NewName);
                    }
                    if (entryBase1 <= numberOfEntries)
                    {
                        listViewChanges.Items.Add(lvi);
                    }
                    else
                    {
                        listViewReferences.Items.Add(lvi);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
			{
				// EndUpdate and the cursor restore run even when building fails.
				listViewChanges.EndUpdate();
				listViewReferences.EndUpdate();
				listViewChanges.Cursor = oldListViewChangesCursor;
				listViewReferences.Cursor = oldListViewReferencesCursor;
			}
            // Selecting the first entry row fires the selection handler unless inShow is set. The
            // target is then set to 1 either way.
            listViewChanges.Items[0].Selected = true;
            toBeChangedBase1 = 1;
            ShowIcons();
		}

		/// <summary>
		/// Shows the duplicate, duplicate-treatment and missing-reference warnings whenever any cic
		/// item has the matching type. It saves and restores inShow so callers keep their own
		/// state.
		/// </summary>
		private void ShowIcons()
		{
		    bool oldInShow = inShow;
		    inShow = true;
		    try
		    {
		        bool ifDup = false;
		        bool ifPro = false;
		        bool ifRef = false;
		        foreach (ChangeInfo ci in cic)
		        {
		            if (ci.Type == ChangeInfoTypes.DuplicateEntry)
		            {
		                ifDup = true;
		            }
		            else if (ci.Type == ChangeInfoTypes.DuplicateTreatment)
		            {
		                ifPro = true;
		            }
		            else if (ci.Type == ChangeInfoTypes.ReferenceNotFound)
		            {
		                ifRef = true;
		            }
		        }
		        labelDup.Visible = ifDup;
		        labelProgram.Visible = ifPro;
		        labelRef.Visible = ifRef;
		        pictureBoxDup.Visible = ifDup;
		        pictureBoxProgram.Visible = ifPro;
		        pictureBoxRef.Visible = ifRef;
		    }
		    catch (Exception ex)
		    {
		        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
		    }
		    inShow = oldInShow;
		}

		/// <summary>
		/// Fills the edit area for the current target. With no target both boxes are cleared and
		/// disabled. An entry target fills the entry box and disables the reference box. A
		/// reference target fills the reference box and sets the button text to remove or restore.
		/// An empty new name shows the old name. Focus goes to the box only when SetFocusToNew is
		/// true; otherwise it goes back to the list.
		/// </summary>
		private void ShowChangeArea(bool SetFocusToNew)
		{
			try
			{
                if (toBeChangedBase1 <= 0)
                {
                    labelNameOld.Text = "";
                    textBoxNameNew.Text = "";
                    textBoxNameNew.Enabled = false;
                    labelNameOldRef.Text = "";
                    textBoxNameNewRef.Text = "";
                    textBoxNameNewRef.Enabled = false;
                    buttonRemoveRef.Enabled = false;
                }
                else
                {
                    ChangeInfo ci = cic[toBeChangedBase1 - 1];
                    if (toBeChangedBase1 <= numberOfEntries)
                    {
                        // Should just be a change in the name
                        labelNameOldRef.Text = "";
                        textBoxNameNewRef.Text = "";
                        textBoxNameNewRef.Enabled = false;
                        buttonRemoveRef.Enabled = false;
                        labelNameOld.Text = ci.OldName + " " + AllTexts.INF_New_Name;
                        string strNew = ci.NewName;
                        if (strNew == "")
                        {
                            strNew = ci.OldName;
                        }
                        textBoxNameNew.Text = strNew;
                        textBoxNameNew.Select();
                        textBoxNameNew.Enabled = true;
                        if (SetFocusToNew)
                        {
                            textBoxNameNew.Focus();
                        }
                        else
                        {
                            listViewChanges.Select();
                        }
                    }
                    else
                    {
                        // Should just be a change in the reference
                        labelNameOld.Text = "";
                        textBoxNameNew.Text = "";
                        textBoxNameNew.Enabled = false;
                        string strNew = ci.NewName;
                        if (strNew == "")
                        {
                            strNew = ci.OldName;
                        }
                        textBoxNameNewRef.Text = strNew;
                        // A removed reference cannot be edited until it is restored.
                        if (ci.Type == ChangeInfoTypes.RemoveFromReference)
                        {
                            labelNameOldRef.Text = ci.OldName + " " + AllTexts.INF_Reference_Delete;
                            buttonRemoveRef.Text = AllTexts.INF_Reference_Restore;
                            textBoxNameNewRef.Enabled = false;
                        }
                        else
                        {
                            labelNameOldRef.Text = ci.OldName + " " + AllTexts.INF_Reference_New;
                            buttonRemoveRef.Text = AllTexts.INF_Reference_Remove;
                            textBoxNameNewRef.Enabled = true;
                            textBoxNameNewRef.Select();
                        }
                        buttonRemoveRef.Enabled = true;
                        if (SetFocusToNew)
                        {
                            textBoxNameNewRef.Focus();
                        }
                        else
                        {
                            listViewReferences.Select();
                        }
                    }
                }
                // Look for any name down to the same - revert to the old
                int entryBase1 = 0;
                // Any item whose new name equals its old name, case included, has NewName cleared
                // and a row's second column blanked, so unchanged names show as empty.
                foreach (ChangeInfo ci in cic)
                {
                    if (string.Compare(ci.NewName, ci.OldName) == 0)
                    {
                        entryBase1++;
                        ci.NewName = "";
                        ListViewItem lvi = null;
                        if (entryBase1 <= numberOfEntries)
                        {
                            lvi = listViewChanges.Items[entryBase1 - 1];
                        }
                        else
                        {
                            lvi = listViewReferences.Items[entryBase1 - numberOfEntries - 1];
                        }
                        lvi.SubItems[1].Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		
		/*PRIVATE*/ private bool OneNameChanged(int listBase1, string strNewName)
		{
			// Returns true to indicate a change was made to the name itself

		    bool ifExtended = false;
			// Handles only entry positions 1 to numberOfEntries; any other value does nothing and
			// returns false. Illegal characters are removed one at a time, so a text holding two
			// of them takes two passes and returns true. The type is then recomputed against the
			// main project as in MakeLists, and the row's state icon is updated.
			bool oldInShow = inShow;
			inShow = true;
            try
            {
                if (listBase1 > 0 && listBase1 <= this.numberOfEntries)
                {
                    ChangeInfo ci = this.cic[listBase1 - 1];
                    // Get rid of illegal characters
                    string strNewNameScrunch = strNewName;
                    int where;
                    while ((where = strNewNameScrunch.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                    {
                        strNewNameScrunch = strNewNameScrunch.Remove(where, 1);
                        ifExtended = true;
                    }
                    ListViewItem lvi = null;
                    lvi = listViewChanges.Items[listBase1 - 1];
                    // The comparison is case-sensitive, so a change of case alone is kept as a
                    // rename.
                    if (string.Compare(strNewNameScrunch, ci.OldName) != 0)
                    {
                        ci.NewName = strNewNameScrunch;
                        lvi.SubItems[1].Text = strNewNameScrunch;
                    }
                    else
                    {
                        ci.NewName = "";
                        lvi.SubItems[1].Text = "";
                    }
                    // Find the new name in the main project
                    ChangeInfoTypes ciType = ChangeInfoTypes.Nothing;
                    int entryBase1 = ci.FindNewEntryBase1(pdMain);
                    if (entryBase1 <= 0)
                    {
                        ciType = ChangeInfoTypes.NeedToChange;
                    }
                    else
                    {
                        if (ci.EntryGet.EntryType == EntryTypes.All &&
                            pdMain.Pdp.Entries[entryBase1 - 1].EntryType == EntryTypes.All)
                        {
                            ciType = ChangeInfoTypes.DuplicateTreatment;
                        }
                        else
                        {
                            ciType = ChangeInfoTypes.DuplicateEntry;
                        }
                    }
                    ci.Type = ciType;
                    lvi.StateImageIndex = (int)ciType;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            inShow = oldInShow;
			return ifExtended;
		}

		/*PRIVATE*/ private bool OneNameChangedRef(int listBase1, string strNewName)
		{
			// Returns true to indicate a change was made to the name itself

		    bool ifExtended = false;
			// Handles only reference positions, numberOfEntries + 1 to cic.Count, and strips and
			// stores the name as OneNameChanged does. A name found in the main project makes the
			// item ReferenceToEntry, with EntryGet and the row icon taken from that entry; no
			// match gives ReferenceNotFound and icon 0.
			bool oldInShow = inShow;
			inShow = true;
            try
            {
                if (listBase1 > this.numberOfEntries && listBase1 <= this.cic.Count)
                {
                    // Get rid of illegal characters
                    string strNewNameScrunch = strNewName;
                    int where;
                    while ((where = strNewNameScrunch.IndexOfAny(EntryConstants.IllegalCharsInNames)) >= 0)
                    {
                        strNewNameScrunch = strNewNameScrunch.Remove(where, 1);
                        ifExtended = true;
                    }
                    ChangeInfo ci = this.cic[listBase1 - 1];
                    ListViewItem lvi = null;
                    lvi = listViewReferences.Items[listBase1 - numberOfEntries - 1];
                    if (string.Compare(strNewNameScrunch, ci.OldName) != 0)
                    {
                        ci.NewName = strNewNameScrunch;
                        lvi.SubItems[1].Text = strNewNameScrunch;
                    }
                    else
                    {
                        ci.NewName = "";
                        lvi.SubItems[1].Text = "";
                    }
                    // Find the new entry in the main project
                    ChangeInfoTypes ciType = ChangeInfoTypes.Nothing;
                    int entryBase1 = ci.FindNewEntryBase1(pdMain);
                    if (entryBase1 <= 0)
                    {
                        ciType = ChangeInfoTypes.ReferenceNotFound;
                        lvi.ImageIndex = 0;
                    }
                    else
                    {
                        ciType = ChangeInfoTypes.ReferenceToEntry;
                        ci.EntryGet = pdMain.Pdp.Entries[entryBase1 - 1];
                        lvi.ImageIndex = (int)ci.EntryGet.EntryType;
                    }
                    ci.Type = ciType;
                    lvi.StateImageIndex = (int)ciType;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            inShow = oldInShow;
			return ifExtended;
		}

		/*PRIVATE*/ private bool OneNameChangedRemove(int listBase1)
		{
			// Returns true to indicate a change was made to the name itself

		    try
		    {
		        // A reference already marked RemoveFromReference is restored: its box is
		        // re-enabled and OneNameChangedRef runs with an empty name. That clears NewName
		        // and recomputes the type from a fresh lookup.
		        if (listBase1 > this.numberOfEntries && listBase1 <= this.cic.Count)
		        {
		            ChangeInfo ci = this.cic[listBase1 - 1];
		            if (ci.Type == ChangeInfoTypes.RemoveFromReference)
		            {
		                // Revert to how it was
		                this.textBoxNameNewRef.Enabled = true;
		                this.buttonRemoveRef.Text = AllTexts.INF_Reference_Remove;
		                this.labelNameOldRef.Text = ci.OldName + " " + AllTexts.INF_Reference_New;
		                OneNameChangedRef(listBase1, "");
		                return true;
		            }
		        }
		    }
		    catch (Exception ex)
		    {
		        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
		        return false;
		    }

		    // Otherwise the reference is marked removed: NewName is cleared, the row shows the
		    // removal text with state icon 0, and EntryGet is refreshed if the name exists in the
		    // main project. This part returns true even for positions outside the reference range.
		    bool oldInShow = inShow;
			inShow = true;
            try
            {
                if (listBase1 > this.numberOfEntries && listBase1 <= this.cic.Count)
                {
                    ChangeInfo ci = this.cic[listBase1 - 1];
                    // Set not editable
                    this.textBoxNameNewRef.Enabled = false;
                    this.buttonRemoveRef.Text = AllTexts.INF_Reference_Restore;
                    this.labelNameOldRef.Text = ci.OldName + " " + AllTexts.INF_Reference_Delete;
                    // Revert to the old
                    ci.Type = ChangeInfoTypes.RemoveFromReference;
                    ci.NewName = "";
                    ListViewItem lvi = null;
                    lvi = listViewReferences.Items[listBase1 - numberOfEntries - 1];
                    lvi.SubItems[1].Text = AllTexts.INF_Entry_Remove;
                    // Find the new entry in the main project
                    int entryBase1 = ci.FindNewEntryBase1(pdMain);
                    if (entryBase1 <= 0)
                    {
                        lvi.ImageIndex = 0;
                    }
                    else
                    {
                        ci.EntryGet = pdMain.Pdp.Entries[entryBase1 - 1];
                        lvi.ImageIndex = (int)ci.EntryGet.EntryType;
                    }
                    lvi.StateImageIndex = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            inShow = oldInShow;
			return true;
		}
		
		/*PRIVATE*/ private void BlockRename()
		{
			// Returns at once when mainClass.LicensedNumber rejects the value it is given.
			if (!mainClass.LicensedNumber(3035))
			{
				return;
			}
			
			bool oldInShow = inShow;
			inShow = true;
			try
			{
			    // bri is created once with IgnoreCase on and passed to the block-replace dialog,
			    // so later runs in this dialog reuse the settings it holds.
			    if (bri == null)
			    {
			        bri = new BlockReplaceInfo {IgnoreCase = true};
			    }
			    FormBlockReplace fbr = new FormBlockReplace(mainClass, pdMain, bri);
				if (fbr.ShowDialog() != DialogResult.OK)
				{
					inShow = oldInShow;
					return;
				}
				Regex Rin = null;
				// A space or # in a regular-expression search is matched as typed.
				RegexOptions rOpt = RegexOptions.None;
				if (bri.IgnoreCase)
				{
					rOpt |= RegexOptions.IgnoreCase;
				}
				string strRin = null;
				string strRout = null;
				try
				{
				    // A literal search is escaped so that special characters match as typed, and
				    // the dollar signs in its replacement get a backslash in front.
				    if (bri.IsRegular)
				    {
				        strRin = bri.StrSearch;
				        strRout = bri.StrReplace;
				    }
				    else
				    {
				        strRin = Regex.Escape(bri.StrSearch);
				        strRout = bri.StrReplace.Replace("$", "\\$");
				    }
				    Rin = new Regex(strRin, rOpt);
				}
				catch (Exception ex)
				{
					// Only gets here if there is an error in the regex
					MessageBox.Show(ex.Message, AllTexts.ERR_Regex_Create, MessageBoxButtons.OK, MessageBoxIcon.Error);
					inShow = oldInShow;
					return;
				}
				// Do the search and replace
				int entryBase1 = 0;  // The whole names list
				try
				{
					// Processes only the first numberOfEntries items, each starting from its
					// effective name, so a second block replace builds on the first. Example:
					// entries Q1 and Q2 with search Q and replacement P become P1 and P2,
					// upper-cased when the project requires it.
					foreach (ChangeInfo ci1 in cic)
					{
						if (++entryBase1 > numberOfEntries) break;		// References part
						string strOld = ci1.OldName;
						if (ci1.NewName != null && ci1.NewName.Length > 0)
						{
							strOld = ci1.NewName;
						}
						string strNew = Rin.Replace(strOld, strRout);
						if (pdMain.Pdp.NamesUpper)
						{
							strNew = strNew.ToUpper();
						}
						// Unchanged results are skipped; changed ones go through OneNameChanged,
						// which strips illegal characters and recomputes the type.
						if (string.Compare(strNew, strOld) != 0)
						{
							OneNameChanged(entryBase1, strNew);
						}
					}
				}
				catch (Exception ex)
				{
					// Only gets here if there is an error in the regex but it could turn up later
					MessageBox.Show(ex.Message, AllTexts.ERR_Regex_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch
			{}
			// inShow is restored before the refresh, so ChangesList's selection of the first row
			// reaches the selection handler. Both lists are rebuilt because many rows may have
			// changed.
			inShow = oldInShow;
			
			ChangesList();
			ShowIcons();
			ShowChangeArea(false);
		}

		/*PRIVATE*/ private void BlockRenameRef()
		{
			// Works like BlockRename but keeps its own settings in briRef and changes only
			// reference items, positions above numberOfEntries, through OneNameChangedRef.
			if (!mainClass.LicensedNumber(3035))
			{
				return;
			}
			
			bool oldInShow = inShow;
			inShow = true;
			try
			{
			    if (briRef == null)
			    {
			        briRef = new BlockReplaceInfo {IgnoreCase = true};
			    }
			    FormBlockReplace fbr = new FormBlockReplace(mainClass, pdMain, briRef);
				if (fbr.ShowDialog() != DialogResult.OK)
				{
					inShow = oldInShow;
					return;
				}
				Regex Rin = null;
				RegexOptions rOpt = RegexOptions.None;
				if (briRef.IgnoreCase)
				{
					rOpt |= RegexOptions.IgnoreCase;
				}
				string strRin = null;
				string strRout = null;
				try
				{
				    if (briRef.IsRegular)
				    {
				        strRin = briRef.StrSearch;
				        strRout = briRef.StrReplace;
				    }
				    else
				    {
				        strRin = Regex.Escape(briRef.StrSearch);
				        strRout = briRef.StrReplace.Replace("$", "\\$");
				    }
				    Rin = new Regex(strRin, rOpt);
				}
				catch (Exception ex)
				{
					// Only gets here if there is an error in the regex
					MessageBox.Show(ex.Message, AllTexts.ERR_Regex_Create, MessageBoxButtons.OK, MessageBoxIcon.Error);
					inShow = oldInShow;
					return;
				}
				// Do the search and replace
				int entryBase1 = 0;   // The whole names list
				try
				{
					foreach (ChangeInfo ci1 in cic)
					{
						// Entry items are passed over, and unlike BlockRename the loop continues
						// through all of cic.
						if (++entryBase1 > this.numberOfEntries)
						{
							// References part
							string strOld = ci1.OldName;
							if (ci1.NewName != null && ci1.NewName.Length > 0)
							{
								strOld = ci1.NewName;
							}
							string strNew = Rin.Replace(strOld, strRout);
							if (pdMain.Pdp.NamesUpper)
							{
								strNew = strNew.ToUpper();
							}
							if (string.Compare(strNew, strOld) != 0)
							{
								OneNameChangedRef(entryBase1, strNew);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Only gets here if there is an error in the regex but it could turn up later
					MessageBox.Show(ex.Message, AllTexts.ERR_Regex_Replace, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch
			{}
			// Restored before the lists are rebuilt, as in BlockRename.
			inShow = oldInShow;
			
			ChangesList();
			ShowIcons();
			ShowChangeArea(false);
		}
		#endregion
	}
}
