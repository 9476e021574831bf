/*
 * Handles the main window's startup, help, closing, reload, data-file opening, entry list mouse
 * and sort events, and menu clicks. Companion_load builds the shared state (psMain, pdMain, dfdc,
 * the list sorter). It subscribes to the project's events and opens any start file by its
 * extension. It then queues at most one start action with BeginInvoke. Opening a data file is a
 * three-step exchange: OpenDataFileGeneral records the reason in wodfInProgress and shows
 * FormDataOpen, whose events pick the file and then continue or cancel, and each ending resets the
 * reason to none. The inEntryList flag makes the selection and entry-changed handlers skip their
 * work while the list is being rebuilt.
 */
using System;
using System.Deployment.Application;                                            //for CurrentVersion
using System.IO;
using System.Windows.Interop;                                                   //for WindowInteropHelper
using System.ComponentModel;
using System.Drawing;
using System.Reflection;                                                        //For Assembly
using System.Resources;
using System.Collections;                                                       //for Comparer
using System.Collections.Generic;                                               //for List
using System.Collections.ObjectModel;                                           //for Collection
using System.Data;
using System.Security.Cryptography;
using System.Text;                                                              //for StringBuilder
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program.Properties;

namespace VeldaTro.Britenix.Program
{
  public partial class Companion : System.Windows.Forms.Form
  {
    #region Program Loading Functions

    /// <summary>
    /// Form_load controls the load of the form 'MainForm'
    /// all controls are initiated possibly showing forms
    /// that stop the display of this form
    /// </summary>
    /// <param name="sender">Acts as a pointer to the form that is loading</param>
    /// <param name="e">Data relative to the form load</param>
    private void Companion_load(object sender, EventArgs e)
    {
      enabledNow = true;
      visibleNow = true;
      //variables
      string sIcoFile;

      // The first module of the executing assembly gives the folder the program runs from.
      // sProgramFolder is used later for the icon, the help namespace and Companion.chm, so help
      // and icon do not depend on the current directory.
      Module m = Assembly.GetExecutingAssembly().GetModules()[0];
      sProgramFolder = Path.GetDirectoryName(m.FullyQualifiedName);
      // This temporary ProjectSettings only carries the folder for the icon path below. The saved
      // settings replace it further down, which is why the folder is set again there.
      psMain = new ProjectSettings();
      psMain.ProgramExecutingFolder = sProgramFolder;

      //Remove possible sensitive menus
      try
      {
        // The menu removals and the icon load share one try with an empty catch. Any exception,
        // such as a missing icon file, is swallowed, the rest of the block is skipped and the form
        // keeps loading.
        mainMenu.MenuItems.Remove(menuItemAnswers);
        mainMenu.MenuItems.Remove(menuItemData);
        mainMenu.MenuItems.Remove(menuItemCati);
        mainMenu.MenuItems.Remove(menuItemCL);
        mainMenu.MenuItems.Remove(menuItemRaw);

        sIcoFile = Path.Combine(psMain.ProgramExecutingFolder,"CompanionReflect.ico");
        this.Icon = new Icon(sIcoFile);
      }
      catch { }

      // SetReflect runs here before any project is loaded, and again after a start file has been
      // opened.
      SetReflect();

      // The list and drag state is reset. A base-1 number of 0 means no highlighted entry, the
      // same value listViewEntries_SelectedIndexChanged passes when nothing is selected.
      inEntryList = false;
      // DateTime.MinValue means no reload question has been asked yet. fswQDF_Changed compares the
      // project file's write time against this field.
      dtAskedReloadQDF = DateTime.MinValue;
      entryInListViewHighlighted = null;
      entryInListViewHighlightedBase1 = 0;
      lviEntryInListViewHighlighted = null;
      dragging = DraggingType.none;
      // pdMain must exist before its Pdp events are subscribed below and before any start file is
      // opened into it.
      pdMain = new ProjectDistinct(Environment.UserName); 
      dfdc = new DataFileDataCollection();
      random = new Random();
      briText = new BlockReplaceInfo();

      ldvc = new LicenceDealerVersionCollection();
      lidc = new LicenceInstallDetailsCollection();

      System.Security.Cryptography.AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
      aes.KeySize = EntryConstants.KeySizePackage;
      aes.BlockSize = EntryConstants.BlockSizePackage;

      //get project settings including the recent file list and size + position of the main window
      psMain = WpfHandleProjectSettings.LoadSettings();
      // The loaded settings replace the temporary ones, so the executing folder has to be stored
      // again.
      psMain.ProgramExecutingFolder = sProgramFolder;

      //Set form's title to CompanionReflect version
      Text = AllTexts.CON_Company_Name + " " + AllTexts.CON_Program_Reflect;
      // IntPtr.Size is 8 only in a 64-bit process, so the title gains " 64"; the version is
      // appended after that.
      if (IntPtr.Size == 8)
      { Text = Text + " 64"; }
      // A network-deployed (ClickOnce) install shows its deployment version; any other install
      // shows the ProgramVersionFull constant.
      if(ApplicationDeployment.IsNetworkDeployed)
      {
        Text = Text + " " + ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
      }
      else
      {
        Text = Text + " " + EntryConstants.ProgramVersionFull;
      }

      //Set up list view column sorting
      listViewEntries.ColumnClick += new ColumnClickEventHandler(listViewEntries_ColumnClick);
      // Sorting starts on column 1, the column whose text holds each entry's base-1 number, the
      // same text listViewEntries_SelectedIndexChanged reads from SubItems[1].
      lveis = new listViewEntries_ItemSorter();
      lveis.ListViewSortColumn = 1;
      listViewEntries.ListViewItemSorter = lveis;

      //Set up help file
      try
      {
        // The help file name comes from the form's resource strings and is joined to the program
        // folder. On any failure the help namespace stays unset and loading carries on.
        ResourceManager rm = new ResourceManager(typeof(Companion));
        helpProviderCompanion.HelpNamespace = Path.Combine(sProgramFolder,rm.GetString("helpProviderCompanion.HelpNamespace"));
      }
      catch { }

      // The ModuleList resource is XML text. It is turned into UTF-8 bytes and read into
      // dsModuleList with the schema inferred from the data itself.
      MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(Resources.ModuleList));
      ms.Position = 0;
      dsModuleList.ReadXml(ms, XmlReadMode.InferSchema);
      ms.Close();

