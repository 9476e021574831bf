/*
 * Holds the base filters applied to a block as a list of BaseFilter items, plus optional trimmed
 * text. BaseFilterCollection deep-copies the list, can drop the Responses and NotResponses
 * filters, renders the filters as one space-separated line, and tidies duplicate names before
 * sorting. Each BaseFilter sorts by its LastBase1 value and then by the numeric value of its
 * filter type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library
{
  [DataContract()]
  [XmlSerializerFormat()]
  public class FiltersAppliedBlock
  {
    [XmlArray("BaseFilters"), XmlArrayItem("BaseFilter")]
    public BaseFilterCollection BaseList
    {
      get { return bfc; }
      set { bfc = value; }
    }

    [XmlElement("Text")]
    public string BaseText
    {
      get
      {
        return this.sBaseText;
      }
      set
      {
        // Trims the text; a blank or whitespace-only value is stored as null, so the element is
        // left out.
        if (!string.IsNullOrWhiteSpace(value))
          this.sBaseText = value.Trim();
        else
          this.sBaseText = null;
      }
    }

    private string sBaseText;

    private BaseFilterCollection bfc;

    // Constructor
    public FiltersAppliedBlock()
    {
      bfc = new BaseFilterCollection();
    }

    // Clone -------------

    public FiltersAppliedBlock Clone()
    {
      FiltersAppliedBlock fabx = (FiltersAppliedBlock)this.MemberwiseClone();
      // MemberwiseClone copies only the list reference, so the list is replaced with a deep copy
      // to keep the clone's filters independent.
      fabx.bfc = this.bfc.Clone();
      return fabx;
    }

    // Clone all bar Responses ---
    public FiltersAppliedBlock CloneExcludeResponseFilters()
    {
      FiltersAppliedBlock fabx = (FiltersAppliedBlock)this.MemberwiseClone();
      fabx.bfc = this.bfc.CloneExcludeResponseFilters();

      // Null is passed on when only response filters existed, so callers get null instead of a
      // block with no filters.
      if (fabx.bfc == null)
        return null;

      return fabx;
    }

    public void AddBase(BaseFilter bfNew)
    {
      bfc.Add(bfNew);
    }

    public int BaseCount
    {
      get
      {
        // BaseList can be set to null, hence the guard.
        if (this.bfc != null)
          return bfc.Count;
        return 0;
      }
    }

    public override string ToString()
    {
      return this.bfc.ToString();
    }

  } // End Of FiltersAppliedBlock

  [DataContract()]
  [XmlSerializerFormat()]
  public class BaseFilterCollection : List<BaseFilter>
  {
    // Clone -------------

    public BaseFilterCollection Clone()
    {
      BaseFilterCollection bfcOut = new BaseFilterCollection();
      foreach (BaseFilter bx in this)
        bfcOut.Add(bx.Clone());
      return bfcOut;
    }

    // Clone all bar Responses ---
    public BaseFilterCollection CloneExcludeResponseFilters()
    {
      BaseFilterCollection bfcOut = new BaseFilterCollection();
      foreach (BaseFilter bx in this)
      {
        // Keeps WholeEntry, NotWholeEntry, OneResponse and any other type that is not a response
        // filter.
        if (bx.FilterType != FilterTypes.Responses && bx.FilterType != FilterTypes.NotResponses)
          bfcOut.Add(bx.Clone());
      }

      // An empty result becomes null, so a collection holding only response filters, or nothing at
      // all, yields null.
      if (bfcOut.Count == 0)
        return null;

      return bfcOut;
    }
    
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder() ;
      foreach (BaseFilter bx in this)
      {
        sb.Append(bx.ToString());
        sb.Append(' ');
      }
      // Items are joined by single spaces and the trailing one is trimmed, e.g. a WholeEntry "A"
      // and a Responses "B" give "A {B}".
      return sb.ToString().Trim();
    }

    /// <summary>
    /// Removes any entry whose name matches a later entry, ignoring case under the current culture.
    /// The earlier entry is always the one removed and the later one is kept. When allowBoth is
    /// true, two entries with the same name but different filter types are both kept.
    /// </summary>
    public void BasesTidy(bool allowBoth)
    {
      // Any exception ends the tidy silently and leaves the list as it stood, possibly unsorted.
      try
      {
        bool bRedo;
        // Indexes shift after each removal, so the scan restarts from the start and repeats until
        // a full pass removes nothing. For example "a","A","b" with allowBoth false removes index
        // 0, leaving "A","b", and the next pass removes nothing.
        do
        {
          bRedo = false;
          if (this.Count > 1)
          {
            for (int i = 0; i < this.Count; i++)
            {
              BaseFilter bfi = this[i];
              for (int j = i + 1; j < this.Count; j++)
              {
                BaseFilter bfj = this[j];
                if (string.Compare(bfi.BaseName, bfj.BaseName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                  if (allowBoth)
                  {
                    if (bfi.FilterType != bfj.FilterType)
                      continue;
                    bRedo = true;
                    break;
                  }

                  bRedo = true;
                  break;
                }
              }
              if (bRedo)
              {
                RemoveAt(i);
                break;
              }
            }
          }
        }
        while (bRedo);

        // The sort uses BaseFilter.CompareTo, so it orders by LastBase1 and type, not by name.
        Sort();
      }
      catch { };
    }

  } // End Of BaseFilterCollection

  [DataContract()]
  [XmlSerializerFormat()]
  public class BaseFilter : IComparable
  {
    [XmlAttribute(AttributeName = "BFName")]
    public string BaseName;

    [XmlAttribute(AttributeName = "BFType")]
    public FilterTypes FilterType;

    /// <summary>
    /// Not serialised; it is read here only as the first sort key.
    /// </summary>
    [XmlIgnore]
    public int LastBase1;

    public BaseFilter() { }

    public BaseFilter(FilterTypes ftNew, string NameNew)
    {
      // Only the five listed types are accepted; any other value throws ArgumentException before
      // any field is set.
      switch (ftNew)
      {
        case FilterTypes.WholeEntry: case FilterTypes.NotWholeEntry:
        case FilterTypes.Responses: case FilterTypes.NotResponses:
        case FilterTypes.OneResponse:
          break;
        default:
          throw new ArgumentException(AllTexts.ERR_Program_Arg + " - BaseFilter");
      }

      this.FilterType = ftNew;

      // The name is trimmed, and a blank name becomes null.
      if (!string.IsNullOrWhiteSpace(NameNew))
        this.BaseName = NameNew.Trim();
      else
        this.BaseName = null;
    }

    public BaseFilter Clone()
    {
      return (BaseFilter)MemberwiseClone();
    }

    // Sort by LastBase1, and Entry Before Responses
    public int CompareTo(object obj)
    {
      // The cast throws InvalidCastException when obj is not a BaseFilter.
      BaseFilter bf2 = (BaseFilter)obj;

      int i = this.LastBase1.CompareTo(bf2.LastBase1);

      if (i != 0)
        return i;

      // Ties on LastBase1 are broken by the enum's numeric values cast to short, so the declared
      // order of FilterTypes decides.
      i = ((short)this.FilterType).CompareTo((short)bf2.FilterType);

      return i;
    }

    public override string ToString()
    {
      switch (this.FilterType)
      {
        case FilterTypes.WholeEntry:
          return this.BaseName;
        case FilterTypes.NotWholeEntry:
          return AllTexts.INF_Logic_Not + " " + this.BaseName;
        case FilterTypes.Responses:
          return "{" + this.BaseName + "}";
        case FilterTypes.NotResponses:
          return AllTexts.INF_Logic_Not + " {" + this.BaseName + "}";
        case FilterTypes.OneResponse:
          return this.BaseName + AllTexts.INF_Response_Base;
      }

      // Reached only for types outside the switch, which the checking constructor rejects but the
      // parameterless constructor and XML loading do not.
      return AllTexts.INF_Logic_Unknown + " " + this.BaseName;
    }
  } // End Of BaseFilter

}
