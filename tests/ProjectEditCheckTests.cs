using System.Data;
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Project and Edit jobs of the main window through the library calls their handlers make.
    /// </summary>
    public class ProjectEditCheckTests
    {
        /// <summary>
        /// Edit › Paste under automatic locations on a card project (cards 1 and 2 of 10 columns): an entry
        /// placed past the last card adds that card to the project, so its answers are written and read back.
        /// </summary>
        [Fact]
        public void PastingPastTheLastCardAddsTheCardToTheProject()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            ((QueVarEntry)pdp.Entries[1]).DataLocation = 106;
            ((QueVarEntry)pdp.Entries[0]).DataLocation = 205;
            pdp.CardDataFormat = true;
            pdp.RecordLength = 10;
            pdp.LocationCard = 9;
            pdp.WidthCard = 2;
            pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.Fixed), new CardNumber(2, CardTypes.Fixed) };
            ProjectDistinct pdMain = new ProjectDistinct { Pdp = pdp };
            // V2 copied and on the clipboard
            EntryLog log = new EntryLog();
            ProjectDistinct pdClip = PasteEntryTests.Clip(pdMain, new VariableEntry { Name = "V2", Text = "Visitors", AnswerType = AnswerType.Integer, DataLocation = 7, DataWidth = 4, StoreInData = true }, log);
            // EntryPaste at the end, automatic locations
            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
            pdClip.Pdp.DataLocationsAllocate(pdMain.Pdp.LocationLastUsed());
            pdMain.Pdp.AddEntry(pdClip.Pdp.Entries[0], true);
            pdMain.Pdp.CardsAddUsed(pdClip.Pdp);
            pdMain.Pdp.DataLocs.DataLocsChanged();

            Assert.Equal(new[] { 205, 106, 305 }, pdp.Entries.Select(e => e.DataLocation));
            Assert.Equal(new short[] { 1, 2, 3 }, pdp.CardNumberCollection.Select(cn => cn.CardNumberValue));
            DataRecordBlock drb = DataReadTests.ReadRaw(pdp, "0001  1 01", "00011   02", "000111  03");
            Assert.Equal("11", drb.DataTable.Rows[0][drb.ColumnsInData[2]].ToString());
        }

        /// <summary>
        /// Project › Global settings: unticking Fixed on card 2 and then Cancel leaves the project's card 2 fixed.
        /// </summary>
        [Fact]
        public void GlobalSettingsCancelledLeavesTheCardTypes()
        {
            ProjectDistinct pdMain = new ProjectDistinct { Pdp = ProjectFileTests.SmallProject() };
            pdMain.Pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.Fixed), new CardNumber(2, CardTypes.Fixed) };
            // As FormProjectGlobal's constructor and checkBoxFixed_CheckedChanged do
            ProjectDistinct pdNewGlobal = pdMain.CloneGlobal();
            pdNewGlobal.Pdp.CardNumberCollection[1].CardType = CardTypes.Variable;
            Assert.Equal(CardTypes.Fixed, pdMain.Pdp.CardNumberCollection[1].CardType);
        }

        /// <summary>
        /// Edit › Paste special, locations "Add" 100 (FormPasteSpecial buttonPaste_Click): a filter stored in the data
        /// moves with the questions.
        /// </summary>
        [Fact]
        public void PasteSpecialAddMovesAStoredFilterToo()
        {
            ProjectDetailsPortable pdClip = ProjectFileTests.SmallProject();
            pdClip.Entries.Add(new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2", StoreInData = true, DataLocation = 9 });
            pdClip.DataLocationsMove(100);
            Assert.Equal(new[] { 105, 106, 109 }, pdClip.Entries.Select(e => e.DataLocation));
        }

        /// <summary>
        /// Edit › Delete of Q2 (columns 6-8) on a card project (EntryDelete): Data Locations then shows no column
        /// of Q2 and asks for no card.
        /// </summary>
        [Fact]
        public void DeletedEntryLeavesNoDataLocations()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            ((QueVarEntry)pdp.Entries[0]).DataLocation = 105;
            ((QueVarEntry)pdp.Entries[1]).DataLocation = 306;
            pdp.CardDataFormat = true;
            pdp.RecordLength = 10;
            pdp.CardNumberCollection = new CardNumberCollection { new CardNumber(1, CardTypes.Fixed) };
            pdp.EntryLocsGlobalChanged();
            // As EntryDelete does
            pdp.RemoveEntryBase1(2);
            pdp.EntryListInfoSelected = null;
            pdp.DataLocs.DataLocsChanged();
            // As Data Locations does
            CardNumberCollection cncSuggested = new CardNumberCollection();
            CheckEntryClass.CheckDataLocationsExtend(new EntryLog(), pdp, cncSuggested, out _);
            Assert.Empty(cncSuggested);
            Assert.DoesNotContain(pdp.DataLocs, d => d.DataLocation > 300);
        }

        /// <summary>
        /// Project › Output response texts, one text edited, then Project › Update response texts: the
        /// edit lands on its own answer, also when that answer is numbered 9 (Don't know) in third place.
        /// </summary>
        [Fact]
        public void ResponseTextEditedInTheOutputUpdatesItsOwnAnswer()
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            QuestionEntry q = new QuestionEntry { Name = "Q1", Text = "Agree", AnswerType = AnswerType.Single };
            q.ResponseListMake();
            foreach (string r in new[] { "Yes", "No", "Don't know" })
                q.ResponseList.Add(new QuestionResponse { Text = r });
            q.AllocateResponseNumbers();
            q.ResponseList[2].ResponseNumber = 9;
            pdp.Entries.Add(q);
            DataSet ds = null;
            ProjectAllTexts.OutputAllResponseTexts(pdp, ref ds);
            ds.Tables[0].Rows[2][ds.Tables[0].Columns.Count - 1] = "Not sure";
            ProjectAllTexts.UpdateResponseTexts(null, new ProjectDistinct { Pdp = pdp }, new EntryLog(), ds);
            Assert.Equal(new[] { "Yes", "No", "Not sure" }, q.ResponseList.Select(r => r.Text));
        }
    }
}
