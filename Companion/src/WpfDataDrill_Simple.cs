/*
 * Runs the drill-down window, where data records are cross-tabulated by dragging entries into
 * filter, weight, column, row and sample lists. The constructors store the project objects and
 * apply fonts. When a database record block is supplied, the constructors wrap it so the window
 * runs in database mode. WpfDataDrill_Loaded then builds the background worker, the table option
 * and style objects, and the observable collections bound to each list control. It ends by getting
 * data from the database block, from the shared list in mainClass.dfdc or a fresh IDF read, or
 * from OpenDataFile. Each list handler edits its collection between StopCalculations and
 * RestartCalculations, with settingInList raised during clears. Closing stops work, closes any
 * open Excel document, releases the collections and unhooks the worker.
 */
namespace VeldaTro.Britenix.Program
{
    #region -------- Using statements --------

    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Does simple day to day work.
    /// </summary>
    public partial class WpfDataDrill : System.Windows.Window
    {
        #region -------- Private variables --------
        
        /// <summary>
        /// Static do-nothing action, one instance shared by every window of this class.
        /// </summary>
        private static System.Action EmptyDelegate = delegate() { };

        /// <summary>
        /// The readonly fields below are assigned only in the five-argument constructor. A window
        /// built with the parameterless constructor alone leaves them null or false.
        /// </summary>
        private readonly Companion mainClass;
        private readonly VeldaTro.Britenix.Library.ProjectDistinct pdMain;
        private readonly VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable pdp;
        private readonly System.Windows.Forms.Form formCaller;
        private readonly VeldaTro.Britenix.Portable.Library.ProjectSettings psMain;
        /// <summary>
        /// True only when the constructor received a non-null record block. In that case no
        /// link-drop controls are built, the open-file button is disabled, and data comes from that
        /// block instead of a file.
        /// </summary>
        private readonly bool usingDatabase;

        /// <summary>
        /// Starts as ModeSetting.Tables, set in the constructor. The mode buttons change it through
        /// SetMode.
        /// </summary>
        private ModeSetting msNow;
        private string strRecordsInFile;
        /// <summary>
        /// The public collections are created in WpfDataDrill_Loaded, not in a constructor, so they
        /// are null until the window has loaded. They are set back to null in WpfDataDrill_Closing.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryGroup> DrillDownGroups;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownEntries;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownWeights;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownFilters;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownCols;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownRows;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownSampleA;
        public System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownSampleB;
        /// <summary>
        /// These plain lists are not bound to any control here. Closing releases them along with
        /// the bound collections.
        /// </summary>
        public System.Collections.Generic.List<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownColsUse;
        public System.Collections.Generic.List<VeldaTro.Britenix.Portable.Library.EntryDataFigures> DrillDownRowsUse;

