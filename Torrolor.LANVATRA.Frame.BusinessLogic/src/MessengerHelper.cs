/*
 * Routes AtsOutputModel messages to output views through the shared messenger, using a separate
 * token for each channel that is built from the given magnetId. Only listeners registered for that
 * channel's token receive them. The System and Run window names are loaded from resources once, in
 * the singleton's constructor. OutputToSystem and OutputToRun replace the model's WindowsName with
 * these names, while OutputToWindow and Clear send the model unchanged.
 */
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.BusinessLogic
{
    public class MessengerHelper : Singleton<MessengerHelper>
    {
        public string SystemText { get; private set; } = string.Empty;

        public string RunText { get; private set; } = string.Empty;

        public MessengerHelper()
        {
            SystemText = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.System");
            RunText = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.UserControls.CustomOutputControl.Run");
        }

        public void OutputToWindow(string magnetId, AtsOutputModel atsOutputModel)
        {
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(atsOutputModel, MessengerKeyWord.Output2WindowKeyWord(magnetId));
        }

        public void OutputToSystem(string magnetId, AtsOutputModel atsOutputModel)
        {
            // This overwrites any WindowsName the caller set, such as a hard-coded label, with the
            // resource text.
            atsOutputModel.WindowsName = SystemText;
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(atsOutputModel, MessengerKeyWord.Output2SystemKeyWord(magnetId));
        }

        public void OutputToRun(string magnetId, AtsOutputModel atsOutputModel)
        {
            atsOutputModel.WindowsName = RunText;
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(atsOutputModel, MessengerKeyWord.Output2RunKeyWord(magnetId));
        }

        public void Clear(string magnetId, AtsOutputModel atsOutputModel)
        {
            // The model travels with the clear request but is not modified here.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(atsOutputModel, MessengerKeyWord.OutputWindowClearKeyWord(magnetId));
        }

        public void ShowMainWindowTitleBar(bool show)
        {
            // This uses a fixed token rather than a channel token, so every listener for it
            // receives the flag.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(show, "ShowMainWindowTitleBar");
        }
    }
}
