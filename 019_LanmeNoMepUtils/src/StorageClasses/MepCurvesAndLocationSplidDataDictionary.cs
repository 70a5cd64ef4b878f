/*
 * Indexes pipes and ducts by UniqueId so that, after they are split at points, callers can
 * register each new piece under its original and later find which piece lies at a given point.
 * Both constructors create one entry for each curve that has a location curve. The lookup and add
 * methods do nothing, or return null, when the original id is unknown, and they swallow any
 * exception they meet.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.MepUtils.StorageClasses
{
    public class MepCurvesAndLocationSplidDataDictionary
    {
        /// <summary>
        /// Created on first read of the property, so reading it never yields null.
        /// </summary>
        private Dictionary<string, MepCurveAndLocationSplidData> _splitedMepCurvesInfo;
        public Dictionary<string, MepCurveAndLocationSplidData> SplitedMepCurvesInfo
        {
            get
            {
                if (_splitedMepCurvesInfo == null)
                {
                    _splitedMepCurvesInfo = new Dictionary<string, MepCurveAndLocationSplidData>();
                }

                return _splitedMepCurvesInfo;

            }
            set
            {
                _splitedMepCurvesInfo = value;
            }
        }

        /// <summary>
        /// Meps are split per point (intersection for now) in point. The Split is mapping all optional mep curves, waiting for split and create dictionary
        /// </summary>
        /// <param name="mepCurves"></param>
        public MepCurvesAndLocationSplidDataDictionary(List<MEPCurve> mepCurves)
        {
            // Curves without a location curve get no entry. Dictionary.Add throws on a UniqueId
            // that was already added, so a list holding the same curve twice fails here.
            foreach (var item in mepCurves)
            {
                var locationData = new MepCurveAndLocation(item);
                if (locationData.MepCurveLocation != null)
                {
                    var mepCurveAndLocationSplidData = new MepCurveAndLocationSplidData(locationData);
                    SplitedMepCurvesInfo.Add(item.UniqueId, mepCurveAndLocationSplidData);
                }
            }

        }

        /// <summary>
        /// Meps are split per point (intersection for now) in point. The Split is mapping all optional mep curves, waiting for split and create dictionary
        /// </summary>
        /// <param name="mepCurves"></param>
        public MepCurvesAndLocationSplidDataDictionary(List<MepCurveAndLocation> mepCurves)
        {
            foreach (var item in mepCurves)
            {
                // Unlike the other constructor, this one skips null items, items without a curve
                // or location, and repeated UniqueIds; the first occurrence keeps its entry.
                if(item != null && item.MepCurve != null && item.MepCurveLocation != null && !SplitedMepCurvesInfo.ContainsKey(item.MepCurve.UniqueId))
                {
                    MepCurveAndLocationSplidData mepCurveAndLocationSplidData = new MepCurveAndLocationSplidData(item);
                    SplitedMepCurvesInfo.Add(item.MepCurve.UniqueId, mepCurveAndLocationSplidData);
                }
            }

        }

        /// <summary>
        /// Example: a pipe with UniqueId A is split and the new piece B is added under A. A point
        /// on B's curve then returns B, a point on neither B nor the original's stored curve
        /// returns null, and an unindexed id also returns null.
        /// </summary>
        public MepCurveAndLocation GetPipeForSplitByOriginalPipeGuidAndPoint(string originalPipeGuid, XYZ point)
        {
            MepCurveAndLocation pipe = null;

            try
            {
                if (SplitedMepCurvesInfo.ContainsKey(originalPipeGuid))
                {
                    var data = SplitedMepCurvesInfo[originalPipeGuid];
                    if (data != null)
                    {
                        pipe = data.GetByPointOnLocationCurve(point);
                    }
                }
            }
            catch
            {
            }

            return pipe;

        }

        /// <summary>
        /// Does nothing when the id is blank, the curve is null or the id was never indexed. The
        /// piece's location curve is read here, at the time the piece is added.
        /// </summary>
        public void AddNewSplitPartByOriginalGuid(string originalPipeGuid, MEPCurve mepCurve)
        { 
            try
            {
                if (!string.IsNullOrWhiteSpace(originalPipeGuid) && mepCurve != null && SplitedMepCurvesInfo.ContainsKey(originalPipeGuid))
                {
                    SplitedMepCurvesInfo[originalPipeGuid].AddSplit(new MepCurveAndLocation(mepCurve));
                }
            }
            catch
            {
            }
        }
        

        /// <summary>
        /// Same as the other overload, but keeps the caller's curve for the piece.
        /// </summary>
        public void AddNewSplitPartByOriginalGuid(string originalPipeGuid, MepCurveAndLocation mepCurveAndLocation)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(originalPipeGuid) && mepCurveAndLocation != null && SplitedMepCurvesInfo.ContainsKey(originalPipeGuid))
                {
                    SplitedMepCurvesInfo[originalPipeGuid].AddSplit(mepCurveAndLocation);
                }
            }
            catch
            {
            }
        }
    }
}
