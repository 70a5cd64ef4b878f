/*
 * Applies a frame's offsets (top, bottom, left, right) to its host's profile with openings, so the
 * openings are read against the offset outline rather than the host's own. When the offset asks for
 * the opening profile to be recalculated after the offset, the unoffset profile is read again from
 * the host (through the provider handed in) and that one is offset instead of the profile passed.
 */
using System;

using Autodesk.Revit.DB;

using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public class ApplyOffsetToProfileToGetDifferentOpenings
    {
        readonly Func<CurveArray> _unoffsetedProfileProvider;
        readonly OffsetInfo _offsetInfo;

        public ApplyOffsetToProfileToGetDifferentOpenings(Func<CurveArray> unoffsetedProfileProvider, OffsetInfo offsetInfo)
        {
            _unoffsetedProfileProvider = unoffsetedProfileProvider;
            _offsetInfo = offsetInfo;
        }

        public CurveArray CalculateOffsetedReintroduceCurvesToUnoffset(CurveArray profileWithOpenings, FramingHost host)
        {
            if (!HostObjectProfileInLayer.OffsetProfileToGetDifferentOpenings || _offsetInfo == null || host?.Fv == null)
            {
                return profileWithOpenings;
            }

            CurveArray source = profileWithOpenings;
            if (_offsetInfo.RecalculateOpeningProfileAfterOffset && _unoffsetedProfileProvider != null)
            {
                source = _unoffsetedProfileProvider() ?? profileWithOpenings;
            }

            if (source == null || source.Size == 0)
            {
                return profileWithOpenings;
            }

            ProfileCurveModel model = BaseProfileManager.GetProfileCurveModel(source, host.Fv.LeftToRight, host.Fv.BottomToTop);
            if (model == null || model.GetTotalCurveCount() == 0)
            {
                return profileWithOpenings;
            }

            ProfileCurveModelOffseter.OffsetProfileCurveModel(model, _offsetInfo, host.Fv);
            return model.ToCurveArray();
        }
    }
}
