/*
 * Groups a parsed host, layer and sheat into one mutable argument object passed as a unit.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx {
    public class SheatingAsPartProviderArgs {
        public IParsedHost Frame { get; set; }

        public IParsedLayer Layer { get; set; }

        public IParsedSheat Sheat { get; set; }

        /// <summary>
        /// Assigns the arguments unchecked, so null values are stored as given.
        /// </summary>
        public SheatingAsPartProviderArgs(IParsedHost frame, IParsedLayer layer, IParsedSheat sheat) {
            Frame = frame;
            Layer = layer;
            Sheat = sheat;
        }
    }
}
