/*
 * Gives an offsets tab its own short list of an opening's rule parameters and writes the edited
 * values back. CreateRuleParameters picks the four offset parameters by name from the opening's
 * RuleParametersB, and for a FrameInfoOpeningConfig it puts a preview image in front of them.
 * UpdateFromRuleParameters copies those four values into the opening's OffsetInfo, so it needs
 * CreateRuleParameters to have run first. RuleParameters is not serialized, so it has to be
 * rebuilt after loading.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class WindowOffsetsInfo : DefaultOpeningFrameInfoBase
    {
        public WindowOffsetsInfo() : base()
        {
            // The group name is fixed to "Offsets" for every instance.
            GroupName ="Offsets";
        }


        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }
        
        public void CreateRuleParameters (DefaultOpeningFrameInfoBase openingInfo)
        {
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // The same parameter objects from openingInfo are added here, so an edit on this tab
            // changes the opening's own entries.
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningTopOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningBottomOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningLeftOffset"));
            _ruleParameters.Add(openingInfo.RuleParametersB.ToList().Find(x => x.Name == "OpeningRightOffset"));
            if (openingInfo is FrameInfoOpeningConfig fioc)
            {
                RuleParameterExtended image = new RuleParameterExtended();
                image.Name = "FramingIcon";
                image.Caption = "FramingIcon";
                image.IsVisible = true;
                // The image name is built from the opening type followed by "Offset", and the
                // image goes in at index 0 so it comes before the offsets.
                string filename = fioc.OpeningType.ToString() + "Offset";
                image.ValueObject = new PreviewImageVm(filename);
                _ruleParameters .Insert(0,image);
            }
        }
        /// <summary>
        /// Each offset is looked up by name and converted through the document, with the current
        /// offset value passed in as the second argument.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc)
        {
            openingInfo.OffsetInfo.TopOffset = _ruleParameters.First(x => x.Name == "OpeningTopOffset").
                    GetLenghtValueDoubleFromDoubleOfFractional(doc, openingInfo.OffsetInfo.TopOffset);
            openingInfo.OffsetInfo.BottomOffset = _ruleParameters.First(x => x.Name == "OpeningBottomOffset").
                    GetLenghtValueDoubleFromDoubleOfFractional(doc, openingInfo.OffsetInfo.BottomOffset);
            openingInfo.OffsetInfo.LeftOffset = _ruleParameters.First(x => x.Name == "OpeningLeftOffset").
                    GetLenghtValueDoubleFromDoubleOfFractional(doc, openingInfo.OffsetInfo.LeftOffset);
            openingInfo.OffsetInfo.RightOffset = _ruleParameters.First(x => x.Name == "OpeningRightOffset").
                    GetLenghtValueDoubleFromDoubleOfFractional(doc, openingInfo.OffsetInfo.RightOffset);
        }
    }
}
