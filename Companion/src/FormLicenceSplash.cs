/*
 * A top-most fixed dialog that shows one licence's dealer, contact, expiry, company and address,
 * and details in read-only boxes, then closes itself after a timed delay. The constructor stores
 * the licence, a display number and a random value, and takes the font and help provider from the
 * main object. On Load the fields are filled, the number is added to the title and StartTimer
 * picks a delay of 2, 4 or 8 seconds. The timer's Tick closes the form, and Closing stops the
 * timer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Form licence splash for Companion
	/// </summary>
	public class FormLicenceSplash : Form
	{
		Companion mainClass;
		LicenceDetails ld;
		int randomValue, number;
		Form thisForm;
		HelpProvider helpProviderCompanion;
		Timer timerSplash;
		private TextBox textBoxAddress;
		private Label label1;
		private TextBox textBoxDealer;
		private Label label2;
		private TextBox textBoxContact;
		private Label label3;
		private Label label4;
		private TextBox textBoxWhere;
		private Label label5;
		private TextBox textBoxExpires;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mainClassIn">Main class for the program</param>
		/// <param name="NumberIn">Number of licences info for</param>
		/// <param name="ldIn">Licence details info.</param>
		/// <param name="RandomValueIn">Random value for the splash display time.</param>
		public FormLicenceSplash(Companion mainClassIn, int NumberIn, LicenceDetails ldIn, int RandomValueIn)
		{
			// This must run first, because it creates the controls and the timer that Load and
			// StartTimer use.
			InitializeComponent();

			this.mainClass = mainClassIn;
			this.ld = ldIn;
			this.randomValue = RandomValueIn;
			this.number = NumberIn;
			// The Tick handler closes the form through this reference.
			this.thisForm = this;

			// Setting the font after InitializeComponent makes it override any font applied from
			// resources.
			this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			// InitializeComponent has already registered each control's help on the provider it
			// created before this field is replaced.
			this.helpProviderCompanion = mainClass.helpProviderCompanion;
		}

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// The timer belongs to components, so it is disposed here only when disposing is true.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicenceSplash));
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.textBoxAddress = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxDealer = new System.Windows.Forms.TextBox();
			this.textBoxContact = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxWhere = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxExpires = new System.Windows.Forms.TextBox();
			this.timerSplash = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// textBoxAddress
			// 
			resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxAddress, resources.GetString("textBoxAddress.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxAddress, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxAddress.HelpNavigator"))));
			this.textBoxAddress.Name = "textBoxAddress";
			this.textBoxAddress.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxAddress, ((bool)(resources.GetObject("textBoxAddress.ShowHelp"))));
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// textBoxDealer
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxDealer, resources.GetString("textBoxDealer.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxDealer, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDealer.HelpNavigator"))));
			resources.ApplyResources(this.textBoxDealer, "textBoxDealer");
			this.textBoxDealer.Name = "textBoxDealer";
			this.textBoxDealer.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxDealer, ((bool)(resources.GetObject("textBoxDealer.ShowHelp"))));
			// 
			// textBoxContact
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxContact, resources.GetString("textBoxContact.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxContact, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxContact.HelpNavigator"))));
			resources.ApplyResources(this.textBoxContact, "textBoxContact");
			this.textBoxContact.Name = "textBoxContact";
			this.textBoxContact.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxContact, ((bool)(resources.GetObject("textBoxContact.ShowHelp"))));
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
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label4, resources.GetString("label4.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label4, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label4.HelpNavigator"))));
			this.label4.Name = "label4";
			this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
			// 
			// textBoxWhere
			// 
			resources.ApplyResources(this.textBoxWhere, "textBoxWhere");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxWhere, resources.GetString("textBoxWhere.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxWhere, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxWhere.HelpNavigator"))));
			this.textBoxWhere.Name = "textBoxWhere";
			this.textBoxWhere.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxWhere, ((bool)(resources.GetObject("textBoxWhere.ShowHelp"))));
			// 
			// label5
			// 
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label5, resources.GetString("label5.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label5, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label5.HelpNavigator"))));
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
			// 
			// textBoxExpires
			// 
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxExpires, resources.GetString("textBoxExpires.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxExpires, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxExpires.HelpNavigator"))));
			resources.ApplyResources(this.textBoxExpires, "textBoxExpires");
			this.textBoxExpires.Name = "textBoxExpires";
			this.textBoxExpires.ReadOnly = true;
			this.helpProviderCompanion.SetShowHelp(this.textBoxExpires, ((bool)(resources.GetObject("textBoxExpires.ShowHelp"))));
			// 
			// timerSplash
			// 
			this.timerSplash.Interval = 2000;
			this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
			// 
			// FormLicenceSplash
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBoxExpires);
			this.Controls.Add(this.textBoxWhere);
			this.Controls.Add(this.textBoxContact);
			this.Controls.Add(this.textBoxDealer);
			this.Controls.Add(this.textBoxAddress);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLicenceSplash";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormLicenceSplash_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void FormLicenceSplash_Load(object sender, System.EventArgs e)
		{
			// The licence number is appended to the title text taken from resources.
			this.Text += " " + this.number.ToString();
			this.textBoxDealer.Text = ld.Dealer;
			// The date is formatted with the current culture's long date pattern.
			this.textBoxExpires.Text = ld.Stops.ToLongDateString();
			this.textBoxContact.Text = ld.Contact;
			StringBuilder sb = new StringBuilder();
			// Only non-empty company and address values are written, each on its own line, so a
			// missing company leaves no blank first line.
			if (ld.Company != null && ld.Company.Length > 0)
			{
				sb.Append(ld.Company);
				sb.Append(Environment.NewLine);
			}
			if (ld.Address != null && ld.Address.Length > 0)
			{
				sb.Append(ld.Address);
				sb.Append(Environment.NewLine);
			}
			// This is empty when both values are missing, and otherwise it ends with a trailing
			// newline.
			this.textBoxAddress.Text = sb.ToString();
			this.textBoxWhere.Text = ld.Details;

			// The filled values are painted before the delay starts counting.
			this.Refresh();
			this.StartTimer();

			// The handler is attached on Load, so it is only hooked up once the form has been
			// shown.
			this.Closing += new System.ComponentModel.CancelEventHandler(FormLicenceSplash_Closing);
		}

		private void FormLicenceSplash_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
		{
			try
			{
				// Stops the timer so a pending Tick does not call Close on a form that is already
				// closing.
				timerSplash.Stop();
			}
			catch {}
		}

		internal void StartTimer()
		{
			// Demonstration licences and randomValue of 90 or more hold the splash 8 seconds, 80
			// to 89 hold it 4 seconds, and anything lower 2 seconds. This overrides the 2000 set
			// in the designer.
			if (ld.lv == LicenceValidities.Demonstration || randomValue >= 90)
			{
				this.timerSplash.Interval = 8000;
			}
			else if (randomValue >= 80)
			{
				this.timerSplash.Interval = 4000;
			}
			else
			{
				this.timerSplash.Interval = 2000;
			}
			this.timerSplash.Start();
		}

		private void timerSplash_Tick(object sender, System.EventArgs e)
		{
			// Close raises Closing, which stops the timer so it does not tick again.
			this.thisForm.Close();
		}
	}
}
