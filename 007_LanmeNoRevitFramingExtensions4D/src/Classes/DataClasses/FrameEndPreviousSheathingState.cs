/*
 * Stores how sheathing sat at a wall end, so the distance from the wall end to the sheet end can
 * be rebuilt later.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
	public class FrameEndPreviousSheathingState
	{
		public double? SheathingOffset;
		public double? ConnectedCoreWidth;
		public double? Offset;
		public bool IsSheathingOffsetMeasurableFormConnectedCoreOtherSide = true;
		public double DistanceFromWallEndToSideOfCore;

		public FrameEndPreviousSheathingState() { }
		public FrameEndPreviousSheathingState(double sheathingOffset, double connectedCoreWidth, double offset, double distanceFromWallEndToSideOfCore, 
			bool isSheathingOffsetMeasurableFormConnectedCoreOtherSide)
		{
			SheathingOffset = sheathingOffset;
			ConnectedCoreWidth = connectedCoreWidth;
			Offset = offset;
			DistanceFromWallEndToSideOfCore = distanceFromWallEndToSideOfCore;
			IsSheathingOffsetMeasurableFormConnectedCoreOtherSide = isSheathingOffsetMeasurableFormConnectedCoreOtherSide;
		}

        /// <summary>
        /// Adds Offset, the distance to the core side and the connected core width, then adds
        /// SheathingOffset. With the flag false that sum cancels and SheathingOffset alone is
        /// returned, so 10, 20, 100 and 15 give 145 or 15. An unset nullable value throws.
        /// </summary>
        public double GetDistanceFromWallEndToSheetEnd()
        {
            double distanceFromWallEndToSheetEnd = Offset.Value + DistanceFromWallEndToSideOfCore + ConnectedCoreWidth.Value;
            double rightHandVal = SheathingOffset.Value;
            if(!IsSheathingOffsetMeasurableFormConnectedCoreOtherSide)
            {
                rightHandVal = rightHandVal - distanceFromWallEndToSheetEnd;
            }
            return distanceFromWallEndToSheetEnd + rightHandVal;
        }
	}
}
