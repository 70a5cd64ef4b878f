/*
 * Wraps either a Revit edge or a standalone curve so callers can ask for a reference, end-point
 * references or a curve without knowing which one backs it. The edge wins whenever it is set, and
 * the curve is used only otherwise. When a mapping function was supplied, every non-null reference
 * passes through it before being returned.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    public class EdgeOrVirtualEdge
    {
        /// <summary>
        /// Only the two-argument edge constructor sets this, so instances built from a curve always
        /// return references unmapped.
        /// </summary>
        private Func<Reference, Reference> _fromLinkedReferenceToLocal;

        private Edge Edge { get; set; }

        private Curve VirtualEdgeCurve { get; set; }

        public Reference Reference
        {
            get
            {
                Reference reference = null;

                if (Edge != null)
                {
                    reference = Edge.Reference;
                }
                else if (VirtualEdgeCurve?.Reference != null)
                {
                    reference = VirtualEdgeCurve.Reference;
                }

                // Mapping runs after the source is chosen, so a missing reference from either
                // source skips it and null is returned.
                if (reference != null && _fromLinkedReferenceToLocal != null)
                {
                    reference = _fromLinkedReferenceToLocal(reference);
                }

                return reference;
            }
        }

        public EdgeOrVirtualEdge(Edge edge)
        {
            Edge = edge;
        }

        public EdgeOrVirtualEdge(Edge edge, Func<Reference, Reference> fromLinkedReferenceToLocal)
        {
            _fromLinkedReferenceToLocal = fromLinkedReferenceToLocal;

            Edge = edge;
        }

        public EdgeOrVirtualEdge(Curve virtualEdgeCurve)
        {
            VirtualEdgeCurve = virtualEdgeCurve;
        }

        /// <summary>
        /// The index goes straight to Revit's GetEndPointReference, where 0 and 1 denote the two
        /// ends.
        /// </summary>
        public Reference GetEndPointReference(int index)
        {
            Reference reference = null;

            if (Edge != null)
            {
                reference = Edge.GetEndPointReference(index);
            }
            else if (VirtualEdgeCurve?.GetEndPointReference(index) != null)
            {
                reference = VirtualEdgeCurve.GetEndPointReference(index);
            }

            if (reference != null && _fromLinkedReferenceToLocal != null)
            {
                reference = _fromLinkedReferenceToLocal(reference);
            }

            return reference;
        }
        
        /// <summary>
        /// An edge is converted with AsCurve, while the stored curve is returned as is and is null
        /// if the curve constructor received null.
        /// </summary>
        public Curve AsCurve()
        {
            if (Edge != null)
            {
                return Edge.AsCurve();
            }

            return VirtualEdgeCurve;
        }
    }
}
