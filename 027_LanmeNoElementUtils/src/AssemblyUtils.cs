/*
 * Helpers for Revit assembly instances: reading an assembly name from an element parameter,
 * filtering assembly ids, generating assembly views and sheets, finding an assembly's views,
 * sheets, members and main elements, editing membership, and orienting an assembly's transform.
 * Element lookups go through CollectorUtils, and nested family trees are walked through
 * SubComponentsUtils. Nearly every method catches and discards exceptions, so a failure shows up
 * only as an empty list, null, false or zero. The membership and creation methods change the
 * model, so they need whatever transaction context the Revit API requires for such edits.
 */
using LanmeNo.ElementUtils.Comparers;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.ElementUtils;

public static class AssemblyUtils
{
    /// <summary>
    /// Reads the string value of the "FM SortMark" parameter. If the element is null, the parameter
    /// is missing or the lookup throws, the result stays the empty string; otherwise it is whatever
    /// AsString returns.
    /// </summary>
    public static string GetAssemblyName(Element superComponent)
    {
        string name = "";
        try
        {
            if (superComponent is not null)
            {
                var par = ParameterUtilsAc.GetParameter(superComponent, "FM SortMark");
                if (par is not null)
                {
                    name = par.AsString();
                }
            }
        }
        catch
        {
            
        }

        return name;
    }

