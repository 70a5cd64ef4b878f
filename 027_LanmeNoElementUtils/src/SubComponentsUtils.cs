/*
 * Navigates Revit family-instance nesting in both directions and resolves element ids owned by
 * curtain grids and curve elements into document elements. Downward walks start from
 * GetSubComponents, which resolves one level of child ids. GetAllSubcomonents and the
 * GetAllLowestLevelSubcomonents overloads recurse over those children, either keeping every
 * descendant or only childless leaves. Upward walks follow SuperComponent recursively to count
 * nesting depth, collect ancestors or find the topmost instance. The class holds no state: the
 * recursive methods share results only through caller-owned ref lists. Most methods swallow
 * exceptions and fall back to false, 0, null or a partially filled list.
 */
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Each lookup resolves ids through the document of the element or document passed in, so
    /// results reflect that document's current contents.
    /// </summary>
    public static class SubComponentsUtils
    {
        /// <summary>
        /// Mthdo for determeining is element subcomponent.
        /// </summary>
        /// <param name="parent">Component in which is searched is component listed in subcomponents</param>
        /// <param name="component">Element which is searhed as subcomponent</param>
        /// <remarks>Returns true or false.</remarks>
        public static bool IsSubcomponent(FamilyInstance parent, Element component)
        {
            // Anything thrown while walking the tree is swallowed, and the method falls through to
            // false.
            try
            {
                if (parent != null && component != null)
                {
                    // The whole descendant tree is gathered, not just direct children, so a
                    // component nested at any depth counts as a subcomponent of parent.
                    List<Element> subComponents = new List<Element>();
                    GetAllSubcomonents(parent, ref subComponents);
                    // An empty tree skips the scan and ends in false.
                    if (!CollectionUtils.IsNullOrEmptyIList(subComponents))
                    {
                        // Ids are matched by their IntOrLong values rather than by comparing the
                        // ElementId objects.
                        return subComponents.Any(sub => sub.Id.IntOrLong() == component.Id.IntOrLong());
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Method for determening is element subcomponent.
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public static bool IsSubcomponent(this Element component)
        {
            // The cast turns a non-FamilyInstance into null. Overload resolution picks the more
            // specific FamilyInstance overload below, so this is not self-recursion, and null maps
            // to false there.
            return IsSubcomponent(component as FamilyInstance);
        }
        /// <summary>
        /// Method for determine is element subcomponent.
        /// </summary>
        /// <param name="component">Element which is searched is subcomponent</param>
        /// <returns>Method returns true or false.</returns>
        public static bool IsSubcomponent(FamilyInstance component)
        {
            try
            {
                // The result is true only when the instance has a parent in the nesting. Top-level
                // instances and null both give false.
                return component?.SuperComponent != null;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Method for gettin all subcomponets from element.
        /// </summary>
        /// <param name="fi">Family Instance</param>
        /// <remarks>Method returns list of elements (subcomponents).</remarks>
        public static List<Element> GetSubComponents(this FamilyInstance fi)
        {
            // The list is created lazily, so callers receive null rather than an empty list when
            // nothing resolves, and must check for null.
            List<Element> list = null;
            // The document is required because each child id is resolved through it.
            if (fi?.Document != null)
            {
                // Only direct children are returned; deeper levels need the recursive methods.
                ICollection<ElementId> arg = fi.GetSubComponentIds();
                if (arg != null)
                {
                    foreach (ElementId item in arg)
                    {
                        // This uses ElementId's equality operator to skip null ids.
                        if (!(item == null))
                        {
                            // Ids that do not resolve to an element are dropped silently.
                            Element element = CollectorUtils.GetElement(fi.Document, item);
                            if (element != null)
                            {
                                if (list == null)
                                {
                                    list = new List<Element>();
                                }
                                list.Add(element);
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Method for getting all subcomponents from super component 
        /// </summary>
        /// <param name="superComponent">Super component</param>
        /// <param name="result">List in which all subcomponents are written</param>
        public static void GetAllSubcomonents(this FamilyInstance superComponent, ref List<Element> result)
        {
            // An exception ends the walk, leaving result with whatever was added so far.
            try
            {
                // The caller must pass a non-null result, and its existing contents act as the
                // visited set, so elements already present are not added or descended into again.
                if (superComponent != null)
                {
                    List<Element> subComponents = GetSubComponents(superComponent);
                    if (subComponents != null && subComponents.Count > 0)
                    {
                        foreach (Element sub in subComponents)
                        {
                            // The Id check keeps each element to one entry and stops repeated ids
                            // from being walked twice. The order is depth-first with each parent
                            // before its children. For example, if A holds B and E, and B holds C,
                            // result becomes B, C, E.
                            if (sub != null && !result.Any(x => x.Id == sub.Id))
                            {
                                result.Add(sub);
                                if (sub is FamilyInstance)
                                {
                                    FamilyInstance fi = sub as FamilyInstance;
                                    // Children are fetched here only to decide whether to recurse;
                                    // the recursive call fetches them again.
                                    List<Element> subsubComponents = SubComponentsUtils.GetSubComponents(fi);
                                    if (fi != null && subsubComponents != null && subsubComponents.Count > 0)
                                    {
                                        // Recursion depth equals nesting depth below
                                        // superComponent.
                                        GetAllSubcomonents(fi, ref result);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Recursive method for getting super component nest in which is component located.
        /// </summary>
        /// <param name="familyInstance">Family instance</param>
        /// <param name="levelNest">Level nest</param>
        public static int GetNestLevelNext(FamilyInstance familyInstance, ref int levelNest)
        {
            // familyInstance must not be null. A null input throws, and GetNestLevel turns that
            // into 0.
            if (familyInstance.SuperComponent != null)
            {
                // One is added per ancestor. For example, with C in B in A, starting at 0: C adds
                // 1, B adds 1, A has no parent, and the result is 2.
                levelNest++;
                // If an ancestor is not a FamilyInstance, it is still counted but the climb stops
                // there.
                if (familyInstance.SuperComponent is FamilyInstance)
                {
                    // The recursive return value is ignored; the count reaches the caller through
                    // the ref parameter.
                    GetNestLevelNext(familyInstance.SuperComponent as FamilyInstance, ref levelNest);
                }
            }
            // The caller's starting value is included, so a non-zero start offsets the depth.
            return levelNest;
        }
        /// <summary>
        /// Recursive method for getting super component nest in which is component located.
        /// </summary>
        /// <param name="familyInstance">Family instance</param>
        /// <param name="levelNest">Level nest</param>
        public static FamilyInstance GetNestLevelNextInstance(FamilyInstance familyInstance, ref int levelNest)
        {
            // The walk and counting match GetNestLevelNext, but this version returns the instance
            // where the climb stops.
            if (familyInstance.SuperComponent != null)
            {
                levelNest++;
                if (familyInstance.SuperComponent is FamilyInstance)
                {
                    // With C in B in A, starting at C, this returns A and adds 2 to levelNest.
                    return GetNestLevelNextInstance(familyInstance.SuperComponent as FamilyInstance, ref levelNest);
                }
            }
            // When the parent is not a FamilyInstance, the last FamilyInstance reached is
            // returned, with that parent already counted.
            return familyInstance;
        }
        /// <summary>
        /// Method for getting nest level of family instance.
        /// </summary>
        /// <param name="element">Element</param>
        /// <returns>Nest level</returns>
        public static int GetNestLevel(Element element)
        {
            try
            {
                // Counting from zero means a top-level instance returns 0 and a direct child
                // returns 1.
                int levelNest = 0;
                FamilyInstance instance = element as FamilyInstance;
                if (instance != null)
                {
                    return GetNestLevelNext(instance, ref levelNest);
                }
            }
            catch
            {
            }
            // Non-FamilyInstance input, null and exceptions all give 0.
            return 0;
        }
        /// <summary>
        /// Methods for extracing all supercomponents in which element is located.
        /// </summary>
        /// <param name="element">First element</param>
        /// <param name="foundElements">Results - list of super components</param>
        public static void GetAllSuperComponents(this Element element, ref List<Element> foundElements)
        {
            try
            {
                // A null list is replaced by a new one, which reaches the caller through ref.
                if (foundElements == null)
                {
                    foundElements = new List<Element>();
                }
                // The starting element goes in first, followed by its ancestors outward. For C in
                // B in A the list becomes C, B, A. No duplicate check is made against existing
                // entries.
                foundElements.Add(element);
                FamilyInstance fi = element as FamilyInstance;
                if (fi != null && fi.SuperComponent != null)
                {
                    // SuperComponent is passed as an Element, so a non-FamilyInstance ancestor is
                    // added and then the climb ends.
                    GetAllSuperComponents(fi.SuperComponent, ref foundElements);
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Method which handle situations in which super components are placed.
        /// </summary>
        /// <param name="elements">List of elements</param>
        public static List<Element> GetSuperComponents<T>(this List<T> elements)
            where T : Element
        {
            // Output has one entry per input, in the same order. Inputs sharing a top ancestor
            // therefore produce repeated entries.
            List<Element> array = new List<Element>();
            foreach (T el in elements)
            {
                if (el is FamilyInstance)
                {
                    // Each FamilyInstance is replaced by its topmost ancestor, which is null when
                    // the climb meets a non-FamilyInstance parent. Other elements pass through
                    // unchanged.
                    array.Add(GetSuperComponentFromElement(el as FamilyInstance));
                }
                else
                {
                    array.Add(el);
                }
            }
            return array;
        }
        /// <summary>
        /// Method for getting super component from element
        /// </summary>
        /// <param name="familyInstance">Element from which we belive that he have super component</param>
        /// <remarks>Returns super component or null if fails.</remarks>
        public static FamilyInstance GetSuperComponentFromElement(this FamilyInstance familyInstance)
        {
            try
            {
                // Base case: an instance with no parent is itself the top. A null input also
                // reaches this branch and returns null.
                if (familyInstance?.SuperComponent != null)
                {
                    // A parent that is not a FamilyInstance skips both returns and ends in null.
                    if (familyInstance.SuperComponent is FamilyInstance)
                    {
                        // With C in B in A, the call recurses from C to B to A and returns A.
                        return GetSuperComponentFromElement(familyInstance.SuperComponent as FamilyInstance);
                    }
                }
                else
                {
                    return familyInstance;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Method for deomposing element with subcomponents.
        /// </summary>
        /// <param name="superComponentElement">Super component</param>
        /// <param name="result">Result list in which are placed subcomponents</param>
        public static void GetAllLowestLevelSubcomonents(Element superComponentElement, ref List<Element> result, bool addMain = false, BuiltInCategory[] skipCategories = null)
        {
            // Flattens an element into its childless leaf components and appends them to result,
            // which must be non-null. For example, A holding E and B, with B holding C and D,
            // yields E, C, D in child order. With addMain, A follows those leaves.
            try
            {
                FamilyInstance superComponent = superComponentElement as FamilyInstance;
                if (superComponent != null)
                {
                    List<Element> subcomponneCollection = GetSubComponents(superComponent);
                    // Windows and doors are excluded only when skipCategories contains both
                    // OST_Doors and OST_Windows. Either one alone, or any other category, has no
                    // effect.
                    bool skipIfWindowOrDoor = skipCategories != null && skipCategories.Contains(BuiltInCategory.OST_Doors) && skipCategories.Contains(BuiltInCategory.OST_Windows);
                    if (subcomponneCollection != null && subcomponneCollection.Count > 0)
                    {
                        foreach (Element sub in subcomponneCollection)
                        {
                            // Children already in result are skipped, which keeps entries unique
                            // across repeated calls sharing the same list.
                            if (sub != null && result.All(x => x.Id != sub.Id))
                            {
                                FamilyInstance fam = sub as FamilyInstance;
                                if (fam != null)
                                {
                                    // A nested instance with its own children is recursed into
                                    // with addMain false, so intermediate instances are never
                                    // added, only their leaves.
                                    List<Element> subComponents = GetSubComponents(fam);
                                    if (subComponents != null && subComponents.Count > 0)
                                    {
                                        GetAllLowestLevelSubcomonents(fam, ref result, false, skipCategories);
                                    }
                                    else
                                    {
                                        // The empty branch drops a leaf window or door when
                                        // exclusion is on.
                                        if (skipIfWindowOrDoor && ElementInfoUtils.IsWindowOrDoor(sub))
                                        {

                                        }
                                        else
                                        {
                                            result.Add(sub);
                                        }
                                    }
                                }
                                else
                                {
                                    // Children that are not FamilyInstances are added without the
                                    // window/door check.
                                    result.Add(sub);
                                }
                            }
                        }
                        // A parent that has children is added only when addMain is true, and not
                        // when it is an excluded window or door. It is added after its leaves.
                        if (!addMain || (skipIfWindowOrDoor && ElementInfoUtils.IsWindowOrDoor(superComponent)))
                        {

                        }
                        else
                        {
                            result.Add(superComponent);
                        }
                    }
                    else
                    {
                        // An instance with no children counts as its own leaf, so it is added
                        // regardless of addMain unless excluded. It is not checked against result
                        // for duplicates.
                        if (skipIfWindowOrDoor && ElementInfoUtils.IsWindowOrDoor(superComponent))
                        {

                        }
                        else
                        {
                            result.Add(superComponent);
                        }
                    }
                }
                else if (superComponentElement != null)
                {
                    // A non-FamilyInstance input is added as-is, without the duplicate check.
                    result.Add(superComponentElement);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Method which checks whether element has subcomponents.
        /// </summary>
        /// <param name="fi">Family instance</param>
        /// <returns>Method returns true if is atleast 1 subcomponent otherwise false.</returns>
        public static bool HasSubComponents(FamilyInstance fi)
        {
            try
            {
                if (fi != null)
                {
                    // The children are resolved in full just to test the count. A null list,
                    // meaning none resolved, gives false.
                    List<Element> list = GetSubComponents(fi);
                    if (list != null && list.Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Method which checks whether element has subcomponents.
        /// </summary>
        /// <param name="el">Element</param>
        /// <returns>Method returns true if is atleast 1 subcomponent otherwise false.</returns>
        public static bool HasSubComponents(Element el)
        {
            try
            {
                // Only FamilyInstances can have subcomponents here; any other element gives false.
                if (el is FamilyInstance)
                {
                    return HasSubComponents(el as FamilyInstance);
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Method for extracting all super components from its subcomponents.
        /// </summary>
        /// <param name="superComponents">Elements</param>
        public static List<Element> GetAllLowestLevelSubcomonents(List<FamilyInstance> superComponents, bool skipWindowsDoors = false)
        {
            // One list is shared across all inputs, so duplicate filtering spans every input.
            List<Element> list = new List<Element>();
            try
            {
                foreach (FamilyInstance superComponent in superComponents)
                {
                    // The bool becomes an array with both categories, which is exactly what the
                    // inner method needs to switch window/door exclusion on.
                    GetAllLowestLevelSubcomonents(superComponent, ref list, false, skipWindowsDoors ? new[] { BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows } : null);
                    // The inner call already adds a childless instance, so the Id check keeps it
                    // from being added a second time.
                    if (!HasSubComponents(superComponent) && list.All(x => x.Id != superComponent.Id))
                    {
                        if (skipWindowsDoors && ElementInfoUtils.IsWindowOrDoor(superComponent))
                        {

                        }
                        else
                        {
                            list.Add(superComponent);
                        }
                    }
                }
            }
            catch
            {
            }
            // If an input throws, for example a null list, the partial list built so far is
            // returned.
            return list;
        }
        /// <summary>
        /// Method for extracting all super components from its subcomponents.
        /// </summary>
        /// <param name="superComponents">Elements</param>
        /// <param name="skipCategories">Must contain OST Doors and OST Windows to remove those elements from return</param>
        public static List<Element> GetAllLowestLevelSubcomonents(this List<Element> superComponents, BuiltInCategory[] skipCategories = null)
        {
            List<Element> list = new List<Element>();
            try
            {
                foreach (Element superComponent in superComponents)
                {
                    // FamilyInstances are flattened to their leaves. Other elements are kept
                    // unless they are excluded windows or doors.
                    if (superComponent is FamilyInstance)
                    {
                        GetAllLowestLevelSubcomonents(superComponent, ref list, false, skipCategories);
                    }
                    else
                    {
                        // The same rule applies: exclusion needs both OST_Doors and OST_Windows in
                        // skipCategories.
                        bool skipIfWindowOrDoor = skipCategories != null && skipCategories.Contains(BuiltInCategory.OST_Doors) && skipCategories.Contains(BuiltInCategory.OST_Windows);
                        if (skipIfWindowOrDoor && ElementInfoUtils.IsWindowOrDoor(superComponent))
                        {

                        }
                        else
                        {
                            // Non-FamilyInstance elements are not checked for duplicates, so
                            // repeated inputs appear repeatedly.
                            list.Add(superComponent);
                        }
                    }
                }
            }
            catch
            {
            }
            return list;
        }
        /// <summary>
        /// Method for getting curtain grid panels and mullions.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="curtainGrid">Curtain grid from which we get panels and mullions</param>
        /// <returns>List of elements.</returns>
        public static List<Element> GetAllCurtainGridPanelsAndMullions(Document document, CurtainGrid curtainGrid)
        {
            // Panels come first, then mullions. The list is created up front, so the result is
            // empty rather than null when nothing resolves.
            List<Element> panels = new List<Element>();
            try
            {
                // GetPanels and GetMullions return null when nothing resolves, which the null
                // checks here absorb.
                List<Element> panelList = GetPanels(document, curtainGrid);
                if (panelList != null && panelList.Count > 0)
                {
                    foreach (Element panel in panelList)
                    {
                        if (panel != null)
                        {
                            panels.Add(panel);
                        }
                    }
                }
                List<Element> mullionList = GetMullions(document, curtainGrid);
                if (mullionList != null && mullionList.Count > 0)
                {
                    foreach (Element mulion in mullionList)
                    {
                        if (mulion != null)
                        {
                            panels.Add(mulion);
                        }
                    }
                }
            }
            catch
            {
            }
            return panels;
        }
        /// <summary>
        /// Method for getting subcomponents as ElementSet.
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        public static ElementSet GetSubComponentsAsElementSet(FamilyInstance fi)
        {
            // GetSubComponents may return null, which is passed straight to the conversion.
            return GeneralUtils.ConvertToElementSet(GetSubComponents(fi));
        }
        /// <summary>
        /// Method for getting panels from curtain grid.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of Elements.</returns>
        public static List<Element> GetPanels(Document document, CurtainGrid curtainGrid)
        {
            // This method has no try block, so exceptions from the grid or lookup reach the
            // caller. It returns null when no panel id resolves.
            List<Element> list = null;
            if (curtainGrid != null && document != null)
            {
                ICollection<ElementId> panelIds = curtainGrid.GetPanelIds();
                if (panelIds != null)
                {
                    foreach (ElementId item in panelIds)
                    {
                        if (!(item == null))
                        {
                            Element element = CollectorUtils.GetElement(document, item);
                            if (element != null)
                            {
                                if (list == null)
                                {
                                    list = new List<Element>();
                                }
                                list.Add(element);
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Method for getting mullions from curtain grid.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of Elements.</returns>
        public static List<Element> GetMullions(Document document, CurtainGrid curtainGrid)
        {
            // This mirrors GetPanels but reads mullion ids, and is likewise null when nothing
            // resolves.
            List<Element> list = null;
            if (curtainGrid != null && document != null)
            {
                ICollection<ElementId> mullions = curtainGrid.GetMullionIds();
                if (mullions != null)
                {
                    foreach (ElementId item in mullions)
                    {
                        if (!(item == null))
                        {
                            Element element = CollectorUtils.GetElement(document, item);
                            if (element != null)
                            {
                                if (list == null)
                                {
                                    list = new List<Element>();
                                }
                                list.Add(element);
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Method for getting all curtain grid cells.
        /// </summary>
        /// <param name="curtainGrid">CurtainGrid</param>
        public static List<CurtainCell> GetCurtainGridCell(CurtainGrid curtainGrid)
        {
            // The result is null when curtainGrid is null or GetCurtainCells throws.
            List<CurtainCell> cells = null;
            try
            {
                cells = curtainGrid.GetCurtainCells().ToList();
            }
            catch
            {
            }
            return cells;
        }
        /// <summary>
        /// Method for getting all Ugridlines from curtain grid .
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of ugridlines.</returns>
        public static List<Element> GetCurtainGridUGridLines(Document doc, CurtainGrid curtainGrid)
        {
            // The result is null when the grid has no U lines, none resolve, or the lookup throws.
            // A partial list is lost on exception, since the variable is returned as left.
            List<Element> elements = null;
            try
            {
                ICollection<ElementId> uGridLineIds = curtainGrid.GetUGridLineIds();
                if (uGridLineIds != null && uGridLineIds.Count > 0)
                {
                    foreach (ElementId item in uGridLineIds)
                    {
                        // InvalidElementId is skipped before lookup, and elements are fetched
                        // directly through doc.GetElement.
                        if (item != null && item != ElementId.InvalidElementId)
                        {
                            Element element = doc.GetElement(item);
                            if (element != null)
                            {
                                if (elements == null)
                                {
                                    elements = new List<Element>();
                                }
                                elements.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return elements;
        }
        /// <summary>
        /// Method for getting all Vgridlines from curtain grid .
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of vgridlines.</returns>
        public static List<Element> GetCurtainGridVGridLines(Document doc, CurtainGrid curtainGrid)
        {
            // This mirrors the U grid line method for the V direction.
            List<Element> elements = null;
            try
            {
                ICollection<ElementId> vGridLineIds = curtainGrid.GetVGridLineIds();
                if (vGridLineIds != null && vGridLineIds.Count > 0)
                {
                    foreach (ElementId item in vGridLineIds)
                    {
                        if (item != null && item != ElementId.InvalidElementId)
                        {
                            Element element = doc.GetElement(item);
                            if (element != null)
                            {
                                if (elements == null)
                                {
                                    elements = new List<Element>();
                                }
                                elements.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return elements;
        }
        /// <summary>
        /// Method for getting all mullions from curtain grid .
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of Mullions.</returns>
        public static List<Mullion> GetCurtainGridMullions(Document document, CurtainGrid curtainGrid)
        {
            List<Mullion> elements = null;
            try
            {
                ICollection<ElementId> mulionIds = curtainGrid.GetMullionIds();
                if (mulionIds != null && mulionIds.Count > 0)
                {
                    foreach (ElementId item in mulionIds)
                    {
                        if (item != null && item != ElementId.InvalidElementId)
                        {
                            // The type pattern keeps only Mullion instances; ids resolving to
                            // other classes are dropped.
                            if (document.GetElement(item) is Mullion element)
                            {
                                if (elements == null)
                                {
                                    elements = new List<Mullion>();
                                }
                                elements.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return elements;
        }
        /// <summary>
        /// Method for getting all panels from curtain grid.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="curtainGrid">Curtain grid</param>
        /// <returns>List of panellist.</returns>
        public static List<FamilyInstance> GetCurtainGridPanels(Document document, CurtainGrid curtainGrid)
        {
            List<FamilyInstance> elements = null;
            try
            {
                ICollection<ElementId> panelIds = curtainGrid.GetPanelIds();
                if (panelIds != null && panelIds.Count > 0)
                {
                    foreach (ElementId item in panelIds)
                    {
                        if (item != null && item != ElementId.InvalidElementId)
                        {
                            // Only panels that are FamilyInstances are kept; panel ids resolving
                            // to other element classes are dropped.
                            if (document.GetElement(item) is FamilyInstance element)
                            {
                                if (elements == null)
                                {
                                    elements = new List<FamilyInstance>();
                                }
                                elements.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return elements;
        }
        /// <summary>
        /// Method for getting linestyles.
        /// </summary>
        /// <param name="curveElement">Curve element</param>
        /// <returns>List of elements.</returns>
        public static List<Element> GetLineStyles(CurveElement curveElement)
        {
            List<Element> lineStyleList = null;
            try
            {
                // Styles are resolved through the curve element's own document. A null
                // curveElement throws inside the try and yields null.
                ICollection<ElementId> lineStyleIds = curveElement.GetLineStyleIds();
                if (lineStyleIds != null && lineStyleIds.Count > 0)
                {
                    foreach (ElementId item in lineStyleIds)
                    {
                        if (item != null && item != ElementId.InvalidElementId)
                        {
                            Element element = curveElement.Document.GetElement(item);
                            if (element != null)
                            {
                                if (lineStyleList == null)
                                {
                                    lineStyleList = new List<Element>();
                                }
                                lineStyleList.Add(element);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return lineStyleList;
        }
        /// <summary>
        /// Method for extracting super component from element.
        /// Climbs up until the passed element is reached.
        /// </summary>
        /// <param name="familyInstance">Element</param>
        /// <param name="stopAt">Stop</param>
        public static FamilyInstance GetSuperComponentFromElementStopAtPassedElement(FamilyInstance familyInstance, Element stopAt)
        {
            try
            {
                // This climbs like GetSuperComponentFromElement but halts one level below stopAt.
                // With C in B in A and stopAt A, C moves to B, B's parent is A, so B is returned.
                if (familyInstance != null && familyInstance.SuperComponent != null)
                {
                    if (familyInstance.SuperComponent is FamilyInstance super)
                    {
                        // stopAt must be non-null; otherwise this throws and the method returns
                        // null.
                        if (super.Id == stopAt.Id)
                        {
                            return familyInstance;
                        }
                        return GetSuperComponentFromElementStopAtPassedElement(super, stopAt);
                    }
                }
                else
                {
                    // If stopAt is never met, the climb ends at the topmost instance, which is
                    // returned. A null input also lands here and returns null.
                    return familyInstance;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Method for extracting family instances by temporary deleting main element.
        /// </summary>
        /// <param name="elem"></param>
        public static List<Element> GetSubElementsByDeleting(Element elem)
        {
            List<Element> elements = new List<Element>();
            try
            {
                ICollection<ElementId> deletedElements = null;
                // A SubTransaction can only start inside an open Transaction on the same document,
                // so callers must already have one running.
                using (SubTransaction t = new SubTransaction(elem.Document))
                {
                    t.Start();
                    // The delete reports every id removed along with elem, which is how its
                    // dependent elements are discovered.
                    deletedElements = DocumentUtils.DeleteElement(elem.Document, elem.Id);
                    // Rolling back restores the deleted elements, so the ids collected above
                    // resolve again in the loop below.
                    t.RollBack();
                }
                if (deletedElements != null && deletedElements.Count > 0)
                {
                    foreach (ElementId deletedElement in deletedElements)
                    {
                        // Each id is resolved in its own try, so one failing lookup does not drop
                        // the rest.
                        try
                        {
                            // elem itself appears among the deleted ids and is excluded from the
                            // result.
                            if (deletedElement != elem.Id)
                            {
                                Element cc = CollectorUtils.GetElement(elem.Document, deletedElement);
                                if (cc != null)
                                {
                                    elements.Add(cc);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return elements;
        }
    }
}
