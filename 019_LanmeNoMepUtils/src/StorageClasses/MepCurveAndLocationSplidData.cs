/*
 * Keeps one original pipe or duct together with the pieces it was split into, and finds which of
 * them covers a given point. Pieces are added without duplicates, compared by element id, and the
 * point lookup checks the pieces before the original.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.MepUtils.StorageClasses
{
    public class MepCurveAndLocationSplidData
    {
        public MepCurveAndLocation OriginalMepCurve { get; set; }
        /// <summary>
        /// Created on first read of SplitParts, so reading the property never yields null, even
        /// after it is set to null.
        /// </summary>
        private List<MepCurveAndLocation> _splitParts;
        public List<MepCurveAndLocation> SplitParts
        {
            get
            {
                if(_splitParts == null)
                {
                    _splitParts = new List<MepCurveAndLocation>();
                }

                return _splitParts;
            }

            set
            {
                _splitParts = value;
            }
        }

        public MepCurveAndLocationSplidData(MepCurveAndLocation mepCurve)
        {
            OriginalMepCurve = mepCurve;
        }

        public MepCurveAndLocationSplidData(MEPCurve mepCurve)
        {
            OriginalMepCurve = new MepCurveAndLocation(mepCurve);
        }

        public void AddSplit(MEPCurve splitPart)
        {
            // A piece already listed under the same element id is ignored.
            if(!SplitParts.Any(x => x.MepCurve.Id == splitPart.Id))
            {
                SplitParts.Add(new MepCurveAndLocation(splitPart));
            }
        }

        public void AddSplit(MepCurveAndLocation splitPart)
        {
            if (!SplitParts.Any(x => x.MepCurve.Id == splitPart.MepCurve.Id))
            {
                SplitParts.Add(splitPart);
            }
        }

        /// <summary>
        /// Pieces are checked in the order they were added, with tolerance 0.001, and the original
        /// is checked only when no piece matches; returns null when nothing does. Checking pieces
        /// first lets a point on a piece resolve to that piece even when it also lies on the
        /// original's stored curve.
        /// </summary>
        public MepCurveAndLocation GetByPointOnLocationCurve(XYZ point)
        {
            foreach (var item in SplitParts)
            {
                if(CurveUtils.IsOnCurve(item.MepCurveLocation, point, 0.001))
                {
                    return item;
                }    
            }

            if(CurveUtils.IsOnCurve(OriginalMepCurve.MepCurveLocation, point, 0.001))
            {
                return OriginalMepCurve;
            }

            return null;
        }
    }
}
