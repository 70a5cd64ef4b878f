using LanmeNo.Utilities.AppDomainUtils;

// OrientationForm is a namespace: the parts name it in their usings and qualify types with it.
namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// Settings of the orientation calculation (shown in CalculateOrientationForm).
    /// </summary>
        public class CalculateOrientationConfig
        {
            private const string FileName = "CalculateOrientationConfig.xml";

            public enum CompasePointsKey
            {
                Point8,
                Point16
            }

            /// <summary>8 or 16 compass points.</summary>
            public CompasePointsKey Compass = CompasePointsKey.Point8;
            public string Prefix = "";
            public string Suffix = "";

            /// <summary>The value written: prefix, compass point, suffix; an invalid orientation is given back as it is.</summary>
            public string FormatValue(string orientation, double angleToNorth)
            {
                if (orientation == Orientation.INVALID.ToString())
                {
                    return orientation;
                }
                return (Prefix ?? "") + orientation + (Suffix ?? "");
            }

            /// <summary>The saved settings; defaults (8 points, no prefix or suffix) when none are saved.</summary>
            public static CalculateOrientationConfig GetConfiguration()
            {
                return ApplicationData.DeserializeXml(typeof(CalculateOrientationConfig), FileName) as CalculateOrientationConfig
                    ?? new CalculateOrientationConfig();
            }
        }
}
