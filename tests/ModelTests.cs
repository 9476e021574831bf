/*
 * Builds a small questionnaire of a question, a variable made from one of its responses and a
 * filter over both, then checks it. The filter and arithmetic checkers resolve references against
 * the project, and the entries must survive cloning and an XML round trip. SmallQuestionnaire is
 * shared with other test classes.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;
using Xunit;

namespace VeldaTro.Britenix.Tests
{
    /// <summary>
    /// The questionnaire model: a question with responses, a variable made from it and a filter.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// Q1's name is given with spaces, which the first test expects trimmed to "Q1".
        /// </summary>
        internal static ProjectDetailsPortable SmallQuestionnaire(out QuestionEntry q, out VariableEntry v, out FilterEntry f)
        {
            ProjectDetailsPortable pdp = new ProjectDetailsPortable();
            q = new QuestionEntry { Name = " Q1 ", Text = "Gender", AnswerType = AnswerType.Single, DataLocation = 10 };
            q.ResponseListMake();
            q.ResponseList.Add(new QuestionResponse { Text = "Male" });
            q.ResponseList.Add(new QuestionResponse { Text = "Female" });
            // Numbers are given only after both responses are added; SetDefaultWidth then gives
            // width 1.
            q.AllocateResponseNumbers();
            q.SetDefaultWidth();
            v = new VariableEntry { Name = "V1", AnswerType = AnswerType.Single };
            v.ResponseListMake();
            // V1's only response is made from Q1's second response, Female, and tied to Q1's name.
            v.ResponseList.Add(((QuestionResponse)q.ResponseList[1]).TurnIntoVariableResponse(q.Name));
            v.AllocateResponseNumbers();
            // F1 refers to Q1 and V1, both placed before it in the entry list.
            f = new FilterEntry { Name = "F1", Text = "Women", FilterEntryType = FilterEntryTypes.Filter, DefinitionTestSyntax = "Q1/2 + Q1/3 * !(V1/E)" };
            pdp.Entries.Add(q);
            pdp.Entries.Add(v);
            pdp.Entries.Add(f);
            return pdp;
        }

        [Fact]
        public void FilterOfASmallQuestionnaireFindsItsEntries()
        {
            ProjectDetailsPortable pdp = SmallQuestionnaire(out QuestionEntry q, out VariableEntry v, out FilterEntry f);
            Assert.Equal("Q1", q.Name);
            Assert.Equal(1, q.DataWidth);
            EntryLog log = new EntryLog();
            // Checked at position 3, F1's own place, so both earlier entries are valid references;
            // the build leaves seven parts in dtc.
            CheckFilterClass.CheckBuildFilterAt(log, pdp, "F1", 3, false, f.dtc);
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal(7, f.dtc.Count);
            Assert.Equal(1, ((DefTestEntry)f.dtc[0]).LastBase1);
        }

        [Fact]
        public void DefinitionRulesRejectForwardReferencesAndMergeRanges()
        {
            ProjectDetailsPortable pdp = SmallQuestionnaire(out _, out _, out _);
            EntryLog log = new EntryLog();
            DefTestCollection forward = new DefTestCollection("Q1/1 + F1/1");
            // Q1 at position 1 refers to F1, which comes later, so the check logs a fault and
            // marks the definition faulty.
            CheckFilterClass.CheckBuildFilterAt(log, pdp, "Q1", 1, false, forward);
            Assert.NotEmpty(log.EntryLogFaults);
            Assert.Equal(DefStatus.Faulty, forward.DefinitionStatus);

            DefTestCollection merged = new DefTestCollection("Q1/1+Q1/2+Q1/3");
            CheckFilterClass.CheckBuildFilter(new EntryLog(), pdp, merged);
            // Codes 1, 2 and 3 of one entry merge into the range 1-3, and ReplaceSyntax writes
            // that back as text.
            merged.TidyMergeRanges();
            merged.ReplaceSyntax();
            Assert.Equal("Q1/1-3", merged.DefinitionTestSyntax);
        }

        [Fact]
        public void ArithmeticReadsItsSyntaxAndEntriesSurviveXmlAndClone()
        {
            ProjectDetailsPortable pdp = SmallQuestionnaire(out QuestionEntry q, out _, out FilterEntry f);
            DefArithCollection dac = new DefArithCollection("Q1 * 2 + max(Q1,V1)");
            EntryLog log = new EntryLog();
            // Syntax is checked first, then references; V2 at position 4 comes after all three
            // entries.
            CheckArithmeticClass.CheckBuildArithSyntax(log, pdp, "V2", 4, dac);
            CheckArithmeticClass.CheckBuildArithRefs(log, pdp, "V2", 4, dac, null);
            Assert.Empty(log.EntryLogFaults);
            Assert.Equal("Q1 * 2 + max(Q1,V1)", dac.ToStringSpaced());

            // Changing the copy's response leaves the original's text as it was.
            QuestionEntry copy = (QuestionEntry)q.Clone();
            copy.ResponseList[0].Text = "X";
            Assert.Equal("Male", q.ResponseList[0].Text);

            // Both response types are passed to the serializer, so the mixed response lists round
            // trip and each entry returns as its own type.
            XmlSerializer xs = new XmlSerializer(typeof(EntryCollection), new Type[] { typeof(QuestionResponse), typeof(VariableResponse) });
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, pdp.Entries);
            EntryCollection back = (EntryCollection)xs.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(3, back.Count);
            Assert.Equal(EntryTypes.Variable, back[1].EntryType);
            Assert.Equal(f.DefinitionTestSyntaxSpaced, ((FilterEntry)back[2]).DefinitionTestSyntaxSpaced);
            Assert.Equal(2, ((QueVarEntry)back[0]).ResponseList.Count);
        }
    }
}
