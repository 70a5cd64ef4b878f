/*
 * The settings of diagonal braces in a wall frame (or of corner braces, IsCornerBrace): the member
 * type (base class), the side they are added to, the angles they may take, how far from the picked
 * corner they start, how they cut the members they cross, and whether they are built in place.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingInfo : CommonTypeInfoBase
    {
        public bool InsertBraces { get; set; } = true;

        public bool IsCornerBrace { get; set; }

        /// <summary>
        /// The braces run between frame supports (studs and plates) rather than into the corners.
        /// </summary>
        public bool IsFrameSupportBrace { get; set; }

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToExternalSide;

        public bool ExternalSide { get; set; } = true;

        public bool BuildInPlace { get; set; }

        public CornerBracePlacementType CornerBracePlacementType { get; set; }

        /// <summary>
        /// The slope of a corner brace, in radians.
        /// </summary>
        public double CornerBraceSlope { get; set; }

        /// <summary>
        /// How far the brace ends stand from the picked corner along the horizontal member.
        /// </summary>
        public double HorizontalOffset { get; set; }

        /// <summary>
        /// How far the brace ends stand from the picked corner along the vertical member.
        /// </summary>
        public double VerticalOffset { get; set; }

        /// <summary>
        /// How far from a picked point members are looked for.
        /// </summary>
        public double MaxSearchDistance { get; set; }

        /// <summary>
        /// The angles, in radians, a brace may take to the horizontal.
        /// </summary>
        public double MinimumAngle { get; set; }

        public double MaximumAngle { get; set; }

        public bool CutTopBottomPlates { get; set; }

        public BridgingCutType CutType { get; set; }

        public BridgingCutType CutTypeNogging { get; set; }

        /// <summary>
        /// The bracing settings a frame starts with.
        /// </summary>
        public static BracingInfo GetConfig()
        {
            return new BracingInfo
            {
                GroupName = "Brace",
                MinimumAngle = System.Math.PI / 6,
                MaximumAngle = System.Math.PI / 3,
            };
        }
    }
}
