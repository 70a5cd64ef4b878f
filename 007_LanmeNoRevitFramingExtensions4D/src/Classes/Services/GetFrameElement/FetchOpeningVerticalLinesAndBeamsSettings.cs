/*
 * Holds the switches that pick which vertical members around an opening are fetched, plus the
 * side, GetOnlyMostInsideKingStud and build-in-place choices and two delegate filters for trimmer
 * managers and elements. The static factories return presets built over the field defaults, and
 * GetKingsAndTrimmers starts from the all-off preset and turns two flags back on.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    public class FetchOpeningVerticalLinesAndBeamsSettings
    {
        public bool None = false;
        public bool King = true;
        public bool Trimmer = true;
        public bool TopTrimmer = true;
        public bool BottomTrimmer = true;
        public bool TopCripple = true;
        public bool BottomCripple = true;
        public bool HeaderFrameStud = true;
        public bool SillFrameStud = true;
        private FrameSide _side = FrameSide.LeftAndRight;
        public FrameSide Side { get => _side; set => _side = value; }
        public bool GetOnlyMostInsideKingStud = false;
        public bool DontTakeBuildInPlace = true;
        /// <summary>
        /// XmlSerializer cannot serialize delegates, so the filter is left out and a deserialized
        /// instance gets a fresh accept-all filter from this initializer.
        /// </summary>
        [XmlIgnore]
        public FetchTrimersFilter TrimmersFilter = new FetchTrimersFilter();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and the field initializers give
        /// every flag its default here.
        /// </summary>
        public FetchOpeningVerticalLinesAndBeamsSettings()
        {}

        public static FetchOpeningVerticalLinesAndBeamsSettings GetOnlyMostInsideKingsSettings()
        {
            // None, Side and DontTakeBuildInPlace are not set, so they keep their defaults of
            // false, LeftAndRight and true.
            return new FetchOpeningVerticalLinesAndBeamsSettings {GetOnlyMostInsideKingStud = true, King = true, Trimmer = false, TopTrimmer = false, BottomTrimmer = false, TopCripple = false, BottomCripple = false, HeaderFrameStud = false, SillFrameStud = false};
        }

        public static FetchOpeningVerticalLinesAndBeamsSettings GetAllSettings(bool doNotTakeBuildInPlace)
        {
            return new FetchOpeningVerticalLinesAndBeamsSettings() {None = false, GetOnlyMostInsideKingStud = false, King = true, Trimmer = true, TopTrimmer = true, BottomTrimmer = true, TopCripple = true, BottomCripple = true, HeaderFrameStud = true, SillFrameStud = true, DontTakeBuildInPlace = doNotTakeBuildInPlace};
        }

        public static FetchOpeningVerticalLinesAndBeamsSettings GetNoneSettings()
        {
            // DontTakeBuildInPlace keeps its default of true here, and Side stays LeftAndRight.
            return new FetchOpeningVerticalLinesAndBeamsSettings() {None = true, GetOnlyMostInsideKingStud = false, King = false, Trimmer = false, TopTrimmer = false, BottomTrimmer = false, TopCripple = false, BottomCripple = false, HeaderFrameStud = false, SillFrameStud = false};
        }

        public static FetchOpeningVerticalLinesAndBeamsSettings GetKingsAndTrimmers()
        {
            // Starting from the none preset leaves every other member flag off.
            var result = GetNoneSettings();
            result.None = false;
            result.King = true;
            result.Trimmer = true;
            return result;
        }
    }

    public class FetchTrimersFilter
    {
        /// <summary>
        /// Both filters default to delegates that accept every item, so a filter that is never set
        /// excludes nothing.
        /// </summary>
        public Predicate<LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManager> SingleStudManagerFilter = delegate { return true; };
        public Func<Autodesk.Revit.DB.Element, bool> SingleElementFilter = delegate { return true; };
    }
}
