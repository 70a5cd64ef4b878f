/*
 * Carries the parsed host frame and one element to a beam parser provider; both are fixed at
 * construction, and the shown providers key or build their parsers from ParsedHost.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
    using Autodesk.Revit.DB;
    using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

    public class BeamParserProviderArgs
    {
        public IParsedHost ParsedHost { get; private set; }
        public Element E { get; private set; }

        public BeamParserProviderArgs(IParsedHost parsedHost, Element e)
        {
            this.ParsedHost = parsedHost;
            this.E = e;
        }
    }
}
