/*
 * A dialog that runs a data file read through its hosted UserControlDataRead and passes the
 * results to its owner. Load wires the control's new-file, progress and finished events to this
 * form's handlers and then starts the read, and each handler raises the matching event of this
 * form. When the read finishes, the handler checks the first requested file for partial data and
 * may restart a forced whole read instead of closing. It may also warn about data not referenced,
 * then raises DataOpenFinished with the cancel state and closes. While the control is busy,
 * closing is refused, and hasRequestedFile decides whether a close raises DataOpenCancelled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
  public partial class FormDataOpen : System.Windows.Forms.Form
  {
    #region Variables
    //================================================================= 
    // class variables
    //================================================================= 
    readonly Companion mainClass;
    readonly ProjectDistinct pdMain;

    readonly DataFileDataList dfdl;
    readonly DataReadRequest drr;
    readonly DataFileOptions dfo;

    /// <summary>
    /// Set once DataOpenNewFile has been raised without an exception. Closing_Click reads it to
    /// decide whether to raise DataOpenCancelled.
    /// </summary>
    bool hasRequestedFile;
    #endregion Variables

    #region FormMethods

    public FormDataOpen(Companion mainClassIn, ProjectDistinct pdMainIn, 
      DataFileDataList dfdlIn, DataReadRequest drrIn, DataFileOptions dfoIn)
    {
      InitializeComponent();

      mainClass = mainClassIn;
      pdMain = pdMainIn;

      dfdl = dfdlIn;
      drr = drrIn;
      dfo = dfoIn;

      //============================
      // Font and help stuff
      //============================  
      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

      // Puts the shared help provider from mainClass into the field.
      helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    private void FormDataOpen_Load(object sender, EventArgs e)
    {
      this.Closing += new CancelEventHandler(Closing_Click);

      userControlDataReadOpen.DataReadNewFile       += new UserControlDataRead.DataReadNewFileDelegate(userControlDataRead_DataReadNewFile);
      userControlDataReadOpen.DataReadInProgress    += new UserControlDataRead.DataReadInProgressDelegate(userControlDataRead_DataReadInProgress);
      userControlDataReadOpen.DataReadFinished      += new UserControlDataRead.DataReadFinishedDelegate(userControlDataRead_DataReadFinished);

      // The read starts only after all three handlers are attached, so every event the read raises
      // reaches this form.
      userControlDataReadOpen.DataReadStart(mainClass, pdMain, 
        this.Owner, dfdl, drr, dfo);
    }
    #endregion FormMethods

    #region Events

    // Define the event delegates and event properties together with the event.
    public delegate void DataOpenCancelledDelegate(object sender, EventArgs ea);
    // Declare the event using the delegate.
    public event DataOpenCancelledDelegate DataOpenCancelled;

    public delegate void DataOpenNewFileDelegate(object sender, EventArgs ea);
    public event DataOpenNewFileDelegate DataOpenNewFile;

    public delegate void DataOpenProgressDelegate(object sender, EventArgs ea);
    public event DataOpenProgressDelegate DataOpenProgress;

    public delegate void DataOpenFinishedDelegate(object sender, CancelEventArgs cea);
    public event DataOpenFinishedDelegate DataOpenFinished;

    #endregion Events

    #region EventHandlers

    //================================================================= 
    // events
    //=================================================================
    private void Closing_Click(object sender, CancelEventArgs e)
    {
      // pause closing until other thread has finished ensuring that there is no access error
      if (userControlDataReadOpen.IsBusyNow()) // abort if already reading a file
      {
        // While a read is running, the control is told its owner is closing and this close is
        // refused, so the form stays open.
        userControlDataReadOpen.ClosingOwner();
        e.Cancel = true;
        return;
      }
      else // not reading file
      {
        try
        {
          // Once a new file has been requested, closing counts as a normal end rather than a
          // cancel.
          if (!hasRequestedFile)
          {
            DataOpenCancelled?.Invoke(this, new EventArgs() );
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

      // Reached only when the close goes ahead, because the busy branch returns first.
      if (this.Owner != null)
      {
        this.Owner.Activate();
      }
    }

    private void userControlDataRead_DataReadNewFile(object sender, EventArgs e)
    {
      try
      {
        DataOpenNewFile?.Invoke(this, new EventArgs() );
        // Set after the invoke, so if a subscriber throws, the flag stays false and a later close
        // still raises DataOpenCancelled.
        hasRequestedFile = true;  // so no cancel at close
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void userControlDataRead_DataReadInProgress(object sender, EventArgs e)  
    {
      try
      {
        DataOpenProgress?.Invoke(this, new EventArgs() );
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void userControlDataRead_DataReadFinished(object sender, CancelEventArgs cea)
    {
      bool myCancel = cea.Cancel;

      // Only the first entry of dfdl is examined. Its value is used as an index into
      // mainClass.dfdc.
      int i0 = dfdl[0]; // just look at first requested file
      DataFileData tempDFD = mainClass.dfdc[i0];

      if (!myCancel)  // not cancelled on UI
      {
        try
        {
          // check if read whole required and NOT got it
          if (tempDFD.IsDataPartial())
          {
            // When MustBeWhole is set, Yes restarts the read as ReadFileWholeForce and returns
            // without raising DataOpenFinished or closing, so the restarted read raises its own
            // finished event later. No sets myCancel and carries on to the second question below.
            DialogResult resultAlways = DialogResult.Cancel;

            if (dfo.MustBeWhole)
            {
              resultAlways = MessageBox.Show(AllTexts.QUE_Data_Partial,
                AllTexts.INF_Banner_Question,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);

              if (resultAlways == DialogResult.Yes)
              {
                userControlDataReadOpen.DataReadStart(mainClass, pdMain, 
                  this.Owner, dfdl, DataReadRequest.ReadFileWholeForce, 
                  dfo);
                return;
              }
              else
              {
                myCancel = true;
              }
            }

            // ok to have partial but enquire about all data
            resultAlways = MessageBox.Show(AllTexts.QUE_Data_GetWhole,
              AllTexts.INF_Banner_Question,
              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            // Cancel marks the open as cancelled, and Yes restarts a forced whole read and
            // returns. No leaves myCancel unchanged and keeps the partial data.
            if (resultAlways == DialogResult.Cancel)
            {
              myCancel = true;
            }
            else if (resultAlways == DialogResult.Yes)
            {
              userControlDataReadOpen.DataReadStart(mainClass, pdMain, 
                this.Owner, dfdl, DataReadRequest.ReadFileWholeForce,
                dfo);
              return;
            }
          }

          // warn about data not referenced
          if ((tempDFD.drb != null) && (tempDFD.drb.NotReferenced > 0))
          {
            // The not-referenced count is shown only when Dnr is AsError. Any other setting passes
            // without a message.
            if (dfo.Dnr == DataNotReferenced.AsError) // 20200804
            {
              MessageBox.Show(
                tempDFD.drb.NotReferenced.ToString() + " " + AllTexts.WAR_Data_NotReferenced,
                AllTexts.INF_Banner_Request,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }

      // Raised on every path that does not restart the read, including a cancel from the UI, and
      // always just before the form closes.
      DataOpenFinished?.Invoke(this,
        new CancelEventArgs(myCancel));

      this.Close();
    }
    #endregion EventHandlers
  }
}
