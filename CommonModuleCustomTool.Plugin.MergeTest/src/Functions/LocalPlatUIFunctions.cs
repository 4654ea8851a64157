/*
 * Sends output and dialogs for one MagnetID context. Text goes through the shared MessengerHelper
 * with this id attached, and message boxes are shown with MessageLightDialog on the WPF
 * application dispatcher. The string overloads fill the window name from the localised System or
 * Run captions read at construction, so callers pass only the message and an optional colour.
 */
using System;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class LocalPlatUIFunctions
    {
        public LocalPlatUIFunctions(string magnetId)
        {
            this.MagnetID = magnetId;
            // The property initialisers set empty strings first, and these lookups overwrite them.
            this.SystemText = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.System");
            this.RunText = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.Run");
        }

        public string SystemText { get; private set; } = string.Empty;
        public string RunText { get; private set; } = string.Empty;

        public string MagnetID { get; internal set; }

        public void OutputToWindow(AtsOutputModel atsOutputModel)
        {
            Singleton<MessengerHelper>.Instance.OutputToWindow(MagnetID, atsOutputModel);
        }

        public void OutputToSystem(AtsOutputModel atsOutputModel)
        {
            Singleton<MessengerHelper>.Instance.OutputToSystem(MagnetID, atsOutputModel);
        }

        public void OutputToRun(AtsOutputModel atsOutputModel)
        {
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, atsOutputModel);
        }

        /// <summary>
        /// Passes a model with no window name, while Clear(windowsName) targets one named window.
        /// </summary>
        public void Clear()
        {
            Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel() );
        }

        public void Clear(string windowsName)
        {
            Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel { WindowsName = windowsName });
        }

        /// <summary>
        /// Tags the message with the Run caption as its window name.
        /// </summary>
        public void OutputToRun(string msg)
        {
            OutputToRun(new AtsOutputModel { WindowsName = RunText, Message = msg });
        }

        /// <summary>
        /// Routes through OutputToWindow with the System caption as window name, not through
        /// OutputToSystem(AtsOutputModel).
        /// </summary>
        public void OutputToSystem(string msg, Torrolor.LANVATRA.Frame.Models.OutputColorType outputColorType)
        {
            OutputToWindow(new AtsOutputModel { WindowsName = SystemText, Message = msg, OutputColor = outputColorType });
        }

        public void OutputToRun(string msg, Torrolor.LANVATRA.Frame.Models.OutputColorType outputColorType)
        {
            OutputToRun(new AtsOutputModel { WindowsName = RunText, Message = msg, OutputColor = outputColorType });
        }

        public void OutputToSystem(string msg)
        {
            OutputToWindow(new AtsOutputModel { WindowsName = SystemText, Message = msg });
        }

        /// <summary>
        /// Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until it
        /// returns, so worker threads can call this. On the UI thread it runs directly.
        /// </summary>
        public void ShowTip(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageLightDialog.ShowTip(text, caption, buttons, topMost, owner);
            }));
        }

        /// <summary>
        /// Dispatched the same way as ShowTip, but always without an owner window.
        /// </summary>
        public void ShowError(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageLightDialog.ShowError(text, caption, buttons, topMost, null);
            }));
        }

        /// <summary>
        /// Returns the button the user chose, carried back from the UI thread through the Func
        /// overload of Invoke.
        /// </summary>
        public MessageBoxResult ShowConfirm(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.YesNo, bool topMost = false, Window owner = null)
        {
            return Application.Current.Dispatcher.Invoke<MessageBoxResult>(new Func<MessageBoxResult>(() =>
            {
                return MessageLightDialog.ShowConfirm(text, caption, buttons, topMost, owner);
            }));
        }

        /// <summary>
        /// Dispatched the same way as ShowTip.
        /// </summary>
        public void Show(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageLightDialog.Show(text, caption, buttons, topMost, owner);
            }));
        }
    }
}
