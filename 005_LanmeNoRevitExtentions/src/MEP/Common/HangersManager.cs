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
    }
}
