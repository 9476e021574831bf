/*
 * An About dialog. InitializeComponent builds the fixed labels, logo, licences button and a
 * read-only rich text box. The constructor takes the main Companion object, which supplies the
 * general font, the help provider, the program folder and the licence list. On Load the dialog
 * writes the title line from the program name, process bitness and version, shows a ClickOnce note
 * for network installs, hides the licensing notes and button, and loads a licence agreement RTF
 * into the text box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Deployment.Application;
using System.Drawing;
using System.ComponentModel;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class FormHelpAbout : Form
    {
        /// <summary>
        /// Set once in the constructor and used by Load and the button handler; Load runs after
        /// construction, so it is set by then.
        /// </summary>
        Companion mainClass;

        private Label labelVersion;
        private Label label1;
        private Label label8;
        private Label label15;
        private Label label3;
        private Label label4;
        private HelpProvider helpProviderCompanion;
        private Label label7;
        private Label label2;
        private Button buttonLicences;
        private Label labelBottom1;
        private Label labelBottom2;
        private Label labelBottom3;
        private PictureBox pictureBox1;
        private Label label5;
        private Label label6;
        private Label labelClickOnce;
        private Label label12;
        private Label label14;
        private RichTextBox richTextBoxEULA;
        private Label labelBottomF;
        private Label label9;
        private IContainer components;

        public FormHelpAbout(Companion mainClassIn)
        {
            InitializeComponent();
            mainClass = mainClassIn;
            // With AutoScaleMode.Font, assigning Font after layout rescales the controls. Labels
            // given their own Font, such as labelVersion, keep it.
            this.Font = HandleProjectSettings.GetFontGeneral (mainClass.psMain);
            // The help keywords set in InitializeComponent stay on the provider created there.
            // This only changes which provider the field refers to.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most header labels and the picture share one help topic with HelpNavigator.Topic, so F1
        /// on them opens that page of Companion.chm in the startup folder.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormHelpAbout));
            this.labelVersion = new Label();
            this.label1 = new Label();
            this.label8 = new Label();
            this.label15 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.helpProviderCompanion = new HelpProvider();
            this.label7 = new Label();
            this.label2 = new Label();
            this.pictureBox1 = new PictureBox();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label12 = new Label();
            this.label14 = new Label();
            this.buttonLicences = new Button();
            this.labelBottom1 = new Label();
            this.labelBottom2 = new Label();
            this.labelBottom3 = new Label();
            this.labelClickOnce = new Label();
            this.richTextBoxEULA = new RichTextBox();
            this.labelBottomF = new Label();
            this.label9 = new Label();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new Font("Tahoma", 13.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.helpProviderCompanion.SetHelpKeyword(this.labelVersion, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelVersion, HelpNavigator.Topic);
            this.labelVersion.Location = new Point(42, 11);
            this.labelVersion.Margin = new Padding(2, 0, 2, 0);
            this.labelVersion.Name = "labelVersion";
            this.helpProviderCompanion.SetShowHelp(this.labelVersion, true);
            this.labelVersion.Size = new Size(194, 23);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "Northdeal Companion";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, HelpNavigator.Topic);
            this.label1.Location = new Point(151, 90);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new Size(41, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Author:";
            // 
            // label8
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.label8, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label8, HelpNavigator.Topic);
            this.label8.Image = ((Image)(resources.GetObject("label8.Image")));
            this.label8.Location = new Point(11, 9);
            this.label8.Margin = new Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.helpProviderCompanion.SetShowHelp(this.label8, true);
            this.label8.Size = new Size(28, 26);
            this.label8.TabIndex = 0;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label15, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label15, HelpNavigator.Topic);
            this.label15.Location = new Point(151, 112);
            this.label15.Margin = new Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.helpProviderCompanion.SetShowHelp(this.label15, true);
            this.label15.Size = new Size(65, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "Main dealer:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label3, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label3, HelpNavigator.Topic);
            this.label3.Location = new Point(430, 91);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.helpProviderCompanion.SetShowHelp(this.label3, true);
            this.label3.Size = new Size(118, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "https://vendor.example";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label4, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label4, HelpNavigator.Topic);
            this.label4.Location = new Point(430, 112);
            this.label4.Margin = new Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.helpProviderCompanion.SetShowHelp(this.label4, true);
            this.label4.Size = new Size(104, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "https://northdeal.example";
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.FlatStyle = FlatStyle.System;
            this.label7.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.label7, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label7, HelpNavigator.Topic);
            this.label7.Location = new Point(44, 42);
            this.label7.Margin = new Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.helpProviderCompanion.SetShowHelp(this.label7, true);
            this.label7.Size = new Size(256, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Copyright VeldaTro Britenix Ltd, Sampletown";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = FlatStyle.System;
            this.label2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.helpProviderCompanion.SetHelpKeyword(this.label2, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label2, HelpNavigator.Topic);
            this.label2.Location = new Point(44, 63);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.helpProviderCompanion.SetShowHelp(this.label2, true);
            this.label2.Size = new Size(90, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "All rights reserved";
            // 
            // pictureBox1
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.pictureBox1, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.pictureBox1, HelpNavigator.Topic);
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(10, 90);
            this.pictureBox1.Margin = new Padding(0);
            this.pictureBox1.Name = "pictureBox1";
            this.helpProviderCompanion.SetShowHelp(this.pictureBox1, true);
            this.pictureBox1.Size = new Size(136, 57);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 20;
            this.pictureBox1.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label5, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label5, HelpNavigator.Topic);
            this.label5.Location = new Point(219, 91);
            this.label5.Margin = new Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.helpProviderCompanion.SetShowHelp(this.label5, true);
            this.label5.Size = new Size(186, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "VeldaTro Britenix Ltd, Sampletown";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label6, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label6, HelpNavigator.Topic);
            this.label6.Location = new Point(220, 112);
            this.label6.Margin = new Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.helpProviderCompanion.SetShowHelp(this.label6, true);
            this.label6.Size = new Size(186, 13);
            this.label6.TabIndex = 22;
            this.label6.Text = "Northdeal Limited, Exampleford";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label12, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label12, HelpNavigator.Topic);
            this.label12.Location = new Point(220, 134);
            this.label12.Margin = new Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.helpProviderCompanion.SetShowHelp(this.label12, true);
            this.label12.Size = new Size(188, 13);
            this.label12.TabIndex = 26;
            this.label12.Text = "Southdeal Software, Demoville";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.FlatStyle = FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label14, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label14, HelpNavigator.Topic);
            this.label14.Location = new Point(151, 134);
            this.label14.Margin = new Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.helpProviderCompanion.SetShowHelp(this.label14, true);
            this.label14.Size = new Size(41, 13);
            this.label14.TabIndex = 24;
            this.label14.Text = "Dealer:";
            // 
            // buttonLicences
            // 
            this.buttonLicences.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonLicences.FlatStyle = FlatStyle.System;
            this.buttonLicences.Location = new Point(394, 378);
            this.buttonLicences.Margin = new Padding(2, 2, 2, 2);
            this.buttonLicences.Name = "buttonLicences";
            this.buttonLicences.Size = new Size(227, 31);
            this.buttonLicences.TabIndex = 11;
            this.buttonLicences.Text = "Show a list of activated licences";
            this.buttonLicences.Click += new EventHandler(this.buttonLicences_Click);
            // 
            // labelBottom1
            // 
            this.labelBottom1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelBottom1.AutoSize = true;
            this.labelBottom1.FlatStyle = FlatStyle.System;
            this.labelBottom1.Location = new Point(44, 381);
            this.labelBottom1.Margin = new Padding(2, 0, 2, 0);
            this.labelBottom1.Name = "labelBottom1";
            this.labelBottom1.Size = new Size(259, 13);
            this.labelBottom1.TabIndex = 8;
            this.labelBottom1.Text = "This program has some functionality that is free to use";
            // 
            // labelBottom2
            // 
            this.labelBottom2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelBottom2.AutoSize = true;
            this.labelBottom2.FlatStyle = FlatStyle.System;
            this.labelBottom2.Location = new Point(44, 402);
            this.labelBottom2.Margin = new Padding(2, 0, 2, 0);
            this.labelBottom2.Name = "labelBottom2";
            this.labelBottom2.Size = new Size(258, 13);
            this.labelBottom2.TabIndex = 9;
            this.labelBottom2.Text = "Most of the functionality requires an activated licence";
            // 
            // labelBottom3
            // 
            this.labelBottom3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelBottom3.AutoSize = true;
            this.labelBottom3.FlatStyle = FlatStyle.System;
            this.labelBottom3.Location = new Point(43, 431);
            this.labelBottom3.Margin = new Padding(2, 0, 2, 0);
            this.labelBottom3.Name = "labelBottom3";
            this.labelBottom3.Size = new Size(386, 13);
            this.labelBottom3.TabIndex = 10;
            this.labelBottom3.Text = "Licences are leased from authorised dealers and activated using the Tools menu";
            // 
            // labelClickOnce
            // 
            this.labelClickOnce.AutoSize = true;
            this.labelClickOnce.FlatStyle = FlatStyle.System;
            this.labelClickOnce.Location = new Point(388, 42);
            this.labelClickOnce.Margin = new Padding(2, 0, 2, 0);
            this.labelClickOnce.Name = "labelClickOnce";
            this.labelClickOnce.Size = new Size(211, 13);
            this.labelClickOnce.TabIndex = 23;
            this.labelClickOnce.Text = "This program was installed using ClickOnce";
            this.labelClickOnce.Visible = false;
            // 
            // richTextBoxEULA
            // 
            this.richTextBoxEULA.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.richTextBoxEULA.Location = new Point(14, 168);
            this.richTextBoxEULA.Name = "richTextBoxEULA";
            this.richTextBoxEULA.ReadOnly = true;
            this.richTextBoxEULA.Size = new Size(608, 197);
            this.richTextBoxEULA.TabIndex = 27;
            this.richTextBoxEULA.Text = "";
            // 
            // labelBottomF
            // 
            this.labelBottomF.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.labelBottomF.AutoSize = true;
            this.labelBottomF.FlatStyle = FlatStyle.System;
            this.labelBottomF.Location = new Point(43, 416);
            this.labelBottomF.Margin = new Padding(2, 0, 2, 0);
            this.labelBottomF.Name = "labelBottomF";
            this.labelBottomF.Size = new Size(407, 13);
            this.labelBottomF.TabIndex = 28;
            this.labelBottomF.Text = "This program is free to use with files produced by licenced Companion or CL produc" +
    "ts";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.FlatStyle = FlatStyle.System;
            this.label9.Location = new Point(430, 134);
            this.label9.Name = "label9";
            this.label9.Size = new Size(129, 13);
            this.label9.TabIndex = 29;
            this.label9.Text = "https://southdeal.example";
            // 
            // FormHelpAbout
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(236, 236, 236);
            this.ClientSize = new Size(634, 461);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.labelBottomF);
            this.Controls.Add(this.richTextBoxEULA);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.labelClickOnce);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelBottom3);
            this.Controls.Add(this.labelBottom2);
            this.Controls.Add(this.labelBottom1);
            this.Controls.Add(this.buttonLicences);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelVersion);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/help_about.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, HelpNavigator.Topic);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(2, 2, 2, 2);
            this.MinimizeBox = false;
            this.Name = "FormHelpAbout";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Help about";
            this.Load += new EventHandler(this.FormHelpAbout_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void FormHelpAbout_Load(object sender, EventArgs e)
        {
            // For example, on a 64-bit ClickOnce install the title reads company name, short name,
            // " 64", then the deployed version.
            labelVersion.Text = AllTexts.CON_Company_Name 
                                    + " " + AllTexts.CON_Program_Short;
            // IntPtr is 8 bytes only in a 64-bit process, so " 64" marks the process bitness, not
            // the Windows edition.
            if (IntPtr.Size == 8)
            {
                labelVersion.Text += " 64";
            }
            // A ClickOnce install reports the deployed version, which can differ from the version
            // built into the program. The text then reads company, short name, optional " 64",
            // version.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                labelVersion.Text += " " + ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            }
            else
            {
                // Builds not installed through ClickOnce show the version built into the program.
                labelVersion.Text += " " + EntryConstants.ProgramVersionFull;

            }

            // labelClickOnce starts hidden in InitializeComponent and is shown only for
            // network-deployed installs.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                labelClickOnce.Visible = true;
            }

            try
            {
                // The licensing notes and button are hidden before the file load so they stay
                // hidden even when loading the agreement throws.
                labelBottom1.Visible = false;
                labelBottom2.Visible = false;
                labelBottom3.Visible = false;
                buttonLicences.Visible = false;

                // The agreement is read from the program's own folder, not the working directory.
                string sEULAFile = Path.Combine (mainClass.psMain.ProgramExecutingFolder
                                      , "Licence Agreement Reflect.rtf"
                                      );
                // If the file is missing or unreadable, the box stays empty and the dialog still
                // opens.
                richTextBoxEULA.LoadFile(sEULAFile);
            }
            catch
            {

            }

        }

        private void buttonLicences_Click(object sender, EventArgs e)
        {
            // The list itself is shown by the main class; this dialog only forwards the request.
            mainClass.ToolsViewLicences();
        }


    }
}
