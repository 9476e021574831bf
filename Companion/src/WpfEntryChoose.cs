/*
 * Shows a modal list of the project's entries, narrowed by a chooser kind, and lets the user pick
 * one entry or, for two kinds, several. The constructor stores the settings, the entry source, the
 * kind, a response count, a name to preselect and a name to exclude, and then waits for Loaded.
 * Loaded sets up the list view and calls SelectAnEntryShow, which walks Pdp.Entries in order,
 * drops entries that fail the kind's test, wraps each kept one in ListViewEntryChooseData and
 * picks the starting selection. OK, Return and double-click all go through CloseIfOK, which needs
 * a selection and sets DialogResult to true; for AnyWithSimilarResponses it first checks that the
 * picked entries have equal response counts.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfEntryChoose : Window
    {
        # region Fields

        /// <summary>
        /// Chooser kinds, each matched by one branch of the filter chain in SelectAnEntryShow.
        /// Unknown and NoResponse have no branch, so they reach the final else, nothing is listed,
        /// and the dialog closes itself with DialogResult false.
        /// </summary>
        public enum EntryChooseTypes : short
        {
            Unknown, Single, Multi, Integer, Float, Character, Date, Time,
            Verbatim, NoResponse, FiltersOnly, WithResponses, WithResponsesForTables,
            WithResponsesCount, WithResponsesOldGrid, WithResponsesNewGrid,
            WithRange, WithText, QuestionWithResponses, MultiOrInteger, IntegerOrFloat, 
            AnyWithData, AnyQuestionAfter, AnyWithReferences, AnyUsableInLogic,
            AnyUsableInArithmetic, AnyForWeightTargets, AnyWithSimilarResponses,
            AnyWithUsableValues
        }

        private ProjectSettings psMain = null;
        private ProjectDetailsPortable Pdp = null;
        /// <summary>
        /// Chooser kind for this dialog. It decides which entries are listed, whether several can
        /// be picked (only AnyWithSimilarResponses and AnyWithUsableValues), and whether the
        /// default selection is the first row (AnyWithData) or the last row.
        /// </summary>
        private EntryChooseTypes sant = EntryChooseTypes.Unknown;
        private int number = -1; // this is used only for x.WithResponsesCount
        /// <summary>
        /// Compared case-insensitively with each entry name in SelectAnEntryShow. It marks where
        /// the starting selection goes, even when that entry itself is not listed.
        /// </summary>
        private string sNameAtStart = null;
        /// <summary>
        /// An entry with this name (case-insensitive) is never listed. The start-name flag is set
        /// before this check, so preselecting the excluded name moves the selection to a
        /// neighbouring row.
        /// </summary>
        private string sForbidden = null;
        /// <summary>
        /// Rebuilt on every Loaded and then bound as the list view's ItemsSource. The
        /// start-selection index computed in SelectAnEntryShow is a position in this collection.
        /// </summary>
        public ObservableCollection<ListViewEntryChooseData> lvecdList = null;

        # endregion Fields

        # region Constructors

        /// <summary>
        /// Only stores its inputs and sets the window font. The list is filled later, from the
        /// Loaded handler, using these stored values.
        /// </summary>
        public
        WpfEntryChoose(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, 
        EntryChooseTypes santIn, int numberIn, string sEntryNameAtStart, string sEntryForbidden = null)
        {
            InitializeComponent();
            psMain = psMainIn;
            this.Pdp = pdpIn;
            this.sant = santIn;
            number = numberIn;
            sNameAtStart = sEntryNameAtStart;
            sForbidden = sEntryForbidden;

            this.FontFamily
                = WpfHandleProjectSettings.GetFontFamilyGeneralWpf ( psMain );
            this.FontSize
                = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf ( psMain );

            this.Loaded += new RoutedEventHandler ( WpfEntryChoose_Loaded );
        }

        # endregion Constructors

        # region Eventhandlers

        /// <summary>
        /// Creates a fresh collection, applies the list-view font from the settings, and sets
        /// single or multiple selection from the kind. It then hooks double-click and key handling
        /// and builds the list.
        /// </summary>
        private
        void WpfEntryChoose_Loaded ( Object sender, RoutedEventArgs e )
        {
            lvecdList = new ObservableCollection<ListViewEntryChooseData> ();
            listViewEntryChoose.FontFamily
                = WpfHandleProjectSettings.GetFontFamilyListViewWpf ( psMain );
            listViewEntryChoose.FontSize
                = WpfHandleProjectSettings.GetFontSizeListViewScaledWpf ( psMain );

            // Only these two kinds allow more than one pick. CloseIfOK compares response counts
            // only for AnyWithSimilarResponses.
            if ( sant == EntryChooseTypes.AnyWithSimilarResponses ||
                 sant == EntryChooseTypes.AnyWithUsableValues)
            {
                listViewEntryChoose.SelectionMode = SelectionMode.Multiple;
            }
            else
            {
                listViewEntryChoose.SelectionMode = SelectionMode.Single;
            }

            listViewEntryChoose.MouseDoubleClick += listViewEntryChoose_MouseDoubleClick;
            // PreviewKeyDown on the window runs before child controls see the key. Return pressed
            // anywhere in the dialog therefore tries to close it with OK, and the key is marked
            // handled.
            PreviewKeyDown += WpfEntryChoose_PreviewKeyDown;

            SelectAnEntryShow ();
        }

         private
        void Help_Executed ( Object sender, RoutedEventArgs rea )
        {
            // Opens the help topic for this dialog and marks the command handled.
            Pdp.DoHelpCall ( "entry_choose" );
            rea.Handled = true;
        }

        private
        void WpfEntryChoose_PreviewKeyDown ( Object sender, KeyEventArgs e )
        {
            if ( e.Key == Key.Return )
            {
                CloseIfOK ();
                e.Handled = true;
            }
        }

        private
        void ButtonCancel_Click ( Object sender, RoutedEventArgs e )
        {
            // Cancel sets DialogResult to false before closing, so the caller sees a refusal.
            DialogResult = false;
            Close ();
        }

        private
        void ButtonOK_Click ( Object sender, RoutedEventArgs e )
        {
            CloseIfOK ();
        }

        private
        void listViewEntryChoose_MouseDoubleClick ( Object sender, MouseButtonEventArgs e )
        {
            // A double-click with no row selected does nothing, so the no-selection error box is
            // not shown here.
            if ( listViewEntryChoose.SelectedItems.Count > 0 )
            {
                CloseIfOK ();
            }
        }

        /// <summary>
        /// Shared accept path. It refreshes the label, rejects an empty selection with an error
        /// box, and may ask for confirmation. Only when it passes does it set DialogResult to true.
        /// </summary>
        private
        void CloseIfOK ()
        {
            ShowWhichSelected ();
            Int32 iInSelection = listViewEntryChoose.SelectedItems.Count;
            if ( iInSelection <= 0 )
            {
                MessageBox.Show ( AllTexts.ERR_Selected_None,
                    AllTexts.INF_Banner_User,
                    MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }

            // Looks up each selected entry by name and compares its ResponseList.Count with the
            // first count found. For example, counts 5, 5 and 7 set bGo to false. A count of 0
            // never becomes the baseline because 0 marks "not set yet", so the next entry's count
            // is used instead. Names the lookup cannot find (result 0 or less) are skipped.
            if ( iInSelection > 1 && sant == EntryChooseTypes.AnyWithSimilarResponses )
            {
                Boolean bGo = true;
                Int32 iFirst = 0;
                for ( Int32 i = 0;  i < listViewEntryChoose.SelectedItems.Count; i++ )
                {
                    String sEntryName
                        = ( (ListViewEntryChooseData)listViewEntryChoose.SelectedItems [ i ] ).Entry_Name;
                    // Returns a 1-based position in Pdp.Entries, which is why 1 is subtracted
                    // before indexing.
                    Int32 iBase1
                        = Pdp.Entries.EntryFindEntryBase1 ( sEntryName, 0 );
                    if ( iBase1 > 0 )
                    {
                        QueVarEntry qve = (QueVarEntry) Pdp.Entries [ iBase1 - 1 ];
                        if ( iFirst == 0 )
                        {
                            iFirst = qve.ResponseList.Count;
                        }
                        else if ( iFirst != qve.ResponseList.Count )
                        {
                            bGo = false;
                        }
                    }
                }
                if (! bGo )
                {
                    // Any answer other than Yes returns and keeps the dialog open, so the user can
                    // change the selection.
                    if ( MessageBox.Show ( AllTexts.QUE_Selected_Size,
                        AllTexts.INF_Banner_Question,
                        MessageBoxButton.YesNo, MessageBoxImage.Question )
                        != MessageBoxResult.Yes )
                    {
                        return;
                    }
                }
            }

            DialogResult = true;
            Close ();
        }

        /// <summary>
        /// Keeps the label below the list in step with the current selection.
        /// </summary>
        private
        void listViewEntryChoose_SelectionChanged ( Object sender,
        SelectionChangedEventArgs e )
        {
            ShowWhichSelected ();
        }

        # endregion Eventhandlers

        # region Utilities

        /// <summary>
        /// Rebuilds lvecdList from Pdp.Entries. The filter chain keeps each entry that passes its
        /// kind's test, and the rest are skipped with continue. It then selects a starting row and
        /// scrolls to it, or closes the dialog with false when nothing qualifies.
        /// </summary>
        private
        void SelectAnEntryShow ()
        {
            // Saved so the finally block can put it back, even when the walk throws.
            Cursor cursorOld = listViewEntryChoose.Cursor;

            Int32 iCountForSelection = 0; // total number of lines in the list for display
            // -2 means no start-name entry was met, or the match was never consumed. It is then
            // replaced by the kind's default row.
            Int32 iWhichForSelected = -2; // iSelected
            try
            {
                listViewEntryChoose.Items.Clear ();
                Boolean bNameAtStartFound = false;

                // i is 1-based and is stored as Sequence. Sequence is therefore the entry's
                // position in Pdp.Entries, not its row number in the list.
                for ( Int32 i = 1; i <= Pdp.Entries.Count; i++ )
                {
                    Entry eCurrent = Pdp.Entries [ i - 1 ];

                    // The flag is set before the exclusion and kind checks. A matching entry that
                    // is itself skipped still causes the next listed entry to consume the flag.
                    if ( sNameAtStart != null &&
                        String.Compare ( eCurrent.Name, sNameAtStart, true ) == 0 )
                    {
                        bNameAtStartFound = true;
                    }
                    if ( sForbidden != null )
                    {
                        if ( String.Compare ( eCurrent.Name, sForbidden, true ) == 0 )
                        {
                            continue;
                        }
                    }

                    // The plain answer-type kinds, from Character through Verbatim, keep only
                    // entries whose AnswerType equals the matching value. They do not check the
                    // entry type.
                    if ( sant == EntryChooseTypes.Character )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Character )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Date )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Date )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Float )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Float )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Integer )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Integer )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Multi )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Multi )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Single )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Single )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Time )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Time )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.Verbatim )
                    {
                        if ( eCurrent.AnswerType != AnswerType.Verbatim )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.FiltersOnly )
                    {
                        // Keeps filter entries only.
                        if ( eCurrent.EntryType != EntryTypes.Filter )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithResponses )
                    {
                        // Keeps questions and variables that take responses from a list.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.HasResponseFromList )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithResponsesForTables )
                    {
                        // Same as WithResponses, but also drops names that
                        // CheckTablesClass.IsNewGridNameText accepts.
                        if ( !eCurrent.IsQuestionOrVariable || !eCurrent.HasResponseFromList )
                        {
                            continue;
                        }
                        if ( !CheckTablesClass.IsNewGridNameText(eCurrent.Name) )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithResponsesCount )
                    {
                        if ( !eCurrent.IsQuestionOrVariable || !eCurrent.HasResponseFromList )
                        {
                            continue;
                        }
                        // Compares against the count passed to the constructor. For example,
                        // number 4 keeps only list entries that return 4 from NumberOfResponses().
                        if ( eCurrent.NumberOfResponses() == number )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithResponsesOldGrid )
                    {
                        if ( !eCurrent.IsQuestionOrVariable || !eCurrent.HasResponseFromList )
                        {
                            continue;
                        }
                        // The name must contain '%' or '_', and the last of them must not be the
                        // final character. For example, "Q5_2" gives iFrag 2, which is less than
                        // Length-1 (3), so it is kept. "Q5_" gives iFrag 2, which equals Length-1
                        // (2), so it is dropped. "Q5" gives -1, so it is dropped.
                        Int32 iFrag = eCurrent.Name.LastIndexOfAny(new Char [] { '%','_' } );
                        if ( iFrag < 0 )
                        {
                            continue;
                        }
                        if ( iFrag < eCurrent.Name.Length - 1 )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithResponsesNewGrid )
                    {
                        // Keeps list entries whose names pass IsNewGridName but fail
                        // IsNewGridNameText.
                        if ( !eCurrent.IsQuestionOrVariable || !eCurrent.HasResponseFromList
                            || !CheckTablesClass.IsNewGridName(eCurrent.Name) )
                        {
                            continue;
                        }
                        if ( !CheckTablesClass.IsNewGridNameText(eCurrent.Name) )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithRange )
                    {
                        // Keeps questions and variables that have responses either from a list or
                        // as values.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.HasResponseFromList )
                        {
                        }
                        else if ( eCurrent.HasResponseAsValue )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.WithText )
                    {
                        // Keeps only question entries, not variables, whose answer type is
                        // Character or Verbatim.
                        if ( eCurrent.EntryType != EntryTypes.Question )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Character )
                        {
                        }
                        else if ( eCurrent.AnswerType == AnswerType.Verbatim )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.MultiOrInteger )
                    {
                        // Keeps questions and variables whose answer type is Multi or Integer.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Multi )
                        {
                        }
                        else if ( eCurrent.AnswerType == AnswerType.Integer )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.IntegerOrFloat )
                    {
                        // Keeps questions and variables whose answer type is Integer or Float.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Integer )
                        {
                        }
                        else if ( eCurrent.AnswerType == AnswerType.Float )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.QuestionWithResponses )
                    {
                        // Keeps question entries, not variables, that take responses from a list.
                        if ( eCurrent.EntryType != EntryTypes.Question )
                        {
                            continue;
                        }
                        if ( eCurrent.HasResponseFromList )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyWithData )
                    {
                        // Keeps a filter, question or variable whose answer type is not None.
                        // AnyUsableInLogic below applies the same test.
                        if ( eCurrent.EntryType != EntryTypes.Filter
                             && !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.None )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyQuestionAfter )
                    {
                        // Keeps every question entry. Its position relative to any other entry is
                        // not checked here.
                        if ( eCurrent.EntryType == EntryTypes.Question )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyWithReferences )
                    {
                        // Keeps any filter, question or variable, whatever its answer type.
                        if ( eCurrent.EntryType == EntryTypes.Filter
                             || eCurrent.IsQuestionOrVariable )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyUsableInLogic )
                    {
                        if ( eCurrent.EntryType != EntryTypes.Filter
                             && !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.None )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyUsableInArithmetic )
                    {
                        // Keeps questions and variables that have a Single answer type or
                        // responses as values.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Single )
                        {
                        }
                        else if ( eCurrent.HasResponseAsValue )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyForWeightTargets )
                    {
                        // Keeps a filter, question or variable unless its answer type is None,
                        // Date, Time, Character or Verbatim. Single, Multi, Integer and Float
                        // therefore pass.
                        if ( eCurrent.EntryType != EntryTypes.Filter
                             && !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.None )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Date )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Time )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Character )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Verbatim )
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyWithSimilarResponses )
                    {
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        // Relies on every question or variable entry being a QueVarEntry. An
                        // exception here goes to the catch below and stops the walk.
                        if ( ((QueVarEntry) eCurrent).HasOnePlusResponses )
                        {
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else if ( sant == EntryChooseTypes.AnyWithUsableValues )
                    {
                        // Keeps questions and variables unless their answer type is None, Multi,
                        // Character or Verbatim.
                        if ( !eCurrent.IsQuestionOrVariable )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.None )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Multi )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Character )
                        {
                            continue;
                        }
                        if ( eCurrent.AnswerType == AnswerType.Verbatim )
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Reached only by kinds without a branch (Unknown and NoResponse), so they
                        // list nothing.
                        continue;
                    }

                    iCountForSelection++;
                    ListViewEntryChooseData cd
                        = new ListViewEntryChooseData { Sequence = i, Entry = eCurrent };
                    // Sets the start row on the first kept entry after the flag was raised. If
                    // this entry is the named one, its own row is used. Otherwise the start entry
                    // was skipped and the row before it is used. Example: rows A and B are kept, X
                    // (the start name) is skipped, and C is kept as the third row. The index is
                    // 3-1=2, less 1, which gives 1, so B is selected. If nothing was kept before
                    // X, the index becomes -1 and is later clamped to 0.
                    if ( bNameAtStartFound )
                    {
                        iWhichForSelected = iCountForSelection - 1;
                        if ( String.Compare(eCurrent.Name, sNameAtStart, true) != 0 )
                        {
                            iWhichForSelected--;
                        }
                        // Cleared so that only one later entry consumes the match. A further entry
                        // with the same name raises the flag again, and that later match wins.
                        bNameAtStartFound = false;
                    }
                    lvecdList.Add ( cd );
                }
                // Binding happens only after the whole walk. If an exception is thrown, this line
                // is skipped and the catch shows the message instead.
                listViewEntryChoose.ItemsSource = lvecdList;
            }
            catch ( Exception ex )
            {
                MessageBox.Show ( ex.Message,
                    AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error );
            }
            finally
            { listViewEntryChoose.Cursor = cursorOld; }

            // An empty list reports an error, and the dialog closes itself with false during
            // Loaded, before the user can act.
            if ( iCountForSelection == 0 )
            {
                MessageBox.Show ( AllTexts.ERR_List_Empty,
                    AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error );
                DialogResult = false;
                Close ();
                return;
            }

            try
            {
                // No usable start-name match was found. AnyWithData then starts on the first row,
                // and every other kind starts on the last row.
                if ( iWhichForSelected == -2 )
                {
                    if ( sant == EntryChooseTypes.AnyWithData )
                    {
                        iWhichForSelected = 0;
                    }
                    else
                    {
                        iWhichForSelected = iCountForSelection - 1;
                    }
                }
                // Catches the -1 produced when the start entry was skipped with no listed row
                // before it.
                if ( iWhichForSelected < 0 )
                {
                    iWhichForSelected = 0;
                }
                listViewEntryChoose.SelectedItem = lvecdList [ iWhichForSelected ];
                listViewEntryChoose.ScrollIntoView ( listViewEntryChoose.SelectedItem );
            }
            catch { }
        }

        /// <summary>
        /// Label text is empty for no selection, the entry's Text for one selection, and the count
        /// followed by the "selected" wording for several.
        /// </summary>
        private
        void ShowWhichSelected ()
        {
            Int32 i = listViewEntryChoose.SelectedItems.Count;
            if ( i <= 0 )
            {
                labelSelectedEntry.Text = "";
            }
            else if ( i == 1 )
            {
                labelSelectedEntry.Text
                    = ( (ListViewEntryChooseData)listViewEntryChoose.SelectedItems [ 0 ] ).Entry_Text;
            }
            else
            {
                labelSelectedEntry.Text = i.ToString() + " " + AllTexts.INF_List_Selected;
            }
        }

        # endregion Utilities
    }

    # region Other Classes

    /// <summary>
    /// Row object for the chooser list. Sequence is the 1-based position in Pdp.Entries. Every
    /// other property reads through to Entry, so Entry must be set before any of them is read.
    /// </summary>
    public class ListViewEntryChooseData
    {
        public Int32 Sequence { get; set; }

        public Entry Entry { get; set; }

        public String Entry_Name
        {
            get { return Entry.Name; }
        }

        public String Entry_Text
        {
            get { return Entry.Text; }
        }

        /// <summary>
        /// Logic entries with an Integer or Float answer are cast to VariableEntry and return their
        /// arithmetic definition. Filters are cast to FilterEntry and return their test definition.
        /// Every other entry returns an empty string.
        /// </summary>
        public String Entry_Def
        {
            get
            {
                if ( Entry.EntryType == EntryTypes.Logic 
                && ( Entry.AnswerType == AnswerType.Integer 
                || Entry.AnswerType == AnswerType.Float ) )
                {
                    return ( (VariableEntry)Entry ).DefinitionArithSyntaxSpaced;
                }
                else if ( IsFilter)
                {
                    return ( (FilterEntry)Entry ).DefinitionTestSyntaxSpaced;
                }
                return "";
            }
        }

        public EntryTypes Entry_EntryType
        {
            get { return Entry.EntryType; }
        }

        public AnswerType Entry_AnswerType
        {
            get { return Entry.AnswerType; }
        }

        public Boolean IsFilter
        {
            get { return Entry.EntryType == EntryTypes.Filter; }
        }

        public Boolean IsProgram
        {
            get { return Entry.EntryType == EntryTypes.Program; }
        }

        public Boolean IsNumeric
        {
            get { return Entry.AnswerType == AnswerType.Integer ||
                         Entry.AnswerType == AnswerType.Float; }
        }

        /// <summary>
        /// True only when the entry is not a filter, not a program and not numeric. A Single
        /// question gives true; an Integer variable gives false because IsNumeric is true.
        /// </summary>
        public Boolean IsOrdinary
        {
            get { return !IsFilter && !IsProgram && !IsNumeric; }
        }

        public Boolean IsCharacter
        {
            get { return Entry.AnswerType == AnswerType.Character; }
        }

        public Boolean IsDate
        {
            get { return Entry.AnswerType == AnswerType.Date; }
        }

        public Boolean IsFloat
        {
            get { return Entry.AnswerType == AnswerType.Float; }
        }

        public Boolean IsInteger
        {
            get { return Entry.AnswerType == AnswerType.Integer; }
        }

        public Boolean IsMulti
        {
            get { return Entry.AnswerType == AnswerType.Multi; }
        }

        public Boolean IsNone
        {
            get { return Entry.AnswerType == AnswerType.None; }
        }

        public Boolean IsSingle
        {
            get { return Entry.AnswerType == AnswerType.Single; }
        }

        public Boolean IsTime
        {
            get { return Entry.AnswerType == AnswerType.Time; }
        }

        public Boolean IsVerbatim
        {
            get { return Entry.AnswerType == AnswerType.Verbatim; }
        }
    }

    # endregion Other Classes
}
