/*
 * Shows the filter user control in a dialog that edits the filter definition in the entry-update
 * info, and lets the user accept or roll back the change. Load snapshots the current collection,
 * starts the control and hooks closing; closing without Cancel closes only when the control finds
 * no fault, while Cancel restores the snapshot first.
 */
using EntryUpdateInfo = VeldaTro.Britenix.Program.FormEntryUpdate.EntryUpdateInfo;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program {
    public partial class FormFilterDefinition : Form {
        private Companion mainClass;
        private ProjectDistinct pdMain;
        private EntryUpdateInfo eui;
        /// <summary>
        /// The snapshot taken on load, which Cancel puts back.
        /// </summary>
        private DefTestCollection
            dtcKeep;                            // just in case user cancels
        /// <summary>
        /// Set only by Cancel; while false, any close, even one not started by a button, is
        /// validated and ends as OK.
        /// </summary>
        private bool cancelled;

        public FormFilterDefinition(Companion mainClassIn,
                ProjectDistinct pdMainIn,
                    EntryUpdateInfo euiIn) {
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            this.Font = HandleProjectSettings.GetFontGeneral(
                mainClass.psMain);
            // Uses the main class's help provider in place of the one the designer created.
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        private void FormFilterDefinition_Load(object sender, EventArgs e) {
            dtcKeep = eui.euib.Dtc.Clone();
            userControlFilterDef.UserControlFilterStart(mainClass,
                pdMain, eui);
            userControlFilterDef.EntryUpdateShowFilter(EntryParts.None,
                true, true);
            Closing += new CancelEventHandler(this.Closing_Click);
        }

        private void Closing_Click(object sender, CancelEventArgs e) {
            if (!cancelled) {
                // A faulty definition cancels the close and keeps the dialog open, even after OK
                // was pressed.
                if (userControlFilterDef.IsDefinitionFaulty(true)) {
                    e.Cancel = true;
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
            if (Owner != null) {
                Owner.Activate();       // stops clash with Companion's SC
            }
        }

        // *****************
        // BUTTON CLICKS
        // *****************

        private void ButtonOK_Click(object sender, EventArgs e) {
            cancelled = false;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e) {
            cancelled = true;
            // Discards edits by swapping the snapshot back into eui.euib.Dtc.
            eui.euib.Dtc = dtcKeep;             // reverve it
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
