/*
 * Whether the last member a connection places is turned by 90 degrees: the top support header reads
 * it to measure its end extension across the member. Written from its caller (TopSupportHeaderManager).
 */
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public partial class CustomConnectionBase
    {
        /// <summary>The last item that places members (a count above zero) says Rotate90.</summary>
        public bool IsLastItemRotate90()
        {
            return Definition?.Items?.LastOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition?.Rotate90 == true;
        }
    }
}
