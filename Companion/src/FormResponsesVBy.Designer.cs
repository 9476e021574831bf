namespace VeldaTro.Britenix.Program
{
    partial class FormResponsesVBy
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormResponsesVBy));
            this.LabelOutermost = new System.Windows.Forms.Label();
            this.labelInnermost = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSelectA = new System.Windows.Forms.Button();
            this.labelEntryA = new System.Windows.Forms.Label();
            this.labelHowMany = new System.Windows.Forms.Label();
            this.labelToUse = new System.Windows.Forms.Label();
            this.labelEntryB = new System.Windows.Forms.Label();
            this.buttonSelectB = new System.Windows.Forms.Button();
            this.labelEntryC = new System.Windows.Forms.Label();
            this.buttonSelectC = new System.Windows.Forms.Button();
            this.labelEntryD = new System.Windows.Forms.Label();
            this.buttonSelectD = new System.Windows.Forms.Button();
            this.labelEntryE = new System.Windows.Forms.Label();
            this.buttonSelectE = new System.Windows.Forms.Button();
            this.radioButtonA = new System.Windows.Forms.RadioButton();
            this.labelHeader = new System.Windows.Forms.Label();
            this.radioButtonB = new System.Windows.Forms.RadioButton();
            this.radioButtonC = new System.Windows.Forms.RadioButton();
            this.radioButtonD = new System.Windows.Forms.RadioButton();
            this.radioButtonNoHeader = new System.Windows.Forms.RadioButton();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // LabelOutermost
            // 
            this.LabelOutermost.AutoSize = true;
            this.LabelOutermost.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.LabelOutermost, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.LabelOutermost, System.Windows.Forms.HelpNavigator.Topic);
            this.LabelOutermost.Location = new System.Drawing.Point(382, 45);
            this.LabelOutermost.Name = "LabelOutermost";
            this.helpProviderCompanion.SetShowHelp(this.LabelOutermost, true);
            this.LabelOutermost.Size = new System.Drawing.Size(80, 17);
            this.LabelOutermost.TabIndex = 7;
            this.LabelOutermost.Text = "Outer entry";
            // 
            // labelInnermost
            // 
            this.labelInnermost.AutoSize = true;
            this.labelInnermost.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelInnermost, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelInnermost, System.Windows.Forms.HelpNavigator.Topic);
            this.labelInnermost.Location = new System.Drawing.Point(385, 222);
            this.labelInnermost.Name = "labelInnermost";
            this.helpProviderCompanion.SetShowHelp(this.labelInnermost, true);
            this.labelInnermost.Size = new System.Drawing.Size(77, 17);
            this.labelInnermost.TabIndex = 18;
            this.labelInnermost.Text = "Inner entry";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(286, 277);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderCompanion.SetShowHelp(this.buttonCancel, true);
            this.buttonCancel.Size = new System.Drawing.Size(91, 32);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(167, 277);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderCompanion.SetShowHelp(this.buttonOK, true);
            this.buttonOK.Size = new System.Drawing.Size(91, 32);
            this.buttonOK.TabIndex = 20;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // buttonSelectA
            // 
            this.buttonSelectA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectA, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectA, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectA.Location = new System.Drawing.Point(181, 68);
            this.buttonSelectA.Name = "buttonSelectA";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectA, true);
            this.buttonSelectA.Size = new System.Drawing.Size(108, 23);
            this.buttonSelectA.TabIndex = 8;
            this.buttonSelectA.Text = "Select entry A";
            this.buttonSelectA.UseVisualStyleBackColor = true;
            this.buttonSelectA.Click += new System.EventHandler(this.buttonSelectA_Click);
            // 
            // labelEntryA
            // 
            this.labelEntryA.AutoSize = true;
            this.labelEntryA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryA, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryA, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntryA.Location = new System.Drawing.Point(293, 72);
            this.labelEntryA.Name = "labelEntryA";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryA, true);
            this.labelEntryA.Size = new System.Drawing.Size(96, 17);
            this.labelEntryA.TabIndex = 9;
            this.labelEntryA.Text = "{not selected}";
            // 
            // labelHowMany
            // 
            this.labelHowMany.AutoSize = true;
            this.labelHowMany.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelHowMany, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelHowMany, System.Windows.Forms.HelpNavigator.Topic);
            this.labelHowMany.Location = new System.Drawing.Point(10, 243);
            this.labelHowMany.Name = "labelHowMany";
            this.helpProviderCompanion.SetShowHelp(this.labelHowMany, true);
            this.labelHowMany.Size = new System.Drawing.Size(229, 17);
            this.labelHowMany.TabIndex = 19;
            this.labelHowMany.Text = "{please select entries for the matrix}";
            // 
            // labelToUse
            // 
            this.labelToUse.AutoSize = true;
            this.labelToUse.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelToUse, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelToUse, System.Windows.Forms.HelpNavigator.Topic);
            this.labelToUse.Location = new System.Drawing.Point(10, 9);
            this.labelToUse.Name = "labelToUse";
            this.helpProviderCompanion.SetShowHelp(this.labelToUse, true);
            this.labelToUse.Size = new System.Drawing.Size(331, 17);
            this.labelToUse.TabIndex = 0;
            this.labelToUse.Text = "Please select up to five entries to combine together...";
            // 
            // labelEntryB
            // 
            this.labelEntryB.AutoSize = true;
            this.labelEntryB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryB, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryB, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntryB.Location = new System.Drawing.Point(293, 102);
            this.labelEntryB.Name = "labelEntryB";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryB, true);
            this.labelEntryB.Size = new System.Drawing.Size(96, 17);
            this.labelEntryB.TabIndex = 11;
            this.labelEntryB.Text = "{not selected}";
            // 
            // buttonSelectB
            // 
            this.buttonSelectB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectB, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectB, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectB.Location = new System.Drawing.Point(181, 98);
            this.buttonSelectB.Name = "buttonSelectB";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectB, true);
            this.buttonSelectB.Size = new System.Drawing.Size(108, 23);
            this.buttonSelectB.TabIndex = 10;
            this.buttonSelectB.Text = "Select entry B";
            this.buttonSelectB.UseVisualStyleBackColor = true;
            this.buttonSelectB.Click += new System.EventHandler(this.buttonSelectB_Click);
            // 
            // labelEntryC
            // 
            this.labelEntryC.AutoSize = true;
            this.labelEntryC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryC, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryC, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntryC.Location = new System.Drawing.Point(293, 132);
            this.labelEntryC.Name = "labelEntryC";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryC, true);
            this.labelEntryC.Size = new System.Drawing.Size(96, 17);
            this.labelEntryC.TabIndex = 13;
            this.labelEntryC.Text = "{not selected}";
            // 
            // buttonSelectC
            // 
            this.buttonSelectC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectC, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectC, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectC.Location = new System.Drawing.Point(181, 128);
            this.buttonSelectC.Name = "buttonSelectC";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectC, true);
            this.buttonSelectC.Size = new System.Drawing.Size(108, 23);
            this.buttonSelectC.TabIndex = 12;
            this.buttonSelectC.Text = "Select entry C";
            this.buttonSelectC.UseVisualStyleBackColor = true;
            this.buttonSelectC.Click += new System.EventHandler(this.buttonSelectC_Click);
            // 
            // labelEntryD
            // 
            this.labelEntryD.AutoSize = true;
            this.labelEntryD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryD, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryD, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntryD.Location = new System.Drawing.Point(293, 162);
            this.labelEntryD.Name = "labelEntryD";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryD, true);
            this.labelEntryD.Size = new System.Drawing.Size(96, 17);
            this.labelEntryD.TabIndex = 15;
            this.labelEntryD.Text = "{not selected}";
            // 
            // buttonSelectD
            // 
            this.buttonSelectD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectD, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectD, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectD.Location = new System.Drawing.Point(181, 158);
            this.buttonSelectD.Name = "buttonSelectD";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectD, true);
            this.buttonSelectD.Size = new System.Drawing.Size(108, 23);
            this.buttonSelectD.TabIndex = 14;
            this.buttonSelectD.Text = "Select entry D";
            this.buttonSelectD.UseVisualStyleBackColor = true;
            this.buttonSelectD.Click += new System.EventHandler(this.buttonSelectD_Click);
            // 
            // labelEntryE
            // 
            this.labelEntryE.AutoSize = true;
            this.labelEntryE.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelEntryE, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelEntryE, System.Windows.Forms.HelpNavigator.Topic);
            this.labelEntryE.Location = new System.Drawing.Point(293, 192);
            this.labelEntryE.Name = "labelEntryE";
            this.helpProviderCompanion.SetShowHelp(this.labelEntryE, true);
            this.labelEntryE.Size = new System.Drawing.Size(96, 17);
            this.labelEntryE.TabIndex = 17;
            this.labelEntryE.Text = "{not selected}";
            // 
            // buttonSelectE
            // 
            this.buttonSelectE.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelectE, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelectE, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelectE.Location = new System.Drawing.Point(181, 188);
            this.buttonSelectE.Name = "buttonSelectE";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelectE, true);
            this.buttonSelectE.Size = new System.Drawing.Size(108, 23);
            this.buttonSelectE.TabIndex = 16;
            this.buttonSelectE.Text = "Select entry E";
            this.buttonSelectE.UseVisualStyleBackColor = true;
            this.buttonSelectE.Click += new System.EventHandler(this.buttonSelectE_Click);
            // 
            // radioButtonA
            // 
            this.radioButtonA.AutoSize = true;
            this.radioButtonA.Enabled = false;
            this.radioButtonA.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonA, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonA, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonA.Location = new System.Drawing.Point(122, 68);
            this.radioButtonA.Name = "radioButtonA";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonA, true);
            this.radioButtonA.Size = new System.Drawing.Size(40, 22);
            this.radioButtonA.TabIndex = 3;
            this.radioButtonA.Text = "A";
            this.radioButtonA.UseVisualStyleBackColor = true;
            // 
            // labelHeader
            // 
            this.labelHeader.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.labelHeader, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelHeader, System.Windows.Forms.HelpNavigator.Topic);
            this.labelHeader.Location = new System.Drawing.Point(10, 38);
            this.labelHeader.Name = "labelHeader";
            this.helpProviderCompanion.SetShowHelp(this.labelHeader, true);
            this.labelHeader.Size = new System.Drawing.Size(96, 138);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "Use header at this level";
            this.labelHeader.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // radioButtonB
            // 
            this.radioButtonB.AutoSize = true;
            this.radioButtonB.Enabled = false;
            this.radioButtonB.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonB, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonB, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonB.Location = new System.Drawing.Point(122, 98);
            this.radioButtonB.Name = "radioButtonB";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonB, true);
            this.radioButtonB.Size = new System.Drawing.Size(40, 22);
            this.radioButtonB.TabIndex = 4;
            this.radioButtonB.Text = "B";
            this.radioButtonB.UseVisualStyleBackColor = true;
            // 
            // radioButtonC
            // 
            this.radioButtonC.AutoSize = true;
            this.radioButtonC.Enabled = false;
            this.radioButtonC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonC, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonC, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonC.Location = new System.Drawing.Point(122, 128);
            this.radioButtonC.Name = "radioButtonC";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonC, true);
            this.radioButtonC.Size = new System.Drawing.Size(41, 22);
            this.radioButtonC.TabIndex = 5;
            this.radioButtonC.Text = "C";
            this.radioButtonC.UseVisualStyleBackColor = true;
            // 
            // radioButtonD
            // 
            this.radioButtonD.AutoSize = true;
            this.radioButtonD.Enabled = false;
            this.radioButtonD.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonD, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonD, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonD.Location = new System.Drawing.Point(122, 158);
            this.radioButtonD.Name = "radioButtonD";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonD, true);
            this.radioButtonD.Size = new System.Drawing.Size(42, 22);
            this.radioButtonD.TabIndex = 6;
            this.radioButtonD.Text = "D";
            this.radioButtonD.UseVisualStyleBackColor = true;
            // 
            // radioButtonNoHeader
            // 
            this.radioButtonNoHeader.AutoSize = true;
            this.radioButtonNoHeader.Checked = true;
            this.radioButtonNoHeader.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNoHeader, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNoHeader, System.Windows.Forms.HelpNavigator.Topic);
            this.radioButtonNoHeader.Location = new System.Drawing.Point(122, 38);
            this.radioButtonNoHeader.Name = "radioButtonNoHeader";
            this.helpProviderCompanion.SetShowHelp(this.radioButtonNoHeader, true);
            this.radioButtonNoHeader.Size = new System.Drawing.Size(64, 22);
            this.radioButtonNoHeader.TabIndex = 2;
            this.radioButtonNoHeader.TabStop = true;
            this.radioButtonNoHeader.Text = "None";
            this.radioButtonNoHeader.UseVisualStyleBackColor = true;
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // FormResponsesVBy
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(544, 317);
            this.Controls.Add(this.radioButtonNoHeader);
            this.Controls.Add(this.radioButtonD);
            this.Controls.Add(this.radioButtonC);
            this.Controls.Add(this.radioButtonB);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.radioButtonA);
            this.Controls.Add(this.labelEntryE);
            this.Controls.Add(this.buttonSelectE);
            this.Controls.Add(this.labelEntryD);
            this.Controls.Add(this.buttonSelectD);
            this.Controls.Add(this.labelEntryC);
            this.Controls.Add(this.buttonSelectC);
            this.Controls.Add(this.labelEntryB);
            this.Controls.Add(this.buttonSelectB);
            this.Controls.Add(this.labelToUse);
            this.Controls.Add(this.labelHowMany);
            this.Controls.Add(this.labelEntryA);
            this.Controls.Add(this.buttonSelectA);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelInnermost);
            this.Controls.Add(this.LabelOutermost);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/variable_responses_matrix.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormResponsesVBy";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Variable responses matrix";
            this.Load += new System.EventHandler(this.FormResponsesVBy_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label LabelOutermost;
        private System.Windows.Forms.Label labelInnermost;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonSelectA;
        private System.Windows.Forms.Label labelEntryA;
        private System.Windows.Forms.Label labelHowMany;
        private System.Windows.Forms.Label labelToUse;
        private System.Windows.Forms.Label labelEntryB;
        private System.Windows.Forms.Button buttonSelectB;
        private System.Windows.Forms.Label labelEntryC;
        private System.Windows.Forms.Button buttonSelectC;
        private System.Windows.Forms.Label labelEntryD;
        private System.Windows.Forms.Button buttonSelectD;
        private System.Windows.Forms.Label labelEntryE;
        private System.Windows.Forms.Button buttonSelectE;
        private System.Windows.Forms.RadioButton radioButtonA;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.RadioButton radioButtonB;
        private System.Windows.Forms.RadioButton radioButtonC;
        private System.Windows.Forms.RadioButton radioButtonD;
        private System.Windows.Forms.RadioButton radioButtonNoHeader;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
    }
}
