/*
 * Turns a tree of system elements into a flat selection list, and finds which connector of a duct
 * or pipe lies nearest to a picked point. The tree walk goes depth-first and adds parents before
 * their children. Two settings from the constructor steer it: omit-ends and just-ends. Both test
 * an element's category against the set of end categories. The two connector lookups are static
 * and use no instance state. The reference-based lookup only considers connectors at the curve's
 * two ends, and it prefers the end that joins the rest of the network over a dead end.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions.HashSetClass;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Geometry;
using LanmeNo.GlobalConstants;
using LanmeNo.MepUtils;
using LanmeNo.MepUtils.ElementsPathResolver;
using LanmeNo.MepUtils.MepFlowSettings;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Wpf.Controls.ValueInputBox;
using LanmeNo.Wpf.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.MEP.SystemElementsWalker
{
    /// <summary>
    /// Менеджер для пользователя кот. работает с системами.
    /// </summary>
    public partial class SystemElementsWalkerManager
    {
        /// <summary>
        /// Предопределённые категории оборудования, которые в одно всегда убдут выбраны.
        /// В случае если фильтр выбора устоновлен только на элементы модели.
        /// </summary>
        private HashSet<long> _predefinedCategoryIds;

        /// <summary>
        /// Категории которые выступают концевыми для систем.
        /// Например: воздухораспределитель, решетка, потолочный диффузор итд итп.
        /// </summary>
        private HashSet<long> _predefinedSystemEndCategories;

        /// <summary>
        /// Фильтр выбора элементов при помощи UI.
        /// </summary>
        private LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter _selectionFilter;

        /// <summary>
        /// Экземпляр UIApplication API Autodesk.Revit.UI для того чтобы работать с пользовательским интерфейсом приложения.
        /// </summary>
        private UIApplication _uiApp;

        /// <summary>
        /// Выбирать только элементы модели.
        /// </summary>
        private bool _selectOnlyInModel;

        /// <summary>
        /// When set, the tree walk leaves out every element whose category is in the end-category
        /// set, whether or not its node has children.
        /// </summary>
        private bool _omitEnds;

        /// <summary>
        /// When set, the tree walk keeps only elements whose category is in the end-category set.
        /// Elements with no category are still kept.
        /// </summary>
        private bool _justEnds;

        /// <summary>
        /// Режим дизайнерского расчета.
        /// </summary>
        public bool DesignPointMode = false;

        public static int FireRatingMaxValue = 18;

        /// <summary>
        /// При вызове в ревите конструктора для работы с системными элементами. 
        /// Назначаем параметры взаимодействия.
        /// </summary>
        /// <param name="selectOnlyInModel"></param>
        /// <param name="omitEnds"></param>
        /// <param name="justEnds"></param>
        public SystemElementsWalkerManager(bool selectOnlyInModel, bool omitEnds = false, bool justEnds = false)
                    : this()
        {
            // If both flags are true, omit-ends drops the end categories and just-ends drops all
            // other categories. Only elements without a category would then be selected.
            _selectOnlyInModel = selectOnlyInModel;
            _omitEnds = omitEnds;
            _justEnds = justEnds;
        }

        public SystemElementsWalkerManager(bool selectOnlyInModel, UIApplication uiApp)
                    : this()
        {
            // Omit-ends and just-ends stay false here, so this instance selects every element in
            // the tree.
            _selectOnlyInModel = selectOnlyInModel;
            _uiApp = uiApp;
        }

        /// <summary>
        /// Построить список элементов из построенного дерева.
        /// </summary>
        /// <param name="ste"></param>
        /// <param name="newSelectedElementSet"></param>
        private void SelectElementsFromBuildTreeInModel(SystemTreeElement ste,
                    ref List<Element> newSelectedElementSet)
        {
            // The progress window is hidden before collecting, and the check runs again on each
            // recursive call.
            if (Progress.IsShown)
            {
                Progress.Hide(true);
            }

            // Если это элемент.
            if (ste.Element != null)
            {
                // Any exception in the category checks skips only this node's element. The
                // recursion over its children still runs afterwards.
                try
                {
                    // Если не используем опцию "Omit Ends".
                    // или это не концевой элемент
                    var e = true;

                    // Leaf rule: a node with no children (a null or empty child list) whose
                    // category is an end category is excluded.
                    if (_omitEnds &&
                                ste != null &&
                                ste.Element != null)
                    {
                        if (ste.Childs == null || ste.Childs != null && ste.Childs.Count == 0)
                        {
                            if (ste.Element.Category != null &&
                                        ste.Element.Category.Id != null &&
                                        _predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                            {
                                e = false;
                            }
                        }
                    }

                    // The same exclusion for end-category nodes that do have children. Together
                    // with the leaf rule, omit-ends drops every end-category element regardless of
                    // its place in the tree.
                    if (_omitEnds &&
                                ste != null &&
                                ste.Element != null && ste.Childs != null && ste.Childs.Count > 0 &&
                                ste.Element.Category != null &&
                                ste.Element.Category.Id != null &&
                                _predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                    {
                        e = false;
                    }

                    // With just-ends, anything not in the end categories is dropped. For example,
                    // a duct segment is excluded while a diffuser is kept, if the diffuser's
                    // category is in the set.
                    if (_justEnds &&
                                ste != null &&
                                ste.Element != null &&
                                ste.Element.Category != null &&
                                ste.Element.Category.Id != null &&
                                !_predefinedSystemEndCategories.Contains(ste.Element.Category.Id.IntOrLong()))
                    {
                        e = false;
                    }

                    // The element is added once per node, so an element that appears in two nodes
                    // appears twice in the list.
                    if (e)
                    {
                        newSelectedElementSet.Add(ste.Element);
                    }
                }
                catch
                {
                }
            }

            // Children are visited in list order after the parent has been added, which gives a
            // pre-order list.
            foreach (var child in ste.Childs)
            {
                SelectElementsFromBuildTreeInModel(child, ref newSelectedElementSet);
            }
        }

        /// <summary>
        /// Получить користур ближайший к источнику указанного элемента.
        /// </summary>
        /// <param name="eSystem"></param>
        /// <param name="r"></param>
        /// <param name="nearestConnector"></param>
        /// <returns></returns>
        public static Connector GetNearestConnectorToReferenceGlobalPoint(
                    Element eSystem, Reference r, Connector nearestConnector)
        {
            // Only MEP curves are examined. For any other element, the caller's connector is
            // returned unchanged.
            if (eSystem is MEPCurve)
            {
                try
                {
                    var m = (MEPCurve)eSystem;
                    Curve c = null;
                    if (m.Location != null)
                    {
                        c = (m.Location as LocationCurve).Curve;
                    }

                    var connectorManager = m.ConnectorManager;
                    // A connector is only taken if it is strictly closer than the previous best,
                    // so on a tie the first one enumerated wins.
                    double nearestDistance = double.MaxValue;
                    if (connectorManager != null)
                    {
                        Connector co = null;
                        foreach (Connector connector in connectorManager.Connectors)
                        {
                            // Only connectors within 0.0001 internal units of either curve end are
                            // considered, which skips connectors that do not sit on the curve's
                            // endpoints.
                            if (connector.Origin
                                        .DistanceTo(CurveUtils.GetEndPoint(c, 0)) < 0.0001 ||
                                        connector.Origin
                                                    .DistanceTo(CurveUtils.GetEndPoint(c, 1)) < 0.0001)
                            {
                                double dist = connector.Origin.DistanceTo(r.GlobalPoint);
                                if (dist < nearestDistance)
                                {
                                    nearestDistance = dist;
                                    co = connector;
                                }
                            }
                        }

                        // When the nearest end has at most one reference (a free or dead end), the
                        // other end is preferred if it has more than one. Example: a pipe runs
                        // from A(0,0,0) to B(10,0,0) and is picked at (2,0,0). Then A is nearest
                        // at distance 2, but if A has one reference and B has two, B is returned.
                        if (co != null &&
                                    (co.AllRefs == null ||
                                    (co.AllRefs != null && co.AllRefs.Size == 0) ||
                                    (co.AllRefs != null && co.AllRefs.Size == 1)))
                        {
                            foreach (Connector connector in connectorManager.Connectors)
                            {
                                if (connector.Origin
                                            .DistanceTo(CurveUtils.GetEndPoint(c, 0)) < 0.0001 ||
                                            connector.Origin
                                                        .DistanceTo(CurveUtils.GetEndPoint(c, 1)) < 0.0001)
                                {
                                    // The first endpoint connector with more than one reference
                                    // replaces any connector the caller passed in.
                                    if (connector.AllRefs != null && connector.AllRefs.Size > 1)
                                    {
                                        nearestConnector = connector;
                                        break;
                                    }
                                }
                            }

                            // If no such connector exists, the nearest end is used only when the
                            // caller passed null. A non-null connector from the caller is kept.
                            if (nearestConnector == null)
                            {
                                nearestConnector = co;
                            }
                        }
                        else if (co != null && !co.IsConnected)
                        {
                            // The nearest end has several references here but is not connected, so
                            // the lookup looks for a connected end instead.
                            foreach (Connector connector in connectorManager.Connectors)
                            {
                                if (connector.Origin
                                            .DistanceTo(CurveUtils.GetEndPoint(c, 0)) < 0.0001 ||
                                            connector.Origin
                                                        .DistanceTo(CurveUtils.GetEndPoint(c, 1)) < 0.0001)
                                {
                                    if (connector.IsConnected)
                                    {
                                        nearestConnector = connector;
                                        break;
                                    }
                                }
                            }

                            // The same fallback applies: the nearest end is used only when no
                            // connected end was found and the caller passed null.
                            if (nearestConnector == null)
                            {
                                nearestConnector = co;
                            }
                        }
                        else
                        {
                            // The nearest end has several references and is connected, so it is
                            // used directly. If no endpoint connector matched, this sets null.
                            nearestConnector = co;
                        }
                    }
                }
                catch
                {
                    // Any failure in the geometry or connector access yields null, not the
                    // caller's connector.
                    return null;
                }
            }

            // This is reached with the caller's connector when the element is not an MEP curve or
            // has no connector manager.
            return nearestConnector;
        }

        /// <summary>
        /// Получить користур ближайший к источнику указанного элемента.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Connector GetNearestConnectorToReferenceGlobalPoint(Element element,
                    XYZ point)
        {
            Connector c = null;
            // Unlike the reference overload, this checks every connector, including any that are
            // not at the ends, and it applies no preference for connected ends.
            if (element is MEPCurve)
            {
                try
                {
                    var connectorManager = ((MEPCurve)element).ConnectorManager;
                    double nearestDistance = double.MaxValue;
                    if (connectorManager != null)
                    {
                        foreach (Connector connector in connectorManager.Connectors)
                        {
                            // Plain Euclidean distance is used, and the strict comparison keeps
                            // the first of equally near connectors.
                            double dist = connector.Origin.DistanceTo(point);
                            if (dist < nearestDistance)
                            {
                                nearestDistance = dist;
                                c = connector;
                            }
                        }
                    }
                }
                catch
                {
                    // Non-curve elements and failures both return null.
                    return null;
                }
            }

            return c;
        }
    }
}
