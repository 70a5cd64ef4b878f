/*
 * Provides the plug-in commands that place, edit, select and refresh "virtual grids": sets of
 * family instances laid out in a room or space and tied together by a shared group id. The two
 * insert commands share one pipeline. The user picks something inside a space and then a wall, and
 * chooses a family type filtered by hosting behaviour. A VirtualGrid then computes bounds,
 * elevation and coordinates, SpecialGrid.PlaceOnCoords creates the instances, and RvtGroup plus
 * GroupProjectInfoPersistence record the group before VirtualGridManager opens the parameter form.
 * The edit, select and bulk-update commands find existing members through
 * HiddenGroupElementSelectionFilter and work back to their space or stored group ids. The static
 * origin-family names are shared state that SetPrefix fills from the document's display unit
 * system, so it must run before LoadUnloadedFamilies reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Ac.Mui.Localization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Forms;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using System.Windows.Forms;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.InsertElements.HiddenGroup
{
    public static class InsertMehods
    {
        /// <summary>
        /// Name of the origin family matched by LoadUnloadedFamilies, and below it the .rfa file
        /// name that is loaded. Both stay null until SetPrefix runs, and each SetPrefix call
        /// overwrites them for the document passed in.
        /// </summary>
        public static string OriginFamilyName;
        public static string OriginFileName;
        /// <summary>
        /// Derives both origin names from the document's display unit system, so one code path
        /// serves metric and imperial libraries.
        /// </summary>
        public static void SetPrefix(Document doc)
        {
            var _prefix = "";
            // Example: a metric document gives "M_Planning_Origin" and "M_Planning_Origin.rfa". A
            // unit system matching neither case leaves the prefix empty, giving "Planning_Origin".
            switch (doc.DisplayUnitSystem)
            {
                case DisplayUnit.METRIC:
                    _prefix = "M_";
                    break;
                case DisplayUnit.IMPERIAL:
                    _prefix = "I_";
                    break;
            }
            OriginFamilyName = _prefix + "Planning_Origin";
            OriginFileName = _prefix + "Planning_Origin.rfa";

        }
        /// <summary>
        /// Loads the origin family file into the active document unless a valid copy is already
        /// there. It relies on SetPrefix having set OriginFamilyName and OriginFileName for this
        /// document. Any exception, from collecting, opening or loading, is swallowed, and nothing
        /// reports whether a load happened.
        /// </summary>
        public static void LoadUnloadedFamilies(UIApplication uiApp, string libraryPath)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                List<Element> elements = new FilteredElementCollector(doc).
                OfClass(typeof(Family)).ToList();
                // Despite its name, this flag turns true when a usable origin family is already
                // present, and in that case the load below is skipped.
                bool mustBeLoaded = false;
                foreach (Element elem in elements)
                {
                    // A family counts only when its name equals the current prefixed origin name,
                    // it reads 0 for IS_VIEW_TEMPLATE (a missing parameter reads as the default -1
                    // and so fails), and IsValidOriginFamily finds the expected parameter in its
                    // definition.
                    if (elem != null && elem.Name == InsertMehods.OriginFamilyName
                             && ParameterUtilsAc.GetParameterValueAsInteger(elem, BuiltInParameter.IS_VIEW_TEMPLATE, -1) == 0)
                    {
                        if (elem is Family && IsValidOriginFamily((Family)elem))
                        {
                            mustBeLoaded = true;
                        }
                    }
                }
                //Whether or not to load the family to the project?
                string fullLibPath = LibraryUtilities.GetLibraryLocation(doc.DisplayUnitSystem, libraryPath);
                fullLibPath = libraryPath;
                bool addFamilyToRepository = false;
                LoadFamilyResult result = LoadFamilyResult.AlreadyExists;
                // Runs the load only when no qualifying family was found; the path is joined with
                // the prefixed file name by plain concatenation.
                if (!mustBeLoaded)
                {
                    // The load outcome comes back through the ref result, which starts as
                    // AlreadyExists, but it is not inspected afterwards.
                    FamilyLoaderUtilities.LoadFamilyOverwriteExisting(uiApp, fullLibPath + OriginFileName, addFamilyToRepository, ref result, ConfigAppDomain.GetComponentDisplayName());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Insert a new floor-based set of elements
        /// </summary>
        /// <returns>A succeeded Result value for successful execution; Otherwise, a failed Result or a cancelled result.</returns>
        public static Result InsertHiddenGroup(UIApplication uiApp, string libraryPath, string formCaption = "")
        {
            // Floor/space command flow: pick a space, then a wall, then a family type; compute the
            // grid; place the instances; persist the group; and finally hand over to the parameter
            // form. Cancelling any prompt, or missing element in space, still ends in
            // Result.Succeeded at the bottom. Only a missing or unbounded space returns Cancelled.
            Document _doc = uiApp.ActiveUIDocument.Document;
            // Refreshes the shared origin-family names for this document's unit system before
            // anything else in the session reads them.
            SetPrefix(_doc);
            SpatialElement sp = null;
            Element el = SelectionUtils.GetElementInSpace(uiApp.ActiveUIDocument);
            if (el != null)
            {
                sp = ElementInfoCS.GetSpatialElement(el, false);
                // Two early exits, both before any model change: no space found for the picked
                // element, and a space with no bounds, which the grid needs in order to compute
                // its rectangle.
                if (sp == null)
                {
                    MessageBoxUtilities.ShowMessage1(GetString("messageNoSpaceFound"), MessageBoxIcon.Information);
                    return Result.Cancelled;
                }
                //Check if space elementis located on a level
                if (!SpatialElementUtils.SpatialElementHasBounds(sp))
                {
                    MessageBoxUtilities.ShowMessage1(GetString("messageVGNoSpaceBoundary"), MessageBoxIcon.Information);
                    return Result.Cancelled;
                }
                // Walls come first from a category-filtered prompt. If that yields nothing, a
                // second pick is made at the Z of the space's location point, so the wall is
                // sought at the space's height.
                Wall wall = SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument,
                    ObjectType.Element, new SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Walls }, false, null), GetString("messageSelectWall"), true) as Wall;
                if (wall == null)
                {
                    wall = VGSelectionUtilities.PickWallByPoint(uiApp.ActiveUIDocument, LocationUtils.GetLocationPointPoint(sp).Z);
                }
                if (wall != null)
                {
                    //Clear selection so it does not hinder placing the elements
                    SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);

                    // FillCategories collects the candidate family ids into familyIds, which is
                    // passed by ref. This set is then narrowed by hosting behaviour before the
                    // type chooser is shown.
                    var symbolIds = new List<int>();
                    var familyIds = new HashSet<ElementId>();
                    CategoryBrowserForm.FillCategories(uiApp.ActiveUIDocument.Document, ref familyIds, null, symbolIds);


                    // Hosting behaviours offered for a floor/space grid. Wall-hosted families are
                    // left out here, and the wall-based command offers them instead.
                    List<FamilyHostingBehavior> VisibleHostingBehaviors = new()
                    {
                        FamilyHostingBehavior.Ceiling,
                        FamilyHostingBehavior.Face,
                        FamilyHostingBehavior.Floor,
                        FamilyHostingBehavior.None,
                        FamilyHostingBehavior.Roof
                    };
                    // When the chosen wall lives in a linked document, the list is reduced to
                    // face-based and unhosted families.
                    if (wall.Document.IsLinked)
                    {
                        VisibleHostingBehaviors = new()
                        {
                            FamilyHostingBehavior.Face,
                            FamilyHostingBehavior.None,
                        };
                    }
                    FamilySymbol familySymbol = FamilySymbolSelectionUtils.PromptToSelectFamilySymbol(uiApp,
                        GetString("FormSelectFamilyType"),
                        ElementFilterUtils.FilterOutByFamilyHostingBehaviour(familyIds, _doc, VisibleHostingBehaviors));


                    if (familySymbol != null)
                    {
                        // Order matters. The bounding rectangle fills _vgInfo, SetInfo hands it to
                        // the grid, and the diffuser elevation is recomputed from _vgInfo.Origin.
                        // That elevation is copied back into _vgInfo so the info stored with the
                        // group by MakeGroupSubcomponents carries it. Coordinates are computed
                        // only after all of this.
                        var _vg = new VirtualGrid.VirtualGrid(_doc, sp, wall, familySymbol);
                        var _vgInfo = new VirtualGridInfo(wall);
                        _vg.CalculateBoundingRectangle(_doc, _vgInfo);
                        _vg.SetInfo(_vgInfo);
                        _vg.RecalculateDiffuserElevation(_vgInfo.Origin);
                        _vgInfo.Diffuser_Elevation = _vg.Diffuser_Elevation;
                        Floor tmpFloor = CreteTmpFloor(sp, _vgInfo.Diffuser_Elevation);
                        var _coords = _vg.CalculateCoordinates(true);
                        //Insert
                        var im = new DiffuserInsertManager();
                        im.TmpFloor = tmpFloor;
                        Level lvl = null;
                        // The placement level is looked up by absolute elevation. For example, a
                        // space level at 10.0 and a diffuser elevation of 8.5 query 18.5. If the
                        // space has no level, lvl stays null.
                        var lvlSpace = sp.GetLevel();
                        if (lvlSpace != null)
                        {
                            lvl = LevelUtils.GetLevelByElevationOrNearest(lvlSpace.Elevation + _vg.Diffuser_Elevation, true, _doc);
                        }
                        // Creates the instances at the computed coordinates. An empty list means
                        // nothing was placed, and that is handled by the else branch's messages.
                        List<InsertedElement> insertElements = SpecialGrid.PlaceOnCoords(im, _doc, _coords, familySymbol, sp, lvl);
                        //If something is aleady in the space group and save the group and the elements
                        if (insertElements.Count > 0 && !SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL)
                        {
                            //First save elements to groups
                            string groupId = Guid.NewGuid().ToString();
                            // A fresh GUID string becomes the group id. MakeGroupSubcomponents
                            // writes it and _vgInfo onto each placed element, and the
                            // project-level persistence then records which element ids belong to
                            // it.
                            RvtGroup.MakeGroupSubcomponents(insertElements, groupId, _vgInfo, sp, null, new VirtualGrid.Schemas.LockedGroupExtendInfo());
                            // Serialize is needed after SetGroupIds, because
                            // UpdateAllVirtualGroups later reads the groups back through
                            // GetAllGroups on a new instance of this class.
                            var gPI = new GroupProjectInfoPersistence(_doc);
                            gPI.SetGroupIds(groupId, InsertedElement.ToElementIds(insertElements));
                            gPI.Serialize();
                            if (insertElements[0].Fi != null)
                            {
                                // The manager is rebuilt from the first placed instance, as the
                                // edit command does, so the form works on what was actually stored
                                // rather than on the in-memory grid.
                                var _grid = new VirtualGridManager(insertElements[0].Fi, im, sp);
                                if (_grid.GridInfo != null)
                                {
                                    //Mark the information in schema of the group slice that the floor shoud be
                                    //replaced with floor the next time elements are modified.
                                    if (tmpFloor != null) _grid.GridInfo.FaceBasedReplaceWithFloor = true;
                                    try
                                    {
                                        // A failure while recomputing elevation from the placed
                                        // location is ignored, and the form still opens with the
                                        // previous value.
                                        _grid.RecalculateDiffuserElevation(LocationUtils.GetLocationPointPoint(insertElements[0].Fi));
                                    }
                                    catch { }
                                    // The command result is whatever the parameter form returns,
                                    // so this path can end Cancelled even though elements were
                                    // already placed.
                                    return _grid.ShowChangeParametersForm("");
                                }
                            }
                        }
                        else
                        {
                            // The SpecialGrid flags are static fields read after placement. The
                            // face-based host message takes precedence, then the flip-control
                            // message. Both include the family name through String.Format.
                            if (SpecialGrid.NO_HOST_FOUND_FOR_FACE_BASED) MessageBoxUtilities.ShowMessage1(String.Format(GetString("messageHostNotFoundForFaceBased"), familySymbol.Family.Name), MessageBoxIcon.Warning);
                            else if (SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL) MessageBoxUtilities.ShowMessage1(String.Format(GetString("messageFamilyHasNoFacingFlipControls"), familySymbol.Family.Name), MessageBoxIcon.Warning);
                            else
                            {
                                // With no flag set, the warning is chosen from the family's
                                // hosting behaviour. Face and None share the generic "nothing
                                // inserted" text, and Wall has a fixed English text.
                                switch (familySymbol.GetFamilyHostingBehavior())
                                {
                                    case FamilyHostingBehavior.Ceiling: MessageBoxUtilities.ShowMessage1(GetString("messageNoCeilingFound"), MessageBoxIcon.Warning); break;
                                    case FamilyHostingBehavior.Floor: MessageBoxUtilities.ShowMessage1(GetString("messageNoFloorFound"), MessageBoxIcon.Warning); break;
                                    case FamilyHostingBehavior.None: MessageBoxUtilities.ShowMessage1(GetString("messageNoElementsInserted"), MessageBoxIcon.Warning); break;
                                    case FamilyHostingBehavior.Face: MessageBoxUtilities.ShowMessage1(GetString("messageNoElementsInserted"), MessageBoxIcon.Warning); break;
                                    case FamilyHostingBehavior.Roof: MessageBoxUtilities.ShowMessage1(GetString("messageNoRoofFound"), MessageBoxIcon.Warning); break;
                                    case FamilyHostingBehavior.Wall: MessageBoxUtilities.ShowMessage1("Can't insert wall based elements with this tool.", MessageBoxIcon.Warning); break;
                                    default:
                                        break;
                                }
                            }


                        }

                        if (tmpFloor != null) DocumentUtils.DeleteElement(tmpFloor);
                    }
                }
            }
            // Reached on every path that did not return earlier, including cancelled prompts and
            // failed placements that only showed a warning.
            return Result.Succeeded;
        }

        public static Floor CreteTmpFloor(SpatialElement spatialElement, double elevation)
        {
            return null;
        }
        /// <summary>
        /// Manage parameters of a floor-based set of elements. The set of elements is selected by the user
        /// </summary>
        /// <returns>A succeeded Result value for successful execution; Otherwise, a failed Result or a cancelled result.</returns>
        public static Result ManageHiddenGroup(UIApplication uiApp, string formCaption = "")
        {
            // Edit command: takes a grid member from the selection or a prompt, refreshes it, and
            // opens the parameter form for its grid. Returns Cancelled when no member is chosen.
            FamilyInstance hiddenGroupElement = HiddenGroupUtilities.GetHiddenGroupElementFromSelectionOrPrompt(uiApp.ActiveUIDocument.Document, new HiddenGroupElementSelectionFilter());
            if (hiddenGroupElement == null) return Result.Cancelled;
            // The refresh can return a different FamilyInstance than the one picked, so the
            // variable is replaced before any further use.
            hiddenGroupElement = UpdateRefreshBeforModifying(uiApp.ActiveUIDocument.Document, hiddenGroupElement);
            // Regenerates and redraws so the following reads see the refreshed model.
            DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiApp.ActiveUIDocument.Document);
            //If it is element from an old model that is not a virtual grid
            try
            {
                // The value is discarded. The line exists to probe the element, and any exception
                // here, such as from an element without a category, ends the command as Succeeded
                // without opening the form.
                var cat = hiddenGroupElement.Category.Id.IntOrLong();
            }
            catch (Exception e)
            {
                return Result.Succeeded;
            }

            // The space is resolved from the member itself. Without it a warning is shown and the
            // command returns Cancelled.
            SpatialElement sp = hiddenGroupElement.GetSpatialElement(false);
            if (sp != null)
            {
                if (!SpatialElementUtils.SpatialElementHasBounds(sp))
                {
                    MessageBoxUtilities.ShowMessage1(GetString("messageVGmodifyNoBoundry"), MessageBoxIcon.Information);
                    return Result.Cancelled;
                }

                DiffuserInsertManager im = new DiffuserInsertManager();
                // If the manager cannot read grid info from the element, no form is shown and the
                // command reports Succeeded.
                VirtualGridManager _grid = new VirtualGridManager(hiddenGroupElement, im, sp);
                if (_grid.GridInfo != null)
                {
                    try
                    {
                        // Errors while recomputing elevation from the member's location are
                        // swallowed, and the form still opens.
                        _grid.RecalculateDiffuserElevation(LocationUtils.GetLocationPointPoint(hiddenGroupElement));
                        if (_grid.GridInfo.FaceBasedReplaceWithFloor)
                        {
                            Floor tmpFloor = CreteTmpFloor(sp, _grid.GridInfo.Diffuser_Elevation);
                            _grid.InsertManager.TmpFloor = tmpFloor;
                        }
                    }
                    catch { }
                    // Unlike the insert commands, the caller's caption is passed through to the
                    // form.
                    return _grid.ShowChangeParametersForm(formCaption);

                }

                return Result.Succeeded;
            }
            else
            {
                MessageBoxUtilities.ShowMessage1(GetString("messageNoSpaceFound"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }
        }



        /// <summary>
        /// Brings a grid member up to date before it is edited and returns the instance to use from
        /// then on. The manager is created with false, initialised from the document and the
        /// element, and then asked to refresh the grid if its space changed; checkBinding is
        /// forwarded to that check. Any exception leaves the original fi returned unchanged, and a
        /// null fi is returned as is.
        /// </summary>
        public static FamilyInstance UpdateRefreshBeforModifying(Document doc, FamilyInstance fi, bool checkBinding = true)
        {
            try
            {
                if (fi != null)
                {
                    var _grid = new VirtualGridManager(false);
                    _grid.InintAndUpdateRefreshBeforeModifying(doc, fi);
                    fi = _grid.RefreshVGridIfSpaceChanged(doc, _grid, checkBinding);
                }
            }
            catch
            {

            }
            return fi;
        }
        /// <summary>
        /// SpaceUID of the original space that is refreshed according to the other parameters of the original space
        /// It is saved to virtual group element when the group is first inserted in the project.
        /// </summary>
        /// <returns>If the information is missing is empty string</returns>
        public static string GetOriginalSpaceUID(FamilyInstance fi)
        {
            // Reads the "SpaceInfo" string from the VGridSchema entity on the element. It returns
            // an empty string when the element is null, the schema is not found, the entity is
            // missing or invalid, or any call throws.
            string ret = "";
            try
            {
                if (fi != null)
                {
                    Schema sc = VirtualGrid.Schemas.VGridSchema.GetSchema();
                    if (sc != null)
                    {
                        Entity e = fi.GetEntity(sc);
                        if (e != null && e.IsValid())
                        {
                            // Get<string> needs the field name to match the schema definition
                            // exactly. A mismatch throws and falls into the catch, which yields an
                            // empty string.
                            ret = e.Get<string>("SpaceInfo");
                        }
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        /// <summary>
        /// Same lookup as GetOriginalSpaceUID, but it reads the "SpaceInfo" field from
        /// GroupingSchema, so elements written through that schema can be read as well. The same
        /// empty-string fallbacks apply.
        /// </summary>
        public static string GetOriginalSpaceUID2(FamilyInstance fi)
        {
            string ret = "";
            try
            {
                if (fi != null)
                {
                    Schema sc = VirtualGrid.Schemas.GroupingSchema.GetSchema();
                    if (sc != null)
                    {
                        Entity e = fi.GetEntity(sc);
                        if (e != null && e.IsValid())
                        {
                            ret = e.Get<string>("SpaceInfo");
                        }
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        /// <summary>
        /// Trying to retrieve the elements in the same group. For testing purposes.
        /// </summary>
        public static List<FamilyInstance> GetGroupElements(Document _doc, List<long> groupIds)
        {
            // Resolves each id and keeps only FamilyInstances accepted by the hidden-group filter,
            // in the order the ids were given. Null or empty input returns an empty list. An
            // exception part-way stops the loop and returns the instances gathered so far.
            List<FamilyInstance> elements = new List<FamilyInstance>();
            try
            {
                if (_doc != null && groupIds != null && groupIds.Count > 0)
                {
                    ISelectionFilter filter = new HiddenGroupElementSelectionFilter();
                    foreach (long _id in groupIds)
                    {
                        var el = CollectorUtils.GetElement(_doc, _id);
                        if (filter.AllowElement(el))
                        {
                            var fi = el as FamilyInstance;
                            if (fi != null) elements.Add(fi);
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
        /// Selects the virtual grids in selected space (or rooms) which belong to the same group as the pikced one.
        /// </summary>
        public static Result SelectHddenGroupElementsInSpatialElementsSameGroup(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            ISelectionFilter filter = new HiddenGroupElementSelectionFilter();
            //Select hidden group elements
            FamilyInstance hiddenGroupElement = HiddenGroupUtilities.GetHiddenGroupElementFromSelectionOrPrompt(doc, filter);
            // Only one element is picked, but it is wrapped in a list so the same space and group
            // lookups as the multi-select command can be reused. A cancelled pick leaves the list
            // empty and returns Succeeded with no change.
            List<FamilyInstance> hiddenGroupElements = new List<FamilyInstance>();
            if (hiddenGroupElement != null)
            {
                hiddenGroupElements.Add(hiddenGroupElement);
            }
            if (hiddenGroupElements.Count > 0)
            {
                // Projects each member to the UniqueId of its room or space. Members without one
                // are dropped, and duplicates are removed, so a space is searched once however
                // many members sit in it.
                var uids = hiddenGroupElements.
                                Select(item => new { item = item, roomEl = item.GetSpatialElement(false) }).
                                Where(a => a.roomEl != null).Select(a => new { a = a, uid = a.roomEl.UniqueId }).
                                Select(a => a.uid).Distinct();
                List<SpatialElement> spatialElements = new List<SpatialElement>();
                foreach (var uid in uids)
                {
                    // Each UniqueId is resolved again in the document, and only results that
                    // really are SpatialElements are kept.
                    if (CollectorUtils.GetElement(doc, uid) is SpatialElement spatialElement) spatialElements.Add(spatialElement);
                }

                // The selection is cleared before the new one is built. On the no-space path this
                // also leaves the user with nothing selected.
                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (spatialElements.Count > 0)
                {
                    // The search is restricted to the group ids carried by the picked element and
                    // to that element's category, so only members of the same grid or grids are
                    // found.
                    List<string> groupIds = RvtGroup.GetUniqueGroupsFromElements(hiddenGroupElements);
                    var vgElements = VirtualGridSubcomponent.GetAllVGSubcomponentsInSpatialElements(spatialElements,
                        groupIds, new List<long> { hiddenGroupElements[0].Category.Id.IntOrLong() }, filter);
                        // The result replaces the current selection in the active UI document.
                        SelectionUtils.SelectElements(uiApp.ActiveUIDocument, vgElements);
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(GetString("messageNoSpaceFound"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Selects the virtual grids in selected space (or rooms).
        /// </summary>
        public static Result SelectHddenGroupElementsInSpatialElements(UIApplication uiApp)
        {
            // Multi-select variant: collects all grid members in the spaces of the picked
            // instances, without restricting them to the picked groups.
            var doc = uiApp.ActiveUIDocument.Document;
            // A plain FamilyInstance filter is used here, so any family instance can start the
            // search and later filter the results, not only hidden-group members.
            ISelectionFilter filter = new SelectionFilter.FamilyInstanceFilter();

            //Select hidden group elements
            List<FamilyInstance> elements = HiddenGroupUtilities.GetHiddenGroupElementFromSelectionOrPromptMulti(doc, filter);

            if (elements.Count > 0)
            {
                // Same reduction as in the same-group command: one distinct UniqueId per space
                // that holds a picked instance.
                var uids = elements.Select(item => new { item = item, roomEl = item.GetSpatialElement(false) }).
                                Where(a => a.roomEl != null).Select(a => new { a = a, uid = a.roomEl.UniqueId }).
                                Select(a => a.uid).Distinct();
                List<SpatialElement> spatialElements = new List<SpatialElement>();
                foreach (var uid in uids)
                {
                    if (CollectorUtils.GetElement(doc, uid) is SpatialElement spatialElement) spatialElements.Add(spatialElement);
                }

                SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);
                if (spatialElements.Count > 0)
                {
                    // A null group list is passed in place of the picked elements' group ids. This
                    // is the only difference in the call compared with the same-group command.
                    List<string> groupIds = null;
                    // Categories are taken from all picked instances, with nulls skipped and
                    // duplicates removed. For example, picking two lights and one diffuser gives
                    // two category ids.
                    var categoryIds = new List<long>(elements.Where(item => item != null).Select(item => new { item = item, catId = item.Category.Id.IntOrLong() }).Select(a => a.catId).Distinct().ToList());
                    var vgElements = VirtualGridSubcomponent.GetAllVGSubcomponentsInSpatialElements(spatialElements, groupIds, categoryIds, filter);
                        SelectionUtils.SelectElements(uiApp.ActiveUIDocument, vgElements);
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(GetString("messageNoSpaceFound"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Insert a new wall-based set of elements
        /// </summary>
        /// <returns>A succeeded Result value for successful execution; Otherwise, a failed Result or a cancelled result.</returns>
        public static Result InsertVirtualGroupOnWall(UIApplication uiApp, string formCaption)
        {
            // The whole wall-based command runs inside one try. Any exception ends it as
            // Succeeded, with no message.
            try
            {
                // Wall-based counterpart of InsertHiddenGroup. It also records where the wall was
                // clicked, so the grid can be anchored to a wall end, and it stores a reference
                // plane id with the group. It does not call SetPrefix.
                Document _doc = uiApp.ActiveUIDocument.Document;
                SpatialElement sp = null;
                Element el = SelectionUtils.GetElementInSpace(uiApp.ActiveUIDocument);
                if (el != null)
                {
                    sp = ElementInfoCS.GetSpatialElement(el, false);
                    if (sp == null)
                    {
                        MessageBoxUtilities.ShowMessage1(GetString("messageNoSpaceFound"), MessageBoxIcon.Information);
                        return Result.Cancelled;
                    }
                    //Check if space elementis located on a level
                    if (!SpatialElementUtils.SpatialElementHasBounds(sp))
                    {
                        MessageBoxUtilities.ShowMessage1(GetString("messageVGNoSpaceBoundary"), MessageBoxIcon.Information);
                        return Result.Cancelled;
                    }
                    XYZ clickPoint = null;
                    // This overload also returns the clicked point. If the user picks nothing, the
                    // by-point fallback supplies both the wall and clickPoint.
                    Wall wall = SelectionUtils.PromptUserToSelectInModel(uiApp.ActiveUIDocument,
                        ObjectType.Element, new SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_Walls }, false, null),
                        GetString("messageSelectWall"), out clickPoint, true) as Wall;
                    if (wall == null)
                    {
                        wall = VGSelectionUtilities.PickWallByPoint(uiApp.ActiveUIDocument, LocationUtils.GetLocationPointPoint(sp).Z, out clickPoint);
                    }
                    if (wall != null)
                    {
                        //Clear selection so it does not hinder placing the elements
                        SelectionUtils.ClearSelection(uiApp.ActiveUIDocument);

                        var symbolIds = new List<int>();
                        var familyIds = new HashSet<ElementId>();
                        var categories = new HashSet<BuiltInCategory>();
                        CategoryBrowserForm.FillCategories(uiApp.ActiveUIDocument.Document, ref familyIds, categories, symbolIds);
                        // Wall-hosted families are offered here along with face-based and unhosted
                        // ones. A linked wall drops Wall, because only face-based and unhosted
                        // families remain.
                        List<FamilyHostingBehavior> VisibleHostingBehaviors = new()
                        {
                            FamilyHostingBehavior.Wall,
                            FamilyHostingBehavior.Face,
                            FamilyHostingBehavior.None
                        };
                        if (wall.Document.IsLinked)
                        {
                            VisibleHostingBehaviors = new()
                            {
                                FamilyHostingBehavior.Face,
                                FamilyHostingBehavior.None
                            };
                        }
                        FamilySymbol familySymbol = FamilySymbolSelectionUtils.PromptToSelectFamilySymbol(uiApp,
                            formCaption,
                            ElementFilterUtils.FilterOutByFamilyHostingBehaviour(familyIds, _doc, VisibleHostingBehaviors));
                        if (familySymbol != null)
                        {
                            var _vg = new VirtualGrid.VirtualGrid(_doc, sp, wall, familySymbol);
                            _vg.wallEnd = LanmeNo.ElementUtils.WallUtils.WallEndType.NoWallEnd;
                            _vg.WallBased = true;
                            // The end of the wall nearest the clicked point decides which end the
                            // grid starts from. The same value is copied into _vgInfo so it is
                            // stored with the group.
                            _vg.wallEnd = WallUtilities.GetWallEndFromClickedPoint(wall, clickPoint);
                            // The extra true argument creates wall-based info, and the rectangle
                            // is then computed by the wall variant instead of
                            // CalculateBoundingRectangle.
                            var _vgInfo = new VirtualGridInfo(wall, true);
                            _vgInfo.WallEnd = _vg.wallEnd;
                            _vg.CalculateBoundingRectangleWall(_doc, _vgInfo);
                            _vg.SetInfo(_vgInfo);
                            _vg.RecalculateDiffuserElevation(_vgInfo.Origin);
                            _vgInfo.Diffuser_Elevation = _vg.Diffuser_Elevation;

                            var _coords = _vg.CalculateCoordinates(true);
                            //Insert
                            var im = new DiffuserInsertManager();
                            // The insert manager is told the instances are wall-based and which
                            // wall hosts them. VectorToSpace gives the direction from the wall
                            // into the space, which is needed to place them on the space's side.
                            im.WallBased = true;
                            im.Host = wall;
                            im.VectorToSpace = _vg.GetVectorFromWallToSpatialElement();
                            try
                            {
                                Level lvl = null;
                                var lvlSpace = sp.GetLevel();
                                if (lvlSpace != null)
                                {
                                    // Same level lookup as the floor command: the space level's
                                    // elevation plus the diffuser elevation, with null kept when
                                    // the space has no level.
                                    lvl = LevelUtils.GetLevelByElevationOrNearest(lvlSpace.Elevation + _vg.Diffuser_Elevation, true, _doc);
                                }
                                List<InsertedElement> insertElements = SpecialGrid.PlaceOnCoords(im, _doc, _coords, familySymbol, sp, lvl);
                                //If something is aleady in the space group and save the group and the elements
                                if (insertElements.Count > 0 && !SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL)
                                {
                                    // After placing, the elevation is recomputed from the first
                                    // instance's real location and written into _vgInfo before
                                    // grouping. The stored value then reflects where the host
                                    // actually put the instances.
                                    _vg.RecalculateDiffuserElevation(LocationUtils.GetLocationPointPoint(insertElements[0].Fi));
                                    _vgInfo.Diffuser_Elevation = _vg.Diffuser_Elevation;
                                    //First save elements to groups
                                    string groupId = Guid.NewGuid().ToString();
                                    RvtGroup.MakeGroupSubcomponents(insertElements, groupId, _vgInfo, sp, null, new VirtualGrid.Schemas.LockedGroupExtendInfo());
                                    var gPI = new GroupProjectInfoPersistence(_doc);
                                    // Unlike the floor command, the wall grid's reference plane id
                                    // is stored with the group ids. UpdateAllVirtualGroups uses it
                                    // to delete the plane once all members are gone.
                                    gPI.SetGroupIds(groupId, InsertedElement.ToElementIds(insertElements), _vgInfo.ReferencePlaneId);
                                    gPI.Serialize();
                                    if (insertElements[0].Fi != null)
                                    {

                                        var _grid = new VirtualGridManager(insertElements[0].Fi, im, sp);
                                        if (_grid.GridInfo != null)
                                        {

                                            try
                                            {
                                                _grid.RecalculateDiffuserElevation(LocationUtils.GetLocationPointPoint(insertElements[0].Fi));
                                            }
                                            catch { }
                                            // As in the floor command, the form's result becomes
                                            // the command result.
                                            return _grid.ShowChangeParametersForm("");
                                        }
                                    }
                                }
                                else
                                {
                                    // Same warning precedence as the floor command. This switch
                                    // has no Wall case, so wall-hosted families fall to default
                                    // and show nothing.
                                    if (SpecialGrid.NO_HOST_FOUND_FOR_FACE_BASED) MessageBoxUtilities.ShowMessage1(String.Format(GetString("messageHostNotFoundForFaceBased"), familySymbol.Family.Name), MessageBoxIcon.Warning);
                                    else if (SpecialGrid.CANT_FLIP_HOST_BASED_SYMBOL) MessageBoxUtilities.ShowMessage1(String.Format(GetString("messageFamilyHasNoFacingFlipControls"), familySymbol.Family.Name), MessageBoxIcon.Warning);
                                    else
                                    {
                                        switch (familySymbol.GetFamilyHostingBehavior())
                                        {
                                            case FamilyHostingBehavior.Ceiling: MessageBoxUtilities.ShowMessage1(GetString("messageNoCeilingFound"), MessageBoxIcon.Warning); break;
                                            case FamilyHostingBehavior.Floor: MessageBoxUtilities.ShowMessage1(GetString("messageNoFloorFound"), MessageBoxIcon.Warning); break;
                                            case FamilyHostingBehavior.None: MessageBoxUtilities.ShowMessage1(GetString("messageNoElementsInserted"), MessageBoxIcon.Warning); break;
                                            case FamilyHostingBehavior.Face: MessageBoxUtilities.ShowMessage1(GetString("messageNoElementsInserted"), MessageBoxIcon.Warning); break;
                                            case FamilyHostingBehavior.Roof: MessageBoxUtilities.ShowMessage1(GetString("messageNoRoofFound"), MessageBoxIcon.Warning); break;

                                            default:
                                                break;
                                        }
                                    }
                                    // A failed placement returns Cancelled here, whereas the floor
                                    // command falls through to Succeeded.
                                    return Result.Cancelled;
                                }
                            }
                            catch { }
                        }
                    }



                }
            }
            catch
            {

            }
            // Also reached after cancelled prompts and after any exception swallowed by the try
            // blocks.
            return Result.Succeeded;
        }

        /// <summary>
        /// Modifies or or recalculates all virtual groups
        /// </summary>
        /// <param name="uiApp">UIApp</param>
        /// <param name="progressMessage">Prpgress bar description</param>
        /// <returns>A succeeded Result value for successful execution; Otherwise, a failed Result or a cancelled result.</returns>
        public static Result UpdateAllVirtualGroups(UIApplication uiApp, string progressMessage)
        {
            // Walks every group recorded in project info. For each group it refreshes the first
            // surviving member and removes the group's reference plane when none of its members
            // remain. Per-group errors are swallowed so one bad group does not stop the rest.
            try
            {
                if (uiApp != null)
                {
                    var _doc = uiApp.ActiveUIDocument.Document;
                    var _gSet = new GroupProjectInfoPersistence(_doc);

                    // Each entry's value holds the member element ids in Item1 and the reference
                    // plane id in Item2.
                    var groupIds = _gSet.GetAllGroups();//group index, ids and the reference plane id

                    HiddenGroupElementSelectionFilter filter = new HiddenGroupElementSelectionFilter();
                    if (groupIds != null && groupIds.Count > 0)
                    {
                        // The progress bar is sized to the group count and advanced once per
                        // group, including groups that threw.
                        Progress.Show(progressMessage, true);
                        Progress.ProgressInit(groupIds.Count);
                        foreach (var item in groupIds)
                        {
                            try
                            {
                                // Counts ids visited before a usable member is found, that is, ids
                                // that do not resolve or are rejected by the filter.
                                int missingCount = 0;
                                //Get line
                                foreach (var _id in item.Value.Item1)
                                {
                                    // One refreshed member stands for its whole group, so the loop
                                    // breaks after the first successful refresh.
                                    Element el = CollectorUtils.GetElement(_doc, _id);
                                    if (el != null && filter.AllowElement(el))
                                    {
                                        try
                                        {
                                            UpdateRefreshBeforModifying(uiApp.ActiveUIDocument.Document, el as FamilyInstance);
                                            break;
                                        }
                                        catch
                                        {
                                            // A refresh that throws skips the increment and tries
                                            // the next id. UpdateRefreshBeforModifying already
                                            // catches its own errors, though, so the break is the
                                            // usual outcome.
                                            continue;
                                        }
                                    }
                                    missingCount++;
                                }
                                //If elements are deleted delete the reference plane as well
                                //This could happen when family is deleted for instance by the user.
                                try
                                {
                                    // Deletion happens only when every id was counted missing and
                                    // a plane id is stored. Example: ids [5, 7, 9] where none
                                    // resolves gives 3 == 3, so the plane is deleted. If 7
                                    // resolves, the loop stops at 1, so it is not deleted. An
                                    // empty id list also gives 0 == 0.
                                    if (missingCount == item.Value.Item1.Count && item.Value.Item2 != ElementId.InvalidElementId.IntOrLong())
                                    {
                                        try
                                        {
                                            // The stored plane id is resolved and deleted only if
                                            // it still is a ReferencePlane, so an id now used by
                                            // another element type is left alone.
                                            Element refPlane = CollectorUtils.GetElement(_doc, (long)item.Value.Item2);
                                            if (refPlane is ReferencePlane)
                                            {
                                                DocumentUtils.DeleteElement(refPlane);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                            catch (Exception)
                            {
                            }
                            Progress.ProgressNext();
                        }
                        // Hide sits inside the outer try, after the loop. An exception that
                        // escapes the per-group handlers would skip it.
                        Progress.Hide();
                    }
                    else
                    {
                        // Shown when no groups were recorded, or when GetAllGroups returned null.
                        MessageBoxUtilities.ShowMessage1(GetString("messageNoVirtualGroupsInProject"), MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception)
            {
            }
            return Result.Succeeded;
        }


        /// <summary>
        /// Checks if the family is valid for virtual grids. Some family information is accessed from the editing family.
        /// </summary>
        public static bool IsValidOriginFamily(Family family)
        {
            // Opens the family's definition for editing, looks for a family parameter named
            // "Wall", and returns true on the first match. Any exception returns false.
            bool isValid = false;
            try
            {
                if (family != null)
                {
                    // EditFamily opens a separate family document. It must be closed again, which
                    // is why the loop sits inside try/finally.
                    var _doc = family.Document.EditFamily(family);
                    try
                    {
                        if (_doc != null && _doc.IsFamilyDocument == true)
                        {
                            foreach (FamilyParameter p in _doc.FamilyManager.Parameters)
                            {
                                if (p != null)
                                {
                                    // The match is on the exact, case-sensitive parameter name; no
                                    // other property of the parameter is checked.
                                    if (p.Definition.Name == "Wall")
                                    {
                                        isValid = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Closes without saving, so the inspection never changes the family. If
                        // _doc is null, this call throws, and the outer catch turns that into
                        // false.
                        _doc.Close(false);
                    }
                }
            }
            catch
            {

            }
            // False also covers a null family and a family document without the parameter.
            return isValid;
        }
    }
}
