/*
 * Asks the user for a single answer described by the ask details of the PP state and stores it
 * back there. Window_Loaded fills askPanel with one kind of control chosen by the ask type: a text
 * box for a number, radio buttons for one item, or check boxes for several, with the items read
 * from a dataset by 1-based number. OKButton_Click reads those controls back by their position in
 * askPanel, so it relies on Window_Loaded having added nothing else. The dialog closes with
 * DialogResult true once an answer is stored, and with false on cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Interaction logic for AskPopup.xaml
    /// </summary>
    public partial class AskPopup : Window
    {
        private CLDetails clDetails;
        private PPDetails ppDetails;
        private PPAskDetails ppAsk;
        private PPIndexDetails pppn;
        /// <summary>
        /// For a single choice, OKButton_Click sets this to the 1-based number of the checked item,
        /// or to -1 when none is checked.
        /// </summary>
        private long Value;
        /// <summary>
        /// Item number used by the dataset loops in Window_Loaded, running from 1 to the dataset's
        /// column count.
        /// </summary>
        private long lItem;
        private List<string> items;
        /// <summary>
        /// clDetailsIn must already carry PPDetails with AskDetails set, because both are read here
        /// before the window is built.
        /// </summary>
        public AskPopup(CLDetails clDetailsIn)
        {
            clDetails = clDetailsIn;
            ppDetails = clDetails.PPDetails;
            ppAsk = ppDetails.AskDetails;
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Ask types other than the three handled here add no control, so the panel stays
            // empty.
            switch (ppAsk.AskType)
            {
                case PPAskType.Value:
                    lblTitle.Content = "Please enter a number into the box for " + PP_Main.PP_GetIndexName(ppDetails, ppAsk.AskIndex);
                    TextBox tbValue = new TextBox
                    {
                        Width = 200,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left
                    };
                    askPanel.Children.Add(tbValue);
                    // Focus goes to the new box so the user can type the number at once.
                    tbValue.Focus();
                    break;
                case PPAskType.Single:
                    items = new List<string>();
                    // The dataset's details give its item count in Columns. With no such dataset
                    // no buttons are added, and OK then asks for a selection.
                    pppn = PP_Main.PP_GetIndexDetails(ppDetails, ppAsk.AskDataSet);
                    if (pppn == null)
                    {
                        break;
                    }
                    lblTitle.Content = "Please choose one item from the list below.";
                    // Items are fetched by number 1 through Columns, e.g. Columns = 3 reads items
                    // 1, 2 and 3.
                    for (lItem = 1; lItem <= pppn.Columns; lItem++)
                    {
                        string strThisItem;
                        if (!PP_Main.PP_GetItemFromDataset(clDetails, ppAsk.AskDataSet, lItem, out strThisItem))
                        {
                            // If any item cannot be read, the method returns before any button is
                            // created, so the panel stays empty.
                            return;
                        }
                        items.Add(strThisItem);
                    }
                    if (PP_Main.PP_HasValue(ppDetails, ppAsk.AskIndex))
                        Value = PP_Main.PP_GetIndexValue(clDetails,ppAsk.AskIndex);
                    if (items.Count > 0)
                    {
                        for (int i = 0; i < items.Count; i++)
                        {
                            // A shared GroupName makes the buttons mutually exclusive, so at most
                            // one can be checked.
                            RadioButton rbValue = new RadioButton
                            {
                                GroupName = "typeTwo",
                                Content = items[i]
                            };
                            askPanel.Children.Add(rbValue);
                        }
                    }
                    break;
                case PPAskType.Multi:
                    items = new List<string>();
                    lblTitle.Content = "Please choose one or more items from the list below.";
                    pppn = PP_Main.PP_GetIndexDetails(ppDetails, ppAsk.AskDataSet);
                    if (pppn == null)
                    {
                        break;
                    }
                    for (lItem = 1; lItem <= pppn.Columns; lItem++)
                    {
                        string strThisItem;
                        if (!PP_Main.PP_GetItemFromDataset(clDetails, ppAsk.AskDataSet, lItem, out strThisItem))
                        {
                            return;
                        }
                        items.Add(strThisItem);
                    }
                    if (PP_Main.PP_HasValue(ppDetails, ppAsk.AskIndex))
                        Value = PP_Main.PP_GetIndexValue(clDetails, ppAsk.AskIndex);
                    if (items.Count > 0)
                    {
                        for (int i = 0; i < items.Count; i++)
                        {
                            // Check boxes are independent, so any number of items can be chosen,
                            // including none.
                            CheckBox cbValue = new CheckBox();
                            cbValue.Content = items[i];
                            askPanel.Children.Add(cbValue);
                        }
                    }
                    break;
            }

        }
        private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (ppAsk.AskType == PPAskType.Value)
            {
                int lValue;
                // Children[0] is the text box added in Window_Loaded. TryParse rejects text such
                // as "3.5", "abc" or a number beyond the int range.
                if (int.TryParse(((TextBox)askPanel.Children[0]).Text, out lValue))
                {
                    PP_Main.PP_SetValueLong(ppDetails, ppAsk.AskIndex,true,lValue);
                }
                else
                {
                    MessageBox.Show("Please enter a valid integer value.", "Invalid Answer", MessageBoxButton.OK, MessageBoxImage.Hand );
                    // Returning here keeps the dialog open so the user can correct the entry.
                    return;
                }
            }
            else if (ppAsk.AskType == PPAskType.Single)
            {
                // Value is the 1-based position of the checked button, matching the item numbering
                // used in Window_Loaded. With no button checked, Value is -1.
                Value = -1;
                for (int i = 0; i < askPanel.Children.Count; i++)
                {
                    RadioButton checkBox = askPanel.Children[i] as RadioButton;
                    if (checkBox != null)
                    {
                        if (checkBox.IsChecked == true)
                        {
                            Value = i + 1;
                        }
                    }
                }
                // Only a checked button stores an answer; otherwise the dialog stays open after
                // the message.
                if (Value > -1)
                {
                    PP_Main.PP_SetValueLong(ppDetails, ppAsk.AskIndex,true,Value);
                }
                else
                {
                    MessageBox.Show("Please select an answer from the list below.", "Invalid Answer", MessageBoxButton.OK, MessageBoxImage.Hand );
                    return;
                }
            }
            else if (ppAsk.AskType == PPAskType.Multi)
            {
                // The output dataset index records where the answers go: Value is the position in
                // DataSetDetailsAll of the first record added below, and Columns is the number of
                // check boxes.
                PPIndexDetails pppnDataOut = PP_Main.PP_GetIndexDetails(ppDetails, ppAsk.AskDataSetOut);
                pppnDataOut.Value = ppDetails.DataSetDetailsAll.Count;
                pppnDataOut.HasValue = true;
                pppnDataOut.Columns = askPanel.Children.Count;
                // This is the index psd will have once added. Every record uses it as FileNumber,
                // so each record points at this script entry.
                int iScriptIndex = ppDetails.ScriptDetailsAll.Count;
                PPScriptDetails psd = new PPScriptDetails();
                psd.StrFullFileName = "Ask data set";
                psd.StrScriptSyntax = "";
                ppDetails.ScriptDetailsAll.Add(psd);
                for (int i = 0; i < askPanel.Children.Count; i++)
                {
                    CheckBox checkBox = askPanel.Children[i] as CheckBox;
                    if (checkBox != null)
                    {
                        // Address and AddressEnd both equal the length of the syntax before this
                        // box's entry, so each record marks the start of its own "1," or "0,". For
                        // checked, unchecked, checked, the text becomes "1,0,1," with addresses 0,
                        // 2 and 4.
                        PPScriptProgress cld = new PPScriptProgress { FileNumber = iScriptIndex, DoPPCode = false, Address = psd.StrScriptSyntax.Length, AddressEnd = psd.StrScriptSyntax.Length, AcceptBlanks = false };
                        if (checkBox.IsChecked == true)
                        {
                            psd.StrScriptSyntax += "1,";
                        }
                        else
                        {
                            psd.StrScriptSyntax += "0,";
                        }
                        // One record is added per check box, in panel order, which matches the
                        // Columns count set above.
                        ppDetails.DataSetDetailsAll.Add(cld);
                    }
                }
            }
            // The panel is cleared only after the answer is stored; the early returns above keep
            // the controls for another try.
            askPanel.Children.Clear();
            this.DialogResult = true;
            this.Close();

        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
