/*
 * Models one node in a tree of MEP system elements. Each node wraps a Revit element, its in and
 * out connectors, parent and child links, and per-node values such as flow, velocity and pressure
 * drops. AddChild keeps the parent back-link in step with the child list. Both CollectElements
 * overloads flatten the subtree depth-first, parent before children. Balanced reads and writes a
 * shared parameter on the element directly, so setting it changes the model and needs an open
 * transaction.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System.Collections.Generic;
namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    /// <summary>
    /// Represents element in tree structure of certain system
    /// </summary>
    public partial class SystemTreeElement
    {
        Element e;
        Connector cOut;
        Connector cIn;
        PipeFixtureInformation pipeFixtureInformation;
        public bool directConnectionToPipe = false;
        public int orderNumber;
        public bool DesignPoint { get; set; } = false;
        bool optimized;
        public bool Optimized { get => optimized; set => optimized = value; }

        public PipeFixtureInformation PipeFixtureInformation
        {
            get => pipeFixtureInformation;
            set => pipeFixtureInformation = value;
        }
        /// <summary>
        /// Balanced is true only when the parameter exists and holds 1. The setter writes 1 or 0,
        /// and does nothing when the element lacks the parameter.
        /// </summary>
        public bool Balanced
        {
            get
            {
                var valve = e.GetParameter(SystemGlobalParameters.Balanced_ParameterName);
                if (valve != null && valve.AsInteger() == 1)
                {
                    return true;
                }
                return false;
            }
            set 
            {
                var valve = e.GetParameter(SystemGlobalParameters.Balanced_ParameterName);
                if (valve != null)
                {
                    valve.Set(value ? 1 : 0);
                }
            } 
        }
        
        public Connector ConnectorIn { get => cIn; set => cIn = value; }
        public Connector ConnectorOut { get => cOut; set => cOut = value; }

        public Element Element
        {
            get => e;
        }
        /// <summary>
        /// Id reads through the wrapped element, so it throws for a node built with the
        /// parameterless constructor.
        /// </summary>
        public ElementId Id { get => e.Id; }
        SystemTreeElement parent;
        public SystemTreeElement Parent
        {
            get => parent;
        }

        List<SystemTreeElement> childs;
        public List<SystemTreeElement> Childs
        {
            get => childs;
            set => childs = value;
        }

        double pressureDrop;
        public double PressureDrop
        {
            get => pressureDrop;
            set => pressureDrop = value;
        }
        double pressureDropB;
        public double PressureDropB
        {
            get => pressureDropB;
            set => pressureDropB = value;
        }

        /// <summary>
        /// The sum of both drops. For example, 120 + 30 gives 150.
        /// </summary>
        public double TotalPressureDrop
        {
            get => pressureDropB + pressureDrop;
        }


        double totalLineDrop;
        public double TotalLineDrop
        {
            get => totalLineDrop;
            set => totalLineDrop = value;
        }


        double flow;
        public double Flow
        {
            get => flow;
            set => flow = value;
        }

        double velocity;
        public double Velocity
        {
            get => velocity;
            set => velocity = value;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the child list exists. Velocity starts from
        /// the built-in pipe velocity parameter when the element has it, and stays 0 otherwise.
        /// </summary>
        public SystemTreeElement(Element e)
               : this()
        {
            this.e = e;
            var velocity = e.GetParameter(BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);
            if (velocity != null)
            {
                this.velocity = velocity.AsDouble();
            }
        }

        /// <summary>
        /// This constructor leaves Element null. The ElementInfoCS overload of CollectElements
        /// skips such nodes.
        /// </summary>
        public SystemTreeElement()
        {
            optimized = false;
            childs = new List<SystemTreeElement>();
        }
        

        /// <summary>
        /// Sets the child's parent before adding it. It does not remove the child from any earlier
        /// parent's list.
        /// </summary>
        public void AddChild(SystemTreeElement e)
        {
            e.parent = this;
            childs.Add(e);
        }

        /// <summary>
        /// Removes the node from this list only. The removed node's Parent still points here.
        /// </summary>
        public void RemoveChild(SystemTreeElement e)
        {
            childs.Remove(e);
        }

        /// <summary>
        /// Appends to the caller's list in pre-order, skipping nodes without an element. For root A
        /// with children B and C, where B has child D, the order is A, B, D, C. The list must not
        /// be null.
        /// </summary>
        public void CollectElements(ref List<ElementInfoCS> elements, SystemTreeElement systemTreeElement = null)
        {
            if (systemTreeElement == null)
            {
                systemTreeElement = this;
            }
            if (systemTreeElement.Element != null)
            {
                elements.Add(new ElementInfoCS(systemTreeElement.Element, true));
            }
            foreach (var child in systemTreeElement.Childs)
            {
                CollectElements(ref elements, child);
            }
        }
        /// <summary>
        /// Same pre-order walk, but it adds every node, including ones without an element.
        /// </summary>
        public void CollectElements(ref List<SystemTreeElement> elements, SystemTreeElement systemTreeElement = null)
        {
            if (systemTreeElement == null)
            {
                systemTreeElement = this;
            }
            elements.Add(systemTreeElement);
            foreach (var child in systemTreeElement.Childs)
            {
                CollectElements(ref elements, child);
            }
        }
    }
}
