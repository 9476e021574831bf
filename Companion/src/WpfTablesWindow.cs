using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DocumentFormat.OpenXml;
using HandleOpenXML;
using Microsoft.Win32;
using VeldaTro.Britenix.Program;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using DataObj = System.Windows.DataObject;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// The WPF Tables interface.
	/// </summary>
	public partial class WpfTablesWindow : Window, IComponentConnector, IStyleConnector
	{
		#region Public Delegates

		public delegate void DataOpenCancelledDelegate(object sender, EventArgs ea);
		public delegate void DataOpenFinishedDelegate(object sender, CancelEventArgs cea);
		public delegate void DataOpenNewFileDelegate(object sender, EventArgs ea);

		#endregion Public Delegates

		#region Internal Delegates

		internal delegate void InvokeDelegate();

		#endregion Internal Delegates

		#region Private Types

		private enum TableContextCreateType : int
		{
			Unknown,
			Cols,
			Rows,
			Grid,
			Mixed
		}
		private enum TableUseLevel : int
		{
			No,
			Yes,
			AllowNotUse
		}
		private enum TableWhereToAdd : int
		{
			Top,
			Before,
			After,
			Bottom
		}

		#endregion Private Types

		#region Private Methods

		#region Private Methods (0 declaration)

		#region Private Methods (0 declaration) - (Class and Styles)

		#region Private Methods (0 declaration) - (Class and Styles) - (ListBoxes) - (0 declaration)

		[System.Diagnostics.DebuggerNonUserCode()]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
				case 97:
					EventSetter eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseLeftButtonDownEvent;
					eventSetter.Handler = new MouseButtonEventHandler(this.GroupsList_PreviewMouseLeftButtonDown);
					((Style)(target)).Setters.Add(eventSetter);
					eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseMoveEvent;
					eventSetter.Handler = new MouseEventHandler(this.GroupsList_PreviewMouseMove);
					((Style)(target)).Setters.Add(eventSetter);
					eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseLeftButtonUpEvent;
					eventSetter.Handler = new MouseButtonEventHandler(this.GroupsList_PreviewMouseLeftButtonUp);
					((Style)(target)).Setters.Add(eventSetter);
					return;
				case 100:
					eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseLeftButtonDownEvent;
					eventSetter.Handler = new MouseButtonEventHandler(this.EntriesList_PreviewMouseLeftButtonDown);
					((Style)(target)).Setters.Add(eventSetter);
					eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseMoveEvent;
					eventSetter.Handler = new MouseEventHandler(this.EntriesList_PreviewMouseMove);
					((Style)(target)).Setters.Add(eventSetter);
					eventSetter = new EventSetter();
					eventSetter.Event = ListBoxItem.PreviewMouseLeftButtonUpEvent;
					eventSetter.Handler = new MouseButtonEventHandler(this.EntriesList_PreviewMouseLeftButtonUp);
					((Style)(target)).Setters.Add(eventSetter);
					return;
			}
		}

		#endregion Private Methods (0 declaration) - (Class and Styles) - (ListBoxes) - (0 declaration)

		#endregion Private Methods (0 declaration) - (Class and Styles) - (0 declaration)

		#endregion Private Methods (0 declaration)

		#endregion Private Methods
	}
}