        /// <summary>
        /// Both are reset to 1 on load. The column and row selection handlers pass one-based
        /// positions (SelectedIndex + 1) into ChangedCol and ChangedRow.
        /// </summary>
        private int tableColShowing;
        private int tableRowShowing;
        /// <summary>
        /// Set true on load once a data source is in hand, either the database block or the
        /// reflect-project data.
        /// </summary>
        private bool dataIsReady;
        /// <summary>
        /// Comes from one of three sources: the wrapper built for a database block in the
        /// constructor, a matching entry found in mainClass.dfdc, or the object that ReadIDF fills
        /// on load.
        /// </summary>
        private VeldaTro.Britenix.Portable.Library.DataFileData dfd;
        /// <summary>
        /// Created on each load with progress reporting and cancellation enabled. Its three
        /// handlers are detached again in Closing.
        /// </summary>
        private System.ComponentModel.BackgroundWorker workerDrillDown;
        private System.Windows.Threading.DispatcherPriority dpBackground;
        private int percentDone;
        private int percentShown;
        private System.Windows.Forms.Integration.WindowsFormsHost host;
        private double buildColWidth;
        private double buildRowLabelWidth;
        private int buildRowLabelIndent;
        /// <summary>
        /// Starts as an empty list on load.
        /// </summary>
        private System.Collections.Generic.List<BuildCellGridRef> bcgrList;
        private VeldaTro.Britenix.Portable.Library.TablesDetailsClassic tdc;
        private VeldaTro.Britenix.Portable.Library.TableOptionsSettings tosGlobal;
        private System.Collections.Generic.List<VeldaTro.Britenix.Portable.Library.TableFigures> tfCollection;
        private System.Collections.Generic.List<VeldaTro.Britenix.Portable.Library.DistinctionCompareResult> dcrCollection;
        private System.Collections.Generic.List<VeldaTro.Britenix.Portable.Library.DistinctionCompareResult> dcrStripped;
        private int tablesSaved;
        private bool hasShownLast;
        private System.Windows.Point pointDragEntryStart;
        private VeldaTro.Britenix.Portable.Library.DataFileDataList dfdl;
        private VeldaTro.Britenix.Portable.Library.EntryDataFigures edfRespondentWeight;
        private VeldaTro.Britenix.Portable.Library.DataEditChecks dec;
        private VeldaTro.Britenix.Portable.Library.DataFileOptions dfo;
        private string strDataFileName;
        private VeldaTro.Britenix.Program.UserControlLinkToDataOpen ucLinkToDataOpen;
        private bool dragStartLogged;
        private bool dragCellLogged;
        /// <summary>
        /// Working copy of the main project, taken on load with CloneForData(false). Hide Groups
        /// edits this copy's egc, so pdMain is left as it was.
        /// </summary>
        private VeldaTro.Britenix.Library.ProjectDistinct pdPreserved;
        private VeldaTro.Britenix.Portable.Library.EntryCollection ecDragged;
        private VeldaTro.Britenix.Portable.Library.EntryGroupCollection egcDragged;
        private System.Collections.Generic.List<DrillCellDragged> dcdList;
        /// <summary>
        /// Flipped by WeightedCounts_Click through SetRespondentWeightingUse. The button then
        /// restarts calculations.
        /// </summary>
        private bool usingRespondentWeight;
        private int filtersAdded;
        /// <summary>
        /// Set true each time the filter list or either sample list is added to, edited or cleared,
        /// just before calculations restart. Column and row changes do not set it.
        /// </summary>
        private bool filtersChanged;
        /// <summary>
        /// On load figures start shown and both percent modes start hidden. Each flag is paired
        /// with the visibility of its indicator image.
        /// </summary>
        private bool showFigures;
        private bool showVerticalPercents;
        private bool showHorizontalPercents;
        /// <summary>
        /// Raised around each programmatic Clear of a list. While it is true, the column and row
        /// selection handlers skip ChangedCol and ChangedRow, so clearing a list does not fire a
        /// change for every lost selection.
        /// </summary>
        private bool settingInList;
        private bool checkedSigRest;
        private bool showedSigRest;
        private bool needsSigMarkers;
        private bool showedSigMarker;
        private bool needsSigColours;
        private string strFileOpenXML;
        private bool doingOpenXML;
        private DocumentFormat.OpenXml.Packaging.WorkbookPart xlBookPart;
        private DocumentFormat.OpenXml.Spreadsheet.Sheets xlSheets;
        private int colsInSheet;
        private int colsSoFar;
        private double lowestSigLevel;
        private TableStyleBrushes tsb;
        private TableStyleSizes tss;
        /// <summary>
        /// Recreated on load with ColumnsTotal set to 1. Closing closes its XlDocument if one is
        /// open.
        /// </summary>
        private VeldaTro.Britenix.Library.ExcelTableInfo xti;
        private VeldaTro.Britenix.Portable.Library.TableFigures tfNow;
        private VeldaTro.Britenix.Portable.Library.TableFiguresType tftGlobal;
        #endregion

        #region -------- Constraction -------------------

        /// <summary>
        /// Runs startup code for this object.
        /// </summary>
        static WpfDataDrill()
        {
            // Set tooltips to last 10 seconds, in line with all other tooltips in the whole system.
            System.Windows.Controls.ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(System.Windows.DependencyObject), new System.Windows.FrameworkPropertyMetadata(10000));
        }

        /// <summary>
        /// The five-argument constructor chains here first through : this(), so the steps below run
        /// before any project state is stored.
        /// </summary>
        public WpfDataDrill()
        {
            // Must run first so that every named control exists before it is touched, here and in
            // the other constructor.
            InitializeComponent();
            ConnectLayoutEvents();
        }

