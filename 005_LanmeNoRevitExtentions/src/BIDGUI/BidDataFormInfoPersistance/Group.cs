/*
 * Defines Group, a plain pair of a Name and an mlCode string.
 */
#define DESKTOP


using System.Windows.Forms;

using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataSerializations
{
    public class Group
    {
        public string Name;
        public string mlCode;
    }
}
