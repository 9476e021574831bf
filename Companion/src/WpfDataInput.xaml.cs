using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Media;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Data entry in its plainest form: the entries of a record one at a time, each with the input
    /// control of its answer type and checked by it, then the next record. Each record entered is
    /// written to the data file and its index (InputRecordFile); in test mode nothing is written;
    /// in update mode the records of the data file are gone through and the file written anew.
    /// </summary>
    public partial class WpfDataInput : Window
    {
        private readonly ProjectSettings psMain;
        private readonly ProjectDetailsPortable Pdp;
        private readonly InputWindowOptions iwo;
        private readonly DataInputMode dim;
        private readonly string strDataFile;
        private readonly DataRecordBlock drb;
        private readonly InputRecordBlock irb;
        /// <summary>
        /// The base-0 positions of the entries that are entered, in order.
        /// </summary>
        private readonly List<int> listEntries = new List<int>();
        private InputRecordFile irf;
        private InputRecordInfo iri;
        private InputRecordCheck irc;
        private InputWindowEntry iweNow;
        private object ucNow;
        private int position, rowUpdate, recordsWritten;
        private long serialNext;

        public WpfDataInput(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowOptions iwoIn, DataInputMode dimIn, string strDataFileIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            Pdp = pdpIn;
            iwo = iwoIn;
            dim = dimIn;
            strDataFile = strDataFileIn;
            Title = Pdp.ProjectName;

            drb = new DataRecordBlock(Pdp);
            drb.MakeDataSet();
            irb = new InputRecordBlock(Pdp, drb.ColumnsInData);
            for (int i = 0; i < Pdp.Entries.Count; i++)
            {
                Entry e = Pdp.Entries[i];
                if (e.EntryType != EntryTypes.Question || e.IsZZZ)
                    continue;
                if (iwo.SelectedOnly && !Pdp.EntryListInfoSelected.Exists(eli => eli.EntryGet == e))
                    continue;
                listEntries.Add(i);
            }
            Pdp.EhInputCompletedEntry += Pdp_EhInputCompletedEntry;
            Pdp.EhInputShowError += Pdp_EhInputShowError;

            if (dim == DataInputMode.Update)
            {
                SpreadFileDetails sfdRead = new SpreadFileDetails(false) { StrFullFileName = strDataFile };
                SpreadDataTools.ReadSpreadData(Pdp, sfdRead);
                drb.sfd = sfdRead;
                drb.CSVCheckColumns(false);
                drb.CSVGetData();
            }
            else if (!iwo.Ifo.IsTestMode)
            {
                irf = new InputRecordFile(drb, strDataFile, true);
            }
            serialNext = Math.Max(1, iwo.Ifo.SerialLow) + (irf == null ? 0 : irf.Records);
            Loaded += (s, e) => StartRecord();
        }

        /// <summary>
        /// The next record: a new one with the next serial number, or in update mode the next
        /// record of the data file (the window closes after the last).
        /// </summary>
        private void StartRecord()
        {
            DataRow dr;
            if (dim == DataInputMode.Update)
            {
                if (rowUpdate >= drb.DataTable.Rows.Count || listEntries.Count == 0)
                {
                    Close();
                    return;
                }
                dr = drb.DataTable.Rows[rowUpdate];
            }
            else
            {
                dr = drb.MakeDataRow(new object[] { 0, serialNext, 0, 0 }, null);
            }
            iri = new InputRecordInfo()
            {
                DrSource = dr,
                DtStartSerial = DateTime.Now,
                IeiDataValues = new InputEntryInfo[drb.DataTable.Columns.Count],
                ReachedEntry = new bool[Pdp.Entries.Count],
            };
            for (int col = 0; col < iri.IeiDataValues.Length; col++)
                iri.IeiDataValues[col] = new InputEntryInfo(0, dr.IsNull(col) ? InputEntryStatus.Untouched : InputEntryStatus.Existing, dr[col]);
            for (int i = 0; i < Pdp.Entries.Count; i++)
                if (drb.ColumnsInData[i] >= 0)
                    iri.IeiDataValues[drb.ColumnsInData[i]].ievCurrent.ObjectValue = InputRecordFile.ToInput(Pdp.Entries[i], dr[drb.ColumnsInData[i]]);
            irc = new InputRecordCheck(0, DataGeneral.DataEditChecksNormal(false), iri, new DataLog(Title, strDataFile, 100));
            textBlockSerial.Text = AllTexts.INF_Serial_Number + " " + dr[(int)DataConstants.ColumnSerial];
            position = 0;
            if (listEntries.Count > 0)
                ShowEntry();
        }

        /// <summary>
        /// Shows the entry at position with the input control of its answer type.
        /// </summary>
        private void ShowEntry()
        {
            int index = listEntries[position];
            Entry e = Pdp.Entries[index];
            int col = drb.ColumnsInData[index];
            InputEntryInfo iei = col >= 0 ? iri.IeiDataValues[col] : new InputEntryInfo(0, InputEntryStatus.Untouched);
            QueVarEntry qve = e as QueVarEntry;
            QuestionEntry qe = e as QuestionEntry;
            irc.irct = new InputRecordCheck.InputRecordCheckThis(e, iei);
            iweNow = new InputWindowEntry()
            {
                Iwo = iwo,
                Irb = irb,
                Irc = irc,
                IndexEntry = index,
                Entry = e,
                Qve = qve,
                Imiu = iwo.Ifo.IsTestMode ? InputModeInUse.Test : dim == DataInputMode.Update ? InputModeInUse.Update : InputModeInUse.Input,
                IevOld = iei.ievCurrent.Clone(),
                HeightAvailable = Math.Max(entryArea.ActualHeight, 200),
                WidthAvailable = entryArea.ActualWidth,
                StrQuestion = irb.CarryForwardText(iri, index + 1, e.Text),
                StrInstruct = qe?.Instruct?.Text,
                SbrInstruct = Brushes.Transparent,
                RcToShow = qve?.ResponseList ?? new ResponseCollection(),
                SelectedResps = new List<int>(),
            };
            if (iei.ievCurrent.ObjectValue is int iSingle)
                iweNow.SelectedResps.Add(iSingle);
            else if (iei.ievCurrent.ObjectValue is int[] iMulti)
                iweNow.SelectedResps.AddRange(iMulti);
            textBlockError.Text = "";

            switch (e.AnswerType)
            {
                case AnswerType.Single:
                    WpfControlInputSingle wcis = new WpfControlInputSingle(psMain, Pdp, iweNow);
                    entryArea.Content = wcis;
                    wcis.PrepareLayout();
                    ucNow = wcis;
                    break;
                case AnswerType.Multi:
                    WpfControlInputMulti wcim = new WpfControlInputMulti(psMain, Pdp, iweNow);
                    entryArea.Content = wcim;
                    wcim.PrepareLayout();
                    ucNow = wcim;
                    break;
                case AnswerType.Date:
                    ucNow = new WpfControlInputDate(psMain, Pdp, iweNow);
                    break;
                case AnswerType.Time:
                    ucNow = new WpfControlInputTime(psMain, Pdp, iweNow);
                    break;
                default:
                    ucNow = new WpfControlInputCharacter(psMain, Pdp, iweNow);
                    break;
            }
            entryArea.Content = ucNow;
            buttonPrevious.IsEnabled = position > 0;
        }

        /// <summary>
        /// Whether the control's answer passes its checks (the fault is shown through the project).
        /// </summary>
        private bool IsValueOK(InputWhenChecking iwc)
        {
            if (ucNow is WpfControlInputSingle wcis) return wcis.IsValueOK(iwc);
            if (ucNow is WpfControlInputMulti wcim) return wcim.IsValueOK(iwc);
            if (ucNow is WpfControlInputDate wcid) return wcid.IsValueOK(iwc);
            if (ucNow is WpfControlInputTime wcit) return wcit.IsValueOK(iwc);
            return ((WpfControlInputCharacter)ucNow).IsValueOK(iwc);
        }

        /// <summary>
        /// Keeps the answer shown when it passes its checks and goes on to the next entry, or
        /// ends the record after the last.
        /// </summary>
        private void NextEntry()
        {
            if (ucNow == null || !IsValueOK(InputWhenChecking.Leaving))
                return;
            irc.irct.iei.ReplaceQuestionValue(irc.UpdateSequence, iweNow.IevNew.Ies, iweNow.IevNew.ObjectValue);
            iri.ReachedEntry[listEntries[position]] = true;
            position++;
            if (position < listEntries.Count)
            {
                ShowEntry();
                return;
            }
            EndRecord();
        }

        /// <summary>
        /// Puts the answers into the record's row and writes it (not in test mode), then starts
        /// the next record.
        /// </summary>
        private void EndRecord()
        {
            DataRow dr = iri.DrSource;
            for (int i = 0; i < Pdp.Entries.Count; i++)
            {
                int col = drb.ColumnsInData[i];
                if (col >= 0)
                    dr[col] = InputRecordFile.ToData(drb.DataTable.Columns[col].DataType, iri.IeiDataValues[col].ievCurrent.ObjectValue);
            }
            if (dim == DataInputMode.Update)
            {
                rowUpdate++;
            }
            else if (irf != null)
            {
                drb.DataTable.Rows.Add(dr);
                // the table holds this session's records only: the new one's place is after those in the file
                drb.SetSessionZZZ(irf.Records + 1 - drb.DataTable.Rows.Count);
                irf.AddRecord(dr);
                recordsWritten++;
                serialNext++;
            }
            else
            {
                serialNext++;
            }
            StartRecord();
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            NextEntry();
        }

        private void ButtonPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (position <= 0)
                return;
            position--;
            ShowEntry();
        }

        private void Pdp_EhInputCompletedEntry(object sender, EventArgsBool e)
        {
            if (sender == ucNow)
                NextEntry();
        }

        private void Pdp_EhInputShowError(object sender, EventArgsString e)
        {
            textBlockError.Text = e.Value;
        }

        /// <summary>
        /// Closes the data file; in update mode writes the records anew, with their index.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Pdp.EhInputCompletedEntry -= Pdp_EhInputCompletedEntry;
            Pdp.EhInputShowError -= Pdp_EhInputShowError;
            try
            {
                if (dim == DataInputMode.Update && drb.DataTable.Rows.Count > 0)
                {
                    irf = new InputRecordFile(drb, strDataFile, false);
                    drb.SetSessionZZZ();
                    foreach (DataRow dr in drb.DataTable.Rows)
                        irf.AddRecord(dr);
                    recordsWritten = irf.Records;
                }
                if (irf != null)
                {
                    irf.Close();
                    MessageBox.Show(recordsWritten.ToString() + AllTexts.INF_File_RecordsWritten + strDataFile, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
