/*
 * Shows a project's data locations as rows in a details ListView, each row being a single location
 * or a run of consecutive entry locations. On load the form sorts the project's location
 * collection, fills the list through ShowInfoToForm, and then subscribes to the collection's
 * change event so that every change refills the list. Closing the form removes that subscription.
 * Each row keeps its DataLocInfo in Tag, and the nested comparer reads it to order rows by the
 * clicked column. Labels above the list show the last used location and how many rows are flagged
 * duplicate or faulty.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {

  ///////////////////////////////////////////////////////////////////////
  //                       FormDataLocations
  // Form class for Reflect program.
  ///////////////////////////////////////////////////////////////////////
  public class FormDataLocations : System.Windows.Forms.Form {

    ///////////////////////////
    //                       //
    // Private Instance Data //
    //                       //
    ///////////////////////////

    private readonly Companion mainClass;
    private readonly ProjectDistinct pdMain;
    private DataLocInfoCollection dlicLocs;

    private listViewDataLocs_ItemSorter lvdis;

    private System.Windows.Forms.ListView listViewDataLocs;
    private System.Windows.Forms.ColumnHeader columnHeaderEntry;
    private System.Windows.Forms.ColumnHeader columnHeaderLocation;
    private System.Windows.Forms.ColumnHeader columnHeaderDuplicate;
    private System.Windows.Forms.ColumnHeader columnHeaderSequence;
    private System.Windows.Forms.Button buttonOK;

    private System.Windows.Forms.Label labelLast;
    private System.Windows.Forms.Label labelDups;
    private ColumnHeader columnHeaderFaulty;
    private Label labelFaulties;
    private HelpProvider helpProviderCompanion;

    ///////////////////
    //               //
    // Dispose Stuff //
    //               //
    ///////////////////
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    ///////////////////////
    //                   //
    // Constructor Stuff //
    //                   //
    ///////////////////////

    public FormDataLocations(Companion mainClassIn, ProjectDistinct pdMainIn) {
      // The designer setup runs first, so the font and help provider set below replace whatever it
      // produced.
      InitializeComponent();

      mainClass = mainClassIn;
      pdMain = pdMainIn;
      // The form font comes from the main project settings and overrides any font that the
      // resources applied.
      Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

      this.helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      // The components container is disposed only on an explicit dispose, not during finalization.
      if( disposing ) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Designer-built layout taken from the form's resources. The order of columns in AddRange
    /// fixes the subitem indexes that the sorter compares: 0 entry name, 1 entry number, 2
    /// location, 3 duplicate, 4 faulty. Because buttonOK is both AcceptButton and CancelButton,
    /// Enter and Esc both close the form.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataLocations));
      this.listViewDataLocs = new System.Windows.Forms.ListView();
      this.columnHeaderEntry = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderSequence = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderDuplicate = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderFaulty = new System.Windows.Forms.ColumnHeader();
      this.buttonOK = new System.Windows.Forms.Button();
      this.labelLast = new System.Windows.Forms.Label();
      this.labelDups = new System.Windows.Forms.Label();
      this.labelFaulties = new System.Windows.Forms.Label();
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.SuspendLayout();
      // 
      // listViewDataLocs
      // 
      this.listViewDataLocs.AllowColumnReorder = true;
      resources.ApplyResources(this.listViewDataLocs, "listViewDataLocs");
      this.listViewDataLocs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderEntry,
            this.columnHeaderSequence,
            this.columnHeaderLocation,
            this.columnHeaderDuplicate,
            this.columnHeaderFaulty});
      this.helpProviderCompanion.SetHelpKeyword(this.listViewDataLocs, resources.GetString("listViewDataLocs.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.listViewDataLocs, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listViewDataLocs.HelpNavigator"))));
      this.listViewDataLocs.Name = "listViewDataLocs";
      this.helpProviderCompanion.SetShowHelp(this.listViewDataLocs, ((bool)(resources.GetObject("listViewDataLocs.ShowHelp"))));
      this.listViewDataLocs.UseCompatibleStateImageBehavior = false;
      this.listViewDataLocs.View = System.Windows.Forms.View.Details;
      // 
      // columnHeaderEntry
      // 
      resources.ApplyResources(this.columnHeaderEntry, "columnHeaderEntry");
      // 
      // columnHeaderSequence
      // 
      resources.ApplyResources(this.columnHeaderSequence, "columnHeaderSequence");
      // 
      // columnHeaderLocation
      // 
      resources.ApplyResources(this.columnHeaderLocation, "columnHeaderLocation");
      // 
      // columnHeaderDuplicate
      // 
      resources.ApplyResources(this.columnHeaderDuplicate, "columnHeaderDuplicate");
      // 
      // columnHeaderFaulty
      // 
      resources.ApplyResources(this.columnHeaderFaulty, "columnHeaderFaulty");
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
      this.buttonOK.Name = "buttonOK";
      this.helpProviderCompanion.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // labelLast
      // 
      resources.ApplyResources(this.labelLast, "labelLast");
      this.labelLast.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelLast, resources.GetString("labelLast.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelLast, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelLast.HelpNavigator"))));
      this.labelLast.Name = "labelLast";
      this.helpProviderCompanion.SetShowHelp(this.labelLast, ((bool)(resources.GetObject("labelLast.ShowHelp"))));
      // 
      // labelDups
      // 
      resources.ApplyResources(this.labelDups, "labelDups");
      this.labelDups.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelDups, resources.GetString("labelDups.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelDups, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelDups.HelpNavigator"))));
      this.labelDups.Name = "labelDups";
      this.helpProviderCompanion.SetShowHelp(this.labelDups, ((bool)(resources.GetObject("labelDups.ShowHelp"))));
      // 
      // labelFaulties
      // 
      resources.ApplyResources(this.labelFaulties, "labelFaulties");
      this.labelFaulties.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.labelFaulties, resources.GetString("labelFaulties.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this.labelFaulties, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelFaulties.HelpNavigator"))));
      this.labelFaulties.Name = "labelFaulties";
      this.helpProviderCompanion.SetShowHelp(this.labelFaulties, ((bool)(resources.GetObject("labelFaulties.ShowHelp"))));
      // 
      // helpProviderCompanion
      // 
      resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
      // 
      // FormDataLocations
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonOK;
      this.Controls.Add(this.labelDups);
      this.Controls.Add(this.labelLast);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.listViewDataLocs);
      this.Controls.Add(this.labelFaulties);
      this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
      this.Name = "FormDataLocations";
      this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.FormDataLocations_Load);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// The change handler is hooked only after the first fill, and is unhooked again in
    /// Closing_Click so the collection does not keep calling a closed form.
    /// </summary>
    private void FormDataLocations_Load(object sender, System.EventArgs e) {
      dlicLocs = pdMain.Pdp.DataLocs;
      // Sorting here sets the order of the first display, and it decides which records are
      // adjacent and can therefore merge into one row.
      dlicLocs.Sort();      // Sort

      listViewDataLocs.SmallImageList = mainClass.imageListEntryType;
      listViewDataLocs.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);

      lvdis = new listViewDataLocs_ItemSorter();
      // Column 1 holds the entry number, so items initially order by entry number, then by
      // response.
      lvdis.ListViewSortColumn = 1;
      listViewDataLocs.ListViewItemSorter = lvdis;

      listViewDataLocs.ColumnClick += new ColumnClickEventHandler(this.listViewDataLocs_ColumnClick);
      ShowInfoToForm(true);
      dlicLocs.EhDataLocsChanged += new System.EventHandler(this.dlicLocs_ehDataLocsChanged);
      Closing += new System.ComponentModel.CancelEventHandler(this.Closing_Click);
    }


    private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e) {
      dlicLocs.EhDataLocsChanged -= new System.EventHandler(this.dlicLocs_ehDataLocsChanged);
      // Focus goes back to the owning window when this form closes.
      if (Owner != null) Owner.Activate();
    }

    private void listViewDataLocs_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e) {
      // ShowInfoToForm sets the sorter to null while it fills the list, so a click at that moment
      // reattaches it; otherwise the list is re-sorted with the new column.
      lvdis.ListViewSortColumn = e.Column;
      // After the first fill the sorter is still detached, so the first column click attaches it,
      // and attaching it also sorts.
      if (listViewDataLocs.ListViewItemSorter == null) {
        listViewDataLocs.ListViewItemSorter = lvdis;
      }
      else {
        listViewDataLocs.Sort();
      }
    }


    private void ButtonOK_Click(object sender, System.EventArgs e) {
      // Close raises Closing, which unsubscribes from the collection.
      Close();
    }

    private void dlicLocs_ehDataLocsChanged(object sender, EventArgs e) {
      // A refill that follows a collection change reattaches the sorter, so the current sort
      // column still applies.
      ShowInfoToForm(false);
    }

    /// <summary>
    /// Rebuilds the whole list from pdMain's data locations; FirstTime leaves the sorter detached,
    /// so the first fill keeps the order of the sorted collection.
    /// </summary>
    private void ShowInfoToForm(bool FirstTime) {


      // With no project nothing happens, and the cursor is left unchanged.
      if (pdMain != null) {
        Cursor Save = this.Cursor;
        this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        try {
          // Extending the data locations can alter the project, which is then marked as changed
          // before the list is read.
          if (CompanionTools.DataLocationsExtend(new EntryLog(AllTexts.INF_Log_Scan, pdMain.Pdp.FullPath), pdMain, true)) CompanionTools.ProjectHasBeenChanged(pdMain, this);

          // Labels and rows are cleared first, so an exception later leaves them blank or only
          // partly filled.
          labelLast.Text = "";
          labelDups.Text = "";
          labelFaulties.Text = "";
          listViewDataLocs.Items.Clear();

          Int32 CountDups = 0;
          Int32 CountFaulties = 0;
          // Reread each time, because the extension step above may have changed the project's
          // collection.
          if (!FirstTime && dlicLocs != null) dlicLocs.EhDataLocsChanged -= new System.EventHandler(this.dlicLocs_ehDataLocsChanged);
          dlicLocs = pdMain.Pdp.DataLocs;
          if (!FirstTime && dlicLocs != null) dlicLocs.EhDataLocsChanged += new System.EventHandler(this.dlicLocs_ehDataLocsChanged);
          if (dlicLocs != null) {

            // Only a positive value is shown, so the label stays empty when it is zero or
            // negative.
            Int32 LocationLastUsed = dlicLocs.LocationLastUsed();
            if (LocationLastUsed > 0) {
              labelLast.Text = AllTexts.INF_Location_Last + " " + LocationLastUsed.ToString();
            }

            listViewDataLocs.BeginUpdate();
            // Detached while items are added so each Add does not trigger a sort.
            listViewDataLocs.ListViewItemSorter = null;
            ListViewItem myItem = null;
            // RecordNo also advances inside the merge loop, so records absorbed into a run are
            // skipped and not listed again.
            for (Int32 RecordNo = 0; RecordNo < dlicLocs.Count; RecordNo++) {
              DataLocInfo dli = dlicLocs[RecordNo];
              Int32 ResponseBase1Temp = dli.ResponseBase1;
              Int32 ResponseBase1End = dli.ResponseBase1;
              Int32 DataCodeAsIntBase1Temp = dli.DataCodeAsIntBase1;
              Int32 DataCodeAsIntBase1End = dli.DataCodeAsIntBase1;
              Char DataCodeAsCharUserTemp = dli.DataCodeAsCharUser;
              Char DataCodeAsCharUserEnd = dli.DataCodeAsCharUser;
              Boolean Duplicate = dli.Duplicate;
              Boolean Faulty = dli.Faulty;
              // collapse locations that are identical in type, entrybase1 and datalocation but have sequential responsebase1 and/or sequential datacodeasint
              for (Int32 FollowingRecordNo = (RecordNo + 1); FollowingRecordNo < dlicLocs.Count; FollowingRecordNo++) {
                DataLocInfo dliNext = dlicLocs[FollowingRecordNo];
                // A record joins the run only when both its response and its data code are exactly
                // one above the run's current end. For example, entry Q at one location with
                // response/code pairs 1/1, 2/2, 3/3 becomes a single row Q / 1-3, with the
                // location text showing the first and last code characters. A pair such as 4/5
                // ends the run.
                if (dliNext.DataLocInfoSpecial == dli.DataLocInfoSpecial &&
                     dliNext.DataLocInfoSpecial == DataLocInfoSpecials.LocationISentry &&
                     dliNext.EntryName == dli.EntryName &&
                     dliNext.DataLocation == dli.DataLocation &&
                     dliNext.ResponseBase1 == (ResponseBase1End + 1) &&
                     dliNext.DataCodeAsIntBase1 == (DataCodeAsIntBase1End + 1)) {
                  ResponseBase1End += 1;
                  DataCodeAsIntBase1End += 1;
                  DataCodeAsCharUserEnd = dliNext.DataCodeAsCharUser;
                  // A run is flagged duplicate or faulty if any member is.
                  if (dliNext.Duplicate) Duplicate = true;
                  if (dliNext.Faulty) Faulty = true;
                  // Consumed records never get a row of their own.
                  RecordNo += 1;
                }
                else {
                  break;
                }
              }

              myItem = null;
              String strItemName = "";
              if (dli.DataLocInfoSpecial == DataLocInfoSpecials.LocationISentry) {
                // The entry number is looked up by name and shown as text in column 1.
                Int32 EntryNo = pdMain.Pdp.EntryFindEntryBase1(dli.EntryName);
                strItemName = dli.EntryName;
                // A response of zero or below adds no response part to the name.
                if (ResponseBase1Temp > 0) {
                  if (ResponseBase1End != ResponseBase1Temp) {
                    strItemName += " / " + ResponseBase1Temp.ToString() + "-" + ResponseBase1End.ToString();
                  }
                  else {
                    strItemName += " / " + ResponseBase1Temp.ToString();
                  }
                }
                String strLocationName = dli.DataLocation.ToString();
                // A code of zero or below adds no code part to the location text.
                if (DataCodeAsIntBase1Temp > 0) {
                  if (DataCodeAsIntBase1End != DataCodeAsIntBase1Temp) {
                    // The range uses the user-facing characters of the first and last codes, while
                    // the merge test used their integer forms.
                    strLocationName += " / " + DataCodeAsCharUserTemp.ToString() + "-" + DataCodeAsCharUserEnd.ToString();
                  }
                  else {
                    strLocationName += " / " + DataCodeAsCharUserTemp.ToString();
                  }
                }
                myItem = new ListViewItem(strItemName, 0);
                myItem.Tag = dli;
                myItem.ImageIndex = 4;
                // The entry number goes into column 1 as text; the sorter parses it back into a
                // number.
                myItem.SubItems.Add(String.Empty + (EntryNo));
                myItem.SubItems.Add(String.Empty + strLocationName);
              }
              else {
                String strLocationName = dli.DataLocation.ToString();
                // Any other special kind leaves the name empty but still gets a row.
                if (dli.DataLocInfoSpecial == DataLocInfoSpecials.LocationIFieldJobI) {
                  strItemName = AllTexts.INF_Global_Job;
                }
                else if (dli.DataLocInfoSpecial == DataLocInfoSpecials.LocationIFieldSerI) {
                  strItemName = AllTexts.INF_Global_Serial;
                }
                else if (dli.DataLocInfoSpecial == DataLocInfoSpecials.LocationICardN) {
                  strItemName = AllTexts.INF_Global_Card;
                }
                // Non-entry rows show no response or code range, because the merge loop only
                // extends entry runs.
                myItem = new ListViewItem(strItemName, 0);
                myItem.Tag = dli;
                myItem.ImageIndex = 20;
                // Non-entry rows leave column 1 empty, which the sorter ranks after every entry
                // number.
                myItem.SubItems.Add(String.Empty);
                myItem.SubItems.Add(String.Empty + strLocationName);
              }
              // Counts are per list row, so a merged run adds at most one to each count.
              if (Duplicate) {
                myItem.SubItems.Add(AllTexts.ERR_Location_Duplicate);
                CountDups += 1;
              }
              else {
                myItem.SubItems.Add(String.Empty);
              }
              if (Faulty) {
                myItem.SubItems.Add(AllTexts.ERR_Location_Faulty);
                CountFaulties += 1;
              }
              else {
                myItem.SubItems.Add(String.Empty);
              }
              // Column 0 takes the item text; the four subitems fill columns 1 to 4 in the order
              // they were added.
              listViewDataLocs.Items.Add(myItem);
            }
            // Setting the sorter on a ListView also sorts it, restoring the user's chosen column
            // after a refresh.
            if (!FirstTime) listViewDataLocs.ListViewItemSorter = lvdis;
            listViewDataLocs.EndUpdate();
          }

          // A count of zero leaves its label empty, as cleared above.
          if (CountDups > 0) {
            labelDups.Text = AllTexts.INF_Location_Dups + " " + CountDups.ToString();
          }
          if (CountFaulties > 0) {
            labelFaulties.Text = AllTexts.INF_Location_Faulties + " " + CountFaulties.ToString();
          }

        }
        catch (Exception ex) {
          // Any failure during extension or filling is reported in a message box and not passed
          // on, so an event-driven refill cannot escape the handler.
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally {
          // The saved cursor is restored on both the success path and the error path.
          this.Cursor = Save;
        }
      }
    }

    // This class is an implementation of the 'IComparer' interface.
    private class listViewDataLocs_ItemSorter : IComparer {
      /// <summary>
      /// Defaults to 0 until set. Load sets it to 1 and each column click replaces it.
      /// </summary>
      private Int32 lvSortColumn;
      public Int32 ListViewSortColumn {
        set { lvSortColumn = value; }
      }

      /// <summary>
      /// Every item built by ShowInfoToForm has a DataLocInfo in Tag, which both casts rely on.
      /// </summary>
      public Int32 Compare(Object objectA, Object objectB) {
        ListViewItem listViewItemA = (ListViewItem)objectA;
        ListViewItem listViewItemB = (ListViewItem)objectB;
        DataLocInfo dliA = (DataLocInfo)listViewItemA.Tag;
        DataLocInfo dliB = (DataLocInfo)listViewItemB.Tag;
        // Column 0 groups by location kind first; within non-entry kinds by data code, within
        // entries by name and then response.
        if (lvSortColumn == 0) {
          if (dliA.DataLocInfoSpecial != dliB.DataLocInfoSpecial) {
            // Different kinds order by their enum values, so all rows of one kind stay together.
            return dliA.DataLocInfoSpecial.CompareTo(dliB.DataLocInfoSpecial);
          }
          else if (dliA.DataLocInfoSpecial != DataLocInfoSpecials.LocationISentry) {
            // Rows that are both of the same non-entry kind order by their integer data code.
            return dliA.DataCodeAsIntBase1.CompareTo(dliB.DataCodeAsIntBase1);
          }
          else {
            // Entry names are compared with the culture-sensitive String.Compare. Equal names fall
            // through to response order, so merged runs come after one another by their first
            // response.
            Int32 ret = String.Compare(dliA.EntryName, dliB.EntryName);
            if (ret != 0) return ret;
            return dliA.ResponseBase1.CompareTo(dliB.ResponseBase1);
          }
        }
        else if (lvSortColumn == 1) {
          String strA = listViewItemA.SubItems[lvSortColumn].Text;
          String strB = listViewItemB.SubItems[lvSortColumn].Text;
          // An empty cell counts as Int32.MaxValue, putting rows without an entry number last.
          Int32 I1 = Int32.MaxValue;
          Int32 I2 = Int32.MaxValue;
          // Convert.ToInt32 throws if the text is not a number; the texts come from EntryNo, so
          // they are always numeric.
          if ((strA != null) && (strA != "")) I1 = System.Convert.ToInt32(strA);
          if ((strB != null) && (strB != "")) I2 = System.Convert.ToInt32(strB);
          // Example: texts "12" and "" give 12 against Int32.MaxValue, so the row with an entry
          // number comes first. Two empty cells tie and then order by response.
          Int32 Result = I1.CompareTo(I2);
          if (Result != 0) {
            return Result;
          }
          else {
            return dliA.ResponseBase1.CompareTo(dliB.ResponseBase1);
          }
        }
        else if (lvSortColumn == 2) {
          // Location ties break on data code, so rows at one location list in code order.
          Int32 Result = dliA.DataLocation.CompareTo(dliB.DataLocation);
          if (Result != 0) {
            return Result;
          }
          else {
            return dliA.DataCodeAsIntBase1.CompareTo(dliB.DataCodeAsIntBase1);
          }
        }
        else {
          // Empty texts (no duplicate or faulty flag) sort after flagged rows.
          if (listViewItemA.SubItems[lvSortColumn].Text == "" && listViewItemB.SubItems[lvSortColumn].Text != "") {
            return 1;
          }
          else if (listViewItemA.SubItems[lvSortColumn].Text != "" && listViewItemB.SubItems[lvSortColumn].Text == "") {
            return -1;
          }
          else {
            // Both cells empty or both flagged fall back to plain text order, which ties when the
            // texts match.
            return String.Compare(
                listViewItemA.SubItems[lvSortColumn].Text,
                listViewItemB.SubItems[lvSortColumn].Text);
          }
        }
      }// end Compare
    }// end ListViewDataLocs_ItemSorter
  }// end class FormDataLocations
}// end namespace
