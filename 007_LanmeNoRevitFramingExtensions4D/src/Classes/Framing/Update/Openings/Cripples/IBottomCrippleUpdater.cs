/*
 * Creates or updates the bottom cripples of one opening (under its sill), all of them or one side
 * laid out by placement data along a sill line.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples
{
    public interface IBottomCrippleUpdater
    {
        void CreateUpdateBottomCrippleStuds(bool headerFrameExists);

        void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false);
    }
}