        /// <summary>
        /// Starts the Drill Down form.
        /// </summary>
        /// <param name="formCallerIn">Caller form, can be Main or WpfMain.</param>
        /// <param name="mainClassIn">Main form object.</param>
        /// <param name="pdMainIn">Main project details.</param>
        /// <param name="psMainIn">Main project settings.</param>
        /// <param name="drbIn">Main database record block.</param>
        public WpfDataDrill(
            System.Windows.Forms.Form formCallerIn,
            Companion mainClassIn,
            VeldaTro.Britenix.Library.ProjectDistinct pdMainIn,
            VeldaTro.Britenix.Portable.Library.ProjectSettings psMainIn,
            VeldaTro.Britenix.Portable.Library.DataRecordBlock drbIn)
            : this()
        {
            // Each of these is readonly, so these assignments are the only place the window's
            // project, settings, caller and main-object references are fixed.
            this.pdMain = pdMainIn;
            // Caches pdMainIn.Pdp at construction. Later code reads both pdp and pdMain.Pdp.
            this.pdp = pdMainIn.Pdp;
            this.mainClass = mainClassIn;
            this.formCaller = formCallerIn;
            this.psMain = psMainIn;

            // The window itself gets the general font and scaled size. The list controls get the
            // separate list-view font below.
            this.FontFamily = VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // The list-view family and scaled size are looked up once and applied to all six list
            // controls. The Loaded handler sets them again.
            System.Windows.Media.FontFamily fontFamilyList = VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            double doubleSizeList = VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);

            GroupsList.FontFamily = fontFamilyList;
            GroupsList.FontSize = doubleSizeList;

            EntriesList.FontFamily = fontFamilyList;
            EntriesList.FontSize = doubleSizeList;

            FiltersList.FontFamily = fontFamilyList;
            FiltersList.FontSize = doubleSizeList;

            WeightsList.FontFamily = fontFamilyList;
            WeightsList.FontSize = doubleSizeList;

            ColsList.FontFamily = fontFamilyList;
            ColsList.FontSize = doubleSizeList;

