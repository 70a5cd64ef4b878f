/*
 * The closed face (the side the member's facing orientation points to) and the open face (the
 * opposite side) of a framing member, and the lines along its width faces. The member's location
 * line runs through the middle of its width (B), so each face lies half the width from it; the
 * sides across the facing (along the hand orientation) lie half the height (H) from it.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamOpenClosedFaceUtils
    {
        /// <summary>Distances from the location line to the closed (facing) face and to the open (cut) face.</summary>
        public static void GetFaseSideOffset(this Element beam, out double faceOffset, out double cutOffset)
        {
            var halfWidth = FramingBeamUtils.GetB(beam) / 2;
            faceOffset = halfWidth;
            cutOffset = halfWidth;
        }

        /// <summary>The location line moved onto the closed face (along the facing) and onto the open face (against it).</summary>
        public static void GetFacingAndCutOffsetLines(FamilySymbol fs, XYZ facingOrientation, Line line, out Line facingLine, out Line cutOffsetLine)
        {
            GetFaseSideOffset(fs, out double faceOffset, out double cutOffset);
            facingLine = line.MoveLine(facingOrientation * faceOffset);
            cutOffsetLine = line.MoveLine(facingOrientation.Negate() * cutOffset);
        }

        /// <summary>The location line moved onto the two sides across the facing, along the hand orientation.</summary>
        public static List<Line> GetHandOrientationLines(FamilyInstance beam, Line line)
        {
            var halfHeight = FramingBeamUtils.GetH(beam) / 2;
            return new List<Line>
            {
                line.MoveLine(beam.HandOrientation * halfHeight),
                line.MoveLine(beam.HandOrientation.Negate() * halfHeight)
            };
        }

        /// <summary>The outward normal of the closed face.</summary>
        public static XYZ GetBeamClosedFaceNormal(FamilyInstance beam)
        {
            return beam.FacingOrientation;
        }

        /// <summary>The outward normal of the face an item at the location is inserted on: the closed face or the open face.</summary>
        public static XYZ GetBeamNeededFaceNormal(FamilyInstance beam, InsertLocation insertLocation)
        {
            var closedFaceNormal = GetBeamClosedFaceNormal(beam);
            return insertLocation == InsertLocation.OpenFace ? closedFaceNormal.Negate() : closedFaceNormal;
        }
    }
}
