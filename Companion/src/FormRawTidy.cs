/*
 * Presents a modal dialog where the user chooses how raw serial data should be tidied: faulty
 * serials, missing cards, duplicated serials, and renumbering or combining serials. The
 * constructor stores the shared objects. The Load handler enables each group only when the raw
 * serial collection reports that problem, and works out the allowed serial range. CheckedChanged
 * handlers switch each option's inputs on and off, and TextChanged handlers check typed numbers
 * and preview the last serial a start value would give. OK checks every chosen start value again
 * before closing with DialogResult.OK, leaving the choices in the public controls.
 */
using System;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// Summary description for FormRawTidy.
  /// </summary>
  public class FormRawTidy : System.Windows.Forms.Form
  {
    /// <summary>
    /// Supplies the project settings passed to every value check and font lookup, and the help
    /// provider this form ends up using.
    /// </summary>
    private Companion mainClass;
    /// <summary>
    /// Read only in the Load handler, for the serial width of the project.
    /// </summary>
    private Library.ProjectDistinct pdMain;
    /// <summary>
    /// Holds the raw data being tidied. The handlers read its serial collection through this field
    /// each time, and the column checks use its longest serial length.
    /// </summary>
    private Portable.Library.RawDataDetails rdd;
    /// <summary>
    /// Cached in the constructor and read only by the Load handler to decide which groups are
    /// enabled.
    /// </summary>
    private Portable.Library.RawSerialDetailCollection rsdc;

    /// <summary>
    /// Filled in by the Load handler. It stays zero until then, so range checks depend on Load
    /// having run.
    /// </summary>
    private long minValueSerial;
    /// <summary>
    /// Written by the serial width lookup in the Load handler and then used as the top of every
    /// allocation range.
    /// </summary>
    private long maxValueSerial;

    /// <summary>
    /// These public radio buttons and text boxes are the dialog's output. Each group starts with
    /// its NoChange button checked by the designer, so an untouched or disabled group reports no
    /// change.
    /// </summary>
    public System.Windows.Forms.RadioButton radioButtonFaultyDiscard;
    public System.Windows.Forms.RadioButton radioButtonFaultyAllocate;
    public System.Windows.Forms.RadioButton radioButtonMissingAdd;
    public System.Windows.Forms.RadioButton radioButtonMissingDiscard;
    public System.Windows.Forms.TextBox textBoxFaultyStart;
    public System.Windows.Forms.TextBox textBoxDuplicateStart;
    public System.Windows.Forms.RadioButton radioButtonDuplicateDiscard;
    public System.Windows.Forms.RadioButton radioButtonDuplicateAllocate;
    public System.Windows.Forms.TextBox textBoxNewAdd;
    public System.Windows.Forms.TextBox textBoxNewStart;
    public System.Windows.Forms.RadioButton radioButtonNewAdd;
    public System.Windows.Forms.RadioButton radioButtonNewAllocate;
    public System.Windows.Forms.RadioButton radioButtonNewCombine;
    public System.Windows.Forms.TextBox textBoxNewColumn1;
    public System.Windows.Forms.TextBox textBoxNewWidth1;
    public System.Windows.Forms.TextBox textBoxNewWidth2;
    public System.Windows.Forms.TextBox textBoxNewColumn2;
    /// <summary>
    /// Private because only the non-default choices are read from outside.
    /// </summary>
    private System.Windows.Forms.RadioButton radioButtonMissingNoChange;
    private System.Windows.Forms.Label labelFaultyStart;
    private System.Windows.Forms.Label labelFaultyEnd;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.RadioButton radioButtonFaultyNoChange;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.RadioButton radioButtonDuplicateNoChange;
    private System.Windows.Forms.Label labelDuplicateEnd;
    private System.Windows.Forms.Label labelDuplicateStart;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.RadioButton radioButtonNewNoChange;
    private System.Windows.Forms.Label labelNewEnd;
    private System.Windows.Forms.Label labelNewStart;
    private System.Windows.Forms.Label labelNewAdd;
    private System.Windows.Forms.Label labelNewColumn1;
    private System.Windows.Forms.Label labelNewWidth1;
    private System.Windows.Forms.Label labelNewWidth2;
    private System.Windows.Forms.Label labelNewColumn2;
    private System.Windows.Forms.Label labelFaultyCards;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.GroupBox groupBoxFaulty;
    private System.Windows.Forms.GroupBox groupBoxMissing;
    private System.Windows.Forms.GroupBox groupBoxDuplicate;
    private System.Windows.Forms.GroupBox groupBoxReplace;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;

    /// <summary>
    /// Required designer variable.</summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// The raw data details are kept for the whole dialog life, and their serial collection is
    /// cached, so every count used below reflects the collection as it is when the handlers run.
    /// </summary>
    public FormRawTidy(Companion mainClassIn, Library.ProjectDistinct pdMainIn, Portable.Library.RawDataDetails rddIn)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      //
      // Constructor
      //

      //
      // Classes
      // 
      this.mainClass = mainClassIn;
      // Kept for the Load handler, which needs the serial width.
      this.pdMain = pdMainIn;
      this.rdd = rddIn;
      // This cached reference must be set before Load runs, because the group enabling reads it.
      this.rsdc = rdd.RawSerialDetailCollection;

      //
      // Other bits
      // 
      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
      // Replaces the field with the main class's provider after InitializeComponent has already
      // configured the provider it created.
      this.helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Managed components are released only on an explicit dispose, not from a finalizer.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      // The base form is disposed in both cases.
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRawTidy));
      this.labelFaultyCards = new System.Windows.Forms.Label();
      this.groupBoxFaulty = new System.Windows.Forms.GroupBox();
      this.radioButtonFaultyNoChange = new System.Windows.Forms.RadioButton();
      this.label3 = new System.Windows.Forms.Label();
      this.labelFaultyEnd = new System.Windows.Forms.Label();
      this.labelFaultyStart = new System.Windows.Forms.Label();
      this.textBoxFaultyStart = new System.Windows.Forms.TextBox();
      this.radioButtonFaultyDiscard = new System.Windows.Forms.RadioButton();
      this.radioButtonFaultyAllocate = new System.Windows.Forms.RadioButton();
      this.groupBoxMissing = new System.Windows.Forms.GroupBox();
      this.radioButtonMissingNoChange = new System.Windows.Forms.RadioButton();
      this.radioButtonMissingAdd = new System.Windows.Forms.RadioButton();
      this.radioButtonMissingDiscard = new System.Windows.Forms.RadioButton();
      this.groupBoxDuplicate = new System.Windows.Forms.GroupBox();
      this.radioButtonDuplicateNoChange = new System.Windows.Forms.RadioButton();
      this.label4 = new System.Windows.Forms.Label();
      this.labelDuplicateEnd = new System.Windows.Forms.Label();
      this.labelDuplicateStart = new System.Windows.Forms.Label();
      this.textBoxDuplicateStart = new System.Windows.Forms.TextBox();
      this.radioButtonDuplicateDiscard = new System.Windows.Forms.RadioButton();
      this.radioButtonDuplicateAllocate = new System.Windows.Forms.RadioButton();
      this.groupBoxReplace = new System.Windows.Forms.GroupBox();
      this.labelNewWidth2 = new System.Windows.Forms.Label();
      this.labelNewColumn2 = new System.Windows.Forms.Label();
      this.textBoxNewWidth2 = new System.Windows.Forms.TextBox();
      this.textBoxNewColumn2 = new System.Windows.Forms.TextBox();
      this.labelNewWidth1 = new System.Windows.Forms.Label();
      this.labelNewColumn1 = new System.Windows.Forms.Label();
      this.textBoxNewWidth1 = new System.Windows.Forms.TextBox();
      this.textBoxNewColumn1 = new System.Windows.Forms.TextBox();
      this.radioButtonNewCombine = new System.Windows.Forms.RadioButton();
      this.labelNewAdd = new System.Windows.Forms.Label();
      this.textBoxNewAdd = new System.Windows.Forms.TextBox();
      this.radioButtonNewNoChange = new System.Windows.Forms.RadioButton();
      this.label5 = new System.Windows.Forms.Label();
      this.labelNewEnd = new System.Windows.Forms.Label();
      this.labelNewStart = new System.Windows.Forms.Label();
      this.textBoxNewStart = new System.Windows.Forms.TextBox();
      this.radioButtonNewAdd = new System.Windows.Forms.RadioButton();
      this.radioButtonNewAllocate = new System.Windows.Forms.RadioButton();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.groupBoxFaulty.SuspendLayout();
      this.groupBoxMissing.SuspendLayout();
      this.groupBoxDuplicate.SuspendLayout();
      this.groupBoxReplace.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelFaultyCards
      // 
      this.labelFaultyCards.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelFaultyCards, ((string)(resources.GetObject("labelFaultyCards.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelFaultyCards, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFaultyCards.HelpNavigator"))));
      resources.ApplyResources(this.labelFaultyCards, "labelFaultyCards");
      this.labelFaultyCards.Name = "labelFaultyCards";
      this.helpProviderCompanion.SetShowHelp(this.labelFaultyCards, ((bool)(resources.GetObject("labelFaultyCards.ShowHelp"))));
      // 
      // groupBoxFaulty
      // 
      this.groupBoxFaulty.Controls.Add(this.radioButtonFaultyNoChange);
      this.groupBoxFaulty.Controls.Add(this.label3);
      this.groupBoxFaulty.Controls.Add(this.labelFaultyEnd);
      this.groupBoxFaulty.Controls.Add(this.labelFaultyStart);
      this.groupBoxFaulty.Controls.Add(this.textBoxFaultyStart);
      this.groupBoxFaulty.Controls.Add(this.radioButtonFaultyDiscard);
      this.groupBoxFaulty.Controls.Add(this.radioButtonFaultyAllocate);
      this.groupBoxFaulty.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxFaulty, ((string)(resources.GetObject("groupBoxFaulty.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxFaulty, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxFaulty.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxFaulty, "groupBoxFaulty");
      this.groupBoxFaulty.Name = "groupBoxFaulty";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxFaulty, ((bool)(resources.GetObject("groupBoxFaulty.ShowHelp"))));
      this.groupBoxFaulty.TabStop = false;
      // 
      // radioButtonFaultyNoChange
      // 
      resources.ApplyResources(this.radioButtonFaultyNoChange, "radioButtonFaultyNoChange");
      this.radioButtonFaultyNoChange.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFaultyNoChange, ((string)(resources.GetObject("radioButtonFaultyNoChange.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFaultyNoChange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonFaultyNoChange.HelpNavigator"))));
      this.radioButtonFaultyNoChange.Name = "radioButtonFaultyNoChange";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonFaultyNoChange, ((bool)(resources.GetObject("radioButtonFaultyNoChange.ShowHelp"))));
      this.radioButtonFaultyNoChange.TabStop = true;
      // 
      // label3
      // 
      this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label3, ((string)(resources.GetObject("label3.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      this.helpProviderCompanion.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
      // 
      // labelFaultyEnd
      // 
      this.labelFaultyEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelFaultyEnd, ((string)(resources.GetObject("labelFaultyEnd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelFaultyEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFaultyEnd.HelpNavigator"))));
      resources.ApplyResources(this.labelFaultyEnd, "labelFaultyEnd");
      this.labelFaultyEnd.Name = "labelFaultyEnd";
      this.helpProviderCompanion.SetShowHelp(this.labelFaultyEnd, ((bool)(resources.GetObject("labelFaultyEnd.ShowHelp"))));
      // 
      // labelFaultyStart
      // 
      this.labelFaultyStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelFaultyStart, ((string)(resources.GetObject("labelFaultyStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelFaultyStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFaultyStart.HelpNavigator"))));
      resources.ApplyResources(this.labelFaultyStart, "labelFaultyStart");
      this.labelFaultyStart.Name = "labelFaultyStart";
      this.helpProviderCompanion.SetShowHelp(this.labelFaultyStart, ((bool)(resources.GetObject("labelFaultyStart.ShowHelp"))));
      // 
      // textBoxFaultyStart
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxFaultyStart, ((string)(resources.GetObject("textBoxFaultyStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxFaultyStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxFaultyStart.HelpNavigator"))));
      resources.ApplyResources(this.textBoxFaultyStart, "textBoxFaultyStart");
      this.textBoxFaultyStart.Name = "textBoxFaultyStart";
      this.helpProviderCompanion.SetShowHelp(this.textBoxFaultyStart, ((bool)(resources.GetObject("textBoxFaultyStart.ShowHelp"))));
      this.textBoxFaultyStart.TextChanged += new System.EventHandler(this.textBoxFaultyStart_TextChanged);
      // 
      // radioButtonFaultyDiscard
      // 
      resources.ApplyResources(this.radioButtonFaultyDiscard, "radioButtonFaultyDiscard");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFaultyDiscard, ((string)(resources.GetObject("radioButtonFaultyDiscard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFaultyDiscard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonFaultyDiscard.HelpNavigator"))));
      this.radioButtonFaultyDiscard.Name = "radioButtonFaultyDiscard";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonFaultyDiscard, ((bool)(resources.GetObject("radioButtonFaultyDiscard.ShowHelp"))));
      // 
      // radioButtonFaultyAllocate
      // 
      resources.ApplyResources(this.radioButtonFaultyAllocate, "radioButtonFaultyAllocate");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonFaultyAllocate, ((string)(resources.GetObject("radioButtonFaultyAllocate.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonFaultyAllocate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonFaultyAllocate.HelpNavigator"))));
      this.radioButtonFaultyAllocate.Name = "radioButtonFaultyAllocate";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonFaultyAllocate, ((bool)(resources.GetObject("radioButtonFaultyAllocate.ShowHelp"))));
      this.radioButtonFaultyAllocate.CheckedChanged += new System.EventHandler(this.radioButtonFaultyAllocate_CheckedChanged);
      // 
      // groupBoxMissing
      // 
      this.groupBoxMissing.Controls.Add(this.radioButtonMissingNoChange);
      this.groupBoxMissing.Controls.Add(this.radioButtonMissingAdd);
      this.groupBoxMissing.Controls.Add(this.radioButtonMissingDiscard);
      this.groupBoxMissing.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxMissing, ((string)(resources.GetObject("groupBoxMissing.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxMissing, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxMissing.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxMissing, "groupBoxMissing");
      this.groupBoxMissing.Name = "groupBoxMissing";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxMissing, ((bool)(resources.GetObject("groupBoxMissing.ShowHelp"))));
      this.groupBoxMissing.TabStop = false;
      // 
      // radioButtonMissingNoChange
      // 
      resources.ApplyResources(this.radioButtonMissingNoChange, "radioButtonMissingNoChange");
      this.radioButtonMissingNoChange.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMissingNoChange, ((string)(resources.GetObject("radioButtonMissingNoChange.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMissingNoChange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMissingNoChange.HelpNavigator"))));
      this.radioButtonMissingNoChange.Name = "radioButtonMissingNoChange";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonMissingNoChange, ((bool)(resources.GetObject("radioButtonMissingNoChange.ShowHelp"))));
      this.radioButtonMissingNoChange.TabStop = true;
      // 
      // radioButtonMissingAdd
      // 
      resources.ApplyResources(this.radioButtonMissingAdd, "radioButtonMissingAdd");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMissingAdd, ((string)(resources.GetObject("radioButtonMissingAdd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMissingAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMissingAdd.HelpNavigator"))));
      this.radioButtonMissingAdd.Name = "radioButtonMissingAdd";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonMissingAdd, ((bool)(resources.GetObject("radioButtonMissingAdd.ShowHelp"))));
      // 
      // radioButtonMissingDiscard
      // 
      resources.ApplyResources(this.radioButtonMissingDiscard, "radioButtonMissingDiscard");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMissingDiscard, ((string)(resources.GetObject("radioButtonMissingDiscard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMissingDiscard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMissingDiscard.HelpNavigator"))));
      this.radioButtonMissingDiscard.Name = "radioButtonMissingDiscard";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonMissingDiscard, ((bool)(resources.GetObject("radioButtonMissingDiscard.ShowHelp"))));
      // 
      // groupBoxDuplicate
      // 
      this.groupBoxDuplicate.Controls.Add(this.radioButtonDuplicateNoChange);
      this.groupBoxDuplicate.Controls.Add(this.label4);
      this.groupBoxDuplicate.Controls.Add(this.labelDuplicateEnd);
      this.groupBoxDuplicate.Controls.Add(this.labelDuplicateStart);
      this.groupBoxDuplicate.Controls.Add(this.textBoxDuplicateStart);
      this.groupBoxDuplicate.Controls.Add(this.radioButtonDuplicateDiscard);
      this.groupBoxDuplicate.Controls.Add(this.radioButtonDuplicateAllocate);
      this.groupBoxDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxDuplicate, ((string)(resources.GetObject("groupBoxDuplicate.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxDuplicate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxDuplicate.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxDuplicate, "groupBoxDuplicate");
      this.groupBoxDuplicate.Name = "groupBoxDuplicate";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxDuplicate, ((bool)(resources.GetObject("groupBoxDuplicate.ShowHelp"))));
      this.groupBoxDuplicate.TabStop = false;
      // 
      // radioButtonDuplicateNoChange
      // 
      resources.ApplyResources(this.radioButtonDuplicateNoChange, "radioButtonDuplicateNoChange");
      this.radioButtonDuplicateNoChange.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonDuplicateNoChange, ((string)(resources.GetObject("radioButtonDuplicateNoChange.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonDuplicateNoChange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonDuplicateNoChange.HelpNavigator"))));
      this.radioButtonDuplicateNoChange.Name = "radioButtonDuplicateNoChange";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonDuplicateNoChange, ((bool)(resources.GetObject("radioButtonDuplicateNoChange.ShowHelp"))));
      this.radioButtonDuplicateNoChange.TabStop = true;
      // 
      // label4
      // 
      this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label4, ((string)(resources.GetObject("label4.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label4, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label4.HelpNavigator"))));
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      this.helpProviderCompanion.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
      // 
      // labelDuplicateEnd
      // 
      this.labelDuplicateEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDuplicateEnd, ((string)(resources.GetObject("labelDuplicateEnd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDuplicateEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDuplicateEnd.HelpNavigator"))));
      resources.ApplyResources(this.labelDuplicateEnd, "labelDuplicateEnd");
      this.labelDuplicateEnd.Name = "labelDuplicateEnd";
      this.helpProviderCompanion.SetShowHelp(this.labelDuplicateEnd, ((bool)(resources.GetObject("labelDuplicateEnd.ShowHelp"))));
      // 
      // labelDuplicateStart
      // 
      this.labelDuplicateStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDuplicateStart, ((string)(resources.GetObject("labelDuplicateStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDuplicateStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDuplicateStart.HelpNavigator"))));
      resources.ApplyResources(this.labelDuplicateStart, "labelDuplicateStart");
      this.labelDuplicateStart.Name = "labelDuplicateStart";
      this.helpProviderCompanion.SetShowHelp(this.labelDuplicateStart, ((bool)(resources.GetObject("labelDuplicateStart.ShowHelp"))));
      // 
      // textBoxDuplicateStart
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxDuplicateStart, ((string)(resources.GetObject("textBoxDuplicateStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxDuplicateStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxDuplicateStart.HelpNavigator"))));
      resources.ApplyResources(this.textBoxDuplicateStart, "textBoxDuplicateStart");
      this.textBoxDuplicateStart.Name = "textBoxDuplicateStart";
      this.helpProviderCompanion.SetShowHelp(this.textBoxDuplicateStart, ((bool)(resources.GetObject("textBoxDuplicateStart.ShowHelp"))));
      this.textBoxDuplicateStart.TextChanged += new System.EventHandler(this.textBoxDuplicateStart_TextChanged);
      // 
      // radioButtonDuplicateDiscard
      // 
      resources.ApplyResources(this.radioButtonDuplicateDiscard, "radioButtonDuplicateDiscard");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonDuplicateDiscard, ((string)(resources.GetObject("radioButtonDuplicateDiscard.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonDuplicateDiscard, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonDuplicateDiscard.HelpNavigator"))));
      this.radioButtonDuplicateDiscard.Name = "radioButtonDuplicateDiscard";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonDuplicateDiscard, ((bool)(resources.GetObject("radioButtonDuplicateDiscard.ShowHelp"))));
      // 
      // radioButtonDuplicateAllocate
      // 
      resources.ApplyResources(this.radioButtonDuplicateAllocate, "radioButtonDuplicateAllocate");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonDuplicateAllocate, ((string)(resources.GetObject("radioButtonDuplicateAllocate.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonDuplicateAllocate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonDuplicateAllocate.HelpNavigator"))));
      this.radioButtonDuplicateAllocate.Name = "radioButtonDuplicateAllocate";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonDuplicateAllocate, ((bool)(resources.GetObject("radioButtonDuplicateAllocate.ShowHelp"))));
      this.radioButtonDuplicateAllocate.CheckedChanged += new System.EventHandler(this.radioButtonDuplicateAllocate_CheckedChanged);
      // 
      // groupBoxReplace
      // 
      this.groupBoxReplace.Controls.Add(this.labelNewWidth2);
      this.groupBoxReplace.Controls.Add(this.labelNewColumn2);
      this.groupBoxReplace.Controls.Add(this.textBoxNewWidth2);
      this.groupBoxReplace.Controls.Add(this.textBoxNewColumn2);
      this.groupBoxReplace.Controls.Add(this.labelNewWidth1);
      this.groupBoxReplace.Controls.Add(this.labelNewColumn1);
      this.groupBoxReplace.Controls.Add(this.textBoxNewWidth1);
      this.groupBoxReplace.Controls.Add(this.textBoxNewColumn1);
      this.groupBoxReplace.Controls.Add(this.radioButtonNewCombine);
      this.groupBoxReplace.Controls.Add(this.labelNewAdd);
      this.groupBoxReplace.Controls.Add(this.textBoxNewAdd);
      this.groupBoxReplace.Controls.Add(this.radioButtonNewNoChange);
      this.groupBoxReplace.Controls.Add(this.label5);
      this.groupBoxReplace.Controls.Add(this.labelNewEnd);
      this.groupBoxReplace.Controls.Add(this.labelNewStart);
      this.groupBoxReplace.Controls.Add(this.textBoxNewStart);
      this.groupBoxReplace.Controls.Add(this.radioButtonNewAdd);
      this.groupBoxReplace.Controls.Add(this.radioButtonNewAllocate);
      this.groupBoxReplace.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBoxReplace, ((string)(resources.GetObject("groupBoxReplace.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBoxReplace, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBoxReplace.HelpNavigator"))));
      resources.ApplyResources(this.groupBoxReplace, "groupBoxReplace");
      this.groupBoxReplace.Name = "groupBoxReplace";
      this.helpProviderCompanion.SetShowHelp(this.groupBoxReplace, ((bool)(resources.GetObject("groupBoxReplace.ShowHelp"))));
      this.groupBoxReplace.TabStop = false;
      // 
      // labelNewWidth2
      // 
      resources.ApplyResources(this.labelNewWidth2, "labelNewWidth2");
      this.labelNewWidth2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewWidth2, ((string)(resources.GetObject("labelNewWidth2.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewWidth2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewWidth2.HelpNavigator"))));
      this.labelNewWidth2.Name = "labelNewWidth2";
      this.helpProviderCompanion.SetShowHelp(this.labelNewWidth2, ((bool)(resources.GetObject("labelNewWidth2.ShowHelp"))));
      // 
      // labelNewColumn2
      // 
      this.labelNewColumn2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewColumn2, ((string)(resources.GetObject("labelNewColumn2.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewColumn2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewColumn2.HelpNavigator"))));
      resources.ApplyResources(this.labelNewColumn2, "labelNewColumn2");
      this.labelNewColumn2.Name = "labelNewColumn2";
      this.helpProviderCompanion.SetShowHelp(this.labelNewColumn2, ((bool)(resources.GetObject("labelNewColumn2.ShowHelp"))));
      // 
      // textBoxNewWidth2
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewWidth2, ((string)(resources.GetObject("textBoxNewWidth2.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewWidth2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewWidth2.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewWidth2, "textBoxNewWidth2");
      this.textBoxNewWidth2.Name = "textBoxNewWidth2";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewWidth2, ((bool)(resources.GetObject("textBoxNewWidth2.ShowHelp"))));
      this.textBoxNewWidth2.TextChanged += new System.EventHandler(this.textBoxNewWidth2_TextChanged);
      // 
      // textBoxNewColumn2
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewColumn2, ((string)(resources.GetObject("textBoxNewColumn2.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewColumn2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewColumn2.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewColumn2, "textBoxNewColumn2");
      this.textBoxNewColumn2.Name = "textBoxNewColumn2";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewColumn2, ((bool)(resources.GetObject("textBoxNewColumn2.ShowHelp"))));
      this.textBoxNewColumn2.TextChanged += new System.EventHandler(this.textBoxNewColumn2_TextChanged);
      // 
      // labelNewWidth1
      // 
      resources.ApplyResources(this.labelNewWidth1, "labelNewWidth1");
      this.labelNewWidth1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewWidth1, ((string)(resources.GetObject("labelNewWidth1.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewWidth1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewWidth1.HelpNavigator"))));
      this.labelNewWidth1.Name = "labelNewWidth1";
      this.helpProviderCompanion.SetShowHelp(this.labelNewWidth1, ((bool)(resources.GetObject("labelNewWidth1.ShowHelp"))));
      // 
      // labelNewColumn1
      // 
      this.labelNewColumn1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewColumn1, ((string)(resources.GetObject("labelNewColumn1.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewColumn1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewColumn1.HelpNavigator"))));
      resources.ApplyResources(this.labelNewColumn1, "labelNewColumn1");
      this.labelNewColumn1.Name = "labelNewColumn1";
      this.helpProviderCompanion.SetShowHelp(this.labelNewColumn1, ((bool)(resources.GetObject("labelNewColumn1.ShowHelp"))));
      // 
      // textBoxNewWidth1
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewWidth1, ((string)(resources.GetObject("textBoxNewWidth1.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewWidth1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewWidth1.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewWidth1, "textBoxNewWidth1");
      this.textBoxNewWidth1.Name = "textBoxNewWidth1";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewWidth1, ((bool)(resources.GetObject("textBoxNewWidth1.ShowHelp"))));
      this.textBoxNewWidth1.TextChanged += new System.EventHandler(this.textBoxNewWidth1_TextChanged);
      // 
      // textBoxNewColumn1
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewColumn1, ((string)(resources.GetObject("textBoxNewColumn1.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewColumn1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewColumn1.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewColumn1, "textBoxNewColumn1");
      this.textBoxNewColumn1.Name = "textBoxNewColumn1";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewColumn1, ((bool)(resources.GetObject("textBoxNewColumn1.ShowHelp"))));
      this.textBoxNewColumn1.TextChanged += new System.EventHandler(this.textBoxNewColumn1_TextChanged);
      // 
      // radioButtonNewCombine
      // 
      resources.ApplyResources(this.radioButtonNewCombine, "radioButtonNewCombine");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNewCombine, ((string)(resources.GetObject("radioButtonNewCombine.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNewCombine, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNewCombine.HelpNavigator"))));
      this.radioButtonNewCombine.Name = "radioButtonNewCombine";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonNewCombine, ((bool)(resources.GetObject("radioButtonNewCombine.ShowHelp"))));
      this.radioButtonNewCombine.CheckedChanged += new System.EventHandler(this.radioButtonNewCombine_CheckedChanged);
      // 
      // labelNewAdd
      // 
      this.labelNewAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewAdd, ((string)(resources.GetObject("labelNewAdd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewAdd.HelpNavigator"))));
      resources.ApplyResources(this.labelNewAdd, "labelNewAdd");
      this.labelNewAdd.Name = "labelNewAdd";
      this.helpProviderCompanion.SetShowHelp(this.labelNewAdd, ((bool)(resources.GetObject("labelNewAdd.ShowHelp"))));
      // 
      // textBoxNewAdd
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewAdd, ((string)(resources.GetObject("textBoxNewAdd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewAdd.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewAdd, "textBoxNewAdd");
      this.textBoxNewAdd.Name = "textBoxNewAdd";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewAdd, ((bool)(resources.GetObject("textBoxNewAdd.ShowHelp"))));
      this.textBoxNewAdd.TextChanged += new System.EventHandler(this.textBoxNewAdd_TextChanged);
      // 
      // radioButtonNewNoChange
      // 
      resources.ApplyResources(this.radioButtonNewNoChange, "radioButtonNewNoChange");
      this.radioButtonNewNoChange.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNewNoChange, ((string)(resources.GetObject("radioButtonNewNoChange.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNewNoChange, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNewNoChange.HelpNavigator"))));
      this.radioButtonNewNoChange.Name = "radioButtonNewNoChange";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonNewNoChange, ((bool)(resources.GetObject("radioButtonNewNoChange.ShowHelp"))));
      this.radioButtonNewNoChange.TabStop = true;
      // 
      // label5
      // 
      this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label5, ((string)(resources.GetObject("label5.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.label5, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label5.HelpNavigator"))));
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      this.helpProviderCompanion.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
      // 
      // labelNewEnd
      // 
      this.labelNewEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewEnd, ((string)(resources.GetObject("labelNewEnd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewEnd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewEnd.HelpNavigator"))));
      resources.ApplyResources(this.labelNewEnd, "labelNewEnd");
      this.labelNewEnd.Name = "labelNewEnd";
      this.helpProviderCompanion.SetShowHelp(this.labelNewEnd, ((bool)(resources.GetObject("labelNewEnd.ShowHelp"))));
      // 
      // labelNewStart
      // 
      this.labelNewStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelNewStart, ((string)(resources.GetObject("labelNewStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.labelNewStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelNewStart.HelpNavigator"))));
      resources.ApplyResources(this.labelNewStart, "labelNewStart");
      this.labelNewStart.Name = "labelNewStart";
      this.helpProviderCompanion.SetShowHelp(this.labelNewStart, ((bool)(resources.GetObject("labelNewStart.ShowHelp"))));
      // 
      // textBoxNewStart
      // 
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxNewStart, ((string)(resources.GetObject("textBoxNewStart.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxNewStart, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxNewStart.HelpNavigator"))));
      resources.ApplyResources(this.textBoxNewStart, "textBoxNewStart");
      this.textBoxNewStart.Name = "textBoxNewStart";
      this.helpProviderCompanion.SetShowHelp(this.textBoxNewStart, ((bool)(resources.GetObject("textBoxNewStart.ShowHelp"))));
      this.textBoxNewStart.TextChanged += new System.EventHandler(this.textBoxNewStart_TextChanged);
      // 
      // radioButtonNewAdd
      // 
      resources.ApplyResources(this.radioButtonNewAdd, "radioButtonNewAdd");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNewAdd, ((string)(resources.GetObject("radioButtonNewAdd.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNewAdd, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNewAdd.HelpNavigator"))));
      this.radioButtonNewAdd.Name = "radioButtonNewAdd";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonNewAdd, ((bool)(resources.GetObject("radioButtonNewAdd.ShowHelp"))));
      this.radioButtonNewAdd.CheckedChanged += new System.EventHandler(this.radioButtonNewAdd_CheckedChanged);
      // 
      // radioButtonNewAllocate
      // 
      resources.ApplyResources(this.radioButtonNewAllocate, "radioButtonNewAllocate");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonNewAllocate, ((string)(resources.GetObject("radioButtonNewAllocate.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonNewAllocate, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonNewAllocate.HelpNavigator"))));
      this.radioButtonNewAllocate.Name = "radioButtonNewAllocate";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonNewAllocate, ((bool)(resources.GetObject("radioButtonNewAllocate.ShowHelp"))));
      this.radioButtonNewAllocate.CheckedChanged += new System.EventHandler(this.radioButtonNewAllocate_CheckedChanged);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, ((string)(resources.GetObject("buttonOK.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
      this.buttonOK.Name = "buttonOK";
      this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, ((string)(resources.GetObject("buttonCancel.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // FormRawTidy
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");

      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.groupBoxReplace);
      this.Controls.Add(this.groupBoxDuplicate);
      this.Controls.Add(this.groupBoxMissing);
      this.Controls.Add(this.groupBoxFaulty);
      this.Controls.Add(this.labelFaultyCards);
      this.helpProviderCompanion.SetHelpKeyword(this, ((string)(resources.GetObject("$this.HelpKeyword"))));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.Name = "FormRawTidy";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.FormRawTidy_Load);
      this.groupBoxFaulty.ResumeLayout(false);
      this.groupBoxFaulty.PerformLayout();
      this.groupBoxMissing.ResumeLayout(false);
      this.groupBoxMissing.PerformLayout();
      this.groupBoxDuplicate.ResumeLayout(false);
      this.groupBoxDuplicate.PerformLayout();
      this.groupBoxReplace.ResumeLayout(false);
      this.groupBoxReplace.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region Main Form events

    // MAIN
    private void FormRawTidy_Load(object sender, System.EventArgs e)
    {
      // Controls are grouped by problem type. Each group is enabled only when the collection
      // reports at least one case of that type, so a zero count leaves the group greyed out at its
      // default choice.
      labelFaultyCards.Visible = (rsdc.FaultyCards > 0 || rsdc.RemovedSerialNumbers > 0);

      // The NoChange buttons are checked by default, so a disabled group still has a defined
      // answer.
      groupBoxMissing.Enabled = (rsdc.MissingCards > 0);
      // This group is switched on by the faulty serial count, while the warning label above also
      // reacts to faulty cards and removed serials.
      groupBoxFaulty.Enabled = (rsdc.FaultySerialNumbers > 0);
      groupBoxDuplicate.Enabled = (rsdc.DuplicatedSerialNumbers > 0);


      // Every start, offset and column input begins disabled and its labels hidden. The matching
      // CheckedChanged handlers are the only place that turns them back on.
      textBoxFaultyStart.Enabled = false;
      // The start and end labels stay hidden until Allocate is chosen, so the end preview is seen
      // only while it can apply.
      labelFaultyStart.Visible = false;
      labelFaultyEnd.Visible = false;

      // Same default as the faulty group, reversed only by the duplicate Allocate handler.
      textBoxDuplicateStart.Enabled = false;
      labelDuplicateEnd.Visible = false;
      labelDuplicateStart.Visible = false;

      // Hidden here and shown only by the renumbering and offset handlers.
      textBoxNewAdd.Enabled = false;
      labelNewEnd.Visible = false;
      labelNewStart.Visible = false;

      textBoxNewStart.Enabled = false;
      labelNewAdd.Visible = false;

      // Both column and width pairs start off and are enabled together by the combine handler.
      textBoxNewColumn1.Enabled = false;
      textBoxNewWidth1.Enabled = false;
      labelNewColumn1.Visible = false;
      labelNewWidth1.Visible = false;

      labelNewWidth2.Visible = false;
      labelNewColumn2.Visible = false;
      textBoxNewWidth2.Enabled = false;
      textBoxNewColumn2.Enabled = false;

      // The serial width from the project settings sets the upper bound for every serial range
      // checked here. Both bounds are written through ref.
      Portable.Library.RawDataConvert.MaxValueForWidth(pdMain.Pdp.WidthSerial, ref minValueSerial, ref maxValueSerial);
      // The lower bound is then forced to 1, so start values are checked from 1 whatever minimum
      // the width lookup produced.
      minValueSerial = (long)1;
    }

    // OK
    private void ButtonOK_Click(object sender, System.EventArgs e)
    {
      // Start values are checked again on OK because the live checks in TextChanged only update
      // the end label. Text that is empty or out of range would otherwise be accepted.
      if (radioButtonFaultyAllocate.Checked)
      {
        // The highest allowed start leaves room for one new serial per faulty record. For example,
        // a maximum of 9999 with 5 faulty serials gives a highest start of 9994.
        long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.FaultySerialNumbers;

        // The parsed value is not used here. Only the pass or fail result matters.
        long valueStart;
        // Unlike the live checks, this call passes true as its last argument. A failed check
        // returns before DialogResult is set, so the dialog stays open for correction.
        if (!CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxFaultyStart, false, minValueSerial, maxNewStart, out valueStart, true))
          return;
      }

      // Same check for duplicates, with the duplicated serial count taking the faulty count's
      // place.
      if (radioButtonDuplicateAllocate.Checked)
      {
        long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.DuplicatedSerialNumbers;

        long valueStart;
        if (!CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDuplicateStart, false, minValueSerial, maxNewStart, out valueStart, true))
          return;
      }

      // Renumbering must fit every record, so the whole collection count is taken off the maximum.
      if (radioButtonNewAllocate.Checked)
      {
        // For example, a maximum of 9999 with 250 records gives a highest start of 9749.
        long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.Count;

        long valueStart;
        if (!CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewStart, false, minValueSerial, maxNewStart, out valueStart, true))
          return;
      }

      // DialogResult is set only after every enabled allocation start has passed its range check.
      // The caller reads the chosen options from the public controls.
      this.DialogResult = DialogResult.OK;
      // Close is called as well, because setting DialogResult alone only ends a form that was
      // shown modally.
      this.Close();
    }

    /// <summary>
    /// The designer already gives this button DialogResult.Cancel, so setting it again here keeps
    /// the result the same whichever way the click is handled.
    /// </summary>
    private void ButtonCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }
    #endregion

    #region Component events

    // FAULTY
    private void radioButtonFaultyAllocate_CheckedChanged(object sender, System.EventArgs e)
    {
      // CheckedChanged also fires when the button loses its check, so the same assignments disable
      // the inputs when another choice is picked.
      textBoxFaultyStart.Enabled = radioButtonFaultyAllocate.Checked;
      labelFaultyStart.Visible = radioButtonFaultyAllocate.Checked;
      labelFaultyEnd.Visible = radioButtonFaultyAllocate.Checked;
    }

    /// <summary>
    /// This runs on every keystroke to preview the last serial that would be allocated. It leaves
    /// the text unchanged and never blocks input.
    /// </summary>
    private void textBoxFaultyStart_TextChanged(object sender, System.EventArgs e)
    {
      // Recomputed on each keystroke from the current collection, so the limit follows any change
      // to the counts.
      long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.FaultySerialNumbers;

      long valueStart;
      // The final false argument is the difference from the check on OK, which passes true.
      if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxFaultyStart, false, minValueSerial, maxNewStart, out valueStart, false))
      {
        // Serials are allocated one per faulty record, counting up from the start. For example, a
        // start of 100 with 5 faulty serials gives 100 to 104.
        long valueEnd = valueStart + rdd.RawSerialDetailCollection.FaultySerialNumbers - 1;
        // The preview is shown only after the start has passed the range check, so it never goes
        // above the maximum serial.
        labelFaultyEnd.Text = valueEnd.ToString();
      }
      else
      {
        // When the text does not parse or falls outside the range, the end preview is cleared
        // instead of showing a stale value.
        labelFaultyEnd.Text = "";
      }
    }


    // DUPLICATE
    private void radioButtonDuplicateAllocate_CheckedChanged(object sender, System.EventArgs e)
    {
      // Mirrors the faulty handler: the start box and both labels follow this button's checked
      // state.
      textBoxDuplicateStart.Enabled = radioButtonDuplicateAllocate.Checked;
      labelDuplicateStart.Visible = radioButtonDuplicateAllocate.Checked;
      labelDuplicateEnd.Visible = radioButtonDuplicateAllocate.Checked;
    }

    private void textBoxDuplicateStart_TextChanged(object sender, System.EventArgs e)
    {
      // The range follows the same rule as for faulty serials, using the count of duplicated
      // serials instead.
      long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.DuplicatedSerialNumbers;

      long valueStart;
      if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxDuplicateStart, false, minValueSerial, maxNewStart, out valueStart, false))
      {
        // For example, a start of 50 with 3 duplicated serials gives 50 to 52.
        long valueEnd = valueStart + rdd.RawSerialDetailCollection.DuplicatedSerialNumbers - 1;
        labelDuplicateEnd.Text = valueEnd.ToString();
      }
      else
      {
        labelDuplicateEnd.Text = "";
      }
    }


    // REPLACE
    private void radioButtonNewAllocate_CheckedChanged(object sender, System.EventArgs e)
    {
      // Switches on the start box and its start and end labels, but not the offset box.
      textBoxNewStart.Enabled = radioButtonNewAllocate.Checked;
      labelNewStart.Visible = radioButtonNewAllocate.Checked;
      labelNewEnd.Visible = radioButtonNewAllocate.Checked;
    }

    private void textBoxNewStart_TextChanged(object sender, System.EventArgs e)
    {
      // Renumbering covers every record in the collection, so the highest start is the maximum
      // serial minus the record count.
      long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.Count;

      long valueStart;
      if (CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewStart, false, minValueSerial, maxNewStart, out valueStart, false))
      {
        // For example, 250 records starting at 1 run from 1 to 250.
        long valueEnd = valueStart + rdd.RawSerialDetailCollection.Count - 1;
        // The end preview appears only for a start that passed the check, otherwise it is cleared
        // below.
        labelNewEnd.Text = valueEnd.ToString();
      }
      else
      {
        labelNewEnd.Text = "";
      }
    }

    /// <summary>
    /// Controls only the offset text box and its single label, as this option has no end preview.
    /// </summary>
    private void radioButtonNewAdd_CheckedChanged(object sender, System.EventArgs e)
    {
      textBoxNewAdd.Enabled = radioButtonNewAdd.Checked;
      labelNewAdd.Visible = radioButtonNewAdd.Checked;
    }

    private void textBoxNewAdd_TextChanged(object sender, System.EventArgs e)
    {
      // The offset range keeps shifted serials inside the allowed range. For example, with a
      // lowest serial of 10, a highest of 500 and a maximum of 9999, the accepted offsets run from
      // 9 to 9499.
      long maxNewStart = maxValueSerial - rdd.RawSerialDetailCollection.HighestSerialNumber;
      // The lowest accepted offset is one below the lowest serial in the collection.
      long minNewStart = rdd.RawSerialDetailCollection.LowestSerialNumber - 1;

      // There is no end preview for offsets, so the parsed value is thrown away.
      long valueStart;
      // The result is not stored. The call only checks the text as it is typed.
      CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewAdd, false, minNewStart, maxNewStart, out valueStart, false);
    }


    /// <summary>
    /// Both column and width pairs switch together, because a combined serial needs both source
    /// columns.
    /// </summary>
    private void radioButtonNewCombine_CheckedChanged(object sender, System.EventArgs e)
    {
      // The first column and width pair follow the combine button's checked state.
      textBoxNewColumn1.Enabled = radioButtonNewCombine.Checked;
      textBoxNewWidth1.Enabled = radioButtonNewCombine.Checked;
      labelNewColumn1.Visible = radioButtonNewCombine.Checked;
      labelNewWidth1.Visible = radioButtonNewCombine.Checked;

      // The second pair follows the same state, so neither pair can be enabled alone.
      textBoxNewColumn2.Enabled = radioButtonNewCombine.Checked;
      textBoxNewWidth2.Enabled = radioButtonNewCombine.Checked;
      labelNewColumn2.Visible = radioButtonNewCombine.Checked;
      labelNewWidth2.Visible = radioButtonNewCombine.Checked;
    }

    /// <summary>
    /// Checks the text only. The typed value is not kept here, and the caller reads the text box.
    /// </summary>
    private void textBoxNewColumn1_TextChanged(object sender, System.EventArgs e)
    {
      int value;
      // The start column must be between 1 and the longest serial length found in the raw data.
      CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewColumn1, false, 1, rdd.MaxSerialLength, out value, false);
    }

    /// <summary>
    /// Limits the first part's width to between 1 and 20, as described below for each part.
    /// </summary>
    private void textBoxNewWidth1_TextChanged(object sender, System.EventArgs e)
    {
      int value;
      // Each part of a combined serial is limited to a width from 1 to 20.
      CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewWidth1, false, 1, 20, out value, false);
    }

    /// <summary>
    /// The upper limit comes from the raw data, so it can differ between data sets.
    /// </summary>
    private void textBoxNewColumn2_TextChanged(object sender, System.EventArgs e)
    {
      int value;
      // The second pair passes true as the third argument where the first pair passes false. Keep
      // this difference if the checks are merged.
      CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewColumn2, true, 1, rdd.MaxSerialLength, out value, false);
    }

    private void textBoxNewWidth2_TextChanged(object sender, System.EventArgs e)
    {
      int value;
      // The same 1 to 20 width rule as the first pair, with true as the third argument to match
      // the second column check.
      CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxNewWidth2, true, 1, 20, out value, false);
    }

    #endregion
  }
}
