/*
 * Moves the first and last dimple commands of a CNC element by per-element offsets read from
 * 'Start Dimple Offset' and 'End Dimple Offset'. The start offset is subtracted from the first
 * matching distance and the end offset is added to the last. A shifted dimple that would fall
 * outside the member is removed instead. Exceptions are swallowed, leaving the list as far as it
 * got.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using System.Linq;

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickAdditionalStartEndDimpleOffset
    {
		private readonly string _dimpleCode;

		public HowickAdditionalStartEndDimpleOffset(string dimpleCode)
		{
			_dimpleCode = dimpleCode;
		}

		public void Offset(CNCElement cncElement)
		{
			try
			{
				var additionalDimpleStartOffset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(cncElement?.InstanceElement, "Start Dimple Offset");
                var additionalDimpleEndOffset = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(cncElement?.InstanceElement, "End Dimple Offset");
				// When both offsets are zero the commands are left untouched.
				if (!DoubleUtilities.IsZero(additionalDimpleStartOffset) || !DoubleUtilities.IsZero(additionalDimpleEndOffset))
				{
					var startDimple = cncElement?.RawCommandsAndDistances?.FirstOrDefault(c => c.Item2 == _dimpleCode);
					var endDimpleCommand = cncElement?.RawCommandsAndDistances?.LastOrDefault(c=> c.Item2 == _dimpleCode);
					// When only one dimple exists, first and last are the same tuple. A non-zero
					// start offset replaces or removes it, so the end call finds no equal tuple by
					// value and changes nothing.
					OffsetDimple(cncElement, startDimple, -additionalDimpleStartOffset);
					OffsetDimple(cncElement, endDimpleCommand, additionalDimpleEndOffset);
				}
			}
			catch
			{
				/* ignored */
			}
		}

		private static void OffsetDimple(CNCElement cncElement, System.Tuple<double, string> dimple, double dimpleOffset)
		{
			if (dimple != null)
			{
				var dimpleIndex = cncElement.RawCommandsAndDistances.IndexOf(dimple);
				if (dimpleIndex != -1)
				{
					var newDistance = dimple.Item1 + dimpleOffset;
					// Valid means not below 0 and below the member length. For a 10 ft member, a
					// dimple at 0.5 with a start offset of 1 moves to -0.5 and is removed.
					if (IsValidDistance(newDistance, cncElement.memberLenght))
					{
						cncElement.RawCommandsAndDistances[dimpleIndex] = new System.Tuple<double, string>(newDistance, dimple.Item2);
					}
					else
					{
						cncElement.RawCommandsAndDistances.RemoveAt(dimpleIndex);
					}
				}
			}
		}
		private static bool IsValidDistance(double newDistance, double cncElementMemberLenght)
		{
			if (!DoubleUtilities.IsLessAndNotEqual(newDistance, 0) && DoubleUtilities.IsLessAndNotEqual(newDistance, cncElementMemberLenght))
			{
				return true;
			}
			return false;
		}
	}
}
