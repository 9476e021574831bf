/*
 * Holds five flags, four strings and a string collection, and duplicates them into a new object
 * (Clone) or an existing one (CopyTo). Both give the copy its own collection, so changing one
 * object's list never changes the other's.
 */
using System;
using System.Collections.Specialized;

namespace VeldaTro.Britenix.Program {
  public class DataExtractDetails {
    public Boolean SelectRows;    
    public Boolean SortRows;
    public Boolean NotStartWith;
    public Boolean SelectColumns;
    public Boolean RemoveDuplicates;
    public String strFilterColumn;
    public String strSortColumn;
    public String strFilterContents;
    public String strNotStartWith;
    public StringCollection scSelected;

    public DataExtractDetails Clone() {
      // MemberwiseClone copies every field, so at first the clone shares the same scSelected
      // reference; the block below replaces it with a separate collection.
      DataExtractDetails Clone = (DataExtractDetails)MemberwiseClone();
      // deep copying time
      if (scSelected != null) {
        Clone.scSelected=new StringCollection();
        foreach (String s in scSelected) {
          Clone.scSelected.Add(s);
        }
      }
      else {
        Clone.scSelected=null;
      }
      return Clone;
    }

    /// <summary>
    /// Overwrites every field of dedOverwrite in place; a null target throws on the first
    /// assignment.
    /// </summary>
    public void CopyTo(DataExtractDetails dedOverwrite) {
      // copying value types
      dedOverwrite.SelectRows=SelectRows;
      dedOverwrite.strFilterColumn=strFilterColumn;
      dedOverwrite.strFilterContents=strFilterContents;
      dedOverwrite.SortRows=SortRows;
      dedOverwrite.strSortColumn=strSortColumn;
      dedOverwrite.NotStartWith=NotStartWith;
      dedOverwrite.SelectColumns=SelectColumns;
      dedOverwrite.strNotStartWith=strNotStartWith;
      dedOverwrite.RemoveDuplicates=RemoveDuplicates;


      // deep copying time
      if (scSelected != null) {
        // The target gets a new collection rather than having its old one cleared, so anything
        // else holding the old collection keeps its contents.
        dedOverwrite.scSelected=new StringCollection();
        foreach (String s in scSelected) {
          dedOverwrite.scSelected.Add(s);
        }
      }
      else {
        // A null source list stays null in the target rather than becoming an empty collection.
        dedOverwrite.scSelected=null;
      }
    }
  }
}
