/*
 * Wraps a framed wall selection as an export frame whose host element is the selection's parent
 * host. Init adds no layers, so the layer list stays empty until SetLayers or AddLayer fills it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public class CncFrame : CncFrameBase
    {
        private LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames _wallAndFrames;

        private CncFrame(LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames framedHost)
        {
            _wallAndFrames = framedHost;
        }

        public static ExportedHostTypeSetter Init(LanmeNo.Revit.FramingExtensions4D.Classes.Selection.WallAndFrames framedHost)
        {
            var frame = new CncFrame(framedHost);

            // CncFrameType and GetFrameVectors depend on this parent host element, not on the
            // selection object.
            frame.SetHostElement(framedHost.FrameHost.ParentHost); 
            return frame;
        }
    }
}
