/*
 * Shows the licence records held in the collection passed to the constructor as rows in a details
 * list, and acts on them. The load handler fills the list through ShowLicences, which sorts the
 * collection in place and adds one row per record in that sorted order. Because of this, row index
 * i always matches ldc[i], and the delete and selected-modules handlers depend on that match.
 * Deleting removes the licence file from disk and the record from the collection, then rebuilds
 * the list. Both module buttons open a FormLicensedModules dialog, with either one licence's
 * numbers or the collection's ValidNumbers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Form to check current licences
	/// </summary>
    public class FormLicenceCheck : System.Windows.Forms.Form
    {
        // The GUI
        private Companion mainClass;
        /// <summary>
        /// Row order in the list view mirrors this collection's order only after ShowLicences has
        /// sorted it, so index lookups from the list must follow a ShowLicences call.
        /// </summary>
        private LicenceDetailsCollection ldc;

        // Help provider
        private HelpProvider helpProviderCompanion;

        private System.Windows.Forms.ListView listViewLicences;
        private System.Windows.Forms.ColumnHeader columnHeaderFile;
        private System.Windows.Forms.ColumnHeader columnHeaderValid;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderStops;
        private System.Windows.Forms.ColumnHeader columnHeaderStarts;
        private System.Windows.Forms.ColumnHeader columnHeaderContact;
        private System.Windows.Forms.ColumnHeader columnHeaderCompany;
        private System.Windows.Forms.ColumnHeader columnHeaderAddress;
        private System.Windows.Forms.ColumnHeader columnHeaderDetails;
        private System.Windows.Forms.ColumnHeader columnHeaderDealer;
        private System.Windows.Forms.Button buttonSelected;
        private System.Windows.Forms.Button buttonAll;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonDelete;

        // Standard reference
        private System.ComponentModel.Container components;

		public FormLicenceCheck(Companion mainClassIn, LicenceDetailsCollection ldcIn)
		{
            // Dialog form
            InitializeComponent();
            // mainClass must be set before the next line reads its psMain, and InitializeComponent
            // must run first so the controls exist when the font is applied.
            this.mainClass = mainClassIn;
            this.ldc = ldcIn;
            // Set the font
            this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
            // Set local reference
            this.helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never assigns components, so it stays null here and the null
            // check is what stops this from throwing.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer-generated code

        /// <summary>
        /// Required for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicenceCheck));
            this.listViewLicences = new System.Windows.Forms.ListView();
            this.columnHeaderFile = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValid = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStarts = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStops = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDealer = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderContact = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCompany = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDetails = new System.Windows.Forms.ColumnHeader();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonSelected = new System.Windows.Forms.Button();
            this.buttonAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewLicences
            // 
            this.listViewLicences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.listViewLicences.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFile,
            this.columnHeaderValid,
            this.columnHeaderType,
            this.columnHeaderStarts,
            this.columnHeaderStops,
            this.columnHeaderDealer,
            this.columnHeaderContact,
            this.columnHeaderCompany,
            this.columnHeaderAddress,
            this.columnHeaderDetails});
            this.listViewLicences.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.helpProviderCompanion.SetHelpKeyword(this.listViewLicences, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.listViewLicences, System.Windows.Forms.HelpNavigator.Topic);
            this.listViewLicences.HideSelection = false;
            this.listViewLicences.Location = new System.Drawing.Point(7, 32);
            this.listViewLicences.MultiSelect = false;
            this.listViewLicences.Name = "listViewLicences";
            this.helpProviderCompanion.SetShowHelp(this.listViewLicences, true);
            this.listViewLicences.Size = new System.Drawing.Size(680, 320);
            this.listViewLicences.TabIndex = 0;
            this.listViewLicences.UseCompatibleStateImageBehavior = false;
            this.listViewLicences.View = System.Windows.Forms.View.Details;
            this.listViewLicences.SelectedIndexChanged += new System.EventHandler(this.listViewLicences_SelectedIndexChanged);
            // 
            // columnHeaderFile
            // 
            this.columnHeaderFile.Text = "File";
            this.columnHeaderFile.Width = 360;
            // 
            // columnHeaderValid
            // 
            this.columnHeaderValid.Text = "Validity";
            this.columnHeaderValid.Width = 80;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 80;
            // 
            // columnHeaderStarts
            // 
            this.columnHeaderStarts.Text = "Starts";
            this.columnHeaderStarts.Width = 100;
            // 
            // columnHeaderStops
            // 
            this.columnHeaderStops.Text = "Stops";
            this.columnHeaderStops.Width = 100;
            // 
            // columnHeaderDealer
            // 
            this.columnHeaderDealer.Text = "Dealer";
            this.columnHeaderDealer.Width = 100;
            // 
            // columnHeaderContact
            // 
            this.columnHeaderContact.Text = "Contact";
            this.columnHeaderContact.Width = 150;
            // 
            // columnHeaderCompany
            // 
            this.columnHeaderCompany.Text = "Company";
            this.columnHeaderCompany.Width = 150;
            // 
            // columnHeaderAddress
            // 
            this.columnHeaderAddress.Text = "Address";
            this.columnHeaderAddress.Width = 200;
            // 
            // columnHeaderDetails
            // 
            this.columnHeaderDetails.Text = "Details";
            this.columnHeaderDetails.Width = 150;
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = "Companion.chm";
            // 
            // buttonSelected
            // 
            this.buttonSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelected, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelected, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelected.Location = new System.Drawing.Point(462, 360);
            this.buttonSelected.Name = "buttonSelected";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelected, true);
            this.buttonSelected.Size = new System.Drawing.Size(224, 40);
            this.buttonSelected.TabIndex = 1;
            this.buttonSelected.Text = "Modules for selected licence";
            this.buttonSelected.Click += new System.EventHandler(this.buttonSelected_Click);
            // 
            // buttonAll
            // 
            this.buttonAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonAll, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonAll, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonAll.Location = new System.Drawing.Point(462, 408);
            this.buttonAll.Name = "buttonAll";
            this.helpProviderCompanion.SetShowHelp(this.buttonAll, true);
            this.buttonAll.Size = new System.Drawing.Size(224, 40);
            this.buttonAll.TabIndex = 2;
            this.buttonAll.Text = "All modules licensed";
            this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.Location = new System.Drawing.Point(7, 8);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(679, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "List of installed licences found";
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDelete, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDelete, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonDelete.Location = new System.Drawing.Point(14, 360);
            this.buttonDelete.Name = "buttonDelete";
            this.helpProviderCompanion.SetShowHelp(this.buttonDelete, true);
            this.buttonDelete.Size = new System.Drawing.Size(224, 40);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "Delete the selected licence";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // FormLicenceCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(693, 467);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonAll);
            this.Controls.Add(this.buttonSelected);
            this.Controls.Add(this.listViewLicences);
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/Licence_check.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormLicenceCheck";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Licence check";
            this.Load += new System.EventHandler(this.FormLicenceCheck_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// ShowLicences runs before the button check because the check reads the selection of the
        /// rebuilt list.
        /// </summary>
        private void FormLicenceCheck_Load(object sender, System.EventArgs e)
        {
            // Get the font for data in the table
            this.listViewLicences.Font = HandleProjectSettings.GetFontListView(this.mainClass.psMain);

            // Add the data
            ShowLicences();
            try
            {
                // Newly added rows are unselected, so on first load this normally takes the else
                // branch and both buttons start disabled until the user picks a row.
                if (this.listViewLicences.SelectedIndices.Count > 0)
                {
                    this.buttonSelected.Enabled = true;

                    this.buttonDelete.Enabled = true;
                }
                else
                {
                    this.buttonSelected.Enabled = false;

                    this.buttonDelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// MultiSelect is false, so at most one index is selected, and the Selected and Delete
        /// buttons are enabled only while that one row exists.
        /// </summary>
        private void listViewLicences_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (this.listViewLicences.SelectedIndices.Count > 0)
                {
                    this.buttonSelected.Enabled = true;

                    this.buttonDelete.Enabled = true;
                }
                else
                {
                    this.buttonSelected.Enabled = false;

                    this.buttonDelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes the selected licence's file and its record, then redraws the list; the disk and
        /// the collection change only after any confirmation.
        /// </summary>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A click with nothing selected does nothing, which covers the buttons being
                // enabled while no row is selected.
                if (this.listViewLicences.SelectedIndices.Count > 0)
                {
                    // Get the index
                    int i = this.listViewLicences.SelectedIndices[0];

                    // Get the licence
                    LicenceDetails ld = this.ldc[i];

                    // Get confirm
                    string s = ld.sFileName + Environment.NewLine;

                    // Confirm if licence type is not arc or evaluation
                    if (ld.lv != LicenceValidities.Valid_Archive && ld.lv != LicenceValidities.Valid_Evaluation)
                    {
                        // Confirm
                        if (
                               MessageBox.Show(s + AllTexts.QUE_Licence_Delete,
                            AllTexts.INF_Banner_Question,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2)
                            !=
                           DialogResult.Yes)
                        {
                            // Answering No, or closing the box, leaves both the file and the
                            // collection untouched; No is the default button.
                            return;
                        }
                    }
                    // Delete the file
                    File.Delete(ld.sFileName);

                    // Remove from the list
                    this.ldc.RemoveAt(i);
                    // Show what is left
                    ShowLicences();
                    // After ShowLicences clears and refills the list, no row is selected, so this
                    // leaves both buttons disabled.
                    try
                    {
                        if (this.listViewLicences.SelectedIndices.Count > 0)
                        {
                            this.buttonSelected.Enabled = true;

                            this.buttonDelete.Enabled = true;
                        }
                        else
                        {
                            this.buttonSelected.Enabled = false;

                            this.buttonDelete.Enabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // If File.Delete throws, RemoveAt is skipped, so the list still matches the files
                // on disk.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The selected index is used straight as a collection index; this holds only because
        /// ShowLicences added rows in collection order.
        /// </summary>
        private void buttonSelected_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.listViewLicences.SelectedIndices.Count > 0)
                {
                    // Get the licence
                    LicenceDetails ld = this.ldc[this.listViewLicences.SelectedIndices[0]];

                    // Pass the file name and all the modules
                    FormLicensedModules flm =
                        new FormLicensedModules(this.mainClass, ld.sFileName, this.mainClass.dsModuleList.Tables["Module"],
                        ld.Numbers
                        );
                    // Show
                    AddOwnedForm(flm);
                    // ShowDialog blocks until the modules dialog closes; AddOwnedForm beforehand
                    // makes this form its owner.
                    flm.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Passes the button's own caption where the selected-licence handler passes a file name,
        /// together with the collection's ValidNumbers instead of one licence's Numbers.
        /// </summary>
        private void buttonAll_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Show all licensed modules
                FormLicensedModules flm =
                    new FormLicensedModules(this.mainClass, this.buttonAll.Text, this.mainClass.dsModuleList.Tables["Module"],
                    this.ldc.ValidNumbers);

                // Show
                AddOwnedForm(flm);
                flm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Show the licences in the list
        private void ShowLicences()
        {
            // Sorting comes before Clear and the adds so that each row position equals the
            // record's position in the collection.
            try
            {
                // Sort the licences
                this.ldc.Sort();

                // Clear the list
                this.listViewLicences.Items.Clear();

                // Add each licence
                foreach (LicenceDetails ld in this.ldc)
                {
                    // Create a new row and set it up
                    ListViewItem lvi =
                        new ListViewItem(Path.GetFileNameWithoutExtension(ld.sFileName));

                    // Add the details
                    lvi.SubItems.Add(ld.lv.ToString());
                    // Subitems must be added in the designer's column order: File, Validity, Type,
                    // Starts, Stops, Dealer, Contact, Company, Address, Details.
                    lvi.SubItems.Add(ld.lt.ToString());
                    // Starts and Stops use the short date format of the current culture.
                    lvi.SubItems.Add(ld.Starts.ToShortDateString());
                    lvi.SubItems.Add(ld.Stops.ToShortDateString());
                    lvi.SubItems.Add(ld.Dealer);
                    lvi.SubItems.Add(ld.Contact);
                    lvi.SubItems.Add(ld.Company);
                    // A null Address gives an empty cell, and a multi-line one is flattened, so
                    // "A" + NewLine + "B" is shown as "A, B".
                    string s = "";
                    if (ld.Address != null)
                    {
                        s= ld.Address.Replace(Environment.NewLine, ", ");
                    }
                    lvi.SubItems.Add(s);
                    lvi.SubItems.Add(ld.Details);

                    // Add to the list
                    this.listViewLicences.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                // An exception partway through the loop leaves only the rows added before it, so
                // the list can then be shorter than the collection.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
