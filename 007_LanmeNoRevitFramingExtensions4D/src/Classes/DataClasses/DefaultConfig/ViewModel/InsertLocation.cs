/*
 * Faces and edges of a framing member where an item can be inserted, with Description captions on
 * most of them.
 */
using System.ComponentModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum InsertLocation
    {
        [Description("Top Face")]
        Top = 0,
        [Description("Bottom Face")]
        Bottom = 1,
        [Description("Top Face Rear Edge")]
        TopAndRearEdge = 2,
        [Description("Bottom Face Rear Edge")]
        BottomAndRearEdge = 3,
        [Description("None")]
        None = 4,
        /// <summary>
        /// ClosedFace, OpenFace and the two flange faces have no Description; the flange members
        /// take the implicit values 9 and 10 after TopAndFrontEdge = 8.
        /// </summary>
        ClosedFace = 5,
        OpenFace = 6,
        [Description("Bottom Face Front Edge")]
        BottomAndFrontEdge = 7,
        [Description("Top Face Front Edge")]
        TopAndFrontEdge = 8,
        ExternalFlangeFace,
        InternalFlangeFace,
        IfOpenFacePointsToClosedFace,
    }
}
