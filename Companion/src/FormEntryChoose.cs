/*
 * A modal dialog lists the project's entries, filtered by one chosen kind, so the user can pick
 * one or, for some kinds, several. The constructor stores the project, the filter kind, a name to
 * preselect near and a name to leave out. The Load handler sets the image list, fonts and
 * multi-select, then SelectAnEntryShow fills the list and selects a starting row. OK and
 * double-click both go through CloseIfOK, which requires a selection and, for
 * AnyWithSimilarResponses, checks that the chosen entries have equal response counts before it
 * closes with DialogResult.OK. Each row's Tag holds the entry's 1-based position in the project.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

using VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program {
	/// <summary>
	/// Choose an entry from a list
	/// </summary>
	public class FormEntryChoose : System.Windows.Forms.Form {
    /// <summary>
    /// Supplies the project settings (psMain) for fonts and colours, the shared image list and the
    /// help provider.
    /// </summary>
    private Companion mainClass;
    private VeldaTro.Britenix.Library.ProjectDistinct pdMain;

    /// <summary>
    /// Decides which filter branch in SelectAnEntryShow keeps an entry; a value with no branch
    /// there (Unknown, NoResponse) keeps nothing, so the list comes out empty.
    /// </summary>
    private EntryChooseTypes sant ;
    /// <summary>
    /// Matched case-insensitively against entry names to choose the preselected row; null turns the
    /// search off.
    /// </summary>
    private string sNameAtStart;
    /// <summary>
    /// Any entry whose name matches this case-insensitively is left out of the list; null leaves
    /// nothing out.
    /// </summary>
    private string sForbidden;

    private Label labelSelectedEntry;
    /// <summary>
    /// Internal rather than private, so the selected items and their Tags can be read from outside
    /// the form after it closes.
    /// </summary>
    internal ListView listViewEntryChoose;
    private ColumnHeader columnHeaderSANName;
    private ColumnHeader columnHeaderSANText;
    private ColumnHeader columnHeaderSANSequence;
    private ColumnHeader columnHeaderSANDefinition;
    private Button buttonCancel;
    private Button buttonOK;
    private System.Windows.Forms.HelpProvider helpProviderCompanion;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Values are stored as short; each one other than Unknown and NoResponse has its own test in
    /// SelectAnEntryShow.
    /// </summary>
    public enum EntryChooseTypes : short {
      Unknown = 0,
      Single,
      Multi,
      Integer,
      Float,
      Character,
      Date,
      Time,
      Verbatim,
      NoResponse,
      FiltersOnly,
      WithResponses,
      WithRange,
      WithText,
      MultiOrInteger,
      IntegerOrFloat,
      QuestionWithResponses,
      NamedRandom,
      AnyWithData,
      AnyQuestionAfter,
      AnyWithReferences,
      AnyUsableInLogic,
      AnyUsableInArithmetic,
      AnyForWeightTargets,
      AnyMulti,
      AnyWithSimilarResponses,
      AnyWithUsableValues
    }

    /// <summary>
    /// Choose a SAN
    /// </summary>
    /// <param name="mainClassIn">Main class</param>
    /// <param name="pdMainIn">Project</param>
    /// <param name="santIn">Types of SANs of interest</param>
    /// <param name="sEntryNameAtStart">SAN at 'top' of list</param>
    /// <param name="sEntryForbidden">Entry that cannent be shown</param>
    public FormEntryChoose(Companion mainClassIn,
      VeldaTro.Britenix.Library.ProjectDistinct pdMainIn, EntryChooseTypes santIn, 
      string sEntryNameAtStart, string sEntryForbidden) {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      this.mainClass=mainClassIn;
      this.pdMain=pdMainIn;
      this.sant=santIn;
      this.sNameAtStart=sEntryNameAtStart;
      this.sForbidden=sEntryForbidden;

      // Global
      this.Font=HandleProjectSettings.GetFontGeneral(mainClass.psMain);

			this.helpProviderCompanion=mainClass.helpProviderCompanion;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      // Only a disposing call releases the designer container; the base class then disposes the
      // form itself.
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEntryChoose));
      this.listViewEntryChoose = new System.Windows.Forms.ListView();
      this.columnHeaderSANName = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSANSequence = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSANText = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSANDefinition = new System.Windows.Forms.ColumnHeader();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.labelSelectedEntry = new System.Windows.Forms.Label();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // listViewEntryChoose
      // 
      resources.ApplyResources(this.listViewEntryChoose, "listViewEntryChoose");
      this.listViewEntryChoose.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSANName,
            this.columnHeaderSANSequence,
            this.columnHeaderSANText,
            this.columnHeaderSANDefinition});
      this.listViewEntryChoose.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.helpProviderCompanion.SetHelpKeyword(this.listViewEntryChoose, resources.GetString("listViewEntryChoose.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.listViewEntryChoose, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewEntryChoose.HelpNavigator"))));
      this.listViewEntryChoose.HideSelection = false;
      this.listViewEntryChoose.MultiSelect = false;
      this.listViewEntryChoose.Name = "listViewEntryChoose";
      this.helpProviderCompanion.SetShowHelp(this.listViewEntryChoose, ((bool)(resources.GetObject("listViewEntryChoose.ShowHelp"))));
      this.listViewEntryChoose.UseCompatibleStateImageBehavior = false;
      this.listViewEntryChoose.View = System.Windows.Forms.View.Details;
      this.listViewEntryChoose.SelectedIndexChanged += new System.EventHandler(this.listViewSelectAnEntry_SelectedIndexChanged);
      // 
      // columnHeaderSANName
      // 
      resources.ApplyResources(this.columnHeaderSANName, "columnHeaderSANName");
      // 
      // columnHeaderSANSequence
      // 
      resources.ApplyResources(this.columnHeaderSANSequence, "columnHeaderSANSequence");
      // 
      // columnHeaderSANText
      // 
      resources.ApplyResources(this.columnHeaderSANText, "columnHeaderSANText");
      // 
      // columnHeaderSANDefinition
      // 
      resources.ApplyResources(this.columnHeaderSANDefinition, "columnHeaderSANDefinition");
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
      this.buttonCancel.Name = "buttonCancel";
      this.helpProviderCompanion.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
      this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.None;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
      this.buttonOK.Name = "buttonOK";
      this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // labelSelectedEntry
      // 
      resources.ApplyResources(this.labelSelectedEntry, "labelSelectedEntry");
      this.labelSelectedEntry.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelSelectedEntry, resources.GetString("labelSelectedEntry.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelSelectedEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSelectedEntry.HelpNavigator"))));
      this.labelSelectedEntry.Name = "labelSelectedEntry";
      this.helpProviderCompanion.SetShowHelp(this.labelSelectedEntry, ((bool)(resources.GetObject("labelSelectedEntry.ShowHelp"))));
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // FormEntryChoose
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.labelSelectedEntry);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.listViewEntryChoose);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.MinimizeBox = false;
      this.Name = "FormEntryChoose";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.EntryChoose_Load);
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Load form
    /// </summary>
    private void EntryChoose_Load(object sender, System.EventArgs e) {
      // you would earn Doctorates in witchcraft & voodoo if you could find a way to
      // explain why this cannot be done in the designer
      this.listViewEntryChoose.SmallImageList=mainClass.imageListEntryType;

      // The list view gets its own font from the settings; SelectAnEntryShow sets it again before
      // filling.
      this.listViewEntryChoose.Font=HandleProjectSettings.GetFontListView(mainClass.psMain);

      // The designer sets MultiSelect to false, so only these three kinds allow several rows to be
      // chosen.
      if (this.sant==EntryChooseTypes.AnyWithSimilarResponses
        || this.sant==EntryChooseTypes.AnyWithUsableValues
        || this.sant==EntryChooseTypes.AnyMulti) {
        this.listViewEntryChoose.MultiSelect=true;

      }

      // A double-click takes the same path as OK, so it gets the same checks in CloseIfOK.
      this.listViewEntryChoose.DoubleClick+=new EventHandler(this.listViewSelectAnEntry_DoubleClick);
      
      SelectAnEntryShow();
    }
    /// <summary>
    /// Cancel - get out
    /// </summary>
    private void ButtonCancel_Click(object sender, System.EventArgs e) {
      // The result is set explicitly before closing, so the caller sees Cancel whichever way this
      // handler is reached.
      this.DialogResult=DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// 'OK' - close if there is an entry
    /// </summary>
    private void ButtonOK_Click(object sender, System.EventArgs e) {
      // The OK button's DialogResult is None, so the form stays open unless CloseIfOK sets OK
      // itself.
      this.CloseIfOK();
    }

    /// <summary>
    /// 'OK' - get the text
    /// </summary>
    private void listViewSelectAnEntry_DoubleClick(object sender, System.EventArgs e) {
      this.CloseIfOK();
    }



    /// <summary>
    /// Close if there is an entry
    /// </summary>
    private void CloseIfOK() {
      // The label is brought up to date first, so it matches the selection that is about to be
      // checked.
      ShowWhichSelected();
      int iSelected=listViewEntryChoose.SelectedItems.Count;
      // With nothing selected the user gets an error and the dialog stays open.
      if (iSelected<=0) {
        MessageBox.Show(AllTexts.ERR_Selected_None, AllTexts.INF_Banner_User, 
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      // more than one?
      if (iSelected>1 && this.sant==EntryChooseTypes.AnyWithSimilarResponses) {
        bool bCanUse=true;
        int iSize=0;
        for (int i = 0; i < this.listViewEntryChoose.SelectedItems.Count; i++) {
          string sName=this.listViewEntryChoose.SelectedItems[i].Text;

          // The lookup returns a 1-based position; zero or less means not found, and such names
          // play no part in the size check.
          int iEntryPos= pdMain.Pdp.Entries.EntryFindEntryBase1(sName, 0);
          if (iEntryPos>0) {
            QueVarEntry qve=(QueVarEntry)pdMain.Pdp.Entries[iEntryPos-1];
            // first or consistent size?
            if (iSize==0) {
              iSize=qve.ResponseList.Count;
            } else {
              if (iSize!=qve.ResponseList.Count) {
                bCanUse=false;
              }
            }
          }
        }
        // A size mismatch only warns; answering Yes still accepts the selection.
        if (!bCanUse) {
          if (MessageBox.Show(AllTexts.QUE_Selected_Size, AllTexts.INF_Banner_Question, 
            MessageBoxButtons.YesNo,MessageBoxIcon.Question )!=DialogResult.Yes) {
            return;
          }
        }

      }

      this.DialogResult=DialogResult.OK;
      Close();
    }
    /// <summary>
    /// Selected entry changed
    /// </summary>
    private void listViewSelectAnEntry_SelectedIndexChanged(object sender, System.EventArgs e) {
      ShowWhichSelected();
    }
    /// <summary>
    /// Show entries
    /// </summary>
    private void SelectAnEntryShow() {
      // BeginUpdate stops repainting while rows are added; the finally block pairs it with
      // EndUpdate and restores the cursor.
      this.listViewEntryChoose.BeginUpdate();
      this.listViewEntryChoose.Font=HandleProjectSettings.GetFontListView(mainClass.psMain);
      // With no sorter, rows stay in project order, and the preselect index computed below depends
      // on that order.
      this.listViewEntryChoose.ListViewItemSorter=null;
      Cursor cOld=this.listViewEntryChoose.Cursor;
      this.listViewEntryChoose.Cursor=Cursors.WaitCursor;
      int iEntryCountShown=0;
      // -2 means the start name was never matched; it is resolved after the loop.
      int iEntryAtTop=-2;
      try {
        this.listViewEntryChoose.Items.Clear();
        // Set when the start name is seen, even if that entry is filtered out; the next row added
        // then settles the preselect position.
        bool bTopNameFound=false;
        for (int i=1; i<=this.pdMain.Pdp.Entries.Count; i++) {
          // i counts from 1, so the entry sits at i-1; the 1-based i goes into the Tag and the
          // sequence column.
          Entry ent=pdMain.Pdp.Entries[i-1];
          // find entry at top
          if (this.sNameAtStart!=null) {
            if (String.Compare(ent.Name, sNameAtStart, true )==0) {
              bTopNameFound=true;
            }
          }
          // skip name?
          if (this.sForbidden!=null) {
            // This test comes after the start-name test, so a left-out start entry still sets
            // bTopNameFound.
            if (String.Compare(ent.Name, sForbidden, true )==0) {
              continue;
            }
          }
          // Exactly one branch of this chain applies for a given sant; an entry that fails its
          // test is skipped.
          if (this.sant==EntryChooseTypes.Character) {
            if (ent.AnswerType!=AnswerType.Character) {
              continue;
            }
          } else if (this.sant==EntryChooseTypes.Date) {
            if (ent.AnswerType!=AnswerType.Date) {
              continue;
            }
          } else if (this.sant==EntryChooseTypes.Float) {
            if (ent.AnswerType!=AnswerType.Float) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.Integer) {
            if (ent.AnswerType!=AnswerType.Integer) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.Multi
            || this.sant==EntryChooseTypes.AnyMulti) {
            if (ent.AnswerType!=AnswerType.Multi) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.Single) {
            if (ent.AnswerType!=AnswerType.Single) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.Time) {
            if (ent.AnswerType!=AnswerType.Time) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.Verbatim) {
            if (ent.AnswerType!=AnswerType.Verbatim) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.FiltersOnly) {
            if (ent.EntryType!=EntryTypes.Filter) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.WithResponses) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (!ent.HasResponseFromList) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.WithRange) {

            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (!ent.HasResponseFromList && !ent.HasResponseAsValue) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.WithText) {
            if (ent.EntryType!=EntryTypes.Question) {
              continue;
            }
            if (ent.AnswerType!=AnswerType.Character
              && ent.AnswerType!=AnswerType.Verbatim) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.MultiOrInteger) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType!=AnswerType.Integer
              && ent.AnswerType!=AnswerType.Multi) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.IntegerOrFloat) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType!=AnswerType.Integer
              && ent.AnswerType!=AnswerType.Float) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.QuestionWithResponses) {
            if (ent.EntryType!=EntryTypes.Question) {
              continue;
            }
            if (!ent.HasResponseFromList) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.NamedRandom) {
            if (ent.EntryType!=EntryTypes.Question) {
              continue;
            }
            // ZZZRAN is six characters, so this needs at least one more character after the
            // prefix, compared without regard to case.
            if (ent.Name.Length<7) {
              continue;
            }
            if (!ent.Name.ToUpper().StartsWith("ZZZRAN")) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyWithData) {
            // Filters and questions or variables pass if they carry a response; AnyUsableInLogic
            // applies the same test.
            if (ent.EntryType!=EntryTypes.Filter 
              && !ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType==AnswerType.NoResponse) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyQuestionAfter) {
            if (ent.EntryType!=EntryTypes.Question) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyWithReferences) {
            if (ent.EntryType!=EntryTypes.Filter
              && !ent.IsQuestionOrVariable) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyUsableInLogic) {
            if (ent.EntryType!=EntryTypes.Filter 
              && !ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType==AnswerType.NoResponse) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyUsableInArithmetic) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType!=AnswerType.Single && !ent.HasResponseAsValue) {
              continue;
            }

          } else if (this.sant==EntryChooseTypes.AnyForWeightTargets) {
            if (ent.EntryType!=EntryTypes.Filter 
              && !ent.IsQuestionOrVariable) {
              continue;
            }
            // Weight targets keep filters and questions or variables with Single, Multi, Integer
            // or Float answers, since the other answer types are excluded here and below.
            if (ent.AnswerType==AnswerType.NoResponse
              || ent.AnswerType==AnswerType.Date
              || ent.AnswerType==AnswerType.Time
              || ent.AnswerType==AnswerType.Character) {
              continue;
            }
            // phew, but remove any verbatims
            if (ent.AnswerType==AnswerType.Verbatim) {
              continue;
            }

          }  else if (this.sant==EntryChooseTypes.AnyWithSimilarResponses) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            // The cast assumes every question or variable is a QueVarEntry.
            if (!((QueVarEntry)ent).HasOnePlusResponses) {
              continue;
            }

          }  else if (this.sant==EntryChooseTypes.AnyWithUsableValues) {
            if (!ent.IsQuestionOrVariable) {
              continue;
            }
            if (ent.AnswerType==AnswerType.NoResponse
              || ent.AnswerType==AnswerType.Multi
              || ent.AnswerType==AnswerType.Character
              || ent.AnswerType==AnswerType.Verbatim) {
              continue;

            }

          } else {
            // Kinds with no branch skip every entry.
            continue;
          }

          iEntryCountShown++;

          ListViewItem lvi=new ListViewItem(ent.Name, 0);
          // The Tag keeps the 1-based project position, so a chosen row can be mapped back to its
          // entry.
          lvi.Tag=i;
          lvi.ImageIndex=CompanionTools.GetImageIndexForEntry(ent);
          if (ent.EntryType==EntryTypes.Program) {
            lvi.ForeColor=HandleProjectSettings.GetColourProgram(mainClass.psMain);
          }
          lvi.SubItems.Add(i.ToString());
          lvi.SubItems.Add(CompanionTools.TextToDisplay(ent.Text));
          // Integer and float work variables show their arithmetic definition and filters show
          // their test; the column is left blank for every other entry.
          if (ent.EntryType==EntryTypes.WorkVariable
            && (ent.AnswerType==AnswerType.Integer || ent.AnswerType==AnswerType.Float)) {
            VariableEntry ve=(VariableEntry)ent;
            lvi.SubItems.Add(ve.DefinitionArithSyntaxSpaced);
          } else if (ent.EntryType==EntryTypes.Filter) {
            lvi.SubItems.Add(((FilterEntry)ent).DefinitionTestSyntaxSpaced);
          } else {
            lvi.SubItems.Add("");
          }
          this.listViewEntryChoose.Items.Add(lvi);

          // Example: if the start entry is shown as the third row, iEntryAtTop is 2 and stays 2;
          // if it was filtered out and the next row added is the third, the name differs, so it
          // drops to 1, the row before it.
          if (bTopNameFound) {
            iEntryAtTop=iEntryCountShown-1;
            // working down the list so the found one will be 1 less
            if (String.Compare(ent.Name, this.sNameAtStart, true )!=0) {
              iEntryAtTop--;
            }
            // Cleared so only the first row added after a match sets the position; a later
            // duplicate name would move it again.
            bTopNameFound=false;
          }
        }
      } catch(Exception e) {
        // The error is shown and whatever rows were added before it stay in the list.
        MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      } finally {
        this.listViewEntryChoose.EndUpdate();
        this.listViewEntryChoose.Cursor=cOld;
      }
      // An empty list closes with Cancel; the selection step below then finds no row at index 0,
      // and its empty catch absorbs the resulting exception.
      if (iEntryCountShown==0) {
        MessageBox.Show(AllTexts.ERR_List_Empty, AllTexts.INF_Banner_User,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        this.DialogResult=DialogResult.Cancel;
        Close();
      }
      // set at top
      try {
        // With no start name found, AnyWithData selects the first row and every other kind selects
        // the last.
        if (iEntryAtTop==-2) {  // none found
          // special: with data, no name - may not be a question
          if (sant==EntryChooseTypes.AnyWithData) {
            iEntryAtTop=0;
          } else {
            iEntryAtTop=iEntryCountShown-1;
          }
        }
        // Clamps the -1 from a start name that matched before any row had been added.
        if (iEntryAtTop<0) {
          iEntryAtTop=0;
        }
        // Selecting the row raises SelectedIndexChanged, which fills in the label.
        this.listViewEntryChoose.Items[iEntryAtTop].Selected=true;
        this.listViewEntryChoose.EnsureVisible(iEntryAtTop);
        this.listViewEntryChoose.Refresh();
      } catch {
      }
    }
    /// <summary>
    /// Show what is selected in box
    /// </summary>
    private void ShowWhichSelected() {
      // The label shows the name for one row, a count and text for several, and is empty when
      // nothing is selected.
      int iSelected=listViewEntryChoose.SelectedItems.Count;
      if (iSelected<=0) {
        labelSelectedEntry.Text="";
        return;
      } else if (iSelected==1) {
        labelSelectedEntry.Text=listViewEntryChoose.SelectedItems[0].Text;
      } else {
        labelSelectedEntry.Text=iSelected.ToString() + " " + AllTexts.INF_List_Selected;
      }
    }
  }
}
