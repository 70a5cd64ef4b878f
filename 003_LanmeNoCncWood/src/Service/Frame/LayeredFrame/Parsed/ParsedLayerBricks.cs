/*
 * Holds the parsed bricks of a brick layer on top of the shared base layer data; both factories
 * wrap their input through SetLayers before returning it.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Описание слоя фрейма
    /// </summary>
    public class ParsedLayerBricks : ParsedLayerBase
    {
        public static ParsedLayerBricks Create(FrameLayerM layer) => Create(new List<FrameLayerM> { layer });

        public static ParsedLayerBricks Create(List<FrameLayerM> layers) => new ParsedLayerBricks().SetLayers(layers) as ParsedLayerBricks;

        public List<IParsedBrick> Bricks { get; set; } = new List<IParsedBrick>();
    }
}
