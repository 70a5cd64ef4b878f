/*
 * Layer with no parsed content beyond the base data, built only from a single FrameLayerM through
 * its one factory.
 */
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Описание парсед слоя
    /// </summary>
    public class ParsedLayerVoid : ParsedLayerBase
    {
        private ParsedLayerVoid()
        { }

        public static ParsedLayerVoid Create(FrameLayerM layer) =>
            new ParsedLayerVoid().SetLayers(new List<FrameLayerM> { layer }) as ParsedLayerVoid;
    }
}
