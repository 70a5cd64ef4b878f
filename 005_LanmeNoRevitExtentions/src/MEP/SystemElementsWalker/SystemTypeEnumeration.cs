/*
 * Groups two enumerations: connector flow direction (in, out or none) and system kind (ducts,
 * pipes or other).
 */
namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public class SystemTypeEnumeration
    {
        public enum ConnectorFlowDirection
        {
            IN,
            OUT,
            NONE
        }

        public enum SystemType
        {
            Ducts,
            Pipes,
            Other
        }
    }
}
