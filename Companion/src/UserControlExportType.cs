using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows and edits the export settings of an ExportTypeInfo: what to export (etei) and how (ethi).
    /// One editor is built per setting field: a check box for a CheckState, a text box for a string
    /// and a number box for an int; labels come from this control's resources under the field name.
    /// </summary>
    public class UserControlExportType : UserControl
    {
        private ExportTypeInfo eti;
        private readonly FlowLayoutPanel flowLayoutPanelTypes;
        private readonly ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlExportType));

        /// <summary>
        /// Raised when a setting of what to export has changed.
        /// </summary>
        public event EventHandler<EventArgsExportType> ExportTypesChanged;

        /// <summary>
        /// Raised when a setting of how to export has changed.
        /// </summary>
        public event EventHandler<EventArgsExportType> ExportHowChanged;

        /// <summary>
        /// Builds the empty control; UserControlExportStart fills it.
        /// </summary>
        public UserControlExportType()
        {
            flowLayoutPanelTypes = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, Name = "flowLayoutPanelTypes" };
            Controls.Add(flowLayoutPanelTypes);
        }

        /// <summary>
        /// Shows the settings of etiIn; later edits change etiIn directly and raise the events.
        /// </summary>
        public void UserControlExportStart(Companion mainClass, ProjectDistinct pdMain, ExportTypeInfo etiIn)
        {
            eti = etiIn;
            eti.showing = true;
            flowLayoutPanelTypes.SuspendLayout();
            flowLayoutPanelTypes.Controls.Clear();
            AddEditors(eti.etei, true);
            AddEditors(eti.ethi, false);
            flowLayoutPanelTypes.ResumeLayout();
            eti.showing = false;
        }

        private void AddEditors(object settings, bool isType)
        {
            foreach (FieldInfo fi in settings.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string text = resources.GetString(fi.Name) ?? fi.Name;
                Control editor;
                if (fi.FieldType == typeof(CheckState))
                {
                    CheckBox cb = new CheckBox { Text = text, AutoSize = true, CheckState = (CheckState)fi.GetValue(settings) };
                    cb.CheckStateChanged += (s, e) => Changed(settings, fi, cb.CheckState, isType);
                    editor = cb;
                }
                else if (fi.FieldType == typeof(string))
                {
                    TextBox tb = new TextBox { Width = 80, Text = (string)fi.GetValue(settings) };
                    tb.TextChanged += (s, e) => Changed(settings, fi, tb.Text, isType);
                    editor = tb;
                }
                else if (fi.FieldType == typeof(int))
                {
                    NumericUpDown nud = new NumericUpDown { Width = 60, Maximum = 1000, Value = (int)fi.GetValue(settings) };
                    nud.ValueChanged += (s, e) => Changed(settings, fi, (int)nud.Value, isType);
                    editor = nud;
                }
                else { continue; }
                editor.Name = fi.Name;
                if (!(editor is CheckBox))
                {
                    FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
                    row.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
                    row.Controls.Add(editor);
                    editor = row;
                }
                flowLayoutPanelTypes.Controls.Add(editor);
                flowLayoutPanelTypes.SetFlowBreak(editor, true);
            }
        }

        private void Changed(object settings, FieldInfo fi, object value, bool isType)
        {
            fi.SetValue(settings, value);
            if (eti.showing) { return; }
            if (isType) { ExportTypesChanged?.Invoke(this, new EventArgsExportType(eti)); }
            else { ExportHowChanged?.Invoke(this, new EventArgsExportType(eti)); }
        }
    }
}
