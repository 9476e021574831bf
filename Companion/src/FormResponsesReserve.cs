/*
 * Shows a dialog that asks for the total number of responses to reserve, with an option to mark
 * the new reserved responses as refused. The OK button and the checkbox start disabled at Load.
 * After each text change they are enabled only while textBoxReserve passes
 * CompanionTools.ValueFromTextBox with bounds 1 and 30000 and gives a value above zero. Cancel and
 * OK close the dialog with the matching DialogResult. The text box and checkbox are internal, so
 * code in the assembly can read them after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Reserve responses for adding during the validation pass
	/// </summary>
	public class FormResponsesReserve : System.Windows.Forms.Form
	{
        // Module explained in 'CompanionClassTemplate.cs'.

        //
        // Variables
        //

        private Companion mainClass;      // Easy access to Companion main class

		//
		// Controls
		//

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label label1;
        /// <summary>
        /// Always enabled and disabled together with buttonOK, so it can be set only while the
        /// count is valid.
        /// </summary>
        internal System.Windows.Forms.CheckBox checkBoxRefuseNew;
        /// <summary>
        /// Holds the raw entry, and the form itself keeps no parsed value.
        /// </summary>
        internal System.Windows.Forms.TextBox textBoxReserve;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Stays null here, so Dispose skips it.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Reserve dialog defaults
        /// </summary>
		public FormResponsesReserve(Companion mainClassIn)
		{
			//
			// Windows Form Designer support
			//
			InitializeComponent();

			//
			// Set up Help
			//

			// Variables
            mainClass = mainClassIn;

            // Set general font rather than Windows "Microsoft Sans Serif" default
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            // Help provider set in main form
            helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		/// <summary>
		/// Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormResponsesReserve));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxRefuseNew = new System.Windows.Forms.CheckBox();
            this.textBoxReserve = new System.Windows.Forms.TextBox();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.DialogResult = ((DialogResult)(System.Windows.Forms.DialogResult.Cancel));
            this.buttonCancel.FlatStyle = ((FlatStyle)(System.Windows.Forms.FlatStyle.System));
            this.buttonCancel.ImeMode = ((ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            this.buttonCancel.Location = ((Point)(new System.Drawing.Point(192, 104)));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = ((Size)(new System.Drawing.Size(91, 32)));
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonOK.FlatStyle = ((FlatStyle)(System.Windows.Forms.FlatStyle.System));
            this.buttonOK.ImeMode = ((ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            this.buttonOK.Location = ((Point)(new System.Drawing.Point(74, 104)));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = ((Size)(new System.Drawing.Size(91, 32)));
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "Reserve";
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // label1
            // 
            this.label1.FlatStyle = ((FlatStyle)(System.Windows.Forms.FlatStyle.System));
            this.label1.ImeMode = ((ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            this.label1.Location = ((Point)(new System.Drawing.Point(12, 11)));
            this.label1.Name = "label1";
            this.label1.Size = ((Size)(new System.Drawing.Size(261, 17)));
            this.label1.TabIndex = 0;
            this.label1.Text = "&Total number of responses to reserve";
            this.label1.TextAlign = ((ContentAlignment)(System.Drawing.ContentAlignment.TopRight));
            // 
            // checkBoxRefuseNew
            // 
            this.checkBoxRefuseNew.AutoSize = true;
            this.checkBoxRefuseNew.FlatStyle = ((FlatStyle)(System.Windows.Forms.FlatStyle.System));
            this.checkBoxRefuseNew.ImeMode = ((ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            this.checkBoxRefuseNew.Location = ((Point)(new System.Drawing.Point(36, 67)));
            this.checkBoxRefuseNew.Name = "checkBoxRefuseNew";
            this.checkBoxRefuseNew.Size = ((Size)(new System.Drawing.Size(265, 22)));
            this.checkBoxRefuseNew.TabIndex = 3;
            this.checkBoxRefuseNew.Text = "&Set refuse on new reserved responses";
            // 
            // textBoxReserve
            // 
            this.textBoxReserve.Location = ((Point)(new System.Drawing.Point(287, 8)));
            this.textBoxReserve.Name = "textBoxReserve";
            this.textBoxReserve.Size = ((Size)(new System.Drawing.Size(64, 24)));
            this.textBoxReserve.TabIndex = 1;
            this.textBoxReserve.TextChanged += new System.EventHandler(this.textBoxReserve_TextChanged);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // label2
            // 
            this.label2.FlatStyle = ((FlatStyle)(System.Windows.Forms.FlatStyle.System));
            this.label2.ImeMode = ((ImeMode)(System.Windows.Forms.ImeMode.NoControl));
            this.label2.Location = ((Point)(new System.Drawing.Point(15, 32)));
            this.label2.Name = "label2";
            this.label2.Size = ((Size)(new System.Drawing.Size(258, 17)));
            this.label2.TabIndex = 2;
            this.label2.Text = "(including any existing responses)";
            this.label2.TextAlign = ((ContentAlignment)(System.Drawing.ContentAlignment.TopRight));
            // 
            // FormResponsesReserve
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = ((SizeF)(new System.Drawing.SizeF(7F, 16F)));
            this.AutoScaleMode = ((AutoScaleMode)(System.Windows.Forms.AutoScaleMode.Font));
            this.CancelButton = this.buttonCancel;
            this.ClientSize = ((Size)(new System.Drawing.Size(357, 147)));
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxRefuseNew);
            this.Controls.Add(this.textBoxReserve);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/responses_reserve.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, ((HelpNavigator)(System.Windows.Forms.HelpNavigator.Topic)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormResponsesReserve";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Responses reserve";
            this.Load += new System.EventHandler(this.FormResponsesReserve_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// OK button has to start disabled because enabled depends on valid reserve value
        /// </summary>
        private void FormResponsesReserve_Load(object sender, System.EventArgs e)
        {
            // The text box starts empty, so both controls begin disabled, and only
            // textBoxReserve_TextChanged can enable them.
            buttonOK.Enabled = false;
            checkBoxRefuseNew.Enabled = false;
        }

        /// <summary>
        /// Cancel button does nothing except tell caller to ignore dialog result
        /// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Tell caller to continue
        /// </summary>
		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
            // Reachable only while the count is valid, because this button is disabled otherwise.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Test for reserve value
        /// </summary>
        private void textBoxReserve_TextChanged(object sender, System.EventArgs e)
        {
            int reserveDummy;

            // The parsed value is discarded. Only whether the call succeeds and the value is above
            // zero decides enabling.
            if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxReserve, true, 1, 30000, out reserveDummy, false) && reserveDummy > 0)
            {
                // No errors - continue
                buttonOK.Enabled = true;
                checkBoxRefuseNew.Enabled = true;
            }
            else
            {
                // Any entry that fails the check, including empty text, disables both controls
                // again.
                buttonOK.Enabled = false;
                checkBoxRefuseNew.Enabled = false;
            }
        }
    }
}
