/*
 * Represents one nogging layout: its settings, two arrays of horizontal segments (Noggings and
 * Noggings2) and its splits. The raw NoggingInfo in NoggingSettings is never serialized and is
 * hidden from editors. Settings wraps it lazily on first read. Beam and segment queries always
 * take Noggings first and Noggings2 second, and a failing segment is skipped instead of stopping
 * the whole query.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class NoggingsManager
    {
        /// <summary>
        /// Set by NoggingsManagerUtils.RefreshNoggingsManagers for the first manager of a curtain
        /// wall and for the vertical free nogging manager.
        /// </summary>
        public bool IsNoggingsFromExternalSource;

        private NoggingSettings _settings;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public NoggingInfo NoggingSettings
        {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer consults ShouldSerialize{Property}. Returning false means NoggingSettings
        /// is never written out.
        /// </summary>
        public bool ShouldSerializeNoggingSettings()
        {
            return false;
        }

        public NoggingSettings Settings
        {
            get
            {
                // Wraps the raw NoggingSettings info with no frame, then caches the result. After
                // the first read, assigning NoggingSettings no longer affects Settings.
                if (_settings == null)
                    _settings = new NoggingSettings(NoggingSettings, (TotalFrame)null);
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }

        public List<HorizontalFrameSegment> Noggings
        {
            get;
            set;
        }

        public List<HorizontalFrameSegment> Noggings2
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty FrameSplits, so it is not null unless a caller assigns null.
        /// </summary>
        public FrameSplits Splits { get; set; } = new FrameSplits();

        public bool HasNoggings() => Noggings != null && Noggings.Count > 0;

        public bool HasNoggings2() => Noggings2 != null && Noggings2.Count > 0;

        public NoggingsManager() : base()
        {
        }

        public NoggingsManager(NoggingSettings noggingSettings)
        {
            Settings = noggingSettings;
        }

        /// <summary>
        /// The result lists Array1 beams before Array2 beams, following the order of the two calls.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            beams.AddRange(GetAllArray1Beams(doc));
            beams.AddRange(GetAllArray2Beams(doc));
            return beams;
        }

        /// <summary>
        /// Each segment has its own try, so a segment that throws drops only its own beams. A null
        /// Noggings yields an empty list.
        /// </summary>
        public List<FamilyInstance> GetAllArray1Beams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (Noggings != null)
                {
                    foreach (var nogg in Noggings)
                    {
                        try
                        {
                            beams.AddRange(nogg.GetAllBeams(doc));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Same as GetAllArray1Beams, but reads Noggings2.
        /// </summary>
        public List<FamilyInstance> GetAllArray2Beams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (Noggings2 != null)
                {
                    foreach (var nogg in Noggings2)
                    {
                        try
                        {
                            beams.AddRange(nogg.GetAllBeams(doc));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            return beams;
        }

        /// <summary>
        /// Returns the same segment objects, not copies, with Noggings before Noggings2 and no
        /// removal of duplicates.
        /// </summary>
        public List<HorizontalFrameSegment> GetAllSegments()
        {
            var result = new List<HorizontalFrameSegment>();
            if (Noggings != null)
            {
                result.AddRange(Noggings);
            }
            if (Noggings2 != null)
            {
                result.AddRange(Noggings2);
            }
            return result;
        }
    }
}
