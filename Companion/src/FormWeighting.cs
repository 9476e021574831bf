/*
 * Runs an interactive weighting of one opened data file. The user picks a float question to hold
 * the weights, defines a list of targets, prepares the rows, and then iterates the record weights
 * on a background worker until the targets are met or progress stops improving. Target definitions
 * live in wte and can be saved to or loaded from XML. Each target's tallies live in its
 * WeightResult: PrepareData rebuilds the counts and CheckProgress rebuilds the weighted sums.
 * PrepareData must run before any calculation, because it writes the weight column and column 3 of
 * every DataRow and fills AllWhichTargets, which CalculationsDo and CheckProgress read back.
 * Debounce timers redraw the target list and the grid, SetMenuAvailable gates the menus on the
 * state flags, and the savers write the weighted table back to its raw or CSV file or export
 * weights and summaries as CSV.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormWeighting : Form
    {
        // Types
        public class WeightTargetEntries
        {
            /// <summary>
            /// Holds everything written to a weighting XML file: the ordered target list, the
            /// weight question's name and the digits setting. The XmlIgnore members are not stored;
            /// CheckTargetsOK resolves them again from the project after each load or change.
            /// PrepareData reads wtc[0] as the overall target, which CreateNewList always puts
            /// first.
            /// </summary>
            public List<WeightTarget> wtc;
            public string strWeightEntryName;
            /// <summary>
            /// SaveWeightFile copies precisionDigits here just before serialising. LoadWeightFile
            /// passes it back through PrecisionSet, which ignores values outside the spinner's
            /// range, so a file carrying 0 keeps the current digits.
            /// </summary>
            public int PrecisionDigits;

            /// <summary>
            /// Resolved by CheckTargetsOK from strWeightEntryName. indexEntryWeight is the
            /// zero-based position in the project's entry list. indexColumnWeight is the DataTable
            /// column that PrepareData, CalculationsDo, CheckProgress and the exporters read and
            /// write weights in, and it is updated only while data is available.
            /// </summary>
            [XmlIgnore]
            public Entry entryWeight;

            [XmlIgnore]
            public int indexEntryWeight;

            [XmlIgnore]
            public int indexColumnWeight;

            public WeightTargetEntries()
            {
                wtc = new List<WeightTarget>();
            }

            /// <summary>
            /// MemberwiseClone alone would leave the copy sharing the same List and the same
            /// WeightTarget objects, so the list is rebuilt from cloned targets. entryWeight
            /// remains a shared reference.
            /// </summary>
            public WeightTargetEntries Clone()
            {
                var copy = (WeightTargetEntries)MemberwiseClone();
                copy.wtc = new List<WeightTarget>();
                foreach (var wt in wtc)
                {
                    copy.wtc.Add(wt.Clone());
                }
                return copy;
            }
        }

        /// <summary>
        /// A single target row. tc selects which records qualify (every record, a filter or filter
        /// failure, a response code, or a quantity). tu says what happens to their weight: ignore
        /// it, keep the existing value, set it to zero, set it to FixedValue, or iterate it towards
        /// a target. tt says how the target is expressed: a value, a percentage, or the unweighted
        /// count. Priority sets how strongly the target pulls in CalculationsDo's root-mean-square
        /// step, and MaxEfficiency moves the target's records into the separate first pass.
        /// </summary>
        public class WeightTarget
        {
            public TargetType tt;
            public TargetUsage tu;
            public TargetCategory tc;
            public string strEntryName;
            public int ResponseNumber;
            public double Priority;
            public double TargetValue;
            public double FixedValue;
            public bool HasBase;
            public bool PercentageBase;
            public bool MaxEfficiency;

            [XmlIgnore]
            public WeightResult wr;

            /// <summary>
            /// A new target is inert, with all three enums set to Ignore. Priority 1 is the value
            /// ShowEntries treats as "no priority suffix".
            /// </summary>
            public WeightTarget()
            {
                tt = TargetType.Ignore;
                tu = TargetUsage.Ignore;
                tc = TargetCategory.Ignore;
                Priority = 1;
                FixedValue = 1;
                wr = new WeightResult();
            }

            /// <summary>
            /// wr is cloned as well, so the copy's tallies are independent. The Entry referenced
            /// from wr stays shared, because WeightResult.Clone is shallow.
            /// </summary>
            public WeightTarget Clone()
            {
                var copy = (WeightTarget)MemberwiseClone();
                copy.wr = wr.Clone();
                return copy;
            }
        }

        /// <summary>
        /// Running tallies for one target. NaN means "not counted yet": ShowDoubleValue prints it
        /// as the unset text, and each AddTo method turns NaN into 0 before adding. A target that
        /// no record qualified for therefore stays NaN rather than showing 0.
        /// </summary>
        public class WeightResult
        {
            public Entry entry;
            public string Text;
            public double Actual;
            public double ActualQuantity;
            public double Usable;
            public double FixedTotal;
            public double FixedTotalQuantity;
            public double FromPercentage;
            public double Weighted;
            public double WeightedQuantity;
            public double WeightedBase;
            public double SumSquares;
            public double ESS;
            public double Min;
            public double Max;
            public double Progress;
            public double Efficiency;
            public double AddToAdjustCount;
            public double AddToAdjustSquare;
            public int NumberWithWeight;
            public int indexEntry;
            public int indexColumn;
            public int PercentageBasedOnPlus1;
            public bool BaseIsFixed;

            /// <summary>
            /// ResetSums runs here while BaseIsFixed is still false, so WeightedBase also starts as
            /// NaN. The index fields start at -1, which ShowData and CheckTargetsOK read as "no
            /// column".
            /// </summary>
            public WeightResult()
            {
                ResetCounts();
                ResetSums();
                Text = "";
                indexEntry = -1;
                indexColumn = -1;
            }

            public WeightResult Clone()
            {
                return (WeightResult)MemberwiseClone();
            }

            /// <summary>
            /// Called by PrepareData before it counts every row again. Actual and Usable return to
            /// NaN. The fixed totals return to 0, because AddToFixedTotal adds without a NaN check.
            /// </summary>
            public void ResetCounts()
            {
                Actual = double.NaN;
                ActualQuantity = 0;
                Usable = double.NaN;
                FixedTotal = 0;
                FixedTotalQuantity = 0;
            }

            public void ResetSums()
            {
                Weighted = double.NaN;
                WeightedQuantity = double.NaN;
                // WeightedBase survives when BaseIsFixed. SetBasesForPercentages sets it once
                // during preparation and GetBasesForPercentages skips fixed bases, so clearing it
                // here would leave every later iteration with a NaN percentage base.
                if (!BaseIsFixed)
                {
                    WeightedBase = double.NaN;
                }
                SumSquares = 0;
                NumberWithWeight = 0;
                ESS = double.NaN;
                Min = double.NaN;
                Max = double.NaN;
                Progress = double.NaN;
                Efficiency = double.NaN;
            }

            /// <summary>
            /// Overwritten for every Target-usage row at the start of each attempt in
            /// CalculationsDo before any record reads them.
            /// </summary>
            public void ResetAdjusts()
            {
                AddToAdjustCount = 0;
                AddToAdjustSquare = 0;
            }

            public void AddToActual(double Value)
            {
                if (double.IsNaN(Actual))
                {
                    Actual = 0;
                }
                Actual += Value;
            }

            public void AddToActualQuantity(double Value)
            {
                ActualQuantity += Value;
            }

            public void AddToUsable(double Value)
            {
                if (double.IsNaN(Usable))
                {
                    Usable = 0;
                }
                Usable += Value;
            }

            public void AddToFixedTotal(double Value)
            {
                FixedTotal += Value;
            }

            public void AddToFixedTotalQuantity(double Value)
            {
                FixedTotalQuantity += Value;
            }

            /// <summary>
            /// Also tracks the sum of squared weights and the record count, so that CheckProgress
            /// can compute the Kish effective sample size and the list can show the mean weight.
            /// Example: weights 1, 1 and 2 give Weighted 4, SumSquares 6 and NumberWithWeight 3.
            /// </summary>
            public void AddToWeighted(double Value)
            {
                if (double.IsNaN(Weighted))
                {
                    Weighted = 0;
                }
                Weighted += Value;
                SumSquares += Value * Value;
                NumberWithWeight++;
            }

            public void AddToWeightedQuantity(double Value)
            {
                if (double.IsNaN(WeightedQuantity))
                {
                    WeightedQuantity = 0;
                }
                WeightedQuantity += Value;
            }
        }

        /// <summary>
        /// None is an alias of NoData, so the two compare equal.
        /// </summary>
        internal enum FileSavedStatus
        {
            NoData = 0,
            None = NoData,
            Loaded = 1,
            Changed = 2,
            Saved = 3,
        }

        internal enum FileSavedStatusWhere
        {
            NoData = 0,
            File = 1,
            Clipboard = 2,
            ViewCSV = 3,
        }

        // Variables

        // // Standard - external
        internal DataFileData dfdWeighting;

        /// <summary>
        /// These status fields are internal rather than private because other forms read them;
        /// Closing_Click passes this form to FormWeightSave.
        /// </summary>
        internal FileSavedStatus fssTargets;
        internal FileSavedStatus fssStatistics;
        internal FileSavedStatusWhere fsswStatistics;
        internal FileSavedStatus fssData;
        internal FileSavedStatusWhere fsswData;
        /// <summary>
        /// Path of the last weighting XML file that was saved or loaded. SaveWeightFile opens its
        /// dialog in that folder with that name.
        /// </summary>
        internal string weightFileFull;
        internal bool weightEntryAdded;

        // // Standard - internal
        private readonly Companion mainClass;

        private readonly ProjectDistinct pdMain;

        // // Calculated
        // // // General
        private DataFileDataList dfdl;

        // // // Weightings
        private WeightTargetEntries wte;

        /// <summary>
        /// Holds one list of qualifying targets for each row that carries an iterated weight.
        /// PrepareData first adds an empty list at index 0, then writes the list count into the
        /// row's column 3 after adding that row's list. Row markers are therefore 2 or more, a
        /// lookup uses marker - 1, and 0 means the row is not iterated.
        /// </summary>
        private List<List<WeightTarget>> AllWhichTargets;
        private DataLog dlLogCalculations;
        private DateTime dtWhenOpened;
        private string strConstrained;
        private string strLastUsedWeight;
        private string iterationText;
        private int precisionDigits; // 2 to 14 as shown on the numericUpDownPrecision control

        private int iterationTotal;
        private int progressPercent;
        private int minReachedDisplay;
        private int maxReachedDisplay;
        /// <summary>
        /// The threshold that every target's Progress must reach: 1 - 10^-precisionDigits. For 8
        /// digits this is 0.99999999.
        /// </summary>
        private double precisionValue;
        /// <summary>
        /// ShowNoData sets this to -1, which PrecisionShow reads as "nothing calculated yet".
        /// </summary>
        private double precisionWorst; // 0 to 1.0, where 1.0 means exactly matching the targets
        private double precisionAverage; // 0 to 1.0, where 1.0 means exactly matching the targets
        /// <summary>
        /// Copies of the two spinner values. The ValueChanged and Leave handlers keep the minimum
        /// at or below the maximum, and CalculationsDo clamps new weights to them when constraining
        /// is on.
        /// </summary>
        private double minAllowed;
        private double maxAllowed;
        private bool iterationsOneOnly;
        private bool showDataInProgress;
        private bool showEntriesInProgress;
        private bool weightEntrySelected;
        private bool targetsSet;
        private bool dataPrepared;
        private bool weightsCalculated;
        private bool stopCalculations;
        /// <summary>
        /// Set while SetWeightQuestion is changing the project, so timerReload_Tick waits instead
        /// of reloading part way through.
        /// </summary>
        private bool changingProject;
        private bool createdWeightQuestion;
        /// <summary>
        /// Set from CheckProgress after each iteration. RunWorkerCompleted uses it together with
        /// stopCalculations and iterationsOneOnly to choose the closing message.
        /// </summary>
        private bool allDoneCalculations;
        private bool anyMaxEfficiency;
        private bool constrainWeights;
        private bool haltWhenConstrained;

        /// <summary>
        /// Set before the save dialog opens on close, so entry changes raised while saving do not
        /// schedule a reload.
        /// </summary>
        private bool closing;

        private StatusStrip statusStripWeight;
        private Panel panelBottom;
        private SplitContainer splitContainer1;
        private MenuStrip menuStripWeight;
        private ToolStripMenuItem entriesToolStripMenuItem;
        private ToolStripMenuItem dataToolStripMenuItem;
        private ListView listViewWeight;

        private DataGridView dataGridRaw;
        private ColumnHeader columnHeaderName;

        private ColumnHeader columnHeaderResponse;
        private ColumnHeader columnHeaderType;
        private ColumnHeader columnHeaderTarget;
        private ColumnHeader columnHeaderActual;

        private ColumnHeader columnHeaderProgress;
        private ColumnHeader columnHeaderText;
        private ColumnHeader columnHeaderWeighted;
        private ColumnHeader columnHeaderESS;
        private ColumnHeader columnHeaderMin;
        private ColumnHeader columnHeaderMax;
        private ToolStripMenuItem openDataFileToolStripMenuItem;
        private ToolStripMenuItem saveDataFileToolStripMenuItem;
        private ToolStripMenuItem calculateToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem entriesForTargetsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem questionToStoreWeightsToolStripMenuItem;
        private ToolStripMenuItem prepareDataToolStripMenuItem;
        private ToolStripMenuItem calculateWeightsToolStripMenuItem;
        private ToolStripMenuItem saveasToolStripMenuItem;
        private HelpProvider helpProviderCompanion;
        private ColumnHeader columnHeaderEfficiency;
        internal ImageList imageListTargets;
        private ToolStripMenuItem saveWeightingFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private OpenFileDialog openFileDialogWeight;
        private SaveFileDialog saveFileDialogWeight;
        private ToolStripMenuItem loadFromWeightingFileToolStripMenuItem;
        private ToolStripMenuItem createNewToolStripMenuItem;
        private ToolStripMenuItem useExistingToolStripMenuItem;
        private Timer timerReload;
        private Timer timerShowData;
        private Timer timerShowEntries;
        private ColumnHeader columnHeaderUsable;
        private BackgroundWorker backgroundWorkerCalculate;
        private ToolStripStatusLabel toolStripStatusRawSave;
        private ToolStripStatusLabel toolStripStatusDoing;
        private ToolStripStatusLabel toolStripStatusStop;
        private ToolStripProgressBar toolStripProgressBar;
        private ToolStripStatusLabel toolStripStatusLabelFile;
        private ToolStripMenuItem reportsToolStripMenuItem;
        private ToolStripMenuItem weightsToolStripMenuItem;
        private ToolStripMenuItem extractWeightsToolStripMenuItem;
        private ToolStripMenuItem copyToClipboardToolStripMenuItem;
        private ToolStripMenuItem progressToolStripMenuItem;
        private ToolStripMenuItem viewSummaryToolStripMenuItem;
        private ToolStripMenuItem copySummaryToClipboardToolStripMenuItem;
        private SaveFileDialog saveFileDialogRawCharacter;
        private SaveFileDialog saveFileDialogRawBinary;
        private Label labelPrecision;
        private NumericUpDown numericUpDownPrecision;
        private Label labelPrecisionSoFar;
        private TextBox textBoxWorstPrecision;
        private ToolStripMenuItem oneIterationOnlyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem showStoredWeightsToolStripMenuItem;
        private ToolStripMenuItem startWithExistingWeightsToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabelIteration;
        private SaveFileDialog saveFileDialogCSV;
        private Label labelAverage;
        private TextBox textBoxAveragePrecision;
        private Label labelWorst;
        private Label labelMaxAllowed;
        private NumericUpDown numericUpDownMaxAllowed;
        private Label labelMinAllowed;
        private CheckBox checkBoxConstrain;
        private NumericUpDown numericUpDownMinAllowed;
        private ToolStripStatusLabel toolStripStatusStart;
        private Label labelMaxReached;
        private Label labelMinReached;
        private ColumnHeader columnHeaderAve;
        private CheckBox checkBoxConstrainHalt;

        // Constructors + supports
        public FormWeighting(Companion mainClassIn, ProjectDistinct pdMainIn)
        {
            // Fonts are applied after InitializeComponent because the controls only exist from
            // that point. The form's HelpProvider field is then replaced by the main window's
            // shared instance.
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            InitializeComponent();
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            dataGridRaw.Font = HandleProjectSettings.GetFontListView(mainClass.psMain);
            helpProviderCompanion = mainClass.helpProviderCompanion;
        }

        // Private
        private void FormWeighting_Load(object sender, EventArgs e)
        {
            // Start
            strConstrained = labelMinReached.Text;

            // Events
            backgroundWorkerCalculate.RunWorkerCompleted += backgroundWorkerCalculate_RunWorkerCompleted;
            // The completion and progress handlers are attached here, because the designer wires
            // only DoWork. Closing_Click detaches them once a close is certain. strConstrained,
            // set just above, keeps the designer's label text before the labels are cleared at the
            // end, so PrecisionShow can append it to the counts.
            backgroundWorkerCalculate.ProgressChanged += backgroundWorkerCalculate_ProgressChanged;
            pdMain.Pdp.EhEntryChanged += pdMain_ehEntryChanged;
            Closing += Closing_Click;
            numericUpDownMaxAllowed.Leave += numericUpDownMaxAllowed_Leave;
            numericUpDownMinAllowed.Leave += numericUpDownMinAllowed_Leave;

            // Control and build
            iterationText = toolStripStatusLabelIteration.Text;

            fssTargets = FileSavedStatus.NoData;
            fssStatistics = FileSavedStatus.NoData;
            fsswStatistics = FileSavedStatusWhere.NoData;
            fssData = FileSavedStatus.NoData;
            fsswData = FileSavedStatusWhere.NoData;
            weightEntryAdded = false;

            // Taken from the spinners' designer values so the constraint bounds exist before
            // either spinner is touched.
            minAllowed = (double)numericUpDownMinAllowed.Value;
            maxAllowed = (double)numericUpDownMaxAllowed.Value;

            // Default 8 digits
            PrecisionSet(8);
            // The fixed call to PrecisionSet(8) comes first, so precisionValue has a value even if
            // the spinner's value failed the range check.
            PrecisionSet((int)numericUpDownPrecision.Value);

            dataGridRaw.AutoGenerateColumns = false;
            CreateNewList();
            CheckTargetsOK();
            StartTimerShowEntries();

            // CheckTargetsOK ran above with no file yet, so column indexes stay unset.
            // GetDataToWeight then shows the data-open form without waiting, and
            // timerShowData_Tick runs CheckTargetsOK again once the file's data is available.
            FindFirstWeight(); // Sets up on first calculation
            GetDataToWeight();

            dtWhenOpened = DateTime.Now;
            labelMinReached.Text = "";
            labelMaxReached.Text = "";
        }

        /// <summary>
        /// While the worker runs, the close is refused and a stop is requested. CalculationsDo
        /// reads stopCalculations only at the end of an iteration, so the user must close again
        /// after it finishes. Otherwise FormWeightSave is shown modally, and Cancel keeps the form
        /// open with closing reset.
        /// </summary>
        private void Closing_Click(object sender, CancelEventArgs e)
        {
            // Prevent close if data is read or saving now
            if (backgroundWorkerCalculate.IsBusy)
            {
                stopCalculations = true;
                backgroundWorkerCalculate.CancelAsync();
                e.Cancel = true;
                return;
            }

            // Close form
            closing = true;

            // Do you want to save?
            var fws = new FormWeightSave(mainClass, pdMain, this);
            if (fws.ShowDialog() == DialogResult.Cancel)
            {
                e.Cancel = true;
                closing = false;
                return;
            }

            // Drop events
            backgroundWorkerCalculate.RunWorkerCompleted -= backgroundWorkerCalculate_RunWorkerCompleted;
            // The handlers are detached only after the save dialog has accepted, so a cancelled
            // close leaves the form fully wired.
            backgroundWorkerCalculate.ProgressChanged -= backgroundWorkerCalculate_ProgressChanged;
            pdMain.Pdp.EhEntryChanged -= pdMain_ehEntryChanged;
            Closing -= Closing_Click;

            // Close properly, no SingleOpenFiles
            StopUsingFile();
            // The reminder appears only when this form created the weight question, weights were
            // calculated and the project still reports unsaved changes.
            if (pdMain.Pdp.HasChanged && createdWeightQuestion && weightsCalculated)
            {
                MessageBox.Show(AllTexts.INF_Weight_Created, AllTexts.INF_Banner_Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            Owner.Activate();
        }

        /// <summary>
        /// Changes raised with this form as sender are skipped; SetWeightQuestion passes this form
        /// and schedules its own reload. Other changes restart timerReload, so a burst of changes
        /// leads to a single reload, and only after the current read has completed.
        /// </summary>
        private void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
        {
            // Ignore if we have changed it - we'll handle it if its our own
            if (sender != this && !closing && dfdWeighting != null && dfdWeighting.drp == DataReadProgress.IsComplete)
            {
                StartTimerReload();
            }
        }

        /// <summary>
        /// dfdl[0] is an index into mainClass.dfdc, the shared list of open data files. Taking it
        /// here points dfdWeighting at the file the open form is reading. ShowNoData(false) clears
        /// the display but keeps the data-save status.
        /// </summary>
        private void formDO_DataOpenNewFile(object sender, EventArgs e)
        {
            try
            {
                ShowNoData(false);
                var indexInC = dfdl[0];
                dfdWeighting = mainClass.dfdc[indexInC];
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A cancelled open also clears the data-save status. On success the grid is bound to the
        /// record block's DataTable, and timerShowData later builds the visible columns once data
        /// is available.
        /// </summary>
        private void formDO_DataOpenFinished(object sender, CancelEventArgs cea)
        {
            if (cea.Cancel)
            {
                ShowNoData(true);
                return;
            }
            try
            {
                toolStripStatusLabelFile.Text = dfdWeighting.strFullName;
                dataGridRaw.DataSource = dfdWeighting.drb.DataTable;
                dtWhenOpened = DateTime.Now;
                SetMenuAvailable();
                StartTimerShowData();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Queued with BeginInvoke from LockRawDataFileNow, so it runs after the current handler
        /// returns. It rereads the same file list using a Reload request.
        /// </summary>
        private void VerbatimReload_Invoke()
        {
            ShowNoData(true);
            var dfo = new DataFileOptions(DataEditChecks.None, true, true) { MayNeedReload = true };
            var fDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.Reload, dfo);
            AddOwnedForm(fDO);
            fDO.DataOpenFinished += formDO_DataOpenFinished;
            fDO.Show();
        }

        /// <summary>
        /// While a redraw is running the tick returns without stopping the timer, so the redraw is
        /// tried again on the next tick. Only a tick that actually redraws stops the timer, which
        /// makes each redraw happen once per request burst.
        /// </summary>
        private void timerShowEntries_Tick(object sender, EventArgs e)
        {
            if (showEntriesInProgress)
            {
                return;
            }
            timerShowEntries.Stop();
            ShowEntries();
        }

        /// <summary>
        /// Stop followed by Start makes the interval count from now. Requests in quick succession
        /// keep pushing the redraw back until they stop, and the designer gives this timer a 200 ms
        /// interval.
        /// </summary>
        private void StartTimerShowEntries()
        {
            if (timerShowEntries.Enabled)
            {
                timerShowEntries.Stop();
            }
            timerShowEntries.Start();
        }

        /// <summary>
        /// Waits until the file reports its data as available. CheckTargetsOK runs first, so the
        /// column indexes that ShowData relies on refer to the loaded table.
        /// </summary>
        private void timerShowData_Tick(object sender, EventArgs e)
        {
            if (dfdWeighting == null || !dfdWeighting.IsDataAvailable(false))
            {
                return;
            }
            if (showDataInProgress)
            {
                return;
            }
            timerShowData.Stop();
            CheckTargetsOK();
            ShowData();
        }

        private void StartTimerShowData()
        {
            if (timerShowData.Enabled)
            {
                timerShowData.Stop();
            }
            timerShowData.Start();
        }

        /// <summary>
        /// The reload is put off while a read, a grid rebuild or a project edit is under way; the
        /// timer keeps ticking until none of them applies.
        /// </summary>
        private void timerReload_Tick(object sender, EventArgs e)
        {
            if (dfdWeighting == null)
            {
                return;
            }
            if (ReadInProgress() || showDataInProgress || changingProject)
            {
                return;
            }
            timerReload.Stop();
            ReloadData();
        }

        private void StartTimerReload()
        {
            if (timerReload.Enabled)
            {
                timerReload.Stop();
            }
            timerReload.Start();
        }

        /// <summary>
        /// Runs on the worker thread. CalculationsBegin unbound the grid, so the grid does not read
        /// the DataTable while rows are rewritten.
        /// </summary>
        private void backgroundWorkerCalculate_DoWork(object sender, DoWorkEventArgs e)
        {
            CalculationsDo();
        }

        /// <summary>
        /// Runs back on the UI thread. It rebinds the grid, hides the progress items and shows
        /// Continue, which calls CalculationsBegin(false) from the current weights. The failure
        /// message appears only when the loop ended on its own without meeting every target, that
        /// is through a constraint halt, no further improvement, or the attempt limit.
        /// </summary>
        private void backgroundWorkerCalculate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs rwcea)
        {
            dataGridRaw.DataSource = dfdWeighting.drb.DataTable;
            toolStripProgressBar.Visible = false;
            toolStripStatusDoing.Visible = false;
            toolStripStatusLabelIteration.Visible = false;
            toolStripStatusStop.Visible = false;
            toolStripStatusDoing.Text = "";
            toolStripStatusStart.Visible = true;
            StartTimerShowEntries();
            PrecisionShow();
            if (dlLogCalculations.HasContents)
            {
                var fdl = new FormDataLog(mainClass, dlLogCalculations);
                AddOwnedForm(fdl);
                fdl.Show();
            }

            if (allDoneCalculations)
            {
                MessageBox.Show(AllTexts.INF_Target_AllDone, AllTexts.INF_Banner_Information,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (!stopCalculations && !iterationsOneOnly)
            {
                MessageBox.Show(AllTexts.INF_Target_Failed, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SetMenuAvailable();
        }

        /// <summary>
        /// CalculationsDo reports percentage 0 with no state on every iteration. A state object at
        /// percentage 0 is the exception passed on by CheckProgress. PrecisionShow computes
        /// progressPercent before it is put on the bar.
        /// </summary>
        private void backgroundWorkerCalculate_ProgressChanged(object sender, ProgressChangedEventArgs pcea)
        {
            if (pcea.ProgressPercentage == 0 && pcea.UserState != null)
            {
                MessageBox.Show(((Exception)pcea.UserState).Message, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                PrecisionShow();
                toolStripProgressBar.Value = progressPercent;
                toolStripStatusLabelIteration.Text = iterationText + iterationTotal.ToString();
            }
            StartTimerShowEntries();
        }

        private void openDataFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetDataToWeight();
        }

        private void saveDataFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save writes back in the file's own format. Only BinaryIBM and CSV files have a
            // writer here, and SetMenuAvailable enables Save only for those two types.
            if (dfdWeighting.drft == DataFileType.BinaryIBM)
            {
                WeightedDataSaveRaw();
                return;
            }
            if (dfdWeighting.drft == DataFileType.CSV)
            {
                WeightedDataSaveCSV();
            }
        }

        private void saveasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save As takes the same two types: BinaryIBM goes to the raw writer with a choice of
            // file kind, CSV to a new CSV or compressed file. Other types do nothing.
            if (dfdWeighting.drft == DataFileType.BinaryIBM)
            {
                DataSaveAsRaw();
                return;
            }
            if (dfdWeighting.drft == DataFileType.CSV)
            {
                DataSaveAsCSVForWeighting();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The targets dialog receives wte. After OK the list is checked again, and
        /// ShowNoData(false) drops any prepared or calculated state, so the data must be prepared
        /// again before calculating.
        /// </summary>
        private void variablesForTargetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CheckTargetsOK();
                var fWT = new FormWeightTargets(mainClass, pdMain, wte);
                AddOwnedForm(fWT);
                if (fWT.ShowDialog() == DialogResult.OK)
                {
                    fssTargets = FileSavedStatus.Changed;
                    CheckTargetsOK();
                    listViewWeight.SelectedIndices.Clear();
                    ShowNoData(false);
                    StartTimerShowEntries();
                    StartTimerShowData();
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void createNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetWeightQuestion(true);
        }

        private void useExistingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetWeightQuestion(false);
        }

        private void saveWeightingFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveWeightFile();
        }

        private void loadFromWeightingFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadWeightFile();
        }

        private void prepareDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrepareData(false);
        }

        private void startWithExistingWeightsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrepareData(true);
        }

        private void calculateWeightsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CalculationsBegin(false);
        }

        private void oneIterationOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CalculationsBegin(true);
        }

        private void showStoredWeightsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WeightsAsStored();
        }

        private void extractWeightsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExtractWeights(false);
        }

        private void copyToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExtractWeights(true);
        }

        private void viewSummaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewWeightSummary(false);
        }

        private void copySummaryToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewWeightSummary(true);
        }

        private void numericUpDownPrecision_ValueChanged(object sender, EventArgs e)
        {
            PrecisionSet((int)numericUpDownPrecision.Value);
        }

        /// <summary>
        /// Values outside the spinner's limits leave the current setting. Example: 8 digits gives
        /// 10^-8, so precisionValue is 1 - 0.00000001 = 0.99999999.
        /// </summary>
        private void PrecisionSet(int Digits)
        {
            if (Digits < numericUpDownPrecision.Minimum || Digits > numericUpDownPrecision.Maximum)
            {
                return;
            }
            precisionDigits = Digits;
            precisionValue = Math.Pow(10, -precisionDigits);
            precisionValue = 1.0 - precisionValue;
        }

        /// <summary>
        /// Turns a precision ratio into significant digits as log10(1 / (1 - ratio)). Example: a
        /// worst ratio of 0.99 gives 2.00 digits, and with 8 digits required progress is (1 - (8 -
        /// 2) / 8) * 100 = 25%. The result is clamped to 0..100 for the progress bar.
        /// </summary>
        private void PrecisionShow()
        {
            if (precisionWorst >= 0)
            {
                double done = Math.Log10(1.0 / (1.0 - precisionAverage));
                textBoxAveragePrecision.Text = ShowDoubleValue(done, 2, 2);
                double done2 = Math.Log10(1.0 / (1.0 - precisionWorst));
                textBoxWorstPrecision.Text = ShowDoubleValue(done2, 2, 2);
                double progress = (1.0 - ((precisionDigits - done2) / precisionDigits)) * 100;
                progressPercent = (int)progress;
                if (progressPercent < 0)
                {
                    progressPercent = 0;
                }
                else if (progressPercent > 100)
                {
                    progressPercent = 100;
                }
            }
            else
            {
                textBoxAveragePrecision.Text = AllTexts.INF_Value_Unset;
                textBoxWorstPrecision.Text = AllTexts.INF_Value_Unset;
                progressPercent = 0;
            }

            // The constraint counts appear only after a calculation has produced figures and only
            // while constraining is on. They are the counts from the last iteration.
            if (precisionWorst >= 0 && constrainWeights && minReachedDisplay > 0)
            {
                labelMinReached.Text = minReachedDisplay.ToString() + " " + strConstrained;
            }
            else
            {
                labelMinReached.Text = "";
            }

            if (precisionWorst >= 0 && constrainWeights && maxReachedDisplay > 0)
            {
                labelMaxReached.Text = maxReachedDisplay.ToString() + " " + strConstrained;
            }
            else
            {
                labelMaxReached.Text = "";
            }
        }

        private void checkBoxConstrain_CheckedChanged(object sender, EventArgs e)
        {
            constrainWeights = checkBoxConstrain.Checked;
        }

        private void checkBoxConstrainHalt_CheckedChanged(object sender, EventArgs e)
        {
            haltWhenConstrained = checkBoxConstrainHalt.Checked;
        }

        /// <summary>
        /// A new minimum is taken only while it is strictly below the current maximum; otherwise
        /// minAllowed keeps its old value until Leave corrects the spinner. Touching either bound
        /// ticks "Constrain weights".
        /// </summary>
        private void numericUpDownMinAllowed_ValueChanged(object sender, EventArgs e)
        {
            if ((double)numericUpDownMinAllowed.Value < maxAllowed)
            {
                minAllowed = (double)numericUpDownMinAllowed.Value;
            }
            checkBoxConstrain.Checked = true;
            panelBottom.Update();
        }

        /// <summary>
        /// On leaving, a minimum above the maximum is pulled down to the maximum, focus returns and
        /// a beep plays. minAllowed is assigned directly, because the ValueChanged raised by the
        /// assignment rejects a value equal to the maximum.
        /// </summary>
        private void numericUpDownMinAllowed_Leave(object sender, EventArgs e)
        {
            if ((double)numericUpDownMinAllowed.Value <= maxAllowed)
            {
                return;
            }
            numericUpDownMinAllowed.Value = (decimal)maxAllowed;
            minAllowed = (double)numericUpDownMinAllowed.Value;
            numericUpDownMinAllowed.Focus();
            SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Mirrors the minimum handler: a new maximum is taken only while it is strictly above the
        /// current minimum.
        /// </summary>
        private void numericUpDownMaxAllowed_ValueChanged(object sender, EventArgs e)
        {
            if ((double)numericUpDownMaxAllowed.Value > minAllowed)
            {
                maxAllowed = (double)numericUpDownMaxAllowed.Value;
            }
            checkBoxConstrain.Checked = true;
            panelBottom.Update();
        }

        /// <summary>
        /// Mirrors the minimum's Leave: a maximum below the minimum is raised to it, and maxAllowed
        /// is set directly for the same reason.
        /// </summary>
        private void numericUpDownMaxAllowed_Leave(object sender, EventArgs e)
        {
            if ((double)numericUpDownMaxAllowed.Value >= minAllowed)
            {
                return;
            }
            numericUpDownMaxAllowed.Value = (decimal)minAllowed;
            maxAllowed = (double)numericUpDownMaxAllowed.Value;
            numericUpDownMaxAllowed.Focus();
            SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Only sets the flag. CalculationsDo checks it after finishing the current iteration, and
        /// the worker completes normally.
        /// </summary>
        private void toolStripStatusStop_Click(object sender, EventArgs e)
        {
            stopCalculations = true;
        }

        private void toolStripStatusStart_Click(object sender, EventArgs e)
        {
            CalculationsBegin(false);
        }

        private void toolStripStatusRawSave_Click(object sender, EventArgs e)
        {
            if (dfdWeighting.drft == DataFileType.BinaryIBM)
            {
                WeightedDataSaveRaw();
                return;
            }
            if (dfdWeighting.drft == DataFileType.CSV)
            {
                WeightedDataSaveCSV();
            }
        }

        /// <summary>
        /// Starts a fresh list holding only the AllTarget row, set as AsNotWeighted with priority
        /// 3. CheckActuals later sets its TargetValue to the number of records, so by default the
        /// total weight is pulled towards the unweighted record count.
        /// </summary>
        private void CreateNewList()
        {
            fssTargets = FileSavedStatus.NoData;
            ShowNoData(false);
            wte = new WeightTargetEntries();
            var wt = new WeightTarget
            {
                tc = TargetCategory.AllTarget,
                tu = TargetUsage.Target,
                tt = TargetType.AsNotWeighted,
                Priority = 3,
                strEntryName = AllTexts.INF_Weight_AllTarget,
            };
            wt.wr.Text = AllTexts.INF_Weight_TotalTarget;
            wte.wtc.Add(wt);
        }

        /// <summary>
        /// Drops the prepared and calculated state, the progress figures and the grid. ClearFile
        /// also resets the data-save status; the file-open and save paths pass true, the target and
        /// reload paths pass false. Setting precisionWorst to -1 makes PrecisionShow show the unset
        /// text.
        /// </summary>
        private void ShowNoData(bool ClearFile)
        {
            iterationTotal = 0;
            progressPercent = 0;
            dataPrepared = false;
            weightsCalculated = false;

            fssStatistics = FileSavedStatus.NoData;
            fsswStatistics = FileSavedStatusWhere.NoData;
            precisionWorst = -1;
            PrecisionShow();

            if (ClearFile)
            {
                fssData = FileSavedStatus.NoData;
                fsswData = FileSavedStatusWhere.NoData;
            }
            SetMenuAvailable();
            dataGridRaw.Columns.Clear();
            dataGridRaw.DataSource = null;
            dataGridRaw.Update();
        }

        /// <summary>
        /// Builds only the grid columns relevant to weighting: serial, Which (only when serials
        /// repeat), the weight question, then one column for each entry named by the targets. Only
        /// the immediately preceding name is compared, so an entry named by targets that are not
        /// next to each other gets a column each time.
        /// </summary>
        private void ShowData()
        {
            // Note: there may not be any data to show
            showDataInProgress = true;
            dataGridRaw.Columns.Clear();
            // Scrollbars are turned off and layout is suspended while columns are added; both are
            // restored after the try, even when it failed.
            dataGridRaw.ScrollBars = ScrollBars.None;
            dataGridRaw.SuspendLayout();

            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Always Serial and Which
                var col0 = GridViewLayout.GetColumnSerial();
                dataGridRaw.Columns.Add(col0);
                DataGridViewColumn col1 = null;
                if (dfdWeighting.drb.HasDuplicateSerials)
                {
                    col1 = GridViewLayout.GetColumnWhich();
                    dataGridRaw.Columns.Add(col1);
                }
                // The cast to QuestionEntry holds because CheckTargetsOK keeps a weight name only
                // when its entry is a float question.
                if (wte.strWeightEntryName != null)
                {
                    var col2 = GridViewLayout.GetColumnQuestion((QuestionEntry)wte.entryWeight);
                    col2.Width = 150;
                    dataGridRaw.Columns.Add(col2);
                }
                if (wte.wtc.Count > 0)
                {
                    var previousName = "";
                    foreach (var wt in wte.wtc)
                    {
                        if (wt.tc != TargetCategory.AllTarget
                            && string.Compare(wt.strEntryName, previousName, true) != 0)
                        {
                            // indexColumn stays -1 when no data was available during
                            // CheckTargetsOK, and such targets add no column.
                            previousName = wt.strEntryName;
                            // Current filter or response
                            if (wt.wr.indexColumn > 0)
                            {
                                if (wt.wr.entry.EntryType == EntryTypes.Filter)
                                {
                                    var col3 = GridViewLayout.GetColumnFilter((FilterEntry)wt.wr.entry);
                                    dataGridRaw.Columns.Add(col3);
                                }
                                if (wt.wr.entry.EntryType == EntryTypes.Question)
                                {
                                    var col4 = GridViewLayout.GetColumnQuestion((QuestionEntry)wt.wr.entry);
                                    col4.Width = 100;
                                    dataGridRaw.Columns.Add(col4);
                                }
                                if (wt.wr.entry.EntryType == EntryTypes.Variable)
                                {
                                    var col5 = GridViewLayout.GetColumnVariable((VariableEntry)wt.wr.entry);
                                    col5.Width = 100;
                                    dataGridRaw.Columns.Add(col5);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            dataGridRaw.ResumeLayout();
            dataGridRaw.ScrollBars = ScrollBars.Both;
            Cursor = wc;
            showDataInProgress = false;
        }

        /// <summary>
        /// Rebuilds every list row from wte.wtc. The image index is the TargetCategory value cast
        /// to int, which selects from imageListTargets. Selected positions are saved before the
        /// clear and reapplied to the rows at the same positions, not to the same targets.
        /// </summary>
        private void ShowEntries()
        {
            showEntriesInProgress = true;

            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            listViewWeight.BeginUpdate();
            try
            {
                // Try to keep SelectedIndices consistent
                List<int> lisIn = null;
                if (listViewWeight.SelectedIndices.Count > 0)
                {
                    lisIn = new List<int>(listViewWeight.SelectedIndices.Count);
                    foreach (int siIn in listViewWeight.SelectedIndices)
                    {
                        lisIn.Add(siIn);
                    }
                }
                listViewWeight.Items.Clear();

                foreach (var wt in wte.wtc)
                {
                    ListViewItem lvi;
                    // The second argument picks the row icon by category number.
                    lvi = new ListViewItem(wt.strEntryName, (int)wt.tc);
                    // Response
                    if (wt.tc == TargetCategory.SingleResponse
                        || wt.tc == TargetCategory.MultiResponse
                        || wt.tc == TargetCategory.RejectResponse)
                    {
                        lvi.SubItems.Add(wt.ResponseNumber.ToString());
                    }
                    else if (wt.tc == TargetCategory.NotBase)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_NotBase);
                    }
                    else if (wt.tc == TargetCategory.Base)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_Base);
                    }
                    else if (wt.tc == TargetCategory.Quantity)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Target_Quantity);
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    // Type
                    if (wt.tu == TargetUsage.Ignore)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Ignore);
                    }
                    else if (wt.tu == TargetUsage.KeepExisting)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Keep);
                    }
                    else if (wt.tu == TargetUsage.AllZero)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Zero);
                    }
                    else if (wt.tu == TargetUsage.Fixed)
                    {
                        lvi.SubItems.Add(AllTexts.INF_Weight_Fixed + " (" + ShowDoubleValue(wt.FixedValue, 1, 5) + ")");
                    }
                    else if (wt.tu == TargetUsage.Target)
                    {
                        // The type text adds a "max" note for max-efficiency targets, or otherwise
                        // shows any priority other than 1 in brackets, for example "(3.0)".
                        var tn = "";
                        if (wt.tt == TargetType.Value)
                        {
                            tn = AllTexts.INF_Weight_Value;
                        }
                        else if (wt.tt == TargetType.Percentage)
                        {
                            tn = wt.PercentageBase ? AllTexts.INF_Weight_Base : AllTexts.INF_Weight_Total;
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            tn = AllTexts.INF_Weight_Unweighted;
                        }
                        if (wt.MaxEfficiency)
                        {
                            tn += " (" + AllTexts.INF_Target_Max + ")";
                        }
                        else if (wt.Priority != 1)
                        {
                            tn += " (" + ShowDoubleValue(wt.Priority, 1, 3) + ")";
                        }
                        lvi.SubItems.Add(tn);
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    // Actual - with zero values
                    lvi.SubItems.Add(ShowDoubleValue(wt.wr.Actual, 0, 0));

                    // Usable
                    lvi.SubItems.Add(ShowDoubleValue(wt.wr.Usable, 0, 0));

                    // Target
                    if (wt.tu == TargetUsage.Target)
                    {
                        if (wt.tt == TargetType.Percentage)
                        {
                            lvi.SubItems.Add(ShowDoubleValue(wt.TargetValue, 1, 4) + "%");
                        }
                        else if (wt.tt == TargetType.Value)
                        {
                            lvi.SubItems.Add(ShowDoubleValue(wt.TargetValue, 1, 4));
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            lvi.SubItems.Add(AllTexts.INF_Weight_ShowUnweighted);
                        }
                        else
                        {
                            lvi.SubItems.Add("");
                        }
                    }
                    else
                    {
                        lvi.SubItems.Add("");
                    }

                    // Progress
                    if (wt.tu == TargetUsage.Ignore)
                    {
                        lvi.SubItems.Add("");
                    }
                    else
                    {
                        lvi.SubItems.Add(ShowDoublePercent(wt.wr.Progress, 1, 4));
                    }

                    // Weighted
                    if (wt.tc == TargetCategory.Quantity)
                    {
                        lvi.SubItems.Add(ShowDoubleValue(wt.wr.WeightedQuantity, 1, 4));
                    }
                    else if (wt.tt == TargetType.Percentage)
                    {
                        // Percentage
                        double Based;
                        // PercentageBasedOnPlus1 is the one-based position of the base target,
                        // with 0 meaning none, so the base's current Weighted is used when it is
                        // set. Example: 240 weighted against a base of 800 shows 30.0%.
                        if (wt.wr.PercentageBasedOnPlus1 > 0)
                        {
                            Based = wte.wtc[wt.wr.PercentageBasedOnPlus1 - 1].wr.Weighted;
                        }
                        else
                        {
                            Based = wt.wr.WeightedBase;
                        }
                        lvi.SubItems.Add(ShowDoubleValue(wt.wr.Weighted / Based * 100, 1, 4) + "%");
                    }
                    else
                    {
                        lvi.SubItems.Add(ShowDoubleValue(wt.wr.Weighted, 1, 4));
                    }

                    // ESS
                    lvi.SubItems.Add(ShowDoubleRealValue(wt.wr.ESS, 1, 1));
                    lvi.SubItems.Add(ShowDoublePercent(wt.wr.Efficiency, 1, 1));

                    // Min/Average/Max
                    lvi.SubItems.Add(ShowDoubleValue(wt.wr.Min, 1, 4));
                    var Average = double.NaN;
                    // Mean weight of the qualifying records; it stays NaN, shown as unset, when no
                    // record had a weight.
                    if (wt.wr.NumberWithWeight > 0)
                    {
                        Average = wt.wr.Weighted / wt.wr.NumberWithWeight;
                    }
                    lvi.SubItems.Add(ShowDoubleValue(Average, 1, 4));
                    lvi.SubItems.Add(ShowDoubleValue(wt.wr.Max, 1, 4));

                    // Text
                    lvi.SubItems.Add(wt.wr.Text);

                    // Consistent SelectedIndices
                    if (lisIn != null)
                    {
                        // Items.Count before the Add is the index that this item will take.
                        if (lisIn.Contains(listViewWeight.Items.Count))
                        {
                            lvi.Selected = true;
                        }
                    }
                    listViewWeight.Items.Add(lvi);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            listViewWeight.EndUpdate();
            Cursor = wc;
            showEntriesInProgress = false;
        }

        /// <summary>
        /// The value is a fraction. Example: 0.953 with (1, 4) prints "95.3%", and NaN prints
        /// empty.
        /// </summary>
        private string ShowDoublePercent(double Value, int DecimalsShow, int DecimalsMax)
        {
            return double.IsNaN(Value) ? "" : ShowDoubleValue(Value * 100, DecimalsShow, DecimalsMax) + "%";
        }

        /// <summary>
        /// Zero also prints empty, so an ESS of 0 shows nothing.
        /// </summary>
        private string ShowDoubleRealValue(double Value, int DecimalsShow, int DecimalsMax)
        {
            return double.IsNaN(Value) || Value == 0 ? "" : ShowDoubleValue(Value, DecimalsShow, DecimalsMax);
        }

        /// <summary>
        /// Builds a custom numeric format: "0", then a point if any decimals are wanted,
        /// DecimalsShow zeros, then '#' up to DecimalsMax. Example: (1, 4) gives "0.0###", so 2.5
        /// prints "2.5" and 1.234567 prints "1.2346"; (0, 0) gives "0", so counts print as whole
        /// numbers. The current culture is used.
        /// </summary>
        private string ShowDoubleValue(double Value, int DecimalsShow, int DecimalsMax)
        {
            if (double.IsNaN(Value))
            {
                return AllTexts.INF_Value_Unset;
            }
            var sb = new StringBuilder("0");
            if (DecimalsShow > 0 || DecimalsMax > 0)
            {
                sb.Append('.');
            }
            if (DecimalsShow > 0)
            {
                sb.Append('0', DecimalsShow);
            }
            if (DecimalsMax > DecimalsShow)
            {
                sb.Append('#', DecimalsMax - DecimalsShow);
            }
            return Value.ToString(sb.ToString());
        }

        /// <summary>
        /// Puts the same fields as ShowEntries into a string-typed table, with more decimals
        /// allowed. The table is either copied to the clipboard as CSV text or shown in FormRawCSV,
        /// and the statistics are then marked as saved to that place.
        /// </summary>
        internal void ViewWeightSummary(bool ToClipboard)
        {
            var sfdSpread = new SpreadFileDetails(!ToClipboard)
            {
                CftSpread = CSVFileType.Standard,
                DsSpread = new DataSet(AllTexts.CON_Author_XML),
                Extracted = true
            };
            // Create a table definition
            var dtTable = new DataTable(AllTexts.INF_Target_Summary);
            sfdSpread.DsSpread.Tables.Add(dtTable);
            sfdSpread.DtInUse = dtTable;
            sfdSpread.DsSpread.AcceptChanges();

            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Matches the fourteen designer columns of listViewWeight, whose header texts
                // become the column names.
                const int MaxColumn = 14;

                // Create named columns - all as String names
                for (var i = 0; i < MaxColumn; i++)
                {
                    dtTable.Columns.Add(new DataColumn(listViewWeight.Columns[i].Text, Type.GetType("System.String")));
                }

                // Clear rows
                dtTable.Rows.Clear();
                dtTable.AcceptChanges();
                var objects = new object[MaxColumn];
                foreach (var wt in wte.wtc)
                {
                    objects.Initialize();
                    objects[0] = wt.strEntryName;
                    // Response
                    if (wt.tc == TargetCategory.SingleResponse || wt.tc == TargetCategory.MultiResponse
                                                               || wt.tc == TargetCategory.RejectResponse)
                    {
                        objects[1] = wt.ResponseNumber.ToString();
                    }
                    else if (wt.tc == TargetCategory.NotBase)
                    {
                        objects[1] = AllTexts.INF_Target_NotBase;
                    }
                    else if (wt.tc == TargetCategory.Base)
                    {
                        objects[1] = AllTexts.INF_Target_Base;
                    }
                    else if (wt.tc == TargetCategory.Quantity)
                    {
                        objects[1] = AllTexts.INF_Target_Quantity;
                    }

                    // Type
                    if (wt.tu == TargetUsage.Ignore)
                    {
                        objects[2] = AllTexts.INF_Weight_Ignore;
                    }
                    else if (wt.tu == TargetUsage.KeepExisting)
                    {
                        objects[2] = AllTexts.INF_Weight_Keep;
                    }
                    else if (wt.tu == TargetUsage.AllZero)
                    {
                        objects[2] = AllTexts.INF_Weight_Zero;
                    }
                    else if (wt.tu == TargetUsage.Fixed)
                    {
                        objects[2] = AllTexts.INF_Weight_Fixed + " (" + ShowDoubleValue(wt.FixedValue, 1, 5) + ")";
                    }
                    else if (wt.tu == TargetUsage.Target)
                    {
                        var tn = "";
                        if (wt.tt == TargetType.Value)
                        {
                            tn = AllTexts.INF_Weight_Value;
                        }
                        else if (wt.tt == TargetType.Percentage)
                        {
                            tn = wt.PercentageBase ? AllTexts.INF_Weight_Base : AllTexts.INF_Weight_Total;
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            tn = AllTexts.INF_Weight_Unweighted;
                        }
                        if (wt.MaxEfficiency)
                        {
                            tn += " (" + AllTexts.INF_Target_Max + ")";
                        }
                        else if (wt.Priority != 1)
                        {
                            tn += " (" + ShowDoubleValue(wt.Priority, 1, 3) + ")";
                        }
                        objects[2] = tn;
                    }

                    // Actual - with zero values
                    objects[3] = ShowDoubleValue(wt.wr.Actual, 0, 0);

                    // Usable
                    objects[4] = ShowDoubleValue(wt.wr.Usable, 0, 0);

                    // Target
                    if (wt.tu == TargetUsage.Target)
                    {
                        if (wt.tt == TargetType.Percentage)
                        {
                            objects[5] = ShowDoubleValue(wt.TargetValue, 1, 6) + "%";
                        }
                        else if (wt.tt == TargetType.Value)
                        {
                            objects[5] = ShowDoubleValue(wt.TargetValue, 1, 6);
                        }
                        else if (wt.tt == TargetType.AsNotWeighted)
                        {
                            objects[5] = AllTexts.INF_Weight_ShowUnweighted;
                        }
                    }
                    else
                    {
                        objects[5] = "";
                    }

                    // Progress
                    if (wt.tu == TargetUsage.Ignore)
                    {
                        objects[6] = "";
                    }
                    else
                    {
                        objects[6] = ShowDoublePercent(wt.wr.Progress, 0, 6);
                    }

                    // Weighted
                    if (wt.tc == TargetCategory.Quantity)
                    {
                        objects[7] = ShowDoubleValue(wt.wr.WeightedQuantity, 1, 6);
                    }
                    else if (wt.tt == TargetType.Percentage)
                    {
                        // Percentage
                        double Based;
                        if (wt.wr.PercentageBasedOnPlus1 > 0)
                        {
                            Based = wte.wtc[wt.wr.PercentageBasedOnPlus1 - 1].wr.Weighted;
                        }
                        else
                        {
                            Based = wt.wr.WeightedBase;
                        }
                        objects[7] = ShowDoubleValue(wt.wr.Weighted / Based * 100, 1, 4) + "%";
                    }
                    else
                    {
                        objects[7] = ShowDoubleValue(wt.wr.Weighted, 1, 6);
                    }

                    // ESS
                    objects[8] = ShowDoubleRealValue(wt.wr.ESS, 2, 2);
                    objects[9] = ShowDoublePercent(wt.wr.Efficiency, 0, 4);

                    // Min/Average/Max
                    objects[10] = ShowDoubleValue(wt.wr.Min, 1, 6);
                    var Average = double.NaN;
                    if (wt.wr.NumberWithWeight > 0)
                    {
                        Average = wt.wr.Weighted / wt.wr.NumberWithWeight;
                    }
                    objects[11] = ShowDoubleValue(Average, 1, 6);
                    objects[12] = ShowDoubleValue(wt.wr.Max, 1, 6);

                    // Text
                    objects[13] = wt.wr.Text;

                    // Add row, no event!
                    dtTable.Rows.Add(objects);
                }

                // Not needed
                dtTable.AcceptChanges();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;
            try
            {
                if (ToClipboard)
                {
                    // The CSV text is produced into sfdSpread.MsSpread and placed on the clipboard
                    // as Unicode text. The true argument keeps it on the clipboard after the
                    // application exits.
                    HandleSpread.SaveDataToCSV(sfdSpread, CSVSaveType.SeparatedValueForm);
                    var dataObject = new DataObject();
                    dataObject.SetData(DataFormats.UnicodeText, sfdSpread.MsSpread);
                    Clipboard.SetDataObject(dataObject, true);
                    fssStatistics = FileSavedStatus.Saved;
                    fsswStatistics = FileSavedStatusWhere.Clipboard;
                    MessageBox.Show(AllTexts.INF_Clipboard_Paste, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                var fRXC = new FormRawCSV(mainClass, pdMain, sfdSpread);
                mainClass.AddOwnedForm(fRXC);
                fRXC.Show();
                fssStatistics = FileSavedStatus.Saved;
                fsswStatistics = FileSavedStatusWhere.ViewCSV;
                MessageBox.Show(AllTexts.INF_CSV_Save, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Menu gating in stages. Open needs no read in progress. Prepare needs targets, a weight
        /// question and available data. Calculate also needs prepared data. Saves and reports also
        /// need calculated weights and an idle worker. Continue is hidden whenever calculation is
        /// not possible.
        /// </summary>
        private void SetMenuAvailable()
        {
            try
            {
                bool IsDA = dfdWeighting != null && dfdWeighting.IsDataAvailable(false);
                openDataFileToolStripMenuItem.Enabled = !ReadInProgress();
                prepareDataToolStripMenuItem.Enabled = targetsSet && weightEntrySelected && IsDA;
                startWithExistingWeightsToolStripMenuItem.Enabled = targetsSet && weightEntrySelected && IsDA;
                calculateWeightsToolStripMenuItem.Enabled = dataPrepared && targetsSet && weightEntrySelected && IsDA;
                oneIterationOnlyToolStripMenuItem.Enabled = dataPrepared && targetsSet && weightEntrySelected && IsDA;
                if (!calculateWeightsToolStripMenuItem.Enabled)
                {
                    toolStripStatusStart.Visible = false;
                }

                bool avail = !backgroundWorkerCalculate.IsBusy && weightsCalculated
                                                                && dataPrepared && targetsSet && weightEntrySelected
                                                                && IsDA;
                saveDataFileToolStripMenuItem.Enabled = avail && (dfdWeighting.drft == DataFileType.BinaryIBM
                                                                  || dfdWeighting.drft == DataFileType.CSV);
                saveasToolStripMenuItem.Enabled = avail;
                weightsToolStripMenuItem.Enabled = avail;
                showStoredWeightsToolStripMenuItem.Enabled = avail;
                extractWeightsToolStripMenuItem.Enabled = avail;
                copyToClipboardToolStripMenuItem.Enabled = avail;
                progressToolStripMenuItem.Enabled = avail;
                viewSummaryToolStripMenuItem.Enabled = avail;
                copySummaryToClipboardToolStripMenuItem.Enabled = avail;
                toolStripStatusRawSave.Enabled = avail && (dfdWeighting.drft == DataFileType.BinaryIBM
                                                           || dfdWeighting.drft == DataFileType.CSV);
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true only when calculated weights exist and the user answers anything other than
        /// Yes to the not-saved question. It returns false with no data, in any other state, or
        /// when something throws, because the empty catch falls through.
        /// </summary>
        internal bool WeightedChangesToSave()
        {
            // Something worth saving?
            if (dfdWeighting == null || !dfdWeighting.IsDataAvailable(false))
            {
                return false;
            }

            try
            {
                if (!backgroundWorkerCalculate.IsBusy && weightsCalculated && dataPrepared
                    && targetsSet && weightEntrySelected
                    && MessageBox.Show(AllTexts.QUE_File_NotSaved, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// False when no file is open; otherwise the file's own loading flag.
        /// </summary>
        private bool ReadInProgress()
        {
            var IsData = false;
            if (dfdWeighting != null)
            {
                IsData = dfdWeighting.IsLoadingNow; // Is there any data yet?
            }
            return IsData;
        }

        /// <summary>
        /// Finds the first float question whose name starts with CON_Weight_Name, ignoring case, so
        /// the chooser can preselect it; the result is null when there is none.
        /// </summary>
        private void FindFirstWeight()
        {
            strLastUsedWeight = null;
            for (var i = 0; i < pdMain.Pdp.Entries.Count; i++)
            {
                Entry en = pdMain.Pdp.Entries[i];
                if (en.EntryType == EntryTypes.Question && en.AnswerType == AnswerType.Float
                                                        && en.Name.StartsWith(AllTexts.CON_Weight_Name, true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    strLastUsedWeight = en.Name;
                    return;
                }
            }
        }

        /// <summary>
        /// CreateNew adds a float question to the project, places it in the question order,
        /// announces the change and opens the entry editor. Otherwise a chooser limited to float
        /// entries picks an existing one. Either way the chosen name goes into wte and the targets
        /// are marked changed.
        /// </summary>
        private void SetWeightQuestion(bool CreateNew)
        {
            if (CreateNew)
            {
                changingProject = true;
                createdWeightQuestion = true;
                try
                {
                    var wsIn = 1;
                    var en = new QuestionEntry();

                    // Data location
                    var loc = pdMain.Pdp.LocationLastUsed() + 1;
                    // The new question takes the first free data location after the last one in
                    // use.
                    pdMain.Pdp.NextFreeDataLocation(1, ref loc);
                    en.DataLocation = loc;
                    en.AnswerType = AnswerType.Float;
                    en.Name = AllTexts.CON_Weight_Name;
                    // A name already in use gets a copy-style name ending in "_1"; if that is also
                    // taken, NewNameForCopy is applied once more.
                    if (pdMain.Pdp.Entries.IsNameUsed(en.Name))
                    {
                        en.Name = pdMain.Pdp.NewNameForCopy(en.Name) + "_1";
                        if (pdMain.Pdp.Entries.IsNameUsed(en.Name))
                        {
                            en.Name = pdMain.Pdp.NewNameForCopy(en.Name);
                        }
                    }
                    if (pdMain.Pdp.NamesUpper)
                    {
                        en.Name = en.Name.ToUpper();
                    }
                    if (pdMain.Pdp.HasCSVData)
                    {
                        en.DataWidth = 20;
                    }
                    else
                    {
                        en.DataWidth = 15;
                    }
                    en.Text = AllTexts.INF_Weight_QuestionText;

                    // Question sequence
                    wsIn = pdMain.Pdp.Entries.WhereToPutQuestionBase1(wsIn);

                    // No base 1
                    if (wsIn < 0 || wsIn > pdMain.Pdp.Entries.Count)
                    {
                        // When WhereToPutQuestionBase1 returns a position outside 1..Count, the
                        // entry is appended and wsIn becomes its one-based position at the end.
                        pdMain.Pdp.AddEntry(en, false);
                        wsIn = pdMain.Pdp.Entries.Count;
                    }
                    else
                    {
                        pdMain.Pdp.InsertEntry(wsIn - 1, en);
                    }
                    pdMain.Pdp.EntryListInfoSelected = new EntryListInfoCollection();
                    pdMain.Pdp.EntryListInfoSelected.AddKnownBase1(wsIn, en);
                    mainClass.SetHighlightedInEntryList(wsIn, true, true);

                    // Tell everybody
                    mainClass.SelectedHasChanged(false);
                    // This form is passed as sender, so pdMain_ehEntryChanged ignores the notice;
                    // the reload is scheduled below instead.
                    CompanionTools.ProjectHasBeenChanged(pdMain, this);

                    // Definition
                    var eui = new FormEntryUpdate.EntryUpdateInfo();
                    eui.euib.ForbidNewEntries = true;
                    eui.euib.ForbidMoveEntries = true;
                    eui.euib.ChangedThisEntry = true;
                    var feu = new FormEntryUpdate(mainClass, pdMain, eui, true, false);
                    AddOwnedForm(feu);
                    feu.ShowDialog();
                    wte.strWeightEntryName = en.Name;
                    fssTargets = FileSavedStatus.Changed;
                    weightEntryAdded = true;
                    // The data is reloaded only if the current file had finished reading, so that
                    // the table gains a column for the new question.
                    if (dfdWeighting.drp == DataReadProgress.IsComplete)
                    {
                        StartTimerReload();
                    }
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                changingProject = false;
                return;
            }

            // The first selected item's text becomes the weight name. timerShowData later runs
            // CheckTargetsOK to resolve it and then rebuilds the grid columns.
            var fecs = new FormEntryChoose(mainClass, pdMain, FormEntryChoose.EntryChooseTypes.Float, strLastUsedWeight, null);
            if (fecs.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            wte.strWeightEntryName = fecs.listViewEntryChoose.SelectedItems[0].Text;
            fssTargets = FileSavedStatus.Changed;
            StartTimerShowData();
        }

        /// <summary>
        /// Releases the current file, then shows FormDataOpen without waiting. The DataOpenNewFile
        /// handler sets dfdWeighting, and the DataOpenFinished handler binds the grid.
        /// </summary>
        private void GetDataToWeight()
        {
            try
            {
                StopUsingFile();
                toolStripStatusLabelFile.Text = "";
                ShowNoData(true);
                dfdl = new DataFileDataList();
                var dfo = new DataFileOptions(DataEditChecks.None, true, true) { MayNeedReload = true };
                var fDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.FlexibleSingle, dfo);
                AddOwnedForm(fDO);
                fDO.DataOpenNewFile += formDO_DataOpenNewFile;
                fDO.DataOpenFinished += formDO_DataOpenFinished;
                fDO.Show();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ReloadData()
        {
            var wcLast = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                ShowNoData(false);
                var dfo = new DataFileOptions(DataEditChecks.None, true, true) { MayNeedReload = true };
                // For CSV files, only this file is released and given an empty record block, and
                // its read status is reset so that the reload rereads it.
                if (dfdWeighting.drft == DataFileType.CSV)
                {
                    // Just this file for speed
                    CompanionTools.StopUsingFile(dfdWeighting, true);
                    dfdWeighting.drs = DataReadStatus.ReadyToStart;
                    dfdWeighting.drb = new DataRecordBlock(pdMain.Pdp);
                }
                var fDO = new FormDataOpen(mainClass, pdMain, dfdl, DataReadRequest.ReloadSingle, dfo);
                AddOwnedForm(fDO);
                fDO.DataOpenFinished += formDO_DataOpenFinished;
                fDO.Show();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The data-open form runs without blocking, so these lines run at once and bind the
            // grid to the block as it is now. formDO_DataOpenFinished binds it again when the read
            // ends.
            Cursor = wcLast;
            ShowNoData(false);
            dataGridRaw.DataSource = dfdWeighting.drb.DataTable;
            StartTimerShowData();
        }

        internal bool LockRawDataFileNow()
        {
            bool Started, somethingChanged;
            // On success the "Save and unlock" status button appears; it is how the user writes
            // the file and releases the lock. On failure, Started triggers a fresh open,
            // somethingChanged queues a reload after this handler, and Save is disabled.
            if (RawDataTools.LockRawFile(dfdWeighting.drb, dfdWeighting.drft, out Started, out somethingChanged))
            {
                // Allow dependents
                toolStripStatusRawSave.Visible = true;
                return true;
            }

            if (Started)
            {
                GetDataToWeight();
            }
            if (somethingChanged)
            {
                BeginInvoke((MethodInvoker)VerbatimReload_Invoke);
            }
            saveDataFileToolStripMenuItem.Enabled = false;
            return false;
        }

        internal void WeightedDataSaveRaw()
        {
            // Licence
            if (!mainClass.LicensedNumber(3023))
            {
                return;
            }

            // Any threads using raw file?
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }

            // Writes the weighted table over the file it came from. It needs a licence, an idle
            // worker and the lock, and it writes nothing unless ArchiveRawData reports that a copy
            // was made.
            var drbSaveFrom = dfdWeighting.drb;
            if (!LockRawDataFileNow())
            {
                return;
            }

            // Process UP
            var rfdIn = drbSaveFrom.RawDataDetails.FirstRawFile();
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            var archived = false;
            try
            {
                archived = RawDataTools.ArchiveRawData(rfdIn);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;
            // Without a backup the file is not written over.
            if (!archived)
            {
                return;
            }

            // Tidy up
            toolStripStatusRawSave.Visible = false;

            // After a successful archive the read status is reset and the status button is hidden.
            // The preamble is written first, then every record.
            dfdWeighting.drs = DataReadStatus.ReadyToStart;

            var rdd = drbSaveFrom.RawDataDetails;
            var dlLog = new DataLog(AllTexts.INF_Log_Save, rdd.FullFileName, 10000);

            wc = Cursor;
            Cursor = Cursors.WaitCursor;

            long proLine = 0;
            try
            {
                // History
                var hfl = new HistoryFileLine(rdd.FullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();
                rdd.RawDataWritePreamble(rfdIn, dlLog);

                // Write
                proLine = RawDataTools.OutputRawDataPlus(mainClass.psMain, drbSaveFrom,
                    DataSelected.Complete, null, rdd, dlLog);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            if (dlLog.HasContents)
            {
                var fDL = new FormDataLog(mainClass, dlLog);
                AddOwnedForm(fDL);
                fDL.Show();
            }

            MessageBox.Show(proLine + AllTexts.INF_File_RecordsWritten + rdd.FullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // After writing, the raw details are disposed, and the display and data-save state are
            // cleared with ShowNoData(true).
            rdd.Dispose();
            rdd = null;

            fssData = FileSavedStatus.Saved;
            fsswData = FileSavedStatusWhere.File;
            toolStripStatusLabelFile.Text = "";
            ShowNoData(true);
        }

        /// <summary>
        /// Writes the table to a new raw file. The dialog offered, binary or character, follows the
        /// kind of the source. The start folder is the source's folder, or the project folder when
        /// the source path has none.
        /// </summary>
        private void DataSaveAsRaw()
        {
            // Licence
            if (!mainClass.LicensedNumber(3023))
            {
                return;
            }

            // Any threads using raw file?
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }

            var drbSaveFrom = dfdWeighting.drb;

            var toClipboard = false;
            var isBinary = drbSaveFrom.RawDataDetails.IsBinary;

            SaveFileDialog sfd = null;
            RawDataDetails rddTo = null;
            try
            {
                if (isBinary)
                {
                    sfd = saveFileDialogRawBinary;
                }
                else
                {
                    sfd = saveFileDialogRawCharacter;
                }

                // Start Folders
                if (Path.GetDirectoryName(drbSaveFrom.RawDataDetails.FullFileName) != null)
                {
                    sfd.InitialDirectory = Path.GetDirectoryName(drbSaveFrom.RawDataDetails.FullFileName);
                }
                else
                {
                    sfd.InitialDirectory = mainClass.GetProjectDirectory();
                }

                // Get saving file name and whether Character or IBM
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                if (sfd.FileName == null || sfd.FileName.Length == 0)
                {
                    return;
                }
                toolStripStatusLabelFile.Text = sfd.FileName;

                // Try to create IBM binary file
                if (!drbSaveFrom.RawDataDetails.IsFixedLineSize && string.Compare(Path.GetExtension(sfd.FileName), ".CSI",
                        true) == 0)
                {
                    // A .CSI output needs fixed-size lines; when the source lacks them the save
                    // stops with one of two messages, depending on the source's raw type.
                    if (drbSaveFrom.RawDataDetails.RawDataType == RawDataTypes.CQuantum)
                    {
                        MessageBox.Show(AllTexts.ERR_Raw_CBE, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    MessageBox.Show(AllTexts.ERR_Raw_NotFixed, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Open output
                rddTo = new RawDataDetails(pdMain.Pdp);
                var dlMsg = new DataLog(AllTexts.INF_Log_Save, sfd.FileName, 10000);
                RawDataTypes rdt;
                // RawDataOpenWrite reports the raw type chosen from the file extension. A type
                // that does not match the source kind produces a message, but the write still goes
                // ahead once the file has opened.
                if (rddTo.RawDataOpenWrite(sfd.FileName, dlMsg, out rdt))
                {
                    if (isBinary)
                    {
                        if (rdt != RawDataTypes.BinaryIBM && rdt != RawDataTypes.CQuantum &&
                            rdt != RawDataTypes.BinaryUnit)
                        {
                            MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                    else if (rdt != RawDataTypes.CharacterAsc && rdt != RawDataTypes.CharacterUni)
                    {
                        MessageBox.Show(AllTexts.ERR_Raw_Extension, AllTexts.INF_Banner_Request, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    // toClipboard here only records that the output file opened; the writing below
                    // runs only when it is set.
                    toClipboard = true;
                }

                // Write messages
                if (dlMsg.HasContents)
                {
                    var fDL = new FormDataLog(mainClass, dlMsg);
                    AddOwnedForm(fDL);
                    fDL.Show();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!toClipboard)
            {
                return;
            }
            var dlLog = new DataLog(AllTexts.INF_Log_Save, rddTo.FullFileName, 10000);
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;

            long proLine = 0;
            try
            {
                // History
                var hfl = new HistoryFileLine(rddTo.FullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                // Write
                proLine = RawDataTools.OutputRawDataPlus(mainClass.psMain, drbSaveFrom,
                    DataSelected.Complete, null, rddTo, dlLog);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            if (dlLog.HasContents)
            {
                var fDL = new FormDataLog(mainClass, dlLog);
                AddOwnedForm(fDL);
                fDL.Show();
            }

            MessageBox.Show(proLine + AllTexts.INF_File_RecordsWritten + rddTo.FullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            rddTo.Dispose();
            rddTo = null;

            fssData = FileSavedStatus.Saved;
            fsswData = FileSavedStatusWhere.ViewCSV;
            toolStripStatusLabelFile.Text = "";
            ShowNoData(true);
        }

        /// <summary>
        /// Writes the CSV table back to its own file after archiving its spread data. Unlike the
        /// raw save, it goes on writing even when archiving throws. The stored file type decides
        /// between compressed QPSMRda output and plain CSV.
        /// </summary>
        internal void WeightedDataSaveCSV()
        {
            // Licence
            if (!mainClass.LicensedNumber(3023))
            {
                return;
            }

            // Any threads using raw file?
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }

            if (!LockRawDataFileNow())
            {
                return;
            }

            // Process UP
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                SpreadDataTools.ArchiveSpreadData(dfdWeighting.drb.sfd);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            // Tidy up
            toolStripStatusRawSave.Visible = false;

            dfdWeighting.drs = DataReadStatus.ReadyToStart;

            var sfd = dfdWeighting.drb.sfd;
            sfd.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfd.StrFullFileName, 10000);
            sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);

            wc = Cursor;
            Cursor = Cursors.WaitCursor;

            // Write
            long proLine = 0;
            try
            {
                // The record block first fills sfd's table with every record, then the chosen
                // saver writes it out and returns the count of records written.
                dfdWeighting.drb.OutputCSVData(DataSelected.Complete, false, sfd);

                // History
                var hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                if (sfd.CftSpread == CSVFileType.QPSMRda)
                {
                    // Save data compressed
                    proLine = HandleSpread.SaveDataToQPSMRda(sfd, CSVSaveType.With_VeldaTro_ProjectName);
                }
                else
                {
                    // Save CSV
                    proLine = HandleSpread.SaveDataToCSV(sfd, CSVSaveType.With_VeldaTro_ProjectName);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            if (sfd.ElLogSpread.HasContents)
            {
                var eldl = new FormLog(mainClass, sfd.ElLogSpread, null);
                AddOwnedForm(eldl);
                eldl.Show();
            }

            if (sfd.DlLogSpread.HasContents)
            {
                var fDL = new FormDataLog(mainClass, sfd.DlLogSpread);
                AddOwnedForm(fDL);
                fDL.Show();
            }

            MessageBox.Show(proLine + AllTexts.INF_File_RecordsWritten + sfd.StrFullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            sfd.CloseAll();
            sfd = null;

            fssData = FileSavedStatus.Saved;
            fsswData = FileSavedStatusWhere.File;
            toolStripStatusLabelFile.Text = "";
            ShowNoData(true);
        }

        /// <summary>
        /// Writes a new CSV or compressed copy for weighting. It refuses an empty file and opens
        /// the dialog in the data file's folder.
        /// </summary>
        private void DataSaveAsCSVForWeighting()
        {
            // Licence
            if (!mainClass.LicensedNumber(3023))
            {
                return;
            }

            // Any threads using raw file?
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }

            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }
            if (dfdWeighting.RecordsInData <= 0)
            {
                MessageBox.Show(AllTexts.ERR_File_Empty, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            SpreadFileDetails sfd = null;
            try
            {
                // Start Folders
                if (Path.GetDirectoryName(dfdWeighting.strFullName) != null)
                {
                    saveFileDialogCSV.InitialDirectory = Path.GetDirectoryName(dfdWeighting.strFullName);
                }
                else
                {
                    saveFileDialogCSV.InitialDirectory = mainClass.GetProjectDirectory();
                }

                // Get saving file name
                if (saveFileDialogCSV.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                if (saveFileDialogCSV.FileName == null || saveFileDialogCSV.FileName.Length == 0)
                {
                    return;
                }
                toolStripStatusLabelFile.Text = saveFileDialogCSV.FileName;

                sfd = new SpreadFileDetails(true)
                {
                    CftSpread = CSVFileType.Standard,
                    StrFullFileName = saveFileDialogCSV.FileName
                };
                sfd.DlLogSpread = new DataLog(AllTexts.INF_Log_Save, sfd.StrFullFileName, 10000);
                sfd.ElLogSpread = new EntryLog(AllTexts.INF_Log_Save, sfd.StrFullFileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (sfd == null)
            {
                return;
            }

            var wc = Cursor;
            Cursor = Cursors.WaitCursor;

            long proLine = 0;
            try
            {
                // FilterIndex is one-based, so 2 is the second entry in saveFileDialogCSV.Filter,
                // the compressed format.
                dfdWeighting.drb.OutputCSVData(DataSelected.Complete, false, sfd);

                // History
                var hfl = new HistoryFileLine(sfd.StrFullFileName, AllTexts.CON_Data_Save);
                hfl.HistoryFileAdd();

                // Save
                if (saveFileDialogCSV.FilterIndex == 2)
                {
                    // Save data compressed
                    proLine = HandleSpread.SaveDataToQPSMRda(sfd, CSVSaveType.Weighting);
                }
                else
                {
                    // Save CSV
                    proLine = HandleSpread.SaveDataToCSV(sfd, CSVSaveType.Weighting);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            if (sfd.ElLogSpread.HasContents)
            {
                var eldl = new FormLog(mainClass, sfd.ElLogSpread, null);
                AddOwnedForm(eldl);
                eldl.Show();
            }

            if (sfd.DlLogSpread.HasContents)
            {
                var fDL = new FormDataLog(mainClass, sfd.DlLogSpread);
                AddOwnedForm(fDL);
                fDL.Show();
            }

            MessageBox.Show(proLine + AllTexts.INF_File_RecordsWritten + sfd.StrFullFileName,
                AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            sfd.CloseAll();
            sfd = null;

            fssData = FileSavedStatus.Saved;
            fsswData = FileSavedStatusWhere.File;
            toolStripStatusLabelFile.Text = "";
            ShowNoData(true);
        }

        private void StopUsingFile()
        {
            if (dfdWeighting != null)
            {
                // Logs the whole seconds the file was open, counted from dtWhenOpened, before
                // releasing it. ClearDead runs even when no file was open.
                var ts = DateTime.Now.Subtract(dtWhenOpened);
                var sec = (int)ts.TotalSeconds;
                var hfl = new HistoryFileLine(dfdWeighting.strFullName, AllTexts.CON_Data_Close);
                hfl.strValue = sec.ToString();
                hfl.HistoryFileAdd();

                CompanionTools.StopUsingFile(dfdWeighting, true);
                dfdWeighting = null;
            }
            mainClass.dfdc.ClearDead();
        }

        internal void SaveWeightFile()
        {
            // XmlSerializer writes the public fields of WeightTargetEntries and each WeightTarget
            // but skips the XmlIgnore members, so only definitions and the digits setting are
            // stored. The dialog starts in the project folder, or at the last weighting file.
            wte.PrecisionDigits = precisionDigits;
            saveFileDialogWeight.InitialDirectory = mainClass.GetProjectDirectory();
            if (weightFileFull != null)
            {
                saveFileDialogWeight.InitialDirectory = Path.GetDirectoryName(weightFileFull);
                saveFileDialogWeight.FileName = Path.GetFileName(weightFileFull);
            }
            if (saveFileDialogWeight.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            XmlTextWriter txw = null;
            try
            {
                weightFileFull = saveFileDialogWeight.FileName;
                txw = new XmlTextWriter(weightFileFull, Encoding.UTF8) { Formatting = Formatting.Indented };
                var xs = new XmlSerializer(typeof(WeightTargetEntries));
                xs.Serialize(txw, wte);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;
            // The writer is closed even after a failed write; ?. covers the case where the
            // constructor itself threw. The targets are then marked saved.
            txw?.Close();
            fssTargets = FileSavedStatus.Saved;
        }

        /// <summary>
        /// CreateNewList runs before reading, so a failed read leaves the default list instead of
        /// the old one. DTD processing is prohibited for the reader. Afterwards CheckTargetsOK
        /// resolves the XmlIgnore fields against the current project and drops targets whose
        /// entries no longer fit.
        /// </summary>
        private void LoadWeightFile()
        {
            try
            {
                openFileDialogWeight.InitialDirectory = mainClass.GetProjectDirectory();
                if (openFileDialogWeight.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                CreateNewList();

                var wc = Cursor;
                Cursor = Cursors.WaitCursor;
                XmlTextReader txr = null;
                try
                {
                    var s = openFileDialogWeight.FileName;
                    txr = new XmlTextReader(s) { DtdProcessing = DtdProcessing.Prohibit };
                    var xs = new XmlSerializer(typeof(WeightTargetEntries));
                    wte = (WeightTargetEntries)xs.Deserialize(txr);
                    xs = null;
                    weightFileFull = s;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Cursor = wc;
                txr?.Close();
                fssTargets = FileSavedStatus.Loaded;
                if (dfdWeighting != null && dfdWeighting.IsDataAvailable(false))
                {
                    dataGridRaw.DataSource = dfdWeighting.drb.DataTable;
                }
                PrecisionSet(wte.PrecisionDigits);
                // Setting the spinner raises ValueChanged, which calls PrecisionSet again with the
                // same value.
                numericUpDownPrecision.Value = precisionDigits;
                CheckTargetsOK();
                listViewWeight.SelectedIndices.Clear();
                StartTimerShowEntries();
                StartTimerShowData();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Checks every target against the project and the current data, and resolves entries and
        /// columns. The loop runs from last to first, so RemoveAt(i) shifts only items already
        /// visited; with targets 0, 1 and 2 and target 1 removed, target 2 has already been
        /// handled. targetsSet and weightEntrySelected are recomputed at the end.
        /// </summary>
        private void CheckTargetsOK()
        {
            targetsSet = false;
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                if (wte.strWeightEntryName != null)
                {
                    // A result above zero is treated as a one-based position; anything else clears
                    // the weight name, as does an entry that is not a float question.
                    var wsIn = pdMain.Pdp.Entries.EntryFindEntryBase1(wte.strWeightEntryName, 0);
                    if (wsIn > 0)
                    {
                        wte.entryWeight = pdMain.Pdp.Entries[wsIn - 1];
                        if (wte.entryWeight.EntryType == EntryTypes.Question && wte.entryWeight.AnswerType == AnswerType.Float)
                        {
                            wte.indexEntryWeight = wsIn - 1;
                            // indexColumnWeight is only updated while data is available; otherwise
                            // it keeps its previous value.
                            if (dfdWeighting != null && dfdWeighting.IsDataAvailable(false))
                            {
                                wte.indexColumnWeight = dfdWeighting.drb.ColumnsInData[wte.indexEntryWeight];
                            }
                        }
                        else
                        {
                            wte.strWeightEntryName = null;
                        }
                    }
                    else
                    {
                        wte.strWeightEntryName = null;
                    }
                }

                // Remember last used
                strLastUsedWeight = wte.strWeightEntryName;
                for (var i = wte.wtc.Count - 1; i >= 0; i--)
                {
                    var wt = wte.wtc[i]; // The target definition
                    // Rows with any usage other than Target lose their target type, so the
                    // displays and calculations treat them as having none.
                    if (wt.tu != TargetUsage.Target)
                    {
                        wt.tt = TargetType.Ignore;
                    }

                    // Handle AllTarget baselines
                    if (wt.tc == TargetCategory.AllTarget)
                    {
                        wt.wr.Text = AllTexts.INF_Weight_TotalTarget;
                    }
                    else
                    {
                        var indexin = pdMain.Pdp.Entries.EntryFindEntryBase1(wt.strEntryName, 0);
                        if (indexin <= 0)
                        {
                            wte.wtc.RemoveAt(i);
                        }
                        else
                        {
                            // indexColumn becomes -1 when no data is loaded; ShowData then adds no
                            // column for the target and QualifiesForTarget must not be reached
                            // before data exists.
                            wt.wr.indexEntry = indexin - 1;
                            if (wt.wr.indexEntry >= 0 && dfdWeighting != null && dfdWeighting.IsDataAvailable(false))
                            {
                                wt.wr.indexColumn = dfdWeighting.drb.ColumnsInData[wt.wr.indexEntry];
                            }
                            else
                            {
                                wt.wr.indexColumn = -1;
                            }
                            wt.wr.entry = pdMain.Pdp.Entries[indexin - 1];

                            // Make sure Entry types fit Target types
                            if (wt.tc == TargetCategory.Base || wt.tc == TargetCategory.NotBase)
                            {
                                // Base and NotBase targets survive for filter entries, or for
                                // questions and variables that have filters applied; any other
                                // entry removes the target. The text shows the filter text or the
                                // passed/failed label.
                                if (wt.wr.entry.EntryType == EntryTypes.Filter)
                                {
                                    if (wt.tc == TargetCategory.NotBase)
                                    {
                                        wt.wr.Text = AllTexts.CON_Filter_Not + wt.wr.entry.Text;
                                    }
                                    if (wt.tc == TargetCategory.Base)
                                    {
                                        wt.wr.Text = wt.wr.entry.Text;
                                    }
                                }
                                else if (wt.wr.entry.IsQuestionOrVariable)
                                {
                                    var qve = (QueVarEntry)wt.wr.entry;
                                    if (qve.HasEntryFiltersApplied)
                                    {
                                        if (wt.tc == TargetCategory.NotBase)
                                        {
                                            wt.wr.Text = AllTexts.INF_Filters_Failed;
                                        }
                                        if (wt.tc == TargetCategory.Base)
                                        {
                                            wt.wr.Text = AllTexts.INF_Filters_Passed;
                                        }
                                    }
                                    else
                                    {
                                        wte.wtc.RemoveAt(i);
                                    }
                                }
                                else
                                {
                                    wte.wtc.RemoveAt(i);
                                }
                            }
                            else if (wt.tc == TargetCategory.MultiResponse
                                     || wt.tc == TargetCategory.SingleResponse
                                     || wt.tc == TargetCategory.RejectResponse)
                            {
                                if (wt.wr.entry.IsQuestionOrVariable)
                                {
                                    var qve = (QueVarEntry)wt.wr.entry;
                                    // Response targets need a response list that still contains
                                    // the stored number. The category is derived from the
                                    // response: reject-supplemental gives RejectResponse, Int
                                    // answers give SingleResponse, and other answers give
                                    // MultiResponse. HasBase follows whether the entry has
                                    // filters.
                                    if (qve.HasResponseFromList && qve.HasOnePlusResponses)
                                    {
                                        // Ensure that the number still exists
                                        var fsin = qve.ResponseList.GetResponseNumber(wt.ResponseNumber);
                                        if (fsin == null)
                                        {
                                            wte.wtc.RemoveAt(i);
                                        }
                                        else
                                        {
                                            if (fsin.RejectSupplemental)
                                            {
                                                wt.tc = TargetCategory.RejectResponse;
                                            }
                                            else if (qve.AnswerType == AnswerType.Int)
                                            {
                                                wt.tc = TargetCategory.SingleResponse;
                                            }
                                            else
                                            {
                                                wt.tc = TargetCategory.MultiResponse;
                                            }
                                            wt.HasBase = qve.HasEntryFiltersApplied;
                                            wt.wr.Text = fsin.Text;
                                        }
                                    }
                                    else
                                    {
                                        wte.wtc.RemoveAt(i);
                                    }
                                }
                                else
                                {
                                    wte.wtc.RemoveAt(i);
                                }
                            }
                            else if (wt.tc == TargetCategory.Quantity)
                            {
                                if (wt.wr.entry.IsQuestionOrVariable)
                                {
                                    var qve = (QueVarEntry)wt.wr.entry;
                                    // Quantity targets need a question or variable with Quantity
                                    // or Float answers; others are removed.
                                    if (qve.AnswerType == AnswerType.Quantity || qve.AnswerType == AnswerType.Float)
                                    {
                                        wt.HasBase = qve.HasEntryFiltersApplied;
                                        wt.wr.Text = qve.Text;
                                    }
                                    else
                                    {
                                        wte.wtc.RemoveAt(i);
                                    }
                                }
                                else
                                {
                                    wte.wtc.RemoveAt(i);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                // targetsSet needs at least one surviving row with Target usage; the AllTarget row
                // counts only when its usage is Target.
                foreach (var wt in wte.wtc)
                {
                    if (wt.tu == TargetUsage.Target)
                    {
                        targetsSet = true;
                        break;
                    }
                }
            }
            catch (Exception e2)
            {
                MessageBox.Show(e2.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;
            weightEntrySelected = wte.strWeightEntryName != null;
            SetMenuAvailable();
        }

        /// <summary>
        /// Counts every row against every target, decides each row's weight treatment, writes the
        /// starting weights and row markers, then checks counts, links percentage bases and
        /// computes the first progress. It must run again after any change to targets, data or the
        /// weight question before CalculationsDo. It does nothing while the worker runs or when the
        /// lock fails, and then leaves dataPrepared unchanged.
        /// </summary>
        private void PrepareData(bool StartWithExisting)
        {
            // Rows and targets must not be rewritten while a calculation is running
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }
            // The raw file is locked before any row is changed; when the lock fails nothing is
            // prepared.
            if (!LockRawDataFileNow())
            {
                return;
            }
            listViewWeight.Focus();
            iterationTotal = 0;
            progressPercent = 0;
            anyMaxEfficiency = false;
            dlLogCalculations = new DataLog(AllTexts.INF_Log_Update, dfdWeighting.strFullName, 1000);
            //Log warnings on zero/all weights and AllTarget/Base
            long countWeightAndKeep = 0;
            long countNoTarget = 0;
            //Prepare to create above list
            AllWhichTargets = new List<List<WeightTarget>>();
            // This is the placeholder at index 0. Each row marker below is the count just after
            // adding that row's list, so marker - 1 points back at the row's own list. Every
            // iterated row gets its own list.
            AllWhichTargets.Add(new List<WeightTarget>());
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Clear counts
                foreach (var wt in wte.wtc)
                {
                    wt.wr.ResetCounts();
                    if (wt.MaxEfficiency)
                    {
                        anyMaxEfficiency = true;
                    }
                }

                // Do Actual and Usable for new Weight entry value being NaN
                var dt = dfdWeighting.drb.DataTable;
                // The block is marked changed up front, because every row's column 3, and usually
                // its weight, is rewritten below.
                dfdWeighting.drb.HasBeenChanged = true;
                foreach (DataRow dr in dt.Rows)
                {
                    // Which targets
                    var drqc = new DataRecordQuestionCheck(dr, dlLogCalculations);
                    // A row can qualify for several targets with different usages. The branches
                    // after the loop apply them in priority order: keep existing, then all zero,
                    // then fixed, then iterate.
                    var AllZero = false;
                    var SomeKeep = false;
                    var SomeTarget = false;
                    var SomeFixed = false;
                    var FixedValueFound = 0.0;
                    //Cannot mix reuse of weights or different fixed weights in a row
                    var whichTargets = new List<WeightTarget>();
                    //Find qualifying targets in this row
                    foreach (var wt in wte.wtc)
                    {
                        drqc.Entry = wt.wr.entry;
                        if (QualifiesForTarget(drqc, wt, dr))
                        {
                            whichTargets.Add(wt);

                            // New record counting
                            wt.wr.AddToActual(1);
                            // Quantity targets also add the row's value when it is positive;
                            // AddToActual above counted the row itself.
                            if (wt.tc == TargetCategory.Quantity)
                            {
                                var dbl = GetCell.GetDoubleFromDR(dr[wt.wr.indexColumn]);
                                if (dbl > 0)
                                {
                                    wt.wr.AddToActualQuantity(dbl);
                                }
                            }
                            if (wt.tu == TargetUsage.KeepExisting)
                            {
                                SomeKeep = true;
                            }
                            else if (wt.tu == TargetUsage.AllZero)
                            {
                                AllZero = true;
                            }
                            else if (wt.tu == TargetUsage.Fixed)
                            {
                                SomeFixed = true;
                                // FixedValueFound of 0.0 means none found yet; the first fixed
                                // value is the one used. A later fixed target with a different
                                // value counts the row as mixed for the warning.
                                if (FixedValueFound == 0.0)
                                {
                                    FixedValueFound = wt.FixedValue;
                                }
                                else if (FixedValueFound != wt.FixedValue)
                                {
                                    countWeightAndKeep++;
                                }
                            }
                            else if (wt.tu == TargetUsage.Target)
                            {
                                SomeTarget = true;
                            }
                        }
                    }
                    //Consolidate which targets are shared by records so weight prep can be faster
                    foreach (var wt in whichTargets)
                    {
                        // Each qualifying target accumulates the row's non-iterated weight into
                        // FixedTotal: the existing weight for keep, 0 for all-zero, the fixed
                        // value for fixed. When the row will be iterated it adds one Usable count
                        // instead. CalculationsDo subtracts FixedTotal from the target and from
                        // the weighted sum before working out each adjustment.
                        if (SomeKeep)
                        {
                            if (dr[wte.indexColumnWeight] != DBNull.Value)
                            {
                                var wtSelf = GetCell.GetDoubleFromDR(dr[wte.indexColumnWeight]);
                                wt.wr.AddToFixedTotal(wtSelf);
                                if (wt.tc == TargetCategory.Quantity)
                                {
                                    var dbl = GetCell.GetDoubleFromDR(dr[wt.wr.indexColumn]);
                                    if (dbl > 0)
                                    {
                                        wt.wr.AddToFixedTotalQuantity(wtSelf * dbl);
                                    }
                                }
                            }
                        }
                        else if (AllZero)
                        {
                            wt.wr.AddToFixedTotal(0);
                        }
                        else if (SomeFixed)
                        {
                            wt.wr.AddToFixedTotal(FixedValueFound);
                            if (wt.tc == TargetCategory.Quantity)
                            {
                                var dbl = GetCell.GetDoubleFromDR(dr[wt.wr.indexColumn]);
                                if (dbl > 0)
                                {
                                    wt.wr.AddToFixedTotalQuantity(FixedValueFound * dbl);
                                }
                            }
                        }
                        else if (SomeTarget)
                        {
                            wt.wr.AddToUsable(1);
                        }
                    }

                    // New record variable
                    if (SomeKeep)
                    {
                        // A marker of 0 means the row is not iterated, and CalculationsDo and
                        // CheckProgress skip it. Keep rows hold their weight; a keep row that also
                        // met a zero or fixed target is counted as mixed.
                        dr[3] = 0; //ConWhich
                        if (AllZero || SomeFixed) //Mixed results for row
                        {
                            countWeightAndKeep++;
                        }
                    }
                    else if (AllZero)
                    {
                        dr[3] = 0; //ConWhich
                        dr[wte.indexColumnWeight] = 0.0; //ConWeightIndex
                        if (SomeFixed) //Mixed results for row
                        {
                            countWeightAndKeep++;
                        }
                    }
                    else if (SomeFixed)
                    {
                        dr[3] = 0; //ConWhich
                        dr[wte.indexColumnWeight] = FixedValueFound;
                    }
                    else if (SomeTarget)
                    {
                        // The row will be iterated. Its target list is stored and the marker
                        // points at it. The weight starts at 1.0 unless the existing weights are
                        // the starting point.
                        AllWhichTargets.Add(whichTargets);
                        dr[3] = AllWhichTargets.Count;
                        if (!StartWithExisting)
                        {
                            dr[wte.indexColumnWeight] = 1.0;
                        }
                    }
                    else
                    {
                        // Reached when every qualifying target has Ignore usage. The weight is
                        // cleared to DBNull and the row is counted for the no-target warning.
                        dr[3] = 0; //ConWhich
                        countNoTarget++;
                        dr[wte.indexColumnWeight] = DBNull.Value;
                    }
                }

                // Start checking the AllTarget values
                var wtFirst = wte.wtc[0];
                // The even start applies only to a fresh preparation whose first row is an
                // AllTarget with a Value target. Example: target 1000, fixed total 200 and 400
                // usable rows give every iterated row 800 / 400 = 2.0.
                if (!StartWithExisting
                    && wtFirst.tc == TargetCategory.AllTarget && wtFirst.tt == TargetType.Value)
                {
                    // Overall weight must fit target and no target and fixed
                    var cleanRest = wtFirst.TargetValue - wtFirst.wr.FixedTotal;
                    if (cleanRest > 0 && wtFirst.wr.Usable > 0)
                    {
                        // Evenly distribute to records remaining, so that the Single Iterate is clean and tight
                        var evenWeight = cleanRest / wtFirst.wr.Usable;
                        // Rows with a positive marker are exactly the iterated rows set up above.
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (GetCell.GetIntFromDR(dr[3]) > 0)
                            {
                                dr[wte.indexColumnWeight] = evenWeight;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;

            // Warnings
            if (countWeightAndKeep > 0)
            {
                MessageBox.Show(AllTexts.ERR_Target_ZeroAndKeep + countWeightAndKeep, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (countNoTarget > 0)
            {
                MessageBox.Show(AllTexts.ERR_Target_NoTarget + countNoTarget, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Errors
            CheckActuals();

            // Common bases for percentages
            LockDownBases();

            // Zeros and No target in final progress
            CheckProgress(false, true);
            // By this point CheckActuals has filled in the AsNotWeighted target values,
            // LockDownBases has linked the percentage targets, and CheckProgress has computed sums
            // and fixed bases from those values. All three run even if the row loop threw. The log
            // holds messages from the per-row checks and is shown only when it is not empty.
            if (dlLogCalculations.HasContents)
            {
                var fDL = new FormDataLog(mainClass, dlLogCalculations);
                AddOwnedForm(fDL);
                fDL.Show();
            }
            PrecisionShow();
            StartTimerShowEntries(); // First sight of Usable
            // dataPrepared is set last; SetMenuAvailable then enables Calculate.
            dataPrepared = true;
            SetMenuAvailable();
        }

        /// <summary>
        /// Links each percentage target to its base. A percentage of the total (PercentageBase
        /// false) links to the AllTarget row; a percentage of a base links to the Base row on the
        /// same entry. The link is stored as position + 1, so 0 means unlinked. The base is fixed
        /// when the base row is Value or AsNotWeighted. Example: AllTarget at 0 with Value 1000 and
        /// a 30% target gives link 1, base 1000, target 300.
        /// </summary>
        private void LockDownBases()
        {
            // If AllTarget is Value or AsNotWeighted then lock the Base.
            foreach (var wt in wte.wtc)
            {
                if (wt.tc == TargetCategory.AllTarget)
                {
                    foreach (var wtLocal in wte.wtc)
                    {
                        if (wtLocal.tt == TargetType.Percentage && !wtLocal.PercentageBase)
                        {
                            if (wt.tt == TargetType.Value || wt.tt == TargetType.AsNotWeighted)
                            {
                                wtLocal.wr.BaseIsFixed = true;
                            }
                            wtLocal.wr.PercentageBasedOnPlus1 = wte.wtc.IndexOf(wt) + 1;
                        }
                    }
                }
                else if (wt.tc == TargetCategory.Base)
                {
                    foreach (var wtLocal in wte.wtc)
                    {
                        if (wtLocal.tt == TargetType.Percentage && wtLocal.PercentageBase && wt.wr.entry == wtLocal.wr.entry)
                        {
                            if (wt.tt == TargetType.Value || wt.tt == TargetType.AsNotWeighted)
                            {
                                wtLocal.wr.BaseIsFixed = true;
                            }
                            wtLocal.wr.PercentageBasedOnPlus1 = wte.wtc.IndexOf(wt) + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a run from the current weights and returns quietly if the worker is already busy.
        /// It resets the stop and done flags, shows the progress items and unbinds the grid,
        /// because the worker rewrites the DataTable rows. A history line records the file and the
        /// weight question.
        /// </summary>
        private void CalculationsBegin(bool oneIterationOnly)
        {
            listViewWeight.Focus();
            if (backgroundWorkerCalculate.IsBusy)
            {
                return;
            }

            dlLogCalculations = new DataLog(AllTexts.INF_Log_Update, dfdWeighting.strFullName, 1000);
            iterationsOneOnly = oneIterationOnly;
            stopCalculations = false;
            allDoneCalculations = false;
            toolStripStatusDoing.Text = AllTexts.PRO_Target_Calculate;
            toolStripStatusDoing.Visible = true;
            toolStripStatusLabelIteration.Text = iterationText + iterationTotal.ToString();
            toolStripStatusLabelIteration.Visible = true;
            toolStripStatusStop.Visible = true;
            toolStripStatusStart.Visible = false;
            toolStripProgressBar.Value = progressPercent;
            toolStripProgressBar.Visible = true;
            toolStripStatusLabelFile.Text = Path.GetFileName(dfdWeighting.strFullName);
            statusStripWeight.Update();
            dataGridRaw.DataSource = null;
            var hfl = new HistoryFileLine(dfdWeighting.strFullName, AllTexts.CON_Data_Weight);
            hfl.strExtra1 = wte.strWeightEntryName;
            hfl.HistoryFileAdd();
            backgroundWorkerCalculate.RunWorkerAsync();
        }
        
        /// <summary>
        /// Each attempt first works out every Target row's adjustment, the remaining target divided
        /// by the remaining weighted sum. It then scales each iterated row's weight by the
        /// priority-weighted root mean square of the adjustments of the targets it qualifies for,
        /// clamping when asked, and calls CheckProgress. The loop ends on one-iteration mode, a
        /// constraint halt, nine attempts without improvement, a user stop, or every target met.
        /// Runs on the worker thread.
        /// </summary>
        private void CalculationsDo()
        {
            try
            {
                //Track worst and average precision reached so far
                double lastWorstPrecision = 0;
                double lastAveragePrecision = 0;
                //Unchanged - after enough attempts
                int sameAsLast = 0;

                // This is an upper bound only; one of the breaks below normally ends the loop much
                // earlier.
                for (int attempt = 1; attempt <= 100000; attempt++)
                {
                    //Target adjustment as target/weighted, recorded as priority and priority * adjustment^2
                    foreach (WeightTarget wt in wte.wtc)
                    {
                        // Example: target 500, weighted 400 and fixed total 0 give an adjustment
                        // of 500 / 400 = 1.25, which pulls those rows up by 25%.
                        if (wt.tu == TargetUsage.Target)
                        {
                            wt.wr.ResetAdjusts();
                            double adjust = 1;
                            double target = 0;
                            double weighted = 0;

                            // Quantity targets compare the weighted quantity, the sum of weight ×
                            // value, with the target after removing the fixed rows' quantity.
                            if (wt.tc == TargetCategory.Quantity)
                            {
                                weighted = wt.wr.WeightedQuantity - wt.wr.FixedTotalQuantity;
                                target = wt.TargetValue - wt.wr.FixedTotalQuantity;
                            }
                            else
                            {
                                weighted = wt.wr.Weighted - wt.wr.FixedTotal;
                                if (wt.tt == TargetType.Value || wt.tt == TargetType.AsNotWeighted)
                                {
                                    target = wt.TargetValue - wt.wr.FixedTotal;
                                }
                                else if (wt.tt == TargetType.Percentage)
                                {
                                    // Percentage targets use FromPercentage, which the previous
                                    // CheckProgress worked out from the current base.
                                    target = wt.wr.FromPercentage - wt.wr.FixedTotal;
                                }
                            }
                            // A target or weighted sum that is zero, negative or NaN leaves the
                            // adjustment at 1, so the target still adds its priority to a row's
                            // divisor but exerts no pull.
                            if (target > 0 && weighted > 0)
                            {
                                adjust = target / weighted;
                            }

                            // The count holds the priority and the square holds priority ×
                            // adjustment²; each row combines them below.
                            wt.wr.AddToAdjustCount = wt.Priority;
                            wt.wr.AddToAdjustSquare = wt.Priority * adjust * adjust;
                        }
                    }

                    int countConstrainedMin = 0;
                    int countConstrainedMax = 0;

                    //First pass only for max efficiency targets, if there are any; second pass for all other records
                    for (int loopMaxEfficiency = 0; loopMaxEfficiency < 2; loopMaxEfficiency++)
                    {
                        // Pass 0 runs only when some target is max-efficiency. Both passes use the
                        // adjustments computed above, so pass 0's changes do not alter pass 1's
                        // ratios within the same attempt.
                        if (loopMaxEfficiency != 0 || anyMaxEfficiency)
                        {
                            //Multiply each record weight by the root mean square of its targets' adjustments
                            foreach (DataRow dr in dfdWeighting.drb.DataTable.Rows)
                            {
                                // Rows with marker 0 or a null weight are kept, zeroed, fixed or
                                // untargeted, and they are never changed here.
                                int whichTarget = GetCell.GetIntFromDR(dr[3]);
                                if (whichTarget != 0 && dr[wte.indexColumnWeight] != DBNull.Value)
                                {
                                    // Only cases with existing values to improve
                                    double SumWeight = GetCell.GetDoubleFromDR(dr[wte.indexColumnWeight]);
                                    if (SumWeight > 0)
                                    {
                                        var MaxTurn = false;
                                        var SumEfficiency = 0.0;
                                        var SumBackCount = 0.0;
                                        //All targets within this record
                                        foreach (WeightTarget wt in AllWhichTargets[whichTarget - 1])
                                        {
                                            // Pass 0 counts only max-efficiency targets. Pass 1
                                            // counts all targets, but a row that contains a
                                            // max-efficiency Target row is skipped (MaxTurn),
                                            // because pass 0 already adjusted it.
                                            if (loopMaxEfficiency != 0 || wt.MaxEfficiency)
                                            {
                                                if (wt.tu == TargetUsage.Target)
                                                {
                                                    //Record already handled in the max efficiency pass - skip it
                                                    if (loopMaxEfficiency == 1 && wt.MaxEfficiency)
                                                    {
                                                        MaxTurn = true;
                                                        break;
                                                    }
                                                    SumEfficiency += wt.wr.AddToAdjustCount;
                                                    SumBackCount += wt.wr.AddToAdjustSquare;
                                                }
                                            }
                                        }

                                        if (!MaxTurn && SumEfficiency > 0)
                                        {
                                            // The new weight is old × sqrt(Σ priority·adjustment²
                                            // / Σ priority). Example: two targets with priority 1
                                            // and adjustments 1.2 and 0.8 give sqrt((1.44 + 0.64)
                                            // / 2) = sqrt(1.04) ≈ 1.0198, so a weight of 2 becomes
                                            // ≈ 2.0396. A row with one target gets exactly old ×
                                            // adjustment.
                                            double newWeight = SumWeight * Math.Sqrt(SumBackCount / SumEfficiency);
                                            // A weight at or past a bound is set to that bound and
                                            // counted; the counts feed the labels and the halt
                                            // option.
                                            if (constrainWeights)
                                            {
                                                if (newWeight <= minAllowed)
                                                {
                                                    newWeight = minAllowed;
                                                    countConstrainedMin++;
                                                }
                                                else if (newWeight >= maxAllowed)
                                                {
                                                    newWeight = maxAllowed;
                                                    countConstrainedMax++;
                                                }
                                            }
                                            dr[wte.indexColumnWeight] = newWeight;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    iterationTotal++;

                    // Check precision and Max Efficiency, all in one
                    allDoneCalculations = CheckProgress(true, false);
                    // These are the counts from this iteration only; PrecisionShow reads them on
                    // the UI thread when the report arrives.
                    minReachedDisplay = countConstrainedMin;
                    maxReachedDisplay = countConstrainedMax;
                    backgroundWorkerCalculate.ReportProgress(0);

                    // && binds tighter than ||, so the constraint halt applies only when halting
                    // is on and some weight was clamped, while one-iteration mode always stops
                    // here.
                    if (haltWhenConstrained && (countConstrainedMin > 0 || countConstrainedMax > 0) || iterationsOneOnly)
                    {
                        break;
                    }
                    else if (precisionWorst > lastWorstPrecision)
                    {
                        // Any gain in the worst or the average precision resets the counter. Only
                        // nine attempts in a row without either gain end the loop.
                        lastWorstPrecision = precisionWorst;
                        sameAsLast = 0;
                    }
                    else if (precisionAverage > lastAveragePrecision)
                    {
                        lastAveragePrecision = precisionAverage;
                        sameAsLast = 0;
                    }
                    else
                    {
                        sameAsLast++;
                        if (sameAsLast > 8)
                        {
                            break;
                        }
                    }
                    // The user stop and the all-met result are checked after the progress report,
                    // so the final state is always shown.
                    if (stopCalculations || allDoneCalculations)
                    {
                        break;
                    }
                }
            }

            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Set even after an exception or a stop, so the saves and reports become available
            // with whatever weights the rows now hold.
            weightsCalculated = true;
            fssStatistics = FileSavedStatus.Changed;
            fssData = FileSavedStatus.Changed;
        }

        /// <summary>
        /// Sums the weights of the iterated rows into each of their targets, sets the percentage
        /// bases, then computes ESS, efficiency and progress. Bases come from
        /// SetBasesForPercentages during preparation (SetFixedBases) and from
        /// GetBasesForPercentages during iterations. Returns true when every target with a positive
        /// target value reaches precisionValue. precisionWorst starts at 1 and falls to the lowest
        /// progress found. The cursor is touched only when not running in the background.
        /// </summary>
        private bool CheckProgress(bool RunningInBackground, bool SetFixedBases)
        {
            // Progress is a percentage average, 1.0 means exactly the target numbers
            // Run through all records
            precisionWorst = 1;
            double CountForDOne = 0;
            double AddForDeDOne = 0;

            //Handle cursors at start and end
            var wc = Cursors.Default;
            if (!RunningInBackground)
            {
                wc = Cursor;
                Cursor = Cursors.WaitCursor;
            }

            var FullCalcResult = true;

            // Sum predictions and check for precising
            try
            {
                foreach (WeightTarget wt in wte.wtc)
                {
                    wt.wr.ResetSums();
                }

                // trueTotal is the sum of all non-negative iterated weights; it is the base for
                // unlinked percentage-of-total targets.
                var trueTotal = 0.0;
                //For each record
                foreach (DataRow dr in dfdWeighting.drb.DataTable.Rows)
                {
                    int whichTarget = GetCell.GetIntFromDR(dr[3]);

                    // Rows are skipped for the same reasons as in CalculationsDo; negative weights
                    // are skipped as well.
                    if (whichTarget != 0 && dr[wte.indexColumnWeight] != DBNull.Value)
                    {
                        // Only cases with existing values to improve
                        double dblWeight = GetCell.GetDoubleFromDR(dr[wte.indexColumnWeight]);
                        //Ignore negative
                        if (dblWeight >= 0)
                        {
                            trueTotal += dblWeight;
                            //Summary - bump up the actual totals for each in that record
                            foreach (WeightTarget wt in AllWhichTargets[whichTarget - 1])
                            {
                                // A quantity adds weight × value only when the value is positive,
                                // though the record still adds to Weighted below.
                                if (wt.tc == TargetCategory.Quantity)
                                {
                                    double dblOver = GetCell.GetDoubleFromDR(dr[wt.wr.indexColumn]);
                                    if (dblOver > 0)
                                    {
                                        wt.wr.AddToWeightedQuantity(dblWeight * dblOver);
                                    }
                                }

                                wt.wr.AddToWeighted(dblWeight);
                                // The minimum and maximum are taken across the records that
                                // qualify for this target.
                                if (double.IsNaN(wt.wr.Min) || dblWeight < wt.wr.Min)
                                {
                                    wt.wr.Min = dblWeight;
                                }
                                if (double.IsNaN(wt.wr.Max) || dblWeight > wt.wr.Max)
                                {
                                    wt.wr.Max = dblWeight;
                                }
                            }
                        }
                    }
                }

                //Bases for percentages
                if (SetFixedBases)
                {
                    //From fixed value calculated at end, using formula
                    SetBasesForPercentages();
                }
                else
                {
                    //From guesstimation at intermediate stage
                    GetBasesForPercentages(trueTotal);
                }

                // Targets whose Weighted is NaN or not positive keep NaN ESS and Progress and are
                // left out of both the worst and the average.
                foreach (WeightTarget wt in wte.wtc)
                {
                    //Targets and summaries
                    if (!double.IsNaN(wt.wr.Weighted) && wt.wr.Weighted > 0)
                    {
                        wt.wr.ESS = 0.0;

                        //Kish effective sample size: sum of weights squared over sum of squared weights
                        if (wt.wr.SumSquares > 0)
                        {
                            // Example: weights 1, 1 and 2 give 4² / 6 ≈ 2.67. Dividing by Actual,
                            // 3 records, gives an efficiency of about 0.89.
                            wt.wr.ESS = (wt.wr.Weighted * wt.wr.Weighted) / wt.wr.SumSquares;
                            wt.wr.Efficiency = wt.wr.ESS / wt.wr.Actual;
                        }

                        wt.wr.Progress = 1.0;
                        var tgValue = 0.0;
                        var tgWeighted = wt.wr.Weighted;
                        // Quantity targets measure progress on the weighted quantity, all others
                        // on the weighted count.
                        if (wt.tc == TargetCategory.Quantity)
                        {
                            tgWeighted = wt.wr.WeightedQuantity;
                        }
                        else if (!double.IsNaN(wt.wr.Weighted))
                        {
                            tgWeighted = wt.wr.Weighted;
                        }

                        //Handle different types
                        if (wt.tt == TargetType.Value || wt.tt == TargetType.AsNotWeighted) 
                        {
                            tgValue = wt.TargetValue;
                        }
                        else if (wt.tt == TargetType.Percentage)
                        {
                            // Example: a 30% target against a base of 800 gives FromPercentage
                            // 240, which CalculationsDo uses as the target in the next attempt.
                            wt.wr.FromPercentage = wt.TargetValue * wt.wr.WeightedBase / 100.0;
                            tgValue = wt.wr.FromPercentage;
                        }

                        //Matching on larger or smaller side, closeness to '100%'.
                        if (tgValue > 0)
                        {
                            // Progress is the smaller value divided by the larger, so missing
                            // either way scores alike: 380 against 400 gives 0.95, and 420 against
                            // 400 gives about 0.952. An exact match keeps 1.0.
                            if (tgWeighted < tgValue)
                            {
                                wt.wr.Progress = tgWeighted / tgValue;
                            }
                            else if (tgWeighted > tgValue)
                            {
                                wt.wr.Progress = tgValue / tgWeighted;
                            }
                            // One target below the threshold is enough to report "not done".
                            if (wt.wr.Progress < precisionValue)
                            {
                                FullCalcResult = false;
                            }

                            //Keep track of the worst
                            if (wt.wr.Progress < precisionWorst)
                            {
                                // The running sum and count give precisionAverage below.
                                precisionWorst = wt.wr.Progress;
                            }
                            CountForDOne++;
                            AddForDeDOne += wt.wr.Progress;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // In the background the exception goes to the UI thread through ReportProgress at
                // percentage 0. Sums computed before the failure remain in place.
                if (RunningInBackground)
                {
                    backgroundWorkerCalculate.ReportProgress(0, e);
                }
                else
                {
                    MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // With no target counted the average is 0, which CalculationsDo treats as no
            // improvement.
            if (CountForDOne > 0)
            {
                precisionAverage = AddForDeDOne / CountForDOne;
            }
            else
            {
                precisionAverage = 0;
            }

            //Return cursors
            if (!RunningInBackground)
            {
                Cursor = wc;
            }

            //Return whether done
            return FullCalcResult;
        }

        /// <summary>
        /// Used only during preparation. A fixed base takes the base row's TargetValue, which is
        /// known before any iteration; any other linked base takes the base row's current Weighted.
        /// </summary>
        private void SetBasesForPercentages()
        {
            //And any based on other targets
            foreach (WeightTarget wt in wte.wtc)
            {
                if (wt.tt == TargetType.Percentage && wt.wr.PercentageBasedOnPlus1 > 0)
                {
                    var wtBased = wte.wtc[wt.wr.PercentageBasedOnPlus1 - 1];
                    if (wt.wr.BaseIsFixed)
                    {
                        wt.wr.WeightedBase = wtBased.TargetValue;
                    }
                    else
                    {
                        wt.wr.WeightedBase = wtBased.wr.Weighted;
                    }
                }
            }
        }

        /// <summary>
        /// Used on every iteration and skips fixed bases, which keep the value set during
        /// preparation. A linked target takes its base row's current Weighted. An unlinked
        /// percentage-of-base target sums the non-negative weights of every row not filtered out
        /// for its entry. Anything else uses totalWeight.
        /// </summary>
        private void GetBasesForPercentages(double totalWeight)
        {
            Entry entryLast = null;
            double totalEntryMatch = 0;

            //Sort out Percentages with different Bases
            foreach (WeightTarget wt in wte.wtc)
            {
                //Only those not set by reference to other targets
                if (wt.tt == TargetType.Percentage && !wt.wr.BaseIsFixed)
                {
                    //Bases and targets for percentages, including percentages based on totals
                    if (wt.wr.PercentageBasedOnPlus1 > 0)
                    {
                        wt.wr.WeightedBase = wte.wtc[wt.wr.PercentageBasedOnPlus1 - 1].wr.Weighted;
                    }
                    //If based on different entries (where answer has different names for base), then record each subtotal
                    else if (wt.PercentageBase)
                    {
                        //Quick check on sequenced bases, e.g. Female, Female + Under25
                        if (wt.wr.entry == entryLast)
                        {
                            // The subtotal is reused only when targets on the same entry sit next
                            // to each other; for example, three response targets of one question
                            // listed together cost one pass over the rows.
                            wt.wr.WeightedBase = totalEntryMatch;
                        }
                        else
                        {
                            entryLast = wt.wr.entry;
                            totalEntryMatch = 0;
                            foreach (DataRow dr in dfdWeighting.drb.DataTable.Rows)
                            {
                                //Does this record apply
                                var drqc = new DataRecordQuestionCheck(dr, dlLogCalculations);
                                drqc.Entry = wt.wr.entry;
                                if (dr[wte.indexColumnWeight] != DBNull.Value)
                                {
                                    var dbl = GetCell.GetDoubleFromDR(dr[wte.indexColumnWeight]);
                                    if (dbl >= 0)
                                    {
                                        var dlit = DataLogItemTypes.NotSet;
                                        if (!dfdWeighting.drb.IsFiltered(drqc, ref dlit))
                                        {
                                            totalEntryMatch += dbl;
                                        }
                                    }
                                }
                            }
                            wt.wr.WeightedBase = totalEntryMatch;
                        }
                    }
                    //If based on overall universe, then just use that
                    else
                    {
                        wt.wr.WeightedBase = totalWeight;
                    }
                }
            }
        }

        /// <summary>
        /// Converts each weight to text at the weight question's DataWidth and reads it back, so
        /// the displayed figures match what a written file would hold. Progress is then
        /// recalculated with the iteration-time bases.
        /// </summary>
        private void WeightsAsStored()
        {
            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Weights that can be stored

                // Run through all records, zeroing and keeping values as stored
                foreach (DataRow dr in dfdWeighting.drb.DataTable.Rows)
                {
                    if (dr[wte.indexColumnWeight] != DBNull.Value)
                    {
                        // Only cases with existing values to improve
                        var dblWeight = GetCell.GetDoubleFromDR(dr[wte.indexColumnWeight]);
                        RawDataConvert.PutValueToString(dblWeight, ((QueVarEntry)wte.entryWeight).DataWidth,
                            out string strLast);
                        RawDataConvert.GetValueFromString(strLast, 0, strLast.Length, out dblWeight);
                        dr[wte.indexColumnWeight] = dblWeight;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor = wc;
            CheckProgress(false, false);
            PrecisionShow();
            StartTimerShowEntries(); // First sight of Usable
        }

        /// <summary>
        /// Decides whether a row counts for a target. AllTarget always counts. Filter entries use
        /// the filter definition for Base and its negation for NotBase. Other entries use the
        /// entry's filters for Base and NotBase, need a value for Quantity, and compare the
        /// response number for single or multiple answers. Any combination not matched falls
        /// through to true.
        /// </summary>
        private bool QualifiesForTarget(DataRecordQuestionCheck drqc, WeightTarget wt, DataRow dr)
        {
            var indexin = wt.wr.indexColumn;
            if (wt.tc == TargetCategory.AllTarget)
            {
                return true;
            }
            // Straight filter check
            if (wt.wr.entry.EntryType == EntryTypes.Filter)
            {
                var tr = true;
                var dlit = DataLogItemTypes.NotSet;
                var IsOK = dfdWeighting.drb.IsDefinitionTrue(drqc, "", ((FilterEntry)wt.wr.entry).dtc, ref tr, ref dlit);
                if (wt.tc == TargetCategory.Base)
                {
                    return IsOK;
                }
                if (wt.tc == TargetCategory.NotBase)
                {
                    return !IsOK;
                }
            }
            // Need data value checking
            else
            {
                if (wt.tc == TargetCategory.Base)
                {
                    var IsOK = DataLogItemTypes.NotSet;
                    return !dfdWeighting.drb.IsFiltered(drqc, ref IsOK);
                }
                if (wt.tc == TargetCategory.NotBase)
                {
                    var IsOK = DataLogItemTypes.NotSet;
                    return dfdWeighting.drb.IsFiltered(drqc, ref IsOK);
                }
                if (wt.tc == TargetCategory.Quantity)
                {
                    // Value needs to exist for any analysis
                    if (((QueVarEntry)wt.wr.entry).HasEntryFiltersApplied)
                    {
                        var IsOK = DataLogItemTypes.NotSet;
                        if (dfdWeighting.drb.IsFiltered(drqc, ref IsOK))
                        {
                            return false;
                        }
                    }
                    // Any non-null value qualifies, including zero, although only positive values
                    // add to the quantity totals.
                    return dr[indexin] != DBNull.Value;
                }
                if (wt.wr.entry.AnswerType == AnswerType.Int)
                {
                    if (wt.tc == TargetCategory.SingleResponse || wt.tc == TargetCategory.RejectResponse)
                    {
                        // Int answers hold one code, so the cell must equal the target's response
                        // number.
                        return wt.ResponseNumber == GetCell.GetIntFromDR(dr[indexin]);
                    }
                }
                else if (wt.wr.entry.AnswerType == AnswerType.IntTicked)
                {
                    if (wt.tc == TargetCategory.MultiResponse || wt.tc == TargetCategory.RejectResponse)
                    {
                        // Need to check multiple responses
                        var strCell = GetCell.GetStringFromDR(dr[indexin]);
                        // IntTicked cells can hold several codes; the row qualifies when any of
                        // them equals the response number.
                        return DataConvert.GetMultiIntFromDataQuick(strCell).Any(numberDA => wt.ResponseNumber == numberDA);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the NaN counts left after preparation with 0, then counts Target rows that have
        /// no usable records and whose weighted sum is not close to the target. AsNotWeighted
        /// targets take their TargetValue from the counts; for example, an AllTarget over 1250
        /// records gets TargetValue 1250.
        /// </summary>
        private void CheckActuals()
        {
            var countError = 0;
            // Check for NaN or Usable preserving existing
            foreach (WeightTarget wt in wte.wtc)
            {
                if (double.IsNaN(wt.wr.Actual))
                {
                    wt.wr.Actual = 0;
                }
                if (double.IsNaN(wt.wr.Usable))
                {
                    wt.wr.Usable = 0;
                }
                if (wt.wr.Usable <= 0 && wt.tu == TargetUsage.Target
                                      && !IsCloseEnough(wt.wr.Weighted, wt.TargetValue))
                {
                    countError++;
                }
                if (wt.tt == TargetType.AsNotWeighted)
                {
                    if (wt.tc == TargetCategory.Quantity)
                    {
                        wt.TargetValue = wt.wr.ActualQuantity;
                    }
                    else
                    {
                        wt.TargetValue = wt.wr.Actual;
                    }
                }
            }
            if (countError > 0)
            {
                MessageBox.Show(AllTexts.ERR_Target_NoUsable + countError, AllTexts.INF_Banner_Request,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both NaN counts as close and only one NaN as not; equal values are close. After that,
        /// non-positive values are not close, and the ratio must fall in 0.999999..1.000001.
        /// Example: 1000 and 1000.0005 give ≈ 0.9999995, which is close; 1000 and 1000.002 give ≈
        /// 0.999998, which is not.
        /// </summary>
        private bool IsCloseEnough(double First, double Second)
        {
            //Same preference
            if (double.IsNaN(First) && double.IsNaN(Second))
            {
                return true;
            }

            //Not the same preferences
            if (double.IsNaN(First) || double.IsNaN(Second))
            {
                return false;
            }

            //Different values (approximately?)
            if (First == Second)
            {
                return true;
            }
            if (First <= 0 || Second <= 0)
            {
                return false;
            }
            var fraction = First / Second;
            if (fraction < 0.999999 || fraction > 1.000001)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces a two-column table, the serial from row column 1 and the weight, for every row,
        /// with null weights included. It is shown as a CSV view or copied to the clipboard, and
        /// the data is then marked as saved to that place.
        /// </summary>
        internal void ExtractWeights(bool ToClipboard)
        {
            var sfdSpread = new SpreadFileDetails(!ToClipboard)
            {
                CftSpread = CSVFileType.Standard,
                DsSpread = new DataSet(AllTexts.CON_Author_XML),
                Extracted = true
            };
            // Create a table definition
            var dtTable = new DataTable(AllTexts.INF_Target_Table);
            sfdSpread.DsSpread.Tables.Add(dtTable);
            sfdSpread.DtInUse = dtTable;
            sfdSpread.DsSpread.AcceptChanges();

            var wc = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Results
                dtTable.Columns.Add(new DataColumn(EntryConstants.SerialName, Type.GetType("System.Int64")));
                dtTable.Columns.Add(new DataColumn(wte.strWeightEntryName, Type.GetType("System.Double")));

                // Clear rows
                dtTable.Rows.Clear();
                dtTable.AcceptChanges();
                var objects = new object[2];
                var dt = dfdWeighting.drb.DataTable;
                foreach (DataRow dr in dt.Rows)
                {
                    objects[0] = dr[1];
                    objects[1] = dr[wte.indexColumnWeight];
                    dtTable.Rows.Add(objects);
                }

                // No event
                dtTable.AcceptChanges();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor = wc;
            try
            {
                if (ToClipboard)
                {
                    HandleSpread.SaveDataToCSV(sfdSpread, CSVSaveType.SeparatedValueForm);
                    var dataObject = new DataObject();
                    dataObject.SetData(DataFormats.UnicodeText, sfdSpread.MsSpread);
                    Clipboard.SetDataObject(dataObject, true);
                    fssData = FileSavedStatus.Saved;
                    fsswData = FileSavedStatusWhere.Clipboard;
                    MessageBox.Show(AllTexts.INF_Clipboard_Paste, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                var fRXC = new FormRawCSV(mainClass, pdMain, sfdSpread);
                mainClass.AddOwnedForm(fRXC);
                fRXC.Show();
                fssData = FileSavedStatus.Saved;
                fsswData = FileSavedStatusWhere.ViewCSV;
                MessageBox.Show(AllTexts.INF_CSV_Save, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
