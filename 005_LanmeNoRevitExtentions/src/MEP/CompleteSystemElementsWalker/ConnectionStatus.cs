namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// What a range pipe's end connector leads to, found while walking to the ends of a range.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>Nothing is connected.</summary>
        Empty,
        /// <summary>A fitting whose other side leads nowhere further.</summary>
        EndingFitting,
        /// <summary>A fitting with a single connector (a cap).</summary>
        ConnectedToClosingFitting,
        /// <summary>A fitting from which a distribution (non range) pipe goes on.</summary>
        ConnectedToFittingWithDistribution,
        /// <summary>A fitting from which only range pipes go on.</summary>
        ConnectedToFittingWithRange
    }
}
