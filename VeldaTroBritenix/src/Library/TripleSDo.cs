using System;
using System.IO;
using System.Text;
using System.Xml;
//
using HandleTripleS.Names;
using VeldaTro.Britenix.Portable.Library;
//
namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Writes a project as a Triple-S 1.2 XML file that describes its fixed-column data file, and
    /// puts that data file beside it with the .asc extension.
    /// </summary>
    public static class TripleSDo
    {
        /// <summary>
        /// Writes the Triple-S XML of Pdp to strFullPath: the serial, then every question, stored
        /// variable and stored filter that is not hidden, at the data positions the project holds.
        /// The records of the fixed-column data file strData (when null the project's, Pdp.DataFullPath, e.g. the exported
        /// .uni) are written to the same name as strFullPath with the .asc extension, in the encoding
        /// the program uses for .asc files. Faults of single entries go to elLog.
        /// </summary>
        public static void SaveToTripleS12File(EntryLog elLog, string strFullPath, ProjectDetailsPortable Pdp, string strData = null)
        {
            XmlWriterSettings xws = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter xw = XmlWriter.Create(strFullPath, xws))
            {
                xw.WriteStartDocument();
                xw.WriteStartElement(TripleSNames.Sss);
                xw.WriteAttributeString(TripleSNames.AttVersion, TripleSNames.Version);
                xw.WriteStartElement(TripleSNames.Survey);
                xw.WriteElementString(TripleSNames.Name, Pdp.ProjectName);
                xw.WriteElementString(TripleSNames.Title,
                    String.IsNullOrWhiteSpace(Pdp.ProjectTitle) ? Pdp.ProjectName : Pdp.ProjectTitle);
                xw.WriteStartElement(TripleSNames.Record);
                xw.WriteAttributeString(TripleSNames.AttIdent, TripleSNames.RecordIdent);
                int ident = 0;
                if (Pdp.WidthSerial > 0)
                {
                    VariableStart(xw, ++ident, TripleSNames.TypeQuantity, EntryConstants.SerialName, AllTexts.INF_Serial_Number,
                        Pdp.LocationSerial, Pdp.LocationSerialEnd, true);
                    RangeOut(xw, Pdp.WidthSerial, 0);
                    xw.WriteEndElement();
                }
                foreach (Entry entry in Pdp.Entries)
                {
                    if (Pdp.IsEntryHidden(entry))
                        continue;
                    try
                    {
                        FilterEntry fe = entry as FilterEntry;
                        VariableEntry ve = entry as VariableEntry;
                        if (fe != null && fe.StoreInData)
                        {
                            VariableStart(xw, ++ident, TripleSNames.TypeLogical, fe.Name, fe.Text, fe.DataLocation, fe.DataLocation);
                            xw.WriteEndElement();
                        }
                        else if (entry is QuestionEntry || (ve != null && ve.StoreInData))
                            QueVarOut(xw, Pdp, (QueVarEntry)entry, ++ident);
                    }
                    catch (Exception ee)
                    {
                        elLog.AddFault(entry.Name, AllTexts.ERR_Save_Fail, ee);
                    }
                }
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }
            string strAsc = Path.ChangeExtension(strFullPath, TripleSNames.DataExtension);
            strData = strData ?? Pdp.DataFullPath;
            if (!String.IsNullOrEmpty(strData) && File.Exists(strData) &&
                String.Compare(Path.GetExtension(strData), ".csv", true) != 0 &&
                String.Compare(Path.GetFullPath(strData), Path.GetFullPath(strAsc), true) != 0)
                File.WriteAllLines(strAsc, File.ReadAllLines(strData), Encoding.Default);
        }

        /// <summary>
        /// One question or stored variable: singles and multis with their codes (a multi either as
        /// one column per response or as repeated code fields), numbers with their range, and texts,
        /// dates and times as characters. Other answer types are left out.
        /// </summary>
        static void QueVarOut(XmlWriter xw, ProjectDetailsPortable Pdp, QueVarEntry qve, int ident)
        {
            bool individual = qve.IndividualLocations && qve is QuestionEntry;
            switch (qve.AnswerType)
            {
                case AnswerType.Single:
                    if (individual)
                    {
                        int loc = -1;
                        foreach (Response r in qve.ResponseList)
                            if (r.NeedsDataLocation && loc < 0)
                                loc = ((QuestionResponse)r).DataLocationGet(qve.DataLocation);
                        if (loc < 0)
                            return;
                        VariableStart(xw, ident, TripleSNames.TypeSingle, qve.Name, qve.Text, loc, loc);
                    }
                    else
                        VariableStart(xw, ident, TripleSNames.TypeSingle, qve.Name, qve.Text, qve.DataLocation, qve.DataLocationEnd);
                    xw.WriteStartElement(TripleSNames.Values);
                    foreach (Response r in qve.ResponseList)
                        if (r.NeedsDataLocation && HandleExports.WantThisResponse(Pdp, r))
                            ValueOut(xw, individual ? (int)Char.GetNumericValue(((QuestionResponse)r).DataCodeAsCharUser) : r.ResponseNumber, r);
                    xw.WriteEndElement();
                    break;

                case AnswerType.Multi:
                    if (individual)
                    {
                        int first = Int32.MaxValue, last = -1;
                        foreach (Response r in qve.ResponseList)
                            if (r.NeedsDataLocation)
                            {
                                int loc = ((QuestionResponse)r).DataLocationGet(qve.DataLocation);
                                first = Math.Min(first, loc);
                                last = Math.Max(last, loc);
                            }
                        if (last < 0)
                            return;
                        VariableStart(xw, ident, TripleSNames.TypeMultiple, qve.Name, qve.Text, first, last);
                        xw.WriteStartElement(TripleSNames.Values);
                        foreach (Response r in qve.ResponseList)
                            if (r.NeedsDataLocation && HandleExports.WantThisResponse(Pdp, r))
                                ValueOut(xw, ((QuestionResponse)r).DataLocationGet(qve.DataLocation) - first + 1, r);
                    }
                    else
                    {
                        if (qve.DataRepeats < 1)
                            return;
                        VariableStart(xw, ident, TripleSNames.TypeMultiple, qve.Name, qve.Text,
                            qve.DataLocation, qve.DataLocation + qve.DataRepeats * qve.DataWidth - 1);
                        xw.WriteStartElement(TripleSNames.Spread);
                        xw.WriteAttributeString(TripleSNames.AttSubfields, qve.DataRepeats.ToString());
                        xw.WriteAttributeString(TripleSNames.AttWidth, qve.DataWidth.ToString());
                        xw.WriteEndElement();
                        xw.WriteStartElement(TripleSNames.Values);
                        for (int ii = 0; ii < qve.ResponseList.Count; ii++)
                            if (qve.ResponseList[ii].NeedsDataLocation && HandleExports.WantThisResponse(Pdp, qve.ResponseList[ii]))
                                ValueOut(xw, ii + 1, qve.ResponseList[ii]);
                    }
                    xw.WriteEndElement();
                    break;

                case AnswerType.Integer:
                case AnswerType.Real:
                    VariableStart(xw, ident, TripleSNames.TypeQuantity, qve.Name, qve.Text, qve.DataLocation, qve.DataLocationEnd);
                    RangeOut(xw, qve.DataWidth, qve.AnswerType == AnswerType.Real ? qve.DecimalPlaces : 0);
                    break;

                case AnswerType.Text:
                case AnswerType.Date:
                case AnswerType.Time:
                    VariableStart(xw, ident, TripleSNames.TypeCharacter, qve.Name, qve.Text, qve.DataLocation, qve.DataLocationEnd);
                    break;

                default:
                    return;
            }
            xw.WriteEndElement();
        }

        /// <summary>
        /// Opens a variable element (marked as the serial when asked) and writes its name, label (the
        /// name when there is no text) and position; the caller closes it.
        /// </summary>
        static void VariableStart(XmlWriter xw, int ident, string type, string name, string label, int start, int finish,
            bool serial = false)
        {
            xw.WriteStartElement(TripleSNames.Variable);
            xw.WriteAttributeString(TripleSNames.AttIdent, ident.ToString());
            xw.WriteAttributeString(TripleSNames.AttType, type);
            if (serial)
                xw.WriteAttributeString(TripleSNames.AttUse, TripleSNames.UseSerial);
            xw.WriteElementString(TripleSNames.Name, name);
            xw.WriteElementString(TripleSNames.Label, String.IsNullOrWhiteSpace(label) ? name : label);
            xw.WriteStartElement(TripleSNames.Position);
            xw.WriteAttributeString(TripleSNames.AttStart, start.ToString());
            xw.WriteAttributeString(TripleSNames.AttFinish, finish.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// The range of a quantity that fills width columns with the given decimal places; a wider
        /// field leaves room for a minus sign.
        /// </summary>
        static void RangeOut(XmlWriter xw, int width, int decimals)
        {
            int whole = decimals > 0 ? width - decimals - 1 : width;
            string max = new string('9', Math.Max(whole, 1)) + (decimals > 0 ? "." + new string('9', decimals) : "");
            xw.WriteStartElement(TripleSNames.Values);
            xw.WriteStartElement(TripleSNames.Range);
            xw.WriteAttributeString(TripleSNames.AttFrom, width > 1 ? "-" + max.Substring(1) : "0");
            xw.WriteAttributeString(TripleSNames.AttTo, max);
            xw.WriteEndElement();
            xw.WriteEndElement();
        }

        /// <summary>
        /// One code with the response text, or the numbered response label when it has no text.
        /// </summary>
        static void ValueOut(XmlWriter xw, int code, Response r)
        {
            xw.WriteStartElement(TripleSNames.Value);
            xw.WriteAttributeString(TripleSNames.AttCode, code.ToString());
            xw.WriteString(String.IsNullOrWhiteSpace(r.Text) ? AllTexts.INF_Response_Response + " " + r.ResponseNumber : r.Text);
            xw.WriteEndElement();
        }
    }
}
