/*
 * Declares the delegate types and enums used by the drill-down window, wires its window and
 * control events to handlers in one method, and defines plain holders for table brushes, scaled
 * font sizes, cell references, dragged cells, cell ranges and comparison rows. ConnectLayoutEvents
 * reads each named control directly, so it can only run once those controls are assigned; a null
 * control throws at the line that uses it. Every handler is attached with +=, so calling the
 * method twice would make each handler run twice per event.
 */
namespace VeldaTro.Britenix.Program
{
using VeldaTro.Britenix.Portable.Library;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

public partial class WpfDataDrill
{
	public delegate void DataOpenCancelledDelegate(object sender, EventArgs ea);
	/// <summary>
	/// Unlike the other two, the finished delegate takes CancelEventArgs, whose Cancel property a
	/// handler can set.
	/// </summary>
	public delegate void DataOpenFinishedDelegate(object sender, CancelEventArgs cea);
	public delegate void DataOpenNewFileDelegate(object sender, EventArgs ea);
	internal delegate void InvokeDelegate();

	/// <summary>
	/// None is 0, so a field of this type that is never assigned reads as None.
	/// </summary>
	public enum ModeSetting
	{
		None = 0,
		Tables = 1,
		Distinction = 2
	}

	public enum MoveDirection
	{
		Unknown = 0,
		Left = 1,
		Right = 2,
		Up = 3,
		Down = 4
	}

	/// <summary>
	/// Both is 3, which equals SampleA (1) plus SampleB (2); the enum has no Flags attribute.
	/// </summary>
	private enum WhichDistinction
	{
		Unknown = 0,
		SampleA = 1,
		SampleB = 2,
		Both = 3
	}

