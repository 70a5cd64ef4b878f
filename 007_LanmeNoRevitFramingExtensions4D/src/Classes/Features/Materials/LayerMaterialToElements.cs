/*
 * Writes the main layer's material into the structural material parameter of every frame beam.
 * This happens only when the global CopyMaterialFromLayerToElements setting is on and the manager
 * has a frame.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.Materials
{
    internal class LayerMaterialToElements
    {
        private readonly WallFramingManager _frameManager; 

        public LayerMaterialToElements(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void CopyMaterialToAllElements()
        {
            if (GLOBAL_SETTINGS.CopyMaterialFromLayerToElements)
            {
                if (_frameManager?.Frame != null)
                {
                    // When the main layer or its layer is missing, InvalidElementId is what gets
                    // written to each beam.
                    var elementId = GetCurrentLayerMaterial();
                    var frameBeams = _frameManager.Frame.GetAllFrameBeams(_frameManager.FrameHost.Document, true, false);

                    foreach (var beam in frameBeams)
                    {
                        FramingParameterUtils.SetParameterValue(beam, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, elementId);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the chain from manager to layer with null checks, so any missing link yields
        /// InvalidElementId rather than an exception.
        /// </summary>
        private ElementId GetCurrentLayerMaterial()
        {
            if (_frameManager?.Frame?.LayerInfo?.MainLayer?.Layer != null)
            {
                return _frameManager.Frame.LayerInfo.MainLayer.Layer.MaterialId;
            }

            return ElementId.InvalidElementId;
        }
    }
}
