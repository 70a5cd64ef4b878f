/*
 * Temporarily switches an opening's sill and header types to fixed values around a framing update
 * and then restores them. The original types are captured at construction, and PreUpdate sets the
 * fixed ones only for the parts whose frames exist. PostUpdate writes back the captured or
 * since-assigned values under the same conditions, so calls must run construct, PreUpdate, update,
 * PostUpdate.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class SlopedSillHeaderManager
    {
        private readonly bool _sillFrameExists;
        private readonly FrameOpening _frameOpening;

        private OpeningHeaderType _openingHeaderType;
        private OpeningSillType _openingSillType;

        private readonly bool _headerFrameExists;

        public SlopedSillHeaderManager(bool sillFrameExists, bool headerFrameExists, FrameOpening fOpening)
        {
            _sillFrameExists = sillFrameExists;
            _headerFrameExists = headerFrameExists;
            _frameOpening = fOpening;
            _openingHeaderType = _frameOpening.OpeningHeader.HeaderType;
            _openingSillType = _frameOpening.OpeningSill.SillType;
        }
        /// <summary>
        /// Setting HeaderType or SillType changes what PostUpdate restores, not the opening's
        /// current type.
        /// </summary>
        public OpeningHeaderType HeaderType
        {
            get => _openingHeaderType;
            set => _openingHeaderType = value;
        }
        public OpeningSillType SillType
        {
            get => _openingSillType;
            set => _openingSillType = value;
        }

        public void PreUpdate()
        {
            if (IsSillChagesAllowed())
                _frameOpening.OpeningSill.SillType = OpeningSillType.S0Y0X;
            if (IsHeaderChagesAllowed())
                _frameOpening.OpeningHeader.HeaderType = OpeningHeaderType.L0Y0X0Y1Z;
        }

        public void PostUpdate()
        {
            if (IsSillChagesAllowed())
                _frameOpening.OpeningSill.SillType = _openingSillType;
            if (IsHeaderChagesAllowed())
                _frameOpening.OpeningHeader.HeaderType = _openingHeaderType;
        }

        /// <summary>
        /// Permission comes only from the constructor flags, so PreUpdate and PostUpdate always act
        /// on the same parts.
        /// </summary>
        public bool IsSillChagesAllowed()
        {
            return _sillFrameExists;
        }

        public bool IsHeaderChagesAllowed()
        {
            return _headerFrameExists;
        }
    }
}
