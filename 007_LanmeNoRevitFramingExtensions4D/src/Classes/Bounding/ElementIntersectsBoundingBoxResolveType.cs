/*
 * Choices for resolving an element that intersects a bounding box, such as deleting, moving,
 * leaving in place or deleting itself; captions are localized by key.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum ElementIntersectsBoundingBoxResolveType
    {
        [Localized("buttonDelete", "Delete")] Delete,
        [Localized("globalCaptionMove", "Move")]
        Move,
        [Localized("globalCaptionMove", "Move")]
        None,
        [Localized("labelLeaveInPlace", "Leave in Place")]
        NoneForReal,
        [Localized("globalCaptionDeleteSelf", "Delete Self")]
        DeleteSelf,
        [Localized("globalCaptionMoveConnection", "Move")]
        MoveConnection,
        /// <summary>
        /// Invalid, ErrorMoveThis and Ignore are the members without a caption attribute.
        /// </summary>
        Invalid,
        /// <summary>The intersection can't be resolved by moving: the element is reported, not inserted.</summary>
        ErrorMoveThis,
        /// <summary>The intersection is left as it is.</summary>
        Ignore,
        /// <summary>Intersections are measured as intersection over union; opening side cripple zones then lengthen in the special case.</summary>
        IntersectionOverUnion
    }
}
