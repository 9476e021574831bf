#region using
using System;
using System.Windows;
using System.Windows.Forms;
using VeldaTro.Britenix.Program;
using VeldaTro.Britenix.Portable.Library;
#endregion
namespace VeldaTro.Britenix.Program {
    /// <summary>
    /// class definition to support Tool Analysis of Responses
    /// </summary>
    public class ToolResponseAnalysis {
        #region fields
        #region enums
        /// <summary>
        /// What has changed in some dialog?
        /// </summary>
        public enum WhatChanged : short { Unknown, Score, Settings }
        #endregion
        /// <summary>
        /// Set by the form before each notification: Score means only sScoreAsText and csScore
        /// changed. Settings means the check box states were all re-copied.
        /// </summary>
        public WhatChanged wcLast;
        /// <summary>
        /// When false, the form disables every control and ignores the remaining fields.
        /// </summary>
        public bool isInUse;
        /// <summary>
        /// Above 1, the form shows a count. At 1 or less, it shows sAppliesTo with
        /// ResponseAppliesTo appended.
        /// </summary>
        public int howMany;
        public int ResponseAppliesTo;
        public String sAppliesTo;
        /// <summary>
        /// This is null when no score is to be applied. Otherwise it holds the trimmed text that
        /// passed validation.
        /// </summary>
        public String sScoreAsText;
        /// <summary>
        /// Checked with sScoreAsText set means apply that score. Unchecked means remove it.
        /// </summary>
        public CheckState csScore;
        public CheckState csZero, csSuppress;
        /// <summary>
        /// The form never leaves both of these Checked after a user click.
        /// </summary>
        public CheckState csRankStart, csRankFinish;
        public CheckState csNewPage; 
        public CheckState csBase; 
        public CheckState csNoFigures; 
        public CheckState csSum; 
        public CheckState csIgnore; 
        #endregion
        #region constructors
        /// <summary>
        /// constructor for Analysis of Responses tool
        /// </summary>
        public ToolResponseAnalysis() {
            ClearAll();
        }
        #endregion
        #region methods
        /// <summary>
        /// Clear all references to the Analysis of Responses
        /// </summary>
        public void ClearAll() {
            // Indeterminate is the idle value for every flag, and the form shows it when isInUse
            // is false.
            wcLast = WhatChanged.Unknown;
            isInUse = false;
            howMany = 0;
            sAppliesTo = null;
            sScoreAsText = null;
            csSuppress = CheckState.Indeterminate;
            csZero = CheckState.Indeterminate;
            csRankStart = CheckState.Indeterminate;
            csRankFinish = CheckState.Indeterminate;
            csNewPage = CheckState.Indeterminate;
            csBase = CheckState.Indeterminate;
            csNoFigures = CheckState.Indeterminate;
            csSum = CheckState.Indeterminate;
            csIgnore = CheckState.Indeterminate;
        }
        #endregion
    }
    #region event arguments
    /// <summary>
    /// class extending EventArgs to carry to the client form
    /// which Analysis of Responses the user has selected or changed
    /// </summary>
    public class EventArgsToolResponseAnalysis : EventArgs {
        public object who;
        public ToolResponseAnalysis tra;

        /// <summary>
        /// event arguments to report selected Analysis of Responses
        /// </summary>
        /// <param name="who">calling object</param>
        /// <param name="tra">Analysis of Responses</param>
        public EventArgsToolResponseAnalysis(object who, ToolResponseAnalysis tra) {
            // who is the form that raised the event. tra is that form's live settings object, not
            // a copy.
            this.who = who;
            this.tra = tra;
        }
    }
    #endregion
}
