namespace VeldaTro.Britenix.Program
{
    partial class FormGroupEntries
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGroupEntries));
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxGroupName = new System.Windows.Forms.ComboBox();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.checkBoxColour = new System.Windows.Forms.CheckBox();
            this.labelNumber = new System.Windows.Forms.Label();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.labelTotal = new System.Windows.Forms.Label();
            this.colorDialogGroup = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // buttonRemove
            // 
            this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRemove, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonRemove.Location = new System.Drawing.Point(3, 237);
            this.buttonRemove.Name = "buttonRemove";
            this.helpProviderCompanion.SetShowHelp(this.buttonRemove, true);
            this.buttonRemove.Size = new System.Drawing.Size(300, 32);
            this.buttonRemove.TabIndex = 8;
            this.buttonRemove.Text = "&Remove selected entries from this group";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAdd, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAdd, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAdd.Location = new System.Drawing.Point(3, 200);
            this.buttonAdd.Name = "buttonAdd";
            this.helpProviderCompanion.SetShowHelp(this.buttonAdd, true);
            this.buttonAdd.Size = new System.Drawing.Size(300, 32);
            this.buttonAdd.TabIndex = 7;
            this.buttonAdd.Text = "&Add selected entries to this group";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, System.Windows.Forms.HelpNavigator.Topic);
            this.label2.Location = new System.Drawing.Point(5, 135);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new System.Drawing.Size(300, 57);
            this.label2.TabIndex = 6;
            this.label2.Text = "Choose a group name above and select entries from the Main window before using these buttons...";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // buttonSelect
            // 
            this.buttonSelect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelect, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelect.Location = new System.Drawing.Point(5, 92);
            this.buttonSelect.Name = "buttonSelect";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelect, true);
            this.buttonSelect.Size = new System.Drawing.Size(226, 32);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "&Select all entries in this group";
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(210, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Choose an entry &group name";
            // 
            // comboBoxGroupName
            // 
            this.comboBoxGroupName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxGroupName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxGroupName.DropDownHeight = 150;
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxGroupName, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxGroupName, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxGroupName.IntegralHeight = false;
            this.comboBoxGroupName.Location = new System.Drawing.Point(5, 30);
            this.comboBoxGroupName.MaxLength = 32;
            this.comboBoxGroupName.Name = "comboBoxGroupName";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxGroupName, true);
            this.comboBoxGroupName.Size = new System.Drawing.Size(356, 25);
            this.comboBoxGroupName.TabIndex = 1;
            this.comboBoxGroupName.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroupName_SelectedIndexChanged);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // checkBoxColour
            // 
            this.checkBoxColour.AutoSize = true;
            this.checkBoxColour.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.checkBoxColour, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.checkBoxColour, System.Windows.Forms.HelpNavigator.Topic);
            this.checkBoxColour.Location = new System.Drawing.Point(5, 63);
            this.checkBoxColour.Name = "checkBoxColour";
            this.helpProviderCompanion.SetShowHelp(this.checkBoxColour, true);
            this.checkBoxColour.Size = new System.Drawing.Size(215, 22);
            this.checkBoxColour.TabIndex = 2;
            this.checkBoxColour.Text = "Allocate a &colour to this group";
            this.checkBoxColour.UseVisualStyleBackColor = true;
            this.checkBoxColour.CheckedChanged += new System.EventHandler(this.checkBoxColour_CheckedChanged);
            // 
            // labelNumber
            // 
            this.labelNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNumber.AutoSize = true;
            this.labelNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelNumber, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelNumber, System.Windows.Forms.HelpNavigator.Topic);
            this.labelNumber.Location = new System.Drawing.Point(267, 100);
            this.labelNumber.Name = "labelNumber";
            this.helpProviderCompanion.SetShowHelp(this.labelNumber, true);
            this.labelNumber.Size = new System.Drawing.Size(195, 17);
            this.labelNumber.TabIndex = 4;
            this.labelNumber.Text = "Entries selected in this group:  ";
            // 
            // buttonRemoveAll
            // 
            this.buttonRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRemoveAll, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRemoveAll, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonRemoveAll.Location = new System.Drawing.Point(3, 303);
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonRemoveAll, true);
            this.buttonRemoveAll.Size = new System.Drawing.Size(300, 32);
            this.buttonRemoveAll.TabIndex = 9;
            this.buttonRemoveAll.Text = "Remove selected entries from all groups";
            this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
            // 
            // labelTotal
            // 
            this.labelTotal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotal.AutoSize = true;
            this.labelTotal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelTotal, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelTotal, System.Windows.Forms.HelpNavigator.Topic);
            this.labelTotal.Location = new System.Drawing.Point(267, 64);
            this.labelTotal.Name = "labelTotal";
            this.helpProviderCompanion.SetShowHelp(this.labelTotal, true);
            this.labelTotal.Size = new System.Drawing.Size(175, 17);
            this.labelTotal.TabIndex = 3;
            this.labelTotal.Text = "Total entries in this group:  ";
            // 
            // colorDialogGroup
            // 
            this.colorDialogGroup.AnyColor = true;
            this.colorDialogGroup.Color = System.Drawing.Color.White;
            this.colorDialogGroup.FullOpen = true;
            // 
            // FormGroupEntries
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 339);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.buttonRemoveAll);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.checkBoxColour);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxGroupName);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/group_entries.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(527, 200);
            this.Name = "FormGroupEntries";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Group entries";
            this.Load += new System.EventHandler(this.FormGroupEntries_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxGroupName;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.ColorDialog colorDialogGroup;
        private System.Windows.Forms.CheckBox checkBoxColour;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.Button buttonRemoveAll;
        private System.Windows.Forms.Label labelTotal;
    }
}
