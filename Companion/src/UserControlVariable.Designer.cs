using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class UserControlVariable : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UserControlFilter userControlFilterVR;
        private System.Windows.Forms.ToolBar toolBarFiltersApplied;
        private System.Windows.Forms.ToolBarButton toolBarAFSep1;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFSep3;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFCut;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFCopy;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFSep2;
        private System.Windows.Forms.ToolBarButton toolBarAFSep4;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFPaste;
        private System.Windows.Forms.ToolBar toolBarVariableResponses;
        private System.Windows.Forms.TabPage tabPageVariableVariable;
        private System.Windows.Forms.TabPage tabPageVariableFilters;
        private System.Windows.Forms.ImageList imageListTabVariable;
        private System.Windows.Forms.ContextMenu contextMenuVF;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem9;
        private System.Windows.Forms.ImageList imageListToolResponses;
        private System.Windows.Forms.ContextMenu contextMenuVR;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ImageList imageListFiltersApplied;
        internal System.Windows.Forms.TabControl tabControlVariable;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSepB;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRAdd;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep0;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRIns;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRInsBefore;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep1;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRFirst;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRLast;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep3;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRCut;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRCopy;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep4;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep5;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRPaste;
        private System.Windows.Forms.TabPage tabPageVariableResponses;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFSelectAll;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSelectAll;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFQuestion;
        private System.Windows.Forms.ToolBarButton toolBarButtonAFNotQuestion;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuContextVFAdd;
        private System.Windows.Forms.MenuItem menuContextVFCut;
        private System.Windows.Forms.MenuItem menuContextVFCopy;
        private System.Windows.Forms.MenuItem menuContextVFPaste;
        private System.Windows.Forms.MenuItem menuContextVFDelete;
        private System.Windows.Forms.MenuItem menuContextVFSelectAll;
        private System.Windows.Forms.MenuItem menuContextVRCut;
        private System.Windows.Forms.MenuItem menuContextVRCopy;
        private System.Windows.Forms.MenuItem menuContextVRDelete;
        private System.Windows.Forms.MenuItem menuContextVRPasteBefore;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuContextVRSelectAll;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuContextVRPasteAfter;
        private System.Windows.Forms.MenuItem menuContextVRInsertAfter;
        private System.Windows.Forms.MenuItem menuContextVRInsertBefore;
        private System.Windows.Forms.Panel panelVRDefinition;
        private System.Windows.Forms.Label labelBaseText;
        private System.Windows.Forms.TextBox textBoxBaseText;
        private System.Windows.Forms.Panel panelVFBaseText;
        private System.Windows.Forms.Splitter splitterVR;
        internal System.Windows.Forms.ListView listViewVariableResponsesFull;
        private System.Windows.Forms.ColumnHeader columnHeaderQRResp;
        private System.Windows.Forms.ColumnHeader columnHeaderQRText;
        private System.Windows.Forms.ColumnHeader columnHeaderQRScore;
        private System.Windows.Forms.ColumnHeader columnHeaderQRDef;
        private System.Windows.Forms.Splitter splitterVF;
        private System.Windows.Forms.ListView listViewFiltersApplied;
        private System.Windows.Forms.ColumnHeader columnHeaderEntryFilter;
        private System.Windows.Forms.ColumnHeader columnHeaderEntryFilterHow;
        private System.Windows.Forms.ColumnHeader columnHeaderEntryFiltertext;
        private System.Windows.Forms.CheckBox checkBoxVariableQuota;
        private System.Windows.Forms.CheckBox checkBoxVariableSample;
        private System.Windows.Forms.Label labelVariableName;
        private System.Windows.Forms.TextBox textBoxVariableName;
        private System.Windows.Forms.Label labelVariableResponseType;
        internal System.Windows.Forms.ComboBox comboBoxVariableResponseType;
        private System.Windows.Forms.Label labelVariableText;
        internal System.Windows.Forms.TextBox textBoxVariableText;
        private System.Windows.Forms.Splitter splitterVV;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRPrevious;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRNext;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep6;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRReverse;
        private System.Windows.Forms.Panel panelVVTop;
        private System.Windows.Forms.Panel panelVVBottom;
        private System.Windows.Forms.ListView listViewVariableResponses;
        private System.Windows.Forms.ColumnHeader columnHeaderText;
        private System.Windows.Forms.ColumnHeader columnHeaderScore;
        private System.Windows.Forms.ColumnHeader columnHeaderDef;
        private System.Windows.Forms.HelpProvider helpProviderCompanion;
        private System.Windows.Forms.ColumnHeader columnHeaderResponse;
        private System.Windows.Forms.ColumnHeader columnHeaderAnalysis;
        private System.Windows.Forms.ColumnHeader columnHeaderQRAnalysis;
        private System.Windows.Forms.CheckBox checkBoxIgnoreCase;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.TextBox textBoxWidth;
        private System.Windows.Forms.Label labelRepeats;
        private System.Windows.Forms.TextBox textBoxRepeats;
        private System.Windows.Forms.CheckBox checkBoxDataLocation;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.TextBox textBoxDataLocation;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRSep7;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRMoveUp;
        private System.Windows.Forms.ToolBarButton toolBarButtonVRMoveDown;
        private System.Windows.Forms.TextBox textBoxDecimalPlaces;
        private System.Windows.Forms.Label labelDecimalPlaces;
        private System.Windows.Forms.CheckBox checkBoxAllowForward;
        private readonly Companion mainClass;
        private readonly VeldaTro.Britenix.Library.ProjectDistinct pdMain;
        private readonly FormEntryUpdate.EntryUpdateInfo eui;
        private UserControlArithmetic usercontrolA;
        private ResponseCollection rcSelected;
        private System.Windows.Forms.ListViewItem lviResponseSelected;
        private System.Windows.Forms.ListViewItem lviResponseSelectedFront;
        private int indexResponseWithFocus;
        private int indexResponseWithFocusDisplay;
        internal int tabIndexVariableLast;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