      // From here on, changes raised by the project redraw the entry list and status. The
      // help-call event is subscribed only later, after the start file.
      pdMain.Pdp.EhEntryChanged += new EventHandlerEntryChanged(pdMain_ehEntryChanged);
      pdMain.Pdp.EhReloadRequested += new ProjectDetailsPortable.EventHandlerReloadRequested(pdMain_ehReloadRequested);
      pdMain.Pdp.EhProjectChanged += new EventHandler(pdMain_ehProjectChanged);

      //Check that the class WpfGetScale can be made usable
      //Using it that way is essential only for Wpf controls in forms such as:
      //  the text variables and text block...
      //We can make WindowGetScale
      try
      {
        // A WpfGetScale window is created with this form's handle as its owner, then shown and
        // closed at once. Reading this.Handle creates the form's window handle if it does not
        // exist yet. Any failure is ignored.
        System.Windows.Window tempWPF = new WpfGetScale(psMain);
        var helperMain = new System.Windows.Interop.WindowInteropHelper(tempWPF);
        helperMain.Owner = this.Handle;
        tempWPF.Show();
        tempWPF.Close();
      }
      catch{ }

      //initialise some fonts
      SetMainFonts();

      //== Hide certain main window menus depending on program version being ReflectStart or ReflectDataEntry
      MakeMainMenuVisible(mainMenu, true);

