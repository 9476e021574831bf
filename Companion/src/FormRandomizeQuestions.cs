/*
 * Lets the user pick a group name and wrap the main window's selected entries in NamedRandomStart
 * and NamedRandomEnd program entries carrying that name, either one set around each question or
 * one set around the whole selection. It can also select, unmark, or link such groups to a named
 * randomisation entry. On load, and whenever the project reports a selection or entry change, it
 * copies the selection into elicUse, rebuilds the group-name list from paragraph entry names, and
 * recomputes which buttons apply. Each button handler first calls EnableButtons, which copies the
 * combo box text into sGroupName and reports whether that name exists, then runs the matching work
 * method. MakeSets, MakeOneSet and DeleteGroup edit pdMain.Pdp in place, replace both elicUse and
 * the project's selection with the new entries, and flag the project as changed. The shared busy
 * flag makes handlers ignore events raised while one of these methods is running.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program {
    // This is the window used by the user to put the selected
    // entries into named random groups.
    public class FormRandomizeQuestions : System.Windows.Forms.Form {
        private Companion mainClass;  // The calling form
        private ProjectDistinct pdMain;  // The current activity
        /// <summary>
        /// Copy of the main window's selected entries, each with a last-known 1-based position that
        /// the work methods look up again before inserting; it is replaced after every edit.
        /// </summary>
        private Portable.Library.EntryListInfoCollection elicUse;
        /// <summary>
        /// Paragraph entry names gathered by MakeListOfGroups; EnableButtons checks the chosen name
        /// against its keys to decide whether the group exists.
        /// </summary>
        private Portable.Library.HashtableStringCount htsc;
        /// <summary>
        /// Built from htsc; its identifiers are the items offered in the combo box.
        /// </summary>
        private Portable.Library.ListStringCountCollection lscc;
        /// <summary>
        /// Group name last read from the combo box by EnableButtons; every work method uses this
        /// copy, so EnableButtons must run first to bring it up to date.
        /// </summary>
        private string sGroupName;
        /// <summary>
        /// Set while a method is changing the combo box or the project, so that EnableButtons and
        /// the project event handlers return without doing anything.
        /// </summary>
        private bool busy;
        private System.Windows.Forms.ComboBox comboBoxGroupName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Button buttonMakeSets;
        private System.Windows.Forms.Button buttonMakeOneSet;
        private System.Windows.Forms.Button buttonDeleteSets;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonWhichRandom;
        private System.Windows.Forms.Label labelNamedEntry;
        private System.Windows.Forms.Label labelZZZRAN;

        //=====================================================================
        // Constructor
        public FormRandomizeQuestions(Companion mainClassIn,
          ProjectDistinct pdMainIn) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            // The dialog takes its general font from the project settings held by the calling
            // form.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        //=====================================================================
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRandomizeQuestions));
            this.comboBoxGroupName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonMakeSets = new System.Windows.Forms.Button();
            this.buttonMakeOneSet = new System.Windows.Forms.Button();
            this.buttonDeleteSets = new System.Windows.Forms.Button();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.buttonWhichRandom = new System.Windows.Forms.Button();
            this.labelNamedEntry = new System.Windows.Forms.Label();
            this.labelZZZRAN = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxGroupName
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.comboBoxGroupName, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.comboBoxGroupName, System.Windows.Forms.HelpNavigator.Topic);
            this.comboBoxGroupName.Location = new System.Drawing.Point(13, 32);
            this.comboBoxGroupName.MaxLength = 32;
            this.comboBoxGroupName.Name = "comboBoxGroupName";
            this.helpProviderCompanion.SetShowHelp(this.comboBoxGroupName, true);
            this.comboBoxGroupName.Size = new System.Drawing.Size(249, 24);
            this.comboBoxGroupName.TabIndex = 1;
            this.comboBoxGroupName.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroupName_SelectedIndexChanged);
            // 
            // label1
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.label1, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.label1, System.Windows.Forms.HelpNavigator.Topic);
            this.label1.Location = new System.Drawing.Point(16, 8);
            this.label1.Name = "label1";
            this.helpProviderCompanion.SetShowHelp(this.label1, true);
            this.label1.Size = new System.Drawing.Size(240, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Choose a random group name";
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonSelect, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonSelect.Location = new System.Drawing.Point(295, 30);
            this.buttonSelect.Name = "buttonSelect";
            this.helpProviderCompanion.SetShowHelp(this.buttonSelect, true);
            this.buttonSelect.Size = new System.Drawing.Size(360, 32);
            this.buttonSelect.TabIndex = 2;
            this.buttonSelect.Text = "&Select all entries within this group name";
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonMakeSets
            // 
            this.buttonMakeSets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMakeSets, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMakeSets, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMakeSets.Location = new System.Drawing.Point(295, 170);
            this.buttonMakeSets.Name = "buttonMakeSets";
            this.helpProviderCompanion.SetShowHelp(this.buttonMakeSets, true);
            this.buttonMakeSets.Size = new System.Drawing.Size(360, 32);
            this.buttonMakeSets.TabIndex = 4;
            this.buttonMakeSets.Text = "&Make a new set for every selected question";
            this.buttonMakeSets.Click += new System.EventHandler(this.buttonMakeSets_Click);
            // 
            // buttonMakeOneSet
            // 
            this.buttonMakeOneSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonMakeOneSet, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonMakeOneSet, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonMakeOneSet.Location = new System.Drawing.Point(295, 210);
            this.buttonMakeOneSet.Name = "buttonMakeOneSet";
            this.helpProviderCompanion.SetShowHelp(this.buttonMakeOneSet, true);
            this.buttonMakeOneSet.Size = new System.Drawing.Size(360, 32);
            this.buttonMakeOneSet.TabIndex = 5;
            this.buttonMakeOneSet.Text = "&Add one new set for all the selected entries together";
            this.buttonMakeOneSet.Click += new System.EventHandler(this.buttonMakeOneSet_Click);
            // 
            // buttonDeleteSets
            // 
            this.buttonDeleteSets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonDeleteSets, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonDeleteSets, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonDeleteSets.Location = new System.Drawing.Point(295, 266);
            this.buttonDeleteSets.Name = "buttonDeleteSets";
            this.helpProviderCompanion.SetShowHelp(this.buttonDeleteSets, true);
            this.buttonDeleteSets.Size = new System.Drawing.Size(360, 32);
            this.buttonDeleteSets.TabIndex = 6;
            this.buttonDeleteSets.Text = "&Delete the selected sets with this group name";
            this.buttonDeleteSets.Click += new System.EventHandler(this.buttonDeleteSets_Click);
            // 
            // helpProviderCompanion
            // 
            this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
            // 
            // buttonWhichRandom
            // 
            this.buttonWhichRandom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProviderCompanion.SetHelpKeyword(this.buttonWhichRandom, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.buttonWhichRandom, System.Windows.Forms.HelpNavigator.Topic);
            this.buttonWhichRandom.Location = new System.Drawing.Point(295, 86);
            this.buttonWhichRandom.Name = "buttonWhichRandom";
            this.helpProviderCompanion.SetShowHelp(this.buttonWhichRandom, true);
            this.buttonWhichRandom.Size = new System.Drawing.Size(360, 32);
            this.buttonWhichRandom.TabIndex = 7;
            this.buttonWhichRandom.Text = "&Use a named randomisation entry for this group";
            this.buttonWhichRandom.Click += new System.EventHandler(this.buttonWhichRandom_Click);
            // 
            // labelNamedEntry
            // 
            this.labelNamedEntry.AutoSize = true;
            this.helpProviderCompanion.SetHelpKeyword(this.labelNamedEntry, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelNamedEntry, System.Windows.Forms.HelpNavigator.Topic);
            this.labelNamedEntry.Location = new System.Drawing.Point(13, 77);
            this.labelNamedEntry.Name = "labelNamedEntry";
            this.helpProviderCompanion.SetShowHelp(this.labelNamedEntry, true);
            this.labelNamedEntry.Size = new System.Drawing.Size(252, 17);
            this.labelNamedEntry.TabIndex = 8;
            this.labelNamedEntry.Text = "This group to use randomisation entry:";
            // 
            // labelZZZRAN
            // 
            this.labelZZZRAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpProviderCompanion.SetHelpKeyword(this.labelZZZRAN, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this.labelZZZRAN, System.Windows.Forms.HelpNavigator.Topic);
            this.labelZZZRAN.Location = new System.Drawing.Point(13, 101);
            this.labelZZZRAN.Name = "labelZZZRAN";
            this.helpProviderCompanion.SetShowHelp(this.labelZZZRAN, true);
            this.labelZZZRAN.Size = new System.Drawing.Size(252, 17);
            this.labelZZZRAN.TabIndex = 9;
            this.labelZZZRAN.Text = "ZZZRAN";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(240, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "&Choose a random group name";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(23, 140);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(632, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "Choose a group name above and select entries from the Main window before using t" +
    "hese buttons...";
            this.label4.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // FormRandomizeQuestions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(662, 323);
            this.Controls.Add(this.labelZZZRAN);
            this.Controls.Add(this.labelNamedEntry);
            this.Controls.Add(this.buttonWhichRandom);
            this.Controls.Add(this.buttonDeleteSets);
            this.Controls.Add(this.buttonMakeOneSet);
            this.Controls.Add(this.buttonMakeSets);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxGroupName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/randomize_questions.htm");
            this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormRandomizeQuestions";
            this.helpProviderCompanion.SetShowHelp(this, true);
            this.Text = "Randomise questions";
            this.Load += new System.EventHandler(this.FormRandomizeQuestions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        //=====================================================================
        // Event: the form is loading
        //  Start the dialogue
        private void FormRandomizeQuestions_Load(object sender, System.EventArgs e) {
            // The selection is taken before anything else, since EnableButtons reads elicUse to
            // judge what is selected.
            mainClass.SetSelectedList(false, out elicUse);
            MakeListOfGroups();
            EnableButtons();
            // Attach event handler
            comboBoxGroupName.TextChanged += comboBoxGroupName_TextChanged;
            // Project events are subscribed only once the lists are built; Closing_Click removes
            // these two handlers so the project stops calling into a closed dialog.
            pdMain.Pdp.EhSelectedChanged += pdMain_ehSelectedChanged;
            pdMain.Pdp.EhEntryChanged += pdMain_ehEntryChanged;
            this.Closing += Closing_Click;
        }
        //=====================================================================
        // Event: the form is closing
        //  Stop the dialogue
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e) {
            // Must undo exactly the two project subscriptions made in the Load handler; the combo
            // box handler needs no removal because the combo box belongs to this form.
            pdMain.Pdp.EhSelectedChanged -= pdMain_ehSelectedChanged;
            pdMain.Pdp.EhEntryChanged -= pdMain_ehEntryChanged;
        }
        //=====================================================================
        // Event from elswhere: the selection has been changed
        private void pdMain_ehSelectedChanged(Object sender, EventArgs ea) {
            // Ignored while busy, so a selection set by this form's own work methods does not
            // trigger a rebuild partway through an edit.
            if (!busy) {
                // Update the list of groups and buttons
                mainClass.SetSelectedList(false, out elicUse);
                MakeListOfGroups();
                EnableButtons();
            }
        }
        //=====================================================================
        // Event from elswhere: an entry has been changed
        private void pdMain_ehEntryChanged(Object sender,
          EventArgsEntryChanged ea) {
            // Also skips changes whose sender is this form; other entry changes can rename or
            // remove paragraphs, so the group list and buttons are rebuilt.
            if (!busy && sender != this) {
                // Update the list of groups and buttons
                mainClass.SetSelectedList(false, out elicUse);
                MakeListOfGroups();
                EnableButtons();
            }
        }
        //=====================================================================
        // Event: the randon group name has changed
        private void comboBoxGroupName_SelectedIndexChanged(object sender, System.EventArgs e) {
            // While MakeListOfGroups refills the combo box, busy makes this return at once.
            EnableButtons();
        }
        //=====================================================================
        // Event: the randon group name has changed
        private void comboBoxGroupName_TextChanged(object sender, System.EventArgs e) {
            // Catches typed group names, which change the text without changing SelectedIndex.
            EnableButtons();
        }
        //=====================================================================
        // Event: the select named randomisation entry button has been pressed
        private void buttonWhichRandom_Click(object sender, System.EventArgs e) {
            // The chooser opens only when the group name already exists among paragraph entry
            // names.
            if (EnableButtons()) {
                // Work out which randon entry that it should use
                SelectNamedRandom();
            }
        }
        //=====================================================================
        // Event: the select group button has been pressed
        private void buttonSelect_Click(object sender, System.EventArgs e) {
            // SelectGroup runs only for a name that exists among paragraph entry names.
            if (EnableButtons()) {
                // Select all the things in the current group
                SelectGroup();
            }
        }
        //=====================================================================
        // Event: the create sets button has been pressed
        private void buttonMakeSets_Click(object sender, System.EventArgs e) {
            // This group's selected markers are removed first, only when the name exists, so
            // rerunning on a selection that already holds them replaces rather than nests them.
            // MakeSets then runs whatever EnableButtons returned, so a new name starts a fresh
            // group.
            if (EnableButtons()) {
                // Delete the old group
                DeleteGroup();
            }
            // Make the sets
            MakeSets();
        }
        //=====================================================================
        // Event: the create one set button has been pressed
        private void buttonMakeOneSet_Click(object sender, System.EventArgs e) {
            // Same order as buttonMakeSets_Click: old markers of the group in the selection go
            // first, then one new set is made in any case.
            if (EnableButtons()) {
                // Delete the old group
                DeleteGroup();
            }
            // Make a set
            MakeOneSet();
        }
        //=====================================================================
        // Event: the remove sets button has been pressed
        private void buttonDeleteSets_Click(object sender, System.EventArgs e) {
            // Deletion needs the name to exist; DeleteGroup removes only this group's markers that
            // are in the selection.
            if (EnableButtons()) {
                // Delete the old group
                DeleteGroup();
            }
        }
        #region Do the work
        // Find the named randomisation entry name
        private bool SelectNamedRandom() {
            // busy keeps the handlers quiet while the chooser dialog is open and the markers are
            // updated.
            busy = true;
            // The group's current random name, or null when it has none, is handed to
            // FormEntryChoose together with the chooser type.
            string sRandomNameOriginal = GetNamedRandom(sGroupName);
            // Open the form
            FormEntryChoose.EntryChooseTypes ect =
              FormEntryChoose.EntryChooseTypes.NamedRandom;
            FormEntryChoose fes = new FormEntryChoose(mainClass,
              pdMain, ect, sRandomNameOriginal, null);
            // Any result other than OK clears the random name from all of the group's start
            // markers rather than keeping the old one.
            if (fes.ShowDialog() != DialogResult.OK) {
                // Set the name to blank
                SetNamedRandom(sGroupName, null);
                busy = false;
                return false;
            }
            // Relies on OK meaning at least one item is selected in the chooser's list; the first
            // selected item's text becomes the random name.
            string sRandomName = fes.listViewEntryChoose.SelectedItems[0].Text;
            SetNamedRandom(sGroupName, sRandomName);
            busy = false;
            return true;
        }
        // Locate the named randomisation entry name
        private string GetNamedRandom(string sGroupName) {
            string sRandomName = null;
            // Returns the random name of the first NamedRandomStart marker whose name matches the
            // group, ignoring case, or null when there is none; later start markers of the same
            // group are not consulted.
            foreach (Entry ent in pdMain.Pdp.Entries) {
                ProgramEntry progEnt = ent as ProgramEntry;
                if (progEnt != null) {
                    if (progEnt.ProgramEntryType ==
                      ProgramEntryTypes.NamedRandomStart) {
                        if (String.Compare(progEnt.Name,
                          sGroupName, true) == 0) {
                            sRandomName = progEnt.RandomName;
                            break;
                        }
                    }
                }
            }
            return sRandomName;
        }
        // Name the named randomisation entry name
        private void SetNamedRandom(string sGroupName,
          string sRandomName) {
            // A null or whitespace name dims the caption and blanks the name label; the markers
            // still receive the value as given.
            if (String.IsNullOrWhiteSpace(sRandomName)) {
                labelNamedEntry.Enabled = false;
                labelZZZRAN.Text = "";
            } else {
                labelNamedEntry.Enabled = true;
                labelZZZRAN.Text = sRandomName;
            }
            // Set the parameter
            bool bChanged = false;
            // Writes the name to every matching start marker, not just the first, so all sets of
            // one group share one random name.
            foreach (Entry ent in pdMain.Pdp.Entries) {
                ProgramEntry progEnt = ent as ProgramEntry;
                if (progEnt != null) {
                    if (progEnt.ProgramEntryType ==
                      ProgramEntryTypes.NamedRandomStart) {
                        if (String.Compare(progEnt.Name,
                          sGroupName, true) == 0) {
                            // String inequality compares values; e.g. with two markers holding R
                            // and null, setting R sets bChanged because of the second.
                            if (progEnt.RandomName != sRandomName) {
                                bChanged = true;
                            }
                            progEnt.RandomName = sRandomName;
                        }
                    }
                }
            }
            // The project is flagged as changed only when some marker's value differed, so
            // EnableButtons writing back an unchanged name does not mark it changed.
            if (bChanged) {
                CompanionTools.ProjectHasBeenChanged(
                    pdMain, this);
            }
        }

        // Make the list of groups
        private void MakeListOfGroups() {
            // busy stops clearing and refilling the combo box from re-entering EnableButtons
            // through its change events.
            busy = true;
            try {
                comboBoxGroupName.Items.Clear();
                // Create a hashtable
                htsc = new Portable.Library.HashtableStringCount();
                // Load the entries
                foreach (Entry ent in pdMain.Pdp.Entries) {
                    // Every paragraph entry's name is included, so a name used by several
                    // paragraphs appears in the list once.
                    if (ent.EntryType == EntryTypes.Paragraph) {
                        Portable.Library.ListStringCount lsc =
                          new Portable.Library.ListStringCount(
                          ent.Name, 1);
                        htsc.IncludeOrAdd(lsc);
                    }
                }
                // Add to the main list
                lscc = new Portable.Library.ListStringCountCollection(htsc, true);
                foreach (Portable.Library.ListStringCount lsc in lscc) {
                    comboBoxGroupName.Items.Add(lsc.Identifier);
                }
                // Select the current one?
                if (sGroupName != null &&
                  sGroupName.Length > 0) {
                    comboBoxGroupName.Text = sGroupName;
                } else if (comboBoxGroupName.Items.Count > 0) {
                    comboBoxGroupName.SelectedIndex = 0;
                }
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Screen, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
        }
        //=====================================================================
        // Work out what the buttons should be
        private bool EnableButtons() {
            // Returns false without touching anything while another method runs, which also makes
            // the button handlers skip their guarded work.
            if (busy) {
                return false;
            }
            bool bHasItSelected = false;
            busy = true;
            try {
                // This refresh is what gives the work methods their current group name.
                sGroupName = comboBoxGroupName.Text;
                // An empty or whitespace name disables the three editing buttons and clears the
                // random name display; buttonSelect and buttonWhichRandom keep their previous
                // state.
                if (String.IsNullOrWhiteSpace(sGroupName)) {
                    buttonMakeOneSet.Enabled = false;
                    buttonMakeSets.Enabled = false;
                    buttonDeleteSets.Enabled = false;
                    // Init the buttons that makeno sense
                    labelNamedEntry.Enabled = false;
                    labelZZZRAN.Text = "";
                    busy = false;
                    return false;
                }
                // Writing back the name read from the first start marker updates the labels and
                // makes every start marker of the group agree with the first.
                string sRandomName = GetNamedRandom(sGroupName);
                SetNamedRandom(sGroupName, sRandomName);
                // Enable these buttons
                bHasItSelected = htsc.ContainsKey(sGroupName);
                buttonSelect.Enabled = bHasItSelected;
                bool
                  bIsSelected = false,
                  bHasQuestions = false;
                // See if there is a selection
                bool bConsecutive = pdMain.Pdp.AreInfoConsectiveEntries(elicUse);
                foreach (Portable.Library.EntryListInfo eli in elicUse) {
                    Entry ent = eli.EntryGet;
                    if (ent.EntryType == EntryTypes.Question) {
                        bHasQuestions = true;
                    } else if ((ent.EntryType == EntryTypes.Paragraph) &&
                      String.Compare(ent.Name,
                      sGroupName, true) == 0) {
                        bIsSelected = true;
                    }
                }
                buttonMakeOneSet.Enabled = bConsecutive & bHasQuestions;
                buttonMakeSets.Enabled = bConsecutive & bHasQuestions;
                buttonDeleteSets.Enabled = bIsSelected;
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Screen, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
            // Returns whether the group name exists, even if an exception was caught after that
            // was worked out.
            return bHasItSelected;
        }
        // Select the group of paragraphs
        private void SelectGroup() {
            busy = true;
            try {
                Portable.Library.EntryCollection ec = new Portable.Library.EntryCollection();
                // Work out which ones are selected
                bool bIsThis = false;
                // E.g. for StartG, q1, EndG, q2, StartG, q3, EndG the walk collects every entry
                // except q2.
                foreach (Entry ent in pdMain.Pdp.Entries) {
                    if (ent.EntryType == EntryTypes.Paragraph) {
                        // Does it match the group name
                        if (String.Compare(ent.Name,
                          sGroupName, true) == 0) {
                            ec.Add(ent);
                            bIsThis = true;
                            // The cast assumes each paragraph with the group's name is a
                            // ProgramEntry; any other type throws and is reported by the catch.
                            ProgramEntry prog = (ProgramEntry)ent;
                            if (prog.ProgramEntryType ==
                              ProgramEntryTypes.NamedRandomEnd) {
                                bIsThis = false;
                            }
                        } else if (bIsThis) {
                            ec.Add(ent);
                        }
                    } else if (bIsThis) {
                        ec.Add(ent);
                    }
                }
                // Make a new selection
                elicUse = new Portable.Library.EntryListInfoCollection(ec);
                // The project receives the result of CloneList rather than elicUse itself.
                pdMain.Pdp.EntryListInfoSelected = elicUse.CloneList();
                // Update the main form
                mainClass.EntryList();
                // An empty result still replaces the selection before the error is shown.
                if (ec.Count == 0) {
                    // No entries
                    MessageBox.Show(AllTexts.ERR_Selected_None,
                      AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                      MessageBoxIcon.Error);
                    busy = false;
                    return;
                }
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
        }
        // Add a set around each question
        private void MakeSets() {
            busy = true;
            try {
                // There are EntryListInfos so that we insert in the correct place
                int iCount = elicUse.Count;
                if (iCount <= 0) {
                    // We shouldn't be here
                    return;
                }
                Portable.Library.EntryCollection ec = new Portable.Library.EntryCollection();
                int iCurr, iStart;
                // Positions move as markers are inserted, so each entry's 1-based position is
                // looked up again, starting from the last known one, right before it is used.
                elicUse[0].LastKnownBase1 =
                  pdMain.Pdp.EntryFindEntryOrNameBase1(elicUse[0].EntryGet,
                  elicUse[0].LastKnownBase1);
                iStart = elicUse[0].LastKnownBase1;
                // Start the new one
                ProgramEntry progFirst = new ProgramEntry(){ProgramEntryType =
                  ProgramEntryTypes.NamedRandomStart };
                progFirst.Name = sGroupName;
                ec.Insert(0, progFirst);
                // iStart - 1 is the first selected entry's 0-based slot, so the start marker goes
                // just before it; ec mirrors the new order from the front.
                pdMain.Pdp.InsertEntry(iStart - 1, progFirst);
                // Iterate through the entries
                bool bFirst = true;
                foreach (Portable.Library.EntryListInfo eli in elicUse) {
                    Entry ent = eli.EntryGet;
                    if (ent.EntryType == EntryTypes.Question) {
                        if (bFirst) {
                            bFirst = false;
                        } else {
                            eli.LastKnownBase1 =
                              pdMain.Pdp.EntryFindEntryOrNameBase1(eli.EntryGet,
                              eli.LastKnownBase1);
                            iCurr = eli.LastKnownBase1;
                            ProgramEntry progEnd = new ProgramEntry(){ProgramEntryType =
                              ProgramEntryTypes.NamedRandomEnd };
                            progEnd.Name = sGroupName;
                            ec.Add(progEnd);
                            // E.g. q1, q2, q3 at 5, 6, 7: after the first start marker q2 is at 7.
                            // An end marker goes into slot 6, pushing q2 to 8, then iGapMinus 8
                            // puts a start marker at position 8 and q2 at 9, so each later
                            // question gets end then start before it.
                            pdMain.Pdp.InsertEntry(iCurr - 1, progEnd);
                            int iGapMinus = iCurr + 1;
                            ProgramEntry progMiddle = new ProgramEntry(){ProgramEntryType =
                              ProgramEntryTypes.NamedRandomStart };
                            progMiddle.Name = sGroupName;
                            ec.Add(progMiddle);
                            pdMain.Pdp.InsertEntry(iGapMinus - 1, progMiddle);
                        }
                    }
                    ec.Add(ent);
                }
                // Need the last one
                elicUse[iCount - 1].LastKnownBase1 =
                  pdMain.Pdp.EntryFindEntryOrNameBase1(elicUse[iCount - 1].EntryGet,
                  elicUse[iCount - 1].LastKnownBase1);
                // iLast is the 1-based position just after the last selected entry; in the example
                // q3 ends at 12, giving 13. It is appended when 13 exceeds the entry count, else
                // inserted into slot 12, yielding start, q1, end, start, q2, end, start, q3, end.
                int iLast = elicUse[iCount - 1].LastKnownBase1 + 1;
                ProgramEntry progLast = new ProgramEntry(){ProgramEntryType =
                  ProgramEntryTypes.NamedRandomEnd };
                progLast.Name = sGroupName;
                ec.Add(progLast);
                if (iLast > pdMain.Pdp.Entries.Count) {
                    pdMain.Pdp.AddEntry(progLast, false);
                } else {
                    pdMain.Pdp.InsertEntry(iLast - 1, progLast);
                }
                // Set the new information
                elicUse = new Portable.Library.EntryListInfoCollection(ec);
                pdMain.Pdp.EntryListInfoSelected = elicUse.CloneList();
                CompanionTools.ProjectHasBeenChanged(
                  pdMain, this);
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
        }
        // Add a set at the start of all selected questions
        private void MakeOneSet() {
            busy = true;
            try {
                // There are EntryListInfos so that we insert in the correct place
                int iCount = elicUse.Count;
                if (iCount <= 0) {
                    // We shouldn't be here
                    return;
                }
                Portable.Library.EntryCollection ec = new Portable.Library.EntryCollection();
                int iStart;
                // Make a new first
                elicUse[0].LastKnownBase1 =
                  pdMain.Pdp.EntryFindEntryOrNameBase1(elicUse[0].EntryGet,
                  elicUse[0].LastKnownBase1);
                iStart = elicUse[0].LastKnownBase1;
                // Start the new one
                ProgramEntry progFirst = new ProgramEntry(){ProgramEntryType =
                  ProgramEntryTypes.NamedRandomStart };
                progFirst.Name = sGroupName;
                ec.Insert(0, progFirst);
                // As in MakeSets, the start marker goes into the first selected entry's 0-based
                // slot, just before it.
                pdMain.Pdp.InsertEntry(iStart - 1, progFirst);
                // Iterate through the entries
                foreach (Portable.Library.EntryListInfo eli in elicUse) {
                    Entry ent = eli.EntryGet;
                    ec.Add(ent);
                }
                // Need the last one
                elicUse[iCount - 1].LastKnownBase1 =
                  pdMain.Pdp.EntryFindEntryOrNameBase1(elicUse[iCount - 1].EntryGet,
                  elicUse[iCount - 1].LastKnownBase1);
                // E.g. entries at 5 to 7 move to 6 to 8 after the start marker; iLast 9 places the
                // end marker right after them, or appends it when 9 exceeds the count.
                int iLast = elicUse[iCount - 1].LastKnownBase1 + 1;
                ProgramEntry progLast = new ProgramEntry(){ProgramEntryType =
                  ProgramEntryTypes.NamedRandomEnd };
                progLast.Name = sGroupName;
                ec.Add(progLast);
                if (iLast > pdMain.Pdp.Entries.Count) {
                    pdMain.Pdp.AddEntry(progLast, false);
                } else {
                    pdMain.Pdp.InsertEntry(iLast - 1, progLast);
                }
                // Set the new information
                elicUse = new Portable.Library.EntryListInfoCollection(ec);
                pdMain.Pdp.EntryListInfoSelected = elicUse.CloneList();
                CompanionTools.ProjectHasBeenChanged(
                  pdMain, this);
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
        }
        // Delete all paragraphs with the same name
        private void DeleteGroup() {
            busy = true;
            try {
                // Alter the list
                Portable.Library.EntryCollection ec = new Portable.Library.EntryCollection();
                // First pass builds the surviving selection: every selected entry except
                // paragraphs named after the group, compared ignoring case.
                foreach (Portable.Library.EntryListInfo eli in elicUse) {
                    Entry ent = eli.EntryGet;
                    Boolean bDelete = false;
                    if (ent.EntryType == EntryTypes.Paragraph) {
                        // Does it match the group name
                        if (String.Compare(ent.Name,
                          sGroupName, true) == 0) {
                            bDelete = true;
                        }
                    }
                    if (!bDelete) {
                        ec.Add(ent);
                    }
                }
                // Delete them backwards
                for (int i = (elicUse.Count - 1); i >= 0; i--) {
                    Portable.Library.EntryListInfo eli = elicUse[i];
                    Entry ent = eli.EntryGet;
                    if (ent.EntryType == EntryTypes.Paragraph) {
                        // Does it match the group name
                        if (String.Compare(ent.Name,
                          sGroupName, true) == 0) {
                            // A result of zero or less means the entry was not found in the
                            // project, and it is skipped.
                            int iAt =
                              pdMain.Pdp.EntryFindEntryBase1(ent,
                              eli.LastKnownBase1);
                            if (iAt > 0) {
                                pdMain.Pdp.RemoveEntryBase1(iAt);
                            }
                        }
                    }
                }
                // Reset the structure
                elicUse = new Portable.Library.EntryListInfoCollection(ec);
                pdMain.Pdp.EntryListInfoSelected = elicUse.CloneList();
                CompanionTools.ProjectHasBeenChanged(
                  pdMain, this);
            } catch (Exception eUse) {
                MessageBox.Show(eUse.Message,
                  AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            busy = false;
        }
        #endregion
    }
}
