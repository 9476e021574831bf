/*
 * A modal options window that edits a working copy of the project settings and persists it only
 * when OK succeeds. The constructor takes the caller's settings and builds psNew from
 * psMain.Clone(). It applies the general WPF font to the window itself and fills every control
 * from psNew. Each button handler opens a font picker, colour picker or file dialog seeded from
 * psNew. It writes the result back through WpfHandleProjectSettings and refreshes only the
 * matching control. OK saves psNew and closes with a true result, and Cancel closes without
 * saving. The isDrawing flag makes handlers do nothing while SetContents is refilling the
 * controls.
 */
using Microsoft.Win32;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using cd = System.Drawing.Color;

namespace VeldaTro.Britenix.Library
{
   /// <summary>
   /// Interaction logic for WpfOptions.xaml
   /// </summary>
   public partial class WpfOptions : Window
   {
      /// <summary>
      /// Supplies ProjectIsReflect, which disables the classic-program controls, and the help call.
      /// It is also handed to every font and colour picker.
      /// </summary>
      readonly ProjectDetailsPortable Pdp;
      /// <summary>
      /// Read only once, in WpfOptions_Load, to produce psNew; no handler here assigns to it.
      /// </summary>
      readonly ProjectSettings psMain;
      /// <summary>
      /// When true, the window opens on the second tab (index 1) instead of the first.
      /// </summary>
      readonly bool setClassic;
      /// <summary>
      /// Working settings that every handler edits and OK saves. Defaults replaces the whole object
      /// rather than editing it.
      /// </summary>
      ProjectSettings psNew;
      /// <summary>
      /// Set for the duration of SetContents. While it is set, every picker and browse handler
      /// returns at once, so a handler raised during the refill cannot write into psNew.
      /// </summary>
      bool isDrawing = false;

      /// <summary>
      /// Fields are assigned before InitializeComponent, and loading runs after it, because
      /// SetThisFont and SetContents use the named controls that InitializeComponent creates.
      /// </summary>
      public WpfOptions(
         ProjectDetailsPortable pdpIn,
         ProjectSettings psMainIn,
         bool SetClassicIn)
      {
         this.Pdp = pdpIn;
         this.psMain = psMainIn;
         this.setClassic = SetClassicIn;

         this.InitializeComponent();

         WpfOptions_Load();
      }

      void WpfOptions_Load()
      {
         // The clone must exist before the next two calls, since both read only psNew.
         this.psNew = this.psMain.Clone();

         SetThisFont();
         SetContents();

         if (setClassic)
         {
            this.tabMain.SelectedIndex = 1;
         }
      }

