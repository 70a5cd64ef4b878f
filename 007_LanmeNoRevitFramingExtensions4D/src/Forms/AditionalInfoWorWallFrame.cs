namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// What the wall framing check found out about a wall: whether its core is framed and whether its type
    /// is linked to a framing configuration. Kept on the grid row to colour it.
    /// </summary>
    public class AditionalInfoWorWallFrame
    {
        public AditionalInfoWorWallFrame(bool isCoreFramed, bool isLinked)
        {
            IsCoreFramed = isCoreFramed;
            IsLinked = isLinked;
        }

        public bool IsCoreFramed { get; }

        public bool IsLinked { get; }
    }
}
