/*
 * Colors passed with each text line to the message output callbacks.
 */
namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public enum ColorType
    {
        Black = 0,
        Blue = 1,
        Red = 2,
        Green = 3,
        Gray = 4
    }
}
