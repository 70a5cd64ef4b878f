/*
 * Hook run after a frame is read (TotalFrameUtils) and when the framing updater starts on a frame
 * (FramingUpdater.Init): the opening configurations the frame's openings carry take the frame's
 * stud block as the template of the joins they place like studs, their top and bottom cripple
 * blocks (MigrateTopBottomCripplesToCustomJoins.Migrate, whose frame overload nothing else calls).
 * Only missing blocks are made, so running it again on every update changes nothing.
 * GUESS: no file shows what the original did beyond its name and the two call sites; this is the
 * only frame-wide "opening configuration from the stud" step the code holds.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    public static class OpeningConfigAsStudHelper
    {
        public static void OnFrameDeserialized(TotalFrame frame)
        {
            if (frame?.FrameOpenings == null)
                return;
            MigrateTopBottomCripplesToCustomJoins.Migrate(frame);
        }
    }
}
