/*
 * Defines Group, a plain pair of a Name and an mlCode string.
 */
#define DESKTOP


using System.Windows.Forms;

using Ac.Mui;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class Group
    {
        public string Name;
        public string mlCode;
    }
}
