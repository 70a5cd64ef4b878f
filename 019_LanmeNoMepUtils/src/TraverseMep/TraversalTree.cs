/*
 * Builds a tree of connected building-services elements by walking outward from one starting
 * element through its connectors. The public Traverse overloads pick the root, which is the
 * system's base equipment, an element found by searching for an unconnected connector, or a given
 * element. The private Traverse then recurses depth first and calls AppendChildren to turn each
 * connected neighbour into a child node. Visited element ids are shared across the whole walk, so
 * a loop in the network ends the recursion instead of repeating. GetRootNode and the two JSON
 * dumps read the finished tree, so they need a completed Traverse call first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;

namespace LanmeNo.MepUtils.TraverseMep
{
    public class TraversalTree
    {
        private readonly Document _doc;
        private readonly MEPSystem _mepSystem;
        /// <summary>
        /// Root of the built tree; stays null until a Traverse call sets it.
        /// </summary>
        MepTreeNode _startingElementNode = null;
        /// <summary>
        /// Element ids (as long) that have already been expanded; a value reaches 1 at most because
        /// a second visit returns early. It is not cleared between calls, so a later Traverse on
        /// the same instance stops at any element reached before.
        /// </summary>
        readonly Dictionary<long, int> _visitedElementCount;
        readonly HashSet<long> _openConnectorVisited = new HashSet<long>();
        /// <summary>
        /// Only this constructor sets the system, and the parameterless Traverse needs the system
        /// to find a root.
        /// </summary>
        public TraversalTree(MEPSystem system) : this(system.Document)
        {
            _mepSystem = system;
        }
        /// <summary>
        /// Decides which neighbours become child nodes; a rejected element is left out, together
        /// with everything reachable only through it. By default every element is accepted.
        /// </summary>
        public System.Func<Element, bool> IsAllowedElementPredicate = (element) => { return true; };
        public TraversalTree(Document doc)
        {
            _doc = doc;
            _visitedElementCount = new Dictionary<long, int>();
        }

        /// <summary>
        /// Returns false when no root could be found, and the tree stays empty.
        /// </summary>
        public bool Traverse()
        {
             _startingElementNode = GetStartingElementNode();

            if(_startingElementNode != null)
            {
                Traverse(_startingElementNode);
            }


            return _startingElementNode != null;
        }

        /// <summary>
        /// The root gets no parent and no input connector, which AppendChildren takes as the signal
        /// to keep every connector. Always returns true, since a newly built node is never null.
        /// </summary>
        public bool Traverse(Element startingElementNode)
        {
            _startingElementNode = new MepTreeNode(_doc, startingElementNode.Id) { Parent = null, InputConnector = null };

            if (_startingElementNode != null)
            {
                Traverse(_startingElementNode);
            }


            return _startingElementNode != null;
        }

        private MepTreeNode GetStartingElementNode()
        {

            MepTreeNode node = null;

            // Base equipment wins as root; only systems without it fall back to the open-connector
            // search.
            var baseEquipment = _mepSystem.BaseEquipment;

            if (baseEquipment != null)
            {
                node = new MepTreeNode(_doc, baseEquipment.Id);
            }
            else
            {
                var element = GetOwnerOfOpenConnector();
                if(element != null)
                {
                    node = new MepTreeNode(_doc, element.Id);
                }
            }


            if (node != null)
            {
                node.Parent = null;
                node.InputConnector = null;
            }

            return node;
        }

        /// <summary>
        /// Starts from whichever element the system enumerates first and returns the owner of the
        /// first unconnected connector reachable from it.
        /// </summary>
        private Element GetOwnerOfOpenConnector()
        {
            Element element = null;
            foreach (var e in _mepSystem.Elements)
            {
                element = e as Element;
                break;
            }

            if (element == null)
            {
                return null;
            }

            _openConnectorVisited.Clear();
            var connector = GetOpenConnector(element, null);

            if(connector == null)
            {
                return null;
            }

            return connector.Owner;
        }

        /// <summary>
        /// Depth-first search for a connector with nothing attached. Connectors facing back to
        /// inputConnector are skipped. For each connected connector it follows End-type neighbours
        /// owned by another element, except the one it came from, and recurses with the current
        /// connector as the new input. The first open connector found, on this element or deeper,
        /// is returned; null means every path ended without one.
        /// </summary>
        private Connector GetOpenConnector(Element element, Connector inputConnector)
        {
            Connector openConnector = null;

            if (!_openConnectorVisited.Add(element.Id.IntOrLong()))
            {
                return null;
            }

            ConnectorManager connectorsManager = null;

            if(element is FamilyInstance)
            {
                connectorsManager = (element as FamilyInstance).MEPModel.ConnectorManager;
            }
            else
            {
                connectorsManager = (element as MEPCurve).ConnectorManager;
            }

            foreach (Connector connector in connectorsManager.Connectors)
            {
                // Skips the connector that leads back to the caller.
                if(inputConnector != null)
                    if (connector.IsConnectedTo(inputConnector))
                        continue;

                if (!connector.IsConnected)
                {
                    openConnector = connector;
                    break;
                }


                    foreach (Connector connected in connector.AllRefs)
                    {
                        if (connected.ConnectorType == ConnectorType.End)
                        {
                            if(!connected.Owner.Id.IntOrLong().Equals(connector.Owner.Id.IntOrLong()))
                            {
                                if (inputConnector != null)
                                {
                                    if (connected.Owner.Id.IntOrLong().Equals(inputConnector.Owner.Id.IntOrLong()))
                                    {
                                        continue;
                                    }
                                }

                                openConnector = GetOpenConnector(connected.Owner, connector);
                                if(openConnector != null)
                                {
                                    return openConnector;
                                }
                            }
                        }
                            
                    }



            }
            return openConnector;
        }

        public IMepTreeNode GetRootNode()
        {
            return _startingElementNode;
        }



        /// <summary>
        /// Marks the node visited before expanding it, so a neighbour that links back here still
        /// creates a child node but is not expanded a second time.
        /// </summary>
        private void Traverse(MepTreeNode elementNode)
        {
            long elementNodeIdAsInt = elementNode.Id.IntOrLong();
            if (_visitedElementCount.ContainsKey(elementNodeIdAsInt))
            {
                return;
            }

            if (!_visitedElementCount.ContainsKey(elementNodeIdAsInt))
            {
                _visitedElementCount.Add(elementNodeIdAsInt, 0);
            }

            _visitedElementCount[elementNodeIdAsInt]++;

            AppendChildren(elementNode);

            foreach (var childNode in elementNode.ChildNodes)
            {
                Traverse(childNode);
            }
        }

        /// <summary>
        /// Fills the node's child list from its connectors. For the root, every connector yields a
        /// child, and Direction takes the value of the last connected connector. For other nodes,
        /// the connector that touches InputConnector is the one facing the parent: it sets
        /// Direction and yields no child. Every other connector that reaches an End connector on
        /// another element is checked with IsAllowedElementPredicate. If allowed, it becomes a
        /// child whose InputConnector is this node's connector, so the child can later recognise
        /// its own connector facing back.
        /// </summary>
        private void AppendChildren(MepTreeNode elementNode)
        {
            var connectedElements = elementNode.ChildNodes;

            ConnectorSet connectorSet;
            var element = elementNode.GetNodeElement(_doc);

            var familyInstance = element as FamilyInstance;
            if (familyInstance != null)
            {
                 connectorSet = familyInstance.MEPModel.ConnectorManager.Connectors;
            }
            else
            {
                 connectorSet = (element as MEPCurve).ConnectorManager.Connectors;
            }
            ;
            foreach (Connector connector in connectorSet)
            {
                if(elementNode.Parent == null)
                {
                    if (connector.IsConnected)
                    {
                        elementNode.Direction = connector.Direction;
                    }
                }
                else
                {
                    if (connector.IsConnectedTo(elementNode.InputConnector))
                    {
               
                        elementNode.Direction = connector.Direction;
               
                        continue;
                    }
                }
                
                var connectedConnector = GetConnectedConnector(connector);
                if (connectedConnector != null)
                {
                    if(IsAllowedElement(connectedConnector.Owner))
                    {
                       
                        MepTreeNode child = new MepTreeNode(_doc, connectedConnector.Owner.Id);
                        child.InputConnector = connector;


                        child.Parent = elementNode;
                        connectedElements.Add(child);
                        
                    }

                }
            }

            // Orders children by ascending element id, so ids 12 and 7 become 7, 12 and the first
            // child is the same from run to run.
            connectedElements.Sort(new System.Comparison<MepTreeNode>((t1, t2) =>
            {
                return
                    t1.Id.IntOrLong() > t2.Id.IntOrLong() ? 1 :
                    t1.Id.IntOrLong() < t2.Id.IntOrLong() ? -1 :
                    0;
            }));
            
        }

        private bool IsAllowedElement(Element element)
        {
            return IsAllowedElementPredicate(element);
        }

        /// <summary>
        /// Returns the first End-type connector in the references that belongs to a different
        /// element, or null when the connector touches nothing else; the owner check leaves out
        /// connectors of the same element.
        /// </summary>
        private static Connector GetConnectedConnector(Connector connector)
        {
            Connector connectedConnector = null;
            foreach (Connector cn in connector.AllRefs)
            {
                if (cn.ConnectorType == ConnectorType.End
                )
                {
                    if (!cn.Owner.Id.IntOrLong().Equals(connector.Owner.Id.IntOrLong()))
                    {
                        connectedConnector = cn;
                        break;
                    }
                }
            }

            return connectedConnector;
        }

        private Element GetElementById(ElementId eid)
        {
            return _doc.GetElement(eid);
        }


        /// <summary>
        /// Both dumps need a finished Traverse, since they read the root node.
        /// </summary>
        public string DumpToJsonTopDown()
        {
            return _startingElementNode.DumpToJsonTopDown();
        }

        public string DumpToJsonBottomUp()
        {
            List<string> jsons = new List<string>();
            // Each node adds its JSON strings to the shared list, starting from the root with the
            // argument "#"; the strings are then joined into one JSON array.
            _startingElementNode.DumpToJsonBottomUp(jsons, "#");
            return "[" + string.Join(",", jsons) + "]";
        }
    }
}
