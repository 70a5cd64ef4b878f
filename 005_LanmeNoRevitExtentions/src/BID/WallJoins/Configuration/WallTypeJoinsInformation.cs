namespace LanmeNo.Revit.Extentions.BID.WallJoins.Configuration
{
    /// <summary>One wall type's wall joins settings in WallTypesXmlInformation.</summary>
    public class WallTypeJoinsInformation
    {
        public string TypeName;
        public double GapDistanceInFeet;
        public bool UnjoinAllowed = true;
    }
}
