/*
 * Compares profile models with IsEqualTo; every model hashes to 1, so Equals decides each
 * comparison.
 */
using System.Collections.Generic;

namespace LanmeNo.Geometry.DataClasses
{
    public class ProfileCurveModelEqualityComparer : IEqualityComparer<ProfileCurveModel>
    {
        public bool Equals(ProfileCurveModel x, ProfileCurveModel y)
        {
            return x.IsEqualTo(y);
        }

        public int GetHashCode(ProfileCurveModel obj)
        {
            return 1;
        }
    }
}
