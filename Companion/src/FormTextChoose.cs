/*
 * Shows a list of strings and lets the user pick one. On load it removes nulls and repeats from
 * the array passed in and fills a list box from it in the same order. OK or a double click copies
 * the chosen string into the public NewText field, and Cancel sets it to null. The choice is read
 * back by index, so the list box items and the array must stay in step. Sort reorders the array
 * and then refills the box to keep that true.
 */
namespace VeldaTro.Britenix.Program
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using VeldaTro.Britenix.Library;
    using VeldaTro.Britenix.Portable.Library;

   /// <summary>
   /// Select a name from a list.
   /// </summary>
   public class FormTextChoose : Form
   {
      /// <summary>
      /// Initializes a new instance of the FormTextChoose class.
      /// </summary>
      /// <param name="mainClassIn">Main class.</param>
      /// <param name="pdMainIn">Global project distinct data.</param>
      /// <param name="ChooseListIn">List of names to choose from.</param>
      public FormTextChoose(Companion mainClassIn, ProjectDistinct pdMainIn, string[] ChooseListIn)
      {
         this.InitializeComponent();

         this.mainClass = mainClassIn;
         this.pdMain = pdMainIn;
         this.chooseList = ChooseListIn;

         // Set after InitializeComponent, so the project font replaces the font applied from
         // resources.
         this.Font = HandleProjectSettings.GetFontGeneral(this.mainClass.psMain);
         this.helpProviderCompanion = this.mainClass.helpProviderCompanion;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">Disposable ?</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
         }

         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTextChoose));

         this.helpProviderCompanion = new HelpProvider();
         this.buttonOK = new Button();
         this.buttonCancel = new Button();
         this.listBoxTextChoose = new ListBox();
         this.buttonSort = new Button();
         this.SuspendLayout();
         //
         // helpProviderCompanion
         //
         resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
         //
         // buttonOK
         //
         resources.ApplyResources(this.buttonOK, "buttonOK");
         this.buttonOK.DialogResult = DialogResult.OK;
         this.helpProviderCompanion.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonOK, (HelpNavigator)resources.GetObject("buttonOK.HelpNavigator"));
         this.buttonOK.Name = "buttonOK";
         this.helpProviderCompanion.SetShowHelp(this.buttonOK, (bool)resources.GetObject("buttonOK.ShowHelp"));
         this.buttonOK.Click += new EventHandler(this.ButtonOK_Click);
         //
         // buttonCancel
         //
         resources.ApplyResources(this.buttonCancel, "buttonCancel");
         this.buttonCancel.DialogResult = DialogResult.Cancel;
         this.helpProviderCompanion.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonCancel, (HelpNavigator)resources.GetObject("buttonCancel.HelpNavigator"));
         this.buttonCancel.Name = "buttonCancel";
         this.helpProviderCompanion.SetShowHelp(this.buttonCancel, (bool)resources.GetObject("buttonCancel.ShowHelp"));
         this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
         //
         // listBoxTextChoose
         //
         resources.ApplyResources(this.listBoxTextChoose, "listBoxTextChoose");
         this.helpProviderCompanion.SetHelpKeyword(this.listBoxTextChoose, resources.GetString("listBoxTextChoose.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.listBoxTextChoose, (HelpNavigator)resources.GetObject("listBoxTextChoose.HelpNavigator"));
         this.listBoxTextChoose.Name = "listBoxTextChoose";
         this.helpProviderCompanion.SetShowHelp(this.listBoxTextChoose, (bool)resources.GetObject("listBoxTextChoose.ShowHelp"));
         //
         // buttonSort
         //
         resources.ApplyResources(this.buttonSort, "buttonSort");
         this.helpProviderCompanion.SetHelpKeyword(this.buttonSort, resources.GetString("buttonSort.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this.buttonSort, (HelpNavigator)resources.GetObject("buttonSort.HelpNavigator"));
         this.buttonSort.Name = "buttonSort";
         this.helpProviderCompanion.SetShowHelp(this.buttonSort, (bool)resources.GetObject("buttonSort.ShowHelp"));
         this.buttonSort.Click += new EventHandler(this.buttonSort_Click);
         //
         // FormTextChoose
         //
         this.AcceptButton = this.buttonOK;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Font;
         this.CancelButton = this.buttonCancel;
         this.Controls.Add(this.buttonSort);
         this.Controls.Add(this.listBoxTextChoose);
         this.Controls.Add(this.buttonOK);
         this.Controls.Add(this.buttonCancel);
         this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
         this.helpProviderCompanion.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
         this.MinimizeBox = false;
         this.Name = "FormTextChoose";
         this.helpProviderCompanion.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
         this.ShowInTaskbar = false;
         this.SizeGripStyle = SizeGripStyle.Show;
         this.Load += new EventHandler(this.FormTextChoose_Load);
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Main class.
      /// </summary>
      private Companion mainClass;

      /// <summary>
      /// Global project distinct data.
      /// </summary>
      private ProjectDistinct pdMain;

      /// <summary>
      /// List of names to select from.
      /// </summary>
      private string[] chooseList;

      /// <summary>
      /// Selected name.
      /// </summary>
      public string NewText;

      /// <summary>
      /// Show help information.
      /// </summary>
      private HelpProvider helpProviderCompanion;

      /// <summary>
      /// OK Button.
      /// </summary>
      private Button buttonOK;

      /// <summary>
      /// Cancel Button.
      /// </summary>
      private Button buttonCancel;

      /// <summary>
      /// List of names to select from.
      /// </summary>
      private ListBox listBoxTextChoose;

      /// <summary>
      /// Sort Button.
      /// </summary>
      private Button buttonSort;

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private Container components = null;

      /// <summary>
      /// Initializes the form.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void FormTextChoose_Load(object sender, EventArgs e)
      {
         this.Closing += new CancelEventHandler(this.Closing_Click);

         // Must run before ShowList, because the box is filled from the cleaned array and a
         // selected index i is later read as chooseList[i].
         this.RemoveDuplicates();
         this.ShowList();

         // Hooked only after the list is filled; Closing_Click removes it again.
         this.listBoxTextChoose.DoubleClick += new EventHandler(this.listBoxTextChoose_DoubleClick);
      }

      /// <summary>
      /// Closing form.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void Closing_Click(object sender, CancelEventArgs e)
      {
         // A new delegate for the same method and instance compares equal, so this removes the
         // handler added on load.
         this.listBoxTextChoose.DoubleClick -= new EventHandler(this.listBoxTextChoose_DoubleClick);
      }

      /// <summary>
      /// Double click on text name.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void listBoxTextChoose_DoubleClick(object sender, EventArgs e)
      {
         // SelectedIndex is -1 when nothing is selected, for example a double click on empty space
         // below the items.
         int i = this.listBoxTextChoose.SelectedIndex;

         if (i < 0)
         {
            return;
         }

         // The box index maps straight into the array because ShowList adds exactly one item per
         // array entry.
         this.NewText = this.chooseList[i];

         if (this.NewText == null)
         {
            this.NewText = string.Empty;
         }

         // Closes the form without going through OK; the caller reads the pick from NewText.
         this.Close();
      }

      /// <summary>
      /// Click OK button.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void ButtonOK_Click(object sender, EventArgs e)
      {
         int i = this.listBoxTextChoose.SelectedIndex;

         // With no selection NewText keeps its earlier value (null at first), and the button's
         // DialogResult still ends the dialog as OK.
         if (i < 0)
         {
            return;
         }

         this.NewText = this.chooseList[i];

         if (this.NewText == null)
         {
            this.NewText = string.Empty;
         }
      }

      /// <summary>
      /// Click Cancel button.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void ButtonCancel_Click(object sender, EventArgs e)
      {
         // A null NewText marks a cancel; Escape also ends up here, since this button is the
         // form's CancelButton.
         this.NewText = null;
      }

      /// <summary>
      /// Refresh name list.
      /// </summary>
      private void ShowList()
      {
         try
         {
            // Clearing also drops the current selection, so after a sort nothing is selected.
            this.listBoxTextChoose.Items.Clear();

            foreach (string s in this.chooseList)
            {
               // A null entry still gets an item, as an empty string, so the item count matches
               // the array length.
               if (s != null)
               {
                  this.listBoxTextChoose.Items.Add(s);
               }
               else
               {
                  this.listBoxTextChoose.Items.Add(string.Empty);
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Remove blanks and duplicates.
      /// </summary>
      private void RemoveDuplicates()
      {
         try
         {
            // Scratch array as long as the input, since at most every entry survives; i counts the
            // filled slots.
            string[] strA = new string[this.chooseList.Length];

            int i = 0;
            foreach (string s in this.chooseList)
            {
               if (s != null)
               {
                  // Unfilled slots are null and s is never null here, so only earlier kept strings
                  // can match. Example: {"b", null, "a", "b"} keeps "b" and "a", giving i = 2 and
                  // a result of {"b", "a"}.
                  if (Array.IndexOf(strA, s) < 0)
                  {
                     // Not already in the list.
                     strA[i++] = s;
                  }
               }
            }

            // Shrinks to the kept count so no null tail reaches ShowList or the index lookups.
            this.chooseList = new string[i];

            Array.Copy(strA, this.chooseList, i);
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Click Sort button.
      /// </summary>
      /// <param name="sender">Sending Object.</param>
      /// <param name="e">Event details.</param>
      private void buttonSort_Click(object sender, EventArgs e)
      {
         try
         {
            // Sorts with the default string comparer, so the array order becomes the sorted order.
            Array.Sort(this.chooseList);
         }
         catch(Exception ex)
         {
            MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
         }

         // Refills the box from the sorted array so box indexes again match array indexes.
         this.ShowList();
      }
   }
}
