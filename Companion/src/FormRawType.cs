/*
 * A modal dialog for raw data import settings. The constructor stores the Companion and the
 * RawDataDetails, then sets the font. Load copies the settings into the controls and applies the
 * enable rules, with the combo box handler and the fixed-size checkbox handler keeping those rules
 * as the user edits. OK checks three numeric boxes in turn and closes only when all pass, leaving
 * the chosen type in rawDataTypeChosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Settings dialog for raw data import. It only reads rdd. On OK the entered values stay in the
	/// public controls and are never written back here.
	/// </summary>
	public class FormRawType : Form
	{
		/// <summary>
		/// Supplies psMain, used for the font and for every ValueFromTextBox call, and the help
		/// provider taken in the constructor.
		/// </summary>
		private Companion mainClass;

		private ProjectDistinct pdMain;

		/// <summary>
		/// Read in Load for the initial values and in checkBoxRawFixed_CheckedChanged for
		/// MaxLineLength.
		/// </summary>
		private RawDataDetails rdd;

		public ComboBox comboBoxRawType;

		public TextBox textBoxRawLength;

		public TextBox textBoxRawPad;

		public CheckBox checkBoxRawBlank;

		public CheckBox checkBoxRawFixed;

		public CheckBox checkBoxRawSplit;

		public TextBox textBoxRawNewLength;

		private Label label1;

		private Label label2;

		private Button buttonOK;

		private Button buttonCancel;

		private Label label3;

		private Label label4;

		private Label label5;

		private Label label6;

		private HelpProvider helpProviderCompanion;

		public CheckBox checkBoxRawCombine;

		/// <summary>
		/// The raw data type chosen in comboBoxRawType.
		/// </summary>
		public RawDataTypes rawDataTypeChosen = RawDataTypes.DataStream;

		private System.ComponentModel.Container components = null;

		public FormRawType(Companion mainClassIn, ProjectDistinct pdMainIn, RawDataDetails rddIn)
		{
			this.InitializeComponent();
			this.mainClass = mainClassIn;
			this.pdMain = pdMainIn;
			this.rdd = rddIn;
			// Set after InitializeComponent so it replaces the font from the resources. With
			// AutoScaleMode.Font, the layout scales to match.
			base.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
			// Only the field changes; help settings applied in InitializeComponent stay on the
			// provider created there.
			this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Text, layout and help settings come from the form resources. The five combo items come
		/// from Items to Items4, in the order that Load and the combo handler map to indexes 0 to
		/// 4.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRawType));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxRawType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxRawLength = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.textBoxRawPad = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.checkBoxRawBlank = new System.Windows.Forms.CheckBox();
			this.textBoxRawNewLength = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.checkBoxRawFixed = new System.Windows.Forms.CheckBox();
			this.checkBoxRawSplit = new System.Windows.Forms.CheckBox();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.checkBoxRawCombine = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label1, (System.Windows.Forms.HelpNavigator)resources.GetObject("label1.HelpNavigator"));
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.helpProviderCompanion.SetShowHelp(this.label1, (bool)resources.GetObject("label1.ShowHelp"));
			this.helpProviderCompanion.SetHelpKeyword(this.comboBoxRawType, resources.GetString("comboBoxRawType.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.comboBoxRawType, (System.Windows.Forms.HelpNavigator)resources.GetObject("comboBoxRawType.HelpNavigator"));
			resources.ApplyResources(this.comboBoxRawType, "comboBoxRawType");
			this.comboBoxRawType.Items.AddRange(new object[]
			{
				resources.GetString("comboBoxRawType.Items"),
				resources.GetString("comboBoxRawType.Items1"),
				resources.GetString("comboBoxRawType.Items2"),
				resources.GetString("comboBoxRawType.Items3"),
				resources.GetString("comboBoxRawType.Items4")
			});
			this.comboBoxRawType.Name = "comboBoxRawType";
			this.helpProviderCompanion.SetShowHelp(this.comboBoxRawType, (bool)resources.GetObject("comboBoxRawType.ShowHelp"));
			this.comboBoxRawType.SelectedIndexChanged += new System.EventHandler(this.comboBoxRawType_SelectedIndexChanged);
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label2, (System.Windows.Forms.HelpNavigator)resources.GetObject("label2.HelpNavigator"));
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.helpProviderCompanion.SetShowHelp(this.label2, (bool)resources.GetObject("label2.ShowHelp"));
			resources.ApplyResources(this.textBoxRawLength, "textBoxRawLength");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRawLength, resources.GetString("textBoxRawLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRawLength, (System.Windows.Forms.HelpNavigator)resources.GetObject("textBoxRawLength.HelpNavigator"));
			this.textBoxRawLength.Name = "textBoxRawLength";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRawLength, (bool)resources.GetObject("textBoxRawLength.ShowHelp"));
			this.textBoxRawLength.TextChanged += new System.EventHandler(this.textBoxRawLength_TextChanged);
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, (System.Windows.Forms.HelpNavigator)resources.GetObject("buttonOK.HelpNavigator"));
			this.buttonOK.Name = "buttonOK";
			this.helpProviderCompanion.SetShowHelp(this.buttonOK, (bool)resources.GetObject("buttonOK.ShowHelp"));
			this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, (System.Windows.Forms.HelpNavigator)resources.GetObject("buttonCancel.HelpNavigator"));
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderCompanion.SetShowHelp(this.buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
			this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			resources.ApplyResources(this.textBoxRawPad, "textBoxRawPad");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRawPad, resources.GetString("textBoxRawPad.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRawPad, (System.Windows.Forms.HelpNavigator)resources.GetObject("textBoxRawPad.HelpNavigator"));
			this.textBoxRawPad.Name = "textBoxRawPad";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRawPad, (bool)resources.GetObject("textBoxRawPad.ShowHelp"));
			this.textBoxRawPad.TextChanged += new System.EventHandler(this.textBoxRawPad_TextChanged);
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label3, (System.Windows.Forms.HelpNavigator)resources.GetObject("label3.HelpNavigator"));
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.helpProviderCompanion.SetShowHelp(this.label3, (bool)resources.GetObject("label3.ShowHelp"));
			resources.ApplyResources(this.label4, "label4");
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label4, resources.GetString("label4.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label4, (System.Windows.Forms.HelpNavigator)resources.GetObject("label4.HelpNavigator"));
			this.label4.Name = "label4";
			this.helpProviderCompanion.SetShowHelp(this.label4, (bool)resources.GetObject("label4.ShowHelp"));
			resources.ApplyResources(this.label5, "label5");
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label5, resources.GetString("label5.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label5, (System.Windows.Forms.HelpNavigator)resources.GetObject("label5.HelpNavigator"));
			this.label5.Name = "label5";
			this.helpProviderCompanion.SetShowHelp(this.label5, (bool)resources.GetObject("label5.ShowHelp"));
			resources.ApplyResources(this.checkBoxRawBlank, "checkBoxRawBlank");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRawBlank, resources.GetString("checkBoxRawBlank.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRawBlank, (System.Windows.Forms.HelpNavigator)resources.GetObject("checkBoxRawBlank.HelpNavigator"));
			this.checkBoxRawBlank.Name = "checkBoxRawBlank";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRawBlank, (bool)resources.GetObject("checkBoxRawBlank.ShowHelp"));
			resources.ApplyResources(this.textBoxRawNewLength, "textBoxRawNewLength");
			this.helpProviderCompanion.SetHelpKeyword(this.textBoxRawNewLength, resources.GetString("textBoxRawNewLength.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.textBoxRawNewLength, (System.Windows.Forms.HelpNavigator)resources.GetObject("textBoxRawNewLength.HelpNavigator"));
			this.textBoxRawNewLength.Name = "textBoxRawNewLength";
			this.helpProviderCompanion.SetShowHelp(this.textBoxRawNewLength, (bool)resources.GetObject("textBoxRawNewLength.ShowHelp"));
			this.textBoxRawNewLength.TextChanged += new System.EventHandler(this.textBoxRawNewLength_TextChanged);
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProviderCompanion.SetHelpKeyword(this.label6, resources.GetString("label6.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.label6, (System.Windows.Forms.HelpNavigator)resources.GetObject("label6.HelpNavigator"));
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			this.helpProviderCompanion.SetShowHelp(this.label6, (bool)resources.GetObject("label6.ShowHelp"));
			resources.ApplyResources(this.checkBoxRawFixed, "checkBoxRawFixed");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRawFixed, resources.GetString("checkBoxRawFixed.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRawFixed, (System.Windows.Forms.HelpNavigator)resources.GetObject("checkBoxRawFixed.HelpNavigator"));
			this.checkBoxRawFixed.Name = "checkBoxRawFixed";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRawFixed, (bool)resources.GetObject("checkBoxRawFixed.ShowHelp"));
			this.checkBoxRawFixed.CheckedChanged += new System.EventHandler(this.checkBoxRawFixed_CheckedChanged);
			resources.ApplyResources(this.checkBoxRawSplit, "checkBoxRawSplit");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRawSplit, resources.GetString("checkBoxRawSplit.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRawSplit, (System.Windows.Forms.HelpNavigator)resources.GetObject("checkBoxRawSplit.HelpNavigator"));
			this.checkBoxRawSplit.Name = "checkBoxRawSplit";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRawSplit, (bool)resources.GetObject("checkBoxRawSplit.ShowHelp"));
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			resources.ApplyResources(this.checkBoxRawCombine, "checkBoxRawCombine");
			this.helpProviderCompanion.SetHelpKeyword(this.checkBoxRawCombine, resources.GetString("checkBoxRawCombine.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.checkBoxRawCombine, (System.Windows.Forms.HelpNavigator)resources.GetObject("checkBoxRawCombine.HelpNavigator"));
			this.checkBoxRawCombine.Name = "checkBoxRawCombine";
			this.helpProviderCompanion.SetShowHelp(this.checkBoxRawCombine, (bool)resources.GetObject("checkBoxRawCombine.ShowHelp"));
			base.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.buttonCancel;
			base.Controls.Add(this.checkBoxRawCombine);
			base.Controls.Add(this.checkBoxRawSplit);
			base.Controls.Add(this.checkBoxRawFixed);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.textBoxRawNewLength);
			base.Controls.Add(this.textBoxRawPad);
			base.Controls.Add(this.textBoxRawLength);
			base.Controls.Add(this.checkBoxRawBlank);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.comboBoxRawType);
			base.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, (System.Windows.Forms.HelpNavigator)resources.GetObject("$this.HelpNavigator"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "FormRawType";
			this.helpProviderCompanion.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			base.Load += new System.EventHandler(this.FormRawType_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		/// <summary>
		/// Example: with LineDelimitedEclipseText and IsFixedLineSize true, the fixed box is
		/// checked and the new length is briefly set to MaxLineLength, then replaced by
		/// FixedColumnWidth. Index 3 then unchecks and disables the fixed box.
		/// </summary>
		private void FormRawType_Load(object sender, System.EventArgs e)
		{
			this.textBoxRawLength.Text = this.rdd.ColumnsPerLine.ToString();
			this.textBoxRawPad.Text = this.rdd.PaddingAfter.ToString();
			this.checkBoxRawBlank.Checked = this.rdd.AcceptBlankLines;
			// This can fire checkBoxRawFixed_CheckedChanged, which fills textBoxRawNewLength with
			// MaxLineLength. Line 240 must stay after this so FixedColumnWidth is what ends up
			// shown.
			this.checkBoxRawFixed.Checked = this.rdd.IsFixedLineSize;
			this.checkBoxRawSplit.Checked = this.rdd.SplitLines;
			this.textBoxRawNewLength.Text = this.rdd.FixedColumnWidth.ToString();
			// The index order must match the resource item order and the mapping in
			// comboBoxRawType_SelectedIndexChanged. Changing the index here also runs that
			// handler.
			RawDataTypes rawDataType = this.rdd.RawDataType;
			if (rawDataType == RawDataTypes.FixedWidthSimpleText)
			{
				this.comboBoxRawType.SelectedIndex = 0;
			}
			else
			{
				if (rawDataType == RawDataTypes.FixedWidthEcipseText)
				{
					this.comboBoxRawType.SelectedIndex = 1;
				}
				else
				{
					if (rawDataType == RawDataTypes.LineDelimitedSimpleText)
					{
						this.comboBoxRawType.SelectedIndex = 2;
					}
					else
					{
						if (rawDataType == RawDataTypes.LineDelimitedEclipseText)
						{
							this.comboBoxRawType.SelectedIndex = 3;
						}
						else
						{
							if (rawDataType == RawDataTypes.LineDelimitedOpenExcelText)
							{
								this.comboBoxRawType.SelectedIndex = 4;
							}
							else
							{
								// An unknown type leaves nothing selected. The handler then falls
								// back to DataStream, which disables width and padding.
								this.comboBoxRawType.SelectedIndex = -1;
							}
						}
					}
				}
			}
			// Same rule as the combo handler, but keyed on rdd.RawDataType: only
			// LineDelimitedOpenExcelText enables width and padding.
			if (this.rdd.RawDataType == RawDataTypes.LineDelimitedOpenExcelText)
			{
				this.textBoxRawLength.Enabled = true;
				this.textBoxRawPad.Enabled = true;
			}
			else
			{
				this.textBoxRawLength.Enabled = false;
				this.textBoxRawPad.Enabled = false;
			}
			if (this.rdd.RawDataType == RawDataTypes.LineDelimitedEclipseText)
			{
				// Unchecking runs checkBoxRawFixed_CheckedChanged, which disables split and the
				// new length before the lines below run.
				this.checkBoxRawFixed.Checked = false;
				this.checkBoxRawFixed.Enabled = false;
			}
			else
			{
				this.checkBoxRawFixed.Enabled = true;
			}
			// Still checked only if IsFixedLineSize was true and the type is not
			// LineDelimitedEclipseText. The return skips the disabling below.
			if (this.checkBoxRawFixed.Checked)
			{
				this.checkBoxRawSplit.Enabled = true;
				this.textBoxRawNewLength.Enabled = true;
				return;
			}
			// Split only stays checked while fixed line size is on.
			this.checkBoxRawSplit.Checked = false;
			this.checkBoxRawSplit.Enabled = false;
			this.textBoxRawNewLength.Enabled = false;
		}
		/// <summary>
		/// All three boxes are checked even when disabled; the new length may be 0 while disabled. The first failure shows its message and
		/// keeps the dialog open.
		/// </summary>
		private void ButtonOK_Click(object sender, System.EventArgs e)
		{
			int widthIn;
			// Width must be at least 1.
			if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawLength, false, 1, 2147483647, out widthIn, false))
			{
				MessageBox.Show(AllTexts.ERR_Width_Setting, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			int padIn;
			// Padding may be 0.
			if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawPad, false, 0, 2147483647, out padIn, false))
			{
				MessageBox.Show(AllTexts.ERR_Padding_Setting, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			int newColumnWidth;
			// The minimum depends on the enabled state. While disabled, "0" passes; while enabled,
			// "0" fails and shows the same width message as the first box.
			if (!CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawNewLength, false, this.textBoxRawNewLength.Enabled ? 1 : 0, 2147483647, out newColumnWidth, false))
			{
				MessageBox.Show(AllTexts.ERR_Width_Setting, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Reached only after all three boxes pass; ShowDialog then returns OK.
			this.DialogResult = DialogResult.OK;
			base.Close();
		}
		/// <summary>
		/// buttonCancel is also the form's CancelButton with DialogResult Cancel, so Esc ends the
		/// dialog the same way.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			base.Close();
		}
		/// <summary>
		/// The reverse of Load's type-to-index mapping. Any index other than 0 to 4 leaves the
		/// DataStream fallback in rawDataTypeChosen.
		/// </summary>
		private void comboBoxRawType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// This stays as the fallback when no item is selected (index -1).
			RawDataTypes rdt = RawDataTypes.DataStream;
			int selectedIndex = this.comboBoxRawType.SelectedIndex;
			if (selectedIndex == 0)
			{
				rdt = RawDataTypes.FixedWidthSimpleText;
			}
			else
			{
				if (selectedIndex == 1)
				{
					rdt = RawDataTypes.FixedWidthEcipseText;
				}
				else
				{
					if (selectedIndex == 2)
					{
						rdt = RawDataTypes.LineDelimitedSimpleText;
					}
					else
					{
						if (selectedIndex == 3)
						{
							rdt = RawDataTypes.LineDelimitedEclipseText;
						}
						else
						{
							if (selectedIndex == 4)
							{
								rdt = RawDataTypes.LineDelimitedOpenExcelText;
							}
						}
					}
				}
			}
			this.rawDataTypeChosen = rdt;
			if (rdt == RawDataTypes.LineDelimitedOpenExcelText)
			{
				this.textBoxRawLength.Enabled = true;
				this.textBoxRawPad.Enabled = true;
			}
			else
			{
				this.textBoxRawLength.Enabled = false;
				this.textBoxRawPad.Enabled = false;
			}
			if (rdt == RawDataTypes.LineDelimitedEclipseText)
			{
				// Unchecking runs checkBoxRawFixed_CheckedChanged, which disables split and the
				// new length. The test below then also clears split.
				this.checkBoxRawFixed.Checked = false;
				this.checkBoxRawFixed.Enabled = false;
			}
			else
			{
				this.checkBoxRawFixed.Enabled = true;
			}
			// Mirrors the tail of Load, so picking a type always leaves split and the new length
			// matching the fixed box.
			if (this.checkBoxRawFixed.Checked)
			{
				this.checkBoxRawSplit.Enabled = true;
				this.textBoxRawNewLength.Enabled = true;
				return;
			}
			// Cleared here because checkBoxRawFixed_CheckedChanged only disables split and leaves
			// its check mark.
			this.checkBoxRawSplit.Checked = false;
			this.checkBoxRawSplit.Enabled = false;
			this.textBoxRawNewLength.Enabled = false;
		}
		private void textBoxRawLength_TextChanged(object sender, System.EventArgs e)
		{
			int widthIn;
			// The result is ignored here. The same range is checked again on OK.
			CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawLength, false, 1, 2147483647, out widthIn, false);
		}
		/// <summary>
		/// Same bounds as the padding check on OK, with 0 allowed. The result is ignored.
		/// </summary>
		private void textBoxRawPad_TextChanged(object sender, System.EventArgs e)
		{
			int padIn;
			CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawPad, false, 0, 2147483647, out padIn, false);
		}
		/// <summary>
		/// Uses a minimum of 1 whatever the enabled state, while OK accepts 0 when this box is
		/// disabled.
		/// </summary>
		private void textBoxRawNewLength_TextChanged(object sender, System.EventArgs e)
		{
			int newColumnWidthIn;
			CompanionTools.ValueFromTextBox(this.mainClass.psMain, this.textBoxRawNewLength, false, 1, 2147483647, out newColumnWidthIn, false);
		}
		/// <summary>
		/// Checking enables split and reloads the new length. Unchecking only disables split and
		/// the new length; the combo handler and Load are what clear split's check.
		/// </summary>
		private void checkBoxRawFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.checkBoxRawFixed.Checked)
			{
				this.checkBoxRawSplit.Enabled = true;
				// Each time this is checked, the new length is reset to MaxLineLength and any
				// typed value is lost.
				this.textBoxRawNewLength.Text = this.rdd.MaxLineLength.ToString();
				this.textBoxRawNewLength.Enabled = true;
				return;
			}
			this.checkBoxRawSplit.Enabled = false;
			this.textBoxRawNewLength.Enabled = false;
		}
	}
}
