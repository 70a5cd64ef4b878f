using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using Autodesk.Revit.DB.Analysis;
using UiDoc = Autodesk.Revit.UI.UIDocument;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// Utils class to enable RnD work visualization without creation 
    /// of new views or drafting geometry
    /// </summary>
    public static class DrawUtils
    {
        public static Document Doc;

        /// <summary>
        /// Simple document loader since only one document has to be loaded at once.
        /// The delayed loading allows to draw only if DrawUtils is required for debugging
        /// </summary>
        /// <param name="doc"></param>
        public static void LoadDocument(Document doc)
        {
            Doc = doc;
        }

        public static ModelCurve DrawArc(Document oDocument, Arc arc)
        {
            ModelCurve modelArc = null;

            try
            {
                Autodesk.Revit.Creation.Document creationDocument = oDocument.Create;
                Autodesk.Revit.Creation.Application creationApplication = oDocument.Application.Create;

                Plane geomPlane = PlaneUtils.NewPlane(arc.Normal, arc.Center);
                if (geomPlane != null)
                {
                    SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(oDocument, geomPlane);
                    if (sketchPlane != null)
                    {
                        modelArc = creationDocument.NewModelCurve(arc, sketchPlane);
                    }
                }
            }
            catch { }
            return modelArc;
        }

        /// <summary>
        /// Draws a Hermite spline in the document using the provided parameters.
        /// </summary>
        /// <param name="oDocument">The document in which the Hermite spline will be drawn.</param>
        /// <param name="hermiteSpline">The Hermite spline to be drawn.</param>
        /// <returns>The ModelCurve representing the drawn Hermite spline in the document.</returns>
        public static ModelCurve DrawHermiteSpline(Document oDocument, HermiteSpline hermiteSpline)
        {
            ModelCurve modelArc = null;

            try
            {
                Autodesk.Revit.Creation.Document creationDocument = oDocument.Create;
                Autodesk.Revit.Creation.Application creationApplication = oDocument.Application.Create;
                XYZ d1 = (hermiteSpline.Evaluate(0.5, true) - hermiteSpline.Evaluate(0, true)).Normalize();
                XYZ d2 = (hermiteSpline.Evaluate(1, true) - hermiteSpline.Evaluate(0.5, true)).Normalize();
                if (d2 != null)
                {
                    XYZ normal = d1.CrossProduct(d2).Normalize();
                    if (normal != null)
                    {
                        if (PointUtils.IsTwoPointsEqualByDoubleComparison(normal, XYZ.Zero, 0.0001))
                        {
                            d1 = (hermiteSpline.Evaluate(1, true) - hermiteSpline.Evaluate(0, true)).Normalize();
                            if (Math.Abs(d1.Z) < 0.9)
                                d2 = new XYZ(0, 0, 1);
                            else
                                d2 = new XYZ(1, 0, 0);
                            normal = d1.CrossProduct(d2).Normalize();
                        }
                        Plane geomPlane = PlaneUtils.NewPlane(normal, hermiteSpline.Evaluate(0.5, true));
                        if (geomPlane != null)
                        {
                            SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(oDocument, geomPlane);
                            if (sketchPlane != null)
                            {
                                modelArc = creationDocument.NewModelCurve(hermiteSpline, sketchPlane);
                            }
                        }
                    }
                }
            }
            catch { }
            return modelArc;
        }

        /// <summary>
        /// Draws an ellipse in the specified document using the provided Ellipse object.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the ellipse.</param>
        /// <param name="ellipse">The Ellipse object representing the ellipse to be drawn.</param>
        /// <returns>A ModelCurve object representing the drawn ellipse, or null if the ellipse could not be drawn.</returns>
        public static ModelCurve DrawEllipse(Document oDocument, Ellipse ellipse)
        {
            ModelCurve modelArc = null;

            try
            {
                Autodesk.Revit.Creation.Document creationDocument = oDocument.Create;
                Autodesk.Revit.Creation.Application creationApplication = oDocument.Application.Create;

                Plane geomPlane = PlaneUtils.NewPlane(ellipse.Normal, ellipse.Center);
                if (geomPlane != null)
                {
                    SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(oDocument, geomPlane);
                    if (sketchPlane != null)
                    {
                        modelArc = creationDocument.NewModelCurve(ellipse, sketchPlane);
                    }
                }
            }
            catch { }
            return modelArc;
        }

        /// <summary>
        /// Draws the bounding box of an element in the document.
        /// </summary>
        /// <param name="doc">The document in which the bounding box should be drawn.</param>
        /// <param name="bb">The bounding box of the element.</param>
        public static void DrawBoundingBox(Document doc, BoundingBoxXYZ bb)
        {
            try
            {
                Plane pb1 = PlaneUtils.NewPlane(bb.Transform.BasisX, bb.Min);
                Plane pb2 = PlaneUtils.NewPlane(bb.Transform.BasisY, bb.Min);
                Plane pb3 = PlaneUtils.NewPlane(bb.Transform.BasisZ, bb.Min);

                Plane pt1 = PlaneUtils.NewPlane(bb.Transform.BasisX.Negate(), bb.Max);
                Plane pt2 = PlaneUtils.NewPlane(bb.Transform.BasisY.Negate(), bb.Max);
                Plane pt3 = PlaneUtils.NewPlane(bb.Transform.BasisZ.Negate(), bb.Max);

                // projections to bottom planes
                XYZ b1 = ProjectionUtils.PointProjectionOnPlane(pt1, bb.Min);
                XYZ b2 = ProjectionUtils.PointProjectionOnPlane(pt2, bb.Min);
                XYZ b3 = ProjectionUtils.PointProjectionOnPlane(pt3, bb.Min);
                DrawLine(doc, bb.Min, b1);
                DrawLine(doc, bb.Min, b2);
                DrawLine(doc, bb.Min, b3);

                //projections to top planes
                XYZ t1 = ProjectionUtils.PointProjectionOnPlane(pb1, bb.Max);
                XYZ t2 = ProjectionUtils.PointProjectionOnPlane(pb2, bb.Max);
                XYZ t3 = ProjectionUtils.PointProjectionOnPlane(pb3, bb.Max);
                DrawLine(doc, bb.Max, t1);
                DrawLine(doc, bb.Max, t2);
                DrawLine(doc, bb.Max, t3);

                // project bottom lines to intersect top planes
                XYZ pb2p = ProjectionUtils.PointProjectionOnPlane(pt2, b1);
                XYZ pb1p = ProjectionUtils.PointProjectionOnPlane(pt1, b2);
                XYZ pb3p = ProjectionUtils.PointProjectionOnPlane(pt3, b2);
                DrawLine(doc, pb2p, b1);
                DrawLine(doc, pb1p, b2);
                DrawLine(doc, b2, pb3p);

                // project top lines to intersect bottom planes
                XYZ pt1p = ProjectionUtils.PointProjectionOnPlane(pb1, t2);
                XYZ pt2p = ProjectionUtils.PointProjectionOnPlane(pb2, t1);
                XYZ pt3p = ProjectionUtils.PointProjectionOnPlane(pt3, b1);

                DrawLine(doc, pt2p, t1);
                DrawLine(doc, pt1p, t2);
                DrawLine(doc, b1, pt3p);
            }
            catch { }
        }

        /// <summary>
        /// Marks a point with lines in the document.
        /// </summary>
        /// <param name="oDocument">The document in which the point is marked.</param>
        /// <param name="point">The point to be marked.</param>
        public static void MarkPointWithLines(Document oDocument, XYZ point)
        {
            double lineLength = 0.5;
            DrawLine(oDocument, point, point + (XYZ.BasisX * lineLength));
            DrawLine(oDocument, point, point + (-XYZ.BasisX * lineLength));
            DrawLine(oDocument, point, point + (XYZ.BasisY * lineLength));
            DrawLine(oDocument, point, point + (-XYZ.BasisY * lineLength));
            DrawLine(oDocument, point, point + (XYZ.BasisZ * lineLength));
            DrawLine(oDocument, point, point + (-XYZ.BasisZ * lineLength));
        }

        /// <summary>
        /// Draws a line between two points in the document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the line.</param>
        /// <param name="XYZ1">The starting point of the line.</param>
        /// <param name="XYZ2">The ending point of the line.</param>
        public static ModelLine DrawLine(this Document oDocument, XYZ XYZ1, XYZ XYZ2)
        {
            ModelLine modelLine = null;
            try
            {
                Autodesk.Revit.Creation.Document creationDocument = oDocument.Create;
                Autodesk.Revit.Creation.Application creationApplication = oDocument.Application.Create;

                XYZ dir = (XYZ2 - XYZ1).Normalize();
                XYZ normal = null;
                if (Math.Abs(dir.Z) < 0.9)
                {
                    normal = new XYZ(0, 0, 1);
                }
                else
                {
                    normal = new XYZ(1, 0, 0);
                }
                if (normal != null)
                {
                    XYZ normalCross = dir.CrossProduct(normal).Normalize();
                    if (normalCross != null)
                    {
                        Plane geomPlane = PlaneUtils.NewPlane(normalCross, XYZ1);
                        if (geomPlane != null)
                        {
                            SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(oDocument, geomPlane);
                            if (sketchPlane != null)
                            {
                                Line line = LineUtils.NewLine(XYZ1, XYZ2, true);
                                if (line != default(Line))
                                {
                                    modelLine = creationDocument.NewModelCurve(line, sketchPlane) as ModelLine;
                                }
                            }
                        }
                    }
                }

            }
            catch { }
            return modelLine;
        }

        /// <summary>
        /// Draws a curve in the document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the curve.</param>
        /// <param name="curve">The curve to be drawn.</param>
        public static ModelCurve DrawCurve(this Document oDocument, Curve curve)
        {
            if (curve != default(Curve) && oDocument != null)
            {
                if (curve is Arc)
                    return DrawArc(oDocument, curve as Arc);
                else if (curve is HermiteSpline)
                    return DrawHermiteSpline(oDocument, curve as HermiteSpline);
                else if (curve is Ellipse)
                    return DrawEllipse(oDocument, curve as Ellipse);
                else
                    return DrawLine(oDocument, CurveUtils.GetEndPoint(curve, 0), CurveUtils.GetEndPoint(curve, 1));
            }
            return null;
        }

        /// <summary>
        /// Draws a line in the specified document between two points, offset by a given distance from a specified point and direction.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the line.</param>
        /// <param name="point">The starting point of the line.</param>
        /// <param name="vector">The direction of the line.</param>
        /// <param name="linearOffset">The distance to offset the line along the specified direction.</param>
        public static ModelLine DrawLine(Document oDocument, XYZ point, XYZ vector, double linearOffset)
        {
            XYZ XYZ1 = point + (vector * linearOffset);
            XYZ XYZ2 = point - (vector * linearOffset);
            return DrawLine(oDocument, XYZ1, XYZ2);
        }

        /// <summary>
        /// Draws a line in the document.
        /// </summary>
        /// <param name="document">The document in which to draw the line.</param>
        /// <param name="line">The line to draw.</param>
        public static ModelLine DrawLine(this Document document, Curve line)
        {
            ModelLine ModelLine = null;
            if (line != null)
            {
                if (line.IsBound)
                {
                    return DrawLine(document, line, 0);

                }
                else
                {
                    Line l = line as Line;
                    if (l != null)
                    {
                        DrawVector(document, l.Origin, l.Direction);
                    }
                }
            }
            return ModelLine;
        }

        /// <summary>
        /// Draws a line in the specified document based on the given line and offset.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the line.</param>
        /// <param name="line">The line to draw.</param>
        /// <param name="offset">The offset value to apply to the z-coordinate of the line's end points.</param>
        /// <remarks>
        /// This method draws a line in the specified document by creating a new ModelCurve using the given line and a SketchPlane.
        /// The SketchPlane is generated using the line's normal vector and the starting point of the line.
        /// The z-coordinate of the line's end points is adjusted by the specified offset value before drawing.
        /// </remarks>
        public static ModelLine DrawLine(Document oDocument, Curve line, double offset)
        {
            return DrawLine(oDocument, CurveUtils.GetEndPoint(line, 0) + new XYZ(0, 0, offset), CurveUtils.GetEndPoint(line, 1) + new XYZ(0, 0, offset));
        }

        public static ModelCurve DrawVector(this Document oDocument, XYZ start, XYZ vector)
        {
            if (oDocument != null && start != null && vector != null)
            {
                return DrawVector(oDocument, start, vector, 0);
            }
            return null;
        }

        /// <summary>
        /// Draws a vector line from the specified start point in the given direction in the document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the vector line.</param>
        /// <param name="start">The start point of the vector line.</param>
        /// <param name="vector">The direction and length of the vector line.</param>
        /// <remarks>
        /// The <paramref name="oDocument"/>, <paramref name="start"/>, and <paramref name="vector"/> parameters must not be null.
        /// </remarks>
        public static ModelCurve DrawVector(Document oDocument, XYZ start, XYZ vector, double offset)
        {
            ModelCurve modelLine = null;
            if (oDocument != null && start != null && vector != null)
            {
                XYZ startP = start + new XYZ(0, 0, offset);
                XYZ endP = startP + vector;
                XYZ normalized = XYZ.Zero;
                if (vector.GetLength() > 0.001)
                {
                    normalized = vector.Normalize();
                    modelLine = DrawLine(oDocument, startP, endP);
                }
                DrawLine(oDocument, endP, endP + new XYZ(0.1, 0.1, 0) - normalized * 0.2);
                DrawLine(oDocument, endP, endP + new XYZ(-0.1, -0.1, 0) - normalized * 0.2);
                DrawLine(oDocument, endP, endP + new XYZ(0.1, -0.1, 0) - normalized * 0.2);
                DrawLine(oDocument, endP, endP + new XYZ(-0.1, 0.1, 0) - normalized * 0.2);
            }
            return modelLine;
        }

        /// <summary>
        /// Draws a curve array in the document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the curve array.</param>
        /// <param name="profile">The curve array to draw.</param>
        public static void DrawCurveArray(Document oDocument, CurveArray profile)
        {
            foreach (Curve c in profile)
            {
                DrawCurve(oDocument, c);
            }
        }

        public static void DrawCurveLoop(Document oDocument, CurveLoop profile)
        {
            foreach (Curve c in profile)
            {
                DrawCurve(oDocument, c);
            }
        }

        /// <summary>
        /// Draws a curve array in the specified document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the curve array.</param>
        /// <param name="profile">The list of curves to draw.</param>
        public static void DrawCurveArray(Document oDocument, List<Curve> profile)
        {
            foreach (Curve c in profile)
            {
                DrawCurve(oDocument, c);
            }
        }

        /// <summary>
        /// Draws a curve array as curves in the specified document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the curves.</param>
        /// <param name="profile">The curve array to draw.</param>
        public static void DrawCurveArrayAsCurves(Document oDocument, CurveArray profile)
        {
            foreach (Curve c in profile)
            {
                DrawCurve(oDocument, c);
            }
        }
        /// <summary>
        /// Draws a line as a vector in the document with the specified offset.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the line as a vector.</param>
        /// <param name="line">The line to draw as a vector.</param>
        /// <param name="offset">The offset value to apply to the z-coordinate of the line's end points.</param>
        /// <remarks>
        /// This method retrieves the starting and ending points of the specified line and draws a vector between those points,
        /// with an optional offset applied to the z-coordinate of the end points.
        /// </remarks>
        public static void DrawLineAsVector(Document oDocument, Curve line, double offset)
        {
            DrawLineAsVector(oDocument, CurveUtils.GetEndPoint(line, 0), CurveUtils.GetEndPoint(line, 1), offset);
        }

        /// <summary>
        /// Draws a line as a vector in the document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the line as a vector.</param>
        /// <param name="line">The line to draw as a vector.</param>
        public static void DrawLineAsVector(Document oDocument, Line line)
        {
            DrawVector(oDocument, line.Origin, line.Direction);
        }

        public static void DrawLineAsVector(Document oDocument, XYZ XYZ1, XYZ XYZ2, double offset)
        {
            XYZ offsetVector = new XYZ(0, 0, offset);
            DrawLine(oDocument, XYZ1 + offsetVector, XYZ2 + offsetVector);
            DrawPoint(oDocument, XYZ2 + offsetVector);
        }

        /// <summary>
        /// Draws the edges of the specified faces in the document.
        /// </summary>
        /// <param name="oDocument">The document to draw the edges in.</param>
        /// <param name="faces">The list of faces to draw the edges of.</param>
        /// <param name="drawOriginNormal">Optional. Specifies whether to draw the origin normal of the faces. Default is false.</param>
        /// <param name="originNormalDistance">Optional. The distance to offset the origin normal from the actual origin. Default is 1 unit.</param>
        /// <returns>A list of ModelLines representing the drawn edges.</returns>
        public static List<ModelLine> DrawFaceEadges(Document oDocument, List<Face> faces, bool drawOriginNormal = false, double originNormalDistance = 1)
        {
            List<ModelLine> modelLines = new List<ModelLine>();
            try
            {
                foreach (Face f in faces)
                {
                    modelLines.AddRange(DrawFaceEadges(oDocument, f, drawOriginNormal, originNormalDistance));
                }

            }
            catch { }
            return modelLines;
        }

        public static List<ModelLine> DrawFaceEadges(Document oDocument, Face face, bool drawOriginNormal = false, double originNormalDistance = 1)
        {
            List<ModelLine> modelLines = new List<ModelLine>();
            if (face != default(Face))
            {
                foreach (EdgeArray edgeLoop in face.EdgeLoops)
                {
                    foreach (Edge edge in edgeLoop)
                    {
                        List<XYZ> points = edge.Tessellate().ToList();
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            ModelLine modelLine = DrawLine(oDocument, points[i], points[i + 1]);
                            modelLines.Add(modelLine);
                        }
                    }
                }

                if (drawOriginNormal)
                {
                    var planarFace = face as PlanarFace;
                    if (planarFace != default(PlanarFace))
                    {
                        XYZ origin = planarFace.Origin;
                        XYZ normalEnd = origin + planarFace.FaceNormal * originNormalDistance;
                        ModelLine newModelArrow = DrawLine(oDocument, origin, normalEnd);
                        modelLines.Add(newModelArrow);
                    }
                }
            }
            return modelLines;
        }

        /// <summary>
        /// Draws the edges of the specified faces in the document.
        /// </summary>
        /// <param name="doc">The document in which to draw the edges.</param>
        /// <param name="edges">The list of edges to be drawn.</param>
        public static void DrawEdges(Document doc, List<Edge> edges)
        {
            try
            {
                foreach (Edge e in edges)
                {
                    DrawEdge(doc, e);
                }
            }
            catch { }
        }

        public static void DrawEdge(Document doc, Edge edge)
        {
            try
            {

                List<XYZ> points = edge.Tessellate().ToList();
                for (int i = 0; i < points.Count - 1; i++)
                {
                    DrawLine(doc, points[i], points[i + 1]);
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws the vectors of a family instance.
        /// </summary>
        /// <param name="familyInstance">The family instance to draw the vectors for.</param>
        /// <param name="drawCrossProduct">Whether to draw the cross product of the facing orientation and hand orientation vectors.</param>
        public static void DrawFamilyInstanceVectors(FamilyInstance familyInstance, bool drawCrossProduct)
        {
            try
            {
                Document doc = familyInstance.Document;
                XYZ locationPoint1 = LocationUtils.GetLocationPointPoint(familyInstance);
                XYZ FacingVector = familyInstance.FacingOrientation;
                XYZ FacingLocation = locationPoint1 + FacingVector * 2;
                DrawLine(doc, locationPoint1, FacingLocation);

                XYZ HandVector = familyInstance.HandOrientation;
                XYZ HandLocation = locationPoint1 + HandVector * 10;
                DrawLine(doc, locationPoint1, HandLocation);

                if (drawCrossProduct)
                {

                    XYZ HandFacingCrossProduct = familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation);
                    XYZ HandFacingCPLocation = locationPoint1 + HandFacingCrossProduct * 20;
                    DrawLine(doc, locationPoint1, HandFacingCPLocation);

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws solid representation by drawing its faces.
        /// </summary>
        /// <param name="oDocument">The document to draw the solid in.</param>
        /// <param name="solid">The solid object to draw.</param>
        /// <returns>A list of ModelLines representing the drawn solid.</returns>
        public static List<ModelLine> DrawSolid(Document oDocument, Solid solid)
        {
            try
            {


                List<ModelLine> modelLines = new List<ModelLine>();
                foreach (Face faceSolid in solid.Faces)
                {
                    foreach (var newLine in DrawFaceEadges(oDocument, faceSolid))
                    {
                        modelLines.Add(newLine);
                    }
                }
                return modelLines;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Draws a plane representation by draws its normal representation
        /// </summary>
        public static List<ModelLine> DrawPlane(Document oDocument, Plane plane, XYZ origin = null, XYZ normal = null)
        {
            List<ModelLine> nModelLines = new List<ModelLine>();

            XYZ pO = plane.Origin;
            XYZ pN = plane.Normal;
            if (origin != null) pO = origin;
            if (normal != null) pN = normal;

            XYZ pOpN = pO + pN * 1;
            ModelLine pN_PN_Line = DrawLine(oDocument, pO, pOpN);
            nModelLines.Add(pN_PN_Line);
            return nModelLines;
        }

        /// <summary>
        /// Draws an area boundary line in the specified document using Revit API.
        /// </summary>
        /// <param name="doc">The Revit document to add the area boundary line to.</param>
        /// <param name="oCurve">The curve representing the area boundary line.</param>
        /// <param name="oAreaView">The view where the area boundary line will be displayed.</param>
        /// <returns>The drawn area boundary line as a ModelCurve object.</returns>
        /// <remarks>
        /// This method requires the Revit API to be initialized and the necessary permissions to modify the document.
        /// </remarks>            
        public static ModelCurve DrawAreaBoundaryCurve(Document doc, Curve oCurve, ViewPlan oAreaView)
        {
            try
            {

                Autodesk.Revit.Creation.Document creationDocument = doc.Create;
                Autodesk.Revit.Creation.Application creationApplication = doc.Application.Create;
                Plane plane = PlaneUtils.NewPlane(new XYZ(1, 0, 0), new XYZ(0, 1, 0), CurveUtils.GetEndPoint(oCurve, 0));
                SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(doc, plane);
                return creationDocument.NewAreaBoundaryLine(sketchPlane, oCurve, oAreaView);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Draws an arc in the specified document using the given arc and optional normal length.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the arc.</param>
        /// <param name="arc">The arc to draw.</param>
        /// <param name="normalLength">The length of the normal line extending from the center of the arc. Default is 0.</param>
        public static ModelCurve DrawArc(Document oDocument, Arc arc, double normalLength = 0)
        {

            try
            {

                Autodesk.Revit.Creation.Document creationDocument = oDocument.Create;
                Autodesk.Revit.Creation.Application creationApplication = oDocument.Application.Create;
                Plane geomPlane = PlaneUtils.NewPlane(arc.Normal, CurveUtils.GetEndPoint(arc, 0));
                SketchPlane sketchPlane = PlaneUtils.NewSketchPlane(oDocument, geomPlane);
                if (normalLength > 0.1)
                    DrawLine(oDocument, arc.Center, arc.Center + arc.Normal * normalLength);
                return creationDocument.NewModelCurve(arc, sketchPlane);
            }
            catch (Exception)
            { }
            return null;
        }

        public static List<ModelLine> DrawSolidTriangulated(Document oDocument, Solid solid)
        {
            try
            {
                List<ModelLine> modelLines = new List<ModelLine>();
                foreach (Face faceSolid in solid.Faces)
                {
                    foreach (var newLine in DrawFaceEadgesTriangulated(oDocument, faceSolid))
                    {
                        modelLines.Add(newLine);
                    }
                }
                return modelLines;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static List<ModelLine> DrawFaceEadgesTriangulated(Document oDocument, Face face)
        {
            Mesh mesh = face.Triangulate();
            return DrawMesh(oDocument, mesh);
        }

        private static List<ModelLine> DrawMesh(Document oDocument, Mesh m)
        {
            List<ModelLine> modelLines = new List<ModelLine>();
            for (int i = 0; i < m.NumTriangles; i++)
            {
                MeshTriangle triangle = m.get_Triangle(i);
                for (int j = 0; j < 3; j++)
                {
                    try
                    {
                        ModelLine modelLine = DrawLine(oDocument, triangle.get_Vertex(j), triangle.get_Vertex((j + 1) % 3));
                        modelLines.Add(modelLine);
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            return modelLines;
        }

        public static void DrawFaces(Document doc, List<Tuple<Face, XYZ>> intersectingFaces, Transform tr)
        {
            foreach (Tuple<Face, XYZ> item in intersectingFaces)
            {
                DrawFaceEadges(doc, item.Item1);
            }
        }

        public static List<ModelLine> DrawPolyline(Document document, Polyloop pl)
        {
            List<ModelLine> line = new List<ModelLine>();
            List<XYZ> pls = pl.GetPoints().ToList();
            for (int i = 0; i < pls.Count - 1; i++)
            {
                XYZ cur = pls[i];
                XYZ next = pls[i + 1];
                ModelLine modelLine = DrawLine(document, cur, next);
                line.Add(modelLine);
            }
            ModelLine modelLine2 = DrawLine(document, pls[pls.Count - 1], pls[0]);
            line.Add(modelLine2);
            return line;
        }

        public static void DrawPoints(Document oDocument, List<XYZ> origins)
        {
            if (!CollectionUtils.IsNullOrEmptyIList(origins))
                origins.ForEach(p =>
                {
                    DrawPoint(oDocument, p);
                });
        }

        /// <summary>
        /// Draws a point with lines in the specified document.
        /// </summary>
        /// <param name="oDocument">The document in which to draw the point.</param>
        /// <param name="origin">The origin point of the lines.</param>
        /// <param name="length">The length of the lines. Default it is 0.05</param>
        public static void DrawPoint(this Document oDocument, XYZ origin, double length = 0.05)
        {
            if (origin != null)
            {
                try
                {
                    {
                        XYZ posX = origin + new XYZ(length, 0, 0);
                        XYZ negX = origin + new XYZ(-length, 0, 0);
                        XYZ posY = origin + new XYZ(0, length, 0);
                        XYZ negY = origin + new XYZ(0, -length, 0);
                        XYZ posZ = origin + new XYZ(0, 0, length);
                        XYZ negZ = origin + new XYZ(0, 0, -length);
                        _ = XYZ.Zero;
                        _ = DrawLine(oDocument, origin, posX);
                        _ = DrawLine(oDocument, origin, negX);
                        _ = DrawLine(oDocument, origin, posY);
                        _ = DrawLine(oDocument, origin, negY);
                        _ = DrawLine(oDocument, origin, posZ);
                        _ = DrawLine(oDocument, origin, negZ);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Creates detail model line based on the specified start and end point
        /// </summary>
        /// <param name="document"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public static void DrawModelLine(Document document, XYZ startPoint, XYZ endPoint)
        {
            Autodesk.Revit.Creation.FamilyItemFactory familyItemFactory = document.FamilyCreate;
            Autodesk.Revit.Creation.Application appCreator = document.Application.Create;
            Curve line = LineUtils.NewLine(startPoint, endPoint, true);
            XYZ dir = (endPoint - startPoint).Normalize();
            XYZ normal = dir.CrossProduct(Math.Abs(dir.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize();
            Plane geomPlane = PlaneUtils.NewPlane(normal, startPoint);
            SketchPlane sketchPlane = null;
            sketchPlane = PlaneUtils.NewSketchPlane(document, geomPlane);
            familyItemFactory.NewModelCurve(line, sketchPlane);
        }

        public static ModelLine DrawBoundingBoxOutline(Document doc, Element el)
        {
            try
            {
                BoundingBoxXYZ bbox = BoundingBoxUtils.GetBoundingBox(el, null);
                if (bbox != null)
                {
                    return DrawLine(doc, bbox.Min, bbox.Max);
                }
            }
            catch { }
            return null;
        }

        public static void DrawPointInView(View view, XYZ p)
        {
            List<Curve> c = new List<Curve>();
            XYZ xp1 = p + new XYZ(0.003, 0, 0);
            XYZ xp2 = p + new XYZ(-0.003, 0, 0);
            c.Add(LineUtils.NewLineBound(xp1, xp2));
            XYZ yp1 = p + new XYZ(0.000, 0.003, 0);
            XYZ yp2 = p + new XYZ(0.000, -0.003, 0);
            c.Add(LineUtils.NewLineBound(yp1, yp2));
            Autodesk.Revit.Creation.Document creationDocument = view.Document.Create;
            _ = creationDocument.NewDetailCurveArray(view, CurveArrayUtils.ConvertToArray(c));

        }

        public static void DrawCurveInView(View view, Curve c)
        {
            List<Curve> list = new List<Curve> { c };
            Autodesk.Revit.Creation.Document creationDocument = view.Document.Create;
            _ = creationDocument.NewDetailCurveArray(view, CurveArrayUtils.ConvertToArray(list));
        }

        public static void DrawLocPointAndBoundig(View v, TextNote textnote)
        {

            BoundingBoxXYZ textNoteBB = textnote.get_BoundingBox(v);
            try
            {
                XYZ pMin = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(textNoteBB.Max, Autodesk.Revit.DB.XYZ.BasisY), textNoteBB.Min);
                XYZ pMax = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(textNoteBB.Min, Autodesk.Revit.DB.XYZ.BasisY), textNoteBB.Max);

                if (0.0025602645572916664 < textNoteBB.Min.DistanceTo(pMax))
                    DrawCurveInView(v, LineUtils.NewLineBound(textNoteBB.Min, pMax));

                if (0.0025602645572916664 < pMax.DistanceTo(textNoteBB.Max))
                    DrawCurveInView(v, LineUtils.NewLineBound(pMax, textNoteBB.Max));

                if (0.0025602645572916664 < pMin.DistanceTo(textNoteBB.Max))
                    DrawCurveInView(v, LineUtils.NewLineBound(pMin,textNoteBB.Max));

                if (0.0025602645572916664 < textNoteBB.Min.DistanceTo(pMin))
                    DrawCurveInView(v, LineUtils.NewLineBound(textNoteBB.Min, pMin));

            }
            catch { }
            DrawPointInView(v, LocationUtils.GetLocationPointPoint(textnote));
        }

        public static void DrawCurves(IEnumerable<Curve> curves, Document doc)
        {
            foreach (Curve c in curves)
            {
                DrawCurve(doc, c);
            }
        }
    }
}
