/*
 * Lets the user reorder, cut, copy, paste, delete and edit the entries of the tables list
 * (tdc.TcList) shown in TablesListView, and run the whole list or only the selection. The list
 * view shows the entries of tdc.TcList directly, so each edit changes that list and then rebuilds
 * the selection from it. Clipboard transfer writes DataContractSerializer XML as a string, under a
 * format named after the clip type's full name, and PasteGetTables reads it back under the same
 * name. The drawingTables flag is raised while the code changes the selection or a text box
 * itself, so the handlers skip messages and edits; drawingTablesList is raised around delete and
 * paste. lastTableNumberUsed tracks the highest numeric table name, which pasting uses for
 * renaming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Documents;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Microsoft.Win32;
using HandleOpenXML;
using HandleTripleS;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.CL;


namespace VeldaTro.Britenix.Program
{
	public partial class WpfTablesWindow : Window
	{
		#region Utilities

		/// <summary>
		/// Moves each selected entry one place up, keeping a selected block together. Indices come
		/// in ascending order, so the selection stays sorted. Example: selected {0,1,3} gives i=0
		/// and i=1 staying put (index &lt;= i), and 3 moving to 2, so the result is {0,1,2}.
		/// </summary>
		private void MoveTablesUp()
		{
			if (!AreTablesSelected()) return; // no selected tables

			bool					changes	= false;
			List<int>				newSelectedIndices = new List<int>();

			try
			{
				List<int> selectedIndices = GetSelectedIndices();
				for (int i = 0; i < selectedIndices.Count; i++)
				{
					int index = selectedIndices[i];
					// An entry whose index is no greater than its rank in the selection is already
					// packed at the top behind other selected entries, so it stays where it is.
					if (index <= i)
						newSelectedIndices.Add(index);
					else
					{
						TableClassic tc = tdc.TcList[index];
						tdc.TcList.RemoveAt(index);
						tdc.TcList.Insert(index-1, tc);
						newSelectedIndices.Add(index - 1);
						changes = true;
					}
				}

				// The selection is rebuilt from the new indices because the entries changed
				// position; when nothing could move, the code only beeps.
				if (changes)
				{
					// "mixed" events with the TablesListView_SelectionChanged event that happens automatically when the list is drawn 
					TablesListView.SelectedItems.Clear();
					TablesListView.SelectedItem = null;
					foreach (int index in newSelectedIndices)
						TablesListView.SelectedItems.Add(tdc.TcList[index]);

					if (TablesListView.SelectedItems.Count == 1)
						TablesListView.SelectedItem = TablesListView.SelectedItems[0];
				}
				else
					System.Media.SystemSounds.Beep.Play();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			// Runs even after an exception, so the view matches whatever reordering already
			// happened.
			RefreshTablesList(changes);
		}

		/// <summary>
		/// Mirror of MoveTablesUp: it walks the selection from the last index back and moves each
		/// entry one place down. Example: Count=5, selected {2,4}: 4 is already at the bottom and
		/// stays; 2 moves to 3, so the result is {3,4}.
		/// </summary>
		private void MoveTablesDown()
		{
			if (!AreTablesSelected()) return; // no selected tables

			bool changes = false;
			List<int> newSelectedIndices = new List<int>();

			try
			{
				List<int> selectedIndices = GetSelectedIndices();
				for (int i = 0; i < selectedIndices.Count; i++)
				{
					int index = selectedIndices[selectedIndices.Count - i - 1];
					// Count - i - 1 is the lowest position that the i-th selected entry from the
					// end can hold when the entries are packed at the bottom.
					if (index >= (tdc.TcList.Count - i - 1))
						newSelectedIndices.Add(index);
					else
					{
						TableClassic tc = tdc.TcList[index];
						tdc.TcList.RemoveAt(index);
						tdc.TcList.Insert(index+1, tc);
						newSelectedIndices.Add(index + 1);
						changes = true;
					}
				}

				if (changes)
				{
					// "mixed" events with the TablesListView_SelectionChanged event that happens automatically when the list is drawn 
					TablesListView.SelectedItems.Clear();
					TablesListView.SelectedItem = null;
					// The indices were collected in descending order, so sorting restores display
					// order before the items are reselected.
					newSelectedIndices.Sort();
					foreach (int index in newSelectedIndices)
						TablesListView.SelectedItems.Add(tdc.TcList[index]);

					if (TablesListView.SelectedItems.Count == 1)
						TablesListView.SelectedItem = TablesListView.SelectedItems[0];
				}
				else
					System.Media.SystemSounds.Beep.Play();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			RefreshTablesList(changes);
		}

		#endregion

		#region Run

		/// <summary>
		/// The checks run in this order and the first failure cancels the run: the list is not
		/// empty, the tables pass AreTablesOK, the global settings are shown once, the file is
		/// saved if it changed (or passes CheckBeforeSave if not), and the global settings pass
		/// their check.
		/// </summary>
		private bool AllOKBeforeRunning()
		{
			if (tdc.TcList.Count == 0)
			{
				MessageBox.Show(AllTexts.INF_Log_Nothing, AllTexts.INF_Banner_Completed, MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}

			if (!AreTablesOK(false)) return false;

			// The global settings dialog is offered on the first run only; ShowTablesGlobal
			// returning false cancels the run.
			if (!seenGlobal)
			{
				if (!ShowTablesGlobal(true)) return false;
			}

			if (tdc.HasBeenChanged)
			{
				if (!SaveQTF()) return false;
			}
			else
			{
				if (!CheckBeforeSave()) return false;
			}

			if (!TablesFile.CheckGlobalBeforeRun(Pdp, tdc.Tdcg)) return false;

			return true;
		}

		/// <summary>
		/// Writes the tables script next to the tables file, compiles it, and runs it only when
		/// compiling succeeded and the save logged no messages. A failed compile opens the log file
		/// and stops.
		/// </summary>
		private void RunTheTables(bool selectedOnly)
		{
			if (!AllOKBeforeRunning()) return;

			// pseudo-up the CL run
			TablesDetailsClassic	tdcC = tdc;
			// For a selected-only run, a new details object takes the same global settings and the
			// selected tables in display order; the full tdc is left untouched.
			if (selectedOnly)
			{
				List<int> selectedIndices = GetSelectedIndices();
				tdcC = new TablesDetailsClassic() { Tdcg = tdc.Tdcg };
				foreach (int index in selectedIndices)
					tdcC.TcList.Add(tdc.TcList[index]);
			}

			// Example: a tables file at C:\x\a.qtf gives the script C:\x\a.stp.
			string strFullNameC	= Path.ChangeExtension(tdc.StrFullPath, ".stp");
			EntryLog elMessages	= new EntryLog(AllTexts.INF_Log_Save, strFullNameC);

			Cursor	cOld = this.Cursor;
			this.Cursor = Cursors.Wait;

			try
			{
				string	strWholeScript;
				CreateSTP.SaveScriptAsString(elMessages, strFullNameC, pdMain.Pdp, PurposeOfSTP.Tables, tdcC, out strWholeScript);

				CLDetails cl = new CLDetails()
				{
					Pdp					= pdMain.Pdp,
					Tdc					= tdc,
					StrScriptFullName	= strFullNameC,
					StrWholeScript		= strWholeScript,
				};

				if (Pdp.ftiu == FileTypeInUse.Unicode)
					cl.IsUnicode = true;

				PP_Main.PP_Initialise(cl, false); // not the first compilation for this run stage, but first for this run

				// When PP_NoCompile returns false, the log file is opened by the shell with its
				// associated program, and the run stops. The path is quoted so names with spaces
				// work.
				if (!PP_Main.PP_NoCompile(cl))
				{
					// open the log file in a new editor
					if (File.Exists(cl.StrLogFullName))
					{
						ProcessStartInfo	psi = new ProcessStartInfo();
						psi.FileName			= "\"" + cl.StrLogFullName + "\"";
						psi.WindowStyle = ProcessWindowStyle.Normal;

						Process	p = new Process();
						p.StartInfo				= psi;
						p.Start();
					}

					this.Cursor = cOld;
					return;
				}

				// The run step is given the .stpn file, which sits beside the .stp script.
				strFullNameC = Path.ChangeExtension(strFullNameC, ".stpn");
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				// The return still passes through finally, so the cursor is restored.
				return;
			}
			finally
			{
				this.Cursor = cOld;
			}

			// Any message from writing the script is shown in the log window, and the run is
			// abandoned.
			if (elMessages.HasContents)
			{
				WpfLog wl = new WpfLog(Pdp, psMain, elMessages, null)
				{
					Owner	= this
				};
				wl.ShowDialog();
				return;
			}

			cOld = this.Cursor;
			this.Cursor = Cursors.Wait;
			try
			{
				CodeRunCL	crCL = new CodeRunCL();
				crCL.NowRunCL(mainClass, psMain, this, pdMain.Pdp, PurposeOfSTP.Tables, strFullNameC, tdc);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				this.Cursor = cOld;
			}
		}

		#endregion

		#region Tables list misc

		/// <summary>
		/// Returns false when nothing is selected. The error box is shown only when drawingTables
		/// is clear, so selections made by the code stay silent.
		/// </summary>
		private bool AreTablesSelected()
		{
			if (TablesListView.SelectedItems.Count == 0)
			{
				if (!drawingTables)
					MessageBox.Show(AllTexts.ERR_Tables_NoneSelected, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// SelectedItems come in the order the user clicked them; sorting gives ascending list
		/// positions.
		/// </summary>
		private List<int> GetSelectedIndices()
		{
			List<int> selectedIndices = new List<int>();

			// retrieve in order selected
			foreach (TableClassic tc in TablesListView.SelectedItems)
				selectedIndices.Add(tdc.TcList.IndexOf(tc));

			// return in order of display
			selectedIndices.Sort();
			return selectedIndices;
		}

		/// <summary>
		/// With nothing selected, After yields Count, because GetLastSelectedIndex falls back to
		/// Count - 1, and Before yields -1, which AddAndSelectTable treats as the top.
		/// </summary>
		private int GetInsertIndex(TableWhereToAdd twta)
		{
			switch (twta)
			{
				case TableWhereToAdd.After:
					return GetLastSelectedIndex() + 1;
				case TableWhereToAdd.Top:
					return 0;
				case TableWhereToAdd.Before:
					return GetFirstSelectedIndex();
				default:
					return tdc.TcList.Count;
			}
		}

		private int GetFirstSelectedIndex()
		{
			List<int>	listIndices	= GetSelectedIndices();
			if (listIndices.Count > 0)
				return listIndices[0];

			return -1;
		}

		private int GetLastSelectedIndex()
		{
			List<int>	listIndices	= GetSelectedIndices();
			if (listIndices.Count > 0)
				return listIndices[listIndices.Count - 1];

			return tdc.TcList.Count - 1;
		}

		/// <summary>
		/// Any index at or past the end appends. The new table becomes the selection before the
		/// list is redrawn and its details are shown.
		/// </summary>
		private void InsertNewInList(TableClassic tcNew, int index)
		{
			if (index >= tdc.TcList.Count)
				tdc.TcList.Add(tcNew);
			else
				tdc.TcList.Insert(index, tcNew);

			TablesListView.SelectedItem = tcNew;

			RefreshTablesList(true);
			ShowTableDetails();
		}

		#endregion

		#region Context menu

		private void CreateNewTableWithCols_Click(object sender, RoutedEventArgs e)
		{
			CreateNewTablesFromSelected(TableContextCreateType.Cols);
		}

		private void CreateNewTableWithRows_Click(object sender, RoutedEventArgs e)
		{
			CreateNewTablesFromSelected(TableContextCreateType.Rows);
		}

		private void CreateNewGridTable_Click(object sender, RoutedEventArgs e)
		{
			CreateNewTablesFromSelected(TableContextCreateType.Grid);
		}

		private void CreateNewTableMixed_Click(object sender, RoutedEventArgs e)
		{
			CreateNewTablesFromSelected(TableContextCreateType.Mixed);
		}

		private void TablesListCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = TablesListView.SelectedItems.Count > 0;
		}

		private void TablesListCut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CutTables();
		}

		private void TablesListCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = TablesListView.SelectedItems.Count > 0;
		}

		private void TablesListCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyTables();
		}

		private void TablesListPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The multi-table format is checked first, matching the order PasteGetTables reads
			// them in.
			if (Clipboard.ContainsData(typeof(TableClassicForClipList).ToString()))
				e.CanExecute = true;
			else if (Clipboard.ContainsData(typeof(TableClassicForClip).ToString()))
				e.CanExecute = true;
			else
				e.CanExecute = false;
		}

		private void TablesListPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PasteTables(TableWhereToAdd.After);
		}

		private void TablesListDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = TablesListView.SelectedItems.Count > 0;
		}

		private void TablesListDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteTables();
		}

		/// <summary>
		/// Copy runs before delete, so the clipboard holds the tables before they leave the list.
		/// </summary>
		private void CutTables()
		{
			CopyTables();
			DeleteTables();
		}

		/// <summary>
		/// Two or more selected tables are written as a TableClassicForClipList built from
		/// tcSelected after SortSelectedTables; a single table is written as a TableClassicForClip.
		/// The two clipboard formats are kept apart by type name.
		/// </summary>
		private void CopyTables()
		{
			if (!AreTablesSelected()) return;

			if (TablesListView.SelectedItems.Count > 1)
			{
				SortSelectedTables();
				TableClassicForClipList	tcfcList = new TableClassicForClipList();
				foreach (TableClassic tc in tcSelected)
					tcfcList.Add(new TableClassicForClip(tc));

				DataContractSerializer serializer	= new DataContractSerializer(typeof(TableClassicForClipList));
				MemoryStream stream					= new MemoryStream();
				serializer.WriteObject(stream, tcfcList);
				// The stream is rewound after writing so the reader gets the whole XML text from
				// the start.
				stream.Position						= 0;
				StreamReader sReader				= new StreamReader(stream);
				string contents						= sReader.ReadToEnd();
				sReader.Close();

				string strGetDataName				= tcfcList.GetType().ToString();

				// Clearing first leaves only this format on the clipboard, so the paste checks
				// cannot find stale data of the other type.
				Clipboard.Clear();
				Clipboard.SetData(strGetDataName, contents);
			}
			else
			{
				TableClassicForClip	tc				= new TableClassicForClip((TableClassic)TablesListView.SelectedItem);
				DataContractSerializer serializer	= new DataContractSerializer(typeof(TableClassicForClip));
				MemoryStream stream					= new MemoryStream();
				serializer.WriteObject(stream, tc);
				stream.Position						= 0;
				StreamReader sReader				= new StreamReader(stream);
				string contents						= sReader.ReadToEnd();
				sReader.Close();

				string strGetDataName				= tc.GetType().ToString();

				Clipboard.Clear();
				Clipboard.SetData(strGetDataName, contents);
			}
		}

		/// <summary>
		/// Removes the selected tables and selects the entry just above the first removed one.
		/// Example: deleting positions {3,4} from six entries selects the new position 2; deleting
		/// position 0 selects the new first entry.
		/// </summary>
		private void DeleteTables()
		{
			drawingTablesList = true;

			try
			{
				int indexT = GetFirstSelectedIndex();
				// The selection is copied first because removing items from the list also changes
				// the live SelectedItems collection.
				ArrayList alSelected = new ArrayList(TablesListView.SelectedItems);
				if (alSelected.Count == 1)
					tdc.TcList.Remove((TableClassic)alSelected[0]);
				else if (alSelected.Count > 1)
				{
					foreach (TableClassic tc in alSelected)
						tdc.TcList.Remove(tc);
				}
				TablesListView.SelectedItems.Clear();

				if (indexT > 0)
					indexT--;

				if (tdc.TcList.Count > 0)
				{
					TablesListView.SelectedItems.Add(tdc.TcList[indexT]);
					TablesListView.SelectedItem = tdc.TcList[indexT];
				}
				else
					lastTableNumberUsed = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Screen, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			drawingTablesList = false;

			// The number is recomputed from TablesSetOverlays after any delete, replacing the
			// reset to 0 above.
			lastTableNumberUsed = tdc.TablesSetOverlays();
			ShowTablesNowSelected();
		}

		/// <summary>
		/// Reads the clipboard tables, converts them, shows any conversion messages, renames them
		/// from one past the last used number, and inserts them at the place twta selects. Example:
		/// lastTableNumberUsed=7 gives 8 as the starting value passed by ref to TablesRenumber.
		/// </summary>
		private void PasteTables(TableWhereToAdd twta)
		{
			drawingTablesList = true;

			TableClassicForClipList tcfcl;
			if (PasteGetTables(out tcfcl))
			{
				EntryLog elMessages				= new EntryLog(AllTexts.INF_Paste_Tables, null);
				ObservableCollection<TableClassic> tcListClip	= CodeTablesGeneral.ConvertClipToTables(elMessages, Pdp, tcfcl);

				if (elMessages.HasContents)
				{
					WpfLog wl						= new WpfLog(Pdp, psMain, elMessages, null)
					{
						Owner						= this,
					};
					wl.ShowDialog();
				}

				// renumber from last created
				int lastTableUsed					= lastTableNumberUsed + 1;
				CodeTablesGeneral.TablesRenumber(false, tcListClip, ref lastTableUsed);

				PasteAddTables(tcListClip, twta);
			}

			drawingTablesList = false;
			ShowTablesNowSelected();
		}

		/// <summary>
		/// Same start as PasteTables, but the WpfPasteSpecialTables dialog works on the converted
		/// tables, and they are added only when the dialog returns true. A scan of the tables
		/// follows.
		/// </summary>
		private void PasteSpecialTables(TableWhereToAdd twta)
		{
			drawingTablesList = true;

			TableClassicForClipList tcfcl;
			if (PasteGetTables(out tcfcl))
			{
				try
				{
					EntryLog elMessages				= new EntryLog(AllTexts.INF_Paste_Tables, null);
					ObservableCollection<TableClassic> tcListClip	= CodeTablesGeneral.ConvertClipToTables(elMessages, Pdp, tcfcl);

					if (elMessages.HasContents)
					{
						WpfLog wl							= new WpfLog(Pdp, psMain, elMessages, null)
						{
							Owner							= this,
						};
						wl.ShowDialog();
					}

					WpfPasteSpecialTables pwt	= new WpfPasteSpecialTables(mainClass, psMain, Pdp, tdc, tcListClip, lastTableNumberUsed)
					{
						Owner	= this
					};
					pwt.ShowDialog();

					if (pwt.DialogResult == true)
						PasteAddTables(tcListClip, twta);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}

			drawingTablesList = false;
			ShowTablesNowSelected();

			TablesScan(false);
		}

		/// <summary>
		/// A single clipped table is wrapped into a one-item list, so callers always get a list.
		/// The method returns false only when reading or deserialising throws; the error is shown
		/// then.
		/// </summary>
		private bool PasteGetTables(out TableClassicForClipList tcfcl)
		{
			tcfcl		= null;

			try
			{
				if (Clipboard.ContainsData(typeof(TableClassicForClipList).ToString()))
				{
					string contents		= (string)Clipboard.GetData(typeof(TableClassicForClipList).ToString());

					DataContractSerializer serializer = new DataContractSerializer(typeof(TableClassicForClipList));
					// The clipboard string is turned back into UTF-8 bytes for the serializer.
					MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(contents))
						{
							Position	= 0
						};

					tcfcl	= (TableClassicForClipList)serializer.ReadObject(stream);
					stream.Close();
				}
				else if (Clipboard.ContainsData(typeof(TableClassicForClip).ToString()))
				{
					string contents				= (string)Clipboard.GetData(typeof(TableClassicForClip).ToString());

					DataContractSerializer serializer = new DataContractSerializer(typeof(TableClassicForClip));
					MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(contents))
						{
							Position			= 0
						};

					TableClassicForClip clip	= (TableClassicForClip)serializer.ReadObject(stream);
					stream.Close();

					tcfcl						= new TableClassicForClipList();
					tcfcl.Add(clip);

				}

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			return false;
		}

		/// <summary>
		/// Inserts the tables at consecutive positions starting from the insert index, so they keep
		/// their clipboard order. Then only the pasted tables are selected.
		/// </summary>
		private void PasteAddTables(ObservableCollection<TableClassic> tcListClip, TableWhereToAdd twta)
		{
			try
			{
				int indexAdd					= GetInsertIndex(twta);

				// do pasting
				List<TableClassic> tlM			= new List<TableClassic>();
				foreach (TableClassic tcNew in tcListClip)
				{
					// The selection is cleared before each insert because AddAndSelectTable adds
					// the new table to it. Clearing goes through ClearSelectedNoDrawing so the
					// selection handlers stay quiet.
					ClearSelectedNoDrawing();
					tlM.Add(PasteClipTable(tcNew, indexAdd));
					indexAdd++;
				}

				// select changes
				ClearSelectedNoDrawing();
				EntryLog elMessages				= new EntryLog(null, null);
				foreach (TableClassic tcNew in tcListClip) 
				{
					// set parameters for cl
					SetFilterForCL(elMessages, tcNew, null);

					TablesListView.SelectedItems.Add(tcNew);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Decides the name of a pasted table. Special and syntax tables are added unchanged. An
		/// overlay keeps the name of the table that will sit just above it. Any other table whose
		/// name already exists becomes a new, non-overlay table with the next number.
		/// </summary>
		private TableClassic PasteClipTable(TableClassic tcAdd, int indexAdd)
		{
			EntryLog		elMessages	= new EntryLog(null, null);

			// special tables just added
			if (tcAdd.IsSyntaxOrSpecial)
			{
				AddAndSelectTable(tcAdd, indexAdd);
				return tcAdd;
			}

			// overlay tables have the same name as the previous table
			if (tcAdd.IsOverlay && indexAdd > 0)
			{
				tcAdd.StrName = tdc.TcList[indexAdd-1].StrName;
				AddAndSelectTable(tcAdd, indexAdd);
			}
			else
			{
				// if name found, then a new table needed
				int	indexOld		= FindTableByName(tcAdd.StrName);
				if (indexOld >= 0)
				{
					tcAdd.IsOverlay	= false;
					AddNewAndSelectTable(tcAdd, indexAdd);
				}
				else
					AddAndSelectTable(tcAdd, indexAdd);
			}

			// set parameters for cl
			SetFilterForCL(elMessages, tcAdd, null);

			return tcAdd;
		}

		private void ClearSelectedNoDrawing()
		{
			drawingTables = true;
			TablesListView.SelectedItems.Clear();
			drawingTables = false;
		}

		/// <summary>
		/// Returns the position of the first non-special table whose name matches, ignoring case,
		/// or -1 if none does.
		/// </summary>
		private int FindTableByName(string strNameToFind)
		{
			for (int i = 0; i < tdc.TcList.Count; i++)
			{
				TableClassic tc = tdc.TcList[i];
				if (!tc.IsSyntaxOrSpecial)
					if (String.Compare(tc.StrName, strNameToFind, true) == 0)
						return i;
			}

			return -1;
		}

		/// <summary>
		/// Example: with lastTableNumberUsed=7, a non-special table is named "8" and the counter
		/// becomes 8.
		/// </summary>
		private void AddNewAndSelectTable(TableClassic tcAdd, int indexAdd)
		{
			// if not special, renumber
			if (!tcAdd.IsSyntaxOrSpecial)
			{
				lastTableNumberUsed++;
				tcAdd.StrName = lastTableNumberUsed.ToString();
			}

			// set parameters for cl
			EntryLog		elMessages	= new EntryLog(null, null);
			SetFilterForCL(elMessages, tcAdd, null);

			// finish off
			AddAndSelectTable(tcAdd, indexAdd);
		}

		/// <summary>
		/// A numeric name above the counter raises it. Example: "12" while the counter is 8 sets it
		/// to 12; non-numeric names leave it as is. A negative index inserts at the top, and one at
		/// or past the end appends.
		/// </summary>
		private void AddAndSelectTable(TableClassic tcAdd, int indexAdd)
		{
			int iValue;
			if (int.TryParse(tcAdd.StrName, out iValue))
			{
				if (iValue > lastTableNumberUsed)
					lastTableNumberUsed = iValue;
			}

			if (indexAdd < 0)
				tdc.TcList.Insert(0, tcAdd);
			else if (indexAdd >= tdc.TcList.Count)
				tdc.TcList.Add(tcAdd);
			else
				tdc.TcList.Insert(indexAdd, tcAdd);

			TablesListView.SelectedItems.Add(tcAdd);
		}

		#endregion

		#region Table details

		/// <summary>
		/// Toggles Transpose on the selected new-grid tables; it is switched on only for
		/// row-response tables. For each table that changes, it swaps the paired transposed
		/// formats.
		/// </summary>
		private void CheckBoxTranspose_Click(object sender, RoutedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				// Works on a copy of the project formats overlaid with the global list, so the
				// values read here are the effective global ones.
				FormatInfo[]	fiArray = HandleFormats.CopyFormatArray(Pdp.FiArray);
				if (tdc.Tdcg.FsListGlobal != null)
					HandleFormats.FormatArrayUpdateFromList(fiArray, tdc.Tdcg.FsListGlobal);

				// global transposed settings
				bool	globalTransposed	= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposeEnable);
				bool	globalPercent		= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageDisplay);
				bool	globalPercentOnSub	= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageOnSubTotal);
				bool	globalPercentBelow	= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageBelowSubTotal);

				// whilst changing tables
				bool	changed				= false;

				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					if (tc.IsNewGrid)
					{
						// current formats
						bool	transposed		= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposeEnable, tc.FsList);
						bool	percent			= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageDisplay, tc.FsList);
						bool	percentOnSub	= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageOnSubTotal, tc.FsList);
						bool	percentBelow	= HandleFormats.GetFormatValueBoolean(fiArray, FormatID.AutoTransposedColumnPercentageBelowSubTotal, tc.FsList);

						// check transposing of row responses
						if (tc.Transpose && CheckBoxTranspose.IsChecked == false)
						{
							tc.Transpose	= false;
							changed			= true;
						}
						else if (!tc.Transpose && CheckBoxTranspose.IsChecked == true && tc.IsRowResponses)
						{
							tc.Transpose	= true;
							changed			= true;
						}
						else
							continue;

						// swap the values of the paired formats, keeping only those different to the global ones
						if (globalTransposed == percent)
							HandleFormats.RemoveFormatValue(FormatID.AutoTransposeEnable, tc.FsList);
						else
						{
							tc.CreateFormatListForTable();
							HandleFormats.AddFormatValueBoolean(FormatID.AutoTransposeEnable, percent, tc.FsList);
						}

						if (globalPercent == transposed)
							HandleFormats.RemoveFormatValue(FormatID.AutoTransposedColumnPercentageDisplay, tc.FsList);
						else
						{
							tc.CreateFormatListForTable();
							HandleFormats.AddFormatValueBoolean(FormatID.AutoTransposedColumnPercentageDisplay, transposed, tc.FsList);
						}

						if (globalPercentBelow == percentOnSub)
							HandleFormats.RemoveFormatValue(FormatID.AutoTransposedColumnPercentageBelowSubTotal, tc.FsList);
						else
						{
							tc.CreateFormatListForTable();
							HandleFormats.AddFormatValueBoolean(FormatID.AutoTransposedColumnPercentageBelowSubTotal, percentOnSub, tc.FsList);
						}

						if (globalPercentOnSub == percentBelow)
							HandleFormats.RemoveFormatValue(FormatID.AutoTransposedColumnPercentageOnSubTotal, tc.FsList);
						else
						{
							tc.CreateFormatListForTable();
							HandleFormats.AddFormatValueBoolean(FormatID.AutoTransposedColumnPercentageOnSubTotal, percentBelow, tc.FsList);
						}
						// The checks parse the list again from its syntax, so the syntax is set from the list.
						if (tc.FsList != null)
							tc.FsList.StrFormatSyntax = tc.FsList.ToString();
					}
				}

				// update changed column gui, so columns have an asterisk if values different to global ones
				if (changed)
					ShowTableDetails();

				RefreshTablesList(changed);
			}
		}

		/// <summary>
		/// Corrected sheet names are written back with drawingTables raised, so the TextChanged
		/// event this raises is ignored. The caret stays where the correction left it, and a beep
		/// signals the change.
		/// </summary>
		private void SheetName_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				// correct illegal chars
				int		caretIndex	= SheetName.CaretIndex;
				string	strName;
				if (ClassSheetName.CorrectSheetName(SheetName.Text, out strName, ref caretIndex))
				{
					drawingTables	= true;
					SheetName.Text = strName;
					SheetName.CaretIndex = caretIndex;
					drawingTables	= false;

					System.Media.SystemSounds.Beep.Play();
				}

				bool	changed = false;
				// Only root special entries carry a sheet name. The comparison is case-sensitive,
				// so a change of case alone still counts as an edit.
				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					if (tc.Tct == TableClassicType.RootSpecialEntry)
					{
						if (string.Compare(SheetName.Text, tc.StrSheet, false) != 0)
						{
							changed	= true;
							tc.StrSheet = SheetName.Text;
						}
					}
				}

				RefreshTablesList(changed);
			}
		}

		private void HeaderText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				bool	changed = false;
				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					// The header text is stored in StrSpecial of root special entries. Footers use
					// the same field on root footer entries below.
					if (tc.Tct == TableClassicType.RootSpecialEntry)
					{
						if (string.Compare(HeaderText.Text, tc.StrSpecial, false) != 0)
						{
							changed	= true;
							tc.StrSpecial = HeaderText.Text;
						}
					}
				}

				RefreshTablesList(changed);
			}
		}

		private void FooterText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				bool	changed = false;
				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					if (tc.Tct == TableClassicType.RootFooterEntry)
					{
						if (string.Compare(FooterText.Text, tc.StrSpecial, false) != 0)
						{
							changed	= true;
							tc.StrSpecial = FooterText.Text;
						}
					}
				}

				RefreshTablesList(changed);
			}
		}

		private void SyntaxText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (!drawingTables && AreTablesSelected())
			{
				bool	changed = false;
				foreach (TableClassic tc in TablesListView.SelectedItems)
				{
					// Only syntax tables take the text, and the list is refreshed with whether any
					// of them changed.
					if (tc.IsSyntax)
					{
						if (string.Compare(SyntaxText.Text, tc.StrSyntax, false) != 0)
						{
							changed	= true;
							tc.StrSyntax = SyntaxText.Text;
						}
					}
				}

				RefreshTablesList(changed);
			}
		}

		#endregion
	}
}
