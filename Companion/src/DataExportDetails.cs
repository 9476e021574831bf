using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
  //*************************************************************************
  // classes for XML export of Lookout, Worklist or directories
  //*************************************************************************
  [Serializable()]
  public class DataExportDetails : object
  {
    // these are the main controlling data items (saved in an XML file so that exports can be repeated
    public ExportOverall eo;
    public ExportTypeEntryInfo etei;
    public ExportTypeHowInfo ethi;
    public EntryListExportCollection elec;
    public bool AddQuestionText;
    public bool useFilter;
    public bool UsingVerbatimFile;

    // The following are to allow refinement and repetition of an export without changing the format file
    public string strFilterSyntax;
    public string strFilterText;
    public string StrDataFile;
  }

  [Serializable()]
  public class EntryListExportCollection : List<EntryListExport>
  {
  }

  /// <summary>
  /// Only fields not marked XmlIgnore are saved, so after loading from XML the entry is null and
  /// includeEntry false until ExportCheckEntry relinks by strEntryName.
  /// </summary>
  [Serializable()]
  public class EntryListExport
  {
    // these are the main controlling data items (saved in an XML file so that exports can be repeated
    [XmlIgnore()]
    Entry entry;
    [XmlIgnore()]
    public bool includeEntry;

    public ExportTypeHowInfo ethi;
    public DataConstants dc;
    public int ColumnInData;
    public int ColumnOutStart;
    public int ColumnsNeeded;
    public int ColumnsToUse;
    public int DigitsNeeded;
    public int DecimalsNeeded;
    public string strEntryName;

    // *********************************************************************
    // constructors
    // *********************************************************************

    public EntryListExport()
    {
    }

    /// <summary>
    /// EntryNew must not be null because its Name is read at once; the column and digit counts all
    /// start at 1.
    /// </summary>
    public EntryListExport(DataConstants dcNew, // 20200827
      Entry EntryNew, int ColumnInDataNew, ExportTypeHowInfo ethiNew)
    {
      dc = dcNew;
      entry = EntryNew;
      strEntryName = entry.Name;

      ColumnInData = ColumnInDataNew;
      ethi = ethiNew;
      ColumnOutStart = 0;
      ColumnsNeeded = 1;
      ColumnsToUse = 1;
      DigitsNeeded = 1;
      DecimalsNeeded = 1;
      includeEntry = true;
    }

    // *********************************************************************
    // public functions
    // *********************************************************************
    [XmlIgnore()]
    public Entry GetEntry
    {
      get { return entry; }
    }

    public void ExportCheckEntry(ProjectDistinct pd, EntryDataInfoCollection edic) // 20200827
    {
      // The serial entry is made fresh rather than found by name, and ColumnInData keeps its
      // stored value.
      if (dc == DataConstants.DataSerial)
      {
        entry = pd.Pdp.MakeSerialEntry(); // create serial number entry
        includeEntry = true;
        return;
      }

      // look for matching entry - the structure hasn't been altered but the entries have!
      int iIndex = pd.Pdp.EntryFindEntryBase1(strEntryName);

      // The find gives a 1-based index, 0 or less for no match, so Entries and edic are both read
      // at iIndex - 1 and edic must follow the order of Entries.
      if (iIndex > 0)
      {
        // this entry is in the project
        entry = pd.Pdp.Entries[iIndex - 1];
        EntryDataInfo edi = edic[iIndex - 1];
        ColumnInData = edi.columnInData; // maybe recoded

        // A column of zero or less leaves includeEntry as it was.
        if (ColumnInData > 0) // 20210104
        {
          includeEntry = true;
        }
      }
      else
      {
        includeEntry = false; // no such entry
      }
    }
  }
}
