/*
 * Drives a tabbed editor for one filter: a syntax text box and a description text box, a list of
 * the parsed tests, and a drawing of how the tests nest. The owner first calls
 * UserControlFilterStart, then EntryUpdateShowFilter to load eui.euib.Dtc and DefinitionText into
 * the controls. User edits flow into EntryUpdateFilter. It either parses the syntax text or
 * re-checks a test collection edited in place, then rebuilds the list, the enabled buttons and the
 * level drawing, and raises FilterChanged. The shared flag eui.euib.InEntryShow is raised while
 * the code itself fills the controls, so the change events this causes are ignored instead of
 * being taken as user edits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
  {

  /// <summary>
  /// A UserControl for creating filters, the logic used to allow fields to be included in a Record. In the language
  /// of Reflect a field is called an entry. So a filter is the logic for including entries in records. There is a special
  /// entry called a response, which is used to explain potential single and multiple answers to some questions. So a
  /// filter can also test whether the response is used for record. The filter logic has three displayed parts, syntax,
  /// which is what the logic is, order, which indicates how the testing will be done, and text, a statement in SPSS
  /// that conveys the gist of the logic.
  /// </summary>
  public partial class UserControlFilter : UserControl
    {
    #region Global

    Companion mainClass;  // The main instance for Companion.
    ProjectDistinct pdMain;  // The object containing all project information.
    /// <summary>
    /// Nearly every handler and helper dereferences eui and eui.euib without a check, so they need
    /// UserControlFilterStart to have run; ResizeDefinition is the only method here that tests eui
    /// for null.
    /// </summary>
    FormEntryUpdate.EntryUpdateInfo eui;  // Top-level information regarding the showing of an entry in the filter.
    /// <summary>
    /// Filled with elements taken from eui.euib.Dtc; later steps find their positions again with
    /// Dtc.IndexOf, and FilterTestsShow uses it to reselect rows after a rebuild. Null means no row
    /// is selected.
    /// </summary>
    DefTestCollection dtcSelected;  // The filter tests that have been selected.
    DefTestCollection dtcFocused;  // The filter tests that are currently focused.
    EntryLog elFilter;  // For accumulating errors in definitions.
    /// <summary>
    /// Set by CheckDefinition and EntryUpdateShowFilter; EntryUpdateFilter replaces eui.euib.Dtc
    /// from the syntax box only while it is true, and IsDefinitionOK and IsDefinitionFaulty report
    /// it to the owner.
    /// </summary>
    bool isValidDefinition;  // true if the testing logic is syntatically correct.
    /// <summary>
    /// Toggled by buttonLock_Click; while true EntryUpdateFilter leaves the description box and
    /// DefinitionText alone and reports a logic change only.
    /// </summary>
    bool textIsLocked;  // true if the description should not be adjusted to match logic.
    SizeF reserveForText;  // The maximum space needed to display filter logic.
    SizeF reserveForAnd;  // The maximum space needed to display a single and.
    SizeF reserveForOr;  // The maximum space needed to display a single or.
    Font fontForLogicShow;  // The font used to display filter logic.
    /// <summary>
    /// testBegs and testEnds run parallel to eui.euib.Dtc: FilterLevelShowPrepare fills them with
    /// measured x positions and FilterLevelShow reads them when painting, so they hold as many
    /// slots as Dtc had at the last prepare.
    /// </summary>
    float[] testBegs;  // The places where the text for each filter option begins.
    float[] testEnds;  // The places where the text for each filter option ends.
    /// <summary>
    /// Deepest OrderLevel reported by Dtc.GetLevels; the drawing has one row of underlines for each
    /// level from 0 up to this value.
    /// </summary>
    int maxLevelFilter;  // The maximum order level in the filter to show.

    /// <summary>
    /// Both icon indexes point into mainClass.imageListEntryType, which UserControlFilterStart sets
    /// as the list view's small image list; entry tests use their entry's EntryType as the index
    /// instead.
    /// </summary>
    const int filterOperatorIconIndex = 24;  // The icon used for and and or operators in the list of tests.
    const int filterOpenCloseIconIndex = 23;  // The icon used for brackets and special tests in the list of tests.

    // The following event is used to indicate that the filter for an entry has been changed as this
    // indicates whether the file has been changed, and so can be saved.

    public event EventHandlerFilterUpdated FilterChanged;  // Declare the event

    /// <summary>
    /// Vertical offset of buttonLock below buttonUndoText, captured in UserControlFilterStart from
    /// the initial layout so ResizeDefinition can keep that spacing; while it is still 0
    /// ResizeDefinition leaves buttonLock where it is.
    /// </summary>
    int buttonGap;  // The space between some buttons on the definition tab.
    #endregion

    #region Program code

    #region Constructor

    /// <summary>
    /// Constructor for the filter user control.
    /// </summary>

    public UserControlFilter ()
      {
      InitializeComponent ();
      }
    #endregion

    #region Event Handling

    private void UserControlFilter_Load (object sender, EventArgs e)
      {
      // Lays out the controls once before the paint, resize, size-changed and double-click
      // handlers are attached here in code rather than in InitializeComponent.
      ResizeDefinition ();
      pictureBoxFilterShowLevel.Paint += new PaintEventHandler (pictureBoxFilterShowLevel_Paint);
      Resize += new EventHandler (UserControlFilter_Resize);
      this.SizeChanged += new EventHandler (UserControlFilter_SizeChanged);
      listViewTests.DoubleClick += new EventHandler (listViewTests_DoubleClick);
      }
    #endregion

    #region Interface with Other Classes and Userform

    /// <summary>
    /// Outside calls start the user control here. The most important parameter is euiIn, which
    /// indicates the structure being used to create or change a filter.
    /// </summary>
    /// <param name="mainClassIn">The one instance for Companion.</param>
    /// <param name="pdMainIn">The class where all project information is kept.</param>
    /// <param name="euiIn">The information control block for filter updates.</param>

    public void UserControlFilterStart (Companion mainClassIn, ProjectDistinct pdMainIn, FormEntryUpdate.EntryUpdateInfo euiIn)
      {
      // Must run before the control is used, because the other methods read eui, pdMain and
      // mainClass without a null check.
      mainClass = mainClassIn;
      pdMain = pdMainIn;
      eui = euiIn;

      Font = HandleProjectSettings.GetFontGeneral (mainClass.psMain);
      helpProviderCompanion = mainClass.helpProviderCompanion;

      // One fixed sans-serif font is used both to measure positions in FilterLevelShowPrepare and
      // to draw in FilterLevelShow, so the underlines line up with the text they sit under.
      fontForLogicShow = new Font (FontFamily.GenericSansSerif, 10);
      listViewTests.SmallImageList = mainClass.imageListEntryType;
      listViewTests.Font = HandleProjectSettings.GetFontListView (mainClass.psMain);

      // Read before ResizeDefinition moves the buttons, so the gap reflects their initial
      // positions; e.g. the undo button at y 200 and the lock button at y 230 give 30.
      buttonGap = buttonLock.Location.Y - buttonUndoText.Location.Y;
      ResizeDefinition ();

      // Previous and Next step between responses through the owner form, so they are hidden when
      // the filter does not belong to a response.
      if (!(eui.euib.FilterIsResponse))
        {
        buttonPrevious.Visible = false;
        buttonNext.Visible = false;
        }
      }
    #endregion

    #region Event handling

    private void pictureBoxFilterShowLevel_Paint (object sender, PaintEventArgs e)
      {
      Graphics graphicsLevel;

      graphicsLevel = e.Graphics;
      // All drawing is delegated to FilterLevelShow, which relies on the positions computed by the
      // last FilterLevelShowPrepare.
      FilterLevelShow (graphicsLevel);
      }

    private void UserControlFilter_Resize (object sender, EventArgs e)
      {
      // Resize and SizeChanged are both hooked in UserControlFilter_Load, so one size change can
      // run the layout twice; ResizeDefinition only derives positions and heights from the current
      // size, so repeating it gives the same result.
      ResizeDefinition ();
      }

    private void UserControlFilter_SizeChanged (object sender, EventArgs e)
      {
      ResizeDefinition ();
      }

    private void buttonF_Click (object sender, EventArgs e)
      {
      // The raised flag makes the syntax box's TextChanged handler return early, so the new syntax
      // is processed by the one explicit EntryUpdateFilter call below rather than twice.
      eui.euib.InEntryShow = true;
      textBoxFilterSyntax.Text = "f";
      eui.euib.InEntryShow = false;
      EntryUpdateFilter (EntryParts.Open, true);
      }

    private void buttonT_Click (object sender, EventArgs e)
      {
      // Same pattern as buttonF_Click, putting the syntax "t" in the box.
      eui.euib.InEntryShow = true;
      textBoxFilterSyntax.Text = "t";
      eui.euib.InEntryShow = false;
      EntryUpdateFilter (EntryParts.Open, true);
      }

    private void buttonS_Click (object sender, EventArgs e)
      {
      // Acts only for a response filter; EntryUpdateShowFilter hides buttonS for the other kinds.
      if (eui.euib.FilterIsResponse)
        {
        eui.euib.InEntryShow = true;
        textBoxFilterSyntax.Text = "f";
        eui.euib.InEntryShow = false;
        EntryUpdateFilter (EntryParts.Open, true);
        // Set after the syntax has been applied; these two flags are stored on the active response
        // itself.
        eui.euib.ResponseActive.Sum = true;
        eui.euib.ResponseActive.ZeroSuppress = true;
        // InEntryShow is already back to false here, so this assignment raises TextChanged, which
        // stores the text through EntryUpdateFilter with EntryParts.Filter and raises
        // FilterChanged for the description.
        textBoxFilterText.Text = AllTexts.CON_Filter_Sum;
        ((FormEntryUpdate)eui.formOwner).RefreshResponse ();
        }
      }

    private void buttonR_Click (object sender, EventArgs e)
      {
      // Same pattern as buttonF_Click, putting the syntax "r" in the box.
      eui.euib.InEntryShow = true;
      textBoxFilterSyntax.Text = "r";
      eui.euib.InEntryShow = false;
      EntryUpdateFilter (EntryParts.Open, true);
      }

    private void buttonPrevious_Click (object sender, EventArgs e)
      {
      // Moves unless the control is in the middle of showing an entry; a response filter moves
      // even then.
      if (eui.euib.FilterIsResponse || !eui.euib.InEntryShow)
        {
        ((FormEntryUpdate)eui.formOwner).MoveResponsePrevious ();
        }
      }

    private void buttonNext_Click (object sender, EventArgs e)
      {
      if (eui.euib.FilterIsResponse || !eui.euib.InEntryShow)
        {
        ((FormEntryUpdate)eui.formOwner).MoveResponseNext ();
        }
      }

    private void textBoxFilterSyntax_TextChanged (object sender, EventArgs e)
      {
      // Each change to the syntax box re-parses the whole text; a parse that fails leaves
      // eui.euib.Dtc as it was.
      EntryUpdateFilter (EntryParts.Open, true);
      }

    private void textBoxFilterText_TextChanged (object sender, EventArgs e)
      {
      // Description edits store the text only; the test collection is not touched.
      EntryUpdateFilter (EntryParts.Filter, false);
      }

    private void buttonFilterDef_Click (object sender, EventArgs e)
      {
      ShowFilterLog ();
      }

    private void buttonUndoText_Click (object sender, EventArgs e)
      {
      FilterUndoText ();
      }

    private void buttonLock_Click (object sender, EventArgs e)
      {
      textIsLocked = !textIsLocked;

      // Image 4 of imageListDefinition is shown while locked and image 3 while unlocked.
      if (textIsLocked)
        {
        buttonLock.ImageIndex = 4;
        }
      else
        {
        buttonLock.ImageIndex = 3;
        }
      }

    private void listViewTests_SelectedIndexChanged (object sender, EventArgs e)
      {
      // FilterTestsShow sets item selection while rebuilding the list under InEntryShow; skipping
      // those events keeps the rebuild from rewriting dtcSelected and the buttons part way
      // through.
      if (!eui.euib.InEntryShow)
        {
        FilterTestsGetSelected ();
        FilterTestsButtons ();
        }
      }

    private void listViewTests_DoubleClick (object sender, EventArgs e)
      {
      // The selection is read first because FilterTestsDouble acts on dtcSelected.
      if (!eui.euib.InEntryShow)
        {
        FilterTestsGetSelected ();
        FilterTestsButtons ();
        FilterTestsDouble ();
        }
      }

    private void buttonInsertBefore_Click (object sender, EventArgs e)
      {
      // true inserts in front of the first selected test; buttonInsert_Click passes false to
      // insert after the last one.
      FilterUpdateInsert (true);
      }

    private void buttonInsert_Click (object sender, EventArgs e)
      {
      FilterUpdateInsert (false);
      }

    private void buttonEdit_Click (object sender, EventArgs e)
      {
      FilterUpdateEdit ();
      }

    private void radioButtonAnd_CheckedChanged (object sender, EventArgs e)
      {
      // CheckedChanged fires on both buttons when one is chosen; only the newly checked one acts,
      // so FilterUpdateAndOr runs once for each choice.
      if (radioButtonAnd.Checked)
        {
        FilterUpdateAndOr (true);
        }
      }

    private void radioButtonOr_CheckedChanged (object sender, EventArgs e)
      {
      if (radioButtonOr.Checked)
        {
        FilterUpdateAndOr (false);
        }
      }

    private void buttonUp_Click (object sender, EventArgs e)
      {
      FilterTestsUp ();
      }

    private void buttonDown_Click (object sender, EventArgs e)
      {
      FilterTestsDown ();
      }

    private void buttonHigher_Click (object sender, EventArgs e)
      {
      FilterTestsHigher ();
      }

    private void buttonLower_Click (object sender, EventArgs e)
      {
      FilterTestsLower ();
      }

    private void buttonDelete_Click (object sender, EventArgs e)
      {
      FilterTestsDelete ();
      }
    #endregion

    #region Miscellaneous Subroutines

    #region Program State Functions

    /// <summary>
    /// Updates the project as the filter structure has types IsEntry and IsResponses and the
    /// text describes a test as a natural language statement.
    /// </summary>
    /// <param name="entryPart">Defines what aspect of the entry is being updated.</param>
    /// <param name="ChangedSyntax">True if the text of the test has changed.</param>

    private void EntryUpdateFilter (EntryParts entryPart, Boolean ChangedSyntax)
      {
      // Writes the code makes to the text boxes under the guard come through here via TextChanged;
      // returning keeps a value being displayed from being reparsed and reported as a user change.
      if (eui.euib.InEntryShow)
        {
        return;
        }

      try
        {
        // The entry is marked as edited before any check, so even a rejected syntax counts as a
        // change.
        eui.euib.ChangedThisEntry = true;
        switch (entryPart)
          {
          case EntryParts.Open:

            if (ChangedSyntax)
              {
              DefTestCollection dtcFilter;

              // Blank or whitespace syntax becomes an empty collection and counts as valid, so
              // clearing the box removes all tests.
              if (String.IsNullOrWhiteSpace (textBoxFilterSyntax.Text))
                {
                dtcFilter = new DefTestCollection ();
                isValidDefinition = true;
                }
              else
                {
                // CheckDefinition sets isValidDefinition; the new collection replaces eui.euib.Dtc
                // only when it passes, so a half-typed definition does not overwrite the last good
                // one.
                dtcFilter = new DefTestCollection (textBoxFilterSyntax.Text);
                CheckDefinition (dtcFilter, true);
                }

              if (isValidDefinition)
                {
                eui.euib.Dtc = dtcFilter;
                }
              }
            else
              {
              // This branch serves the list commands, which change eui.euib.Dtc in place: the
              // collection is tidied, checked from its structure, has its syntax rebuilt, and is
              // written back to the syntax box with the guard raised so TextChanged does not parse
              // it again.
              eui.euib.Dtc.TidyUpDefinition ();
              CheckDefinition (eui.euib.Dtc, false);
              eui.euib.Dtc.ReplaceSyntax ();
              Boolean InEntryShow = eui.euib.InEntryShow;
              eui.euib.InEntryShow = true;
              textBoxFilterSyntax.Text = eui.euib.Dtc.ToString ();
              eui.euib.InEntryShow = InEntryShow;
              }

            // The list, buttons and drawing are rebuilt after every structural edit, but after
            // typed syntax only when it parsed, so invalid input leaves the last good view on
            // screen.
            if (!ChangedSyntax || isValidDefinition)
              {
              FilterTestsShow ();
              FilterTestsButtons ();
              FilterLevelShowPrepare ();
              }

            // Regenerates the description from the tests unless the user locked it; the box is
            // written under the guard so this does not come back as a description edit.
            if (isValidDefinition && !textIsLocked)
              {
              eui.euib.DefinitionText = pdMain.Pdp.TestDefinitionToText (eui.euib.Dtc);
              Boolean save = eui.euib.InEntryShow;
              eui.euib.InEntryShow = true;
              textBoxFilterText.Text = eui.euib.DefinitionText;
              eui.euib.InEntryShow = save;
              }

            // The event is raised even for invalid typed syntax; its flags say logic only when the
            // description is locked, and logic plus description otherwise.
            if (FilterChanged != null)
              {
              FilterWhatChanged what;

              if (textIsLocked)
                {
                what = FilterWhatChanged.ChangeLogic;
                }
              else
                {
                what = FilterWhatChanged.ChangeDescription | FilterWhatChanged.ChangeLogic;
                }
              FilterChanged (this, new EventArgsFilterUpdated (what));
              }

            // Invalid typed syntax stops here, so EntryHasBeenChanged below is not called for it.
            if (ChangedSyntax && !isValidDefinition)
              {
              return;
              }

            break;

          case EntryParts.Filter:

            // The description is stored as typed, with no check against the tests.
            eui.euib.DefinitionText = textBoxFilterText.Text;
            if (FilterChanged != null)
              {
              FilterChanged (this, new EventArgsFilterUpdated (FilterWhatChanged.ChangeDescription));
              }

            break;
          }

        // The rest of the program is notified only when an entry is being shown; EntryShowing is
        // null otherwise.
        if (eui.euib.EntryShowing != null)
          {
          CompanionTools.EntryHasBeenChanged (pdMain, eui.formOwner, eui.euib.EntryShowing);
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Checks the consistency of a test definition for presentation and entry in the filter.
    /// </summary>
    /// <param name="dtc">The collection of tests for this definition.</param>
    /// <param name="FromSyntax">True if the definition is from text and false if from its structure.</param>

    private void CheckDefinition (DefTestCollection dtc, Boolean FromSyntax)
      {
      try
        {
        // Starts as invalid with a fresh log, so an exception in any check leaves the definition
        // marked invalid and ShowFilterLog shows only the messages of this run.
        isValidDefinition = false;
        elFilter = new EntryLog ("", "");

        if (FromSyntax)
          {
          // A collection built from text is parsed and checked from that text; one built from
          // structure is simply marked DefStatus.Syntax. Each check is given the project's entry
          // count plus one, e.g. 41 for 40 entries.
          CheckFilterClass.CheckBuildFilterSyntax (elFilter, pdMain.Pdp, "", pdMain.Pdp.Entries.Count + 1, dtc);
          }
        else
          {
          dtc.DefinitionStatus = DefStatus.Syntax;
          }

        // The reference, order and tidy checks run in this order on every call and each writes
        // into elFilter; the definition is valid only when they leave DefinitionStatus at
        // Complete.
        CheckFilterClass.CheckBuildFilterRefs (elFilter, pdMain.Pdp, "", pdMain.Pdp.Entries.Count + 1, dtc, pdMain.Pdp);
        CheckFilterClass.CheckBuildFilterOrder (elFilter, pdMain.Pdp, "", pdMain.Pdp.Entries.Count + 1, false, dtc);
        CheckFilterClass.CheckBuildFilterTidy (elFilter, pdMain.Pdp, "", pdMain.Pdp.Entries.Count + 1, dtc);

        // Image 1 on buttonFilterDef marks a complete definition and image 0 one that is not;
        // EntryUpdateShowFilter applies the same rule when loading.
        if (dtc.DefinitionStatus == DefStatus.Complete)
          {
          isValidDefinition = true;
          buttonFilterDef.ImageIndex = 1;
          }
        else
          {
          buttonFilterDef.ImageIndex = 0;
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Displays the log for the definition of a filter, which is one or more statements on its
    /// acceptability.
    /// </summary>

    private void ShowFilterLog ()
      {

      try
        {
        // A log exists only after CheckDefinition has run; with nothing in it the user just gets a
        // message.
        if (elFilter != null && elFilter.HasContents)
          {
          FormLog fl;

          // Shown modelessly as a form owned by the owner form, so it stays above that form and
          // closes with it.
          fl = new FormLog (mainClass, elFilter, null);
          eui.formOwner.AddOwnedForm (fl);
          fl.Show ();
          }
        else
          {
          MessageBox.Show (AllTexts.INF_Log_Empty, AllTexts.INF_Banner_Completed, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Produces a list of possible actual text for the definition of the filter.
    /// </summary>

    private void FilterUndoText ()
      {
      List<UpdateDetails> lud;
      string[] choices;
      int i;
      FormTextChoose ftc;

      try
        {
        // Entry filters take their history from the FilterEntry being shown, response filters from
        // the Response undo list of the shown entry.
        if (eui.euib.FilterIsEntry)
          {
          FilterEntry fe;

          fe = (FilterEntry)eui.euib.EntryShowing;
          lud = fe.GetUndoList (EntryParts.Filter);
          if (lud == null || lud.Count == 0)
            {
            MessageBox.Show (AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
            }

          // Reversed before copying, with the current text added as the final choice; e.g. three
          // undo records give a four-slot array with the current text at index 3.
          lud.Reverse ();
          choices = new String[1 + lud.Count];
          i = 0;

          foreach (UpdateDetails ud in lud)
            {
            choices[i++] = ud.AsString;
            }
          choices[i++] = fe.Text;

          ftc = new FormTextChoose (mainClass, pdMain, choices);
          ftc.ShowDialog (this);

          // NewText stays null when the dialog is left without a choice; a chosen text goes into
          // the description box, whose TextChanged stores it through EntryUpdateFilter.
          if (ftc.NewText != null)
            {
            textBoxFilterText.Text = ftc.NewText.TrimEnd ();
            }

          ftc = null;
          }
        else if (eui.euib.FilterIsResponse)
          {
          lud = eui.euib.EntryShowing.GetUndoList (EntryParts.Response);

          if (lud == null || lud.Count == 0)
            {
            MessageBox.Show (AllTexts.ERR_Undo_None, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
            }

          lud.Reverse ();
          // The array is sized for every undo record but filled only with records whose
          // ResponseReal is the active response, followed by the current description, so when some
          // records belong to other responses the trailing slots stay null.
          choices = new String[1 + lud.Count];
          i = 0;

          foreach (UpdateDetails ud in lud)
            {
            ResponseOne rspo;

            rspo = (ResponseOne)ud.AsObject;
            if (rspo != null && rspo.ResponseReal == eui.euib.ResponseActive)
              {
              choices[i++] = rspo.ResponseClone.Text;
              }
            }
          choices[i++] = eui.euib.DefinitionText;

          ftc = new FormTextChoose (mainClass, pdMain, choices);
          ftc.ShowDialog (this);

          if (ftc.NewText != null)
            {
            textBoxFilterText.Text = ftc.NewText.TrimEnd ();
            }

          ftc = null;
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Where the definition of the test logic is entirely updated from structures.
    /// </summary>
    /// <param name="IfBefore">True if inserting before what has been selected as this will depend upon whether things are selected for insertion.</param>

    private void FilterUpdateInsert (Boolean IfBefore)
      {
      String currentname;
      String entryname;
      FormEntryChoose.EntryChooseTypes entrychooseTypes;
      FormEntryChoose fec;
      string entryChosen;
      Entry entryNew;
      DefTestEntry dteClone;
      FormSelectTest fst;
      DefTestTypes t;

      try
        {
        DefTestEntry dte = null;

        // Anchors on the selection: the first entry test for insert-before, the last for
        // insert-after; with no selection dte stays null.
        if (dtcSelected != null)
          {
          if (IfBefore)
            {
            dte = dtcSelected.GetFirstWithEntry ();
            }
          else
            {
            dte = dtcSelected.GetLastWithEntry ();
            }
          }

        // The entry chooser opens on the anchor's entry when there is one, otherwise on the entry
        // being shown.
        currentname = null;
        entryname = null;
        if (eui.euib.EntryShowing != null)
          {
          currentname = eui.euib.EntryShowing.Name;
          entryname = eui.euib.EntryShowing.Name;
          }
        if (dte != null)
          {
          currentname = dte.EntryName;
          }

        // Let the user choose an entry type to add.

        entrychooseTypes = FormEntryChoose.EntryChooseTypes.AnyUsableInLogic;
        fec = new FormEntryChoose (mainClass, pdMain, entrychooseTypes, currentname, entryname);
        if (fec.ShowDialog () != DialogResult.OK)
          {
          return;
          }

        // EntryFindEntryBase1 returns a 1-based position, with 0 or less meaning not found, hence
        // the -1 when indexing Entries.
        entryChosen = fec.listViewEntryChoose.SelectedItems[0].Text;
        int b1i = pdMain.Pdp.EntryFindEntryBase1 (entryChosen);
        if (b1i <= 0)
          {
          return;
          }

        entryNew = pdMain.Pdp.Entries[b1i - 1];

        // Let the user choose a test type to apply to the entry.

        dteClone = null;
        // The test dialog is given a Clone of the anchor test, not the test itself, as its
        // starting point.
        if (dte != null)
          {
          dteClone = dte.Clone ();
          }
        fst = new FormSelectTest (mainClass, pdMain, entryname, entryNew, dteClone);
        if (fst.ShowDialog () != DialogResult.OK)
          {
          return;
          }

        // Find the position in the list to insert before or after.

        t = DefTestTypes.OperatorAnd;
        // index -1 means append at the end. The new operator is And unless the selected neighbour
        // is an Or operator, whose type is copied.
        int index = -1;

        // Chooses the order of the inserted pair: true puts the test then the operator, false puts
        // the operator then the test.
        Boolean AddExtraOperatorOpen = false;

        // Before a test, e.g. B in [A, and, B], index is 2 and the pair goes in as test then
        // operator, giving [A, and, C, and, B]; before a close bracket, e.g. [(, A, )], the
        // operator comes first, giving [(, A, and, C, )].
        if (IfBefore)
          {
          AddExtraOperatorOpen = true;
          if (dtcSelected != null)
            {
            DefTest current = dtcSelected[0];
            index = eui.euib.Dtc.IndexOf (current);

            if (index < 0)
              {
              index = 0;
              }

            if (current.TestIsClose)
              {
              AddExtraOperatorOpen = false;
              }
            else if (current.TestIsOperator)
              {
              AddExtraOperatorOpen = false;
              if (current.TestType == DefTestTypes.OperatorOr)
                {
                t = DefTestTypes.OperatorOr;
                }
              }
            }
          else
            {
            index = 0;
            }
          }
        else if (dtcSelected != null)
          {
          // After: index moves past the last selected item. After an open bracket or an operator
          // the test comes first, e.g. [(, B, )] with ( selected gives [(, C, and, B, )]; after a
          // test or close bracket the operator comes first.
          DefTest current = dtcSelected[dtcSelected.Count - 1];
          index = eui.euib.Dtc.IndexOf (current);

          if (index >= 0)
            {
            index++;
            }

          if (current.TestIsOpen)
            {
            AddExtraOperatorOpen = true;
            }
          else if (current.TestIsOperator)
            {
            AddExtraOperatorOpen = true;
            if (current.TestType == DefTestTypes.OperatorOr)
              {
              t = DefTestTypes.OperatorOr;
              }
            }
          }

        // An index at or past the end turns into an append, e.g. after the last of three tests
        // index 3 becomes -1, so [A] with A selected gives [A, and, C].
        if (index >= eui.euib.Dtc.Count)
          {
          index = -1;
          }

        // The selection is replaced by the inserted items so the refreshed list shows them
        // selected.
        dtcSelected = new DefTestCollection ();
        dteClone = fst.dteNew;
        DefTest dtAnd = new DefTest (t);

        if (index >= 0)
          {
          if (!AddExtraOperatorOpen)
            {
            eui.euib.Dtc.Insert (index++, dtAnd);
            dtcSelected.Add (dtAnd);
            }

          eui.euib.Dtc.Insert (index++, dteClone);
          dtcSelected.Add (dteClone);

          if (AddExtraOperatorOpen)
            {
            eui.euib.Dtc.Insert (index++, dtAnd);
            dtcSelected.Add (dtAnd);
            }
          }
        else
          {
          // Appending puts the operator before the test; an empty Dtc reaches here too, since
          // index 0 equals its Count of 0, and becomes [and, C] before the tidy step in
          // EntryUpdateFilter.
          eui.euib.Dtc.Add (dtAnd);
          dtcSelected.Add (dtAnd);

          eui.euib.Dtc.Add (dteClone);
          dtcSelected.Add (dteClone);
          }

        // false makes the edited structure, not the syntax box, the source for the refresh.
        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Where the definition of a test logic is entirely updated from structures.
    /// </summary>

    private void FilterTestsDouble ()
      {
      // Acts on a single selected row only.
      if (dtcSelected == null || dtcSelected.Count != 1)
        {
        return;
        }

      try
        {
        DefTest dt = dtcSelected[0];
        if (dt.TestIsOperator)
          {
          // Double-clicking an operator flips it: an And passes false to become Or, any other
          // operator passes true to become And.
          FilterUpdateAndOr (dt.TestType != DefTestTypes.OperatorAnd);
          }
        else if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
          {
          FilterUpdateEdit ();
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Enables a test to be edited.
    /// </summary>

    private void FilterUpdateEdit ()
      {
      String currentname;
      String entryname;
      FormEntryChoose.EntryChooseTypes entrychooseTypes;
      FormEntryChoose fec;
      String entryChosen;
      Entry entryNew;
      FormSelectTest fst;
      DefTestEntry dteNew;
      int index;

      try
        {
        DefTestEntry dtComparison = null;

        // Edits the last entry test in the selection; a selection of operators and brackets alone
        // gives nothing to edit.
        if (dtcSelected != null)
          {
          dtComparison = dtcSelected.GetLastWithEntry ();
          }

        if (dtComparison == null)
          {
          return;
          }

        currentname = null;
        entryname = null;

        if (eui.euib.EntryShowing != null)
          {
          currentname = eui.euib.EntryShowing.Name;
          entryname = eui.euib.EntryShowing.Name;
          }

        if (dtComparison != null)
          {
          currentname = dtComparison.EntryName;
          }

        // When the test's entry still resolves the chooser is skipped; only a name that no longer
        // resolves makes the user pick a replacement entry.
        int b1i = pdMain.Pdp.EntryFindEntryBase1 (currentname);

        if (b1i <= 0)
          {
          entrychooseTypes = FormEntryChoose.EntryChooseTypes.AnyUsableInLogic;
          fec = new FormEntryChoose (mainClass, pdMain, entrychooseTypes, currentname, entryname);
          if (fec.ShowDialog () != DialogResult.OK)
            {
            return;
            }

          entryChosen = fec.listViewEntryChoose.SelectedItems[0].Text;
          b1i = pdMain.Pdp.EntryFindEntryBase1 (entryChosen);
          if (b1i <= 0)
            {
            return;
            }
          }

        entryNew = pdMain.Pdp.Entries[b1i - 1];

        // The existing test is the dialog's starting point, and the returned dteNew replaces it at
        // the same position.
        fst = new FormSelectTest (mainClass, pdMain, entryname, entryNew, dtComparison);
        if (fst.ShowDialog () != DialogResult.OK)
          {
          return;
          }

        dteNew = fst.dteNew;

        // If the test is no longer in the collection the user is told and nothing changes.
        index = eui.euib.Dtc.IndexOf (dtComparison);
        if (index < 0)
          {
          MessageBox.Show (AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return;
          }

        eui.euib.Dtc[index] = dteNew;

        dtcSelected = new DefTestCollection ();
        dtcSelected.Add (dteNew);
        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);

        return;
        }
      }

    /// <summary>
    /// This is for when And and Or operators are used to change what the logic is doing.
    /// </summary>
    /// <param name="IsAnd">If true update with an And operator else with an Or operator.</param>

    private void FilterUpdateAndOr (bool IsAnd)
      {
      // Ignores the calls caused by FilterTestsButtons setting the radio buttons under the guard.
      if (eui.euib.InEntryShow)
        {
        return;
        }

      try
        {
        // Rows map one to one onto Dtc by position, which FilterTestsShow keeps by giving every
        // test a row; selected non-operators are skipped, so a mixed selection changes only its
        // operators.
        foreach (int index in listViewTests.SelectedIndices)
          {
          DefTest test = eui.euib.Dtc[index];

          if (test.TestIsOperator)
            {
            if (IsAnd)
              {
              test.TestType = DefTestTypes.OperatorAnd;
              }
            else
              {
              test.TestType = DefTestTypes.OperatorOr;
              }
            }
          }

        // The operators were changed in place, so the structural path re-derives the syntax and
        // description.
        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Moves the insertion point for tests in the test logic up.
    /// </summary>

    private void FilterTestsUp ()
      {
      }

    /// <summary>
    /// Moves the insertion poing for tests in the test logic down.
    /// </summary>

    private void FilterTestsDown ()
      {
      }

    /// <summary>
    /// Moves a selected set of tests in the test logic to a higher precedence.
    /// </summary>

    private void FilterTestsHigher ()
      {
      if (eui.euib.InEntryShow)
        {
        return;
        }

      if (dtcSelected == null || dtcSelected.Count == 0)
        {
        return;
        }

      try
        {
        DefTest dtOpen = new DefTest (DefTestTypes.SpecialOpen);
        DefTest dtClose = new DefTest (DefTestTypes.SpecialClose);

        // The close bracket goes after the last selected item first; the first item's position is
        // then found afresh with IndexOf. Example: [A, and, B, or, C] with B, or, C selected gives
        // [A, and, (, B, or, C, )].
        int index = eui.euib.Dtc.IndexOf (dtcSelected[dtcSelected.Count - 1]);

        if (index >= 0)
          {
          index++;

          if (index >= eui.euib.Dtc.Count)
            {
            eui.euib.Dtc.Add (dtClose);
            }
          else
            {
            eui.euib.Dtc.Insert (index, dtClose);
            }
          }

        index = eui.euib.Dtc.IndexOf (dtcSelected[0]);

        if (index >= 0)
          {
          eui.euib.Dtc.Insert (index, dtOpen);
          }

        // The brackets join the selection, so an immediate Lower removes exactly them.
        dtcSelected.Insert (0, dtOpen);
        dtcSelected.Add (dtClose);
        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Moves a selected set of tests in the test logic down.
    /// </summary>

    private void FilterTestsLower ()
      {
      if (eui.euib.InEntryShow)
        {
        return;
        }

      if (dtcSelected == null || dtcSelected.Count == 0)
        {
        return;
        }

      try
        {
        // Removes the last and then the first selected item, which FilterTestsButtons allows only
        // when they are a close and an open bracket with no operator between them at their own
        // depth; e.g. [A, and, (, B, or, C, )] with the bracketed group selected becomes [A, and,
        // B, or, C].
        int index = eui.euib.Dtc.IndexOf (dtcSelected[dtcSelected.Count - 1]);

        if (index >= 0)
          {
          eui.euib.Dtc.RemoveAt (index);
          }

        index = eui.euib.Dtc.IndexOf (dtcSelected[0]);

        if (index >= 0)
          {
          eui.euib.Dtc.RemoveAt (index);
          }

        // The brackets leave the selection too, keeping the inner tests selected; a one-item
        // selection loses its only item and the count check skips the second removal.
        dtcSelected.RemoveAt (dtcSelected.Count - 1);
        if (dtcSelected.Count > 0)
          {
          dtcSelected.RemoveAt (0);
          }

        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Removes selected tests from a filter.
    /// </summary>

    private void FilterTestsDelete ()
      {
      if (eui.euib.InEntryShow)
        {
        return;
        }

      if (dtcSelected == null || dtcSelected.Count == 0)
        {
        return;
        }

      try
        {
        // Works from the end of the selection backwards, finding each item with IndexOf; selected
        // operators and brackets are removed along with tests.
        for (int i = dtcSelected.Count - 1; i >= 0; i--)
          {
          int index = eui.euib.Dtc.IndexOf (dtcSelected[i]);
          if (index >= 0)
            {
            eui.euib.Dtc.RemoveAt (index);
            }
          }

        EntryUpdateFilter (EntryParts.Open, false);
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Request + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Shows the filter of the entry, either as a whole or only the part given.
    /// </summary>
    /// <param name="entryPart">The part to update.</param>
    /// <param name="SwitchTab">True if the program should switch to presenting the definition tab in the interface.</param>
    /// <param name="IsFirst">True if this is the first time the entry has been shown.</param>

    internal void EntryUpdateShowFilter (EntryParts entryPart, bool SwitchTab, bool IsFirst)
      {
      // The guard stays raised for the whole method so the text and selection changes below are
      // display only; the saved value is restored after the try/catch, so it comes back even when
      // an exception is shown.
      bool save = eui.euib.InEntryShow;
      eui.euib.InEntryShow = true;

      try
        {
        // The first showing treats the loaded definition as valid and, for a new entry, opens the
        // first tab.
        if (IsFirst)
          {
          isValidDefinition = true;

          if (eui.euib.NewThisEntry)
            {
            tabControlFilter.SelectedIndex = 0;
            }
          }

        // EntryParts.None clears every tab before all parts are reloaded below.
        if (entryPart == EntryParts.None)
          {
          ClearFilterDetails (false);
          }

        // This method makes buttonS and buttonR visible for response filters and hides them for
        // the other kinds.
        if (eui.euib.FilterIsEntry)
          {
          buttonF.Enabled = true;
          buttonT.Enabled = true;
          buttonS.Visible = false;
          buttonR.Visible = false;
          }
        else if (eui.euib.FilterIsResponse)
          {
          buttonPrevious.Enabled = true;
          buttonNext.Enabled = true;
          buttonF.Enabled = true;
          buttonT.Enabled = true;
          buttonS.Enabled = true;
          buttonR.Enabled = true;
          buttonS.Visible = true;
          buttonR.Visible = true;
          }
        else
          {
          buttonF.Enabled = true;
          buttonT.Enabled = true;
          buttonS.Visible = false;
          buttonR.Visible = false;
          }

        // None, Open and All reload the syntax side: the status image, the syntax text, the test
        // list, the buttons and the drawing; None, Filter and All reload the description side
        // below.
        if (entryPart == EntryParts.None || entryPart == EntryParts.Open || entryPart == EntryParts.All)
          {
          buttonFilterDef.Enabled = true;

          if (eui.euib.Dtc != null && eui.euib.Dtc.DefinitionStatus == DefStatus.Complete)
            {
            buttonFilterDef.ImageIndex = 1;
            }
          else
            {
            buttonFilterDef.ImageIndex = 0;
            }

          labelFilterDefinition.Enabled = true;
          textBoxFilterSyntax.Enabled = true;
          // Set under the guard, so the syntax box's TextChanged does not reparse it.
          textBoxFilterSyntax.Text = eui.euib.Dtc.ToString ();
          FilterTestsShow ();
          FilterTestsButtons ();
          FilterLevelShowPrepare ();
          }

        if (entryPart == EntryParts.None || entryPart == EntryParts.Filter || entryPart == EntryParts.All)
          {
          buttonUndoText.Enabled = true;
          buttonLock.Enabled = true;
          labelFilterText.Enabled = true;
          textBoxFilterText.Enabled = true;
          textBoxFilterText.Text = eui.euib.DefinitionText;
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      eui.euib.InEntryShow = save;
      }

    /// <summary>
    /// Clears the controls on all tabs of the filter.
    /// </summary>
    /// <param name="clearAll">True if the tab images and the logic drawing should be reset as well.</param>

    internal void ClearFilterDetails (bool clearAll)
      {
      Exception ex;

      // Each tab is cleared and reported separately, so an error on one tab does not stop the
      // others from being cleared.
      ex = CompanionTools.ClearControls (tabPageFilterFilter.Controls);
      if (ex != null)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      ex = CompanionTools.ClearControls (tabPageTests.Controls);
      if (ex != null)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      ex = CompanionTools.ClearControls (tabPageFilterOrder.Controls);
      if (ex != null)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      // Only a full clear resets the tab icons and hides the drawing.
      if (clearAll)
        {
        tabPageTests.ImageIndex = 0;
        tabPageFilterOrder.ImageIndex = 0;
        panelLogic.Hide ();
        }
      }
    #endregion

    #region Updating Functions

    /// <summary>
    /// Takes old and new data to produce the drawing for the hierarchical filter structure.
    /// </summary>

    private void FilterLevelShowPrepare ()
      {

      try
        {
        maxLevelFilter = eui.euib.Dtc.GetLevels ();
        // The drawing is shown for two or more tests; with fewer the order tab icon returns to 0
        // and the panel is hidden.
        if (eui.euib.Dtc != null && eui.euib.Dtc.Count > 1)
          {
          tabPageFilterOrder.ImageIndex = 1;
          panelLogic.Show ();
          panelLogic.Enabled = true;
          pictureBoxFilterShowLevel.Enabled = true;

          Graphics g;

          // Measures with a temporary Graphics from the picture box, disposed after the loop; the
          // 10000 and 20000 layout widths keep the measured strings from wrapping unless they are
          // longer than that.
          g = pictureBoxFilterShowLevel.CreateGraphics ();
          reserveForText = g.MeasureString (eui.euib.Dtc.ToStringSpaced (), fontForLogicShow, 10000, StringFormat.GenericDefault);
          reserveForAnd = g.MeasureString (AllTexts.INF_Logic_All, fontForLogicShow, 10000, StringFormat.GenericDefault);
          reserveForOr = g.MeasureString (AllTexts.INF_Logic_Any, fontForLogicShow, 10000, StringFormat.GenericDefault);

          // The picture box holds the text row, a gap and one 20-pixel row for each level: text 16
          // high with maxLevelFilter 2 gives 16 + 4 + 8 + 3 × 20 = 88.
          pictureBoxFilterShowLevel.Width = (int)reserveForText.Width + 10;
          pictureBoxFilterShowLevel.Height = (int)reserveForText.Height + 4 + 8 + (maxLevelFilter + 1) * 20;

          testBegs = new Single[eui.euib.Dtc.Count];
          testEnds = new Single[eui.euib.Dtc.Count];
          StringBuilder sb = new StringBuilder ();

          // Each test starts at the width of all earlier tests joined by single spaces and ends at
          // the width once it is added; e.g. for [A, and, B] test 1 begins at the width of "A "
          // and ends at the width of "A and".
          for (int i = 0; i < eui.euib.Dtc.Count; i++)
            {
            testBegs[i] = g.MeasureString (sb.ToString (), fontForLogicShow, 20000, StringFormat.GenericDefault).Width;
            sb.Append (eui.euib.Dtc[i].ToString ());
            testEnds[i] = g.MeasureString (sb.ToString (), fontForLogicShow, 20000, StringFormat.GenericDefault).Width;
            sb.Append (" ");
            }

          g.Dispose ();
          // Refresh repaints the panel and its picture box so the new positions are drawn.
          panelLogic.Refresh ();
          }
        else
          {
          tabPageFilterOrder.ImageIndex = 0;
          panelLogic.Hide ();
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Takes old and new data to produce the drawing for the hierarchical filter structure.
    /// </summary>
    /// <param name="graphicsLevel">The structure to draw the data onto.</param>

    private void FilterLevelShow (Graphics graphicsLevel)
      {
      if (eui.euib.Dtc != null)
        {
        // The brushes and pen are created on each paint and disposed in the finally block.
        SolidBrush textBrush = new SolidBrush (Color.Black);
        SolidBrush boxBrush = new SolidBrush (Color.LightGoldenrodYellow);
        SolidBrush operatorBrush = new SolidBrush (Color.LightBlue);
        Pen linePen = new Pen (textBrush, 2);

        try
          {
          // Each test's text goes on the top line at its measured start.
          for (int i = 0; i < eui.euib.Dtc.Count; i++)
            {
            DefTest dt = eui.euib.Dtc[i];
            graphicsLevel.DrawString (dt.ToString (), fontForLogicShow, textBrush, testBegs[i], 0, StringFormat.GenericDefault);
            }

          // Rows run from the deepest level at the top to level 0 at the bottom: with text 16 high
          // and maxLevelFilter 2, level 2 sits at y 24, level 1 at 44 and level 0 at 64.
          for (int hi = maxLevelFilter; hi >= 0; hi--)
            {
            float yPosition = reserveForText.Height + 8 + (maxLevelFilter - hi) * 20;

            for (int i = 0; i < eui.euib.Dtc.Count; i++)
              {
              Boolean UseLine = false;
              DefTest dt = eui.euib.Dtc[i];

              // A test is underlined on the row of every level shallower than its own, and on its
              // own level's row only if it is an operand; operators get a label on their own row
              // instead.
              if (dt.OrderLevel > hi)
                {
                UseLine = true;
                }
              else if ((dt.OrderLevel == hi) && !(dt.TestIsOperator || dt.TestIsOpen || dt.TestIsClose))
                {
                UseLine = true;
                }

              if (UseLine)
                {
                graphicsLevel.DrawLine (linePen, testBegs[i], yPosition, testEnds[i], yPosition);
                }
              }
            for (int i = 0; i < eui.euib.Dtc.Count; i++)
              {
              DefTest dt = eui.euib.Dtc[i];

              // Each operator gets a box centred on its text midpoint and on its row line: light
              // goldenrod with the all text for And, light blue with the any text for Or.
              if (dt.OrderLevel == hi && dt.TestIsOperator)
                {
                float yPos = yPosition;
                float xPos = (testBegs[i] + testEnds[i]) / 2;

                if (dt.TestType == DefTestTypes.OperatorAnd)
                  {
                  yPos = yPos - (reserveForAnd.Height / 2);
                  xPos = xPos - (reserveForAnd.Width / 2);
                  graphicsLevel.FillRectangle (boxBrush, xPos, yPos, reserveForAnd.Width, reserveForAnd.Height);
                  graphicsLevel.DrawString (AllTexts.INF_Logic_All, fontForLogicShow, textBrush, xPos, yPos);
                  }
                else if (dt.TestType == DefTestTypes.OperatorOr)
                  {
                  yPos = yPos - (reserveForOr.Height / 2);
                  xPos = xPos - (reserveForOr.Width / 2);
                  graphicsLevel.FillRectangle (operatorBrush, xPos, yPos, reserveForOr.Width, reserveForAnd.Height);
                  graphicsLevel.DrawString (AllTexts.INF_Logic_Any, fontForLogicShow, textBrush, xPos, yPos);
                  }
                }
              }
            }
          }
        catch
          {
          }
        finally
          {
          linePen.Dispose ();
          textBrush.Dispose ();
          boxBrush.Dispose ();
          operatorBrush.Dispose ();
          }
        }
      }

    #endregion

    #region Definition Support

    /// <summary>
    /// Used to present defintion tests in a list.
    /// </summary>

    private void FilterTestsShow ()
      {
      // The list is rebuilt from scratch between BeginUpdate and EndUpdate, with the guard raised
      // so restoring the selection does not run the selection handler's work.
      listViewTests.Show ();
      listViewTests.BeginUpdate ();
      listViewTests.Items.Clear ();

      Boolean save = eui.euib.InEntryShow;
      eui.euib.InEntryShow = true;
      try
        {
        if (eui.euib.Dtc != null && eui.euib.Dtc.Count > 0)
          {
          // The Tests tab icon is 0 when the filter is empty or starts with a special test, and 1
          // otherwise.
          if (eui.euib.Dtc[0].TestIsSpecial)
            {
            tabPageTests.ImageIndex = 0;
            }
          else
            {
            tabPageTests.ImageIndex = 1;
            }

          for (int i = 0; i < eui.euib.Dtc.Count; i++)
            {
            DefTest dt = eui.euib.Dtc[i];
            ListViewItem lvi = null;

            if (dt.TestType == DefTestTypes.OperatorAnd)
              {
              lvi = new ListViewItem (AllTexts.CON_Filter_And, filterOperatorIconIndex);
              }
            else if (dt.TestType == DefTestTypes.OperatorOr)
              {
              lvi = new ListViewItem (AllTexts.CON_Filter_Or, filterOperatorIconIndex);
              }
            else if (dt.TestIsOpen)
              {
              lvi = new ListViewItem (AllTexts.CON_Filter_Open, filterOpenCloseIconIndex);
              }
            else if (dt.TestIsClose)
              {
              lvi = new ListViewItem (AllTexts.CON_Filter_Close, filterOpenCloseIconIndex);
              }
            else if (dt.TestIsSpecial)
              {
              if (dt.TestType == DefTestTypes.SpecialFalse)
                {
                lvi = new ListViewItem (AllTexts.INF_Logic_False, filterOpenCloseIconIndex);
                }
              else if (dt.TestType == DefTestTypes.SpecialTrue)
                {
                lvi = new ListViewItem (AllTexts.INF_Logic_True, filterOpenCloseIconIndex);
                }
              else if (dt.TestType == DefTestTypes.SpecialReject)
                {
                lvi = new ListViewItem (AllTexts.INF_Logic_Reject, filterOpenCloseIconIndex);
                }
              }
            else if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
              {
              DefTestEntry dte;
              Entry entryHave = null;

              dte = (DefTestEntry)dt;

              // Serial names resolve to an entry from MakeSerialEntry; other names are looked up
              // passing the previous LastBase1, and the returned position is stored back in the
              // test.
              if (General.IsSerialName (dte.EntryName))
                {
                entryHave = pdMain.Pdp.MakeSerialEntry ();
                }
              else
                {
                dte.LastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1 (dte.EntryName, dte.LastBase1);

                if (dte.LastBase1 > 0)
                  {
                  entryHave = pdMain.Pdp.Entries[dte.LastBase1 - 1];
                  }
                }

              // A test whose entry cannot be found gets no row here and falls through to the plain
              // row below.
              if (entryHave != null)
                {
                // The row icon is the entry's EntryType used as an index into the entry-type image
                // list.
                lvi = new ListViewItem (dt.ToString (), (int) entryHave.EntryType);
                StringBuilder testText = new StringBuilder ();

                // The type column reads as an optional not prefix followed by the kind of test.
                if (dte.TestIsNegative)
                  {
                  testText.Append (AllTexts.INF_Logic_Not);
                  testText.Append (" ");
                  }

                if (dt.TestRefersToEntry)
                  {
                  if (dte.TestType == DefTestTypes.SpecialEmpty)
                    {
                    testText.Append (AllTexts.INF_Logic_Empty);
                    }
                  else if (dte.TestType == DefTestTypes.SpecialInvalid)
                    {
                    testText.Append (AllTexts.INF_Logic_NotValid);
                    }
                  else if (dte.TestType == DefTestTypes.ValueGreater)
                    {
                    testText.Append (AllTexts.INF_Logic_Greater);
                    }
                  else if (dte.TestType == DefTestTypes.ValueLess)
                    {
                    testText.Append (AllTexts.INF_Logic_Less);
                    }
                  else if (dte.TestType == DefTestTypes.ValueEqual)
                    {
                    testText.Append (AllTexts.INF_Logic_Equal);
                    }
                  else if (dte.TestType == DefTestTypes.ValueRange)
                    {
                    testText.Append (AllTexts.INF_Logic_Range);
                    }
                  else if (dte.TestType == DefTestTypes.SelectionOne)
                    {
                    testText.Append (AllTexts.INF_Logic_Single);
                    }
                  else if (dte.TestType == DefTestTypes.SelectionMany)
                    {
                    testText.Append (AllTexts.INF_Logic_Multi);
                    }

                  lvi.SubItems.Add (testText.ToString ());

                  // Integer tests show their values when the entry holds responses as values, and,
                  // for a question or variable with a response list, the response text for the low
                  // value and, for a range, the high value.
                  if (dte.TestIsInteger)
                    {
                    DefTestValue dtv = (DefTestValue)dte;

                    if (entryHave.HasResponseAsValue)
                      {
                      lvi.SubItems.Add (dtv.ValueToString ());

                      if (dte.TestType == DefTestTypes.ValueRange)
                        {
                        lvi.SubItems.Add (dtv.ValueEndToString ());
                        }
                      }

                    if (entryHave.IsQuestionOrVariable)
                      {
                      QueVarEntry qe = (QueVarEntry)entryHave;

                      if (entryHave.HasResponseFromList)
                        {
                        Response response = qe.ResponseList.GetResponseNumber ((int)dtv.TestValue);

                        if (response != null)
                          {
                          lvi.SubItems.Add (response.Text);
                          }

                        if (dte.TestType == DefTestTypes.ValueRange)
                          {
                          response = qe.ResponseList.GetResponseNumber ((int)dtv.TestValueHigh);
                          if (response != null)
                            {
                            lvi.SubItems.Add (response.Text);
                            }
                          }
                        }
                      }
                    }

                  if (dte.TestIsFloat)
                    {
                    DefTestValue dtv = (DefTestValue)dte;
                    lvi.SubItems.Add (dtv.ValueToString ());

                    if (dte.TestType == DefTestTypes.ValueRange)
                      {
                      lvi.SubItems.Add (dtv.ValueEndToString ());
                      }
                    }

                  if (dte.TestIsCharacter)
                    {
                    DefTestCharacter dtc = (DefTestCharacter)dte;
                    lvi.SubItems.Add (dtc.TestString);
                    }
                  }
                else if (dt.TestRefersToEntryCompare)
                  {
                  if (dte.TestType == DefTestTypes.ValueCompareGreater)
                    {
                    testText.Append (AllTexts.INF_Logic_Greater);
                    }
                  else if (dte.TestType == DefTestTypes.ValueCompareLess)
                    {
                    testText.Append (AllTexts.INF_Logic_Less);
                    }
                  else if (dte.TestType == DefTestTypes.ValueCompareEqual)
                    {
                    testText.Append (AllTexts.INF_Logic_Equal);
                    }

                  lvi.SubItems.Add (testText.ToString ());

                  // Comparison tests resolve the second entry the same way as the first and show
                  // its name in square brackets.
                  DefTestValueCompare dtvc = (DefTestValueCompare)dt;

                  Entry entryComparison = null;

                  if (General.IsSerialName (dtvc.CompareEntryName))
                    {
                    entryComparison = pdMain.Pdp.MakeSerialEntry ();
                    }
                  else
                    {
                    dtvc.CompareLastBase1 = pdMain.Pdp.Entries.EntryFindEntryBase1 (dtvc.CompareEntryName, dtvc.CompareLastBase1);

                    if (dtvc.CompareLastBase1 > 0)
                      {
                      entryComparison = pdMain.Pdp.Entries[dtvc.CompareLastBase1 - 1];
                      }
                    }

                  if (entryComparison != null)
                    {
                    lvi.SubItems.Add ("[" + entryComparison.Name + "]");
                    }
                  }
                }
              }

            // Every test gets a row, so row i always matches test i of Dtc.
            if (lvi == null)
              {
              lvi = new ListViewItem (dt.ToString (), filterOpenCloseIconIndex);
              }

            if (lvi != null)
              {
              // Rows are reselected and refocused from the stored collections, matched with
              // IndexOf.
              if (dtcSelected != null && dtcSelected.IndexOf (dt) >= 0)
                {
                lvi.Selected = true;
                }

              if (dtcFocused != null && dtcFocused.IndexOf (dt) >= 0)
                {
                lvi.Focused = true;
                }

              listViewTests.Items.Add (lvi);
              }
            }
          }
        else
          {
          tabPageTests.ImageIndex = 0;
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      // The guard is restored before EndUpdate, once all rows and their selection states are in
      // place.
      eui.euib.InEntryShow = save;
      listViewTests.EndUpdate ();
      listViewTests.Enabled = true;
      }

    /// <summary>
    /// Used to track what tests have been selected for actions.
    /// </summary>

    private void FilterTestsGetSelected ()
      {
      // Rebuilt from the list on each selection change; row i is taken as test i of Dtc, and
      // either collection stays null when no row is selected or focused.
      dtcSelected = null;
      dtcFocused = null;

      try
        {
        for (int i = 0; i < listViewTests.Items.Count; i++)
          {
          if (listViewTests.Items[i].Selected)
            {
            if (dtcSelected == null)
              {
              dtcSelected = new DefTestCollection ();
              }

            dtcSelected.Add (eui.euib.Dtc[i]);
            }

          if (listViewTests.Items[i].Focused)
            {
            if (dtcFocused == null)
              {
              dtcFocused = new DefTestCollection ();
              }

            dtcFocused.Add (eui.euib.Dtc[i]);
            }
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    /// <summary>
    /// Used to decide how the buttons in the user interface should be shown.
    /// </summary>

    private void FilterTestsButtons ()
      {
      // The guard is raised because setting the radio buttons' Checked below fires their handlers.
      Boolean save = eui.euib.InEntryShow;
      eui.euib.InEntryShow = true;

      try
        {
        // Insert-before needs a selected row to go before; plain insert is enabled unconditionally
        // here, appending when nothing is selected.
        if (eui.euib.Dtc.Count > 0 && listViewTests.SelectedItems.Count > 0)
          {
          buttonInsertBefore.Enabled = true;
          }
        else
          {
          buttonInsertBefore.Enabled = false;
          }

        buttonInsert.Enabled = true;

        // One pass over the selected rows in ascending order records whether they are contiguous
        // (oldOn), whether the first is an open bracket (operatorOn) or an operand
        // (entrySelected), whether the last is a close bracket (clsOn) or an operand
        // (withOperandSelected), the bracket depth dump, and whether an operator sits at depth 0
        // (OutsideEmbedded).
        Boolean IsAnd = false;
        Boolean IsOr = false;
        Boolean operatorOn = false;
        Boolean oldOn = false;
        Boolean clsOn = false;

        Boolean withOperandSelected = false;
        Boolean OutsideEmbedded = false;
        Boolean entrySelected = false;

        int entryCount = 0;
        int maxIndex = -2;
        int minIndex = -2;
        int dump = 0;

        // True when every row is selected; Higher is then disabled.
        Boolean fillFilter = eui.euib.Dtc.Count == listViewTests.SelectedIndices.Count;

        foreach (int index in listViewTests.SelectedIndices)
          {
          DefTest test = eui.euib.Dtc[index];

          if (minIndex == -2)
            {
            minIndex = index;
            oldOn = true;
            operatorOn = test.TestIsOpen;
            entrySelected = test.TestRefersToEntry || test.TestRefersToEntryCompare;
            }

          // A gap in the selection, such as rows 1 and 3, clears oldOn.
          if (maxIndex != -2 && index != maxIndex + 1)
            {
            oldOn = false;
            }

          maxIndex = index;
          clsOn = test.TestIsClose;
          withOperandSelected = test.TestRefersToEntry || test.TestRefersToEntryCompare;

          if (test.TestRefersToEntry || test.TestRefersToEntryCompare)
            {
            entryCount++;
            }
          else if (test.TestIsOpen)
            {
            dump++;
            }
          else if (test.TestIsClose)
            {
            dump--;
            }
          else if (test.TestIsOperator)
            {
            if (test.TestType == DefTestTypes.OperatorAnd)
              {
              IsAnd = true;
              }
            else if (test.TestType == DefTestTypes.OperatorOr)
              {
              IsOr = true;
              }

            // dump is the depth relative to the start of the selection, so an operator counted
            // here is outside any bracket opened within the selection.
            if (dump == 0)
              {
              OutsideEmbedded = true;
              }
            }
          }

        // Edit needs exactly one selected operand; Delete below needs at least one.
        if (entryCount == 1)
          {
          buttonEdit.Enabled = true;
          }
        else
          {
          buttonEdit.Enabled = false;
          }

        if (entryCount >= 1)
          {
          buttonDelete.Enabled = true;
          }
        else
          {
          buttonDelete.Enabled = false;
          }

        // Higher example: in [A, and, B, or, C], selecting B, or, C passes, being contiguous,
        // balanced, starting and ending with operands, with or at depth 0, and not the whole
        // filter.
        if (oldOn && dump == 0 && (operatorOn || entrySelected) && (clsOn || withOperandSelected) && OutsideEmbedded && !fillFilter)
          {
          buttonHigher.Enabled = true;
          }
        else
          {
          buttonHigher.Enabled = false;
          }

        // Lower example: [(, B, or, C, )] passes because or sits at depth 1, while [(, B, ), and,
        // (, C, )] fails because and sits at depth 0.
        if (oldOn && dump == 0 && operatorOn && clsOn && !OutsideEmbedded)
          {
          buttonLower.Enabled = true;
          }
        else
          {
          buttonLower.Enabled = false;
          }

        labelPriority.Enabled = buttonHigher.Enabled || buttonLower.Enabled;

        // A selection mixing And and Or leaves both radio buttons unchecked and disabled.
        if (IsAnd && IsOr)
          {
          IsAnd = false;
          IsOr = false;
          }

        if (IsAnd || IsOr)
          {
          // Set under the guard, so the CheckedChanged handlers reach FilterUpdateAndOr and it
          // returns at once.
          radioButtonAnd.Checked = IsAnd;
          radioButtonOr.Checked = IsOr;

          radioButtonAnd.Enabled = true;
          radioButtonOr.Enabled = true;
          }
        else
          {
          radioButtonAnd.Checked = false;
          radioButtonOr.Checked = false;

          radioButtonAnd.Enabled = false;
          radioButtonOr.Enabled = false;
          }
        }
      catch (Exception ex)
        {
        MessageBox.Show (ex.Message, AllTexts.INF_Banner_Screen + AllTexts.INF_Separator_Text + AllTexts.INF_Entry_Filter, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

      eui.euib.InEntryShow = save;
      }

    /// <summary>
    /// Updates the filter to reflect the current text in the entry being accessed.
    /// </summary>
    /// <param name="entryPart">Indicates which part of the filter is to be updated.</param>

    internal void EntryUpdateUndoFilter (EntryParts entryPart)
      {
      // For entry filters the shown FilterEntry is the source: a syntax undo rebuilds Dtc from its
      // stored syntax, checks it and stores a Clone back in fe.dtc, while any other part takes a
      // Clone of fe.dtc.
      if (eui.euib.FilterIsEntry)
        {
        FilterEntry fe;

        fe = (FilterEntry)eui.euib.EntryShowing;

        if (entryPart == EntryParts.Open || entryPart == EntryParts.All)
          {
          eui.euib.Dtc = new DefTestCollection (fe.DefinitionTestSyntax);
          CheckDefinition (eui.euib.Dtc, true);
          fe.dtc = eui.euib.Dtc.Clone ();
          }
        else
          {
          eui.euib.Dtc = fe.dtc.Clone ();
          }

        // The description comes back from the entry's Text.
        eui.euib.DefinitionText = fe.Text;
        }
      else
        {
        if (entryPart == EntryParts.Open || entryPart == EntryParts.All)
          {
          // Other filters keep their Dtc and only re-run the syntax checks for a syntax undo.
          CheckDefinition (eui.euib.Dtc, true);
          }
        }

      // Redisplays the undone part with IsFirst false, so isValidDefinition keeps the value
      // CheckDefinition just set.
      EntryUpdateShowFilter (entryPart, true, false);
      eui.euib.DefinitionUndoDone = false;
      }
    #endregion

    /// <summary>
    /// Moves the focus to the text box holding the filter logic.
    /// </summary>

    internal void SetFocusToDefinition ()
      {
      textBoxFilterSyntax.Select ();
      textBoxFilterSyntax.Focus ();
      }

    /// <summary>
    /// Reports whether the definition of the filter is acceptable.
    /// </summary>
    /// <returns>True if the definition is acceptable.</returns>

    internal bool IsDefinitionOK ()
      {
      return isValidDefinition;
      }

    /// <summary>
    /// Decide whether the filter logic is faulty. When only informing, the user is told that the logic
    /// has been restored; otherwise the user is asked whether to go on with the faulty logic.
    /// </summary>
    /// <param name="informOnly">If true then only inform the user that the logic is restored.</param>
    /// <returns>True if the definition is faulty and the user chose not to go on.</returns>

    internal bool IsDefinitionFaulty (Boolean informOnly)
      {
      // A valid definition returns false at once.
      if (!isValidDefinition)
        {
        if (informOnly)
          {
          MessageBox.Show (AllTexts.ERR_Logic_Restored, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
          return false;
          }

        // No is the default button; only an explicit Yes lets the caller go on with the faulty
        // logic.
        if (MessageBox.Show (AllTexts.QUE_Logic_Faulty, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
          {
          return true;
          }
        }

      return false;
      }
    #endregion

    #region Housekeeping

    /// <summary>
    /// Keeps the two text boxes on the first tab at equal heights, filling the page below the top
    /// of the syntax box.
    /// </summary>
    private void ResizeDefinition ()
      {

      try
        {
        // Layout is skipped while the owner form is minimized; before UserControlFilterStart eui
        // is null and the layout still runs.
        if (eui != null && eui.formOwner.WindowState == FormWindowState.Minimized)
          {
          return;
          }

        int totalHeight = tabPageFilterFilter.Height;

        Point pointFilterSyntax = textBoxFilterSyntax.Location;
        Point pointFilterText = textBoxFilterText.Location;
        Point pointLabelFilterText = labelFilterText.Location;
        Point pointUndoText = buttonUndoText.Location;
        Point pointLock = buttonLock.Location;

        // The space below the top of the syntax box is split into two equal boxes with 8 pixels
        // after each: a 300-high page with the syntax box at y 40 gives (300 - 40) / 2 - 8 = 122,
        // and the lower group starts at 40 + 122 + 8 = 170.
        int availableHeight = (totalHeight - pointFilterSyntax.Y) / 2 - 8;

        textBoxFilterSyntax.Height = availableHeight;
        textBoxFilterText.Height = availableHeight;

        int yLower = pointFilterSyntax.Y + availableHeight + 8;

        pointFilterText.Y = yLower;
        pointLabelFilterText.Y = yLower;
        pointUndoText.Y = yLower;
        // buttonLock keeps its initial offset below buttonUndoText.
        pointLock.Y = yLower + buttonGap;

        textBoxFilterText.Location = pointFilterText;
        labelFilterText.Location = pointLabelFilterText;
        buttonUndoText.Location = pointUndoText;
        if (buttonGap != 0)
          {
          buttonLock.Location = pointLock;
          }
        }
      catch
        {
        }
      }

    #endregion
    #endregion
    }
  }
