/*
 * Collects closed loops on a planar face as pairs of a SimpleProfileModel and an AcPolygon. Each
 * AcPolygon is built on the face's X and Y vectors. The constructor only stores the face and frame
 * vectors, and Analyze fills the list. Analyze adds the face's real inner loops first, then builds
 * a profile model from the frame vectors. It then adds the virtual loops computed from that model.
 * Because the list is never cleared, each Analyze call appends another full set.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.Analyzers
{
    public class FaceClosedLoopsAnalyzer
    {
        protected PlanarFace _face;
        /// <summary>
        /// Returns the live list, not a copy. It stays empty until Analyze runs.
        /// </summary>
        public List<Tuple<SimpleProfileModel, AcPolygon>> ClosedLoopsOfFace
        {
            get { return _closedLoopsOfFace; }
        }

        protected ProfileCurveModel faceProfileModel;
        protected List<Tuple<SimpleProfileModel, AcPolygon>> _closedLoopsOfFace = new List<Tuple<SimpleProfileModel, AcPolygon>>();
        protected FrameVectorBase _frameVectors;

        public PlanarFace Face { get { return _face; } set { _face = value; } }
        public FrameVectorBase Vectors { get { return _frameVectors; } set { _frameVectors = value; } }
        /// <summary>
        /// Filled by Analyze, so it is null until Analyze has run with a non-null face.
        /// </summary>
        public ProfileCurveModel FaceProfileModel { get { return faceProfileModel; } set { faceProfileModel = value; } }

        public FaceClosedLoopsAnalyzer(PlanarFace face, FrameVectorBase frameVectors)
        {
            try
            {
                _face = face;
                _frameVectors = frameVectors;
            }
            catch (Exception)
            {
            }
        }

        public virtual void Analyze()
        {
            try
            {
                // With a null face nothing is added and FaceProfileModel stays unset.
                if (_face != null)
                {
                    List<List<Curve>> innerLoops = BaseProfileManager.CalculateInnerLoopsFromFace(_face);
                    foreach (List<Curve> curves in innerLoops)
                    {
                        _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(new SimpleProfileModel(curves, null), new AcPolygon(curves, _face.XVector, _face.YVector)));
                    }//end foreach

                    //درها برای تشخیص شماتیک باز یا بسته باید حلقه فرضی بسته شوند
                    faceProfileModel = ProfileCurveUtils.GetFaceProfileModel(_face, _frameVectors.LeftToRight, _frameVectors.BottomToTop, true);
                    // Both calls pass the frame's BottomToTop vector. The loops found here go
                    // after the inner loops, so any index into ClosedLoopsOfFace depends on this
                    // order.
                    List<List<Curve>> virtualLoops = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(faceProfileModel, _frameVectors.BottomToTop, true);
                    foreach (List<Curve> curves in virtualLoops)
                    {
                        _closedLoopsOfFace.Add(new Tuple<SimpleProfileModel, AcPolygon>(new SimpleProfileModel(curves, null), new AcPolygon(curves, _face.XVector, _face.YVector)));
                    }
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows the exception with its stack intact, so callers see the
                // original failure.
                throw;
            }
        }
    }
}