      /// <summary>
      /// Copies psNew into the controls. Any exception skips the remaining assignments silently, so
      /// some controls may keep older values.
      /// </summary>
      void SetContents()
      {
         this.isDrawing = true;

         try
         {
            // For a reflect project the four classic-program controls are disabled, so the classic
            // path cannot be browsed or shown as editable.
            this.UseClassic.IsEnabled = !this.Pdp.ProjectIsReflect;
            this.BrowseClassic.IsEnabled = !this.Pdp.ProjectIsReflect;
            this.TitleClassic.IsEnabled = !this.Pdp.ProjectIsReflect;
            this.textBoxClassic.IsEnabled = !this.Pdp.ProjectIsReflect;

            var brushHighlight = new SolidColorBrush
            {
               Color = WpfHandleProjectSettings.GetColorHighlight(this.psNew)
            };

            var brushFaulty = new SolidColorBrush
            {
               Color = WpfHandleProjectSettings.GetColorFaulty(this.psNew)
            };

            var brushProgram = new SolidColorBrush
            {
               Color = WpfHandleProjectSettings.GetColourProgram(this.psNew)
            };

            // The non-WPF font texts are shown as stored strings; the WPF ones may be null after a
            // reset, which leaves the text box empty.
            this.textBoxRecentFile.Text = this.psNew.RecentFileComp;
            this.textBoxProjectsFolder.Text = this.psNew.ProjectFolder;
            this.textBoxFontGeneral.Text = this.psNew.FontGeneralAsString;
            this.textBoxFontListView.Text = this.psNew.FontListViewAsString;
            this.textBoxFontGeneralWpf.Text = this.psNew.FontGeneralAsStringWpf;
            this.textBoxFontListViewWpf.Text = this.psNew.FontListViewAsStringWpf;
            this.textHighlight.Background = brushHighlight;
            this.textFaulty.Background = brushFaulty;
            this.textProgram.Foreground = brushProgram;
            // The edit-HTML program is shown as stored, with no placeholder when blank, unlike the
            // three paths below.
            this.textBoxEditHTML.Text = this.psNew.ProgramEditHTML;
            // A null, empty or whitespace path shows placeholder text instead: INF_Use_Latest for
            // the classic program, INF_Use_Default for the HTML viewer and the spreadsheet editor.
            if (string.IsNullOrWhiteSpace(this.psNew.ProgramClassic))
            {
               this.textBoxClassic.Text = AllTexts.INF_Use_Latest;
            }
            else
            {
               this.textBoxClassic.Text = this.psNew.ProgramClassic;
            }
            if (string.IsNullOrWhiteSpace(this.psNew.ProgramViewHTML))
            {
               this.textBoxViewHTML.Text = AllTexts.INF_Use_Default;
            }
            else
            {
               this.textBoxViewHTML.Text = this.psNew.ProgramViewHTML;
            }
            if (string.IsNullOrWhiteSpace(this.psNew.ProgramEditXLSX))
            {
               this.textBoxEditXLSX.Text = AllTexts.INF_Use_Default;
            }
            else
            {
               this.textBoxEditXLSX.Text = this.psNew.ProgramEditXLSX;
            }
         }
         catch
         {
         }

         // Placed outside the try so that a failed refill still clears the flag; otherwise every
         // guarded handler would stay inert.
         this.isDrawing = false;
      }

      void Help_Executed(object sender, RoutedEventArgs rea)
      {
         Pdp.DoHelpCall("options_settings");
         // Marking the event handled stops the routed help command from reaching outer elements.
         rea.Handled = true;
      }

      /// <summary>
      /// Persists psNew. If SaveSettings returns an exception, its message is shown and the window
      /// stays open with psNew unchanged, so the user can retry or cancel.
      /// </summary>
      private void ButtonOK_Click(object sender, RoutedEventArgs e)
      {
         Exception exWrite;

         exWrite = WpfHandleProjectSettings.SaveSettings(this.psNew);

         if (exWrite != null)
         {
            MessageBox.Show(
               exWrite.Message,
               AllTexts.INF_Banner_Request,
               MessageBoxButton.OK,
               MessageBoxImage.Hand);
            return;
         }

         {
            this.DialogResult = true;
            this.Close();
         }
      }

      /// <summary>
      /// Nothing is saved; psNew is simply dropped with the window.
      /// </summary>
      private void ButtonCancel_Click(object sender, RoutedEventArgs e)
      {
         this.DialogResult = false;
         this.Close();
      }

      /// <summary>
      /// Resets to defaults in memory only; nothing is saved until OK. This handler has no
      /// isDrawing guard.
      /// </summary>
      private void ButtonDefaults_Click(object sender, RoutedEventArgs e)
      {
         WpfGetScale wdcs;

         // Replaces psNew with a freshly created settings object, so every earlier edit in this
         // window is lost.
         this.psNew = WpfHandleProjectSettings.Create();

         // A WpfGetScale window is built on the new settings, shown and closed at once. This
         // happens before the window font and controls are refreshed from them.
         wdcs = new WpfGetScale(this.psNew);
         wdcs.Show();
         wdcs.Close();

         SetThisFont();
         SetContents();
      }

      /// <summary>
      /// Sets the general font to the system message font at size 9.0 and reapplies the window
      /// font.
      /// </summary>
      private void ButtonDefaultGeneral_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         WpfHandleProjectSettings.StoreFontGeneral(
            this.psNew,
            SystemFonts.MessageFontFamily,
            9.0);

