/*
 * Holds the state of one field in a common input window: its key, control type, entered value,
 * selectable items, flags, regex, description and visibility settings. The bindable properties
 * store and read their values through the base class's GetValue and SetValue, each keyed by a
 * lambda that names the property. Key, ControlType, SetName, SetIndex, GroupKey and NotNull are
 * plain auto-properties that do not go through those helpers. Setting Value or IsEnable also
 * raises an event that carries the field's identifying keys, so one listener can watch many
 * results and tell which one changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace Torrolor.LANVATRA.Frame.PluginModels
{
    /// <summary>
    /// CommonInputResult类
    /// </summary>
    public class CommonInputResult : VELNEVIOViewModelBase
    {
        #region 字段和属性

        /// <summary>
        /// 键
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// ControlType
        /// </summary>
        public CommonInputWindowControlType ControlType { get; set; }

        /// <summary>
        /// 值属性
        /// </summary>
        public string Value
        {
            get { return GetValue(() => Value); }
            // SetValue runs before the event, so a ValueChanged handler that reads Value already
            // sees the new text. The event is raised on every assignment, even one that repeats
            // the current value, and it pairs Key with the new value.
            set
            {
                SetValue(() => Value, value);

                // 触发事件
                ValueChanged?.Invoke(this, new GenericEventArgs<Tuple<string, string>>(new Tuple<string, string>(Key, value)));
            }
        }

        /// <summary>
        /// 结果
        /// </summary>
        public Nullable<bool> Result
        {
            // Being nullable, the result can be left as null as well as true or false.
            get { return GetValue(() => Result); }
            set { SetValue(() => Result, value); }
        }

        /// <summary>
        /// Combobox值
        /// </summary>
        public ObservableCollection<string> Items
        {
            get
            {
                return GetValue(() => Items);
            }
            set
            {
                SetValue(() => Items, value);
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnable
        {
            get { return GetValue(() => IsEnable); }
            // As with Value, the state is stored first and the event is raised on every
            // assignment. The tuple is ordered GroupKey, Key, new state, so a listener can tell
            // which group and which field was toggled.
            set
            {
                SetValue(() => IsEnable, value);

                // 触发事件
                IsEnableChanged?.Invoke(this, new GenericEventArgs<Tuple<string, string, bool>>(new Tuple<string, string, bool>(GroupKey, Key, value)));
            }
        }

        /// <summary>
        /// SetName
        /// </summary>
        public string SetName { get; set; } = "Default";

        /// <summary>
        /// SetIndex
        /// </summary>
        public string SetIndex { get; set; } = "0";

        /// <summary>
        /// 是否选择属性
        /// </summary>
        public bool IsChecked
        {
            get { return GetValue(() => IsChecked); }
            set { SetValue(() => IsChecked, value); }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly
        {
            get { return GetValue(() => IsReadOnly); }
            set { SetValue(() => IsReadOnly, value); }
        }

        /// <summary>
        /// 正则表达式
        /// </summary>
        public string RegexStr
        {
            get { return GetValue(() => RegexStr); }
            set { SetValue(() => RegexStr, value); }
        }

        /// <summary>
        /// Combobox组
        /// </summary>
        public string GroupKey { get; set; } = "Default";

        /// <summary>
        /// Model描述
        /// </summary>
        public string Description
        {
            get { return GetValue(() => Description); }
            set { SetValue(() => Description, value); }
        }

        /// <summary>
        /// ColumnVisibility
        /// </summary>
        public Visibility ColumnVisibility
        {
            get { return GetValue(() => ColumnVisibility); }
            set { SetValue(() => ColumnVisibility, value); }
        }

        /// <summary>
        /// EnableCheckBoxVisibility
        /// </summary>
        public Visibility EnableCheckBoxVisibility
        {
            get { return GetValue(() => EnableCheckBoxVisibility); }
            set { SetValue(() => EnableCheckBoxVisibility, value); }
        }

        /// <summary>
        /// 是否为必须输入项
        /// </summary>
        public bool NotNull { get; set; }

        #endregion 字段和属性

        #region 事件

        /// <summary>
        /// Combobox值变更事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, string>>> ValueChanged;

        /// <summary>
        /// CheckBoxEnable事件
        /// </summary>
        public event EventHandler<GenericEventArgs<Tuple<string, string, bool>>> IsEnableChanged;

        #endregion 事件
    }
}
