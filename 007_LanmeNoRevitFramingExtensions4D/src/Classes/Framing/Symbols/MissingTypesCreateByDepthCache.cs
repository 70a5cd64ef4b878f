/*
 * Keeps, for each family name, a list of unique dimension sets (width, height, Bf, Tf) so that a
 * combination already recorded can be recognised later. AddToCache asks IsInCache first and stores
 * only sets not yet present, either appending to the family's list or starting a new one. Matching
 * compares all four values through IsDoublesEqual rather than exact equality.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    public class MissingTypesCreateByDepthCache
    {
        
        #region Nested Types

        public class MissingData
        {
            public double Width { get; set; }
            public double Height { get; set; }
            public double Bf { get; set; }
            public double Tf { get; set; }

            public MissingData(double width, double height, double bf, double tf)
            {
                Width = width;
                Height = height;
                Bf = bf;
                Tf = tf;
            }

            /// <summary>
            /// Two sets match only when all four values pass IsDoublesEqual; the checks
            /// short-circuit in order, so a width mismatch skips the remaining comparisons.
            /// </summary>
            public bool IsEqual(double width, double height, double bf, double tf)
            {
                return Width.IsDoublesEqual(width) &&
                       Height.IsDoublesEqual(height) &&
                       Bf.IsDoublesEqual(bf) &&
                       Tf.IsDoublesEqual(tf);
            }

            public bool IsEqual(MissingData data)
            {
                return IsEqual(data.Width, data.Height, data.Bf, data.Tf);
            }
        }

        #endregion

        #region Constructors

        public MissingTypesCreateByDepthCache()
        {
            _cache = new Dictionary<string, List<MissingData>>();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Adding the same family name and dimensions twice leaves one entry. A family name not yet
        /// seen gets a new one-item list.
        /// </summary>
        public void AddToCache(string familyName, MissingData data)
        {
            if (IsInCache(familyName, data) is false)
            {
                if (_cache.ContainsKey(familyName))
                {
                    _cache[familyName].Add(data);
                }
                else
                {
                    _cache.Add(familyName, new List<MissingData>()
                    {
                        data
                    });
                }
            }
        }

        public bool IsInCache(string familyName, MissingData data)
        {
            // ContainsKey is tested before indexing, so an unknown family name returns false
            // instead of throwing KeyNotFoundException. The match is a linear scan of that
            // family's list.
            return _cache.ContainsKey(familyName) && _cache[familyName].Any(d => d.IsEqual(data));
        }

        #endregion

        #region Fields
        
        /// <summary>
        /// Holds no duplicate dimension sets per family as long as it is filled only through
        /// AddToCache.
        /// </summary>
        private readonly Dictionary<string, List<MissingData>> _cache;
        
        #endregion

    }
}
