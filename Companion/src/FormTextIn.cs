/*
 * A window that gathers source text and then copies pieces of it into the question editor of the
 * entry-update form passed to its constructor. Text arrives by pasting from the clipboard, by
 * dropping onto the rich text box, or by opening a plain or rich text file. The user selects part
 * of that text and picks a context-menu item. Name, question-text and response items go through
 * TextInDo, and answer-type items go through TextInDoType. Both act only when the entry showing in
 * formEU is non-null and has EntryTypes.ResponseType, and both hand focus back to this window
 * after each editor update so the user can keep selecting.
 */
namespace VeldaTro.Britenix.Program
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using VeldaTro.Britenix.Library;
  using VeldaTro.Britenix.Portable.Library;

  public class FormTextIn : System.Windows.Forms.Form
  {
    #region Class definitions

    /// <summary>
    /// Chooses which part of the question TextInDo fills from the selection; answer types take the
    /// separate TextInDoType path with an AnswerType value instead.
    /// </summary>
    private enum TextInTypes : short
    {
      Unknown = 0,
      QuestionName,
      QuestionText,
      AnswerType,
      ResponseText,
      ResponsesAdd,
    }

    #endregion // end of  Class definitions

    #region Fields


    /// <summary>
    /// Source of the project directory for the open dialog, the general font from project settings,
    /// and the help provider this form switches to.
    /// </summary>
    private VeldaTro.Britenix.Program.Companion mainClass;
    /// <summary>
    /// The editor that receives the selected text; its current entry, question control and
    /// add-question action are all reached through this reference.
    /// </summary>
    private VeldaTro.Britenix.Program.FormEntryUpdate formEU;
    private VeldaTro.Britenix.Library.ProjectDistinct pdMain;
    /// <summary>
    /// Full path of the last file opened; it is also copied into labelTextInFileName.
    /// </summary>
    private string sTextFileOpenName;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Button buttonPaste;
    private System.Windows.Forms.OpenFileDialog openFileDialogTextIn;
    private System.Windows.Forms.RichTextBox richTextBoxTextIn;
    private System.Windows.Forms.Label labelTextInFileName;
    private System.Windows.Forms.Button buttonOpenTextFile;
    private System.Windows.Forms.ContextMenu contextMenuTextIn;
    private System.Windows.Forms.MenuItem menuContextName;
    private System.Windows.Forms.MenuItem menuContextText;
    private System.Windows.Forms.MenuItem menuContextResponse;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuContextTypeSingle;
    private System.Windows.Forms.MenuItem menuContextTypeInteger;
    private System.Windows.Forms.MenuItem menuContextTypeFloat;
    private System.Windows.Forms.MenuItem menuContextTypeDate;
    private System.Windows.Forms.MenuItem menuContextTypeTime;
    private System.Windows.Forms.MenuItem menuContextTypeCharacter;
    private System.Windows.Forms.MenuItem menuContextTypeMulti;
    private System.Windows.Forms.MenuItem menuContextTypeVerbatim;
    private System.Windows.Forms.MenuItem menuContextTypeNone;
    private System.Windows.Forms.MenuItem menuContextResponsesAdd;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    private System.Windows.Forms.MenuItem menuItem2;

    #endregion // end of  Fields

    public FormTextIn( VeldaTro.Britenix.Program.Companion mainClassIn, VeldaTro.Britenix.Program.FormEntryUpdate formEUIn, VeldaTro.Britenix.Library.ProjectDistinct pdMainIn )
    {

      InitializeComponent();
      // Drag handlers are attached here rather than in designer code; they only fire because
      // AllowDrop is set true on the box in InitializeComponent.
      richTextBoxTextIn.DragDrop += new System.Windows.Forms.DragEventHandler( this.richTextBoxTextIn_DragDrop );
      richTextBoxTextIn.DragEnter += new System.Windows.Forms.DragEventHandler( this.richTextBoxTextIn_DragEnter );

      this.mainClass = mainClassIn;
      this.formEU = formEUIn;
      this.pdMain = pdMainIn;
      // Set after InitializeComponent so the project font overrides the font applied from
      // resources; with AutoScaleMode.Font the layout scales to it.
      this.Font = HandleProjectSettings.GetFontGeneral( this.mainClass.psMain );
      this.helpProviderCompanion = this.mainClass.helpProviderCompanion;

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( this.components != null ) )
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTextIn));
      this.buttonPaste = new System.Windows.Forms.Button();
      this.openFileDialogTextIn = new System.Windows.Forms.OpenFileDialog();
      this.richTextBoxTextIn = new System.Windows.Forms.RichTextBox();
      this.contextMenuTextIn = new System.Windows.Forms.ContextMenu();
      this.menuContextName = new System.Windows.Forms.MenuItem();
      this.menuContextText = new System.Windows.Forms.MenuItem();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.menuContextTypeSingle = new System.Windows.Forms.MenuItem();
      this.menuContextTypeMulti = new System.Windows.Forms.MenuItem();
      this.menuContextTypeInteger = new System.Windows.Forms.MenuItem();
      this.menuContextTypeFloat = new System.Windows.Forms.MenuItem();
      this.menuContextTypeCharacter = new System.Windows.Forms.MenuItem();
      this.menuContextTypeDate = new System.Windows.Forms.MenuItem();
      this.menuContextTypeTime = new System.Windows.Forms.MenuItem();
      this.menuContextTypeVerbatim = new System.Windows.Forms.MenuItem();
      this.menuContextTypeNone = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuContextResponse = new System.Windows.Forms.MenuItem();
      this.menuContextResponsesAdd = new System.Windows.Forms.MenuItem();
      this.labelTextInFileName = new System.Windows.Forms.Label();
      this.buttonOpenTextFile = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // buttonPaste
      // 
      resources.ApplyResources(this.buttonPaste, "buttonPaste");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonPaste, resources.GetString("buttonPaste.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonPaste, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonPaste.HelpNavigator"))));
      this.buttonPaste.Name = "buttonPaste";
      this.helpProviderCompanion.SetShowHelp(this.buttonPaste, ((bool)(resources.GetObject("buttonPaste.ShowHelp"))));
      this.buttonPaste.Click += new System.EventHandler(this.buttonPaste_Click);
      // 
      // openFileDialogTextIn
      // 
      this.openFileDialogTextIn.DefaultExt = "txt";
      resources.ApplyResources(this.openFileDialogTextIn, "openFileDialogTextIn");
      this.openFileDialogTextIn.RestoreDirectory = true;
      // 
      // richTextBoxTextIn
      // 
      this.richTextBoxTextIn.AllowDrop = true;
      resources.ApplyResources(this.richTextBoxTextIn, "richTextBoxTextIn");
      this.richTextBoxTextIn.AutoWordSelection = true;
      this.richTextBoxTextIn.ContextMenu = this.contextMenuTextIn;
      this.helpProviderCompanion.SetHelpKeyword(this.richTextBoxTextIn, resources.GetString("richTextBoxTextIn.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.richTextBoxTextIn, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("richTextBoxTextIn.HelpNavigator"))));
      this.richTextBoxTextIn.HideSelection = false;
      this.richTextBoxTextIn.Name = "richTextBoxTextIn";
      this.helpProviderCompanion.SetShowHelp(this.richTextBoxTextIn, ((bool)(resources.GetObject("richTextBoxTextIn.ShowHelp"))));
      // 
      // contextMenuTextIn
      // 
      this.contextMenuTextIn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuContextName,
            this.menuContextText,
            this.menuItem1,
            this.menuItem2,
            this.menuContextResponse,
            this.menuContextResponsesAdd});
      // 
      // menuContextName
      // 
      this.menuContextName.Index = 0;
      resources.ApplyResources(this.menuContextName, "menuContextName");
      this.menuContextName.Click += new System.EventHandler(this.menuContextName_Click);
      // 
      // menuContextText
      // 
      this.menuContextText.Index = 1;
      resources.ApplyResources(this.menuContextText, "menuContextText");
      this.menuContextText.Click += new System.EventHandler(this.menuContextText_Click);
      // 
      // menuItem1
      // 
      this.menuItem1.Index = 2;
      this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuContextTypeSingle,
            this.menuContextTypeMulti,
            this.menuContextTypeInteger,
            this.menuContextTypeFloat,
            this.menuContextTypeCharacter,
            this.menuContextTypeDate,
            this.menuContextTypeTime,
            this.menuContextTypeVerbatim,
            this.menuContextTypeNone});
      resources.ApplyResources(this.menuItem1, "menuItem1");
      // 
      // menuContextTypeSingle
      // 
      this.menuContextTypeSingle.Index = 0;
      resources.ApplyResources(this.menuContextTypeSingle, "menuContextTypeSingle");
      this.menuContextTypeSingle.Click += new System.EventHandler(this.menuContextTypeSingle_Click);
      // 
      // menuContextTypeMulti
      // 
      this.menuContextTypeMulti.Index = 1;
      resources.ApplyResources(this.menuContextTypeMulti, "menuContextTypeMulti");
      this.menuContextTypeMulti.Click += new System.EventHandler(this.menuContextTypeMulti_Click);
      // 
      // menuContextTypeInteger
      // 
      this.menuContextTypeInteger.Index = 2;
      resources.ApplyResources(this.menuContextTypeInteger, "menuContextTypeInteger");
      this.menuContextTypeInteger.Click += new System.EventHandler(this.menuContextTypeInteger_Click);
      // 
      // menuContextTypeFloat
      // 
      this.menuContextTypeFloat.Index = 3;
      resources.ApplyResources(this.menuContextTypeFloat, "menuContextTypeFloat");
      this.menuContextTypeFloat.Click += new System.EventHandler(this.menuContextTypeFloat_Click);
      // 
      // menuContextTypeCharacter
      // 
      this.menuContextTypeCharacter.Index = 4;
      resources.ApplyResources(this.menuContextTypeCharacter, "menuContextTypeCharacter");
      this.menuContextTypeCharacter.Click += new System.EventHandler(this.menuContextTypeCharacter_Click);
      // 
      // menuContextTypeDate
      // 
      this.menuContextTypeDate.Index = 5;
      resources.ApplyResources(this.menuContextTypeDate, "menuContextTypeDate");
      this.menuContextTypeDate.Click += new System.EventHandler(this.menuContextTypeDate_Click);
      // 
      // menuContextTypeTime
      // 
      this.menuContextTypeTime.Index = 6;
      resources.ApplyResources(this.menuContextTypeTime, "menuContextTypeTime");
      this.menuContextTypeTime.Click += new System.EventHandler(this.menuContextTypeTime_Click);
      // 
      // menuContextTypeVerbatim
      // 
      this.menuContextTypeVerbatim.Index = 7;
      resources.ApplyResources(this.menuContextTypeVerbatim, "menuContextTypeVerbatim");
      this.menuContextTypeVerbatim.Click += new System.EventHandler(this.menuContextTypeVerbatim_Click);
      // 
      // menuContextTypeNone
      // 
      this.menuContextTypeNone.Index = 8;
      resources.ApplyResources(this.menuContextTypeNone, "menuContextTypeNone");
      this.menuContextTypeNone.Click += new System.EventHandler(this.menuContextTypeNone_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 3;
      resources.ApplyResources(this.menuItem2, "menuItem2");
      // 
      // menuContextResponse
      // 
      this.menuContextResponse.Index = 4;
      resources.ApplyResources(this.menuContextResponse, "menuContextResponse");
      this.menuContextResponse.Click += new System.EventHandler(this.menuContextResponse_Click);
      // 
      // menuContextResponsesAdd
      // 
      this.menuContextResponsesAdd.Index = 5;
      resources.ApplyResources(this.menuContextResponsesAdd, "menuContextResponsesAdd");
      this.menuContextResponsesAdd.Click += new System.EventHandler(this.menuContextResponsesAdd_Click);
      // 
      // labelTextInFileName
      // 
      this.labelTextInFileName.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelTextInFileName, resources.GetString("labelTextInFileName.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelTextInFileName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelTextInFileName.HelpNavigator"))));
      resources.ApplyResources(this.labelTextInFileName, "labelTextInFileName");
      this.labelTextInFileName.Name = "labelTextInFileName";
      this.helpProviderCompanion.SetShowHelp(this.labelTextInFileName, ((bool)(resources.GetObject("labelTextInFileName.ShowHelp"))));
      // 
      // buttonOpenTextFile
      // 
      resources.ApplyResources(this.buttonOpenTextFile, "buttonOpenTextFile");
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOpenTextFile, resources.GetString("buttonOpenTextFile.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOpenTextFile, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOpenTextFile.HelpNavigator"))));
      this.buttonOpenTextFile.Name = "buttonOpenTextFile";
      this.helpProviderCompanion.SetShowHelp(this.buttonOpenTextFile, ((bool)(resources.GetObject("buttonOpenTextFile.ShowHelp"))));
      this.buttonOpenTextFile.Click += new System.EventHandler(this.buttonOpenTextFile_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
      this.label1.Name = "label1";
      this.helpProviderCompanion.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // FormTextIn
      // 
      this.AllowDrop = true;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.labelTextInFileName);
      this.Controls.Add(this.richTextBoxTextIn);
      this.Controls.Add(this.buttonPaste);
      this.Controls.Add(this.buttonOpenTextFile);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.Name = "FormTextIn";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.FormTextIn_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion // end of  Windows Form Designer generated code

    /// <summary>
    /// The Closing handler is subscribed on Load, so it is attached once per load of the form.
    /// </summary>
    private void FormTextIn_Load( object sender, System.EventArgs e )
    {

      this.Closing += new System.ComponentModel.CancelEventHandler( this.Closing_Click );

    }

    private void Closing_Click( object sender, System.ComponentModel.CancelEventArgs e )
    {

      // Owner is null when the form was shown without one; in that case nothing is activated on
      // close.
      if ( this.Owner != null )
      {
        this.Owner.Activate();
      }

    }

    // DRAG AND DROP TO RichTextBox -------------------
    private void richTextBoxTextIn_DragEnter( System.Object sender, System.Windows.Forms.DragEventArgs e )
    {

      // Only text-like data is accepted, with a Copy effect so the drag source keeps its data;
      // setting None makes Windows refuse the drop.
      if ( e.Data.GetDataPresent( System.Windows.Forms.DataFormats.Text ) ||
        e.Data.GetDataPresent( System.Windows.Forms.DataFormats.Rtf ) ||
        e.Data.GetDataPresent( System.Windows.Forms.DataFormats.UnicodeText ) )
      {
        e.Effect = System.Windows.Forms.DragDropEffects.Copy;
      }
      else
      {
        e.Effect = System.Windows.Forms.DragDropEffects.None;
      }

    }

    private void richTextBoxTextIn_DragDrop( System.Object sender, System.Windows.Forms.DragEventArgs e )
    {

      // Formats are tried in order of richness: RTF keeps formatting, then Unicode, then ANSI
      // text. Each branch replaces the whole content rather than inserting at the caret.
      if ( e.Data.GetDataPresent( System.Windows.Forms.DataFormats.Rtf ) )
      {
        this.richTextBoxTextIn.Rtf = e.Data.GetData( System.Windows.Forms.DataFormats.Rtf ).ToString();
      }
      else if ( e.Data.GetDataPresent( System.Windows.Forms.DataFormats.UnicodeText ) )
      {
        this.richTextBoxTextIn.Text = e.Data.GetData( System.Windows.Forms.DataFormats.UnicodeText ).ToString();
      }
      else if ( e.Data.GetDataPresent( System.Windows.Forms.DataFormats.Text ) )
      {
        this.richTextBoxTextIn.Text = e.Data.GetData( System.Windows.Forms.DataFormats.Text ).ToString();
      }

    }

    // COPY OPERATIONS ---------------

    private void buttonPaste_Click( System.Object sender, System.EventArgs ef )
    // Paste text
    {
      // The cursor is saved so that finally restores it even when reading the clipboard or setting
      // Rtf throws.
      Cursor tmpCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      try
      {
        // Any exception from here on, including a failed cast or bad RTF, ends in the catch below
        // and is shown as a message instead of escaping the click.
        System.Windows.Forms.DataObject iData = (System.Windows.Forms.DataObject)System.Windows.Forms.Clipboard.GetDataObject();
        if ( iData.GetDataPresent( System.Windows.Forms.DataFormats.Rtf ) )
        {
          richTextBoxTextIn.Rtf = iData.GetData( System.Windows.Forms.DataFormats.Rtf ).ToString();
        }
        else if ( iData.GetDataPresent( System.Windows.Forms.DataFormats.Html ) )
        {
          richTextBoxTextIn.Text = iData.GetData( System.Windows.Forms.DataFormats.Html ).ToString();
        }
        else if ( iData.GetDataPresent( System.Windows.Forms.DataFormats.UnicodeText ) )
        {
          richTextBoxTextIn.Text = iData.GetData( System.Windows.Forms.DataFormats.UnicodeText ).ToString();
        }
        else if ( iData.GetDataPresent( System.Windows.Forms.DataFormats.Text ) )
        {
          richTextBoxTextIn.Text = iData.GetData( System.Windows.Forms.DataFormats.Text ).ToString();
        }
        else
        {
          System.Windows.Forms.MessageBox.Show( AllTexts.ERR_Clipboard_Unusable, AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        }
      }
      catch ( System.Exception e )
      {
        System.Windows.Forms.MessageBox.Show( e.Message, AllTexts.INF_Banner_Screen, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
      }
      finally
      {
        this.Cursor = tmpCursor;
      }

    }

    private void buttonOpenTextFile_Click( System.Object sender, System.EventArgs ef )
    // Open a rich text file, show its name
    {
      // The dialog starts in the project directory each time; RestoreDirectory, set in the
      // designer, keeps the process working directory unchanged afterwards.
      this.openFileDialogTextIn.InitialDirectory = this.mainClass.GetProjectDirectory();
      if ( this.openFileDialogTextIn.ShowDialog() == System.Windows.Forms.DialogResult.OK )
      {
        Cursor tmpCursor = this.Cursor;
        this.Cursor = Cursors.WaitCursor;
        try
        {
          this.sTextFileOpenName = this.openFileDialogTextIn.FileName;
          // The box is cleared and the label updated before loading, so after a failed load the
          // box stays empty while the label still names the file.
          this.richTextBoxTextIn.Clear();
          this.labelTextInFileName.Text = this.sTextFileOpenName;
          // FilterIndex is 1-based. The second filter entry loads the file as RTF and any other
          // loads it as plain text, so the filter list in resources must keep the rich text entry
          // in second place.
          if ( openFileDialogTextIn.FilterIndex == 2 )
          {
            this.richTextBoxTextIn.LoadFile( this.sTextFileOpenName, System.Windows.Forms.RichTextBoxStreamType.RichText );
          }
          else
          {
            this.richTextBoxTextIn.LoadFile( this.sTextFileOpenName, System.Windows.Forms.RichTextBoxStreamType.PlainText );
          }
        }
        catch ( System.Exception e )
        {
          System.Windows.Forms.MessageBox.Show( e.Message, AllTexts.INF_Banner_Screen, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        }
        finally
        {
          this.Cursor = tmpCursor;
        }
      }

    }

    private void menuContextName_Click( object sender, System.EventArgs e )
    {

      TextInDo( TextInTypes.QuestionName );

    }

    private void menuContextText_Click( object sender, System.EventArgs e )
    {

      TextInDo( TextInTypes.QuestionText );
    }

    private void menuContextTypeSingle_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Single );

    }

    private void menuContextTypeMulti_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Multichoice );

    }

    private void menuContextTypeInteger_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Integer );

    }

    private void menuContextTypeFloat_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Float );

    }

    private void menuContextTypeCharacter_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Character );

    }

    private void menuContextTypeDate_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Date );

    }

    private void menuContextTypeTime_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Time );

    }

    private void menuContextTypeVerbatim_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Verbatim );
    }

    private void menuContextTypeNone_Click( object sender, System.EventArgs e )
    {

      TextInDoType( AnswerType.Empty );
    }

    private void menuContextResponse_Click( object sender, System.EventArgs e )
    {

      TextInDo( TextInTypes.ResponseText );
    }

    private void menuContextResponsesAdd_Click( object sender, System.EventArgs e )
    {

      TextInDo( TextInTypes.ResponsesAdd );
    }

    /// <summary>
    /// Copies the current selection into the part of the question that tit names. A name or
    /// question-text request may first add a new question so it never overwrites a filled field.
    /// Response requests never add a question; they fail with a message unless the entry already
    /// takes responses from a list.
    /// </summary>
    private void TextInDo( TextInTypes tit )
    {

      this.formEU.UCQuestionCreate();
      // add a new single choice question if not question or response entry
      if ( this.formEU.eui.euib.EntryShowing == null || this.formEU.eui.euib.EntryShowing.EntryType != EntryTypes.ResponseType )
      {
        if ( tit == TextInTypes.QuestionName || tit == TextInTypes.QuestionText )
        {
          this.formEU.EntryUpdateAddQuestion();
          this.Focus();
        }
      }
      // still not a question or a response entry ?
      if ( this.formEU.eui.euib.EntryShowing == null || this.formEU.eui.euib.EntryShowing.EntryType != EntryTypes.ResponseType )
      {
        System.Windows.Forms.MessageBox.Show( AllTexts.ERR_Entry_Type,
          AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        return;
      }

      // Tabs become spaces for every kind of request before any other cleanup.
      string sInput = this.richTextBoxTextIn.SelectedText.Replace( '\t', ' ' );
      // Text contains tabs or blanks between words .
      if ( tit == TextInTypes.QuestionName )
      {
        // maybe new entry of a question
        if ( this.formEU.usercontrolQ.IsNameSet() )
        {
          this.formEU.EntryUpdateAddQuestion();
          this.Focus();
        }
        // Name may not contain blanks, they are removed.
        sInput = sInput.Replace( '\n', ' ' ).Replace( " ", "" );
        this.formEU.usercontrolQ.SetName( sInput );
        // and to the display
        this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.QuestionName, true, true );
        this.Focus();
      }
      else if ( tit == TextInTypes.QuestionText )
      {
        // maybe new entry of a question
        if ( this.formEU.usercontrolQ.IsTextSet() )
        {
          this.formEU.EntryUpdateAddQuestion();
          this.Focus();
        }
        // Line breaks turn into spaces and the ends are trimmed, so "How old\nare you? " becomes
        // "How old are you?".
        sInput = sInput.Replace( '\n', ' ' ).Trim();
        this.formEU.usercontrolQ.textBoxQuestionText.Text = sInput;
        // and to the display
        this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.QuestionText, true, true );
        this.Focus();
      }
      else if ( tit == TextInTypes.ResponseText )
      {
        // Only entries whose answers come from a list can hold response texts.
        if ( !this.formEU.eui.euib.EntryShowing.HasResponseFromList )
        {
          System.Windows.Forms.MessageBox.Show( AllTexts.ERR_Entry_ResponseType,
          AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
          return;
        }
        // A new response slot is inserted before its text is set, so each selection adds a
        // response rather than replacing the current one.
        this.formEU.usercontrolQ.ResponseInsert( false );
        sInput = sInput.Replace( '\n', ' ' ).Trim();
        this.formEU.usercontrolQ.textBoxResponseText.Text = sInput;
        // and to the display
        this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.ResponseText, true, true );
        this.Focus();
      }
      else if ( tit == TextInTypes.ResponsesAdd )
      {
        if ( !this.formEU.eui.euib.EntryShowing.HasResponseFromList )
        {
          System.Windows.Forms.MessageBox.Show( AllTexts.ERR_Entry_ResponseType,
          AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
          return;
        }
        // Splits the selection into one response per line. Trace "\n Yes\nNo\n\nMaybe \n": the
        // trim gives "Yes\nNo\n\nMaybe", "Yes" is added, "No" is added, the blank line is trimmed
        // away, and "Maybe" is added last.
        while ( true )
        {
          // trim remove spaces and returns at front and end
          sInput = sInput.Trim( ' ', '\n' );
          // An empty or all-blank selection adds no response at all.
          if ( sInput.Length <= 0 )
          {
            break;
          }
          int iOne = sInput.IndexOf( '\n' );
          // After the trim the text cannot start with '\n', so iOne is never 0. The value -1 means
          // this is the last line, which is added whole.
          if ( iOne < 1 )
          {
            this.formEU.usercontrolQ.ResponseInsert( false );
            this.formEU.usercontrolQ.textBoxResponseText.Text = sInput;
            // and to the display
            this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.ResponseText, true, true );
            this.Focus();
            break;
          }
          // else add responses
          this.formEU.usercontrolQ.ResponseInsert( false );
          this.formEU.usercontrolQ.textBoxResponseText.Text = sInput.Substring( 0, iOne );
          // and to the display
          this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.ResponseText, true, true );
          this.Focus();
          sInput = sInput.Substring( iOne + 1 );
        }
      }

    }

    /// <summary>
    /// Sets the answer type of the showing question. Unlike TextInDo it never adds a question, so
    /// it needs a suitable entry already showing.
    /// </summary>
    private void TextInDoType( AnswerType rt )
    {
      // check if entry is a question
      if ( this.formEU.eui.euib.EntryShowing == null || this.formEU.eui.euib.EntryShowing.EntryType != EntryTypes.ResponseType )
      {
        System.Windows.Forms.MessageBox.Show( AllTexts.ERR_Entry_Type,
          AllTexts.INF_Banner_User, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
        return;
      }
      // set type
      this.formEU.usercontrolQ.comboBoxQuestionResponseType.SelectedIndex = ( (int)rt ) - 1;
      // and to the display
      this.formEU.usercontrolQ.EntryUpdateShowQuestion( EntryParts.ResponseType, true, true );
      this.Focus();
    }

  }
}
