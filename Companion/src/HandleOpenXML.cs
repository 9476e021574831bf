namespace HandleOpenXML
{
    // The namespace that the program's Excel windows import (using HandleOpenXML). Its Excel
    // classes, OpenXMLTables among them, live in VeldaTro.Britenix.Library (VeldaTroBritenixExcel).
}
