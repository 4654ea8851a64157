/*
 * Builds message keys by appending a fixed suffix to the given ID, so each ID gets its own
 * distinct keys for output, system, clear and window messages.
 */
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.PluginModels
{
    public static class MessengerKeyWord
    {
        /// <summary>
        /// A null magnetID yields just the suffix, because string concatenation treats null as
        /// empty.
        /// </summary>
        public static string Output2RunKeyWord(string magnetID)
        {
            return magnetID + "_Output2Run";
        }

        public static string Output2SystemKeyWord(string magnetID)
        {
            return magnetID + "_Output2System";
        }

        public static string OutputWindowClearKeyWord(string magnetID)
        {
            return magnetID + "_OutputWindowClear";
        }

        public static string Output2WindowKeyWord(string magnetID)
        {
            return magnetID + "_Output2Output2Window";
        }
    }
}
