/*
 * Builds one IPartParser on the first Provide call and returns that same cached instance on every
 * later call. The constructor supplies the document container, the start-plane callback, the cut
 * precollector, the chained cuts parser and the transform calculator. Provide creates the
 * remaining collaborators fresh, once. SetPositionVectorsAdjuster must be called before the first
 * Provide, because the adjuster is read only while the parser is being built.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.HelperClasses;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.BoundingFaceParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers
{
    public class PartParserProvider : IProvider<IPartParser>
    {
        DocumentContainer _docH;
        IPartParser _partParser;
        System.Action<BoundingPlanes> _setStartPlaneFunc;
        ICutsPrecollector _initialCutsCollector;
        IChainedCutsParser _chainedCutsParser;
        IPositionVectorsAppliedTransformCalculator _positionVectorsAppliedTransformCalculator;
        IPositionVectorsAdjuster _positionVectorsAdjuster;

        public PartParserProvider(DocumentContainer docH,
            System.Action<BoundingPlanes> setStartPlaneFunc,
            ICutsPrecollector initialCutsCollector,
            IChainedCutsParser chainedCutsParser,
            IPositionVectorsAppliedTransformCalculator positionVectorsAppliedTransformCalculator)
        {
            _docH = docH;
            _setStartPlaneFunc = setStartPlaneFunc;
            _initialCutsCollector = initialCutsCollector;
            _chainedCutsParser = chainedCutsParser;
            _positionVectorsAppliedTransformCalculator = positionVectorsAppliedTransformCalculator;
        }

        public void SetPositionVectorsAdjuster(IPositionVectorsAdjuster positionVectorsAdjuster)
        {
            // Once the parser exists, a new adjuster set here never reaches it, because Provide
            // returns the cached instance.
            _positionVectorsAdjuster = positionVectorsAdjuster;
        }

        public IPartParser Provide()
        {
            // If no adjuster was set before this point, the null field is passed on as it is.
            if (_partParser == null)
            {
                // SetPositionVectorsAdjuster is chained on the result of Create, so its return
                // value is what gets cached and returned.
                _partParser = PartParser.Create(_docH,
                    new JoinedSolidExtractor(),
                    new FaceInfoCollectorWithJoinedFacesCollector(),
                    new BoundingPlanesParser(),
                    new BoundingFacesParserProviderFactory(_docH).Provide(),
                    _setStartPlaneFunc,
                    _initialCutsCollector,
                    _chainedCutsParser,
                    new CuttingDetailFacesParserByDetailDelete(_docH),
                    _positionVectorsAppliedTransformCalculator).SetPositionVectorsAdjuster(_positionVectorsAdjuster);
            }
            return _partParser;
        }
    }
}