    /// <summary>
    /// Keeps one id per assembly type name, and the first occurrence wins. For example, ids 5, 7
    /// and 9 whose assemblies have type names "A", "A" and "B" give [5, 9]. Null ids, invalid ids,
    /// repeated ids and ids that do not resolve to an AssemblyInstance are skipped.
    /// </summary>
    public static List<ElementId> GetUniqeAssemblies(Document doc, List<ElementId> createdAssemblies)
    {
        List<ElementId> uniqueAssemblyIds = new List<ElementId>();
        List<string> names = new List<string>();

        try
        {
            foreach (var elId in createdAssemblies)
            {
                // Ids are compared by their numeric value through IntOrLong, so two distinct
                // ElementId objects with the same value count as duplicates.
                if (elId is not null && elId != ElementId.InvalidElementId &&
                    !uniqueAssemblyIds.Any(x => x.IntOrLong() == elId.IntOrLong()))
                {
                    // A failure on one id is swallowed here so that the remaining ids are still
                    // processed.
                    try
                    {
                        var assembly = CollectorUtils.GetElement(doc, elId) as AssemblyInstance;
                        if (assembly is not null && !names.Contains(assembly.AssemblyTypeName))
                        {
                            names.Add(assembly.AssemblyTypeName);
                            uniqueAssemblyIds.Add(elId);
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

        return uniqueAssemblyIds;
    }

    /// <summary>The views of the document that belong to the assembly.</summary>
    public static List<View> GetAllAssemblyViews(this AssemblyInstance assembly)
    {
        // Scans every View in the assembly's document and keeps those associated with this
        // assembly. There is no null guard, so a null assembly throws to the caller.
        return new FilteredElementCollector(assembly.Document).OfClass(typeof(View)).Cast<View>()
            .Where(view => view.AssociatedAssemblyInstanceId == assembly.Id).ToList();
    }

    /// <summary>
    /// For each assembly, creates a 3D orthographic view, three detail sections, a part list and a
    /// material takeoff, then one sheet, and sets them to scale 100. Returns how many assemblies
    /// got through every step without an exception. A failing assembly is skipped and does not stop
    /// the others, but any views created before the failure are left as they are.
    /// </summary>
    public static int CreateAllAssemblyViews(Document doc, List<ElementId> assemblyIds)
    {
        int counter = 0;
        try
        {
            foreach (var assemblyId in assemblyIds)
            {
                try
                {
                    var view3d = AssemblyViewUtils.Create3DOrthographic(doc, assemblyId);
                    var detailViewXZ = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationTop);
                    var detailViewYZ = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationBottom);
                    var detailViewXY = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationLeft);
                    var partListView = AssemblyViewUtils.CreatePartList(doc, assemblyId);
                    var schedule = AssemblyViewUtils.CreateMaterialTakeoff(doc, assemblyId);
                    view3d.SetViewScale(100);
                    detailViewXZ.SetViewScale(100);
                    detailViewYZ.SetViewScale(100);
                    detailViewXY.SetViewScale(100);
                    partListView.SetViewScale(100);
                    schedule.SetViewScale(100);

                    // Only the first title block symbol is used, because the loop breaks after one
                    // sheet. With no title blocks, the sheet is created with an id of -1 and its
                    // scale is not set.
                    var familySymbols = CollectorUtils.GetTitleBlocksFamilySymbols(doc);
                    if (familySymbols is not null && familySymbols.Count > 0)
                    {
                        foreach (var titleBlock in familySymbols)
                        {
                            AssemblyViewUtils.CreateSheet(doc, assemblyId, titleBlock.Id).SetViewScale(100);
                            break;
                        }
                    }
                    else
                    {
                        AssemblyViewUtils.CreateSheet(doc, assemblyId, ElementIdWrapper.Create(-1L));
                    }

                    counter++;
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        return counter;
    }
    /// <summary>
    /// Same flow as CreateAllAssemblyViews, but it creates four detail sections (top, left, section
    /// B and right elevation) instead of three. The counter again counts only assemblies for which
    /// every step succeeded.
    /// </summary>
    public static int CreateAllAssemblyViewsSmartWalls(Document doc, List<ElementId> assemblyIds)
    {
        int counter = 0;
        try
        {
            foreach (var assemblyId in assemblyIds)
            {
                try
                {
                    var view3d = AssemblyViewUtils.Create3DOrthographic(doc, assemblyId);
                    var detailViewXZ = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationTop);
                    var detailViewYZ = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationLeft);
                    var detailViewXY = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.DetailSectionB);
                    var cornerFormSF = AssemblyViewUtils.CreateDetailSection(doc, assemblyId,
                        AssemblyDetailViewOrientation.ElevationRight);
                    var partListView = AssemblyViewUtils.CreatePartList(doc, assemblyId);
                    var schedule = AssemblyViewUtils.CreateMaterialTakeoff(doc, assemblyId);
                    view3d.SetViewScale(100);
                    detailViewXZ.SetViewScale(100);
                    detailViewYZ.SetViewScale(100);
                    detailViewXY.SetViewScale(100);
                    cornerFormSF.SetViewScale(100);
                    partListView.SetViewScale(100);
                    schedule.SetViewScale(100);

                    var familySymbols = CollectorUtils.GetTitleBlocksFamilySymbols(doc);
                    if (familySymbols is not null && familySymbols.Count > 0)
                    {
                        foreach (var titleBlock in familySymbols)
                        {
                            AssemblyViewUtils.CreateSheet(doc, assemblyId, titleBlock.Id).SetViewScale(100);
                            break;
                        }
                    }
                    else
                    {
                        AssemblyViewUtils.CreateSheet(doc, assemblyId, ElementIdWrapper.Create(-1L));
                    }

                    counter++;
                }
                catch
                {
                }
            }
        }
        catch
        {
        }

        return counter;
    }

    /// <summary>
    /// Collects every sheet instance in the assembly's document whose associated assembly is this
    /// one. A null assembly gives an empty list, and a sheet whose check throws is skipped without
    /// ending the scan.
    /// </summary>
    public static List<ViewSheet> GetAssemblySheets(AssemblyInstance assembly)
    {
        List<ViewSheet> result = new List<ViewSheet>();
        try
        {
            if (assembly is not null)
            {
                FilteredElementCollector collector = new FilteredElementCollector(assembly.Document);
                collector.OfClass(typeof(ViewSheet)).WhereElementIsNotElementType();
                foreach (var el in collector)
                {
                    if (el is ViewSheet vSheet)
                    {
                        try
                        {
                            if (vSheet.AssociatedAssemblyInstanceId == assembly.Id)
                            {
                                result.Add(vSheet);
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                }
            }
        }
        catch (Exception)
        {

        }

        return result;
    }

    /// <summary>
    /// Resolves an assembly in a fixed order: first the assembly the element belongs to, then the
    /// assembly a view is associated with, then the element itself if it is an AssemblyInstance.
    /// Because membership is checked first, an assembly instance that is a member of another
    /// assembly returns the containing one. Null input or a thrown exception returns null.
    /// </summary>
    public static AssemblyInstance GetAssemblyFromElement(this Element e)
    {
        try
        {
            if (e is not null)
            {
                //Element is in assembly
                if (e.AssemblyInstanceId != ElementId.InvalidElementId)
                {
                    return CollectorUtils.GetElement(e.Document, e.AssemblyInstanceId) as AssemblyInstance;
                }

                //current View is AssemblyView
                if (e is View v && v.AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
                {
                    return CollectorUtils.GetElement(v.Document, v.AssociatedAssemblyInstanceId) as AssemblyInstance;
                }

                //is element assembly
                if (e is AssemblyInstance assIns) return assIns;
            }
        }
        catch
        {
            
        }

        return null;
    }

    /// <summary>
    /// True only for a non-null view whose associated assembly id is valid.
    /// </summary>
    public static bool IsAssemblyView(View view)
    {
        if (view is not null && view.AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
            return true;

        return false;
    }

    /// <summary>
    /// Wraps a single member id in a list so it can go through AddMemberIds. The instance passed by
    /// ref is never reassigned, and any API rejection is swallowed.
    /// </summary>
    public static void AddMember(ref AssemblyInstance assemblyInstance, Element member)
    {
        try
        {
            if (assemblyInstance is null || member is null) return;

            var memberIdsToAdd = new List<ElementId>();
            memberIdsToAdd.Add(member.Id);
            assemblyInstance.AddMemberIds(memberIdsToAdd);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Adds members by their ids. A null list returns early, but an empty list still reaches
    /// AddMemberIds, and any exception from it is swallowed.
    /// </summary>
    public static void AddMembers(ref AssemblyInstance assemblyInstance, List<Element> membersToAdd)
    {
        try
        {
            if (assemblyInstance is null || membersToAdd is null) return;
            var menbersIds = membersToAdd.Select(x => x.Id).ToList();
            assemblyInstance.AddMemberIds(menbersIds);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Removes members by their ids. A null instance or a null list returns without doing anything.
    /// </summary>
    public static void RemoveMembers(ref AssemblyInstance assemblyInstance, List<Element> membersToDelete)
    {
        try
        {
            if (assemblyInstance is null || membersToDelete is null) return;
            var menbersIds = membersToDelete.Select(x => x.Id).ToList();
            assemblyInstance.RemoveMemberIds(menbersIds);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns early for a null instance or an empty list. A null list passes this guard, and
    /// whatever RemoveMemberIds then throws is swallowed.
    /// </summary>
    public static void RemoveMembers(ref AssemblyInstance assemblyInstance, List<ElementId> membersToDelete)
    {
        try
        {
            if (assemblyInstance is null || (membersToDelete is not null && !membersToDelete.Any())) return;
            assemblyInstance.RemoveMemberIds(membersToDelete);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Makes the destination view a member of the assembly the source view is associated with. It
    /// does nothing when the source view has no assembly, and errors, including a null source, end
    /// silently in the catch.
    /// </summary>
    public static void CopyAssemblyInstanceId(View source, ref View destination)
    {
        try
        {
            if (source.AssociatedAssemblyInstanceId == ElementId.InvalidElementId) return;
            var assemblyInstance = GetAssemblyInstance(source);
            AddMember(ref assemblyInstance, destination);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns null for a null view, for a view with no assembly, or when the lookup throws. The
    /// cast also yields null if the associated id is not an AssemblyInstance.
    /// </summary>
    public static AssemblyInstance GetAssemblyInstance(View view)
    {
        try
        {
            if (view == null) return null;
            if (view.AssociatedAssemblyInstanceId == ElementId.InvalidElementId) return null;
            return CollectorUtils.GetElement(view.Document, view.AssociatedAssemblyInstanceId) as AssemblyInstance;
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Resolves each direct member id to an element and drops ids that resolve to null or throw, so
    /// the list can be shorter than GetMemberIds. A null instance gives an empty list.
    /// </summary>
    public static List<Element> GetMembers(this AssemblyInstance assemblyInstance)
    {
        var result = new List<Element>();

        try
        {
            if (assemblyInstance is not null)
            {
                var ids = assemblyInstance.GetMemberIds().ToList();
                foreach (var elId in ids)
                {
                    try
                    {
                        var el = CollectorUtils.GetElement(assemblyInstance.Document, elId);
                        if (el is not null) 
                        {
                            result.Add(el);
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

        return result;
    }

    /// <summary>
    /// Unlike the List&lt;Element&gt; overload, this one skips the API call entirely for a null or
    /// empty list.
    /// </summary>
    public static void AddMembers(ref AssemblyInstance assembly, List<ElementId> membersToAdd)
    {
        try
        {
            if (assembly is not null && membersToAdd is not null && membersToAdd.Count > 0)
            {
                assembly.AddMemberIds(membersToAdd);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Appends leaf elements to the caller's list, which may already hold entries. A family
    /// instance with subcomponents is expanded by SubComponentsUtils. Any other member is added
    /// only if no element with the same Id is already in the list. There is no try/catch here, so
    /// exceptions reach the caller.
    /// </summary>
    public static void GetAllLowestLevelSubcomonents(AssemblyInstance assembly,
        ref List<Element> elementsForTag)
    {
        if (assembly is not null)
        {
            var members = GetMembers(assembly);
            if (members is not null && members.Count > 0)
            {
                foreach (var member in members)
                {
                    if (member is FamilyInstance)
                    {
                        FamilyInstance familyInstHost = member as FamilyInstance;
                        if (familyInstHost is not null)
                        {
                            var subComponets = SubComponentsUtils.GetSubComponents(familyInstHost);
                            if (subComponets is not null && subComponets.Count > 0)
                            {
                                SubComponentsUtils.GetAllLowestLevelSubcomonents(familyInstHost,
                                    ref elementsForTag);
                            }
                            else
                            {
                                if (!elementsForTag.Any(x => x.Id == member.Id))
                                {
                                    elementsForTag.Add(member);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!elementsForTag.Any(x => x.Id == member.Id))
                        {
                            elementsForTag.Add(member);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Builds the flattened set of elements in an assembly. Direct members that belong to a nested
    /// family tree are replaced by the lowest-level elements of that tree's root, while standalone
    /// family instances and non-family elements are kept as they are. The HashSet compares elements
    /// by UniqueId, so an element reached through several paths appears once.
    /// </summary>
    public static List<Element> GetAllAssemblyElements(this AssemblyInstance assemblyInstance)
    {
        HashSet<Element> allassemboElements =
            new HashSet<Element>(new ElementEqualityComparerByUniqueId<Element>());

        if (assemblyInstance?.Document is not null)
        {
            List<Element> directMemebersOfRootAssembly = new List<Element>();

            var ids = assemblyInstance.GetMemberIds();
            if (ids is not null && ids.Count > 0)
            {
                foreach (var memberId in ids)
                {
                    var member = CollectorUtils.GetElement(assemblyInstance.Document, memberId);
                    if (member is not null)
                    {
                        directMemebersOfRootAssembly.Add(member);
                    }
                }

                if (directMemebersOfRootAssembly.Count > 0)
                {
                    // Remembers the root super components already expanded. For example, if host H
                    // and its subcomponents S1 and S2 are all members, S1 resolves to H and
                    // expands H's tree, and then S2 and H find H already recorded and add nothing
                    // more.
                    HashSet<long> rootMemebers = new HashSet<long>();
                    foreach (var element in directMemebersOfRootAssembly)
                    {
                        if (element is not null && element.Id != ElementId.InvalidElementId)
                        {
                            if (element is FamilyInstance famInst)
                            {
                                //Element is SubComponent or host
                                if (famInst.GetSubComponentIds().Count > 0 || famInst.SuperComponent is not null)
                                {
                                    var root = SubComponentsUtils.GetSuperComponentFromElement(famInst);
                                    if (root is not null && !rootMemebers.Contains(root.Id.IntOrLong()))
                                    {
                                        rootMemebers.Add(root.Id.IntOrLong());
                                        var allLowestMembers = new List<Element>();
                                        SubComponentsUtils.GetAllLowestLevelSubcomonents(root, ref allLowestMembers, false);
                                        {
                                            if (allLowestMembers is not null && allLowestMembers.Count > 0)
                                            {
                                                foreach (var el in allLowestMembers)
                                                {
                                                    allassemboElements.Add(el);
                                                }
                                            }
                                        }
                                    }
                                }
                                //Standalone element
                                else
                                {
                                    allassemboElements.Add(element);
                                }
                            }
                            else //Non family instance elements
                            {
                                allassemboElements.Add(element);
                            }
                        }
                    }
                }
            }
        }

        // Final pass drops any element whose id is invalid.
        return allassemboElements.ToList().Where(x => x.Id != ElementId.InvalidElementId).ToList();
    }
    /// <summary>
    /// Rotates the assembly about the Z axis, around its location point, so that its reference
    /// direction (-Y, or +Y when flipFrontView is set) points along transformDirection. During an
    /// update, the rotation is applied only when flipFrontView is set. Returns true only if a new
    /// transform was actually set. An equal transform, null arguments, a blocked update or an
    /// exception all return false.
    /// </summary>
    public static bool SetAssemblyTransform(AssemblyInstance instance, XYZ transformDirection, Element mainElement, bool flipFrontView = false, bool isUpdateOperation = false)
    {
        try
        {
            // The & operator binds tighter than ||, so this reads as "not an update, or an update
            // with flip".
            bool canSetTransform = !isUpdateOperation || isUpdateOperation & flipFrontView;
            if (instance is not null && transformDirection is not null && canSetTransform)
            {
                XYZ origin = XYZ.BasisY.Negate();
                if (flipFrontView) origin = XYZ.BasisY;

                // The angle is measured on the XY plane from the reference direction to the
                // target. For example, with a reference of -Y and a target of +X the angle is π/2,
                // since rotating -Y counterclockwise by 90° gives +X.
                var rotation = origin.AngleOnPlaneTo(transformDirection, XYZ.BasisZ);
                var transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, rotation,
                      LocationUtils.GetLocationPointPoint(instance));
                // The origin is set explicitly to the location point, so the transform's origin
                // equals that point after the rotation is built.
                transform.Origin = LocationUtils.GetLocationPointPoint(instance);
                if (!TransformUtils.IsTwoTransformsEqual(instance.GetTransform(), transform, false))
                {
                    instance.SetTransform(transform);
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
    /// Returns null for a null assembly; otherwise the instance's current transform.
    /// </summary>
    public static Transform GetAssemblyTransform(AssemblyInstance assemblie)
    {
        Transform trf = null;
        if (assemblie is not null)
        {
            trf = assemblie.GetTransform();
        }

        return trf;
    }

    /// <summary>
    /// Keeps the ids of assemblies that allow assembly view creation. A null entry or an entry that
    /// throws is skipped individually, and a null list gives an empty result.
    /// </summary>
    public static List<ElementId> GetCreatedAssembliesForViews(List<AssemblyInstance> createdAssemblies)
    {
        var assembliesForViews = new List<ElementId>();
        try
        {
            if (createdAssemblies is not null)
            {
                foreach (var assemblie in createdAssemblies)
                {
                    try
                    {
                        if (assemblie.AllowsAssemblyViewCreation())
                        {
                            assembliesForViews.Add(assemblie.Id);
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

        return assembliesForViews;
    }

    /// <summary>
    /// Convenience overload that discards the member list.
    /// </summary>
    public static Element GetMainElementOfAssembly(this AssemblyInstance assemblyInstance)
    {
        return GetMainElementOfAssembly(assemblyInstance, out _);
    }
    
    /// <summary>
    /// Takes the first resolved member. If that member's category differs from the assembly's
    /// naming category, it takes the first member that does match, which may be null if none
    /// matches. The out list holds every resolved member, or stays empty for a null assembly.
    /// </summary>
    public static Element GetMainElementOfAssembly(this AssemblyInstance assemblyInstance, out List<Element> members)
    {
        members = new List<Element>();
        Element result = null;

        try
        {
            if (assemblyInstance is not null)
            {
                 members = GetMembers(assemblyInstance);
                 result = members.FirstOrDefault();
                 if (result is not null && result.Category.Id != assemblyInstance.NamingCategoryId)
                 {
                     result = members.FirstOrDefault(x => x.Category.Id == assemblyInstance.NamingCategoryId);
                 }
            }
        }
        catch
        {
            
        }

        return result;
    }

    public static List<Element> GetMainElementsOfAssembly(this AssemblyInstance assemblyInstance)
    {
        return GetMainElementsOfAssembly(assemblyInstance, out _);
    }

    /// <summary>
    /// Starts with all members in the assembly's naming category. When searchTopNestOrHostedLevel
    /// is set and more than one candidate is found, it narrows them to those at the smallest
    /// positive nest level plus those not hosted by another candidate. The caller-supplied
    /// getHostElementCS resolves hosts; if it is null, every host counts as absent. If the
    /// narrowing finds nothing, the original candidates are kept.
    /// </summary>
    public static List<Element> GetMainElementsOfAssembly(this AssemblyInstance assemblyInstance, out List<Element> members, bool searchTopNestOrHostedLevel = false, Func<Element, Element> getHostElementCS = null)
    {
        members = new List<Element>();
        List<Element> mainElements = new List<Element>();

        try
        {
            members = GetMembers(assemblyInstance);
            mainElements = members.FindAll(x => x.Category.Id == assemblyInstance.NamingCategoryId);

            //for multi-level assembly we find main element by the highest nested level;
            if (searchTopNestOrHostedLevel && mainElements.Count() > 1)
            {
                //highest nested level elements
                List<int> nestedLvls = new List<int>();
                for (int i = 0; i < mainElements.Count(); i++)
                {
                    int nest = SubComponentsUtils.GetNestLevel(mainElements[i]);
                    nestedLvls.Add(nest);
                }

                //hosted elements
                List<long> hostIds = new List<long>();
                for (int i = 0; i < mainElements.Count(); i++)
                {
                    var host = getHostElementCS?.Invoke(mainElements[i]);
                    if (host is null)
                    {
                        // An element without a host is recorded as the invalid id, which never
                        // matches a real candidate id.
                        hostIds.Add(ElementId.InvalidElementId.IntOrLong());
                    }
                    else
                    {
                        hostIds.Add(host.Id.IntOrLong());
                    }
                }

                List<Element> mainHostedElements = new List<Element>();
                // This filter runs only if at least one candidate has a host. It then keeps each
                // candidate whose host is not another candidate. For example, if A is hosted on B
                // and both are candidates, B is kept, and A is dropped.
                if (hostIds.Any(x => x != ElementId.InvalidElementId.IntOrLong()))
                {
                    for (int i = 0; i < mainElements.Count; i++)
                    {
                        var mainEl = mainElements[i];
                        if (!mainElements.Any(x => x.Id.IntOrLong() == hostIds[i]))
                        {
                            mainHostedElements.Add(mainEl);
                        }
                    }
                }

                List<Element> mainNestedElements = new List<Element>();
                if (nestedLvls.Any(x => x != 0))
                {
                    // Picks the smallest nest level above zero among the candidates. For example,
                    // with levels [0, 2, 1, 1], the value is 1, and the two level-1 elements are
                    // kept.
                    var maxNestLvl = nestedLvls.Where(x => x > 0).Min();
                    if (maxNestLvl > 0)
                    {
                        for (int i = 0; i < mainElements.Count; i++)
                        {
                            var mainEl = mainElements[i];
                            if (nestedLvls[i] == maxNestLvl)
                            {
                                mainNestedElements.Add(mainEl);
                            }
                        }
                    }
                }

                // Nested picks come first in the result, followed by hosted picks. An element that
                // qualifies under both rules is added twice.
                if (mainNestedElements.Count > 0 || mainHostedElements.Count > 0)
                {
                    mainElements = mainNestedElements;
                    mainElements.AddRange(mainHostedElements);
                }
            }
        }
        catch
        {
            
        }

        return mainElements;
    }

    /// <summary>
    /// Checks each id on its own against the assembly and adds only the ids Revit accepts, in one
    /// AddMemberIds call. An empty result skips the call, and a null id list ends in the catch.
    /// </summary>
    public static void AddValidMembers(this AssemblyInstance assembly, List<ElementId> memberToAdd)
    {
        try
        {
            if (assembly is not null)
            {
                var idsToAdd = memberToAdd.Where(memeberToAdd =>
                        AssemblyInstance.AreElementsValidForAssembly(assembly.Document,
                            new ElementId[1] { memeberToAdd }, assembly.Id))
                    .ToList();
                if (idsToAdd.Any())
                {
                    assembly.AddMemberIds(idsToAdd);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns every AssemblyType element type in the document, as gathered by CollectorUtils.
    /// </summary>
    public static List<AssemblyType> GetAllAssemblyTypes(Document doc)
    {
        return CollectorUtils.GetElementTypes<AssemblyType>(doc);
    }
    /// <summary>
    /// True when no assembly type has exactly this name; the comparison is ordinal and
    /// case-sensitive. A null document or a blank name returns false.
    /// </summary>
    public static bool IsAssemblyTypeNameUnocuppied(this Document doc, string name)
    {
        if (doc is not null && !string.IsNullOrWhiteSpace(name))
        {
            var allAssembliesType = GetAllAssemblyTypes(doc);
            return allAssembliesType.All(x => x.Name != name);
        }

        return false;
    }

    /// <summary>
    /// Returns every AssemblyInstance in the document, as gathered by CollectorUtils.
    /// </summary>
    public static List<AssemblyInstance> GetAllAssemblyInstances(Document doc)
    {
        return CollectorUtils.GetElements<AssemblyInstance>(doc);
    }
    /// <summary>
    /// Checks whether other instances share this assembly's type name. A null assembly returns
    /// false.
    /// </summary>
    public static bool HasMoreThanOneAssemblyInstance(this AssemblyInstance assemblie)
    {
        if (assemblie is not null)
        {
            return HasMoreThanOneAssemblyInstance(assemblie.Document, assemblie.AssemblyTypeName);
        }

        return false;
    }
    /// <summary>
    /// Counts every instance whose type name matches and returns true at two or more.
    /// </summary>
    public static bool HasMoreThanOneAssemblyInstance(Document doc, string assemblyTypeName)
    {
        var assemblies = GetAllAssemblyInstances(doc);
        int countInstances = assemblies.Count(ass => ass.AssemblyTypeName == assemblyTypeName);
        return countInstances > 1;
    }

}
