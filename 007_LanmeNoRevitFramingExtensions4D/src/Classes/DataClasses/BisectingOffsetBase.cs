/*
 * Computes an extra offset from a slope angle using two optional corrections, each switched on by
 * its own flag. One correction scales OffsetFirst by the tangent of the slope. The other adds half
 * of OffsetSecond scaled by the cosine, with the sign chosen by the caller.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class BisectingOffsetBase 
{
      #region Constructor
      public BisectingOffsetBase()
      {
      }
      #endregion

      #region Properties

      public bool RecalculateOffsetByConnectionAngle
      {
            get;
            set;
      }

      public bool RecalculateOffsetByBisectionAngle
      {
            get;
            set;
      }
      public double OffsetFirst
      {
            get;
            set;
      }
      public double OffsetSecond
      {
            get;
            set;
      }

      #endregion

      #region Implementation

      /// <summary>
      /// slope is in radians. Both corrections are skipped when slope is a multiple of π (0, π, …),
      /// and the result is then 0.
      /// </summary>
      public double GetOffset(double slope, bool isSecondOffsetMinus= true)
      {
            var offsetPlus = 0.0;
            if (RecalculateOffsetByConnectionAngle && !(slope % Math.PI).IsDoublesEqual(0))
            {
                  // Example: with slope π/4 and OffsetFirst 1, |tan| is 1, so 1 is added.
                  offsetPlus += OffsetFirst*Math.Abs(Math.Tan(slope));
            }
            if (isSecondOffsetMinus)
            {
                  if (RecalculateOffsetByBisectionAngle && !(slope % Math.PI).IsDoublesEqual(0))
                  {
                        // This term is never positive, so subtracting it adds to the offset. With
                        // OffsetSecond 2 and slope π/4, the term is 1·0.7071 − 1 = −0.2929, and
                        // the offset grows to 1.2929.
                        offsetPlus -= (OffsetSecond/2)*Math.Abs(Math.Cos(slope)) - (OffsetSecond/2);
                  }
            }
            else
            {
                  if (RecalculateOffsetByBisectionAngle && !(slope % Math.PI).IsDoublesEqual(0))
                  {
                        // When isSecondOffsetMinus is false, the same never-positive term is
                        // added, so the offset shrinks. In the π/4 example it would be 0.7071.
                        offsetPlus += (OffsetSecond / 2) * Math.Abs(Math.Cos(slope)) - (OffsetSecond / 2);
                  }
            }
            return offsetPlus;
      }

      #endregion
}
