/*
 * The trimmers of an opening as a configuration holds them: a custom join for the left side and
 * one for the right, the same when symmetrical. Older configurations held the trimmers as layered
 * types (rows of trimmer items with counts and positions); those are turned into the two joins,
 * one join item a row.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public class CustomTrimmerType
    {
        public CustomTrimmerConnection CustomTypeLeft { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CustomTypeRight { get; set; } = new CustomTrimmerConnection();

        public bool IsSymetrical { get; set; } = true;

        public CustomTrimmerType()
        {
        }

        /// <summary>
        /// From layered trimmer types: each row of an item becomes a join item, the first row in the
        /// item's position, further rows in its second-row position; the left join counts the
        /// item's studs, the right one its right studs. A rotated block (a joined opening's rotated
        /// centre) turns its members by 90°.
        /// </summary>
        public CustomTrimmerType(TrimmerLayeredTypes<SerializedTrimmerItem> layeredTypes, bool rotated = false)
        {
            if (layeredTypes == null)
            {
                return;
            }
            IsSymetrical = !layeredTypes.EnableUnsymetricLeftRightTrimmers;
            foreach (var item in layeredTypes.Types.Where(x => x != null))
            {
                for (int row = 0; row < item.RowCount; row++)
                {
                    var position = row == 0 ? item.TrimmerPosition : item.InternalSecondRowTrimmerPossition;
                    CustomTypeLeft.Definition.Items.Add(CreateItem(item, item.StudCount, position, rotated));
                    CustomTypeRight.Definition.Items.Add(CreateItem(item, item.StudCountRight, position, rotated));
                }
            }
            foreach (var connection in new[] { CustomTypeLeft, CustomTypeRight })
            {
                connection.ExtendSillAndHeaderIfAvailable = layeredTypes.ExtendSillAndHeaderIfAvailable;
                connection.ExtendHeader = connection.ExtendSill = layeredTypes.ExtendSillHeaderIfAvailable;
                connection.InsertAdditionalStudIfExtended = layeredTypes.InsertAdditionalStudIfExtended;
                connection.InsertSupportStudIfExtended = layeredTypes.InsertSupportStudIfExtended;
            }
        }

        private static CustomJoinItemWithType CreateItem(SerializedTrimmerItem item, int count, TrimmerType position, bool rotated)
        {
            var joinItem = new CustomJoinItemWithType
            {
                TypeDefinition = new SerializedTypeByDepth(item)
            };
            joinItem.JoinItemDefinition.Count = count;
            joinItem.JoinItemDefinition.Rotate180 = item.Rotate180;
            joinItem.JoinItemDefinition.Rotate90 = rotated;
            joinItem.JoinItemDefinition.DepthByLayer = item.IsDepthDefinedByExternalSources;
            joinItem.JoinItemDefinition.TrimmerData = new JoinItemTrimmerData { TrimmerType = position };
            return joinItem;
        }

        public CustomTrimmerConnection GetCustomConnection(bool isRight)
        {
            return isRight ? CustomTypeRight : CustomTypeLeft;
        }

        public bool HasTrimmers()
        {
            return CustomTypeLeft?.HasDefinedBeams() == true || CustomTypeRight?.HasDefinedBeams() == true;
        }

        /// <summary>
        /// The width the left join's trimmers take along the wall: the count times the member width
        /// of the last item that places any.
        /// </summary>
        public double GetWidth(Document doc, double coreLayerWidth, FrameVectorBase fv)
        {
            double width = 0;
            foreach (var item in CustomTypeLeft?.Definition?.Items ?? Enumerable.Empty<CustomJoinItemWithType>())
            {
                if (item?.JoinItemDefinition?.Count > 0)
                {
                    width = item.JoinItemDefinition.Count * item.GetItemSideWidth(doc, coreLayerWidth);
                }
            }
            return width;
        }

        public void NulifyBeamCount()
        {
            CustomTypeLeft?.NullifyBeamCount();
            CustomTypeRight?.NullifyBeamCount();
        }

        public bool ContainsTrimmerPosition(TrimmerType trimmerType)
        {
            return CustomTypeLeft?.ContainsTrimmerPosition(trimmerType) == true ||
                   CustomTypeRight?.ContainsTrimmerPosition(trimmerType) == true;
        }

        /// <summary>
        /// Whether the sill (for a sill stud) or the header (for any other) is to be extended over
        /// the trimmers of this side.
        /// </summary>
        public bool IsExtendSillAndHeaderRequired(FrameSide side, StudType studType)
        {
            var connection = GetCustomConnection(side == FrameSide.Right);
            if (connection == null || !connection.ExtendSillAndHeaderIfAvailable)
            {
                return false;
            }
            return studType == StudType.SillStud ? connection.ExtendSill : connection.ExtendHeader;
        }

        public bool IsInsertAdditionalStudIfExtended(FrameSide side)
        {
            return GetCustomConnection(side == FrameSide.Right)?.InsertAdditionalStudIfExtended == true;
        }

        public bool IsInsertSupportStudIfExtended(FrameSide side)
        {
            return GetCustomConnection(side == FrameSide.Right)?.InsertSupportStudIfExtended == true;
        }
    }
}
