/*
 * A WPF dialog that keeps its OK button disabled until a live laser distance reading lies within a
 * tolerance band around a target distance. The constructor stores the target and band, then
 * subscribes to the global laser reading event, and unsubscribes when the window closes. Each
 * reading becomes PresentDistance and goes through Check, which classifies the offset into
 * DistanceValue. When the pass state changes, Result is updated and the OK command is asked to
 * re-query whether it can run.
 */
using System.Windows;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.UserControls;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Dialog
{
    /// <summary>
    /// JudgeDistanceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class JudgeDistanceDialog : DialogLight
    {
        public static readonly DependencyProperty PresentDistanceProperty = DependencyProperty.Register("PresentDistance", typeof(double),
            typeof(JudgeDistanceDialog), new PropertyMetadata(0.0));

        /// <summary>
        /// Starts false, so OK stays disabled until a reading falls inside the band.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register("Result", typeof(bool),
            typeof(JudgeDistanceDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty TargetDistanceProperty = DependencyProperty.Register("TargetDistance", typeof(double),
            typeof(JudgeDistanceDialog), new PropertyMetadata(0.0));

        /// <summary>
        /// Starts at -1 (too small) until the first reading arrives.
        /// </summary>
        public static readonly DependencyProperty DistanceValueProperty = DependencyProperty.Register("DistanceValue", typeof(int),
            typeof(JudgeDistanceDialog), new PropertyMetadata(-1));

        public double PresentDistance
        {
            get { return (double)GetValue(PresentDistanceProperty); }
            set { SetValue(PresentDistanceProperty, value); }
        }

        public bool Result
        {
            get { return (bool)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public double TargetDistance
        {
            get { return (double)GetValue(TargetDistanceProperty); }
            set { SetValue(TargetDistanceProperty, value); }
        }

        /// <summary>
        /// -1 偏小，需要增加；0符合要求；1偏大，需要减小
        /// </summary>
        public int DistanceValue
        {
            get { return (int)GetValue(DistanceValueProperty); }
            set { SetValue(DistanceValueProperty, value); }
        }

        /// <summary>
        /// min and max are offsets from distance, not absolute distances: with distance 100, min -1
        /// and max 1, readings from 99 to 101 pass.
        /// </summary>
        public JudgeDistanceDialog(double distance, int min, int max)
        {
            InitializeComponent();
            DataContext = this;
            TargetDistance = distance;
            MinValue = min;
            MaxValue = max;
            // 激光测距读数到来时重新判定；窗口关闭后不再接收
            Global.Instance.LaserCorrectedValueChanged += Instance_LaserCorrectedValueChanged;
            // Unsubscribing on Closed keeps the global event from holding this window and updating
            // it after it is gone.
            Closed += (sender, e) => Global.Instance.LaserCorrectedValueChanged -= Instance_LaserCorrectedValueChanged;
        }

        public DelegateCommand OKCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Setting DialogResult closes the dialog with a true result.
                    DialogResult = true;
                }, () =>
                {
                    return Result;
                });
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    DialogResult = false;
                }, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Tolerance bounds on PresentDistance minus TargetDistance; the constructor always
        /// replaces these defaults.
        /// </summary>
        private int MinValue = -1, MaxValue = 1;

        /// <summary>
        /// Both bounds are inclusive: with target 100 and max 1, a reading of 101 gives offset 1,
        /// which is not greater than 1, so DistanceValue is 0 and Check returns true; 101.5 gives
        /// offset 1.5, so DistanceValue is 1 and Check returns false.
        /// </summary>
        public bool Check()
        {
            var dis = PresentDistance - TargetDistance;
            bool result = false;
            if (dis > MaxValue)
            {
                DistanceValue = 1;
            }
            else if (dis < MinValue)
            {
                DistanceValue = -1;
            }
            else
            {
                DistanceValue = 0;
            }

            if (DistanceValue == 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        private void Instance_LaserCorrectedValueChanged(object sender, double e)
        {
            PresentDistance = e;
            var result = Check();

            // Only a change between pass and fail touches Result and the OK command, so repeated
            // readings on the same side do nothing.
            if (Result != result)
            {
                Result = result;
                OKCommand.RaiseCanExecuteChanged();
            }

        }
    }
}
