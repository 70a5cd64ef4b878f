/*
 * Holds the shared state of an export frame: the host element, its ordered material layers, hosted
 * cuts, orientation vectors and a rotation transform, plus the export settings that decide
 * flipping and rounding. Subclasses set the host and layers through the setters. The getters then
 * derive the frame kind from the host's runtime type, sum layer thicknesses and flatten layer
 * contents. Orientation vectors are computed on first request and cached. If that computation
 * fails they stay null, and the next call tries again.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.Common.Infrastructure;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using LanmeNo.CncWood.ExporterConfiguration;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public abstract class CncFrameBase : ICncFrame, ExportedHostTypeSetter, IRequiredFieldSetter<HostType, ICncFrame>
    {
        /// <summary>
        /// Holds the enum default until Set is called; IsCltPanels reads it.
        /// </summary>
        private protected HostType _exportedHostType;
        private protected Element _hostElement;
        /// <summary>
        /// Returned by GetAssemblyHostElements only when the host is an AssemblyInstance; it is
        /// null until SetAssemblyHostElements runs.
        /// </summary>
        private protected List<Element> _assemblyHostElements;
        private protected FrameVectors _frameVectors;
        private List<FrameLayerM> _layers = new List<FrameLayerM>();
        /// <summary>
        /// Starts as identity, and SetFrameTransform maps null back to identity, so
        /// GetAppliedTransform never returns null.
        /// </summary>
        private Transform _rotationToXYZTransform = Transform.Identity;
        private List<ICut> _hostedCuts = new List<ICut>();

        /// <summary>
        /// The checks run in order View, Truss, HostObject, AssemblyInstance, and the first match
        /// wins. Any other element, including a null host, falls through to Element.
        /// </summary>
        public CncFrameHostType CncFrameType
        {
            get
            {
                if (_hostElement is View)
                {
                    return CncFrameHostType.View;
                }

                if (_hostElement is Truss)
                {
                    return CncFrameHostType.Truss;
                }

                if (_hostElement is HostObject)
                {
                    return CncFrameHostType.HostObject;
                }
                else if (_hostElement is AssemblyInstance)
                {
                    return CncFrameHostType.Assembly;
                }

                return CncFrameHostType.Element;
            }
        }
        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }
        private List<XYZ> CornerPoints { get; set; }
        /// <summary>
        /// A missing link anywhere in the configuration chain yields false.
        /// </summary>
        public bool ExportFlipped => FrameAnalyzerConfig?.ExportConfig?.FrameElementsConfig?.ExportFlipped ?? false;
        /// <summary>
        /// Concatenates each layer's parts in layer order into a new list on every call, so adding
        /// to the result does not change the layers. Layers with null or empty part lists are
        /// skipped.
        /// </summary>
        public List<Element> FrameAllParts
        {
            get
            {
                var fa = new List<Element>();

                try
                {
                    foreach (var layer in _layers)
                    {
                        if (!layer.LayerParts.IsNullOrEmptyIList())
                        {
                            fa.AddRange(layer.LayerParts);
                        }
                    }
                }
                catch (Exception e)
                {
                }

                return fa;
            }
        }
        /// <summary>
        /// Works like FrameAllParts, but collects each layer's LayerElements instead of its parts.
        /// </summary>
        public List<Element> FrameAllFramings
        {
            get
            {
                var fa = new List<Element>();

                try
                {
                    foreach (var layer in _layers)
                    {
                        if (!layer.LayerElements.IsNullOrEmptyIList())
                        {
                            fa.AddRange(layer.LayerElements);
                        }
                    }
                }
                catch (Exception e)
                {
                }

                return fa;
            }
        }
        public List<List<GeometryObject>> HostedGeometryObjects { get; set; }

        public HostType GetExportedHostType()
        {
            return _exportedHostType;
        }

        /// <summary>
        /// Returns the field's own list, so changes made by the caller show up in the frame.
        /// </summary>
        public List<FrameLayerM> GetLayers()
        {
            return _layers;
        }

        /// <summary>
        /// Stores the given list itself rather than copying its items.
        /// </summary>
        public void SetLayers(List<FrameLayerM> layers)
        {
            _layers = layers;
        }

        public void AddLayer(FrameLayerM layer)
        {
            _layers.Add(layer);
        }

        /// <summary>
        /// Returns the first layer flagged IsMain that also has main elements, or null when no
        /// layer qualifies.
        /// </summary>
        public FrameLayerM GetMainLayer()
        {
            return _layers.Find(l => l.LayerMainElements.IsNotEmpty() && l.IsMain);
        }

        public void AddFrameCut(ICut cut)
        {
            _hostedCuts.Add(cut);
        }

        /// <summary>
        /// Lists for which IsNotEmpty is false are ignored, whereas AddFrameCut adds whatever it is
        /// given.
        /// </summary>
        public void AddFrameCuts(List<ICut> cuts)
        {
            if (cuts.IsNotEmpty())
            {
                _hostedCuts.AddRange(cuts);
            }
        }

        public List<ICut> GetFrameCuts()
        {
            return _hostedCuts;
        }

        public void SetFrameTransform(Transform tr)
        {
            _rotationToXYZTransform = tr ?? Transform.Identity;
        }

        public Transform GetAppliedTransform()
        {
            return _rotationToXYZTransform;
        }

        /// <summary>
        /// For example, layers of 0.1, 0.05 and 0.1 give 0.25, and a frame with no layers gives 0.
        /// </summary>
        public double CalculateThickness()
        {
            var totalThickness = 0.0;
            foreach (var layer in _layers)
            {
                totalThickness += layer.Thickness;
            }

            return totalThickness;
        }

        public Element GetHostElement()
        {
            return _hostElement;
        }

        /// <summary>
        /// For an assembly this returns the stored list, which may still be null. For any other
        /// host it returns a new one-item list holding the host, even when the host is null.
        /// </summary>
        public List<Element> GetAssemblyHostElements()
        {
            if (_hostElement is AssemblyInstance)
            {
                return _assemblyHostElements;
            }

            return new List<Element> { GetHostElement() };

        }

        public void SetHostElement(Element e)
        {
            _hostElement = e;
        }

        public void SetAssemblyHostElements(List<Element> assemblyHostElements)
        {
            _assemblyHostElements = assemblyHostElements;
        }

        public virtual FrameVectors GetFrameVectors()
        {
            if (_frameVectors == null)
            {
                try
                {
                    // Trusses get a FramingHost built from the truss. Views get fixed model axes:
                    // X left to right, Y bottom to top, Z as the normal. Every other host goes
                    // through FramingHost with the element itself.
                    if (_hostElement is Truss truss)
                    {
                        _frameVectors = new FrameVectors(new Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(truss));
                    }
                    else if (_hostElement is View view)
                    {
                        _frameVectors = new FrameVectors
                        {
                            BottomToTop = XYZ.BasisY,
                            LeftToRight = XYZ.BasisX,
                            Normal = XYZ.BasisZ
                        };
                    }
                    else
                    {
                _frameVectors = new FrameVectors(new Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(_hostElement));
                    }
                }
                catch
                {
                }
            }

            return _frameVectors;
        }

        /// <summary>
        /// Replaces any cached vectors. Passing null makes the next GetFrameVectors call compute
        /// them again. Returning this allows chained calls.
        /// </summary>
        public ICncFrame SetFrameVectors(FrameVectors frameVectors)
        {
            _frameVectors = frameVectors;
            return this;
        }

        /// <summary>
        /// Returning the frame as ICncFrame lets the value from Init be turned into the usable
        /// frame in one call.
        /// </summary>
        public ICncFrame Set(HostType exportedHostType)
        {
            _exportedHostType = exportedHostType;
            return this;
        }

        /// <summary>
        /// True only for LayeredClt and Clt.
        /// </summary>
        public bool IsCltPanels()
        {
            return _exportedHostType == HostType.LayeredClt
                   || _exportedHostType == HostType.Clt;
        }

        public int GetRoundingPrecision()
        {
            // Falls back to 2 when any level of the configuration chain is missing.
            return FrameAnalyzerConfig?.ExportConfig?.AssemblyStationConfig?.RoundingPrecision ?? 2;
        }
    }
}
