/*
 * Input for ISFC.GetLens; RelationSNList stays null unless the caller assigns it.
 */
using System.Collections.Generic;

namespace Torrolor.LANVATRA.ATS.Model
{
    public class SFCGetLensInput
    {
        public string SN { set; get; }

        public List<string> RelationSNList { set; get; }
    }
}
