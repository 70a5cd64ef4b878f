/*
 * Trimmer entry in a layered trimmer list that adds a row count, a trimmer position and a
 * second-row position to the width, depth and stud count data. Values come from the constructor or
 * from rule parameters named by group and index. HasTrimmers decides whether the position matters
 * at all: an item without rows or studs lets members pass at both sill and header level. Nulify
 * zeroes the counts so the item reports no trimmers.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using LanmeNo.Repository;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System.Linq;
using System.Windows;
using System.Data.Common;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parameters;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class SerializedTrimmerItem : SerializedTypeByDepthAndCount
    {
        public int RowCount { get; set; }

        public TrimmerType TrimmerPosition { get; set; }

        /// <summary>
        /// Defaults to BottomFrameToHeader. The constructor below does not set it, so it changes
        /// only through rule parameters or deserialization.
        /// </summary>
        public TrimmerType InternalSecondRowTrimmerPossition { get; set; } = TrimmerType.BottomFrameToHeader;

        public SerializedTrimmerItem() : base()
        {
        }

        /// <summary>
        /// studCount goes to the base class, while trimmerType and rowCount are stored here.
        /// </summary>
        public SerializedTrimmerItem(string typeFamilyName, string typeName, string typeUID, double width, double depth, bool rotate180, TrimmerType trimmerType, int studCount, int rowCount, bool depthByCore) : base(typeFamilyName, typeName, typeUID, width, depth, rotate180, depthByCore, studCount)
        {
            TrimmerPosition = trimmerType;
            RowCount = rowCount;
        }

        /// <summary>
        /// Parameter names are groupName plus a key plus the index; for example, group "Left" with
        /// index 2 reads "LeftTrimmerRowCount2". All three values are read before any is assigned,
        /// so a missing parameter or a name Enum.Parse rejects leaves all three properties
        /// unchanged. Base fields may already have been updated by then.
        /// </summary>
        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            try
            {
                base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);

                int rowCount = ruleParameters.First(x => x.Name == groupName + "TrimmerRowCount" + index.ToString()).GetValueInteger(RowCount);

                TrimmerType trimmerPosition = (TrimmerType)System.Enum.Parse(typeof(TrimmerType), ruleParameters.First(x => x.Name == groupName + "TrimmerType" + index.ToString()).GetValueString());

                TrimmerType secondRowTrimmerPosition = (TrimmerType)System.Enum.Parse(typeof(TrimmerType), ruleParameters.First(x => x.Name == groupName + "SecondRowTrimmerType" + index.ToString()).GetValueString());

                RowCount = rowCount;
                TrimmerPosition = trimmerPosition;
                InternalSecondRowTrimmerPossition = secondRowTrimmerPosition;

            }
            catch
            {
            }
        }

        public bool HasTrimmers()
        {
            // Needs at least one row and studs on either side. For example, RowCount 1, StudCount
            // 0 and StudCountRight 2 gives true, while RowCount 0 gives false whatever the stud
            // counts are.
            return RowCount > 0 && (StudCount > 0 || StudCountRight > 0);
        }

        /// <summary>
        /// An item without trimmers never blocks passage; otherwise only TrimmerPosition decides,
        /// and the second-row position is not consulted.
        /// </summary>
        public bool IsAllowingToPassAtBottom()
        {
            if (HasTrimmers() == false)
            {
                return true;
            }
            return TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(this.TrimmerPosition);
        }

        /// <summary>
        /// Same rule as at the bottom, but the header level result also depends on the stud type
        /// given for the header.
        /// </summary>
        public bool IsAllowingToPassAtTop(StudType headerStudType)
        {
            if (HasTrimmers() == false)
            {
                return true;
            }
            return TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(TrimmerPosition, headerStudType);
        }

        /// <summary>
        /// Zeroes the row and both stud counts so HasTrimmers returns false. The type data and the
        /// positions are kept.
        /// </summary>
        public void Nulify()
        {
            RowCount = 0;
            StudCount = 0;
            StudCountRight = 0;
        }
    }
}
