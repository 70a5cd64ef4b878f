/*
 * Turns nailing-line family instances hosted on sheathing parts into nailing curves for one layer.
 * Provide checks the host, layer and layer config, then builds nailing data and analyses its parts
 * against the nail-to-plane normal. For each analysed part, FindNailingLinesForPart collects that
 * part's nailing-line sources, projected onto the nailing plane. CncNailingCalculator turns the
 * parts that have sources into curves. Each curve then takes its spacing, end-nail flag and tool
 * index from its source element. Any empty stage gives null rather than an empty result; an
 * exception is passed on to the caller.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines
{
    public class NailingByNailLinesFamily : INailingLinesProvider
    {
        private readonly DocumentContainer _docH;


        public NailingByNailLinesFamily(DocumentContainer docH)
        {
            _docH = docH;
        }

        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            // Every exception in the pipeline is passed on to the caller, so a failure is not
            // confused with the null of a missing host, layer or config.
            try
            {
                if (item?.Host != null)
                {
                    if (item?.Layer != null)
                    {
                        if (item?.CurrentLayerConfig != null)
                        {
                            // Without nailing data there is no plane or part list to work on, so
                            // the layer is given up at once.
                            var nailingData = NailingData.InitNailingForSheathing(item);
                            if (nailingData == null)
                            {
                                return null;
                            }

                            var partAnalysisInfos = PartsAnalysisInfoBuilder.Create(item.Host.FrameVectors)
                                .SetAnalysisNormal(nailingData.NailToPlane.Normal)
                                .Build(nailingData.Parts, true);
                            if (partAnalysisInfos.IsEmpty())
                            {
                                return null;
                            }

                            var partNailingInfos = new List<PartNailingInfo>();
                            foreach (var partInfo in partAnalysisInfos)
                            {
                                // A failure on one part only skips that part; the other parts
                                // still contribute sources.
                                try
                                {
                                    var nailingSources = FindNailingLinesForPart(partInfo, nailingData);
                                    // Parts without nailing-line instances are left out, so every
                                    // PartNailingInfo built here has at least one source.
                                    if (nailingSources.IsEmpty())
                                    {
                                        continue;
                                    }

                                    partNailingInfos.Add(new PartNailingInfo(partInfo, nailingSources));
                                }
                                catch (Exception)
                                {
                                }
                            }

                            if (partNailingInfos.IsEmpty())
                            {
                                return null;
                            }

                            var nailingCurves = new List<NailingCurve>();
                            foreach (var partNailingInfo in partNailingInfos)
                            {
                                // Curves are appended part by part, so across parts they keep the
                                // order of partNailingInfos.
                                nailingCurves.AddRange(CncNailingCalculator.GetNailingCurvesSorted(partNailingInfo,
                                    item.Host.FrameVectors));
                            }

                            if (nailingCurves.IsNotEmpty())
                            {
                                foreach (var nailingCurve in nailingCurves)
                                {
                                    // These assignments replace any values already on the curve,
                                    // so the family instance's own parameters set its spacing, end
                                    // nail and tool index.
                                    nailingCurve.IsNailingLineByNailingLineFamily = true;
                                    nailingCurve.AddNailOnEnd =
                                        SheathingNailingLinesFromFamilyGenerator.AddEndNail(nailingCurve.NailingSource.Element);
                                    nailingCurve.Spacing =
                                        SheathingNailingLinesFromFamilyGenerator.GetSpacing(nailingCurve.NailingSource.Element);
                                    nailingCurve.ToolIndex =
                                        SheathingNailingLinesFromFamilyGenerator.GetToolIndex(nailingCurve.NailingSource.Element);
                                }
                            }

                            // The applied configuration is the layer config that came with the
                            // arguments, returned alongside the curves.
                            return new NailingLinesProviderResult()
                            {
                                AppliedCncNailingConfiguration = item.CurrentLayerConfig,
                                NailCurves = nailingCurves
                            };
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return null;
        }

        private List<PartNailingSource> FindNailingLinesForPart(PartAnalysisInfo partInfo, NailingData nailingData)
        {
            // Only face-hosted family instances that pass IsNailingLineElement are kept as nailing
            // lines; the null-conditional call skips filtering when the lookup yields null.
            var nailLines = HostUtils.GetHostedByFaceFamilyInstanceElementsSimple(partInfo.Part, 0.00001);
            nailLines = nailLines?.FindAll(e => SheathingNailingLinesFromFamilyGenerator.IsNailingLineElement(e));

            if (nailLines.IsEmpty())
            {
                // An empty list rather than null is returned, which Provide's emptiness check then
                // skips.
                return new List<PartNailingSource>();
            }

            var res = new List<PartNailingSource>();
            foreach (var nailLine in nailLines)
            {
                // Sources are built against the reversed nailing-plane normal; when Create returns
                // null, that instance is dropped without notice.
                var source =
                    PartNailingSource.Create(nailLine, nailingData.NailingPlane.Normal.Negate(), partInfo, true);
                if (source != null)
                {
                    // NailingCurves and NailingCurvesOriginal both start from the element curve
                    // projected onto the nailing plane, so all curves of this source lie in that
                    // plane.
                    source.NailingCurves = new List<Curve> { nailingData.NailingPlane.Project(source.ElementLcCurve) };
                    source.NailingCurvesOriginal = new List<Curve>
                        { nailingData.NailingPlane.Project(source.ElementLcCurve) };
                    res.Add(source);
                }
            }


            return res;
        }
    }
}
