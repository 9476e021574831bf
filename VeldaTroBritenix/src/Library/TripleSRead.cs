using System;
using System.Linq;
using System.Xml.Linq;
//
using HandleTripleS.Names;
using VeldaTro.Britenix.Portable.Library;
//
namespace HandleTripleS
{
    /// <summary>
    /// Reads a Triple-S 1.2 XML file, as TripleSDo writes it, into a project: one entry a variable.
    /// </summary>
    public static class TripleSRead
    {
        /// <summary>
        /// Adds one entry for each variable of strFullPath to Pdp, with its position, size, label and
        /// values; the serial variable sets the project's serial columns instead. Singles and multis
        /// become questions (a multi with a spread as repeated code fields, one without as one column
        /// a code, a single in one column as its code characters), quantities integer or real
        /// questions, characters text questions and logicals filters stored in the data. With ZeroIsReject a value coded 0 in one column is a reject; a wider field gives code 0 no response. Faults of
        /// single variables go to elLog. Gives the number of entries added.
        /// </summary>
        public static int LoadFromTripleS12File(EntryLog elLog, string strFullPath, ProjectDetailsPortable Pdp, bool ZeroIsReject)
        {
            int added = 0;
            foreach (XElement xv in XDocument.Load(strFullPath).Root.Descendants(TripleSNames.Variable))
            {
                string name = (string)xv.Element(TripleSNames.Name);
                try
                {
                    XElement pos = xv.Element(TripleSNames.Position);
                    int start = (int)pos.Attribute(TripleSNames.AttStart);
                    int finish = (int?)pos.Attribute(TripleSNames.AttFinish) ?? start;
                    string type = (string)xv.Attribute(TripleSNames.AttType);
                    if ((string)xv.Attribute(TripleSNames.AttUse) == TripleSNames.UseSerial)
                    {
                        Pdp.LocationSerial = start;
                        Pdp.WidthSerial = finish - start + 1;
                        continue;
                    }
                    Entry entry;
                    if (type == TripleSNames.TypeLogical)
                        entry = new FilterEntry { StoreInData = true };
                    else
                        entry = QuestionOut(xv, type, start, finish, ZeroIsReject);
                    entry.Name = name;
                    entry.Text = (string)xv.Element(TripleSNames.Label);
                    entry.DataLocation = start;
                    Pdp.AddEntry(entry, true);
                    added++;
                }
                catch (Exception ee)
                {
                    elLog.AddFault(name, AllTexts.ERR_File_Read, ee);
                }
            }
            return added;
        }

        /// <summary>
        /// The question of one single, multiple, quantity or character variable.
        /// </summary>
        static QuestionEntry QuestionOut(XElement xv, string type, int start, int finish, bool ZeroIsReject)
        {
            QuestionEntry qe = new QuestionEntry { DataWidth = finish - start + 1 };
            XElement spread = xv.Element(TripleSNames.Spread);
            if (type == TripleSNames.TypeSingle || type == TripleSNames.TypeMultiple)
            {
                qe.AnswerType = type == TripleSNames.TypeSingle ? AnswerType.Single : AnswerType.Multi;
                // A multi without a spread is one column a code, a single in one column a code
                // character there; a wider field holds the code as the response's number.
                qe.IndividualLocations = spread == null && (qe.AnswerType == AnswerType.Multi || finish == start);
                if (spread != null)
                {
                    qe.DataRepeats = (int)spread.Attribute(TripleSNames.AttSubfields);
                    qe.DataWidth = (int)spread.Attribute(TripleSNames.AttWidth);
                }
                else if (qe.IndividualLocations)
                    qe.DataWidth = 1;
                qe.ResponseListMake();
                foreach (XElement xc in xv.Descendants(TripleSNames.Value))
                {
                    int code = (int)xc.Attribute(TripleSNames.AttCode);
                    // A wider field gives code 0 no place: the .qdf numbers responses from 1.
                    if (!qe.IndividualLocations && code == 0)
                        continue;
                    // The .qdf numbers responses by their place: codes not used are empty responses,
                    // zero suppressed as the .qdf reads them.
                    while (!qe.IndividualLocations && qe.ResponseList.Count + 1 < code)
                        qe.ResponseList.Add(new QuestionResponse { ResponseNumber = qe.ResponseList.Count + 1, ZeroSuppress = true });
                    QuestionResponse qr = new QuestionResponse { ResponseNumber = qe.IndividualLocations ? qe.ResponseList.Count + 1 : code, Text = xc.Value };
                    if (qe.IndividualLocations)
                    {
                        bool multi = qe.AnswerType == AnswerType.Multi;
                        qr.DataLocationSet(start, multi ? start + code - 1 : start);
                        qr.DataCodeAsCharUser = multi ? '1' : (char)('0' + code);
                    }
                    qr.RejectEmbedded = ZeroIsReject && code == 0;
                    qe.ResponseList.Add(qr);
                }
            }
            else if (type == TripleSNames.TypeQuantity)
            {
                string to = (string)xv.Descendants(TripleSNames.Range).First().Attribute(TripleSNames.AttTo);
                int point = to.IndexOf('.');
                qe.AnswerType = point < 0 ? AnswerType.Integer : AnswerType.Real;
                qe.DecimalPlaces = point < 0 ? 0 : to.Length - point - 1;
            }
            else if (type == TripleSNames.TypeCharacter)
                qe.AnswerType = AnswerType.Text;
            else
                throw new ArgumentException(type);
            return qe;
        }
    }
}
