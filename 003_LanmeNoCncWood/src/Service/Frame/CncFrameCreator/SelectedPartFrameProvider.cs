/*
 * Turns each selected element, taken as a Part, into a single-layer frame hosted by the part's
 * host element, then sets that layer's planes from the part's faces. The inner plane PI faces
 * against the frame normal and passes through the centre of the face the part returns for the
 * reversed normal. The outer plane PE faces along the normal and passes through the centre of the
 * face returned for the normal itself. The layer thickness is the distance between the two planes.
 * Frames whose initialisation returns null are left out of the result.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.CncWood.Service.Frame.CncFrameCreator
{
    /// <summary>
    /// Provides a frame viewModel from sent part
    /// </summary>
    public class SelectedPartFrameProvider : ICncFrameStructureFactory<Element>
    {
        private readonly DocumentContainer _docH;

        private readonly HostType _exportedHostType;

        public SelectedPartFrameProvider(DocumentContainer docH, HostType exportedHostType)
        {
            _docH = docH;
            _exportedHostType = exportedHostType;
        }

        /// <summary>
        /// The configuration is ignored, so both overloads give the same result.
        /// </summary>
        public List<ICncFrame> CreateLayeredFrame(List<Element> parts, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            return CreateLayeredFrame(parts);
        }

        public List<ICncFrame> CreateLayeredFrame(List<Element> parts)
        {
            var frames = new List<ICncFrame>();
            foreach (var e in parts)
            {
                var part = e as Part;

                // The frame gets an empty member list and this part as its only part, and Set
                // applies the host type given to the constructor.
                var frame = CncElementFrame.Init(_docH, part.GetPartHost(), new List<Element>(), new List<Part>() { part }).Set(_exportedHostType);

                if (frame != null)
                {
                    Face partFront = part.GetPartFrontFace(frame.GetFrameVectors().Normal.Negate());
                  
                    frame.GetLayers()[0].PI = PlaneUtils.NewPlane(frame.GetFrameVectors().Normal.Negate(),
                    FaceUtils.GetFaceCenter(partFront));

                   
                    Face partBack = part.GetPartFrontFace(frame.GetFrameVectors().Normal);

                    frame.GetLayers()[0].PE = PlaneUtils.NewPlane(frame.GetFrameVectors().Normal, FaceUtils.GetFaceCenter(partBack));
                    // This is read only after both planes are set, because it measures the
                    // distance from PI to PE.
                    frame.GetLayers()[0].Thickness = frame.GetLayers()[0].PI.DistanceTo(frame.GetLayers()[0].PE); 

                   
                    frames.Add(frame);
                }
            }
  
            return frames;
        }

    }

}
