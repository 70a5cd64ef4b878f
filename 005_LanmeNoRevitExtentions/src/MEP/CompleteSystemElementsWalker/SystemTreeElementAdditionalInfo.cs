namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Sprinkler-system data collected for a system tree element: the role of its pipe or fitting
    /// and, for a range, how it is joined, how many sprinklers it serves and its number.
    /// </summary>
    public class SystemTreeElementAdditionalInfo
    {
        public PipeAssignedType PipeAssignedType = PipeAssignedType.Unknown;
        public FittingType FittingType = FittingType.Unknown;
        public RangeConnectionType RangeConnectionType = RangeConnectionType.Unknown;
        public int RangeSprinklerCount;
        public int RangeNumber;
        public bool RNCounted;
    }
}
