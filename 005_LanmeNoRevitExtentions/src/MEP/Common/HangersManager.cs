using Autodesk.Revit.DB;
using LanmeNo.MepUtils;

namespace LanmeNo.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// The names of the parameters a hanger family offers to the insert rules.
    /// </summary>
    public class HangersManager
    {
        /// <summary>An angle parameter: the family is already turned by it.</summary>
        public const string FamilyRotated_ParameterName = "Family Rotated";

        /// <summary>A yes/no parameter: the family wants its work plane flipped.</summary>
        public const string FlipWorkPlaneParameterName = "Flip Work Plane";

        /// <summary>The slope of the deck the hanger hangs from.</summary>
        public const string DeckSlope_ParameterName = "Deck Slope";

        /// <summary>An angle parameter: the hanger's connection is turned by it.</summary>
        public const string ConnectionRotated_ParameterName = "Connection Rotated";

        /// <summary>The insert rule parameter holding how the hanger connects ("V" vertically, else horizontally).</summary>
        public const string ConnectionType_RuleParameterName = "ConnectionType";

        /// <summary>
        /// The profile shape of a duct, pipe or cable tray (its connectors' shape; Invalid when they differ).
        /// A family instance answers by its connectors, or with fromType by its family type's.
        /// </summary>
        public static ConnectorProfileType GetShape(Element host, bool fromType)
        {
            if (host is MEPCurve mepCurve)
                return ConnectorUtils.GetShape(mepCurve);
            if (host is FamilyInstance fi)
                return fromType ? ConnectorUtils.GetShape(fi.Symbol) : ConnectorUtils.GetShape(fi);
            return ConnectorProfileType.Invalid;
        }
    }
}
