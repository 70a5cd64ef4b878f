/*
 * One node of the traversal tree: an element id, the node it was reached from, the connector of
 * that parent through which it was reached, and its children. The JSON dumps write the subtree in
 * the two forms a tree view reads: nested ("children" arrays) top down, or one flat object per
 * node naming its parent ("#" for the root) bottom up.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LanmeNo.MepUtils.TraverseMep
{
    public class MepTreeNode : IMepTreeNode
    {
        private readonly Document _doc;

        public MepTreeNode(Document doc, ElementId id)
        {
            _doc = doc;
            Id = id;
            ChildNodes = new List<MepTreeNode>();
        }

        public ElementId Id { get; }

        public MepTreeNode Parent { get; set; }

        public List<MepTreeNode> ChildNodes { get; set; }

        /// <summary>
        /// The parent's connector this node was reached through; null for the root.
        /// </summary>
        public Connector InputConnector { get; set; }

        /// <summary>
        /// Flow direction of this node's connector that faces the parent.
        /// </summary>
        public FlowDirectionType Direction { get; set; }

        public Element GetNodeElement(Document doc)
        {
            return doc.GetElement(Id);
        }

        public string DumpToJsonTopDown()
        {
            var children = ChildNodes.Select(c => c.DumpToJsonTopDown());
            return "{" + Members() + ",\"children\":[" + string.Join(",", children) + "]}";
        }

        /// <summary>
        /// Adds this node, then its children, each naming its parent's id.
        /// </summary>
        public void DumpToJsonBottomUp(List<string> jsons, string parentId)
        {
            jsons.Add("{" + Members() + ",\"parent\":" + JsonSerializer.Serialize(parentId) + "}");
            foreach (var child in ChildNodes)
            {
                child.DumpToJsonBottomUp(jsons, Id.ToString());
            }
        }

        private string Members()
        {
            var element = _doc?.GetElement(Id);
            var text = element != null ? element.Name + " [" + Id + "]" : Id.ToString();
            return "\"id\":" + JsonSerializer.Serialize(Id.ToString()) + ",\"text\":" + JsonSerializer.Serialize(text) + ",\"direction\":" + JsonSerializer.Serialize(Direction.ToString());
        }
    }
}
