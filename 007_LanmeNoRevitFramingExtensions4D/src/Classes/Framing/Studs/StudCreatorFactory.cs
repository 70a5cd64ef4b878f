/*
 * Builds the stud-placing component by passing the framing manager and frame regions straight
 * through.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudCreatorFactory
    {
        public static IStudsCreator Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            // Every call returns a new StudsCreatorCustom, whatever the inputs.
            return new StudsCreatorCustom(frameManager, frameBoxes);
        }
    }
}
