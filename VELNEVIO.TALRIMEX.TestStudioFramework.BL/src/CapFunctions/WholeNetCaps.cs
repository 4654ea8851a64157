/*
 * Maps the whole-network caps setting between numeric ids and display names, using a fixed
 * two-entry table. InitSource creates a CapabilityFunctionHelper for the given ip and then refills
 * the table. Until InitSource has been called the public list is empty, so every lookup reports no
 * match. Calling InitSource again clears the list before adding, so entries never pile up. When
 * nothing matches, lookups return -1 or string.Empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class WholeNetCaps
    {
        public List<CabModel> WholeNetCapsCapability = new List<CabModel>();

        private CapabilityFunctionHelper _functionHelper;

        private List<string> _wholeNetCapsCapabilities;

        public void InitSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            InitWholeNetCapsCapability();
        }

        private void InitWholeNetCapsCapability()
        {
            WholeNetCapsCapability.Clear();
            // Id 0 carries the off label and Id 1 the on label, so GetWholeNetCapsIdByName("开启")
            // returns 1 and GetWholeNetCapsNameById(5) returns string.Empty.
            WholeNetCapsCapability.Add(new CabModel { Id = 0, Name = "关闭" });
            WholeNetCapsCapability.Add(new CabModel { Id = 1, Name = "开启" });
        }

        public int GetWholeNetCapsIdByName(string name)
        {
            // The comparison is case-sensitive ordinal, and a null name never equals an entry, so
            // it yields -1.
            var capsModel = WholeNetCapsCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return capsModel == null ? -1 : capsModel.Id;
        }

        public string GetWholeNetCapsNameById(int id)
        {
            var capsModel = WholeNetCapsCapability.Where(x => x.Id == id).FirstOrDefault();
            return capsModel == null ? string.Empty : capsModel.Name;
        }

        public bool CheckWholeNetCapsById(int id)
        {
            foreach (var src in WholeNetCapsCapability)
            {
                if (src.Id == id)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckWholeNetCapsByName(string name)
        {
            foreach (var src in WholeNetCapsCapability)
            {
                // Each entry's name is fetched through a second lookup by id, so if an Id were
                // duplicated, the first entry with that Id decides the match.
                if (GetWholeNetCapsNameById(src.Id).Equals(name))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
