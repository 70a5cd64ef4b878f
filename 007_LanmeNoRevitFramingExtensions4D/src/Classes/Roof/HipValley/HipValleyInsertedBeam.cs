/*
 * One member the hip/valley inserter placed: its unique id and the kind of member it is (hip/valley rafter,
 * hip jack or ridge joist). Written from its callers (HipValleyInsertedData, HipValleyInserter).
 */
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyInsertedBeam
    {
        public string BeamUid { get; set; }

        public RoofBeamType BeamType { get; set; }
    }
}
