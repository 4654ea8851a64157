/*
 * Sends output for one station, identified by the MagnetID given at construction, through the
 * shared MessengerHelper singleton, and shows message dialogs on the WPF UI thread. The localized
 * Run and System window captions are read once in the constructor, and the string overloads tag
 * their messages with them. String overloads of OutputToRun build a Run-captioned model for the
 * model overload. String overloads of OutputToSystem build a System-captioned model and send it
 * through OutputToWindow. Dialog methods wrap MessageLightDialog in a synchronous
 * Dispatcher.Invoke, so the calling thread waits until the dialog call returns.
 */
using System;
using System.Windows;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    public class PlatUIFunctions
    {
        /// <summary>
        /// Both captions are set only in the constructor, so later resource changes do not reach an
        /// existing instance.
        /// </summary>
        public string SystemText { get; private set; } = string.Empty;
        public string RunText { get; private set; } = string.Empty;

        public PlatUIFunctions(string magnetId)
        {
            this.MagnetID = magnetId;
            this.SystemText = Torrolor.LANVATRA.Frame.Utility.ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.System");
            this.RunText = Torrolor.LANVATRA.Frame.Utility.ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.Run");
        }
        /// <summary>
        /// Only code in this assembly can change the id after construction; the output methods read
        /// it on each call.
        /// </summary>
        public string MagnetID { get; internal set; }

        /// <summary>
        /// 输出参数
        /// </summary>
        /// <param name="atsOutputModel"></param>
        public void OutputToWindow(AtsOutputModel atsOutputModel)
        {
            // Passes the caller's model through unchanged, tagged only with this instance's
            // MagnetID.
            Singleton<Torrolor.LANVATRA.Frame.BusinessLogic.MessengerHelper>.Instance.OutputToWindow(MagnetID, atsOutputModel);
        }
        /// <summary>
        /// 输出参数
        /// </summary>
        /// <param name="atsOutputModel"></param>
        public void OutputToSystem(AtsOutputModel atsOutputModel)
        {
            // Unlike the string overloads of OutputToSystem, this calls
            // MessengerHelper.OutputToSystem directly with the caller's model.
            Singleton<Torrolor.LANVATRA.Frame.BusinessLogic.MessengerHelper>.Instance.OutputToSystem(MagnetID, atsOutputModel);
        }
        /// <summary>
        /// 输出参数
        /// </summary>
        /// <param name="atsOutputModel"></param>
        public void OutputToRun(AtsOutputModel atsOutputModel)
        {
            Singleton<Torrolor.LANVATRA.Frame.BusinessLogic.MessengerHelper>.Instance.OutputToRun(MagnetID, atsOutputModel);
        }
        /// <summary>
        /// 清空输出
        /// </summary>
        public void Clear()
        {
            // Sends an empty model with no WindowsName, whereas the overload below fills
            // WindowsName.
            Singleton<Torrolor.LANVATRA.Frame.BusinessLogic.MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel());
        }
        /// <summary>
        /// 清空指定窗体输出
        /// </summary>
        /// <param name="windowsName"></param>
        public void Clear(string windowsName)
        {
            Singleton<Torrolor.LANVATRA.Frame.BusinessLogic.MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel() { WindowsName = windowsName });
        }
        /// <summary>
        /// 软件运行
        /// </summary>
        /// <param name="msg"></param>
        public void OutputToRun(string msg)
        {
            // Leaves OutputColor at the default of a new AtsOutputModel.
            OutputToRun(new AtsOutputModel() { WindowsName = RunText, Message = msg });
        }

        /// <summary>
        /// 软件系统
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="outputColorType"></param>
        public void OutputToSystem(string msg, OutputColorType outputColorType)
        {
            // Routed through OutputToWindow with the System caption as WindowsName, not through
            // MessengerHelper.OutputToSystem.
            OutputToWindow(new AtsOutputModel() { WindowsName = SystemText, Message = msg, OutputColor = outputColorType });
        }

        /// <summary>
        /// 软件运行
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="outputColorType"></param>
        public void OutputToRun(string msg, OutputColorType outputColorType)
        {
            // Same as the single-argument form, but with an explicit color.
            OutputToRun(new AtsOutputModel() { WindowsName = RunText, Message = msg, OutputColor = outputColorType });
        }
        /// <summary>
        /// 软件系统
        /// </summary>
        /// <param name="msg"></param>
        public void OutputToSystem(string msg)
        {
            // Takes the same route as the colored overload and leaves OutputColor at its default.
            OutputToWindow(new AtsOutputModel() { WindowsName = SystemText, Message = msg });
        }

        #region 消息提示
        /// <summary>
        /// 消息信息
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="topMost"></param>
        /// <param name="owner"></param>
        public void ShowTip(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            // Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until
            // ShowTip returns, so this can be called from non-UI threads.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Torrolor.LANVATRA.Frame.UserControls.MessageLightDialog.ShowTip(text, caption, buttons, topMost, owner);
            }));
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="topMost"></param>
        public void ShowError(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false)
        {
            // This method has no owner parameter, so null is always passed as the owner.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Torrolor.LANVATRA.Frame.UserControls.MessageLightDialog.ShowError(text, caption, buttons, topMost, null);
            }));
        }

        /// <summary>
        /// 询问信息
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="topMost"></param>
        /// <returns></returns>
        public MessageBoxResult ShowConfirm(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.YesNo,
            bool topMost = false, Window owner = null)
        {
            // The typed Invoke overload carries the dialog's MessageBoxResult back to the calling
            // thread.
            return System.Windows.Application.Current.Dispatcher.Invoke(new Func<MessageBoxResult>(() =>
            {
                return MessageLightDialog.ShowConfirm(text, caption, buttons, topMost, owner);
            }));
        }

        public void Show(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Torrolor.LANVATRA.Frame.UserControls.MessageLightDialog.ShowError(text, caption, buttons, topMost, owner);
            }));
        }
        #endregion 消息提示
    }
}
