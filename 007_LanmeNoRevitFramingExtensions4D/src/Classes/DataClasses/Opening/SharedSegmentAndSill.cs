/*
 * A sill under one or more openings (the one of a single opening, or a shared sill of a joined
 * opening) with what placing it needs, and the offsets from the opening's bottom at which
 * trimmers meet it: above it, or below it where they pass through it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSegmentAndSill
    {
        public SharedSegmentAndSill()
        {
        }

        /// <summary>The sill of a single opening, framed by the opening's settings.</summary>
        public SharedSegmentAndSill(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            Uid = fOpening.OpeningInfo?.OpeningUID;
            Doc = doc;
            Fv = frame.CommonWallFrameInfo.FrameV;
            CurrentLayerWidth = frame.GetCurrentLayerWidth();
            FamilySymbolAndDimensionProvider = frame.GetIFamilySymbolAndDimensionDataProvider();
            Sill = fOpening.OpeningSill;
            SharedSegment = new SharedOpeningSegmentWithInBetweens(new SharedSegmentDatabase.SharedOpeningSegment
            {
                Segment = fOpening.OpeningSill?.BottomSegment,
                SharedBetween = { fOpening.OpeningInfo?.OpeningUID }
            }, new List<InBetweenVerticalOpeningJoin>());

            SetSillSettings(fOpening.OpeningSettings);
        }

        public string Uid { get; set; } = System.Guid.NewGuid().ToString();

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        /// <summary>The configurations of the joins between openings the sill's segment rests on.</summary>
        public List<JoinedOpeningConfig> InBetweens => SharedSegment?.InBetweens?.Where(x => x != null).Select(x => x.Config).ToList() ?? new List<JoinedOpeningConfig>();

        public OpeningSill Sill { get; set; }

        public OpeningSillSettings SillSettings { get; set; }

        [XmlIgnore]
        public Document Doc { get; set; }

        [XmlIgnore]
        public FrameVectorBase Fv { get; set; }

        public double CurrentLayerWidth { get; set; }

        [XmlIgnore]
        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider { get; set; }

        public void SetSillSettings(DefaultOpeningFrameInfoBase settings)
        {
            if (settings == null)
            {
                return;
            }

            SillSettings = new OpeningSillSettings
            {
                SillType = settings.SillType,
                CustomConnection = settings.CustomSillType,
                IsSkylightLike = settings.SillIsSkylightLike,
                RotateBySlope = settings.SillRotateBySlope,
                SillLayeredTypes = settings.SillLayeredTypes
            };

            if (Sill != null)
            {
                Sill.SillType = settings.SillType;
                Sill.IsSkylightLike = settings.SillIsSkylightLike;
                Sill.RotateBySlope = settings.SillRotateBySlope;
            }
        }

        public void SetSillSettings(OpeningSillSettings settings)
        {
            SillSettings = settings;
            if (Sill != null && settings != null)
            {
                Sill.SillType = settings.SillType;
                Sill.IsSkylightLike = settings.IsSkylightLike;
                Sill.RotateBySlope = settings.RotateBySlope;
            }
        }

        public bool IsCustom()
        {
            return (Sill?.SillType ?? SillSettings?.SillType) == OpeningSillType.CustomSillType;
        }

        /// <summary>
        /// Depth of the sill's members below the sill line; without a document (or members) the
        /// sill has no depth yet.
        /// </summary>
        public double GetSillHeight(FrameVectorBase fv = null)
        {
            fv ??= Fv;
            Line line = Sill?.BottomSegment?.ProfileCurve?.GetLine();
            if (line == null || Doc == null || fv == null)
            {
                return 0;
            }

            return SharedSegmentAndHeaderSimple.StackHeight(Sill.GetAllBeams(Doc), line, fv.BottomToTop.Negate());
        }

        /// <summary>
        /// Where a trimmer over the sill ends, measured down from the opening's bottom: at the
        /// bottom offset, on the sill's first member.
        /// </summary>
        public double GetBottomOffsetForTrimmerWithoutOpeningOffset(double bottomOffset, out double flange, out int traverserNumIndex)
        {
            flange = 0;
            traverserNumIndex = 0;
            return bottomOffset;
        }

        /// <summary>
        /// Where a trimmer below the sill (or one passing through it) ends, measured down from the
        /// opening's bottom: past the bottom offset and the sill's members.
        /// </summary>
        public double GetTopOffsetForBottomTrimmer(double bottomOffset, out double flange, out int traverserNumIndex)
        {
            flange = 0;
            int count = Doc == null ? 0 : Sill?.GetAllBeams(Doc)?.Count ?? 0;
            traverserNumIndex = count > 0 ? count - 1 : 0;
            return bottomOffset + GetSillHeight();
        }

        public double GetTopOffsetForBottomTrimmer(double bottomOffset, out double flange)
        {
            return GetTopOffsetForBottomTrimmer(bottomOffset, out flange, out int _);
        }

        /// <summary>How a sill is framed: its type, custom connection, layered types and slope.</summary>
        public class OpeningSillSettings
        {
            public OpeningSillType SillType { get; set; }

            public CustomConnectionBase CustomConnection { get; set; }

            public bool IsSkylightLike { get; set; }

            public bool RotateBySlope { get; set; }

            public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes { get; set; }
        }
    }
}