      // ==========  1.On startup check whether program is meant to START with a file
      if (strFullPathStart != null)
      {
        // A start path with no directory part is a bare file name, so it is resolved against the
        // current directory. For example, "Survey.qrfx" started from C:\Work becomes
        // C:\Work\Survey.qrfx.
        if (string.IsNullOrWhiteSpace(Path.GetDirectoryName(strFullPathStart)))
        {
          strFullPathStart = Path.Combine(Environment.CurrentDirectory, strFullPathStart);
        }

        bool bIsExport = false;
        // bIsExport is handed to OpenQDF for project files. The same option later queues DoExport.
        if (scoStart == StartCompanionOptions.Export)
        { bIsExport = true; }

        string strStartProject;
        // The extension is lower-cased so that, for example, ".QRFX" matches the ordinal
        // comparisons below.
        string sExtension = Path.GetExtension(strFullPathStart).ToLower();

        //== convert from .qtf to .qrf
        if (string.Compare(sExtension, ".qtf") == 0 && OpenWithQTF(strFullPathStart, out strStartProject))
        {
          // When a .qtf tables file names a project that exists, the start path becomes that
          // project. Its extension is read again so the chain below opens it as .qrfx or .qrf, and
          // the option switches to OpenTables so DoAnalysis is queued at the end. If no project is
          // found, the .qtf path falls through to the final else.
          strFullPathStart = strStartProject;
          sExtension = Path.GetExtension(strFullPathStart).ToLower();
          scoStart = StartCompanionOptions.OpenTables;
        }
        if (string.Compare(sExtension, ".stp") == 0 ||
          string.Compare(sExtension, ".stpn") == 0 ||
          string.Compare(sExtension, ".stpx") == 0)
        {
          //== NotCreateProjectFile; This is used when only the CL code for the survey is required, save as qpsmrcl.exe -ps Survey.stp 
          //==                       NOT as: qpsmrcl.exe Survey.stpx -ps
          pdMain.Pdp.CLOnly = true;
          // For a survey file no project is opened. CLOnly is set and the project folder is taken
          // from the file, so CLRunCL is queued at the end.
          pdMain.Pdp.ProjectDirectory = Path.GetDirectoryName(strFullPathStart);
        }
        else if (string.Compare(sExtension, ".qpsmrpr") == 0)
        {
          // Only a successful open adds the path to the recent list.
          if (OpenQPSMRpr(strFullPathStart))
          { RecentList.AddToRecentList(psMain, strFullPathStart); }
        }
        else if (string.Compare(sExtension, ".qpsmrinp") == 0)
        {
          bool bErrorNotCancel;
          // bErrorNotCancel separates a failed open from a cancelled one. Only a failure closes
          // the program, and Close is queued with BeginInvoke so it runs after Load has returned.
          if (OpenQPSMRinp(strFullPathStart, out bErrorNotCancel))
          {
            RecentList.AddToRecentList(psMain, strFullPathStart);
          }
          else if (bErrorNotCancel)
          {
            this.BeginInvoke((MethodInvoker)(() => Close()));
          }
        }
        else if (string.Compare(sExtension, ".qpsmran") == 0)
        {
          bool bErrorNotCancel;
          if (OpenQPSMRan(strFullPathStart, out bErrorNotCancel))
          { RecentList.AddToRecentList(psMain, strFullPathStart); }
          else if (bErrorNotCancel)
          { this.BeginInvoke((MethodInvoker)(() => Close())); }
        }
        else if (string.Compare(sExtension, ".qpsmrda") == 0)
        {
          // The data file is opened with no project and is not added to the recent list.
          OpenQPSMRdaWithNoProject(strFullPathStart);
        }
        else if (string.Compare(sExtension, ".qrfx") == 0 || string.Compare(sExtension, ".qrf") == 0)
        {
          // A .qrfx or .qrf file is opened with true as the last argument; every unlisted
          // extension goes to OpenQDF with false instead.
          if (OpenQDF(bIsExport, strFullPathStart, pdMain, true))
          {
            RecentList.AddToRecentList(psMain, strFullPathStart);
          }
        }
        else if (string.Compare(sExtension, ".csv_index") == 0 ||
          string.Compare(sExtension, ".asc_index") == 0 ||
          string.Compare(sExtension, ".uni_index") == 0)
        {
          //index files are not opened on startup
        }
        else
        {
          // This branch catches every other extension, including a .qtf file whose project could
          // not be found.
          if (OpenQDF(bIsExport, strFullPathStart, pdMain, false))
          {
            RecentList.AddToRecentList(psMain, strFullPathStart);
          }
        }
        //== mark the project as ReflectStart or ReflectDataEntry

        SetReflect();
      }

      // Closing, list mouse and help handlers are attached only after any start file has been
      // dealt with.
      this.Closing += new CancelEventHandler(Companion_closing);
      this.listViewEntries.DoubleClick += new EventHandler(listViewEntries_DoubleClick);
      this.listViewEntries.MouseDown += new MouseEventHandler(listViewEntries_MouseDown);
      this.listViewEntries.MouseUp += new MouseEventHandler(listViewEntries_MouseUp);
      this.listViewEntries.MouseMove += new MouseEventHandler(listViewEntries_MouseMove);
      pdMain.Pdp.EhHelpCall += new VeldaTro.Britenix.Portable.Library.ProjectDetailsPortable.EventHandlerHelpCall(pdp_ehHelpCall);

      // The status panels and the entry list are drawn from whatever project is now loaded, then
      // the saved column widths are applied.
      ChangedToStatus();
      GlobalToStatus();

      EntryList();
      HandleProjectSettings.SetMainWindowWidths(listViewEntries, psMain.MainWindowColumnWidths);
      try
      {
        // The updates menu is shown only for network-deployed installs; any exception leaves it as
        // it is.
        if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
        { 
          menuHelpUpdates.Visible = true; 
        }
      }
      catch { }

      // ==========  18. OK, everything has been setup, tell people how to use the program...
      WindowState = FormWindowState.Maximized;

