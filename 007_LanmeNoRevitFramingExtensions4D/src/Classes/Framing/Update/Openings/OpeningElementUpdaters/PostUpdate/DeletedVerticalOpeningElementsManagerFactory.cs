/*
 * Chooses the deleted-element manager by opening kind: a single FrameOpening gets the base
 * manager, a JoinedFrameOpening gets the joined variant, and both come back through the shared
 * interface.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;

public class DeletedVerticalOpeningElementsManagerFactory
{
    public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, FrameOpening fOpening)
    {
        return new DeletedVerticalOpeningElementsManager(frameManager, fOpening);
    }
    
    public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, JoinedFrameOpening jOpening)
    {
        return new DeletedVerticalJoinedOpeningElementsManager(frameManager, jOpening);
    }
}
