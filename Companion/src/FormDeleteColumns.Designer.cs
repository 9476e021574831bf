namespace VeldaTro.Britenix.Program
{
  partial class FormDeleteColumns
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDeleteColumns));
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonApply = new System.Windows.Forms.Button();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.listViewSelect = new System.Windows.Forms.ListView();
      this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
      this.textBoxStart = new System.Windows.Forms.TextBox();
      this.buttonStart = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.labelSelected = new System.Windows.Forms.Label();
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
      // buttonApply
      // 
      resources.ApplyResources(this.buttonApply, "buttonApply");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonApply, resources.GetString("buttonApply.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonApply.HelpNavigator"))));
      this.buttonApply.Name = "buttonApply";
      this.helpProviderCompanion.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
      this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // listViewSelect
      // 
      resources.ApplyResources(this.listViewSelect, "listViewSelect");
      this.listViewSelect.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
      this.columnHeaderName});
      this.helpProviderCompanion.SetHelpKeyword(this.listViewSelect, resources.GetString("listViewSelect.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.listViewSelect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewSelect.HelpNavigator"))));
      this.listViewSelect.HideSelection = false;
      this.listViewSelect.Name = "listViewSelect";
      this.helpProviderCompanion.SetShowHelp(this.listViewSelect, ((bool)(resources.GetObject("listViewSelect.ShowHelp"))));
      this.listViewSelect.UseCompatibleStateImageBehavior = false;
      this.listViewSelect.View = System.Windows.Forms.View.Details;
      this.listViewSelect.SelectedIndexChanged += new System.EventHandler(this.listViewSelect_SelectedIndexChanged);
      // 
      // columnHeaderName
      // 
      resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
      // 
      // textBoxStart
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxStart, resources.GetString("textBoxStart.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxStart.HelpNavigator"))));
      resources.ApplyResources(this.textBoxStart, "textBoxStart");
      this.textBoxStart.Name = "textBoxStart";
      this.helpProviderCompanion.SetShowHelp(this.textBoxStart, ((bool)(resources.GetObject("textBoxStart.ShowHelp"))));
      this.textBoxStart.TextChanged += new System.EventHandler(this.textBoxStart_TextChanged);
      // 
      // buttonStart
      // 
      resources.ApplyResources(this.buttonStart, "buttonStart");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonStart, resources.GetString("buttonStart.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonStart.HelpNavigator"))));
      this.buttonStart.Name = "buttonStart";
      this.helpProviderCompanion.SetShowHelp(this.buttonStart, ((bool)(resources.GetObject("buttonStart.ShowHelp"))));
      this.buttonStart.UseVisualStyleBackColor = true;
      this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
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
      // labelSelected
      // 
      this.labelSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSelected, resources.GetString("labelSelected.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSelected, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSelected.HelpNavigator"))));
      resources.ApplyResources(this.labelSelected, "labelSelected");
      this.labelSelected.Name = "labelSelected";
      this.helpProviderCompanion.SetShowHelp(this.labelSelected, ((bool)(resources.GetObject("labelSelected.ShowHelp"))));
      // 
      // FormDeleteColumns
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.labelSelected);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.buttonStart);
      this.Controls.Add(this.listViewSelect);
      this.Controls.Add(this.textBoxStart);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonApply);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MinimizeBox = false;
      this.Name = "FormDeleteColumns";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.FormDeleteColumns_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonApply;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.ListView listViewSelect;
    private System.Windows.Forms.ColumnHeader columnHeaderName;
    private System.Windows.Forms.TextBox textBoxStart;
    private System.Windows.Forms.Button buttonStart;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelSelected;
  }
}
