/*
 * Holds one set of response settings as plain public fields, plus an event-argument class that
 * carries that set together with its sender. The constructor calls ClearAll, so a new instance
 * starts with every check state Indeterminate, the references null, the count zero and the last
 * change Unknown. Callers then fill in the fields and pass the object on through
 * EventArgsToolResponseInput.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program {
    public class ToolResponseInput {
        // Members
        public WhatChanged wcLast;  // What was last action
        public bool isInUse;        // Prevents re-entry
        public int howMany;
        public int ResponseAppliesTo;
        public string sAppliesTo;
        public BaseFilter bfResponse;
        public RoutingAfterBlock rabResponse;
        public CheckState csSuspend;
        public CheckState csRefuse;
        public CheckState csSingle;
        public CheckState csFixed;
        public CheckState csEmbedded;
        public CheckState csIgnore;
        public CheckState csFilter;
        public CheckState csRouting;

        // Constructor
        public ToolResponseInput() {
            ClearAll();
        }

        // Clear all
        public void ClearAll() {
            wcLast = WhatChanged.Unknown;
            isInUse= false;
            howMany = 0;
            sAppliesTo= null;
            bfResponse= null;
            rabResponse= null;
            csSuspend = CheckState.Indeterminate;
            csRefuse = CheckState.Indeterminate;
            csSingle = CheckState.Indeterminate;
            csFixed = CheckState.Indeterminate;
            csEmbedded = CheckState.Indeterminate;
            csIgnore = CheckState.Indeterminate;
            csFilter = CheckState.Indeterminate;
            csRouting = CheckState.Indeterminate;
            }

        // Enumerators
        public enum WhatChanged : short {
            Unknown = 0,
            Filter = 1,
            Routing = 2,
            Settings = 3,
            }
        
        }
    
    // Event arguments
    public class EventArgsToolResponseInput : EventArgs {
        public Object who;
        public ToolResponseInput tri;
        /// <summary>
        /// Both references are stored as given, so handlers see the same mutable settings object
        /// the sender holds.
        /// </summary>
        public EventArgsToolResponseInput(Object who, ToolResponseInput tri) {
            this.who = who;
            this.tri = tri;
            }
        }
    }
