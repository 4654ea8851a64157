/*
 * Lists TFtResult1 rows in a grid and raises Result1Selected with a row's RESULT1_ID on a left
 * double-click; RecordViewerControl handles that event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;

namespace Torrolor.LANVATRA.Frame.PluginControls.Controls
{
	public partial class Result1Panel : UserControl
	{
		public event EventHandler<string> Result1Selected;

		public List<TFtResult1> source = new List<TFtResult1>();

		public Result1Panel()
		{
			this.InitializeComponent();
			this.DataGrid.ItemsSource = this.source;
		}

		/// <summary>
		/// Callable from any thread; the list swap and rebinding are queued to the UI thread.
		/// </summary>
		public void SetDataSource(List<TFtResult1> dataSource)
		{
			base.Dispatcher.BeginInvoke(new Action(delegate()
			{
				this.source = dataSource;
				this.DataGrid.ItemsSource = this.source;
			}), new object[0]);
		}

		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Ignores double-clicks with no selection, an index past the list, or the left button
			// not pressed.
			if (this.DataGrid.SelectedIndex == -1 || this.DataGrid.SelectedIndex >= this.source.Count || e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			// The grid's selected index is used directly as a position in source.
			TFtResult1 tFtResult = this.source[this.DataGrid.SelectedIndex];
			EventHandler<string> result1Selected = this.Result1Selected;
			if (result1Selected == null)
			{
				return;
			}
			result1Selected(this, tFtResult.RESULT1_ID);
		}
	}
}
