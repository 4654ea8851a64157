/*
 * Bindable language choice with a name and a checked flag. Both properties store and read their
 * values through the base class's expression-keyed GetValue and SetValue.
 */
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 语言设置Model
    /// </summary>
    public class LanguageModel : VELNEVIOViewModelBase
    {
        /// <summary>
        /// 语言Name
        /// </summary>
        public string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }
        /// <summary>
        /// 语言是否选中标志
        /// </summary>
        public bool IsChecked
        {
            get { return GetValue(() => IsChecked); }
            set { SetValue(() => IsChecked, value); }
        }
    }
}
