/*
 * A WinForms control edits one filter entry: its name, its hold or pass type and an optional data
 * location, and it hosts an inner UserControlFilter for the definition. Data moves both ways
 * through two methods. EntryUpdateFilterEntry takes control edits, keeps an undo copy, writes them
 * into the shown entry and tells the owning form. EntryUpdateShowFilterEntry copies the entry back
 * into the controls. Both share the eui.euib.InEntryShow flag: while the show path writes to
 * controls, the change events those writes raise return at once rather than writing back.
 * Definition edits from the inner control arrive through FilterChanged and go to FilterUpdatedDo.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
	public class UserControlFilterEntry : System.Windows.Forms.UserControl
	{
		internal Label labelFilterName;
		internal TextBox textBoxFilterName;
		internal CheckBox checkBoxFilterHold;
		internal Panel panelFilter;
		internal HelpProvider helpProviderCompanion;
		internal UserControlFilter userControlFilterE;
		internal CheckBox checkBoxDataLocation;
		internal TextBox textBoxDataLocation;
		private System.ComponentModel.IContainer components;

		internal Companion mainClass;
		internal ProjectDistinct pdMain;
		internal FormEntryUpdate.EntryUpdateInfo eui;
		/// <summary>
		/// Back colour as set by the designer, read after InitializeComponent and put back on Load.
		/// </summary>
		Color colorNormal;

		public UserControlFilterEntry(Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
		{
			this.mainClass = mainClassIn;
			this.pdMain = pdMainIn;
			this.eui = euiIn;
			InitializeComponent();
			this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
			helpProviderCompanion = mainClass.helpProviderCompanion;
			colorNormal = this.BackColor;
		}

		private void UserControlFilterEntry_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.BackColor = colorNormal;
				// The inner control is started with the same shared context before this control
				// subscribes to its FilterChanged event.
				userControlFilterE.UserControlFilterStart(mainClass, pdMain, eui);
				userControlFilterE.FilterChanged += UserControlFilterEntry_FilterChanged;
				if (pdMain.Pdp.NamesUpper)
				{
					textBoxFilterName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
				}
				if (eui.euib.NewThisEntry == true)
					textBoxFilterName.Select();
			}
			catch (Exception eErr)
			{
				MessageBox.Show(eErr.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void textBoxFilterName_TextChanged(object sender, System.EventArgs e)
		{
			EntryUpdateFilterEntry(EntryParts.EpName, null);
		}

		private void checkBoxFilterHold_CheckedChanged(object sender, System.EventArgs e)
		{
			EntryUpdateFilterEntry(EntryParts.EpFilterHold, null);
		}

		private void checkBoxDataLocation_CheckedChanged(object sender, EventArgs e)
		{
			// A change in the store flag is written first, then every field is shown again with
			// EpNone, so the location box's text and enabled state follow the new flag.
			if (eui.euib.InEntryShow == false)
			{
				EntryUpdateFilterEntry(EntryParts.EpDataLocation, null);
				EntryUpdateShowFilterEntry(EntryParts.EpNone, true, false);
				if (checkBoxDataLocation.Checked == true)
					textBoxDataLocation.Focus();
			}
		}

		private void textBoxDataLocation_TextChanged(object sender, System.EventArgs e)
		{
			if (eui.euib.InEntryShow == false)
			{
				// Goes on only when the text is an integer from 1 to int.MaxValue. The caret and
				// selection are saved because the full redisplay clears the box and writes its
				// Text again.
				if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDataLocation, false, 1, int.MaxValue))
				{
					int intSelStart = textBoxDataLocation.SelectionStart;
					int intSelLength = textBoxDataLocation.SelectionLength;

					EntryUpdateFilterEntry(EntryParts.EpDataLocation, null);
					EntryUpdateShowFilterEntry(EntryParts.EpNone, true, false);

					textBoxDataLocation.Focus();
					textBoxDataLocation.SelectionStart = intSelStart;
					textBoxDataLocation.SelectionLength = intSelLength;
				}
			}
		}

		private void UserControlFilterEntry_FilterChanged(object sender, EventArgsFilterUpdated eafu)
		{
			FilterUpdatedDo(eafu.fcw);
		}

		/// <summary>
		/// Maps what the inner filter changed to an entry part. Tokens, logic text and value each
		/// have their own part, and any other kind stays EpNone.
		/// </summary>
		private void FilterUpdatedDo(FilterWhatChanged fwc)
		{
			if (eui.euib.InEntryShow == true)
				return;
			if (eui.euib.EntryShowing == null)
				return;

			EntryParts ep = EntryParts.EpNone;

			if (fwc == FilterWhatChanged.WhatTokens)
				ep = EntryParts.EpFilterTokens;
			else if (fwc == FilterWhatChanged.WhatLogicText)
				ep = EntryParts.EpFilterLogic;
			else if (fwc == FilterWhatChanged.WhatValue)
				ep = EntryParts.EpFilterValue;

			FilterEntry feShow = (FilterEntry)eui.euib.EntryShowing;

			// An undo copy is kept only while the stored definition is valid or empty.
			// DefinitionUndoDone allows one copy for a run of token or logic edits, but a value
			// change is copied every time.
			if (feShow.dtc.DefinitionStatus == DefStatus.DTC_Valid || feShow.dtc.DefinitionStatus == DefStatus.DTC_None)
			{
				if (eui.euib.DefinitionUndoDone == false || ep == EntryParts.EpFilterValue)
				{
					eui.euib.EntryShowing.KeepForUndo(ep);
					eui.euib.DefinitionUndoDone = true;
				}
			}


			if (ep == EntryParts.EpFilterTokens || ep == EntryParts.EpFilterLogic)
			{
				if (eui.euib.Dtc.DefinitionStatus == DefStatus.DTC_Valid)
				{
					// The working definition is cloned into the entry only once it is valid. The
					// flag is then cleared, so the next edit takes a fresh undo copy.
					feShow.dtc = eui.euib.Dtc.Clone();

					eui.euib.DefinitionUndoDone = false;
				}
			}

			if (ep == EntryParts.EpFilterTokens || ep == EntryParts.EpFilterValue)
			{
				feShow.Text = eui.euib.DefinitionText;
				eui.statusBarPanelText.Text = feShow.Text;
			}

			CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.EntryShowing);
		}

		/// <summary>
		/// entryPart picks which group of controls to refresh, and EpNone clears them all and
		/// refreshes every group. The caller's InEntryShow value is saved and put back even when an
		/// exception is caught here. The inner control is refreshed after that.
		/// </summary>
		internal void EntryUpdateShowFilterEntry(EntryParts entryPart, bool SwitchTab, bool IsFirst)
		{
			bool blnInEntryShow = eui.euib.InEntryShow;
			eui.euib.InEntryShow = true;

			try
			{
				if (entryPart == EntryParts.EpNone)
					ClearFilterEntryDetails(false);
				panelFilter.Enabled = true;

				FilterEntry feShow = (FilterEntry)(eui.euib.EntryShowing);

				if (entryPart == EntryParts.EpNone ||
						entryPart == EntryParts.EpName)
				{
					labelFilterName.Enabled = true;
					textBoxFilterName.Enabled = true;
					textBoxFilterName.Text = feShow.Name;
					// Only a new entry can be renamed.
					textBoxFilterName.ReadOnly = !eui.euib.NewThisEntry;
				}

				if (entryPart == EntryParts.EpNone ||
						entryPart == EntryParts.EpFilterHold)
				{
					checkBoxFilterHold.Enabled = true;
					checkBoxFilterHold.Checked = feShow.FilterEntryType == FilterEntryTypes.FtHold;
				}

				if (entryPart == EntryParts.EpNone ||
						entryPart == EntryParts.EpDataLocation)
				{
					checkBoxDataLocation.Enabled = true;
					checkBoxDataLocation.Checked = feShow.StoreInData;
					textBoxDataLocation.ResetBackColor();

					if (feShow.StoreInData == true)
					{
						// The location box is enabled for a new entry when locations are set per
						// entry, or always when they are set per project.
						if (eui.euib.NewThisEntry == true &&
								pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.DtPerEntry)
							textBoxDataLocation.Enabled = true;
						else if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.DtPerProject)
							textBoxDataLocation.Enabled = true;

						textBoxDataLocation.Text = eui.euib.EntryShowing.DataLocation.ToString();
						int intTemp;
						CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDataLocation, false, 1, int.MaxValue, out intTemp, false);
					}
				}

				// Both operands are plain bools, so the non-short-circuit & gives the same result
				// as &&.
				if (eui.euib.NewThisEntry == true & IsFirst == true) textBoxFilterName.Focus();
			}
			catch (Exception eErr)
			{
				MessageBox.Show(eErr.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			eui.euib.InEntryShow = blnInEntryShow;

			userControlFilterE.EntryUpdateShowFilter(entryPart, SwitchTab, IsFirst);
		}

		internal void ClearFilterEntryDetails(bool clearAll)
		{
			Exception eRet = null;
			// ClearControls reports a failure by returning it, not by throwing. The error is shown
			// and the inner control is still cleared.
			eRet = CompanionTools.ClearControls(this.Controls);
			if (eRet != null)
				MessageBox.Show(eRet.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error);

			userControlFilterE.ClearFilterDetails(clearAll);
		}

		internal void SetFocusToName()
		{
			textBoxFilterName.Select();
			textBoxFilterName.Focus();
		}

		internal void SetFocusToDefinition()
		{
			userControlFilterE.SetFocusToDefinition();
		}

		internal bool IsDefinitionFaulty(bool informOnly)
		{
			return userControlFilterE.IsDefinitionFaulty(informOnly);
		}

		/// <summary>
		/// Returns at once during a redisplay or when no entry is shown. Otherwise it marks the
		/// entry as changed, keeps an undo copy of the part before changing it, applies the
		/// control's value and then refreshes the owner's enables.
		/// </summary>
		internal void EntryUpdateFilterEntry(EntryParts entryPart, object ObjectChanged)
		{
			if (eui.euib.InEntryShow == true)
				return;
			if (eui.euib.EntryShowing == null)
				return;

			try
			{
				eui.euib.ChangedThisEntry = true;
				eui.euib.EntryShowing.KeepForUndo(entryPart);

				FilterEntry feShow = (FilterEntry)(eui.euib.EntryShowing);

				switch (entryPart)
				{
					case EntryParts.EpFilterHold:
						feShow.FilterEntryType = checkBoxFilterHold.Checked ? FilterEntryTypes.FtHold : FilterEntryTypes.FtPass;
						break;

					case EntryParts.EpDataLocation:
						bool blnStoreIn = feShow.StoreInData;
						feShow.StoreInData = checkBoxDataLocation.Checked;

						// Storing is newly turned on and no location is set yet. The search starts
						// one past the last used location and is passed by ref, so
						// NextFreeDataLocation can move it. For example, if the last used location
						// is 7, the search starts at 8.
						if (blnStoreIn == false && feShow.StoreInData == true &&
								eui.euib.EntryShowing.DataLocation == 0)
						{
							int intLocTest = pdMain.Pdp.LocationLastUsed() + 1;
							pdMain.Pdp.NextFreeDataLocation(1, ref intLocTest);
							eui.euib.EntryShowing.DataLocation = intLocTest;
						}

						// Entry locations are worked out again whenever the store flag flips.
						if (blnStoreIn != feShow.StoreInData)
							pdMain.Pdp.EntryLocsReset(eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);

						int intValue;
						if (feShow.StoreInData == true && textBoxDataLocation.Enabled == true)
						{
							// A typed location is applied only when it is valid and differs from
							// the current one.
							if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDataLocation, false, 1, int.MaxValue, out intValue, false))
							{
								if (intValue != eui.euib.EntryShowing.DataLocation)
								{
									eui.euib.EntryShowing.DataLocation = intValue;
									pdMain.Pdp.EntryLocsReset(eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);
								}
							}
						}

						break;

					case EntryParts.EpName:
						if (textBoxFilterName.ReadOnly == false)
						{
							// Each illegal character is removed one at a time, and the caret moves
							// back one place for each removal before it. For example, if '?' were
							// illegal, "ab?c" with the caret at 4 becomes "abc" with the caret at
							// 3.
							if (textBoxFilterName.Text.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
							{
								int intSelStart = textBoxFilterName.SelectionStart;
								string strTest = textBoxFilterName.Text;
								int intNFC;

								while (true)
								{
									intNFC = strTest.IndexOfAny(EntryConstants.IllegalCharsInNames);
									if (intNFC < 0)
										break;
									strTest = strTest.Remove(intNFC, 1);
									if (intNFC < intSelStart)
										intSelStart--;
								}

								// InEntryShow is set so the TextChanged raised by this assignment
								// returns without running this method again.
								eui.euib.InEntryShow = true;
								textBoxFilterName.Text = strTest;
								textBoxFilterName.SelectionStart = intSelStart;
								eui.euib.InEntryShow = false;
							}

							eui.euib.EntryShowing.Name = textBoxFilterName.Text;
							eui.statusBarPanelName.Text = eui.euib.EntryShowing.Name;
						}
						break;
				}

				((FormEntryUpdate)(eui.formOwner)).EntryUpdateSetEnables();
				// The owner is told about the change after the owner's enables have been updated.
				CompanionTools.EntryHasBeenChanged(pdMain, eui.formOwner, eui.euib.EntryShowing);
			}
			catch (Exception eErr)
			{
				MessageBox.Show(eErr.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		internal void EntryUpdateUndoFilterEntry(EntryParts entryPart)
		{
			// The inner definition is undone first, then this part is shown again with a tab
			// switch.
			userControlFilterE.EntryUpdateUndoFilter(entryPart);
			EntryUpdateShowFilterEntry(entryPart, true, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
        
		/// <summary>
		/// Designer layout. The help provider made here is replaced in the constructor by the main
		/// class's provider.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelFilterName = new System.Windows.Forms.Label();
			this.textBoxFilterName = new System.Windows.Forms.TextBox();
			this.checkBoxFilterHold = new System.Windows.Forms.CheckBox();
			this.panelFilter = new System.Windows.Forms.Panel();
			this.userControlFilterE = new VeldaTro.Britenix.Program.UserControlFilter();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.checkBoxDataLocation = new System.Windows.Forms.CheckBox();
			this.textBoxDataLocation = new System.Windows.Forms.TextBox();
			this.panelFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelFilterName
			// 
			this.labelFilterName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFilterName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelFilterName.Location = new System.Drawing.Point(0, 9);
			this.labelFilterName.Name = "labelFilterName";
			this.labelFilterName.Size = new System.Drawing.Size(56, 17);
			this.labelFilterName.TabIndex = 6;
			this.labelFilterName.Text = "Name";
			this.labelFilterName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxFilterName
			// 
			this.textBoxFilterName.Location = new System.Drawing.Point(62, 8);
			this.textBoxFilterName.Name = "textBoxFilterName";
			this.textBoxFilterName.Size = new System.Drawing.Size(134, 24);
			this.textBoxFilterName.TabIndex = 7;
			this.textBoxFilterName.TextChanged += new System.EventHandler(this.textBoxFilterName_TextChanged);
			// 
			// checkBoxFilterHold
			// 
			this.checkBoxFilterHold.AutoSize = true;
			this.checkBoxFilterHold.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxFilterHold.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxFilterHold.Location = new System.Drawing.Point(205, 9);
			this.checkBoxFilterHold.Name = "checkBoxFilterHold";
			this.checkBoxFilterHold.Size = new System.Drawing.Size(134, 22);
			this.checkBoxFilterHold.TabIndex = 11;
			this.checkBoxFilterHold.Text = "Hold input if true";
			this.checkBoxFilterHold.CheckedChanged += new System.EventHandler(this.checkBoxFilterHold_CheckedChanged);
			// 
			// panelFilter
			// 
			this.panelFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelFilter.Controls.Add(this.userControlFilterE);
			this.panelFilter.Location = new System.Drawing.Point(0, 40);
			this.panelFilter.Name = "panelFilter";
			this.panelFilter.Size = new System.Drawing.Size(616, 357);
			this.panelFilter.TabIndex = 12;
			// 
			// userControlFilterE
			// 
			this.userControlFilterE.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControlFilterE.Location = new System.Drawing.Point(0, 0);
			this.userControlFilterE.Name = "userControlFilterE";
			this.userControlFilterE.Size = new System.Drawing.Size(616, 357);
			this.userControlFilterE.TabIndex = 0;
			// 
			// helpProviderCompanion
			// 
			this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
			// 
			// checkBoxDataLocation
			// 
			this.checkBoxDataLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkBoxDataLocation.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxDataLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBoxDataLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.checkBoxDataLocation.Location = new System.Drawing.Point(361, 9);
			this.checkBoxDataLocation.Name = "checkBoxDataLocation";
			this.checkBoxDataLocation.Size = new System.Drawing.Size(181, 21);
			this.checkBoxDataLocation.TabIndex = 13;
			this.checkBoxDataLocation.Text = "&Store in data location";
			this.checkBoxDataLocation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.checkBoxDataLocation.CheckedChanged += new System.EventHandler(this.checkBoxDataLocation_CheckedChanged);

			// 
			// textBoxDataLocation
			// 
			this.textBoxDataLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxDataLocation.Location = new System.Drawing.Point(552, 8);
			this.textBoxDataLocation.Name = "textBoxDataLocation";
			this.textBoxDataLocation.Size = new System.Drawing.Size(56, 24);
			this.textBoxDataLocation.TabIndex = 14;
			this.textBoxDataLocation.TextChanged += new System.EventHandler(this.textBoxDataLocation_TextChanged);
			// 
			// UserControlFilterEntry
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.textBoxDataLocation);
			this.Controls.Add(this.checkBoxDataLocation);
			this.Controls.Add(this.panelFilter);
			this.Controls.Add(this.labelFilterName);
			this.Controls.Add(this.textBoxFilterName);
			this.Controls.Add(this.checkBoxFilterHold);
			this.Name = "UserControlFilterEntry";
			this.Size = new System.Drawing.Size(616, 400);
			this.Load += new System.EventHandler(this.UserControlFilterEntry_Load);
			this.panelFilter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
