/*
 * A drop target that accepts dragged filter, question or variable entries and entry collections.
 * It raises LinkDrop with whatever object was dropped. DoDragEnter picks the drag effect from the
 * FiltersOnly and WeightsOnly flags and the payload's type. DoDragDrop does not check those flags
 * again: it takes the first matching payload, stores it in objectDropped, and passes it to
 * subscribers. The ProjectSettings argument is not kept.
 */
using System.Data;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
    public partial class UserControlLinkDrop : UserControl {
        public delegate void LinkDropDelegate(object sender, object objectDropped);
        public event LinkDropDelegate LinkDrop;

        /// <summary>
        /// Reset to null at the start of each drop; it keeps the last recognised payload until the
        /// next drop.
        /// </summary>
        public object objectDropped;

        /// <summary>
        /// FiltersOnly is tested before WeightsOnly, so it wins when both are set; with neither
        /// set, questions and variables are accepted.
        /// </summary>
        public bool FiltersOnly; // if True, only filters to be accepted
        public bool WeightsOnly;

        public UserControlLinkDrop(ProjectSettings ps) {
            InitializeComponent();
            DragDrop += DoDragDrop;
            DragEnter += DoDragEnter;
        }

        public void DoDragEnter(object sender, DragEventArgs dea) {
            // Starting at None shows the no-drop cursor unless a case below sets allow, e.g.
            // WeightsOnly with a question of another answer type.
            dea.Effect = DragDropEffects.None;
            bool allow = false;
            if (FiltersOnly) {
                if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString())) {
                    allow = true;
                }
            } else if (WeightsOnly) {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString())) {
                    QuestionEntry qe = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString());
                    // In weights mode only numeric or single-answer items qualify.
                    if (qe.AnswerType == AnswerType.Q_Numeric || qe.AnswerType == AnswerType.Q_Single) {
                        allow = true;
                    }
                } else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString())) {
                    VariableEntry ve = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString());
                    if (ve.AnswerType == AnswerType.Q_Numeric || ve.AnswerType == AnswerType.Q_Single) {
                        allow = true;
                    }
                }
            } else {
                if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString())) {
                    allow = true;
                } else if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString())) {
                    allow = true;
                }
            }
            // An entry collection is accepted in every mode, even FiltersOnly.
            if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString())) {
                allow = true;
            }
            if (allow) {
                dea.Effect = DragDropEffects.Copy;
            }
        }

        public void DoDragDrop(object sender, DragEventArgs dea) {
            objectDropped = null;
            if (dea.Data.GetDataPresent(typeof(FilterEntry).ToString())) {
                FilterEntry dfo = (FilterEntry)dea.Data.GetData(typeof(FilterEntry).ToString());
                objectDropped = dfo;
            } else if (dea.Data.GetDataPresent(typeof(QuestionEntry).ToString())) {
                QuestionEntry qe = (QuestionEntry)dea.Data.GetData(typeof(QuestionEntry).ToString());
                objectDropped = qe;
            }
            // This is a separate if, so a variable entry replaces a filter or question found
            // above; a collection is taken only when no variable entry is present.
            if (dea.Data.GetDataPresent(typeof(VariableEntry).ToString())) {
                VariableEntry ve = (VariableEntry)dea.Data.GetData(typeof(VariableEntry).ToString());
                objectDropped = ve;
            } else if (dea.Data.GetDataPresent(typeof(EntryCollection).ToString())) {
                EntryCollection ecAll = (EntryCollection)dea.Data.GetData(typeof(EntryCollection).ToString());
                objectDropped = ecAll;
            }
            if(objectDropped != null) {
                // Copying the delegate to a local first means an unsubscribe between the null test
                // and the call cannot cause a null invocation.
                LinkDropDelegate temp = LinkDrop;
                if(temp != null) {
                    temp(this, objectDropped);
                }
            }
        }
    }
}
