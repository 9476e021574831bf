/*
 * A dialog that turns the report object in rd into a file, as plain XML or as HTML made by an XSLT
 * transform, and then opens it, sends it to an editor or reports where it was saved. The
 * constructor fills the style list from the report type, and that step also sets rd.FileName,
 * which the save dialogs later use for the default name. Browsing for a stylesheet sets browsed
 * and strBrowsed, and picking a built-in style clears them again. OK runs DoReport, which
 * serialises with XmlSerializer and writes the output. The form then closes whether or not a file
 * was written.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Xsl;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
  /// <summary>
  /// Report Output Form
  /// </summary>
  public class FormReportOut : System.Windows.Forms.Form
  {
    #region Class Fields
    /// <summary>
    /// Supplies the project settings (font, viewer and editor programs), the help provider and the
    /// project directory.
    /// </summary>
    private Companion mainClass;
    /// <summary>
    /// Source of the project name and directory used to build default output file names.
    /// </summary>
    private ProjectDistinct pdMain;
    /// <summary>
    /// Holds the object to serialise, its report type, extra serialiser types, the output base name
    /// and the built-in stylesheet text chosen in DoReport.
    /// </summary>
    private ReportDetails rd;
    /// <summary>
    /// True while a user-chosen XSLT file, held in strBrowsed, overrides the built-in style list.
    /// </summary>
    private bool browsed;
    private string strBrowsed;
    #endregion
    #region Windows Control Fields
    private System.Windows.Forms.RadioButton radioButtonMake;
    private System.Windows.Forms.RadioButton radioButtonView;
    private System.Windows.Forms.RadioButton radioButtonEdit;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton radioButtonHTML;
    private System.Windows.Forms.RadioButton radioButtonXML;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.ListBox listBoxBuiltIn;
    private System.Windows.Forms.SaveFileDialog saveFileDialogXML;
    private System.Windows.Forms.SaveFileDialog saveFileDialogHTML;
    private System.Windows.Forms.OpenFileDialog openFileDialogXSLT;
    private System.Windows.Forms.Label labelBrowsedFile;
    private System.Windows.Forms.Button buttonBrowse;
    private System.Windows.Forms.Label labelBrowsedPath;
    private System.Windows.Forms.Label labelOut;
    /// <summary>
    /// Holds all seven built-in style names as resource strings. ListBuiltInHTML copies entries
    /// from it into listBoxBuiltIn, which the user sees.
    /// </summary>
    private System.Windows.Forms.ListBox listBoxNotSeen;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion
    #region Constructor
    /// <summary>
    /// Report Output Form
    /// </summary>
    public FormReportOut(Companion mainClassIn, ProjectDistinct pdMainIn, ReportDetails rdIn)
    {
      InitializeComponent();
      this.mainClass = mainClassIn;
      this.pdMain = pdMainIn;
      this.rd = rdIn;
      this.browsed = false;
      // The font comes from the project settings and is applied after InitializeComponent, so it
      // replaces the designer's font.
      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
      this.helpProviderCompanion = mainClass.helpProviderCompanion;
      string strDirDefault = mainClass.GetProjectDirectory();
      // All three file dialogs start in the project directory. RestoreDirectory puts the working
      // directory back after each one closes.
      openFileDialogXSLT.InitialDirectory = strDirDefault;
      saveFileDialogXML.InitialDirectory = strDirDefault;
      saveFileDialogHTML.InitialDirectory = strDirDefault;
      // Filling the list comes first because it selects index 0, and DoReport maps that index to a
      // stylesheet.
      ListBuiltInHTML();
      ShowBuiltInHTML();
    }
    #endregion
    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        if (components != null)
          components.Dispose();
      base.Dispose(disposing);
    }
    #endregion
    #region InitializeComponent
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReportOut));
      this.radioButtonMake = new System.Windows.Forms.RadioButton();
      this.radioButtonView = new System.Windows.Forms.RadioButton();
      this.radioButtonEdit = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.listBoxNotSeen = new System.Windows.Forms.ListBox();
      this.labelOut = new System.Windows.Forms.Label();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelBrowsedPath = new System.Windows.Forms.Label();
      this.labelBrowsedFile = new System.Windows.Forms.Label();
      this.buttonBrowse = new System.Windows.Forms.Button();
      this.listBoxBuiltIn = new System.Windows.Forms.ListBox();
      this.radioButtonXML = new System.Windows.Forms.RadioButton();
      this.radioButtonHTML = new System.Windows.Forms.RadioButton();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.saveFileDialogXML = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogHTML = new System.Windows.Forms.SaveFileDialog();
      this.openFileDialogXSLT = new System.Windows.Forms.OpenFileDialog();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // radioButtonMake
      // 
      resources.ApplyResources(this.radioButtonMake, "radioButtonMake");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonMake, resources.GetString("radioButtonMake.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonMake, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonMake.HelpNavigator"))));
      this.radioButtonMake.Name = "radioButtonMake";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonMake, ((bool)(resources.GetObject("radioButtonMake.ShowHelp"))));
      // 
      // radioButtonView
      // 
      resources.ApplyResources(this.radioButtonView, "radioButtonView");
      this.radioButtonView.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonView, resources.GetString("radioButtonView.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonView, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonView.HelpNavigator"))));
      this.radioButtonView.Name = "radioButtonView";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonView, ((bool)(resources.GetObject("radioButtonView.ShowHelp"))));
      this.radioButtonView.TabStop = true;
      // 
      // radioButtonEdit
      // 
      resources.ApplyResources(this.radioButtonEdit, "radioButtonEdit");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonEdit, resources.GetString("radioButtonEdit.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonEdit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonEdit.HelpNavigator"))));
      this.radioButtonEdit.Name = "radioButtonEdit";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonEdit, ((bool)(resources.GetObject("radioButtonEdit.ShowHelp"))));
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.listBoxNotSeen);
      this.groupBox2.Controls.Add(this.labelOut);
      this.groupBox2.Controls.Add(this.radioButtonView);
      this.groupBox2.Controls.Add(this.radioButtonEdit);
      this.groupBox2.Controls.Add(this.radioButtonMake);
      this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBox2, resources.GetString("groupBox2.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBox2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox2.HelpNavigator"))));
      this.groupBox2.Name = "groupBox2";
      this.helpProviderCompanion.SetShowHelp(this.groupBox2, ((bool)(resources.GetObject("groupBox2.ShowHelp"))));
      this.groupBox2.TabStop = false;
      // 
      // listBoxNotSeen
      // 
      resources.ApplyResources(this.listBoxNotSeen, "listBoxNotSeen");
      this.listBoxNotSeen.FormattingEnabled = true;
      this.listBoxNotSeen.Items.AddRange(new object[] {
            resources.GetString("listBoxNotSeen.Items"),
            resources.GetString("listBoxNotSeen.Items1"),
            resources.GetString("listBoxNotSeen.Items2"),
            resources.GetString("listBoxNotSeen.Items3"),
            resources.GetString("listBoxNotSeen.Items4"),
            resources.GetString("listBoxNotSeen.Items5"),
            resources.GetString("listBoxNotSeen.Items6")});
      this.listBoxNotSeen.Name = "listBoxNotSeen";
      this.helpProviderCompanion.SetShowHelp(this.listBoxNotSeen, ((bool)(resources.GetObject("listBoxNotSeen.ShowHelp"))));
      // 
      // labelOut
      // 
      resources.ApplyResources(this.labelOut, "labelOut");
      this.labelOut.ForeColor = System.Drawing.SystemColors.ActiveCaption;
      this.labelOut.Name = "labelOut";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
      this.buttonOK.Name = "buttonOK";
      this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.labelBrowsedPath);
      this.groupBox1.Controls.Add(this.labelBrowsedFile);
      this.groupBox1.Controls.Add(this.buttonBrowse);
      this.groupBox1.Controls.Add(this.listBoxBuiltIn);
      this.groupBox1.Controls.Add(this.radioButtonXML);
      this.groupBox1.Controls.Add(this.radioButtonHTML);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.groupBox1, resources.GetString("groupBox1.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.groupBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox1.HelpNavigator"))));
      this.groupBox1.Name = "groupBox1";
      this.helpProviderCompanion.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
      this.groupBox1.TabStop = false;
      // 
      // labelBrowsedPath
      // 
      resources.ApplyResources(this.labelBrowsedPath, "labelBrowsedPath");
      this.labelBrowsedPath.Name = "labelBrowsedPath";
      this.helpProviderCompanion.SetShowHelp(this.labelBrowsedPath, ((bool)(resources.GetObject("labelBrowsedPath.ShowHelp"))));
      // 
      // labelBrowsedFile
      // 
      resources.ApplyResources(this.labelBrowsedFile, "labelBrowsedFile");
      this.labelBrowsedFile.Name = "labelBrowsedFile";
      // 
      // buttonBrowse
      // 
      resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
      this.buttonBrowse.Name = "buttonBrowse";
      this.buttonBrowse.UseVisualStyleBackColor = true;
      this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
      // 
      // listBoxBuiltIn
      // 
      resources.ApplyResources(this.listBoxBuiltIn, "listBoxBuiltIn");
      this.listBoxBuiltIn.FormattingEnabled = true;
      this.listBoxBuiltIn.Name = "listBoxBuiltIn";
      this.listBoxBuiltIn.SelectedIndexChanged += new System.EventHandler(this.listBoxBuiltIn_SelectedIndexChanged);
      // 
      // radioButtonXML
      // 
      resources.ApplyResources(this.radioButtonXML, "radioButtonXML");
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonXML, resources.GetString("radioButtonXML.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonXML, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonXML.HelpNavigator"))));
      this.radioButtonXML.Name = "radioButtonXML";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonXML, ((bool)(resources.GetObject("radioButtonXML.ShowHelp"))));
      this.radioButtonXML.CheckedChanged += new System.EventHandler(this.radioButtonXML_CheckedChanged);
      // 
      // radioButtonHTML
      // 
      resources.ApplyResources(this.radioButtonHTML, "radioButtonHTML");
      this.radioButtonHTML.Checked = true;
      this.helpProviderCompanion.SetHelpKeyword(this.radioButtonHTML, resources.GetString("radioButtonHTML.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.radioButtonHTML, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioButtonHTML.HelpNavigator"))));
      this.radioButtonHTML.Name = "radioButtonHTML";
      this.helpProviderCompanion.SetShowHelp(this.radioButtonHTML, ((bool)(resources.GetObject("radioButtonHTML.ShowHelp"))));
      this.radioButtonHTML.TabStop = true;
      this.radioButtonHTML.CheckedChanged += new System.EventHandler(this.radioButtonHTML_CheckedChanged);
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // saveFileDialogXML
      // 
      this.saveFileDialogXML.DefaultExt = "xml";
      resources.ApplyResources(this.saveFileDialogXML, "saveFileDialogXML");
      this.saveFileDialogXML.RestoreDirectory = true;
      // 
      // saveFileDialogHTML
      // 
      this.saveFileDialogHTML.DefaultExt = "html";
      resources.ApplyResources(this.saveFileDialogHTML, "saveFileDialogHTML");
      this.saveFileDialogHTML.RestoreDirectory = true;
      // 
      // openFileDialogXSLT
      // 
      this.openFileDialogXSLT.DefaultExt = "xslt";
      resources.ApplyResources(this.openFileDialogXSLT, "openFileDialogXSLT");
      this.openFileDialogXSLT.RestoreDirectory = true;
      // 
      // FormReportOut
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.groupBox2);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MinimizeBox = false;
      this.Name = "FormReportOut";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion
    #region OK, Cancel, Edit HTML Radio
    /// <summary>
    /// OK button has been clicked
    /// </summary>
    private void ButtonOK_Click(object sender, System.EventArgs e)
    {
      // The caller's cursor is restored in finally, so the wait cursor cannot stay on if DoReport
      // throws.
      Cursor currentCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      try
      {
        DoReport();
      }
      finally
      {
        this.Cursor = currentCursor;
      }
      // The form closes even when DoReport returned early because a save dialog was cancelled.
      this.Close(); // Close this dialogue.
    }
    private void radioButtonHTML_CheckedChanged(object sender, System.EventArgs e)
    {
      // Each handler acts only for the button that became checked. Switching format therefore
      // refreshes the controls once, not twice.
      if (radioButtonHTML.Checked)
        ShowBuiltInHTML();
    }
    /// <summary>
    /// The xml radio button has been changed.
    /// </summary> 
    private void radioButtonXML_CheckedChanged(object sender, System.EventArgs e)
    {
      if (radioButtonXML.Checked)
        ShowBuiltInHTML();
    }
    #endregion
    #region Browse
    /// <summary>
    /// The list of built in html files has changed.
    /// </summary>
    private void listBoxBuiltIn_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Choosing a built-in style drops any browsed stylesheet. Setting SelectedIndex in
      // ListBuiltInHTML also raises this event.
      this.browsed = false;
      labelBrowsedPath.Text = null;
      labelBrowsedFile.Text = null;
    }
    /// <summary>
    /// Choose to browse for an XSLT file.
    /// </summary>
    private void buttonBrowse_Click(object sender, System.EventArgs e)
    {
      // If the dialog is cancelled, any earlier browsed file stays in effect.
      if (openFileDialogXSLT.ShowDialog() == DialogResult.OK)
      {
        browsed = true;
        strBrowsed = openFileDialogXSLT.FileName;
        labelBrowsedPath.Text = Path.GetDirectoryName(strBrowsed);
        labelBrowsedFile.Text = Path.GetFileName(strBrowsed);
      }
    }
    #endregion
    #region Built In
    /// <summary>
    /// Sets up a list of builtin styles
    /// </summary>
    private void ListBuiltInHTML()
    {
      listBoxBuiltIn.Items.Clear();
      // A summary report offers only hidden entry 0. A questionnaire offers entries 1 to 6, so
      // list index 0 to 5 here lines up with the six questionnaire stylesheets picked in DoReport.
      if (rd.rt == ReportType.eSummary)
      {
        rd.FileName = "Summary";
        listBoxBuiltIn.Items.Add(listBoxNotSeen.Items[0].ToString());
      }
      else if (rd.rt == ReportType.eQuestionnaire)
      {
        rd.FileName = "Questionnaire";
        for (int n = 1; n <= 6; n++)
          listBoxBuiltIn.Items.Add(listBoxNotSeen.Items[n].ToString());
      }
      listBoxBuiltIn.SelectedIndex = 0;
      labelOut.Text = rd.FileName;
    }
    /// <summary>
    /// Shows or hides list and browse for HTML buttons.
    /// </summary>
    private void ShowBuiltInHTML()
    {
      // Style choice only matters for HTML output, so the list and Browse button are disabled
      // while XML is selected.
      if (radioButtonHTML.Checked == false)
      {
        listBoxBuiltIn.Enabled = false;
        buttonBrowse.Enabled = false;
      }
      else
      {
        listBoxBuiltIn.Enabled = true;
        buttonBrowse.Enabled = true;
      }
    }
    #endregion
    #region Make Report and put it in to file name
    /// <summary>
    /// Starts the window finding the directory and file name to use.
    /// </summary>
    private void DoReport()
    {
      // Get XML serializer object.
      XmlSerializer ser = null;
      string strXMLOut = null;
      string strHTMLOut = null;
      try // (Get XML serializer object.)
      {
        // ExtraTypes, when given, lets the serialiser handle types beyond the declared type of the
        // report object.
        if (rd.ExtraTypes == null)
          ser = new XmlSerializer(rd.ClassObjectToReport.GetType());
        else
          ser = new XmlSerializer(rd.ClassObjectToReport.GetType(), rd.ExtraTypes);
        if (radioButtonXML.Checked)
        {
          // Default name example: project "Alpha" with FileName "Summary" gives "Alpha
          // Summary.xml" in the project directory. ChangeExtension appends the extension because
          // the combined name has none.
          saveFileDialogXML.FileName = Path.ChangeExtension(Path.Combine(pdMain.Pdp.ProjectDirectory, pdMain.Pdp.ProjectName + " " + rd.FileName), ".xml");
          if (saveFileDialogXML.ShowDialog() != DialogResult.OK)
            return;
          strXMLOut = saveFileDialogXML.FileName;
        }
        else // HTML
        {
          // A browsed stylesheet takes priority, so the built-in text is chosen only when nothing
          // was browsed.
          if (browsed == false)
          {
            if (rd.rt == ReportType.eSummary)
              rd.strStyleHTML = Properties.Resources.Report_Summary_HTML;
            if (rd.rt == ReportType.eQuestionnaire)
            {
              // Index 0 and also -1 (no selection) both pick the simple interview stylesheet.
              if (listBoxBuiltIn.SelectedIndex <= 0)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Interview_Simple_HTML;
              else if (listBoxBuiltIn.SelectedIndex == 1)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Interview_Locs_HTML;
              else if (listBoxBuiltIn.SelectedIndex == 2)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Check_Simple_HTML;
              else if (listBoxBuiltIn.SelectedIndex == 3)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Check_Locs_HTML;
              else if (listBoxBuiltIn.SelectedIndex == 4)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Entry_List_HTML;
              else if (listBoxBuiltIn.SelectedIndex == 5)
                rd.strStyleHTML = Properties.Resources.Questionnaire_Instructions_HTML;
            }
          }
          // Unlike the XML default, this name is not joined to the project directory. The dialog's
          // InitialDirectory decides where it starts.
          saveFileDialogHTML.FileName = Path.ChangeExtension(pdMain.Pdp.ProjectName + " " + rd.FileName, ".html");
          if (saveFileDialogHTML.ShowDialog() != DialogResult.OK)
            return;
          strHTMLOut = saveFileDialogHTML.FileName;
        }
      }
      catch (Exception e)
      {
        // Serialiser creation and the save dialogs share this handler, and nothing has been
        // written to disk when it runs.
        MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }
      /* Got XML serializer object, 
       * stream and file that have been opened for writing where to find the 
       * XSLT style sheet.
      */
      MemoryStream sMemXMLIn = null;
      XmlTextWriter xtlXMLWriter = null;
      XmlTextWriter xtlXMLInTempWriter = null;
      string strFileToView = null;
      try // (open stream to xml temp file, serialise into xml there, close levels)
      {
        if (radioButtonXML.Checked) // Only need the Out (file) XML, and no XSLT.
        {
          // XML output serialises straight into the chosen file. No XSLT step is involved.
          xtlXMLInTempWriter = new XmlTextWriter(strXMLOut /*File*/, System.Text.Encoding.UTF8);
          xtlXMLInTempWriter.Formatting = System.Xml.Formatting.Indented;
          ser.Serialize(xtlXMLInTempWriter, rd.ClassObjectToReport);
          xtlXMLInTempWriter.Close();
          ser = null;
          xtlXMLInTempWriter = null;
          strFileToView = strXMLOut; // File we've just written to.
        }
        else // Pass it through XSLT transform to HTML.
        {
          XslCompiledTransform xslt = new XslCompiledTransform();
          if (browsed)
            xslt.Load(strBrowsed);
          else // Not browsed - HTML file is internal.
          {
            // The built-in stylesheet is a string, so it is encoded as UTF-8 into a memory stream
            // that XslCompiledTransform can load through a reader.
            XmlTextReader xtlHTML = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(rd.strStyleHTML)) { Position = 0 });
            xslt.Load(xtlHTML);
          }
          xtlXMLWriter = new System.Xml.XmlTextWriter(strHTMLOut, System.Text.Encoding.UTF8);
          xtlXMLWriter.Formatting = System.Xml.Formatting.Indented;
          // For HTML, the object is serialised into memory first, then read back as the
          // transform's input.
          sMemXMLIn = new MemoryStream();
          xtlXMLInTempWriter = new System.Xml.XmlTextWriter(sMemXMLIn, System.Text.Encoding.UTF8);
          ser.Serialize(xtlXMLInTempWriter, rd.ClassObjectToReport);
          xtlXMLInTempWriter = null;
          ser = null;
          // Rewinding to 0 is needed because serialising left the stream at its end. Without it,
          // XPathDocument would find no content.
          sMemXMLIn.Position = 0;
          XPathDocument xpathMemory = new XPathDocument(sMemXMLIn);
          // The transform writes the HTML result through xtlXMLWriter into strHTMLOut.
          xslt.Transform(xpathMemory, null, xtlXMLWriter);
          xslt = null;
          xpathMemory = null;
          if (xtlXMLWriter != null)
          {
            xtlXMLWriter.Close();
            xtlXMLWriter = null;
          }
          sMemXMLIn.Close();
          sMemXMLIn = null;
          strFileToView = strHTMLOut;
        }
        #region View ## Edit ## Message
        if (radioButtonView.Checked)
        {
          Process procView = new Process();
          // With no viewer configured, the quoted file path itself is started. The quotes keep
          // paths with spaces as one argument.
          if (string.IsNullOrWhiteSpace(mainClass.psMain.ProgramViewHTML))
            procView.StartInfo.FileName = "\"" + strFileToView + "\"";
          else
          {
            procView.StartInfo.FileName = mainClass.psMain.ProgramViewHTML;
            procView.StartInfo.Arguments = "\"" + strFileToView + "\"";
          }
          procView.Start();
        }
        else if (radioButtonEdit.Checked)
        {
          // Only a null editor setting is caught here. Any other value is started as the editor
          // program, with the file as its argument.
          if (mainClass.psMain.ProgramEditHTML == null)
            MessageBox.Show(AllTexts.ERR_Settings_EditHTML, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          else
          {
            Process procEdit = new Process();
            procEdit.StartInfo.FileName = mainClass.psMain.ProgramEditHTML;
            procEdit.StartInfo.Arguments = "\"" + strFileToView + "\"";
            procEdit.Start();
          }
        }
        else // If not view or edit then inform user that it has been made.
        {
          // The saved path is appended directly to the message text.
          MessageBox.Show(AllTexts.INF_File_Saved + strFileToView, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
      finally // (Closing everything that should be closed.)
      {
        // Writers and the stream are closed here if an exception skipped their normal close.
        if (xtlXMLWriter != null)
          xtlXMLWriter.Close();
        if (xtlXMLInTempWriter != null)
        {
          // Closing this XmlTextWriter also closes its underlying stream. sMemXMLIn is cleared so
          // the same stream is not closed twice.
          xtlXMLInTempWriter.Close();
          sMemXMLIn = null;
        }
        if (sMemXMLIn != null)
          sMemXMLIn.Close();
      }
    }
    #endregion
  }
}
