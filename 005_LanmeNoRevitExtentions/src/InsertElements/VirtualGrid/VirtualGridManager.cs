/*
 * Loads a grid of placed family instances, such as air terminals or sprinklers, from data stored
 * on one of its members, then regenerates, moves and flips those instances when the grid settings
 * change. Initalize reads either a grid schema entity or a grouping schema entity from the given
 * instance. It reconciles the group members with the ids kept in project info, then builds a
 * VirtualGrid and the insertion manager's wall settings from the stored VirtualGridInfo. Edits
 * flow through RefreshVGridIfSpaceChanged or ShowChangeParametersForm into UpdateVirtualGrid,
 * which computes coordinates, adds or removes members, writes stored data back and moves
 * everything into place. Initalize then runs again on the returned instance so the fields match
 * the document, and the lock flag in the extended info blocks every regeneration path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Ac.Mui;
using LanmeNo.Common;
using LanmeNo.CommonControls;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Global;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.HiddenGroup;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;
using LanmeNo.Revit.Extentions.Properties;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities.SerializationUtils;
using Serializer = LanmeNo.Utilities.SerializationUtils.Serializer;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Preload;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System.Windows.Forms;






namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Keeps the state of one grid: the instance it was loaded from, its space, the stored
    /// VirtualGridInfo, the VirtualGrid built from it and the member list. It works in two modes.
    /// In grid-owned mode the loaded instance carries a grid schema entity; in direct-editing mode
    /// it only carries a grouping entity. The mode chooses the binding controller and the branch
    /// taken in UpdateVirtualGrid.
    /// </summary>
    public class VirtualGridManager : IVirtualGridManager
    {

        /// <summary>
        /// Copied from a DiffuserInsertManager in the constructor and left null for any other
        /// insertion manager, so callers must check it before invoking it.
        /// </summary>
        public Func<List<FamilyInstance>, bool, Tuple<string, double>> GetThrowNameAndValue;
        private IElementInsertion insertManager;

        private FamilySymbol _fs;
        /// <summary>
        /// Set to true when the loaded instance has no grid schema entity and is read through its
        /// grouping entity instead. It selects the direct-editing branch of UpdateVirtualGrid and
        /// makes BindToGroup do nothing.
        /// </summary>
        bool _ediditingElementDirectly;
        /// <summary>
        /// Set only by Initalize in grid-owned mode, when the first loaded member is in the duct
        /// terminal category; nothing here resets it to false.
        /// </summary>
        public bool Diffusers;



        /// <summary>
        /// The member whose stored entity describes the grid. Synchronization and UpdateVirtualGrid
        /// can replace it with another member, so read VgSubComponent again after any update rather
        /// than keeping an old reference.
        /// </summary>
        private FamilyInstance _vgSubComponent;
        private Document _doc;

        /// <summary>
        /// The room or space the grid lies in. It is passed in, or found from the instance, or, in
        /// InintAndUpdateRefreshBeforeModifying, taken from the space id stored on the instance and
        /// read by GetOriginalSpaceUID.
        /// </summary>
        private SpatialElement _spatialElement;

        /// <summary>
        /// Starts as a fresh object, so IsLocked reads false until stored extended info is loaded.
        /// </summary>
        private LockedGroupExtendInfo _extendedInfo = new LockedGroupExtendInfo();
        /// <summary>
        /// Holds whichever schema was read last: the grid schema, or the grouping schema in
        /// direct-editing mode.
        /// </summary>
        private Schema _schema;
        /// <summary>
        /// Members that had valid X and Y indices when they were loaded. Each entry keeps the
        /// location read at that moment, so it goes stale once elements move until Initalize runs
        /// again.
        /// </summary>
        private List<InsertedElement> vgElements;

        private XYZ[,] _coords;

        /// <summary>
        /// Delegates to the binding controller and passes this manager, so the controller sees the
        /// current members and binding. Returns null when the grid is locked, when no controller
        /// exists or when the controller throws, so callers must allow a null list.
        /// </summary>
        public List<InsertedElement> CheckBinding(GroupToGroupBinding groupToGroupBinding)
        {

            try
            {
                if (bindingManager != null && !IsLocked)
                {
                    return bindingManager.CheckBinding(this);
                }

            }
            catch (Exception e)
            {


            }

            return null;
          
        }

        /// <summary>
        /// Turns a point picked by the user into a new Diffuser_Elevation relative to the level
        /// that holds the point. p1Up carries the point's own height, so difference is how far p
        /// lies above or below the current elevation. Example: with the level at 10,
        /// Diffuser_Elevation at 2.5 and p.Z at 13, elevation is 12.5 and difference is 0.5. If the
        /// space accepts height 13, the elevation becomes 3.0.
        /// </summary>
        public void RecalculateDiffuserElevation(XYZ p)
        {
            Level levelNew = _vGrid.GetLevelFromSpace(p);

            double elevation = levelNew.Elevation + GridInfo.Diffuser_Elevation;
       
            double difference = p.Z - elevation;

            XYZ p1Up = new XYZ(0, 0, levelNew.Elevation + GridInfo.Diffuser_Elevation + difference);

            XYZ p2Up = SpecialGrid.GetElevationInSpace(_spatialElement, p1Up);
         
            // The new height is adopted only when the height that GetElevationInSpace returns for
            // p1Up lies within 0.01 internal units of p1Up's own height. Otherwise
            // Diffuser_Elevation keeps its previous value.
            if (Math.Abs(p1Up.Z - p2Up.Z) <= 0.01)
            {
                if (difference > 0)
                {
                    GridInfo.Diffuser_Elevation += difference;

                }
                else
                {
                    GridInfo.Diffuser_Elevation += difference;

                }
            }


            // For wall-based grids the value becomes an offset from the wall plane instead. The
            // plane's normal is XVec × YVec through Origin, and the elevation becomes the distance
            // from p to its projection on that plane. Families that cannot change elevation get 0.
            // Either result overrides the change made above.
            if (GridInfo.WallBased)
            {
                if (!CanChangeElementElevation)
                {
                    GridInfo.Diffuser_Elevation = 0;
                    return;
                }
                XYZ p1 = ProjectionUtils.PointProjectionOnPlane(GridInfo.XVec.CrossProduct(GridInfo.YVec), GridInfo.Origin, p);
                if (p1 != null)
                {
                    GridInfo.Diffuser_Elevation = p1.DistanceTo(p);
                    return;
                }

            }

        }

        /// <summary>
        /// Validates one edited grid setting and shows a warning for most rejections. Number_X,
        /// Number_Y and both rounding factors must be above zero, and Distances_Round_To_True is
        /// rejected without a message. Settings not named here only need to be non-negative, so
        /// zero passes. Diffuser_Elevation is the only case that leaves the switch, so only it
        /// reaches the spatial check below.
        /// </summary>
        public bool CheckRule(string ruleName, double value)
        {
            switch (ruleName)
            {
                case "Diffuser_Elevation":
                if (value<0)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning);
                        return false;

                    }
                    break;

                case "Distances_Round_To_True":
                    if (value <= 0)
                    {
                        return false;

                    }
                    return true;

                case "Distances_Round_To":
                    if (value <= 0)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageFactorOfDistanceGtZero"), MessageBoxIcon.Warning);
                        return false;

                    }
                    return true;

                case "Number_X":
                    if (value <= 0)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning);
                        return false;

                    }
                    return true;

                case "Number_Y":
                    if (value <= 0)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning);
                        return false;

                    }
                    return true;
                default:
                    if (value < 0)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageMustBePositiveNumber"), MessageBoxIcon.Warning);
                        return false;
                    }
                    return true;

            }


            // The candidate elevation is tested at the sub component's current X and Y.
            var location = _vgSubComponent.GetLocationPointPoint();
            double projectSurveyPointElevation = GetLevelSurveyElevation(location);



            // Without a space or a location, the value is accepted with no spatial test.
            if (Space != null && location != null)
            {

                // The entered value is in document length units and is converted to internal units
                // before any geometric test, so both tests below compare like with like.
                double valueInInternalUnits = value.Document_Length_DUT_ToApi(_doc);


                // Wall-based grids measure the value along the vector from the wall into the
                // space. The test is whether that offset still falls within the space at its
                // start, middle or end.
                if (GridInfo.WallBased)
                {
                    if (VGrid.IsPointInSpaceInStartMidlleOrEnd(VGrid.GetVectorFromWallToSpatialElement(), valueInInternalUnits))
                    {
                        return true;

                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageElementOffsetIsOutOfSpace"), MessageBoxIcon.Warning);
                        return false;
                    }
                }
                else
                {
                    // Example: a value of 3 internal units over a survey-based level elevation of
                    // 10 tests the point at the element's X and Y at height 13. The value is
                    // accepted only if that point lies inside the room or space.
                    location = new XYZ(location.X,location.Y, valueInInternalUnits + projectSurveyPointElevation);
                    if (SpatialElementUtils.IsPointInSpatialElement(_spatialElement, location))
                    {
                        return true;

                          } else
                {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageElementOffsetIsOutOfSpace"), MessageBoxIcon.Warning);
                        return false;
                    }

                }





            }




            return true;

        }

        /// <summary>
        /// Elevation of the level of the space at point, as returned by
        /// GetElevationByProjectSurveyPoint, or 0 when no level is found for that location.
        /// </summary>
        private double GetLevelSurveyElevation(XYZ point)
        {
            Level level = _vGrid.GetLevelFromSpace(point);
            return level != null ? level.Document.GetElevationByProjectSurveyPoint(level.Elevation) : 0;
        }

        /// <summary>
        /// Default controller for grid-owned groups. Initalize and
        /// InintAndUpdateRefreshBeforeModifying switch to the inversed controller when the instance
        /// only carries a grouping entity.
        /// </summary>
        private IVirtualGridBindingController bindingManager = new DefaultBindingController();

        /// <summary>
        /// Leaves every field at its initializer value. Members that read the grid, space or
        /// insertion manager therefore need Initalize or an equivalent setup first.
        /// </summary>
        public VirtualGridManager(bool temp)
        {

        }

        /// <summary>
        /// Order matters: Initalize must run before ReadParametersFromVgSubComponent, because the
        /// latter reads GridFs, _gridInfo, _spatialElement and _vGrid, which Initalize sets. The
        /// insertion manager must be non-null whenever stored grid info is found, because Initalize
        /// writes its wall settings without a null check.
        /// </summary>
        public VirtualGridManager(FamilyInstance vgSubComponent, IElementInsertion insertManager, SpatialElement spatialElement = null, bool readParametersFromVGElement = true)
        {

            this.insertManager = insertManager;

            if (insertManager != null)
            {
              
                // Only a diffuser insertion manager supplies the throw callback; other managers
                // leave GetThrowNameAndValue null.
                if (insertManager is DiffuserInsertManager )
                {
                    var dimInMngr = insertManager as DiffuserInsertManager;
                    if (dimInMngr!=null)
                    {
                       this.GetThrowNameAndValue = dimInMngr.GetThrowNameAndValue;
                    }
                }
            }


            Initalize(vgSubComponent, spatialElement);


            // Pass false to keep the serialized grid values exactly as stored, without letting the
            // instance's own parameters override them.
            if (readParametersFromVGElement)
            {
                ReadParametersFromVgSubComponent(vgSubComponent);

            }

        }

        /// <summary>
        /// Overrides the stored grid info with the instance's own parameter values, so edits made
        /// directly on the element's parameters take precedence over the serialized info. This runs
        /// only when the type is marked as a grid sub component for diffusers or sprinklers. A
        /// missing marker parameter throws inside the try and counts as not marked. Each read has
        /// its own try, so one missing parameter does not stop the others.
        /// </summary>
        private void ReadParametersFromVgSubComponent(FamilyInstance vgSubComponent)
        {
            if (GridFs != null && vgSubComponent != null)
            {
                var basePoint = vgSubComponent.GetLocationPointPoint();
                var isVGSubComponent = false;
                try
                {
                    isVGSubComponent = GridFs.GetParameter(GlobalParametersVG.VirtualGridSubComponentParameter)
                        .AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValue;
                    if (!isVGSubComponent)
                    {
                        isVGSubComponent = GridFs.GetParameter(GlobalParametersVG.VirtualGridSubComponentParameter)
                            .AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler;
                    }
                }
                catch
                {
                }

                if (isVGSubComponent)
                {
                    try
                    {
                        var param = vgSubComponent.GetParameter("Air_Speed_in_Space");
                        if (param != null)
                        {
                            _gridInfo.Air_Speed_in_Space = param.AsDouble();

                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        var param = vgSubComponent.GetParameter("Diffuser_Elevation");
                        if (param != null)
                        {

                            var diffElValue = param.AsDouble();


                            // A new elevation is kept only if it differs from the stored one and
                            // the point at the base X and Y, at that value above the level's
                            // survey-based elevation, lies inside the space.
                            if (_gridInfo.Diffuser_Elevation != diffElValue)
                            {
                                basePoint = new XYZ(basePoint.X, basePoint.Y, diffElValue + GetLevelSurveyElevation(basePoint));
                                if (SpatialElementUtils.IsPointInSpatialElement(_spatialElement, basePoint))
                                {
                                    _gridInfo.Diffuser_Elevation = diffElValue;
                                }
                            }

                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        var param = vgSubComponent.GetParameter("Calculation_Elevation");
                        if (param != null)
                        {
                            _gridInfo.Calculation_Elevation = param.AsDouble();

                        }
                    }
                    catch
                    {
                    }


                    var vgType = VirtualGridTypeUtilities.GetGridType(GridFs);

                    try
                    {
                        GridInfo.GridType = vgType;
                    }
                    catch
                    {
                    }

                    try
                    {
                        // The type's throw parameter holds the name of the instance parameter that
                        // carries the value. For Diffuser_Xy grids the value goes to Throw. For
                        // other grid types except Sprinkler the same value goes to Spacing, and
                        // sprinkler grids read neither.
                        if (vgType == VirtualGridType.Diffuser_Xy)
                        {
                            _gridInfo.Throw =
                                vgSubComponent.GetParameter(GridFs.GetParameter(GlobalParametersVG.VirtualGridThrowParameter)
                                    .AsString()).AsDouble();
                        }
                        else if (vgType != VirtualGridType.Sprinkler )
                        {
                            _gridInfo.Spacing = vgSubComponent.GetParameter(GridFs.GetParameter(GlobalParametersVG.VirtualGridThrowParameter).AsString()).AsDouble();
                        }
                    }
                    catch
                    {
                    }
                    // Pushes the merged info into the VirtualGrid so later coordinate calculations
                    // use it; this needs the _vGrid built by Initalize.
                    _vGrid.SetInfo(_gridInfo);
                }
            }
        }

        /// <summary>
        /// Cleared only by Initalize when no room or space can be found for the instance; nothing
        /// here sets it back to true.
        /// </summary>
        private bool isValid = true;
        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        /// <summary>
        /// True only when GridFs is a non-hosted family. Both the direct-editing branch and the
        /// grid-owned branch decide on hosting behavior alone. A null GridFs throws inside the try
        /// and yields false.
        /// </summary>
        public bool CanChangeElementElevation
        {
            get
            {
                try
                {
                    if (_ediditingElementDirectly && vgElements != null && vgElements.Count > 0)
                    {
                        if (GridFs.GetFamilyHostingBehavior() == FamilyHostingBehavior.None)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (GridFs.GetFamilyHostingBehavior() == FamilyHostingBehavior.None)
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

        }

        public IElementInsertion InsertManager
        {
            get
            {

                return insertManager;
            }
            set { insertManager = value; }
        }


        /// <summary>
        /// Rebuilds all grid state from the data stored on vgSubComponent. With a grid schema
        /// entity it reads GroupID, the serialized VirtualGridInfo, the element info and the
        /// extended info. Otherwise it switches to direct editing and reads GroupName and the
        /// serialized element info from the grouping schema. Either way it reconciles the members
        /// with project info, builds a new VirtualGrid and copies wall settings to the insertion
        /// manager. Fields set by an earlier call stay as they were when a branch returns early.
        /// </summary>
        public void Initalize(FamilyInstance vgSubComponent, SpatialElement spatialElement = null)
        {
 
            _vgSubComponent = vgSubComponent;
            _doc = _vgSubComponent.Document;
            

            if (spatialElement != null)
            {
                _spatialElement = spatialElement;

            } else
            {
             // Without an explicit space, the space is looked up from the instance itself. If none
             // is found, the manager is marked invalid and nothing else is loaded.
             _spatialElement = _vgSubComponent.GetSpatialElement(false);
            }

            if (_spatialElement != null)
            {
                _fs = _vgSubComponent.Symbol;
                Wall wallBasedHost = null;
                _schema = VGridSchema.GetSchema();
                Entity entity = null;
                if (_schema != null)
                {
                    entity = _vgSubComponent.GetEntity(_schema);
                }

                if (entity != null && entity.IsValid())
                {
                    // GroupID ties this instance to the other members of the same grid and to the
                    // id list kept in project info.
                    _vGridID = entity.Get<string>("GroupID");

               
                    var gridInfoStr = entity.Get<string>(_schema.GetField("GridInfo"));

                    _gridInfo = Serializer.DeserializeXml(gridInfoStr, typeof(VirtualGridInfo), true) as VirtualGridInfo;

                    if (_gridInfo != null)
                    {
                        // Forced on for every grid loaded from storage, whatever value was
                        // serialized.
                        _gridInfo.Use_Predefined_Number = true;
                        // The wall is searched through GetAllDocuments, so the host may live in a
                        // different document from _doc. A missing element, or one that is not a
                        // wall, leaves the grid without a host.
                        var wall = Doc.GetAllDocuments().GetElement(_gridInfo.WallId);

                        if (wall != null && wall is Wall)
                        {
                            wallBasedHost = wall as Wall;
                        }

                      

                        var elementInfoString = entity.Get<string>("ElementInfo");

                       var groupElements = _spatialElement.GetGroupElementsVG(_vGridID);

                        GroupProjectInfoPersistence gpI = new GroupProjectInfoPersistence(_doc, true);

                        var groupIds = gpI.GetGroupIds(_vGridID);

                        bool deletedAll = false;

                        // Members found in the space are checked against the ids in project info:
                        // strays are deleted from the model and stale ids are removed. If every
                        // member was deleted, the stored data does not match project info, which
                        // the warning treats as a copied group. Loading then stops with _gridInfo
                        // set to null, so GridInfo reads null afterward.
                        groupElements =SynchronizeGroupElementsFromProjectInfo(groupElements, groupIds,out deletedAll);


                        if (deletedAll)
                        {
                            MessageBoxUtilities.ShowMessage1("Can't perform operation, because virtual group information is duplicate. \nProbablly virtual group elements were copied form other space/room.", MessageBoxIcon.Warning);
                            _gridInfo = null;
                            return;
                        }

                        // Only members with both grid indices set are kept, and the first of them
                        // decides whether the grid holds diffusers.
                        vgElements = GetGroupElementsXY(groupElements);

                        if (vgElements.Count>0)
                        {
                           if (vgElements[0].Fi.Category.Id.IntOrLong()== (int)BuiltInCategory.OST_DuctTerminal)
                            {
                                Diffusers = true;
                            }
                        }
            

                        // A new VirtualGrid replaces any earlier one each time this runs. It takes
                        // the wall host and the wall-end setting from the stored info.
                        _vGrid = new VirtualGrid(_doc, _spatialElement, wallBasedHost, _vgSubComponent.Symbol);

                        _vGrid.WallBased = _gridInfo.WallBased;
                        _vGrid.wallEnd = _gridInfo.WallEnd;

                        // The insertion manager's wall flag, host and vector into the space come
                        // from the stored grid, so later insertions use the same wall.
                        insertManager.WallBased = _gridInfo.WallBased;
                        insertManager.Host = wallBasedHost;

                        var vectorToSpace = _vGrid.GetVectorFromWallToSpatialElement();
                        if (vectorToSpace != null)
                        {
                            insertManager.VectorToSpace = vectorToSpace;
                        }

                        // A stored reference plane is restored only for wall-based grids, and only
                        // when the insertion manager has none and the stored id is not -1. An id
                        // that no longer points to a reference plane is ignored.
                        if (_gridInfo.WallBased && insertManager.RPlane == null && _gridInfo.ReferencePlaneId != -1)
                        {
                            var el = CollectorUtils.GetElement(_doc, _gridInfo.ReferencePlaneId);
                            if (el is ReferencePlane)
                            {
                                insertManager.RPlane = el as ReferencePlane;

                            }
                        }


                        _vGrid.SetInfo(_gridInfo);

                        // The element info supplies the group-to-group binding. It is copied to
                        // both the manager and the grid, and the grid also receives the group id.
                        var elInfo =
                            Serializer.DeserializeXml(elementInfoString, typeof(MepSchemaSubclass), true) as MepSchemaSubclass;
                        if (elInfo != null)
                        {
                            this.Binding = elInfo.binding;
      
                            _vGrid.Binding = this.Binding;
                            _vGrid.GroupID = VGridID;
                        }

                 

                       // The extended info carries the lock flag. It replaces the current one only
                       // when it parses to a value, so empty or unreadable text keeps the previous
                       // lock state.
                       var szExtendedInfo = entity.Get<string>("ExtendInfo");

                        if (!string.IsNullOrWhiteSpace(szExtendedInfo))
                        {
                            try
                            {
                                var lgi =
                                    Serializer.DeserializeXml(szExtendedInfo, typeof(LockedGroupExtendInfo), true) as LockedGroupExtendInfo;

                                if (lgi != null)
                                {
                                    ExtendedInfo = lgi;
                                }
                            }
                            catch
                            {
                            }
                        }

                    }

                }
                else
                {
                    // With no grid schema entity, the instance is edited directly: the inversed
                    // binding controller is used and the grouping schema supplies the data.
                    bindingManager = new InversedBindingController();
                    _ediditingElementDirectly = true;
                    _schema = GroupingSchema.GetSchema();
                    entity = null;
                    if (_schema != null)
                    {
                        entity = _vgSubComponent.GetEntity(_schema);
                    }
                    if (entity != null && entity.IsValid())
                    {
                      
                        _vGridID = entity.Get<string>("GroupName");

                        var sour = entity.Get<string>("TypeName");


                        var elInfo =
                          Serializer.DeserializeXml(sour, typeof(MepSchemaSubclass), true) as MepSchemaSubclass;

                        if (elInfo != null)
                        {
                            // Grid info, binding and extended info come from the element info only
                            // when it has both indices. Otherwise _gridInfo keeps whatever it held
                            // before this call; if that is null, the rest of the setup is skipped.
                            if (elInfo.XIndex != -1 && elInfo.YIndex != -1)
                            {
                                this.Binding = elInfo.binding;
                                _gridInfo = elInfo.GridInfo;

                                ExtendedInfo = elInfo.ExtendInfo;
                            }
                        }

                        if (_gridInfo != null)
                        {
                            _gridInfo.Use_Predefined_Number = true;

                            var wall = Doc.GetAllDocuments().GetElement(_gridInfo.WallId);

                            if (wall != null && wall is Wall)
                            {
                                wallBasedHost = wall as Wall;
                            }
                            // Direct-editing members are collected with GetGroupElements rather
                            // than GetGroupElementsVG, then reconciled with project info in the
                            // same way as the grid-owned path.
                            var groupElements = _spatialElement.GetGroupElements(_vGridID);

                            GroupProjectInfoPersistence gpI = new GroupProjectInfoPersistence(_doc, true);

                            var groupIds = gpI.GetGroupIds(_vGridID);



                            bool deletedAll = false;

                            groupElements = SynchronizeGroupElementsFromProjectInfo(groupElements, groupIds, out deletedAll);


                            if (deletedAll)
                            {
                                MessageBoxUtilities.ShowMessage1("Can't perform operation, because virtual group information is duplicate. \nProbablly virtual group elements were copied form other space/room.", MessageBoxIcon.Warning);
                                _gridInfo = null;
                                return;
                            }


                            vgElements = groupElements.GetGroupElementsXY();

                            _vGrid = new VirtualGrid(_doc, _spatialElement, wallBasedHost, _vgSubComponent.Symbol);

                            _vGrid.WallBased = _gridInfo.WallBased;
                            _vGrid.wallEnd = _gridInfo.WallEnd;

                            insertManager.WallBased = _gridInfo.WallBased;
                            insertManager.Host = wallBasedHost;

                            var vectorToSpace = _vGrid.GetVectorFromWallToSpatialElement();
                            if (vectorToSpace != null)
                            {
                                insertManager.VectorToSpace = vectorToSpace;
                            }

                            if (_gridInfo.WallBased && insertManager.RPlane == null && _gridInfo.ReferencePlaneId != -1)
                            {
                                var el = CollectorUtils.GetElement(_doc, _gridInfo.ReferencePlaneId);
                                if (el is ReferencePlane)
                                {
                                    insertManager.RPlane = el as ReferencePlane;

                                }
                            }

                            _vGrid.SetInfo(_gridInfo);


                            if (elInfo != null)
                            {
                                this.Binding = elInfo.binding;
                                _vGrid.Binding = this.Binding;
                                _vGrid.GroupID = VGridID;

                            }


                        }
                    }
                }


            }
            else
            {
                isValid = false;
            }

        }

        /// <summary>
        /// Prepares the manager from an instance before the model is modified, without relying on
        /// where the instance now stands. The space comes from the id read by GetOriginalSpaceUID.
        /// Members come straight from the document by the ids in project info, so no stray members
        /// are deleted here. In grid-owned mode a new DiffuserInsertManager replaces the current
        /// insertion manager; in direct-editing mode the existing one must already be set.
        /// </summary>
        public void InintAndUpdateRefreshBeforeModifying(Document doc, FamilyInstance fi)
        {
            if (fi != null)
            {                
           



                _vgSubComponent = fi;
                _doc = doc;
                _schema = VGridSchema.GetSchema();
                Wall wallBasedHost = null;
                Entity entity = fi.GetEntity(_schema);
                if (entity.IsValid())
                {
                    var groupID = entity.Get<string>("GroupID");
                    _vGridID = groupID;

                    var gridInfoStr = entity.Get<string>(_schema.GetField("GridInfo"));

                    _gridInfo = Serializer.DeserializeXml(gridInfoStr, typeof(VirtualGridInfo), true) as VirtualGridInfo;

                    if (_gridInfo != null)
                    {
                        _gridInfo.Use_Predefined_Number = true;
                        var wall = Doc.GetAllDocuments().GetElement(_gridInfo.WallId);
                        if (wall != null && wall is Wall)
                        {
                            wallBasedHost = wall as Wall;
                        }

                        var elementInfoString = entity.Get<string>("ElementInfo");

                        GroupProjectInfoPersistence gpI = new GroupProjectInfoPersistence(_doc, true);

                        var groupIds = gpI.GetGroupIds(groupID);
                     
                        // Unlike Initalize, members are looked up by the ids in project info
                        // rather than by searching the space.
                        var groupElements = InsertMehods.GetGroupElements(_doc, groupIds);

                        if (groupElements != null && groupElements.Count > 0)
                        {
                        

                            vgElements = GetGroupElementsXYSt(groupElements);

                            // The space is the one recorded on the instance, so the result does
                            // not depend on the instance's current location. When that space no
                            // longer exists, nothing further is set up and the previous grid
                            // stays.
                            var originSpaceUID = InsertMehods.GetOriginalSpaceUID(fi);
                            var _spatialElement = CollectorUtils.GetElement(_doc, originSpaceUID) as SpatialElement;

                            if (_spatialElement != null)
                            {
                                this._spatialElement = _spatialElement;

                                _vGrid = new VirtualGrid(_doc, _spatialElement, wallBasedHost, fi.Symbol);

                                _vGrid.WallBased = _gridInfo.WallBased;
                                _vGrid.wallEnd = _gridInfo.WallEnd;

                                insertManager = new DiffuserInsertManager();
                                insertManager.WallBased = _gridInfo.WallBased;
                                insertManager.Host = wallBasedHost;

                                var vectorToSpace = _vGrid.GetVectorFromWallToSpatialElement();
                                if (vectorToSpace != null)
                                {
                                    insertManager.VectorToSpace = vectorToSpace;
                                }

                                if (_gridInfo.WallBased && insertManager.RPlane == null && _gridInfo.ReferencePlaneId != -1)
                                {
                                    var el = CollectorUtils.GetElement(_doc, _gridInfo.ReferencePlaneId);
                                    if (el is ReferencePlane)
                                    {
                                        insertManager.RPlane = el as ReferencePlane;

                                    }
                                }



                                _vGrid.SetInfo(_gridInfo);

                                var elInfo =
                                    Serializer.DeserializeXml(elementInfoString, typeof(MepSchemaSubclass), true) as MepSchemaSubclass;
                                if (elInfo != null)
                                {
                                    var groupToGroupBinding = elInfo.binding;
                                    this.Binding = groupToGroupBinding;
                                    _vGrid.Binding = groupToGroupBinding;
                                    _vGrid.GroupID = groupID;
                                }

                                var szExtendedInfo = entity.Get<string>("ExtendInfo");

                                if (!string.IsNullOrWhiteSpace(szExtendedInfo))
                                {
                                    try
                                    {
                                        var lgi = Serializer.DeserializeXml(szExtendedInfo, typeof(LockedGroupExtendInfo), true) as LockedGroupExtendInfo;
                                        if (lgi != null)
                                        {
                                            ExtendedInfo = lgi;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                        }
                        else if (groupElements != null && groupElements.Count == 0)
                        {
                            // When project info lists no members, a stored wall reference plane is
                            // deleted from the model. This check reads insertManager, so it needs
                            // an insertion manager from an earlier setup; otherwise the error is
                            // swallowed.
                            try
                            {
                                if (_gridInfo.WallBased && insertManager.RPlane == null && _gridInfo.ReferencePlaneId != -1)
                                {
                                    var el = CollectorUtils.GetElement(_doc, _gridInfo.ReferencePlaneId);

                                    if (el is ReferencePlane)
                                    {
                                        DocumentUtils.DeleteElement(el);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                    }
                }
                else
                {
                    // Same direct-editing load as in Initalize, except that members come from the
                    // document by project-info ids and the space comes from the stored space id.
                    // No members are reconciled or deleted.
                    bindingManager = new InversedBindingController();

           

                    _ediditingElementDirectly = true;


                    _schema = GroupingSchema.GetSchema();

           
                    entity = _vgSubComponent.GetEntity(_schema);

                    if (entity.IsValid())
                    {

                        _vGridID = entity.Get<string>("GroupName");

                        var sour = entity.Get<string>("TypeName");


                        var elInfo =
                          Serializer.DeserializeXml(sour, typeof(MepSchemaSubclass), true) as MepSchemaSubclass;

                        if (elInfo != null)
                        {
                            if (elInfo.XIndex != -1 && elInfo.YIndex != -1) 
                            {
                                this.Binding = elInfo.binding;
                                _gridInfo = elInfo.GridInfo;

                                ExtendedInfo = elInfo.ExtendInfo;
                            }
                        }

                        if (_gridInfo != null)
                        {
                            _gridInfo.Use_Predefined_Number = true;

                            var wall = Doc.GetAllDocuments().GetElement(_gridInfo.WallId);

                            if (wall != null && wall is Wall)  
                            {
                                wallBasedHost = wall as Wall;
                            }


                            GroupProjectInfoPersistence gpI = new GroupProjectInfoPersistence(_doc, true);

                            var groupIds = gpI.GetGroupIds(_vGridID);


                            var groupElements = InsertMehods.GetGroupElements(_doc, groupIds);


                            vgElements = groupElements.GetGroupElementsXY();


                            var originSpaceUID = InsertMehods.GetOriginalSpaceUID(fi);
                            var _spatialElement = CollectorUtils.GetElement(_doc, originSpaceUID) as SpatialElement;

                            if (_spatialElement != null)
                            {
                                this._spatialElement = _spatialElement;

                                _vGrid = new VirtualGrid(_doc, _spatialElement, wallBasedHost, _vgSubComponent.Symbol);

                                _vGrid.WallBased = _gridInfo.WallBased;
                                _vGrid.wallEnd = _gridInfo.WallEnd;

                                insertManager.WallBased = _gridInfo.WallBased;
                                insertManager.Host = wallBasedHost;

                                var vectorToSpace = _vGrid.GetVectorFromWallToSpatialElement();
                                if (vectorToSpace != null)
                                {
                                    insertManager.VectorToSpace = vectorToSpace;
                                }

                                if (_gridInfo.WallBased && insertManager.RPlane == null && _gridInfo.ReferencePlaneId != -1)
                                {
                                    var el = CollectorUtils.GetElement(_doc, _gridInfo.ReferencePlaneId);
                                    if (el is ReferencePlane)
                                    {
                                        insertManager.RPlane = el as ReferencePlane;

                                    }
                                }


                                _vGrid.SetInfo(_gridInfo);

                                if (elInfo != null)
                                {
                                    this.Binding = elInfo.binding;
                                    _vGrid.Binding = this.Binding;
                                    _vGrid.GroupID = VGridID;

                                }
                            }
                        }

                    }


                }


            }
        }

        /// <summary>
        /// Reconciles two views of one grid: the instances found with the group id, and the id list
        /// stored in project info. Instances not in the list are deleted from the model. Ids with
        /// no matching instance are deleted by id and removed from groupIds, which changes the
        /// caller's list. The kept instances are returned in reverse input order. A null id list
        /// returns the input unchanged.
        /// </summary>
        private List<FamilyInstance> SynchronizeGroupElementsFromProjectInfo(List<FamilyInstance> vgGroupElements, List<long> groupIds,out bool allElementsDeleted )
        {
            allElementsDeleted = false;
            if (groupIds != null)
            {
                List<FamilyInstance> synchronizedList = new List<FamilyInstance>();

                var deletedCounter = 0;
                for (int i = vgGroupElements.Count - 1; i >= 0; i--)
                {
                    var fi = vgGroupElements[i];

                    if (fi != null && groupIds.Any(x => x == fi.Id.IntOrLong()))
                    {
                        synchronizedList.Add(fi);
                    }
                    else
                    {
                        // If the sub component itself must go, _vgSubComponent is first pointed at
                        // the first or last instance, whichever is not the sub component, so the
                        // manager keeps a reference to another member.
                        if (fi.Id != _vgSubComponent.Id)
                        {
                            DocumentUtils.DeleteElement(fi.Document, fi);
                            fi = null;
                            deletedCounter += 1;
                        }
                        else
                        {
                            try
                            {
                                if (vgGroupElements.First().Id != _vgSubComponent.Id)
                                {
                                    _vgSubComponent = vgGroupElements.First();
                                }
                                else
                                {
                                    _vgSubComponent = vgGroupElements.Last();
                                }
                                DocumentUtils.DeleteElement(fi.Document, fi);
                                fi = null;
                                deletedCounter += 1;
                            }
                            catch
                            {

                            }


                        }
                    }

                }


                // Example: instances 10, 11 and 12 checked against ids 10, 12 and 15 delete only
                // 11, so the counter is 1 of 3 and the id pass continues. If none of the instances
                // is listed, the counter equals the count and the caller aborts. An empty instance
                // list also gives 0 == 0 and reports everything deleted.
                if (deletedCounter == vgGroupElements.Count)
                {
                    allElementsDeleted = true;
                    return synchronizedList;
                }


                // The loop runs backward so RemoveAt does not shift ids still to be visited. In
                // the example above, id 15 has no instance, so it is deleted from the document by
                // id and removed, which leaves 10 and 12.
                for (int i = groupIds.Count -1 ; i >= 0; i--)
                {
                    if (!synchronizedList.Any(x => x != null && x.Id.IntOrLong() == groupIds[i]))
                    {
                        var id=ElementIdWrapper.Create(groupIds[i]);

                        if (id.IntOrLong() != -1)
                        {

                            // A stale id equal to the sub component's id triggers the same
                            // hand-over to another member before the deletion.
                            if (id == _vgSubComponent.Id)
                            {
                                if (vgGroupElements.First().Id != _vgSubComponent.Id)
                                {
      
                                        _vgSubComponent = vgGroupElements.First();

                                }
                                else
                                {

                                        _vgSubComponent = vgGroupElements.Last();

                                }
                            }
                            DocumentUtils.DeleteElement(Doc, id);
                            groupIds.RemoveAt(i);
                        }
                        
                    }
                }

                return synchronizedList;

            }


            return vgGroupElements;
        }


        private VirtualGridInfo _gridInfo;
        private VirtualGrid _vGrid;
        private string _vGridID;

        /// <summary>
        /// Builds the current member positions as an X by Y array for MoveXYElementsToPoints. The
        /// sizes come from X_Number_True and Y_Number_True, or from Number_X and Number_Y when both
        /// true counts are 0. When the number of coordinate groups formed from Origin and YVec
        /// equals the X size, the groups fill the rows in order and short groups leave null cells.
        /// Otherwise each member is placed by its stored indices.
        /// </summary>
        public XYZ[,] GetCoords()
        {
            List<List<XYZ>> spatialElementCoordsList = InsertedElement.ToFamilyInstances(vgElements).GroupByCoords(_gridInfo.Origin, _gridInfo.YVec);

            int xCount = _gridInfo.X_Number_True;
            int yCount = _gridInfo.Y_Number_True;

            if (yCount == 0 && xCount == 0)
            {
                xCount = _gridInfo.Number_X;
                yCount = _gridInfo.Number_Y;
            }


            XYZ[,] coords = new XYZ[xCount, yCount];

            if (spatialElementCoordsList.Count == coords.GetLength(0))
            {
                for (int i = 0; i < coords.GetLength(0); i++)
                {
                    for (int j = 0; j < coords.GetLength(1); j++)
                    {
                        if (j <= spatialElementCoordsList[i].Count - 1)
                        {
                            coords[i, j] = spatialElementCoordsList[i][j];
                        }
                    }
                }
            }
            else
            {
                var populated = new bool[xCount, yCount];
                var toReturn = new List<InsertedElement>();

                foreach (var insertedElement in vgElements)
                {
                    if (insertedElement != null)
                    {
                        var projection = insertedElement.Fi.GetLocationPointPoint();

                        // Stored indices are 1-based. Example: with 3 by 2 cells, a member at
                        // XIndex 2 and YIndex 1 fills coords[1,0]. A second member on an already
                        // filled cell, or indices beyond the sizes, leaves no coordinate, so the
                        // first member in list order wins.
                        int xIndex = insertedElement.XIndex - 1;
                        int yIndex = insertedElement.YIndex - 1;

                        if (xIndex <= xCount - 1 && yIndex <= yCount - 1)
                        {
                            if (!populated[xIndex, yIndex])
                            {
                                coords[xIndex, yIndex] = projection;

                                populated[xIndex, yIndex] = true;
                            }
                            else
                            {
                                toReturn.Add(insertedElement);


                            }
                        }
                        else
                        {
                            toReturn.Add(insertedElement);
                        }
                       



                    }

                }
            }





            return coords;
        }

        /// <summary>
        /// Moves members onto their current positions inside a global transaction. Any failure is
        /// swallowed and the transaction is still committed, so moves already made are kept.
        /// </summary>
        public void UpdateMoveToPoints()
        {
            GlobalTransaction.StartTransaction();

            try
            {
                var coords = GetCoords();

                vgElements.MoveXYElementsToPoints(coords);

            }
            catch
            {
            }

            GlobalTransaction.CommitTransaction();
        }

        /// <summary>
        /// Static counterpart of GetGroupElementsXY for callers without a manager instance.
        /// Instances without a grid schema entity, or with an index of -1, are skipped. Each kept
        /// entry records the location at the time of the call.
        /// </summary>
        public static List<InsertedElement> GetGroupElementsXYSt(List<FamilyInstance> groupElements)
       
        {
            var fl = new List<InsertedElement>();

            int x;

            int y = -1;
            foreach (FamilyInstance hashtable in groupElements)
            {
                if (GetXYIndex(hashtable, out x, out y))
                {
                    fl.Add(new InsertedElement(hashtable, hashtable.GetLocationPointPoint(), x, y));
                }
            }

            return fl;
        }
        public List<InsertedElement> GetGroupElementsXY(List<FamilyInstance> groupElements)
        {
            var fl = new List<InsertedElement>();

            int x;

            int y = -1;
            foreach (FamilyInstance hashtable in groupElements)
            {
                if (GetXYIndex(hashtable, out x, out y))
                {
                    fl.Add(new InsertedElement(hashtable, hashtable.GetLocationPointPoint(), x, y));
                }
            }

            return fl;
        }

        /// <summary>
        /// The indices come from the serialized element info in the grid schema entity, and both
        /// must differ from -1. Any exception, such as unreadable XML, returns false with both set
        /// to -1.
        /// </summary>
        private static bool GetXYIndex(FamilyInstance groupFi, out int x, out int y)
        {
            x = -1;
            y = -1;
            try
            {
                var schema = VGridSchema.GetSchema();
                if (schema != null)
                {
                    Entity entity = groupFi.GetEntity(schema);
                    if (entity != null && entity.IsValid())
                    {
                        var mepInfo2 =
                            Serializer.DeserializeXml(entity.Get<string>("ElementInfo"), typeof(MepSchemaSubclass), true) as MepSchemaSubclass;

                  


                        if (mepInfo2 != null)
                        {
                            if (mepInfo2.XIndex != -1 && mepInfo2.YIndex != -1)
                            {
                                x = mepInfo2.XIndex;
                                y = mepInfo2.YIndex;
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }



        /// <summary>
        /// Regenerates the grid from the current _gridInfo inside a document transaction, unless
        /// the grid is locked or none is loaded. When UpdateVirtualGrid returns a member, Initalize
        /// reloads every field from that member's stored data. A null result, from no members left
        /// or a swallowed error, keeps the old state. The transaction is committed even after an
        /// error, and the active view is then refreshed.
        /// </summary>
        public void Update()
        {
            if (_vGrid != null && !IsLocked )
            {
     

                var rc = InsTransaction.StartTransaction(_doc);

                try
                {
                    var fi = UpdateVirtualGrid(VgElements, _gridInfo, VGridID, _vGrid.Binding);
                    if (fi != null)
                    {
                        Initalize(fi);
                    }
                }
                catch
                {
                }

                InsTransaction.CommitTransaction(_doc, rc);
                var uiDoc = new UIDocument(_doc);

                uiDoc.RefreshActiveView();
            }
        }

        public int XItemCount
        {
            get { return _gridInfo.X_Number_True; }
        }

        public int YItemCount
        {
            get { return _gridInfo.Y_Number_True; }
        }

        /// <summary>
        /// Counts the members loaded with valid indices. This can be less than XItemCount times
        /// YItemCount when cells are empty.
        /// </summary>
        public int RealSubComponentCount
        {
            get { return vgElements.Count(); }
        }

        private void SetVgridID(string groupID)
        {
        }

        public bool EdiditingElementDirectly
        {
            get { return _ediditingElementDirectly; }
            set { _ediditingElementDirectly = value; }
        }

        /// <summary>
        /// True in direct-editing mode or when no binding is set; false only for a grid-owned group
        /// that has a binding. The setter writes the same field as EdiditingElementDirectly.
        /// </summary>
        public bool EdiditingElementDirectlySpaceConfiguration
        {
            get
            {
                if (EdiditingElementDirectly)
                {
                    return EdiditingElementDirectly;
                }

                if (Binding == null)
                {
                    return true;
                }


                return false;
            }
            set { _ediditingElementDirectly = value; }

        }

        /// <summary>
        /// The lock lives in the extended info, so replacing ExtendedInfo also replaces the lock
        /// state. While it is set, Update and UpdateVirtualGridProxy do nothing and CheckBinding
        /// returns null.
        /// </summary>
        public bool IsLocked
        {
            get { return _extendedInfo.GroupLocked; }
            set { _extendedInfo.GroupLocked = value; }
        }

        public LockedGroupExtendInfo ExtendedInfo
        {
  

            get
            {
                return _extendedInfo;
            }
            set
            {
                _extendedInfo = value;

            }
        }

        public GroupToGroupBinding Binding { get; set; }

        /// <summary>
        /// Only grid-owned groups can be bound. A placeholder-to-object binding to groupName is
        /// written into every member's stored data together with the grid info and extended info,
        /// then set on the VirtualGrid. In direct-editing mode the call does nothing.
        /// </summary>
        public void BindToGroup(string groupName)
        {
            if (!EdiditingElementDirectly)
            {
                var kk = new GroupToGroupBinding(GroupToGroupBindingType.PlaceHolderToObject, groupName);
           
                VgElements.MakeGroupSubcomponents(VGridID, _gridInfo, _spatialElement, kk, ExtendedInfo);

                _vGrid.Binding = kk;
            }
        }


        public FamilySymbol GridFs
        {
            get
            {
                return _fs;
            }
            set
            {
                _fs = value;

            }
        }

       

        public FamilyInstance VgSubComponent
        {
            get
            {
                return _vgSubComponent;
            }

            set
            {
                _vgSubComponent = value;
            }
        }

        public Document Doc
        {
            get
            {
                return _doc;
            }

            set
            {
                _doc = value;
            }
        }

        public SpatialElement Space
        {
            get
            {
                return _spatialElement;
            }

            set
            {
                _spatialElement = value;
            }
        }

        public List<InsertedElement> VgElements
        {
            get
            {
                return vgElements;
            }

            set
            {
                vgElements = value;
            }
        }

        public VirtualGrid VGrid
        {
            get
            {
                return _vGrid;
            }

            set
            {
                _vGrid = value;
            }
        }

        public string VGridID
        {
            get
            {
                return _vGridID;
            }

            set
            {
                SetVgridID(value);
                _vGridID = value;
             

            }
        }

        /// <summary>
        /// Null after Initalize stops on a duplicate group or finds no usable stored info.
        /// </summary>
        public VirtualGridInfo GridInfo => _gridInfo;

        /// <summary>
        /// Refreshes the grid against the space, then asks the user for new settings. On
        /// acceptance, an unlocked grid adopts VGrid.GridInfo, regenerates, reloads from the
        /// returned member, checks the binding and saves the settings as defaults. A locked grid
        /// only rewrites the members' stored data with the new info. Cancelling returns Cancelled
        /// at once; declining without cancelling still saves the defaults. A temporary floor left
        /// on the insertion manager is deleted before success is returned.
        /// </summary>
        public Result ShowChangeParametersForm(string formCaption = "")
        {
            RefreshVGridIfSpaceChanged(_doc, this, true);

            bool canceled = false;

            if (GridInfo.PromptUserToUpdateParameters(_doc, this,out canceled,formCaption))
            {
                if (!IsLocked)
                {
                    _gridInfo = VGrid.GridInfo;

                    var fi = UpdateVirtualGrid(VgElements, GridInfo, VGridID, _vGrid.Binding);

                    if (fi != null)
                    {
                        Initalize(fi);
                    }

                    CheckBinding(_vGrid.Binding);
                    GridInfo.SaveVirtualGridDefaults();
                }
                else
                {

                    // A locked grid keeps its members where they are; only their stored grid info,
                    // binding and extended info are rewritten.
                    VgElements.MakeGroupSubcomponents(VGridID, _vGrid.GridInfo, _spatialElement, _vGrid.Binding, ExtendedInfo);
                }

            } else
            {
                if (canceled)
                {
                    return Result.Cancelled;
                }

                GridInfo.SaveVirtualGridDefaults();
            }

            if (insertManager.TmpFloor != null)
            {
                DocumentUtils.DeleteElement(insertManager.TmpFloor);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Re-reads the space's geometry into the grid info and regenerates. It reads
        /// _spatialElement, GridInfo, _gridInfo and insertManager from this instance but updates
        /// vgManager, so it stays consistent only when vgManager is this instance, which is how
        /// ShowChangeParametersForm calls it. Returns vgManager's sub component, which regeneration
        /// may have replaced.
        /// </summary>
        public FamilyInstance RefreshVGridIfSpaceChanged(Document doc, VirtualGridManager vgManager, bool checkBinding = true)
        {
            vgManager.VGrid.SetInfo(vgManager.GridInfo);

            vgManager.VGrid.PreTrigger(doc);

            double projectSurveyPointElevation = 0;

            try
            {
                projectSurveyPointElevation = doc.GetElevationByProjectSurveyPoint(_spatialElement.GetLevel().Elevation);
            }
            catch
            {
            }

            // Floor-based grids keep the computed X and Y but set Z to the level's survey-based
            // elevation plus Diffuser_Elevation. Example: 10 plus 2.5 puts the origin at height
            // 12.5. Wall-based grids keep the origin as computed and copy the grid's X and Y
            // vectors into the info instead.
            if (!vgManager.VGrid.WallBased)
            {
                vgManager.VGrid.origin = new XYZ(vgManager.VGrid.origin.X, vgManager.VGrid.origin.Y,
                    projectSurveyPointElevation + vgManager.VGrid.Diffuser_Elevation);
            }
            else
            {
                vgManager.VGrid.GridInfo.XVec = vgManager.VGrid.xVec;
                vgManager.VGrid.GridInfo.YVec = vgManager.VGrid.yVec;
            }

            // Origin, length and width are copied back into the info in both cases, so the stored
            // info follows the space's current geometry.
            vgManager.VGrid.GridInfo.Origin = vgManager.VGrid.origin;

            vgManager.VGrid.GridInfo.Length = vgManager.VGrid.Length;
            vgManager.VGrid.GridInfo.Width = vgManager.VGrid.Width;

            
            try
            {
                if (GridInfo.WallBased)
                {
                    Wall wallBasedHost = null;

                    var wall = Doc.GetAllDocuments().GetElement(_gridInfo.WallId);
                    if (wall != null && wall is Wall)
                    {
                        wallBasedHost = wall as Wall;
                    }


                    // When the wall host is in a different document from _doc, compared by path
                    // name, the reference plane is stretched along the grid. Example: origin
                    // (0,0,0), XVec (1,0,0) and Length 10 put the bubble end at (10,0,0) and the
                    // free end at the origin. A missing reference plane throws, and the error is
                    // swallowed.
                    if (wallBasedHost != null && insertManager != null &&  _doc.PathName !=   wallBasedHost.Document.PathName)
                    {
                        insertManager.RPlane.BubbleEnd = GridInfo.Origin + GridInfo.XVec * GridInfo.Length;

                        insertManager.RPlane.FreeEnd = GridInfo.Origin;
                    }

                }
            }
            catch
            {
            }

            try
            {
                // The vector from the wall into the space is refreshed from the grid after
                // PreTrigger; an error leaves the previous vector in place.
                insertManager.VectorToSpace = vgManager.VGrid.GetVectorFromWallToSpatialElement();
            }
            catch
            {
            }

          // Regeneration happens here, in its own transaction. The binding is checked afterward so
          // that it sees the regenerated members.
          vgManager.UpdateVirtualGridProxy(vgManager.VGrid.GridInfo, vgManager.VGridID, vgManager.Binding);

            if (checkBinding)
            {
                vgManager.CheckBinding(vgManager.Binding);
            }

            return vgManager.VgSubComponent;
        }

        /// <summary>
        /// Stores gridInfo and regenerates inside a document transaction, then reloads from the
        /// returned member and refreshes the active view. Regeneration uses the manager's VGridID
        /// and the grid's binding. A locked grid is left untouched, including _gridInfo.
        /// </summary>
        public void UpdateVirtualGridProxy(VirtualGridInfo gridInfo, string groupID = "", GroupToGroupBinding binding = null, bool overideWidthLength = true)
        {
            if (!IsLocked)
            {
           
               _gridInfo = gridInfo;


                var rc = InsTransaction.StartTransaction(_doc);

                try
                {
                    var fi = UpdateVirtualGrid(VgElements, _gridInfo, VGridID, _vGrid.Binding);
                    if (fi != null)
                    {
                        Initalize(fi);
                    }
                }
                catch
                {
                }

                InsTransaction.CommitTransaction(_doc, rc);
                var uiDoc = new UIDocument(_doc);

                uiDoc.RefreshActiveView();
            }


        }


        /// <summary>
        /// Computes grid coordinates from gridInfo and makes the members match them. The number of
        /// valid coordinates sets how many members RvtGroup.UpdateGroupElementsXYAuto keeps or
        /// creates, and it can replace the sub component through the ref argument. The result goes
        /// only into the VgElements parameter, which hides the property. The vgElements field is
        /// therefore refreshed by the Initalize call that callers make on the returned instance.
        /// </summary>
        public FamilyInstance UpdateVirtualGrid(List<InsertedElement> VgElements, VirtualGridInfo gridInfo, string groupID = "", GroupToGroupBinding binding = null)
        {
           



            // The grid type is set and PreTrigger runs before SetInfo and CalculateCoordinates, so
            // the coordinates use the new type and info.
            _vGrid.gridType = gridInfo.GridType;
            _vGrid.PreTrigger(_doc);

            _vGrid.SetInfo(gridInfo);

            XYZ[,] coords = _vGrid.CalculateCoordinates(true);

            Level lev = _vgSubComponent.GetLevel();
            var tempCount = PlacementGridUtilities.GetValidCoordinatesCount(coords);



            var familyInstance = _vgSubComponent;
            // Grid-owned mode: members are updated under the group id and receive grid parameters.
            // The group id, grid info, binding and extended info are then written into their
            // stored data.
            if (!_ediditingElementDirectly)
            {
                VgElements = RvtGroup.UpdateGroupElementsXYAuto(InsertManager, ref familyInstance, VgElements, tempCount, coords, Doc , VGridID, lev,false,false,false,null, false);

  
                _vGrid.SetParametersForUpdatedElements(VgElements);

                VgElements.MakeGroupSubcomponents(groupID, _vGrid.GridInfo, _spatialElement, binding, ExtendedInfo);
            }
            else
            {
                // Direct-editing mode: the bound group name takes the place of the group id, or an
                // empty string when there is no binding. The loaded members are moved to the
                // coordinates once before the update as well as after it, and the binding is
                // checked afterward.
                string algorithm = "";

                if (Binding !=null)
                {
                    algorithm = Binding.BindsToGroup;
                }

                vgElements.MoveXYElementsToPoints(coords);

           
                VgElements = RvtGroup.UpdateGroupElementsXYAuto(InsertManager, ref familyInstance, VgElements, tempCount, coords, Doc, algorithm, lev,false,true,true,this, false);


             

                CheckBinding(Binding);

                _vGrid.SetParametersForUpdatedElements(VgElements);

            }

            // Every member is moved to its coordinate, and free-standing members are flipped. A
            // null return, when no members remain, tells callers not to reload from it.
            VgElements.MoveXYElementsToPoints(coords);

            FlipFamilyInstacesIfNeeded(VgElements);

            if (VgElements.Count > 0)
            {
                return familyInstance;
            }

            return null;
        }

        /// <summary>
        /// Flips the work plane of members that have no host, no host face and a non-hosted family;
        /// hosted members are left alone. Each member has its own try, so one failure does not stop
        /// the rest.
        /// </summary>
        public void FlipFamilyInstacesIfNeeded(List<InsertedElement> insertedElements)
        {
            try
            {
                foreach (var insertedElement in insertedElements)
                {
                    try
                    {
                        if (insertedElement != null && insertedElement.Fi != null && insertedElement.Fi.Host == null && insertedElement.Fi.HostFace == null
                            && insertedElement.Fi.Symbol != null && insertedElement.Fi.Symbol.GetFamilyHostingBehavior() == FamilyHostingBehavior.None)
                        {
                            FlipWorkPlane(insertedElement.Fi);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the flag only when the instance allows flipping and is not flipped yet, so repeated
        /// updates never flip an instance back.
        /// </summary>
        private static void FlipWorkPlane(FamilyInstance famInstance)
        {
            try
            {
                if (famInstance != null && famInstance.CanFlipWorkPlane && !famInstance.IsWorkPlaneFlipped)
                {
                    try
                    {
                        famInstance.IsWorkPlaneFlipped = true;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
    }

}
