/*
 * Event arguments that carry one boolean result, set at construction and read-only afterwards.
 */
using System;

namespace Torrolor.LANVATRA.Frame.Models
{
    public class BoolEventArgs:EventArgs
    {
        public bool Result { get; private set; }

        public BoolEventArgs(bool result)
        {
            Result = result;
        }
    }
}
