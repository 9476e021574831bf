namespace VeldaTro.Britenix.Program
{
  partial class FormDataOpen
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataOpen));
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.panel1 = new System.Windows.Forms.Panel();
      this.userControlDataReadOpen = new UserControlDataRead();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.userControlDataReadOpen);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      this.helpProviderCompanion.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
      // 
      // userControlDataReadOpen
      // 
      resources.ApplyResources(this.userControlDataReadOpen, "userControlDataReadOpen");
      this.userControlDataReadOpen.Name = "userControlDataReadOpen";
      this.helpProviderCompanion.SetShowHelp(this.userControlDataReadOpen, ((bool)(resources.GetObject("userControlDataReadOpen.ShowHelp"))));
      // 
      // FormDataOpen
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormDataOpen";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.FormDataOpen_Load);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.Panel panel1;
    private UserControlDataRead userControlDataReadOpen;
  }
}
