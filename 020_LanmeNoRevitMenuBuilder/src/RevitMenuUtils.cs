/*
 * Declares an internal class RevitMenuUtils that has no members.
 */
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.MenuBuilder
{
    internal class RevitMenuUtils
    {
    }
}