      // The export, tables, data-entry, analysis and CL actions are queued with BeginInvoke so they run
      // after loading has finished and the maximised window is shown. At most one of them runs,
      // checked in this order.
      if (scoStart == StartCompanionOptions.Export)
      {
        // Export is checked first, so a start with the export option never queues analysis, data
        // entry or CL.
        this.BeginInvoke((MethodInvoker)(() => DoExport()));

      }
      else if (scoStart == StartCompanionOptions.OpenTables)
      {
        // Started with a tables file: its project is open, and the tables window asks for the file.
        this.BeginInvoke((MethodInvoker)(() => DoAnalysis()));
      }
      else if (pdMain.Pdp.DataEntryOnly)
      {
        // DataEntryOnly, AnalysisOnly and CLOnly are project flags, set while the start file was
        // opened or by the survey branch above.
        this.BeginInvoke((MethodInvoker)(() => DoDataEntry()));
      }
      else if (pdMain.Pdp.AnalysisOnly)
      {
        this.BeginInvoke((MethodInvoker)(() => DoAnalysis()));
      }
      else if(pdMain.Pdp.CLOnly)
      {
        //This does not create a qpsmrpr, QPF, QRFX
        this.BeginInvoke((MethodInvoker)(() => CLRunCL()));
      }
      return;
    }

