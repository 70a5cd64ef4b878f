/*
 * Makes the roof analysis of one connection of two roofs: the member along the connection curve, between
 * the two connecting faces, with its kind and angles worked out as for a roof's own edges
 * (RoofAnalyzer.AnalyzeEdgeForRoofBeam). A hip where the roofs don't meet along the whole edge is placed
 * as a hip jack. Written from its caller (HipValleyInserterForMultiRoofs.InsertHipValleyBetweenTwoRoofs).
 */
using System.Collections.Generic;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.SplitExtentions.Selection.RoofsProviders
{
    public class ConnectedRoofsAnalyzerProvider
    {
        private readonly DocumentContainer _documentContainer;

        public ConnectedRoofsAnalyzerProvider(DocumentContainer documentContainer)
        {
            _documentContainer = documentContainer;
        }

        public RoofAnalyzer Provide(ConnectedHostSplitModels connectedHostSplitModels)
        {
            HostM hostModel = connectedHostSplitModels?.HostSplitM1?.HostModel;
            if (hostModel == null || connectedHostSplitModels.ConnectionCurve == null ||
                connectedHostSplitModels.ConnectionFace1 == null || connectedHostSplitModels.ConnectionFace2 == null)
            {
                return null;
            }

            hostModel.DocH ??= _documentContainer;
            var analyzer = new RoofAnalyzer(hostModel,
                new List<object> { connectedHostSplitModels.HostSplitM1, connectedHostSplitModels.HostSplitM2 });

            RoofBeamM beam = analyzer.AnalyzeEdgeForRoofBeam(connectedHostSplitModels.ConnectionCurve,
                new List<HostFaceM> { connectedHostSplitModels.ConnectionFace1, connectedHostSplitModels.ConnectionFace2 });
            if (beam == null)
            {
                return null;
            }

            beam.ConnectionType = connectedHostSplitModels.ConnectionType;
            if (beam.RoofbeamType == RoofBeamType.Hip && beam.ConnectionType != CurvesConnectionType.AreEqual)
            {
                beam.RoofbeamType = RoofBeamType.HipJack;
            }

            analyzer.RoofEdgeBeams.Add(beam);
            return analyzer;
        }
    }
}
