using System;
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One line of the history kept beside a data file: when, who, what was done, and extra details
    /// </summary>
    public class HistoryFileLine
    {
        /// <summary>
        /// Ending added to the data file's name for its history file
        /// </summary>
        private const string HistoryEnding = ".hst";

        /// <summary>
        /// Data file the line is about
        /// </summary>
        public string strFileName;
        /// <summary>
        /// What was done
        /// </summary>
        public string strAction;
        /// <summary>
        /// Value of the action (e.g. seconds taken)
        /// </summary>
        public string strValue;
        /// <summary>
        /// First extra detail
        /// </summary>
        public string strExtra1;
        /// <summary>
        /// Second extra detail
        /// </summary>
        public string strExtra2;
        /// <summary>
        /// Third extra detail
        /// </summary>
        public string strExtra3;

        /// <summary>
        /// Line for the file and action given
        /// </summary>
        public HistoryFileLine(string fileName, string action)
        {
            strFileName = fileName;
            strAction = action;
        }

        /// <summary>
        /// Add the line, tab separated, to the end of the data file's history file
        /// </summary>
        public void HistoryFileAdd()
        {
            string[] fields = { DateTime.Now.ToString("s"), Environment.UserName, strAction, strValue, strExtra1, strExtra2, strExtra3 };
            File.AppendAllText(strFileName + HistoryEnding, string.Join("\t", fields) + Environment.NewLine);
        }
    }
}
