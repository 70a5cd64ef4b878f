/*
 * Describes one opening found in the model: its outline, the points collected for it, the element
 * and plane it came from, and a profile. Profile is the only public member without XmlIgnore, so
 * it alone is kept by XML serialization. GetWidthAndHeight and GetLocationPoint both work from
 * PointsInOutline, which must be filled first. A profile UID can be set directly; otherwise
 * GenerateProfileUid derives one from EdgeStableReferences or makes a random one.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Comparers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;


namespace LanmeNo.Revit.Extentions.Utilities
{
    public class ExtendedOutline
    {
        [XmlIgnore]
        public Outline OutLine;

        [XmlIgnore]
        public List<XYZ> PointsInOutline = new List<XYZ>();

        [XmlIgnore]
        public bool IsDoor = false;

        [XmlIgnore]
        public Element OpeningElement;

        [XmlIgnore]
        public Plane OutlinePlane;

        // Persisted profile (XML-serializable)
        public SimpleProfileModel Profile;

        /// <summary>
        /// XmlSerializer does not write private fields, so after deserialization this is empty
        /// until SetProfileUid is called again.
        /// </summary>
        private string _profileUid;

        [XmlIgnore]
        public List<string> EdgeStableReferences { get; set; }

        public ExtendedOutline()
        {
        }

        public ExtendedOutline(Outline outline)
        {
            this.OutLine = outline;
        }

        /// <summary>
        /// Both results are reset to 0 first and stay 0 if anything throws, for example First() on
        /// an empty PointsInOutline. If only the width step fails, Height keeps its value.
        /// </summary>
        public void GetWidthAndHeight(ref double Width, ref double Height, XYZ heightVec, XYZ widthVec)
        {
            Width = 0;
            Height = 0;
            try
            {
                #region Calculating Height of bounding box
                Line heightLine = LineUtils.NewLineUnbound(new XYZ(0, 0, 0),heightVec);
                XYZ_ByDirectionComparer compHeightVec = new XYZ_ByDirectionComparer(heightVec);
                // Sorting reorders PointsInOutline in place, and the width step sorts it again, so
                // the list ends in width-comparer order. The first and last points are projected
                // onto an unbound line through the origin and the distance between them is taken:
                // projections 2 apart give a Height of 2.
                PointsInOutline.Sort(compHeightVec);
                Height = ProjectionUtils.GetPointProjected(heightLine, PointsInOutline.First()).DistanceTo(ProjectionUtils.GetPointProjected(heightLine, PointsInOutline.Last()));
                #endregion

                #region Calculating Width of bounding box
                Line widthLine = LineUtils.NewLineUnbound(new XYZ(0, 0, 0), widthVec);
                XYZ_ByDirectionComparer compWidthVec = new XYZ_ByDirectionComparer(widthVec);
                PointsInOutline.Sort(compWidthVec);
                Width = ProjectionUtils.GetPointProjected(widthLine, PointsInOutline.First()).DistanceTo(ProjectionUtils.GetPointProjected(widthLine, PointsInOutline.Last()));
                #endregion
            }
            catch
            {
            }
        }

        public XYZ GetLocationPoint(XYZ heightVec, XYZ widthVec)
        {
            return PointUtils.GetLocationPointMiddlePointOnBottom(PointsInOutline, heightVec, widthVec);
        }

        /// <summary>
        /// Устанавливает и сохраняет UID профиля.
        /// </summary>
        public void SetProfileUid(string uid)
        {
            _profileUid = uid;
        }

        /// <summary>
        /// Возвращает сохраненный UID профиля либо (если не сохранён) вычисляет его для обратной совместимости.
        /// </summary>
        public string GenerateProfileUid()
        {
            // Если UID уже установлен, возвращаем его
            if (!string.IsNullOrWhiteSpace(_profileUid))
            {
                return _profileUid;
            }

            // Для обратной совместимости: вычисляем UID из EdgeStableReferences
            if (EdgeStableReferences != null && EdgeStableReferences.Any())
            {
                // Sorting makes the result independent of list order: references "b" and "a" give
                // "a||b".
                return EdgeStableReferences
                    .OrderBy(x => x)
                    .Aggregate((x, y) => x + "||" + y);
            }

            // The value is not stored, so each call that reaches this line returns a different
            // UID.
            return Guid.NewGuid().ToString();
        }
    }
}
