/*
 * Groups one parsed layer with its loose parts and its raw parts, each raw part carrying its own
 * list of parts.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class LayerAndParts
{
    public IParsedLayer Layer { get; }
    public List<PartType> Parts { get; }
    public List<RawpartWithParts> RawParts { get; }

    public LayerAndParts(IParsedLayer layer, List<PartType> parts, List<RawpartWithParts> rawParts)
    {
        Layer = layer;
        Parts = parts;
        RawParts = rawParts;
    }

}
