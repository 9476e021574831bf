namespace VeldaTro.Britenix.Program {
    partial class FormFilterDefinition {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFilterDefinition));
            this.panelFilter = new System.Windows.Forms.Panel();
            this.userControlFilterDef = new VeldaTro.Britenix.Program.UserControlFilter();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFilter
            // 
            resources.ApplyResources(this.panelFilter, "panelFilter");
            this.panelFilter.Controls.Add(this.userControlFilterDef);
            this.helpProviderCompanion.SetHelpKeyword(this.panelFilter, resources.GetString("panelFilter.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelFilter.HelpNavigator"))));
            this.panelFilter.Name = "panelFilter";
            this.helpProviderCompanion.SetShowHelp(this.panelFilter, ((bool)(resources.GetObject("panelFilter.ShowHelp"))));
            // 
            // userControlFilterDef
            // 
            resources.ApplyResources(this.userControlFilterDef, "userControlFilterDef");
            this.helpProviderCompanion.SetHelpKeyword(this.userControlFilterDef, resources.GetString("userControlFilterDef.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.userControlFilterDef, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("userControlFilterDef.HelpNavigator"))));
            this.userControlFilterDef.Name = "userControlFilterDef";
            this.helpProviderCompanion.SetShowHelp(this.userControlFilterDef, ((bool)(resources.GetObject("userControlFilterDef.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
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
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // FormFilterDefinition
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelFilter);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "FormFilterDefinition";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormFilterDefinition_Load);
            this.panelFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelFilter;
        private UserControlFilter userControlFilterDef;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
    }
}
