/*
 * What kind of trimmer the members of a join item beside an opening are.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class JoinItemTrimmerData
    {
        public TrimmerType TrimmerType { get; set; }
    }
}
