/*
 * Builds an export frame around one host element with at most one layer, created by
 * FrameLayerM.CreateLayer from the supplied framing elements and parts. The private constructor
 * means frames are only made through Init. Init returns the new frame through the
 * ExportedHostTypeSetter interface rather than as the concrete type.
 */
using System.Collections.Generic;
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
    public class CncElementFrame : CncFrameBase
    {
        private CncElementFrame()
        {
        }

        public static ExportedHostTypeSetter Init(DocumentContainer docH, Element host, List<Element> frameElements, List<Part> frameParts)
        {
            var frame = new CncElementFrame();

            // CreateLayer receives the partly built frame, so the host is already set when it
            // runs.
            frame.SetHostElement(host);

            var mainLayer = FrameLayerM.CreateLayer(frame, frameElements, frameParts);

            // A null layer is skipped, which leaves the frame with no layers: CalculateThickness
            // then returns 0 and GetMainLayer returns null.
            if (mainLayer != null)
            {
                frame.AddLayer(mainLayer);
            }

            return frame;
        }
    }
}
