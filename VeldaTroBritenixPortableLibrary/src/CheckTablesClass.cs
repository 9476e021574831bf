/*
 * Checks the table definitions of a project against its entries and records every problem in an
 * EntryLog instead of stopping at the first one. CheckBuildTablesAll checks the global settings
 * first and then each table in list order, with each table's exceptions caught on their own.
 * CheckBuildTable links column, row and weight entries onto each table and compares it with
 * earlier tables of the same name. It parses format strings through CheckFormats and, for
 * arithmetic tables, runs CheckTableArithSyntax and then CheckTableArithRefs. Filters, format
 * lists and arithmetic collections carry a DefinitionStatus or FormatStatus that moves from
 * SyntaxOK to RefsOK to AllOK, or to Faulty.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace VeldaTro.Britenix.Portable.Library
{
  /// <summary>
  /// Stateless group of static check routines; all state lives in the passed project, table details
  /// and log objects, which the checks both read and update.
  /// </summary>
  public class CheckTablesClass
  {
    #region Tables
    // ==============================================
    public static void CheckBuildTablesAll(EntryLog ElLog, ProjectDetailsPortable PdpCheck, TablesDetailsClassic TdcCheck)
    {

      // Runs outside the try below, so an exception from the global check is not logged here but
      // goes to the caller.
      CheckBuildTablesGlobal(ElLog, PdpCheck, TdcCheck);

      try
      {
        // Tables are checked in list order; the overlay and CON checks in CheckBuildTable read
        // EntryCol and EntryRow of earlier tables, which those tables' own checks have just set.
        for (int i = 0; i < TdcCheck.TcList.Count; i++)
        {
          TableClassic TcCheck = TdcCheck.TcList[i];

          try
          {
            CheckBuildTable(ElLog, PdpCheck, TdcCheck, i, TcCheck);
          }
          catch (Exception ex)
          {
            string strLocation = TcCheck.StrName;
            // Faults carry the 1-based table position (i + 1) and the table name, and the loop
            // goes on with the next table.
            ElLog.AddFault(i + 1, strLocation, null, AllTexts.ERR_Entry_Syntax, ex);
          }
        }
      }
      catch (Exception exAll)
      {
        // Reached only for exceptions outside the per-table try, for example while reading the
        // list; the remaining tables are then not checked.
        ElLog.AddFault(null, AllTexts.ERR_Location_Check, exAll);
      }
    }
    // ==============================================
    public static void CheckBuildTablesGlobal(EntryLog ElLog, ProjectDetailsPortable PdpCheck, TablesDetailsClassic tdcCheck)
    {
      string strWhatToCheck = AllTexts.INF_Entry_Unknown;

      // ------------------------------------------------------
      string strWeightInfo = AllTexts.INF_Weight_Respondent;

      // Must be an integer or float entry.
      if (!string.IsNullOrWhiteSpace(tdcCheck.Tdcg.StrGlobalWeightName))
      {
        // The global weight name is optional; a blank name skips the lookup and leaves
        // EntryGlobalWeight untouched.
        Entry e = PdpCheck.Entries.GetEntry(tdcCheck.Tdcg.StrGlobalWeightName);
        if (e == null)
        {
          // Index 0 marks a fault that belongs to the global settings rather than to a numbered
          // table.
          ElLog.AddFault(0, tdcCheck.Tdcg.StrGlobalWeightName, strWeightInfo, AllTexts.ERR_Entry_Missing);
        }
        else if ((e.AnswerType == AnswerType.Integer) || (e.AnswerType == AnswerType.Float))
        {
          // The resolved entry is stored only for Integer or Float entries; on either fault
          // EntryGlobalWeight keeps whatever value it had before.
          tdcCheck.Tdcg.EntryGlobalWeight = e;
        }
        else
        {
          ElLog.AddFault(0, tdcCheck.Tdcg.StrGlobalWeightName, strWeightInfo, AllTexts.ERR_Entry_Type);
        }

      }
      // ------------------------------------------------------
      if (tdcCheck.Tdcg.DtcGlobalFilter != null)
      {
        try
        {
          // Same four-step order as for per-table filters: syntax, then references, then promotion
          // to AllOK, then tidy.
          strWhatToCheck = AllTexts.INF_Global_Filter;

          // --------------------------------------------------
          CheckFilterClass.CheckBuildFilterSyntax(ElLog, PdpCheck, strWhatToCheck, 0, tdcCheck.Tdcg.DtcGlobalFilter);

          // ------------------------------------------------
          CheckFilterClass.CheckBuildFilterRefs(ElLog, PdpCheck, strWhatToCheck, 0, tdcCheck.Tdcg.DtcGlobalFilter, null);

          // --------------------------------------------
          if (tdcCheck.Tdcg.DtcGlobalFilter.DefinitionStatus == DefStatus.RefsOK)
          {
            // Promotion happens only when the reference check left the status at RefsOK; any other
            // status is passed to the tidy step as it is.
            tdcCheck.Tdcg.DtcGlobalFilter.DefinitionStatus = DefStatus.AllOK;
          }

          // ------------------------------------------------
          CheckFilterClass.CheckBuildFilterTidy(ElLog, PdpCheck, strWhatToCheck, 0, tdcCheck.Tdcg.DtcGlobalFilter);
        }
        catch (Exception ex)
        {
          ElLog.AddFault(0, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex);
          // An exception at any step marks the whole global filter Faulty, whatever status the
          // earlier steps set.
          tdcCheck.Tdcg.DtcGlobalFilter.DefinitionStatus = DefStatus.Faulty;
        }
      }
      // ------------------------------------------------------
      if (tdcCheck.Tdcg.FsListGlobal != null)
      {
        try
        {
          strWhatToCheck = AllTexts.INF_Global_Formats;

          // --------------------------------------------------
          CheckFormats(ElLog, PdpCheck, strWhatToCheck, TableWhereFormat.TablesGlobal, 0, tdcCheck.Tdcg.FsListGlobal);
          // Sorted even when CheckFormats reported faults, because its return value is not tested
          // here.
          tdcCheck.Tdcg.FsListGlobal.Sort();
        }
        catch (Exception ex)
        {
          ElLog.AddFault(0, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex);
          // A thrown exception overrides whatever status CheckFormats had set.
          tdcCheck.Tdcg.FsListGlobal.FormatStatus = DefStatus.Faulty;
        }
      }
      // Each listed data file name is checked for existence on disk after being made absolute
      // relative to the project.
      if (tdcCheck.Tdcg.StrRelativeDataNames != null && tdcCheck.Tdcg.StrRelativeDataNames.Count > 0)
      {
        strWhatToCheck = AllTexts.INF_Global_Data;

        bool[] bSelected = new bool[tdcCheck.Tdcg.StrRelativeDataNames.Count];
        for (int n = 0; n < tdcCheck.Tdcg.StrRelativeDataNames.Count; n++)
        {
          string strDataFile = tdcCheck.Tdcg.StrRelativeDataNames[n];
          if ( strDataFile.EndsWith(AllTexts.CON_Data_FixedLen))
          {
            // A name ending in the fixed-length marker has that marker cut off before the path is
            // resolved; for a name of length L and a marker of length k, the first L - k
            // characters remain.
            strDataFile = strDataFile.Substring(0, strDataFile.Length - AllTexts.CON_Data_FixedLen.Length);
          }
          string strAbsDataFile = GeneralProject.SetRelativeToProject(PdpCheck, strDataFile);
          if (!File.Exists(strAbsDataFile))
          {
            bSelected[n] = true;
            // The absolute path is logged so the message shows where the file was looked for.
            ElLog.AddFault(0, strWhatToCheck, strAbsDataFile, AllTexts.ERR_File_NotExist);
          }
        }
      }
    }
    // ==============================================
    public static void CheckBuildTable(EntryLog ElLog, ProjectDetailsPortable PdpCheck, TablesDetailsClassic TdcCheck, int IndexTable, TableClassic tcCheck)
    {
      // Reassigned before each use, so every fault names the part of the table being checked.
      string strWhatToCheck;

      // ------------------------------------------------------
      string strPrefix = AllTexts.INF_Table_Table + "? ";


      // Set by the overlay search further down; it decides whether formats are checked with the
      // overlay rules.
      bool bOverlayTable = false;

      // The name and filter checks apply only to Standard and Grid tables; other types keep the
      // "Table? " prefix until later blocks set their own.
      if ((tcCheck.Tct == TableClassicType.Standard) || (tcCheck.Tct == TableClassicType.Grid))
      {
        strPrefix = AllTexts.INF_Table_Table + " " + tcCheck.StrName + " ";
        strWhatToCheck = strPrefix;

        if (string.IsNullOrWhiteSpace(tcCheck.StrName))
        {
          // A blank name is reported but checking continues, so one table can collect several
          // faults.
          ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Table_Name);
        }

        // ------------------------------------------------------
        if (tcCheck.DtcFilter != null)
        {
          try
          {
            // Same filter sequence as the global filter; faults are logged with entry index 0
            // inside the filter checks but with the table position in the catch below.
            strWhatToCheck = strPrefix + AllTexts.INF_Filter_Definition;

            // ----------------------------------------------------
            CheckFilterClass.CheckBuildFilterSyntax(ElLog, PdpCheck, strWhatToCheck, 0, tcCheck.DtcFilter);

            // --------------------------------------------------
            CheckFilterClass.CheckBuildFilterRefs(ElLog, PdpCheck, strWhatToCheck, 0, tcCheck.DtcFilter, null);

            // ----------------------------------------------
            if (tcCheck.DtcFilter.DefinitionStatus == DefStatus.RefsOK)
            {
              tcCheck.DtcFilter.DefinitionStatus = DefStatus.AllOK;
            }

            // --------------------------------------------------
            CheckFilterClass.CheckBuildFilterTidy(ElLog, PdpCheck, strWhatToCheck, 0, tcCheck.DtcFilter);
          }
          catch (Exception ex)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex);
            // An exception marks this table's filter Faulty, whatever status the earlier steps
            // set.
            tcCheck.DtcFilter.DefinitionStatus = DefStatus.Faulty;
          }
        }
      }
      // ======================================================
      // ------------------------------------------------------
      if ((tcCheck.Tct == TableClassicType.Standard) || tcCheck.IsNewGrid) 
      {
        if (!string.IsNullOrWhiteSpace(tcCheck.StrColName))
        {
          strWhatToCheck = strPrefix + AllTexts.INF_Table_Column;

          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrColName);
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Entry_Missing);
          }
          else if ((e.AnswerType == AnswerType.Single) || (e.AnswerType == AnswerType.Multi))
          {
            // EntryCol is assigned before the bank check, so a bank fault still leaves the column
            // entry linked.
            tcCheck.EntryCol = e;

            // BankCol above zero selects a response bank; the cast assumes a Single or Multi entry
            // is a QueVarEntry, and a failed cast throws to the per-table handler in
            // CheckBuildTablesAll.
            if (tcCheck.BankCol > 0)
            {
              QueVarEntry qe = (QueVarEntry)e;

              if ( qe.HasOnePlusResponses ) 
              {
                // BankCol may equal the response count but not exceed it: with 3 responses,
                // BankCol 3 passes and BankCol 4 is a fault.
                if ( tcCheck.BankCol > qe.ResponseList.Count )
                {
                  ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Bank_Faulty);
                }
              }
              else
              {
                ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Bank_Faulty);
              }

            }

          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Entry_Type);
          }
        }
        else
        {
          // Without a column there is nothing to bank on, so any stored bank number is cleared.
          tcCheck.BankCol = 0;  // Reset to none
        }
      }
      // ------------------------------------------------------
      if ((tcCheck.Tct == TableClassicType.Standard) || tcCheck.IsNewGrid)
      {
        // A row entry may be of any answer type except None and Verbatim.
        if (!string.IsNullOrWhiteSpace(tcCheck.StrRowName))
        {
          strWhatToCheck = strPrefix + AllTexts.INF_Table_Row;
          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrRowName);
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Missing);
          }
          else if ((e.AnswerType != AnswerType.None) && (e.AnswerType != AnswerType.Verbatim))
          {
            // This link can be replaced below when IsRowAValueOrText is also set.
            tcCheck.EntryRow = e;
          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Type);
          }
        }
      }
      // ------------------------------------------------------
      if (tcCheck.IsRowAValueOrText)
      {
        strWhatToCheck = strPrefix + AllTexts.INF_Table_Row;
        if (tcCheck.MaxRows < 0)
        {
          ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Rows_Faulty);
        }

        // ----------------------------------------------------
        if (string.IsNullOrWhiteSpace(tcCheck.StrRowName))
        {
          ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Rows_Faulty);
        }
        else
        {
          // --------------------------------------------------
          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrRowName);
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Missing);
          }
          else if (e.HasResponseAsValue || (e.AnswerType == AnswerType.Character))
          {
            tcCheck.EntryRow = e;
          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Type);
          }
        }
      }
      // ------------------------------------------------------
      if (tcCheck.IsOldGrid)
      {
        strWhatToCheck = strPrefix + AllTexts.INF_Table_Row;

        if (string.IsNullOrWhiteSpace(tcCheck.StrRowName))
        {
          ElLog.AddFault(IndexTable + 1, strWhatToCheck, "", AllTexts.ERR_Table_RowsNotSet);
        }
        else
        {
          // --------------------------------------------------
          string strGridEntryName = tcCheck.StrRowName;
          int intGridEntryNameLength = strGridEntryName.Length;
          int nMustHaveRsps = 0;

          foreach (Entry e in PdpCheck.Entries)
          {
            // Prefix matching ignores case under the current culture. With row name "Q5", "q5_1"
            // matches, while "Q5" itself (too short) and "Q5A" (wrong separator) do not.
            if (e.HasResponseFromList
            && e.Name.StartsWith(strGridEntryName, StringComparison.CurrentCultureIgnoreCase)
            && (e.Name.Length >= intGridEntryNameLength + 2))
            {
              if ((e.Name[intGridEntryNameLength] == '%') || (e.Name[intGridEntryNameLength] == '_'))
              {
                // Zero doubles as "no baseline yet", so a matching entry with zero responses
                // leaves the baseline unset and the next match sets it.
                if ( nMustHaveRsps == 0)
                {
                  nMustHaveRsps = e.NumberOfResponses();
                }
                else if ( nMustHaveRsps != e.NumberOfResponses())
                {
                  ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Type);
                  // Only the first mismatch is reported; the scan stops there.
                  break;
                }
              }
            }
          }
        }
      }
      // ------------------------------------------------------
      if ((tcCheck.Tct == TableClassicType.Standard) || (tcCheck.Tct == TableClassicType.Grid))
      {
        // IsWeighted is recomputed on every check: it becomes true when a global weight name is
        // set, even if that name failed to resolve, or when a valid table weight entry is found.
        tcCheck.IsWeighted = false;
        if (TdcCheck.Tdcg != null)
        {
          if (!string.IsNullOrWhiteSpace(TdcCheck.Tdcg.StrGlobalWeightName))
          {
            tcCheck.IsWeighted = true;
          }
        }
        if (!string.IsNullOrWhiteSpace(tcCheck.StrWeight))
        {
          strWhatToCheck = strPrefix + AllTexts.INF_Weight_Quantity;

          // Must be an integer or float entry.
          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrWeight);
          // The table weight is optional; a missing entry or a wrong type logs a fault and leaves
          // EntryWeight and the flag from the global step as they were.
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrWeight, AllTexts.ERR_Entry_Missing);
          }
          else if ((e.AnswerType == AnswerType.Integer) || (e.AnswerType == AnswerType.Float))
          {
            tcCheck.EntryWeight = e;
            tcCheck.IsWeighted = true;
          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrWeight, AllTexts.ERR_Entry_Type);
          }
        }
      }
      // ------------------------------------------------------
      if (tcCheck.Tct == TableClassicType.Standard)
      {
        strWhatToCheck = strPrefix;

        int nResponsesCol = 0;
        int nResponsesRow = 0;

        if (tcCheck.EntryCol != null)
        {
          nResponsesCol = tcCheck.EntryCol.NumberOfResponses();
        }

        if (tcCheck.EntryRow != null)
        {
          nResponsesRow = tcCheck.EntryRow.NumberOfResponses();
        }

        // ----------------------------------------------------
        bool bAbandonCompare = false;
        // Walks backwards from the previous table. For names [A, A, B, A], table 4 meets B first
        // and sets the abandon flag, so the earlier A is reported as a duplicate. Table 2 finds
        // table 1 next to it and becomes an overlay.
        for (int n = IndexTable - 1; n >= 0; n--)
        {
          TableClassic TdcPrevious = TdcCheck.TcList[n];
          if (!TdcPrevious.IsSyntaxOrSpecial)
          {
            // string.Compare with two arguments is culture-sensitive and case-sensitive, so names
            // that differ only in case count as different tables.
            if (string.Compare(TdcPrevious.StrName, tcCheck.StrName) == 0)
            {
              // Type mismatch is tested before the abandon flag, so a same-named table of another
              // type is reported as an overlay-type fault even across other tables.
              if (TdcPrevious.Tct != tcCheck.Tct)
              {
                ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Table_OverlayType);
                break;
              }

              if (bAbandonCompare)
              {
                ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Duplicate_Table);
                break;
              }

              int nResponsesColPrev = 0;
              int nResponsesRowPrev = 0;

              if (TdcPrevious.EntryCol != null)
              {
                nResponsesColPrev = TdcPrevious.EntryCol.NumberOfResponses();
              }
              if (TdcPrevious.EntryRow != null)
              {
                nResponsesRowPrev = TdcPrevious.EntryRow.NumberOfResponses();
              }

              // Missing entries count as zero responses on both sides, so two tables with no row
              // entry still match on rows.
              if ((nResponsesColPrev != nResponsesCol) || (nResponsesRowPrev != nResponsesRow))
              {
                ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Table_OverlaySize);
                break;
              }

              // The search does not stop on a match; it goes on comparing further earlier tables
              // of the same name until a different name or a fault ends it.
              bOverlayTable = true;

            }
            else
            {
              bAbandonCompare = true;
            }
          }
        }
      }
      // ------------------------------------------------------
      if ((tcCheck.Tct == TableClassicType.Standard) || (tcCheck.Tct == TableClassicType.Grid))
      {
        if (tcCheck.FsList != null)
        {
          strWhatToCheck = strPrefix;
          try
          {
            // Overlay tables are checked with OverlayTable, which rejects formats whose
            // AllowedOnOverlay is false.
            if (bOverlayTable)
            {
              CheckFormats(ElLog, PdpCheck, strWhatToCheck, TableWhereFormat.OverlayTable, 0, tcCheck.FsList);
            }
            else
            {
              CheckFormats(ElLog, PdpCheck, strWhatToCheck, TableWhereFormat.NormalTable, 0, tcCheck.FsList);
            }
            // Sorted even when CheckFormats reports faults.
            tcCheck.FsList.Sort();

          }
          catch (Exception ex)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Check_Fail, ex);
            tcCheck.FsList.FormatStatus = DefStatus.Faulty;
          }
        }
      }

      // Syntax tables only need non-empty syntax text, and blank text gives a warning rather than
      // a fault; the return skips the arithmetic and CON checks below.
      if (tcCheck.IsSyntax)
      {
        if (tcCheck.Tct == TableClassicType.SyntaxTables)
        {
          if (string.IsNullOrWhiteSpace(tcCheck.StrSyntax))
          {
            strWhatToCheck = AllTexts.INF_Syntax_Tables;
            ElLog.AddWarning(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Empty_Syntax);
          }
          return;
        }
        else if (tcCheck.Tct == TableClassicType.SyntaxManip)
        {
          if (string.IsNullOrWhiteSpace(tcCheck.StrSyntax))
          {
            strWhatToCheck = AllTexts.INF_Syntax_Manip;
            ElLog.AddWarning(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Empty_Syntax);
          }
          return;
        }
      }
      // ------------------------------------------------------
      if (tcCheck.IsArithmetic)
      {
        // Arithmetic tables rebuild the prefix with their name, because the Standard/Grid block
        // above did not run for them.
        strPrefix = AllTexts.INF_Table_Table + " " + tcCheck.StrName + " ";
        strWhatToCheck = strPrefix;

        if (string.IsNullOrWhiteSpace(tcCheck.StrName))
        {
          ElLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Table_Name);
        }

        strWhatToCheck = strPrefix + AllTexts.INF_Table_Arithmetic;

        // The syntax check fills TacArithmetic, and the reference check reads its tokens and
        // status, so these two calls must stay in this order.
        CheckTableArithSyntax(ElLog, PdpCheck, strWhatToCheck, IndexTable, tcCheck.TacArithmetic);
        int nColsArith;
        int nRowsArith;
        // nColsArith and nRowsArith hold the response counts shared by the referenced tables, or 0
        // when the reference check stops before finding one.
        CheckTableArithRefs(ElLog, PdpCheck, TdcCheck, strWhatToCheck, IndexTable, tcCheck.TacArithmetic, out nColsArith, out nRowsArith);

        // --------------------------------------------------
        if (!string.IsNullOrWhiteSpace(tcCheck.StrColName))
        {
          strWhatToCheck = strPrefix + AllTexts.INF_Table_Column;

          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrColName);
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Entry_Missing);
          }
          else if (e.HasResponseFromList)
          {
            // The column entry must have exactly as many responses as the referenced tables have
            // columns; with referenced tables of 4 columns, an entry of 5 responses is a
            // ResponseCount fault.
            if (e.NumberOfResponses() == nColsArith)
            {
              tcCheck.EntryCol = e;
            }
            else
            {
              ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Entry_ResponseCount);
            }
          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrColName, AllTexts.ERR_Entry_Type);
          }

        }
        else
        {
          // Leaving the column unset is allowed only when the referenced tables have no columns.
          if (nColsArith > 0)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, "", AllTexts.ERR_Table_ColsNotSet);
          }
        }

        // --------------------------------------------------
        if (!string.IsNullOrWhiteSpace(tcCheck.StrRowName))
        {
          strWhatToCheck = strPrefix + AllTexts.INF_Table_Row;

          Entry e = PdpCheck.Entries.GetEntry(tcCheck.StrRowName);
          if (e == null)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Missing);
          }
          else if (e.HasResponseFromList)
          {
            // The row entry is matched against the referenced tables' row count in the same way.
            if (e.NumberOfResponses() == nRowsArith)
            {
              tcCheck.EntryRow = e;
            }
            else
            {
              ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_ResponseCount);
            }
          }
          else
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, tcCheck.StrRowName, AllTexts.ERR_Entry_Type);
          }

        }
        else
        {
          // Leaving the row unset is allowed only when the referenced tables have no rows.
          if (nRowsArith > 0)
          {
            ElLog.AddFault(IndexTable + 1, strWhatToCheck, "", AllTexts.ERR_Table_RowsNotSet);
          }
        }

      }

      // ----------------------------------------------------
      if ((tcCheck.Tct == TableClassicType.Standard) || (tcCheck.Tct == TableClassicType.Arithmetic))
      {
        // For Standard and Arithmetic tables, a true CON format requires the same column count as
        // the nearest earlier table that is not syntax or special.
        strWhatToCheck = AllTexts.INF_Table_Table + " " + tcCheck.StrName;

        if (tcCheck.FsList != null)
        {
          // Must be an Boolean format.
          FormatSettingBoolean fsb = tcCheck.FsList.GetFormatLogical("CON");
          // Without a CON setting in the parsed list, or with CON false, the column count is not
          // compared.
          if (fsb != null)
          {
            if (fsb.ValueBool)
            {
              // Check that the table column count == Consolidated (CON1) table column count. 
              int nResponsesCol = 0;

              if (tcCheck.EntryCol != null)
              {
                nResponsesCol = tcCheck.EntryCol.NumberOfResponses();
              }

              // Move up list of tables looking for the first table with stuff in it.
              int nResponsesCon = -1;
              // -1 means no earlier table was found, which cannot match a count of zero or more,
              // so CON on the first real table is reported.
              if (IndexTable > 0)
              {
                for (int n = IndexTable - 1; n >= 0; n--)
                {
                  TableClassic TdcPrevious = TdcCheck.TcList[n];
                  if (!TdcPrevious.IsSyntaxOrSpecial)
                  {
                    // ------------------------------------
                    nResponsesCon = 0;
                    // An earlier table without a column entry counts as zero columns; only the
                    // nearest such table is used either way.
                    if (TdcPrevious.EntryCol == null)
                    {
                      break;
                    }
                    else
                    {
                      nResponsesCon = TdcPrevious.EntryCol.NumberOfResponses();
                      break;
                    }
                  }
                }
              }

              if (nResponsesCol != nResponsesCon)
              {
                // The details give the earlier table's count first and this table's count second,
                // for example 5 then 4.
                string strDetails = AllTexts.INF_Table_Columns + " " + nResponsesCon.ToString() + "   " + nResponsesCol.ToString();
                ElLog.AddFault(IndexTable + 1, strWhatToCheck, strDetails, AllTexts.ERR_Table_ConCols);
              }
            }

          }
        }
      }

    }

    #endregion
    // ==============================================
    public static FormatSettingList GetProjectFormats(ProjectDetailsPortable Pdp)
    {
      // Builds a format list from the project's global format text, using a fresh log that is then
      // dropped, so parse faults reach the caller only through the list's FormatStatus.
      FormatSettingList fsList = new FormatSettingList(Pdp.StrGlobalFormats);

      EntryLog ElLog = new EntryLog(AllTexts.INF_Formats_Default, null);
      CheckFormats(ElLog, Pdp, AllTexts.INF_Formats_Default, TableWhereFormat.TablesGlobal, 0, fsList);

      return fsList;
    }
    // ==============================================
    public static bool CheckFormats(EntryLog ElLog, ProjectDetailsPortable PdpCheck, string StrWhatToCheck, TableWhereFormat Twf, int IndexEntryBase1, FormatSettingList FsList)
    {
      // A list already at AllOK is not parsed again; any other status leads to clearing and
      // rebuilding it from StrFormatSyntax.
      if (FsList.FormatStatus == DefStatus.AllOK)
      {
        return true;
      }

      bool bOK = true;
      // Marked Faulty while parsing, so an exception that escapes this method leaves the list
      // marked Faulty.
      FsList.FormatStatus = DefStatus.Faulty;
      FsList.Clear();

      // Blank format text is valid and gives an empty list.
      if (string.IsNullOrWhiteSpace(FsList.StrFormatSyntax))
      {
        FsList.FormatStatus = DefStatus.AllOK;
        return true;
      }

      // ------------------------------------------------------
      Regex RegexGetFormats = RegexStore.regexGetFormats;

      MatchCollection allMatches = RegexGetFormats.Matches(FsList.StrFormatSyntax);

      // Removing every match leaves only the text the format pattern could not recognise, which is
      // logged in one fault.
      string strCheckRest = RegexGetFormats.Replace(FsList.StrFormatSyntax, "");
      if (strCheckRest.Length > 0)
      {
        ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, strCheckRest, AllTexts.ERR_Format_Syntax);
        FsList.FormatStatus = DefStatus.Faulty;
      }

      foreach (Match m in allMatches)
      {
        // Matches with an empty format group are handled by the else branch below.
        if (m.Result("${format}") != "")
        {
          bool bExtraInfo = false;

          string strFormat = m.Result("${format}");
          try
          {
            // TrimEnd removes every trailing slash, not just one.
            if (strFormat.EndsWith("/"))
            {
              strFormat = strFormat.TrimEnd('/');
            }

            bool bInvert = false;
            // A leading N or n inverts the format and is stripped before the code is read; on an
            // empty string the index access throws and the catch below logs it.
            if ((strFormat[0] == 'N') || (strFormat[0] == 'n'))
            {
              bInvert = true;
              strFormat = strFormat.Substring(1);
            }

            string strCode = strFormat;
            string strNumberChar = "";
            if (strFormat.Length >= 3)
            {
              // The first three characters, upper-cased, form the code and the rest is its
              // argument: "nSIG2/" becomes inverted, code "SIG", argument "2". Text shorter than
              // three characters is used whole as the code with no argument.
              strCode = strFormat.Substring(0, 3).ToUpper();
              strNumberChar = strFormat.Substring(3);
            }
            strCode = strCode.ToUpper();

            int nFormatIndex;
            // DictFormats maps a code to its index in FiArray; an unknown code ends as a syntax
            // fault through bExtraInfo.
            if (PdpCheck.DictFormats.TryGetValue(strCode, out nFormatIndex))
            {
              // -------------------------------
              FormatInfo fiBase = PdpCheck.FiArray[nFormatIndex];
              if (fiBase.NotValidFormat || fiBase.CLOnlyFormat)
              {
                bOK = false;
                ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, strFormat, AllTexts.ERR_Format_NotHere);
                // continue skips the bExtraInfo step, so such a format gets only this one fault
                // and is not added to the list.
                continue;
              }

              if (Twf == TableWhereFormat.OverlayTable)
              {
                if (!fiBase.AllowedOnOverlay)
                {
                  bOK = false;
                  ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, strFormat, AllTexts.ERR_Format_NotOverlay);
                  continue;
                }
              }

              // -------------------------------
              if ((fiBase is FormatInfoBoolean))
              {
                FormatInfoBoolean fiBool = (FormatInfoBoolean)fiBase;

                // -----------------------------
                bool bBool = !bInvert;

                if (!string.IsNullOrWhiteSpace(strNumberChar))
                {
                  // "0" gives false with or without N; "1" gives true only without N. Any other
                  // argument, including "NCON1", takes the format's default ValueBool and is
                  // reported as a syntax fault.
                  if (strNumberChar.Equals("0", StringComparison.Ordinal))
                  {
                    bBool = false;
                  }
                  else if (!bInvert && strNumberChar.Equals("1", StringComparison.Ordinal))
                  {
                    bBool = true;
                  }
                  else
                  {
                    bBool = fiBool.ValueBool;
                    bExtraInfo = true;
                  }
                }

                // -----------------------------
                FormatSettingBoolean fsb = new FormatSettingBoolean(nFormatIndex, strCode, bBool);
                fsb.StrDescription = fiBase.StrDescription;

                FsList.Add(fsb);
              }
              else if ((fiBase is FormatInfoNumeric))
              {
                FormatInfoNumeric fiNum = (FormatInfoNumeric)fiBase;

                // -----------------------------
                long lCheckRaw = 0;

                // Without an argument, only the six listed codes act as switches (1, or 0 with N);
                // any other numeric code needs a number, so it is reported and keeps the value 0.
                if (string.IsNullOrWhiteSpace(strNumberChar))
                {
                  if ((fiBase.StrName == "ANR") || (fiBase.StrName == "ANC") || (fiBase.StrName == "CHI") || (fiBase.StrName == "RNK") || (fiBase.StrName == "SIG") || (fiBase.StrName == "TTT"))
                  {
                    if (bInvert)
                    {
                      lCheckRaw = 0;
                    }
                    else
                    {
                      lCheckRaw = 1;
                    }
                  }
                  else
                  {
                    bExtraInfo = true;
                  }
                }
                else if (strNumberChar == "U")
                {
                  // "U" is stored as long.MinValue, which the range check below skips; only IFF
                  // and IFB accept it without a fault.
                  lCheckRaw = long.MinValue;
                  if ((fiBase.StrName != "IFF") && (fiBase.StrName != "IFB"))
                  {
                    bExtraInfo = true;
                  }
                }
                else
                {
                  // An argument that does not parse as a long is reported and replaced by the
                  // format's default ValueLong; N has no effect on a number argument.
                  if (!long.TryParse(strNumberChar, out lCheckRaw))
                  {
                    bExtraInfo = true;
                    lCheckRaw = fiNum.ValueLong;
                  }
                }

                // ---------------------
                if (Twf == TableWhereFormat.TablesGlobal)
                {
                  // SPN and STN are not accepted in the global format list.
                  if ((fiBase.StrName == "SPN") || (fiBase.StrName == "STN"))
                  {
                    bExtraInfo = true;
                  }
                }

                // SIG allows up to 8 from drill-down and up to 6 elsewhere; "SIG7" on a table is
                // reported, but the setting with 7 is still added below.
                if (fiBase.StrName == "SIG")
                {
                  if (Twf == TableWhereFormat.FromDrillDown)
                  {
                    if (lCheckRaw > 8)
                    {
                      bExtraInfo = true;
                    }
                  }
                  else if (lCheckRaw > 6)
                  {
                    bExtraInfo = true;
                  }
                }

                if (fiBase.StrName == "SHG")
                {
                  // SHG values 4 to 10 inclusive are reported; 3 and below or 11 and above pass
                  // this test but still face the Min/Max check.
                  if ((lCheckRaw > 3) && (lCheckRaw < 11))
                  {
                    bExtraInfo = true;
                  }
                }

                // TTV allows up to 4 from drill-down and up to 3 elsewhere.
                if (fiBase.StrName == "TTV")
                {
                  if (Twf == TableWhereFormat.FromDrillDown)
                  {
                    if (lCheckRaw > 4)
                    {
                      bExtraInfo = true;
                    }
                  }
                  else if (lCheckRaw > 3.0)
                  {
                    bExtraInfo = true;
                  }
                }

                // ---------------------
                if (lCheckRaw != long.MinValue)
                {
                  // The Min and Max of the format info bound every value except the "U" sentinel.
                  if (lCheckRaw < fiNum.Min)
                  {
                    bExtraInfo = true;
                  }
                  else if (lCheckRaw > fiNum.Max)
                  {
                    bExtraInfo = true;
                  }
                }

                // -----------------------------
                FormatSettingNumeric fsNum = new FormatSettingNumeric(nFormatIndex, strCode, lCheckRaw);
                fsNum.StrDescription = fiBase.StrDescription;

                FsList.Add(fsNum);
              }
              else if ((fiBase is FormatInfoCharacter))
              {
                FormatInfoCharacter fiChar = (FormatInfoCharacter)fiBase;

                // -----------------------------
                Char cCheckRaw = fiChar.ValueChar;
                if (bInvert)
                {
                  bExtraInfo = true;
                }
                // The argument must be exactly a quote, one character and a quote, as in "'x'",
                // which gives 'x'; an inverted character format is always reported.
                if (strNumberChar.Length > 3)
                {
                  bExtraInfo = true;
                }
                // An argument shorter than three characters throws on this indexing, so the catch
                // logs it and no character setting is added.
                if ((strNumberChar[0] != '\'') || (strNumberChar[2] != '\''))
                {
                  bExtraInfo = true;
                }
                else
                {
                  cCheckRaw = strNumberChar[1];
                }

                // On a fault the format's default ValueChar is used, and the setting is still
                // added.
                FormatSettingCharacter fsChar = new FormatSettingCharacter(nFormatIndex, strCode, cCheckRaw);
                fsChar.StrDescription = fiBase.StrDescription;

                FsList.Add(fsChar);
              }
              else
              {
                bExtraInfo = true;
              }
            }
            else
            {
              bExtraInfo = true;
            }
          }
          catch (Exception ex)
          {
            // -------------------------------
            ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, "", AllTexts.ERR_Location_Check, ex);
            // An exception leads to two log entries: the location fault with the exception and
            // then the syntax fault for the format text.
            bExtraInfo = true;
          }

          // Any problem found while parsing one format clears bOK, which decides the final status
          // of the whole list.
          if (bExtraInfo)
          {
            bOK = false;
            ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, strFormat, AllTexts.ERR_Format_Syntax);
          }
        }
        else if (!string.IsNullOrWhiteSpace(m.Value))
        {
          // ---------------------------------
          ElLog.AddFault(IndexEntryBase1, StrWhatToCheck, m.Value, AllTexts.ERR_Format_Syntax);
          FsList.FormatStatus = DefStatus.Faulty;
        }
      }

      // AllOK is set only when no format raised a fault through bOK.
      if (bOK)
      {
        FsList.FormatStatus = DefStatus.AllOK;
      }

      return bOK;
    }
    #region TableColumn
    // ==============================================
    public static bool CheckTableArithSyntax(
            EntryLog elLog,
            ProjectDetailsPortable PdpCheck,
            string strWhatToCheck,
            int IndexTable,
            TableArithCollection TacToCheck)
    {
      // The collection is cleared first, so each check rebuilds the token list from
      // DefinitionArithSyntax.
      TacToCheck.Clear();

      // Blank arithmetic syntax returns true without changing DefinitionStatus.
      if ((TacToCheck.DefinitionArithSyntax == null) || (TacToCheck.DefinitionArithSyntax.Trim().Length == 0))
      {
        return true;
      }

      // The text returned by StripExceptQuoted is what gets matched and what appears in the fault
      // messages.
      string strToCheck = CheckDefinitionsClass.StripExceptQuoted(TacToCheck.DefinitionArithSyntax);

      try
      {
        Regex RegexTableArith = RegexStore.regexTableArith;
        MatchCollection allMatches = RegexTableArith.Matches(strToCheck);

        // Any text the arithmetic pattern cannot match is logged once and ends the check at once.
        string strCheckRest = RegexTableArith.Replace(strToCheck, "");
        if (strCheckRest.Length > 0)
        {
          elLog.AddFault(IndexTable + 1, strWhatToCheck, strCheckRest, AllTexts.ERR_Arith_Syntax);
          TacToCheck.DefinitionStatus = DefStatus.Faulty;
          return false;
        }

        foreach (Match m in allMatches)
        {
          TableArithTypes ttype = TableArithTypes.Unknown;
          if (!m.Success || (m.Value == ""))
          {
            elLog.AddFault(IndexTable + 1, strWhatToCheck, strToCheck, AllTexts.ERR_Arith_Syntax);
            TacToCheck.DefinitionStatus = DefStatus.Faulty;
          }
          else
          {
            // -------------------------------------------
            if (m.Result("${control}") != "")
            {
              string control = m.Result("${control}");
              // Only +, -, * and / are turned into operator tokens; any other control text marks
              // the collection Faulty and returns without a log entry.
              if (control == "+")
              {
                ttype = TableArithTypes.ControlPlus;
              }
              else if (control == "-")
              {
                ttype = TableArithTypes.ControlMinus;
              }
              else if (control == "*")
              {
                ttype = TableArithTypes.ControlTimes;
              }
              else if (control == "/")
              {
                ttype = TableArithTypes.ControlDivide;
              }

              if (ttype != TableArithTypes.Unknown)
              {
                TableArith ta = new TableArith(ttype);
                TacToCheck.Add(ta);
              }
              else
              {
                TacToCheck.DefinitionStatus = DefStatus.Faulty;
                return false;
              }
            }
            // -------------------------------------------
            else if (m.Result("${table}") != "")
            {
              string tablename = m.Result("${table}");

              // Quotes, brackets and spaces are trimmed from both ends, so "['T1']" gives "T1"; a
              // name left empty marks the collection Faulty without a log entry.
              tablename = tablename.Trim(new char[] { '\'', '[', ']', ' ' });
              if (tablename.Length == 0)
              {
                TacToCheck.DefinitionStatus = DefStatus.Faulty;
                return false;
              }

              // ------------------------------------------
              TableArithTable ta = new TableArithTable(tablename);
              TacToCheck.Add(ta);
            }
            // -------------------------------------------
            else if (m.Result("${constant}") != "")
            {
              string constant = m.Result("${constant}");

              double dConstant;
              // Constants are parsed with the current culture's number format, so the decimal
              // separator follows the user's settings; a bad constant is logged, but tokenising
              // goes on.
              if (!double.TryParse(constant, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out dConstant))
              {
                elLog.AddFault(IndexTable + 1, strWhatToCheck, constant, AllTexts.ERR_Arith_Number);
                TacToCheck.DefinitionStatus = DefStatus.Faulty;
              }
              else
              {
                // -------------------------------------
                TableArith ta = new TableArithConstant(dConstant);
                TacToCheck.Add(ta);
              }
            }
            else
            {
              elLog.AddFault(IndexTable + 1, strWhatToCheck, strToCheck, AllTexts.ERR_Arith_Syntax);
              TacToCheck.DefinitionStatus = DefStatus.Faulty;
            }
          }
        }

        // Check we have valid sequence of arithmetic operations.
        TableArithTypes Opt = TableArithTypes.Unknown;
        // The tokens must alternate between values and operators, starting with a value: "T1 + T2
        // * 2" passes, "+ T1" fails on the first token and "T1 T2" fails on the second.
        foreach (TableArith ta in TacToCheck)
        {
          switch (ta.ArithType)
          {
            // A token of any other arithmetic type, such as Unknown, is a syntax fault.
            default:
              elLog.AddFault(IndexTable + 1, strWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_Syntax);
              TacToCheck.DefinitionStatus = DefStatus.Faulty;
              return false;

            case TableArithTypes.ControlPlus:
            case TableArithTypes.ControlMinus:
            case TableArithTypes.ControlTimes:
            case TableArithTypes.ControlDivide:
              {
                switch (Opt)
                {
                  // An operator is rejected at the start (Opt still Unknown) or right after
                  // another operator.
                  case TableArithTypes.Unknown:
                  case TableArithTypes.ControlPlus:
                  case TableArithTypes.ControlMinus:
                  case TableArithTypes.ControlTimes:
                  case TableArithTypes.ControlDivide:
                    elLog.AddFault(IndexTable + 1, strWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_Operator);
                    TacToCheck.DefinitionStatus = DefStatus.Faulty;
                    return false;
                }
              }
              break;

            case TableArithTypes.ValueTable:
            case TableArithTypes.ValueConstant:
              {
                // A table or constant directly after another value means an operator is missing.
                if ((Opt == TableArithTypes.ValueTable) || (Opt == TableArithTypes.ValueConstant))
                {
                  elLog.AddFault(IndexTable + 1, strWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_Operator);
                  TacToCheck.DefinitionStatus = DefStatus.Faulty;
                  return false;
                }
              }
              break;
          }

          Opt = ta.ArithType;
        }

        // The sequence must not end with an operator, so "T1 +" is reported here after the loop.
        switch (Opt)
        {
          case TableArithTypes.ControlPlus:
          case TableArithTypes.ControlMinus:
          case TableArithTypes.ControlTimes:
          case TableArithTypes.ControlDivide:
            elLog.AddFault(IndexTable + 1, strWhatToCheck, TacToCheck.ToString(), AllTexts.ERR_Arith_Operator);
            TacToCheck.DefinitionStatus = DefStatus.Faulty;
            return false;
        }
      }
      catch (Exception ex)
      {
        // Any exception while matching or building tokens marks the collection Faulty and returns
        // false.
        elLog.AddFault(IndexTable + 1, strWhatToCheck, null, AllTexts.ERR_Arith_Syntax, ex);
        TacToCheck.DefinitionStatus = DefStatus.Faulty;
        return false;
      }

      // SyntaxOK is what CheckTableArithRefs needs before it will look at the referenced tables.
      TacToCheck.DefinitionStatus = DefStatus.SyntaxOK;

      return true;
    }
    // ==============================================
    // Ensure all the tables referenced in the arithmetic table exist.
    public static bool CheckTableArithRefs(EntryLog ElLog, ProjectDetailsPortable PdpCheck, TablesDetailsClassic TdcCheck, string StrWhatToCheck, int IndexTable, TableArithCollection TacToCheck, 
      out int cols, out int rows)
    {
      // Both out values start at 0, which is what the caller compares its entries against when no
      // table reference resolves.
      cols = 0;
      rows = 0;

      // Any status ordered below SyntaxOK means the syntax step did not succeed, so references are
      // not checked.
      if (TacToCheck.DefinitionStatus < DefStatus.SyntaxOK)
      {
        TacToCheck.DefinitionStatus = DefStatus.Faulty;
        return false;
      }

      bool bSet = false;
      // Starts at RefsOK and is lowered to Faulty by any bad reference, while checking goes on so
      // every bad reference is logged.
      TacToCheck.DefinitionStatus = DefStatus.RefsOK;
      foreach (TableArith ta in TacToCheck)
      {
        if (ta is TableArithTable)
        {
          TableArithTable tt = (TableArithTable)ta;
          TableClassic tcRef = TdcCheck.GetTable(tt.TableName);
          if (tcRef == null)
          {
            // GetTable gave no table for this name.
            ElLog.AddFault(IndexTable + 1, StrWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_Missing);
            TacToCheck.DefinitionStatus = DefStatus.Faulty;
          }
          else if (tcRef.IsRowAValueOrText)
          {
            // Tables whose rows are values or text cannot be used in arithmetic.
            ElLog.AddFault(IndexTable + 1, StrWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_Reference);
            TacToCheck.DefinitionStatus = DefStatus.Faulty;
          }
          else
          {
            int nResponsesRow = 0;
            int nResponsesCol = 0;
            // Missing column or row entries count as zero responses.
            if (tcRef.EntryCol != null)
            {
              nResponsesCol = tcRef.EntryCol.NumberOfResponses();
            }
            if (tcRef.EntryRow != null)
            {
              nResponsesRow = tcRef.EntryRow.NumberOfResponses();
            }

            // The first valid referenced table sets the shape; each later one must match it. With
            // T1 and T2 at 4 columns and 3 rows, a T3 with 5 columns is a TableSize fault. cols
            // and rows keep the first table's shape even then.
            if (!bSet)
            {
              cols = nResponsesCol;
              rows = nResponsesRow;
              bSet = true;
            }
            else if ((cols != nResponsesCol) || (rows != nResponsesRow))
            {
              ElLog.AddFault(IndexTable + 1, StrWhatToCheck, ta.ToString(), AllTexts.ERR_Arith_TableSize);
              TacToCheck.DefinitionStatus = DefStatus.Faulty;
            }
          }
        }
      }

      // An expression with no valid table reference, such as constants only, is rejected.
      if (!bSet)
      {
        ElLog.AddFault(IndexTable + 1, StrWhatToCheck, "", AllTexts.ERR_ArithTableNone);
        TacToCheck.DefinitionStatus = DefStatus.Faulty;
        return false;
      }


      // AllOK and true only when no reference set the status to Faulty.
      if (TacToCheck.DefinitionStatus == DefStatus.RefsOK)
      {
        TacToCheck.DefinitionStatus = DefStatus.AllOK;
        return true;
      }

      return false;
    }
    #endregion
    #region GridColumn
    // ==============================================
    public static bool IsNewGridName(string strCheck)
    {
      // True for either new-grid prefix; a null name throws on ToUpper.
      return IsNewGridNameElement(strCheck) || IsNewGridNameText(strCheck);
    }
    // ==============================================
    public static bool IsNewGridNameElement(string strCheck)
    {
      // ToUpper uses the current culture, so the prefix test is case-insensitive under that
      // culture's rules.
      return (strCheck.ToUpper().StartsWith("VGRIDE_"));
    }
    // ==============================================
    public static bool IsNewGridNameText(string strCheck)
    {
      return (strCheck.ToUpper().StartsWith("VGRIDT_"));
    }
    // ==============================================
    public static bool GetNewGridEntries(ProjectDetailsPortable Pdp, string strCheck, out Entry entryGridCol, out Entry entryGridRow)
    {
      // Assumes strCheck starts with "VGRIDE_" (case-insensitive).
      string strGridCheck = strCheck.Substring(7);

      // Both prefixes are seven characters long, so Substring(7) also works for a "VGRIDT_" name:
      // "vgridt_Q1" gives "VGRIDE_Q1" and "VGRIDT_Q1". A name shorter than seven characters
      // throws.
      string strGridCol = "VGRIDE_" + strGridCheck;
      string strGridRow = "VGRIDT_" + strGridCheck;

      // Both out values are assigned before any test, so the caller gets the found entries even
      // when the method returns false.
      entryGridCol = Pdp.FindEntry(strGridCol);
      entryGridRow = Pdp.FindEntry(strGridRow);
      if ((entryGridCol == null) || (entryGridRow == null))
      {
        return false;
      }

      // The column part must answer from a response list.
      if (!entryGridCol.HasResponseFromList)
      {
        return false;
      }

      // The row part may answer from a list or as a value, or be a Character entry; any other row
      // entry rejects the pair.
      if ((!entryGridRow.HasResponseFromList) && (!entryGridRow.HasResponseAsValue) && (entryGridRow.AnswerType != AnswerType.Character))
      {
        return false;
      }

      return true;
    }
    #endregion


  }
}