         this.textBoxFontGeneral.Text = this.psNew.FontGeneralAsString;
         SetThisFont();
      }

      /// <summary>
      /// Opens a modal font picker owned by this window, seeded with the current general family and
      /// size. The picker's choice is stored only when ShowDialog returns true, and any exception
      /// is ignored.
      /// </summary>
      private void ButtonFontGeneral_Click(object sender, RoutedEventArgs e)
      {
         WpfFontPicker wfp;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            wfp = new WpfFontPicker(
               this.Pdp,
               this.psNew,
               WpfHandleProjectSettings.GetFontFamilyGeneral(this.psNew),
               WpfHandleProjectSettings.GetFontSizeGeneral(this.psNew))
            {
               Owner = this
            };

            if (wfp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreFontGeneral(
                  this.psNew,
                  wfp.TextFontFamily,
                  wfp.TextFontSize);

               this.textBoxFontGeneral.Text = this.psNew.FontGeneralAsString;
               SetThisFont();
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Same reset as the general default but for the list-view font. It makes no SetThisFont call
      /// because the window font reads only the general WPF setting.
      /// </summary>
      private void ButtonDefaultList_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         WpfHandleProjectSettings.StoreFontListView(
            this.psNew,
            SystemFonts.MessageFontFamily,
            9.0);

         this.textBoxFontListView.Text = this.psNew.FontListViewAsString;
      }

      private void ButtonFontListView_Click(object sender, RoutedEventArgs e)
      {
         WpfFontPicker wfp;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            wfp = new WpfFontPicker(
               this.Pdp,
               this.psNew,
               WpfHandleProjectSettings.GetFontFamilyListView(this.psNew),
               WpfHandleProjectSettings.GetFontSizeListView(this.psNew))
            {
               Owner = this
            };

            if (wfp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreFontListView(
                  this.psNew,
                  wfp.TextFontFamily,
                  wfp.TextFontSize);

               this.textBoxFontListView.Text = this.psNew.FontListViewAsString;
            }
         }
         catch
         {
         }
      }

      private void ButtonDefaultGeneralWpf_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         // Null clears the stored WPF general font, and the text box is emptied to match. The font
         // the window then gets is whatever GetFontFamilyGeneralWpf and the scaled size return for
         // an unset value.
         this.psNew.FontGeneralAsStringWpf = null;
         this.textBoxFontGeneralWpf.Text = "";

