/*
 * Carries one flag recording whether a group is locked; VGridSchema serializes it into the
 * ExtendInfo field.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas
{
    public class LockedGroupExtendInfo
    {
        private bool _groupLocked;

        public bool GroupLocked { get => _groupLocked; set => _groupLocked = value; }

        public LockedGroupExtendInfo() { }

        public LockedGroupExtendInfo(bool lockGroup)
        {
            _groupLocked = lockGroup;
        }
    }
}
