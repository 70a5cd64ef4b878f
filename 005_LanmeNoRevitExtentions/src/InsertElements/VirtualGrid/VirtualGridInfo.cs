/*
 * Holds the settings of one air-terminal grid and runs the dialog that edits them.
 * PromptUserToUpdateParameters turns the fields into a RuleParameterSet with
 * CreateRuleParameterSet, shows it in a FormExtendedRuleParameters, and reads edits back with
 * UpdateFromRuleParameters. The Apply button and the wall-picking exits push the fields into the
 * manager's grid through UpdateVirtualGridProxy, then pull computed values back with
 * UpdateFromVirtualGrid. While the dialog is open, a planning-origin family instance marks Origin,
 * and it is deleted when the dialog closes. Space and wall defaults are loaded by the wall
 * constructor and written back by SaveVirtualGridDefaults; the Apply handler relies on the
 * document and manager stored by PromptUserToUpdateParameters, so it only works while that method
 * is running.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Global;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using XYZ = Autodesk.Revit.DB.XYZ;
using SerializableXYZ = LanmeNo.Revit.Extentions.Serialization.XYZ;
using LanmeNo.Geometry;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// XmlSerializer writes public fields and public read-write properties, so private fields such
    /// as _throw are saved only through their public property. The XmlIgnore XYZ properties are
    /// carried instead by the public origin, xVec and yVec fields.
    /// </summary>
    public class VirtualGridInfo
    {
        /// <summary>
        /// Starts as an empty defaults object, so SaveVirtualGridDefaults has a target even when
        /// the wall constructor never loaded one. XmlIgnore keeps it out of the saved grid data.
        /// </summary>
        VirtualGridInfoDefaults _defaults = new VirtualGridInfoDefaults();
        [XmlIgnore]
        public VirtualGridInfoDefaults Defaults
        {
            get
            {
                return _defaults;
            }
            set
            {
                _defaults = value;
            }
        }

        /// <summary>
        /// Return until CreateRuleParameterSet reads the real type from the manager's grid family
        /// symbol. Diffuser switches on the throw, calculation elevation and air speed paths
        /// throughout the class.
        /// </summary>
        VirtualGridType gridType = VirtualGridType.Return;
        public VirtualGridType GridType
        {
            get { return gridType; }
            set { gridType = value; }
        }

        /// <summary>
        /// Filled by CreateRuleParameterSet only when the grid family symbol names a throw
        /// parameter; a blank name leaves the earlier value in place.
        /// </summary>
        public string ThrowParameterName;
        /// <summary>
        /// Set the same way from the calculated-throw name parameter, but only while building rows
        /// for a Diffuser grid.
        /// </summary>
        public string CalculatedThrowParameterName;
        /// <summary>
        /// Changed only by UpdateFromVirtualGrid; the dialog has no row for it.
        /// </summary>
        bool use_Predefined_Number = true;
      

        /// <summary>
        /// Reads go through the serializable origin field, which a default-constructed object
        /// leaves unset. Each set replaces that field with a new SerializableXYZ.
        /// </summary>
        [XmlIgnore]
        public XYZ Origin
        {
            get { return origin.GetXYZ(); }
            set { origin = new SerializableXYZ(value); }
        }

        /// <summary>
        /// Grid X direction. RotatePlacementFs turns the planning-origin marker so that its hand
        /// orientation lines up with this vector.
        /// </summary>
        [XmlIgnore]
        public XYZ XVec
        {
            get { return xVec.GetXYZ(); }
            set { xVec = new SerializableXYZ(value); }
        }

        [XmlIgnore]
        public XYZ YVec
        {
            get { return yVec.GetXYZ(); }
            set { yVec = new SerializableXYZ(value); }
        }

       

        /// <summary>
        /// After construction only UpdateFromVirtualGrid changes it; CreateRuleParameterSet shows
        /// no row for it.
        /// </summary>
        double spacing = 13.123359580039999;
        /// <summary>
        /// Elevation (shown as face offset for wall-based grids) that SaveVirtualGridDefaults
        /// stores as the default. It is kept apart from diffuser_Elevation, which is the placement
        /// value of this grid.
        /// </summary>
        double defaultDiffuser_Elevation = 5.905511811018;
        public double DefaultDiffuser_Elevation
        { get { return defaultDiffuser_Elevation; } set { defaultDiffuser_Elevation = value; } }

        /// <summary>
        /// Shown and read only for Diffuser grids. CreateRuleParameterSet resets it to this same
        /// initial value whenever the grid type is Return.
        /// </summary>
        public double Air_Speed_in_Space = 0.6561679790033333;

        /// <summary>
        /// For grids that are not wall-based this becomes Origin.Z whenever values are applied or
        /// accepted. calculation_Elevation follows it for Return grids.
        /// </summary>
        double diffuser_Elevation = 5.905511811018;
        double calculation_Elevation = 5.905511811018;
        double distances_Round_To = 0.1640419947505;
        /// <summary>
        /// Length runs along X and width along Y, matching the row captions. Both are copied back
        /// from the grid by UpdateFromVirtualGrid after every apply or wall pick.
        /// </summary>
        double width = 39.37007874012;
        double length = 39.37007874012;
       
      
        /// <summary>
        /// -1 until the wall constructor or a wall pick stores a wall id.
        /// </summary>
        long _wallId = -1;

        /// <summary>
        /// Spacing between terminals along X and Y. Their rows become read-only when
        /// calculate_Array_Distance is true.
        /// </summary>
        double distance_X = 13.123359580039999;
        double distance_Y = 13.123359580039999;
        /// <summary>
        /// Requested counts. The read-only X_Number_True and Y_Number_True rows show the counts
        /// copied back from the grid.
        /// </summary>
        int number_X = 2;
        int number_Y = 2;

        /// <summary>
        /// Public so that XmlSerializer writes the grid axes and origin. The XmlIgnore XYZ
        /// properties above read and replace these fields.
        /// </summary>
        public SerializableXYZ xVec;
        public SerializableXYZ yVec;
        public SerializableXYZ origin;
        bool calculate_Array_Distance;

        /// <summary>
        /// Static, so every instance shares it. PromptUserToUpdateParameters sets it, and
        /// buttonApply_Click reads it because its event signature carries no document.
        /// </summary>
        [XmlIgnore]
        static Document _docStatic;
        double _throw;

        /// <summary>
        /// Set by PromptUserToUpdateParameters. buttonApply_Click dereferences it, so Apply only
        /// works inside that dialog.
        /// </summary>
        [XmlIgnore]
        IVirtualGridManager vgManager;

        bool orCU;
        double min_Distance_From_Wall;
        double default_X;
        double default_Y;


        /// <summary>
        /// Copied from the grid by UpdateFromVirtualGrid and shown read-only; the dialog never
        /// writes them back.
        /// </summary>
        int x_Number_True = 0;
        int y_Number_True = 0;
        /// <summary>
        /// Shown in read-only Start and End rows. No method here assigns them, so they hold
        /// whatever was set through the properties or deserialized.
        /// </summary>
        double x_Start;
        double x_End;
        double y_Start;
        double y_End;

        double _offset;
        bool reverse_X;
        bool reverse_Y;
        bool middle_X = false;
        bool middle_Y = false;
        /// <summary>
        /// Shown in the Calculated_Throw row for Diffuser grids. UpdateFromRuleParameters does not
        /// read it back.
        /// </summary>
        double _calculated_Throw;

        /// <summary>
        /// Shown, together with Sy_True, in read-only real-distance rows. Nothing in this class
        /// assigns it.
        /// </summary>
        public double Dx_True { get; set; }
        public int X_Number_True { get { return x_Number_True; } set { x_Number_True = value; } }
        public int Y_Number_True { get { return y_Number_True; } set { y_Number_True = value; } }
        public double X_Start { get { return x_Start; } set { x_Start = value; } }
        public double X_End { get { return x_End; } set { x_End = value; } }
        public double Y_Start { get { return y_Start; } set { y_Start = value; } }
        public double Y_End { get { return y_End; } set { y_End = value; } }

        public bool Use_Predefined_Number
        { get { return use_Predefined_Number; } set { use_Predefined_Number = value; } }
        public bool Calculate_Array_Distance
        {
            get { return calculate_Array_Distance; }
            set { calculate_Array_Distance = value; }
        }
        public bool OrCU
        {
            get { return orCU; }
            set { orCU = value; }
        }
        public double Spacing { get { return spacing; }
            set { spacing = value; }
        }
        public double Throw { get { return _throw; }
            set { _throw = value; } }

        public double Diffuser_Elevation { get { return diffuser_Elevation; } set { diffuser_Elevation = value; } }
        public double Calculation_Elevation { get { return calculation_Elevation; } set { calculation_Elevation = value; } }
       

        public double Distances_Round_To { get { return distances_Round_To; }
            set { distances_Round_To = value; }
        }
    
        public double Width { get { return width; }
            set { width = value; }
        }
        public double Length { get { return length; }
            set { length = value; }
        }
      
        public double Min_Distance_From_Wall { get { return min_Distance_From_Wall; } set { min_Distance_From_Wall = value; } }
        public double Default_X { get { return default_X; } set { default_X = value; } }
        public double Default_Y { get { return default_Y; } set { default_Y = value; } }
        public int Number_X { get { return number_X; } set { number_X = value; } }
        public int Number_Y { get { return number_Y; } set { number_Y = value; } }
       public double Offset { get { return _offset; } set { _offset = value; } }
       

        public double Sy_True { get; set; }
        public double Calculated_Throw { get { return _calculated_Throw; } set { _calculated_Throw = value; } }

        public bool Middle_X { get { return middle_X; } set { middle_X = value; } }
        public bool Middle_Y { get { return middle_Y; } set { middle_Y = value; } }
        public bool Reverse_Y { get { return reverse_Y; } set { reverse_Y = value; } }
        public bool Reverse_X { get { return reverse_X; } set { reverse_X = value; } }
       
        public double Distance_Y
        { get { return distance_Y; } set { distance_Y = value; } }
        public double Distance_X
        {
            get { return distance_X;}
            set {
             

                distance_X = value;
                    }
        }

        /// <summary>
        /// Chosen in the constructor. It decides which default set is used, the elevation or
        /// face-offset captions, whether the wall picker is locked, and whether Origin.Z follows
        /// Diffuser_Elevation.
        /// </summary>
        public bool WallBased { get; set; }
        LanmeNo.ElementUtils.WallUtils.WallEndType wallEnd = LanmeNo.ElementUtils.WallUtils.WallEndType.Undefined;
        public LanmeNo.ElementUtils.WallUtils.WallEndType WallEnd
        {
            get { return wallEnd; }
            set { wallEnd = value; }
        }


        public long WallId
        { get { return _wallId; } set { _wallId = value; } }
        
        /// <summary>
        /// -1 until assigned from outside; the dialog shows no row for it.
        /// </summary>
        private int referencePlaneId = -1;
        public int ReferencePlaneId
        { get => referencePlaneId; set => referencePlaneId = value; }

        public bool FaceBasedReplaceWithFloor { get; set; }

        /// <summary>
        /// Both limits start from the global virtual-grid count. They are then replaced by stored
        /// defaults, by the X_MaxNumber_Rule and Y_MaxNumber_Rule rows, or by the grid's values.
        /// </summary>
        int _maximumCountX = GlobalParametersVG.VirtualGridMaxXYCount;
        public int MaximumCountX
        {
            get => _maximumCountX;
            set => _maximumCountX = value;
        }

        int _maximumCountY = GlobalParametersVG.VirtualGridMaxXYCount;
        public int MaximumCountY
        {
            get => _maximumCountY;
            set => _maximumCountY = value;
        }



        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one leaves origin unset and
        /// Defaults empty, and it loads no stored defaults.
        /// </summary>
        public VirtualGridInfo() { }

        /// <summary>
        /// A null wall leaves every field at its initializer, WallBased included, and loads no
        /// defaults. Otherwise the wall id is stored, and the wall's document supplies either the
        /// space or the wall default set. WallBased must be assigned before InitalizeDefaults
        /// because that method branches on it.
        /// </summary>
        public VirtualGridInfo(Wall wall, bool WallBased = false)
        {
            if (wall != null)
            {
                this.WallBased = WallBased;
                WallId = wall.Id.IntOrLong();

                InitalizeDefaults(wall.Document);
            }
        }

        /// <summary>
        /// Copies a stored default set into the working fields. A null document or a null default
        /// set leaves the initializers in place. Both diffuser_Elevation and
        /// DefaultDiffuser_Elevation receive the saved elevation, which matches
        /// SaveVirtualGridDefaults storing DefaultDiffuser_Elevation under that single name.
        /// </summary>
        void InitalizeDefaults(Document doc)
        {
            if (doc != null)
            {
                if (WallBased == false)
                {
                    _defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsSpace(doc);
                }
                else
                {
                    _defaults = VirtualGridInfoDefaults.GetVirtualGridDefaultsWall(doc);
                }

                if (_defaults != null)
                {
                    Distance_X = _defaults.Distance_X;
                    Distance_Y = _defaults.Distance_Y;
                    distances_Round_To = _defaults.Distances_Round_To;
                    min_Distance_From_Wall = _defaults.Min_Distance_From_Wall;
                    diffuser_Elevation = _defaults.Diffuser_Elevation;
                    DefaultDiffuser_Elevation = _defaults.Diffuser_Elevation;
                    MaximumCountY = _defaults.MaximumCountY;
                    MaximumCountX = _defaults.MaximumCountX;
                }
            }
        }

        /// <summary>
        /// Measures the angle about Z from the marker's hand orientation to XVec and turns the
        /// marker by that amount around a line built from Origin and the Z basis. For example, a
        /// hand along X and an XVec along Y give π/2, a quarter turn from X toward Y. A zero angle
        /// skips the rotation, and a null instance does nothing.
        /// </summary>
        void RotatePlacementFs(Document doc, FamilyInstance originFi)
        {
            if (originFi != null)
            {
                var angle = originFi.HandOrientation.AngleOnPlaneTo(XVec, XYZ.BasisZ);
                if (angle != 0)
                {
                    var line = LineUtils.NewLine(Origin,XYZ.BasisZ);
                    TransformationUtils.RotateElement(doc, originFi.Id, line, angle, true);
                }

            }
        }
        /// <summary>
        /// Keeps the dialog running until it closes with OK or a plain cancel; the two wall-pick
        /// exit codes open a fresh form instead. Returns true only when OK is pressed with no Apply
        /// performed on that form, after the form values are copied in and this object becomes the
        /// grid's GridInfo. OK after Apply returns false because Apply already pushed the values.
        /// cancel is true only for the plain cancel exit, and every exit that returns first deletes
        /// the marker.
        /// </summary>
        public bool PromptUserToUpdateParameters(Document doc, IVirtualGridManager vgManager,out bool cancel,string formCaption = "")
        {
            cancel = false;
            this.vgManager = vgManager;


            // Built before the marker is placed. The wall-pick branches reuse or rebuild it before
            // the next form opens.
            RuleParameterSet rulePs = CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);

            if (string.IsNullOrWhiteSpace(formCaption))
            {
                formCaption = Localization.GetString("globalCaptionManageVirtualGrid");
            }

            // For example, the result reads "Caption - Category, Family:Type", taken from the
            // caption, the sub-component's category name, and its symbol's family and type names.
            string captionAfix = formCaption + " - " + vgManager.VgSubComponent.Category.Name + ", " + vgManager.VgSubComponent.Symbol.Family.Name + ":" + vgManager.VgSubComponent.Symbol.Name;
            // Stored for buttonApply_Click, which can only reach the document through this static.
            _docStatic = doc;
            FamilyInstance planningOrigin = null;
            // The marker is optional. If no symbol is found under either family name, no marker is
            // placed, planningOrigin stays null, and every later delete is skipped.
            var planningOriginFs = SpecialGrid.GetSpecialGridFamilySymbol(doc, new List<string>() { "M_Planning_Origin" , "I_Planning_Origin" }) as FamilySymbol;
            if (planningOriginFs != null)
            {
               
                // The level comes from the space at the grid origin; with no level the marker is
                // skipped as well.
                Level l = vgManager.VGrid.GetLevelFromSpace(vgManager.VGrid.origin);
                if (l != null)
                {
                    // Placement errors are swallowed so the dialog still opens. The transaction is
                    // committed either way, and the active view is regenerated so the marker
                    // shows.
                    GlobalTransaction.StartTransaction();
                    try
                    {
                        if (WallBased)
                        {
                             planningOrigin = PlacePlanningOrigin(doc, Origin, planningOriginFs, true, l);
                        }
                        else
                        {
                            // Space grids put the marker at the space level's elevation rather
                            // than at Origin.Z, which later steps set to Diffuser_Elevation.
                            var lvl=LevelUtils.GetLevel(vgManager.Space);
                            if (lvl !=null)
                            {
                                planningOrigin= PlacePlanningOrigin(doc, new  XYZ(Origin.X,Origin.Y,lvl.Elevation), planningOriginFs,false ,lvl);

                            }
                        }

                    }
                    catch { }
                    GlobalTransaction.CommitTransaction();
                    DocumentRefreshUtils.RegenerateWithRefreshActiveView(doc);
                }
            }

            // Callback that takes a row name and a number and returns a bool; every form instance
            // receives it.
            Func<string, double, bool> method = new Func<string, double, bool>(vgManager.CheckRule);

            while (true)
              {

                // A new form is created on each pass, bound to the current rulePs, and disposed when
                // the pass ends. The Apply handler has to be attached again because the form is new.
                using FormExtendedRuleParameters form = new FormExtendedRuleParameters(rulePs, captionAfix, false, doc, method, GridType,vgManager);

                form.buttonApply.Click += buttonApply_Click;
                // Each new form is widened by 200 from its own starting width.
                form.Width = form.Width + 200;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (planningOrigin != null)
                    {
                        DocumentUtils.DeleteElement(planningOrigin);
                    }



                    // buttonApply_Click sets applyPerformed. When it is false the form values have
                    // not been applied yet, so they are read here.
                    if (form.applyPerformed == false)
                    {
                        form.RefreshParameterSet();
                        var rez = form.ParameterSet;
                        UpdateFromRuleParameters(doc, rez);

                        if (WallBased == false)
                        {
                            // Space grids keep Origin.Z equal to the placement elevation;
                            // wall-based grids keep their own Z.
                            Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
                        }

                        vgManager.VGrid.GridInfo = this;
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    if (form.ExitCode == FormExitCodes.PickNewWall)
                    {
                        // The exit code is reset so that the form's state is OK before it is
                        // reused for reading values.
                        form.ExitCode = FormExitCodes.OK;
                        form.DialogResult = DialogResult.OK;

                        UIDocument pickUiDoc = new UIDocument(doc);
                        var pickedWall = SelectionUtils.PickOne(pickUiDoc) ? SelectionUtils.GetSelectionElements(pickUiDoc).Find(x => x is Wall) as Wall : null;
                        form.RefreshParameterSet();
                        rulePs = form.ParameterSet;

                        if (pickedWall != null)
                        {
                            UpdateFromRuleParameters(doc, rulePs);
                            ApplyNewWall(pickUiDoc, pickedWall, planningOriginFs, ref planningOrigin);
                            rulePs = CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);
                            continue;
                        }


                        // Reopens with the same rulePs taken from the form; the marker stays where
                        // it is.
                        continue;
                    }
                    else if (form.ExitCode == FormExitCodes.PickNewWallById)
                    {
                        // Asks for a wall element through a filter that accepts walls only. If
                        // that yields nothing, it falls back to picking a wall by point at the Z
                        // of the space's location point.
                        form.ExitCode = FormExitCodes.OK;
                        form.DialogResult = DialogResult.OK;

                        var pick = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc),
                            ObjectType.Element,
                            new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_Walls }, false, null),
                            Localization.GetString("messageSelectWall")
                            ) as Wall;




                        // Null covers both an empty selection and a selected element that is not a
                        // Wall, because of the as cast.
                        if (pick == null)
                        {
                            try
                            {
                                pick = VGSelectionUtilities.PickWallByPoint(new UIDocument(doc), LocationUtils.GetLocationPointPoint(vgManager.Space).Z, "");
                            }
                            catch
                            { }
                        }

                        // Form values are read before the wall change so that edits made before
                        // the pick are kept. This step runs even when no wall was picked.
                        form.RefreshParameterSet();
                        UpdateFromRuleParameters(doc, form.ParameterSet);


                        if (pick != null)
                        {
                            ApplyNewWall(new UIDocument(doc), pick, planningOriginFs, ref planningOrigin);
                        }



                        // Rebuilt so the next form shows the values pulled back from the grid.
                        rulePs = CreateRuleParameterSet(doc, vgManager.VGrid._spatialElement, vgManager);
                        continue;

                    }
                    else
                    {
                        // Any other exit code counts as cancel. The marker is removed and nothing
                        // is copied from the form.
                        cancel = true;
                        if (planningOrigin != null)
                        {
                            try
                            {
                                DocumentUtils.DeleteElement(planningOrigin);
                            }
                            catch { }
                        }
                        return false;
                    }
                }
              }

        }

        /// <summary>
        /// In one transaction: removes the old marker, has UseNewWall move the grid to wall, and
        /// places a new marker at the new Origin when the marker symbol and a level are found. A
        /// failure skips the remaining steps, but the transaction is still committed. The active
        /// view of uiDoc is then refreshed.
        /// </summary>
        private void ApplyNewWall(UIDocument uiDoc, Wall wall, FamilySymbol planningOriginFs, ref FamilyInstance planningOrigin)
        {
            Document doc = uiDoc.Document;
            GlobalTransaction.StartTransaction();
            try
            {
                if (planningOrigin != null)
                {
                    try
                    {
                        DocumentUtils.DeleteElement(planningOrigin);
                    }
                    catch { }
                }

                UseNewWall(doc, wall);
                if (planningOriginFs != null)
                {
                    Level l = vgManager.VGrid.GetLevelFromSpace(vgManager.VGrid.origin);
                    if (l != null)
                    {
                        GlobalTransaction.StartTransaction();
                        try
                        {
                            planningOrigin = PlacePlanningOrigin(doc, Origin, planningOriginFs, false, l);
                        }
                        catch { }
                        GlobalTransaction.CommitTransaction();
                    }
                }
            }
            catch { }

            GlobalTransaction.CommitTransaction();

            uiDoc.RefreshActiveView();
        }

        /// <summary>
        /// Gives the grid the new wall and id, has CalculateBoundingRectangle rework the grid's
        /// rectangle, updates the proxy and copies the computed values back.
        /// </summary>
        private void UseNewWall(Document doc, Wall wall)
        {
            vgManager.VGrid.Wall = wall;
            WallId = wall.Id.IntOrLong();

            vgManager.VGrid.CalculateBoundingRectangle(doc, this);

            if (WallBased == false)
            {
                Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
            }

            vgManager.UpdateVirtualGridProxy(this, vgManager.VGridID, vgManager.Binding);
            vgManager.CheckBinding(vgManager.Binding);
            UpdateFromVirtualGrid(vgManager.VGrid);
        }

        /// <summary>
        /// Places the marker at point on level l, sets its Wall parameter to 1 for wall-based use
        /// or 0 otherwise, and rotates it toward XVec. If creation fails the method returns null. A
        /// failure while setting the parameter is ignored. A failure during rotation still returns
        /// the created instance, because it was assigned before the rotation ran.
        /// </summary>
        public FamilyInstance PlacePlanningOrigin(Document doc, XYZ point, FamilySymbol fs,bool wallBasedPar,Level l )
        {
            FamilyInstance planningOrigin=null ;
            try
            {
                planningOrigin = CreateFamilyInstanceUtils.NewFamilyInstance(doc, point, fs, l,StructuralType.NonStructural);
                try
                {
                    var par = planningOrigin.GetParameter("Wall");
                    if (par != null)
                    {
                        if (wallBasedPar)
                        {
                            par.Set(1);
                        }
                        else
                        {
                            par.Set(0);
                        }
                    }

                }
                catch { }

                RotatePlacementFs(doc, planningOrigin);
            }
            catch { }
            return planningOrigin;
        }

        /// <summary>
        /// Builds the dialog rows from the current field values, grouped under separator rows. Row
        /// names are the keys that UpdateFromRuleParameters and the dialog code look up, so a
        /// renamed row either falls back to the old value or is missed by those lookups. The method
        /// also refreshes gridType from the grid family symbol and records the throw parameter
        /// names, so it changes this object as well as returning the set.
        /// </summary>
        public RuleParameterSet CreateRuleParameterSet(Document doc,SpatialElement spatialElement,IVirtualGridManager vgManager)
        {
            gridType = VirtualGridTypeUtilities.GetGridType(vgManager.GridFs);
            if (gridType == VirtualGridType.Return)
            {
                // Return grids reset the air speed each time; the air speed row is only added for
                // Diffuser grids.
                Air_Speed_in_Space = 0.6561679790033333;
            }
            
            // Three spaces indent the captions of rows that sit under a separator.
            string rtt = "   ";
            // The document's display rounding for lengths sets how many decimals the length rows
            // show; see GetFormat.
            string format = GetFormat(MyUnit.GetDisplayUnitRounding(SpecTypeId.Length, doc));


            RuleParameterSet parameterSet = new RuleParameterSet();
            parameterSet.CaptionWidth = 410;
            parameterSet.ValueWidth = 90;
            parameterSet.RuleParameters = new List<RuleParameter>() { };


            #region area

            // Separator rows carry an empty, read-only string value and act only as group
            // headings.
            RuleParameter ruleParameter1 = new RuleParameter();
            ruleParameter1.Name = "separatorDiffuserDistributionArea";
            ruleParameter1.Caption = Localization.GetString("globalCaptionDiffuserDistributionArea");
            ruleParameter1.ValueString = "";
            ruleParameter1.SetDataType(typeof(string));
            ruleParameter1.ReadOnly = true;
            ruleParameter1.Separtator = true;
            parameterSet.RuleParameters.Add(ruleParameter1);

            parameterSet.AddRuleParameter(doc, "Length", rtt + Localization.GetString("globalCaptionLengthXDirection"), SpecTypeId.Length, Length, format, false, false);
            parameterSet.AddRuleParameter(doc, "Width", rtt + Localization.GetString("globalCaptionWidthYDirection"), SpecTypeId.Length, Width, format, false, false);
            #region wall picker
            RuleParameter ruleParameterWallPicker = new RuleParameter();
            ruleParameterWallPicker.Name = "boundingWallPicker";
            ruleParameterWallPicker.Caption = rtt + Localization.GetString("globalCaptionXBaseWall");
            ruleParameterWallPicker.ValueString = Localization.GetString("messagePickAWall");
            ruleParameterWallPicker.SetDataType(typeof(DataGridViewButtonCell));
            // Wall-based grids cannot change their bounding wall from the dialog.
            if (WallBased == true)
            {
                ruleParameterWallPicker.ReadOnly = true;
            }
            parameterSet.RuleParameters.Add(ruleParameterWallPicker);
            #endregion

         

            RuleParameter ruleParameter2 = new RuleParameter();
            ruleParameter2.Name = "separatorAirSpeedInSpace";
            ruleParameter2.Caption = Localization.GetString("globalCaptionRoomSpace");
            ruleParameter2.ValueString = "";
            ruleParameter2.SetDataType(typeof(string));
            ruleParameter2.ReadOnly = true;
            ruleParameter2.Separtator = true;
            parameterSet.RuleParameters.Add(ruleParameter2);



            RuleParameter rpSpaceName = new RuleParameter();
            rpSpaceName.Name = "spaceNameRule";
            rpSpaceName.Caption = rtt + Localization.GetString("globalCaptionRoomSpaceName");
            // spatialElement may be null, in which case the name, number and level rows have no
            // value.
            if (spatialElement != null)
            {
                rpSpaceName.ValueString = spatialElement.Name;
            }
            rpSpaceName.SetDataType(typeof(string));
            rpSpaceName.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpSpaceName);

            RuleParameter rpSpaceRoomNumber = new RuleParameter();
            rpSpaceRoomNumber.Name = "spaceNumberRule";
            rpSpaceRoomNumber.Caption = rtt + Localization.GetString("globalCaptionRoomSpaceNumber");
            if (spatialElement != null)
            {
                rpSpaceRoomNumber.ValueString = spatialElement.Number;
            }
            rpSpaceRoomNumber.SetDataType(typeof(string));
            rpSpaceRoomNumber.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpSpaceRoomNumber);



            RuleParameter rpSpaceLevel = new RuleParameter();
            rpSpaceLevel.Name = "spaceLevelRule";
            rpSpaceLevel.Caption = rtt + Localization.GetString("globalCaptionRoomSpaceLevel");
            if (spatialElement != null)
            {
                var spaceLevel = LevelUtils.GetLevel(spatialElement);
                if (spaceLevel != null)
                {
                    rpSpaceLevel.ValueString = spaceLevel.Name;
                }
            }
            
            rpSpaceLevel.SetDataType(typeof(string));
            rpSpaceLevel.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpSpaceLevel);

            // Velocity row, formatted with the display rounding for HVAC velocity instead of
            // length.
            if (gridType == VirtualGridType.Diffuser)
            {
                parameterSet.AddRuleParameter(doc, "Air_Speed_in_Space", rtt + Localization.GetString("globalCaptionMaximalAirSpeedInSpace"), SpecTypeId.HvacVelocity, Air_Speed_in_Space, GetFormat(MyUnit.GetDisplayUnitRounding(SpecTypeId.HvacVelocity, doc)), false, false);
            }

            RuleParameter ruleParameter3 = new RuleParameter();
            ruleParameter3.Name = "separatorMechanicaAirFlow";
            ruleParameter3.Caption = Localization.GetString("globalCaptionConstraints");
            ruleParameter3.ValueString = "";
            ruleParameter3.SetDataType(typeof(string));
            ruleParameter3.ReadOnly = true;
            ruleParameter3.Separtator = true;
            parameterSet.RuleParameters.Add(ruleParameter3);

            // Wall-based grids reuse the same row names but label them as face offsets.
            if (WallBased == false)
            {
                parameterSet.AddRuleParameter(doc, "Default_Diffuser_Elevation", rtt + Localization.GetString("globalCaptionDefaultElevation"), SpecTypeId.Length, defaultDiffuser_Elevation, format, false, false);
            }
            else
            {
                parameterSet.AddRuleParameter(doc, "Default_Diffuser_Elevation", rtt + Localization.GetString("globalCaptionDefaultFaceOffset"), SpecTypeId.Length, defaultDiffuser_Elevation, format, false, false);
            }

            if (WallBased == false)
            {
                parameterSet.AddRuleParameter(doc, "Diffuser_Elevation", rtt + Localization.GetString("globalCaptionElementPlacementElevation"), SpecTypeId.Length, Diffuser_Elevation, format, false, false);
            }
            else
            {
                parameterSet.AddRuleParameter(doc, "Diffuser_Elevation", rtt + Localization.GetString("globalCaptionElementPlacementFaceOffset"), SpecTypeId.Length, Diffuser_Elevation, format, false, false);
            }

            try
            {
                // Locks the placement elevation when the manager does not allow it to change. If
                // the row is missing, Find returns null and the resulting exception is caught.
                parameterSet.RuleParameters.Find(x => x.Name == "Diffuser_Elevation").ReadOnly = !vgManager.CanChangeElementElevation;
            }
            catch
            {

            }




            string throwparameterName = "";
            string throwDisplayName = "";
            try
            {
                // Both names come from string parameters on the grid family symbol. A missing
                // parameter gives null through ?., which keeps the localized caption and the
                // earlier ThrowParameterName.
                throwparameterName = vgManager.GridFs.GetParameter(LanmeNo.Global.GlobalParametersVG.VirtualGridThrowParameter)?.AsString();
                throwDisplayName = vgManager.GridFs.GetParameter(LanmeNo.Global.GlobalParametersVG.VirtualGridThrowParameterDisplayName)?.AsString();
            }
            catch { };
           
            var caption = Localization.GetString("globalCaptionThrow");
            if (string.IsNullOrWhiteSpace(throwDisplayName) == false)
            {
                caption = throwDisplayName;
            }
            if (string.IsNullOrWhiteSpace(throwparameterName)==false)
            {
                ThrowParameterName = throwparameterName;
            }
            if (gridType == VirtualGridType.Diffuser)
            {
                // Throw row, labelled with the family's display name when one is set.
                parameterSet.AddRuleParameter(doc, "Throw", rtt + caption, SpecTypeId.Length, Throw, format, false, false);
            }
            if (gridType == VirtualGridType.Diffuser)
            {
                parameterSet.AddRuleParameter(doc, "Calculation_Elevation", rtt + Localization.GetString("globalCaptionCalculationElevation"), SpecTypeId.Length, Calculation_Elevation, format, false, false);
                var clcParameterName = "";
                var clcDisplayName = "";
                try
                {
                    // These calls have no ?., so a missing parameter throws; the catch leaves both
                    // strings empty and the defaults are used.
                    clcParameterName = vgManager.GridFs.GetParameter(LanmeNo.Global.GlobalParametersVG.VirtualGridCalculatedThrowParameter).AsString();
                    clcDisplayName = vgManager.GridFs.GetParameter(LanmeNo.Global.GlobalParametersVG.VirtualGridCalculatedThrowParameterDisplayName).AsString();
                }
                catch { };

                var clcCaption = Localization.GetString("globalCaptionCalculatedThrow");
                if (string.IsNullOrWhiteSpace(clcDisplayName) == false)
                {
                    clcCaption = clcDisplayName;
                }
                   // Calculated_Throw, the Start and End rows and the real-distance rows pass true
                   // as the last flag, while editable inputs pass false.
                   parameterSet.AddRuleParameter(doc, "Calculated_Throw", rtt + clcCaption, SpecTypeId.Length, Calculated_Throw, format, false,true);
                if (string.IsNullOrWhiteSpace(clcParameterName) == false)
                {
                    CalculatedThrowParameterName = clcParameterName;
                }
            }

            RuleParameter separatorDiffuserDistributionPlaning = new RuleParameter();
            separatorDiffuserDistributionPlaning.Name = "seperatorDiffuserDistributionPlaning";
            separatorDiffuserDistributionPlaning.Caption = Localization.GetString("globalCaptionDiffuserDistributionPlaning");
            separatorDiffuserDistributionPlaning.ValueString = "";
            separatorDiffuserDistributionPlaning.SetDataType(typeof(string));
            separatorDiffuserDistributionPlaning.ReadOnly = true;
            separatorDiffuserDistributionPlaning.Separtator = true;
            parameterSet.RuleParameters.Add(separatorDiffuserDistributionPlaning);


            RuleParameter rpRealDiffuserNr = new RuleParameter();
            rpRealDiffuserNr.Name = "Real_Nr_Of_DiffusersRule";
            rpRealDiffuserNr.Caption = rtt + Localization.GetString("globalCaptionRealNumberOfDiffusers");
            // Read-only count taken from the manager; it is not stored on this object.
            rpRealDiffuserNr.ValueString = System.Convert.ToString(vgManager.RealSubComponentCount);
            rpRealDiffuserNr.SetDataType(typeof(int));
            rpRealDiffuserNr.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpRealDiffuserNr);


            parameterSet.AddRuleParameter(doc, "Distance_X", rtt + Localization.GetString("globalCaptionDistanceX"), SpecTypeId.Length, Distance_X, format, false, false);
            parameterSet.AddRuleParameter(doc, "Distance_Y", rtt + Localization.GetString("globalCaptionDistanceY"), SpecTypeId.Length, Distance_Y, format, false, false);

            // Distances are locked when they are to be computed from the calculated throw. If a
            // row is missing, the exception is caught.
            if (Calculate_Array_Distance)
            {
                try
                {
                    parameterSet.GetRuleParameter("Distance_X").ReadOnly = true;
                    parameterSet.GetRuleParameter("Distance_Y").ReadOnly = true;
                }
                catch { }
            }


            RuleParameter rpNumberX = new RuleParameter();
            rpNumberX.Name = "Number_X";
            rpNumberX.Caption = rtt + Localization.GetString("globalCaptionNumberInXDirection");
            rpNumberX.ValueString = System.Convert.ToString(Number_X);
            rpNumberX.SetDataType(typeof(int));
            parameterSet.RuleParameters.Add(rpNumberX);

            RuleParameter rpNumberY = new RuleParameter();
            rpNumberY.Name = "Number_Y";
            rpNumberY.Caption = rtt + Localization.GetString("globalCaptionNumberInYDirection");
            rpNumberY.ValueString = System.Convert.ToString(Number_Y);
            rpNumberY.SetDataType(typeof(int));
            parameterSet.RuleParameters.Add(rpNumberY);

            RuleParameter rpCalcDist = new RuleParameter();
            rpCalcDist.Name = "Calculate_Array_Distance";
            rpCalcDist.Caption = rtt + Localization.GetString("globalCaptionDistributeByCalculatedThrow");
            // Writes the field as it is; UpdateFromRuleParameters reads it back the same way.
            rpCalcDist.ValueString = System.Convert.ToString(Calculate_Array_Distance);
            rpCalcDist.SetDataType(typeof(bool)); 
            parameterSet.RuleParameters.Add(rpCalcDist);


            #region pickDiffuser
            RuleParameter ruleParameterdiffuserPicker = new RuleParameter();
            ruleParameterdiffuserPicker.Name = "calculateBySpacingButton";
            ruleParameterdiffuserPicker.Caption = rtt + Localization.GetString("globalCaptionCalculateByThrowButton");
            ruleParameterdiffuserPicker.ValueString = Localization.GetString("buttonCalculateFormula");
            // Button cell whose value string is the button text.
            ruleParameterdiffuserPicker.SetDataType(typeof(DataGridViewButtonCell));
            parameterSet.RuleParameters.Add(ruleParameterdiffuserPicker);
            #endregion


            RuleParameter ruleParameterDiffuserGridPlacement = new RuleParameter();
            ruleParameterDiffuserGridPlacement.Name = "seperatorPlacementParameters";
            ruleParameterDiffuserGridPlacement.Caption = Localization.GetString("globalCaptionPlacementParameters");
            ruleParameterDiffuserGridPlacement.ValueString = "";
            ruleParameterDiffuserGridPlacement.SetDataType(typeof(string));
            ruleParameterDiffuserGridPlacement.ReadOnly = true;
            ruleParameterDiffuserGridPlacement.Separtator = true;
            parameterSet.RuleParameters.Add(ruleParameterDiffuserGridPlacement);

            
            // Offsets of the grid from Origin along X and Y.
            parameterSet.AddRuleParameter(doc, "Default_X", rtt + Localization.GetString("globalCaptionOffsetFromOriginInXDirection"), SpecTypeId.Length, Default_X, format, false, false);
            parameterSet.AddRuleParameter(doc, "Default_Y", rtt + Localization.GetString("globalCaptionOffsetFromOriginInYDirection"), SpecTypeId.Length, Default_Y, format, false, false);

            parameterSet.AddRuleParameter(doc, "Distances_Round_To", rtt + Localization.GetString("globalCaptionDistancesRoundTo"), SpecTypeId.Length, Distances_Round_To, format, false, false);
            parameterSet.AddRuleParameter(doc, "Min_Distance_From_Wall", rtt + Localization.GetString("globalCaptionMinimumDistanceFromWall"), SpecTypeId.Length, Min_Distance_From_Wall, format, false, false);



            RuleParameter rpMReverseX = new RuleParameter();
            rpMReverseX.Name = "Reverse_X";
            rpMReverseX.Caption = rtt + Localization.GetString("globalCaptionMirrorX");
            rpMReverseX.ValueString = System.Convert.ToString(Reverse_X);
            rpMReverseX.SetDataType(typeof(bool));
            parameterSet.RuleParameters.Add(rpMReverseX);

            RuleParameter rpReverseY = new RuleParameter();
            rpReverseY.Name = "Reverse_Y";
            rpReverseY.Caption = rtt + Localization.GetString("globalCaptionMirrorY");
            rpReverseY.ValueString = System.Convert.ToString(Reverse_Y);
            rpReverseY.SetDataType(typeof(bool));
            parameterSet.RuleParameters.Add(rpReverseY);

            RuleParameter separatorConfigurationData = new RuleParameter();
            separatorConfigurationData.Name = "separatorConfigurationData";
            separatorConfigurationData.Caption = Localization.GetString("globalCaptionConfigurationData");
            separatorConfigurationData.SetDataType(typeof(string));
            separatorConfigurationData.ValueString = "";

            separatorConfigurationData.ReadOnly = true;
            separatorConfigurationData.Separtator = true;
            parameterSet.RuleParameters.Add(separatorConfigurationData);

            // Stored under X_MaxNumber_Rule and Y_MaxNumber_Rule, the names
            // UpdateFromRuleParameters reads.
            RuleParameter rpMaximumCountX = new RuleParameter();
            rpMaximumCountX.Name = "X_MaxNumber_Rule";
            rpMaximumCountX.Caption = rtt + Localization.GetString("globalCaptionMaxNumberInXDirection");
            rpMaximumCountX.ValueString = System.Convert.ToString(MaximumCountX);
            rpMaximumCountX.SetDataType(typeof(int));
            parameterSet.RuleParameters.Add(rpMaximumCountX);

            RuleParameter rpMaximumCountY = new RuleParameter();
            rpMaximumCountY.Name = "Y_MaxNumber_Rule";
            rpMaximumCountY.Caption = rtt + Localization.GetString("globalCaptionMaxNumberInYDirection");
            rpMaximumCountY.ValueString = System.Convert.ToString(MaximumCountY);
            rpMaximumCountY.SetDataType(typeof(int));
            parameterSet.RuleParameters.Add(rpMaximumCountY);

            RuleParameter separatorDiffuserDistances = new RuleParameter();
            separatorDiffuserDistances.Name = "separatorDiffuserDistances";
            separatorDiffuserDistances.Caption = Localization.GetString("globalCaptionDiffuserDistancesStartEnd");
            separatorDiffuserDistances.SetDataType(typeof(string));
            separatorDiffuserDistances.ValueString = "";
            separatorDiffuserDistances.ReadOnly = true;
            separatorDiffuserDistances.Separtator = true;
            parameterSet.RuleParameters.Add(separatorDiffuserDistances);

            // Result rows that UpdateFromRuleParameters never reads back.
            parameterSet.AddRuleParameter(doc, "X_Start", rtt + Localization.GetString("globalCaptionXDirectionStart"), SpecTypeId.Length, X_Start, format, false, true);
            parameterSet.AddRuleParameter(doc, "Y_Start", rtt + Localization.GetString("globalCaptionYDirectionStart"), SpecTypeId.Length, Y_Start, format, false, true);
            parameterSet.AddRuleParameter(doc, "X_End", rtt + Localization.GetString("globalCaptionXDirectionEnd"), SpecTypeId.Length, X_End, format, false, true);
            parameterSet.AddRuleParameter(doc, "Y_End", rtt + Localization.GetString("globalCaptionYDirectionEnd"), SpecTypeId.Length, Y_End, format, false, true);



            // True counts copied from the grid, shown read-only.
            RuleParameter rpNumberXTrue = new RuleParameter();
            rpNumberXTrue.Name = "X_Number_True";
            rpNumberXTrue.Caption = rtt + Localization.GetString("globalCaptionX_Number_True");
            rpNumberXTrue.ValueString = System.Convert.ToString(X_Number_True);
            rpNumberXTrue.SetDataType(typeof(int));
            rpNumberXTrue.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpNumberXTrue);

            RuleParameter rpNumberYTrue = new RuleParameter();
            rpNumberYTrue.Name = "Y_Number_True";
            rpNumberYTrue.Caption = rtt + Localization.GetString("globalCaptionY_Number_True");
            rpNumberYTrue.ValueString = System.Convert.ToString(Y_Number_True);
            rpNumberYTrue.SetDataType(typeof(int));
            rpNumberYTrue.ReadOnly = true;
            parameterSet.RuleParameters.Add(rpNumberYTrue);
            
            parameterSet.AddRuleParameter(doc, "Dx_True", rtt + Localization.GetString("globalCaptionRealDistance") + " X", SpecTypeId.Length, Dx_True, format, false, true);
            parameterSet.AddRuleParameter(doc, "Sy_True", rtt + Localization.GetString("globalCaptionRealDistance") + " Y", SpecTypeId.Length, Sy_True, format, false, true);

            #endregion
            return parameterSet;


        }

        /// <summary>
        /// Builds a composite format with one required integer digit and p optional decimals.
        /// GetFormat(2) gives "{0:0.##}", which shows 3.5 as 3.5 and 3.456 as 3.46. A p of zero or
        /// less adds no decimal placeholders.
        /// </summary>
        string GetFormat(int p)
        {

            string format = "{0:0.";

            for (int i = 0; i < p; i++)
            {
                format = format + "#";
            }
            format = format + "}";

            return format;

        }


        /// <summary>
        /// Copies the edited rows back into fields. Each length or count lookup passes the current
        /// value as its fallback, but the boolean lookups take none. Rows that only exist for
        /// Diffuser grids are read only for them, and the read-only result rows are not read at
        /// all.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc,RuleParameterSet rezultParameters)
        {
            if (gridType == VirtualGridType.Diffuser)
            {
                Throw = rezultParameters.GetLenghtValueDouble(doc, "Throw", Throw);
            }
            
            // Read before the calculation elevation so that Return grids copy the new value.
            Diffuser_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Diffuser_Elevation", Diffuser_Elevation);
            if (gridType == VirtualGridType.Diffuser)
            {
                Calculation_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Calculation_Elevation", Calculation_Elevation);
            }
            else if (gridType == VirtualGridType.Return)
            {
                // Return grids have no Calculation_Elevation row, so it always equals the
                // placement elevation.
                Calculation_Elevation = Diffuser_Elevation;
            }
            

           

            Distances_Round_To = rezultParameters.GetLenghtValueDouble(doc, "Distances_Round_To", Distances_Round_To);
          

            Width = rezultParameters.GetLenghtValueDouble(doc, "Width", Width);
            Length = rezultParameters.GetLenghtValueDouble(doc, "Length", Length);

            Min_Distance_From_Wall = rezultParameters.GetLenghtValueDouble(doc, "Min_Distance_From_Wall", Min_Distance_From_Wall);
            Default_X = rezultParameters.GetLenghtValueDouble(doc, "Default_X", Default_X);
            Default_Y = rezultParameters.GetLenghtValueDouble(doc, "Default_Y", Default_Y);

            Number_X = rezultParameters.GetValueInteger("Number_X", Number_X);
            Number_Y = rezultParameters.GetValueInteger("Number_Y", Number_Y);

            // The checkbox value is stored as it is shown; CreateRuleParameterSet writes the field
            // straight into the row.
            Calculate_Array_Distance = rezultParameters.GetValueBoolean("Calculate_Array_Distance");

            if (gridType == VirtualGridType.Diffuser)
            {
                Air_Speed_in_Space = rezultParameters.GetHVAC_VelocityValueDouble(doc, "Air_Speed_in_Space", Air_Speed_in_Space);
            }
            
            Distance_X = rezultParameters.GetLenghtValueDouble(doc, "Distance_X", Distance_X);
            Distance_Y = rezultParameters.GetLenghtValueDouble(doc, "Distance_Y", Distance_Y);

            Reverse_X = rezultParameters.GetValueBoolean("Reverse_X");
            Reverse_Y = rezultParameters.GetValueBoolean("Reverse_Y");

            // Saved by SaveVirtualGridDefaults; it does not affect the current placement.
            DefaultDiffuser_Elevation = rezultParameters.GetLenghtValueDouble(doc, "Default_Diffuser_Elevation", DefaultDiffuser_Elevation);
            try
            {
                // Row names differ from the property names; see CreateRuleParameterSet.
                MaximumCountX = rezultParameters.GetValueInteger("X_MaxNumber_Rule", MaximumCountX);
                MaximumCountY = rezultParameters.GetValueInteger("Y_MaxNumber_Rule", MaximumCountY);
            }
            catch { }

        }

        /// <summary>
        /// Copies back the values the grid holds after UpdateVirtualGridProxy, including ones
        /// worked out there such as Spacing and the true counts, so the next rule set shows them.
        /// Calculate_Array_Distance is copied as the grid holds it. The Start and End values, the
        /// real distances and Calculated_Throw are not copied.
        /// </summary>
        void UpdateFromVirtualGrid(VirtualGrid vGrid)
        {
            if (gridType  == VirtualGridType.Diffuser)
            {
                Throw = vGrid.Throw;
            }
                

            Spacing = vGrid.Spacing;

            // Placement elevation comes first so that Return grids can copy it into
            // Calculation_Elevation below.
            Diffuser_Elevation = vGrid.Diffuser_Elevation;
            if (gridType == VirtualGridType.Diffuser)
            {
                Calculation_Elevation = vGrid.Calculation_Elevation;
            }
            else
            {
                Calculation_Elevation =Diffuser_Elevation;
            }
            

            Distances_Round_To = vGrid.Distances_Round_To;


            Width = vGrid.Width;
            Length = vGrid.Length;




            Min_Distance_From_Wall = vGrid.Min_Distance_From_Wall;
            Default_X = vGrid.Default_X;
            Default_Y = vGrid.Default_Y;

            Reverse_X = vGrid.Reverse_X;
            Reverse_Y = vGrid.Reverse_Y;

            Number_X = vGrid.Number_X;
            Number_Y = vGrid.Number_Y;
            Use_Predefined_Number = vGrid.Use_Predefined_Number;
            Calculate_Array_Distance = vGrid.Calculate_Array_Distance;
            if (gridType == VirtualGridType.Diffuser)
            {
                Air_Speed_in_Space = vGrid.Air_Speed_in_Space;
            }
            X_Number_True = vGrid.X_Number_True;
            Y_Number_True = vGrid.Y_Number_True;

            Distance_X = vGrid.Distance_X;
            Distance_Y = vGrid.Distance_Y;

            MaximumCountX = vGrid.MaximumCountX;
            MaximumCountY = vGrid.MaximumCountY;
        }


        /// <summary>
        /// Applies the form values live without closing the dialog. It reads the form, pushes this
        /// object into the grid proxy inside a transaction, copies the grid's results back, and
        /// rebinds the same form to a rebuilt set. It needs _docStatic and vgManager from
        /// PromptUserToUpdateParameters; a sender that is not inside a FormExtendedRuleParameters
        /// is ignored.
        /// </summary>
        void buttonApply_Click(object sender, EventArgs e)
        {
            FormExtendedRuleParameters frep = (sender as System.Windows.Forms.Control).FindForm() as FormExtendedRuleParameters;
            if (frep != null)
            {
                frep.RefreshParameterSet();
                UpdateFromRuleParameters(_docStatic, frep.ParameterSet);

               

                GlobalTransaction.StartTransaction();
                try
                {
                    var l = Length;
                    var w = Width;
                    // As on OK, space grids move Origin.Z to the placement elevation before the
                    // proxy update.
                    if (WallBased == false)
                    {
                        Origin = new XYZ(Origin.X, Origin.Y, Diffuser_Elevation);
                    }

                    Width = w;
                    Length = l;

                    // The proxy update works from this object, so all fields must be current
                    // first; UpdateFromVirtualGrid then reads the grid's results.
                    vgManager.UpdateVirtualGridProxy(this, vgManager.VGridID, vgManager.Binding);
                    vgManager.CheckBinding(vgManager.Binding);
                    UpdateFromVirtualGrid(vgManager.VGrid);
                    // Rebuilt from vgManager.Space, whereas the opening call used the grid's
                    // spatial element.
                    frep.BindData(CreateRuleParameterSet(_docStatic, vgManager.Space, vgManager));
                    frep.InitalizeGridLook();



                }
                catch
                {

                }
                // Committed even when a step above failed.
                GlobalTransaction.CommitTransaction();

                new UIDocument(_docStatic).RefreshActiveView();
                // Makes an OK close return false without reading the form again.
                frep.applyPerformed=true;
            }
        }




        
        /// <summary>
        /// Writes the default-relevant fields into _defaults and stores them as space or wall
        /// defaults, depending on WallBased. The stored elevation is DefaultDiffuser_Elevation,
        /// which InitalizeDefaults later loads into both elevation fields. A null _defaults, which
        /// can only happen after null is assigned to Defaults, saves nothing.
        /// </summary>
        public void SaveVirtualGridDefaults()
        {
            if (_defaults != null)
            {
                _defaults.Distance_X = Distance_X;
                _defaults.Distance_Y = Distance_Y;

                _defaults.Distances_Round_To = distances_Round_To;

                _defaults.Min_Distance_From_Wall = min_Distance_From_Wall;
                _defaults.Diffuser_Elevation = DefaultDiffuser_Elevation;
                _defaults.MaximumCountY = MaximumCountY;
                _defaults.MaximumCountX = MaximumCountX;

                if (WallBased == false)
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsSpace(_defaults);
                }
                else
                {
                    VirtualGridInfoDefaults.SetVirtualGridDefaultsWall(_defaults);
                }

            }
        }
    }
}
