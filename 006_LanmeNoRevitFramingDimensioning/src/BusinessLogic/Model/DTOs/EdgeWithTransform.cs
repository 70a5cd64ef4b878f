using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Represents a data transfer object for an edge combined with the transform
    /// needed to transform the edge coordinates from the current document's coordinate
    /// system to host document's coordinate system (in case measurements of linked element 
    /// would be needed.
    /// </summary>
    public class EdgeWithTransform
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeWithTransform"/> which describes the
        /// position of an edge in a host document and the transform needed to position the edge to
        /// a specific position in a linked document.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="transform">The transform needed to position the edge to a specific position in a linked document.</param>
        public EdgeWithTransform(Edge edge, Transform transform)
        {
            this.Edge = new EdgeOrVirtualEdge(edge);
            this.Transform = transform;
        }

        public EdgeWithTransform(Edge edge, Transform transform, Func<Reference, Reference> fromLinkedReferenceToLocal)
        {
            this.Edge = new EdgeOrVirtualEdge(edge, fromLinkedReferenceToLocal);
            this.Transform = transform;
        }

        public EdgeWithTransform(EdgeOrVirtualEdge edge, Transform transform)
        {
            this.Edge = edge;
            this.Transform = transform;
        }

        /// <summary>
        /// Gets the edge.
        /// </summary>
        /// <value>
        /// Revit api's Edge that represents an edge in the host document (DB.Document that calls methods with linked element
        /// - in case of a linked element, the edge belongs to DB.Document in which calls where made).
        /// </value>
        public EdgeOrVirtualEdge Edge { get; private set; }

        /// <summary>
        /// Gets the transform needed.
        /// </summary>
        /// <value>
        /// The transform that should be applied for the edge to 
        /// have its global coordinates from a linked document
        /// </value>
        public Transform Transform { get; private set; }
    }
}
