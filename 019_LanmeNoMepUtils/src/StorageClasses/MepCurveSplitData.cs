/*
 * Holds one original pipe or duct with the list of pieces it was split into, without location data
 * or duplicate checks.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.MepUtils.StorageClasses
{
    public class MepCurveSplitData
    {

        public MEPCurve OriginalCurve { get; set; }

        private List<MEPCurve> _splitParts;
        /// <summary>
        /// Created on first read, so reading SplitParts never yields null.
        /// </summary>
        public List<MEPCurve> SplitParts
        {
            get
            {
                if (_splitParts == null)
                {
                    _splitParts = new List<MEPCurve>();
                }

                return _splitParts;
            }

            set
            {
                _splitParts = value;
            }
        }

        public MepCurveSplitData()
        {

        }
    }



}