    /// <summary>
    /// Reads the tables file line by line, using the byte order mark to detect its encoding. The
    /// first line starting with "C F " that has non-blank text after the prefix gives the project
    /// name, and lines whose rest is blank are passed over. strProject stays null whenever false is
    /// returned, including on end of file or an exception.
    /// </summary>
    private bool OpenWithQTF(string strTablesFile, out string strProject)
    {
      strProject = null;
      try
      {
        using (StreamReader str = new StreamReader(strTablesFile, true))
        {
          //first time round will find "C F C:\Projects\Survey\CL\Test.qrfx"
          string s2;
          // The loop ends either by returning false at end of file or by breaking with s2 set, so
          // s2 is always assigned after it.
          while (true)
          {
            string s1 = str.ReadLine();
            if (s1 == null)
            { return false; }

            // Only lines beginning with exactly "C F ", capital letters and one space each, are
            // taken; every other line is skipped.
            if (s1.StartsWith("C F "))
            {
              //get the following text after C F
              s2 = s1.Substring(4);
              
              //in the case of cut and pasting everything then s2 is a full path filename
              //in the case of cut and paste from 'recents' in TwoTables then includes entire path
              //in the case of conversion from TwoTables the path is relative
              if (!string.IsNullOrWhiteSpace(s2))
              { break; }
            }
            else
            { continue; }
          }

          //== get the .qrfx within the same folder
          string strDirectory = Path.GetDirectoryName(strTablesFile);
          string strPossibleProjectFile;
          // A name that already has an extension is tried only as given. If that file does not
          // exist, false is returned without trying other extensions.
          if (s2.EndsWith(".qrfx") || s2.EndsWith(".qrf"))
          {
            // Path.Combine returns s2 unchanged when it is rooted, so a full path pasted into the
            // file is used as is, while a relative name resolves to the tables file's folder.
            strPossibleProjectFile = Path.Combine(strDirectory, s2);
            if (File.Exists(strPossibleProjectFile))
            {
              strProject = strPossibleProjectFile;
              return true;
            }
            return false;
          }

          //= try the same name, but with .qrfx
          strPossibleProjectFile = Path.Combine(strDirectory,s2 + ".qrfx");
          if (File.Exists(strPossibleProjectFile))
          {
            strProject = strPossibleProjectFile;
            return true;
          }

          //= try the same name, but with .qrf
          strPossibleProjectFile = Path.Combine(strDirectory,s2 + ".qrf");
          if (File.Exists(strPossibleProjectFile))
          {
            strProject = strPossibleProjectFile;
            return true;
          }
        }
      }
      catch (System.Exception ex)
      {
        // Read errors are shown to the user, and the method then returns false.
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return false;
    }

    #endregion

    #region Program Help Functions

    /// <summary>
    /// The topic is lower-cased to match the help pages' lower-case file names. Display is deferred
    /// with BeginInvoke so the raising code returns first. strHelpTopic is shared with
    /// ShowHelpCall, so a second call before it runs replaces the topic.
    /// </summary>
    public void pdp_ehHelpCall(object sender, EventArgsHelpCall eahc)
    {
      strHelpTopic = eahc.strTopic.ToLower();

      this.BeginInvoke(new Action(ShowHelpCall));
    }

    /// <summary>
    /// Opens the topic page inside Companion.chm. For example, topic "ChangesAndTests" becomes
    /// Context_Help\changesandtests.htm.
    /// </summary>
    public void ShowHelpCall()
    {
      try
      {
        //Each .htm file has been renamed to lower case
        //  and also they are all in the folder Context_Help
        //for example Context_Help/changesandtests.htm

        string strTopic = @"Context_Help\" + strHelpTopic + ".htm";
        // The help file is taken from the program folder, as the current directory may be elsewhere.
        Help.ShowHelp(this, Path.Combine(sProgramFolder, "Companion.chm"), HelpNavigator.Topic, strTopic);
      }
      catch (System.Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      return;
    }
    #endregion

    #region File Opening and Closing

    /// <summary>
    /// Arguments indicating FormClosing is pending
    /// </summary>
    /// <param name="e">Arguments indicating FormClosing is pending</param>
    /// <returns>None (closes the programme)</returns>
    private void Companion_closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      //Tidy up everything which may interfere with closing the programme.
      if (noStop)
      { return; }

      // When noStop is set, the handler returns at once: no save question is asked and the data
      // files are not cleared.
      if (pdMain != null)
      {
        // Yes saves the project and cancels the close if saving fails. No closes without saving.
        // Cancel keeps the program open.
        if (pdMain.Pdp.HasChanged)
        {
          DialogResult dr = MessageBox.Show(AllTexts.QUE_Closing_Changed, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          if (dr == DialogResult.Cancel)
          { e.Cancel = true; }

          //save the project and wait for save to be successful (or user does not want to save)
          if (dr == DialogResult.Yes)
          {
            if (!ProjectFileSave(true))
            { e.Cancel = true; }
          }
        }
      }
      // Data files are cleared only when the close actually goes ahead.
      if(!(e.Cancel))
      {
        dfdc.ClearAll();
      }
            
      return;
    }
    /// <summary>
    /// Runs the same reload and refresh sequence as pdMain_ehReloadRequested and the abandon menu:
    /// reload, both status panels, rebuild the list, then post the project-changed event with
    /// false.
    /// </summary>
    private void DoReload_Invoke()
    {
      ProjectReload();
      ChangedToStatus();
      GlobalToStatus();
      EntryList();
      pdMain.Pdp.ProjectChangedPostEvent(false,this);
    }
    
    /// <summary>
    /// Skipped while the list is being rebuilt. A null entry redraws the whole list. Otherwise only
    /// the row whose Tag is that same entry object is redrawn, and the status is refreshed.
    /// </summary>
    private void pdMain_ehEntryChanged(object sender, EventArgsEntryChanged ea)
    {
      if (!inEntryList)
      {
        if(ea.entry == null)
        { EntryList(); }
        else
        { 
          foreach (ListViewItem lvi in listViewEntries.Items)
          {
            if ((Entry)lvi.Tag == ea.entry)
            {
              EntryListItem(ea.entry, pdMain.Pdp.EntryFindEntryBase1(ea.entry), lvi);
              if (ea.entry == entryInListViewHighlighted)
              {
                // Sub-items take their own colours only when UseItemStyleForSubItems is false. The
                // highlight colour is applied to the row and to each sub-item from index 2 on.
                lvi.UseItemStyleForSubItems = false;
                lvi.BackColor = HandleProjectSettings.GetColorHighlight(psMain);
                for (int sI = 2; sI < lvi.SubItems.Count; sI++)
                { lvi.SubItems[sI].BackColor = HandleProjectSettings.GetColorHighlight(psMain); }
              }
              break;
            }
          }
          ChangedToStatus();
        }
      }

      // Data files are marked for reloading on every entry change, even while the list is being
      // rebuilt.
      dfdc.AllNeedReloading();
    }

    /// <summary>
    /// When the fsw detects a change in the qdf (outside of this program), offer
    /// to compile the code project and then reload the data
    /// </summary>
    /// <param name="sender">Acts as a pointer to the file system watcher</param>
    /// <param name="e">Arguments which contain the changed file</param>
    private void fswQDF_Changed(object sender, FileSystemEventArgs e)
    {
      // Nothing is asked for a project that has no path yet.
      if ((pdMain.Pdp.FullPath == null) || (pdMain.Pdp.FullPath.Length == 0))
      { return; }

      // The project file's UTC write time is the key. The same time as the last question is not
      // asked again. While a question is open, later events only record the time, so no second box
      // appears.
      DateTime dtOld = File.GetLastWriteTimeUtc(pdMain.Pdp.FullPath);
      if (dtOld == dtAskedReloadQDF)
      { return; }
      if (isAskingReloadQDF)
      {
        dtAskedReloadQDF = dtOld;
        return;
      }
      // The question is asked only when the file is newer than the project's own last change. For
      // example, a write by another program after loading triggers it, while a later event
      // carrying the same stamp does not.
      if (dtOld > pdMain.Pdp.DtLastChangedQDF)
      {
        dtAskedReloadQDF = dtOld;
        isAskingReloadQDF = true;
        DialogResult form = MessageBox.Show(AllTexts.QUE_Project_Reopen, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        isAskingReloadQDF = false;
        if (form == DialogResult.Yes)
        {
          //noted in testing 22.1.6.2 can get a double trying reload but with beginInvoke it should be ok - no further reloading
          this.BeginInvoke((MethodInvoker)(() => DoReload_Invoke()));
        }
      }
    }

    void pdMain_ehReloadRequested(object sender, EventArgs ea)
    {
      ProjectReload();
      ChangedToStatus();
      GlobalToStatus();
      EntryList();
      pdMain.Pdp.ProjectChangedPostEvent(false, this);
    }

    /// <summary>
    /// The project has changed (entries cut, deleted, moved...): the entry list is drawn again
    /// (unless it is being rebuilt) and the save icon and Changed panel follow HasChanged.
    /// </summary>
    void pdMain_ehProjectChanged(object sender, EventArgs ea)
    {
      EntryList();
      ChangedToStatus();
    }

    /// <summary>
    /// The timer is stopped before posting, so each start of the timer leads to one
    /// selection-changed post.
    /// </summary>
    void timerSelected_Tick(object sender, EventArgs e)
    {
      timerSelected.Stop();
      pdMain.Pdp.SelectedChangedPostEvent();
    }

    #endregion

    #region Data file opening

    private void formDO_DataOpenNewFile(object sender, EventArgs e)
    {
      try
      {
        // The first index in the list chosen on the open form selects the shared data file from
        // dfdc; errors are shown to the user.
        int iFileIndex = dfdlGeneral[0];
        dfdGeneral = dfdc[iFileIndex];
      }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    private void formDO_DataOpenCancelled(object sender, EventArgs ea)
    {
      wodfInProgress = WhyOpeningDataFile.none;
    }

    /// <summary>
    /// A cancelled open, or one with no drb, just clears the reason. Otherwise the stored reason
    /// picks the step that continues; only data view combinations is queued with BeginInvoke.
    /// </summary>
    private void formDO_DataOpenFinished(object sender, CancelEventArgs cea)
    {
      if (cea.Cancel)
      {
        wodfInProgress = WhyOpeningDataFile.none;
        return;
      }
      if (dfdGeneral.drb == null)
      {
        wodfInProgress = WhyOpeningDataFile.none;
        return;
      }

      try
      {
        if (wodfInProgress == WhyOpeningDataFile.analysisFile)
        { AnalysisFileMakeContinue(); }
        else if (wodfInProgress == WhyOpeningDataFile.exportSPSS ||
          wodfInProgress == WhyOpeningDataFile.exportSPSSSingles ||
          wodfInProgress == WhyOpeningDataFile.exportSPSSWithGrids ||
          wodfInProgress == WhyOpeningDataFile.exportTripleS ||
          wodfInProgress == WhyOpeningDataFile.exportSinglesNative)
        { ExportWithDataContinue(wodfInProgress); }
        else if (wodfInProgress == WhyOpeningDataFile.dataToAnother)
        { DataToAnotherContinue(); }
        else if (wodfInProgress == WhyOpeningDataFile.dataViewCombinations)
        { this.BeginInvoke((MethodInvoker)(() => DataViewCombinationsContinue())); }
        else if (wodfInProgress == WhyOpeningDataFile.dataTextToVariables)
        { DataTextToVariablesContinue(); }
        else if (wodfInProgress == WhyOpeningDataFile.multiCombinations)
        { MultiCombinationsContinue(); }
        else if (wodfInProgress == WhyOpeningDataFile.dataExportCodeFile)
        { DataExportCodeFileContinue(); }
      }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }

      // The reason is reset on every path through this method, including after an exception, so a
      // new data opening can start.
      wodfInProgress = WhyOpeningDataFile.none;
    }

    /// <summary>
    /// wodfInProgress works as a busy flag: a second request while one is open is refused with a
    /// message. An analysis file also needs entries, a saved project and a project fit for data.
    /// </summary>
    private void OpenDataFileGeneral(WhyOpeningDataFile Wodf)
    {
      if (wodfInProgress != WhyOpeningDataFile.none)
      {
        MessageBox.Show(AllTexts.ERR_Busy_LoadData, AllTexts.INF_Banner_Unable, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      if (Wodf == WhyOpeningDataFile.analysisFile)
      {
        if (HasNoEntries() || NeedsSaving() || NotFitForData())
        { return; }
      }

      if (pdMain.Pdp.afo == null)
      { pdMain.Pdp.afo = new AnalysisFileOptions(); }

      wodfInProgress = Wodf;
      try
      {
        // A new list is created for each opening and shared with the form; formDO_DataOpenNewFile
        // reads its first index.
        dfdlGeneral = new DataFileDataList();
        DataFileOptions dfo = new DataFileOptions();
        FormDataOpen formDO = new FormDataOpen(this, pdMain, dfdlGeneral, DataReadRequest.normal, dfo);
        AddOwnedForm(formDO);
        formDO.DataOpenNewFile += new FormDataOpen.DataOpenNewFileDelegate(formDO_DataOpenNewFile);
        formDO.DataOpenFinished += new FormDataOpen.DataOpenFinishedDelegate(formDO_DataOpenFinished);
        formDO.DataOpenCancelled += new FormDataOpen.DataOpenCancelledDelegate(formDO_DataOpenCancelled);
        formDO.Show();
      }
      catch (System.Exception ex)
      {
        // If the form cannot be created, the reason is cleared so later openings are not refused.
        wodfInProgress = WhyOpeningDataFile.none;
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    #endregion

    #region listViewEntries functions

    private void listViewEntries_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Skipped while the list is being rebuilt. The last selected item's column-1 text is taken
      // as the base-1 number, and 0 is used when nothing is selected.
      if (!inEntryList)
      {
        int iBase1 = 0; //uses Base1 numbers
        int iLastShowing = listViewEntries.SelectedItems.Count;
        if (iLastShowing > 0)
        {
          //while doing this the SelectedIndexChanged event is called repeatedly
          //inEntryList used to stop the SelectedIndexChanged event in EntryListItemsCell
          ListViewItem lviSelected = listViewEntries.SelectedItems[iLastShowing - 1];
          lviSelected.Focused = true;
          iBase1 = System.Convert.ToInt32(lviSelected.SubItems[1].Text);
        }
        SetHighlightedInEntryList(iBase1, false, false);

        SelectedToStatus();
      }
    }

    private void listViewEntries_DoubleClick(object sender, EventArgs e)
    {
      EditUpdate();
    }

    private void listViewEntries_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // Four columns compare as numbers and all others as text. For example, on the width column
      // "10" sorts after "9" rather than before it. After sorting, the highlighted entry is
      // scrolled into view.
      lveis.ListViewSortColumn = e.Column;
      if (e.Column == listViewEntries.Columns.IndexOf(columnHeaderResponses))
      { lveis.ListViewIsNumeric = true; }
      else if (e.Column == listViewEntries.Columns.IndexOf(columnHeaderWidth))
      { lveis.ListViewIsNumeric = true; }
      else if (e.Column == listViewEntries.Columns.IndexOf(columnHeaderMax))
      { lveis.ListViewIsNumeric = true; }
      else if (e.Column == listViewEntries.Columns.IndexOf(columnHeaderStart))
      { lveis.ListViewIsNumeric = true; }
      else
      { lveis.ListViewIsNumeric = false; }
      listViewEntries.Sort();
      EnsureVisibleHighlighted();
    }
    private void listViewEntries_MouseDown(object sender, MouseEventArgs mea)
    {
      try
      {
        if (mea.Button == MouseButtons.Left)
        {
          // A left press over an item records the start point. If the pressed item is part of a
          // multiple selection, every selected entry is collected; otherwise only the pressed
          // entry is. Any exception is swallowed.
          ListViewItem lvi = listViewEntries.GetItemAt(mea.X, mea.Y);
          if (lvi != null)
          {
            draggingEntryCollection = new EntryCollection();
            draggingStartPoint = new Point(mea.X, mea.Y);
            if ((lvi.Selected) && (listViewEntries.SelectedItems.Count > 1))
            {
              foreach (ListViewItem l in listViewEntries.SelectedItems)
              {
                draggingEntryCollection.Add((Entry)l.Tag);
              }
              dragging = DraggingType.collection;
            }
            else
            {
              dragging = DraggingType.single;
              draggingEntry = (Entry)lvi.Tag;
            }
          }
        }
      }
      catch { }
    }

    private void listViewEntries_MouseUp(object sender, MouseEventArgs mea)
    {
      dragging = DraggingType.none;
    }
    private void listViewEntries_MouseMove(object sender, MouseEventArgs mea)
    {
      if (dragging != DraggingType.none)
      {
        // A drag starts only once the mouse has moved further than the system drag size on either
        // axis. The data format name is the runtime type name of the dragged object.
        if ((Math.Abs(mea.X - draggingStartPoint.X) > SystemInformation.DragSize.Width) || (Math.Abs(mea.Y - draggingStartPoint.Y) > SystemInformation.DragSize.Height))
        {
          if (dragging == DraggingType.collection)
          {
            DataObject dobjCol = new DataObject(draggingEntryCollection.GetType().ToString(), draggingEntryCollection);
            this.DoDragDrop(dobjCol, DragDropEffects.All);
          }
          else if (dragging == DraggingType.single)
          {
            DataObject dobj = new DataObject(draggingEntry.GetType().ToString(), draggingEntry);
            this.DoDragDrop(dobj, DragDropEffects.All);
          }
          // Dragging is cleared after DoDragDrop returns, so one press gives at most one drag.
          dragging = DraggingType.none;
        }
      }
    }
    #endregion

    #region Event controls (Click)

    /// <summary>
    /// File menu handlers pass straight on to the matching operation.
    /// </summary>
    private void menuFileNew_Click(object sender, EventArgs e)
    { FileNew(); }
    private void menuFileOpen_Click(object sender, EventArgs e)
    { FileOpen(false,false,true); }
    private void menuFileClose_Click(object sender, EventArgs e)
    { FileClose(); }
    private void menuFileSave_Click(object sender, EventArgs e)
    { ProjectFileSave(false); }
    private void menuFileSaveAs_Click(object sender, EventArgs e)
    { FileSaveAs(); }
    /// <summary>
    /// Abandon runs the same reload and refresh sequence as DoReload_Invoke.
    /// </summary>
    private void menuFileAbandon_Click(object sender, EventArgs e)
    { ProjectReload();
      ChangedToStatus();
      GlobalToStatus();
      EntryList();
      pdMain.Pdp.ProjectChangedPostEvent(false,this);
    }

    private void menuFileLoadTripleS_Click(object sender, EventArgs e)
    { ImportTripleS(false); }

    private void menuFileLoadTripleSZero_Click(object sender, EventArgs e)
    { ImportTripleS(true); }

    /// <summary>
    /// The native singles export always goes through ExportProject with true and has no Reflect
    /// branch.
    /// </summary>
    private void menuItemFileExportToSingle_Click(object sender, EventArgs e)
    {
      try
      { ExportProject(WhyOpeningDataFile.exportSinglesNative, true); }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    
    private void menuFileExportTripleS_Click(object sender, EventArgs e)
    {
      try
      {
        // Reflect projects export through ReflectDataExport; the others use ExportProject with
        // true, while the Save handlers below pass false.
        if (pdMain.Pdp.ProjectIsReflect)
        {
          ReflectDataExport(WhyOpeningDataFile.exportTripleS);
        }
        else
        {
          ExportProject(WhyOpeningDataFile.exportTripleS, true);
        }
      }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuItemFileSinglesSPSS_Click(object sender, EventArgs e)
    {
      try
      {
        if (pdMain.Pdp.ProjectIsReflect)
        {
          ReflectDataExport(WhyOpeningDataFile.exportSPSSSingles);
        }
        else
        {
          ExportProject(WhyOpeningDataFile.exportSPSSSingles, true);
        }
      }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuItemFileSpreadSPSS_Click(object sender, EventArgs e)
    {
      try
      {
        if (pdMain.Pdp.ProjectIsReflect)
        {
          ReflectDataExport(WhyOpeningDataFile.exportSPSSWithGrids);
        }
        else
        {
          ExportProject(WhyOpeningDataFile.exportSPSSWithGrids, true);
        }
      }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuFileSaveTripleS_Click(object sender, EventArgs e)
    {
      try
      { ExportProject(WhyOpeningDataFile.exportTripleS, false); }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuFileSaveSPSS_Click(object sender, EventArgs e)
    {
      try
      { ExportProject(WhyOpeningDataFile.exportSPSS, false); }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuFileSaveQuantum_Click(object sender, EventArgs e)
    {
      try
      { ExportQuantum(); }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuFileSaveCL_Click(object sender, EventArgs e)
    {
      try
      { ExportCL(); }
      catch (System.Exception ex)
      { MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
    private void menuFileClassic_Click(object sender, EventArgs e)
    { FileClassic(); }

    private void menuFileFolder_Click(object sender, EventArgs e)
    {
      // The project folder is opened in the shell only when the project has a name and the folder
      // still exists; otherwise an error is shown.
      if (!HasNoName())
      {
        if (Directory.Exists(pdMain.Pdp.ProjectDirectory))
        {
          System.Diagnostics.Process.Start(pdMain.Pdp.ProjectDirectory);
        }
        else
        {
          MessageBox.Show(AllTexts.ERR_Folder_Moved, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }
    private void menuFileExit_Click(object sender, EventArgs e)
    {
      // The program exits only when FileClose returns true.
      if (FileClose())
      { Application.Exit(); }
    }
    #endregion

    /// <summary>
    /// Project menu handlers pass straight on to the matching project operation.
    /// </summary>
    private void menuProjectGlobal_Click(object sender, EventArgs e)
    { ProjectGlobal(false); }
    private void menuProjectScan_Click(object sender, EventArgs e)
    { ProjectScan(); }
    private void menuProjectDataLocations_Click(object sender, EventArgs e)
    { ProjectDataLocations(); }
    private void menuProjectOutResponseTexts_Click(object sender, EventArgs e)
    { ProjectOutputResponseTexts(); }
    private void menuProjectGetResponseTexts_Click(object sender, EventArgs e)
    { ProjectUpdateResponseTexts(); }
    private void menuProjectOutputInterviewText_Click(object sender, EventArgs e)
    { ProjectOutputAllTexts(false); }
    private void menuProjectOutputText_Click(object sender, EventArgs e)
    { ProjectOutputAllTexts(true); }
    private void menuProjectInputText_Click(object sender, EventArgs e)
    { ProjectUpdateAllTexts(); }
    private void menuProjectPrintQuestionnaire_Click(object sender, EventArgs e)
    { ProjectQuestionnaire(); }
  }
}
