using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Generic table driected by a menu in the forms interface only
  /// </summary>
  [DataContract]
  public class TableClassic
  {
    [DataMember]
    public TableClassicType Tct { get; set; }
    [DataMember]
    public TableClassicFilters TcfCols { get; set; }
    [DataMember]
    public TableClassicFilters TcfRows { get; set; }
    [DataMember]
    public string StrName { get; set; } // table name
    [DataMember]
    public string StrTitle { get; set; } // table title
    [DataMember]
    public string StrFootnote { get; set; } // table footnote
    [DataMember]
    public string StrColName { get; set; } // column variable
    [DataMember]
    public string StrColText { get; set; } // column variable label
    [DataMember]
    public string StrColHeaderText { get; set; } // column header text + nets etc.
    [DataMember]
    public string StrRowName { get; set; } // row variable
    [DataMember]
    public string StrRowText { get; set; } // row variable label
    [DataMember]
    public string StrFilterText { get; set; } // filter def (no filter if Null or empty)
    [DataMember]
    public string StrWeight { get; set; } // weight (there is no default)
    [DataMember]
    public string StrSpecial { get; set; } // for SPECIAL_HEADER or SPECIAL_FOOTER
    [DataMember]
    public string StrSheet { get; set; } // for 'manip' table, this sheet is parsed at the start of the manips
    [DataMember]
    public string StrSyntax { get; set; } // for XYZ_SYNTAX or MANIP_SYNTAX or TAB_SYNTAX or SPECIAL_HEADER
    [DataMember]
    public int TrailerLevel { get; set; } // default = 0 (no rows totals)
    [DataMember]
    public int BankCol { get; set; } // defaults to 0 for main col, 1+ for supplemental cols (from colBank1) 
    [DataMember]
    public int MaxRows { get; set; } // only if questionable rows as well 0 = only stats, default = 100, -1 = all
    [DataMember]
    public bool Transpose { get; set; } // default is Flase (row-counts down sheet)
    // Formats will only be unpacked when needed
    public FormatSettingList FsList { get; set; }
    // Filter will only be unpacked when needed
    public DefTestCollection DtcFilter { get; set; }
    // Arithmetic will only be unpacked when needed
    public TableArithCollection TacArithmetic { get; set; }
    // Resulting definition to drive tabbing
    public Entry EntryCol { get; set; }
    public Entry EntryRow { get; set; }
    public Entry EntryWeight { get; set; }
    // strings
    public string StrFilterDefUse { get; set; }
    public string StrFilterTextUse { get; set; }
    // Related to renaming grid tables
    public string StrNewName { get; set; }
    public bool NewNameSet { get; set; }
    public FormatInfo[] FiTable { get; set; }
    // Overlays and Continuation tables (same syntax format as TableManip, i.e. OVERLAY TABLE)
    public bool IsFirstOverlay { get; set; }
    public bool IsOverlay { get; set; }
    public bool IsFirstContinuation { get; set; }
    public bool IsContinuation { get; set; }
    // weighting
    public bool IsWeighted { get; set; }

    /// <summary>
    /// empty table stuct
    /// </summary>
    public TableClassic() { }

    /// <summary>
    /// empty table stuct, set trailer level
    /// </summary>
    public TableClassic(TableClassicType tctNew, int TrailerLevelUse)
    {
      // TrailerLevel is stored before the type is set, and the init step does not touch it.
      TrailerLevel = TrailerLevelUse;
      TableClassicInit(tctNew);
    }

    /// <summary>
    /// empty table stuct
    /// </summary>
    public TableClassic(TableClassicType tctNew)
    {
      TableClassicInit(tctNew);
    }

    /// <summary>
    /// Initialise type
    /// </summary>
    void TableClassicInit(TableClassicType tctNew)
    {
      Tct = tctNew;
      // Only Standard and Grid tables start with the row filter set to Used. Other types keep the
      // default value.
      if (Tct == TableClassicType.Standard || Tct == TableClassicType.Grid)
        TcfRows = TableClassicFilters.Used;
    }

    /// <summary>
    /// Check for a format list
    /// </summary>
    public void CreateFormatListForTable()
    {
      if (FsList == null)
        FsList = new FormatSettingList();
    }

    /// <summary>
    /// Table struct based in a filtered row
    /// </summary>
    public TableClassic(ProjectDetailsPortable Pdp, Entry entryRowNew, int TrailerLevelUse)
    {
      // Tct keeps its default here, so ChangeRowEntry decides the table type from the row
      // question.
      TrailerLevel = TrailerLevelUse;
      TcfRows = TableClassicFilters.Used;
      ChangeRowEntry(Pdp, entryRowNew);
    }

    /// <summary>
    /// Table struct based in a filtered row
    /// </summary>
    public TableClassic(ProjectDetailsPortable Pdp, Entry entryRowNew)
    {
      TcfRows = TableClassicFilters.Used;
      ChangeRowEntry(Pdp, entryRowNew);
    }

    /// <summary>
    /// Duplicate struct
    /// </summary>
    public TableClassic Clone()
    {
      // MemberwiseClone is shallow, so the three lists are cloned here to keep edits on the copy
      // apart from the original. EntryCol, EntryRow, EntryWeight and the FiTable array stay shared
      // between both tables.
      TableClassic tcNew = (TableClassic)this.MemberwiseClone();
      if (FsList != null)
        tcNew.FsList = FsList.Clone();
      if (DtcFilter != null)
        tcNew.DtcFilter = DtcFilter.Clone();
      if (TacArithmetic != null)
        tcNew.TacArithmetic = TacArithmetic.Clone();
      return (tcNew);
    }

    /// <summary>
    /// Check return property
    /// </summary>
    public string Table_Search_Name
    { get { return (StrName); } }
    public bool IsRowResponses { get { return (EntryRow != null && EntryRow.HasResponseFromList); } }
    public bool IsRowAValue { get { return (EntryRow != null && EntryRow.HasResponseAsValue); } }
    public bool IsRowText { get { return (EntryRow != null && EntryRow.HasResponseAsText); } }
    public bool IsRowAValueOrText { get { return (IsRowAValue || IsRowText); } }
    public bool IsSyntax { get { return (Tct == TableClassicType.SyntaxTables || Tct == TableClassicType.SyntaxManip); } }
    public bool IsSpecial { get { return (Tct == TableClassicType.SpecialHeader || Tct == TableClassicType.SpecialFooter); } }
    public bool IsSyntaxOrSpecial { get { return (IsSyntax || IsSpecial); } }
    public bool IsStandard { get { return (Tct == TableClassicType.Standard); } }
    public bool IsTableHeader { get { return (Tct == TableClassicType.SpecialHeader); } }
    public bool IsTableFooter { get { return (Tct == TableClassicType.SpecialFooter); } }
    public bool IsTableSyntax { get { return (Tct == TableClassicType.SyntaxTables); } }
    public bool IsManipSyntax { get { return (Tct == TableClassicType.SyntaxManip); } }
    public bool IsArithmetic { get { return (Tct == TableClassicType.Arithmetic); } }
    public bool IsGrid { get { return (Tct == TableClassicType.Grid); } }
    /// <summary>
    /// The prefix test is case-insensitive, so "vgrid1" and "VGRID1" both count as a new grid. A
    /// grid with a null row name counts as neither new nor old.
    /// </summary>
    public bool IsNewGrid { get { return (Tct == TableClassicType.Grid && StrRowName != null && StrRowName.ToUpper().StartsWith("VGRID")); } }
    public bool IsOldGrid { get { return (Tct == TableClassicType.Grid && StrRowName != null && !StrRowName.ToUpper().StartsWith("VGRID")); } }
    /// <summary>
    /// A MaxRows of 0 means stats only and a positive MaxRows means listed rows. -1 matches neither
    /// property.
    /// </summary>
    public bool IsStatsOnly { get { return (IsRowAValue && MaxRows == 0); } }
    public bool IsValue { get { return (IsRowAValue && MaxRows > 0); } }
    public bool IsText { get { return (IsRowText && MaxRows > 0); } }
    // With Icon
    public bool IsStatsOnlyIcon { get { return (!IsGrid && IsRowAValue && MaxRows == 0); } }
    public bool IsValueIcon { get { return (!IsGrid && IsRowAValue && MaxRows > 0); } }
    public bool IsTextIcon { get { return (!IsGrid && IsRowText && MaxRows > 0); } }
    public bool IsGridStatsOnlyIcon { get { return (IsGrid && IsRowAValue && MaxRows == 0); } }
    public bool IsGridValueIcon { get { return (IsGrid && IsRowAValue && MaxRows > 0); } }
    public bool IsGridTextIcon { get { return (IsGrid && IsRowText && MaxRows > 0); } }

    // New name not set?
    public bool IsNewNameNotSet { get { return (!NewNameSet); } }

    // Display methods for tables
    public string StrNameInList
    {
      get
      {
        // Overlays are checked first, so an overlay always shows the overlay text, even when it is
        // also a syntax or special table.
        if (IsOverlay)
          return (AllTexts.INF_Table_Overlay);
        if (IsSyntaxOrSpecial)
          return ("");
        return ("#" + StrName);
      }
    }

    public string StrNewNameInList
    {
      get
      {
        if (IsOverlay)
          return (AllTexts.INF_Table_Overlay);
        if (IsSyntax)
          return ("");
        return ("#" + StrNewName);
      }
    }

    public string StrColInList
    {
      get
      {
        if (IsSyntax)
          return ("");
        return (StrColNamePlus);
      }
    }

    public string StrColNamePlus
    {
      get
      {
        if (BankCol > 0)
          return (StrColName + " (" + BankCol.ToString() + ")");
        return (StrColName);
      }
    }

    public string StrRowInList
    {
      get
      {
        if (IsTableHeader)
        {
          // A header that has a sheet shows it in braces ahead of the special text, for example
          // "{Sheet1} text".
          if (!String.IsNullOrWhiteSpace(StrSheet))
            return ("{" + StrSheet + "} " + StrSpecial);
          return (StrSpecial);
        }
        if (IsTableFooter)
          return (StrSpecial);
        if (IsSyntax)
          return (StrSyntax);
        // An arithmetic table with no arithmetic yet shows a placeholder instead of its row.
        if (IsArithmetic && TacArithmetic == null)
          return (AllTexts.INF_Table_NoArith);
        // The placeholder is used only when both row and column are blank. A table with just one
        // of them shows its row text, which may be empty.
        if (String.IsNullOrWhiteSpace(StrRowName) && String.IsNullOrWhiteSpace(StrColName))
          return (AllTexts.INF_Table_NoRowsOrCols);
        return (StrDisplayRow);
      }
    }

    public string StrTipInList
    {
      get
      {
        if (IsSyntax) // tool tip is table text
          return (StrSyntax);
        // others are more detailed
        string strTip = StrName;
        if (IsOverlay)
          strTip += " " + AllTexts.INF_Table_IsOverlay; // " (is an overlay to earlier table)"
        if (IsContinuation)
          strTip += " " + AllTexts.INF_Table_IsContinuation; // " (is a continuation of an earlier table)"
        if (IsFirstOverlay)
          strTip += " " + AllTexts.INF_Table_HasOverlays; // " (has overlay tables)"
        if (IsFirstContinuation)
          strTip += " " + AllTexts.INF_Table_HasContinuations; // " (has multiple tables)"
        strTip += Environment.NewLine + StrDisplayRow;
        // Column display
        strTip += Environment.NewLine + StrColNamePlus;
        // is there a filter?
        if (DtcFilter != null)
          strTip += Environment.NewLine + DtcFilter.ToStringSpaced();
        // Formats?
        if (FsList != null)
          strTip += Environment.NewLine + FsList.ToString();
        if (!String.IsNullOrWhiteSpace(StrWeight))
          strTip += Environment.NewLine + StrWeight;
        return (strTip);
      }
    }

    public string StrDisplaySyntax
    {
      get
      {
        if (Tct == TableClassicType.SyntaxTables)
          return ("{T} " + StrSyntax);
        if (Tct == TableClassicType.SyntaxManip)
          return ("{M} " + StrSyntax);
        return (null);
      }
    }

    public string StrDisplayArith
    {
      get
      {
        if (Tct == TableClassicType.Arithmetic)
        {
          // A missing or blank arithmetic definition is shown as "?" so the cell is never empty
          // for this type.
          if (TacArithmetic != null && !String.IsNullOrWhiteSpace(TacArithmetic.DefinitionArithSyntax))
            return (TacArithmetic.DefinitionArithSyntax);
          return ("?");
        }
        return (null);
      }
    }

    public string StrDisplayCol
    {
      get
      {
        string strCol = StrColName;
        // The bank number is added only for Standard tables with a resolved column entry.
        // StrColNamePlus adds it whenever BankCol is above 0.
        if (EntryCol != null && Tct == TableClassicType.Standard && BankCol > 0)
          strCol += " (" + BankCol.ToString() + ")";
        return (strCol);
      }
    }

    public string StrDisplayColFilt
    {
      get
      {
        if (EntryCol != null && Tct == TableClassicType.Standard)
        {
          if (TcfCols == TableClassicFilters.AlwaysShow)
            return (AllTexts.INF_Table_ShowAlways);
          if (TcfCols == TableClassicFilters.Used)
            return (AllTexts.INF_Table_Use);
        }
        return (null);
      }
    }

    public string StrDisplayRow
    {
      get
      {
        string strRow = StrRowName;
        if (EntryRow != null && IsRowAValueOrText)
        {
          // MaxRows is shown as it is stored, so -1 appears as "(-1)".
          if (MaxRows == 0)
            strRow += " (stats only)";
          else
            strRow += " (" + MaxRows.ToString() + ")";
        }
        return (strRow);
      }
    }

    public string StrDisplayRowFilt
    {
      get
      {
        if (EntryRow != null && Tct == TableClassicType.Standard)
        {
          if (TcfRows == TableClassicFilters.AlwaysShow)
            return (AllTexts.INF_Table_ShowAlways);
          if (TcfRows == TableClassicFilters.Used)
            return (AllTexts.INF_Table_Use);
        }
        return (null);
      }
    }

    public string StrDisplayFilter
    {
      get
      {
        // A filter whose text comes out blank is treated as no filter.
        if (Tct == TableClassicType.Standard && DtcFilter != null && !String.IsNullOrWhiteSpace(DtcFilter.ToStringQDF()))
          return (DtcFilter.ToStringQDF());
        return (null);
      }
    }

    public string StrDisplayFormats
    {
      get
      {
        if (!IsSyntax && FsList != null && FsList.Count > 0)
          return (FsList.ToString());
        return (null);
      }
    }
    public string StrDisplayQuantity
    {
      get
      {
        // The weight text shows only when a weight entry has been resolved, not just when
        // StrWeight is set.
        if (EntryWeight != null && Tct == TableClassicType.Standard)
          return (StrWeight);
        return (null);
      }
    }

    // On set table change
    public void ChangeRowEntry(ProjectDetailsPortable Pdp, Entry entryRowNew)
    {
      // Arithmetic tables only record the row question and clear its label. MaxRows, formats and
      // the type are left as they are.
      if (Tct == TableClassicType.Arithmetic) // itrts a totla row
      {
        if (entryRowNew != null)
        {
          StrRowText = "";
          StrRowName = entryRowNew.Name;
          EntryRow = entryRowNew;
        }
        else
        {
          StrRowText = "";
          StrRowName = "";
          EntryRow = null;
        }
      }
      else
      {
        if (entryRowNew == null)
        {
          StrRowName = "";
          EntryRow = null;
          // A table that is still untyped becomes Standard once its row is cleared. An existing
          // Grid or Overlay type is kept.
          if (Tct == TableClassicType.None) // not set yet?
            Tct = TableClassicType.Standard;
          // With no row there are no value or text rows to list, so the row limit falls back to
          // stats only.
          MaxRows = 0;
        }
        else
        {
          // set from rows list
          bool WasRowAValueOrText = IsRowAValueOrText;
          EntryRow = entryRowNew;
          // The name is taken from the new entry first. For a new grid it is then replaced below
          // by the name of the grid's variable.
          StrRowName = EntryRow.Name;
          bool IsGridTable = false;
          // check for grid tables
          if (CheckTablesClass.IsNewGridName(StrRowName)) // check for v prefix & is new grid
          {
            Entry entryLoop;
            Entry entryRow;
            // check for gridName, valid loop and variable
            if (!CheckTablesClass.GetNewGridEntries(Pdp, StrRowName, out entryLoop, out entryRow))
            {
              // If no longer valid, reset back to empty table
              StrRowName = "";
              EntryRow = null;
              MaxRows = 0;
              if (Tct == TableClassicType.None)
                Tct = TableClassicType.Standard;
              return;
            }
            else
            {
              // For a valid grid the loop becomes the column and the variable becomes the row, so
              // any column the user chose before is overwritten.
              Tct = TableClassicType.Grid;
              // Set vgrid-name, variable-name and variable-col (overwreite colName)
              EntryRow = entryRow;
              StrRowName = entryRow.Name;
              EntryCol = entryLoop;
              StrColName = entryLoop.Name;
              // as row and col are set (do not reset)
              IsGridTable = true; // signal for later
            }
          }
          if (EntryRow.HasResponseFromList)
          {
            // A table that is not an overlay loses the RNA format and row limit that its previous
            // value or text row gave it, as added below.
            if (WasRowAValueOrText && !IsOverlay)
            {
              // remoive RNA (logical true) format if set
              if (FsList != null)
              {
                //Test format for logical True
                FormatSetting fsLoopTrue = FsList.GetFormatLogical("RNA");
                if (fsLoopTrue != null && fsLoopTrue.IsLogicalTrue)
                {
                  // An emptied format list is set to null so that StrDisplayFormats and the
                  // clipboard treat the table as having no formats. Otherwise the stored syntax
                  // string is rebuilt from what remains.
                  FsList.Remove(fsLoopTrue);
                  if (FsList.Count == 0)
                    FsList = null;
                  else // regenerate list string
                    FsList.StrFormatSyntax = FsList.ToString();
                }
              }
              // Response-list rows never carry a value or text row limit for these table kinds.
              MaxRows = 0; // as need stats or text not both
            }
          }
          else if (EntryRow.AnswerType == AnswerType.Character || EntryRow.HasResponseAsValue)
          {
            // The limit and the RNA format are added only when the previous row was not already a
            // value or text row. Switching between two value questions therefore keeps the user's
            // MaxRows.
            if (!WasRowAValueOrText && !IsOverlay) // need to add (if not return or overlay)
            {
              MaxRows = 100; // not beyond must display
              CreateFormatListForTable(); // create
              // add format for answer as value
              HandleFormats.AddFormatValueBoolean(FormatID.RNA, true, FsList);
              FsList.StrFormatSyntax = FsList.ToString(); // the checks parse the list again from its syntax
            }
            else if (EntryRow.AnswerType == AnswerType.Character)
            {
              // A character question has no stats-only form, so a limit of 0 is raised to the
              // default of 100.
              if (MaxRows == 0)
                MaxRows = 100;
            }
          }
          else
          {
            // Invalid question - reset to empty table
            StrRowName = "";
            EntryRow = null;
            Tct = TableClassicType.Standard;
            MaxRows = 0;
            return;
          }
          // This check runs last so that a grid type set above survives the type checks. An
          // untyped table defaults to Standard.
          if (IsGridTable)
            Tct = TableClassicType.Grid;
          else if (Tct == TableClassicType.None)
            Tct = TableClassicType.Standard;
        }
      }
    }

    /// <summary>
    /// Get number from leading digits of name
    /// </summary>
    public int GetTableNumberPart()
    {
      // nothing, no number
      if (String.IsNullOrWhiteSpace(StrName))
        return (0);
      // loop while digits
      string strNumber = "";
      // Only leading digits count. For example "12a" gives 12, "a12" gives 0. A digit run too long
      // for an int makes TryParse fail, which leaves 0.
      int iNum;
      foreach (char cLoop in StrName)
      {
        if (!char.IsDigit(cLoop))
          break;
        // store char in string
        strNumber += cLoop;
      }
      // Got anything?
      if (strNumber.Length == 0)
        return (0);
      // convert to int
      int.TryParse(strNumber, out iNum);
      return (iNum);
    }

  }

  /// <summary>
  /// Generic List
  /// </summary>
  public class TableClassicForClipList : List<TableClassicForClip>
  { }

  /// <summary>
  /// Classic Table struct renamed for clipboard operations
  /// </summary>
  [DataContract]
  public class TableClassicForClip
  {
    // start definition
    [DataMember]
    public TableClassicType Tct { get; set; }
    [DataMember]
    public TableClassicFilters TcfCols { get; set; }
    [DataMember]
    public TableClassicFilters TcfRows { get; set; }
    [DataMember]
    public string StrName { get; set; }
    [DataMember]
    public string StrTitle { get; set; }
    [DataMember]
    public string StrFootnote { get; set; }
    [DataMember]
    public string StrColName { get; set; }
    [DataMember]
    public string StrColText { get; set; }
    [DataMember]
    public string StrColHeaderText { get; set; }
    [DataMember]
    public string StrRowName { get; set; }
    [DataMember]
    public string StrRowText { get; set; }
    [DataMember]
    public string StrFilterText { get; set; }
    [DataMember]
    public string StrWeight { get; set; }
    [DataMember]
    public string StrSpecial { get; set; }
    [DataMember]
    public string StrSheet { get; set; }
    [DataMember]
    public string StrSyntax { get; set; }
    [DataMember]
    public int TrailerLevel { get; set; }
    [DataMember]
    public int BankCol { get; set; }
    [DataMember]
    public int MaxRows { get; set; }
    [DataMember]
    public bool Transpose { get; set; }

    // Formats
    [DataMember]
    public string StrFormatsAsText { get; set; }

    // Filter
    [DataMember]
    public string StrFilterAsText { get; set; }

    // Arithmetic will only be unpacked when needed
    [DataMember]
    public string StrArithAsText { get; set; }

    // Overlays and Continuation tables (same syntax format as TableManip, i.e. OVERLAY TABLE)
    [DataMember]
    public bool IsFirstOverlay { get; set; }
    [DataMember]
    public bool IsOverlay { get; set; }
    [DataMember]
    public bool IsFirstContinuation { get; set; }
    [DataMember]
    public bool IsContinuation { get; set; }

    /// <summary>
    /// empty clip table 
    /// </summary>
    public TableClassicForClip() { }

    /// <summary>
    /// Called after user selects 'Copy'
    /// </summary>
    public TableClassicForClip(TableClassic tc)
    {
      Tct = tc.Tct;
      TcfCols = tc.TcfCols;
      TcfRows = tc.TcfRows;
      StrName = tc.StrName;
      StrTitle = tc.StrTitle;
      StrFootnote = tc.StrFootnote;
      StrColName = tc.StrColName;
      StrColText = tc.StrColText;
      StrColHeaderText = tc.StrColHeaderText;
      StrRowName = tc.StrRowName;
      StrRowText = tc.StrRowText;
      StrFilterText = tc.StrFilterText;
      StrWeight = tc.StrWeight;
      StrSpecial = tc.StrSpecial;
      StrSheet = tc.StrSheet;
      StrSyntax = tc.StrSyntax;
      TrailerLevel = tc.TrailerLevel;
      BankCol = tc.BankCol;
      MaxRows = tc.MaxRows;
      Transpose = tc.Transpose;
      IsFirstOverlay = tc.IsFirstOverlay;
      IsOverlay = tc.IsOverlay;
      IsFirstContinuation = tc.IsFirstContinuation;
      IsContinuation = tc.IsContinuation;
      // Formats, filter and arithmetic are carried as text because their object forms are not data
      // contracts in this class.
      if (tc.FsList != null)
        StrFormatsAsText = tc.FsList.ToString();
      if (tc.DtcFilter != null)
        StrFilterAsText = tc.DtcFilter.ToStringQDF();
      if (tc.TacArithmetic != null)
        StrArithAsText = tc.TacArithmetic.ToStringQTF();
    }

    /// <summary>
    /// Create fresh struct for Pasting
    /// </summary>
    public TableClassic GetTableClassicFromClip()
    {
      // The constructor applies the type's default row filter, which the copied TcfRows then
      // overwrites. The entry objects are left null, so they have to be resolved again after
      // pasting.
      TableClassic tc = new TableClassic(Tct);
	    // Other deatisl
      tc.TcfCols = TcfCols;
      tc.TcfRows = TcfRows;
      tc.StrName = StrName;
      tc.StrTitle = StrTitle;
      tc.StrFootnote = StrFootnote;
      tc.StrColName = StrColName;
      tc.StrColText = StrColText;
      tc.StrColHeaderText = StrColHeaderText;
      tc.StrRowName = StrRowName;
      tc.StrRowText = StrRowText;
      tc.StrFilterText = StrFilterText;
      tc.StrWeight = StrWeight;
      tc.StrSpecial = StrSpecial;
      tc.StrSheet = StrSheet;
      tc.StrSyntax = StrSyntax;
      tc.TrailerLevel = TrailerLevel;
      tc.BankCol = BankCol;
      tc.MaxRows = MaxRows;
      tc.Transpose = Transpose;
      tc.IsFirstOverlay = IsFirstOverlay;
      tc.IsOverlay = IsOverlay;
      tc.IsFirstContinuation = IsFirstContinuation;
      tc.IsContinuation = IsContinuation;
      return (tc);
    }
  }
}
