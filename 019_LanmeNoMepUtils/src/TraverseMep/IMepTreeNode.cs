/*
 * Node contract shared by the traversal tree and the length calculator: a parent, a list of
 * children, and a lookup of the node's element in a document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.MepUtils.TraverseMep
{
    public interface IMepTreeNode
    {
        MepTreeNode Parent { get; set; }
        List<MepTreeNode> ChildNodes { get; set; }
        Element GetNodeElement(Document doc);
    }
}
