/*
 * Collects per-layer opening width settings keyed by opening id, and exposes them as a flat list
 * of entries for persistence.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify {

    public class OpeningsInfoForPersistence {
        /// <summary>
        /// The getter builds a new list from the dictionary on every read. The setter clears all
        /// entries before loading, and a null value leaves it empty. An opening id that repeats in
        /// the value makes Dictionary.Add throw.
        /// </summary>
        public List<OpeningInfoForPersistence> SerializableOpenings {
            get {
                return _openings.Select(x => new OpeningInfoForPersistence() {
                    OpeningUid = x.Key,
                    Layers = x.Value
                }).ToList();
            }
            set {
                _openings.Clear();

                if (value != null) {
                    foreach (OpeningInfoForPersistence info in value) {
                        _openings.Add(info.OpeningUid, info.Layers);
                    }
                }
            }
        }

        private Dictionary<string, HashSet<LayerOpeningSettings>> _openings = new Dictionary<string, HashSet<LayerOpeningSettings>>();

        /// <summary>
        /// Blank ids and null settings are ignored. Settings for the same id accumulate in one set,
        /// so duplicates are dropped only as far as LayerOpeningSettings equality defines them.
        /// </summary>
        public void Add(string openingUId, int layerIndex, OpeningWidthSettings settings) {
            if (string.IsNullOrWhiteSpace(openingUId) || settings is null) {
                return;
            }

            LayerOpeningSettings layerOpeningSetting = new LayerOpeningSettings() { LayerIndex = layerIndex, Settings = settings };

            if (_openings.TryGetValue(openingUId, out HashSet<LayerOpeningSettings> found)) {
                found.Add(layerOpeningSetting);
            } else {
                _openings.Add(openingUId, new HashSet<LayerOpeningSettings>() { layerOpeningSetting });
            }
        }
    }

    public class OpeningInfoForPersistence {
        public string OpeningUid { get; set; }
        public HashSet<LayerOpeningSettings> Layers { get; set; }
    }
}
