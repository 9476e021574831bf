namespace VeldaTro.Britenix.Program
  {
  partial class UserControlFilter
    {
    private System.ComponentModel.IContainer components;

    protected override void Dispose (bool disposing)
      {
      if (disposing && components != null)
        {
        components.Dispose ();
        }
      base.Dispose (disposing);
      }

    #region Component Designer generated code

    private void InitializeComponent ()
      {
      this.components = new System.ComponentModel.Container ();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (UserControlFilter));
      this.imageListDefinition = new System.Windows.Forms.ImageList (this.components);
      this.tabControlFilter = new System.Windows.Forms.TabControl ();
      this.tabPageFilterFilter = new System.Windows.Forms.TabPage ();
      this.buttonNext = new System.Windows.Forms.Button ();
      this.buttonPrevious = new System.Windows.Forms.Button ();
      this.buttonR = new System.Windows.Forms.Button ();
      this.buttonT = new System.Windows.Forms.Button ();
      this.buttonF = new System.Windows.Forms.Button ();
      this.buttonLock = new System.Windows.Forms.Button ();
      this.buttonUndoText = new System.Windows.Forms.Button ();
      this.buttonFilterDef = new System.Windows.Forms.Button ();
      this.labelFilterDefinition = new System.Windows.Forms.Label ();
      this.textBoxFilterSyntax = new System.Windows.Forms.TextBox ();
      this.labelFilterText = new System.Windows.Forms.Label ();
      this.textBoxFilterText = new System.Windows.Forms.TextBox ();
      this.tabPageTests = new System.Windows.Forms.TabPage ();
      this.labelPriority = new System.Windows.Forms.Label ();
      this.buttonInsertBefore = new System.Windows.Forms.Button ();
      this.buttonDelete = new System.Windows.Forms.Button ();
      this.radioButtonOr = new System.Windows.Forms.RadioButton ();
      this.radioButtonAnd = new System.Windows.Forms.RadioButton ();
      this.buttonHigher = new System.Windows.Forms.Button ();
      this.buttonLower = new System.Windows.Forms.Button ();
      this.buttonEdit = new System.Windows.Forms.Button ();
      this.buttonInsert = new System.Windows.Forms.Button ();
      this.listViewTests = new System.Windows.Forms.ListView ();
      this.columnHeaderTest = new System.Windows.Forms.ColumnHeader ();
      this.columnHeaderType = new System.Windows.Forms.ColumnHeader ();
      this.columnHeaderStart = new System.Windows.Forms.ColumnHeader ();
      this.columnHeaderEnd = new System.Windows.Forms.ColumnHeader ();
      this.tabPageFilterOrder = new System.Windows.Forms.TabPage ();
      this.panelLogic = new System.Windows.Forms.Panel ();
      this.pictureBoxFilterShowLevel = new System.Windows.Forms.PictureBox ();
      this.imageListTabFilter = new System.Windows.Forms.ImageList (this.components);
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider ();
      this.buttonS = new System.Windows.Forms.Button ();
      this.tabControlFilter.SuspendLayout ();
      this.tabPageFilterFilter.SuspendLayout ();
      this.tabPageTests.SuspendLayout ();
      this.tabPageFilterOrder.SuspendLayout ();
      this.panelLogic.SuspendLayout ();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilterShowLevel)).BeginInit ();
      this.SuspendLayout ();
      //
      // imageListDefinition
      //
      this.imageListDefinition.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageListDefinition.ImageStream")));
      this.imageListDefinition.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListDefinition.Images.SetKeyName (0, "");
      this.imageListDefinition.Images.SetKeyName (1, "");
      this.imageListDefinition.Images.SetKeyName (2, "");
      this.imageListDefinition.Images.SetKeyName (3, "");
      this.imageListDefinition.Images.SetKeyName (4, "");
      this.imageListDefinition.Images.SetKeyName (5, "EntryResponsePrevious.ico");
      this.imageListDefinition.Images.SetKeyName (6, "EntryResponseNext.ico");
      //
      // tabControlFilter
      //
      this.tabControlFilter.Controls.Add (this.tabPageFilterFilter);
      this.tabControlFilter.Controls.Add (this.tabPageTests);
      this.tabControlFilter.Controls.Add (this.tabPageFilterOrder);
      resources.ApplyResources (this.tabControlFilter, "tabControlFilter");
      this.helpProviderCompanion.SetHelpKeyword (this.tabControlFilter, resources.GetString ("tabControlFilter.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.tabControlFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("tabControlFilter.HelpNavigator"))));
      this.tabControlFilter.ImageList = this.imageListTabFilter;
      this.tabControlFilter.Name = "tabControlFilter";
      this.tabControlFilter.SelectedIndex = 0;
      this.helpProviderCompanion.SetShowHelp (this.tabControlFilter, ((bool)(resources.GetObject ("tabControlFilter.ShowHelp"))));
      //
      // tabPageFilterFilter
      //
      this.tabPageFilterFilter.Controls.Add (this.buttonS);
      this.tabPageFilterFilter.Controls.Add (this.buttonNext);
      this.tabPageFilterFilter.Controls.Add (this.buttonPrevious);
      this.tabPageFilterFilter.Controls.Add (this.buttonR);
      this.tabPageFilterFilter.Controls.Add (this.buttonT);
      this.tabPageFilterFilter.Controls.Add (this.buttonF);
      this.tabPageFilterFilter.Controls.Add (this.buttonLock);
      this.tabPageFilterFilter.Controls.Add (this.buttonUndoText);
      this.tabPageFilterFilter.Controls.Add (this.buttonFilterDef);
      this.tabPageFilterFilter.Controls.Add (this.labelFilterDefinition);
      this.tabPageFilterFilter.Controls.Add (this.textBoxFilterSyntax);
      this.tabPageFilterFilter.Controls.Add (this.labelFilterText);
      this.tabPageFilterFilter.Controls.Add (this.textBoxFilterText);
      this.helpProviderCompanion.SetHelpKeyword (this.tabPageFilterFilter, resources.GetString ("tabPageFilterFilter.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.tabPageFilterFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("tabPageFilterFilter.HelpNavigator"))));
      resources.ApplyResources (this.tabPageFilterFilter, "tabPageFilterFilter");
      this.tabPageFilterFilter.Name = "tabPageFilterFilter";
      this.helpProviderCompanion.SetShowHelp (this.tabPageFilterFilter, ((bool)(resources.GetObject ("tabPageFilterFilter.ShowHelp"))));
      //
      // buttonNext
      //
      this.helpProviderCompanion.SetHelpKeyword (this.buttonNext, resources.GetString ("buttonNext.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonNext, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonNext.HelpNavigator"))));
      resources.ApplyResources (this.buttonNext, "buttonNext");
      this.buttonNext.ImageList = this.imageListDefinition;
      this.buttonNext.Name = "buttonNext";
      this.helpProviderCompanion.SetShowHelp (this.buttonNext, ((bool)(resources.GetObject ("buttonNext.ShowHelp"))));
      this.buttonNext.Click += new System.EventHandler (this.buttonNext_Click);
      //
      // buttonPrevious
      //
      this.helpProviderCompanion.SetHelpKeyword (this.buttonPrevious, resources.GetString ("buttonPrevious.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonPrevious, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonPrevious.HelpNavigator"))));
      resources.ApplyResources (this.buttonPrevious, "buttonPrevious");
      this.buttonPrevious.ImageList = this.imageListDefinition;
      this.buttonPrevious.Name = "buttonPrevious";
      this.helpProviderCompanion.SetShowHelp (this.buttonPrevious, ((bool)(resources.GetObject ("buttonPrevious.ShowHelp"))));
      this.buttonPrevious.Click += new System.EventHandler (this.buttonPrevious_Click);
      //
      // buttonR
      //
      resources.ApplyResources (this.buttonR, "buttonR");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonR, resources.GetString ("buttonR.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonR, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonR.HelpNavigator"))));
      this.buttonR.Name = "buttonR";
      this.helpProviderCompanion.SetShowHelp (this.buttonR, ((bool)(resources.GetObject ("buttonR.ShowHelp"))));
      this.buttonR.Click += new System.EventHandler (this.buttonR_Click);
      //
      // buttonT
      //
      resources.ApplyResources (this.buttonT, "buttonT");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonT, resources.GetString ("buttonT.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonT, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonT.HelpNavigator"))));
      this.buttonT.Name = "buttonT";
      this.helpProviderCompanion.SetShowHelp (this.buttonT, ((bool)(resources.GetObject ("buttonT.ShowHelp"))));
      this.buttonT.Click += new System.EventHandler (this.buttonT_Click);
      //
      // buttonF
      //
      resources.ApplyResources (this.buttonF, "buttonF");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonF, resources.GetString ("buttonF.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonF, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonF.HelpNavigator"))));
      this.buttonF.Name = "buttonF";
      this.helpProviderCompanion.SetShowHelp (this.buttonF, ((bool)(resources.GetObject ("buttonF.ShowHelp"))));
      this.buttonF.Click += new System.EventHandler (this.buttonF_Click);
      //
      // buttonLock
      //
      resources.ApplyResources (this.buttonLock, "buttonLock");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonLock, resources.GetString ("buttonLock.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonLock, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonLock.HelpNavigator"))));
      this.buttonLock.ImageList = this.imageListDefinition;
      this.buttonLock.Name = "buttonLock";
      this.helpProviderCompanion.SetShowHelp (this.buttonLock, ((bool)(resources.GetObject ("buttonLock.ShowHelp"))));
      this.buttonLock.Click += new System.EventHandler (this.buttonLock_Click);
      //
      // buttonUndoText
      //
      resources.ApplyResources (this.buttonUndoText, "buttonUndoText");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonUndoText, resources.GetString ("buttonUndoText.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonUndoText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonUndoText.HelpNavigator"))));
      this.buttonUndoText.ImageList = this.imageListDefinition;
      this.buttonUndoText.Name = "buttonUndoText";
      this.helpProviderCompanion.SetShowHelp (this.buttonUndoText, ((bool)(resources.GetObject ("buttonUndoText.ShowHelp"))));
      this.buttonUndoText.Click += new System.EventHandler (this.buttonUndoText_Click);
      //
      // buttonFilterDef
      //
      resources.ApplyResources (this.buttonFilterDef, "buttonFilterDef");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonFilterDef, resources.GetString ("buttonFilterDef.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonFilterDef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonFilterDef.HelpNavigator"))));
      this.buttonFilterDef.ImageList = this.imageListDefinition;
      this.buttonFilterDef.Name = "buttonFilterDef";
      this.helpProviderCompanion.SetShowHelp (this.buttonFilterDef, ((bool)(resources.GetObject ("buttonFilterDef.ShowHelp"))));
      this.buttonFilterDef.Click += new System.EventHandler (this.buttonFilterDef_Click);
      //
      // labelFilterDefinition
      //
      this.labelFilterDefinition.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword (this.labelFilterDefinition, resources.GetString ("labelFilterDefinition.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.labelFilterDefinition, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("labelFilterDefinition.HelpNavigator"))));
      resources.ApplyResources (this.labelFilterDefinition, "labelFilterDefinition");
      this.labelFilterDefinition.Name = "labelFilterDefinition";
      this.helpProviderCompanion.SetShowHelp (this.labelFilterDefinition, ((bool)(resources.GetObject ("labelFilterDefinition.ShowHelp"))));
      //
      // textBoxFilterSyntax
      //
      resources.ApplyResources (this.textBoxFilterSyntax, "textBoxFilterSyntax");
      this.helpProviderCompanion.SetHelpKeyword (this.textBoxFilterSyntax, resources.GetString ("textBoxFilterSyntax.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.textBoxFilterSyntax, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("textBoxFilterSyntax.HelpNavigator"))));
      this.textBoxFilterSyntax.Name = "textBoxFilterSyntax";
      this.helpProviderCompanion.SetShowHelp (this.textBoxFilterSyntax, ((bool)(resources.GetObject ("textBoxFilterSyntax.ShowHelp"))));
      this.textBoxFilterSyntax.TextChanged += new System.EventHandler (this.textBoxFilterSyntax_TextChanged);
      //
      // labelFilterText
      //
      this.labelFilterText.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword (this.labelFilterText, resources.GetString ("labelFilterText.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.labelFilterText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("labelFilterText.HelpNavigator"))));
      resources.ApplyResources (this.labelFilterText, "labelFilterText");
      this.labelFilterText.Name = "labelFilterText";
      this.helpProviderCompanion.SetShowHelp (this.labelFilterText, ((bool)(resources.GetObject ("labelFilterText.ShowHelp"))));
      //
      // textBoxFilterText
      //
      resources.ApplyResources (this.textBoxFilterText, "textBoxFilterText");
      this.helpProviderCompanion.SetHelpKeyword (this.textBoxFilterText, resources.GetString ("textBoxFilterText.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.textBoxFilterText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("textBoxFilterText.HelpNavigator"))));
      this.textBoxFilterText.Name = "textBoxFilterText";
      this.helpProviderCompanion.SetShowHelp (this.textBoxFilterText, ((bool)(resources.GetObject ("textBoxFilterText.ShowHelp"))));
      this.textBoxFilterText.TextChanged += new System.EventHandler (this.textBoxFilterText_TextChanged);
      //
      // tabPageTests
      //
      this.tabPageTests.Controls.Add (this.labelPriority);
      this.tabPageTests.Controls.Add (this.buttonInsertBefore);
      this.tabPageTests.Controls.Add (this.buttonDelete);
      this.tabPageTests.Controls.Add (this.radioButtonOr);
      this.tabPageTests.Controls.Add (this.radioButtonAnd);
      this.tabPageTests.Controls.Add (this.buttonHigher);
      this.tabPageTests.Controls.Add (this.buttonLower);
      this.tabPageTests.Controls.Add (this.buttonEdit);
      this.tabPageTests.Controls.Add (this.buttonInsert);
      this.tabPageTests.Controls.Add (this.listViewTests);
      this.helpProviderCompanion.SetHelpKeyword (this.tabPageTests, resources.GetString ("tabPageTests.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.tabPageTests, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("tabPageTests.HelpNavigator"))));
      resources.ApplyResources (this.tabPageTests, "tabPageTests");
      this.tabPageTests.Name = "tabPageTests";
      this.helpProviderCompanion.SetShowHelp (this.tabPageTests, ((bool)(resources.GetObject ("tabPageTests.ShowHelp"))));
      //
      // labelPriority
      //
      this.labelPriority.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword (this.labelPriority, resources.GetString ("labelPriority.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.labelPriority, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("labelPriority.HelpNavigator"))));
      resources.ApplyResources (this.labelPriority, "labelPriority");
      this.labelPriority.Name = "labelPriority";
      this.helpProviderCompanion.SetShowHelp (this.labelPriority, ((bool)(resources.GetObject ("labelPriority.ShowHelp"))));
      //
      // buttonInsertBefore
      //
      resources.ApplyResources (this.buttonInsertBefore, "buttonInsertBefore");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonInsertBefore, resources.GetString ("buttonInsertBefore.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonInsertBefore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonInsertBefore.HelpNavigator"))));
      this.buttonInsertBefore.Name = "buttonInsertBefore";
      this.helpProviderCompanion.SetShowHelp (this.buttonInsertBefore, ((bool)(resources.GetObject ("buttonInsertBefore.ShowHelp"))));
      this.buttonInsertBefore.Click += new System.EventHandler (this.buttonInsertBefore_Click);
      //
      // buttonDelete
      //
      resources.ApplyResources (this.buttonDelete, "buttonDelete");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonDelete, resources.GetString ("buttonDelete.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonDelete, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonDelete.HelpNavigator"))));
      this.buttonDelete.Name = "buttonDelete";
      this.helpProviderCompanion.SetShowHelp (this.buttonDelete, ((bool)(resources.GetObject ("buttonDelete.ShowHelp"))));
      this.buttonDelete.Click += new System.EventHandler (this.buttonDelete_Click);
      //
      // radioButtonOr
      //
      resources.ApplyResources (this.radioButtonOr, "radioButtonOr");
      this.helpProviderCompanion.SetHelpKeyword (this.radioButtonOr, resources.GetString ("radioButtonOr.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.radioButtonOr, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("radioButtonOr.HelpNavigator"))));
      this.radioButtonOr.Name = "radioButtonOr";
      this.helpProviderCompanion.SetShowHelp (this.radioButtonOr, ((bool)(resources.GetObject ("radioButtonOr.ShowHelp"))));
      this.radioButtonOr.CheckedChanged += new System.EventHandler (this.radioButtonOr_CheckedChanged);
      //
      // radioButtonAnd
      //
      resources.ApplyResources (this.radioButtonAnd, "radioButtonAnd");
      this.helpProviderCompanion.SetHelpKeyword (this.radioButtonAnd, resources.GetString ("radioButtonAnd.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.radioButtonAnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("radioButtonAnd.HelpNavigator"))));
      this.radioButtonAnd.Name = "radioButtonAnd";
      this.helpProviderCompanion.SetShowHelp (this.radioButtonAnd, ((bool)(resources.GetObject ("radioButtonAnd.ShowHelp"))));
      this.radioButtonAnd.CheckedChanged += new System.EventHandler (this.radioButtonAnd_CheckedChanged);
      //
      // buttonHigher
      //
      resources.ApplyResources (this.buttonHigher, "buttonHigher");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonHigher, resources.GetString ("buttonHigher.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonHigher, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonHigher.HelpNavigator"))));
      this.buttonHigher.Name = "buttonHigher";
      this.helpProviderCompanion.SetShowHelp (this.buttonHigher, ((bool)(resources.GetObject ("buttonHigher.ShowHelp"))));
      this.buttonHigher.Click += new System.EventHandler (this.buttonHigher_Click);
      //
      // buttonLower
      //
      resources.ApplyResources (this.buttonLower, "buttonLower");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonLower, resources.GetString ("buttonLower.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonLower, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonLower.HelpNavigator"))));
      this.buttonLower.Name = "buttonLower";
      this.helpProviderCompanion.SetShowHelp (this.buttonLower, ((bool)(resources.GetObject ("buttonLower.ShowHelp"))));
      this.buttonLower.Click += new System.EventHandler (this.buttonLower_Click);
      //
      // buttonEdit
      //
      resources.ApplyResources (this.buttonEdit, "buttonEdit");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonEdit, resources.GetString ("buttonEdit.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonEdit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonEdit.HelpNavigator"))));
      this.buttonEdit.Name = "buttonEdit";
      this.helpProviderCompanion.SetShowHelp (this.buttonEdit, ((bool)(resources.GetObject ("buttonEdit.ShowHelp"))));
      this.buttonEdit.Click += new System.EventHandler (this.buttonEdit_Click);
      //
      // buttonInsert
      //
      resources.ApplyResources (this.buttonInsert, "buttonInsert");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonInsert, resources.GetString ("buttonInsert.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonInsert, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonInsert.HelpNavigator"))));
      this.buttonInsert.Name = "buttonInsert";
      this.helpProviderCompanion.SetShowHelp (this.buttonInsert, ((bool)(resources.GetObject ("buttonInsert.ShowHelp"))));
      this.buttonInsert.Click += new System.EventHandler (this.buttonInsert_Click);
      //
      // listViewTests
      //
      resources.ApplyResources (this.listViewTests, "listViewTests");
      this.listViewTests.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
        this.columnHeaderTest,
        this.columnHeaderType,
        this.columnHeaderStart,
        this.columnHeaderEnd});
      this.helpProviderCompanion.SetHelpKeyword (this.listViewTests, resources.GetString ("listViewTests.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.listViewTests, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("listViewTests.HelpNavigator"))));
      this.listViewTests.HideSelection = false;
      this.listViewTests.Name = "listViewTests";
      this.helpProviderCompanion.SetShowHelp (this.listViewTests, ((bool)(resources.GetObject ("listViewTests.ShowHelp"))));
      this.listViewTests.UseCompatibleStateImageBehavior = false;
      this.listViewTests.View = System.Windows.Forms.View.Details;
      this.listViewTests.SelectedIndexChanged += new System.EventHandler (this.listViewTests_SelectedIndexChanged);
      //
      // columnHeaderTest
      //
      resources.ApplyResources (this.columnHeaderTest, "columnHeaderTest");
      //
      // columnHeaderType
      //
      resources.ApplyResources (this.columnHeaderType, "columnHeaderType");
      //
      // columnHeaderStart
      //
      resources.ApplyResources (this.columnHeaderStart, "columnHeaderStart");
      //
      // columnHeaderEnd
      //
      resources.ApplyResources (this.columnHeaderEnd, "columnHeaderEnd");
      //
      // tabPageFilterOrder
      //
      this.tabPageFilterOrder.Controls.Add (this.panelLogic);
      this.helpProviderCompanion.SetHelpKeyword (this.tabPageFilterOrder, resources.GetString ("tabPageFilterOrder.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.tabPageFilterOrder, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("tabPageFilterOrder.HelpNavigator"))));
      resources.ApplyResources (this.tabPageFilterOrder, "tabPageFilterOrder");
      this.tabPageFilterOrder.Name = "tabPageFilterOrder";
      this.helpProviderCompanion.SetShowHelp (this.tabPageFilterOrder, ((bool)(resources.GetObject ("tabPageFilterOrder.ShowHelp"))));
      //
      // panelLogic
      //
      resources.ApplyResources (this.panelLogic, "panelLogic");
      this.panelLogic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panelLogic.Controls.Add (this.pictureBoxFilterShowLevel);
      this.helpProviderCompanion.SetHelpKeyword (this.panelLogic, resources.GetString ("panelLogic.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.panelLogic, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("panelLogic.HelpNavigator"))));
      this.panelLogic.Name = "panelLogic";
      this.helpProviderCompanion.SetShowHelp (this.panelLogic, ((bool)(resources.GetObject ("panelLogic.ShowHelp"))));
      //
      // pictureBoxFilterShowLevel
      //
      this.pictureBoxFilterShowLevel.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.helpProviderCompanion.SetHelpKeyword (this.pictureBoxFilterShowLevel, resources.GetString ("pictureBoxFilterShowLevel.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.pictureBoxFilterShowLevel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("pictureBoxFilterShowLevel.HelpNavigator"))));
      resources.ApplyResources (this.pictureBoxFilterShowLevel, "pictureBoxFilterShowLevel");
      this.pictureBoxFilterShowLevel.Name = "pictureBoxFilterShowLevel";
      this.helpProviderCompanion.SetShowHelp (this.pictureBoxFilterShowLevel, ((bool)(resources.GetObject ("pictureBoxFilterShowLevel.ShowHelp"))));
      this.pictureBoxFilterShowLevel.TabStop = false;
      //
      // imageListTabFilter
      //
      this.imageListTabFilter.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageListTabFilter.ImageStream")));
      this.imageListTabFilter.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListTabFilter.Images.SetKeyName (0, "");
      this.imageListTabFilter.Images.SetKeyName (1, "");
      this.imageListTabFilter.Images.SetKeyName (2, "");
      this.imageListTabFilter.Images.SetKeyName (3, "");
      //
      // helpProviderCompanion
      //
      resources.ApplyResources (this.helpProviderCompanion, "helpProviderCompanion");
      //
      // buttonS
      //
      resources.ApplyResources (this.buttonS, "buttonS");
      this.helpProviderCompanion.SetHelpKeyword (this.buttonS, resources.GetString ("buttonS.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this.buttonS, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("buttonS.HelpNavigator"))));
      this.buttonS.Name = "buttonS";
      this.helpProviderCompanion.SetShowHelp (this.buttonS, ((bool)(resources.GetObject ("buttonS.ShowHelp"))));
      this.buttonS.Click += new System.EventHandler (this.buttonS_Click);
      //
      // UserControlFilter
      //
      resources.ApplyResources (this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add (this.tabControlFilter);
      this.helpProviderCompanion.SetHelpKeyword (this, resources.GetString ("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator (this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject ("$this.HelpNavigator"))));
      this.Name = "UserControlFilter";
      this.helpProviderCompanion.SetShowHelp (this, ((bool)(resources.GetObject ("$this.ShowHelp"))));
      this.Load += new System.EventHandler (this.UserControlFilter_Load);
      this.tabControlFilter.ResumeLayout (false);
      this.tabPageFilterFilter.ResumeLayout (false);
      this.tabPageFilterFilter.PerformLayout ();
      this.tabPageTests.ResumeLayout (false);
      this.tabPageTests.PerformLayout ();
      this.tabPageFilterOrder.ResumeLayout (false);
      this.panelLogic.ResumeLayout (false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFilterShowLevel)).EndInit ();
      this.ResumeLayout (false);
      }

    #endregion

    private System.Windows.Forms.ImageList imageListDefinition;
    private System.Windows.Forms.TabControl tabControlFilter;
    private System.Windows.Forms.TabPage tabPageFilterFilter;
    private System.Windows.Forms.TabPage tabPageFilterOrder;
    private System.Windows.Forms.Button buttonUndoText;
    private System.Windows.Forms.Button buttonFilterDef;
    private System.Windows.Forms.Label labelFilterDefinition;
    private System.Windows.Forms.TextBox textBoxFilterSyntax;
    private System.Windows.Forms.Label labelFilterText;
    private System.Windows.Forms.TextBox textBoxFilterText;
    private System.Windows.Forms.Panel panelLogic;
    private System.Windows.Forms.PictureBox pictureBoxFilterShowLevel;
    private System.Windows.Forms.ImageList imageListTabFilter;
    private System.Windows.Forms.Button buttonLock;
    private System.Windows.Forms.Button buttonF;
    private System.Windows.Forms.Button buttonT;
    private System.Windows.Forms.Button buttonR;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.TabPage tabPageTests;
    private System.Windows.Forms.ListView listViewTests;
    private System.Windows.Forms.Button buttonInsert;
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Button buttonLower;
    private System.Windows.Forms.Button buttonHigher;
    private System.Windows.Forms.RadioButton radioButtonAnd;
    private System.Windows.Forms.RadioButton radioButtonOr;
    private System.Windows.Forms.ColumnHeader columnHeaderTest;
    private System.Windows.Forms.ColumnHeader columnHeaderType;
    private System.Windows.Forms.Button buttonDelete;
    private System.Windows.Forms.ColumnHeader columnHeaderStart;
    private System.Windows.Forms.ColumnHeader columnHeaderEnd;
    private System.Windows.Forms.Button buttonInsertBefore;
    private System.Windows.Forms.Button buttonNext;
    private System.Windows.Forms.Button buttonPrevious;
    private System.Windows.Forms.Label labelPriority;
    private System.Windows.Forms.Button buttonS;
    }
  }
