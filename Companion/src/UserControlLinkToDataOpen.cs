/*
 * Opens the data-open dialog on behalf of a calling form and re-raises that dialog's three events
 * as this control's own events, with the control as sender. DataReadStart stores its arguments,
 * builds the dialog, subscribes to the dialog's cancel, new-file and finished events, and then
 * shows it without waiting. Each handler then forwards the event to this control's subscribers.
 * Any exception a subscriber throws is shown in an error message box instead of being passed back
 * into the dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program {
    public partial class UserControlLinkToDataOpen : UserControl {
        public delegate void LinkToDataOpenCancelledDelegate(object sender, EventArgs ea);
        public event LinkToDataOpenCancelledDelegate LinkToDataOpenCancelled;

        public delegate void LinkToDataOpenNewFileDelegate(object sender, EventArgs ea);
        public event LinkToDataOpenNewFileDelegate LinkToDataOpenNewFile;

        public delegate void LinkToDataOpenFinishedDelegate(object sender, CancelEventArgs cea);
        public event LinkToDataOpenFinishedDelegate LinkToDataOpenFinished;

        /// <summary>
        /// Set only by DataReadStart and kept after it returns; before that call they are all null.
        /// </summary>
        Companion mainClass;
        ProjectDistinct pdMain;
        DataFileDataList dfdl;
        DataReadRequest drr;
        DataFileOptions dfo;
        Form formCaller;

        public UserControlLinkToDataOpen() {
            InitializeComponent();
        }

        internal void DataReadStart(Form formCallerIn, Companion mainClassIn, ProjectDistinct pdMainIn, DataFileDataList dfdlIn, DataReadRequest drrIn, DataFileOptions dfoIn) {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            dfdl = dfdlIn;
            drr = drrIn;
            dfo = dfoIn;
            formCaller = formCallerIn;
            // The dialog gets the same context objects that are stored in the fields above.
            FormDataOpen fdo = new FormDataOpen(mainClass, pdMain, dfdl, drr, dfo);
            fdo.DataOpenCancelled += formDO_DataOpenCancelled;
            fdo.DataOpenNewFile += formDO_DataOpenNewFile;
            fdo.DataOpenFinished += formDO_DataOpenFinished;
            fdo.TopMost = true;
            // Making the dialog an owned form of the caller keeps it above that form, and it is
            // minimised and closed along with it.
            formCaller.AddOwnedForm(fdo);
            // Show is non-modal and returns at once, so results arrive only through the handlers
            // wired above.
            fdo.Show();
        }

        private void formDO_DataOpenCancelled(object sender, EventArgs e) {
            try {
                LinkToDataOpenCancelledDelegate temp = LinkToDataOpenCancelled;
                if (temp != null) {
                    // A new empty EventArgs is sent, so the dialog's own argument is not passed
                    // on.
                    temp(this, new EventArgs());
                }
            } catch (Exception eu) {
                MessageBox.Show(eu.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void formDO_DataOpenNewFile(object sender, EventArgs e) {
            try {
                LinkToDataOpenNewFileDelegate temp = LinkToDataOpenNewFile;
                if (temp != null) {
                    temp(this, new EventArgs());
                }
            } catch (Exception eu) {
                MessageBox.Show(eu.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The dialog's own CancelEventArgs is passed on, so a handler's setting of Cancel reaches
        /// the dialog.
        /// </summary>
        private void formDO_DataOpenFinished(object sender, CancelEventArgs cea) {
            try {
                LinkToDataOpenFinishedDelegate temp = LinkToDataOpenFinished;
                if (temp != null) {
                    temp(this, cea);
                }
            } catch (Exception eu) {
                MessageBox.Show(eu.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
