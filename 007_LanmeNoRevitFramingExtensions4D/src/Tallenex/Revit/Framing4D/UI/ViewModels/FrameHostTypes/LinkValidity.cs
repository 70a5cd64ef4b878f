/*
 * Link validity states Valid, NotValid and AlowedNotWalid, valued 0 to 2.
 */
namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public enum LinkValidity
    {
        Valid = 0,
        NotValid = 1,
        AlowedNotWalid = 2
    }
}