	// Event wiring of the window layout and its named controls.
	private void ConnectLayoutEvents()
	{
		this.Loaded += this.WpfDataDrill_Loaded;
		this.Closing += this.WpfDataDrill_Closing;
		// Resizing the grid raises its SizeChanged event, which goes to its own handler apart from
		// the window's Loaded and Closing.
		this.GridDrillDownUser.SizeChanged += this.GridDrillDownUser_SizeChanged;
		this.ButtonOpenFile.Click += this.OpenDataFile_Click;
		this.ButtonTablesGlobal.Click += this.TablesGlobal_Click;
		this.UseWeighted.Click += this.WeightedCounts_Click;
		this.HideGroups.Click += this.HideGroups_Click;
		this.ModeTables.Click += this.ModeTables_Click;
		this.ModeDistinction.Click += this.ModeDistinction_Click;

		// Setting ItemContainerStyle in code replaces any container style given to the list
		// elsewhere, and the EventSetters attach these handlers to every ListViewItem the list
		// generates, including items added later. The Preview events tunnel, so the handlers see
		// press, move and release on an item before the item's own selection handling does.
		Style groupsItemStyle = new Style(typeof(ListViewItem));
		groupsItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent,
			new MouseButtonEventHandler(this.GroupsList_PreviewMouseLeftButtonDown)));
		groupsItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent,
			new MouseEventHandler(this.GroupsList_PreviewMouseMove)));
		groupsItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent,
			new MouseButtonEventHandler(this.GroupsList_PreviewMouseLeftButtonUp)));
		this.GroupsList.ItemContainerStyle = groupsItemStyle;

		// Same press, move and release trio as the groups list, but routed to the entries
		// handlers.
		Style entriesItemStyle = new Style(typeof(ListViewItem));
		entriesItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent,
			new MouseButtonEventHandler(this.EntriesList_PreviewMouseLeftButtonDown)));
		entriesItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent,
			new MouseEventHandler(this.EntriesList_PreviewMouseMove)));
		entriesItemStyle.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent,
			new MouseButtonEventHandler(this.EntriesList_PreviewMouseLeftButtonUp)));
		this.EntriesList.ItemContainerStyle = entriesItemStyle;

		this.FiltersCut.Click += this.FiltersCut_Click;
		this.FiltersList.Drop += this.FiltersList_Drop;
		this.FiltersList.DragEnter += this.FiltersList_DragEnter;
		// DragOver shares the DragEnter handler, so the same drop decision is made on every
		// pointer move over the list and not only on entry.
		this.FiltersList.DragOver += this.FiltersList_DragEnter;
		this.FiltersList.MouseDoubleClick += this.FiltersList_MouseDoubleClick;

		this.WeightsCut.Click += this.WeightsCut_Click;
		this.WeightsClear.Click += this.WeightsClearAll_Click;
		this.WeightsList.Drop += this.WeightsList_Drop;
		this.WeightsList.DragEnter += this.WeightsList_DragEnter;
		// Weights, columns and rows follow the same pattern as filters: DragEnter and DragOver
		// share one handler, and Drop has its own.
		this.WeightsList.DragOver += this.WeightsList_DragEnter;

		this.ColumnsCut.Click += this.ColumnsCut_Click;
		this.ColumnsClear.Click += this.ColumnsClearAll_Click;
		this.ColsList.Drop += this.ColsList_Drop;
		this.ColsList.DragEnter += this.ColsList_DragEnter;
		this.ColsList.DragOver += this.ColsList_DragEnter;
		this.ColsList.SelectionChanged += this.ColsList_SelectionChanged;

		// The sample lists reuse the filter drop handlers, which receive the sample list as sender
		// rather than FiltersList.
		this.SampleAList.Drop += this.FiltersList_Drop;
		this.SampleAList.DragEnter += this.FiltersList_DragEnter;
		this.SampleAList.DragOver += this.FiltersList_DragEnter;
		this.SampleAList.MouseDoubleClick += this.SampleAList_MouseDoubleClick;

		this.RowsCut.Click += this.RowsCut_Click;
		this.RowsClear.Click += this.RowsClearAll_Click;
		this.RowsList.Drop += this.RowsList_Drop;
		this.RowsList.DragEnter += this.RowsList_DragEnter;
		this.RowsList.DragOver += this.RowsList_DragEnter;
		this.RowsList.SelectionChanged += this.RowsList_SelectionChanged;

		this.SampleBList.Drop += this.FiltersList_Drop;
		this.SampleBList.DragEnter += this.FiltersList_DragEnter;
		this.SampleBList.DragOver += this.FiltersList_DragEnter;
		// Both sample lists send double-clicks to the SampleAList handler; the sender tells which
		// list was clicked.
		this.SampleBList.MouseDoubleClick += this.SampleAList_MouseDoubleClick;

		// Previous and Next move between table columns, while Up and Down move between table rows.
		this.ToolMovePrevious.Click += this.PreviousTableColumn_Click;
		this.ToolMoveNext.Click += this.NextTableColumn_Click;
		this.ToolMoveUp.Click += this.PreviousTableRow_Click;
		this.ToolMoveDown.Click += this.NextTableRow_Click;

		this.ToolbarFigures.Click += this.Figures_Click;
		this.ToolbarPercentsVertical.Click += this.VerticalPercents_Click;
		this.ToolbarPercentsHorizontal.Click += this.HorizontalPercents_Click;

		this.ExcelView.Click += this.ExcelView_Click;
		this.ExcelViewAll.Click += this.ExcelViewAll_Click;
		this.ExcelDistinction.Click += this.ExcelDistinction_Click;
	}
}

