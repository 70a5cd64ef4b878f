/*
 * The layout of one item of a custom join: how many members it places, where they stand in the
 * join and how they are turned, their spacing, which ends extend, and the type they take.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class ItemInJoinVm : BindableBase
    {
        private int _count = 1;
        private JoinItemPossition _position = JoinItemPossition.Standart;
        private JoinItemRotatedPositionType _rotatedPosition = JoinItemRotatedPositionType.Center;
        private JoinItemAllignType _allignType = JoinItemAllignType.Standart;
        private bool _rotate90;
        private bool _rotate180;
        private bool _depthByLayer;
        private double? _spacing;
        private ExtendEndsData _extendEnds = ExtendEndsData.GetDefault();
        private SerializedTypeByDepth _typeDefinition;
        private bool _isSelectedInUI;

        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }

        public JoinItemPossition Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        /// <summary>
        /// Where the members of a turned item stand across the join; read only when Rotate90 is set.
        /// </summary>
        public JoinItemRotatedPositionType RotatedPosition
        {
            get { return _rotatedPosition; }
            set { SetProperty(ref _rotatedPosition, value); }
        }

        public JoinItemAllignType AllignType
        {
            get { return _allignType; }
            set { SetProperty(ref _allignType, value); }
        }

        public bool Rotate90
        {
            get { return _rotate90; }
            set { SetProperty(ref _rotate90, value); }
        }

        public bool Rotate180
        {
            get { return _rotate180; }
            set { SetProperty(ref _rotate180, value); }
        }

        /// <summary>
        /// The members take the depth of the layer they stand in instead of their type's.
        /// </summary>
        public bool DepthByLayer
        {
            get { return _depthByLayer; }
            set { SetProperty(ref _depthByLayer, value); }
        }

        /// <summary>
        /// The gap before each member of the item; none when not set.
        /// </summary>
        public double? Spacing
        {
            get { return _spacing; }
            set { SetProperty(ref _spacing, value); }
        }

        public ExtendEndsData ExtendEnds
        {
            get { return _extendEnds; }
            set { SetProperty(ref _extendEnds, value); }
        }

        /// <summary>
        /// Read where the item frames a trimmer beside an opening.
        /// </summary>
        public JoinItemTrimmerData TrimmerData { get; set; } = new JoinItemTrimmerData();

        public JoinItemCutSettings CutSettings { get; set; } = new JoinItemCutSettings();

        public JoinItemBuildInPlaceSettings BuildInPlaceSettings { get; set; } = new JoinItemBuildInPlaceSettings();

        /// <summary>
        /// The item places diagonal braces (set as DiagonalBraceGroupSettings say) instead of members.
        /// </summary>
        public bool IsDiagonalBraceGroup { get; set; }

        public JoinItemDiagonalBraceGroupSettings DiagonalBraceGroupSettings { get; set; } = new JoinItemDiagonalBraceGroupSettings();

        public bool PreAssembled { get; set; }

        /// <summary>
        /// Whether the settings screen lets the type and DepthByLayer be chosen (not when a frame
        /// override sets them).
        /// </summary>
        [XmlIgnore]
        public bool IsTypeAndDepthByCoreEnabled { get; set; } = true;

        /// <summary>
        /// Set while the item is selected in the settings screen, which marks its members in the preview.
        /// </summary>
        [XmlIgnore]
        public bool IsSelectedInUI
        {
            get { return _isSelectedInUI; }
            set { SetProperty(ref _isSelectedInUI, value); }
        }

        public SerializedTypeByDepth TypeDefinition
        {
            get { return _typeDefinition; }
            set { SetProperty(ref _typeDefinition, value); }
        }
    }
}
