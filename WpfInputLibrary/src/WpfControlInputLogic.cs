/*
 * A WPF user control shows the question of one input entry, its current boolean value and a
 * colored breakdown of the filter's test definition against that entry's record. The constructor
 * stores the settings, entry, filter and record block, resets the entry's new value and then calls
 * PrepareLayout, which sets the question text and calls ShowResponse. ShowResponse fills the value
 * box and calls FilterLevelShow, which adds rows of text blocks to gridLogic. The first row colors
 * each test by its own result. One further row per nesting level shades each run of tests at or
 * above that level by evaluating the run as a definition of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public partial class WpfControlInputLogic : UserControl
    {
        readonly ProjectSettings psMain;
        readonly InputWindowEntry iwe;
        readonly DefTestCollection dtc;
        readonly FilterEntry fe;
        readonly InputRecordBlock irb;
        /// <summary>
        /// Set from dtc.GetLevels on each FilterLevelShow call; the control draws maxLevelFilter +
        /// 1 level rows below the per-test row.
        /// </summary>
        int maxLevelFilter;

        #region Construction


        /// <summary>
        /// The parameterized constructor chains to this one, so InitializeComponent runs before any
        /// named element is touched.
        /// </summary>
        public WpfControlInputLogic()
        {
            this.InitializeComponent();
        }

        public WpfControlInputLogic(ProjectSettings psMainIn, InputWindowEntry iweIn, FilterEntry feIn, InputRecordBlock irbIn)
            : this()
        {
            psMain = psMainIn;

            iwe = iweIn;
            fe = feIn;

            // The test collection comes from the filter, so feIn must not be null.
            dtc = fe.dtc;
            irb = irbIn;

            this.FontFamily = (System.Windows.Media.FontFamily)WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            this.FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // The new value starts at 0 with unknown status but keeps the old object value, so the
            // box first shows the previous answer.
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.isUnknown, iwe.IevOld.ObjectValue);
            pictureBoxIcon.Source = ((BitmapImage)FindResource("filterIcon"));

            // Must follow the field assignments, since the layout reads iwe, dtc and irb.
            PrepareLayout();
        }







        #endregion

        public void SetBorder(SolidColorBrush scb)
        {
            this.controlBorder.BorderBrush = scb;
        }
        public void SetBackground(SolidColorBrush scb)
        {
            this.controlBorder.Background = scb;
        }
        private void PrepareLayout()
        {
            labelQuestion.Text = iwe.StrQuestion;

            // An error here is shown in a message box instead of escaping the constructor.
            try
            {
                ShowResponse();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Response display & handling
        internal void ShowResponse()
        {
            try
            {
                if (iwe.IevNew.ObjectValue != null)
                {
                    // The cast needs ObjectValue to be a bool; any other type throws and lands in
                    // the message box below.
                    textBoxValue.Text = ((bool)iwe.IevNew.ObjectValue).ToString();
                }
                else
                {
                    textBoxValue.Text = "";
                }

                // Each call adds new rows to gridLogic and does not remove those already there.
                FilterLevelShow();

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        public void GiveResponseFocus()
        {
        }

        #endregion

        #region hide/unhide
        private void FilterLevelShow()
        {
            try
            {
                // New brushes are made on every call; WhiteSmoke text on the level rows marks
                // tests outside any run at that level.
                SolidColorBrush scbWhite = (new SolidColorBrush(Colors.WhiteSmoke));
                SolidColorBrush scbBlack = (new SolidColorBrush(Colors.Black));
                SolidColorBrush scbGreen = (new SolidColorBrush(Colors.DarkGreen));
                SolidColorBrush scbRed = (new SolidColorBrush(Colors.DarkRed));
                SolidColorBrush scbPaleGreen = (new SolidColorBrush(Colors.PaleGreen));
                SolidColorBrush scbPink = (new SolidColorBrush(Colors.Pink));

                // Opening tests get three spaces before them and closing tests three after, so
                // groups stand apart; other tests get one space on each side.
                string gapStrOpen = "   ";
                string gapStrEqual = " ";

                if (dtc != null)
                {
                    StackPanel sp;

                    maxLevelFilter = dtc.GetLevels();

                    sp = new StackPanel();
                    sp.Orientation = Orientation.Horizontal;
                    for (int i = 0; i < dtc.Count; i++)
                    {
                        DefTest dt = dtc[i];
                        SolidColorBrush selScb = scbRed;
                        // Only tests that refer to an entry are judged against the entry's record
                        // (green true, red false); all other tests are drawn black.
                        if (dt.TestRefersToEntry || dt.TestRefersToEntryCompare)
                        {
                            if (irb.IsTestTrue(iwe.Irc, dt))
                            {
                                selScb = scbGreen;
                            }
                            else
                            {
                                selScb = scbRed;
                            }
                        }
                        else
                        {
                            selScb = scbBlack;
                        }
                        TextBlock tb = new TextBlock();

                        tb.Foreground = selScb;

                        if (dt.TestIsOpen) tb.Text = gapStrOpen + dt.ToString();
                        else if (dt.TestIsClose) tb.Text = dt.ToString() + gapStrOpen;
                        else tb.Text = gapStrEqual + dt.ToString() + gapStrEqual;
                        sp.Margin = new Thickness(0, 0, 0, 8);
                        sp.Children.Add(tb);
                    }
                    gridLogic.Children.Add(sp);
                    // Rows run from the deepest level down to level 0, and the level 0 row spans
                    // the whole collection as one run.
                    for (int level = maxLevelFilter; level >= 0; level--)
                    {
                        sp = new StackPanel();
                        sp.Margin = new Thickness(2, 0, 0, 0);
                        sp.Orientation = Orientation.Horizontal;
                        // selStart -1 means no run is open, and selStop holds the last index of
                        // the open run.
                        int selStart = -1;
                        int selStop = -1;
                        Boolean selState = false;
                        for (int i = 0; i < dtc.Count; i++)
                        {
                            DefTest dt = dtc[i];
                            TextBlock tb = new TextBlock();
                            if (dt.TestIsOpen) tb.Text = gapStrOpen + dt.ToString();
                            else if (dt.TestIsClose) tb.Text = dt.ToString() + gapStrOpen;
                            else tb.Text = gapStrEqual + dt.ToString() + gapStrEqual;
                            sp.Children.Add(tb);

                            tb.Foreground = scbWhite;

                            // Tests inside an open run reuse the run's result color and skip
                            // evaluation; past selStop the run is closed.
                            if (selStart >= 0)
                            {
                                if (i <= selStop)
                                {
                                    tb.Foreground = scbBlack;
                                    if (selState == true) tb.Background = scbPaleGreen;
                                    else tb.Background = scbPink;
                                    continue;
                                }
                                else selStart = -1;
                            }

                            // A test at or above the current level starts a new run.
                            if (dt.OrderLevel >= level)
                            {
                                selStart = i;
                                DefTestCollection dtc4Eval = new DefTestCollection();
                                // The run takes the longest unbroken stretch of tests at or above
                                // the level. For example, with levels 0,1,2,1,0 and level 1 the
                                // run covers indexes 1 to 3, and with level 2 it covers index 2
                                // only.
                                for (int newI = i; newI < dtc.Count; newI++)
                                {
                                    if (dtc[newI].OrderLevel < level)
                                    {
                                        break;
                                    }
                                    dtc4Eval.Add(dtc[newI]);
                                    selStop = newI;
                                }
                                bool evalSt = false;
                                // The sub-collection is tidied, marked as input and has its syntax
                                // replaced before IsDefinitionTrue evaluates it against the
                                // entry's record.
                                dtc4Eval.TidyUpDefinition();
                                dtc4Eval.DefinitionStatus = DefStatus.IsInput;
                                dtc4Eval.ReplaceSyntax();
                                selState = irb.IsDefinitionTrue(iwe.Irc, dtc4Eval, ref evalSt);

                                tb.Foreground = scbBlack;
                                // Always true here, because the loop above always adds index i
                                // first and so sets selStop to at least i.
                                if (i <= selStop)
                                {

                                    if (selState == true)
                                    {
                                        tb.Background = scbPaleGreen;
                                    }
                                    else
                                    {
                                        tb.Background = scbPink;
                                    }
                                }
                            }
                        }
                        gridLogic.Children.Add(sp);
                    }
                }
            }
            catch { }
        }
        #endregion

    }
}