/// <summary>
/// Mutable holder of brushes; every property stays null until a caller sets it.
/// </summary>
public class TableStyleBrushes
{
	public System.Windows.Media.SolidColorBrush ScbLabels
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbEmpty
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbBorder
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbUnweighted
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbMarker
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbStats
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbHorizontal
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbLowerA
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbLowerB
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbLowerC
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbHigherA
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbHigherB
	{
		get;
		set;
	}
	public System.Windows.Media.SolidColorBrush ScbHigherC
	{
		get;
		set;
	}
}
	/// <summary>
	/// Holds font sizes; each one reads 0.0 until it is set.
	/// </summary>
	public class TableStyleSizes
	{
		public double SizeTitleScaled
		{
			get;
			set;
		}
		public double SizeLabelScaled
		{
			get;
			set;
		}
		public double SizeIdentifierScaled
		{
			get;
			set;
		}
		public double SizeMarkerScaled
		{
			get;
			set;
		}
		public double SizeNormalScaled
		{
			get;
			set;
		}
		public double SizePercentageScaled
		{
			get;
			set;
		}
		public double SizeUnweightedScaled
		{
			get;
			set;
		}
		public double SizeMeansScaled
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Links a toggle button to the row rim, the column rim and the row and column indices of one
	/// cell.
	/// </summary>
	public class BuildCellGridRef
	{
		public ToggleButton Tb
		{
			get;
			set;
		}
		public TableRim TrRow
		{
			get;
			set;
		}
		public TableRim TrCol
		{
			get;
			set;
		}
		public int Row
		{
			get;
			set;
		}
		public int Col
		{
			get;
			set;
		}
		public BuildCellGridRef(ToggleButton tbNew, TableRim trRowNew, TableRim trColNew, int RowNew, int ColNew)
		{
			this.Tb = tbNew;
			this.TrRow = trRowNew;
			this.TrCol = trColNew;
			this.Row = RowNew;
			this.Col = ColNew;
		}
	}
	/// <summary>
	/// The constructor takes the row before the column, and the order in which it assigns them has
	/// no effect.
	/// </summary>
	public class DrillCellDragged
	{
		public TableRimType TrtRow
		{
			get;
			set;
		}
		public TableRimType TrtCol
		{
			get;
			set;
		}
		public int Row
		{
			get;
			set;
		}
		public int Col
		{
			get;
			set;
		}
		public DrillCellDragged(TableRimType trtRowNew, TableRimType trtColNew, int RowNew, int ColNew)
		{
			this.TrtRow = trtRowNew;
			this.TrtCol = trtColNew;
			this.Col = ColNew;
			this.Row = RowNew;
		}
	}
	public class DrillCellsRange
	{
		public TableRimType TrtRow
		{
			get;
			set;
		}
		public TableRimType TrtCol
		{
			get;
			set;
		}
		public int RowFrom
		{
			get;
			set;
		}
		public int RowTo
		{
			get;
			set;
		}
		public int ColFrom
		{
			get;
			set;
		}
		public int ColTo
		{
			get;
			set;
		}
		/// <summary>
		/// The parameters put columns before rows, unlike the order of the properties; for example
		/// (r, c, 1, 3, 0, 2) gives ColFrom 1, ColTo 3, RowFrom 0 and RowTo 2.
		/// </summary>
		public DrillCellsRange(TableRimType trtRowNew, TableRimType trtColNew, int ColFromNew, int ColToNew, int RowFromNew, int RowToNew)
		{
			this.TrtRow = trtRowNew;
			this.TrtCol = trtColNew;
			this.ColFrom = ColFromNew;
			this.ColTo = ColToNew;
			this.RowFrom = RowFromNew;
			this.RowTo = RowToNew;
		}
	}
/// <summary>
/// One row of a sample comparison, with text columns and numeric sample values. The class does not
/// implement INotifyPropertyChanged, so a WPF binding to it will not show a change made after it is
/// bound.
/// </summary>
public class DistinctionCompareDisplay
{
	public string Sequence
	{
		get;
		set;
	}
	public string Question
	{
		get;
		set;
	}
	public string Response
	{
		get;
		set;
	}
	public string Level
	{
		get;
		set;
	}
	public string ValueA
	{
		get;
		set;
	}
	public string ValueB
	{
		get;
		set;
	}
	public double SampleA
	{
		get;
		set;
	}
	public double SampleB
	{
		get;
		set;
	}
	public double SampleC
	{
		get;
		set;
	}
}
}
