/*
 * A Windows Forms dialog for editing a project's global settings, organised as tab pages for
 * general options, texts, cards, data, input, CATI and FTP. The constructor builds the controls,
 * keeps the main form, the current project distinct and a flag from the caller, then applies the
 * main form's font and help provider before calling SetGlobalForReflect. Flags such as
 * inGlobalShow, inGlobalCheck and globalHasChanged are shared state for the dialog's event
 * handling, and pdNewGlobal holds the result the dialog produces. Dispose releases the designer's
 * component container and then the base form.
 */
using System.Windows.Forms;
using System.Drawing;
using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormProjectGlobal : Form
    {
        private Button buttonOK;
        private Button buttonCancel;
        private ImageList imageListCardTypes;
        /// <summary>
        /// The constructor replaces this after InitializeComponent runs, so F1 help on this dialog
        /// goes through the main form's shared provider rather than any provider built during
        /// initialisation.
        /// </summary>
        private HelpProvider helpProviderCompanion;
        private TabPage tabPageTexts;
        private Label labelDescription;
        private TextBox textBoxDescription;
        private TextBox textBoxTitle;
        private TextBox textBoxFooter;
        private Label labelTitle;
        private Label labelFooter;
        private TabPage tabPageCards;
        private Label labelHowManyDigits;
        private RadioButton radioButton3Digit;
        private RadioButton radioButton2Digit;
        private ListView listViewCardTypes;
        private ColumnHeader columnHeaderCards;
        private TextBox textBoxCardLength;
        private TextBox textBoxCardNew;
        private CheckBox checkBoxFixed;
        private Label labelNotCardTypes;
        private Label labelCardLength;
        private Button buttonAddCard;
        private Label labelCardNew;
        private Button buttonDeleteCard;
        private TabPage tabPageData;
        private GroupBox groupBoxRawStructure;
        private RadioButton radioButtonMultiple;
        private RadioButton radioButtonOne;
        private Label label3;
        private CheckBox checkBoxHasJob;
        private Label labelLocationJob;
        private TextBox textBoxLocationJob;
        private TextBox textBoxTotal;
        private TextBox textBoxJobName;
        private TextBox textBoxSerialWidth;
        private TextBox textBoxCardWidth;
        private TextBox textBoxCodeOrder;
        private TextBox textBoxLocationSerial;
        private TextBox textBoxLocationCard;
        private Label labelTotal;
        private GroupBox groupBoxRawData;
        private RadioButton radioButtonCharacter;
        private RadioButton radioButtonBinary;
        private GroupBox groupBoxLocations;
        private RadioButton radioButtonLocationsAutomatic;
        private RadioButton radioButtonLocationsManual;
        private RadioButton radioButtonLocationsFrozen;
        private Label labelJobName;
        private Label labelSerialWidth;
        private Label labelCardWidth;
        private Label labelCodeOrder;
        private Label labelLocationSerial;
        private Label labelLocationCard;
        private TabPage tabPageInput;
        private Label labelInput;
        private CheckBox checkBoxClassicInput;
        private CheckBox checkBoxUnallocated;
        private CheckBox checkBoxShowLocations;
        private TabPage tabPageGeneral;
        private TextBox textBoxStudyName;
        private Label labelStudyName;
        private Label labelTable;
        private Label labelExport;
        private Label labelProject;
        private CheckBox checkBoxPasteAsMulti;
        private CheckBox checkBoxIndividualNew;
        private CheckBox checkBoxNoScanBeforeSave;
        private CheckBox checkBoxNoExportUnallocated;
        private CheckBox checkBoxUpperNames;
        private Label labelEntryLength;
        private ComboBox comboBoxEntryLength;
        private TextBox textBoxMinimum;
        private CheckBox checkBoxMinimum;
        private CheckBox checkBoxQuestionNames;
        private CheckBox checkBoxAveragesAsQuestion;
        private TabControl tabControlGlobal;
        private CheckBox checkBoxUseAllDigits;
        private Label labelData;
        private CheckBox checkBoxZeroFillResponses;
        private CheckBox checkBoxMultiFixed;
        private CheckBox checkBoxHasCSVData;
        private CheckBox checkBoxAllowEmptyTexts;
        private CheckBox checkBoxIgnoreCarry;
        private TabPage tabPageCATI;
        private CheckBox checkBoxAvailableNotTried;
        private CheckBox checkBoxPrivateApps;
        private Label labelRangeDead;
        private Label labelRangeApp;
        private Label labelSetRanges;
        private Button buttonRangeDead;
        private Button buttonRangeApp;
        private TextBox textBoxHours;
        private Label labelHoursWait;
        private TextBox textBoxSecondsWait;
        private Label labelSecondsWait;
        private CheckBox checkBoxAvailableSample;
        private CheckBox checkBoxAvailablePDS;
        private CheckBox checkBoxAvailableAddSerial;
        private Label label1;
        private CheckBox checkBoxInputCallEnd;
        private TextBox textBoxDiallerPort;
        private TextBox textBoxDiallerAddress;
        private CheckBox checkBoxPhoneHide;
        private Label labelDiallerPort;
        private Label labelDiallerAddress;
        private CheckBox checkBoxDialler;
        private Label label5;
        private Label label4;
        private Label label2;
        private TextBox textBoxUserTo;
        private TextBox textBoxUserFrom;
        private TextBox textBoxProgramTo;
        private TextBox textBoxProgramFrom;
        private Label labelSerialTo;
        private TextBox textBoxSampleTo;
        private Label labelSerialFrom;
        private TextBox textBoxSampleFrom;
        private Label labelReserveUser;
        private Label labelReserveProgram;
        private Label labelReserveSample;
        private CheckBox checkBoxReserve;
        private Label labelReserveLeave;
        private RadioButton radioButtonNativePDS;
        private RadioButton radioButtonInvadePDS;
        private CheckBox checkBoxUseExecute;
        private Label labelExecuteFile;
        private TextBox textBoxExecuteFile;
        private CheckBox checkBoxBackupEveryRecord;
        private TabPage tabPageFTP;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only this container, when it is not null, is disposed explicitly in Dispose; the control
        /// fields around it rely on the base form's disposal.
        /// </summary>
        private Label labelPasswordForFTP;
        private TextBox textBoxPasswordForFTP;
        private Label labelUserForFTP;
        private TextBox textBoxUserForFTP;
        private Label labelURLforFTP;
        private TextBox textBoxURLForFTP;
        private CheckBox checkBoxUseUpload;
        private Label labelPasswordForFTPDown;
        private TextBox textBoxPasswordForFTPDown;
        private Label labelUserForFTPDown;
        private TextBox textBoxUserForFTPDown;
        private Label labelURLforFTPDown;
        private TextBox textBoxURLForFTPDown;
        private CheckBox checkBoxUseDownload;
        private Label label6;
        private Label labelDownloadExtra;
        private CheckBox checkBoxIgnoreAmbiguous;
        private CheckBox checkBoxNoExportEmpty;
        private CheckBox checkBoxOldLabelsCL;

        /// <summary>
        /// Set once in the constructor and required to be non-null there, because its psMain
        /// settings and help provider are read immediately.
        /// </summary>
        private readonly Companion mainClass;               // the main form of the application

        // strings used so that if the user changes the quoted string in the entry we can detect and refuse save
        private string strNotSet;
        /// <summary>
        /// Like strNotSet, these start out null and are not set by the constructor.
        /// </summary>
        private string strUploadChecked;
        private string strDownloadChecked;
        private bool inGlobalShow;                          // avoid recursion when events are fired in error
        private bool inGlobalCheck;                         // avoid stopping change of tab that are fired in error
        private bool globalHasChanged;                      // set if something has changed on screen
        private bool scanNeeded;                            // set if the code has to be rescanned
        /// <summary>
        /// Readonly and taken from the caller, so the dialog always refers to the same instance
        /// that was passed in for as long as it is open.
        /// </summary>
        private readonly ProjectDistinct pdMain;            // the project distinct while this dialog is open
        /// <summary>
        /// Not set in the constructor, so it stays null until other dialog code assigns the edited
        /// result.
        /// </summary>
        private ProjectDistinct pdNewGlobal;                // this holds the eventual change from this form
        /// <summary>
        /// Zero is the enum's default value, so writing 0 here gives the same starting tab value as
        /// leaving the field uninitialised.
        /// </summary>
        private ProjectGlobalTabs pgtLast = 0;
        /// <summary>
        /// Copied from ShowTextsIn and readonly, so it cannot change after construction.
        /// </summary>
        private readonly bool showTexts;

        /// <summary>
        /// The caller supplies the main form, the current project distinct and whether texts are to
        /// be shown; all three are stored before any setup that may read them.
        /// </summary>
        public FormProjectGlobal(Companion mainClassIn, ProjectDistinct pdMainIn, bool ShowTextsIn)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // These assignments must come after InitializeComponent and before
            // SetGlobalForReflect, because that call runs last and can therefore rely on all three
            // fields.
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            showTexts = ShowTextsIn;

            // Setting Font after InitializeComponent means it overrides the designer's font, and
            // child controls that do not set their own font inherit it; a null mainClassIn would
            // throw here.
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // This overwrites the designer-created provider, so help is looked up through the same
            // provider the main form uses.
            helpProviderCompanion = mainClass.helpProviderCompanion;

            // Runs last, after the fields and font are in place, so it sees the fully prepared
            // form.
            SetGlobalForReflect();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true only on an explicit Dispose call and not on finalisation, so
            // managed components are released only in that case.
            if( disposing )
            {
                // The container can be null when the designer created no components that need it,
                // hence the check before disposing.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always called, whether or not disposing is true, so the base form releases its own
            // resources either way.
            base.Dispose( disposing );
        }
    }
}
