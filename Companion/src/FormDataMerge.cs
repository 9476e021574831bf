/*
 * Merges values from a spreadsheet-style merge file into a working copy of a main data table, then
 * saves that copy as CSV-style or raw data. The user opens a main file through FormDataOpen or
 * starts from an empty record block. Opening a merge file runs CheckMergeFile to pick the merge
 * type, ScanMergeHeaders to map columns to entries for serial and ID merges, and ScanMergeData to
 * parse each row. MergeDo then applies the stored results to every main row and reports merge rows
 * left unused or reused. The fields tom, mcdList, mevList, rowList, usedRowList and ignoreCase
 * carry state from the scan to the merge.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using PT = VeldaTro.Britenix.Portable.Library;
using CS = VeldaTro.Britenix.Library;

namespace VeldaTro.Britenix.Program
{
  public partial class FormDataMerge : Form
  {
    /// <summary>
    /// Owner application object; it supplies the font, help provider, project directory and the
    /// data file collection dfdc, and it owns the log windows.
    /// </summary>
    private Companion mainClass;
    /// <summary>
    /// Project whose Pdp entries and settings (RejectUnallocated, BinaryDataFormat) drive parsing,
    /// checks and saving throughout the merge.
    /// </summary>
    private readonly CS.ProjectDistinct pdMain;

    /// <summary>
    /// List handed to FormDataOpen; formDO_DataOpenNewFile reads its first element as an index into
    /// mainClass.dfdc.
    /// </summary>
    private PT.DataFileDataList dfdl;
    /// <summary>
    /// Main data file when one was opened from disk; null after starting empty. StopUsingFile uses
    /// it to write the close history line and release the file.
    /// </summary>
    private PT.DataFileData dfd;
    /// <summary>
    /// Start time of the current main file; StopUsingFile turns the elapsed time into whole seconds
    /// for the history line.
    /// </summary>
    private DateTime dtWhenOpened;

    /// <summary>
    /// Record block for the main data: DataTable keeps the loaded rows and DtModified is the copy
    /// that the merge edits and the savers write out.
    /// </summary>
    private PT.DataRecordBlock drb;
    /// <summary>
    /// Loaded merge file; its DtInUse rows are the merge rows. Data starts on file row 2, so merge
    /// row index n is reported to the user as n + 2.
    /// </summary>
    private PT.SpreadFileDetails sfd;

    // this class stores details about columns in the merge (2nd) file
    public class MergeColumnDetails
    {
      /// <summary>
      /// Main entry that receives the values read from this merge column or columns.
      /// </summary>
      public PT.Entry entry { get; set; }
      /// <summary>
      /// Column index in the main DtModified table, taken from drb.ColumnsInData for the entry; the
      /// serial key uses column 1.
      /// </summary>
      public int ColInMain { get; set; }
      /// <summary>
      /// Merge file column indexes, parallel to RespsInMerge. The list holds more than one index
      /// only when a multi-coded entry is spread over several suffixed columns, which makes
      /// GetCellContent use GetCellContentMultiSpread.
      /// </summary>
      public List<int> ColsInMerge { get; set; }
      /// <summary>
      /// Response number taken from each column's numeric suffix, or 0 when the column holds the
      /// whole entry.
      /// </summary>
      public List<int> RespsInMerge { get; set; }

      /// <summary>
      /// Starts with empty column and response lists so that Add can be used straight away.
      /// </summary>
      public MergeColumnDetails()
      {
        ColsInMerge = new List<int>();
        RespsInMerge = new List<int>();
      }

      /// <summary>
      /// Starts both lists with one element each; the key columns use (0, 0), meaning merge column
      /// 0 with no response suffix.
      /// </summary>
      public MergeColumnDetails (int col, int resp)
      {
        ColsInMerge = new List<int>() { col };
        RespsInMerge = new List<int>() { resp };
      }
    }

    // this class stores entry and value details about columns in the merge (2nd) file - for definition or coding merge
    public class MergeEntryValue
    {
      /// <summary>
      /// Zero-based merge row index, used to update usedRowList when the row is applied in MergeDo.
      /// </summary>
      public long numRow { get; set; }
      /// <summary>
      /// Serial read from the merge row in a coding merge, or 0 otherwise; MergeDo compares it with
      /// column 1 of each main row.
      /// </summary>
      public long Serial { get; set; }
      /// <summary>
      /// Definition parsed from the first cell in a definition merge; MergeDo tests it against each
      /// main row through drb.IsDefinitionTrue.
      /// </summary>
      public PT.DefTestCollection dtc { get; set; }
      public PT.Entry entry { get; set; }
      public int ColInMain { get; set; }
      /// <summary>
      /// Holds the NewMergeValue parsed once during the scan; MergeDo casts it back before writing
      /// to the main row.
      /// </summary>
      public object objReplace { get; set; }
    }

    // this class is used when excluding items that fail tests
    private enum RowUsed : byte {Unused, EmptyMatch, FaultyMatch, DuplicateMatch, UsedOnce, UsedMoreThanOnce}

    // this class stores which merge type is wanted
    private enum TypeOfMerge {Unknown, Serial, OtherID, Definition, Coding};
    /// <summary>
    /// Merge type chosen by CheckMergeFile from the merge file headers; it steers ScanMergeHeaders,
    /// ScanMergeData, MergeDo and the type label.
    /// </summary>
    private TypeOfMerge tom;

    // indicates where values are - used in definition and coding merge files
    private int columnIsEntry;
    /// <summary>
    /// Indexes of the columns headed Entry and Value, matched without regard to case; both are
    /// reset to -1 before each merge file is loaded, and both must be found for coding and
    /// definition merges.
    /// </summary>
    private int columnIsValue;

    // this class is used to get new responses from the second file
    private enum NewValueMergeType { Unknown, ClearValue, EmptyValue, NewValue, FaultyValue}
    /// <summary>
    /// Result of parsing one merge cell. ClearValue comes from B or U, EmptyValue from a blank
    /// cell, and FaultyValue means the problem was already logged. NewValue carries objValue as a
    /// long, double, DateTime, string, response number or sorted List&lt;MergeMulti&gt;.
    /// </summary>
    private class NewMergeValue
    {
      public NewValueMergeType nvmt { get; set; }
      public object objValue { get; set; }
      public NewMergeValue ()
      {
      }
      public NewMergeValue (NewValueMergeType nvmtNew)
      {
        nvmt = nvmtNew;
        objValue = null;
      }
      public NewMergeValue (NewValueMergeType nvmtNew, object objValueNew)
      {
        nvmt = nvmtNew;
        objValue = objValueNew;
      }
    }

    /// <summary>
    /// Designer captions of the three record labels, captured on load and reused as prefixes when
    /// counts are shown.
    /// </summary>
    private string strRecordsMain;
    private string strRecordsMerge;
    private string strRecordsNow;

    /// <summary>
    /// Full path of the main file, or empty after starting with empty data; the save dialogs start
    /// in its folder when it is set.
    /// </summary>
    private string strMainFileName;
    private string strMergeFileName;

    /// <summary>
    /// Set after a merge and cleared by every display reset; when set, opening another main file
    /// first asks for confirmation.
    /// </summary>
    private bool hasMergedData;

    /// <summary>
    /// Column map for serial and ID merges. Element 0 is the key column, and both ScanMergeData and
    /// MergeDo rely on that position.
    /// </summary>
    private List<MergeColumnDetails> mcdList;
    /// <summary>
    /// One item per valid merge row in definition and coding merges, holding the target entry,
    /// column and parsed value.
    /// </summary>
    private List<MergeEntryValue> mevList;

    /// <summary>
    /// Maps key text (upper-cased when ignoreCase is set) to the merge row index. Only the first
    /// row with a given key is stored; later rows with the same key are marked as duplicates.
    /// </summary>
    private Dictionary<string, long> rowList;

    /// <summary>
    /// Status per merge row. It starts at Unused; the scan marks empty, faulty and duplicate rows,
    /// and MergeDo marks the rows it uses. Rows still Unused at the end are reported and, when
    /// adding is ticked, become new records.
    /// </summary>
    private RowUsed[] usedRowList;

    /// <summary>
    /// Key column details: mcdOther for a merge keyed on a named entry, mcdSerial for the serial
    /// key. Both are reset to null before each merge file is loaded.
    /// </summary>
    private MergeColumnDetails mcdOther = null;
    private MergeColumnDetails mcdSerial = null;
    /// <summary>
    /// Set only when an ID merge keyed on a text-response entry is confirmed by the user; key text
    /// is then upper-cased both in the scan and in the merge.
    /// </summary>
    private bool ignoreCase;

    // this class is used to store multi-multi listings
    private enum TypeOfMultiMerge {Clear, Remove, Normal, Add};
    /// <summary>
    /// One response instruction for a multi-coded entry. Sorting follows the enum order Clear,
    /// Remove, Normal, Add and then the response number, so MergeDoMulti always clears first,
    /// removes next and adds last.
    /// </summary>
    private class MergeMulti : IComparable
    {
      public TypeOfMultiMerge tomm { get; set; }
      public int ResponseNumber { get; set; }
      public MergeMulti ()
      {
      }
      public MergeMulti (TypeOfMultiMerge tommNew, int ResponseNumberNew)
      {
        tomm = tommNew;
        ResponseNumber = ResponseNumberNew;
      }

      // sorting uses type as the first criteria
      public int CompareTo(object obj)
      {
        // Example: Add 3, Clear, Normal 2 and Remove 5 sort to Clear, Remove 5, Normal 2, Add 3.
        // An argument that is not a MergeMulti makes the cast throw.
        MergeMulti mmm = (MergeMulti)obj;

        if (this.tomm > mmm.tomm) return 1;
        if (this.tomm < mmm.tomm) return -1;
        if (this.ResponseNumber > mmm.ResponseNumber) return 1;
        if (this.ResponseNumber < mmm.ResponseNumber) return -1;
        return 0;
      }

    }

    // standard parameters
    public FormDataMerge(Companion mainClassIn, CS.ProjectDistinct pdMainIn)
    {
      // Runs first so that the controls exist before the font and help provider are set on them.
      InitializeComponent();

      mainClass = mainClassIn;
      pdMain = pdMainIn;

      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);   // show the form in specified general font
      this.helpProviderCompanion = mainClass.helpProviderCompanion;         // allow context help
    }

    // set up interface
    private void FormDataMerge_Load(object sender, EventArgs e)
    {
      // Captures the designer captions before any display reset blanks these labels, because the
      // resets would otherwise destroy the prefixes.
      strRecordsMain = labelMergeMainFileRecords.Text;
      strRecordsMerge = labelMergeFileRecords.Text;
      strRecordsNow = labelMergeRecordsNow.Text;

      pdMain.Pdp.Entries.GetAllSpecialResponseNumbers();

      // Starts the timer for the history line even before a file is chosen; formDO_DataOpenNewFile
      // restarts it when a file is taken.
      dtWhenOpened = DateTime.Now;
      this.Closing += new System.ComponentModel.CancelEventHandler(Closing_Click);

      // Begins with only the main-file buttons usable.
      DisplayAtStartup();
    }

    // close form when used
    private void Closing_Click(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // While the open form is still loading a file, closing closes that form instead and cancels
      // this close, so the user has to close a second time.
      if ((dfd != null) && dfd.IsLoadingNow && (formDO != null))
      {
        formDO.Close();
        formDO = null;
        e.Cancel = true;
        return;
      }
      // Returns focus to the owning window once this form is allowed to close.
      this.Owner.Activate();
    }

    // code to use when opening data file
    private FormDataOpen formDO;

    /// <summary>
    /// Raised by FormDataOpen when it has a new file; the previous main file or empty block is
    /// released first, so only one is held at a time.
    /// </summary>
    private void formDO_DataOpenNewFile(object sender, EventArgs e)
    {
      try
      {
        StopUsingFile();

        // The first element of dfdl is an index into the application's data file collection.
        int loop = dfdl[0];
        dfd = mainClass.dfdc[loop];
        drb = dfd.drb;

        dtWhenOpened = DateTime.Now;
      }
      catch (Exception se)
      {
        MessageBox.Show(se.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Raised when FormDataOpen ends; formDO is cleared first so that the closing handler no longer
    /// tries to close it.
    /// </summary>
    private void formDO_DataOpenFinished(object sender, System.ComponentModel.CancelEventArgs cea)
    {
      formDO = null;

      // not if cancelled
      if (cea.Cancel)
      {
        // A cancelled open falls back to the startup display, so merging stays unavailable.
        DisplayAtStartup();
        return;
      }

      try
      {
        // remember the main file name
        if (dfd != null)
          strMainFileName = dfd.strFullName;
        else
          strMainFileName = "";

        // now up to date changes
        drb.DtModified = drb.DataTable.Copy();

        // some display work
        DisplayAtMainOpen();
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // various code pieces now
    private void buttonMergeOpen_Click(object sender, EventArgs e)
    {
      // Asks before replacing the main data when a merge has already been done, because the merged
      // rows exist only in memory.
      if (hasMergedData)
        if (MessageBox.Show(PT.AllTexts.QUE_Project_Reopen, PT.AllTexts.INF_Banner_Question,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

      // A fresh list for each open, so that dfdl[0] refers to the file chosen in this dialog.
      dfdl = new PT.DataFileDataList();
      PT.DataFileOptions dfo = new PT.DataFileOptions(PT.DataEditChecks.None, false, true);

      try
      {
        // The open form is modeless and owned by this form; the results arrive through the two
        // events wired below.
        formDO = new FormDataOpen(mainClass, pdMain, dfdl, PT.DataReadRequest.Existing, dfo);
        this.AddOwnedForm(formDO);
        formDO.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(formDO_DataOpenNewFile);
        formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);
        formDO.Show();
      }
      catch (Exception se)
      {
        MessageBox.Show(se.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // new empty data is just a dataset of structure only
    private void buttonMergeNew_Click(object sender, EventArgs e)
    {
      if (hasMergedData)
        if (MessageBox.Show(PT.AllTexts.QUE_Project_Reopen, PT.AllTexts.INF_Banner_Question,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

      // Empty start: no file name and no dfd. The record block is built from the project structure
      // with no rows, and its empty copy becomes the merge target. With zero rows the display
      // ticks adding records, and CheckMergeFile later refuses coding and definition merges.
      strMainFileName = "";

      dfd = null;
      drb = new PT.DataRecordBlock(pdMain.Pdp);
      drb.MakeDataSet();
      drb.DtModified = drb.DataTable.Copy();

      DisplayAtMainOpen();
    }

    // some display formatting
    private void checkBoxPortable_CheckedChanged(object sender, EventArgs e)
    {
      // Portable mode splits multi values on a blank, so the custom separator and the
      // separate-columns option are disabled while it is ticked.
      textBoxMultiSplit.Enabled = ! checkBoxPortable.Checked;
      checkBoxAllOnes.Enabled = !checkBoxPortable.Checked;
      labelMultiSplit.Enabled = !checkBoxPortable.Checked;
    }

    // open file to use for merging
    private void buttonMergeFileOpen_Click(object sender, EventArgs e)
    {
      // set the directory to look in to the user data directory
      openFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();

      // A cancelled dialog leaves the previous merge state untouched, because no reset has
      // happened yet.
      if (openFileDialogCSV.ShowDialog() != DialogResult.OK) return;
      if (openFileDialogCSV.FileName == null) return;

      Cursor crsrWait = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      try
      {
        // Every piece of merge state is reset before loading, so a failed load cannot leave the
        // previous file's column map or row status in use.
        sfd = null;

        // general resetting
        tom = TypeOfMerge.Unknown;
        columnIsEntry = -1;
        columnIsValue = -1;
        mcdOther = null;
        mcdSerial = null;
        rowList = new Dictionary<string, long>();

        // Shows the reset state (unknown type, no merge file) while the new file loads.
        DisplayAtMergeOpen();

        // Header on file row 1 and data from row 2; the scan reports a row index n as row n + 2 to
        // match.
        sfd = new PT.SpreadFileDetails
        {
          StrFullFileName = openFileDialogCSV.FileName,
          HeaderLine = 1,
          DataStartRow = 2,
          CftSpread = PT.CSVFileType.Unknown
        };

        strMergeFileName = sfd.StrFullFileName;

        // load the details
        sfd.ElLogSpread = new PT.EntryLog(PT.AllTexts.INF_Log_Load, strMergeFileName);
        // The type was just set to Unknown, so it is always worked out from the file name here.
        if (sfd.CftSpread == PT.CSVFileType.Unknown)
          sfd.CftSpread = PT.HandleSpread.GetSpreadFileType(strMergeFileName);

        // These spreadsheet types are opened through OpenSpreadData first; other types go straight
        // to LoadSpreadFileToDataSet. A false result stops the load.
        if ((sfd.CftSpread == PT.CSVFileType.CMA) || (sfd.CftSpread == PT.CSVFileType.Excel)
          || (sfd.CftSpread == PT.CSVFileType.OpenXML) || (sfd.CftSpread == PT.CSVFileType.QTables)
          || (sfd.CftSpread == PT.CSVFileType.QVid))
        {
          if (SpreadDataTools.OpenSpreadData(pdMain.Pdp, sfd) == false)
          {
            this.Cursor = crsrWait;
            return;
          }
        }

        SpreadDataTools.LoadSpreadFileToDataSet(sfd);

        // Any load messages are shown modally, and anything but OK abandons the merge file.
        if (sfd.ElLogSpread.HasContents)
        {
          FormLog fl = new FormLog(mainClass, sfd.ElLogSpread, PT.AllTexts.QUE_Ask_Proceed);
          if (fl.ShowDialog() != DialogResult.OK)
          {
            this.Cursor = crsrWait;
            return;
          }
        }

        // Recreated with room for one key per merge row before CheckMergeFile and the scan fill
        // it.
        rowList = new Dictionary<string, long>(sfd.DtInUse.Rows.Count);

        CheckMergeFile();
      }
      catch (Exception se)
      {
        this.Cursor = crsrWait;
        MessageBox.Show(se.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      
      this.Cursor = crsrWait;
    }

    // some logical formatting switches
    private void checkBoxMergeMulti_CheckedChanged(object sender, EventArgs e)
    {
      // Adding multi responses and clearing on blanks conflict, so ticking the multi option
      // unticks blanks; ticking blanks does not untick the multi option.
      if (checkBoxMergeMulti.Checked)
        checkBoxMergeBlanks.Checked = false;
    }

    // perform the merge in memory
    private void buttonMergeDo_Click(object sender, EventArgs e)
    {
      // The merge runs on the in-memory copy; the save buttons become usable only after a merge.
      MergeDo();
      hasMergedData = true;

      labelMergeRecordsNow.Text = strRecordsNow + drb.DtModified.Rows.Count.ToString();

      buttonMergeSaveCSV.Enabled = true;
      buttonMergeSaveRaw.Enabled = true;
    }

    // save CSV or OpenXML file
    private void buttonMergeSaveCSV_Click(object sender, EventArgs e)
    {
      MergeSaveAsCSV();
    }

    // save as raw text or binary
    private void buttonMergeSaveRaw_Click(object sender, EventArgs e)
    {
      MergeSaveAsRaw();
    }

    // check that the merge file can be used to join with the main data (new version)
    // assuming that the merge file is in order of the main data file
    // the columns may not be checked yet duplicate contents may cause unexpected results && 
    private void CheckMergeFile()
    {
      // Decides the merge type from the headers. A serial-like first header with Entry and Value
      // columns gives Coding, and one without them gives Serial. A first header of Definition with
      // both columns gives Definition. A first header naming a question, variable or compute entry
      // gives OtherID. Anything else, or a file with a single column, is rejected.
      try
      {
        // get global for ignore case requirement
        ignoreCase = false;

        // see if file to be read is empty
        if ((sfd == null) || (sfd.DtInUse == null))
        {
          DisplayAtMainOpen();
          return;
        }

        if (sfd.DtInUse.Rows.Count == 0)
        {
          MessageBox.Show(PT.AllTexts.INF_Log_Nothing, PT.AllTexts.INF_Banner_Request,
            MessageBoxButtons.OK, MessageBoxIcon.Error);

          DisplayAtMainOpen();
          labelMergeFileRecords.Text = strRecordsMerge + "0";
          return;
        }

        // see if this is a serial merge
        bool isDef = false;
        bool isSer = false;

        // Only the first column's header selects the key or definition style.
        string strCol01 = sfd.DtInUse.Columns[0].ColumnName;
        if (PT.General.IsSerialName(strCol01))
          isSer = true;
        else
          if (string.Compare(strCol01, "Definition", ignoreCase: true) == 0)
            isDef = true;

        // Scans every header, including the first; if a name repeats, the later column wins.
        for (int loop = 0; loop < sfd.DtInUse.Columns.Count; loop++)
        {
          string strNow = sfd.DtInUse.Columns[loop].ColumnName;
          if (string.Compare(strNow, "Entry", ignoreCase: true) == 0)
            columnIsEntry = loop;
          if (string.Compare(strNow, "Value", ignoreCase: true) == 0)
            columnIsValue = loop;
        }

        // serial column requirement
        if (isSer)
        {
          // The serial key is merge column 0 and goes to main column 1, the column MergeDo reads
          // as each row's serial.
          mcdSerial = new MergeColumnDetails(0, 0);
          mcdSerial.entry = pdMain.Pdp.MakeSerialEntry();
          mcdSerial.ColInMain = 1;

          if ((columnIsEntry >= 0) && (columnIsValue >= 0))
            tom = TypeOfMerge.Coding;
          else
            tom = TypeOfMerge.Serial;
        }
        else
        {
          // column for definition requirement
          if (isDef)
          {
            //  test if the entry named is in the data
            if ((columnIsEntry >= 0) && (columnIsValue >= 0))
              tom = TypeOfMerge.Definition;
          }
          else
          {
            // column for column header requirement
            for (int loopEntry = 0; loopEntry < drb.EntryCollection.Count; loopEntry++)
            {
              PT.Entry e = drb.EntryCollection[loopEntry];
              if (string.Compare(strCol01, e.Name, ignoreCase: true) == 0)
                if (e.IsQuestionOrVariable || (e.EntryType == PT.EntryTypes.Compute))
                {
                  tom = TypeOfMerge.OtherID;

                  // ask whether to ignore case
                  if (e.HasResponseAsText)
                    if (MessageBox.Show(PT.AllTexts.QUE_Ignore_Case, PT.AllTexts.INF_Banner_Question,
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                      ignoreCase = true;

                  mcdOther = new MergeColumnDetails(0, 0);
                  mcdOther.entry = e;
                  // ColumnsInData maps the entry's position in the collection to its column in the
                  // main data table.
                  mcdOther.ColInMain = drb.ColumnsInData[loopEntry];
                  break;
                }
            }
          }
        }

        // check if it is a valid merge type set
        if ((tom == TypeOfMerge.Unknown) || (sfd.DtInUse.Columns.Count <= 1))
        {
          MessageBox.Show(PT.AllTexts.ERR_Merge_NotValid, PT.AllTexts.INF_Banner_Request,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          sfd.CloseAll();
          return;
        }

        // check against ability to merge
        if (drb.DtModified.Rows.Count == 0)
          if ((tom == TypeOfMerge.Coding) || (tom == TypeOfMerge.Definition))
          {
            MessageBox.Show(PT.AllTexts.ERR_Merge_NotWithEmpty, PT.AllTexts.INF_Banner_Request,
              MessageBoxButtons.OK, MessageBoxIcon.Error);
            sfd.CloseAll();
            return;
          }

        // Fresh lists per merge file; the scans below fill one or the other depending on the type.
        mcdList = new List<MergeColumnDetails>();
        mevList = new List<MergeEntryValue>();

        // see if any special headers in the merge file
        if ((tom == TypeOfMerge.Serial) || (tom == TypeOfMerge.OtherID))
        {
          ScanMergeHeaders();
          if (mcdList.Count == 0)
          {
            MessageBox.Show(PT.AllTexts.ERR_Merge_NotValid, PT.AllTexts.INF_Banner_Request,
              MessageBoxButtons.OK, MessageBoxIcon.Error);
            sfd.CloseAll();
            return;
          }
        }

        // work out some more display values
        DisplayAtMergeOpen();
        ScanMergeData();
      }
      catch (Exception se)
      {
        MessageBox.Show(se.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // scan the merge file for merge instructions
    private void ScanMergeHeaders()
    {
      // Collects unused and ignored columns; the log is shown modeless, so the merge can still go
      // ahead.
      PT.EntryLog elLog = new PT.EntryLog(PT.AllTexts.INF_Log_Load, strMergeFileName);
      Cursor crsrWait = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      try
      {
        // make sure serial is in there first
        if (tom == TypeOfMerge.Serial)
          mcdList.Add(mcdSerial);
        else
          if (tom == TypeOfMerge.OtherID)
            mcdList.Add(mcdOther);

        // Starts at column 1 because column 0 holds the key.
        for (int loopCol = 1; loopCol < sfd.DtInUse.Columns.Count; loopCol++)
        {
          string strColName = sfd.DtInUse.Columns[loopCol].ColumnName;
          bool foundEntry = false;
          bool addedEntry = false;

          // The name match ignores case and does not stop at the first hit, so every entry with
          // that name is tried.
          for (int loopEntry = 0; loopEntry < drb.EntryCollection.Count; loopEntry++)
          {
            PT.Entry entry = drb.EntryCollection[loopEntry];

            if (string.Compare(strColName, entry.Name, ignoreCase: true) == 0)
            {
              foundEntry = true;

              // allow for either var/opints types
              if (entry.IsQuestionOrVariable
                && (entry.AnswerType != PT.AnswerType.TextResponse))
              {
                addedEntry = true;
                AddToList(strColName, entry, loopCol, loopEntry, 0, elLog);
              }
            }
          }

          // long hand text multi-column check - only when not already tested
          if (!foundEntry)
          {
            int strColNameLen = strColName.Length;
            string strLongColName = "";
            for (int loopChar = strColNameLen - 1; loopChar >= 0; loopChar--)
            {
              if (! Char.IsDigit(strColName[loopChar]))
                break;
              strLongColName = strColName[loopChar] + strLongColName;
            }

            if (strLongColName.Length > 0)
            {
              // A digit run too long for an int leaves multiResp at 0, which then passes only when
              // the remaining name has at least two characters.
              _ = int.TryParse(strLongColName, out int multiResp);
              strColNameLen -= (strLongColName.Length + 1);

              if ((strColNameLen >= 0) && ((strColNameLen >= 2) || (multiResp > 0)))
              {
                if (!Char.IsLetterOrDigit(strColName[strColNameLen]))
                {
                  // check without modifier (long hand number stuff)
                  string strTestName = strColName.Substring(0, strColNameLen);
                  for (int loopEntry = 0; loopEntry < drb.EntryCollection.Count; loopEntry++)
                  {
                    PT.Entry entry = drb.EntryCollection[loopEntry];

                    if (string.Compare(strTestName, entry.Name, ignoreCase: true) == 0)
                    {
                      PT.QuestionEntry qeNow = entry as PT.QuestionEntry;
                      // Accepted only for a multi-coded question that has responses and at least
                      // as many responses as the suffix number; the first such entry is used.
                      if ((qeNow != null) && (qeNow.AnswerType == PT.AnswerType.MultiCoded)
                        && qeNow.HasOnePlusResponses && (multiResp <= qeNow.ResponseList.Count))
                      {
                        addedEntry = true;
                        AddToList(strColName, entry, loopCol, loopEntry, multiResp, elLog);
                        foundEntry = true;
                        break;
                      }
                    }
                  }
                }
              }
            }
          }

          // A header matching no entry is logged as a fault; one that matched but was not usable
          // is logged as information.
          if (! foundEntry)
          {
            elLog.AddFault(PT.AllTexts.ERR_Column_NotUsed, strColName);
          }
          else
            if (!addedEntry)
              elLog.AddInformation(PT.AllTexts.INF_Column_Ignored, strColName);
        }
      }
      catch(Exception e)
      {
        this.Cursor = crsrWait;
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      this.Cursor = crsrWait;

      // Shown modeless and owned by this form, so CheckMergeFile continues while the log is open.
      if (elLog.HasContents)
      {
        FormLog fl = new FormLog(mainClass, elLog, null);
        this.AddOwnedForm(fl);
        fl.Show();
      }
    }

    // add a column header to the merge list
    private void AddToList(string strColName, PT.Entry entry, int loopCol, int loopEntry, int multiResp, PT.EntryLog elLog)
    {
      // make sure response texts are loaded
      PT.QuestionEntry qe = entry as PT.QuestionEntry;
      // Loads the response texts once, so MergeGetResponseNumber can turn response texts into
      // numbers.
      if ((qe != null) && qe.HasResponseFromList && (qe.DictResponseTexts == null))
        qe.GetValidResponseTexts();

      // check if it is already in the list
      MergeColumnDetails mcdTest = null;
      // Looks for an existing mapping by entry reference; only multi-coded entries may own several
      // merge columns.
      foreach (MergeColumnDetails mcdCheck in mcdList)
      {
        if (entry == mcdCheck.entry)
          mcdTest = mcdCheck;
      }

      if (mcdTest != null)
      {
        // For a multi-coded entry each further column is appended. For example, Q5_1 and Q5_2 give
        // responses [1, 2] for two columns, which switches the entry to the spread reader.
        if (entry.AnswerType != PT.AnswerType.MultiCoded)
        {
          elLog.AddFault(PT.AllTexts.ERR_Column_Duplicate, strColName);
          return;
        }

        // it is multi - add to existing stuff
        mcdTest.ColsInMerge.Add(loopCol);
        mcdTest.RespsInMerge.Add(multiResp);
        return;
      }

      // add details
      MergeColumnDetails mcdNow = new MergeColumnDetails(loopCol, multiResp);
      mcdNow.entry = entry;
      // New mappings take their main column from the entry's position, as the key mapping does.
      mcdNow.ColInMain = drb.ColumnsInData[loopEntry];

      this.mcdList.Add(mcdNow);
    }

    // now the reading stuff from the merge file
    private void ScanMergeData()
    {
      // set up logs etc.
      PT.DataLog dlLog = new PT.DataLog(PT.AllTexts.INF_Log_Scan, strMergeFileName, 10000);
      PT.EntryLog elLog = null;
      if (tom == TypeOfMerge.Definition)
        elLog = new PT.EntryLog(PT.AllTexts.INF_Log_Scan, strMergeFileName);

      dlLog.FirstIsRowNum = true;

      try
      {
        // A fresh status array starts every row as Unused, the enum's zero value.
        usedRowList = new RowUsed[sfd.DtInUse.Rows.Count];
        // Starts at -1 so that the increment at the top of the loop gives row 0 first.
        long numRow = -1;

        foreach (DataRow dr in sfd.DtInUse.Rows)
        {
          // used for row barking
          numRow++;
          long id = 0;
          // Row number shown to the user: index 0 is file row 2, below the header.
          long num = numRow + 2;
          string strEntry = "";

          // loop for serial merge file evaluation
          if (dr[0] == System.DBNull.Value)
          {
            usedRowList[numRow] = RowUsed.EmptyMatch;
            PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
            dlLog.AddItem(PT.DataLogItemTypes.Blank, rsd, (mcdList.Count > 0) ? mcdList[0].entry : null, strEntry);
            continue;
          }

          // Coding merges need the serial for matching; for serial merges the value also labels
          // log lines. id stays 0 when the serial cell does not give a NewValue.
          if ((tom == TypeOfMerge.Serial) || (tom == TypeOfMerge.Coding))
          {
            // get the serial and check
            NewMergeValue nmv = GetCellContent(num, dr, mcdSerial, dlLog);
            if (nmv.nvmt == NewValueMergeType.NewValue)
            {
              id = (long)nmv.objValue;
              strEntry = PT.AllTexts.CON_Serial_Show + " " + id.ToString();
            }
          }

          if ((tom == TypeOfMerge.Serial) || (tom == TypeOfMerge.OtherID))
          {
            // Every mapped column is parsed now so that problems are logged once. Cells found
            // faulty are set to null in the merge table, so MergeDo later reads them as
            // EmptyValue.
            for (int loop = 0; loop < mcdList.Count; loop++)
            {
              MergeColumnDetails mcd = mcdList[loop];
              NewMergeValue nmv = GetCellContent(num, dr, mcd, dlLog);

              // first item is always serial or ID (case might be ignored)
              if (loop == 0)
              {
                // do we use this row
                if (nmv.nvmt != NewValueMergeType.NewValue)
                {
                  usedRowList[numRow] = RowUsed.FaultyMatch;
                  PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
                  dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strEntry);
                }
                else
                {
                  // The key is compared as raw cell text rather than as the parsed value, and
                  // MergeDo builds its lookup text the same way from the main cell.
                  string strNow = PT.GetCell.GetStringFromDR(dr[mcd.ColsInMerge[0]]);

                  if (ignoreCase)
                    strNow = strNow.ToUpper();

                  // A repeated key marks the later row DuplicateMatch; rowList keeps the first
                  // row's index, so only the first row is merged.
                  if (rowList.ContainsKey(strNow))
                  {
                    usedRowList[numRow] = RowUsed.DuplicateMatch;
                    PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
                    if (tom == TypeOfMerge.Serial)
                      dlLog.AddItem(PT.DataLogItemTypes.SerialColumnDuplicate, rsd, mcd.entry, strEntry);
                    else
                      dlLog.AddItem(PT.DataLogItemTypes.OtherIDColumnDuplicate, rsd, mcd.entry, strEntry);
                  }
                  else
                    rowList.Add(strNow, numRow);
                }
              }
            }
          }

          // definition merge
          if ((tom == TypeOfMerge.Definition) || (tom == TypeOfMerge.Coding))
          {
            // Definition and coding rows are parsed completely now and stored in mevList; MergeDo
            // only evaluates and applies them.
            PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
            MergeEntryValue mnv = new MergeEntryValue();
            mnv.numRow = numRow;
            mnv.Serial = id;

            // check if the def is valid
            if (tom == TypeOfMerge.Definition)
            {
              // The first cell is the definition text. Any status other than RefsOK marks the row
              // faulty, and the reference problems go to the entry log.
              PT.DefTestCollection dtc = new PT.DefTestCollection(PT.GetCell.GetStringFromDR(dr[0]).Trim());
              PT.CheckFilterClass.CheckBuildFilter(elLog, pdMain.Pdp, dtc);

              if (dtc.DefinitionStatus != PT.DefStatus.RefsOK)
              {
                usedRowList[numRow] = RowUsed.FaultyMatch;
                dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, null, strEntry);
                continue;
              }

              mnv.dtc = dtc;
            }

            // now get the entry
            rsd = new PT.RawSerialDetail(num);
            // The target entry is found by name without regard to case; the first match sets both
            // the entry and its main column.
            String strEntryName = PT.GetCell.GetStringFromDR(dr[this.columnIsEntry]).Trim();
            PT.Entry entryUsed = null;
            int colInMain = -1;

            for (int loop = 0; loop < drb.EntryCollection.Count; loop++)
            {
              PT.Entry entry = drb.EntryCollection[loop];
              if (string.Compare(strEntryName, entry.Name, ignoreCase: true) == 0)
              {
                entryUsed = entry;
                colInMain = drb.ColumnsInData[loop];
                break;
              }
            }

            // check if we are done
            if (entryUsed == null) {
              usedRowList[numRow] = RowUsed.FaultyMatch;
              dlLog.AddItem(PT.DataLogItemTypes.DefinitionColumnError, rsd, null, strEntryName);
              continue;
            }

            // ignore text or compute stuff
            if (!entryUsed.IsQuestionOrVariable ||
              (entryUsed.AnswerType == PT.AnswerType.TextResponse))
            {
              usedRowList[numRow] = RowUsed.FaultyMatch;
              dlLog.AddItem(PT.DataLogItemTypes.DefinitionEntryNotValid, rsd, null, strEntryName);
              continue;
            }

            mnv.entry = entryUsed;
            mnv.ColInMain = colInMain;

            // A temporary column holder gives the cell parsers the entry and the column index they
            // expect.
            MergeColumnDetails mcd = new MergeColumnDetails(0, 0);
            mcd.entry = entryUsed;
            mcd.ColInMain = colInMain;

            // now get new value
            object objCell = dr[columnIsValue];
            NewMergeValue nmvFinal = null;
            if (entryUsed.AnswerType == PT.AnswerType.MultiCoded)
              nmvFinal = GetCellContentMulti(rsd, objCell, dr, mcd, dlLog);
            else
              nmvFinal = GetCellContentOther(rsd, objCell, dr, mcd, dlLog);

            // check it
            if (nmvFinal.nvmt == NewValueMergeType.FaultyValue)
            {
              // already logged
              usedRowList[numRow] = RowUsed.FaultyMatch;
              continue;
            }

            mnv.objReplace = nmvFinal;
            mevList.Add(mnv);
          }

          // Commits any cells the parsers set to null, so later reads of the merge table see them
          // as empty.
          this.sfd.DtInUse.AcceptChanges();
        }       // merge data input loop
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // The logs are shown after the loop even when an exception cut the scan short.
      if (dlLog.HasContents)
      {
        FormDataLog fdl = new FormDataLog(mainClass, dlLog);
        mainClass.AddOwnedForm(fdl);
        fdl.Show();
      }

      if ((tom == TypeOfMerge.Definition) && elLog.HasContents)
      {
        FormLog fl = new FormLog(mainClass, elLog, null);
        this.AddOwnedForm(fl);
        fl.Show();
      }
    }

    // get the new contents of the cell replacement
    private NewMergeValue GetCellContent(long UseID, DataRow drMerge, MergeColumnDetails mcd, PT.DataLog dlLog)
    {
      // Multi-coded entries with several mapped columns go to the spread reader, single-column
      // multi-coded entries go to the multi reader, and every other type goes to
      // GetCellContentOther. Null is returned only after an exception has been shown.
      try
      {
        PT.RawSerialDetail rsd = new PT.RawSerialDetail(UseID);

        if (mcd.entry.AnswerType == PT.AnswerType.MultiCoded)
        {
          // deal with multiple separate columns
          if (mcd.ColsInMerge.Count > 1)
            return GetCellContentMultiSpread(rsd, drMerge, mcd, dlLog);

          object objCell = drMerge[mcd.ColsInMerge[0]];
          return GetCellContentMulti(rsd, objCell, drMerge, mcd, dlLog);
        }

        object objCellOther = drMerge[mcd.ColsInMerge[0]];
        return GetCellContentOther(rsd, objCellOther, drMerge, mcd, dlLog);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return null;
    }

    // put several MULTI spread responses into a list
    private NewMergeValue GetCellContentMultiSpread(PT.RawSerialDetail rsd, DataRow drMerge, MergeColumnDetails mcd, PT.DataLog dlLog)
    {
      // Builds one instruction list from several columns of a multi-coded entry; columns that are
      // blank or only whitespace are skipped.
      try
      {
        List<MergeMulti> lstMulti = new List<MergeMulti>();

        int loopSpread = 0;
        for (int loopCol = 0; loopCol < mcd.ColsInMerge.Count; loopCol++)
        {
          // keep track of which response in the spread part we are using
          loopSpread++;

          // get the column and contents thereof
          int colNow = mcd.ColsInMerge[loopCol];
          object objNow = drMerge[colNow];

          if (objNow != System.DBNull.Value)
          {
            string strTest = PT.GetCell.GetStringFromDR(objNow).Trim();
            if (!String.IsNullOrWhiteSpace(strTest))
            {
              // Separate-columns mode: "0" is ignored and "1" means the response from that
              // column's suffix. For example Q5_1 = 1, Q5_2 = 0, Q5_3 = 1 gives Normal 1 and
              // Normal 3. B or U clears; any other text is resolved as a response number or text.
              if (checkBoxAllOnes.Checked)
              {
                // just check for value of one (leads to missing chosen inside) -> whole list
                if (strTest != "0")
                {
                  int multiResp = MergeGetResponseNumber(strTest, mcd);

                  if (strTest == "1")
                    multiResp = mcd.RespsInMerge[loopCol];

                  // clear multi
                  if ((strTest == "B") || (strTest == "U") || (strTest == "b") || (strTest == "u"))
                    lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Clear, Int32.MinValue));
                  else
                    if (multiResp < 0)
                  {
                    dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
                    // An unresolvable cell is logged and set to null in the merge table; the other
                    // columns still count.
                    drMerge[colNow] = System.DBNull.Value;
                  }
                  else
                    lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Normal, multiResp));
                }
              }
              else
              {
                // Otherwise each column holds one response with an optional sign: "-2" gives
                // Remove 2, "+4" gives Add 4 and a plain "3" gives Normal 3. A lone sign character
                // is kept as text.
                bool isMinus = false, isPlus = false;
                string strResp = strTest;

                // need to see if it is a plus type removal
                string strTestCh = strTest;
                char ch = strTestCh[0];
                if ((ch == '-') && (strTest.Length > 1))
                {
                  isMinus = true;
                  strResp = strTestCh.Substring(1);
                }
                else
                  if ((ch == '+') && (strTest.Length > 1))
                {
                  isPlus = true;
                  strResp = strTestCh.Substring(1);
                }

                // get the actual response
                int multiResp = MergeGetResponseNumber(strResp, mcd);

                // get into list
                if (multiResp < 0)
                {
                  // clear multi
                  if (!isMinus && !isPlus &&
                    ((strTest == "B") || (strTest == "U") || (strTest == "b") || (strTest == "u")))
                    lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Clear, Int32.MinValue));
                  else
                  {
                    dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
                    drMerge[colNow] = System.DBNull.Value;
                  }
                }
                else
                  if (isMinus)
                  lstMulti.Add(new MergeMulti (TypeOfMultiMerge.Remove, multiResp));
                else
                  if (isPlus)
                  lstMulti.Add(new MergeMulti (TypeOfMultiMerge.Add, multiResp));
                else
                  lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Normal, multiResp));
              }
            }
          }
        }

        // return value choice
        if (lstMulti.Count == 0)
          return new NewMergeValue(NewValueMergeType.EmptyValue);

        lstMulti.Sort();
        return new NewMergeValue(NewValueMergeType.NewValue, lstMulti);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // Reached only through the catch; the cell is logged as faulty.
      dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry);
      return new NewMergeValue(NewValueMergeType.FaultyValue);
    }

    // get the responses in the cell for multi coded types
    private NewMergeValue GetCellContentMulti(PT.RawSerialDetail rsd, object cell, DataRow drMerge,
      MergeColumnDetails mcd, PT.DataLog dlLog)
    {
      // Reads one cell holding several multi-coded instructions. In portable mode "1 -3 +5" gives
      // Remove 3, Normal 1, Add 5 after sorting; B or U on its own clears the entry.
      try
      {
        // lift spreadsheet null contents case
        if (cell == System.DBNull.Value)
          return new NewMergeValue(NewValueMergeType.EmptyValue);

        // get the string to be processed
        String strTest = PT.GetCell.GetStringFromDR(cell).Trim();
        if (String.IsNullOrWhiteSpace(strTest))
          return new NewMergeValue(NewValueMergeType.EmptyValue);

        // clear it all
        if ((strTest == "B") || (strTest == "U") || (strTest == "b") || (strTest == "u"))
          return new NewMergeValue(NewValueMergeType.ClearValue);

        // it MIGHT or MIGHT NOT have multiple contents here
        List<MergeMulti> lstMulti = new List<MergeMulti>();
        char[] charsMulti = new char[1];
        // The separator is a blank in portable mode, otherwise the first character of the
        // separator box; an empty box makes the indexing throw, and the catch reports the cell as
        // faulty.
        if (checkBoxPortable.Checked)
          charsMulti[0] = ' ';
        else
          charsMulti[0] = textBoxMultiSplit.Text[0];

        // get all the multi portions of the response
        string[] strSplit = strTest.Split(charsMulti, StringSplitOptions.RemoveEmptyEntries);

        bool foundError = false;

        foreach (string strTestMulti in strSplit)
        {
          string strNow = strTestMulti.Trim();
          if (!String.IsNullOrWhiteSpace(strNow))
          {
            bool isMinus = false, isPlus = false;
            string strResp = strNow;

            // need to see if it is a plus type removal
            string strTestCh = strNow;
            char ch = strTestCh[0];
            if ((ch == '-') && ((strTest != null) && strTest.Length > 1))
            {
              isMinus = true;
              strResp = strTestCh.Substring(1);
            }
            else
              if ((ch == '+') && ((strTest != null) && strTest.Length > 1))
            {
              isPlus = true;
              strResp = strTestCh.Substring(1);
            }

            // get the actual response
            int multiResp = MergeGetResponseNumber(strResp, mcd);

            // get into list
            if (multiResp < 0)
            {
              // clear multi
              if (!isMinus && !isPlus && ((strNow == "B") || (strNow == "U") || (strNow == "b") || (strNow == "u")))
              {
                lstMulti.Add(new MergeMulti (TypeOfMultiMerge.Clear, Int32.MinValue));
                continue;
              }
              dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strNow);
              foundError = true;
            }
            else
              if (isMinus)
              lstMulti.Add(new MergeMulti (TypeOfMultiMerge.Remove, multiResp));
            else
              if (isPlus)
              lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Add, multiResp));
            else
              lstMulti.Add(new MergeMulti(TypeOfMultiMerge.Normal, multiResp));
          }
        }

        // return value choice
        if (lstMulti.Count == 0)
        {
          if (! foundError)
            dlLog.AddItem(PT.DataLogItemTypes.Blank, rsd, mcd.entry);

          drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
          return new NewMergeValue(NewValueMergeType.FaultyValue);
        }

        lstMulti.Sort();
        // With partial errors the merge cell is rewritten, space-separated, to hold only the
        // resolved instructions.
        if (foundError)
          drMerge[mcd.ColsInMerge[0]] = MergeMultiToString(lstMulti);

        return new NewMergeValue(NewValueMergeType.NewValue, lstMulti);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry);
      return new NewMergeValue(NewValueMergeType.FaultyValue);
    }

    // get the responses in the cell for other types
    private NewMergeValue GetCellContentOther(PT.RawSerialDetail rsd, object cell, DataRow drMerge,
      MergeColumnDetails mcd, PT.DataLog dlLog)
    {
      // Parses a single-valued cell by answer type; blank cells give EmptyValue before any type
      // check.
      try
      {
        // lift spreadsheet null contents case
        if (cell == System.DBNull.Value)
          return new NewMergeValue(NewValueMergeType.EmptyValue);

        // get the string to be processed
        String strTest = PT.GetCell.GetStringFromDR(cell).Trim();
        if (String.IsNullOrWhiteSpace(strTest))
          return new NewMergeValue(NewValueMergeType.EmptyValue);

        // Single-coded entries accept B or U as clear, otherwise a response number or response
        // text resolved by MergeGetResponseNumber.
        if (mcd.entry.AnswerType == PT.AnswerType.Single)
        {
          // Single entries are read through the response list, so a code can be given as a number
          // or as its response text.
          if ((strTest == "B") || (strTest == "U") || (strTest == "b") || (strTest == "u"))
            return new NewMergeValue(NewValueMergeType.ClearValue);

          int multiResp = MergeGetResponseNumber(strTest, mcd);

          if (multiResp < 0)
          {
            dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
            drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
            return new NewMergeValue(NewValueMergeType.FaultyValue);
          }
          return new NewMergeValue(NewValueMergeType.NewValue, multiResp);
        }

        // Text entries treat BLANK in any case as clear and keep any other text as it is,
        // including B or U.
        if ((mcd.entry.AnswerType == PT.AnswerType.LongText) || (mcd.entry.AnswerType == PT.AnswerType.ShortText))
        {
          if (String.Compare (strTest, "BLANK", ignoreCase: true) == 0)
            return new NewMergeValue(NewValueMergeType.ClearValue);
          return new NewMergeValue(NewValueMergeType.NewValue, strTest);
        }

        // For the numeric, date and time types below, B or U clears the main cell.
        if ((strTest == "U") || (strTest == "B") || (strTest == "u") || (strTest == "b"))
          return new NewMergeValue(NewValueMergeType.ClearValue);

        // must be serial type now
        if (mcd.entry.AnswerType == PT.AnswerType.Integer)
        {
          // Integer cells must parse as a long; a failure is logged and the merge cell set to
          // null.
          if (! long.TryParse(strTest, out long theNum))
          {
            dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
            drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
            return new NewMergeValue(NewValueMergeType.FaultyValue);
          }
          return new NewMergeValue(NewValueMergeType.NewValue, theNum);
        }

        if (mcd.entry.AnswerType == PT.AnswerType.Real)
        {
          // Real cells are parsed as a double using the current culture.
          if (! double.TryParse(strTest, out double theNum))
          {
            dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
            drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
            return new NewMergeValue(NewValueMergeType.FaultyValue);
          }
          return new NewMergeValue(NewValueMergeType.NewValue, theNum);
        }

        if (mcd.entry.AnswerType == PT.AnswerType.Date)
        {
          DateTime dtNow;

          // An all-digit positive date is read through YYYYMMDDToDateTime; other text is tried as
          // a date string with the current culture's formats. Zero, negative numbers and
          // unreadable digits are faulty.
          if (long.TryParse(strTest, out long theNum))
          {
            if ((theNum > 0) && PT.DataConvertDT.YYYYMMDDToDateTime(theNum, out dtNow))
              return new NewMergeValue(NewValueMergeType.NewValue, dtNow);
          }
          else
            if (DateTime.TryParse(strTest, System.Globalization.NumberFormatInfo.CurrentInfo,
              System.Globalization.DateTimeStyles.None, out dtNow))
              return new NewMergeValue(NewValueMergeType.NewValue, dtNow);

          dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
          drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
          return new NewMergeValue(NewValueMergeType.FaultyValue);
        }

        if (mcd.entry.AnswerType == PT.AnswerType.Time)
        {
          DateTime dtNow;

          // Times use HHMMSSToDateTime for digits; NoCurrentDateDefault gives a time-only string
          // the minimum date instead of today.
          if (long.TryParse(strTest, out long theNum))
          {
            if ((theNum > 0) && PT.DataConvertDT.HHMMSSToDateTime(theNum, out dtNow))
              return new NewMergeValue(NewValueMergeType.NewValue, dtNow);
          }
          else 
            if (DateTime.TryParse(strTest, System.Globalization.NumberFormatInfo.CurrentInfo,
              System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtNow))
              return new NewMergeValue(NewValueMergeType.NewValue, dtNow);

          dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
          drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
          return new NewMergeValue(NewValueMergeType.FaultyValue);
        }

        // we should not get here
        dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry, strTest);
        drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
        return new NewMergeValue(NewValueMergeType.FaultyValue);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      dlLog.AddItem(PT.DataLogItemTypes.OtherColumnError, rsd, mcd.entry);
      drMerge[mcd.ColsInMerge[0]] = System.DBNull.Value;
      return new NewMergeValue(NewValueMergeType.FaultyValue);
    }

    // convert entry in tab to response number (returns -1 when error found in given tab)
    private int MergeGetResponseNumber(string strCell, MergeColumnDetails mcd)
    {
      // Returns a response number or -1. Non-numeric text is lower-cased and looked up in the
      // response text dictionary. A number is checked against the response list and, when there is
      // no such response, tried as text instead. A non-question entry makes the cast throw and
      // ends at -1.
      try
      {
        // get the zero points
        PT.QuestionEntry qe = (PT.QuestionEntry)mcd.entry;

        // might by varied case
        string strCheckText = strCell.ToLower();

        // first see if it is a short text
        if (! int.TryParse(strCell, out int multiResp))
        {
          // make sure this is done
          if (qe.DictResponseTexts == null)
            qe.GetValidResponseTexts();

          if (qe.DictResponseTexts.TryGetValue(strCheckText, out int val))
            return val;

          return -1;
        }

        // do some other checks instead now
        PT.Response resp = qe.ResponseList.GetResponseNumber(multiResp);
        if (resp == null)
        {
          // make sure this is done
          if (qe.DictResponseTexts == null)
            qe.GetValidResponseTexts();

          if (qe.DictResponseTexts.TryGetValue(strCheckText, out int val))
            return val;

          return -1;
        }

        // When the project rejects unallocated codes, a response with blank text is refused even
        // though it exists.
        if (pdMain.Pdp.RejectUnallocated)
          if (String.IsNullOrWhiteSpace(resp.Text))
            return -1;

        // if this is true, a valid choice exists
        return resp.ResponseNumber;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return -1;
    }

    // actually do the merge loop
    private void MergeDo()
    {
      // Disabled so the merge cannot be applied twice; opening a merge file enables it again.
      buttonMergeDo.Enabled = false;

      PT.DataLog dlLog = new PT.DataLog(PT.AllTexts.INF_Log_Scan, strMainFileName, 10000);
      // The record block's checks write into the same log, which is shown after the loop.
      drb.dlLog = dlLog;

      // p/wait
      Cursor crsrWait = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      try
      {
        // check data rules
        PT.DataEditChecks dec = PT.DataGeneral.DataEditChecksNormal(pdMain.Pdp.RejectUnallocated);

        // loops needed for writing too
        foreach (DataRow dr in drb.DtModified.Rows)
        {
          // Column 1 of each main row is its serial; coding merges compare it with
          // MergeEntryValue.Serial.
          long idNum = PT.GetCell.GetLongFromDR(dr[1]);
          PT.RawSerialDetail rsd = new PT.RawSerialDetail(idNum, 0);

          // One check object per main row serves both definition evaluation and the checks after
          // editing.
          PT.DataRecordQuestionCheck qctWhole = new PT.DataRecordQuestionCheck(dec, null, rsd, dr, dlLog);

          // loops needed for writing later on
          bool madeChange = false;

          // serial merge can be simple
          if ((tom == TypeOfMerge.Serial) || (tom == TypeOfMerge.OtherID))
          {
            // see if main column contents (can be case insensitive) are in and collect row number
            object obj = dr[mcdList[0].ColInMain];

            if (obj != System.DBNull.Value)
            {
              string strTest = PT.GetCell.GetStringFromDR(obj);
              if (ignoreCase)
                strTest = strTest.ToUpper();

              // The status moves from Unused to UsedOnce to UsedMoreThanOnce; two main rows with
              // the same key end with the merge row reported as reused.
              if (rowList.TryGetValue(strTest, out long row))
              {
                // store change(s)
                if (usedRowList[row] == RowUsed.UsedOnce)
                  usedRowList[row] = RowUsed.UsedMoreThanOnce;
                else
                if (usedRowList[row] == RowUsed.Unused)
                  usedRowList[row] = RowUsed.UsedOnce;

                // do the merge loops now
                if (madeChange == false)
                {
                  madeChange = true;
                  // Editing starts once per main row, however many columns or items change it.
                  dr.BeginEdit();
                }

                // Starts at 1 so the key column itself is never overwritten.
                for (int loop = 1; loop < mcdList.Count; loop++)
                {
                  MergeColumnDetails mcd = mcdList[loop];
                  // The merge row is parsed again here; cells set to null during the scan now come
                  // back as EmptyValue.
                  NewMergeValue nmv = GetCellContent(idNum, sfd.DtInUse.Rows[(int) row], mcd, dlLog);

                  // Clear always empties the main cell, Empty empties it only when the blanks
                  // option is ticked, Faulty leaves it alone, and New writes the value or merges
                  // the multi-coded responses.
                  if (nmv.nvmt == NewValueMergeType.ClearValue)
                    dr[mcd.ColInMain] = System.DBNull.Value;
                  else
                    if (nmv.nvmt == NewValueMergeType.EmptyValue)
                  {
                    if (checkBoxMergeBlanks.Checked)
                      dr[mcd.ColInMain] = System.DBNull.Value;
                  }
                  else
                    if (nmv.nvmt == NewValueMergeType.FaultyValue)
                  {
                    // skip it
                  }
                  else
                    if (nmv.nvmt == NewValueMergeType.NewValue)
                  {
                    if (mcd.entry.AnswerType == PT.AnswerType.MultiCoded)
                    {
                      // get array type of data
                      int[] multiVal = PT.DataConvert.GetMultiIntFromDataQuick(PT.GetCell.GetStringFromDR(dr[mcd.ColInMain]));
                      List<MergeMulti> newMulti = (List<MergeMulti>) nmv.objValue;

                      // decide what to do
                      dr[mcd.ColInMain] = MergeDoMulti(multiVal, newMulti);
                    }
                    else
                      dr[mcd.ColInMain] = nmv.objValue;
                  }
                }
              }
            }
          }

          // definition / coding merge stuff
          if ((tom == TypeOfMerge.Definition) || (tom == TypeOfMerge.Coding))
          {
            // Every matching item is applied in merge file order, so a later row for the same
            // entry overrides an earlier one on the same main row.
            foreach (MergeEntryValue mnv in mevList)
            {
              // check if the def applies
              if (tom == TypeOfMerge.Definition)
              {
                PT.DataLogItemTypes dlit = PT.DataLogItemTypes.Unknown;
                bool passed = false;

                // Items whose definition is false for this row are skipped; the passed flag and
                // log type are not used here.
                if (! drb.IsDefinitionTrue(qctWhole, "", mnv.dtc, ref passed, ref dlit))
                  continue;
              }
              else // match with coding case id as ID number
                if ((tom == TypeOfMerge.Coding) && (mnv.Serial != idNum))
                continue;

              // store change(s)
              if (usedRowList[mnv.numRow] == RowUsed.UsedOnce)
                usedRowList[mnv.numRow] = RowUsed.UsedMoreThanOnce;
              else
                if (usedRowList[mnv.numRow] == RowUsed.Unused)
                usedRowList[mnv.numRow] = RowUsed.UsedOnce;

              // do the merge loops now
              if (madeChange == false)
              {
                madeChange = true;
                dr.BeginEdit();
              }

              // this entry must be performed as a full entry (ie not column portion only)
              NewMergeValue nmv = (NewMergeValue) mnv.objReplace;
              if (nmv.nvmt == NewValueMergeType.ClearValue)
                dr[mnv.ColInMain] = System.DBNull.Value;
              else
                if (nmv.nvmt == NewValueMergeType.EmptyValue)
              {
                // As in the serial and ID branch, an empty value clears the main cell only when
                // "empty cells remove" is ticked.
                if (checkBoxMergeBlanks.Checked)
                  dr[mnv.ColInMain] = System.DBNull.Value;
              }
              else
                if (nmv.nvmt == NewValueMergeType.FaultyValue)
              {
                // should not get here - we skip it
              }
              else
                if (nmv.nvmt == NewValueMergeType.NewValue)
              {
                if (mnv.entry.AnswerType == PT.AnswerType.MultiCoded)
                {
                  // get array type of data
                  int[] multiVal = PT.DataConvert.GetMultiIntFromDataQuick(PT.GetCell.GetStringFromDR(dr[mnv.ColInMain]));
                  List<MergeMulti> newMulti = (List<MergeMulti>)nmv.objValue;
                  dr[mnv.ColInMain] = MergeDoMulti(multiVal, newMulti);
                }
                else
                  dr[mnv.ColInMain] = nmv.objValue;
              }
            }
          }

          // both need checks sometimes
          if (madeChange == true)
          {
            // Rows that changed are checked again through the record block after editing ends.
            dr.EndEdit();
            drb.CheckSerialRaw(qctWhole);
          }
        }   // output data loop
        drb.DtModified.AcceptChanges();

        // add rows (serial and Q.OP only)
        if ((tom == TypeOfMerge.Serial) || (tom == TypeOfMerge.OtherID))
          if (checkBoxMergeAdd.Checked)
          {
            for (long numRow = 0; numRow < usedRowList.Length; numRow++)
              if (usedRowList[numRow] == RowUsed.Unused)
              {
                DataRow dr = drb.DtModified.NewRow();
                dr.BeginEdit();
                // Columns 0 and 3 get fixed values, column 1 starts as serial 0, and column 2
                // holds the zero-based merge row index.
                dr[0] = 2;
                dr[1] = (long)0;
                dr[2] = numRow;
                dr[3] = 1;

                // Starts at 0 so the key is copied too. For a serial merge this overwrites column
                // 1 with the merge file's serial, which idNumNow then reads.
                for (int loop = 0; loop < mcdList.Count; loop++)
                {
                  MergeColumnDetails mcd = mcdList[loop];
                  // Only NewValue results are written; clears, blanks and faults leave the new
                  // cells empty.
                  NewMergeValue nmv = GetCellContent(0, sfd.DtInUse.Rows[(int) numRow], mcd, dlLog);

                  if (nmv.nvmt == NewValueMergeType.NewValue)
                  {
                    if (mcd.entry.AnswerType == PT.AnswerType.MultiCoded)
                    {
                      // the output is not needed
                      int[] multiVal = new int[0];
                      List<MergeMulti> newMulti = (List<MergeMulti>)nmv.objValue;

                      // correct
                      dr[mcd.ColInMain] = MergeDoMulti(multiVal, newMulti);
                    }
                    else
                      dr[mcd.ColInMain] = nmv.objValue;
                  }
                }

                long idNumNow = PT.GetCell.GetLongFromDR(dr[1]);
                this.drb.DtModified.Rows.Add(dr);

                // Marked used so the report below does not list the row as unused.
                usedRowList[numRow] = RowUsed.UsedOnce;

                PT.RawSerialDetail rsd = new PT.RawSerialDetail(idNumNow, 0);
                PT.DataRecordQuestionCheck qct = new PT.DataRecordQuestionCheck(dec, null, rsd, dr, dlLog);

                drb.CheckSerialRaw(qct);
              }
            drb.DtModified.AcceptChanges();
          }
      }
      catch (Exception e)
      {
        this.Cursor = crsrWait;
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error)
;
      }

      this.Cursor = crsrWait;

      if (dlLog.HasContents)
      {
        FormDataLog fdl = new FormDataLog(mainClass, dlLog);
        mainClass.AddOwnedForm(fdl);
        fdl.Show();
      }

      // A second log, labelled with merge file row numbers, reports rows never used and rows used
      // more than once; empty, faulty and duplicate rows were already logged during the scan.
      dlLog = new PT.DataLog(PT.AllTexts.INF_Log_Scan, strMergeFileName, 10000)
      { FirstIsRowNum = true };

      try
      {
        // unused rows and dup rows report here
        for (long numRow = 0; numRow < usedRowList.Length; numRow++)
        {
          long num = numRow + 2;
          RowUsed ru = usedRowList[numRow];

          if (ru == RowUsed.Unused)
          {
            PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
            // The first cell of the merge row identifies it in the report.
            dlLog.AddItem(PT.DataLogItemTypes.SerialRowUnused, rsd, null, GetDisplayTextForRow(numRow));
          }
          else
            if (ru == RowUsed.UsedMoreThanOnce)
          {
            PT.RawSerialDetail rsd = new PT.RawSerialDetail(num);
            dlLog.AddItem(PT.DataLogItemTypes.SerialRowReused, rsd, null, GetDisplayTextForRow(numRow));
          }
        }      // rows barking
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      if (dlLog.HasContents)
      {
        FormDataLog fdl = new FormDataLog(mainClass, dlLog);
        mainClass.AddOwnedForm(fdl);
        fdl.Show();
      }
    }

    // whether to remove / add to existing
    private string MergeDoMulti(int[] origMulti, List<MergeMulti> MergeMultiList)
    {
      // Starts from the existing responses. Without Add or Remove instructions and with the multi
      // option unticked, the result replaces them. For existing {1, 4} with Normal 2 and Normal 3
      // the result is {2, 3}, or {1, 2, 3, 4} when ticked; Remove 4 with Add 6 gives {1, 6} either
      // way.
      List<int> newMulti = new List<int>();
      foreach (int num in origMulti)
        newMulti.Add(num);

      // easy clear all is now possible by replacement
      bool hasPlusMinus = false;
      foreach (MergeMulti mm in MergeMultiList)
        if ((mm.tomm == TypeOfMultiMerge.Remove) || (mm.tomm == TypeOfMultiMerge.Add))
          hasPlusMinus = true;

      if (!hasPlusMinus && !checkBoxMergeMulti.Checked)
        newMulti = new List<int>();

      foreach (MergeMulti mm in MergeMultiList)
      {
        // Clear empties the set, Remove drops the number, and Normal or Add insert it only when it
        // is missing, so no duplicates appear.
        if (mm.tomm == TypeOfMultiMerge.Clear)
          newMulti = new List<int>();
        else
          if (mm.tomm == TypeOfMultiMerge.Remove)
          newMulti.Remove(mm.ResponseNumber);
        else
        {
          // add the new one
          if (!newMulti.Contains(mm.ResponseNumber))
            newMulti.Add(mm.ResponseNumber);
        }
      }

      // put the list of the responses into a raw data form
      newMulti.Sort();
      // Numbers are sorted ascending before being turned into the stored multi form.
      return PT.DataConvert.PutMultiToData(newMulti.ToArray());
    }

    // convert type of merging of multi  into a string that can be used to add / remove stuff in merging of multi in the next stage
    private string MergeMultiToString(List<MergeMulti> MergeMultiList)
    {
      // Writes instructions back in the cell syntax the readers accept: Clear, Remove 3, Normal 1,
      // Add 5 gives "B -3 1 +5".
      string val = "";

      foreach (MergeMulti mm in MergeMultiList)
      {
        if (mm.tomm == TypeOfMultiMerge.Clear)
          val += "B ";
        else
          if (mm.tomm == TypeOfMultiMerge.Remove)
          val += "-" + mm.ResponseNumber.ToString() + " ";
        else
          if (mm.tomm == TypeOfMultiMerge.Add)
          val += "+" + mm.ResponseNumber.ToString() + " ";
        else
          if (mm.tomm == TypeOfMultiMerge.Normal)
          val += mm.ResponseNumber.ToString() + " ";
      }

      return val.TrimEnd();
    }

    // get text from the serial
    private string GetDisplayTextForRow(long Row)
    {
      // The text of the first cell, or empty when that cell is null.
      object obj = sfd.DtInUse.Rows[(int) Row][0];
      if (obj == System.DBNull.Value)
        return "";

      return obj.ToString();
    }

    // match changed lines with existing file - should already be in order
    private bool MergeSaveAsCSV()
    {
      // enforce licensing
      if (mainClass.LicensedNumber(3023) == false)
        return false;

      // needed later
      if (drb.DtModified.Rows.Count == 0)
      {
        MessageBox.Show(PT.AllTexts.ERR_File_Empty, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      // see where to save
      string strAct = "";
      // The dialog starts in the main file's folder when a name is known, otherwise in the project
      // directory; the data name is offered as the default.
      PT.SpreadFileDetails sfdNow;
      try
      {
        string strDir = mainClass.GetProjectDirectory();
        if ((!string.IsNullOrWhiteSpace(strMainFileName))
          && (System.IO.Path.GetDirectoryName(strMainFileName) != null))
          strDir = System.IO.Path.GetDirectoryName(strMainFileName);

        List<string> lstOpt = new List<string> { drb.DataName };

        if (! PT.HandleCSV.ChooseCSV(mainClass, strDir, PT.DataFileType.QDT, lstOpt, ref strAct, out sfdNow))
          return false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      // A null destination stops the save. After that the data is prepared, written as OpenXML or
      // CSV by file type, and the form closes.
      if (sfdNow == null)
        return false;

      // main spreadsheet handling code fix
      CompanionTools.FixForCSVData(pdMain, this);

      // pre-fix for serial and id numbers
      drb.SetSessionZZZ(0, drb.DtModified);

      // write out the foundation
      if (sfdNow.CftSpread == PT.CSVFileType.OpenXML)
        PT.HandleCSV.DataSaveOpenXML(pdMain.Pdp, drb, PT.DataSelected.AllData, strAct, true);
      else
        PT.HandleCSV.DataSaveCSV(mainClass, drb, PT.DataSelected.AllData, true, sfdNow);

      // finish up
      Close();
      return true;
    }
    
    // match changed lines with existing file - should already be in order
    private void MergeSaveAsRaw()
    {
      // enforce licensing
      if (mainClass.LicensedNumber(3023) == false)
        return;

      // needed later
      bool saveWorked = false;
      // The project's data format decides between the binary and character save dialogs.
      bool isBin = pdMain.Pdp.BinaryDataFormat;

      // show save dialog box
      SaveFileDialog ofd = null;
      PT.RawDataDetails rdd = null;
      PT.RawDataTypes rdtNew = default;

      try
      {
        if (isBin)
          ofd = saveFileDialogRawBinary;
        else
          ofd = saveFileDialogRawCharacter;

        // Starts in the main file's folder when known, otherwise in the project directory.
        if ((!string.IsNullOrWhiteSpace(strMainFileName))
          && (System.IO.Path.GetDirectoryName(strMainFileName) != null))
          ofd.InitialDirectory = System.IO.Path.GetDirectoryName(strMainFileName);
        else
          ofd.InitialDirectory = mainClass.GetProjectDirectory();

        if (ofd.ShowDialog() != DialogResult.OK)
          return;
        if (ofd.FileName == null || ofd.FileName.Length == 0)
          return;

        // variable length records cannot be written to a fixed length file
        if ((drb.RawDataDetails != null) && ! drb.RawDataDetails.IsFixedLineSize)
          if (string.Compare(System.IO.Path.GetExtension(ofd.FileName), ".CSI", ignoreCase: true) == 0)
          {
            // A main file with variable-length records is not written to a .CSI file; the message
            // shown depends on whether the source type is Cbe_5.
            if (drb.RawDataDetails.RawDataType == PT.RawDataTypes.Cbe_5)
              MessageBox.Show(PT.AllTexts.ERR_Raw_CBE, PT.AllTexts.INF_Banner_Request,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
              MessageBox.Show(PT.AllTexts.ERR_Raw_NotFixed, PT.AllTexts.INF_Banner_Request,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
          }

        // Opening for writing reports the raw type implied by the chosen name. A type that does
        // not fit the project format only raises a message, and the save still goes ahead.
        rdd = new PT.RawDataDetails(pdMain.Pdp);

        PT.DataLog dlLog = new PT.DataLog(PT.AllTexts.INF_Log_Save, ofd.FileName, 10000);
        if (rdd.RawDataOpenWrite(ofd.FileName, dlLog, out rdtNew))
        {
          if (isBin)
          {
            if ((rdtNew != PT.RawDataTypes.Cbe_4) && (rdtNew != PT.RawDataTypes.Cbe_5)
              && (rdtNew != PT.RawDataTypes.Cbe_6))
              MessageBox.Show(PT.AllTexts.ERR_Raw_Extension, PT.AllTexts.INF_Banner_Request,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
            if ((rdtNew != PT.RawDataTypes.Asc_1) && (rdtNew != PT.RawDataTypes.Unicode))
              MessageBox.Show(PT.AllTexts.ERR_Raw_Extension, PT.AllTexts.INF_Banner_Request,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

          saveWorked = true;
        }

        if (dlLog.HasContents)
        {
          FormDataLog fdl = new FormDataLog(mainClass, dlLog);
          this.AddOwnedForm(fdl);
          fdl.Show();
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // Stops here when the dialog was cancelled or the target could not be opened.
      if (!saveWorked)
        return;

      // special fix needed for export
      CompanionTools.FixDataLocations(pdMain, this);

      // pre-fix for serial and id numbers
      drb.SetSessionZZZ(0, drb.DtModified);

      // start up the wait
      PT.DataLog dlUse = new PT.DataLog(PT.AllTexts.INF_Log_Save, rdd.FullFileName, 10000);
      Cursor crsrWait = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      long fileRecords = 0;

      // write out the foundation
      try
      {
        // add a history line
        PT.HistoryFileLine hfl = new PT.HistoryFileLine(rdd.FullFileName, PT.AllTexts.CON_Data_Save);
        // The history line for the save is added before any records are written.
        hfl.HistoryFileAdd();

        // The writer reads DataTable, so the merged copy is swapped in for the write and the table
        // as loaded is put back afterwards.
        DataTable dtDataDone = drb.DataTable;
        drb.DataTable = drb.DtModified;
        fileRecords = RawDataTools.OutputRawDataPlus(mainClass.psMain, drb, PT.DataSelected.AllData, null, rdd, dlUse);
        drb.DataTable = dtDataDone;       // dual use - tidy up
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        this.Cursor = crsrWait;
      }

      if (dlUse.HasContents)
      {
        FormDataLog fdl = new FormDataLog(mainClass, dlUse);
        this.AddOwnedForm(fdl);
        fdl.Show();
      }

      // Reports the record count and the file name; the count stays 0 if the write threw.
      MessageBox.Show(fileRecords.ToString() + PT.AllTexts.INF_File_RecordsWritten + rdd.FullFileName,
        PT.AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);

      // done
      rdd.Dispose();
      rdd = null;
      Close();
    }

    // stuff to handle clean up on closing etc.
    // get the current file closed and reset booleans etc.
    private void StopUsingFile()
    {
      // Resets the display first, which also clears hasMergedData.
      DisplayAtStartup();

      if (dfd != null)
      {
        // add a quick finishing stop line to the history folder
        TimeSpan ts = DateTime.Now.Subtract(dtWhenOpened);
        // Whole seconds since the file was taken; for example 90.7 seconds is recorded as 90.
        int duration = (int)ts.TotalSeconds;

        // add a history line
        PT.HistoryFileLine hfl = new PT.HistoryFileLine(dfd.strFullName, PT.AllTexts.CON_Data_Close);
        hfl.strValue = duration.ToString();
        hfl.HistoryFileAdd();

        // only need one at a time
        CompanionTools.StopUsingFile(dfd, true);
        dfd = null;
        mainClass.dfdc.ClearDead();
      }
      else
        if (drb != null)
      {
        drb.ClearAll();
        drb = null;
      }
    }

    // set display when only this form is running
    private void DisplayAtStartup()
    {
      // Only the two main-data buttons stay usable; opening a merge file needs main data first.
      try
      {
        // first display
        labelMergeMainFileFolder.Text = "";
        labelMergeMainFileName.Text = "";
        labelMergeMainFileRecords.Text = "";
        buttonMergeFileOpen.Enabled = false;
        labelMergeType.Text = "";
        labelMergeFileFolder.Text = "";
        labelMergeFileName.Text = "";
        labelMergeFileRecords.Text = "";
        labelMergeUnmatched.Text = "";
        checkBoxMergeAdd.Enabled = false;
        checkBoxMergeBlanks.Enabled = false;
        checkBoxMergeMulti.Enabled = false;
        buttonMergeDo.Enabled = false;
        buttonMergeSaveCSV.Enabled = false;
        buttonMergeSaveRaw.Enabled = false;
        labelMergeRecordsNow.Text = "";
        hasMergedData = false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // show after open type
    private void DisplayAtMainOpen()
    {
      // Needs drb to be set, since it reads the working copy's row count; adding records is ticked
      // when the main data is empty.
      try
      {
        // second display
        if (! string.IsNullOrWhiteSpace(strMainFileName))
        {
          labelMergeMainFileFolder.Text = System.IO.Path.GetDirectoryName(strMainFileName);
          labelMergeMainFileName.Text = System.IO.Path.GetFileName(strMainFileName);
        }
        else
        {
          labelMergeMainFileFolder.Text = "";
          labelMergeMainFileName.Text = "";
        }
        labelMergeMainFileRecords.Text = strRecordsMain + drb.DtModified.Rows.Count.ToString();
        buttonMergeFileOpen.Enabled = true;
        labelMergeType.Text = "";
        labelMergeFileFolder.Text = "";
        labelMergeFileName.Text = "";
        labelMergeFileRecords.Text = "";
        labelMergeUnmatched.Text = "";
        checkBoxMergeAdd.Enabled = false;
        checkBoxMergeBlanks.Enabled = false;
        checkBoxMergeMulti.Enabled = false;
        checkBoxMergeAdd.Checked = (drb.DtModified.Rows.Count == 0);
        buttonMergeDo.Enabled = false;
        labelMergeRecordsNow.Text = "";
        buttonMergeSaveCSV.Enabled = false;
        buttonMergeSaveRaw.Enabled = false;
        hasMergedData = false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // show after merge file opened type
    private void DisplayAtMergeOpen()
    {
      // The main file labels come from dfd here, while DisplayAtMainOpen uses strMainFileName.
      try
      {
        // second display
        if (dfd != null)
        {
          labelMergeMainFileFolder.Text = System.IO.Path.GetDirectoryName(dfd.strFullName);
          labelMergeMainFileName.Text = System.IO.Path.GetFileName(dfd.strFullName);
        }
        else
        {
          labelMergeMainFileFolder.Text = "";
          labelMergeMainFileName.Text = "";
        }
        labelMergeMainFileRecords.Text = strRecordsMain + drb.DtModified.Rows.Count.ToString();
        buttonMergeFileOpen.Enabled = true;

        // The ID label inserts the key entry's name into the text in place of the word ENTRY.
        if (tom == TypeOfMerge.Serial)
          labelMergeType.Text = PT.AllTexts.INF_Merge_Serial;
        else if (tom == TypeOfMerge.OtherID)
          labelMergeType.Text = PT.AllTexts.INF_Merge_Other.Replace("ENTRY", this.mcdOther.entry.Name);
        else if (tom == TypeOfMerge.Definition)
          labelMergeType.Text = PT.AllTexts.INF_Merge_Definition;
        else if (tom == TypeOfMerge.Coding)
          labelMergeType.Text = PT.AllTexts.INF_Merge_Coding;
        else
          labelMergeType.Text = PT.AllTexts.ERR_Merge_NotValid;

        if (sfd != null)
        {
          labelMergeFileFolder.Text = System.IO.Path.GetDirectoryName(strMergeFileName);
          labelMergeFileName.Text = System.IO.Path.GetFileName(strMergeFileName);
          labelMergeFileRecords.Text = strRecordsMerge + sfd.DtInUse.Rows.Count.ToString();
        }
        else
        {
          labelMergeFileFolder.Text = "";
          labelMergeFileName.Text = "";
          labelMergeFileRecords.Text = strRecordsMerge + "0";
        }

        labelMergeUnmatched.Text = "";
        // Adding records is ticked when the main data is empty and can be changed only for serial
        // merges into non-empty data. Blanks clearing starts ticked, and adding to multi responses
        // starts ticked for coding merges.
        checkBoxMergeAdd.Checked = (drb.DtModified.Rows.Count == 0);
        checkBoxMergeAdd.Enabled = ((tom == TypeOfMerge.Serial) && (drb.DtModified.Rows.Count > 0));
        checkBoxMergeBlanks.Checked = true;
        checkBoxMergeBlanks.Enabled = true;
        checkBoxMergeMulti.Checked = tom == TypeOfMerge.Coding;
        checkBoxMergeMulti.Enabled = true;
        buttonMergeDo.Enabled = true;
        labelMergeRecordsNow.Text = "";
        buttonMergeSaveCSV.Enabled = false;
        buttonMergeSaveRaw.Enabled = false;
        hasMergedData = false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, PT.AllTexts.INF_Banner_Request,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    // Clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
      // Releases designer components before the base form is disposed.
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataMerge));
      this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
      this.buttonMergeNew = new System.Windows.Forms.Button();
      this.labelMergeMainFileRecords = new System.Windows.Forms.Label();
      this.labelMergeMainFileName = new System.Windows.Forms.Label();
      this.labelMergeMainFileFolder = new System.Windows.Forms.Label();
      this.buttonMergeOpen = new System.Windows.Forms.Button();
      this.checkBoxPortable = new System.Windows.Forms.CheckBox();
      this.labelMultiSplit = new System.Windows.Forms.Label();
      this.textBoxMultiSplit = new System.Windows.Forms.TextBox();
      this.labelMergeType = new System.Windows.Forms.Label();
      this.labelMergeUnmatched = new System.Windows.Forms.Label();
      this.labelMergeFileRecords = new System.Windows.Forms.Label();
      this.labelMergeFileName = new System.Windows.Forms.Label();
      this.labelMergeFileFolder = new System.Windows.Forms.Label();
      this.buttonMergeFileOpen = new System.Windows.Forms.Button();
      this.buttonMergeDo = new System.Windows.Forms.Button();
      this.checkBoxMergeMulti = new System.Windows.Forms.CheckBox();
      this.checkBoxMergeBlanks = new System.Windows.Forms.CheckBox();
      this.checkBoxMergeAdd = new System.Windows.Forms.CheckBox();
      this.buttonMergeSaveRaw = new System.Windows.Forms.Button();
      this.buttonMergeSaveCSV = new System.Windows.Forms.Button();
      this.labelMergeRecordsNow = new System.Windows.Forms.Label();
      this.checkBoxAllOnes = new System.Windows.Forms.CheckBox();
      this.openFileDialogCSV = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
      this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.SuspendLayout();
      // 
      // helpProviderCompanion
      // 
      this.helpProviderCompanion.HelpNamespace = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Companion.chm");
      // 
      // buttonMergeNew
      // 
      this.buttonMergeNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeNew, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeNew, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeNew.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeNew.Location = new System.Drawing.Point(334, 14);
      this.buttonMergeNew.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeNew.Name = "buttonMergeNew";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeNew, true);
      this.buttonMergeNew.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeNew.TabIndex = 2;
      this.buttonMergeNew.Text = "Start with an empty data file";
      this.buttonMergeNew.Click += new System.EventHandler(this.buttonMergeNew_Click);
      // 
      // labelMergeMainFileRecords
      // 
      this.labelMergeMainFileRecords.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileRecords, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileRecords, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeMainFileRecords.Location = new System.Drawing.Point(5, 62);
      this.labelMergeMainFileRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeMainFileRecords.Name = "labelMergeMainFileRecords";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileRecords, true);
      this.labelMergeMainFileRecords.Size = new System.Drawing.Size(53, 13);
      this.labelMergeMainFileRecords.TabIndex = 5;
      this.labelMergeMainFileRecords.Text = "Records: ";
      // 
      // labelMergeMainFileName
      // 
      this.labelMergeMainFileName.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileName, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileName, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeMainFileName.Location = new System.Drawing.Point(172, 62);
      this.labelMergeMainFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeMainFileName.Name = "labelMergeMainFileName";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileName, true);
      this.labelMergeMainFileName.Size = new System.Drawing.Size(13, 13);
      this.labelMergeMainFileName.TabIndex = 4;
      this.labelMergeMainFileName.Text = "?";
      // 
      // labelMergeMainFileFolder
      // 
      this.labelMergeMainFileFolder.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeMainFileFolder, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeMainFileFolder, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeMainFileFolder.Location = new System.Drawing.Point(172, 44);
      this.labelMergeMainFileFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeMainFileFolder.Name = "labelMergeMainFileFolder";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeMainFileFolder, true);
      this.labelMergeMainFileFolder.Size = new System.Drawing.Size(13, 13);
      this.labelMergeMainFileFolder.TabIndex = 3;
      this.labelMergeMainFileFolder.Text = "?";
      // 
      // buttonMergeOpen
      // 
      this.buttonMergeOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeOpen, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeOpen, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeOpen.Location = new System.Drawing.Point(88, 15);
      this.buttonMergeOpen.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeOpen.Name = "buttonMergeOpen";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeOpen, true);
      this.buttonMergeOpen.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeOpen.TabIndex = 0;
      this.buttonMergeOpen.Text = "Open data file to update";
      this.buttonMergeOpen.Click += new System.EventHandler(this.buttonMergeOpen_Click);
      // 
      // checkBoxPortable
      // 
      this.checkBoxPortable.AutoSize = true;
      this.checkBoxPortable.Checked = true;
      this.checkBoxPortable.CheckState = System.Windows.Forms.CheckState.Checked;
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxPortable, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxPortable, System.Windows.Forms.HelpNavigator.Topic);
      this.checkBoxPortable.Location = new System.Drawing.Point(88, 12);
      this.checkBoxPortable.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxPortable.Name = "checkBoxPortable";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxPortable, true);
      this.checkBoxPortable.Size = new System.Drawing.Size(240, 17);
      this.checkBoxPortable.TabIndex = 0;
      this.checkBoxPortable.Text = "Portable CSV (blank separates multi numbers)";
      this.checkBoxPortable.UseVisualStyleBackColor = true;
      this.checkBoxPortable.CheckedChanged += new System.EventHandler(this.checkBoxPortable_CheckedChanged);
      // 
      // labelMultiSplit
      // 
      this.labelMultiSplit.AutoSize = true;
      this.labelMultiSplit.Enabled = false;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMultiSplit, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMultiSplit, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMultiSplit.Location = new System.Drawing.Point(118, 35);
      this.labelMultiSplit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMultiSplit.Name = "labelMultiSplit";
      this.helpProviderCompanion.SetShowHelp(this.labelMultiSplit, true);
      this.labelMultiSplit.Size = new System.Drawing.Size(284, 13);
      this.labelMultiSplit.TabIndex = 2;
      this.labelMultiSplit.Text = "Character separating multi values/texts in the same column";
      // 
      // textBoxMultiSplit
      // 
      this.textBoxMultiSplit.Enabled = false;
      this.helpProviderCompanion.SetHelpKeyword(this.textBoxMultiSplit, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.textBoxMultiSplit, System.Windows.Forms.HelpNavigator.Topic);
      this.textBoxMultiSplit.Location = new System.Drawing.Point(88, 32);
      this.textBoxMultiSplit.Margin = new System.Windows.Forms.Padding(2);
      this.textBoxMultiSplit.Name = "textBoxMultiSplit";
      this.helpProviderCompanion.SetShowHelp(this.textBoxMultiSplit, true);
      this.textBoxMultiSplit.Size = new System.Drawing.Size(21, 20);
      this.textBoxMultiSplit.TabIndex = 1;
      this.textBoxMultiSplit.Text = ";";
      this.textBoxMultiSplit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // labelMergeType
      // 
      this.labelMergeType.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeType, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeType, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeType.Location = new System.Drawing.Point(172, 115);
      this.labelMergeType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeType.Name = "labelMergeType";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeType, true);
      this.labelMergeType.Size = new System.Drawing.Size(13, 13);
      this.labelMergeType.TabIndex = 6;
      this.labelMergeType.Text = "?";
      // 
      // labelMergeUnmatched
      // 
      this.labelMergeUnmatched.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeUnmatched, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeUnmatched, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeUnmatched.Location = new System.Drawing.Point(6, 115);
      this.labelMergeUnmatched.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeUnmatched.Name = "labelMergeUnmatched";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeUnmatched, true);
      this.labelMergeUnmatched.Size = new System.Drawing.Size(93, 13);
      this.labelMergeUnmatched.TabIndex = 8;
      this.labelMergeUnmatched.Text = "Unmatched rows: ";
      // 
      // labelMergeFileRecords
      // 
      this.labelMergeFileRecords.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileRecords, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileRecords, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeFileRecords.Location = new System.Drawing.Point(5, 99);
      this.labelMergeFileRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeFileRecords.Name = "labelMergeFileRecords";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeFileRecords, true);
      this.labelMergeFileRecords.Size = new System.Drawing.Size(40, 13);
      this.labelMergeFileRecords.TabIndex = 7;
      this.labelMergeFileRecords.Text = "Rows: ";
      // 
      // labelMergeFileName
      // 
      this.labelMergeFileName.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileName, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileName, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeFileName.Location = new System.Drawing.Point(172, 99);
      this.labelMergeFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeFileName.Name = "labelMergeFileName";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeFileName, true);
      this.labelMergeFileName.Size = new System.Drawing.Size(13, 13);
      this.labelMergeFileName.TabIndex = 5;
      this.labelMergeFileName.Text = "?";
      // 
      // labelMergeFileFolder
      // 
      this.labelMergeFileFolder.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeFileFolder, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeFileFolder, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeFileFolder.Location = new System.Drawing.Point(172, 83);
      this.labelMergeFileFolder.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeFileFolder.Name = "labelMergeFileFolder";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeFileFolder, true);
      this.labelMergeFileFolder.Size = new System.Drawing.Size(13, 13);
      this.labelMergeFileFolder.TabIndex = 4;
      this.labelMergeFileFolder.Text = "?";
      // 
      // buttonMergeFileOpen
      // 
      this.buttonMergeFileOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeFileOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeFileOpen, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeFileOpen, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeFileOpen.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeFileOpen.Location = new System.Drawing.Point(88, 54);
      this.buttonMergeFileOpen.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeFileOpen.Name = "buttonMergeFileOpen";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeFileOpen, true);
      this.buttonMergeFileOpen.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeFileOpen.TabIndex = 3;
      this.buttonMergeFileOpen.Text = "Open file with merge information";
      this.buttonMergeFileOpen.Click += new System.EventHandler(this.buttonMergeFileOpen_Click);
      // 
      // buttonMergeDo
      // 
      this.buttonMergeDo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeDo.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeDo, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeDo, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeDo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeDo.Location = new System.Drawing.Point(88, 76);
      this.buttonMergeDo.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeDo.Name = "buttonMergeDo";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeDo, true);
      this.buttonMergeDo.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeDo.TabIndex = 3;
      this.buttonMergeDo.Text = "Merge data now";
      this.buttonMergeDo.Click += new System.EventHandler(this.buttonMergeDo_Click);
      // 
      // checkBoxMergeMulti
      // 
      this.checkBoxMergeMulti.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeMulti, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeMulti, System.Windows.Forms.HelpNavigator.Topic);
      this.checkBoxMergeMulti.Location = new System.Drawing.Point(88, 54);
      this.checkBoxMergeMulti.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxMergeMulti.Name = "checkBoxMergeMulti";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeMulti, true);
      this.checkBoxMergeMulti.Size = new System.Drawing.Size(290, 17);
      this.checkBoxMergeMulti.TabIndex = 2;
      this.checkBoxMergeMulti.Text = "Multi-coded question contents add to existing responses";
      this.checkBoxMergeMulti.UseVisualStyleBackColor = true;
      this.checkBoxMergeMulti.CheckedChanged += new System.EventHandler(this.checkBoxMergeMulti_CheckedChanged);
      // 
      // checkBoxMergeBlanks
      // 
      this.checkBoxMergeBlanks.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeBlanks, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeBlanks, System.Windows.Forms.HelpNavigator.Topic);
      this.checkBoxMergeBlanks.Location = new System.Drawing.Point(88, 35);
      this.checkBoxMergeBlanks.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxMergeBlanks.Name = "checkBoxMergeBlanks";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeBlanks, true);
      this.checkBoxMergeBlanks.Size = new System.Drawing.Size(211, 17);
      this.checkBoxMergeBlanks.TabIndex = 1;
      this.checkBoxMergeBlanks.Text = "Empty cells to remove existing contents";
      this.checkBoxMergeBlanks.UseVisualStyleBackColor = true;
      // 
      // checkBoxMergeAdd
      // 
      this.checkBoxMergeAdd.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxMergeAdd, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxMergeAdd, System.Windows.Forms.HelpNavigator.Topic);
      this.checkBoxMergeAdd.Location = new System.Drawing.Point(88, 15);
      this.checkBoxMergeAdd.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxMergeAdd.Name = "checkBoxMergeAdd";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxMergeAdd, true);
      this.checkBoxMergeAdd.Size = new System.Drawing.Size(263, 17);
      this.checkBoxMergeAdd.TabIndex = 0;
      this.checkBoxMergeAdd.Text = "Add new records for unmatched merge file records";
      this.checkBoxMergeAdd.UseVisualStyleBackColor = true;
      // 
      // buttonMergeSaveRaw
      // 
      this.buttonMergeSaveRaw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeSaveRaw.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeSaveRaw, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeSaveRaw, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeSaveRaw.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeSaveRaw.Location = new System.Drawing.Point(356, 15);
      this.buttonMergeSaveRaw.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeSaveRaw.Name = "buttonMergeSaveRaw";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeSaveRaw, true);
      this.buttonMergeSaveRaw.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeSaveRaw.TabIndex = 2;
      this.buttonMergeSaveRaw.Text = "Save to a new raw data file";
      this.buttonMergeSaveRaw.Click += new System.EventHandler(this.buttonMergeSaveRaw_Click);
      // 
      // buttonMergeSaveCSV
      // 
      this.buttonMergeSaveCSV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonMergeSaveCSV.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.helpProviderCompanion.SetHelpKeyword(this.buttonMergeSaveCSV, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.buttonMergeSaveCSV, System.Windows.Forms.HelpNavigator.Topic);
      this.buttonMergeSaveCSV.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.buttonMergeSaveCSV.Location = new System.Drawing.Point(103, 15);
      this.buttonMergeSaveCSV.Margin = new System.Windows.Forms.Padding(2);
      this.buttonMergeSaveCSV.Name = "buttonMergeSaveCSV";
      this.helpProviderCompanion.SetShowHelp(this.buttonMergeSaveCSV, true);
      this.buttonMergeSaveCSV.Size = new System.Drawing.Size(214, 26);
      this.buttonMergeSaveCSV.TabIndex = 0;
      this.buttonMergeSaveCSV.Text = "Save to a new CSV style data file";
      this.buttonMergeSaveCSV.Click += new System.EventHandler(this.buttonMergeSaveCSV_Click);
      // 
      // labelMergeRecordsNow
      // 
      this.labelMergeRecordsNow.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.labelMergeRecordsNow, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.labelMergeRecordsNow, System.Windows.Forms.HelpNavigator.Topic);
      this.labelMergeRecordsNow.Location = new System.Drawing.Point(5, 104);
      this.labelMergeRecordsNow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.labelMergeRecordsNow.Name = "labelMergeRecordsNow";
      this.helpProviderCompanion.SetShowHelp(this.labelMergeRecordsNow, true);
      this.labelMergeRecordsNow.Size = new System.Drawing.Size(76, 13);
      this.labelMergeRecordsNow.TabIndex = 4;
      this.labelMergeRecordsNow.Text = "Records now: ";
      // 
      // checkBoxAllOnes
      // 
      this.checkBoxAllOnes.AutoSize = true;
      this.helpProviderCompanion.SetHelpKeyword(this.checkBoxAllOnes, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this.checkBoxAllOnes, System.Windows.Forms.HelpNavigator.Topic);
      this.checkBoxAllOnes.Location = new System.Drawing.Point(346, 12);
      this.checkBoxAllOnes.Margin = new System.Windows.Forms.Padding(2);
      this.checkBoxAllOnes.Name = "checkBoxAllOnes";
      this.helpProviderCompanion.SetShowHelp(this.checkBoxAllOnes, true);
      this.checkBoxAllOnes.Size = new System.Drawing.Size(196, 17);
      this.checkBoxAllOnes.TabIndex = 9;
      this.checkBoxAllOnes.Text = "Multi responses in separate columns";
      this.checkBoxAllOnes.UseVisualStyleBackColor = true;
      // 
      // openFileDialogCSV
      // 
      this.openFileDialogCSV.AddExtension = false;
      this.openFileDialogCSV.CheckFileExists = false;
      this.openFileDialogCSV.DefaultExt = "csv";
      this.openFileDialogCSV.Filter = "Spreadsheet files (xls, xlsx, csv, qpsmrda)|*.xls;*.xlsx;*.xlsm;*.xlsb;*.csv;*.q" +
    "psmrda|Unicode tab delimited (txt)|*.txt|Simple XML data (xml)|*.xml|All files|*" +
    ".*";
      this.openFileDialogCSV.RestoreDirectory = true;
      this.openFileDialogCSV.Title = "Select CSV file to open";
      // 
      // saveFileDialogRawBinary
      // 
      this.saveFileDialogRawBinary.Filter = "VeldaTro binary CBA|*.cba|Quantum binary CBE|*.cbe|IBM binary CSI|*.csi";
      this.saveFileDialogRawBinary.RestoreDirectory = true;
      this.saveFileDialogRawBinary.Title = "Choose type and name for new binary data file";
      // 
      // saveFileDialogRawCharacter
      // 
      this.saveFileDialogRawCharacter.Filter = "Character ASC|*.asc|Unicode UNI|*.uni";
      this.saveFileDialogRawCharacter.RestoreDirectory = true;
      this.saveFileDialogRawCharacter.Title = "Choose type and name for new character data file";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.buttonMergeNew);
      this.groupBox1.Controls.Add(this.labelMergeMainFileRecords);
      this.groupBox1.Controls.Add(this.labelMergeMainFileName);
      this.groupBox1.Controls.Add(this.labelMergeMainFileFolder);
      this.groupBox1.Controls.Add(this.buttonMergeOpen);
      this.groupBox1.Location = new System.Drawing.Point(8, 5);
      this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
      this.groupBox1.Size = new System.Drawing.Size(572, 83);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Main data file";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(310, 21);
      this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(16, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "or";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.checkBoxAllOnes);
      this.groupBox2.Controls.Add(this.checkBoxPortable);
      this.groupBox2.Controls.Add(this.labelMultiSplit);
      this.groupBox2.Controls.Add(this.textBoxMultiSplit);
      this.groupBox2.Controls.Add(this.labelMergeType);
      this.groupBox2.Controls.Add(this.labelMergeUnmatched);
      this.groupBox2.Controls.Add(this.labelMergeFileRecords);
      this.groupBox2.Controls.Add(this.labelMergeFileName);
      this.groupBox2.Controls.Add(this.labelMergeFileFolder);
      this.groupBox2.Controls.Add(this.buttonMergeFileOpen);
      this.groupBox2.Location = new System.Drawing.Point(8, 98);
      this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
      this.groupBox2.Size = new System.Drawing.Size(572, 138);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Merge file";
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.labelMergeRecordsNow);
      this.groupBox3.Controls.Add(this.buttonMergeDo);
      this.groupBox3.Controls.Add(this.checkBoxMergeMulti);
      this.groupBox3.Controls.Add(this.checkBoxMergeBlanks);
      this.groupBox3.Controls.Add(this.checkBoxMergeAdd);
      this.groupBox3.Location = new System.Drawing.Point(8, 245);
      this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
      this.groupBox3.Size = new System.Drawing.Size(572, 124);
      this.groupBox3.TabIndex = 2;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "Execute merge";
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.label2);
      this.groupBox4.Controls.Add(this.buttonMergeSaveRaw);
      this.groupBox4.Controls.Add(this.buttonMergeSaveCSV);
      this.groupBox4.Location = new System.Drawing.Point(8, 379);
      this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
      this.groupBox4.Size = new System.Drawing.Size(572, 50);
      this.groupBox4.TabIndex = 3;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Save merged data";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(326, 22);
      this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(16, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "or";
      // 
      // FormDataMerge
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(584, 433);
      this.Controls.Add(this.groupBox4);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.groupBox1);
      this.helpProviderCompanion.SetHelpKeyword(this, "Context_Help/data_merge.htm");
      this.helpProviderCompanion.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Margin = new System.Windows.Forms.Padding(2);
      this.Name = "FormDataMerge";
      this.helpProviderCompanion.SetShowHelp(this, true);
      this.Text = "Data merge";
      this.Load += new System.EventHandler(this.FormDataMerge_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// The constructor replaces this provider with the application's provider after
    /// InitializeComponent has set the help keywords.
    /// </summary>
    private System.Windows.Forms.HelpProvider helpProviderCompanion;

    /// <summary>
    /// Offers spreadsheet, tab-delimited and XML files and starts in the project directory;
    /// CheckFileExists is off.
    /// </summary>
    private System.Windows.Forms.OpenFileDialog openFileDialogCSV;
    /// <summary>
    /// Save dialog used when the project uses binary raw data; the character dialog below is used
    /// otherwise.
    /// </summary>
    private System.Windows.Forms.SaveFileDialog saveFileDialogRawBinary;
    private System.Windows.Forms.SaveFileDialog saveFileDialogRawCharacter;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button buttonMergeNew;
    private System.Windows.Forms.Label labelMergeMainFileRecords;
    private System.Windows.Forms.Label labelMergeMainFileName;
    private System.Windows.Forms.Label labelMergeMainFileFolder;
    private System.Windows.Forms.Button buttonMergeOpen;
    private System.Windows.Forms.GroupBox groupBox2;
    /// <summary>
    /// Ticked by default, so multi values in one cell are split on blanks.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxPortable;
    private System.Windows.Forms.Label labelMultiSplit;
    /// <summary>
    /// Separator used when portable mode is off; the designer default is a semicolon and only its
    /// first character counts.
    /// </summary>
    private System.Windows.Forms.TextBox textBoxMultiSplit;
    private System.Windows.Forms.Label labelMergeType;
    private System.Windows.Forms.Label labelMergeUnmatched;
    private System.Windows.Forms.Label labelMergeFileRecords;
    private System.Windows.Forms.Label labelMergeFileName;
    private System.Windows.Forms.Label labelMergeFileFolder;
    private System.Windows.Forms.Button buttonMergeFileOpen;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button buttonMergeDo;
    /// <summary>
    /// When ticked, plain multi-coded values are added to the existing responses instead of
    /// replacing them.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxMergeMulti;
    /// <summary>
    /// When ticked, empty merge cells clear the main value; unticked, they leave it as it is.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxMergeBlanks;
    /// <summary>
    /// When ticked, unused merge rows of serial and ID merges become new main records.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxMergeAdd;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button buttonMergeSaveRaw;
    private System.Windows.Forms.Button buttonMergeSaveCSV;
    private System.Windows.Forms.Label labelMergeRecordsNow;
    /// <summary>
    /// When ticked, suffixed multi columns are read as flags, where 1 selects the column's response
    /// and 0 is ignored.
    /// </summary>
    private System.Windows.Forms.CheckBox checkBoxAllOnes;
  }
}
