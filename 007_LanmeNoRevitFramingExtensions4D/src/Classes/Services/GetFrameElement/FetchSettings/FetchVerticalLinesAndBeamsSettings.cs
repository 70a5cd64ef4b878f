/*
 * Describes which vertical members of a frame a fetch should return, as public boolean switches
 * plus nested opening and custom-block settings, and offers static presets that build on one
 * another. A new instance takes studs, frame ends, additional studs, additional support studs, top
 * and bottom ridges and T-joins, but not support studs, vertical noggings or copied and external
 * elements. GetNoneSettings clears every switch and swaps in the opening "none" preset, and
 * GetOnlyStudsAndAdditionalStudsSettings starts from it. Filter is kept out of XML output, so an
 * instance built by the serializer keeps the accept-all predicate from the field initializer.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool Studs = true;

		public bool TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false; 

        public bool FrameEnds = true;

        public bool TakeFrameEndsEvenIfNoBeamsPresent = false; 

        public bool AdditionalStuds = true;

        public bool AdditionalSupportStuds = true;

        public bool TopRidges = true;

        public bool BottomRidges = true;

        public bool Tjoin = true;

        public bool SupportStuds = false;

        public bool VerticalNoggings = false;

        public bool CopiedAndExternalElementsInFrame = false;

        public FetchOpeningVerticalLinesAndBeamsSettings OpeningSettings = new FetchOpeningVerticalLinesAndBeamsSettings();

        public FetchCustomElementsAxisSettings CustomBlockSettings = new FetchCustomElementsAxisSettings();

        /// <summary>
        /// returns Only Vertical Studs and Nogginsgs and Additionals
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetOnlyStudsAndAdditionalStudsSettings()
        {
            // Starting from the none preset leaves every other switch false, including all opening
            // switches, so only the three flags set below end up on.
            var ret = GetNoneSettings();

            ret.Studs = true;
            ret.AdditionalStuds = true;
            ret.VerticalNoggings = true;

            return ret;
        }

        /// <summary>
        /// Accepts every object by default; XmlIgnore is needed because XmlSerializer cannot
        /// serialize a delegate.
        /// </summary>
        [XmlIgnore] public Predicate<object> Filter = o => true;

        internal static FetchVerticalLinesAndBeamsSettings GetDefaultSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings();
        }

        internal static FetchVerticalLinesAndBeamsSettings GetSettingsForSplitPlates()
        {
            // Starting from defaults keeps every non-opening switch at its initial value; only the
            // opening part is changed below.
            var ret = GetDefaultSettings();

            // Takes the all-on opening preset and then turns off the bottom and top trimmers.
            ret.OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings(false);
            ret.OpeningSettings.BottomTrimmer = false;
            ret.OpeningSettings.TopTrimmer = false;

            // The manager filter accepts every stud manager, while the element filter accepts only
            // elements whose volume DoubleUtilities.IsMoreThenZero reports as above zero.
            ret.OpeningSettings.TrimmersFilter = new FetchTrimersFilter
            {
                SingleStudManagerFilter = manager => true,
                SingleElementFilter = element => DoubleUtilities.IsMoreThenZero(VolumeUtils.GetElementVolume(element))
            };


            return ret;
        }


        internal static FetchVerticalLinesAndBeamsSettings GetAllVerticalSettings(bool openigsDoNotTakeBuildInPlace = true)
        {
            // The nested initializer sets DontTakeBuildInPlace on the OpeningSettings instance
            // made by the field initializer rather than replacing it;
            // CopiedAndExternalElementsInFrame stays false.
            return new FetchVerticalLinesAndBeamsSettings { SupportStuds = true, VerticalNoggings = true, OpeningSettings = { DontTakeBuildInPlace = openigsDoNotTakeBuildInPlace } };
        }

        internal static FetchVerticalLinesAndBeamsSettings GetNoneSettings()
        {
            // CopiedAndExternalElementsInFrame, Filter and CustomBlockSettings are not listed, so
            // they keep their field defaults: false, accept-all and a fresh instance.
            return new FetchVerticalLinesAndBeamsSettings()
            {
                Studs = false,
                TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false,
                FrameEnds = false,
                TakeFrameEndsEvenIfNoBeamsPresent = false,
                AdditionalStuds = false,
                AdditionalSupportStuds = false,
                TopRidges = false,
                BottomRidges = false,
                Tjoin = false,
                SupportStuds = false,
                VerticalNoggings = false,
                OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetNoneSettings(),
            };
        }
    }
}
