/*
 * Builds a part record for an analysed brick: Provide unpacks the arguments into frame, layer and
 * brick, and CreateBrickPart asks the shared helper for a beam part built from the brick's parsed
 * beam, then links the brick, host and layer onto it. No cuts, markings or processings are added,
 * so the record holds only what the helper sets.
 */
using System;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using BTLxXml;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class BrickAsPartProvider : IBrickAsPartProvider, IValueProvider<BrickAsPartProviderArgs, BTLxXml.PartType>
    {
        DocumentContainer _docH;
        BtlxCutsManager _btlxCutsManager;
        private readonly PartProviderHelper _partProcessingHelper;

        public BrickAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager, PartProviderHelper partProcessingHelper)
        {
            _docH = docH;
            _btlxCutsManager = btlxCutsManager;
            _partProcessingHelper = partProcessingHelper;
        }

        public PartType Provide(BrickAsPartProviderArgs item)
        {
            return CreateBrickPart(item.Frame, item.Layer, item.Brick);
        }

        PartType CreateBrickPart(IParsedHost parsedHost, IParsedLayer layer, GeometryAnalyzer.GeometryParsers.BrickParsers.IParsedBrick parsedBrick)
        {
            var btlxPart = _partProcessingHelper.CreateBeamPart(parsedHost, layer, parsedBrick.ParsedBeam);
            btlxPart.ParsedBrick = parsedBrick;
            btlxPart.ParsedHost = parsedHost;
            btlxPart.ParsedLayer = layer;
            return btlxPart;
        }
    }
}