            RowsList.FontFamily = fontFamilyList;
            RowsList.FontSize = doubleSizeList;
            // Every window starts in Tables mode.
            msNow = ModeSetting.Tables;
            // A record block switches the window to database mode. The data object is named after
            // the block's DataTable.TableName and keeps the block in drb, so later code can reach
            // the table through dfd.drb.
            if (drbIn != null)
            {
                this.usingDatabase = true;
                this.dfd = new VeldaTro.Britenix.Portable.Library.DataFileData(
                    drbIn.DataTable.TableName,
                    this.dec)
                    {
                        drb = drbIn
                    };
            }
        }
        #endregion

        #region -------- Loading code -------------------

        /// <summary>
        /// Finishes setup once the window exists, and the order matters. Objects and collections
        /// are created before being bound, the SIG format check runs before any data is loaded, and
        /// loading data is the last step in every branch.
        /// </summary>
        private void WpfDataDrill_Loaded(
            object sender,
            System.Windows.RoutedEventArgs rea)
        {
            dpBackground = System.Windows.Threading.DispatcherPriority.Background;

            // The worker is created fresh here. Closing removes the same three handlers using new
            // delegates, which works because delegate equality compares the target object and the
            // method.
            workerDrillDown = new System.ComponentModel.BackgroundWorker();
            workerDrillDown.WorkerReportsProgress = true;
            workerDrillDown.WorkerSupportsCancellation = true;
            workerDrillDown.DoWork += new System.ComponentModel.DoWorkEventHandler(WorkerDrillDown_DoWork);
            workerDrillDown.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(WorkerDrillDown_ProgressChanged);
            workerDrillDown.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerDrillDown_RunWorkerCompleted);

            // Starts on the first column and first row of the table, counting from 1.
            tableColShowing = 1;
            tableRowShowing = 1;

            xti = new VeldaTro.Britenix.Library.ExcelTableInfo();

            // tosGlobal.fsl starts as the project's format list. The SIG check further down may
            // add a setting to this same list.
            tosGlobal = new VeldaTro.Britenix.Portable.Library.TableOptionsSettings();
            tosGlobal.fsl = VeldaTro.Britenix.Portable.Library.CheckTablesClass.GetProjectFormats(pdp);
            tdc = new VeldaTro.Britenix.Portable.Library.TablesDetailsClassic();

            // CreateSizes fills tss using the table options and the DPI scale from the project
            // settings.
            tsb = new TableStyleBrushes();
            tss = new TableStyleSizes();
            CreateSizes(tss, tosGlobal, psMain.DpiScale);
            xti.ColumnsTotal = 1;

            // Makes the window the binding source, so XAML bindings resolve against its public
            // members.
            this.DataContext = this;
            // All eight collections are created before the ItemsSource assignments below, which
            // need them to exist. Because they are ObservableCollection instances, later edits
            // show in the lists without rebinding.
            DrillDownGroups = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryGroup>();
            DrillDownEntries = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownWeights = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownFilters = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownCols = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownRows = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownSampleA = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();
            DrillDownSampleB = new System.Collections.ObjectModel.ObservableCollection<VeldaTro.Britenix.Portable.Library.EntryDataFigures>();

            // Fonts are applied again here. DistinctionGrid also gets the family, and SampleAList
            // also gets the size.
            System.Windows.Media.FontFamily fontFamilyList =
                VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontFamilyListViewWpf(psMain);
            GroupsList.FontFamily = fontFamilyList;
            EntriesList.FontFamily = fontFamilyList;
            WeightsList.FontFamily = fontFamilyList;
            FiltersList.FontFamily = fontFamilyList;
            ColsList.FontFamily = fontFamilyList;
            RowsList.FontFamily = fontFamilyList;
            DistinctionGrid.FontFamily = fontFamilyList;

            double doubleSizeList = VeldaTro.Britenix.Library.WpfHandleProjectSettings.GetFontSizeListViewScaledWpf(psMain);
            GroupsList.FontSize = doubleSizeList;
            EntriesList.FontSize = doubleSizeList;
            WeightsList.FontSize = doubleSizeList;
            FiltersList.FontSize = doubleSizeList;
            ColsList.FontSize = doubleSizeList;
            RowsList.FontSize = doubleSizeList;
            SampleAList.FontSize = doubleSizeList;

            // Each list is bound to its own collection. Adding or removing items in a collection
            // updates the matching list.
            GroupsList.ItemsSource = DrillDownGroups;
            EntriesList.ItemsSource = DrillDownEntries;
            WeightsList.ItemsSource = DrillDownWeights;
            FiltersList.ItemsSource = DrillDownFilters;
            ColsList.ItemsSource = DrillDownCols;
            RowsList.ItemsSource = DrillDownRows;
            SampleAList.ItemsSource = DrillDownSampleA;
            SampleBList.ItemsSource = DrillDownSampleB;

            bcgrList = new System.Collections.Generic.List<BuildCellGridRef>();

            // Preview (tunnelling) mouse events let the window see presses, releases and moves on
            // TableGrid before the grid's child elements handle them.
            TableGrid.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(TableGrid_PreviewMouseLeftButtonDown);
            TableGrid.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(TableGrid_PreviewMouseLeftButtonUp);
            TableGrid.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(TableGrid_PreviewMouseMove);
            // Users cannot add or delete rows in DistinctionGrid, and only one row can be selected
            // at a time.
            DistinctionGrid.CanUserAddRows = false;
            DistinctionGrid.CanUserDeleteRows = false;
            DistinctionGrid.SelectionMode = System.Windows.Controls.DataGridSelectionMode.Single;

            // In file mode, four WinForms UserControlLinkDrop controls are hosted through
            // WindowsFormsHost, one inside each panel, and each LinkDrop event goes to its own
            // handler. The weights control is limited with WeightsOnly and the filters control
            // with FiltersOnly. The columns and rows controls have no limit set.
            if (!this.usingDatabase)
            {
                try
                {
                    WeightsListMain.Visibility = System.Windows.Visibility.Visible;
                    UserControlLinkDrop ucLinkDropWeights = new UserControlLinkDrop(psMain);
                    ucLinkDropWeights.WeightsOnly = true;
                    System.Windows.Forms.Integration.WindowsFormsHost whWeights = new System.Windows.Forms.Integration.WindowsFormsHost();
                    whWeights.Child = ucLinkDropWeights;
                    WeightsListMain.Children.Add(whWeights);

                    ucLinkDropWeights.LinkDrop += new UserControlLinkDrop.LinkDropDelegate(UcLinkDropWeights_LinkDrop);

                    FiltersListMain.Visibility = System.Windows.Visibility.Visible;
                    UserControlLinkDrop ucLinkDropFilters = new UserControlLinkDrop(psMain);
                    ucLinkDropFilters.FiltersOnly = true;
                    System.Windows.Forms.Integration.WindowsFormsHost whFilters = new System.Windows.Forms.Integration.WindowsFormsHost();
                    whFilters.Child = ucLinkDropFilters;
                    FiltersListMain.Children.Add(whFilters);

                    ucLinkDropFilters.LinkDrop += new UserControlLinkDrop.LinkDropDelegate(UcLinkDropFilters_LinkDrop);

                    ColsListMain.Visibility = System.Windows.Visibility.Visible;
                    UserControlLinkDrop ucLinkDropCols = new UserControlLinkDrop(psMain);
                    System.Windows.Forms.Integration.WindowsFormsHost whUcLinkDropCols = new System.Windows.Forms.Integration.WindowsFormsHost();
                    whUcLinkDropCols.Child = ucLinkDropCols;
                    ColsListMain.Children.Add(whUcLinkDropCols);

                    ucLinkDropCols.LinkDrop += new UserControlLinkDrop.LinkDropDelegate(UcLinkDropCols_LinkDrop);

                    RowsListMain.Visibility = System.Windows.Visibility.Visible;
                    UserControlLinkDrop ucLinkDropRows = new UserControlLinkDrop(psMain);
                    System.Windows.Forms.Integration.WindowsFormsHost whUcLinkDropRows = new System.Windows.Forms.Integration.WindowsFormsHost();
                    whUcLinkDropRows.Child = ucLinkDropRows;
                    RowsListMain.Children.Add(whUcLinkDropRows);

                    ucLinkDropRows.LinkDrop += new UserControlLinkDrop.LinkDropDelegate(UcLinkDropRows_LinkDrop);
                }
                catch (System.Exception exc)
                {
                    System.Windows.MessageBox.Show(
                        exc.Message,
                        VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Request,
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Error);
                }
            }

            // Initial display: raw counts on, vertical and horizontal percents off, with each
            // indicator image set to match. The progress bar stays hidden.
            showFigures = true;
            ImageRawCountsOn.Visibility = System.Windows.Visibility.Visible;
            showVerticalPercents = false;
            ImageVerticalOn.Visibility = System.Windows.Visibility.Collapsed;
            showHorizontalPercents = false;
            ImageHorizontalOn.Visibility = System.Windows.Visibility.Collapsed;
            StatusProgress.Visibility = System.Windows.Visibility.Hidden;

            // Takes the working copy before any data is loaded. Group hiding then works on this
            // copy.
            pdPreserved = pdMain.CloneForData(false);

            this.dec = 0;

            // Some files have no numeric format facility set, so needs one made as SIG.
            if (VeldaTro.Britenix.Portable.Library.HandleFormats.GetFormatValueNumeric(pdp.FiArray, VeldaTro.Britenix.Portable.Library.FormatID.NumericIsSignificanceLevel, tosGlobal.fsl) <= 0)
            {
                // When the significance-level value read from pdp.FiArray and tosGlobal.fsl is 0
                // or less, a numeric setting named "SIG" with value 3 is added to tosGlobal.fsl.
                // For example, a project with no such format reads as 0 or less, so it gets the
                // setting and the dialog.
                VeldaTro.Britenix.Portable.Library.FormatSetting fs = new VeldaTro.Britenix.Portable.Library.FormatSettingNumeric(
                    (int)VeldaTro.Britenix.Portable.Library.FormatID.NumericIsSignificanceLevel,
                    "SIG",
                    3L);
                tosGlobal.fsl.Add(fs);

                // The format dialog is shown modally and owned by this window, so it stays above
                // the window. Loading continues whatever the dialog returns.
                WpfFormatsSig frmFormat = new WpfFormatsSig(
                    psMain, pdp,
                    VeldaTro.Britenix.Portable.Library.AllTexts.INF_Global_Formats,
                    VeldaTro.Britenix.Portable.Library.TableWhereFormat.Banner,
                    pdp.FiArray, tosGlobal.fsl)
                {
                    Owner = this
                };

                frmFormat.ShowDialog();
            }

            // Database mode: the open-file button is disabled, the data name is taken from the
            // block's table name, and NewFileStarting runs straight away without reading any file.
            if (this.usingDatabase)
            {
                ButtonOpenFile.IsEnabled = !this.usingDatabase;
                this.strDataFileName = dfd.drb.DataTable.TableName;
                dataIsReady = true;
                NewFileStarting();
            }
            else
            {
                // Reflect projects look for already-loaded data in mainClass.dfdc by comparing
                // each strFullName with pdp.FullPath. The loop does not stop at the first match,
                // so if several entries match, the last one is used.
                if (pdMain.Pdp.ProjectIsReflect)
                {
                    bool found = false;

                    foreach (VeldaTro.Britenix.Portable.Library.DataFileData dataFileDataOne in mainClass.dfdc)
                    {
                        if (dataFileDataOne.strFullName == pdp.FullPath)
                        {
                            this.dfd = dataFileDataOne;
                            found = true;
                        }
                    }

                    UpdateStatus();

                    // When nothing matched, the data is read from pdp.DataFullPath under a wait
                    // cursor. The cursor is cleared on both success and failure.
                    if (!found)
                    {
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                        if (!VeldaTro.Britenix.CL.ReadClassicIDF.ReadIDF(pdp, pdp.DataFullPath, out this.dfd))
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            // A failed read closes the window and returns at once, so
                            // NewFileStarting is never reached without data.
                            this.Close();
                            return;
                        }

                        System.Windows.Input.Mouse.OverrideCursor = null;
                        // A successful read is added to the shared mainClass.dfdc list. Later
                        // windows for the same path find it there and skip the read.
                        mainClass.dfdc.Add(this.dfd);
                    }

                    dataIsReady = true;
                    NewFileStarting();
                }
                else
                {
                    // Other projects update the status line first, then load through OpenDataFile,
                    // the same call the open-file button makes.
                    UpdateStatus();
                    OpenDataFile(VeldaTro.Britenix.Portable.Library.DataReadRequest.LoadData);
                }
            }
        }

        /// <summary>
        /// Set to idle those items which need to be before you can close the form.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="cea">Incoming event args.</param>
        private void WpfDataDrill_Closing(
            object sender,
            System.ComponentModel.CancelEventArgs cea)
        {
            // Calculations are stopped before any of the state below is released.
            StopCalculations();

            // Close excel file if it is open
            if (xti.XlDocument != null)
            {
                // The reference is cleared after closing the Excel document so it is not closed a
                // second time.
                xti.XlDocument.Close();
                xti.XlDocument = null;
            }

            // The list collections, table figures and dragged items are released here. These are
            // the same public fields that Loaded creates again.
            DrillDownGroups = null;
            DrillDownEntries = null;
            DrillDownFilters = null;
            DrillDownCols = null;
            DrillDownRows = null;
            DrillDownColsUse = null;
            DrillDownRowsUse = null;
            DrillDownSampleA = null;
            DrillDownSampleB = null;
            tfCollection = null;

            ecDragged = null;
            egcDragged = null;

            // These detach the handlers attached in Loaded. The equal-delegate rule means new
            // delegate instances remove them.
            workerDrillDown.DoWork -= new System.ComponentModel.DoWorkEventHandler(WorkerDrillDown_DoWork);
            workerDrillDown.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(WorkerDrillDown_ProgressChanged);
            workerDrillDown.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(WorkerDrillDown_RunWorkerCompleted);
            // Brings the main object back to the front as this window closes.
            mainClass.BringToFront();
        }
        #endregion

        #region -------- Control handling ------

        /// <summary>
        /// Opens help at the "data_drill_down" topic. Marking the event handled stops it routing on
        /// to parent elements.
        /// </summary>
        private void Help_Executed(object sender, System.Windows.RoutedEventArgs rea)
        {
            pdMain.Pdp.DoHelpCall("data_drill_down");
            rea.Handled = true;
        }

        #region -------- Top buttons --------

        /// <summary>
        /// Open new data file for analysis.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void OpenDataFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Takes the same loading path that Loaded uses for non-reflect file projects.
            OpenDataFile(VeldaTro.Britenix.Portable.Library.DataReadRequest.LoadData);
        }

        /// <summary>
        /// Shows all tables for entire project.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void TablesGlobal_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ShowTablesGlobal();
        }

        /// <summary>
        /// Shows the weighted values taking the drill down setting into account.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void WeightedCounts_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Toggles respondent weighting. Turning it on with no weight chosen yet first asks
            // through ChooseRespondentWeight. For example, off with edfRespondentWeight null leads
            // to ChooseRespondentWeight, and if that returns true weighting becomes true.
            // Cancelling returns with nothing changed. Turning weighting off never asks.
            bool weightValue = this.usingRespondentWeight;

            if (!weightValue)
            {
                if (this.edfRespondentWeight == null)
                {
                    if (!ChooseRespondentWeight())
                    {
                        return;
                    }
                }
            }

            SetRespondentWeightingUse(!weightValue);
            RestartCalculations();
        }

        /// <summary>
        /// Opens the Tables viewer mode display.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ModeTables_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetMode(ModeSetting.Tables);
        }

        /// <summary>
        /// Opens the distinction finding mode display.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ModeDistinction_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetMode(ModeSetting.Distinction);
        }

        /// <summary>
        /// Drops the chosen respondent weight, refreshes its display, re-evaluates the weighting
        /// option and then restarts calculations.
        /// </summary>
        private void ClearRespondentWeight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.edfRespondentWeight = null;
            ShowRespondentWeight();
            SetWeightingOption();
            RestartCalculations();
        }

        #endregion

        #region -------- Groups column --------

        /// <summary>
        /// Show the Hide Groups setup form.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void HideGroups_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog edits the groups of the working copy pdPreserved, not pdMain.
            WpfHideGroups frmHide = new WpfHideGroups(
                pdPreserved.Pdp, psMain, pdPreserved.Pdp.egc);

            frmHide.Owner = this;
            frmHide.ShowDialog();

            // DialogResult is a nullable bool, so only an explicit OK (true) rebuilds the entry
            // list. Cancelling or closing the dialog leaves the list as it is.
            if (frmHide.DialogResult == true)
            {
                MakeEntryList();
            }
        }
        #endregion

        #region -------- Filters column --------

        /// <summary>
        /// Asks for a new filter definition, with null meaning no existing item. Calculations
        /// restart only when GetNewFilterDef returns true.
        /// </summary>
        private void FilterNew_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            if (GetNewFilterDef(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.Filter, null))
            {
                this.filtersChanged = true;
                RestartCalculations();
            }
        }

        private void FiltersCut_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            CutFilters();
        }

        /// <summary>
        /// Does nothing when the list is already empty. Otherwise work is stopped, the list is
        /// cleared with settingInList raised, the filter change is flagged and calculations
        /// restart.
        /// </summary>
        private void FilterClearAll_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            if (DrillDownFilters.Count > 0)
            {
                StopCalculations();
                settingInList = true;
                DrillDownFilters.Clear();
                settingInList = false;
                filtersChanged = true;
                RestartCalculations();
            }
        }

        /// <summary>
        /// Edits a filter only when exactly one item is selected. Copying SelectedItems into an
        /// ArrayList gives a fixed snapshot to read from. Any exception is reported in a message
        /// box and the lists are left as they were.
        /// </summary>
        private void FiltersList_MouseDoubleClick(
            object sender,
            System.Windows.Input.MouseButtonEventArgs mbea)
        {
            try
            {
                System.Collections.ArrayList alItems = new System.Collections.ArrayList(FiltersList.SelectedItems);

                if (alItems.Count == 1)
                {
                    VeldaTro.Britenix.Portable.Library.EntryDataFigures edfSelected = (VeldaTro.Britenix.Portable.Library.EntryDataFigures)alItems[0];
                    if (UpdateFilterDef(
                        edfSelected, VeldaTro.Britenix.Portable.Library.FilterOrDistinction.Filter))
                    {
                        this.filtersChanged = true;
                        RestartCalculations();
                    }
                }
            }
            catch (System.Exception exc)
            {
                System.Windows.MessageBox.Show(
                    exc.Message,
                    VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Screen,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Cut is available only while at least one filter is selected. The command and the Cut
        /// button both go through CutFilters.
        /// </summary>
        private void FiltersListCut_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = FiltersList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void FiltersListCut_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            CutFilters();
        }
        #endregion

        #region -------- Data view column --------

        /// <summary>
        /// Opens the data view for the filter list. The sample A button makes the same call with
        /// DistinctionListA.
        /// </summary>
        private void DataViewMain_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            ViewDataFile(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.Filter);
        }
        #endregion

        #region -------- Weights column --------

        /// <summary>
        /// Cut is offered only while at least one weight is selected.
        /// </summary>
        private void WeightsListCut_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = WeightsList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void WeightsListCut_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            CutWeights();
        }

        /// <summary>
        /// Removes selected weights.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void WeightsCut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CutWeights();
        }

        /// <summary>
        /// Clears all weightings in use.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void WeightsClearAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unlike the other Clear All buttons, this one has no empty check and runs every time.
            // It also re-evaluates the weighting option through SetWeightingOption before
            // restarting.
            StopCalculations();
            settingInList = true;
            DrillDownWeights.Clear();
            settingInList = false;
            this.SetWeightingOption();
            RestartCalculations();
        }
        #endregion

        #region -------- Columns column --------

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ColumnsCut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CutColumns();
        }

        /// <summary>
        /// Clears all columns items.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ColumnsClearAll_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            // Clearing columns stops work and raises settingInList like the filter clear does, but
            // it does not set filtersChanged.
            if (DrillDownCols.Count > 0)
            {
                StopCalculations();
                settingInList = true;
                DrillDownCols.Clear();
                settingInList = false;
                RestartCalculations();
            }
        }

        /// <summary>
        /// Handles cut as a CanExecute event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ColsListCut_CanExecute(
            object sender,
            System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ColsList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ColsListCut_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            CutColumns();
        }

        /// <summary>
        /// Tracks changes to the seleced column item.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void ColsList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so ChangedCol then receives 0. With
            // the third item selected it receives 3.
            if (!settingInList)
            {
                ChangedCol(ColsList.SelectedIndex + 1);
            }
        }
        #endregion

        #region -------- Rows column --------

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void RowsCut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CutRows();
        }

        /// <summary>
        /// Clears all rows items.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void RowsClearAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same clear pattern as the columns list: nothing happens when the list is empty, and
            // filtersChanged is not set.
            if (DrillDownRows.Count > 0)
            {
                StopCalculations();
                settingInList = true;
                DrillDownRows.Clear();
                settingInList = false;
                RestartCalculations();
            }
        }

        /// <summary>
        /// Handles cut as a CanExecute event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void RowsListCut_CanExecute(
            object sender,
            System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = RowsList.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Handles the cut list item event.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void RowsListCut_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            CutRows();
        }

        /// <summary>
        /// Tracks changes to the seleced row item.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void RowsList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rows follow the same rule as columns: nothing is selected gives 0, and the first
            // item gives 1.
            if (!settingInList)
            {
                ChangedRow(RowsList.SelectedIndex + 1);
            }
        }
        #endregion

        #region -------- Distinction for Sample A column --------

        /// <summary>
        /// Sets up a filter definition as Distinction.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void DistinctionNewA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Builds a filter definition for sample A through the same dialog path that new
            // filters use, then flags the change and restarts calculations if it succeeds.
            if (GetNewFilterDef(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.DistinctionListA, null))
            {
                this.filtersChanged = true;
                RestartCalculations();
            }
        }

        /// <summary>
        /// Cuts selected filter items.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void DistinctionCutA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cut for sample A goes through CutDistinction with the sample A list identifier.
            CutDistinction(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.DistinctionListA);
        }

        /// <summary>
        /// Clears all items in the filter list.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void DistinctionClearAllA_Click(
            object sender, System.Windows.RoutedEventArgs e)
        {
            // Sample A is cleared like the filters and does set filtersChanged, because samples
            // are filter definitions too.
            if (DrillDownSampleA.Count > 0)
            {
                StopCalculations();
                settingInList = true;
                DrillDownSampleA.Clear();
                settingInList = false;
                filtersChanged = true;
                RestartCalculations();
            }
        }
        #endregion

        #region -------- Data view column --------

        private void DataViewDistinctionA_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewDataFile(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.DistinctionListA);
        }

        /// <summary>
        /// Edits one selected sample A item through UpdateFilterDef, with the same single-selection
        /// rule and error handling as the filter list.
        /// </summary>
        private void SampleAList_MouseDoubleClick(
            object sender,
            System.Windows.Input.MouseButtonEventArgs mbea)
        {
            try
            {
                System.Collections.ArrayList alItems = new System.Collections.ArrayList(SampleAList.SelectedItems);

                if (alItems.Count == 1)
                {
                    VeldaTro.Britenix.Portable.Library.EntryDataFigures edfSelected = (VeldaTro.Britenix.Portable.Library.EntryDataFigures)alItems[0];
                    if (UpdateFilterDef(
                        edfSelected, VeldaTro.Britenix.Portable.Library.FilterOrDistinction.DistinctionListA))
                    {
                        this.filtersChanged = true;
                        RestartCalculations();
                    }
                }
            }
            catch (System.Exception exc)
            {
                System.Windows.MessageBox.Show(
                    exc.Message,
                    VeldaTro.Britenix.Portable.Library.AllTexts.INF_Banner_Screen,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Error);
            }
        }
        #endregion

        #region -------- Distinction for Sample B column --------

        /// <summary>
        /// Sets up a filter definition as Distinction.
        /// </summary>
        /// <param name="sender">Can use this as sender.</param>
        /// <param name="e">Incoming event args.</param>
        private void DistinctionNewB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sample B uses the same path as sample A, passing DistinctionListB so the new
            // definition goes to the B list.
            if (GetNewFilterDef(VeldaTro.Britenix.Portable.Library.FilterOrDistinction.DistinctionListB, null))
            {
                this.filtersChanged = true;
                RestartCalculations();
            }
        }
        #endregion

        #endregion
    }
}
