/*
 * Shows test records as a three-level drill-down and exports them to Excel. A top-level list of
 * TFtResult1 rows is loaded off the UI thread into result1Panel, filtered by test-program name,
 * serial number and task code. Double-clicking a row loads its TFtResult2 children into
 * result2Panel, and a selection there loads TFtResult3 children into result3Panel, with
 * ResultControl switched to the current panel. The private index field records the level shown and
 * whether the top level is a filtered query, and ReturnCommand uses it to step back. ExportCommand
 * asks for a file name and passes the same filters to RecordViewerExport, which walks all three
 * levels into four sheets.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.PluginControls.Controls
{
	public partial class RecordViewerControl : UserControl
	{
		/// <summary>
		/// A plain CLR property, so the background task in UpdateResult1 reads it directly; empty
		/// means no test-program filter.
		/// </summary>
		public string TPSName { get; set; } = string.Empty;

		/// <summary>
		/// Delegates with an empty name, so the listing is not filtered by test program.
		/// </summary>
		public RecordViewerControl() : this(string.Empty)
		{
		}

		/// <summary>
		/// The test-program filter is set before the first listing, so that listing is already
		/// filtered.
		/// </summary>
		public RecordViewerControl(string tpsName)
		{
			this.TPSName = tpsName;
			this.InitializeComponent();
			this.result1Panel.Result1Selected += this.Result1Panel_Result1Selected;
			this.result2Panel.Result2Selected += this.Result2Panel_Result2Selected;
			this.result3Panel.Result3Selected += this.Result3Panel_Result3Selected;
			// The top-level panel is shown first, matching the initial index of 1.
			this.ResultControl = this.result1Panel;
			// Bindings resolve against this control, which exposes the filter properties,
			// ResultControl and the commands.
			base.DataContext = this;
			// Runs after the event subscriptions, so the first listing already has its handlers in
			// place.
			this.UpdateResult1();
		}

		public string SERIAL_NUMBER
		{
			get
			{
				return (string)base.GetValue(RecordViewerControl.SERIAL_NUMBERProperty);
			}
			set
			{
				base.SetValue(RecordViewerControl.SERIAL_NUMBERProperty, value);
			}
		}

		/// <summary>
		/// Filters on the record's WORK_ORDER field, not on a field of the same name.
		/// </summary>
		public string TASK_CODE
		{
			get
			{
				return (string)base.GetValue(RecordViewerControl.TASK_CODEProperty);
			}
			set
			{
				base.SetValue(RecordViewerControl.TASK_CODEProperty, value);
			}
		}

		/// <summary>
		/// Rebuilds the top-level listing from RecordDataManager on a background task and passes
		/// the list to result1Panel.
		/// </summary>
		private void UpdateResult1()
		{
			// Dependency properties can only be read on the UI thread, so both filters are copied
			// here before the task starts.
			string localSERIAL_NUMBER = this.SERIAL_NUMBER;
			string localTASK_CODE = this.TASK_CODE;
			Task.Factory.StartNew(delegate()
			{
				IEnumerable<TFtResult1> tfts = from x in RecordDataManager.GetTableValue<TFtResult1>()
				where x.WORKING_PROCEDURE == 1
				select x;
				// Filters stack, and an empty one is skipped; each comparison ignores case under
				// the current culture, so "sn01" matches "SN01".
				if (!string.IsNullOrEmpty(this.TPSName))
				{
					tfts = from x in tfts
					where x.TPS_NAME.Equals(this.TPSName, StringComparison.CurrentCultureIgnoreCase)
					select x;
				}
				if (!string.IsNullOrEmpty(localSERIAL_NUMBER))
				{
					tfts = from x in tfts
					where x.SERIAL_NUMBER.Equals(localSERIAL_NUMBER, StringComparison.CurrentCultureIgnoreCase)
					select x;
				}
				if (!string.IsNullOrEmpty(localTASK_CODE))
				{
					tfts = from x in tfts
					where x.WORK_ORDER.Equals(localTASK_CODE, StringComparison.CurrentCultureIgnoreCase)
					select x;
				}
				// Newest START_TIME comes first; ToList runs the whole query on the background
				// thread, and SetDataSource hands the list to the UI thread itself.
				this.result1Panel.SetDataSource((from x in tfts
				orderby x.START_TIME descending
				select x).ToList<TFtResult1>());
			});
		}

		/// <summary>
		/// Invoke runs the message dialog on the UI thread and waits until that call returns.
		/// </summary>
		private void Result3Panel_Result3Selected(object sender, string e)
		{
			base.Dispatcher.Invoke(delegate()
			{
				MessageLightDialog.Show(e, "提示", MessageBoxButton.OK, false, null);
			});
		}

		private void Result2Panel_Result2Selected(object sender, string e)
		{
			Task.Factory.StartNew(delegate()
			{
				// Children are matched with plain Equals, unlike the case-insensitive top-level
				// filters, and ordered by TR_STATE.
				List<TFtResult3> dataSource = (from x in (from x in RecordDataManager.GetTableValue<TFtResult3>()
				where x.RESULT2_ID.Equals(e)
				select x)
				orderby x.TR_STATE
				select x).ToList<TFtResult3>();
				this.result3Panel.SetDataSource(dataSource);
				// ResultControl is a dependency property, so the panel switch is queued to the UI
				// thread.
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.ResultControl = this.result3Panel;
				}), new object[0]);
				// Set on the background thread right after queuing, so ReturnCommand may see level
				// 3 before the panel has switched.
				this.index = 3;
			});
		}

		private void Result1Panel_Result1Selected(object sender, string e)
		{
			Task.Factory.StartNew(delegate()
			{
				List<TFtResult2> dataSource = (from x in (from x in RecordDataManager.GetTableValue<TFtResult2>()
				where x.RESULT1_ID.Equals(e)
				select x)
				orderby x.TR_STATE
				select x).ToList<TFtResult2>();
				this.result2Panel.SetDataSource(dataSource);
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.ResultControl = this.result2Panel;
				}), new object[0]);
				this.index = 2;
			});
		}

		/// <summary>
		/// Holds the panel currently shown; this class changes it only on the UI thread.
		/// </summary>
		public Control ResultControl
		{
			get
			{
				return (Control)base.GetValue(RecordViewerControl.ResultControlProperty);
			}
			set
			{
				base.SetValue(RecordViewerControl.ResultControlProperty, value);
			}
		}

		/// <summary>
		/// Each read builds a new command; it is enabled whenever index is not 1, and it steps back
		/// one level (-1 back to the unfiltered top level, 2 to 1, 3 to 2).
		/// </summary>
		public DelegateCommand ReturnCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					if (this.index == -1)
					{
						// The filters are cleared before UpdateResult1 runs in the same queued
						// delegate, so the reload sees them empty.
						this.Dispatcher.BeginInvoke(new Action(delegate()
						{
							this.SERIAL_NUMBER = string.Empty;
							this.TASK_CODE = string.Empty;
							this.UpdateResult1();
						}), new object[0]);
						// Set immediately, before the queued reload has run.
						this.index = 1;
						return;
					}
					if (this.index == 2)
					{
						this.Dispatcher.BeginInvoke(new Action(delegate()
						{
							this.ResultControl = this.result1Panel;
						}), new object[0]);
						this.index = 1;
						return;
					}
					if (this.index == 3)
					{
						this.Dispatcher.BeginInvoke(new Action(delegate()
						{
							this.ResultControl = this.result2Panel;
						}), new object[0]);
						this.index = 2;
					}
				}, () => this.index != 1, null);
			}
		}

		/// <summary>
		/// Enabled when either filter is non-empty; it reloads the top level and sets index to -1,
		/// so the next Return clears the filters.
		/// </summary>
		public DelegateCommand QueryCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.UpdateResult1();
					this.index = -1;
				}, () => !string.IsNullOrEmpty(this.SERIAL_NUMBER) || !string.IsNullOrEmpty(this.TASK_CODE), null);
			}
		}

		public DelegateCommand ExportCommand
		{
			get
			{
				Action execute = delegate()
				{
					string FileName = string.Empty;
					// Invoke is synchronous, so FileName is set before the check below.
					this.Dispatcher.Invoke(delegate()
					{
						Tuple<bool, string> saveAsNameInputDialog = this.SaveAsNameInputDialog();
						if (saveAsNameInputDialog.Item1)
						{
							FileName = saveAsNameInputDialog.Item2;
						}
					});
					// A cancelled dialog or empty name exports nothing.
					if (string.IsNullOrEmpty(FileName))
					{
						return;
					}
					// Uses the current filters, so the export covers the same top-level rows as
					// the listing built by UpdateResult1.
					RecordViewerExport.Export(FileName, this.TPSName, this.SERIAL_NUMBER, this.TASK_CODE);
					MessageLightDialog.Show("Export Record Finished!", "提示", MessageBoxButton.OK, false, null);
				};
				Func<bool> canexecute = () => true;
				return new DelegateCommand(execute, canexecute, null);
			}
		}

		/// <summary>
		/// Returns (true, normalized .xlsx path) when the dialog is confirmed, otherwise (false,
		/// null).
		/// </summary>
		private Tuple<bool, string> SaveAsNameInputDialog()
		{
			string dialogTitle = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.PluginControls.RecordViewerDialog.Title");
			string dialogInfo = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.PluginControls.RecordViewerDialog.Info");
			string resultKey = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.PluginControls.RecordViewerDialog.Key");
			CommonInputDialog dialog = new CommonInputDialog(dialogTitle, dialogInfo);
			List<CommonInputWindowModel> ls = new List<CommonInputWindowModel>();
			ls.Add(new CommonInputWindowModel(resultKey, CommonInputWindowControlType.SaveFile, string.Empty, string.Empty, true)
			{
				Filter = "Record File|*.xlsx"
			});
			dialog.InitSource(ls, false);
			bool? flag = dialog.ShowDialog();
			bool result = true;
			string value;
			// True only when ShowDialog returned true; false and null both fall through.
			if (flag.GetValueOrDefault() == result & flag != null)
			{
				value = (from x in dialog.ResultList
				where x.Key.Equals(resultKey)
				select x).FirstOrDefault<CommonInputResult>().Value;
				// The whole path is upper-cased and every ".XLSX" then ".XLS" is removed before
				// ".xlsx" is appended: " a.xls " becomes "A.XLS", then "A", then "A.xlsx".
				value = value.Trim().ToUpper().Replace(".XLSX", string.Empty).Replace(".XLS", string.Empty) + ".xlsx";
				return new Tuple<bool, string>(true, value);
			}
			value = null;
			return new Tuple<bool, string>(false, value);
		}

		/// <summary>
		/// Both filters default to empty, so the first listing is filtered only by TPSName.
		/// </summary>
		public static readonly DependencyProperty SERIAL_NUMBERProperty = DependencyProperty.Register("SERIAL_NUMBER", typeof(string), typeof(RecordViewerControl), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty TASK_CODEProperty = DependencyProperty.Register("TASK_CODE", typeof(string), typeof(RecordViewerControl), new PropertyMetadata(string.Empty));

		public static readonly DependencyProperty ResultControlProperty = DependencyProperty.Register("ResultControl", typeof(Control), typeof(RecordViewerControl), new PropertyMetadata(null));

		/// <summary>
		/// Field initializers run before the constructor body, so the panels exist when their
		/// events are subscribed.
		/// </summary>
		private Result1Panel result1Panel = new Result1Panel();

		private Result2Panel result2Panel = new Result2Panel();

		private Result3Panel result3Panel = new Result3Panel();

		/// <summary>
		/// 1 means top level unfiltered, -1 top level after a query, 2 and 3 the child levels.
		/// </summary>
		private int index = 1;
	}

	/// <summary>
	/// 测试记录导出：按筛选条件从记录库取出 TFtResult1/2/3，写成 Excel（Summary、Result1、Result2、Result3 四页）。
	/// 不含界面，记录查看的导出命令在选定文件名后调用。
	/// </summary>
	public static class RecordViewerExport
	{
		/// <summary>
		/// Builds four string-column tables in memory and writes them with NPOIHelper; runs
		/// synchronously on the calling thread.
		/// </summary>
		public static void Export(string FileName, string TPSName, string localSERIAL_NUMBER, string localTASK_CODE)
		{
			DataSet myData = new DataSet();
			DataTable table = new DataTable("Summary");
			table.Columns.Add("TPS_NAME", typeof(string));
			table.Columns.Add("USER_NAME", typeof(string));
			table.Columns.Add("SERIAL_NUMBER", typeof(string));
			table.Columns.Add("RESULT", typeof(string));
			table.Columns.Add("START_TIME", typeof(string));
			table.Columns.Add("STOP_TIME", typeof(string));
			table.Columns.Add("MAC", typeof(string));
			table.Columns.Add("ACTIVE_CODE", typeof(string));
			DataTable result1Table = new DataTable("Result1");
			result1Table.Columns.Add("RESULT1_ID", typeof(string));
			result1Table.Columns.Add("TPS_NAME", typeof(string));
			result1Table.Columns.Add("UUT_NAME", typeof(string));
			result1Table.Columns.Add("TPS_VER", typeof(string));
			result1Table.Columns.Add("TASK_CODE", typeof(string));
			result1Table.Columns.Add("SERIAL_NUMBER", typeof(string));
			result1Table.Columns.Add("RESULT", typeof(string));
			result1Table.Columns.Add("START_TIME", typeof(string));
			result1Table.Columns.Add("STOP_TIME", typeof(string));
			DataTable result2Table = new DataTable("Result2");
			result2Table.Columns.Add("RESULT1_ID", typeof(string));
			result2Table.Columns.Add("RESULT2_ID", typeof(string));
			result2Table.Columns.Add("INDEX", typeof(string));
			result2Table.Columns.Add("RESULT2_NAME", typeof(string));
			result2Table.Columns.Add("START_TIME", typeof(string));
			result2Table.Columns.Add("STOP_TIME", typeof(string));
			result2Table.Columns.Add("RESULT", typeof(string));
			DataTable result3Table = new DataTable("Result3");
			result3Table.Columns.Add("RESULT1_ID", typeof(string));
			result3Table.Columns.Add("RESULT2_ID", typeof(string));
			result3Table.Columns.Add("RESULT3_ID", typeof(string));
			result3Table.Columns.Add("INDEX", typeof(string));
			result3Table.Columns.Add("RESULT3_NAME", typeof(string));
			result3Table.Columns.Add("RESULT", typeof(string));
			result3Table.Columns.Add("RESULT3_Value", typeof(string));
			result3Table.Columns.Add("RESULT_DESC", typeof(string));
			// Same filter chain as UpdateResult1, so the export matches the listing for the same
			// inputs.
			IEnumerable<TFtResult1> tfts = from x in RecordDataManager.GetTableValue<TFtResult1>()
			where x.WORKING_PROCEDURE == 1
			select x;
			if (!string.IsNullOrEmpty(TPSName))
			{
				tfts = from x in tfts
				where x.TPS_NAME.Equals(TPSName, StringComparison.CurrentCultureIgnoreCase)
				select x;
			}
			if (!string.IsNullOrEmpty(localSERIAL_NUMBER))
			{
				tfts = from x in tfts
				where x.SERIAL_NUMBER.Equals(localSERIAL_NUMBER, StringComparison.CurrentCultureIgnoreCase)
				select x;
			}
			if (!string.IsNullOrEmpty(localTASK_CODE))
			{
				tfts = from x in tfts
				where x.WORK_ORDER.Equals(localTASK_CODE, StringComparison.CurrentCultureIgnoreCase)
				select x;
			}
			List<TFtResult1> tfts2 = (from x in tfts
			orderby x.START_TIME descending
			select x).ToList<TFtResult1>();
			for (int i = 0; i < tfts2.Count; i++)
			{
				DataRow item = result1Table.NewRow();
				TFtResult1 tFtResult = tfts2[i];
				item["RESULT1_ID"] = tFtResult.RESULT1_ID;
				item["TPS_NAME"] = tFtResult.TPS_NAME;
				item["UUT_NAME"] = tFtResult.UUT_NAME;
				item["TPS_VER"] = tFtResult.TPS_VER;
				item["TASK_CODE"] = tFtResult.WORK_ORDER;
				item["SERIAL_NUMBER"] = tFtResult.SERIAL_NUMBER;
				// RESULT 0 is written as "Pass", any other value as "Fail"; the same mapping is
				// used for the child and summary rows.
				item["RESULT"] = ((tFtResult.RESULT == 0) ? "Pass" : "Fail");
				item["START_TIME"] = tFtResult.START_TIME;
				item["STOP_TIME"] = tFtResult.STOP_TIME;
				result1Table.Rows.Add(item);
				string MAC = string.Empty;
				string ACTIVE_CODE = string.Empty;
				// Queries RecordDataManager again for each top-level row, and again below for each
				// Result2 row.
				List<TFtResult2> tfts3 = (from x in (from x in RecordDataManager.GetTableValue<TFtResult2>()
				where x.RESULT1_ID.Equals(tFtResult.RESULT1_ID)
				select x)
				orderby x.TR_STATE
				select x).ToList<TFtResult2>();
				for (int k = 0; k < tfts3.Count; k++)
				{
					DataRow itemResult2 = result2Table.NewRow();
					TFtResult2 tFtResult2 = tfts3[k];
					itemResult2["RESULT1_ID"] = tFtResult2.RESULT1_ID;
					itemResult2["RESULT2_ID"] = tFtResult2.RESULT2_ID;
					itemResult2["INDEX"] = tFtResult2.TR_STATE;
					itemResult2["RESULT2_NAME"] = tFtResult2.RESULT2_NAME;
					itemResult2["START_TIME"] = tFtResult2.START_TIME;
					itemResult2["STOP_TIME"] = tFtResult2.STOP_TIME;
					itemResult2["RESULT"] = ((tFtResult2.RESULT == 0) ? "Pass" : "Fail");
					result2Table.Rows.Add(itemResult2);
					List<TFtResult3> tfts4 = (from x in (from x in RecordDataManager.GetTableValue<TFtResult3>()
					where x.RESULT2_ID.Equals(tFtResult2.RESULT2_ID)
					select x)
					orderby x.TR_STATE
					select x).ToList<TFtResult3>();
					for (int j = 0; j < tfts4.Count; j++)
					{
						DataRow itemResult3 = result3Table.NewRow();
						TFtResult3 tFtResult3 = tfts4[j];
						itemResult3["RESULT1_ID"] = tFtResult3.RESULT1_ID;
						itemResult3["RESULT2_ID"] = tFtResult3.RESULT2_ID;
						itemResult3["RESULT3_ID"] = tFtResult3.RESULT3_ID;
						itemResult3["INDEX"] = tFtResult3.TR_STATE;
						itemResult3["RESULT3_NAME"] = tFtResult3.RESULT3_NAME;
						itemResult3["RESULT"] = ((tFtResult3.RESULT == 0) ? "Pass" : "Fail");
						// The value column is filled from the record's SERIAL_NUMBER field.
						itemResult3["RESULT3_Value"] = tFtResult3.SERIAL_NUMBER;
						itemResult3["RESULT_DESC"] = tFtResult3.RESULT_DESC;
						result3Table.Rows.Add(itemResult3);
						// If several matching rows exist, the last one visited sets the value; if
						// none exists, it stays empty.
						if (tFtResult3.RESULT3_NAME.Equals("ACTIVE_CODE"))
						{
							ACTIVE_CODE = tFtResult3.RESULT_DESC;
						}
						else if (tFtResult3.RESULT3_NAME.Equals("Read from UUT"))
						{
							MAC = tFtResult3.RESULT_DESC;
						}
					}
				}
				// Added after all children are scanned, so MAC and ACTIVE_CODE hold their final
				// values.
				DataRow itemSummary = table.NewRow();
				itemSummary["TPS_NAME"] = tFtResult.TPS_NAME;
				itemSummary["USER_NAME"] = Singleton<DataCenterContext>.Instance.UserName;
				itemSummary["SERIAL_NUMBER"] = tFtResult.SERIAL_NUMBER;
				itemSummary["RESULT"] = ((tFtResult.RESULT == 0) ? "Pass" : "Fail");
				itemSummary["START_TIME"] = tFtResult.START_TIME;
				itemSummary["STOP_TIME"] = tFtResult.STOP_TIME;
				itemSummary["MAC"] = MAC;
				itemSummary["ACTIVE_CODE"] = ACTIVE_CODE;
				table.Rows.Add(itemSummary);
			}
			// Tables are added in this order: Summary, Result1, Result2, Result3.
			myData.Tables.Add(table);
			myData.Tables.Add(result1Table);
			myData.Tables.Add(result2Table);
			myData.Tables.Add(result3Table);
			NPOIHelper.DataSetToExcel(myData, FileName);
		}
	}
}
