/*
 * Defines the state objects for a script preprocessor. PPScriptProgress records a reading
 * position: line, addresses, file number and flags. PPLoopDetails, PPTableDetails, PPIndexDetails
 * and PPAskDetails hold loop, table, named-index and prompt data. PPDetails gathers them into
 * stacks, lists and a queue, along with the output writer and preprocessing flags. Nothing here
 * reads or writes a script, so the order of use comes from the code that drives these objects.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using VeldaTro.Britenix.Portable;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.CL;

namespace VeldaTro.Britenix.CL
{
    public class PPScriptDetails
    {
        public string StrScriptSyntax { get; set; }
        public string StrFullFileName { get; set; }
    }

    public class PPScriptProgress
    {
        public string StrPPOutput { get; set; }
        public long LineNow { get; set; }
        public long AddLineStart { get; set; }
        public long Address { get; set; }
        public long AddressEnd { get; set; }
        public int FileNumber { get; set; }
        public bool AcceptBlanks { get; set; }
        public bool DoPPCode { get; set; }
        public char NextChar { get; set; }

        public PPScriptProgress()
        {
            LineNow = 1;
            AddressEnd = -1;
            DoPPCode = true;
        }
        /// <summary>
        /// MemberwiseClone copies every field. All fields are value types or strings, so later
        /// changes to the copy's counters never reach the original.
        /// </summary>
        public PPScriptProgress Clone()
        {
            return (PPScriptProgress)MemberwiseClone();
        }
    }

    public class PPLoopDetails
    {
        /// <summary>
        /// Holds a PPScriptProgress reference, not a copy, so a clone is needed if the stored
        /// position must not change while reading goes on.
        /// </summary>
        public PPScriptProgress FdLoopStart { get; set; }
        public List<long> ForList { get; set; }
        public PPLoopType LoopType { get; set; }
        public long LoopIncrement { get; set; }
        public long LoopEndValue { get; set; }
        public int LoopIndex { get; set; }
        public int LoopStackLevel { get; set; }
        public int CountBeforeLoop { get; set; }
        public int TimesRound { get; set; }
        public int LastTime { get; set; }
    }

    public class PPTableDetails
    {
        public SpreadFileDetails Sfd { get; set; }
        public DataTable DtFound { get; set; }
        public DataRow CurrentRow { get; set; }
        public string StrContents { get; set; }

        public PPTableDetails()
        {

        }
        public PPTableDetails(SpreadFileDetails sfdIn)
        {
            Sfd = sfdIn;
        }

        /// <summary>
        /// Only Sfd and DtFound are cleared. CurrentRow and StrContents keep their values.
        /// </summary>
        public void Free()
        {
            Sfd = null;
            DtFound = null;
        }
    }

    public class PPIndexDetails
    {
        public PPTableDetails TableDetailsAll { get; set; }
        public PPScriptProgress SubroutineDetails { get; set; }
        public PPIndexType IndexType { get; set; }
        public long Value { get; set; }
        public int Columns { get; set; }
        public int LoopOpen { get; set; }
        public int ReplaceSB { get; set; }
        public string StrName { get; set; }
        public string StrText {  get; set; }
        public bool HasValue { get; set; }
        public bool HasText { get; set; }
        public PPIndexDetails()
        {
            // StrText starts empty rather than null. StrName is still null until set.
            StrText = "";
        }
        /// <summary>
        /// The copy is shallow: TableDetailsAll and SubroutineDetails still point to the same
        /// objects, so changes made through one copy show in the other.
        /// </summary>
        public PPIndexDetails Clone()
        {
            return (PPIndexDetails)MemberwiseClone();
        }
    }

    public class PPAskDetails
    {
        public PPAskType AskType {  get; set; }
        public int AskIndex { get; set; }
        public int AskDataSet {  get; set; }
        public int AskDataSetOut { get; set; }

    }

    public class PPDetails
    {
        /// <summary>
        /// Size limits used by the preprocessor. CLPPLASTFEWMIN (100) is the starting value of
        /// LastFewKeep.
        /// </summary>
        public const int CLPPMAXCHUNK = 3000;
        public const int CLPPLASTFEWMIN = 100;
        public const int CLPPLASTFEWMAX = 400;

        public StreamWriter StreamPPOutput { get; set; }
        /// <summary>
        /// Stack of reading positions, one per nested script being read.
        /// </summary>
        public Stack<PPScriptProgress> InsertScriptDetails { get; set; }     // for reading script files
        public List<PPScriptProgress> DataSetDetailsAll { get; set; }           // for reading tables contents
        public Stack<PPLoopDetails> LoopDetailsAll { get; set; }
        public Stack<List<PPIndexDetails>> PushPopStack { get; set; }
        public List<PPIndexDetails> IndexDetailsAll { get; set; }
        public List<PPScriptDetails> ScriptDetailsAll { get; set; }
        public Queue<char> QueueLastFew { get; set; }

        public PPScriptProgress FileDetailsEntered { get; set; }
        public PPScriptProgress ThisTimeDetails { get; set; }
        public PPScriptProgress ScriptDetailsCurrent { get; set; }
        public PPAskDetails AskDetails { get; set; }
        
        public PPToDo EscapeNeeded { get; set; }      // if a loop or an if is to be found later continue past that
        public PPToDo ExtraTextNeeded {  get; set; }

        public string StrKeepOutput { get; set; }
        public int StackLevel { get; set; }
        public int DepthInCode { get; set; }
        public int LineToGo { get; set; }     // seek forwards for a such a label or a } for a subroutine end
        public int LoopLast { get; set; }     // if we last did a loop command save it
        public int FormSpecLocal { get; set; }
        public int FormSpecGlobal { get; set; }
        public int LastFewKeep { get; set; }
        public int PlaceForFormspec { get; set; }

        public bool DoingSkip { get; set; }   // true if #skip or #ask has been carried out once
        public bool AllDone { get; set; }
        public bool DoingSLE { get; set; }
        public bool NoPPInDB { get; set; }
        public bool NoPPInCSV { get; set; }
        public bool PPInfo { get; set; }
        public bool IsUsingCompiler { get; set; }

        public char Terminator { get; set; }


        /// <summary>
        /// Every collection plus ScriptDetailsCurrent and AskDetails are created here, so they are
        /// never null after construction. StreamPPOutput, FileDetailsEntered and ThisTimeDetails
        /// stay null until assigned. LastFewKeep starts at 100 and Terminator at ','.
        /// </summary>
        public PPDetails()
        {
            InsertScriptDetails = new Stack<PPScriptProgress>();
            DataSetDetailsAll = new List<PPScriptProgress>();
            LoopDetailsAll = new Stack<PPLoopDetails>();
            QueueLastFew = new Queue<char>();
            IndexDetailsAll = new List<PPIndexDetails>();
            ScriptDetailsAll = new List<PPScriptDetails>();
            PushPopStack = new Stack<List<PPIndexDetails>>();
            ScriptDetailsCurrent = new PPScriptProgress();
            AskDetails = new PPAskDetails();

            LastFewKeep = CLPPLASTFEWMIN;
            Terminator = ',';
        }
    }
}
