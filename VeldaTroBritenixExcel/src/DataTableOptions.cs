using System;
using System.Collections.Generic;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
/// <summary>
/// Settings for writing one data table to a sheet. An empty ColumnsOut list means every column is
/// written.
/// </summary>
public class DataTableOptions
{
public DataTableOutputScope Dtos {get; set;} // Needed When A Non Index Group is Also Output
public List<int> ColumnsOut { get; set; }     // Columns To Output... If Empty Output All Columns
public double DefaultColumnWidth { get; set;}
public int IndexHeaderLeft { get; set; }
public int IndexHeaderRight { get; set; }
public int IndentValue {get; set;}
public bool StringsToNumbers { get; set; }     // Convert Strings to Numbers is Possible
}
}
