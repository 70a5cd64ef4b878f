/*
 * The marks written to the members the hip/valley inserter places on one frame layer: for the hip rafter,
 * the valley rafter, the hip jack and the ridge joist, their framing member name, description, type and
 * mark. Saved as "<FrameLayerType>.xml" in the hip/valley marks folder. Written from its callers
 * (HipValleyMarkRepository, RafterInsertionConfig, HipValleyInserter).
 */
using System.IO;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
    public class HipValleyMarkConfiguration
    {
        public FrameLayerType FrameLayerType { get; set; } = FrameLayerType.Frame;

        public SheathingMarks HipRafterMarks { get; set; } = NewMarks("Hip Rafter", "HR");

        public SheathingMarks ValleyRafterMarks { get; set; } = NewMarks("Valley Rafter", "VR");

        public SheathingMarks HipJackMarks { get; set; } = NewMarks("Hip Jack", "HJ");

        public SheathingMarks RidgeJoistMarks { get; set; } = NewMarks("Ridge Joist", "RJ");

        /// <summary>
        /// The marks of a placed member: a ridge joist, a hip jack, or the hip or valley rafter of a hip or
        /// valley edge; null for any other member.
        /// </summary>
        public StudMarkParameters GetMarkParameters(RoofBeamType memberType, RoofBeamType edgeType)
        {
            SheathingMarks marks = memberType switch
            {
                RoofBeamType.RidgeJoist => RidgeJoistMarks,
                RoofBeamType.HipJack => HipJackMarks,
                RoofBeamType.Rafter when edgeType == RoofBeamType.Hip => HipRafterMarks,
                RoofBeamType.Rafter when edgeType == RoofBeamType.Valley => ValleyRafterMarks,
                _ => null
            };

            return marks?.ToStudMarkParameters(FrameLayerType);
        }

        public bool Persist()
        {
            try
            {
                ApplicationData.SerializeXmlWithPath(this,
                    Path.Combine(HipValleyMarkRepository.GetPathToConfigs(), FrameLayerType + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static SheathingMarks NewMarks(string member, string mark)
        {
            return new SheathingMarks
            {
                FramingMember = member,
                FramingMemberDescription = member,
                FramingMemberType = member,
                FramingMemberMark = mark
            };
        }
    }
}
