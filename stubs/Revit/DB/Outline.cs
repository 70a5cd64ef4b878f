// Stands in for Revit's Autodesk.Revit.DB.Outline: an axis-aligned box from MinimumPoint to MaximumPoint.
using System;

namespace Autodesk.Revit.DB
{
    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public Outline(Outline other) : this(other.MinimumPoint, other.MaximumPoint) { }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

        /// <summary>Empty when the minimum lies above the maximum on some axis.</summary>
        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        /// <summary>Grows the box to take in the point.</summary>
        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
            && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
            && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;

        /// <summary>The boxes overlap on every axis (a negative tolerance asks for more than touching).</summary>
        /// <summary>Scales the outline about its centre by the factor.</summary>
        public void Scale(double scale)
        {
            XYZ center = (MinimumPoint + MaximumPoint) / 2;
            MinimumPoint = center + (MinimumPoint - center) * scale;
            MaximumPoint = center + (MaximumPoint - center) * scale;
        }

        public bool Intersects(Outline outline, double tolerance) =>
            MinimumPoint.X <= outline.MaximumPoint.X + tolerance && outline.MinimumPoint.X <= MaximumPoint.X + tolerance
            && MinimumPoint.Y <= outline.MaximumPoint.Y + tolerance && outline.MinimumPoint.Y <= MaximumPoint.Y + tolerance
            && MinimumPoint.Z <= outline.MaximumPoint.Z + tolerance && outline.MinimumPoint.Z <= MaximumPoint.Z + tolerance;
    }
}
