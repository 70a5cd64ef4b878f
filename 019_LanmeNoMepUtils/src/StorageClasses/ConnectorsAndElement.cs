/*
 * Links a chain of connector pairs along a run. Each link holds the connector on its parent side,
 * the connector of the component it reaches, and the next link. Component is taken from the
 * component connector's owner, and the end lookups walk ChildNode down to the last link.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.MepUtils.StorageClasses
{
    public class ConnectorsAndElement
    {
        /// <summary>
        /// That connects to the parent connector
        /// </summary>
        public Connector ParentConnector { get; set; }
        /// <summary>
        /// That is connected to the parent connector
        /// </summary>
        public Connector ComponentConnector { get; set; }
        /// <summary>
        /// The child node in the centerline direction
        /// </summary>
        public ConnectorsAndElement ChildNode { get; set; }
        /// <summary>
        /// Component element that owns the component connector
        /// </summary>
        public Element Component
        {
            get
            {
                if (ComponentConnector != null)
                {
                    return ComponentConnector.Owner;
                }

                return null;
            }
        }

        public ConnectorsAndElement()
        {
        }

        /// <summary>
        /// Returns this link's component connector when it has no child, otherwise the last link's.
        /// </summary>
        public Connector GetEndElementsConnector()
        {
            if (ChildNode == null)
                return this.ComponentConnector;

            return GetEndElementsConnector(ChildNode);
        }

        /// <summary>
        /// Recursion ends at the first link without a child, so its depth equals the chain length.
        /// </summary>
        public Connector GetEndElementsConnector(ConnectorsAndElement connectorsAndElement)
        {
            if (connectorsAndElement.ChildNode == null)
            {
                return connectorsAndElement.ComponentConnector;
            }

            return GetEndElementsConnector(connectorsAndElement.ChildNode);
        }

    }
}
