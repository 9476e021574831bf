/*
 * Edits project entries one at a time in a dialog that shows one of three hosted user controls,
 * for a question, a filter or a variable, and hides all three for any other entry type. On load it
 * clones the project's selected entry list, shows its first item, and lets the user step through
 * that list (left and right) or through the whole project list (up and down). It can also add,
 * duplicate or convert entries, undo and redo, and check the entry. Every move to another entry
 * first calls EntryUpdateCheckOK, then sets euib.EliShowing, then calls EntryUpdateEntryChange.
 * EntryUpdateEntryChange resets the per-entry state in eui.euib, picks the panel and control, and
 * refreshes the toolbar and menu enables. Menu items and toolbar buttons route to the same private
 * methods. A subscription to the project's EhEntryChanged event reloads the entry when code
 * outside this form changes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Dialog holding the editing state for the entry on view. The user controls and the tool
    /// windows read and change that state through the shared eui object rather than through fields
    /// of this form.
    /// </summary>
    public class FormEntryUpdate : Form
    {
        // Contains data employed by other classes and their methods.
        internal EntryUpdateInfo eui;

        // Passed in references
        private readonly Companion mainClass;
        /// <summary>
        /// Project being edited. Its Pdp member supplies the selection, the entry list, the
        /// position lookups, insertion and removal, and undo and redo used throughout this form.
        /// </summary>
        private readonly ProjectDistinct pdMain;
        /// <summary>
        /// When true, Load opens the question text reader as soon as the first entry has been
        /// displayed.
        /// </summary>
        private readonly bool fromText;

        // Displays and other things specific to the whole of the form.
        private Color colorNormal;                // Colour used to fill the background of the hidden panels.

        /// <summary>
        /// Created on the first use by UCQuestionCreate and kept for the life of the form, so it is
        /// null until a question has been shown. Handlers that call into it test the entry type
        /// first.
        /// </summary>
        internal UserControlQuestion usercontrolQ;
        /// <summary>
        /// Created on the first use by UCVariableCreate and reused for every later variable, so it
        /// is null until a variable has been shown.
        /// </summary>
        internal UserControlVariable usercontrolV;
        /// <summary>
        /// Created on the first use by UCFilterCreate and reused for every later filter entry.
        /// </summary>
        private UserControlFilterEntry usercontrolFE;
        /// <summary>
        /// UTC time taken in Load. EntryUpdateUndo asks for confirmation before undoing a step
        /// stored earlier than this.
        /// </summary>
        private DateTime dtUpdateStarted;

        /// <summary>
        /// Working copy of the project's selection, taken once in Load. Left and right move through
        /// it. New entries are appended to it, and an untouched new entry is removed from it again
        /// when it is deleted.
        /// </summary>
        private EntryListInfoCollection elic;     // Contains information about the EntryShowing.
        /// <summary>
        /// Last question or variable that was shown. New questions and variables are placed after
        /// its current project position, so filters and other entries never move the insertion
        /// point.
        /// </summary>
        private EntryListInfo eliLastFixed;       // Used for placing new entries.
        /// <summary>
        /// Only meaningful while entryIsOnList is true. When the shown entry is not in elic, it
        /// keeps the last position found. For example, if elic holds three items and the second is
        /// shown, it is 2.
        /// </summary>
        private int listInfoBase1;                // The Base 1 index of the current EntryListInfo in the List. 
        /// <summary>
        /// Set before each deliberate Close so that Closing_Click does not run the leave check a
        /// second time.
        /// </summary>
        private bool closeInProgress;             // True if the dialog close is in progress.
        /// <summary>
        /// Set by EntryUpdateEntryChange: true when the shown entry object is found in elic, not in
        /// the project's own list.
        /// </summary>
        private bool entryIsOnList;               // True if the entry being changed is on the project's official list.
        /// <summary>
        /// Form title as it was at Load. EntryUpdateEntryChange appends the entry type to this
        /// saved text, so the suffixes do not pile up.
        /// </summary>
        private string sDialogOriginal;
        private ImageList imageListEntryUpdate;
        private ToolBarButton toolBarButtonLeft;
        private ToolBarButton toolBarButtonRight;
        private ToolBarButton toolBarButtonUp;
        private ToolBarButton toolBarButtonDown;
        private ToolBarButton toolBarButtonUndo;
        private ToolBarButton toolBarButtonRedo;
        private ToolBar toolBarEntryUpdate;
        private StatusBar statusBarEntryUpdate;
        private StatusBarPanel statusBarPanelNumber;
        private StatusBarPanel statusBarPanelName;
        private StatusBarPanel statusBarPanelText;
        private ToolBarButton toolBarSep2;
        private ToolBarButton toolBarSep3;
        private ToolBarButton toolBarSep4;
        private ToolBarButton toolBarButtonCheck;
        private ToolBarButton toolBarSep5;
        private ToolBarButton toolBarButtonQuestion;
        private ToolBarButton toolBarButtonFilter;
        private HelpProvider helpProviderCompanion;
        private Panel panelForFilter;
        private Panel panelForQuestion;
        private Panel panelForVariable;
        private MainMenu mainMenuEntryUpdate;
        private MenuItem menuItem1;
        private MenuItem menuItem3;
        private MenuItem menuItem6;
        private MenuItem menuEntryPrevious;
        private MenuItem menuEntryNext;
        private MenuItem menuEntryBefore;
        private MenuItem menuEntryAfter;
        private MenuItem menuItem2;
        private MenuItem menuItem9;
        private MenuItem menuEntryClose;
        private MenuItem menuEditUndo;
        private MenuItem menuEditRedo;
        private MenuItem menuEditCheck;
        private MenuItem menuItem14;
        private MenuItem menuNewQuestion;
        private MenuItem menuNewFilter;
        private MenuItem menuItem17;
        private MenuItem menuNewUseText;
        private ToolBarButton toolBarSep7;
        private ToolBarButton toolBarButtonAnalysis;
        private ToolBarButton toolBarButtonVariable;
        private MenuItem menuNewVariable;
        private MenuItem menuItem4;
        private MenuItem menuToolsAnalysisSettings;
        private MenuItem menuItem5;
        private MenuItem menuNewDuplicate;
        private MenuItem menuNewMakeVariable;
        private MenuItem menuItem7;
        private MenuItem menuNewCount;
        private MenuItem menuNewScore;
        private ToolBarButton toolBarButtonInput;
        private MenuItem menuToolsInputSetting;
        private MenuItem menuItemApplied;
        private MenuItem menuItemResponses;
        private MenuItem menuResponsesView;
        private MenuItem menuAppliedView;
        private MenuItem menuItem13;
        private MenuItem menuItem15;
        private MenuItem menuAppliedQuestion;
        private MenuItem menuAppliedNotQuestion;
        private MenuItem menuItem16;
        private MenuItem menuAppliedResponse;
        private MenuItem menuAppliedNotResponse;
        private MenuItem menuItem20;
        private MenuItem menuAppliedSelectAll;
        private MenuItem menuItem22;
        private MenuItem menuAppliedCut;
        private MenuItem menuAppliedCopy;
        private MenuItem menuAppliedPaste;
        private MenuItem menuItem10;
        private MenuItem menuItem23;
        private MenuItem menuItem28;
        private MenuItem menuResponsesAdd;
        private MenuItem menuResponsesInsert;
        private MenuItem menuResponsesInsertBefore;
        private MenuItem menuResponsesReserve;
        private MenuItem menuResponsesReverse;
        private MenuItem menuResponsesSelectAll;
        private MenuItem menuResponsesCut;
        private MenuItem menuResponsesCopy;
        private MenuItem menuResponsesPaste;
        private MenuItem menuItem8;
        private MenuItem menuResponsesFirst;
        private MenuItem menuResponsesPrevious;
        private MenuItem menuResponsesNext;
        private MenuItem menuResponsesLast;
        private MenuItem menuItemResponsesPasteText;
        private MenuItem menuItem11;
        private MenuItem menuResponsesMatrix;
        private MenuItem menuItem12;
        private MenuItem menuResponseZero;
        private MenuItem menuItemResponsesMoveUp;
        private MenuItem menuItemResponsesMoveDown;
        private MenuItem menuItem19;
        private MenuItem menuItem18;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Links the shared eui object to this form before anything is shown, so that the user
        /// controls can own dialogs through formOwner and can write into the status bar panels.
        /// </summary>
        public FormEntryUpdate(Companion mainClassIn, ProjectDistinct pdMainIn, EntryUpdateInfo euiIn,
          bool newEntry, bool fromTextIn)
        {
            // Must run first: the status bar panels and the main menu used by the following lines
            // are created inside InitializeComponent.
            InitializeComponent();
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eui = euiIn;
            eui.formOwner = this;
            eui.statusBarPanelName = statusBarPanelName;
            eui.statusBarPanelText = statusBarPanelText;
            // Tells EntryUpdateCheckOK that the first entry was created for this dialog, so it may
            // be deleted if the user leaves it untouched or unnamed.
            eui.euib.NewThisEntry = newEntry;
            fromText = fromTextIn;

            // The font comes from the project settings held by the main class, so the form and the
            // controls it later hosts use the project's general font.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

            Companion.MakeMainMenuVisible(mainMenuEntryUpdate, true);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        /// <summary>
        /// Disposes the components container, which owns the image list and the main menu created
        /// in InitializeComponent, and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup of the toolbar, the three panels, the status bar and the main menu.
        /// Most text, layout and help keywords come from the form's resources through
        /// ApplyResources. Toolbar buttons have no click handlers of their own: the single
        /// ButtonClick handler tells them apart. The separator menu items get no handler. Only Load
        /// is hooked to the form here; Closing and the panel SizeChanged events are hooked in
        /// FormEntryUpdate_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEntryUpdate));
            this.imageListEntryUpdate = new System.Windows.Forms.ImageList(this.components);
            this.toolBarEntryUpdate = new System.Windows.Forms.ToolBar();
            this.toolBarButtonLeft = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRight = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonUp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDown = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonUndo = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRedo = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCheck = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonQuestion = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFilter = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonVariable = new System.Windows.Forms.ToolBarButton();
            this.toolBarSep7 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonInput = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAnalysis = new System.Windows.Forms.ToolBarButton();
            this.panelForQuestion = new System.Windows.Forms.Panel();
            this.panelForFilter = new System.Windows.Forms.Panel();
            this.statusBarEntryUpdate = new System.Windows.Forms.StatusBar();
            this.statusBarPanelNumber = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelName = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelText = new System.Windows.Forms.StatusBarPanel();
            this.panelForVariable = new System.Windows.Forms.Panel();
            this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
            this.mainMenuEntryUpdate = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuEntryPrevious = new System.Windows.Forms.MenuItem();
            this.menuEntryNext = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuEntryBefore = new System.Windows.Forms.MenuItem();
            this.menuEntryAfter = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuEntryClose = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuEditUndo = new System.Windows.Forms.MenuItem();
            this.menuEditRedo = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuEditCheck = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuNewQuestion = new System.Windows.Forms.MenuItem();
            this.menuNewFilter = new System.Windows.Forms.MenuItem();
            this.menuNewVariable = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuNewUseText = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuNewDuplicate = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuNewMakeVariable = new System.Windows.Forms.MenuItem();
            this.menuNewCount = new System.Windows.Forms.MenuItem();
            this.menuNewScore = new System.Windows.Forms.MenuItem();
            this.menuItemApplied = new System.Windows.Forms.MenuItem();
            this.menuAppliedView = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuAppliedQuestion = new System.Windows.Forms.MenuItem();
            this.menuAppliedNotQuestion = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuAppliedResponse = new System.Windows.Forms.MenuItem();
            this.menuAppliedNotResponse = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuAppliedSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menuAppliedCut = new System.Windows.Forms.MenuItem();
            this.menuAppliedCopy = new System.Windows.Forms.MenuItem();
            this.menuAppliedPaste = new System.Windows.Forms.MenuItem();
            this.menuItemResponses = new System.Windows.Forms.MenuItem();
            this.menuResponsesView = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuResponsesAdd = new System.Windows.Forms.MenuItem();
            this.menuResponsesMatrix = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuResponsesInsert = new System.Windows.Forms.MenuItem();
            this.menuResponsesInsertBefore = new System.Windows.Forms.MenuItem();
            this.menuResponsesReserve = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuResponsesReverse = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.menuResponsesSelectAll = new System.Windows.Forms.MenuItem();
            this.menuResponsesCut = new System.Windows.Forms.MenuItem();
            this.menuResponsesCopy = new System.Windows.Forms.MenuItem();
            this.menuResponsesPaste = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesPasteText = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesMoveUp = new System.Windows.Forms.MenuItem();
            this.menuItemResponsesMoveDown = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuResponsesFirst = new System.Windows.Forms.MenuItem();
            this.menuResponsesPrevious = new System.Windows.Forms.MenuItem();
            this.menuResponsesNext = new System.Windows.Forms.MenuItem();
            this.menuResponsesLast = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuResponseZero = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuToolsInputSetting = new System.Windows.Forms.MenuItem();
            this.menuToolsAnalysisSettings = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListEntryUpdate
            // 
            this.imageListEntryUpdate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListEntryUpdate.ImageStream")));
            this.imageListEntryUpdate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListEntryUpdate.Images.SetKeyName(0, "ListLeft.ico");
            this.imageListEntryUpdate.Images.SetKeyName(1, "ListRight.ico");
            this.imageListEntryUpdate.Images.SetKeyName(2, "ListUp.ico");
            this.imageListEntryUpdate.Images.SetKeyName(3, "ListDown.ico");
            this.imageListEntryUpdate.Images.SetKeyName(4, "");
            this.imageListEntryUpdate.Images.SetKeyName(5, "");
            this.imageListEntryUpdate.Images.SetKeyName(6, "");
            this.imageListEntryUpdate.Images.SetKeyName(7, "");
            this.imageListEntryUpdate.Images.SetKeyName(8, "");
            this.imageListEntryUpdate.Images.SetKeyName(9, "");
            this.imageListEntryUpdate.Images.SetKeyName(10, "EntryQuestionText.ico");
            this.imageListEntryUpdate.Images.SetKeyName(11, "");
            this.imageListEntryUpdate.Images.SetKeyName(12, "");
            // 
            // toolBarEntryUpdate
            // 
            resources.ApplyResources(this.toolBarEntryUpdate, "toolBarEntryUpdate");
            this.toolBarEntryUpdate.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonLeft,
            this.toolBarButtonRight,
            this.toolBarSep2,
            this.toolBarButtonUp,
            this.toolBarButtonDown,
            this.toolBarSep3,
            this.toolBarButtonUndo,
            this.toolBarButtonRedo,
            this.toolBarSep4,
            this.toolBarButtonCheck,
            this.toolBarSep5,
            this.toolBarButtonQuestion,
            this.toolBarButtonFilter,
            this.toolBarButtonVariable,
            this.toolBarSep7,
            this.toolBarButtonInput,
            this.toolBarButtonAnalysis});
            this.helpProviderCompanion.SetHelpKeyword(this.toolBarEntryUpdate, resources.GetString("toolBarEntryUpdate.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.toolBarEntryUpdate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("toolBarEntryUpdate.HelpNavigator"))));
            this.toolBarEntryUpdate.ImageList = this.imageListEntryUpdate;
            this.toolBarEntryUpdate.Name = "toolBarEntryUpdate";
            this.helpProviderCompanion.SetShowHelp(this.toolBarEntryUpdate, ((bool)(resources.GetObject("toolBarEntryUpdate.ShowHelp"))));
            this.toolBarEntryUpdate.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarEntryUpdate_ButtonClick);
            // 
            // toolBarButtonLeft
            // 
            resources.ApplyResources(this.toolBarButtonLeft, "toolBarButtonLeft");
            this.toolBarButtonLeft.Name = "toolBarButtonLeft";
            // 
            // toolBarButtonRight
            // 
            resources.ApplyResources(this.toolBarButtonRight, "toolBarButtonRight");
            this.toolBarButtonRight.Name = "toolBarButtonRight";
            // 
            // toolBarSep2
            // 
            this.toolBarSep2.Name = "toolBarSep2";
            this.toolBarSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonUp
            // 
            resources.ApplyResources(this.toolBarButtonUp, "toolBarButtonUp");
            this.toolBarButtonUp.Name = "toolBarButtonUp";
            // 
            // toolBarButtonDown
            // 
            resources.ApplyResources(this.toolBarButtonDown, "toolBarButtonDown");
            this.toolBarButtonDown.Name = "toolBarButtonDown";
            // 
            // toolBarSep3
            // 
            this.toolBarSep3.Name = "toolBarSep3";
            this.toolBarSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonUndo
            // 
            resources.ApplyResources(this.toolBarButtonUndo, "toolBarButtonUndo");
            this.toolBarButtonUndo.Name = "toolBarButtonUndo";
            // 
            // toolBarButtonRedo
            // 
            resources.ApplyResources(this.toolBarButtonRedo, "toolBarButtonRedo");
            this.toolBarButtonRedo.Name = "toolBarButtonRedo";
            // 
            // toolBarSep4
            // 
            this.toolBarSep4.Name = "toolBarSep4";
            this.toolBarSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonCheck
            // 
            resources.ApplyResources(this.toolBarButtonCheck, "toolBarButtonCheck");
            this.toolBarButtonCheck.Name = "toolBarButtonCheck";
            // 
            // toolBarSep5
            // 
            this.toolBarSep5.Name = "toolBarSep5";
            this.toolBarSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonQuestion
            // 
            resources.ApplyResources(this.toolBarButtonQuestion, "toolBarButtonQuestion");
            this.toolBarButtonQuestion.Name = "toolBarButtonQuestion";
            // 
            // toolBarButtonFilter
            // 
            resources.ApplyResources(this.toolBarButtonFilter, "toolBarButtonFilter");
            this.toolBarButtonFilter.Name = "toolBarButtonFilter";
            // 
            // toolBarButtonVariable
            // 
            resources.ApplyResources(this.toolBarButtonVariable, "toolBarButtonVariable");
            this.toolBarButtonVariable.Name = "toolBarButtonVariable";
            // 
            // toolBarSep7
            // 
            this.toolBarSep7.Name = "toolBarSep7";
            this.toolBarSep7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonInput
            // 
            resources.ApplyResources(this.toolBarButtonInput, "toolBarButtonInput");
            this.toolBarButtonInput.Name = "toolBarButtonInput";
            // 
            // toolBarButtonAnalysis
            // 
            resources.ApplyResources(this.toolBarButtonAnalysis, "toolBarButtonAnalysis");
            this.toolBarButtonAnalysis.Name = "toolBarButtonAnalysis";
            // 
            // panelForQuestion
            // 
            resources.ApplyResources(this.panelForQuestion, "panelForQuestion");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForQuestion, resources.GetString("panelForQuestion.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForQuestion, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForQuestion.HelpNavigator"))));
            this.panelForQuestion.Name = "panelForQuestion";
            this.helpProviderCompanion.SetShowHelp(this.panelForQuestion, ((bool)(resources.GetObject("panelForQuestion.ShowHelp"))));
            // 
            // panelForFilter
            // 
            resources.ApplyResources(this.panelForFilter, "panelForFilter");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForFilter, resources.GetString("panelForFilter.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForFilter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForFilter.HelpNavigator"))));
            this.panelForFilter.Name = "panelForFilter";
            this.helpProviderCompanion.SetShowHelp(this.panelForFilter, ((bool)(resources.GetObject("panelForFilter.ShowHelp"))));
            // 
            // statusBarEntryUpdate
            // 
            this.helpProviderCompanion.SetHelpKeyword(this.statusBarEntryUpdate, resources.GetString("statusBarEntryUpdate.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.statusBarEntryUpdate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusBarEntryUpdate.HelpNavigator"))));
            resources.ApplyResources(this.statusBarEntryUpdate, "statusBarEntryUpdate");
            this.statusBarEntryUpdate.Name = "statusBarEntryUpdate";
            this.statusBarEntryUpdate.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelNumber,
            this.statusBarPanelName,
            this.statusBarPanelText});
            this.helpProviderCompanion.SetShowHelp(this.statusBarEntryUpdate, ((bool)(resources.GetObject("statusBarEntryUpdate.ShowHelp"))));
            this.statusBarEntryUpdate.ShowPanels = true;
            // 
            // statusBarPanelNumber
            // 
            resources.ApplyResources(this.statusBarPanelNumber, "statusBarPanelNumber");
            // 
            // statusBarPanelName
            // 
            resources.ApplyResources(this.statusBarPanelName, "statusBarPanelName");
            this.statusBarPanelName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            // 
            // statusBarPanelText
            // 
            this.statusBarPanelText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelText, "statusBarPanelText");
            // 
            // panelForVariable
            // 
            resources.ApplyResources(this.panelForVariable, "panelForVariable");
            this.helpProviderCompanion.SetHelpKeyword(this.panelForVariable, resources.GetString("panelForVariable.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this.panelForVariable, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelForVariable.HelpNavigator"))));
            this.panelForVariable.Name = "panelForVariable";
            this.helpProviderCompanion.SetShowHelp(this.panelForVariable, ((bool)(resources.GetObject("panelForVariable.ShowHelp"))));
            // 
            // helpProviderCompanion
            // 
            resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
            // 
            // mainMenuEntryUpdate
            // 
            this.mainMenuEntryUpdate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItemApplied,
            this.menuItemResponses,
            this.menuItem4});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEntryPrevious,
            this.menuEntryNext,
            this.menuItem6,
            this.menuEntryBefore,
            this.menuEntryAfter,
            this.menuItem9,
            this.menuEntryClose});
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuEntryPrevious
            // 
            this.menuEntryPrevious.Index = 0;
            resources.ApplyResources(this.menuEntryPrevious, "menuEntryPrevious");
            this.menuEntryPrevious.Click += new System.EventHandler(this.menuEntryPrevious_Click);
            // 
            // menuEntryNext
            // 
            this.menuEntryNext.Index = 1;
            resources.ApplyResources(this.menuEntryNext, "menuEntryNext");
            this.menuEntryNext.Click += new System.EventHandler(this.menuEntryNext_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 2;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // menuEntryBefore
            // 
            this.menuEntryBefore.Index = 3;
            resources.ApplyResources(this.menuEntryBefore, "menuEntryBefore");
            this.menuEntryBefore.Click += new System.EventHandler(this.menuEntryBefore_Click);
            // 
            // menuEntryAfter
            // 
            this.menuEntryAfter.Index = 4;
            resources.ApplyResources(this.menuEntryAfter, "menuEntryAfter");
            this.menuEntryAfter.Click += new System.EventHandler(this.menuEntryAfter_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 5;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            // 
            // menuEntryClose
            // 
            this.menuEntryClose.Index = 6;
            resources.ApplyResources(this.menuEntryClose, "menuEntryClose");
            this.menuEntryClose.Click += new System.EventHandler(this.menuEntryClose_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuEditUndo,
            this.menuEditRedo,
            this.menuItem14,
            this.menuEditCheck});
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuEditUndo
            // 
            this.menuEditUndo.Index = 0;
            resources.ApplyResources(this.menuEditUndo, "menuEditUndo");
            this.menuEditUndo.Click += new System.EventHandler(this.menuEditUndo_Click);
            // 
            // menuEditRedo
            // 
            this.menuEditRedo.Index = 1;
            resources.ApplyResources(this.menuEditRedo, "menuEditRedo");
            this.menuEditRedo.Click += new System.EventHandler(this.menuEditRedo_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 2;
            resources.ApplyResources(this.menuItem14, "menuItem14");
            // 
            // menuEditCheck
            // 
            this.menuEditCheck.Index = 3;
            resources.ApplyResources(this.menuEditCheck, "menuEditCheck");
            this.menuEditCheck.Click += new System.EventHandler(this.menuEditCheck_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuNewQuestion,
            this.menuNewFilter,
            this.menuNewVariable,
            this.menuItem17,
            this.menuNewUseText,
            this.menuItem5,
            this.menuNewDuplicate,
            this.menuItem7,
            this.menuNewMakeVariable,
            this.menuNewCount,
            this.menuNewScore});
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // menuNewQuestion
            // 
            this.menuNewQuestion.Index = 0;
            resources.ApplyResources(this.menuNewQuestion, "menuNewQuestion");
            this.menuNewQuestion.Click += new System.EventHandler(this.menuNewQuestion_Click);
            // 
            // menuNewFilter
            // 
            this.menuNewFilter.Index = 1;
            resources.ApplyResources(this.menuNewFilter, "menuNewFilter");
            this.menuNewFilter.Click += new System.EventHandler(this.menuNewFilter_Click);
            // 
            // menuNewVariable
            // 
            this.menuNewVariable.Index = 2;
            resources.ApplyResources(this.menuNewVariable, "menuNewVariable");
            this.menuNewVariable.Click += new System.EventHandler(this.menuNewVariable_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 3;
            resources.ApplyResources(this.menuItem17, "menuItem17");
            // 
            // menuNewUseText
            // 
            this.menuNewUseText.Index = 4;
            resources.ApplyResources(this.menuNewUseText, "menuNewUseText");
            this.menuNewUseText.Click += new System.EventHandler(this.menuNewUseText_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 5;
            resources.ApplyResources(this.menuItem5, "menuItem5");
            // 
            // menuNewDuplicate
            // 
            this.menuNewDuplicate.Index = 6;
            resources.ApplyResources(this.menuNewDuplicate, "menuNewDuplicate");
            this.menuNewDuplicate.Click += new System.EventHandler(this.menuNewDuplicate_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 7;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            // 
            // menuNewMakeVariable
            // 
            this.menuNewMakeVariable.Index = 8;
            resources.ApplyResources(this.menuNewMakeVariable, "menuNewMakeVariable");
            this.menuNewMakeVariable.Click += new System.EventHandler(this.menuNewMakeVariable_Click);
            // 
            // menuNewCount
            // 
            this.menuNewCount.Index = 9;
            resources.ApplyResources(this.menuNewCount, "menuNewCount");
            this.menuNewCount.Click += new System.EventHandler(this.menuNewCount_Click);
            // 
            // menuNewScore
            // 
            this.menuNewScore.Index = 10;
            resources.ApplyResources(this.menuNewScore, "menuNewScore");
            this.menuNewScore.Click += new System.EventHandler(this.menuNewScore_Click);
            // 
            // menuItemApplied
            // 
            this.menuItemApplied.Index = 3;
            this.menuItemApplied.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuAppliedView,
            this.menuItem13,
            this.menuAppliedQuestion,
            this.menuAppliedNotQuestion,
            this.menuItem16,
            this.menuAppliedResponse,
            this.menuAppliedNotResponse,
            this.menuItem20,
            this.menuAppliedSelectAll,
            this.menuItem22,
            this.menuAppliedCut,
            this.menuAppliedCopy,
            this.menuAppliedPaste});
            resources.ApplyResources(this.menuItemApplied, "menuItemApplied");
            // 
            // menuAppliedView
            // 
            this.menuAppliedView.Index = 0;
            resources.ApplyResources(this.menuAppliedView, "menuAppliedView");
            this.menuAppliedView.Click += new System.EventHandler(this.menuAppliedView_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 1;
            resources.ApplyResources(this.menuItem13, "menuItem13");
            // 
            // menuAppliedQuestion
            // 
            this.menuAppliedQuestion.Index = 2;
            resources.ApplyResources(this.menuAppliedQuestion, "menuAppliedQuestion");
            this.menuAppliedQuestion.Click += new System.EventHandler(this.menuAppliedQuestion_Click);
            // 
            // menuAppliedNotQuestion
            // 
            this.menuAppliedNotQuestion.Index = 3;
            resources.ApplyResources(this.menuAppliedNotQuestion, "menuAppliedNotQuestion");
            this.menuAppliedNotQuestion.Click += new System.EventHandler(this.menuAppliedNotQuestion_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 4;
            resources.ApplyResources(this.menuItem16, "menuItem16");
            // 
            // menuAppliedResponse
            // 
            this.menuAppliedResponse.Index = 5;
            resources.ApplyResources(this.menuAppliedResponse, "menuAppliedResponse");
            this.menuAppliedResponse.Click += new System.EventHandler(this.menuAppliedResponse_Click);
            // 
            // menuAppliedNotResponse
            // 
            this.menuAppliedNotResponse.Index = 6;
            resources.ApplyResources(this.menuAppliedNotResponse, "menuAppliedNotResponse");
            this.menuAppliedNotResponse.Click += new System.EventHandler(this.menuAppliedNotResponse_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 7;
            resources.ApplyResources(this.menuItem20, "menuItem20");
            // 
            // menuAppliedSelectAll
            // 
            this.menuAppliedSelectAll.Index = 8;
            resources.ApplyResources(this.menuAppliedSelectAll, "menuAppliedSelectAll");
            this.menuAppliedSelectAll.Click += new System.EventHandler(this.menuAppliedSelectAll_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Index = 9;
            resources.ApplyResources(this.menuItem22, "menuItem22");
            // 
            // menuAppliedCut
            // 
            this.menuAppliedCut.Index = 10;
            resources.ApplyResources(this.menuAppliedCut, "menuAppliedCut");
            this.menuAppliedCut.Click += new System.EventHandler(this.menuAppliedCut_Click);
            // 
            // menuAppliedCopy
            // 
            this.menuAppliedCopy.Index = 11;
            resources.ApplyResources(this.menuAppliedCopy, "menuAppliedCopy");
            this.menuAppliedCopy.Click += new System.EventHandler(this.menuAppliedCopy_Click);
            // 
            // menuAppliedPaste
            // 
            this.menuAppliedPaste.Index = 12;
            resources.ApplyResources(this.menuAppliedPaste, "menuAppliedPaste");
            this.menuAppliedPaste.Click += new System.EventHandler(this.menuAppliedPaste_Click);
            // 
            // menuItemResponses
            // 
            this.menuItemResponses.Index = 4;
            this.menuItemResponses.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuResponsesView,
            this.menuItem15,
            this.menuResponsesAdd,
            this.menuResponsesMatrix,
            this.menuItem10,
            this.menuResponsesInsert,
            this.menuResponsesInsertBefore,
            this.menuResponsesReserve,
            this.menuItem8,
            this.menuResponsesReverse,
            this.menuItem23,
            this.menuResponsesSelectAll,
            this.menuResponsesCut,
            this.menuResponsesCopy,
            this.menuResponsesPaste,
            this.menuItem11,
            this.menuItemResponsesPasteText,
            this.menuItem28,
            this.menuItemResponsesMoveUp,
            this.menuItemResponsesMoveDown,
            this.menuItem19,
            this.menuResponsesFirst,
            this.menuResponsesPrevious,
            this.menuResponsesNext,
            this.menuResponsesLast,
            this.menuItem12,
            this.menuResponseZero,
            this.menuItem18});
            resources.ApplyResources(this.menuItemResponses, "menuItemResponses");
            // 
            // menuResponsesView
            // 
            this.menuResponsesView.Index = 0;
            resources.ApplyResources(this.menuResponsesView, "menuResponsesView");
            this.menuResponsesView.Click += new System.EventHandler(this.menuResponsesView_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 1;
            resources.ApplyResources(this.menuItem15, "menuItem15");
            // 
            // menuResponsesAdd
            // 
            this.menuResponsesAdd.Index = 2;
            resources.ApplyResources(this.menuResponsesAdd, "menuResponsesAdd");
            this.menuResponsesAdd.Click += new System.EventHandler(this.menuResponsesAdd_Click);
            // 
            // menuResponsesMatrix
            // 
            this.menuResponsesMatrix.Index = 3;
            resources.ApplyResources(this.menuResponsesMatrix, "menuResponsesMatrix");
            this.menuResponsesMatrix.Click += new System.EventHandler(this.menuResponsesMatrix_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 4;
            resources.ApplyResources(this.menuItem10, "menuItem10");
            // 
            // menuResponsesInsert
            // 
            this.menuResponsesInsert.Index = 5;
            resources.ApplyResources(this.menuResponsesInsert, "menuResponsesInsert");
            this.menuResponsesInsert.Click += new System.EventHandler(this.menuResponsesInsert_Click);
            // 
            // menuResponsesInsertBefore
            // 
            this.menuResponsesInsertBefore.Index = 6;
            resources.ApplyResources(this.menuResponsesInsertBefore, "menuResponsesInsertBefore");
            this.menuResponsesInsertBefore.Click += new System.EventHandler(this.menuResponsesInsertBefore_Click);
            // 
            // menuResponsesReserve
            // 
            this.menuResponsesReserve.Index = 7;
            resources.ApplyResources(this.menuResponsesReserve, "menuResponsesReserve");
            this.menuResponsesReserve.Click += new System.EventHandler(this.menuResponsesReserve_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 8;
            resources.ApplyResources(this.menuItem8, "menuItem8");
            // 
            // menuResponsesReverse
            // 
            this.menuResponsesReverse.Index = 9;
            resources.ApplyResources(this.menuResponsesReverse, "menuResponsesReverse");
            this.menuResponsesReverse.Click += new System.EventHandler(this.menuResponsesReverse_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 10;
            resources.ApplyResources(this.menuItem23, "menuItem23");
            // 
            // menuResponsesSelectAll
            // 
            this.menuResponsesSelectAll.Index = 11;
            resources.ApplyResources(this.menuResponsesSelectAll, "menuResponsesSelectAll");
            this.menuResponsesSelectAll.Click += new System.EventHandler(this.menuResponsesSelectAll_Click);
            // 
            // menuResponsesCut
            // 
            this.menuResponsesCut.Index = 12;
            resources.ApplyResources(this.menuResponsesCut, "menuResponsesCut");
            this.menuResponsesCut.Click += new System.EventHandler(this.menuResponsesCut_Click);
            // 
            // menuResponsesCopy
            // 
            this.menuResponsesCopy.Index = 13;
            resources.ApplyResources(this.menuResponsesCopy, "menuResponsesCopy");
            this.menuResponsesCopy.Click += new System.EventHandler(this.menuResponsesCopy_Click);
            // 
            // menuResponsesPaste
            // 
            this.menuResponsesPaste.Index = 14;
            resources.ApplyResources(this.menuResponsesPaste, "menuResponsesPaste");
            this.menuResponsesPaste.Click += new System.EventHandler(this.menuResponsesPaste_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 15;
            resources.ApplyResources(this.menuItem11, "menuItem11");
            // 
            // menuItemResponsesPasteText
            // 
            this.menuItemResponsesPasteText.Index = 16;
            resources.ApplyResources(this.menuItemResponsesPasteText, "menuItemResponsesPasteText");
            this.menuItemResponsesPasteText.Click += new System.EventHandler(this.menuItemResponsesPasteText_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Index = 17;
            resources.ApplyResources(this.menuItem28, "menuItem28");
            // 
            // menuItemResponsesMoveUp
            // 
            this.menuItemResponsesMoveUp.Index = 18;
            resources.ApplyResources(this.menuItemResponsesMoveUp, "menuItemResponsesMoveUp");
            this.menuItemResponsesMoveUp.Click += new System.EventHandler(this.menuItemResponsesMoveUp_Click);
            // 
            // menuItemResponsesMoveDown
            // 
            this.menuItemResponsesMoveDown.Index = 19;
            resources.ApplyResources(this.menuItemResponsesMoveDown, "menuItemResponsesMoveDown");
            this.menuItemResponsesMoveDown.Click += new System.EventHandler(this.menuItemResponsesMoveDown_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 20;
            resources.ApplyResources(this.menuItem19, "menuItem19");
            // 
            // menuResponsesFirst
            // 
            this.menuResponsesFirst.Index = 21;
            resources.ApplyResources(this.menuResponsesFirst, "menuResponsesFirst");
            this.menuResponsesFirst.Click += new System.EventHandler(this.menuResponsesFirst_Click);
            // 
            // menuResponsesPrevious
            // 
            this.menuResponsesPrevious.Index = 22;
            resources.ApplyResources(this.menuResponsesPrevious, "menuResponsesPrevious");
            this.menuResponsesPrevious.Click += new System.EventHandler(this.menuResponsesPrevious_Click);
            // 
            // menuResponsesNext
            // 
            this.menuResponsesNext.Index = 23;
            resources.ApplyResources(this.menuResponsesNext, "menuResponsesNext");
            this.menuResponsesNext.Click += new System.EventHandler(this.menuResponsesNext_Click);
            // 
            // menuResponsesLast
            // 
            this.menuResponsesLast.Index = 24;
            resources.ApplyResources(this.menuResponsesLast, "menuResponsesLast");
            this.menuResponsesLast.Click += new System.EventHandler(this.menuResponsesLast_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 25;
            resources.ApplyResources(this.menuItem12, "menuItem12");
            // 
            // menuResponseZero
            // 
            this.menuResponseZero.Index = 26;
            resources.ApplyResources(this.menuResponseZero, "menuResponseZero");
            this.menuResponseZero.Click += new System.EventHandler(this.menuResponseZero_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 27;
            resources.ApplyResources(this.menuItem18, "menuItem18");
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 5;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuToolsInputSetting,
            this.menuToolsAnalysisSettings});
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // menuToolsInputSetting
            // 
            this.menuToolsInputSetting.Index = 0;
            resources.ApplyResources(this.menuToolsInputSetting, "menuToolsInputSetting");
            this.menuToolsInputSetting.Click += new System.EventHandler(this.menuToolsInputSetting_Click);
            // 
            // menuToolsAnalysisSettings
            // 
            this.menuToolsAnalysisSettings.Index = 1;
            resources.ApplyResources(this.menuToolsAnalysisSettings, "menuToolsAnalysisSettings");
            this.menuToolsAnalysisSettings.Click += new System.EventHandler(this.menuToolsAnalysisSettings_Click);
            // 
            // FormEntryUpdate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelForQuestion);
            this.Controls.Add(this.panelForFilter);
            this.Controls.Add(this.panelForVariable);
            this.Controls.Add(this.statusBarEntryUpdate);
            this.Controls.Add(this.toolBarEntryUpdate);
            this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Menu = this.mainMenuEntryUpdate;
            this.Name = "FormEntryUpdate";
            this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormEntryUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Order matters here: the title and colour are captured before the first entry changes
        /// them, and the first entry is shown before the project event and resize handlers are
        /// attached.
        /// </summary>
        private void FormEntryUpdate_Load(object sender, EventArgs e)
        {
            // Captured before EntryUpdateEntryChange appends the entry type to Text.
            sDialogOriginal = Text;
            // The designer colour of the question panel becomes the fallback background for all
            // three panels when an entry has no group colour.
            colorNormal = panelForQuestion.BackColor;
            Closing += Closing_Click;

            // Kept in UTC because undo steps carry their own stored time, which EntryUpdateUndo
            // converts with ToLocalTime only for display.
            dtUpdateStarted = DateTime.UtcNow;

            // Load relies on the selection holding at least one item, because the first item is
            // read directly.
            elic = pdMain.Pdp.EntryListInfoSelected.CloneList();
            eui.euib.EliShowing = elic[0];
            // Until a question or variable is shown, new entries are placed after the first
            // selected entry.
            eliLastFixed = eui.euib.EliShowing;

            // Loading the first entry can cause the changed flag to be set because of auto-repairs.
            var changedFlag = eui.euib.ChangedThisEntry;
            // Shows the first entry. The saved flag is then put back, so repairs made while
            // loading do not count as user edits.
            EntryUpdateEntryChange();
            eui.euib.ChangedThisEntry = changedFlag;

            // Removed again in Closing_Click, so the project stops calling into this form once it
            // closes.
            pdMain.Pdp.EhEntryChanged += pdMain_ehEntryChanged;
            panelForFilter.SizeChanged += panelForFilter_SizeChanged;
            panelForQuestion.SizeChanged += panelForQuestion_SizeChanged;
            panelForVariable.SizeChanged += panelForVariable_SizeChanged;

            // The text reader is opened only after the first entry and its panel are on screen.
            if (fromText)
            {
                QuestionTextIn();
            }
        }

        /// <summary>
        /// Runs for every close, including the window's close box. An unsaved entry that fails the
        /// leave check cancels the close, unless a deliberate close has already set
        /// closeInProgress.
        /// </summary>
        private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!closeInProgress && !EntryUpdateCheckOK(false))
            {
                e.Cancel = true;
                return;
            }

            closeInProgress = true;
            // The project event is detached before the owner is activated, so a change made while
            // the owner regains focus is not handled by this closing form.
            pdMain.Pdp.EhEntryChanged -= pdMain_ehEntryChanged;
            if (Owner != null) Owner.Activate();
        }

        /// <summary>
        /// Lets other classes refresh the menu items after they change the entry. The toolbar is
        /// not touched here.
        /// </summary>
        internal void EntryUpdateSetEnables()
        {
            SetMenuEnables();
        }

        // ==============================
        // Update.cs - TOOL RESPONSE Analysis and INPUT
        // ==============================

        // ToolResponseAnalysis tool windows.

        void formTRA_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            // Both handlers are detached before the reference is cleared, so
            // ShowToolResponseAnalysis sees null and opens a new window next time.
            eui.formTRA.Closing -= formTRA_Closing;
            eui.formTRA.ehToolResponseAnalysis -= FormEntryUpdate_ehToolResponseAnalysis;
            eui.formTRA = null;
        }

        // Event handler when the response analysis tool changes.
        internal void FormEntryUpdate_ehToolResponseAnalysis( object sender,
          EventArgsToolResponseAnalysis eatra)
        {
            // Forwards the settings carried by the event to the control for the current entry
            // type.
            ToolResponseAnalysisChanged(eatra.tra);
        }

        // ToolResponseInput tool windows.

        void formTRI_Closing(object sender, System.ComponentModel.CancelEventArgs cae)
        {
            // Same cleanup as for the analysis window, so ShowToolResponseInput builds a new input
            // window on the next request.
            eui.formTRI.Closing -= formTRI_Closing;
            eui.formTRI.ehToolResponseInput -= FormEntryUpdate_ehToolResponseInput;
            eui.formTRI = null;
        }

        // Event handler when the response input tool changes.
        internal void FormEntryUpdate_ehToolResponseInput(object sender, EventArgsToolResponseInput eati)
        {
            // Forwards the new input settings, which only question entries act on.
            ToolResponseInputChanged(eati.tri);
        }

        // ==============================
        // Update.cs - EVENT HANDLERS
        // ==============================

        // Event handler when an entry changes anywhere.
        private void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            // A change raised by this form, or raised while EntryUpdateShowPanel is loading a
            // panel (InEntryShow), only refreshes the enables. Changes from elsewhere reload the
            // entry.
            if (sender != this && !eui.euib.InEntryShow)
            {
                // A null entry in the event means the change was not tied to one entry, so the
                // shown entry is reloaded as a precaution.
                if (ea.entry == null || ea.entry == eui.euib.EntryShowing)
                {
                    // Positions can shift when other code inserts or removes entries, so the
                    // stored position is refreshed before it is used.
                    eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                      eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                    int baseEntry1 = eui.euib.EliShowing.LastKnownBase1;

                    // A position of zero or less means the entry is no longer in the project, so
                    // the dialog reports it and closes rather than show a stale entry.
                    if (baseEntry1 <= 0)
                    {
                        MessageBox.Show(AllTexts.ERR_Entry_Missing + " " + eui.euib.EntryShowing.Name,
                          AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                        return;
                    }

                    // The entry is read again from the project at the found position, so the
                    // display follows the object that now sits there.
                    eui.euib.EliShowing = new EntryListInfo(baseEntry1, pdMain.Pdp.Entries[baseEntry1 - 1]);
                    // The display can indicate a change if loading overwrites things, eg defaults.
                    var changedFlag = eui.euib.ChangedThisEntry;
                    EntryUpdateEntryChange();
                    // The entry counts as changed afterwards if it already was, or if it has a
                    // non-blank name. An unnamed new entry that was never edited can therefore
                    // still be dropped on leaving.
                    if (changedFlag || !String.IsNullOrWhiteSpace(eui.euib.EntryShowing.Name)) eui.euib.ChangedThisEntry = true;
                }
            }
            else
            {
                // Events raised by this form do not reload the panel. Only the undo and redo
                // buttons and the menus are refreshed; the false argument leaves the move buttons
                // as they are.
                if (ea.entry == null || ea.entry == eui.euib.EntryShowing)
                {
                    SetToolbarEnables(false);
                    SetMenuEnables();
                }
            }
        }

        // ==============================
        // Update.cs - MENU EVENT HANDLERS
        // ==============================

        private void menuEntryPrevious_Click(object sender, EventArgs e)
        {
            EntryUpdateLeft();
        }

        private void menuEntryNext_Click(object sender, EventArgs e)
        {
            EntryUpdateRight();
        }

        private void menuEntryBefore_Click(object sender, EventArgs e)
        {
            EntryUpdateUp();
        }

        private void menuEntryAfter_Click(object sender, EventArgs e)
        {
            EntryUpdateDown();
        }

        private void menuEntryClose_Click(object sender, EventArgs e)
        {
            EntryUpdateClose();
        }

        private void menuEditUndo_Click(object sender, EventArgs e)
        {
            // The menu and the toolbar share one undo routine; false selects undo and true selects
            // redo.
            EntryUpdateUndo(false);
        }

        private void menuEditRedo_Click(object sender, EventArgs e)
        {
            EntryUpdateUndo(true);
        }

        private void menuEditCheck_Click(object sender, EventArgs e)
        {
            // With askedFor true the check is run on request: it reports its log or an "empty"
            // message, and the entry stays on view whatever the result.
            EntryUpdateCheckOK(true);
        }

        private void menuNewQuestion_Click(object sender, EventArgs e)
        {
            EntryUpdateAddQuestion();
        }

        private void menuNewFilter_Click(object sender, EventArgs e)
        {
            EntryUpdateAddFilter();
        }

        private void menuNewVariable_Click(object sender, EventArgs e)
        {
            EntryUpdateAddVariable();
        }

        private void menuNewUseText_Click(object sender, EventArgs e)
        {
            // When the entry on view is not a question, a new question is added first, so the text
            // reader has a question to fill.
            if (eui.euib.EntryShowing.EntryType != EntryTypes.Question) 
                EntryUpdateAddQuestion();
            QuestionTextIn();
        }

        private void menuNewDuplicate_Click(object sender, EventArgs e)
        {
            EntryUpdateDuplicateEntry();
        }

        private void menuNewMakeVariable_Click(object sender, EventArgs e)
        {
            EntryUpdateCopyToVariable();
        }

        private void menuNewCount_Click(object sender, EventArgs e)
        {
            // Count and Score share one routine that checks the entry's answer type before
            // building the variable.
            EntryUpdateSpecialToVariable(DefArithTypes.Count);
        }

        private void menuNewScore_Click(object sender, EventArgs e)
        {
            EntryUpdateSpecialToVariable(DefArithTypes.Score);
        }

        private void menuToolsInputSetting_Click(object sender, EventArgs e)
        {
            // The toolbar Input button runs the same routine.
            ShowToolResponseInput();
        }

        private void menuToolsAnalysisSettings_Click(object sender, EventArgs e)
        {
            ShowToolResponseAnalysis();
        }

        private void menuAppliedView_Click(object sender, EventArgs e)
        {
            ShowAppliedTab();
        }

        private void menuAppliedQuestion_Click(object sender, EventArgs e)
        {
            // ShowAppliedTab returns true only for a question or a variable, after it has switched
            // that control to its applied-filter list. The type tests below then choose which
            // control receives the addition.
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.Question);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.Question);
            }
        }

        private void menuAppliedNotQuestion_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.NotQuestion);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.NotQuestion);
            }
        }

        private void menuAppliedResponse_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.Response);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.Response);
            }
        }

        private void menuAppliedNotResponse_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.AddFilterApplication(FiltersAppliedImages.NotResponse);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.AddFilterApplication(FiltersAppliedImages.NotResponse);
            }
        }

        private void menuAppliedSelectAll_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.FilterApplicationSelectAll();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.FilterApplicationSelectAll();
            }
        }

        private void menuAppliedCut_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                // Cut is a copy followed by a delete. The delete runs only when the copy reports
                // success, so nothing is removed if the copy fails.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question
                  && usercontrolQ.FilterApplicationCopy())
                    usercontrolQ.FilterApplicationDelete();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable
                  && usercontrolV.FilterApplicationCopy())
                    usercontrolV.FilterApplicationDelete();
            }
        }

        private void menuAppliedCopy_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.FilterApplicationCopy();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.FilterApplicationCopy();
            }
        }

        private void menuAppliedPaste_Click(object sender, EventArgs e)
        {
            if (ShowAppliedTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.FilterApplicationPaste();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.FilterApplicationPaste();
            }
        }

        /// <summary>
        /// Shared guard for every Applied menu action. It displays the applied list and reports
        /// whether the action may go ahead. A failure while switching is shown to the user and
        /// returns false, so the caller does nothing.
        /// </summary>
        private bool ShowAppliedTab()
        {
            try
            {
                // Applied filters only allowed if showing currently.
                if (eui.euib.EntryShowing != null)
                {
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    {
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.AppliedList, false, true);
                        return true;
                    }
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    {
                        usercontrolV.EntryUpdateShowVariable(EntryParts.AppliedList, false, true);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
            return false;
        }

        private void menuResponsesView_Click(object sender, EventArgs e)
        {
            ShowResponsesTab();
        }

        /// <summary>
        /// Shared guard for every Responses menu action. Like ShowAppliedTab, it returns true only
        /// after a question or variable control has switched to its response list.
        /// </summary>
        private bool ShowResponsesTab()
        {
            try
            {
                // Responses only allowed if showing currently.
                if (eui.euib.EntryShowing != null)
                {
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    {
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.ResponseList, false, true);
                        return true;
                    }
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    {
                        usercontrolV.EntryUpdateShowVariable(EntryParts.ResponseList, false, true);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, 
                  MessageBoxIcon.Error);
            }
            return false;
        }

        private void menuResponsesAdd_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponsesAdd(null);
                // The two controls expose differently named response methods; the variable
                // control's methods carry a V prefix.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponsesAdd();
            }
        }

        private void menuResponsesMatrix_Click(object sender, EventArgs e)
        {
            // Building responses by matrix exists only for variables, matching SetMenuEnables,
            // which turns this item off for questions.
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                usercontrolV.VResponsesAddBy();
        }

        private void menuResponsesInsert_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseInsert(false);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseInsert(false);
            }
        }

        private void menuResponsesInsertBefore_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseInsert(true);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseInsert(true);
            }
        }

        private void menuResponsesReserve_Click(object sender, EventArgs e)
        {
            // Reserve exists only for questions, and Reverse below only for variables.
            // SetMenuEnables disables each item for the other type.
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                usercontrolQ.ResponsesReserve();
        }

        private void menuResponsesReverse_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                usercontrolV.VResponsesReverse();
        }

        private void menuResponsesSelectAll_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseSelectAll();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseSelectAll();
            }
        }

        private void menuResponsesCut_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                // As with the applied list, the delete happens only after a successful copy.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question
                  && usercontrolQ.ResponsesCopy())
                    usercontrolQ.ResponsesDelete();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable
                  && usercontrolV.VResponsesCopy())
                    usercontrolV.VResponsesDelete();
            }
        }

        private void menuResponsesCopy_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponsesCopy();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponsesCopy();
            }
        }

        private void menuResponsesPaste_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponsesPaste(false);
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponsesPaste(false);
            }
        }

        private void menuItemResponsesPasteText_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponsesPasteText();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponsesPasteText();
            }
        }

        private void menuItemResponsesMoveUp_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseMoveUp();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseMoveUp();
            }
        }

        private void menuItemResponsesMoveDown_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseMoveDown();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseMoveDown();
            }
        }

        private void menuResponsesFirst_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseFirst();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseFirst();
            }
        }

        private void menuResponsesPrevious_Click(object sender, EventArgs e)
        {
            // Previous and next go through the internal MoveResponse methods, which other classes
            // can also call.
            if (ShowResponsesTab()) MoveResponsePrevious();
        }

        private void menuResponsesNext_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab()) MoveResponseNext();
        }

        private void menuResponsesLast_Click(object sender, EventArgs e)
        {
            if (ShowResponsesTab())
            {
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    usercontrolQ.ResponseLast();
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    usercontrolV.VResponseLast();
            }
        }

        // Tick or untick the menu item.
        private void menuResponseZero_Click(object sender, EventArgs e)
        {
            // The tick is flipped before the type test. When a question is next shown,
            // EntryUpdateEntryChange sets the tick again from that question's ZeroStart.
            menuResponseZero.Checked = !menuResponseZero.Checked;
            if (ShowResponsesTab() && eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                usercontrolQ.ResponsesStartAtZero(menuResponseZero.Checked);
        }

        // ==============================
        // Update.cs - TOOLBAR EVENT HANDLER
        // ==============================

        private void toolBarEntryUpdate_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Buttons are matched by reference against the fields. Separators match no branch, so
            // clicks on them do nothing.
            if (e.Button == toolBarButtonLeft)
            {
                EntryUpdateLeft();
            }
            else if (e.Button == toolBarButtonRight)
            {
                EntryUpdateRight();
            }
            else if (e.Button == toolBarButtonUp)
            {
                EntryUpdateUp();
            }
            else if (e.Button == toolBarButtonDown)
            {
                EntryUpdateDown();
            }
            else if (e.Button == toolBarButtonUndo)
            {
                EntryUpdateUndo(false);
            }
            else if (e.Button == toolBarButtonRedo)
            {
                EntryUpdateUndo(true);
            }
            else if (e.Button == toolBarButtonCheck)
            {
                EntryUpdateCheckOK(true);
            }
            else if (e.Button == toolBarButtonQuestion)
            {
                EntryUpdateAddQuestion();
            }
            else if (e.Button == toolBarButtonFilter)
            {
                EntryUpdateAddFilter();
            }
            else if (e.Button == toolBarButtonVariable)
            {
                EntryUpdateAddVariable();
            }
            else if (e.Button == toolBarButtonInput)
            {
                ShowToolResponseInput();
            }
            else if (e.Button == toolBarButtonAnalysis)
            {
                ShowToolResponseAnalysis();
            }
        }

        // ==============================
        // Update.cs - PANEL EVENT HANDLERS
        // ==============================

        private void panelForFilter_SizeChanged(object sender, EventArgs e)
        {
            // Each panel resize re-fits its hosted control; the Size methods do nothing while the
            // control has not been created.
            UCFilterSize();
        }

        private void panelForQuestion_SizeChanged(object sender, EventArgs e)
        {
            UCQuestionSize();
        }

        private void panelForVariable_SizeChanged(object sender, EventArgs e)
        {
            UCVariableSize();
        }

        // ==============================
        // Update.cs - ENTRY SHOWING
        // ==============================

        // When moving to a new entry, get its details.
        private void EntryUpdateEntryChange()
        {
            // Clearing the flag here means every caller that wants the new entry marked as changed
            // must set it again after this call, as the duplicate and convert routines do.
            eui.euib.ChangedThisEntry = false;

            // Do not assume the entries are the same from the EntryListInfo, get the true one.
            eui.euib.EntryShowing = eui.euib.EliShowing.EntryGet;
            // All per-entry cached values are cleared, so nothing from the previous entry survives
            // into the next one. The branches below then set only the fields that suit the new
            // entry's type.
            eui.euib.QeShowing = null;
            eui.euib.VeShowing = null;
            eui.euib.FilterIsEntry = false;
            eui.euib.FilterIsResponse = false;
            eui.euib.ResponseActive = null;
            eui.euib.DefinitionText = null;
            eui.euib.Dac = null;
            eui.euib.Dtc = null;

            entryIsOnList = false;
            try
            {
                // Only questions and variables update eliLastFixed, so new questions and variables
                // are placed after the last one of those that was viewed.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                { // This sets the current Q info used elsewhere in this file.
                    eui.euib.QeShowing = (QuestionEntry)eui.euib.EntryShowing;
                    eliLastFixed = eui.euib.EliShowing;
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question;
                    // The Responses zero-start tick follows the question's own setting each time a
                    // question is shown.
                    menuResponseZero.Checked = eui.euib.QeShowing.ZeroStart;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    eui.euib.VeShowing = (VariableEntry)eui.euib.EntryShowing;
                    eliLastFixed = eui.euib.EliShowing;
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable;
                    // Variables use the filter definition in response mode, filter entries in
                    // entry mode. The other flag stays false from the reset above.
                    eui.euib.FilterIsResponse = true;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    Text = sDialogOriginal + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter;
                    eui.euib.FilterIsEntry = true;
                }
                else // Anything else, eg Block Filter.
                {
                    Text = sDialogOriginal;
                }

                // The entry is looked for by object reference. For example, with elic holding A,
                // B, C and C on view, listInfoBase1 becomes 3. If it is not found, entryIsOnList
                // stays false and listInfoBase1 keeps its previous value.
                int entryPosBase1 = 0;
                foreach (EntryListInfo eli in elic)
                {
                    entryPosBase1++;
                    if (eli.EntryGet == eui.euib.EntryShowing)
                    {
                        entryIsOnList = true;
                        listInfoBase1 = entryPosBase1;
                        break;
                    }
                }

                // The status and the panel come first, because EntryUpdateShowPanel creates the
                // user control that the type-specific code below fills.
                EntryUpdateShowStatus();
                EntryUpdateShowPanel();

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // The analysis window is cleared first; QuestionToolResponseAnalysisSet below
                    // fills it again for this question.
                    ToolResponseAnalysisClear();
                    try
                    {
                        // Always deselect when switching to another QuestionEntry.
                        // Always select and show the first.
                        usercontrolQ.ClearResponsesSelected(false);
                        usercontrolQ.EntryUpdateShowQuestion(EntryParts.None, true, true);
                        // A new entry opens on the first tab with the focus in its name, ready for
                        // the required name.
                        if (eui.euib.NewThisEntry)
                        {
                            usercontrolQ.tabControlQuestion.SelectedIndex = 0;
                            usercontrolQ.SetFocusToName();
                        }
                        // This sets the relevant tool to display if present.
                        usercontrolQ.QuestionToolResponseAnalysisSet();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message,
                          AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    ToolResponseAnalysisClear();
                    try
                    {
                        var fe = (FilterEntry)eui.euib.EntryShowing;
                        // The filter's definition and text are put into euib before the filter
                        // control reads them for display.
                        eui.euib.Dtc = fe.dtc.Clone();
                        eui.euib.DefinitionText = fe.Text;
                        usercontrolFE.EntryUpdateShowFilterEntry(EntryParts.None, true, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message,
                          AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    try
                    {
                        // Always deselect when switching to another VariableEntry.
                        // Always select and show the first.
                        usercontrolV.ClearVResponsesSelected(false);
                        usercontrolV.EntryUpdateShowVariable(EntryParts.None, true, true);
                        if (eui.euib.NewThisEntry)
                        {
                            usercontrolV.tabControlVariable.SelectedIndex = 0;
                            usercontrolV.SetFocusToName();
                        }
                        // This sets the relevant tool to display if present.
                        usercontrolV.VariableToolResponseAnalysisSet();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message,
                          AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Variable,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else // Any other type, eg block filter.
                {
                    ToolResponseAnalysisClear();
                }

                // True recomputes the move buttons as well, since the position in elic and in the
                // project may have changed.
                SetToolbarEnables(true);
                SetMenuEnables();
          }
          catch (Exception ex)
          {
                // Stops repeatedly occurring messages in EntryUpdateShowStatus.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text
                  + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
      }

      /// <summary>
      /// Submenu items are set only under an enabled top menu. When the top menu is disabled its
      /// items cannot be reached, so their old states do not matter.
      /// </summary>
      private void SetMenuEnables()
      {
          try
          {
                if (eui.euib.EntryShowing == null)
                {
                    menuItemApplied.Enabled = false;
                    menuItemResponses.Enabled = false;
                }
                else
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    menuItemApplied.Enabled = true;
                    menuAppliedView.Enabled = true;
                    menuAppliedQuestion.Enabled = true;
                    menuAppliedNotQuestion.Enabled = true;
                    // Response-based applied filters are offered for a question only when it has a
                    // response list.
                    menuAppliedResponse.Enabled = eui.euib.EntryShowing.HasResponseFromList;
                    menuAppliedNotResponse.Enabled = eui.euib.EntryShowing.HasResponseFromList;
                    menuAppliedSelectAll.Enabled = true;
                    menuAppliedCut.Enabled = true;
                    menuAppliedCopy.Enabled = true;
                    menuAppliedPaste.Enabled = true;
                    if (eui.euib.EntryShowing.HasResponseFromList)
                    {
                        menuItemResponses.Enabled = true;
                        menuResponsesView.Enabled = true;
                        menuResponsesAdd.Enabled = true;
                        // Matrix and Reverse are variable-only actions; Reserve is question-only.
                        menuResponsesMatrix.Enabled = false;
                        menuResponsesInsert.Enabled = true;
                        menuResponsesInsertBefore.Enabled = true;
                        menuResponsesReserve.Enabled = true;
                        menuResponsesReverse.Enabled = false;
                        menuResponsesSelectAll.Enabled = true;
                        menuResponsesCut.Enabled = true;
                        menuResponsesCopy.Enabled = true;
                        menuResponsesPaste.Enabled = true;
                        menuResponsesFirst.Enabled = true;
                        menuResponsesPrevious.Enabled = true;
                        menuResponsesNext.Enabled = true;
                        menuResponsesLast.Enabled = true;
                    }
                    else
                    {
                        menuItemResponses.Enabled = false;
                    }
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    menuItemApplied.Enabled = true;
                    menuAppliedView.Enabled = true;
                    menuAppliedQuestion.Enabled = true;
                    menuAppliedNotQuestion.Enabled = true;
                    // Variables never offer response-based applied filters.
                    menuAppliedResponse.Enabled = false;
                    menuAppliedNotResponse.Enabled = false;
                    menuAppliedSelectAll.Enabled = true;
                    menuAppliedCut.Enabled = true;
                    menuAppliedCopy.Enabled = true;
                    menuAppliedPaste.Enabled = true;
                    if (eui.euib.EntryShowing.HasResponseFromList)
                    {
                        menuItemResponses.Enabled = true;
                        menuResponsesView.Enabled = true;
                        menuResponsesAdd.Enabled = true;
                        menuResponsesMatrix.Enabled = true;
                        menuResponsesInsert.Enabled = true;
                        menuResponsesInsertBefore.Enabled = true;
                        menuResponsesReserve.Enabled = false;
                        menuResponsesReverse.Enabled = true;
                        menuResponsesSelectAll.Enabled = true;
                        menuResponsesCut.Enabled = true;
                        menuResponsesCopy.Enabled = true;
                        menuResponsesPaste.Enabled = true;
                        menuResponsesFirst.Enabled = true;
                        menuResponsesPrevious.Enabled = true;
                        menuResponsesNext.Enabled = true;
                        menuResponsesLast.Enabled = true;
                    }
                    else
                    {
                        menuItemResponses.Enabled = false;
                    }
                }
                else
                {
                    menuItemApplied.Enabled = false;
                    menuItemResponses.Enabled = false;
                }

                // These items are only switched off here, and nothing in this form switches them
                // back on.
                if (eui.euib.ForbidMoveEntries)
                {
                    menuEntryPrevious.Enabled = false;
                    menuEntryNext.Enabled = false;
                    menuEntryBefore.Enabled = false;
                    menuEntryAfter.Enabled = false;
                }

                // The same rule applies to the New menu: this method only disables its items.
                if (eui.euib.ForbidNewEntries)
                {
                    menuNewUseText.Enabled = false;
                    menuNewQuestion.Enabled = false;
                    menuNewUseText.Enabled = false;
                    menuNewFilter.Enabled = false;
                    menuNewVariable.Enabled = false;
                    menuNewDuplicate.Enabled = false;
                    menuNewMakeVariable.Enabled = false;
                    menuNewCount.Enabled = false;
                    menuNewScore.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
            }
        }

        // Set or update the toolbar enables to allow or disallow buttons.
        private void SetToolbarEnables(bool MoveEntry)
        {
            // MoveEntry false leaves the four move buttons as they were and refreshes only undo,
            // redo and the forbid flags.
            try
            {
                if (MoveEntry)
                {
                    // Left is enabled when the entry is off the list (Left then returns to the
                    // last list position) or sits after the first item. For example, with 3 items
                    // and position 1, Left is off and Right is on.
                    toolBarButtonLeft.Enabled = (elic.Count > 0) &&
                      (! entryIsOnList || listInfoBase1 > 1);
                    toolBarButtonRight.Enabled = (elic.Count > 0) &&
                      (! entryIsOnList || listInfoBase1 < elic.Count);
                    if (eui.euib.EliShowing != null)
                    {
                        // Up and down follow the project position, not elic. At position 1 of 10,
                        // Up is off and Down is on.
                        eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                          eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                        toolBarButtonUp.Enabled = eui.euib.EliShowing.LastKnownBase1 > 1;
                        toolBarButtonDown.Enabled = eui.euib.EliShowing.LastKnownBase1 < 
                          pdMain.Pdp.Entries.Count;
                    }
                }

                if (eui.euib.EntryShowing != null)
                {
                    // Undo and redo availability comes from the entry's own history.
                    toolBarButtonUndo.Enabled = eui.euib.EntryShowing.UndoAvailable();
                    toolBarButtonRedo.Enabled = eui.euib.EntryShowing.RedoAvailable();
                }

                // The forbid flags are applied last, so they override whatever the calculations
                // above enabled.
                if (eui.euib.ForbidMoveEntries)
                {
                    toolBarButtonLeft.Enabled = false;
                    toolBarButtonRight.Enabled = false;
                    toolBarButtonUp.Enabled = false;
                    toolBarButtonDown.Enabled = false;
                }

                if (eui.euib.ForbidNewEntries)
                {
                    toolBarButtonQuestion.Enabled = false;
                    toolBarButtonFilter.Enabled = false;
                    toolBarButtonVariable.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text
                  + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Clicking on the Close menu here or the OK button.
        private void EntryUpdateClose()
        {
            // A failed check leaves the dialog open. On success the flag makes Closing_Click skip
            // a second check.
            if (! closeInProgress && ! EntryUpdateCheckOK(false))
                return;
            closeInProgress = true;
            Close();
        }

        // Clicking on the Left/Previous menu here or the left arrow button.
        private void EntryUpdateLeft()
        {
            // && binds tighter than ||, so the test reads: list empty, or (on the list and already
            // first).
            if (elic.Count == 0 || entryIsOnList && listInfoBase1 <= 1)
                return;
            // The check may refuse the move, or it may delete an untouched new entry before the
            // move goes ahead.
            if (!EntryUpdateCheckOK(false))
                return;

            // The position is decreased only when the entry is on the list. Off the list,
            // listInfoBase1 still holds the last list position, so Left shows that list item
            // again.
            if (entryIsOnList && listInfoBase1 > 1) listInfoBase1--;
            eui.euib.NewThisEntry = false;
            eui.euib.EliShowing = elic[listInfoBase1 - 1];
            EntryUpdateEntryChange();
        }

        // Clicking on the Right/Next menu here or the right arrow button.
        private void EntryUpdateRight()
        {
            // Mirror of EntryUpdateLeft for the end of the list. An entry off the list moves to
            // the last list position it held.
            if (elic.Count == 0 || entryIsOnList && listInfoBase1 >= elic.Count)
                return;
            if (!EntryUpdateCheckOK(false))
                return;

            if (entryIsOnList && listInfoBase1 < elic.Count) listInfoBase1++;
            eui.euib.NewThisEntry = false;
            eui.euib.EliShowing = elic[listInfoBase1 - 1];
            EntryUpdateEntryChange();
        }

        // Clicking on the Down button to move the same entry down the whole project list.
        // The list index should not change.
        private void EntryUpdateDown()
        {
            // Down walks the project list and replaces EliShowing with a fresh item, leaving elic
            // and listInfoBase1 unchanged.
            eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
              eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
            int nextPosBase1 = eui.euib.EliShowing.LastKnownBase1 + 1;
            // Already at the last project entry.
            if (nextPosBase1 > pdMain.Pdp.Entries.Count) return;
            // Worked example: an untouched new entry at 5 of 10 gives 6; the check deletes entry
            // 5, the count drops to 9, and the entry that was at 6 is now at 5, so 5 is shown.
            int countBeforeCheck = pdMain.Pdp.Entries.Count;
            if (! EntryUpdateCheckOK(false)) return;
            // The check may remove an untouched new entry, which moves the later entries up by one.
            if (pdMain.Pdp.Entries.Count < countBeforeCheck) nextPosBase1--;

            eui.euib.NewThisEntry = false;
            Entry entry = pdMain.Pdp.Entries[nextPosBase1 - 1];
            eui.euib.EliShowing = new EntryListInfo(nextPosBase1, entry);
            EntryUpdateEntryChange();
        }

        // Clicking on the Up button to move the same entry up the whole project list.
        // The list index should not change.
        private void EntryUpdateUp()
        {
            eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
              eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
            // No count adjustment is needed here. Removing the entry at position p does not shift
            // the entries before it, so position p - 1 is still valid.
            int nextPosBase1 = eui.euib.EliShowing.LastKnownBase1 - 1;
            if (nextPosBase1 <= 0) return;
            if (! EntryUpdateCheckOK(false)) return;

            eui.euib.NewThisEntry = false;
            Entry entry = pdMain.Pdp.Entries[nextPosBase1 - 1];
            eui.euib.EliShowing = new EntryListInfo(nextPosBase1, entry);
            EntryUpdateEntryChange();
        }

        // Check the entry being shown before leaving it or when asked for.
        // When askedFor is false, reject an empty name and return true if all is OK.
        private bool EntryUpdateCheckOK(bool askedFor)
        {
            // Returns true when the user may leave the entry. askedFor true means the user asked
            // for a check: it then skips the leave-only steps, and it shows the log in a separate
            // window, or says the log is empty.
            try
            {
                // With nothing on view there is nothing to check.
                if (eui.euib.EntryShowing == null) return true;
                // An existing entry that was not changed is left without running any checks.
                if (! askedFor && ! eui.euib.ChangedThisEntry && ! eui.euib.NewThisEntry) return true;

                // Delete a new entry that has been left alone.
                if (! askedFor && ! eui.euib.ChangedThisEntry && eui.euib.NewThisEntry)
                {
                    // The shown fields are cleared before the removal, so later code does not act
                    // on the deleted entry.
                    eui.euib.EntryShowing = null;
                    eui.euib.QeShowing = null;
                    eui.euib.VeShowing = null;
                    eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                      eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                    int entryPos2 = eui.euib.EliShowing.LastKnownBase1;
                    try
                    {
                        // The position is looked up again before removal. The pre-decrement
                        // removes the list item at the zero-based index: for example,
                        // listInfoBase1 3 removes index 2 and leaves listInfoBase1 at 2. Failures
                        // in either removal are ignored.
                        if (entryPos2 > 0) pdMain.Pdp.RemoveEntryBase1(entryPos2);
                        if (entryIsOnList) elic.RemoveAt(--listInfoBase1);
                    }
                    catch
                    {
                    }

                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                    // With no entries left the dialog closes itself. closeInProgress stops
                    // Closing_Click from checking again.
                    if (pdMain.Pdp.Entries.Count <= 0)
                    {
                        closeInProgress = true;
                        Close();
                    }
                    return true;
                }

                // Check whether the mandatory fields are filled.
                if (!askedFor)
                {
                    // Only questions, filters and variables need a name, and only when the user is
                    // leaving.
                    if (eui.euib.EntryShowing.EntryType == EntryTypes.Question ||
                      eui.euib.EntryShowing.EntryType == EntryTypes.Filter ||
                      eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                    {
                        if (eui.euib.EntryShowing.Name == null || eui.euib.EntryShowing.Name.Trim() == "")
                        {
                            MessageBox.Show(AllTexts.ERR_Name_Missing,
                              AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                                usercontrolQ.SetFocusToName();
                            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                                usercontrolFE.SetFocusToName();
                            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                                usercontrolV.SetFocusToName();
                            // An unnamed new entry can be deleted at the user's choice. Answering
                            // No keeps the user on it by returning false.
                            if (eui.euib.NewThisEntry)
                            {
                                if (MessageBox.Show(AllTexts.QUE_Delete_New,
                                  AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Question) != DialogResult.Yes)
                                    return false;
                                eui.euib.EntryShowing = null;
                                eui.euib.QeShowing = null;
                                eui.euib.VeShowing = null;
                                eui.euib.EliShowing.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                                  eui.euib.EliShowing.EntryGet, eui.euib.EliShowing.LastKnownBase1);
                                int entryPos = eui.euib.EliShowing.LastKnownBase1;
                                try
                                {
                                    if (entryPos > 0) pdMain.Pdp.RemoveEntryBase1(entryPos);
                                    if (entryIsOnList) elic.RemoveAt(--listInfoBase1);
                                } catch { }
                                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                                if (pdMain.Pdp.Entries.Count <= 0)
                                {
                                    closeInProgress = true;
                                    Close();
                                    return true;
                                }
                                // After the deletion, the project entry just before the removed
                                // one is shown. For example, removed at 4 shows 3; removed at 1
                                // shows the entry that moved into position 1.
                                int nextPos = entryPos - 1;
                                if (nextPos <= 0) nextPos = 1;
                                eui.euib.NewThisEntry = false;
                                Entry entry = pdMain.Pdp.Entries[nextPos - 1];
                                eui.euib.EliShowing = new EntryListInfo(nextPos, entry);
                                EntryUpdateEntryChange();
                                return true;
                            }
                            else
                            {
                                // An existing entry with a blank name may still be left once the
                                // message has been shown.
                                return true;
                            }
                        }
                    }
                }

                // Do and display the log if wanted.
                var log = new EntryLog(AllTexts.INF_Log_Inspect, eui.euib.EntryShowing.Name);

                // When a new question uses a weights field without individual locations, set the repeats to 10.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question && eui.euib.NewThisEntry)
                {
                    // Runs only for a new question. When automatic data locations are off and no
                    // width was set, the question gets its default width.
                    if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Off
                      && eui.euib.QeShowing.DataWidth == 0)
                    { // When data location treatment is off, set the default width.
                        eui.euib.QeShowing.SetDefaultWidth();
                    }

                    // The added repeats are written to the log, with the entry position and name,
                    // so the user sees them among the results.
                    if (eui.euib.QeShowing.AnswerType == AnswerType.Weights
                      && !eui.euib.QeShowing.IndividualLocations
                      && eui.euib.QeShowing.DataRepeats == 0)
                    {
                        eui.euib.QeShowing.DataRepeats = 10;
                        log.AddInformation(eui.euib.EliShowing.LastKnownBase1,
                          eui.euib.QeShowing.Name, eui.euib.QeShowing.DataRepeats.ToString(),
                          AllTexts.INF_Entry_SetRepeats);
                    }
                }

                // Before checking, move the automatic data locations of related entries around.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                    pdMain.Pdp.EntryLocsReset(eui.euib.EntryShowing, eui.euib.EliShowing.LastKnownBase1);

                // Check the definition for proper entry and response numbers before saving.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // A faulty filter or variable definition keeps the user on the entry, because
                    // false blocks the move or close.
                    if (usercontrolFE.IsDefinitionFaulty(false)) return false;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable &&
                  usercontrolV.IsDefinitionFaulty(false))
                {
                    return false;
                }

                // Remove attributes that do not apply to the answer type, and resize certain others.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // Clears the repeat and move-on-full settings that do not apply to the answer
                    // type, and fixes the data width for the two time types (8 and 6). Answer
                    // types not listed keep their settings.
                    switch (eui.euib.QeShowing.AnswerType)
                    {
                        case AnswerType.Date:
                            eui.euib.QeShowing.DataRepeats = 0;
                            eui.euib.QeShowing.MoveOnFull = false;
                            break;
                        case AnswerType.Weights:
                            eui.euib.QeShowing.MoveOnFull = false;
                            break;
                        case AnswerType.NumberReal:
                            eui.euib.QeShowing.DataRepeats = 0;
                            eui.euib.QeShowing.MoveOnFull = false;
                            break;
                        case AnswerType.Text:
                            eui.euib.QeShowing.DataRepeats = 0;
                            break;
                        case AnswerType.Time6:
                            eui.euib.QeShowing.DataWidth = 8;
                            eui.euib.QeShowing.DataRepeats = 0;
                            break;
                        case AnswerType.Time4:
                            eui.euib.QeShowing.DataWidth = 6;
                            eui.euib.QeShowing.DataRepeats = 0;
                            break;
                        case AnswerType.YearCE:
                            eui.euib.QeShowing.DataRepeats = 0;
                            break;
                        case AnswerType.YearMonthCE:
                            eui.euib.QeShowing.DataRepeats = 0;
                            eui.euib.QeShowing.DataWidth = 0;
                            eui.euib.QeShowing.MoveOnFull = false;
                            break;
                    }
                    // The project is told about the question change only when the user is leaving
                    // it, not during a requested check.
                    if (! askedFor)
                        CompanionTools.EntryHasBeenChanged(pdMain, this, eui.euib.QeShowing);
                }

                // Place the filter entry at its proper position in the project list.
                if (! askedFor && eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    // A filter is moved to the position the entry list prescribes for it.
                    // EliShowing is rebuilt, so the checks below use the new position.
                    int posBase1 = pdMain.Pdp.Entries.EntryPositionFilterBase1(
                      (FilterEntry)eui.euib.EntryShowing);
                    eui.euib.EliShowing = new EntryListInfo(posBase1, eui.euib.EntryShowing);
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);
                }

                // Check the entry and put back what it needs.
                CheckEntryClass.CheckBuildEntry(false, log, pdMain.Pdp,
                  CheckEntryClass.CheckDefDoWhat.CheckAndPut, eui.euib.EliShowing.LastKnownBase1,
                  eui.euib.EntryShowing, pdMain.Pdp);

                // Data locations are extended and checked only when data location treatment is not
                // Off. The project is marked as changed only if the extension reports that it
                // changed something.
                if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.Off)
                {
                    if (CompanionTools.DataLocationsExtend(log, pdMain, false))
                        CompanionTools.ProjectHasBeenChanged(pdMain, this);
                    CheckEntryClass.CheckDataLocationsForEntry(log, pdMain.Pdp,
                      eui.euib.EliShowing.LastKnownBase1, eui.euib.EntryShowing);
                }

                // When leaving, the log is shown modally, and any result other than OK keeps the
                // user on the entry. A requested check shows it in an owned, non-modal window
                // instead.
                if (log.HasContents)
                {
                    if (!askedFor)
                    {
                        var flog = new FormLog(mainClass, log, AllTexts.QUE_Entry_Leave);
                        if (flog.ShowDialog() != DialogResult.OK)
                            return false;
                    }
                    else
                    {
                        var floga = new FormLog(mainClass, log, null);
                        AddOwnedForm(floga);
                        floga.Show();
                    }
                }
                else if (askedFor)
                {
                    MessageBox.Show(AllTexts.INF_Log_Empty,
                      AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text +
                  AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // An exception is reported and true is still returned, so the move or close goes ahead
            // after the error.
            return true;
        }

        // Show the name and text content of the entry being edited when the panels hide them.
        private void EntryUpdateShowStatus()
        {
            // Fills the three status bar panels: the project position, the name, and the entry
            // text formatted by TextToDisplay.
            try
            {
                if (eui.euib.EntryShowing == null)
                {
                    statusBarPanelNumber.Text = null;
                    statusBarPanelName.Text = null;
                    statusBarPanelText.Text = null;
                }
                else
                {
                    // The position shown is the stored LastKnownBase1; it is not looked up again
                    // here.
                    statusBarPanelNumber.Text = eui.euib.EliShowing.LastKnownBase1.ToString();
                    // Writes through eui, which refers to the same panel object that the
                    // constructor stored.
                    eui.statusBarPanelName.Text = eui.euib.EntryShowing.Name;
                    statusBarPanelText.Text = CompanionTools.TextToDisplay(eui.euib.EntryShowing.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text
                  + AllTexts.INF_Entry_Display, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Show and position the correct tab panel depending on the entry type.
        private void EntryUpdateShowPanel()
        {
            // While InEntryShow is true, pdMain_ehEntryChanged only refreshes enables, so events
            // raised while a control loads do not start a reload. The flag is cleared at the end
            // of the method.
            eui.euib.InEntryShow = true;
            try
            {
                if (eui.euib.EntryShowing == null)
                {
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                    return;
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                    // The panel is reset to the normal colour before UCQuestionCreate applies any
                    // group colour.
                    panelForQuestion.BackColor = colorNormal;
                    panelForQuestion.Show();
                    UCQuestionCreate();
                    usercontrolQ.Show();
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    panelForQuestion.Hide();
                    panelForVariable.Hide();
                    panelForFilter.BackColor = colorNormal;
                    panelForFilter.Show();
                    UCFilterCreate();
                    usercontrolFE.Show();
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    panelForVariable.BackColor = colorNormal;
                    panelForVariable.Show();
                    UCVariableCreate();
                    usercontrolV.Show();
                }
                else
                {
                    // Entry types without an editor, such as block filters, show no panel at all.
                    panelForQuestion.Hide();
                    panelForFilter.Hide();
                    panelForVariable.Hide();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + 
                  AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Display, 
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            eui.euib.InEntryShow = false;
        }

        // Clicking on the Undo or Redo menu or button here.
        private void EntryUpdateUndo(bool isRedo)
        {
            // The redo or undo step is only peeked at first to find the entry part it affects.
            // When that part's tab is not on view, or the affected response could be selected,
            // this press only moves the display and returns. The step itself is applied on a later
            // press.
            bool showPanel = true;           // Will a change of tab make it unnecessary to also show the panel ?
            UpdateDetails pu = null;

            try
            {
                if (eui.euib.EntryShowing == null) return;

                if (isRedo)
                    pu = eui.euib.EntryShowing.RedoPeek();
                else
                    pu = eui.euib.EntryShowing.UndoPeek();

                // No step, or a step tied to no entry part, is reported to the user and nothing is
                // applied.
                if (pu == null || pu.EntryPart == EntryParts.None)
                {
                    if (isRedo)
                    {
                        MessageBox.Show(AllTexts.ERR_Redo_None, 
                          AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(AllTexts.ERR_Undo_None, 
                          AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return;
                }

                // Switch to another tab ?
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // The tab holding the affected part is compared with the last tab the control
                    // recorded. A different tab is selected, and this press ends after the switch.
                    int tabCurrent = usercontrolQ.TabsQuestionWhichTab(pu.EntryPart);
                    if (tabCurrent != usercontrolQ.tabIndexQuestionLast)
                    {
                        usercontrolQ.tabControlQuestion.SelectedIndex = tabCurrent;
                        usercontrolQ.tabIndexQuestionLast = tabCurrent;
                        showPanel = false;
                    }

                    // Select the particular response.
                    if (Entry.EntryPartIsResponseOne(pu.EntryPart))
                    {
                        var soq = (ResponseOne)pu.AsObject;
                        if (usercontrolQ.MoveToResponse((QuestionResponse)soq.ResponseReal))
                        {
                            EntryUpdateShowStatus();
                            usercontrolQ.EntryUpdateShowQuestion(pu.EntryPart, true, true);
                            showPanel = false;
                        }
                    }
                }

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    int tabCurrent = usercontrolV.TabsVariableWhichTab(pu.EntryPart);
                    if (tabCurrent != usercontrolV.tabIndexVariableLast)
                    {
                        usercontrolV.tabControlVariable.SelectedIndex = tabCurrent;
                        usercontrolV.tabIndexVariableLast = tabCurrent;
                        showPanel = false;
                    }

                    // Select the particular response.
                    if (Entry.EntryPartIsResponseOne(pu.EntryPart))
                    {
                        var res = (ResponseOne)pu.AsObject;
                        if (usercontrolV.MoveToVResponse((VariableResponse)res.ResponseReal))
                        {
                            EntryUpdateShowStatus();
                            usercontrolV.EntryUpdateShowVariable(pu.EntryPart, true, true);
                            showPanel = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached only when the display already showed the affected part, so the step is
            // applied below.
            if (!showPanel) return;

            // Show the target panel as the tab may not have changed.
            try
            {
                // Undoing a step stored before this dialog opened needs a Yes from the user. Redo
                // is not asked about.
                if (! isRedo && pu.DateTimeStored < dtUpdateStarted)
                {
                    if (MessageBox.Show(AllTexts.QUE_Undo_Date + " " + 
                      pu.DateTimeStored.ToLocalTime().ToString() + " " + AllTexts.QUE_Ask_Proceed,
                      AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                      DialogResult.Yes)
                        return;
                }

                // The project applies the step and returns the part it actually changed, which
                // drives the refresh below.
                EntryParts partAffected = EntryParts.None;
                if (isRedo) {
                    partAffected = pdMain.Pdp.Redo(eui.euib.EntryShowing);
                } else {
                    partAffected = pdMain.Pdp.Undo(eui.euib.EntryShowing);
                }

                EntryUpdateShowStatus();

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    usercontrolFE.EntryUpdateUndoFilterEntry(partAffected);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    // A change to the response list clears and re-reads the selection. A change to
                    // a single response selects that response's row, after checking its index
                    // against the list bounds.
                    if (partAffected == EntryParts.ResponseList)
                    { // Selecting responses or other actions can cause this.
                        usercontrolQ.ClearResponsesSelected(true);
                        usercontrolQ.GetResponsesSelected(false, false);
                    }
                    else if (Entry.EntryPartIsResponseOne(partAffected))
                    { // Selecting displays the response.
                        usercontrolQ.ClearResponsesSelected(true);
                        int indexChg = eui.euib.QeShowing.ResponseFindIndexOf(
                          eui.euib.QeShowing.ResponseThatChanged);
                        if (indexChg >= 0 && indexChg < eui.euib.QeShowing.ResponseList.Count)
                        {
                            usercontrolQ.listViewQuestionResponsesFull.Items[indexChg].Selected = true;
                        }
                        usercontrolQ.GetResponsesSelected(true, true);
                    }

                    // Ignore these.
                    if (partAffected == EntryParts.AppliedEntry)
                        partAffected = EntryParts.None;

                    // Display other question aspects.
                    usercontrolQ.EntryUpdateShowQuestion(partAffected, true, true);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    if (partAffected == EntryParts.ResponseList)
                    {
                        usercontrolV.ClearVResponsesSelected(true);
                        usercontrolV.GetVResponsesSelected(false, false, false);
                    }
                    else if (Entry.EntryPartIsResponseOne(partAffected))
                    {
                        usercontrolV.ClearVResponsesSelected(true);
                        int indexChg = eui.euib.VeShowing.ResponseFindIndexOf(
                          eui.euib.VeShowing.ResponseThatChanged);
                        if (indexChg >= 0 && indexChg < eui.euib.VeShowing.ResponseList.Count)
                        {
                            usercontrolV.listViewVariableResponsesFull.Items[indexChg].Selected = true;
                        }
                        usercontrolV.GetVResponsesSelected(true, true, true);
                    }

                    // An applied-entry part needs no separate display, so it is treated as None
                    // before the control refreshes.
                    if (partAffected == EntryParts.AppliedEntry)
                        partAffected = EntryParts.None;

                    usercontrolV.EntryUpdateUndoVariable(partAffected);
                }
                // False refreshes undo and redo without recalculating the move buttons. The
                // project is then told the entry changed.
                SetToolbarEnables(false);
                SetMenuEnables();
                CompanionTools.EntryHasBeenChanged(pdMain, this, eui.euib.EntryShowing);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Show the dialog that reads question text into the form.
        private void QuestionTextIn()
        {
            // Does nothing when new entries are forbidden or when LicensedNumber refuses.
            if (eui.euib.ForbidNewEntries) return;

            if (!mainClass.LicensedNumber(3010))
                return;

            // The wait cursor covers the construction of the reader and is restored in finally,
            // even if construction fails.
            var cr = Cursor;
            Cursor = Cursors.WaitCursor;
            try {
                FormTextIn ftin = new FormTextIn(mainClass, this, pdMain);
                AddOwnedForm(ftin);
                // The reader is owned by this form and shown non-modally, so it stays above the
                // editor while the user works in both.
                ftin.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally 
            {
                Cursor = cr;
            }
        }

        // Request for a new question.
        internal void EntryUpdateAddQuestion()
        {
            // Same guards as the other Add routines: the forbid flag, the licence test, then the
            // leave check on the current entry.
            if (eui.euib.ForbidNewEntries) return;

            if (!mainClass.LicensedNumber(3009))
                return;

            try
            {
                if (!EntryUpdateCheckOK(false)) return;

                // The control exists before EntryUpdateEntryChange needs it.
                UCQuestionCreate();
                QuestionEntry qe = new QuestionEntry();
                if (pdMain.Pdp.IndividualForNew) qe.IndividualLocations = true;
                // The data location starts one past the last used location, and
                // NextFreeDataLocation then moves it to a free slot one wide. For example, last
                // used 40 starts the search at 41.
                int dataLocation = pdMain.Pdp.LocationLastUsed() + 1;
                pdMain.Pdp.NextFreeDataLocation(1, ref dataLocation);
                qe.DataLocation = dataLocation;
                if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic) pdMain.Pdp.CardAddAfterLast(dataLocation);
                // The placement is based on the current position of the last question or variable
                // viewed. For example, with that entry at 7 of 10, the candidate is 8, before
                // WhereToPutQuestionBase1 adjusts it.
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                  eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int nextPos = eliLastFixed.LastKnownBase1 + 1;
                nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                // A position outside 1..Count appends the entry at the end, and the position
                // becomes Count. Otherwise the entry is inserted at the zero-based index position
                // - 1.
                if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(qe, false);
                    nextPos = pdMain.Pdp.Entries.Count;
                }
                else pdMain.Pdp.InsertEntry(nextPos - 1, qe);

                eui.euib.EliShowing = new EntryListInfo(nextPos, qe);
                // The new entry joins the end of elic, and listInfoBase1 points at it, so Left
                // returns through the earlier list items.
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                // Marked as new, so leaving it untouched or unnamed lets EntryUpdateCheckOK delete
                // it again.
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Request for a new filter.
        private void EntryUpdateAddFilter()
        {
            if (eui.euib.ForbidNewEntries) return;

            if (!mainClass.LicensedNumber(3029))
                return;

            try
            {
                if (! EntryUpdateCheckOK(false)) return;

                UCFilterCreate();
                FilterEntry fe = new FilterEntry();
                // New filters are always appended. EntryUpdateCheckOK moves them to their proper
                // position when the user leaves.
                pdMain.Pdp.AddEntry(fe, false);
                int nextPos;
                nextPos = pdMain.Pdp.Entries.Count;
                eui.euib.EliShowing = new EntryListInfo(nextPos, fe);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Request for a new variable.
        private void EntryUpdateAddVariable()
        {
            if (eui.euib.ForbidNewEntries) return;

            if (!mainClass.LicensedNumber(3033))
                return;

            try
            {
                if (! EntryUpdateCheckOK(false)) return;

                UCVariableCreate();
                VariableEntry ve = new VariableEntry();
                // Variables take the same placement after the last viewed question or variable.
                // They get no data location.
                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                  eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int nextPos = eliLastFixed.LastKnownBase1 + 1;
                nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(ve, false);
                    nextPos = pdMain.Pdp.Entries.Count;
                }
                else pdMain.Pdp.InsertEntry(nextPos - 1, ve);

                eui.euib.EliShowing = new EntryListInfo(nextPos, ve);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Request to duplicate the current entry.
        private void EntryUpdateDuplicateEntry()
        {
            if (eui.euib.ForbidNewEntries) return;

            if (eui.euib.EntryShowing == null) return;
            // The licence test depends on the type being duplicated; types other than question,
            // filter and variable are not duplicated.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                if (!mainClass.LicensedNumber(3009))
                    return;
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
            {
                if (!mainClass.LicensedNumber(3029))
                    return;
            }
            else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                if (!mainClass.LicensedNumber(3033))
                    return;
            }
            else return;

            try
            {
                if (! EntryUpdateCheckOK(false)) return;

                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    QuestionEntry qc = (QuestionEntry)eui.euib.EntryShowing.Clone();
                    // The copy gets a new name from the project, so it does not share the
                    // original's name.
                    qc.Name = pdMain.Pdp.NewNameForCopy(qc.Name);
                    int dataLocation = pdMain.Pdp.LocationLastUsed() + 1;
                    // Space is found for the copy's full width. For example, locations 12 to 15
                    // need 15 - 12 + 1 = 4.
                    pdMain.Pdp.NextFreeDataLocation(qc.DataLocationEnd - qc.DataLocation + 1, ref dataLocation);
                    qc.DataLocation = dataLocation;
                    if (pdMain.Pdp.DataLocationTreatment == DataLocationTreatments.Automatic) pdMain.Pdp.CardAddAfterLast(dataLocation);
                    eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                      eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                    int nextPos = eliLastFixed.LastKnownBase1 + 1;
                    nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                    if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                    {
                        pdMain.Pdp.AddEntry(qc, false);
                        nextPos = pdMain.Pdp.Entries.Count;
                    }
                    else pdMain.Pdp.InsertEntry(nextPos - 1, qc);

                    eui.euib.EliShowing = new EntryListInfo(nextPos, qc);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Filter)
                {
                    FilterEntry fc = (FilterEntry)eui.euib.EntryShowing.Clone();
                    fc.Name = pdMain.Pdp.NewNameForCopy(fc.Name);
                    // A copied filter is appended, like a new filter.
                    pdMain.Pdp.AddEntry(fc, false);
                    int nextPos = pdMain.Pdp.Entries.Count;

                    eui.euib.EliShowing = new EntryListInfo(nextPos, fc);
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    VariableEntry vc = (VariableEntry)eui.euib.EntryShowing.Clone();
                    vc.Name = pdMain.Pdp.NewNameForCopy(vc.Name);
                    eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                      eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                    int nextPos = eliLastFixed.LastKnownBase1 + 1;
                    nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                    if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                    {
                        pdMain.Pdp.AddEntry(vc, false);
                        nextPos = pdMain.Pdp.Entries.Count;
                    }
                    else pdMain.Pdp.InsertEntry(nextPos - 1, vc);

                    eui.euib.EliShowing = new EntryListInfo(nextPos, vc);
                }

                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                // Set after EntryUpdateEntryChange, which clears the flag. The copy therefore
                // counts as edited and is not deleted as an untouched new entry.
                eui.euib.ChangedThisEntry = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Request to make the current entry a variable.
        private void EntryUpdateCopyToVariable()
        {
            if (eui.euib.ForbidNewEntries) return;

            if (eui.euib.EntryShowing == null) return;

            if (!mainClass.LicensedNumber(3033))
                return;

            try
            {
                if (! EntryUpdateCheckOK(false)) return;

                // The project builds the variable from the shown entry. A null result ends the
                // request before anything is inserted.
                VariableEntry vc = pdMain.Pdp.MakeVariableFrom(eui.euib.EntryShowing, false, false);
                if (vc == null) return;

                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                  eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int nextPos = eliLastFixed.LastKnownBase1 + 1;
                nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(vc, false);
                    nextPos = pdMain.Pdp.Entries.Count;
                }
                else pdMain.Pdp.InsertEntry(nextPos - 1, vc);

                eui.euib.EliShowing = new EntryListInfo(nextPos, vc);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                // Marked as changed for the same reason as a duplicate, so leaving does not delete
                // the new variable.
                eui.euib.ChangedThisEntry = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Request to make special count and score variables.
        private void EntryUpdateSpecialToVariable(DefArithTypes datNew)
        {
            if (eui.euib.ForbidNewEntries) return;

            if (!mainClass.LicensedNumber(3033))
                return;

            if (eui.euib.EntryShowing == null) return;
            // Count and Score can be built only from questions and variables.
            if (eui.euib.EntryShowing.EntryType != EntryTypes.Question
          && eui.euib.EntryShowing.EntryType != EntryTypes.Variable)
            {
                MessageBox.Show(AllTexts.ERR_Entry_Type, AllTexts.INF_Banner_User,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Count needs a weights answer type and Score needs a response list. Each failure is
            // reported and nothing is created.
            if (datNew == DefArithTypes.Count && eui.euib.EntryShowing.AnswerType != AnswerType.Weights)
            {
                MessageBox.Show(AllTexts.ERR_Entry_ResponseType, AllTexts.INF_Banner_User,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (datNew == DefArithTypes.Score && ! eui.euib.EntryShowing.HasResponseFromList)
            {
                MessageBox.Show(AllTexts.ERR_Entry_ResponseType, AllTexts.INF_Banner_User,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                if (! EntryUpdateCheckOK(false)) return;

                // Makes either Count or Score.
                bool isCount = datNew == DefArithTypes.Count;
                // The two flags tell MakeVariableFrom which special variable to build.
                bool isScore = datNew == DefArithTypes.Score;
                VariableEntry vc = pdMain.Pdp.MakeVariableFrom(eui.euib.EntryShowing, isCount, isScore);
                if (vc == null) return;

                eliLastFixed.LastKnownBase1 = pdMain.Pdp.EntryFindEntryOrNameBase1(
                  eliLastFixed.EntryGet, eliLastFixed.LastKnownBase1);
                int nextPos = eliLastFixed.LastKnownBase1 + 1;
                nextPos = pdMain.Pdp.Entries.WhereToPutQuestionBase1(nextPos);

                if (nextPos < 0 || nextPos > pdMain.Pdp.Entries.Count)
                {
                    pdMain.Pdp.AddEntry(vc, false);
                    nextPos = pdMain.Pdp.Entries.Count;
                }
                else pdMain.Pdp.InsertEntry(nextPos - 1, vc);

                eui.euib.EliShowing = new EntryListInfo(nextPos, vc);
                elic.Add(eui.euib.EliShowing);
                listInfoBase1 = elic.Count;
                CompanionTools.ProjectHasBeenChanged(pdMain, this);
                eui.euib.NewThisEntry = true;
                EntryUpdateEntryChange();
                // Marked as changed after the entry change resets the flag, so the generated
                // variable is kept on leaving.
                eui.euib.ChangedThisEntry = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Menu or button to move the focus to the prevous response.
        internal void MoveResponsePrevious()
        {
            // Internal so that other classes can step through the responses. Entry types without
            // responses are ignored.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.ResponsePrevious();
                return;
            }
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
            {
                usercontrolV.VResponsePrevious();
            }
        }

        // Menu or button to move the focus to the next response.
        internal void MoveResponseNext()
        {
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.ResponseNext();
                return;
            }
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                usercontrolV.VResponseNext();
        }

        // Tidy the responses of the entry being shown.
        internal void RefreshResponse()
        {
            // Delegates to the tidy routine of the control for the entry type; other entry types
            // are ignored.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.ResponsesTidy();
                return;
            }
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                usercontrolV.VResponsesTidy();
        }

        // Call to create or make visible the question panel and its control.
        internal void UCQuestionCreate()
        {
            // The first group with a non-null colour string wins. The string is parsed as
            // hexadecimal ARGB, so "FF00FF00" gives alpha 255 with green 255.
            try
            {
                // Set the panel background colour from the first available colour in the
                // entry group list.
                Color colorGroup = Color.Empty;
                if (eui.euib.EntryShowing != null &&
                  eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup group in eui.euib.EntryShowing.EntryGroupCollection)
                        if (group.GroupColourARGB != null)
                        {
                            colorGroup = Color.FromArgb(int.Parse(
                              group.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                }
                if (colorGroup.IsEmpty)
                    panelForQuestion.BackColor = colorNormal;
                else
                    panelForQuestion.BackColor = colorGroup;

                // The control is created once and then reused for every later question, and only
                // its contents are refreshed.
                if (usercontrolQ == null)
                {
                    usercontrolQ = new UserControlQuestion(mainClass, pdMain, eui);
                    panelForQuestion.Controls.Add(usercontrolQ);
                }

                // This sizes and shows the user control.
                UCQuestionSize();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request
                  + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Question,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to size the question control which is owned by the panel.
        private void UCQuestionSize()
        {
            // Keeps a 3-pixel margin above and below. For example, a panel 400 high gives a
            // control 394 high at y = 3.
            try
            {
                if (usercontrolQ != null)
                {
                    usercontrolQ.Location = new Point(0, 3);
                    usercontrolQ.Height = panelForQuestion.Height - 6;
                    usercontrolQ.Width = panelForQuestion.Width;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text
                  + AllTexts.INF_Entry_Question, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to create or make visible the filter panel and its control.
        private void UCFilterCreate()
        {
            // Same colour rule and one-time creation as for questions, applied to the filter
            // panel.
            try
            {
                // Set the panel background colour from the first available colour in the
                // entry group list.
                Color colorGroup = Color.Empty;
                if (eui.euib.EntryShowing != null &&
                  eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup group in eui.euib.EntryShowing.EntryGroupCollection)
                        if (group.GroupColourARGB != null)
                        {
                            colorGroup = Color.FromArgb(int.Parse(
                              group.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                }
                if (colorGroup.IsEmpty)
                    panelForFilter.BackColor = colorNormal;
                else
                    panelForFilter.BackColor = colorGroup;

                if (usercontrolFE == null)
                {
                    usercontrolFE = new UserControlFilterEntry(mainClass, pdMain, eui);
                    panelForFilter.Controls.Add(usercontrolFE);
                }

                // This sizes and shows the user control.
                UCFilterSize();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request
                  + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to size the filter control which is owned by the panel.
        private void UCFilterSize()
        {
            // Same 3-pixel top and bottom margin as the question control.
            try
            {
                if (usercontrolFE != null)
                {
                    usercontrolFE.Location = new Point(0, 3);
                    usercontrolFE.Height = panelForFilter.Height - 6;
                    usercontrolFE.Width = panelForFilter.Width;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text
                  + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to create or make visible the variable panel and its control.
        internal void UCVariableCreate()
        {
            // Same colour rule and one-time creation, applied to the variable panel.
            try
            {
                // Set the panel background colour from the first available colour in the
                // entry group list.
                Color colorGroup = Color.Empty;
                if (eui.euib.EntryShowing != null &&
                  eui.euib.EntryShowing.EntryGroupCollection != null)
                {
                    foreach (EntryGroup group in eui.euib.EntryShowing.EntryGroupCollection)
                        if (group.GroupColourARGB != null)
                        {
                            colorGroup = Color.FromArgb(int.Parse(
                              group.GroupColourARGB, System.Globalization.NumberStyles.HexNumber));
                            break;
                        }
                }
                if (colorGroup.IsEmpty)
                    panelForVariable.BackColor = colorNormal;
                else
                    panelForVariable.BackColor = colorGroup;

                if (usercontrolV == null)
                {
                    usercontrolV = new UserControlVariable(mainClass, pdMain, eui);
                    panelForVariable.Controls.Add(usercontrolV);
                }

                // This sizes and shows the user control.
                UCVariableSize();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text +
                  AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to size the variable control which is owned by the panel.
        private void UCVariableSize()
        {
            // Same margins as the other two controls.
            try
            {
                if (usercontrolV != null)
                {
                    usercontrolV.Location = new System.Drawing.Point(0, 3);
                    usercontrolV.Height = panelForVariable.Height - 6;
                    usercontrolV.Width = panelForVariable.Width;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text +
                  AllTexts.INF_Entry_Variable, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to clear response Analysis when it is being displayed.
        private void ToolResponseAnalysisClear()
        {
            // Acts only while the analysis window is open. The settings object is created if
            // needed, emptied, and passed back so the window shows nothing.
            try
            {
                if (eui.formTRA != null)
                {
                    if (eui.tra == null) eui.tra = new ToolResponseAnalysis();
                    eui.tra.ClearAll();
                    eui.formTRA.NewSettings(eui.tra);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to create the response Analysis form when not present.
        internal void ShowToolResponseAnalysis()
        {
            // A new window is built when there is none, or when the old one is disposed or
            // disposing. An existing window is reused and brought to the front.
            try
            {
                if (eui.tra == null) eui.tra = new ToolResponseAnalysis();

                if (eui.formTRA == null || eui.formTRA.Disposing || eui.formTRA.IsDisposed)
                {
                    eui.formTRA = new FormToolResponseAnalysis(mainClass, eui.tra);
                    AddOwnedForm(eui.formTRA);
                    eui.formTRA.Show();
                    // These handlers are detached again in formTRA_Closing.
                    eui.formTRA.Closing += formTRA_Closing;
                    eui.formTRA.ehToolResponseAnalysis += FormEntryUpdate_ehToolResponseAnalysis;
                }

                // Sets the display depending on the type of entry.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    usercontrolQ.QuestionToolResponseAnalysisSet();
                }
                else if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                {
                    usercontrolV.VariableToolResponseAnalysisSet();
                }
                else
                {
                    ToolResponseAnalysisClear();
                }

                eui.formTRA.BringToFront();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call when the displayed response analysis has been changed by its form.
        private void ToolResponseAnalysisChanged(ToolResponseAnalysis tra)
        {
            // Routes the window's new settings to the control for the entry type; other types
            // ignore them.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.QuestionToolResponseAnalysisChanged(tra);
                return;
            }
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Variable)
                usercontrolV.VariableToolResponseAnalysisChanged(tra);
        }

        // Call to clear response input when it is being displayed.
        private void ToolResponseInputClear()
        {
            // Acts only while the input window is open. It empties the settings and shows them as
            // cleared.
            try
            {
                if (eui.formTRI != null)
                {
                    if (eui.tri == null) eui.tri = new ToolResponseInput();
                    eui.tri.ClearAll();
                    eui.formTRI.NewSettings(eui.tri);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call to create the response input form when not present.
        internal void ShowToolResponseInput()
        {
            try
            {
                if (eui.tri == null) eui.tri = new ToolResponseInput();

                // Same reuse rule as the analysis window; formTRI_Closing detaches these handlers
                // again.
                if (eui.formTRI == null || eui.formTRI.Disposing || eui.formTRI.IsDisposed)
                {
                    eui.formTRI = new FormToolResponseInput(mainClass, pdMain, eui.tri);
                    AddOwnedForm(eui.formTRI);
                    eui.formTRI.Show();
                    eui.formTRI.Closing += formTRI_Closing;
                    eui.formTRI.ehToolResponseInput += FormEntryUpdate_ehToolResponseInput;
                }

                // Sets the display depending on the type of entry.
                if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
                {
                    usercontrolQ.QuestionToolResponseInputSet();
                }
                else
                {
                    ToolResponseInputClear();
                }

                eui.formTRI.BringToFront();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                  ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Call when the displayed response input has been changed by its form.
        private void ToolResponseInputChanged(ToolResponseInput tri)
        {
            // Only questions act on input settings.
            if (eui.euib.EntryShowing.EntryType == EntryTypes.Question)
            {
                usercontrolQ.QuestionToolResponseInputChanged(tri);
            }
        }

        // ==============================
        // Update.cs - EntryUpdateInfo class
        // This class is exported to other ones as public.
        // ==============================

        public class EntryUpdateInfo
        {
            // Related informational objects.
            public StatusBarPanel statusBarPanelName { get; set; }                  // Lets the panels display the entry text.
            /// <summary>
            /// Set by the FormEntryUpdate constructor to this form's own panel.
            /// </summary>
            public StatusBarPanel statusBarPanelText { get; set; }                  // Lets the panels display the entry text.
            /// <summary>
            /// Set by the FormEntryUpdate constructor to the editing form.
            /// </summary>
            public Form formOwner { get; set; }                                     // Form that may be the owner of other forms.

            // Response Analysis Tool.
            public FormToolResponseAnalysis formTRA { get; set; }
            /// <summary>
            /// Settings object shared with the analysis window. It is created on first use and
            /// survives when the window is closed.
            /// </summary>
            public ToolResponseAnalysis tra { get; set; }

            // Response Input Tool.
            public FormToolResponseInput formTRI { get; set; }
            /// <summary>
            /// Settings for the input window; like tra, it is created on first use and kept after
            /// the window closes.
            /// </summary>
            public ToolResponseInput tri { get; set; }

            /// <summary>
            /// Holds the per-entry editing state (shown entry, list item, flags) that this form and
            /// the user controls read and write.
            /// </summary>
            public EntryUpdateInfoBasic euib { get; set; }

            public EntryUpdateInfo()
            {
                // Created here, so euib is never null when a form receives a new EntryUpdateInfo.
                euib = new EntryUpdateInfoBasic();
            }
        }
    }
}
