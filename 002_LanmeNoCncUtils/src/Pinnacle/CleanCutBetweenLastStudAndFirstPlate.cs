/*
 * Holds the last member that was checked for a clean cut, so that a later file's first member can
 * be compared with the previous file's last member.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace LanmeNo.CncUtils.Pinnacle
{
    public class CleanCutBetweenLastStudAndFirstPlate
    {
        private CNCElement _cncElement;
        public void TrackLastCncElement(CNCElement cncElement)
        {
            _cncElement = cncElement;
        }

        public bool HasLastElement()
        {
            return _cncElement != null;
        }

        public CNCElement GetLastElement()
        {
            return _cncElement;
        }
    }
}