         SetThisFont();
      }

      /// <summary>
      /// Same picker pattern for the WPF general font. The stored size is passed to the picker
      /// unchanged.
      /// </summary>
      private void ButtonFontGeneralWpf_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Media.FontFamily fFF;
         WpfFontPicker wfp;
         double FontSize;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralWpf(this.psNew);

            fFF = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psNew);
            wfp = new WpfFontPicker(
               this.Pdp,
               this.psNew,
               fFF,
               FontSize)
            {
               Owner = this
            };

            if (wfp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreFontGeneralWpf(
                  this.psNew,
                  wfp.TextFontFamily,
                  wfp.TextFontSize);

               this.textBoxFontGeneralWpf.Text = this.psNew.FontGeneralAsStringWpf;

               SetThisFont();
            }
         }
         catch
         {
         }
      }

      private void ButtonDefaultListWpf_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         // Clears the WPF list-view font to null and empties its text box; the window font is not
         // touched.
         this.psNew.FontListViewAsStringWpf = null;
         this.textBoxFontListViewWpf.Text = "";
      }

      private void ButtonFontListViewWpf_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Media.FontFamily fFF;
         WpfFontPicker wfp;
         double FontSize;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            FontSize = WpfHandleProjectSettings.GetFontSizeListViewWpf(this.psNew);
            // The stored list-view WPF size is multiplied by 72/96 before seeding the picker, so a
            // stored 16.0 is offered as 12.0. The general WPF handler passes its size unconverted.
            FontSize = FontSize * 72.0 / 96.0;

            fFF = WpfHandleProjectSettings.GetFontFamilyListViewWpf(this.psNew);
            wfp = new WpfFontPicker(
               this.Pdp,
               this.psNew,
               fFF,
               FontSize)
            {
               Owner = this
            };

            if (wfp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreFontListViewWpf(
                  this.psNew,
                  wfp.TextFontFamily,
                  wfp.TextFontSize);

               this.textBoxFontListViewWpf.Text = this.psNew.FontListViewAsStringWpf;
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Opens a colour picker seeded with the stored highlight colour. On OK it stores the chosen
      /// colour and rebuilds the preview brush.
      /// </summary>
      private void ButtonHighlight_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Media.Color c;
         WpfColourPicker wcp;
         SolidColorBrush b;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            c = WpfHandleProjectSettings.GetColorHighlight(this.psNew);

            wcp = new WpfColourPicker(this.Pdp, this.psNew, c)
            {
               Owner = this
            };

            if (wcp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreColorHighlight(
                  this.psNew,
                  wcp.GetSelectedColour());

               // The brush uses the value read back from psNew rather than the picker's colour, so
               // the preview shows exactly what was stored.
               b = new SolidColorBrush
               {
                  Color = WpfHandleProjectSettings.GetColorHighlight(this.psNew)
               };

               this.textHighlight.Background = b;
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Same pattern as the highlight handler, for the faulty colour and its preview background.
      /// </summary>
      private void ButtonFaulty_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Media.Color c;
         WpfColourPicker wcp;
         SolidColorBrush b;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            c = WpfHandleProjectSettings.GetColorFaulty(this.psNew);

            wcp = new WpfColourPicker(this.Pdp, this.psNew, c)
            {
               Owner = this
            };

            if (wcp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreColorFaulty(
                  this.psNew,
                  wcp.GetSelectedColour());

               b = new SolidColorBrush
               {
                  Color = WpfHandleProjectSettings.GetColorFaulty(this.psNew)
               };

               this.textFaulty.Background = b;
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Same colour pattern, but the preview is the text colour (Foreground) of textProgram rather
      /// than a background.
      /// </summary>
      private void ButtonProgram_Click(object sender, RoutedEventArgs e)
      {
         System.Windows.Media.Color cKey;
         WpfColourPicker wcp;
         SolidColorBrush b;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            cKey = WpfHandleProjectSettings.GetColourProgram(this.psNew);

            wcp = new WpfColourPicker(this.Pdp, this.psNew, cKey)
            {
               Owner = this
            };

            if (wcp.ShowDialog() == true)
            {
               WpfHandleProjectSettings.StoreColourProgram(
                  this.psNew,
                  wcp.GetSelectedColour());

               b = new SolidColorBrush
               {
                  Color = WpfHandleProjectSettings.GetColourProgram(this.psNew)
               };

               this.textProgram.Foreground = b;
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Empty string rather than null, so SetContents shows the INF_Use_Latest placeholder for it.
      /// </summary>
      private void ButtonLatestClassic_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         this.psNew.ProgramClassic = "";
         this.textBoxClassic.Text = AllTexts.INF_Use_Latest;
      }

      /// <summary>
      /// Lets the user choose the classic executable. A chosen file replaces ProgramClassic, while
      /// a cancelled dialog leaves it unchanged.
      /// </summary>
      private void ButtonClassic_Click(object sender, RoutedEventArgs e)
      {
         OpenFileDialog openFileDialog1;
         string Path64;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            openFileDialog1 = new OpenFileDialog
            {
               Title = this.TitleClassic.Text,

               InitialDirectory =
                  Environment.GetFolderPath(
                     Environment.SpecialFolder.ProgramFilesX86),

               DefaultExt = ".exe",

               Filter =
                  AllTexts.INF_File_Executable +
                  "|*.exe"
            };

            // If the 32-bit Program Files folder contains a subfolder named CON_Author_Name, the
            // dialog starts there; otherwise it starts in Program Files itself.
            Path64 = Path.Combine(
               openFileDialog1.InitialDirectory,
               AllTexts.CON_Author_Name);

            if (Directory.Exists(Path64))
            {
               openFileDialog1.InitialDirectory = Path64;
            }

            // Only null is skipped, so an empty stored path is passed through as the proposed file
            // name.
            if (this.psNew.ProgramClassic != null)
            {
               openFileDialog1.FileName =
                  this.psNew.ProgramClassic;
            }

            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() != true)
            {
               // Activate is called on both the cancel and success paths to bring this window back
               // to the foreground after the dialog closes.
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.ProgramClassic =
               openFileDialog1.FileName;

            this.textBoxClassic.Text =
               this.psNew.ProgramClassic;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Empty string restores the default HTML viewer and shows the INF_Use_Default placeholder.
      /// </summary>
      private void ButtonDefaultHTML_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         this.psNew.ProgramViewHTML = "";
         this.textBoxViewHTML.Text = AllTexts.INF_Use_Default;
      }

      /// <summary>
      /// Same browse pattern as the classic program, but it starts in the native Program Files
      /// folder with no subfolder check.
      /// </summary>
      private void ButtonViewHTML_Click(object sender, RoutedEventArgs e)
      {
         OpenFileDialog openFileDialog1;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            openFileDialog1 = new OpenFileDialog
            {
               Title = this.TitleBrowser.Text,

               InitialDirectory =
                  Environment.GetFolderPath(
                     Environment.SpecialFolder.ProgramFiles),

               DefaultExt = ".exe",

               Filter =
                  AllTexts.INF_File_Executable +
                  "|*.exe"
            };

            if (this.psNew.ProgramViewHTML != null)
            {
               openFileDialog1.FileName =
                  this.psNew.ProgramViewHTML;
            }

            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() != true)
            {
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.ProgramViewHTML =
               openFileDialog1.FileName;

            this.textBoxViewHTML.Text =
               this.psNew.ProgramViewHTML;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Same browse pattern for the HTML editor, starting in Program Files.
      /// </summary>
      private void ButtonEditHTML_Click(object sender, RoutedEventArgs e)
      {
         OpenFileDialog openFileDialog1;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            openFileDialog1 = new OpenFileDialog
            {
               Title = this.TitleEditHTML.Text,

               InitialDirectory =
                  Environment.GetFolderPath(
                     Environment.SpecialFolder.ProgramFiles),

               DefaultExt = ".exe",

               Filter =
                  AllTexts.INF_File_Executable +
                  "|*.exe"
            };

            if (this.psNew.ProgramEditHTML != null)
            {
               openFileDialog1.FileName =
                  this.psNew.ProgramEditHTML;
            }

            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() != true)
            {
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.ProgramEditHTML =
               openFileDialog1.FileName;

            this.textBoxEditHTML.Text =
               this.psNew.ProgramEditHTML;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Empty string restores the default spreadsheet editor and shows the INF_Use_Default
      /// placeholder.
      /// </summary>
      private void ButtonDefaultXLSX_Click(object sender, RoutedEventArgs e)
      {
         if (this.isDrawing)
         {
            return;
         }

         this.psNew.ProgramEditXLSX = "";
         this.textBoxEditXLSX.Text = AllTexts.INF_Use_Default;
      }

      /// <summary>
      /// Same browse pattern for the spreadsheet editor, starting in Program Files.
      /// </summary>
      private void ButtonEditXLSX_Click(object sender, RoutedEventArgs e)
      {
         OpenFileDialog openFileDialog1;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            openFileDialog1 = new OpenFileDialog
            {
               Title = this.TitleSpreadsheet.Text,

               InitialDirectory =
                  Environment.GetFolderPath(
                     Environment.SpecialFolder.ProgramFiles),

               DefaultExt = ".exe",

               Filter =
                  AllTexts.INF_File_Executable +
                  "|*.exe"
            };

            if (this.psNew.ProgramEditXLSX != null)
            {
               openFileDialog1.FileName =
                  this.psNew.ProgramEditXLSX;
            }

            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() != true)
            {
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.ProgramEditXLSX =
               openFileDialog1.FileName;

            this.textBoxEditXLSX.Text =
               this.psNew.ProgramEditXLSX;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Uses a save dialog as a folder chooser. Only the directory part of the chosen path is
      /// kept, so picking D/name stores D.
      /// </summary>
      private void ButtonProjectsFolder_Click(object sender, RoutedEventArgs e)
      {
         SaveFileDialog saveFileDialog1;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            // The filter has a single-space description and CON_Projects_HereName as its only
            // pattern, so the proposed name is the only entry offered.
            saveFileDialog1 = new SaveFileDialog
            {
               Title = this.TitleProjectFolder.Text,

               DefaultExt = ".",

               InitialDirectory =
                  this.psNew.ProjectFolder,

               Filter =
                  " |" + AllTexts.CON_Projects_HereName
            };

            // With no project folder set, the proposal is CON_Projects_HereName inside the user's
            // Personal folder. Otherwise it is placed in RecentFolderComp, not in ProjectFolder.
            if (string.IsNullOrWhiteSpace(this.psNew.ProjectFolder))
            {
               saveFileDialog1.FileName =
                  Path.Combine(
                     Environment.GetFolderPath(
                        Environment.SpecialFolder.Personal),
                     AllTexts.CON_Projects_HereName);
            }
            else
            {
               saveFileDialog1.FileName =
                  Path.Combine(
                     this.psNew.RecentFolderComp,
                     AllTexts.CON_Projects_HereName);
            }

            saveFileDialog1.RestoreDirectory = true;
            // Overwrite prompting is off because choosing an existing entry just selects its
            // folder; nothing is written.
            saveFileDialog1.OverwritePrompt = false;
            if (saveFileDialog1.ShowDialog() != true)
            {
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.ProjectFolder =
               Path.GetDirectoryName(
                  saveFileDialog1.FileName);

            this.textBoxProjectsFolder.Text =
               this.psNew.ProjectFolder;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Chooses the recent-projects text file; the full chosen path is stored. Browsing starts in
      /// the project folder.
      /// </summary>
      private void ButtonRecentFile_Click(object sender, RoutedEventArgs e)
      {
         SaveFileDialog saveFileDialog1;

         if (this.isDrawing)
         {
            return;
         }

         try
         {
            saveFileDialog1 = new SaveFileDialog
            {
               Title = this.TitleRecent.Text,

               DefaultExt = ".txt",

               InitialDirectory =
                  this.psNew.ProjectFolder,

               Filter =
                  AllTexts.INF_File_Text +
                  "|*.txt"
            };

            // With no file set, the default name CON_Project_RecentComp plus ".txt" is proposed.
            // Otherwise the stored path is proposed.
            if (string.IsNullOrWhiteSpace(this.psNew.RecentFileComp))
            {
               saveFileDialog1.FileName =
                  AllTexts.CON_Project_RecentComp + ".txt";
            }
            else
            {
               saveFileDialog1.FileName =
                  this.psNew.RecentFileComp;
            }

            saveFileDialog1.RestoreDirectory = true;
            // An existing file may be chosen without a prompt, since this handler only records the
            // path.
            saveFileDialog1.OverwritePrompt = false;
            if (saveFileDialog1.ShowDialog() != true)
            {
               this.Activate();
               return;
            }

            this.Activate();
            this.psNew.RecentFileComp =
               saveFileDialog1.FileName;

            this.textBoxRecentFile.Text =
               this.psNew.RecentFileComp;
         }
         catch
         {
         }
      }

      /// <summary>
      /// Applies the general WPF font family and its scaled size to the whole window. It is called
      /// after every change to the general fonts and after Defaults. A failure leaves the previous
      /// font in place.
      /// </summary>
      void SetThisFont()
      {
         try
         {
            this.FontFamily =
               WpfHandleProjectSettings.GetFontFamilyGeneralWpf(this.psNew);

            this.FontSize =
               WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(this.psNew);
         }
         catch
         {
         }
      }
   }
}
