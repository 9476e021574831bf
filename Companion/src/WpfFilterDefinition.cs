/*
 * Hosts a WpfControlFilter in a modal window to edit a filter definition held in eui.euib. Loaded
 * saves a clone of the current test collection (Dtc) and shows the entry name. It hooks the
 * control's change, navigation and log events according to flags in eui.euib, adds the control to
 * Panel and starts it. OK requires a sound definition, a non-empty Dtc and a name, then writes the
 * name back. Cancel puts the saved clone back into eui.euib.Dtc.
 */
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows;
using System.Windows.Threading;

namespace VeldaTro.Britenix.Program
{
    public partial class WpfFilterDefinition : Window
    {
        # region Fields

        private ProjectSettings psMain = null;
        private ProjectDistinct pdMain = null;
        private ProjectDetailsPortable Pdp = null;
        private FormEntryUpdate.EntryUpdateInfo eui;
        private WpfControlFilter wpfCF = null;
        /// <summary>
        /// Clone taken at load. Cancel puts it back so that eui.euib.Dtc returns to its state when
        /// the window opened.
        /// </summary>
        private DefTestCollection dtcKeep = null;
        /// <summary>
        /// Check log shared with the filter control and shown on request through WpfLog.
        /// </summary>
        private EntryLog elFilter = null;

        # endregion Fields

        # region Constructors

        public
        WpfFilterDefinition (ProjectSettings psMainIn, ProjectDistinct pdMainIn,
        ProjectDetailsPortable PdpIn, FormEntryUpdate.EntryUpdateInfo euiIn)
        {
            InitializeComponent();
            psMain = psMainIn;
            pdMain = pdMainIn;
            Pdp = PdpIn;
            eui = euiIn;

            this.FontFamily
                = WpfHandleProjectSettings.GetFontFamilyGeneralWpf ( psMain );
            this.FontSize
                = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf ( psMain );
        }
        # endregion Constructors

        # region Eventhandlers

        private void
        Window_Loaded ( object sender, RoutedEventArgs e )
        {
            elFilter = new EntryLog ( AllTexts.INF_Log_CheckDef, AllTexts.INF_Filter_Definition );
            dtcKeep = eui.euib.Dtc.Clone();
            EntryNameBox.Text = eui.euib.StrNameForEntry;
            wpfCF = new WpfControlFilter();
            // The change handler passes EntryShowing on, so it is hooked only when there is an
            // entry to report.
            if ( eui.euib.EntryShowing != null )
            {
                wpfCF.ehFilterHasChanged += wpfCF_ehFilterHasChanged;
            }
            // Both navigation handlers cast eui.formOwner to FormEntryUpdate and ask it to move to
            // the previous or next response.
            if ( eui.euib.FilterIsResponse || ! eui.euib.InEntryShow )
            {
                wpfCF.ehPreviousResponse += wpfCF_ehPreviousResponse;
                wpfCF.ehNextResponse += wpfCF_ehNextResponse;
            }
            wpfCF.ehFilterShowLog += wpfCF_ehFilterShowLog;
            Panel.Children.Add ( wpfCF );
            System.Threading.Thread.Sleep(0);
            wpfCF.WpfControlFilterStart
                (psMain, Pdp, eui.euib, elFilter );
            System.Threading.Thread.Sleep(0);
            wpfCF.EntryUpdateShowFilter ( 0, true, true );
        }

        private
        void Help_Executed ( object sender, RoutedEventArgs rea )
        {
            Pdp.DoHelpCall ( "filter_definition" );
            rea.Handled = true;
        }

        private
        void wpfCF_ehFilterHasChanged ( object sender, EventArgs ea )
        {
            CompanionTools.EntryHasBeenChanged ( pdMain, eui.formOwner, eui.euib.EntryShowing );
        }

        private
        void wpfCF_ehPreviousResponse ( object sender, EventArgs ea )
        {
            ((FormEntryUpdate) eui.formOwner).MoveResponsePrevious ();
        }

        private
        void wpfCF_ehNextResponse ( object sender, EventArgs ea )
        {
            ((FormEntryUpdate) eui.formOwner).MoveResponseNext ();
        }

        private
        void wpfCF_ehFilterShowLog ( object sender, EventArgs ea )
        {
            Window wLogger = new WpfLog ( Pdp, psMain, elFilter, null );
            wLogger.Owner = this;
            wLogger.ShowDialog ();
        }

        private
        void ButtonOK_Click ( object sender, RoutedEventArgs e )
        {
            if ( wpfCF != null )
            {
                // A faulty definition keeps the window open. IsDefinitionFaulty is called with
                // false here.
                if ( wpfCF.IsDefinitionFaulty ( false ) )
                {
                    return;
                }
            }
            // A null or empty test collection is refused, so OK never closes with no logic.
            if ( eui.euib.Dtc == null || eui.euib.Dtc.Count == 0 )
            {
                MessageBox.Show ( AllTexts.ERR_Logic_None,
                    AllTexts.INF_Banner_Question,
                    MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }
            if ( String.IsNullOrWhiteSpace ( EntryNameBox.Text ) )
            {
                MessageBox.Show ( AllTexts.ERR_Name_Missing,
                    AllTexts.INF_Banner_Question,
                    MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }
            // The edited name reaches eui.euib only on OK. Cancel leaves StrNameForEntry as it was
            // at load.
            eui.euib.StrNameForEntry = EntryNameBox.Text;
            DialogResult = true;
            Close ();
        }

        private
        void ButtonCancel_Click ( object sender, RoutedEventArgs e )
        {
            // Restores the clone saved in Window_Loaded before closing with false.
            eui.euib.Dtc = dtcKeep;
            DialogResult = false;
            Close ();
        }

        # endregion Eventhandlers
    }
}
