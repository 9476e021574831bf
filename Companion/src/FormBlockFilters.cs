/*
 * Shows, in a resizable dialog, the filters that apply to the currently selected question and
 * variable entries of a project, and lets the user add or remove them for the whole selection at
 * once. On load the form takes the selected entries from the main class and subscribes to the
 * project's selection-changed and entry-changed events; closing unsubscribes both. MakeFilterList
 * rebuilds the list view from the selected entries. It gathers the filters applied to each entry
 * and the ResponseUnique filters held on question responses, and it enables the buttons from the
 * counts it finds. The four add buttons go through AddFilterApplication and the remove button
 * through DeleteFilterApplication; each edits the entries, reports every change with this form as
 * sender, and then rebuilds the list. A busy flag keeps a rebuild from starting while one is
 * already running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using System.Text;

namespace VeldaTro.Britenix.Program
{
    public class FormBlockFilters : Form
    {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        /// <summary>
        /// Selected entries the list is built from, filled through SetSelectedList on load and on
        /// each selection change; the code allows it to be null.
        /// </summary>
        private EntryListInfoCollection elicUse;
        /// <summary>
        /// Set for the length of a MakeFilterList run; while it is set, the selection handler, the
        /// entry handler and any nested rebuild all return without work.
        /// </summary>
        private bool busy;
        private HelpProvider helpProviderCompanion;
        private ListView listViewBlockFilters;
        private ColumnHeader columnHeaderApplied;
        private Label labelSelected;
        private ColumnHeader columnHeaderFilter;
        private Button buttonFilter;
        private Label label1;
        private Button buttonNotFilter;
        private Button buttonRestrictor;
        private Button buttonNotRestrictor;
        private Button buttonRemove;
        private System.ComponentModel.Container components = null;

        public FormBlockFilters(Companion mainClassIn, ProjectDistinct pdMainIn )
        {
            InitializeComponent();

            mainClass = mainClassIn;
            pdMain = pdMainIn;
            // These values come from the main class and are assigned after InitializeComponent, so
            // they replace anything the designer code set for the same properties.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // From here on the field refers to the main class's HelpProvider; the help settings
            // made during InitializeComponent stay on the provider created there.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        //-------------------------------------------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        //-------------------------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBlockFilters));
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.listViewBlockFilters = new System.Windows.Forms.ListView();
            this.columnHeaderFilter = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderApplied = new System.Windows.Forms.ColumnHeader();
            this.labelSelected = new System.Windows.Forms.Label();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonNotFilter = new System.Windows.Forms.Button();
            this.buttonRestrictor = new System.Windows.Forms.Button();
            this.buttonNotRestrictor = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // listViewBlockFilters
            // 
            resources.ApplyResources(this.listViewBlockFilters, "listViewBlockFilters");
            this.listViewBlockFilters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFilter,
            this.columnHeaderApplied});
            this.helpProviderCompanion.SetHelpKeyword(this.listViewBlockFilters, resources.GetString("listViewBlockFilters.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.listViewBlockFilters, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewBlockFilters.HelpNavigator"))));
            this.listViewBlockFilters.Name = "listViewBlockFilters";
            this.helpProviderCompanion.SetShowHelp(this.listViewBlockFilters, ((bool)(resources.GetObject("listViewBlockFilters.ShowHelp"))));
            this.listViewBlockFilters.UseCompatibleStateImageBehavior = false;
            this.listViewBlockFilters.View = System.Windows.Forms.View.Details;
            this.listViewBlockFilters.SelectedIndexChanged += new System.EventHandler(this.listViewBlockFilters_SelectedIndexChanged);
            // 
            // columnHeaderFilter
            // 
            resources.ApplyResources(this.columnHeaderFilter, "columnHeaderFilter");
            // 
            // columnHeaderApplied
            // 
            resources.ApplyResources(this.columnHeaderApplied, "columnHeaderApplied");
            // 
            // labelSelected
            // 
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.helpProviderCompanion.SetHelpKeyword(this.labelSelected, resources.GetString("labelSelected.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.labelSelected, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSelected.HelpNavigator"))));
            this.labelSelected.Name = "labelSelected";
            this.helpProviderCompanion.SetShowHelp(this.labelSelected, ((bool)(resources.GetObject("labelSelected.ShowHelp"))));
            // 
            // buttonFilter
            // 
            resources.ApplyResources(this.buttonFilter, "buttonFilter");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonFilter, resources.GetString("buttonFilter.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonFilter.HelpNavigator"))));
            this.buttonFilter.Name = "buttonFilter";
            this.helpProviderCompanion.SetShowHelp(this.buttonFilter, ((bool)(resources.GetObject("buttonFilter.ShowHelp"))));
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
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
            // buttonNotFilter
            // 
            resources.ApplyResources(this.buttonNotFilter, "buttonNotFilter");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonNotFilter, resources.GetString("buttonNotFilter.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonNotFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonNotFilter.HelpNavigator"))));
            this.buttonNotFilter.Name = "buttonNotFilter";
            this.helpProviderCompanion.SetShowHelp(this.buttonNotFilter, ((bool)(resources.GetObject("buttonNotFilter.ShowHelp"))));
            this.buttonNotFilter.Click += new System.EventHandler(this.buttonNotFilter_Click);
            // 
            // buttonRestrictor
            // 
            resources.ApplyResources(this.buttonRestrictor, "buttonRestrictor");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRestrictor, resources.GetString("buttonRestrictor.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRestrictor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRestrictor.HelpNavigator"))));
            this.buttonRestrictor.Name = "buttonRestrictor";
            this.helpProviderCompanion.SetShowHelp(this.buttonRestrictor, ((bool)(resources.GetObject("buttonRestrictor.ShowHelp"))));
            this.buttonRestrictor.Click += new System.EventHandler(this.buttonRestrictor_Click);
            // 
            // buttonNotRestrictor
            // 
            resources.ApplyResources(this.buttonNotRestrictor, "buttonNotRestrictor");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonNotRestrictor, resources.GetString("buttonNotRestrictor.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonNotRestrictor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonNotRestrictor.HelpNavigator"))));
            this.buttonNotRestrictor.Name = "buttonNotRestrictor";
            this.helpProviderCompanion.SetShowHelp(this.buttonNotRestrictor, ((bool)(resources.GetObject("buttonNotRestrictor.ShowHelp"))));
            this.buttonNotRestrictor.Click += new System.EventHandler(this.buttonNotRestrictor_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.helpProviderCompanion.SetHelpKeyword(this.buttonRemove, resources.GetString("buttonRemove.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.buttonRemove, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonRemove.HelpNavigator"))));
            this.buttonRemove.Name = "buttonRemove";
            this.helpProviderCompanion.SetShowHelp(this.buttonRemove, ((bool)(resources.GetObject("buttonRemove.ShowHelp"))));
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // FormBlockFilters
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonNotRestrictor);
            this.Controls.Add(this.buttonRestrictor);
            this.Controls.Add(this.buttonNotFilter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.labelSelected);
            this.Controls.Add(this.listViewBlockFilters);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "FormBlockFilters";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormBlockFilters_Load);
            this.ResumeLayout(false);
        }
        //-------------------------------------------------------------------------------------------------------
        private void FormBlockFilters_Load(object sender, EventArgs e)
        {
            // The entry-type icons chosen in MakeFilterList are indexes into this image list from
            // the main class.
            listViewBlockFilters.SmallImageList = mainClass.imageListEntryType;
            listViewBlockFilters.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            // Both handlers are removed again in Closing_Click.
            pdMain.Pdp.EhSelectedChanged += pdMain_ehSelectedChanged;
            pdMain.Pdp.EhEntryChanged += pdMain_ehEntryChanged;
            // Without this, the project would keep calling the handlers of a closed form.
            Closing += Closing_Click;

            // make initial list
            mainClass.SetSelectedList(false, out elicUse);
            // Runs after elicUse is filled, because MakeFilterList reads it.
            MakeFilterList();
        }
        //---------------------------------------------------------------------------
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaches the two handlers attached in FormBlockFilters_Load, so the project's events
            // no longer reach this form after it closes.
            pdMain.Pdp.EhSelectedChanged -= pdMain_ehSelectedChanged;
            pdMain.Pdp.EhEntryChanged -= pdMain_ehEntryChanged;
        }
        //-------------------------------------------------------------------------------------------------------
        private void pdMain_ehSelectedChanged(object sender, EventArgs ea)
        {
            // A selection change refreshes elicUse before rebuilding, whereas an entry change
            // keeps the current selection.
            if (!busy)
            {
                mainClass.SetSelectedList(false, out elicUse);
                MakeFilterList();
            }
        }
        //-------------------------------------------------------------------------------------------------------
        void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            if (busy)
                return;
            // Changes this form reports pass this as sender and are ignored here, since
            // AddFilterApplication and DeleteFilterApplication rebuild the list themselves once
            // every entry is edited.
            if (sender == this)
                return;

            MakeFilterList();
        }
        //-------------------------------------------------------------------------------------------------------
        private void buttonFilter_Click(object sender, EventArgs e)
        {
            // The four add buttons differ only in the FilterTypes value passed on; the bool result
            // is not used.
            AddFilterApplication(FilterTypes.Filter);
        }
        //-------------------------------------------------------------------------------------------------------
        private void buttonNotFilter_Click(object sender, EventArgs e)
        {
            AddFilterApplication(FilterTypes.NotFilter);
        }
        //-------------------------------------------------------------------------------------------------------
        private void buttonRestrictor_Click(object sender, EventArgs e)
        {
            AddFilterApplication(FilterTypes.Restrictor);
        }
        //-------------------------------------------------------------------------------------------------------
        private void buttonNotRestrictor_Click(object sender, EventArgs e)
        {
            AddFilterApplication(FilterTypes.NotRestrictor);
        }
        //-------------------------------------------------------------------------------------------------------
        private void listViewBlockFilters_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove is enabled only while at least one row is selected; MakeFilterList disables
            // it again after refilling the list.
            buttonRemove.Enabled = listViewBlockFilters.SelectedItems.Count > 0;
        }
        //-------------------------------------------------------------------------------------------------------
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            DeleteFilterApplication();
        }
        //-------------------------------------------------------------------------------------------------------
        private void MakeFilterList()
        {
            // Rebuilds the list rows and button states from elicUse, and returns at once if a
            // rebuild is already running.
            if (busy)
                return;

            busy = true;
            try
            {
                listViewBlockFilters.Items.Clear();

                // entriesCount counts questions and variables; responsesCount counts only
                // questions with HasResponseFromList set, the same entries AddFilterApplication
                // gives restrictors to.
                int entriesCount = 0;
                int responsesCount = 0;
                // Collects every filter to show: ResponseUnique filters on question responses plus
                // all filters applied to the entries.
                BaseFilterCollection bfcDistinct = new BaseFilterCollection();

                // go through each entry and contribute to count and filters list
                if (elicUse != null)
                foreach (EntryListInfo eli in elicUse)
                {
                    Entry entry = eli.EntryGet;
                    // Entries of other types add nothing to the counts or the filter set.
                    if ( entry.EntryType == EntryTypes.Question )
                    {
                        QuestionEntry q = (QuestionEntry)entry;

                        entriesCount++;
                        if ( q.HasResponseFromList)
                        {
                            responsesCount++;

                            // does it have responses with filters?
                            if (q.HasOnePlusResponses)
                            foreach (QuestionResponse qr in q.ResponseList)
                            {
                                // Response filters of any type other than ResponseUnique are not
                                // listed.
                                if (qr.BaseFilter != null && qr.BaseFilter.FilterType == FilterTypes.ResponseUnique)
                                    bfcDistinct.Add(qr.BaseFilter);
                            }
                        }

                        // does it have filters applied?
                        if (q.HasFiltersApplied)
                            foreach (BaseFilter bf in q.FiltersApplied.BaseList)
                                bfcDistinct.Add(bf);
                    }

                    else if (entry.EntryType == EntryTypes.Variable)
                    {
                        VariableEntry v = (VariableEntry)entry;

                        entriesCount++;
                        // does it have filters applied?
                        if (v.HasFiltersApplied)
                            foreach (BaseFilter bf in v.FiltersApplied.BaseList)
                                bfcDistinct.Add(bf);
                    }
                }

                // update form
                labelSelected.Text = AllTexts.INF_Selected_Count + " " + entriesCount.ToString();
                // For example, two variables and one question without HasResponseFromList give
                // entriesCount 3 and responsesCount 0, so the filter buttons are enabled and the
                // restrictor buttons are disabled.
                buttonFilter.Enabled = entriesCount > 0;
                buttonNotFilter.Enabled = entriesCount > 0;

                buttonRestrictor.Enabled = responsesCount > 0;
                buttonNotRestrictor.Enabled = responsesCount > 0;

                // cleanup
                pdMain.Pdp.Entries.BasesTidy(bfcDistinct, true);

                // One row per filter in bfcDistinct after BasesTidy; the row text is
                // bf.ToString(), which DeleteFilterApplication later compares against.
                foreach (BaseFilter bf in bfcDistinct)
                {
                    ListViewItem lvi = new ListViewItem(bf.ToString() );
                    // find image index
                    lvi.ImageIndex = 0;


                    // put in image if using the correct cut
                    bf.LastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1( bf.BaseName, bf.LastBase1);
                    // The lookup's result is stored back on the filter and read as a one-based
                    // position: a value of 3 takes Entries[2] and its type icon, while 0 keeps
                    // image index 0.
                    Entry entry = null;
                    if (bf.LastBase1 > 0)
                    {
                        entry = pdMain.Pdp.Entries[bf.LastBase1 - 1];
                        lvi.ImageIndex = CompanionTools.GetImageIndexForEntry(entry);
                    }


                    // find which entries this is applied to
                    StringBuilder sbList = new StringBuilder();

                    // look through used entries to see which ones have this specific filter
                    foreach (EntryListInfo eli in elicUse)
                    {
                        // Second pass over the selection to fill the second column with the names
                        // of the entries that use this filter, each followed by a space.
                        Entry entryU = eli.EntryGet;
                        if (!entryU.IsQuestionOrVariable)
                            continue;

                        // Applied filters are matched on their exact, case-sensitive string form,
                        // and a name is appended once for each matching applied filter.
                        QueVarEntry qv = (QueVarEntry)entryU;

                        // does it have filters applied?
                        if (qv.HasFiltersApplied)
                            foreach (BaseFilter bfL in qv.FiltersApplied.BaseList)
                                if (String.Compare( bfL.ToString(), bf.ToString()) == 0)
                                {
                                    sbList.Append( qv.Name  );
                                    sbList.Append(" ");
                                }

                        // does it have responses with filters?
                        if (entryU.EntryType != EntryTypes.Question)
                            continue;

                        // A question adds its name at most once more when any ResponseUnique
                        // response filter matches, so a question that both applies and holds the
                        // filter is listed twice.
                        QuestionEntry q = (QuestionEntry)qv;
                        if (q.HasOnePlusResponses)
                        {
                            bool foundEntry = false;
                            // does it have responses with filters?
                            foreach (QuestionResponse qr in q.ResponseList)
                                if (qr.BaseFilter != null && qr.BaseFilter.FilterType == FilterTypes.ResponseUnique)
                                    if (String.Compare(qr.BaseFilter.ToString(), bf.ToString()) == 0)
                                        foundEntry = true;
                            
                            if (foundEntry)
                            {
                                sbList.Append(qv.Name);
                                sbList.Append(" ");
                            }
                        }
                    }

                    
                    // add subitem
                    lvi.SubItems.Add(sbList.ToString());

                    // add item to list
                    listViewBlockFilters.Items.Add(lvi);
                }

                // clear button enabling
                buttonRemove.Enabled = false;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user rather than thrown, and the list keeps whatever
                // rows were added before the failure.
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Cleared after the catch, so a failed rebuild does not leave the form refusing later
            // rebuilds and events.
            busy = false;

        }
        //-------------------------------------------------------------------------------------------------------
        private bool AddFilterApplication(FilterTypes ft)
        {
            // Adds one new filter of type ft to every selected entry that can take it and returns
            // true; it returns false for any other filter type, when the chooser is cancelled, or
            // after an exception.
            try
            {
                // The filter type sets what the chooser offers: FiltersOnly for Filter and
                // NotFilter, WithResponses for Restrictor and NotRestrictor.
                FormEntryChoose.EntryChooseTypes ect;
                // Set entry choose form up
                if (ft == FilterTypes.Filter || ft == FilterTypes.NotFilter)
                    ect = FormEntryChoose.EntryChooseTypes.FiltersOnly;
                else if (ft == FilterTypes.Restrictor || ft == FilterTypes.NotRestrictor)
                    ect = FormEntryChoose.EntryChooseTypes.WithResponses;
                else
                    return false;

                // The first selected entry's name is passed as both name arguments of
                // FormEntryChoose.
                Entry entryUse = null;
                // choose first entry as default
                if (elicUse != null && elicUse.Count > 0)
                    entryUse = elicUse[0].EntryGet;
                FormEntryChoose formEntryChoose = new FormEntryChoose(mainClass, pdMain, ect, entryUse.Name, entryUse.Name);
                // Cancelling leaves every entry unchanged and skips the rebuild.
                if (formEntryChoose.ShowDialog() != DialogResult.OK)
                    return false;

                // Only the first selected row of the chooser is used.
                string nameNew = formEntryChoose.listViewEntryChoose.SelectedItems[0].Text;
                BaseFilter bfNew = null;

                // only make new filter once since it is immutable (reuse means no ToString() needed to compare)
                bfNew = new BaseFilter(ft, nameNew);

                if (elicUse != null)
                    foreach (EntryListInfo eli in elicUse)
                    {
                        // The chosen entry is skipped, compared without case, so it never receives
                        // a filter on itself.
                        Entry entryUse2 = eli.EntryGet;

                        // find entry (assuming it's not the filter - that's what we are applying)
                        if (String.Compare(entryUse2.Name, nameNew, true) == 0)
                            continue;

                        // apply filter
                        if (ft == FilterTypes.Filter || ft == FilterTypes.NotFilter)
                        {
                            // Filters go on any question or variable; a block is created when the
                            // entry has none.
                            if (entryUse2.IsQuestionOrVariable)
                            {
                                QueVarEntry qv = (QueVarEntry)entryUse2;
                                if (qv.FiltersApplied == null)
                                    qv.FiltersApplied = new FiltersAppliedBlock();
                                qv.FiltersApplied.AddBase(bfNew);

                                 // BasesTidy runs on the entry's own block after each addition.
                                 pdMain.Pdp.Entries.BasesTidy(qv.FiltersApplied);

                                // say entry has been changed
                                CompanionTools.EntryHasBeenChanged(pdMain, this, qv);
                            }
                        }

                        // apply restrictor
                        else if (ft == FilterTypes.Restrictor || ft == FilterTypes.NotRestrictor)
                        {
                            // Restrictors go only to questions with HasResponseFromList; other
                            // selected entries are passed over without any message.
                            if (entryUse2.EntryType == EntryTypes.Question && entryUse2.HasResponseFromList)
                            {
                                QuestionEntry q = (QuestionEntry)entryUse2;
                                if (q.FiltersApplied == null)
                                    q.FiltersApplied = new FiltersAppliedBlock();
                                q.FiltersApplied.AddBase(bfNew);

                                pdMain.Pdp.Entries.BasesTidy(q.FiltersApplied);
                                // say entry has been changed
                                CompanionTools.EntryHasBeenChanged(pdMain, this, q);
                            }

                        }
                    }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Entries edited before the exception keep the new filter, but the list is not
                // rebuilt on this path.
                return false;
            }

            // update form
            MakeFilterList();
            // A single rebuild after all edits, since the entry-changed handler ignores the
            // changes reported above.
            return true;
        }
        //-------------------------------------------------------------------------------------------------------
        private void DeleteFilterApplication()
        {
            // delete filter
            try
            {
                // nothing selected, cannot remove
                if (listViewBlockFilters.SelectedItems.Count == 0)
                {
                    // With no row selected the user gets an error, and the method returns before
                    // the rebuild at its end.
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Removes every selected filter from each selected question or variable: from its
                // applied block and, for questions, from their ResponseUnique response filters;
                // rows and filters are matched on string form without regard to case.
                foreach (EntryListInfo eli in elicUse)
                {
                    Entry entryUse = eli.EntryGet;

                    if (entryUse.IsQuestionOrVariable)
                    {
                        QueVarEntry qv = (QueVarEntry)entryUse;
                        bool eventChanged = false;
                        if (qv.HasFiltersApplied)
                        {
                            // use isUsed in case added multiple times (should never happen but still...)
                            bool isUsed = false;
                            // find selected(s) in list - remove from last so could be multiple selection
                            for (int is1 = listViewBlockFilters.SelectedItems.Count - 1; is1 >= 0; is1--)
                            {
                                // For each selected row the applied list is scanned from its end
                                // and only the last matching copy is removed, so a filter applied
                                // twice keeps one copy when one row is selected.
                                string nameUse = listViewBlockFilters.SelectedItems[is1].Text;
                                for (int ib = qv.FiltersApplied.BaseList.Count - 1; ib >= 0; ib--)
                                    if (String.Compare(qv.FiltersApplied.BaseList[ib].ToString(), nameUse, true) == 0)
                                    {
                                        qv.FiltersApplied.BaseList.RemoveAt(ib);
                                        isUsed = true;
                                        break;
                                    }
                            }

                            // After something is removed the block is tidied, and a block left
                            // empty is set to null so the entry carries no block at all.
                            if (isUsed)
                            {
                                eventChanged = true;
                                // remove if no filters left
                                pdMain.Pdp.Entries.BasesTidy(qv.FiltersApplied);
                                if (qv.FiltersApplied.BaseList.Count == 0)
                                    qv.FiltersApplied = null;
                             }

                        }

                        // A matching response filter is cleared by setting it to null; the break
                        // stops comparing that response with the remaining rows.
                        if (entryUse.EntryType == EntryTypes.Question)
                        {
                            QuestionEntry q = (QuestionEntry)qv;
                            if (q.HasOnePlusResponses)
                            {
                                foreach (QuestionResponse qr in q.ResponseList)
                                    if (qr.BaseFilter != null && qr.BaseFilter.FilterType == FilterTypes.ResponseUnique)
                                    {
                                        // find selected(s) in list to check here
                                        for (int is1 = 0; is1 < listViewBlockFilters.SelectedItems.Count; is1++)
                                        {
                                            // get item and see if the one filter is used - use isUsed in case added multiple times (should never happen but still...)
                                            string nameUse = listViewBlockFilters.SelectedItems[is1].Text;
                                            if (String.Compare(qr.BaseFilter.ToString(), nameUse, true) == 0)
                                            {
                                                qr.BaseFilter = null;
                                                // eventChanged covers both kinds of removal, so the
                                                // entry is reported changed only once.
                                                eventChanged = true;
                                                break;
                                            }
                                        }
 
                                    }
                            }
                        }

                        // propogate filter change
                        if (eventChanged)
                            CompanionTools.EntryHasBeenChanged(pdMain, this, qv);

                    }
                }
            }
            catch (Exception ex)
            {
                // The list is still rebuilt after an error, so it shows any removals made before
                // the failure.
                System.Windows.Forms.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // update form
            MakeFilterList();
        }
        //-------------------------------------------------------------------------------------------------------
    }
}
