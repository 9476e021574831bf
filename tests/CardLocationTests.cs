using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Card-format projects (cards 1 and 2 of 10 columns, serial 1-4 and card 9-10 on each): the
    /// scan and Data Locations window, and automatic locations written to and read from raw data (an
    /// entry past the last card adds card 3).
    /// </summary>
    public class CardLocationTests
    {
        static readonly string[] Records = { "0001112301", "00011   02", "0002213 01", "00022   02" };

        /// <summary>
        /// Q1 in card 1 column 5, Q2 in card 1 columns 6-8, V1 in card 2 column 5.
        /// </summary>
        static ProjectDetailsPortable CardProject(DataLocationTreatments dlt)
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            pdp.Entries.Add(new VariableEntry { Name = "V1", Text = "Visits", AnswerType = AnswerType.Integer, DataLocation = 205, DataWidth = 1, StoreInData = true });
            ((QueVarEntry)pdp.Entries[0]).DataLocation = 105;
            ((QueVarEntry)pdp.Entries[1]).DataLocation = 106;
            pdp.CardDataFormat = true;
            pdp.RecordLength = 10;
            pdp.LocationCard = 9;
            pdp.WidthCard = 2;
            pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.Fixed), new CardNumber(2, CardTypes.Fixed) };
            pdp.DataLocationTreatment = dlt;
            return pdp;
        }

        static string[] Answers(DataRecordBlock drb)
        {
            return drb.DataTable.Rows.Cast<System.Data.DataRow>().Select(r => string.Join("|", drb.ColumnsInData.Where(c => c > 0).Select(c => r[c]))).ToArray();
        }

        [Fact]
        public void CardProjectWithFrozenLocationsScansCleanAndAsksForNoCard()
        {
            string qdf = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "cards.qdf");
            ProjectFileTests.Save(qdf, CardProject(DataLocationTreatments.Frozen));
            ProjectDetailsPortable pdp = ProjectFileTests.Load(qdf, new EntryLog()).Pdp;
            EntryLog log = new EntryLog();
            CheckEntryClass.CheckBuildAll(false, log, pdp);
            CardNumberCollection cncSuggested = new CardNumberCollection();
            CheckEntryClass.CheckDataLocationsExtend(log, pdp, cncSuggested, out int lastLoc);

            Assert.Empty(log.EntryLogFaults);
            Assert.Empty(cncSuggested);
            Assert.DoesNotContain(pdp.DataLocs, d => d.Faulty || d.Duplicate);
            Assert.Equal(new[] { 201, 202, 203, 204, 209, 210 }, pdp.DataLocs.Where(d => d.DataLocation > 200 && d.Entry == null).Select(d => d.DataLocation));
        }

        [Fact]
        public void AutomaticLocationsPlaceEveryEntryOnACardAndItsAnswersAreWrittenAndReadBack()
        {
            ProjectDetailsPortable pdp = CardProject(DataLocationTreatments.Automatic);
            pdp.Entries.Add(new VariableEntry { Name = "V2", Text = "Visitors", AnswerType = AnswerType.Integer, DataWidth = 4, StoreInData = true });
            pdp.DataLocationsAllocate(0);
            Assert.Equal(new[] { 105, 106, 205, 305 }, pdp.Entries.Select(e => e.DataLocation));
            Assert.Equal(new short[] { 1, 2, 3 }, pdp.CardNumberCollection.Select(cn => cn.CardNumberValue));

            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, Records);
            drb.DataTable.Rows[1][drb.ColumnsInData[3]] = 1234;
            AssertWrittenAndReadBack(pdp, drb);
            Assert.Equal(new[] { "1|1 2 3|1|", "2|1 3|2|1234" }, Answers(drb));
        }

        /// <summary>
        /// Cards 1-3 of 80 columns, job name at 75-76, card number at 79-80: an entry of width 71 (70 columns free
        /// on a card) fits on no card and takes the first free column of card 4, the card after the last; only card
        /// 4 is added.
        /// </summary>
        [Fact]
        public void AutomaticLocationsPutAnEntryThatFitsOnNoCardOnTheCardAfterTheLast()
        {
            ProjectDetailsPortable pdp = CardProject(DataLocationTreatments.Automatic);
            pdp.RecordLength = 80;
            pdp.LocationCard = 79;
            pdp.LocationJob = 75;
            pdp.JobName = "AB";
            pdp.CardNumberCollection.Add(new CardNumber(3, CardTypes.Fixed));
            QuestionEntry q3 = new QuestionEntry { Name = "Q3", Text = "Shops", AnswerType = AnswerType.Multi, DataRepeats = 71 };
            q3.ResponseListMake();
            q3.ResponseList.AddRange(new[] { new QuestionResponse { Text = "North" }, new QuestionResponse { Text = "South" } });
            q3.AllocateResponseNumbers();
            q3.SetDefaultWidth();
            pdp.Entries.Add(q3);
            EntryLog elLocations = new EntryLog("Locations", "card.qdf");
            pdp.DataLocationsAllocate(0, elLocations);
            Assert.Equal(1, elLocations.ErrorsCount);
            Assert.Equal(new[] { 105, 106, 109, 405 }, pdp.Entries.Select(e => e.DataLocation));
            Assert.Equal(new short[] { 1, 2, 3, 4 }, pdp.CardNumberCollection.Select(cn => cn.CardNumberValue));

            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, Records.Select(r => r.Substring(0, 8).PadRight(74) + "AB  " + r.Substring(8)).ToArray());
            drb.DataTable.Rows[1][drb.ColumnsInData[3]] = "1 2";
            AssertWrittenAndReadBack(pdp, drb);
        }

        /// <summary>
        /// Record length 6 with serial 1-4 and card number 5-6: no card has a free column, so the allocation stops on
        /// the card after the last and logs each entry.
        /// </summary>
        [Fact]
        public async System.Threading.Tasks.Task AutomaticLocationsOnCardsWithNoFreeColumnReturnAndLogTheEntries()
        {
            ProjectDetailsPortable pdp = CardProject(DataLocationTreatments.Automatic);
            pdp.RecordLength = 6;
            pdp.LocationCard = 5;
            EntryLog elLocations = new EntryLog("Locations", "card.qdf");
            System.Threading.Tasks.Task allocate = System.Threading.Tasks.Task.Run(() => pdp.DataLocationsAllocate(0, elLocations));
            Assert.Same(allocate, await System.Threading.Tasks.Task.WhenAny(allocate, System.Threading.Tasks.Task.Delay(5000)));
            Assert.Equal(3, elLocations.ErrorsCount);
            Assert.Equal(307, pdp.Entries[0].DataLocation);
        }

        /// <summary>
        /// Insert › Question after a card past the card list that entries fill goes on the next card: 405 after
        /// V1 fills card 3 of cards 1 and 2, 205 after card 1 with an empty or missing card list.
        /// </summary>
        [Fact]
        public void NewQuestionAfterAFullCardPastTheLastGoesOnTheNextCard()
        {
            ProjectDetailsPortable pdp = CardProject(DataLocationTreatments.Automatic);
            System.Func<int> newLocation = () => { int loc = pdp.LocationLastUsed() + 1; pdp.NextFreeDataLocation(1, ref loc); return loc; };
            pdp.Entries[2].DataLocation = 305;
            ((QueVarEntry)pdp.Entries[2]).DataWidth = 4;
            Assert.Equal(405, newLocation());
            pdp.Entries.RemoveAt(2);
            pdp.CardNumberCollection = new CardNumberCollection();
            Assert.Equal(205, newLocation());
            pdp.CardNumberCollection = null;
            Assert.Equal(205, newLocation());
        }

        static void AssertWrittenAndReadBack(ProjectDetailsPortable pdp, DataRecordBlock drb)
        {
            string asc = Path.Combine(Path.GetDirectoryName(drb.DataName), "out.asc");
            DataLog dl = new DataLog("Save", asc, 10000L);
            using (RawDataDetails rdd = new RawDataDetails(pdp))
            {
                Assert.True(rdd.RawDataOpenWrite(asc, dl, out RawDataTypes rdt));
                OutputRaw.OutputRawData(drb.DataTable, drb.ColumnsInData, DataSelected.DATA_ALL, rdd, dl);
            }
            Assert.False(dl.HasContents);
            Assert.Equal(Answers(drb), Answers(DataReadTests.ReadRaw(pdp, File.ReadAllLines(asc))));
        }
    }
}
