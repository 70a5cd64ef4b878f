/*
 * Holds the switches that control copying frames between hosts, together with a controller built
 * from the given UI document. GetDefaultOptions turns on replacing existing frames and skipping
 * unique frames, and leaves only the layer scope to the caller.
 */
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts
{
    public class CopyFrameOptions
    {
        public bool ReplaceExistingFrames { get; set; }

        public bool DontCopyIfIsUniqueFrame { get; set; }

        public bool CopyAllLayers { get; set; }

        public CopyFrameController CopyController { get; set; }

        public static CopyFrameOptions GetDefaultOptions(UIDocument uiDoc, bool copyAllLayers = false)
        {
            return new CopyFrameOptions()
            {
                ReplaceExistingFrames = true,
                DontCopyIfIsUniqueFrame = true,
                CopyAllLayers = copyAllLayers,
                CopyController = new CopyFrameController(uiDoc)
            };
        }
    }
}
