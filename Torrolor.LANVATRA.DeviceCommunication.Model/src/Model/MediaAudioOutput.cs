/*
 * A plain data holder pairing an audio output type with its gain.
 */
using System;

namespace Torrolor.LANVATRA.DeviceCommunication.Model.Model
{
    public class MediaAudioOutput
    {
        public int Type { get; set; }
        public int Gain { get; set; }
    }
}
