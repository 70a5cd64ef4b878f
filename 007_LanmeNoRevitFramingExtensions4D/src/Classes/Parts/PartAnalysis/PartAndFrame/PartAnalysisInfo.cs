/*
 * Holds one wall part with its front face and outline loops, and turns them into a solid extruded
 * from that face. The outer loop is built from the constructor's profile as a side-edge model.
 * Inner loops are added afterwards with AddInnerLoop and are joined to the outer one in
 * GetOutterAndInnerModels and GetInflatedSolid.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartAnalysisInfo
    {
        private PlanarFace _partFrontFace;

        public Part Part { get; set; }

        public PartProfileModel ProfileModel { get; set; }

        public PlanarFace PartFrontFace => _partFrontFace;

        /// <summary>
        /// Set here and never reassigned, so it is never null; AddInnerLoop skips null loops.
        /// </summary>
        private List<PartProfileModel> _innerLoops = new List<PartProfileModel>();

        public PartAnalysisInfo(Part part, ProfileCurveModel partProfile, PlanarFace partFrontFace, FrameVectors fv)
        {
            Part = part;
            ProfileModel = new PartProfileModel(partProfile, PartEdgePosition.SideEdge, fv);
            _partFrontFace = partFrontFace;
        }

        public Plane GetFacePlane()
        {
            return PlaneUtils.NewPlane(PartFrontFace.FaceNormal, PartFrontFace.Origin);
        }

        public void AddInnerLoop(PartProfileModel innerLoop)
        {
            if (innerLoop != null)
            {
                _innerLoops.Add(innerLoop);
            }
        }

        /// <summary>
        /// Outer loop first, then inner loops in the order they were added; a new list, so changing
        /// it leaves the part as it is.
        /// </summary>
        public List<PartProfileModel> GetOutterAndInnerModels()
        {
            List<PartProfileModel> list = new List<PartProfileModel>();
            if (ProfileModel != null)
            {
                list.Add(ProfileModel);
            }
            if (_innerLoops != null)
            {
                list.AddRange(_innerLoops);
            }
            return list;
        }

        /// <summary>
        /// Returns the live list, so a caller's edits change this part's inner loops.
        /// </summary>
        public List<PartProfileModel> GetInnerModels()
        {
            return _innerLoops;
        }

        /// <summary>
        /// Tries three sources in turn: extrude the front face; else build a solid from the curves
        /// of all outer and inner loops; else extrude the outer profile alone, which is also the
        /// result whenever an earlier step throws.
        /// </summary>
        public Solid GetInflatedSolid(XYZ extrusionDirection, double extrusionDepth)
        {
            try
            {
                Solid solid = PartFrontFace.GetSolid(extrusionDirection, extrusionDepth);
                if (solid != null)
                {
                    return solid;
                }
                solid = SolidUtilities.GetInflatedSolid((from x in GetOutterAndInnerModels()
                                                         select x.GetAllCurves()).ToList(), extrusionDirection, extrusionDepth, true);
                if (solid != null)
                {
                    return solid;
                }
                return ProfileModel.GetInflatedSolid(extrusionDirection, extrusionDepth);
            }
            catch (Exception)
            {
                return ProfileModel.GetInflatedSolid(extrusionDirection, extrusionDepth);
            }
        }
    }
}
