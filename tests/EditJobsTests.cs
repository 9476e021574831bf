/*
 * Builds a project whose filters and variable responses refer to questions, some of them through
 * the variable. One test clears the references to two selected questions, deletes those questions
 * and reloads the project file without faults. The other selects entries by indirect reference in
 * both directions. Project() is checked before either test uses it, so each filter and response
 * has its definition built.
 */
using System.IO;
using System.Linq;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// Edit jobs of the main window through the library calls their handlers make: Remove
    /// references and Select choose by indirect reference.
    /// </summary>
    public class EditJobsTests
    {
        /// <summary>
        /// Q1, Q2, Q5; V1/1 = Q1/1 and V1/2 = Q5/2; F1 = Q1/2, F2 = Q5/1, F3 = V1/1; checked as on opening.
        /// </summary>
        static ProjectDetailsPortable Project()
        {
            ProjectDetailsPortable pdp = ProjectFileTests.SmallProject();
            // Q5 is a copy of Q1 at location 9, so it has the same responses.
            QuestionEntry q5 = (QuestionEntry)pdp.Entries[0].Clone();
            q5.Name = "Q5";
            q5.DataLocation = 9;
            pdp.Entries.Add(q5);
            VariableEntry v1 = new VariableEntry { Name = "V1", Text = "Men or No", AnswerType = AnswerType.Single };
            v1.ResponseListMake();
            v1.ResponseList.Add(new VariableResponse { Text = "Men", DefinitionTestSyntaxSpaced = "Q1/1" });
            v1.ResponseList.Add(new VariableResponse { Text = "No", DefinitionTestSyntaxSpaced = "Q5/2" });
            v1.AllocateResponseNumbers();
            pdp.Entries.Add(v1);
            pdp.Entries.Add(new FilterEntry { Name = "F1", Text = "Women", DefinitionTestSyntax = "Q1/2" });
            pdp.Entries.Add(new FilterEntry { Name = "F2", Text = "Yes", DefinitionTestSyntax = "Q5/1" });
            // F3 refers to V1 rather than to a question, which gives the chain Q1, V1, F3 that
            // indirect selection follows.
            pdp.Entries.Add(new FilterEntry { Name = "F3", Text = "Men", DefinitionTestSyntax = "V1/1" });
            EntryLog log = new EntryLog();
            CheckEntryClass.CheckBuildAll(false, log, pdp);
            Assert.Empty(log.EntryLogFaults);
            return pdp;
        }

        [Fact]
        public void RemovedReferencesAreSavedEmptyAndTheProjectScansClean()
        {
            ProjectDetailsPortable pdp = Project();
            pdp.EntryListInfoSelected = new EntryListInfoCollection();
            // Q1 is at position 1 and Q5 at position 3 of Q1, Q2, Q5.
            pdp.EntryListInfoSelected.AddKnownBase1(1, pdp.Entries[0]);
            pdp.EntryListInfoSelected.AddKnownBase1(3, pdp.Entries[2]);
            // As EditRemoveReferences does for each filter and variable response
            foreach (DefTestCollection dtc in pdp.Entries.OfType<FilterEntry>().Select(f => f.dtc)
                .Concat(pdp.Entries.OfType<VariableEntry>().SelectMany(v => v.ResponseList.Cast<VariableResponse>().Select(r => r.dtc))))
                if (pdp.EntryListInfoSelected.TestDefinitionDeleteReferences(dtc) && dtc.TidyUpDefinition())
                    dtc.ReplaceSyntax();
            // Then Edit › Delete of Q1 and Q5
            pdp.RemoveEntryBase1(3);
            // Q5 goes first at position 3; removing Q1 first would move Q5 to position 2 and make
            // position 3 the wrong entry.
            pdp.RemoveEntryBase1(1);

            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "refs.qdf");
            ProjectFileTests.Save(path, pdp);
            EntryLog log = new EntryLog();
            ProjectDetailsPortable back = ProjectFileTests.Load(path, log).Pdp;
            // The reloaded project is checked again, so the emptied definitions must still build
            // without faults.
            CheckEntryClass.CheckBuildAll(false, log, back);
            Assert.Empty(log.EntryLogFaults);
            // F2 and both V1 responses referred only to deleted questions, so their syntax is
            // empty; F3 refers to V1, which remains.
            Assert.Null(((FilterEntry)back.Entries.GetEntry("F2")).DefinitionTestSyntax);
            Assert.All(((VariableEntry)back.Entries.GetEntry("V1")).ResponseList, r => Assert.Null(((VariableResponse)r).DefinitionTestSyntax));
            Assert.Equal("V1/1", ((FilterEntry)back.Entries.GetEntry("F3")).DefinitionTestSyntax);
        }

        [Fact]
        public void SelectChooseIndirectFollowsReferencesThrough()
        {
            ProjectDetailsPortable pdp = Project();
            // Entries depending on Q1 directly or through others: V1 and F1 use it, and F3 uses
            // V1; Q5 and F2 do not.
            new EntrySelectionCriteria { ertRefName = EntryReferenceTypes.REF_INDIRECT, sRefName = "Q1" }.ChangeSelectedList(pdp);
            Assert.Equal(new[] { "V1", "F1", "F3" }, pdp.EntryListInfoSelected.Select(eli => eli.EntryGet.Name));
            new EntrySelectionCriteria { ertRefName = EntryReferenceTypes.NEED_INDIRECT, sRefName = "F3" }.ChangeSelectedList(pdp);
            // F3 needs V1, and V1 needs Q1 and Q5, so those three are selected in list order.
            Assert.Equal(new[] { "Q1", "Q5", "V1" }, pdp.EntryListInfoSelected.Select(eli => eli.EntryGet.Name));
        }
    }
}
