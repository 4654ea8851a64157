/*
 * Enumerations for the sync role and a visual control kind.
 */
using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public enum SyncType
    {
        Client,
        Server
    }
    public enum ControlType
    {
        Label,
        Image,
        Line
    }

}
