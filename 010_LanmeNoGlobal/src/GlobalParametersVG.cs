namespace LanmeNo.Global
{
    /// <summary>
    /// Names of the family type parameters that mark and describe virtual (placement) grid
    /// families, and the values those parameters carry.
    /// </summary>
    public class GlobalParametersVG
    {
        /// <summary>
        /// Type parameter whose text tells what kind of grid subcomponent a family is.
        /// </summary>
        public const string VirtualGridSubComponentParameter = "VirtualGridSubComponent";
        public const string VirtualGridSubComponentParameterValue = "VirtualGrid";
        public const string VirtualGridSubComponentParameterValueSprinkler = "VirtualGridSprinkler";

        /// <summary>
        /// Type parameter classifying a grid as supply or return.
        /// </summary>
        public const string VirtualGridClassificationTypeParameter = "VirtualGridClassificationType";
        public const string VirtualGridSubComponentParameterValueSupply = "Supply";
        public const string VirtualGridSubComponentParameterValueReturn = "Return";

        /// <summary>
        /// Type parameters whose text names the instance parameter holding the throw (or the
        /// calculated throw) and the caption shown for it.
        /// </summary>
        public const string VirtualGridThrowParameter = "VirtualGridThrowParameter";
        public const string VirtualGridThrowParameterDisplayName = "VirtualGridThrowParameterDisplayName";
        public const string VirtualGridCalculatedThrowParameter = "VirtualGridCalculatedThrowParameter";
        public const string VirtualGridCalculatedThrowParameterDisplayName = "VirtualGridCalculatedThrowParameterDisplayName";

        /// <summary>
        /// Upper limit of grid points along each direction.
        /// </summary>
        public const int VirtualGridMaxXYCount = 100;
    }
}
