/*
 * A placeholder input control for an entry that offers no responses to choose from. It shows the
 * entry's question and instruction texts, carries the stored value forward unchanged, and passes
 * navigation keys (Return, Up/Down, NumLock, F5 or '*') on to the ProjectDetailsPortable as input
 * events. The constructor does all the setup, so the control is ready once built.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfControlInputNone.xaml
    /// </summary>
    public partial class WpfControlInputNone : UserControl,IComponentConnector
    {
        readonly ProjectSettings psMain;
        readonly ProjectDetailsPortable Pdp;
        readonly InputWindowEntry iwe;

        // constructed 
        public WpfControlInputNone(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowEntry iweIn)
        {
            // InitializeComponent must run first, because pictureBoxIcon, the labels and
            // controlBorder come from the XAML and are only set by this call.
            InitializeComponent();

            psMain = psMainIn;
            Pdp = pdpIn;
            iwe = iweIn;

            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            this.pictureBoxIcon.Source = (BitmapImage)FindResource("questionNone");
            // The new value copies the old ObjectValue with status Keyed, so leaving this entry
            // keeps whatever was already stored.
            iwe.IevNew = new InputEntryValue(0, InputEntryStatus.Keyed, iwe.IevOld.ObjectValue);
            PrepareLayout();
        }

        // for key pressed along the way
        void Control_PreviewKeyDown(object sender, KeyEventArgs kea)
        {
            try
            {
                var key = kea.Key;
                // Ignored keys return without setting Handled, so they keep their normal routing.
                if (WpfTools.InputIgnoreKey(key)) return;
                else if (key == Key.NumLock)
                {
                    // NumLock is reported but not marked handled, so the key still reaches the
                    // system.
                    Pdp.DoInputNumlock(this, kea);
                }
                else if (key == Key.Return)
                {
                    Pdp.DoInputCompletedEntry(this, new EventArgsBool(true));
                    kea.Handled = true;
                }
                else if (key == Key.Up || key == Key.Down)
                {
                    Pdp.DoInputUpDown(this, kea);
                    kea.Handled = true;
                }
                else
                {
                    // Only F5 or a key that maps to '*' skips the entry; any other key falls
                    // through unhandled.
                    var c = NativeMethods.GetCharFromKey(key);
                    if (key == Key.F5 || c == '*')
                    {
                        Pdp.DoInputSkipEntry(this, kea);
                        kea.Handled = true;
                    }
                }
            }
            catch { }
        }

        public void SetBorder(SolidColorBrush scb)
        {
            this.controlBorder.BorderBrush = scb;
        }

        public void SetBackground(SolidColorBrush scb)
        {
            this.controlBorder.Background = scb;
        }

        void PrepareLayout()
        {
            try
            {
                this.labelQuestion.Text = iwe.StrQuestion;
                this.labelInstruct.Text = iwe.StrInstruct;

                this.labelInstruct.Background = iwe.SbrInstruct;
            }
            catch (Exception ex)
            {
                // An error here is shown in a message box and the constructor still completes.
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void GiveResponseFocus()
        {
            // With no response list, focus goes to the question label.
            this.labelQuestion.Focus();
        }

        void GetValueNow()
        {
        }

        public bool IsValueOK(InputWhenChecking iwc)
        {
            // Every checking stage passes, so this entry never blocks moving on.
            return true;
        }
    }
}
