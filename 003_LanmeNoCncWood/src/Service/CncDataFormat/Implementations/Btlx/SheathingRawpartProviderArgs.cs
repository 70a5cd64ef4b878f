/*
 * Carries the parsed host, the CLT layer, one raw sheathing board and the sheathing part records
 * belonging to that board together as a single argument object.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    public class SheathingRawpartProviderArgs
    {
        public IParsedHost ParsedHost { get; set; }

        public ParsedLayerCLT Layer { get; set; }

        public ParsedRawSheathingBoard RawBoard { get; set; }

        public List<BTLxXml.PartType> BelongingSheathingParts { get; set; }
    }
}
