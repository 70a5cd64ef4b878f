/*
 * Measures the length of one run in a traversal tree by following only the first child of each
 * node from the root. Each pipe or duct curve adds the length of its location curve. Each fitting
 * whose first child is a curve adds the gap between the nearest curve before it, found through
 * Parent, and that curve. A fitting at the start or end of the run adds nothing,
 * and branches other than the first child are never counted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.Geometry;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.MepUtils.TraverseMep.Calculation
{
    public class LengthOfMepTreeCalculator
    {
        private IMepTreeNode _root = null; 
        private Document _doc = null;
        public LengthOfMepTreeCalculator(IMepTreeNode root, Document doc)
        {
            _doc = doc;
            _root = root;
        }

        /// <summary>
        /// Returns 0 for a null root; otherwise the total is summed through the recursive walk.
        /// </summary>
        public double CalculateLength()
        {


            if (_root != null)
            {
                double dResult = 0.0;
                CalculateLength(_root,  ref  dResult);


                return dResult;
            }

            return 0.0;
        }

        /// <summary>
        /// Recursion depth equals the number of nodes on the first-child chain.
        /// </summary>
        private void CalculateLength(IMepTreeNode node, ref double totalLength)
        {
            if(node != null)
            {

           

                double dLengthOfElement = GetLengthOfNode(node);

                totalLength += dLengthOfElement;

                var nextNode = GetNextNode(node); 

                if(nextNode != null)
                {

                    CalculateLength(nextNode, ref totalLength);
                }

            }
        }

        /// <summary>
        /// A node whose element cannot be found adds nothing.
        /// </summary>
        private double GetLengthOfNode(IMepTreeNode node)
        {
            var element = node.GetNodeElement(_doc);
            if (element != null)
            {
                if (IsNodeElementMepCurve(element))
                {
                    return GetLengthMepCurveNode(element);
                }
                else
                {
                    return GetLengthOfFittingNode(node);
                }
            }

            return 0.0;
        }

        private static double GetLengthMepCurveNode(Element nodeElement)
        {
            var locationCurve = LocationUtils.GetLocationCurveCurve(nodeElement as MEPCurve);
            if(locationCurve != null)
            {
                return locationCurve.ApproximateLength;
            }

            return 0.0;

        }

        /// <summary>
        /// Both neighbouring curves must exist, otherwise the fitting adds 0. In a chain of pipe,
        /// elbow, tee, pipe, only the tee, whose first child is a curve, adds the gap between the
        /// two pipes, so the gap is added once.
        /// </summary>
        private double GetLengthOfFittingNode(IMepTreeNode fittingNode)
        {
            var nextMepCurveNode = GetNextNode(fittingNode);
            if (nextMepCurveNode != null && IsNodeElementMepCurve(nextMepCurveNode))
            {
                var previousMepCurveNode = FindPreviousMepCuveNode(fittingNode);
                if(previousMepCurveNode != null)
                {
                    // Get Center Points and measure distance
                    return GetLengthBetweenTwoMepCurveNodes(previousMepCurveNode, nextMepCurveNode);
                }
            }

            return 0.0;

        }

        /// <summary>
        /// Takes the smallest of the four distances between the end points of the two curves, which
        /// is the distance between their closest ends. Example: a previous pipe from (0,0,0) to
        /// (10,0,0) and a next pipe from (11,0,0) to (20,0,0) give distances 11, 20, 1 and 10, so
        /// the fitting adds 1.
        /// </summary>
        private double GetLengthBetweenTwoMepCurveNodes(IMepTreeNode previousMepCurveNode, IMepTreeNode nextMepCurveNode)
        {
             var pmepCurve = previousMepCurveNode.GetNodeElement(_doc) as MEPCurve;
            var nmepCurve = nextMepCurveNode.GetNodeElement(_doc) as MEPCurve;

            var pCenterPoints = CurveUtils.GetEndPoints(LocationUtils.GetLocationCurveCurve(pmepCurve));
            var nCenterPoints = CurveUtils.GetEndPoints(LocationUtils.GetLocationCurveCurve(nmepCurve));

            double[] distMatrix = {    
                    pCenterPoints[0].DistanceTo(nCenterPoints[0]),
                    pCenterPoints[0].DistanceTo(nCenterPoints[1]),
                    pCenterPoints[1].DistanceTo(nCenterPoints[0]),
                    pCenterPoints[1].DistanceTo(nCenterPoints[1])
                };

            return distMatrix.GetMin();

        }

        /// <summary>
        /// Skips over consecutive fittings upward through Parent until a curve appears; returns
        /// null at the root.
        /// </summary>
        private IMepTreeNode FindPreviousMepCuveNode(IMepTreeNode node)
        {
            var nextNode = GetPreviousNode(node);
            if (nextNode != null)
            {
                if (IsNodeElementMepCurve(nextNode))
                {
                    return nextNode;
                }
                else
                {
                    return FindPreviousMepCuveNode(nextNode);
                }
            }

            return null;
        }

        private bool IsNodeElementMepCurve(MepTreeNode nextNode)
        {
            return IsNodeElementMepCurve(nextNode.GetNodeElement(_doc)); 
        }

        private static bool IsNodeElementMepCurve(Element nodeElement)
        {
            return nodeElement is MEPCurve;
        }

        /// <summary>
        /// Returns the first child, which after TraversalTree's id sort is the child with the
        /// lowest element id.
        /// </summary>
        private static MepTreeNode GetNextNode(IMepTreeNode node)
        {
            if(node == null)
            {
                return null;
            }

            var childs = node.ChildNodes;
            if(childs == null)
            {
                return null;
            }

            return childs.FirstOrDefault();
        }

        private static MepTreeNode GetPreviousNode(IMepTreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            return node.Parent;
        }
    }
}
