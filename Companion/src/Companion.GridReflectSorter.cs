using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Reflection;
using System.Xml.Serialization;


    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;



namespace VeldaTro.Britenix.Program {
    public partial class Companion {

        #region "GridVariables"

        /// <summary>
        /// A grid currently consists of a group of variables of the same type. MakeGridVariables collects the
        /// variables to make a new grid where, by default, the data will be 2 columns wide. Each variable
        /// must have the same question as the fist, either an open question (any number of digits), or
        /// a single choice question with the same response count. The number on the end of the variable
        /// is the column number of the grid. The new grid can be created for a subset of respondents
        /// by creating a new subset group.
        /// </summary>
        private void MakeGridVariables() {

            if ( HasNoEntries() || SetSelectedList( true ) <= 0 ) return;

            EntryCollection ec = null;
            List<string> lt = null;
            string gridName = null;
            int maxDataWidth = 0;
            int maxCategoryCount = 0;

            // A special case with only one entry selected is to select x in xqa1..5 or similar question names

            if ( pdMain.Pdp.EntryListInfoSelected.Count == 1 ) {

                String eName = pdMain.Pdp.EntryListInfoSelected[0].EntryGet.Name;

                // The base name is everything before the last '%', '_' or '.'. If the separator is
                // missing or is the first character, the base name would be empty, so the grid is
                // refused.
                Int32 pos = eName.LastIndexOfAny( new Char[] { '%', '_', '.' } );
                if ( pos < 1 || pos == eName.Length ) {
                    MessageBox.Show( AllTexts.ERR_Grid_Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                    return;
                }

                // Must be a letter in the name and all in a contiguous group

                String baseName = eName.Substring( 0, pos );
                CreateSTP.GetGridRowEntries( pdMain.Pdp, baseName, out ec, out lt );
                gridName = "VGRIDE_" + baseName;

                if ( pdMain.Pdp.EntryFindEntryBase1( gridName ) > 0 ) {
                    MessageBox.Show( AllTexts.ERR_Name_Duplicate + Environment.NewLine + gridName, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                    // Clearing the name makes the suffix search below choose a free VGRIDE_n name.
                    gridName = null;       // Calls for an unused grid variable name in the VGRIDE_n format
                }

            } else {

                ec = new EntryCollection();
                lt = new List<string>();
                AnswerType answerType = AnswerType.SingleChoice;

                foreach ( EntryListInfo eli in pdMain.Pdp.EntryListInfoSelected ) {

                    Entry e = eli.EntryGet;

                    if ( !e.HasResponseFromList && !e.HasResponseAsValue && !e.HasResponseAsText ) {
                        MessageBox.Show( AllTexts.ERR_Grid_Type + Environment.NewLine + e.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        return;
                    }

                    // The first entry sets the answer type, the category count, the initial data
                    // width and the proposed grid name that all later entries are checked against.
                    if ( ec.Count == 0 ) {
                        answerType = e.AnswerType;
                        gridName = "VGRIDE_" + e.Name;
                        if ( pdMain.Pdp.EntryFindEntryBase1( gridName ) > 0 ) {
                            gridName = null;
                        }
                        if ( e.HasResponseFromList ) {
                            maxCategoryCount = e.NumberOfResponses();
                        }

                        var qve = e as QueVarEntry;
                        if ( qve != null ) {
                            maxDataWidth = qve.DataWidth;
                        }
                    }

                    // Every entry must have the first entry's answer type, except that single and
                    // multiple choice entries with response lists may be mixed in one grid.
                    if ( e.AnswerType != answerType ) {
                        if ( !e.HasResponseFromList || ( answerType != AnswerType.SingleChoice && answerType != AnswerType.MultipleChoice ) ) {
                            MessageBox.Show( AllTexts.ERR_Grid_Type + Environment.NewLine + e.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                            return;
                        }
                    }

                    // maxCategoryCount comes from the first entry, so every list entry must have
                    // exactly that many responses to make one grid.
                    if ( e.HasResponseFromList && e.NumberOfResponses() != maxCategoryCount ) {
                        MessageBox.Show( AllTexts.ERR_Grid_Responses + Environment.NewLine + e.Name, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        return;
                    }

                    var qv = e as QueVarEntry;
                    if ( qv != null && qv.DataWidth > maxDataWidth ) {
                        maxDataWidth = qv.DataWidth;
                    }

                    ec.Add( e );
                    lt.Add( e.TextWithoutName );
                }
            }

            // Covers a name that was cleared as a duplicate, and also the case where no entry was
            // taken. The first unused VGRIDE_1..VGRIDE_9999 is taken; if all of them are in use,
            // gridName stays empty.
            if ( String.IsNullOrWhiteSpace( gridName ) ) {
                for ( int suffix = 1; suffix < 10000; suffix++ ) {
                    var testGridName = "VGRIDE_" + suffix.ToString();
                    if ( pdMain.Pdp.EntryFindEntryBase1( testGridName ) <= 0 ) {
                        gridName = testGridName;
                        break;
                    }
                }
            }

            ParseGeneral.ScanTexts( lt, out String outerText, out String textSide );           // Strip shared texts
            Int32 startSpacing = outerText.Length;

            Int32 sideSpacing = textSide.Length;
            // Column letters a..z are only added when there are 26 or fewer entries, because
            // GetExcelColumnName would go on to two-letter names after that.
            Boolean hasLetters = ( ec.Count <= 26 );
            VariableEntry ve = new VariableEntry() { Name = gridName, Text = "...", AnswerType = AnswerType.Multi };
            ve.ResponseList = new ResponseCollection();

            // Get the text for each entry: crosstab needed for syntax

            for ( Int32 i = 0; i < ec.Count; i++ ) {

                Entry etr = ec[ i ];

                String text;
                // Each entry text loses the shared leading part and the shared trailing part that
                // ScanTexts found, so what remains is the distinct text for each column. With a
                // 10-character prefix and a 4-character suffix, a 20-character text keeps its 6
                // middle characters.
                text = lt[ i ].Substring( startSpacing, lt[ i ].Length - startSpacing - sideSpacing ).Trim();
                // A text that is only the shared parts would become empty, so a single space
                // stands in for it as the response text.
                if ( text == "" ) text = " ";
                if ( i == 0 ) {
                    text = "...\\" + text;
                }
                if ( hasLetters == true ) {
                    text = text + Environment.NewLine + "(" + ExcelCellNames.GetExcelColumnName( i + 1 ).ToLower() + ")";   // Num&letters
                }

                VariableResponse vr = new VariableResponse() {
                    Text = text,
                    dtc = new DefTestCollection( new DefTestEntry( etr.Name, true, etr.HasResponseAsValue ? DefTestTypes.AnswerIsThisValue : DefTestTypes.AnswerIsThisOption ) )
                        { DefinitionStatus = DefStatus.Active }
                };
                vr.dtc.ReplaceSyntax();
                ve.ResponseList.Add( vr );

            }

            ve.AllocateResponseNumbers();

            // Now add in the grid name and response names -- a variable with results a copy of the first variable

            VariableEntry vt = new VariableEntry() { Name = "VGRIDT_" + gridName.Substring( 7 ) };
            vt.Text = outerText + " ... " + textSide;

            vt.AnswerType = ec[0].AnswerType;
            var qve1 = (ec[0] as QueVarEntry);
            if ( qve1 != null && qve1.HasResponseFromList ) {

                vt.ResponseList = new ResponseCollection();

                // New response list has only one definition per response: no others

                foreach ( Response rb in qve1.ResponseList ) { 
                    VariableResponse trb = rb.CloneAsVariableResponse();
                    // Each copied response keeps its text and number, but its only definition is
                    // "any answer", so no original definition is carried over.
                    DefTest ddd = new DefTest( DefTestTypes.AnyAnswer );           // No definition of what is a response
                    trb.dtc = new DefTestCollection( ddd );
                    trb.dtc.ReplaceSyntax();
                    vt.ResponseList.Add( trb );
                }
                vt.AllocateResponseNumbers();
            } else {
                if ( qve1 != null && qve1.HasResponseAsValue ) {
                    // A numeric source gets a constant Missing value definition in place of a
                    // response list.
                    DefArithValueConstant dac = new DefArithValueConstant( new MRdouble( GeneralTypes.Missing ) );
                    vt.dac = new DefArithCollection( dac );
                    vt.dac.ReplaceSyntax();
                }
            }

            var qvt = ( vt as QueVarEntry );
            if ( qvt != null ) {
                qvt.DataWidth = maxDataWidth;
            }

            // Place both the variables at the end of the list of entries and mark them as selected

            pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();

            // AddEntry returns a zero-based position, and the selection and list box here use
            // base1 indexes.
            Int32 newIndex = pdMain.Pdp.AddEntry( ve, true ) + 1;        // Make listBox index from base1
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1( newIndex, ve );
            SetHighlightedInEntryList( newIndex, true, true );
            newIndex = pdMain.Pdp.AddEntry( vt, true ) + 1;
            pdMain.Pdp.EntryListInfoSelected.AddKnownBase1( newIndex, vt );
            SetHighlightedInEntryList( newIndex, true, true );

            SelectedHasChanged( false );
            CompanionTools.ProjectHasBeenChanged( pdMain, this );
            // The selection is cleared only after SelectedHasChanged and the project-changed
            // notice have been given the new selection.
            pdMain.Pdp.EntryListInfoSelected.Clear( );
            EntryUpdate( false, false );
        }

        #endregion



        #region "ReflectAllow"

        // For a Reflect project only questions can be deleted etc.

        private bool AllowSelectedEntriesReflect() {

            if ( pdMain.Pdp.ProjectIsReflect ) {
                // In a Reflect project a single variable entry in the selection blocks the whole
                // operation.
                for ( Int32 i = pdMain.Pdp.EntryListInfoSelected.Count - 1; i >= 0; i-- ) {
                    if ( pdMain.Pdp.EntryListInfoSelected[i].EntryGet.EntryType == EntryTypes.VariableE) {
                        MessageBox.Show( AllTexts.ERR_Reflect_NotQuestions, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        return false;
                    }
                }
            }
            return true;
        }

        private bool AllowClipEntriesReflect( ProjectDetailsPortable PdpClip ) {

            if ( pdMain.Pdp.ProjectIsReflect ) {
                // Pasted entries are checked the same way, and one variable entry rejects the
                // whole clipboard.
                foreach ( Entry e in PdpClip.Entries ) {
                    if ( e.EntryType == EntryTypes.VariableE ) {
                        MessageBox.Show( AllTexts.ERR_Reflect_NotQuestions, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion


        #region "ListViewSorter"

        /// <summary>
        /// Sort the two items in a specified manner as directed by the column sorter.  
        /// 0 is before 1 (order of A and B and equal)
        /// compares two items: for the string compare use compare to handle nulls
        /// </summary> 
        private class listViewEntries_ItemSorter : System.Collections.IComparer {

            /// <summary>
            /// The column to be sorted.
            /// </summary>
            private Int32 lvSortColumn;
            internal Int32 ListViewSortColumn {
                get { return lvSortColumn; }
                set { lvSortColumn = value; }
            }

            /// <summary>
            /// Is numeric for userHeadings, internal otherwise
            /// </summary>
            private Boolean lvIsNumeric;
            internal Boolean ListViewIsNumeric {
                set { lvIsNumeric = value; }
            }

            public Int32 Compare( Object objectA, Object objectB ) {

                ListViewItem listViewItemA = (ListViewItem)objectA;
                ListViewItem listViewItemB = (ListViewItem)objectB;

                // If neither has an entry return equal

                if ( listViewItemA.Tag == null && listViewItemB.Tag == null ) {
                    return 0;
                }
                if ( listViewItemA.Tag == null ) {
                    return 1;   // Instruct ListView to put at end of list
                }
                if ( listViewItemB.Tag == null ) {
                    return -1;  // Instruct ListView to put at end of list
                }

                // Save a little time because the most common sort is on column 0

                if ( lvSortColumn == 0 ) {
                    return StringMixed.DoCompare(listViewItemA.Text, listViewItemB.Text);
                }

                // If the column sort is numeric make blanks or NA sort on the end

                if ( lvSortColumn == 1 || lvIsNumeric ) {

                    String NAString = AllTexts.INF_List_NotApplicable;
                    String stringA = listViewItemA.SubItems[ lvSortColumn ].Text;
                    String stringB = listViewItemB.SubItems[ lvSortColumn ].Text;

                    Int32 i = Int32.MaxValue;

                    if ( stringA != null && stringA != "" ) {
                        if( stringA == NAString ) {
                            i -= 1;                                                  // NA Just before blank for ascending sort
                        } else {
                            i = Convert.ToInt32( stringA );
                        }
                    }

                    Int32 j = Int32.MaxValue;

                    if ( stringB != null && stringB != "" ) {
                        if ( stringB == NAString ) {
                            j -= 1;
                        } else {
                            j = Convert.ToInt32( stringB );
                        }
                    }

                    return i.CompareTo( j );
                }

                // Alphabetical sort, but make empty cells sort last


                String stringX = listViewItemA.SubItems[ lvSortColumn ].Text;
                String stringY = listViewItemB.SubItems[ lvSortColumn ].Text;

                // Are both empty: then equal

                if ( ( stringX == null || stringX == "" ) && ( stringY == null || stringY == "" ) ) return 0;

                if ( stringX == null || stringX == "" ) return 1;                 // Push empties to the end: nulls

                if ( stringY == null || stringY == "" ) return -1;                // Push empties to the end

                // Use string compare to handle culture issues and nulls

                return String.Compare( listViewItemA.SubItems[ lvSortColumn ].Text, listViewItemB.SubItems[ lvSortColumn ].Text );
            }
        }

        #endregion




        /// <summary>
        /// Companion can be started from Exeute as standard, questionnaire: if so store the fact
        /// </summary>
        public enum QifUsage {
            ForInput,
            ForCati
        }

        public enum StartCompanionOptions {
            OpenProject,
            OpenTables,
            Export
        }


    }
}
