/*
 * Walks an MEP system along its connectors into a tree of SystemTreeElement nodes, reads each
 * element's pressure drop and velocity, and works out the drop of elbows, transitions and tees
 * from a loss factor and the velocity. BuildLineTree walks with the chosen flow direction through
 * BuildSystemTree, then, for each element it reached, SetLineDrop walks back against the flow with
 * BuildLine and hands that line to the supply or return calculation for its TotalLineDrop.
 * elementConnectors, once filled, gives stored connector directions to the velocity search.
 * CollectAdditionalInformationForSystemWithInvisiblePoints separately classifies a sprinkler tree
 * into sprinklers, range and distribution pipes, and fittings at junctions or on ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.MEP.CompleteSystemElementsWalker
{
    public partial class SystemManager
    {
        public event CancelEventHandler ElementValidationHandler;
        /// <summary>
        /// Keyed by element id, then by connector origin. When it holds entries,
        /// GetVelocityFromAnyNearestElementToInConnector takes a neighbour's outflow side from the
        /// direction stored here instead of the connector's own Direction.
        /// </summary>
        public Dictionary<long, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>> elementConnectors = new Dictionary<long, Dictionary<XYZ, SystemTypeEnumeration.ConnectorFlowDirection>>();
        /// <summary>
        /// Stays Other until SetSystemTypeEnumeration recognises the start element's category.
        /// </summary>
        private SystemTypeEnumeration.SystemType _systemTypeEnum = SystemTypeEnumeration.SystemType.Other;

        public bool calculatePreasuseDrop = true;
        public bool calculateFittingsPreasureDrop = true;
        public SystemManager()
        {

        }
        public SystemManager(UIApplication uiApp)
        {
            // Wraps the active document in a new UIDocument and keeps its application and creation
            // objects for later geometry work.
            this._uiApp = uiApp;
            this._uidoc = new UIDocument(uiApp.ActiveUIDocument.Document);
            this._appCreation = uiApp.ActiveUIDocument.Document.Application.Create;
            this._applicationServices = this._uidoc.Application.Application;
        }

        /// <summary>
        /// Only sets the two flags. The Revit handles stay unset, unlike with the UIApplication
        /// constructor.
        /// </summary>
        public SystemManager(bool calculatePreasuseDrop, bool calculateFittingsPreasureDrop)
        {
            this.calculatePreasuseDrop = calculatePreasuseDrop;
            this.calculateFittingsPreasureDrop = calculateFittingsPreasureDrop;
        }

        /// <summary>
        /// Sets the type of the SystemTypeEnum using the element Category.Id
        /// </summary>
        private void SetSystemTypeEnumeration(Element eSystem)
        {
            try
            {
                // Ducts covers duct, flex duct and placeholder duct; Pipes covers the matching
                // pipe categories. Any other category leaves the value from an earlier call in
                // place. Only an exception, such as a null category, resets it to Other.
                if (eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_DuctCurves || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexDuctCurves || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlaceHolderDucts)
                {
                    _systemTypeEnum = SystemTypeEnumeration.SystemType.Ducts;
                }
                else if (eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_FlexPipeCurves || eSystem.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PlaceHolderPipes)
                {
                    _systemTypeEnum = SystemTypeEnumeration.SystemType.Pipes;
                }
            }
            catch
            {
                _systemTypeEnum = SystemTypeEnumeration.SystemType.Other;
            }
        }

        private static void GetElementsPreasureDrop(TreeWalkDirection d, SystemTreeElement e, ConnectorManager cm)
        {
            Parameter param = null;
            try
            {
                // The pipe pressure-drop parameter is tried first, then the general one, so ducts
                // and pipes are both covered.
                param = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_PRESSUREDROP_PARAM);
                if (param == null) param = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PRESSURE_DROP);
            }
            catch
            {
                param = null;
            }

            var categoryIdIntergerList = new HashSet<long>();
            categoryIdIntergerList.Add((int)BuiltInCategory.OST_PipeFitting);
            categoryIdIntergerList.Add((int)BuiltInCategory.OST_DuctFitting);
            categoryIdIntergerList.Add((int)BuiltInCategory.OST_CableTrayFitting);
            categoryIdIntergerList.Add((int)BuiltInCategory.OST_ConduitFitting);
            // For fittings of any of these four kinds the parameter is dropped, so a fitting keeps
            // whatever PressureDrop it already had. The CalculatePreasureDropFor methods can then
            // set that value.
            if (e.Element != null &&
                e.Element.Category != null &&
                e.Element.Category.Id != null &&
                categoryIdIntergerList.Contains(e.Element.Category.Id.IntOrLong()))
            {
                param = null;
            }
            var categoryAdvisor = new HashSet<long>();
            categoryAdvisor.Add((int)BuiltInCategory.OST_DuctTerminal);
            categoryAdvisor.Add((int)BuiltInCategory.OST_MechanicalEquipment);
            categoryAdvisor.Add((int)BuiltInCategory.OST_DuctAccessory);
            categoryAdvisor.Add((int)BuiltInCategory.OST_PipeAccessory);
            categoryAdvisor.Add((int)BuiltInCategory.OST_PlumbingFixtures);
            categoryAdvisor.Add((int)BuiltInCategory.OST_Sprinklers);

            try
            {
                // Terminals, equipment, accessories, fixtures and sprinklers take the drop of
                // their first non-reference connector facing the walk's flow-in direction. Any
                // error here is swallowed, leaving the value unchanged.
                if (e.Element != null &&
                    e.Element.Category != null &&
                    e.Element.Category.Id != null &&
                    categoryAdvisor.Contains(e.Element.Category.Id.IntOrLong()))
                {
                    foreach (Connector c in cm.Connectors)
                    {
                        if (c != null && c.ConnectorType != ConnectorType.Reference)
                        {
                            if (c.Direction == d.GetFlowIn())
                            {
                                e.PressureDrop = c.PressureDrop;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // A parameter that was found and not cleared wins over the connector value read just
            // above.
            if (param != null)
            {
                e.PressureDrop = param.AsDouble();
            }


        }

        public static void GetEquivalentDiameterRec(double w, double h, ref double eqD)
        {
            try
            {
                // Same unit as w and h. Example: w = h = 1 gives 1.3 · 1 / 2^0.25 = 1.3 / 1.189 ≈
                // 1.093.
                eqD = 1.3 * ((Math.Pow((w * h), 0.625)) / (Math.Pow((w + h), 0.25)));
            }
            catch { eqD = 0; }
        }

        public  static void GetEquivalentDiameterOval(double w, double h, ref double eqD)
        {

            try
            {
                // p is the perimeter estimate of an ellipse with axes w and h, and a is its area.
                // Example: w = h = 2 gives p = 2π ≈ 6.283 and a = π. Then eqD = 1.55 · π^0.625 /
                // 6.283^0.2 = 1.55 · 2.045 / 1.444 ≈ 2.195.
                double p = (2 * Math.PI) * Math.Pow((0.5 * ((Math.Pow(w / 2, 2)) + (Math.Pow(h / 2, 2)))), 0.5);
                double a = (Math.PI * w * h) / 4;

                eqD = 1.55 * Math.Pow(a, 0.625) / Math.Pow(p, 0.2);
            }
            catch { eqD = 0; }
        }

        #region Manage System Tree

        public void CollectElements(List<ElementInfoCS> elements, SystemTreeElement e)
        {
            // Pre-order and depth-first. Nodes without an element, such as invisible points, add
            // nothing, but their children are still visited.
            if (e.Element != null)
            {
                elements.Add(new ElementInfoCS(e.Element, true));
            }
            foreach (SystemTreeElement child in e.Childs)
            {

                CollectElements(elements, child);
            }

        }

        public SystemTreeElement BuildLineTree(Element eSystem, TreeWalkDirection.Direction direction, bool SelectOnlyInModel, bool DesignPointMode = false)
        {
            List<ElementId> visited = new List<ElementId>();
            Dictionary<ElementId, SystemTreeElement> leaves = new Dictionary<ElementId, SystemTreeElement>();
            SystemTreeElement te = new SystemTreeElement(eSystem);
            List<SystemTreeElement> elements = new List<SystemTreeElement>();
            // Only when the start element's system type name contains the supply or return marker
            // does the walk check the system classification of each element it reaches.
            Parameter paramMechEqSet = ParameterUtilsAc.GetParameter(eSystem, BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM);
            SetSystemTypeEnumeration(eSystem);

            bool check = false;
            if (paramMechEqSet != null && paramMechEqSet.AsString() != null)
            {
                if (paramMechEqSet.AsString().IndexOf(SystemGlobalParameters.returnDirection) >= 0 || paramMechEqSet.AsString().IndexOf(SystemGlobalParameters.supplyDirection) >= 0)
                {
                    check = true;
                }
            }


            // te is returned even if the start element is rejected, for example when it has no
            // system type parameter. It then has no children.
            BuildSystemTree(new TreeWalkDirection(direction), te, visited, elements, leaves, check);

            // Line drops need one backward walk per element, so they are skipped when only
            // selecting in the model or in design point mode.
            if (SelectOnlyInModel == false && DesignPointMode == false)
            {
                SetLineDrop(elements, new TreeWalkDirection(direction));
            }

            return te;
        }

        private bool BuildSystemTree(TreeWalkDirection d, SystemTreeElement e, List<ElementId> visited,
            List<SystemTreeElement> elements, Dictionary<ElementId, SystemTreeElement> leaves, bool checkSystemClasification)
        {
            // An element reached again through another path is refused here. It appears only under
            // the branch that reached it first, which also stops loops.
            if (visited.Contains(e.Id)) return false;

            Parameter paramMechEqSet = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM);

            if (paramMechEqSet == null) return false;
            if (checkSystemClasification)
            {
                string className = paramMechEqSet.AsString();
                // An empty class name fails this check. BuildLine, by contrast, lets an empty name
                // through.
                if (string.IsNullOrEmpty(className) || (!string.IsNullOrEmpty(className) && className.IndexOf(d.GetDirection()) < 0))
                {
                    return false;
                }
            }
            var cm = (ConnectorManager)null;
            // The element is marked before its neighbours are followed, so a cycle leading back to
            // it returns false instead of recursing without end.
            visited.Add(e.Id);
            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }
            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }
            if (cm == null) return false;

            GetElementsPreasureDrop(d, e, cm);
            elements.Add(e);
            // Every accepted element starts as a leaf and leaves the dictionary once a child is
            // accepted. Thanks to the visited check the Add never meets a duplicate key.
            leaves.Add(e.Id, e);
            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType != ConnectorType.Reference)
                {
                    if (c.Domain == Domain.DomainHvac || c.Domain == Domain.DomainPiping)
                    {
                        // Only connectors on the walk's outflow side are followed, and only into
                        // neighbour connectors on their inflow side. Reference connectors and
                        // non-HVAC, non-piping domains are ignored.
                        if (c.Direction == d.GetFlowOut())
                        {
                            foreach (Connector cref in c.AllRefs)
                            {
                                if (cref.ConnectorType != ConnectorType.Reference)
                                {
                                    if (cref.Direction == d.GetFlowIn())
                                    {
                                        SystemTreeElement child = new SystemTreeElement(cref.Owner);
                                        if (BuildSystemTree(d, child, visited, elements, leaves, checkSystemClasification))
                                        {
                                            e.AddChild(child);
                                            leaves.Remove(e.Id);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        public void SetLineDrop(List<SystemTreeElement> elements, TreeWalkDirection direction)
        {
            foreach (var te in elements)
            {
                // Each element gets its own backward walk to the start of its line. The cost grows
                // with the number of elements times the length of their paths.
                SystemTreeElement teLineTree = this.BuildLine(te.Element, direction);
                // A line whose root found no connector on the flow-in side is skipped and keeps
                // its earlier TotalLineDrop.
                if (teLineTree.ConnectorIn != null || teLineTree.ConnectorOut != null)
                {
                    if (direction.WalkDirection == TreeWalkDirection.SupplyWalk)
                    {

                        CalculateSupplyLine(teLineTree, false);
                    }
                    else
                    {
                        CalculateReturnLine(teLineTree, false);
                    }
                    // Only the total is copied back. The temporary line tree is discarded.
                    te.TotalLineDrop = teLineTree.TotalLineDrop;
                }
            }
        }

        public SystemTreeElement BuildLine(Element eSystem, TreeWalkDirection direction)
        {
            // visited is new for each call, so separate lines may share elements.
            List<ElementId> visited = new List<ElementId>();
            SystemTreeElement te = new SystemTreeElement(eSystem);
            this.BuildLine(te, visited, direction);
            return te;
        }

        private bool BuildLine(SystemTreeElement e, List<ElementId> visited, TreeWalkDirection direction)
        {
            if (visited.Contains(e.Id)) return false;

            Parameter paramMechEqSet = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_DUCT_PIPE_SYSTEM_TYPE_PARAM);
            if (paramMechEqSet == null) return false;
            string className = paramMechEqSet.AsString();
            // Unlike BuildSystemTree, this always checks the class, but an empty class name
            // passes.
            if (!string.IsNullOrEmpty(className) && className.IndexOf(direction.GetDirection()) < 0)
            {
                return false;
            }
            ConnectorManager cm = null;
            visited.Add(e.Id);
            if (e.Element is MEPCurve)
            {
                cm = ((MEPCurve)e.Element).ConnectorManager;
            }
            if (e.Element is FamilyInstance)
            {
                cm = ((FamilyInstance)e.Element).MEPModel.ConnectorManager;
            }
            if (cm == null) return false;

            // Pressure drop and velocity are read before any neighbour is followed. The elbow and
            // transition calculations rely on Velocity being set this way.
            GetElementsPreasureDrop(direction, e, cm);
            //speed
            Parameter param1 = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);
            if (param1 == null) param1 = ParameterUtilsAc.GetParameter(e.Element, BuiltInParameter.RBS_VELOCITY);
            if (param1 != null)
            {
                e.Velocity = param1.AsDouble();
            }

            foreach (Connector c in cm.Connectors)
            {
                if (c.ConnectorType != ConnectorType.Reference)
                {
                    if (c.Domain == Domain.DomainHvac || c.Domain == Domain.DomainPiping)
                    {
                        // This walk goes against the flow: from this element's flow-in connector
                        // into neighbours' flow-out connectors. For a supply walk that connector
                        // is the element's ConnectorIn, and the neighbour's connector becomes the
                        // child's ConnectorOut; a return walk swaps the two roles.
                        if (c.Direction == direction.GetFlowIn())
                        {
                            //set connector for conection
                            if (direction.WalkDirection == TreeWalkDirection.SupplyWalk)
                            {
                                e.ConnectorIn = c;
                            }
                            else
                            {
                                e.ConnectorOut = c;
                            }
                            foreach (Connector cref in c.AllRefs)
                            {
                                if (cref.ConnectorType != ConnectorType.Reference)
                                {
                                    if (cref.Domain == Domain.DomainHvac || cref.Domain == Domain.DomainPiping)
                                    {
                                        if (cref.Direction == direction.GetFlowOut())
                                        {
                                            SystemTreeElement child = new SystemTreeElement(cref.Owner);
                                            if (direction.WalkDirection == TreeWalkDirection.SupplyWalk)
                                            {
                                                child.ConnectorOut = cref;
                                            }
                                            else
                                            {
                                                child.ConnectorIn = cref;
                                            }
                                            if (this.BuildLine(child, visited, direction))
                                            {
                                                e.AddChild(child);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }


        #endregion


        public static void CollectAdditionalInformationForSystemWithInvisiblePoints(
            ref SystemTreeElement systemTreeElement,
            Dictionary<string, PipeFixtureInformation> elementsPipeFixtureInformation,
            ref SystemTreeSpecificElements systemTreeSpecificElements)
        {

            if (systemTreeElement.Element != null)
            {
                // A sprinkler leaf ends the descent here: it gets no additional info and its
                // children are not visited.
                if (systemTreeSpecificElements.sprinklerLeaves.Contains(systemTreeElement.Id.IntOrLong()))
                {

                    return;
                }
            }

            if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
            {
                systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
            }
            if (systemTreeElement.Element != null)
            {
                if (systemTreeElement.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Sprinklers)
                {
                    if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                    {
                        systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                    }

                    systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.Sprinkler;
                    systemTreeElement.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Sprinkler;
                }
                else if (systemTreeElement.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeFitting)
                {

                    if (systemTreeElement.Element is FamilyInstance)
                    {
                        var mf = ((FamilyInstance)systemTreeElement.Element).MEPModel as MechanicalFitting;


                        // A tee, cross or union is always treated as a junction. If the MEP model
                        // is not a MechanicalFitting, mf is null and reading PartType throws.
                        if (mf.PartType == PartType.Tee || mf.PartType == PartType.Cross || mf.PartType == PartType.Union)
                        {
                            JunctionCheck(ref systemTreeElement, elementsPipeFixtureInformation);
                        }
                        else if (mf.PartType == PartType.Elbow &&
                            systemTreeElement.Parent != null && systemTreeElement.Parent.Element != null && systemTreeElement.Parent.Element is MEPCurve &&
                            !IsRangePipe(systemTreeElement.Parent.Element) &&
                            systemTreeElement.Childs != null && systemTreeElement.Childs.Count == 1 &&
                            systemTreeElement.Childs[0].Element != null && systemTreeElement.Childs[0].Element is MEPCurve &&
                            IsRangePipe(systemTreeElement.Childs[0].Element))
                        {
                            // An elbow leading from a non-range pipe into a single range pipe is
                            // where a range starts, so it is checked as a junction too.
                            JunctionCheck(ref systemTreeElement, elementsPipeFixtureInformation);
                        }
                        else if (mf.PartType == PartType.Elbow &&
                            systemTreeElement.Parent != null && systemTreeElement.Parent.Element != null && systemTreeElement.Parent.Element is MEPCurve &&
                            IsRangePipe(systemTreeElement.Parent.Element) &&
                            systemTreeElement.Childs != null && systemTreeElement.Childs.Count == 1 &&
                            systemTreeElement.Childs[0].Element != null && systemTreeElement.Childs[0].Element is MEPCurve &&
                            IsRangePipe(systemTreeElement.Childs[0].Element))
                        {
                            if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                            }

                            // An elbow with range pipes on both sides lies inside a range.
                            systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.OnRange;
                        }

                        else if (mf.PartType == PartType.Transition &&
                             systemTreeElement.Parent != null && systemTreeElement.Parent.Element != null && systemTreeElement.Parent.Element is MEPCurve &&
                             IsRangePipe(systemTreeElement.Parent.Element))
                        {
                            if (systemTreeElement.SystemTreeElementAdditionalInfo == null)
                            {
                                systemTreeElement.SystemTreeElementAdditionalInfo = new SystemTreeElementAdditionalInfo();
                            }

                            // A transition counts as on the range when its parent is a range pipe,
                            // whatever its children are.
                            systemTreeElement.SystemTreeElementAdditionalInfo.FittingType = FittingType.OnRange;
                        }


                    }

                }
                else if (systemTreeElement.Element.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_PipeCurves)
                {
                    if (IsRangePipe(systemTreeElement.Element))
                    {
                        systemTreeElement.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Range;
                        // rangePipes gets each id only once, even when the tree is walked again.
                        if (!systemTreeSpecificElements.rangePipes.Contains(systemTreeElement.Id.IntOrLong()))
                        {
                            systemTreeSpecificElements.rangePipes.Add(systemTreeElement.Id.IntOrLong());
                        }
                    }
                    else
                    {
                        // A pipe already marked Sprinkler keeps that role; any other non-range
                        // pipe becomes Distribution.
                        if (systemTreeElement.SystemTreeElementAdditionalInfo == null || (systemTreeElement.SystemTreeElementAdditionalInfo != null && systemTreeElement.SystemTreeElementAdditionalInfo.PipeAssignedType != PipeAssignedType.Sprinkler))
                        {
                            systemTreeElement.SystemTreeElementAdditionalInfo.PipeAssignedType = PipeAssignedType.Distribution;
                        }
                    }

                }

            }
            else
            {
                // A node without an element is checked only if it is an invisible point.
                if (systemTreeElement.InvisiblePoint)
                {
                    JunctionCheck(ref systemTreeElement, elementsPipeFixtureInformation);
                }
            }
            //rekurencja
            if (systemTreeElement.Childs != null && systemTreeElement.Childs.Count > 0)
            {
                foreach (SystemTreeElement te in systemTreeElement.Childs)
                {
                    // A foreach variable cannot be passed by ref, so each child goes through a
                    // local copy.
                    SystemTreeElement ctTemp = te;
                    SystemManager.CollectAdditionalInformationForSystemWithInvisiblePoints(ref ctTemp, elementsPipeFixtureInformation, ref systemTreeSpecificElements);
                }

            }
        }

        private void CalculatePreasureDropForElbow(SystemTreeElement te, double g)
        {
            // ConnectorIn and ConnectorOut must both be set, because their coordinate systems are
            // read before any check.
            XYZ connectorInDirection = te.ConnectorIn.CoordinateSystem.BasisX;
            XYZ connectorOutDirection = te.ConnectorOut.CoordinateSystem.BasisX;

            if (connectorInDirection != null && connectorOutDirection != null)
            {
                // Two points five units out along each connector's X axis give the connector
                // lines. Once unbound, those lines meet at the elbow's corner.
                XYZ inPoint = te.ConnectorIn.CoordinateSystem.Origin + 5 * connectorInDirection;
                XYZ outPoint = te.ConnectorOut.CoordinateSystem.Origin - (5 * connectorOutDirection);
                Autodesk.Revit.DB.Line connectorInLine = LineUtils.NewLineBound(inPoint, te.ConnectorIn.CoordinateSystem.Origin);
                Autodesk.Revit.DB.Line connectorOutLine = LineUtils.NewLineBound(outPoint, te.ConnectorOut.CoordinateSystem.Origin);
                connectorInLine = LineUtils.MakeLineUnbound(connectorInLine);
                connectorOutLine = LineUtils.MakeLineUnbound(connectorOutLine);

                XYZ intersectPoint = IntersectionUtils.GetLinesIntersectionPoint(connectorInLine, connectorOutLine);

                double rib = 0;
                if (intersectPoint != null)
                {
                    rib = intersectPoint.DistanceTo(te.ConnectorIn.CoordinateSystem.Origin);

                }
                // With parallel or non-meeting lines there is no corner, and PressureDrop is left
                // as it was.
                if (rib <= 0) return;
                double dn = GetDiameter(te.ConnectorIn);
                double dv = GetDiameter(te.ConnectorOut);
                // The corner distance is divided by the outlet diameter.
                double d = rib / dv;

                // The angle factor is 1 for a 90° elbow. Example: rib = 1 and dv = 0.5 give d = 2,
                // so lambda = 0.2758 / 4 = 0.06895.
                double lambda = 0.2758 / Math.Pow(d, 2) * te.ConnectorIn.Angle / (Math.PI / 2);
                double v = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
                // Continuing the example with v = 5 m/s and g = 9.81: 0.06895 · 25 / 19.62 · 9807
                // ≈ 862 Pa. This is converted to the API unit on the next line.
                double pd = lambda * Math.Pow(v, 2) / (2 * g) * 9807;

                te.PressureDrop = pd.DUT_PASCALS_ToApi();



            }
        }

        private void CalculatePreasureDropForTransition(SystemTreeElement te, double g)
        {
            if (te.ConnectorIn != null && te.ConnectorOut != null)
            {
                long id = te.Id.IntOrLong();
                double dIn = GetDiameter(te.ConnectorIn);
                double dOut = GetDiameter(te.ConnectorOut);
                // The angle stays π/2 when the two diameters differ by 0.002 or less. That case
                // selects the logarithmic formula below.
                double translationAngle = Math.PI / 2;
                double ctLenght = te.ConnectorIn.Origin.DistanceTo(te.ConnectorOut.Origin);
                double translationValue = Math.Abs(dIn - dOut) / 2;
                // Half the diameter change over the distance between connector origins. Example:
                // dIn = 0.5, dOut = 0.3 and length 0.4 give atan(0.1 / 0.4) ≈ 0.245 rad.
                if (translationValue > 0.001)
                {
                    translationAngle = Math.Atan(translationValue / ctLenght);
                }

                double ksi = 0;
                double vmin = 0;
                double vmax = 0;
                double vtemp = 0;


                // The element's own velocity counts first. Only when it and all its parents have
                // none does the search move on to connected elements.
                vmin = GetVelocityFromNearesParent(te);
                if (vmin < 0.0001)
                {
                    vmin = GetVelocityFromAnyNearestElementToInConnector(te.ConnectorIn);
                }

                // Only the first child's subtree is searched for the outlet-side velocity.
                if (te.Childs != null && te.Childs.Count > 0)
                {
                    vmax = GetVelocityFromNearesChild(te.Childs[0]);
                }

                if (vmin > 0 && vmax > 0)
                {
                    // With no positive velocity on either side, PressureDrop keeps its earlier
                    // value.
                    double k = vmin / vmax;
                    if (Math.Abs(translationAngle - (Math.PI / 2)) < 0.001)
                    {
                        ksi = 0.415 * Math.Log(k) - 0.0099;

                    }
                    else
                    {
                        // Example: k = 2 and angle 0.245 give -0.5804 · 0.0906 + 0.6900 · 0.3010 -
                        // 0.0000701 ≈ 0.155.
                        ksi = -0.5803818276073200 * Math.Pow(Math.Log10(k), 2) + 0.689965658263370 * Math.Log10(k) - 0.0002862281611 * translationAngle;
                    }

                    // Equal velocities on both sides override either formula with ksi = 1.
                    if (Math.Abs(k - 1) < 0.001)
                    {
                        ksi = 1;
                    }
                    // The drop uses this element's own Velocity, not vmin or vmax.
                    double v = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
                    double pd = ksi * Math.Pow(v, 2) / (2 * g) * 9807;
                    te.PressureDrop = pd.DUT_PASCALS_ToApi(); //pd każdorazowo wyliczany w Pa

                }


            }
        }

        private double GetVelocityFromAnyNearestElementToInConnector(Autodesk.Revit.DB.Connector connector)
        {
            double vel = 0;
            try
            {
                if (connector.Owner != null)
                {
                    Parameter pVel = ParameterUtilsAc.GetParameter(connector.Owner, BuiltInParameter.RBS_PIPE_VELOCITY_PARAM);
                    if (pVel == null) pVel = ParameterUtilsAc.GetParameter(connector.Owner, BuiltInParameter.RBS_VELOCITY);
                    if (pVel != null)
                    {
                        vel = pVel.AsDouble();
                    }

                    // Only when the owner has no usable velocity does the search move to connected
                    // elements of other owners.
                    if (vel < 0.001)
                    {
                        if (connector.AllRefs != null && connector.AllRefs.Size > 0)
                        {
                            foreach (Connector connectorRef in connector.AllRefs)
                            {
                                if (connectorRef.Owner != null && connectorRef.Owner.Id.IntOrLong() != connector.Owner.Id.IntOrLong())
                                {
                                    Connector cOut = null;

                                    // With no stored directions, Revit's Out direction marks the
                                    // neighbour connector to follow; otherwise the direction
                                    // stored at its origin decides.
                                    if (elementConnectors == null || (elementConnectors != null && elementConnectors.Count == 0))
                                    {
                                        if (connectorRef.Direction == FlowDirectionType.Out)
                                        {
                                            cOut = connectorRef;
                                        }
                                    }
                                    else if (elementConnectors != null && elementConnectors.Count > 0)
                                    {
                                        if (elementConnectors.ContainsKey(connectorRef.Owner.Id.IntOrLong()))
                                        {
                                            if (ContainsOrigin(connectorRef, elementConnectors[connectorRef.Owner.Id.IntOrLong()]))
                                            {
                                                if (GetConnectorsDirection(connectorRef, elementConnectors[connectorRef.Owner.Id.IntOrLong()]) == SystemTypeEnumeration.ConnectorFlowDirection.OUT)
                                                {
                                                    cOut = connectorRef;
                                                }
                                            }
                                        }
                                    }


                                    if (cOut != null)
                                    {
                                        // The search continues from the neighbour's connector,
                                        // reading that neighbour's velocity and then its own
                                        // neighbours. The first value above 0.001 ends the search;
                                        // errors stop it with the value found so far.
                                        vel = GetVelocityFromAnyNearestElementToInConnector(connectorRef);
                                        if (vel > 0.001)
                                        {
                                            return vel;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

            return vel;
        }



        private double GetVelocityFromNearesParent(SystemTreeElement te)
        {
            double vel = 0;

            // te must not be null, since its Velocity is read before the null check below. The
            // result is 0 when no ancestor has a positive velocity.
            if (te.Velocity > 0)
            {
                return te.Velocity;
            }
            if (te != null && te.Parent != null)
            {
                vel = GetVelocityFromNearesParent(te.Parent);
            }
            return vel;
        }

        private double GetVelocityFromNearesChild(SystemTreeElement te)
        {
            double vel = 0;

            // Depth-first over the children; the first positive velocity wins.
            if (te.Velocity > 0)
            {
                return te.Velocity;
            }
            if (te != null && te.Childs != null && te.Childs.Count > 0)
            {
                foreach (SystemTreeElement te1 in te.Childs)
                {
                    vel = GetVelocityFromNearesChild(te1);
                    if (vel > 0) break;
                }

            }
            return vel;
        }

        private void CalculatePreasureDropForTee(MechanicalFitting mf, SystemTreeElement te, Connector inC, Connector outC, double g)
        {
            // cOut counts connectors whose direction is In, and cIn counts those whose direction
            // is Out.
            int cOut = 0;
            int cIn = 0;
            // te.ConnectorIn and ConnectorOut must both be set, since their angles are read here.
            double angleIn = te.ConnectorIn.Angle;
            double angleOut = te.ConnectorOut.Angle;

            foreach (Connector c in mf.ConnectorManager.Connectors)
            {
                if (c.Domain == Domain.DomainHvac || c.Domain == Domain.DomainPiping)
                {
                    if (c.Direction == FlowDirectionType.In)
                    {
                        cOut++;
                    }
                    if (c.Direction == FlowDirectionType.Out)
                    {
                        cIn++;
                    }
                }
            }
            double ksi = 0;
            // One In and two Out connectors, or two In and one Out, give ksi = 1. Any other mix
            // gives 0, and so a drop of 0.
            if (cOut == 1 && cIn == 2)
            {
                ksi = 1.0;
            }
            else if (cOut == 2 && cIn == 1)
            {
                ksi = 1.0;
            }


            // Example: ksi = 1, v = 2 m/s and g = 9.81 give 4 / 19.62 · 9807 ≈ 1999 Pa, stored in
            // the API unit.
            double v = UnitsFromApiConversionExtensionMethods.DUT_METERS_PER_SECOND_FromApi(te.Velocity);
            te.PressureDrop = (ksi * Math.Pow(v, 2) / (2 * g) * 9807).DUT_PASCALS_ToApi();
        }



    }
}
