/*
 * A vertical custom element updater that places the members of a stud block. It keeps the stud
 * updater it was built from and exposes the frame manager to its subclasses as Manager.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudCustomUpdater : VerticalCustomElementUpdaterBase
    {
        protected readonly StudsUpdaterCustom _updater;

        public StudCustomUpdater(StudsUpdaterCustom updater, WallFramingManager frameManager, CustomConnectionBase block)
            : base(frameManager, block)
        {
            _updater = updater;
        }

        public WallFramingManager Manager => _frameManager;
    }
}
