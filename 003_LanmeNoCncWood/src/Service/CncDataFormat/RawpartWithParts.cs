/*
 * Pairs one raw part with the parts assigned to it, both held as public mutable fields.
 */
using BTLxXml;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat;

public class RawpartWithParts
{
    public RawPartType Rawpart;
    public List<PartType> Parts;

    public RawpartWithParts(RawPartType rawpart, List<PartType> parts)
    {
        Rawpart = rawpart;
        Parts = parts;
    }
}
