/*
 * Builds the 3D preview scene for an opening's framing and rebuilds it whenever the edited
 * configuration changes. The constructor creates a placement model from the Revit document and the
 * opening configuration. CreateRuleParameter then subscribes to the UI data of each custom member
 * and draws once. Any tracked change runs CustomJoinChanged, which pushes the configuration into
 * the placement model, re-initialises it and raises a change for Configuration3D. The getter of
 * Configuration3D rebuilds the whole collection: lights, the window boxes, then one extruded
 * member with end caps and edge lines per framing item, each pairing a 2D section drawn on an
 * offscreen canvas with a start and end point from the placement model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Extensions.Base;
using HelixToolkit.Wpf;
using MeshGeometry3D = System.Windows.Media.Media3D.MeshGeometry3D;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Matrix3D = System.Windows.Media.Media3D.Matrix3D;
using Material = System.Windows.Media.Media3D.Material;

using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
    /// <summary>
    /// Holds the opening configuration, the placement model and the two wood materials that every
    /// redraw shares; a bound view reads Configuration3D and the camera properties from it.
    /// </summary>
    public class SymbolicOpeningPreviewManager : BindableBase
    {
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        private readonly OpeningPreviewModel _openingPreviewModel;
        private readonly Autodesk.Revit.DB.Document _doc;
        private ModelVisual3D _windowModel;
         private Model3DGroup _model;
         /// <summary>
         /// Supplies each member's start and end points and the window geometry; CustomJoinChanged
         /// re-initialises it before every redraw so the members follow the edited configuration.
         /// </summary>
         public CustomJoin3D _placementModel;
        /// <summary>
        /// Both textures come from images embedded in the add-in assembly and are created once per
        /// manager; members that are not selected in the UI use this one.
        /// </summary>
        readonly System.Windows.Media.Media3D.Material _beamMaterial = HelixToolkit.Wpf.MaterialHelper.CreateImageMaterial("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Classes/DataClasses/DefaultConfig/ViewModel/Openings/Resources/Wood.jpg", 1, UriKind.RelativeOrAbsolute, true);
        /// <summary>
        /// Used instead of the plain wood texture for members whose 2D item has IsSelectedInUI set
        /// when the scene is drawn.
        /// </summary>
        readonly System.Windows.Media.Media3D.Material _selectedBeamMaterial = HelixToolkit.Wpf.MaterialHelper.CreateImageMaterial("pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Classes/DataClasses/DefaultConfig/ViewModel/Openings/Resources/WoodSelected.jpg", 1, UriKind.RelativeOrAbsolute, true);
        


        /// <summary>
        /// Z is up, so Z is height in this scene: sills and headers are placed by the Z of their
        /// lines. The camera starts at (40, 32, 60) looking along +Y. These are plain
        /// auto-properties that raise no change notification, so a view only sees their values when
        /// it binds.
        /// </summary>
        public System.Windows.Media.Media3D.Vector3D CameraUpDirection { get; set; } = new System.Windows.Media.Media3D.Vector3D(0, 0, 1);
        public System.Windows.Media.Media3D.Point3D CameraPosition { get; set; } = new System.Windows.Media.Media3D.Point3D(40, 32, 60);
        public System.Windows.Media.Media3D.Vector3D CameraLookDirection { get; set; } = new System.Windows.Media.Media3D.Vector3D(0, 1, 0);

        /// <summary>
        /// Supplied by the caller and invoked with the placement model's FOpening and the
        /// configuration before each redraw, so edited rule values reach the placement model.
        /// </summary>
        private readonly Action<FrameOpening, DefaultOpeningFrameInfoBase> _updateRuleParameters;
        /// <summary>
        /// Backing list of the visuals shown in the view; GenerateItems replaces it outright on
        /// every rebuild instead of clearing it.
        /// </summary>
        private ObservableCollection<Visual3D> _configuration3DInner = new ObservableCollection<Visual3D>();
        private ObservableCollection<Visual3D> _Configuration3D = new ObservableCollection<Visual3D>();


        public ObservableCollection<Visual3D> Configuration3DInner
        {
            get => _configuration3DInner;
            set => SetProperty(ref _configuration3DInner, value);
        }
        /// <summary>
        /// Reading this property rebuilds the scene: the getter runs GenerateItems and returns the
        /// fresh inner collection, so each change notification raised by Generate leads a bound
        /// view to a full redraw.
        /// </summary>
        public ObservableCollection<Visual3D> Configuration3D
        {
            get
            {

                GenerateItems();

                return Configuration3DInner;
            }

            set
            {

                SetProperty(ref _Configuration3D, value);
            }
        }
        
        
        /// <summary>
        /// isDoors only reaches the new OpeningPreviewModel, which is also passed into the
        /// CustomJoin3D placement model. No change tracking starts here; that happens in
        /// CreateRuleParameter.
        /// </summary>
        public SymbolicOpeningPreviewManager(
            DefaultOpeningFrameInfoBase openingConfig,
            Autodesk.Revit.DB.Document doc,
            bool isDoors,
            Action<FrameOpening, DefaultOpeningFrameInfoBase> updateRuleParameters
        )
        {
            _updateRuleParameters = updateRuleParameters;
            _doc = doc;
            _openingConfig = openingConfig;
            _openingPreviewModel = new OpeningPreviewModel(isDoors);
            _placementModel = new CustomJoin3D(doc, openingConfig,_openingPreviewModel);
        }

        

        /// <summary>
        /// Merges the models of the window boxes from DrawWindow into one group held by a single
        /// visual. Freezing makes the group read-only, which causes no trouble because the whole
        /// scene is rebuilt from scratch on each redraw.
        /// </summary>
        private ModelVisual3D InitWindowModel()
        {
           
            var modelGroup = new Model3DGroup();

            
            foreach (var item in DrawWindow())
                modelGroup.Children.Add(item.Model);

            modelGroup.Freeze();

            
            return new ModelVisual3D { Content = modelGroup };
        }
        /// <summary>
        /// Registers this manager on the parameter named customJoinRuleParameter when its value is
        /// a CustomConnectionBase; a null list, a missing parameter or another value type leaves
        /// everything unchanged.
        /// </summary>
        public void InsertUi(
            ObservableCollectionEx<RuleParameterExtended> ruleParameters
        )
        {
            if (ruleParameters?.FindParameter("customJoinRuleParameter")?.ValueObject is CustomConnectionBase customJoinRuleParameter)
                customJoinRuleParameter.SymbolicOpeningPreviewManager = this;

        }

        /// <summary>
        /// Listens for property changes on one member's UI data and also tracks the PreviewData it
        /// holds now. A null uiData throws on the subscription and the catch swallows it, so
        /// nothing is tracked for that member.
        /// </summary>
        private void TrackChanges(CustomConnectionBaseUiData uiData)
        {
            try
            {
                // The handler is wrapped by MakeWeakSpecial, which also receives a callback that
                // detaches the handler from the event.
                uiData.PropertyChanged += (new PropertyChangedEventHandler(JoinUiDataObjectRecreated)).MakeWeakSpecial(h => uiData.PropertyChanged -= h);


                // Only the preview data present now is covered here; JoinUiDataObjectRecreated
                // repeats this for whatever PreviewData the UI data holds after a later property
                // change.
                TrackChanges(uiData?.PreviewData);
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Redraws when items are added to or removed from the join's Items or when Items raises
        /// PropertyChanged; a null join subscribes to nothing.
        /// </summary>
        private void TrackChanges(CustomJoinVm customJoin)
        {
            try
            {
                if (customJoin != null)
                {
                    customJoin.Items.CollectionChanged += (new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CollectionChanged)).MakeWeakSpecial(h => 
                        customJoin.Items.CollectionChanged -= h);
                        
                    customJoin.Items.PropertyChanged += (new PropertyChangedEventHandler(PropertyChanged)).MakeWeakSpecial(h => 
                        customJoin.Items.PropertyChanged -= h);
                    

                }
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Redraws on any property change of the rule parameter collection except visibility ones,
        /// which PropertyChanged filters out; a null collection throws and is ignored.
        /// </summary>
        public void TrackChanges(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                ruleParameters.PropertyChanged += (new PropertyChangedEventHandler(PropertyChanged)).MakeWeakSpecial(h => 
                    ruleParameters.PropertyChanged -= h);
            }
            catch
            {
                // ignored
            }
            
        }

        /// <summary>
        /// Unlike TrackChanges, this subscription reacts only to the ValueString changes that pass
        /// the filter in SpecificPropertyChanged.
        /// </summary>
        public void TrackSpecificPropertyChanged(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            try
            {
                ruleParameters.PropertyChanged += (new PropertyChangedEventHandler(SpecificPropertyChanged)).MakeWeakSpecial(h =>
                    ruleParameters.PropertyChanged -= h);
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// Only a ValueString change on a RuleParameterExtended sender whose Name contains "Symetr"
        /// (case-sensitive) redraws; any other sender or property is ignored.
        /// </summary>
        private void SpecificPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null && e.PropertyName == "ValueString" && sender is RuleParameterExtended p && p.Name.Contains("Symetr"))
            {
                CustomJoinChanged();
            }
        }

        /// <summary>
        /// Fires for any property change of the UI data and subscribes to the PreviewData it now
        /// holds, so a replaced preview object still drives redraws.
        /// </summary>
        private void JoinUiDataObjectRecreated(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            TrackChanges((sender as CustomConnectionBaseUiData)?.PreviewData);
        }
        /// <summary>
        /// The lower-cased name is tested, so IsVisible or Visibility, which both contain "visibi",
        /// skip the redraw, while any other property name triggers it.
        /// </summary>
        private void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!propertyChangedEventArgs.PropertyName.ToLower().Contains("visibi"))
            {
                CustomJoinChanged();
            }
            
        }
        /// <summary>
        /// The sender and the original source must both be a TabControl, so selection changes that
        /// bubble up from lists or combo boxes inside a tab are left alone. A real tab switch
        /// clears every member's IsSelectedInUI flag.
        /// </summary>
        public void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is TabControl &&
                e.OriginalSource is TabControl)
            {
                e.Handled = true; // Mark this event as Handled to stop is from bubbling up the chain
                ResetIsSelectedInUi();
            }
        }

        /// <summary>
        /// Any add, remove, move, replace or reset of join items triggers the same redraw.
        /// </summary>
        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CustomJoinChanged();
        }



        /// <summary>
        /// The order matters. The rule callback first writes the edited configuration into the
        /// placement model's FOpening, InitKingTrimmer then re-initialises the placements from the
        /// document, and only after that does Generate trigger the rebuild that reads them. If any
        /// step throws, the later steps are skipped and the view keeps its previous scene.
        /// </summary>
        private void CustomJoinChanged()
        {
            try
            {
                _updateRuleParameters.Invoke(_placementModel.FOpening, _openingConfig);
                _placementModel.InitKingTrimmer(_doc);

                Generate();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Entry point that starts change tracking for the header, sill, left and right king,
        /// trimmer, top and bottom trimmer and both cripple block connections, then draws once.
        /// Members reached through ?. pass null into TrackChanges when absent, which tracks nothing
        /// for them. If a member group itself is null, the catch stops the remaining subscriptions,
        /// but the parameter is still returned.
        /// </summary>
        public RuleParameterExtended CreateRuleParameter()
        {
            try
            {
                
                TrackChanges(_openingConfig.CustommHeaderType.UiData);
                TrackChanges(_openingConfig.CustomSillType.UiData);
                TrackChanges(_openingConfig.CustomKingType.CustomKingTypeLeft?.UiData);
                TrackChanges(_openingConfig.CustomKingType.CustomKingTypeRight?.UiData);
                TrackChanges(_openingConfig.CustomTrimmerType.CustomTypeLeft?.UiData);
                TrackChanges(_openingConfig.CustomTrimmerType.CustomTypeRight?.UiData);
                TrackChanges(_openingConfig.CustomTopTrimmerType.Left?.UiData);
                TrackChanges(_openingConfig.CustomTopTrimmerType.Right?.UiData);
                TrackChanges(_openingConfig.CustomBottomTrimmerType.Left?.UiData);
                TrackChanges(_openingConfig.CustomBottomTrimmerType.Right?.UiData);
                TrackChanges(_openingConfig.TopCrippleBlock.CustomConnection?.UiData);
                TrackChanges(_openingConfig.BottomCrippleBlock.CustomConnection?.UiData);
                Generate();
            }
            catch
            {
                // ignored
            }

            

            return new RuleParameterExtended
            {
                Name = "SymbolicOpeningPreview",
                ValueObject = this
            };
        }

        /// <summary>
        /// Clears the selection flag on the preview items of the same twelve members that
        /// CreateRuleParameter tracks. Each member is reset in its own try, so a member without
        /// preview items does not stop the others.
        /// </summary>
        private void ResetIsSelectedInUi()
        {
            try
            {
                ResetIsSelectedInUI(_openingConfig.CustommHeaderType.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomSillType.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomKingType.CustomKingTypeLeft?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomKingType.CustomKingTypeRight?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomTrimmerType.CustomTypeLeft?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomTrimmerType.CustomTypeRight?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomTopTrimmerType.Left?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomTopTrimmerType.Right?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomBottomTrimmerType.Left?.UiData);
                ResetIsSelectedInUI(_openingConfig.CustomBottomTrimmerType.Right?.UiData);
                ResetIsSelectedInUI(_openingConfig.TopCrippleBlock.CustomConnection?.UiData);
                ResetIsSelectedInUI(_openingConfig.BottomCrippleBlock.CustomConnection?.UiData);
            }
            catch
            {
                // ignored
            }
        }

        

        /// <summary>
        /// A null uiData, PreviewData or Items makes the foreach throw, and the catch turns that
        /// into a no-op for this member.
        /// </summary>
        private void ResetIsSelectedInUI(CustomConnectionBaseUiData uiData)
        {
            try
            {
                foreach (var p in uiData?.PreviewData?.Items)
                {
                    p.IsSelectedInUI = false;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Raising the change is all a redraw takes: a binding to Configuration3D reads the getter
        /// again, and the getter runs GenerateItems.
        /// </summary>
        private void Generate()
        {

            OnPropertyChanged("Configuration3D");


        }

        /// <summary>
        /// Builds a fresh collection in a fixed order: lights, the frozen window model, then every
        /// framing member from DrawJoin. Writing the field directly skips SetProperty, so no change
        /// is raised for Configuration3DInner; the Configuration3D getter returns the new list
        /// itself. An exception leaves the collection with whatever was added before it.
        /// </summary>
        private void GenerateItems()
        {
            try
            {
                _configuration3DInner = null;

                _configuration3DInner = new ObservableCollection<Visual3D>();

                // DrawJoin appends to Configuration3DInner, so the collection is replaced before
                // it runs; otherwise the previous members would stay in the scene next to the new
                // ones.
                Configuration3DInner.Add(new MyLights());
                Configuration3DInner.Add(InitWindowModel());

                DrawJoin();
            }
            catch
            {


            }
        }



        /// <summary>
        /// Each call passes a member group with the section X axis, the cap Y axis, whether the
        /// path runs from end to start, the right flag and a 2D rotation in degrees. Header, sill
        /// and top support header sections are turned 90 degrees. The sill's cap Y axis points down
        /// (0,0,-1) and its path is reversed, while both headers use (0,0,1). Right-hand kings and
        /// trimmers switch the section X axis to +X and reverse the path compared with their left
        /// partners. Both cripple groups use the left-hand settings.
        /// </summary>
        private void DrawJoin() {


           DrawVerticalJoinTrimmer(GetHeaderItems(), new System.Windows.Media.Media3D.Vector3D(0,1,0),new System.Windows.Media.Media3D.Vector3D(0, 0, 1),false,false, 90);
           DrawVerticalJoinTrimmer(GetSillItems(), new System.Windows.Media.Media3D.Vector3D(0,1,0),new System.Windows.Media.Media3D.Vector3D(0, 0, -1), true, false, 90);
           DrawVerticalJoinTrimmer(GetTopSupportHeaderItems(), new System.Windows.Media.Media3D.Vector3D(0,1,0),new System.Windows.Media.Media3D.Vector3D(0, 0, 1),false,false, 90);
           DrawVerticalJoinTrimmer(GetLeftTrimmerItems(),     new System.Windows.Media.Media3D.Vector3D(-1,0,0),new System.Windows.Media.Media3D.Vector3D(0, -1, 0), false, false);
           DrawVerticalJoinTrimmer(GetRightTrimmerItems(),    new System.Windows.Media.Media3D.Vector3D(1,0,0),new System.Windows.Media.Media3D.Vector3D(0, -1, 0), true, true);
           DrawVerticalJoinTrimmer(GetLeftKingItems(),        new System.Windows.Media.Media3D.Vector3D(-1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0), false, false);
           DrawVerticalJoinTrimmer(GetRightKingItems(),       new System.Windows.Media.Media3D.Vector3D(1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0),  true, true);
           DrawVerticalJoinTrimmer(GetLeftTopTrimmerItems(),  new System.Windows.Media.Media3D.Vector3D(-1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0), false, false);
           DrawVerticalJoinTrimmer(GetRightTopTrimmerItems(), new System.Windows.Media.Media3D.Vector3D(1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0), true, true);
           DrawVerticalJoinTrimmer(GetLeftBottomTrimmerItems(),  new System.Windows.Media.Media3D.Vector3D(-1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0), false, false);
           DrawVerticalJoinTrimmer(GetRightBottomTrimmerItems(), new System.Windows.Media.Media3D.Vector3D(1,0,0), new System.Windows.Media.Media3D.Vector3D(0, -1, 0), true, true);
           DrawVerticalJoinTrimmer(GetTopCrippleItems(),  new System.Windows.Media.Media3D.Vector3D(-1,0,0), new System.Windows.Media.Media3D.Vector3D(0,-1, 0), false, false);
           DrawVerticalJoinTrimmer(GetBottomCrippleItems(),  new System.Windows.Media.Media3D.Vector3D(-1,0,0), new System.Windows.Media.Media3D.Vector3D(0,-1, 0), false, false);

           
           
        }

        /// <summary>
        /// Turns the header definition into preview items. Its items are wrapped in a throwaway
        /// CustomJoinVm with a HeaderStud identity and drawn by DrawBeams. Each drawn beam is then
        /// paired with the placement at the same index from GetHeader. The definition's item order
        /// must therefore match the placement order, and the number of drawn beams decides how many
        /// members appear. Any exception is swallowed and the pairs made so far are returned.
        /// </summary>
        private List<PreviewItem> GetHeaderItems()
        {
            var  i   = new List<PreviewItem>();

            try
            {
                // The canvas is created only as the drawing surface for DrawBeams and is not added
                // to any visible element in this class.
                var event2 = new CustomJoinUIBase(new Canvas { Height =100, Width = 100});
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.HeaderStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustommHeaderType.Definition.Items.Select(x=>x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetHeader();



                // Pairing is by index: beam t goes with placement t. For example, two drawn beams
                // pair with placements 0 and 1, and any further placements are left out.
                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }

        /// <summary>
        /// Same steps as GetHeaderItems for the top support header, with a TopSupportHeaderStud
        /// identity and placements from GetTopSupportHeader.
        /// </summary>
        private List<PreviewItem> GetTopSupportHeaderItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TopSupportHeaderStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustommTopSupportHeaderType.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetTopSupportHeader();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }

        /// <summary>
        /// Same steps as GetHeaderItems for the sill, with a SillStud identity and placements from
        /// GetSill.
        /// </summary>
        private List<PreviewItem> GetSillItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.SillStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomSillType.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetSill();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Left king: the definition comes from CustomKingTypeLeft and the placements from
        /// GetLeftKing. There is no ?. on the left side here, so a missing left type throws and
        /// yields an empty list.
        /// </summary>
        private List<PreviewItem> GetLeftKingItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.KingStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomKingType.CustomKingTypeLeft.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetLeftKing();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Right king: the definition comes from GetCustomConnection(false) and the placements from
        /// GetRightKing. Both king sides use the same KingStud identity.
        /// </summary>
        private List<PreviewItem> GetRightKingItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.KingStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomKingType.GetCustomConnection(false).Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetRightKing();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Left trimmer: the definition comes from CustomTypeLeft and the placements from
        /// GetLeftTrimmer; a missing left type throws and yields an empty list.
        /// </summary>
        private List<PreviewItem> GetLeftTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomTrimmerType.CustomTypeLeft.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetLeftTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Right trimmer: the definition comes from GetCustomConnection(false) and the placements
        /// from GetRightTrimmer, with the same TrimmerStud identity as the left side.
        /// </summary>
        private List<PreviewItem> GetRightTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomTrimmerType.GetCustomConnection(false).Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetRightTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }

        /// <summary>
        /// Left top trimmer: the definition comes from CustomTopTrimmerType.Left and the placements
        /// from GetLeftTopTrimmer.
        /// </summary>
        private List<PreviewItem> GetLeftTopTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TopTrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomTopTrimmerType.Left.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetLeftTopTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Right top trimmer: the definition comes from GetCustomConnection(false) and the
        /// placements from GetRightTopTrimmer.
        /// </summary>
        private List<PreviewItem> GetRightTopTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TopTrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomTopTrimmerType.GetCustomConnection(false).Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetRightTopTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Left bottom trimmer: the definition comes from CustomBottomTrimmerType.Left and the
        /// placements from GetLeftBottomTrimmer.
        /// </summary>
        private List<PreviewItem> GetLeftBottomTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.BottomTrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomBottomTrimmerType.Left.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetLeftBottomTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Right bottom trimmer: the definition comes from GetCustomConnection(false) and the
        /// placements from GetRightBottomTrimmer.
        /// </summary>
        private List<PreviewItem> GetRightBottomTrimmerItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.BottomTrimmerStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.CustomBottomTrimmerType.GetCustomConnection(false).Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetRightBottomTrimmer();



                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }
            }
            catch
            {
                //ignored
            }

            return i;
        }
        /// <summary>
        /// Cripple blocks can have more placements than drawn beams. After the usual index pairing,
        /// the extra placements reuse the drawn sections in turn, so every placement still gets a
        /// member.
        /// </summary>
        private List<PreviewItem> GetTopCrippleItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.TopCrippleStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.TopCrippleBlock.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetTopCripple();


                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }

                if (placemnet.Count > drawnBeams.Count)
                {
                    // Round-robin reuse: with 2 drawn beams and 5 placements, placements 2, 3 and
                    // 4 get beams 0, 1 and 0. With no drawn beams the modulo by zero throws, and
                    // the catch returns the still empty list.
                    for (var t = drawnBeams.Count; t < placemnet.Count; t++)
                    {
                        i.Add(new PreviewItem(placemnet[t], drawnBeams[t % drawnBeams.Count]));
                    }
                }

            }
            catch
            {
                //ignored
            }

            return i;
        }

        /// <summary>
        /// Same pairing and round-robin reuse as GetTopCrippleItems, using the BottomCripleStud
        /// identity and placements from GetBottomCripple.
        /// </summary>
        private List<PreviewItem> GetBottomCrippleItems()
        {
            var i = new List<PreviewItem>();
            try
            {
                var event2 = new CustomJoinUIBase(new Canvas { Height = 100, Width = 100 });
                var identity2 = new CustomJoinTypeIdentity(Mark.StudType.BottomCripleStud, CustomJoinDrawDirection.LeftToRight, true, FrameOpeningType.StandardOpening, DefaultConfig.Config.ConfigurationType.Wood, false);
                var vs2 = new CustomJoinVm
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_openingConfig.BottomCrippleBlock.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition)),
                    Identity = identity2,
                };



                event2.SetPreviewData(new CustomJoinPreviewData(identity2));

                var drawnBeams = event2.DrawBeams(vs2);

                var placemnet = _placementModel.GetBottomCripple();


                for (var t = 0; t < drawnBeams.Count; t++)
                {
                    i.Add(new PreviewItem(placemnet[t], drawnBeams[t]));
                }

                if (placemnet.Count > drawnBeams.Count)
                {
                    for (var t = drawnBeams.Count; t < placemnet.Count; t++)
                    {
                        i.Add(new PreviewItem(placemnet[t], drawnBeams[t % drawnBeams.Count]));
                    }
                }

            }
            catch
            {
                //ignored
            }

            return i;
        }

        /// <summary>
        /// For each item, turns its 2D polygon into a 3D member. The section is transformed, scaled
        /// and shifted to a reference point, swept along the placement's start-to-end path, capped
        /// at both ends, outlined in black and given the item's material. Every visual goes
        /// straight into Configuration3DInner, so this runs only after GenerateItems has replaced
        /// the collection. DrawJoin uses it for headers and sills as well as for studs.
        /// </summary>
        private void DrawVerticalJoinTrimmer(List<PreviewItem> items, Vector3D xAxis, Vector3D yAxis, bool reverseStartEnd, bool right, double rotate = 0)
        {
           

            // Canvas units become scene units at one tenth: a section 20 by 35 on the canvas ends
            // up 2 by 3.5 in the scene.
            var scaleDown = new System.Windows.Media.ScaleTransform(0.1, 0.1);

            foreach (var item in items) {

                // The rotation comes after the polygon's existing render transform, so it turns
                // the already placed shape about the canvas origin. The combined group is written
                // back onto the polygon, so later reads of RenderTransform include the rotation.
                var transGroup = new System.Windows.Media.TransformGroup();
                transGroup.Children.Add(item.Item2D.Poly.RenderTransform);
                transGroup.Children.Add(new System.Windows.Media.RotateTransform(rotate));
                item.Item2D.Poly.RenderTransform = transGroup;


                // Section points get the full render transform first, then the 0.1 scale.
                var bf = item.Item2D.Poly.Points
                    .Select(p => item.Item2D.Poly.RenderTransform.Transform(p))
                    .Select(p => scaleDown.Transform(p))
                    .ToList();

                System.Windows.Media.TranslateTransform moveToZero= null;
                if (moveToZero == null) {

                  // The fixed canvas point (35,110) goes through the same transforms, and the
                  // translation moves it to (0,0). Section coordinates are then measured from this
                  // point, which is the point that travels along the member path. With an identity
                  // render transform and no rotation it maps to (3.5, 11), and a polygon corner at
                  // (45, 110) ends up at (1, 0).
                  var original = scaleDown.Transform(item.Item2D.Poly.RenderTransform.Transform(new Point(35,110)));
                    

                    moveToZero = new System.Windows.Media.TranslateTransform(-original.X, -original.Y);
                }

                // Collects both end caps of this member as one mesh.
                MeshBuilder capsBuilder = new MeshBuilder(false, true, false);

                var sectionPoints = bf.Select(p => moveToZero.Transform(p)).ToList();

                // The start and end of the placement item are copied into WPF points for the path.
                var placementStart = item.PlacementItem.GetStartPoint();
                var placementEnd = item.PlacementItem.GetEndPoint();

                var startPoint = new Point3D(placementStart.X, placementStart.Y, placementStart.Z);
                var endPoint = new Point3D(placementEnd.X, placementEnd.Y, placementEnd.Z);

                var point3DCollection = new Point3DCollection(new[]{ startPoint, endPoint});

                // Reversing swaps the end the sweep starts from; DrawJoin sets this for the
                // right-hand members and the sill.
                if (reverseStartEnd)
                {
                    point3DCollection = new Point3DCollection(point3DCollection.Reverse());
                }

                // Sweeps the closed section along the open two-point path, with xAxis as the
                // section's X direction; this forms the body of the member.
                var extrude = new MyExtrude(point3DCollection)
                {
                    Section = new PointCollection(sectionPoints),
                    Path = point3DCollection,
                    SectionXAxis = xAxis,
                    IsPathClosed = false,
                    IsSectionClosed = true
                };
                // The material is chosen from IsSelectedInUI at draw time, so a change of
                // selection shows only after the next redraw.
                SetMaterial(item, extrude);



                Configuration3DInner.Add(extrude);


                // Both caps use the same section, axes and builder, so p1 and p2 have equal counts
                // and vertex t of one matches vertex t of the other. Both are empty when
                // triangulation fails.
                var p1 = AddPolygon(capsBuilder, sectionPoints, xAxis, yAxis, startPoint);
                var p2 = AddPolygon(capsBuilder, sectionPoints, xAxis, yAxis, endPoint);
                var thickness = 1;

                // The cap outlines use the unscaled points; only the lengthwise edges below use
                // the scaled copies.
                var lineVisual1 = new LinesVisual3D() { Points = new Point3DCollection(p1.SelectMany((p, k) => new[] { p, p1[(k + 1) % p1.Count] })), Color = Colors.Black, Thickness = thickness, DepthOffset = 0 };
                var lineVisual2 = new LinesVisual3D() { Points = new Point3DCollection(p2.SelectMany((p, k) => new[] { p, p2[(k + 1) % p2.Count] })), Color = Colors.Black, Thickness = thickness, DepthOffset = 0 };
                
                Configuration3DInner.Add(lineVisual1);
                Configuration3DInner.Add(lineVisual2);

                // Scaling about the world origin moves each point outward by a thousandth of its
                // distance from the origin; for example, (40, 0, 20) becomes (40.04, 0, 20.02).
                var scaleLines = new ScaleTransform3D(1.001, 1.001, 1.001);


                p1 = new Point3DCollection(p1.Select(x => scaleLines.Transform(x)));
                p2 = new Point3DCollection(p2.Select(x => scaleLines.Transform(x)));


                // One black line per section vertex joins matching corners of the two caps,
                // drawing the member's lengthwise edges.
                for (var t = 0; t < p1.Count; t++)
                {
                    int depth = 0;
                    if (right)
                    {
                        depth = 0;
                    }

                    var newP = new Point3DCollection { p1[t], p2[t] };
                    newP.Freeze();

                    var l = new LinesVisual3D()
                    {
                        Points = newP,
                        Color = Colors.Black,
                        DepthOffset = depth,
                        Thickness = thickness
                    };

                    Configuration3DInner.Add(l);
                }

                
                // The caps get the same material as the swept body.
                var box = new MeshGeometryVisual3D { MeshGeometry = capsBuilder.ToMesh(true) };

                SetMaterial(item, box);

                Configuration3DInner.Add(box);
            }
        }

        private Material GetItemMaterial(BeamItemOnGrid item) => item.IsSelectedInUI ? _selectedBeamMaterial : _beamMaterial;

        /// <summary>
        /// Sets the material and back material property of the item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="mesh"></param>
        private void SetMaterial(PreviewItem item, MeshElement3D mesh) => SetMaterial(item?.Item2D, mesh);
        /// <summary>
        /// In the steel tool the mesh gets a plain fill that is blue when selected. Otherwise the
        /// wood or selected-wood texture goes on both the front and back material, so back-facing
        /// triangles are rendered too.
        /// </summary>
        private void SetMaterial(BeamItemOnGrid item, MeshElement3D mesh)
        {
            if (GLOBAL_STATE.IsSteelTool())
                mesh.Fill =  item.IsSelectedInUI ? Brushes.SteelBlue : Brushes.LightSlateGray;
            else
            {
                var materialBrush = GetItemMaterial(item);
                if (mesh != null)
                {
                    mesh.Material = materialBrush;
                    mesh.BackMaterial = materialBrush;
                }
            }
        }

        /// <summary>
        /// Adds the triangulated polygon, placed at the origin in the plane of the given axes, to the mesh
        /// and returns its points in 3D.
        /// </summary>
        public Point3DCollection AddPolygon(MeshBuilder builder, IList<Point> points, Vector3D axisX, Vector3D axisY, Point3D origin)
        {

            

            // Stays empty when triangulation fails, so callers draw no outline for that cap.
            var path = new Point3DCollection();

            // Triangulation works on the 2D points; a null result means nothing is added to the
            // builder.
            var indices = CuttingEarsTriangulator.Triangulate(points);
            if (indices != null)
            {
                // Offsetting by the current position count makes the polygon-relative indices
                // point at the positions appended next, so several polygons can share one builder.
                var index0 = builder.Positions.Count;
                foreach (var p in points)
                {
                    // Maps the 2D point into the plane of the axes. With origin (10,0,5), axisX
                    // (-1,0,0) and axisY (0,-1,0), the point (2,3) lands at (8,-3,5).
                    var mp = origin + (axisX * p.X) + (axisY * p.Y);
                    path.Add(mp);
                    builder.Positions.Add(mp);
                }

                foreach (var i in indices)
                    builder.TriangleIndices.Add(index0 + i);

                var texCoords = new List<Point>();

                // One texture coordinate per position. U alternates 0 and 1 by vertex, and V runs
                // from 0 to 1 over the vertices, so four points get (0,0), (1,1/3), (0,2/3) and
                // (1,1).
                for (var i = 0; i < path.Count; i++)
                {
                    texCoords.Add(new Point(i % 2, ((double)i) / (points.Count - 1)));
                }


                foreach (var tc in texCoords)
                    builder.TextureCoordinates.Add(tc);
            }

            return path;
        }


        /// <summary>
        /// Builds the opening itself: a thin sky-blue pane the size of the window at the window
        /// centre, and four saddle-brown bars with a 2 by 2 cross-section around it. In
        /// HelixToolkit's BoxVisual3D, Length runs along X, Width along Y and Height along Z, so
        /// the pane is 0.5 deep in Y.
        /// </summary>
        private List<MeshElement3D> DrawWindow()
        {
            List<MeshElement3D> meshes = new List<MeshElement3D>();
            
            var window = new BoxVisual3D()
            {
                Width = 0.5,
                Height = _openingPreviewModel.WindowHeight,
                Length = _openingPreviewModel.WindowWidth,
                Center = new Point3D(_placementModel.OpeningPreviewModel.WindowCenter.X, _placementModel.OpeningPreviewModel.WindowCenter.Y, _placementModel.OpeningPreviewModel.WindowCenter.Z),
                Fill = Brushes.LightSkyBlue
            };
            meshes.Add(window);

            // The jambs take X and Y from the left and right window lines and Z from the window
            // centre, and span the full window height.
            var leftSide = new BoxVisual3D()
            {
                Width = 2,
                Height = _openingPreviewModel.WindowHeight,
                Length = 2,
                Center = new Point3D(
                    _placementModel.OpeningPreviewModel.LeftWindowLine.Origin.X,
                    _placementModel.OpeningPreviewModel.LeftWindowLine.Origin.Y,
                    _placementModel.OpeningPreviewModel.WindowCenter.Z),
                Fill = Brushes.SaddleBrown
            };
            meshes.Add(leftSide);

            var rightSide = new BoxVisual3D()
            {
                Width = 2,
                Height = _openingPreviewModel.WindowHeight,
                Length = 2,
                Center = new Point3D(
                    _placementModel.OpeningPreviewModel.RightWindowLine.Origin.X,
                    _placementModel.OpeningPreviewModel.RightWindowLine.Origin.Y,
                    _placementModel.OpeningPreviewModel.WindowCenter.Z),
                Fill = Brushes.SaddleBrown
            };
            meshes.Add(rightSide);

            // Centred 1 above the sill line with a height of 2, the bar spans from the sill line's
            // Z up to Z + 2; for example, a sill line at Z = 30 gives a bar from 30 to 32.
            var sillSide = new BoxVisual3D()
            {
                Width = 2,
                Height = 2,
                Length = _openingPreviewModel.WindowWidth,
                Center = new Point3D(
                    _placementModel.OpeningPreviewModel.WindowCenter.X,
                    _placementModel.OpeningPreviewModel.WindowCenter.Y,
                    _placementModel.OpeningPreviewModel.SillLine.Origin.Z+1),
                Fill = Brushes.SaddleBrown
            };
            meshes.Add(sillSide);

            // Mirrors the sill bar: centred 1 below the header line, it spans from Z - 2 to Z.
            var headerSide = new BoxVisual3D()
            {
                Width = 2,
                Height = 2,
                Length = _openingPreviewModel.WindowWidth,
                Center = new Point3D(
                    _placementModel.OpeningPreviewModel.WindowCenter.X,
                    _placementModel.OpeningPreviewModel.WindowCenter.Y,
                    _placementModel.OpeningPreviewModel.HeaderLine.Origin.Z-1),
                Fill = Brushes.SaddleBrown
            };
            meshes.Add(headerSide);


            return meshes;
        }
    }
}
