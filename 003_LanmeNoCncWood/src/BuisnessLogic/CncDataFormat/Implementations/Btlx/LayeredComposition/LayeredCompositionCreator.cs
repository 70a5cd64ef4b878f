/*
 * Builds the composite-element and composite-layer sections of BTLx jobs. If any job asks for one
 * file and there are at least two jobs, the jobs are first merged into one job, with each frame's
 * parts moved along X so the frames lie end to end. Then, for each job whose config asks for
 * composite layers, every generating frame gets an element, one composite layer per parsed layer,
 * and references from each layer to its parts. Each element then gets references back to its
 * layers. The three providers are built once in the constructor and reused for all jobs and
 * frames.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using BTLxXml;
using static LanmeNo.CncWood.Utils.HelperUtils;
using LanmeNo.CncWood.Utils;
using PartType = BTLxXml.PartType;
using LanmeNo.CollectionExtensions;

using LanmeNo.Revit.UnitUtilities;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.ElementExtentions;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.LayeredComposition
{
    /// <summary>
    /// Built only through Create. It holds the document container and the providers that it chains
    /// together for every frame.
    /// </summary>
    public class LayeredCompositionCreator
    {
        DocumentContainer _docH;
        FrameCompositionProvider _frameCompositionElementProvider;
        CompositionLayerProvider _compositionLayerProvider;
        PartAsLayerReferenceProvider _partAsLayerReferenceProvider;


        private LayeredCompositionCreator(DocumentContainer docH)
        {
            _docH = docH;
            // The same part provider helper instance is given to both the element provider and the
            // layer provider.
            var ph = PartProviderHelper.Create(docH);
            _frameCompositionElementProvider = new FrameCompositionProvider(docH, ph);
            // The layer provider's flag is true only when the globally set saw type is Planing.
            _compositionLayerProvider = new CompositionLayerProvider(docH, ph, Core.SawType == LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Planing);
            // Part references use the BTLx boundary-plane point provider to place each part's
            // reference point.
            _partAsLayerReferenceProvider = new PartAsLayerReferenceProvider(docH, new PointByFrameBoundigPlanesProviderBTLx(docH));
        }
        public static LayeredCompositionCreator Create(DocumentContainer docH)
        {
            return new LayeredCompositionCreator(docH);
        }

        public List<BTLx> CreateCompositions(List<BTLx> jobs)
        {
            // Merging needs both conditions, so a lone job that asks for one file is left as it
            // is. After merging, jobs holds a single job whose GeneratingJobs are the original
            // jobs.
            if ((jobs.Any(x => x.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile)) && jobs.Count > 1)
            {
                jobs = JoinJobs(jobs);
            }
            foreach (var item in jobs)
            {

                // For a merged job this is the config of the first job that asked for one file, so
                // that config alone decides whether composite layers are written for all merged
                // frames.
                if (item.ConfigApplied.ExportConfig.FrameElementsConfig.ExportCompositeLayers)
                {
                    var elements = new List<CompositeElementType>();
                    var layers = new List<CompositeLayerType>();
                    foreach (var frame in item.GeneratingJobs)
                    {
                        // A null element drops the whole frame, so none of its layers or part
                        // references are written.
                        var element = _frameCompositionElementProvider.Provide(frame);

                        if (element != null)
                        {
                            var compLayers = new List<CompositeLayerType>();
                            foreach (var layerParts in frame.LayersAndParts)
                            {

                                var comLayer = _compositionLayerProvider.Provide(new CompositionLayerProviderArgs(frame, element, layerParts.Layer));
                                if (comLayer != null)
                                {
                                    // PartRefs is replaced only when the layer has parts. For a
                                    // layer without parts, it keeps whatever the layer provider
                                    // set.
                                    if (layerParts.Parts.IsNotEmpty())
                                    {
                                        comLayer.PartRefs = new CompositeModuleTypePartRefs();
                                        var refs = new List<ReferenceType>();
                                        foreach (var partType in layerParts.Parts)
                                        {
                                            // Each part yields at most one reference. An empty
                                            // result, which the provider returns when building
                                            // fails, adds nothing.
                                            var lrefs = _partAsLayerReferenceProvider.Provide(new PartAsLayerReferenceProviderArgs(frame, layerParts.Layer, comLayer, partType));
                                            if (lrefs.IsNotEmpty())
                                            {
                                                refs.AddRange(lrefs);
                                            }
                                        }
                                        comLayer.PartRefs.PartRef = refs;
                                    }
                                    compLayers.Add(comLayer);
                                }
                            }

                            // Layer references are built only from the layers that were actually
                            // added, in the frame's layer order.
                            var lrRefs = new List<ReferenceType>();
                            foreach (var comLayer in compLayers)
                            {
                                var lr = new ReferenceType();
                                // GUID and axis directions come from the layer's first
                                // transformation, so the layer provider must have set at least
                                // one. The reference point comes from PositionForReference, not
                                // from that transformation.
                                lr.GUID = comLayer.Transformations.Transformation[0].GUID;
                                lr.Position = new CoordinateSystemType();
                                lr.Position.ReferencePoint = comLayer.PositionForReference;
                                // Each axis goes into a new CoordinateType, component by
                                // component.
                                lr.Position.XVector = new CoordinateType();
                                lr.Position.XVector.X = comLayer.Transformations.Transformation[0].Position.XVector.X;
                                lr.Position.XVector.Y = comLayer.Transformations.Transformation[0].Position.XVector.Y;
                                lr.Position.XVector.Z = comLayer.Transformations.Transformation[0].Position.XVector.Z;
                                lr.Position.YVector = new CoordinateType();
                                lr.Position.YVector.X = comLayer.Transformations.Transformation[0].Position.YVector.X;
                                lr.Position.YVector.Y = comLayer.Transformations.Transformation[0].Position.YVector.Y;
                                lr.Position.YVector.Z = comLayer.Transformations.Transformation[0].Position.YVector.Z;
                                
                                lr.Description = comLayer.Designation;
                                lr.UID = comLayer.UID;
                                lrRefs.Add(lr);
                            }

                            element.LayerRefs = new CompositeElementTypeLayerRefs();
                            element.LayerRefs.LayerRef = lrRefs;
                            layers.AddRange(compLayers);
                            elements.Add(element);
                        }
                    }

                    // Composites must already exist on the project; for a merged job, JoinJobs
                    // creates it. The elements and layers of all frames in the job are written as
                    // flat arrays, which replace any earlier content.
                    item.Project.Composites.Elements = new ProjectTypeCompositesElements();
                    item.Project.Composites.Elements.Element = elements.ToList();
                    item.Project.Composites.Layers = new ProjectTypeCompositesLayers();
                    item.Project.Composites.Layers.Layer = layers.ToList();
                }


               
            }

            return jobs;
        }
        /// <summary>
        /// Builds one job that holds all the given jobs and takes its project settings from the
        /// first job that asks for one file. Each frame after the first is moved along X by the
        /// running length. That length grows by each frame's length, plus the clear spacing between
        /// neighbouring frames. Width becomes the largest frame width, and Height becomes the
        /// largest total layer thickness.
        /// </summary>
        private List<BTLx> JoinJobs(List<BTLx> jobs)
        {
            var join = new BTLx();
            join.GeneratingJobs = jobs;
            // Find returns the first match. Callers reach this method only when at least one job
            // matches, so jobWithConfig is not null here.
            var jobWithConfig = join.GeneratingJobs.Find(job => job.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);

            join.FileHistory = new BTLxFileHistory();
            join.FileHistory.InitialExportProgram = new ProgramInfoType();
            // The file history records the current time, the host application's name, version and
            // user, and the current project path.
            join.FileHistory.InitialExportProgram.Date = System.DateTime.Now;
            join.FileHistory.InitialExportProgram.FileName = _docH.CurrentProjectPath;
            join.FileHistory.InitialExportProgram.ProgramName = _docH.UiApp.Application.VersionName;
            join.FileHistory.InitialExportProgram.ProgramVersion = _docH.UiApp.Application.VersionNumber;
            join.FileHistory.InitialExportProgram.Time = System.DateTime.Now;
            join.FileHistory.InitialExportProgram.UserName = _docH.UiApp.Application.Username;

            join.Project = new ProjectType();
            join.Project.Name = _docH.CurrentProjectFileNameWithoutExtension;
            // Every merged file gets a fresh project GUID, in upper case and wrapped in braces.
            join.Project.GUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";

            var config = jobWithConfig.ParsedFrame.Frame.FrameAnalyzerConfig;
            join.ConfigApplied = config;

            // A negative spacing counts as zero before it is converted to millimetres with the
            // config's rounding.
            var clearSpacing = config.ExportConfig.AssemblyStationConfig.ClearSpacing;
            if (clearSpacing < 0)
                clearSpacing = 0;
            clearSpacing = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(clearSpacing, _docH.CurrentProjectDocument, config.GetRoundingPrecision());

            for (int i = 0; i < jobs.Count; i++)
            {

                if (i > 0)
                {
                    // Example with two frames 3000 and 2500 mm long and 100 mm spacing. The first
                    // frame stays at 0. Lenght reaches 3100 after the first frame, so the second
                    // frame gets JoinXTranslation 3100, and the final Lenght is 5600.
                    jobs[i].JoinXTranslation = join.Lenght;
                    // Only the reference points of part transformations move, and the first job's
                    // parts never move. The same part objects are then added to the merged
                    // project.
                    foreach (var part in jobs[i].Project.Parts.Part)
                    {
                        foreach (var t in part.Transformations.Transformation)
                        {
                            t.Position.ReferencePoint.X += jobs[i].JoinXTranslation;
                        }
                    }
                }
                var bw = HelperUtils.ConvertToMillimetersWithRounding(jobs[i].ParsedFrame.BoundingH, config.GetRoundingPrecision());
                var bthi = HelperUtils.ConvertToMillimetersWithRounding(jobs[i].ParsedFrame.GetAllLayersThickness(false), config.GetRoundingPrecision());

                if (bw > join.Width)
                {
                    join.Width = bw;
                }
                if (bthi > join.Height)
                {
                    join.Height = bthi;
                }
                join.Lenght += HelperUtils.ConvertToMillimetersWithRounding(jobs[i].ParsedFrame.BoundingL, config.GetRoundingPrecision());
                // No spacing is added after the last frame, so the total length has no trailing
                // gap.
                if (i < jobs.Count - 1)
                {
                    join.Lenght += clearSpacing;
                }
            }

            join.Project.ProcessingQuality = jobWithConfig.Project.ProcessingQuality;

            join.Project.Parts = new ProjectTypeParts();
            join.Project.Parts.Part = new List<PartType>();

            // Composites starts empty so that CreateCompositions can fill in its elements and
            // layers.
            join.Project.Composites = new ProjectTypeComposites();

            // Parts are added in job order, which is the same order in which their X offsets were
            // applied.
            foreach (var item in jobs)
            {
                join.Project.Parts.Part.AddRange(item.Project.Parts.Part);
            }
            return new List<BTLx>() { join };
        }
    }
}
