/*
 * The custom join of the trimmers on one side of an opening: its items name each trimmer's type,
 * count and position (where it starts and ends), and the flags say whether the opening's sill and
 * header are extended over the trimmers, which studs an extension adds, and whether a trimmer to
 * a top support header joins the top plate when its end points meet.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class CustomTrimmerConnection : CustomConnectionBase
    {
        public bool ExtendSillAndHeaderIfAvailable { get; set; }

        public bool ExtendHeader { get; set; } = true;

        public bool ExtendSill { get; set; } = true;

        public bool InsertSupportStudIfExtended { get; set; }

        public bool InsertAdditionalStudIfExtended { get; set; }

        public bool ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints { get; set; }

        /// <summary>
        /// Some item that places trimmers stands in the given position.
        /// </summary>
        public bool ContainsTrimmerPosition(TrimmerType trimmerType)
        {
            return Definition?.Items?.Any(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.TrimmerData?.TrimmerType == trimmerType) == true;
        }

        /// <summary>
        /// Every item that places trimmers stands in the given position, and there is at least one.
        /// </summary>
        public bool ContainsOnlyTrimmerPosition(TrimmerType trimmerType)
        {
            var placing = Definition?.Items?.Where(x => x?.JoinItemDefinition?.Count > 0).ToList();
            return placing?.Count > 0 && placing.All(x => x.JoinItemDefinition.TrimmerData?.TrimmerType == trimmerType);
        }
    }
}
