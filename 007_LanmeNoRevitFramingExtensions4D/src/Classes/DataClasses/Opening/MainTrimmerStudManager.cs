/*
 * The trimmers of an opening, or the outer left or right trimmers of a joined opening: a trimmer
 * manager that also names the position of its trimmers (where the first placing item of the left
 * join starts and ends).
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class MainTrimmerStudManager : SingleTrimmerStudManager
    {
        /// <summary>
        /// How many trimmer layers (managers) an opening's layered trimmer types hold: the main one
        /// and the further ones.
        /// </summary>
        public const int CountOfTrimmerManagers = 3;

        public MainTrimmerStudManager()
        {
        }

        public MainTrimmerStudManager(int count) : base(count)
        {
        }

        public TrimmerType TrimmersType =>
            CustomTrimmerType?.CustomTypeLeft?.Definition?.Items?
                .FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.TrimmerData?.TrimmerType ?? default;
    }
}
