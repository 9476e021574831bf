/*
 * Plain data types and enums with no behaviour. RTDetails is a mutable bag of scan state: a setup
 * character buffer, a list of QPSCLLN line records, a lookahead character list, an output builder,
 * and position and character fields. The small classes and enums describe records, progress states
 * and option choices. Nothing here keeps the fields consistent with one another, so code that
 * updates positions must keep them in step with the buffers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows;
using System.Windows.Media.Animation;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.CL
{
    public class RTDetails
    {
        public const int CLPPMAXCHUNK = 3000;
        /// <summary>
        /// Sized once as 3000 * 2 + 2 = 6002 chars and never grown here.
        /// </summary>
        public char[] cbSetupLines = new char[CLPPMAXCHUNK * 2 + 2];
        /// <summary>
        /// cllnAll and szReservedList stay null until assigned, unlike NextCharBuffer and
        /// sbTempOutput, which start empty.
        /// </summary>
        public System.Collections.Generic.List<QPSCLLN> cllnAll;
        public PPScriptProgress ppwStartLine;

        public int nLineFirstPos;
        public int nLineLastPos;
        public char iffin;
        public int icx;
        public int nSequencePos;
        public int ncic;
        public int igo;
        public int nc1;
        public int rtsuln;
        public char nlic;
        public char txinit;
        public char rtchpos;
        public char rtposdpos;

        public char cSequenceCharReal;
        public char cSequenceCharUpper;

        public int ns1;
        public int nLastFew;
        public int CharBufferIndex;

        public System.Collections.Generic.List<string> szReservedList;
        public System.Collections.Generic.List<char> NextCharBuffer = new System.Collections.Generic.List<char>();

        public char ich;
        public char nextch;
        public char cThisCharReal;
        public string szLastFew;

        public int CurrentPosition;
        /// <summary>
        /// Lines count from 1 while CurrentPosition starts at 0.
        /// </summary>
        public int CurrentLine = 1;
        public FormatInfo[] LocalFiArray { get; set; }
        public char CharCPC { get; set; }
        public System.Text.StringBuilder sbTempOutput = new System.Text.StringBuilder();
    }
    public class QPSCLLN
    {
        public PPScriptProgress ppwStartLine;
        public int nCharsInLine;
        public int nStartAtChar;
        public int nHasContents;
        public string szLine;
    }

    public class QPSCLIJ
    {
        public long lCodeAddress;
        public long lWhichDest;
    }
    public class QPSCLTI
    {
        public int i4CellSize;
        public int nTablePart; // given by int division of long size
        public int nTablePartUW; // given by int division of ulong size
    }

    public enum CLProgress : int
    {
        Running = 0,
        /// <summary>
        /// Another name for Running, the state the pre-processor checks before each step.
        /// </summary>
        Working = Running,
        /// <summary>
        /// Values continue implicitly from 0, so Finished is 1, Failed 2 and Aborted 3. Because
        /// Running and Working share 0, ToString on that value may return either name.
        /// </summary>
        Finished,
        Failed,
        Aborted
    }

    public enum PPArithOp : int
    {
        /// <summary>
        /// Each enum's zero member (None, Unknown, Unchanged, CarryOn, Script, No, MoveOn) is the
        /// value an unassigned field of that type holds, so a fresh object reads as that choice.
        /// </summary>
        None = 0,
        IsMinus,
        Add,
        Subtract,
        Multiply,
        Divide
    }
    public enum PPAskType : int
    {
        Unknown = 0,
        Value,
        Single,
        Multi
    }

    public enum PPCaseSetting : int
    {
        Unchanged = 0,
        ToLower,
        ToUpper
    }

    public enum PPCommandResult : int
    {
        /// <summary>
        /// A default PPCommandResult therefore means continue rather than leave.
        /// </summary>
        CarryOn = 0,
        LeavePP,
        CheckAndLeave
    }
    public enum PPFileType : int
    {
        Script = 0,
        DB,
        CSV
    }

    public enum PPFunction : int
    {
        Unknown = 0,
        Items,
        Rows,
        Cols,
        StartInfo
    }

    public enum PPIndexType : int
    {
        Unknown = 0,
        Normal,
        DataSet,
        FileDB,
        LoopDB,
        NameSB,
        ParameterSB
    }

    public enum PPLoopType : int
    {
        Unknown = 0,
        Do,
        For,
        DB
    }

    public enum PPToDo : int
    {
        No = 0,
        ToDo,
        Done
    }

    public enum RtchOp : int
    {
        MoveOn = 0,
        MoveOnIgnore,
        StartScan,
        Scan,
        StringFound,
        StringNotFound
    }
}
