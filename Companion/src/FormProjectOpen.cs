/*
 * Shows a dialog that lists recently opened files and lets the user pick one, or browse for a new
 * one, and hands the chosen path back through mainClass.sProjectToOpen with DialogResult.OK. On
 * load, the mode flags decide which radio filter is checked and which controls are disabled, and
 * then ShowRecentList builds the list. ShowRecentList reads the recent-file list, removes
 * duplicates, keeps entries in line order in alRecent and fills the list view newest first. Each
 * item's Tag is the 1-based position of its entry in alRecent. The shared drawing flag keeps
 * radio-button events from rebuilding the list while it is being set up, and ShowRecentList may
 * rewrite the recent file to trim it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Dialog form for selecting projects.
    /// </summary>
    public class FormProjectOpen : Form
    {
        #region Members
        /// <summary>
        /// Controls created by InitializeComponent: the radio buttons pick which file type
        /// ShowRecentList shows, and each open button browses with its own OpenFileDialog.
        /// </summary>
        private ListView listViewRecent;
        private Button buttonOpenProject;
        private Label label1;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderPath;
        private Button buttonCancel;
        private OpenFileDialog openFileDialogProject;
        private IContainer components;
        private RadioButton radioButtonProject;
        private RadioButton radioButtonInput;
        private RadioButton radioButtonAnalysis;
        private RadioButton radioButtonAll;
        private Button buttonCleanList;
        private ImageList imageListOpen24;
        private Button buttonOK;
        /// <summary>
        /// Reassigned in the constructor to the main class's provider, after InitializeComponent
        /// has already used the one it created.
        /// </summary>
        private HelpProvider helpProviderCompanion;
        private Button buttonRefresh;
        private Button buttonOpenInput;
        private OpenFileDialog openFileDialogInput;
        private OpenFileDialog openFileDialogAnalysis;
        private Button buttonOpenAnalysis;
        private Label label2;
        private Label label3;
        /// <summary>
        /// list view item sorter
        /// </summary>
        private listViewRecent_ItemSorter lvris;
        /// <summary>
        /// parent class
        /// </summary>
        private readonly Companion mainClass;
        /// <summary>
        /// start directory
        /// </summary>
        private readonly string sStartDirectory;
        /// <summary>
        /// The last project on the list.
        /// </summary>
        private string sLastOnList;
        /// <summary>
        /// recent list
        /// </summary>
        private ArrayList alRecent;
        /// <summary>
        /// Reflect-type controls, which FormProjectOpen_Load leaves enabled only in the default
        /// mode and in reflect-only mode.
        /// </summary>
        private Button buttonOpenReflect;
        private RadioButton radioButtonReflect;
        private OpenFileDialog openFileDialogReflect;
        /// <summary>
        /// Arguments To Input Only If True.
        /// </summary>
        private readonly bool inputOnly;
        /// <summary>
        /// Arguments To Analysis Only If True.
        /// </summary>
        private readonly bool analysisOnly;
        /// <summary>
        /// Arguments To Reflect Only If True.
        /// </summary>
        private readonly bool reflectOnly;
        /// <summary>
        /// True while FormProjectOpen_Load sets the radio buttons and while ShowRecentList runs;
        /// buttonRefresh_Click does nothing while it is set, so CheckedChanged events cannot start
        /// a nested rebuild.
        /// </summary>
        private bool drawing;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor called whenever this form is opened.
        /// This constructor is called everytime the form is openened not just every time a project is opened.
        /// </summary>
        /// <param name="mainClassIn">Pass the main Companion class.</param>
        /// <param name="sProjectDirectory">Pass the directory in which the projects are stored. Use an empty string 
        ///  if no startup directory is required.</param>
        /// <param name="InputOnlyIn">Arguments To Input Only If True.</param>
        /// <param name="AnalysisOnlyIn">Arguments To Analysis Only If True.</param>
        /// <param name="ReflectOnlyIn">Arguments To Reflect Only If True</param>
        public FormProjectOpen(Companion mainClassIn, string sProjectDirectory, bool InputOnlyIn, bool AnalysisOnlyIn, bool ReflectOnlyIn)
        {
            // Must run first, because the lines below set properties on controls and fields that
            // it creates.
            InitializeComponent();
            mainClass = mainClassIn;
            sStartDirectory = sProjectDirectory;
            inputOnly = InputOnlyIn;
            analysisOnly = AnalysisOnlyIn;
            reflectOnly = ReflectOnlyIn;
            // The dialog font comes from the main class's project settings rather than from the
            // designer resources.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }
        #endregion Constructor

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ImageList, so the icons are released only on an explicit
            // dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProjectOpen));
            this.listViewRecent = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.imageListOpen24 = new System.Windows.Forms.ImageList(this.components);
            this.buttonOpenProject = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.openFileDialogProject = new System.Windows.Forms.OpenFileDialog();
            this.buttonOK = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonOpenInput = new System.Windows.Forms.Button();
            this.buttonOpenAnalysis = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonProject = new System.Windows.Forms.RadioButton();
            this.radioButtonInput = new System.Windows.Forms.RadioButton();
            this.radioButtonAnalysis = new System.Windows.Forms.RadioButton();
            this.radioButtonAll = new System.Windows.Forms.RadioButton();
            this.buttonCleanList = new System.Windows.Forms.Button();
            this.buttonOpenReflect = new System.Windows.Forms.Button();
            this.radioButtonReflect = new System.Windows.Forms.RadioButton();
            this.openFileDialogInput = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogAnalysis = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogReflect = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // listViewRecent
            // 
            resources.ApplyResources(this.listViewRecent, "listViewRecent");
            this.listViewRecent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderPath});
            this.listViewRecent.FullRowSelect = true;
            this.listViewRecent.GridLines = true;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewRecent, resources.GetString("listViewRecent.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewRecent, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewRecent.HelpNavigator"))));
            this.listViewRecent.HideSelection = false;
            this.listViewRecent.Name = "listViewRecent";
            this.helpProviderCompanion.SetShowHelp(this.listViewRecent, ((bool)(resources.GetObject("listViewRecent.ShowHelp"))));
            this.listViewRecent.SmallImageList = this.imageListOpen24;
            this.listViewRecent.UseCompatibleStateImageBehavior = false;
            this.listViewRecent.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // columnHeaderPath
            // 
            resources.ApplyResources(this.columnHeaderPath, "columnHeaderPath");
            // 
            // imageListOpen24
            // 
            this.imageListOpen24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOpen24.ImageStream")));
            this.imageListOpen24.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOpen24.Images.SetKeyName(0, "EntryUnknown.ico");
            this.imageListOpen24.Images.SetKeyName(1, "CompanionProject.ico");
            this.imageListOpen24.Images.SetKeyName(2, "CompanionInput.ico");
            this.imageListOpen24.Images.SetKeyName(3, "Companion.ico");
            this.imageListOpen24.Images.SetKeyName(4, "CompanionAnalysis.ico");
            this.imageListOpen24.Images.SetKeyName(5, "CompanionReflect.ico");
            // 
            // buttonOpenProject
            // 
            resources.ApplyResources(this.buttonOpenProject, "buttonOpenProject");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenProject, resources.GetString("buttonOpenProject.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenProject, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenProject.HelpNavigator"))));
            this.buttonOpenProject.Name = "buttonOpenProject";
            this.helpProviderCompanion.SetShowHelp(this.buttonOpenProject, ((bool)(resources.GetObject("buttonOpenProject.ShowHelp"))));
            this.buttonOpenProject.Click += new System.EventHandler(this.buttonOpenProject_Click);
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
            // openFileDialogProject
            // 
            this.openFileDialogProject.DefaultExt = "qdf";
            resources.ApplyResources(this.openFileDialogProject, "openFileDialogProject");
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRefresh, resources.GetString("buttonRefresh.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRefresh, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRefresh.HelpNavigator"))));
            this.buttonRefresh.Name = "buttonRefresh";
            this.helpProviderCompanion.SetShowHelp(this.buttonRefresh, ((bool)(resources.GetObject("buttonRefresh.ShowHelp"))));
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonOpenInput
            // 
            resources.ApplyResources(this.buttonOpenInput, "buttonOpenInput");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenInput, resources.GetString("buttonOpenInput.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenInput.HelpNavigator"))));
            this.buttonOpenInput.Name = "buttonOpenInput";
            this.helpProviderCompanion.SetShowHelp(this.buttonOpenInput, ((bool)(resources.GetObject("buttonOpenInput.ShowHelp"))));
            this.buttonOpenInput.Click += new System.EventHandler(this.buttonOpenInput_Click);
            // 
            // buttonOpenAnalysis
            // 
            resources.ApplyResources(this.buttonOpenAnalysis, "buttonOpenAnalysis");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenAnalysis, resources.GetString("buttonOpenAnalysis.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenAnalysis, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenAnalysis.HelpNavigator"))));
            this.buttonOpenAnalysis.Name = "buttonOpenAnalysis";
            this.helpProviderCompanion.SetShowHelp(this.buttonOpenAnalysis, ((bool)(resources.GetObject("buttonOpenAnalysis.ShowHelp"))));
            this.buttonOpenAnalysis.Click += new System.EventHandler(this.buttonOpenAnalysis_Click);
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // radioButtonProject
            // 
            resources.ApplyResources(this.radioButtonProject, "radioButtonProject");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonProject, resources.GetString("radioButtonProject.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonProject, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonProject.HelpNavigator"))));
            this.radioButtonProject.Name = "radioButtonProject";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonProject, ((bool)(resources.GetObject("radioButtonProject.ShowHelp"))));
            this.radioButtonProject.UseVisualStyleBackColor = true;
            this.radioButtonProject.CheckedChanged += new System.EventHandler(this.RadioProject_Changed);
            // 
            // radioButtonInput
            // 
            resources.ApplyResources(this.radioButtonInput, "radioButtonInput");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonInput, resources.GetString("radioButtonInput.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonInput, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonInput.HelpNavigator"))));
            this.radioButtonInput.Name = "radioButtonInput";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonInput, ((bool)(resources.GetObject("radioButtonInput.ShowHelp"))));
            this.radioButtonInput.UseVisualStyleBackColor = true;
            this.radioButtonInput.CheckedChanged += new System.EventHandler(this.RadioInput_Changed);
            // 
            // radioButtonAnalysis
            // 
            resources.ApplyResources(this.radioButtonAnalysis, "radioButtonAnalysis");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAnalysis, resources.GetString("radioButtonAnalysis.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAnalysis, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAnalysis.HelpNavigator"))));
            this.radioButtonAnalysis.Name = "radioButtonAnalysis";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAnalysis, ((bool)(resources.GetObject("radioButtonAnalysis.ShowHelp"))));
            this.radioButtonAnalysis.UseVisualStyleBackColor = true;
            this.radioButtonAnalysis.CheckedChanged += new System.EventHandler(this.RadioAnlysis_Changed);
            // 
            // radioButtonAll
            // 
            resources.ApplyResources(this.radioButtonAll, "radioButtonAll");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonAll, resources.GetString("radioButtonAll.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonAll.HelpNavigator"))));
            this.radioButtonAll.Name = "radioButtonAll";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonAll, ((bool)(resources.GetObject("radioButtonAll.ShowHelp"))));
            this.radioButtonAll.UseVisualStyleBackColor = true;
            this.radioButtonAll.CheckedChanged += new System.EventHandler(this.RadioAll_Changed);
            // 
            // buttonCleanList
            // 
            resources.ApplyResources(this.buttonCleanList, "buttonCleanList");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCleanList, resources.GetString("buttonCleanList.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCleanList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCleanList.HelpNavigator"))));
            this.buttonCleanList.Name = "buttonCleanList";
            this.helpProviderCompanion.SetShowHelp(this.buttonCleanList, ((bool)(resources.GetObject("buttonCleanList.ShowHelp"))));
            this.buttonCleanList.UseVisualStyleBackColor = true;
            this.buttonCleanList.Click += new System.EventHandler(this.buttonCleanList_Click);
            // 
            // buttonOpenReflect
            // 
            resources.ApplyResources(this.buttonOpenReflect, "buttonOpenReflect");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenReflect, resources.GetString("buttonOpenReflect.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenReflect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenReflect.HelpNavigator"))));
            this.buttonOpenReflect.Name = "buttonOpenReflect";
            this.helpProviderCompanion.SetShowHelp(this.buttonOpenReflect, ((bool)(resources.GetObject("buttonOpenReflect.ShowHelp"))));
            this.buttonOpenReflect.Click += new System.EventHandler(this.buttonOpenReflect_Click);
            // 
            // radioButtonReflect
            // 
            resources.ApplyResources(this.radioButtonReflect, "radioButtonReflect");
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonReflect, resources.GetString("radioButtonReflect.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonReflect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonReflect.HelpNavigator"))));
            this.radioButtonReflect.Name = "radioButtonReflect";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonReflect, ((bool)(resources.GetObject("radioButtonReflect.ShowHelp"))));
            this.radioButtonReflect.UseVisualStyleBackColor = true;
            this.radioButtonReflect.CheckedChanged += new System.EventHandler(this.radioButtonReflect_CheckedChanged);
            // 
            // openFileDialogInput
            // 
            this.openFileDialogInput.DefaultExt = "qpsmrinp";
            resources.ApplyResources(this.openFileDialogInput, "openFileDialogInput");
            // 
            // openFileDialogAnalysis
            // 
            this.openFileDialogAnalysis.DefaultExt = "qpsmran";
            resources.ApplyResources(this.openFileDialogAnalysis, "openFileDialogAnalysis");
            // 
            // openFileDialogReflect
            // 
            this.openFileDialogReflect.DefaultExt = "qrfx";
            resources.ApplyResources(this.openFileDialogReflect, "openFileDialogReflect");
            // 
            // FormProjectOpen
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.radioButtonReflect);
            this.Controls.Add(this.buttonOpenReflect);
            this.Controls.Add(this.buttonCleanList);
            this.Controls.Add(this.radioButtonAll);
            this.Controls.Add(this.radioButtonAnalysis);
            this.Controls.Add(this.radioButtonInput);
            this.Controls.Add(this.radioButtonProject);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonOpenAnalysis);
            this.Controls.Add(this.buttonOpenInput);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOpenProject);
            this.Controls.Add(this.listViewRecent);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MinimizeBox = false;
            this.Name = "FormProjectOpen";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormProjectOpen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Form Designer generated code

        #region Event Handling

        /// <summary>
        /// Called after this form is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormProjectOpen_Load(object sender, System.EventArgs e)
        {
            // Resets the list state on every load, because the same form instance may be shown
            // again.
            sLastOnList = null;
            alRecent = null;
            // The sorter is created here but is attached to the list view only on the first column
            // click, so the list first appears in ShowRecentList's newest-first order.
            lvris = new listViewRecent_ItemSorter();
            listViewRecent.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            // Assign Event Handlers
            listViewRecent.DoubleClick += new EventHandler(listViewRecent_DoubleClick);
            // Double-click and column-click handlers are attached here rather than in
            // InitializeComponent.
            listViewRecent.ColumnClick += new ColumnClickEventHandler(this.listViewRecent_ColumnClick);
            // Setting Checked below raises CheckedChanged; with drawing set, buttonRefresh_Click
            // ignores those events, so the list is built once, at the end of this method.
            drawing = true;
            // 
            // Set Values On Radio Buttons
            //
            if (inputOnly)
            {
                // Input-only mode takes precedence over the other two flags: only the input filter
                // stays checked and only the input browse button stays enabled.
                buttonOpenProject.Enabled = false;
                buttonOpenAnalysis.Enabled = false;
                buttonOpenReflect.Enabled = false;
                radioButtonAll.Enabled = false;
                radioButtonInput.Checked = true;
                radioButtonProject.Enabled = false;
                radioButtonAnalysis.Enabled = false;
                radioButtonReflect.Enabled = false;
            }
            else
            {
                // Analysis-only mode is checked only when inputOnly is false, and reflect-only
                // mode only when both earlier flags are false.
                if (analysisOnly)
                {
                    buttonOpenProject.Enabled = false;
                    buttonOpenInput.Enabled = false;
                    buttonOpenReflect.Enabled = false;
                    radioButtonAnalysis.Checked = true;
                    radioButtonAll.Enabled = false;
                    radioButtonInput.Enabled = false;
                    radioButtonProject.Enabled = false;
                    // Analysis stays enabled so the checked filter is not shown greyed out.
                    radioButtonAnalysis.Enabled = true;
                    radioButtonReflect.Enabled = false;
                }
                else
                {
                    // Reflect-only mode leaves radioButtonReflect and buttonOpenReflect enabled,
                    // so it disables one control fewer than the modes above.
                    if (reflectOnly)
                    {
                        buttonOpenProject.Enabled = false;
                        buttonOpenInput.Enabled = false;
                        buttonOpenAnalysis.Enabled = false;
                        radioButtonAll.Enabled = false;
                        radioButtonInput.Enabled = false;
                        radioButtonProject.Enabled = false;
                        radioButtonAnalysis.Enabled = false;
                        radioButtonReflect.Checked = true;
                    }
                    else
                    {
                        // With no mode flag set, every control stays enabled and the All filter
                        // shows every entry.
                        radioButtonAll.Checked = true;
                    }
                }
            }
            // The flag is cleared before the call; ShowRecentList sets and clears it again itself.
            drawing = false;
            // false means the list is shown without removing entries whose files are missing.
            ShowRecentList(false);
        }

        /// <summary>
        /// Called when a column header is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewRecent_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Column 0 is the name and column 1 is the full path; the sorter ignores other
            // indexes. Sorting is always ascending, with no toggle on repeated clicks.
            lvris.ListViewSortColumn = e.Column;
            // Assigning ListViewItemSorter makes the ListView sort immediately, so Sort() is only
            // needed once a sorter is already attached.
            if (listViewRecent.ListViewItemSorter == null)
            {
                // Need to set it
                listViewRecent.ListViewItemSorter = lvris;
            }
            else
            {
                // Already set, so just resort
                listViewRecent.Sort();
            }
        }

        private void buttonRefresh_Click(object sender, System.EventArgs e)
        {
            // Skipped while drawing, so radio changes made during load or during a rebuild do not
            // start a rebuild of their own.
            if (!drawing)
            {
                // Detaching the sorter keeps the rebuilt list in ShowRecentList's newest-first
                // order until the next column click.
                listViewRecent.ListViewItemSorter = null;
                ShowRecentList(false);
            }
        }

        /// <summary>
        /// Called when OK button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            // Cleared first, so any path that does not reach the assignment below leaves no
            // selection behind.
            mainClass.sProjectToOpen = null;
            // Acts only on a single selected item.
            if (listViewRecent.SelectedItems.Count == 1)
            {
                if (alRecent != null)
                {
                    if (alRecent.Count > 0)
                    {
                        // Tag is a 1-based index into alRecent, so a Tag of 3 reads alRecent[2]; a
                        // Tag of 0 or one beyond the list count is ignored.
                        int I = (int)listViewRecent.SelectedItems[0].Tag;
                        if (I > 0 && I <= alRecent.Count)
                        {
                            // Drops the six-digit order prefix added in ShowRecentList, so
                            // "000012" followed by a path yields just the path.
                            string sPath = ((string)alRecent[I - 1]).Remove(0, 6);
                            // The file may have been moved or deleted since it was recorded. After
                            // the OK-only message box, returning leaves sProjectToOpen null.
                            if (!File.Exists(sPath))
                            {
                                if (MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + sPath, AllTexts.INF_Banner_Request,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                                {
                                    return;
                                }
                            }
                            // The caller reads the chosen path from the main class after the
                            // dialog closes.
                            mainClass.sProjectToOpen = sPath;
                            this.DialogResult = DialogResult.OK;
                            // sLastOnList holds the newest entry of the list, so reopening that
                            // same file does not add it to the recent list again.
                            if (mainClass.sProjectToOpen != sLastOnList)
                            {
                                RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All five radio handlers rebuild through buttonRefresh_Click with null arguments, which
        /// it never reads. CheckedChanged fires for the button being cleared as well as the one
        /// being set, so one switch can rebuild the list twice.
        /// </summary>
        private void RadioAll_Changed(object sender, System.EventArgs e)
        {
            buttonRefresh_Click(null, null);
        }

        /// <summary>
        /// Shows only .qdf entries.
        /// </summary>
        private void RadioProject_Changed(object sender, System.EventArgs e)
        {
            buttonRefresh_Click(null, null);
        }

        /// <summary>
        /// Shows only .qpsmrinp entries.
        /// </summary>
        private void RadioInput_Changed(object sender, System.EventArgs e)
        {
            buttonRefresh_Click(null, null);
        }

        /// <summary>
        /// Shows only .qpsmran entries.
        /// </summary>
        private void RadioAnlysis_Changed(object sender, System.EventArgs e)
        {
            buttonRefresh_Click(null, null);
        }

        /// <summary>
        /// Shows .qrfx and .qrf entries.
        /// </summary>
        private void radioButtonReflect_CheckedChanged(object sender, System.EventArgs e)
        {
            buttonRefresh_Click(null, null);
        }

        /// <summary>
        /// Leaves sProjectToOpen as it was, so a value set earlier in this dialog stays in place.
        /// </summary>
        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Repeats ButtonOK_Click's checks. No button with a DialogResult closes the form here, so
        /// it calls Close itself.
        /// </summary>
        private void listViewRecent_DoubleClick(object sender, System.EventArgs e)
        {
            if (listViewRecent.SelectedItems.Count == 1)
            {
                if (alRecent != null)
                {
                    if (alRecent.Count > 0)
                    {
                        // Tag is the 1-based alRecent position set in ShowRecentList; zero or
                        // out-of-range values are ignored.
                        int I = (int)listViewRecent.SelectedItems[0].Tag;
                        if (I > 0 && I <= alRecent.Count)
                        {
                            // Strips the six-digit order prefix to get the stored path.
                            string sPath = ((string)alRecent[I - 1]).Remove(0, 6);
                            if (!File.Exists(sPath))
                            {
                                if (MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + sPath, AllTexts.INF_Banner_Request,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                                {
                                    return;
                                }
                            }
                            mainClass.sProjectToOpen = sPath;
                            this.DialogResult = DialogResult.OK;
                            if (mainClass.sProjectToOpen != sLastOnList)
                            {
                                RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                            }
                            // Closes only after the result and the recent-list update are in
                            // place.
                            this.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Browses for a project file starting in sStartDirectory; an empty start directory leaves
        /// the dialog's default folder.
        /// </summary>
        private void buttonOpenProject_Click(object sender, System.EventArgs e)
        {
            openFileDialogProject.InitialDirectory = sStartDirectory;
            DialogResult dr = openFileDialogProject.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // OpenFileDialog checks by default that the file exists, so unlike the list path
                // there is no File.Exists test here.
                mainClass.sProjectToOpen = openFileDialogProject.FileName;
                this.DialogResult = DialogResult.OK;
                // As with the list, the file is recorded unless it is already the newest entry.
                if (mainClass.sProjectToOpen != sLastOnList)
                {
                    RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                }
                this.Close();
            }
        }

        /// <summary>
        /// Same flow as buttonOpenProject_Click, using the input-file dialog.
        /// </summary>
        private void buttonOpenInput_Click(object sender, System.EventArgs e)
        {
            openFileDialogInput.InitialDirectory = sStartDirectory;
            DialogResult dr = openFileDialogInput.ShowDialog();
            if (dr == DialogResult.OK)
            {
                mainClass.sProjectToOpen = openFileDialogInput.FileName;
                this.DialogResult = DialogResult.OK;
                if (mainClass.sProjectToOpen != sLastOnList)
                {
                    RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                }
                this.Close();
            }
        }

        /// <summary>
        /// Same flow as buttonOpenProject_Click, using the analysis-file dialog.
        /// </summary>
        private void buttonOpenAnalysis_Click(object sender, System.EventArgs e)
        {
            openFileDialogAnalysis.InitialDirectory = sStartDirectory;
            DialogResult dr = openFileDialogAnalysis.ShowDialog();
            if (dr == DialogResult.OK)
            {
                mainClass.sProjectToOpen = openFileDialogAnalysis.FileName;
                this.DialogResult = DialogResult.OK;
                if (mainClass.sProjectToOpen != sLastOnList)
                {
                    RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                }
                this.Close();
            }
        }

        /// <summary>
        /// Same flow as buttonOpenProject_Click, using the reflect-file dialog.
        /// </summary>
        private void buttonOpenReflect_Click(object sender, System.EventArgs e)
        {
            openFileDialogReflect.InitialDirectory = sStartDirectory;
            DialogResult dr = openFileDialogReflect.ShowDialog();
            if (dr == DialogResult.OK)
            {
                mainClass.sProjectToOpen = openFileDialogReflect.FileName;
                this.DialogResult = DialogResult.OK;
                if (mainClass.sProjectToOpen != sLastOnList)
                {
                    RecentList.AddToRecentList(mainClass.psMain, mainClass.sProjectToOpen);
                }
                this.Close();
            }
        }

        /// <summary>
        /// Shows the recent project list in the dialog.
        /// </summary>
        /// <param name="cleanUp"></param>
        private void ShowRecentList(bool cleanUp)
        {
            // Set for the whole rebuild and cleared at the end, so refresh requests that arrive in
            // the meantime are ignored.
            drawing = true;
            // Collects paths found missing, but only when cleanUp is true; they are shown in a log
            // and left out of the rewritten file.
            List<string> alNotExist = new List<string>();
            // nTotal counts lines read. nConsidered counts distinct paths. nValid counts entries
            // kept, whichever radio filter hides some of them from view.
            int nTotal = 0;
            int nValid = 0;
            int nConsidered = 0;
            // Cleared so that a failed read leaves no stale entries behind for the OK and
            // double-click handlers.
            alRecent = null;
            sLastOnList = "";
            listViewRecent.Items.Clear();
            StreamReader sr = null;
            string sFile = "";
            // Set when the older RecentFile is read or when trimming is due; either case leads to
            // a rewrite of RecentFileComp below.
            bool isOld = false;
            // Get Working Cursor
            Cursor oldCursor = this.Cursor;
            // The previous cursor is saved above and restored in both finally blocks.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Paired with EndUpdate in the finally block, so the list view is redrawn once
                // even if reading throws.
                listViewRecent.BeginUpdate();
                // This prevents flickering
                if (File.Exists(mainClass.psMain.RecentFileComp))
                {
                    // RecentFileComp is preferred and read with StreamReader's default encoding
                    // detection.
                    sFile = mainClass.psMain.RecentFileComp;
                    sr = new StreamReader(sFile);
                }
                else
                {
                    if (File.Exists(mainClass.psMain.RecentFile))
                    {
                        // Only the older file exists. It is read with the system default code page
                        // and flagged so its contents are saved into RecentFileComp as UTF-8.
                        isOld = true;
                        sFile = mainClass.psMain.RecentFile;
                        sr = new StreamReader(sFile, Encoding.Default);
                    }
                }
                // If neither file exists the list stays empty, and the check after the try block
                // disables OK.
                if (sr != null)
                {
                    // No Duplicates
                    Hashtable htDuplicates = new Hashtable();
                    // Limits each pass to one error message box, however many lines fail.
                    bool isMsgBoxShowing = false;
                    // Each line holds one path. A relative path is resolved against
                    // sStartDirectory, and Path.Combine keeps a rooted path unchanged.
                    string sLine = sr.ReadLine();
                    while (sLine != null)
                    {
                        nTotal++;
                        try
                        {
                            // Invalid path characters make Path.Combine throw; the catch below
                            // skips that line without stopping the loop.
                            string sTemp = Path.Combine(sStartDirectory, sLine.Trim());
                            // Remove duplicates considered to be duplicates.
                            if (htDuplicates.ContainsKey(sTemp))
                            {
                                // A repeated path drops its earlier entry so the later line number
                                // wins. For lines a, b, a, path b gets prefix 000002 and path a
                                // gets 000003, and nConsidered ends at 2.
                                htDuplicates.Remove(sTemp);
                                nConsidered--;
                            }
                            // Prefix 6 digit number to sort properly and avoid subsequent duplicates
                            htDuplicates.Add(sTemp, nTotal.ToString("000000") + sTemp);
                            // After the remove-and-add above, nConsidered stays equal to
                            // htDuplicates.Count.
                            nConsidered++;
                        }
                        catch (Exception ex)
                        {
                            if (!isMsgBoxShowing)
                            {
                                // Reports only the first failing line of this pass.
                                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                isMsgBoxShowing = true;
                            }
                        }
                        // Read Next Line
                        sLine = sr.ReadLine();
                    }
                    // Hashtable values come back in no set order, so they are copied and sorted
                    // below.
                    if (htDuplicates.Count > 0)
                    {
                        // Each value is the zero-padded line number followed by the path.
                        alRecent = new ArrayList(htDuplicates.Values);
                        // With the zero-padded prefix, string order equals line order, oldest
                        // first, while line numbers stay within six digits.
                        alRecent.Sort();
                        // The last sorted entry is the newest line; the open handlers compare
                        // against it.
                        sLastOnList = ((string)alRecent[nConsidered - 1]).Remove(0, 6);
                        // Walking from newest to oldest fills the list newest first. RemoveAt(I)
                        // shifts only indexes above I, so positions still to be visited keep their
                        // values.
                        for (int I = nConsidered - 1; I >= 0; I--)
                        {
                            try
                            {
                                // The prefix is stripped for file checks and display, while
                                // alRecent keeps the prefixed form.
                                string sFileName = ((string)alRecent[I]).Remove(0, 6);
                                string sExt = Path.GetExtension(sFileName);
                                // Missing files are dropped only during a clean-up pass; a normal
                                // refresh still lists them.
                                if (cleanUp && (!File.Exists(sFileName)))
                                {
                                    alRecent.RemoveAt(I);
                                    alNotExist.Add(sFileName);
                                    // Items listed so far moved down one position in alRecent
                                    foreach (ListViewItem lviShown in listViewRecent.Items)
                                    {
                                        // Items already listed came from indexes above I, so each
                                        // moves down one slot. For example, Tag 5 at index 4
                                        // becomes Tag 4 once index 3 is removed.
                                        lviShown.Tag = (int)lviShown.Tag - 1;
                                    }
                                    // Skips adding a list item for the removed entry.
                                    continue;
                                }
                                // Counted before the filter test, so entries hidden by the filter
                                // are still kept and saved.
                                nValid++;
                                // Image 0 is the unknown-entry icon, used when no extension test
                                // below matches.
                                ListViewItem lvi = new ListViewItem(Path.GetFileNameWithoutExtension(sFileName), 0);
                                // Set tag to position in alRecent or 0 if it does not exist
                                lvi.Tag = I + 1;
                                // The extension picks the icon index in imageListOpen24 (1 to 5).
                                // These comparisons are case-sensitive, except for .qdf.
                                if (string.Compare(sExt, ".qpsmrpr") == 0)
                                {
                                    lvi.ImageIndex = 1;
                                }
                                else
                                {
                                    if (string.Compare(sExt, ".qpsmrinp") == 0)
                                    {
                                        lvi.ImageIndex = 2;
                                    }
                                    else
                                    {
                                        // This test alone ignores case, so ".QDF" also gets icon
                                        // 3.
                                        if (string.Compare(sExt, ".qdf", true) == 0)
                                        {
                                            lvi.ImageIndex = 3;
                                        }
                                        else
                                        {
                                            if (string.Compare(sExt, ".qpsmran") == 0)
                                            {
                                                lvi.ImageIndex = 4;
                                            }
                                            else
                                            {
                                                if ((string.Compare(sExt, ".qrfx") == 0) || (string.Compare(sExt, ".qrf") == 0))
                                                {
                                                    lvi.ImageIndex = 5;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Radio buttons in one group allow at most one check, so each
                                // entry is added at most once. Every added item gets the path
                                // subitem that the sorter compares on.
                                if (radioButtonAll.Checked)
                                {
                                    // GetFullPath can throw on a bad path; the catch below then
                                    // skips the entry after it was counted in nValid.
                                    lvi.SubItems.Add(Path.GetFullPath(sFileName));
                                    listViewRecent.Items.Add(lvi);
                                }
                                if (radioButtonProject.Checked)
                                {
                                    // This filter compares the extension case-sensitively, unlike
                                    // the icon test above.
                                    if (string.Compare(sExt, ".qdf") == 0)
                                    {
                                        lvi.SubItems.Add(Path.GetFullPath(sFileName));
                                        listViewRecent.Items.Add(lvi);
                                    }
                                }
                                if (radioButtonInput.Checked)
                                {
                                    if (string.Compare(sExt, ".qpsmrinp") == 0)
                                    {
                                        lvi.SubItems.Add(Path.GetFullPath(sFileName));
                                        listViewRecent.Items.Add(lvi);
                                    }
                                }
                                if (radioButtonAnalysis.Checked)
                                {
                                    if (string.Compare(sExt, ".qpsmran") == 0)
                                    {
                                        lvi.SubItems.Add(Path.GetFullPath(sFileName));
                                        listViewRecent.Items.Add(lvi);
                                    }
                                }
                                if (radioButtonReflect.Checked)
                                {
                                    // The reflect filter accepts both .qrfx and .qrf.
                                    if ((string.Compare(sExt, ".qrfx") == 0) || (string.Compare(sExt, ".qrf") == 0))
                                    {
                                        lvi.SubItems.Add(Path.GetFullPath(sFileName));
                                        listViewRecent.Items.Add(lvi);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Shares the one-message limit with the reading loop above.
                                if (!isMsgBoxShowing)
                                {
                                    MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    isMsgBoxShowing = true;
                                }
                            }
                        }
                    }
                    // Selects the newest visible entry, so pressing Enter can open it with OK
                    // straight away.
                    if (listViewRecent.Items.Count > 0)
                    {
                        listViewRecent.Items[0].Selected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from opening or reading the recent file itself.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Release Normal Cursor
                this.Cursor = oldCursor;
                // The reader is closed on every path, including after an exception.
                if (sr != null)
                {
                    sr.Close();
                }
                listViewRecent.EndUpdate();
            }
            // With nothing to open, OK is disabled and Enter triggers the project browse button
            // instead.
            if (alRecent == null || alRecent.Count == 0)
            {
                buttonOK.Enabled = false;
                this.AcceptButton = buttonOpenProject;
            }
            // Saving is considered only when entries were read, or when a clean-up pass found
            // missing files.
            if ((alRecent != null && alRecent.Count > 0) || (cleanUp && (alNotExist.Count > 0)))
            {
                // Reduce the size of the recent project file.
                int nToSave = nValid;
                // If more than 40 read lines were not kept (duplicates, removed or failed
                // entries), the file is rewritten. For example, 150 lines with 100 kept gives 150
                // > 140, so a rewrite happens.
                int nMaxRecent = 40;
                if (nTotal > (nValid + nMaxRecent))
                {
                    isOld = true;
                }
                // Above 120 kept entries the file is cut to the newest 100. For example, with
                // nValid 130 the loop writes indexes 30 to 129.
                int nMinSaveValid = 100;
                int nMinReductionBeforeSave = 20;
                if (nValid > (nMinSaveValid + nMinReductionBeforeSave))
                {
                    isOld = true;
                    nToSave = nMinSaveValid;
                }
                // Save only if a conditions is true else do nothing.
                if ((cleanUp && (alNotExist.Count > 0)) || isOld)
                {
                    // Get Working Cursor
                    oldCursor = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    StreamWriter sw = null;
                    try
                    {
                        // Overwrites RecentFileComp (append is false) as UTF-8 with a byte-order
                        // mark, whichever file was read.
                        sw = new StreamWriter(mainClass.psMain.RecentFileComp, false, new UTF8Encoding(true, false));
                        if (sw != null)
                        {
                            // Save the most recently opened projects, no more than nToSave projects.
                            for (int I = nValid - nToSave; I < nValid; I++)
                            {
                                // Written oldest first, so the next read assigns ascending line
                                // numbers in the same order. The paths are saved in their combined
                                // form.
                                string sPath = ((string)alRecent[I]).Remove(0, 6);
                                sw.WriteLine(sPath);
                            }
                        }
                        // The log lists every path removed during this clean-up pass.
                        if (cleanUp && (alNotExist.Count > 0))
                        {
                            // Display non existent projects.
                            EntryLog el = new EntryLog(AllTexts.INF_Log_Scan, sFile);
                            foreach (string sFileName in alNotExist)
                            {
                                el.AddInformation(sFileName, AllTexts.INF_Not_Found);
                            }
                            if (el.HasContents)
                            {
                                // Shown modeless and owned by this dialog, so the log stays above
                                // it and closes with it.
                                FormLog frmListing = new FormLog(mainClass, el, null);
                                this.AddOwnedForm(frmListing);
                                frmListing.Show();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write failure is reported, but the list already shown stays as it is.
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Release Normal Cursor
                        this.Cursor = oldCursor;
                        // Closing the writer flushes the new contents to disk.
                        if (sw != null)
                        {
                            sw.Close();
                        }
                    }
                }
            }
            // Cleared last, so radio events are accepted again once the list and file are settled.
            drawing = false;
        }

        /// <summary>
        /// Rebuilds with cleanUp true, which removes missing files from the list and from the saved
        /// file, and logs them.
        /// </summary>
        private void buttonCleanList_Click(object sender, System.EventArgs e)
        {
            ShowRecentList(true);
        }

        /// <summary>
        /// IComparer object to sort listViewRecent
        /// </summary>
        private class listViewRecent_ItemSorter : System.Collections.IComparer 
        {
            /// <summary>
            /// sort column number
            /// </summary>
            public int ListViewSortColumn;

            /// <summary>
            /// Method required by IComparer.
            /// </summary>
            /// <param name="objectA">One ListViewItem object to compare</param>
            /// <param name="objectB">Second ListViewItem object to compare</param>
            /// <returns></returns>
            public int Compare(object objectA, object objectB)
            {
                // Only the name (0) and path (1) columns are compared; any other index treats all
                // items as equal.
                if ((ListViewSortColumn >= 0) && (ListViewSortColumn <= 1))
                {
                    // Uses the string's culture-aware CompareTo, ascending; every item added by
                    // ShowRecentList has both subitems.
                    return ((ListViewItem)objectA).SubItems[ListViewSortColumn].Text.CompareTo(((ListViewItem)objectB).SubItems[ListViewSortColumn].Text);
                }
                return 0;
            }
        }
        #endregion Event Handling

    }
}
