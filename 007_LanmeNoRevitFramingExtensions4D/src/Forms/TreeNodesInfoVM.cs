/*
 * The nodes of the framing settings tree for one host type and material: each node's caption, tree
 * icon and preview image. A tab of the tree carries its node's name as TAG, so SetTabNames and
 * SetTo(tabs) give every tab the caption (and icon) of its node. Floor hosts take the floor variant
 * of a caption where the resources hold one. Layers that are not a frame (siding, vertical siding,
 * batten, nailer, log) name the main framing node after the layer.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public class TreeNodesInfoVM
    {
        private const string ImageFolder = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component/Forms/Resources/Images/Tree/";

        private readonly FrameHostType _frameHostType;

        public TreeNodesInfoVM(FrameHostType frameHostType, StructuralMaterialType materialType)
        {
            _frameHostType = frameHostType;
            MaterialType = materialType;

            CommonSettings = Node("globalCaptionCommonSettings", "Common_Settings");
            WallFraming = Node("globalCaptionWallFramingParameters", "Wall_Framing");
            OpeningFraming = Node("globalCaptionOpeningFraming", "Opening_Framing");
            DoorFraming = Node("globalCaptionDoorFraming", "Door_Framing");
            WindowFraming = Node("globalCaptionWindowFraming", "Window_Framing");
            WindowWindowJoin = Node("globalCaptionWindowWindowJoinFraming", "Window_Framing");
            DoorWindowJoin = Node("globalCaptionDoorWindowJoinFraming", "Door_Framing");
            LConnection = Node("globalCaptionLConnection", "L_Connections");
            FConnection = Node("globalCaptionFConnection", "Free_End_Connection");
            VConnection = Node("globalCaptionVConnectionTree", "V_Connections");
            TConnection = Node("globalCaptionTConnection", "T_Connections");
            Ridge = Node("globalCaptionRidge", "Ridge");
            Nogging = Node("globalCaptionNogging", "Nogging");
            VerticalNogging = Node("globalCaptionVerticalNoggingTree", "Vertical_Nogging");
            Brace = Node("globalCaptionBracing", "Brace");
            CutOpenings = Node("globalCaptionCutOpenings", "Cut_Openings");
            DetailsOnHorElements = Node("globalCaptionDetailsOnHorElements", "Details_On_Hor_Elements");
            VertHolesElements = Node("globalCaptionVertHolesElements", "Vert_Holes_Elements");
            DetailsOnStud = Node("globalCaptionDetails", "Details_On_Stud");
            HorAdditionalElements = Node("treeHorizontalAdditionalElements", "Hor_Additional_Elements");
            VerAdditionalElements = Node("treeVerticalAdditionalElements", "Ver_Additional_Elements");
        }

        public StructuralMaterialType MaterialType { get; private set; }

        public TreeNodeInfo CommonSettings { get; set; }
        public TreeNodeInfo WallFraming { get; set; }
        public TreeNodeInfo OpeningFraming { get; set; }
        public TreeNodeInfo DoorFraming { get; set; }
        public TreeNodeInfo WindowFraming { get; set; }
        public TreeNodeInfo WindowWindowJoin { get; set; }
        public TreeNodeInfo DoorWindowJoin { get; set; }
        public TreeNodeInfo LConnection { get; set; }
        public TreeNodeInfo FConnection { get; set; }
        public TreeNodeInfo VConnection { get; set; }
        public TreeNodeInfo TConnection { get; set; }
        public TreeNodeInfo Ridge { get; set; }
        public TreeNodeInfo Nogging { get; set; }
        public TreeNodeInfo VerticalNogging { get; set; }
        public TreeNodeInfo Brace { get; set; }
        public TreeNodeInfo CutOpenings { get; set; }
        public TreeNodeInfo DetailsOnHorElements { get; set; }
        public TreeNodeInfo VertHolesElements { get; set; }
        public TreeNodeInfo DetailsOnStud { get; set; }
        public TreeNodeInfo HorAdditionalElements { get; set; }
        public TreeNodeInfo VerAdditionalElements { get; set; }

        /// <summary>
        /// Options that only a timber or steel frame has (splitting studs and plates, details, zero volume
        /// elements) are hidden when the add-in runs as the concrete tool.
        /// </summary>
        public static bool IsConcreteVisible()
        {
            return !GLOBAL_STATE.IsConcreteTool();
        }

        public static TreeNodesInfoVM GetSidingInfo(FrameHostType frameHostType) =>
            GetLayerInfo(frameHostType, "enumFrameLayerTypeSiding");

        public static TreeNodesInfoVM GetVerticalSidingInfo(FrameHostType frameHostType) =>
            GetLayerInfo(frameHostType, "enumFrameLayerTypeVerticalSiding");

        public static TreeNodesInfoVM GetBattenInfo(FrameHostType frameHostType) =>
            GetLayerInfo(frameHostType, "globalCaptionBatten");

        public static TreeNodesInfoVM GetLogInfo(FrameHostType frameHostType) =>
            GetLayerInfo(frameHostType, "enumWoodLog");

        /// <summary>
        /// A nailer layer of a main frame is named as a nailer; any other configuration type keeps the
        /// framing captions.
        /// </summary>
        public static TreeNodesInfoVM GetNailerInfo(FrameHostType frameHostType, ConfigurationType configurationType)
        {
            if (configurationType != ConfigurationType.WoodNailer)
                return new TreeNodesInfoVM(frameHostType, StructuralMaterialType.Wood);
            return GetLayerInfo(frameHostType, "enumFrameLayerTypeNailer");
        }

        /// <summary>
        /// Gives the tabs the captions of their nodes, found by the tab's TAG, for the given material.
        /// </summary>
        public void SetTabNames(ObservableCollectionEx<NameIRuleParameterProviderExtended> tabs, StructuralMaterialType materialType)
        {
            MaterialType = materialType;
            if (tabs == null)
                return;
            foreach (var tab in tabs)
            {
                var node = GetNode(tab.TAG);
                if (node != null)
                    tab.Name = node.DisplayName;
            }
        }

        /// <summary>
        /// Gives the tabs the captions and icons of their nodes.
        /// </summary>
        public void SetTo(ObservableCollectionEx<NameIRuleParameterProviderExtended> tabs)
        {
            if (tabs == null)
                return;
            foreach (var tab in tabs)
            {
                var node = GetNode(tab.TAG);
                if (node == null)
                    continue;
                tab.Name = node.DisplayName;
                tab.ImageResourceName = node.ResourceImage;
            }
        }

        /// <summary>
        /// Copies every node of this tree into the other one.
        /// </summary>
        public void SetTo(TreeNodesInfoVM other)
        {
            if (other == null)
                return;
            foreach (var property in NodeProperties)
                property.SetValue(other, property.GetValue(this));
            other.MaterialType = MaterialType;
        }

        private static IEnumerable<System.Reflection.PropertyInfo> NodeProperties =>
            typeof(TreeNodesInfoVM).GetProperties().Where(p => p.PropertyType == typeof(TreeNodeInfo));

        private TreeNodeInfo GetNode(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            var property = NodeProperties.FirstOrDefault(p => p.Name == name);
            return property?.GetValue(this) as TreeNodeInfo;
        }

        private static TreeNodesInfoVM GetLayerInfo(FrameHostType frameHostType, string layerCaptionKey)
        {
            var info = new TreeNodesInfoVM(frameHostType, StructuralMaterialType.Wood);
            info.WallFraming.DisplayName = FramingLocalizationUtils.GetString(layerCaptionKey);
            return info;
        }

        /// <summary>
        /// A floor host takes the key's floor variant when the resources hold one.
        /// </summary>
        private TreeNodeInfo Node(string captionKey, string imageName)
        {
            string caption = null;
            if (_frameHostType == FrameHostType.FloorFrame)
            {
                // A key the resources do not hold comes back as the key itself.
                caption = FramingLocalizationUtils.GetString(captionKey + "Floor", null);
                if (caption == captionKey + "Floor")
                    caption = null;
            }
            if (string.IsNullOrEmpty(caption))
                caption = FramingLocalizationUtils.GetString(captionKey);
            return new TreeNodeInfo(caption, ImageFolder + imageName + ".png", imageName);
        }
    }
}
