/*
 * Lets the user pick or type an entry group name, shows how many of the main window's selected
 * entries belong to it, gives the group a colour, adds or removes the selected entries, or selects
 * every entry in the group. Load takes a snapshot of the selection into elicUse, fills the combo
 * from the project's group list, calls EnableButtons, and then hooks the combo and project events.
 * After that, each handler follows the same path: refresh elicUse, do the edit, rebuild the combo
 * list, then run EnableButtons again to recompute egNow, the counts and the button states. The
 * shared busy flag makes handlers ignore events raised while this form is setting combo text,
 * items or checkbox state, or editing entries. Closing unhooks the project events and rebuilds the
 * project's group list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormGroupEntries : Form
    {
        /// <summary>
        /// Owner window; it supplies the general font, the selection snapshot and the main entry
        /// list refresh.
        /// </summary>
        Companion mainClass;
        ProjectDistinct pdMain;
        EntryListInfoCollection elicUse;

        /// <summary>
        /// Combo text as last processed by EnableButtons, after illegal characters are removed;
        /// MakeListOfGroups puts it back after clearing the items, so a name that is typed but not
        /// yet in the list survives a rebuild.
        /// </summary>
        String strGroupNameNow;
        /// <summary>
        /// Group named by the combo: null when the text is empty, a fresh unattached EntryGroup
        /// when the project has no such name, and otherwise possibly the instance held by the first
        /// selected entry that contains it.
        /// </summary>
        EntryGroup egNow;
        /// <summary>
        /// Designer back colour of the combo, captured at Load and used whenever no group colour
        /// should be shown.
        /// </summary>
        Color colorNormal;
        /// <summary>
        /// Label prefixes taken from the designer text, so that EnableButtons can append counts to
        /// them.
        /// </summary>
        String strTotal;
        String strCount;

        /// <summary>
        /// Reentrancy guard set by the list rebuild, EnableButtons and the three edit methods;
        /// every event handler returns at once while it is true.
        /// </summary>
        bool busy;

        public FormGroupEntries(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;

            // Set the font for the common controls.
            this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormGroupEntries_Load(object sender, EventArgs e)
        {
            // Captured in Load, before any colouring or count text is applied, so these hold the
            // designer defaults.
            colorNormal = comboBoxGroupName.BackColor;
            strTotal = labelTotal.Text;
            strCount = labelNumber.Text;

            // Fills elicUse with the entries currently selected in the main window.
            mainClass.SetSelectedList(false, out elicUse);

            MakeListOfGroups();

            EnableButtons(GroupNameReason.Normal);

            // These handlers are attached only after the first list build and EnableButtons, so
            // the initial filling of the combo doesn't reach them.
            comboBoxGroupName.TextChanged += new EventHandler(comboBoxGroupName_TextChanged);
            comboBoxGroupName.DropDown += new EventHandler(comboBoxGroupName_DropDown);
            comboBoxGroupName.DropDownClosed += new EventHandler(comboBoxGroupName_DropDownClosed);
            comboBoxGroupName.DrawItem += ComboBoxGroupName_DrawItem;

            // Project notifications keep the counts current while the dialog is open;
            // Closing_Click removes these same handlers.
            pdMain.Pdp.EhSelectedChanged += new EventHandlerSelectedChanged(pdMain_ehSelectedChanged);
            pdMain.Pdp.EhEntryChanged += new EventHandlerEntryChanged(pdMain_ehEntryChanged);

            Closing += Closing_Click;
        }

        private void ComboBoxGroupName_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 means there is no item to draw, so nothing is painted.
            if (e.Index < 0) return;

            // Assumes combo item i is egc[i], which MakeListOfGroups keeps true by adding names in
            // egc order right after rebuilding egc.
            EntryGroup egTemp = pdMain.Pdp.egc[e.Index];
            Graphics g = e.Graphics;

            // Each dropdown row is filled with its group's stored colour, taken as an ARGB
            // integer.
            Brush brushBackground = new SolidBrush(Color.FromArgb(egTemp.GroupColourAsInt));
            g.FillRectangle(brushBackground, e.Bounds);

            Brush brushText = new SolidBrush(System.Drawing.Color.Black);
            e.Graphics.DrawString(egTemp.NameAsString, ((ComboBox)sender).Font, brushText, e.Bounds.X, e.Bounds.Y);
        }

        /// <summary>
        /// Removing a new delegate instance works because delegate equality compares target and
        /// method, so it matches the one added in Load.
        /// </summary>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //AFTER we've done all that we keep a minimal EntryGroup List for other servics...
            pdMain.Pdp.EhSelectedChanged -= new EventHandlerSelectedChanged(pdMain_ehSelectedChanged);
            pdMain.Pdp.EhEntryChanged -= new EventHandlerEntryChanged(pdMain_ehEntryChanged);
            pdMain.Pdp.MakeEntryGroupList();
        }

        void pdMain_ehSelectedChanged(object sender, EventArgs ea)
        {
            // Ignores selection changes that arrive while this form is itself rebuilding or
            // editing.
            if (busy) return;

            mainClass.SetSelectedList(false, out elicUse);
           
            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            // Also skips notifications with this form as sender, which covers the edit methods
            // here that pass this to CompanionTools.EntryHasBeenChanged.
            if (busy || sender == this) return;

            mainClass.SetSelectedList(false, out elicUse);

            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        private void checkBoxColour_CheckedChanged(object sender, EventArgs e)
        {
            if (busy) return;

            // The checkbox state decides between setting and clearing the colour; EnableButtons
            // then syncs the checkbox back to what was stored.
            ChooseGroupColour(checkBoxColour.Checked);
            EnableButtons(GroupNameReason.Normal);
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            if (busy) return;

            // Selecting replaces the main window's selection, so the group list and counts are
            // rebuilt afterwards.
            SelectGroupEntries();
            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (busy) return;

            AddToGroup();
            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (busy) return;

            RemoveFromGroup();
            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            if (busy) return;

            RemoveFromAllGroups();
            MakeListOfGroups();
            EnableButtons(GroupNameReason.Normal);
        }

        private void comboBoxGroupName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (busy) return;

            // Choosing an item refreshes the selection snapshot and the counts but not the list
            // itself.
            mainClass.SetSelectedList(false, out elicUse);
            EnableButtons(GroupNameReason.Normal);
        }

        private void comboBoxGroupName_TextChanged(object sender, EventArgs e)
        {
            if (busy) return;

            mainClass.SetSelectedList(false, out elicUse);
            EnableButtons(GroupNameReason.Normal);
        }


        private void comboBoxGroupName_DropDown(object sender, EventArgs e)
        {
            if (busy) return;

            mainClass.SetSelectedList(false, out elicUse);
            // Down makes EnableButtons show the plain back colour while the owner-drawn rows
            // display their own colours.
            EnableButtons(GroupNameReason.Down);
        }

        private void comboBoxGroupName_DropDownClosed(object sender, EventArgs e)
        {
            if (busy) return;

            mainClass.SetSelectedList(false, out elicUse);
            // Up is treated like Normal, so the chosen group's colour comes back on the closed
            // combo.
            EnableButtons(GroupNameReason.Up);
        }

        private void MakeListOfGroups()
        {
            // Clearing items and setting Text or SelectedIndex fire the combo's change events;
            // busy makes those handlers return at once.
            busy = true;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                comboBoxGroupName.Items.Clear();
                //But note that this EntryGroup list will include the hideGroup groups...
                pdMain.Pdp.MakeEntryGroupList();
                // An empty or null group collection just leaves the combo empty.
                if (pdMain.Pdp.egc != null && pdMain.Pdp.egc.Count > 0)
                {
                    foreach (EntryGroup entryGroupNext in pdMain.Pdp.egc)
                    {
                        comboBoxGroupName.Items.Add(entryGroupNext.strGroupName);
                    }
                }
                // Restores the previous name even if it is not in the list; with no previous name,
                // the first group is selected if there is one.
                if (strGroupNameNow != null && strGroupNameNow.Length > 0)
                    comboBoxGroupName.Text = strGroupNameNow;
                else if (comboBoxGroupName.Items.Count > 0)
                    comboBoxGroupName.SelectedIndex = 0;
            }
            catch (System.Exception myException)
            {
                // The catch does not rethrow, so busy and the cursor are still reset below.
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;
        }

        private bool EnableButtons(GroupNameReason gnr)
        {
            // A nested call made while another operation holds busy changes nothing and returns
            // false.
            if (busy) return false;

            busy = true;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            bool b_Ok = false;

            try
            {
                //Clean up any 'weird' text types in the Name by removing them
                if (comboBoxGroupName.Text.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                {
                    // Example: text "abXc" with X illegal and the caret at 4; X sits at index 2,
                    // before the caret, so it is removed and the caret moves to 3, keeping it
                    // after the same letters.
                    String strTemp = comboBoxGroupName.Text;
                    int intSelStart = comboBoxGroupName.SelectionStart;

                    while (strTemp.IndexOfAny(EntryConstants.IllegalCharsInNames) >= 0)
                    {
                        // One illegal character is removed per pass until none remain.
                        int intIndex = strTemp.IndexOfAny(EntryConstants.IllegalCharsInNames);
                        strTemp = strTemp.Remove(intIndex, 1);
                        if (intIndex < intSelStart)
                            intSelStart--;
                    }

                    // Setting Text raises TextChanged here, but busy is set, so that handler
                    // returns.
                    comboBoxGroupName.Text = strTemp;
                    comboBoxGroupName.SelectionStart = intSelStart;
                }

                strGroupNameNow = comboBoxGroupName.Text;

                // An empty name disables every action and clears the counts and colour.
                if (strGroupNameNow == "")
                {
                    egNow = null;
                    buttonSelect.Enabled = false;
                    buttonAdd.Enabled = false;
                    buttonRemove.Enabled = false;
                    buttonRemoveAll.Enabled = false;
                    checkBoxColour.Enabled = false;
                    checkBoxColour.Checked = false;
                    comboBoxGroupName.BackColor = colorNormal;
                    labelTotal.Text = "";
                    labelNumber.Text = "";
                }
                else
                {
                    bool b_GroupExists = false;
                    egNow = pdMain.Pdp.GetEntryGroup(strGroupNameNow, false);

                    if (egNow != null)
                    {
                        b_GroupExists = true;

                        // An existing group shows its colour only when the list is closed and a
                        // colour is stored; for example, "FF00FF00" parsed as hex gives opaque
                        // green.
                        if (gnr == GroupNameReason.Down || comboBoxGroupName.DroppedDown || egNow.GroupColourARGB == null)
                            comboBoxGroupName.BackColor = colorNormal;
                        else
                            comboBoxGroupName.BackColor = Color.FromArgb(int.Parse(egNow.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));

                        labelTotal.Text = strTotal + egNow.NumberOfEntries.ToString();
                        checkBoxColour.Enabled = true;
                        // Setting Checked here raises CheckedChanged, which returns because busy
                        // is set, so no colour dialog opens.
                        checkBoxColour.Checked = egNow.GroupColourARGB != null;
                        buttonSelect.Enabled = true;
                    }
                    else
                    {
                        // An unknown name gets a transient group so that Add can still attach the
                        // new name to entries; Select and colour stay off until the group exists
                        // in the project.
                        egNow = new EntryGroup(strGroupNameNow);
                        comboBoxGroupName.BackColor = colorNormal;
                        labelTotal.Text = "";
                        labelNumber.Text = "";
                        checkBoxColour.Enabled = false;
                        checkBoxColour.Checked = false;
                        buttonSelect.Enabled = false;
                        //don't return here...
                    }

                    int intCount = 0;
                    bool boolAnyEntryGroups = false;
                    bool boolAnyHaveEntryGroups = false;

                    // One pass over the selection works out all three button states and the count
                    // of selected members.
                    foreach (EntryListInfo eliTemp in elicUse)
                    {
                        Entry entryTemp = eliTemp.EntryGet;

                        // HasEntryGroups says whether an entry can hold groups at all; a non-null
                        // collection, even an empty one, enables Remove from all groups.
                        if (entryTemp.HasEntryGroups)
                            boolAnyHaveEntryGroups = true;

                        if (entryTemp.EntryGroupCollection != null)
                        {
                            boolAnyEntryGroups = true;

                            if (entryTemp.EntryGroupCollection.Contains(egNow))
                            {
                                // The first match swaps egNow for the entry's stored instance, so
                                // colour edits change that object; with three selected entries and
                                // two in the group, the count is 2.
                                if (intCount == 0)
                                    egNow = entryTemp.EntryGroupCollection[entryTemp.EntryGroupCollection.IndexOf(egNow)];

                                intCount++;
                            }
                        }
                    }

                    //Option to add entries only if any selected entry can have groups...
                    buttonAdd.Enabled = boolAnyHaveEntryGroups;
                    // Removing from this group is offered only if at least one selected entry is a
                    // member.
                    buttonRemove.Enabled = intCount > 0;
                    buttonRemoveAll.Enabled = boolAnyEntryGroups;

                    // A name with no existing group shows no selected count even when Add is
                    // enabled.
                    if (b_GroupExists)
                        labelNumber.Text = strCount + intCount.ToString();
                    else
                        labelNumber.Text = "";
                }
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;

            return b_Ok;
        }

        /// <summary>
        /// Scans every project entry, not just the selection, and makes the members of egNow the
        /// new main window selection.
        /// </summary>
        private void SelectGroupEntries()
        {
            busy = true;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                EntryCollection ec = new EntryCollection();

                // Membership is decided by the entries' own collections; Contains compares by
                // EntryGroup's equality.
                foreach (Entry entryNext in pdMain.Pdp.Entries)
                {
                    bool b_Found = false;
                    if (entryNext.HasEntryGroups && entryNext.EntryGroupCollection != null && entryNext.EntryGroupCollection.Contains(egNow))
                        b_Found = true;

                    if (b_Found)
                        ec.Add(entryNext);
                }

                //Usually new list only, i.e. the id's are different, but we'll create them anyway
                elicUse = new EntryListInfoCollection(ec);

                //Now copy them as the new list; Call this one first as it clones...
                pdMain.Pdp.EntryListInfoSelected = elicUse.CloneList();

                //and select them in main window, and count entries 
                mainClass.EntryList();

                // With no members, the main selection has already been replaced by the empty list
                // before the error is shown.
                if (ec.Count == 0)
                {
                    MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;
        }

        /// <summary>
        /// Not guarded by busy; it is reached only with the checkbox enabled, which EnableButtons
        /// allows only when egNow is an existing group.
        /// </summary>
        private void ChooseGroupColour(bool hasColour)
        {
            try
            {
                if (hasColour)
                {
                    // The dialog opens on the stored colour, or on the combo's default back colour
                    // when none is stored.
                    if (egNow.GroupColourARGB != null)
                        colorDialogGroup.Color = Color.FromArgb(int.Parse(egNow.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                    else
                        colorDialogGroup.Color = colorNormal;
                    // If the dialog is cancelled nothing is stored, so the following EnableButtons
                    // unchecks the box again.
                    if (colorDialogGroup.ShowDialog() == DialogResult.OK)
                    {
                        // "X8" gives eight hex digits, for example "FFFF0000" for opaque red,
                        // which EnableButtons parses back with HexNumber.
                        String strCol = colorDialogGroup.Color.ToArgb().ToString("X8");
                        egNow.GroupColourARGB = strCol;
                    }
                }
                else
                {
                    egNow.GroupColourARGB = null;
                }

                // The selection is refreshed and the project is marked changed whether a colour
                // was set, cleared or left as it was.
                mainClass.SetSelectedList(false, out elicUse);
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
            }
            catch (System.Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Entries that cannot hold groups are skipped; a collection is created only when needed,
        /// and entries already in the group are left untouched.
        /// </summary>
        private void AddToGroup()
        {
            busy = true;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                foreach (EntryListInfo eliNext in elicUse)
                {
                    Entry entryTemp = eliNext.EntryGet;

                    if (entryTemp.HasEntryGroups)
                    {
                        if (entryTemp.EntryGroupCollection == null)
                            entryTemp.EntryGroupCollection = new EntryGroupCollection();

                        if (!entryTemp.EntryGroupCollection.Contains(egNow))
                        {
                            entryTemp.EntryGroupCollection.Add(egNow);
                            // Each change is reported with this as sender, so this form's own
                            // entry-changed handler ignores it.
                            entryTemp.EntryGroupCollection.Sort();

                            CompanionTools.EntryHasBeenChanged(pdMain, this, entryTemp);
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;

            // Runs after busy is cleared: for a group flagged HideGroup, the main entry list is
            // rebuilt.
            if (egNow.HideGroup)
                mainClass.EntryList();
        }

        private void RemoveFromGroup()
        {
            busy = true;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                foreach (EntryListInfo eliNext in elicUse)
                {
                    Entry entryTemp = eliNext.EntryGet;

                    if (entryTemp.HasEntryGroups && entryTemp.EntryGroupCollection != null && entryTemp.EntryGroupCollection.Contains(egNow))
                    {
                        // The collection is sorted after removal, as Add does, and stays allocated
                        // even when it ends up empty.
                        entryTemp.EntryGroupCollection.Remove(egNow);
                        entryTemp.EntryGroupCollection.Sort();

                        CompanionTools.EntryHasBeenChanged(pdMain, this, entryTemp);
                    }
                }
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;

            if (egNow.HideGroup)
                mainClass.EntryList();
        }

        /// <summary>
        /// Empties the group membership of every selected entry that has a collection.
        /// </summary>
        private void RemoveFromAllGroups()
        {
            busy = true;

            bool isHiddenGroup = false;

            Cursor curSav = Cursor;
            Cursor = Cursors.WaitCursor;

            try
            {
                foreach (EntryListInfo eli in elicUse)
                {
                    Entry entryTemp = eli.EntryGet;

                    if (entryTemp.HasEntryGroups && entryTemp.EntryGroupCollection != null)
                    {
                        // Hidden groups must be noted before the collection is discarded on the
                        // next step.
                        foreach (EntryGroup entryGroupNext in entryTemp.EntryGroupCollection)
                        {
                            if (entryGroupNext.HideGroup)
                                isHiddenGroup = true;
                        }

                        // Setting null rather than clearing means these entries no longer count as
                        // having any groups for the Remove all button.
                        entryTemp.EntryGroupCollection = null;

                        CompanionTools.EntryHasBeenChanged(pdMain, this, entryTemp);
                    }
                }
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            busy = false;

            Cursor = curSav;

            // The main list is rebuilt only if a removed membership was in a HideGroup group.
            if (isHiddenGroup)
                mainClass.EntryList();
        }

        /// <summary>
        /// Tells EnableButtons what triggered it; only Down changes its behaviour, by forcing the
        /// plain back colour.
        /// </summary>
        enum GroupNameReason
        {
            Normal,
            Down,
            Up
        }
    }
}
