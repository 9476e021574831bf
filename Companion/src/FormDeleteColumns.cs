/*
 * A dialog that lists every column of the given DataTable and removes the selected ones from that
 * same table. The user selects rows directly or by typing a name prefix, which adds every column
 * starting with it to the selection. Apply deletes the selected columns and returns OK if any were
 * removed, otherwise Cancel. List item c always stands for column c, and the selection and delete
 * code depends on that. The drawing flag blocks button actions and label updates while a bulk
 * change is running.
 */
using System;
using System.Windows.Forms;
using System.Data;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
  public partial class FormDeleteColumns : Form
  {
    //================================================================= 
    // class variables
    //================================================================= 
    private Companion mainClass;
    private ProjectDistinct pdMain;

    // local data structures
    private DataTable dt;
    private string strSelected;
    private bool drawing;

    public FormDeleteColumns(Companion mainClassIn, ProjectDistinct pdMainIn,
      DataTable dtIn)
    {
      InitializeComponent();

      mainClass = mainClassIn;
      pdMain = pdMainIn;
      dt = dtIn;

      //============================
      // Font and help stuff
      //============================  
      this.Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);

      helpProviderCompanion = mainClass.helpProviderCompanion;
    }

    private void FormDeleteColumns_Load(object sender, EventArgs e)
    {
      // The label's designer text is kept as a suffix, and the selected count is put in front of
      // it. For example, 3 selected items give "3" followed by that text.
      strSelected = labelSelected.Text;
      // Stays disabled until the prefix box has text.
      buttonStart.Enabled = false;
      DrawList();
    }

    private void listViewSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
      //<Ctrl>A does not invoke checkedchanged, but this does!
      if (!drawing)
      {
        // Skipped during bulk changes, because the bulk method sets the label itself once at the
        // end.
        labelSelected.Text = listViewSelect.SelectedItems.Count.ToString()
          + strSelected;
      }
    }

    private void textBoxStart_TextChanged(object sender, EventArgs e)
    {
      buttonStart.Enabled = !string.IsNullOrEmpty(textBoxStart.Text); 
    }

    private void buttonStart_Click(object sender, EventArgs e)
    {
      if (!drawing)
      {
        AddToDeleteList(textBoxStart.Text);
      }
    }

    private void ButtonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void buttonApply_Click(object sender, EventArgs e)
    {
      if (!drawing)
      {
        ApplyDeletes();
      }
    }

    #region Handle_ListView

    private void DrawList()
    {
      // The old value is restored rather than cleared, so a call made while drawing is already set
      // leaves the outer state intact.
      bool oldDrawing = drawing;
      drawing = true;

      listViewSelect.Items.Clear();
      listViewSelect.SuspendLayout();

      try
      {
        // Items are added in column order, so item index equals column index.
        for (int c = 0; c < dt.Columns.Count; c++)
        {
          ListViewItem lvi
            = new ListViewItem(dt.Columns[c].ColumnName);
          
          listViewSelect.Items.Add(lvi);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, 
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      listViewSelect.ResumeLayout();

      labelSelected.Text = listViewSelect.SelectedItems.Count.ToString()
        + strSelected;

      drawing = oldDrawing;
    }

    private void AddToDeleteList(string strPrefix)
    {
      bool OldDrawing = drawing;
      drawing = true;
      listViewSelect.SuspendLayout();

      try
      {
        for (int c = 0; c < dt.Columns.Count; c++)
        {
          // Case-sensitive prefix test that adds to the current selection without clearing it. For
          // example, prefix "Q1" selects "Q1", "Q10" and "Q1a".
          if (dt.Columns[c].ColumnName.StartsWith(strPrefix))
          {
            listViewSelect.Items[c].Selected = true;
          }         
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, 
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      listViewSelect.ResumeLayout();

      labelSelected.Text = listViewSelect.SelectedItems.Count.ToString()
        + strSelected;

      drawing = OldDrawing;
    }

    private void ApplyDeletes()
    {
      bool oldDrawing = drawing;
      drawing = true;
      bool bAnySelected = false;

      Cursor oldCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;

      try
      {
        // remove items backwards to keep index counting eg for worklist with 2000 rows
        for (int c = dt.Columns.Count -1; c >= 0 ; c--)
        {
          if (listViewSelect.Items[c].Selected)
          {
            bAnySelected = true;
            dt.Columns.RemoveAt(c);
          }
        }
      }
      catch (Exception ex)
      {
        // Columns removed before the error stay removed. DrawList rebuilds the list from the table
        // so items match the columns again, and the form stays open.
        this.Cursor = oldCursor;
        MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, 
          MessageBoxButtons.OK, MessageBoxIcon.Error);

        DrawList();
        drawing = oldDrawing;
        return;
      }

      this.Cursor = oldCursor;
      drawing = oldDrawing;

      // OK is returned only when at least one column was removed.
      if (bAnySelected)
      {
        this.DialogResult = DialogResult.OK;
      }
      else
      {
        this.DialogResult = DialogResult.Cancel;
      }
      this.Close();
    }
    #endregion Handle_ListView
  }
}
