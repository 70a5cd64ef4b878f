namespace LanmeNo.Revit.Extentions.MEP.SystemElementsWalker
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
