/*
 * Writes a join item's build-in-place and link-to-wall choices onto a member placed for it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public partial class JoinItemBuildInPlaceSettings
    {
        public void SetTo(Element beam)
        {
            if (beam == null)
                return;

            BeamCreator.SetBuildInPlace(beam, BuildInPlace);
            if (beam is FamilyInstance fi)
            {
                BeamCreator.SetLinkToConnectedWall(fi, LinkToConnectedWall);
            }
        }
    }
}
