/*
 * Walks chains of ModelCurves through the elements joined at their ends.
 * GetConnectedModelCurvesOnEnd lists the other curves at one end, and
 * GetConnectedModelCurveOnEndIfSingle keeps that neighbour only when it is the sole one.
 * CollectAllConnectedCurvesByEndInNotClosedContinuosLoop keeps stepping from the last curve found
 * until it reaches a dead end, a branch or a curve already visited.
 * FindMostDistantCurveAndAllConnectedInNotClosedContinuosLoop walks to the far curve in one
 * direction, then walks back from there to gather the whole chain.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ModelCurveExtensions
    {
        /// <summary>
        /// The end index is 0 or 1. The walk back starts from the far curve and uses the opposite
        /// index.
        /// </summary>
        public static List<ModelCurve> FindMostDistantCurveAndAllConnectedInNotClosedContinuosLoop(this ModelCurve mc,
            int end)
        {
            var findMostDistantCurveInNotClosedContinuosLoop =
                mc.FindMostDistantConnectedCurveInNotClosedContinuosLoop(end);

            findMostDistantCurveInNotClosedContinuosLoop ??= mc;

            return findMostDistantCurveInNotClosedContinuosLoop.CollectAllConnectedCurvesByEndInNotClosedContinuosLoop(
                end == 0 ? 1 : 0);
        }
        
        /// <summary>
        /// The collected list always starts with mc, so a curve with no single neighbour returns
        /// itself.
        /// </summary>
        public static ModelCurve? FindMostDistantConnectedCurveInNotClosedContinuosLoop(this ModelCurve mc, int end)
        {
            List<ModelCurve>? result = mc.CollectAllConnectedCurvesByEndInNotClosedContinuosLoop(end);
           
            if (result == null)
            {
                return default;
            }
            
            return result.LastOrDefault();
        }
        
        
        public static List<ModelCurve> CollectAllConnectedCurvesByEndInNotClosedContinuosLoop(this ModelCurve mc, int end)
        {
            List<ModelCurve> result = new List<ModelCurve>() { mc };

            while (true)
            {
                var connected = result.LastOrDefault()!.GetConnectedModelCurveOnEndIfSingle(end);
                // Neighbouring curves can be drawn in opposite directions, so the same end index
                // on the next curve may point back to the previous one. In that case the other end
                // of the last curve is used.
                if (connected != null && result.Count > 1 && connected.UniqueId == result[result.Count - 2].UniqueId)
                {
                    connected = result.LastOrDefault()!.GetConnectedModelCurveOnEndIfSingle(end == 0 ? 1 : 0);
                }
                
                // Stops at a dead end or a branch, where the single-neighbour lookup gives null,
                // or at a curve already collected, which ends a closed loop after one round.
                if (connected == null || result.Any(x => x.UniqueId == connected.UniqueId))
                {
                    break;
                }
                
                result.Add(connected);
            }
            
            return result;
        }

        public static ModelCurve? GetConnectedModelCurveOnEndIfSingle(this ModelCurve mc, int end)
        {
            ModelCurve? result = null;
            List<ModelCurve>? prev = mc.GetConnectedModelCurvesOnEnd(end);
            if (prev is { Count: 1 })
            {
                result = prev[0];
            }

            return result;
        }
        
        /// <summary>
        /// get_ElementsAtJoin includes the curve itself. That is why it is skipped by UniqueId and
        /// why a size of 1 yields an empty list.
        /// </summary>
        public static List<ModelCurve> GetConnectedModelCurvesOnEnd(this ModelCurve mc, int end)
        {
            List<ModelCurve> result = new List<ModelCurve>();
            ElementArray? connectedElementArray = (mc.Location as LocationCurve)!.get_ElementsAtJoin(end);
            
            if (connectedElementArray is { Size: > 1 })
            {
                foreach (Element element in connectedElementArray)
                {
                    if (element.UniqueId != mc.UniqueId)
                    {
                        result.Add(element as ModelCurve);
                    }
                }
            }

            return result;
        }
    }
}
