/*
 * Holds the start and end slope angles computed for a member and writes them onto its family
 * instance as shared parameters; none of the fields are serialized.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class Angles
    {
        [XmlIgnore]
        public double StartAngle;

        [XmlIgnore]
        public double EndAngle;

        [XmlIgnore]
        public double StartAngleOnZPlane;

        [XmlIgnore]
        public double EndAngleOnZPlane;

        public Angles()
        {
        }

        /// <summary>
        /// The brace slope start angle is always written; the start angle on the Z plane is written
        /// only when the global state is floor/roof and wood element formulas are enabled in the
        /// frame's tool settings.
        /// </summary>
        public void SetStartAngle(Element beam, TotalFrame frame)
        {
            beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, StartAngle);

            if (GLOBAL_STATE.IsFloorRoof())
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                    beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane, StartAngleOnZPlane);
            }
        }

        /// <summary>
        /// Writes both end angles unconditionally; the frame argument is not read.
        /// </summary>
        public void SetEndAngle(Element beam, TotalFrame frame)
        {
            beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, EndAngle);

            beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE, EndAngleOnZPlane);
        }
    }
}
