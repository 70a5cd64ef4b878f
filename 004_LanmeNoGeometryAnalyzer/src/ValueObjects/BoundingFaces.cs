/*
 * Sorts the faces that bound a solid into six directional lists plus corner and undefined lists,
 * and answers questions about those faces. Membership, removal and cut lookup match faces by their
 * GUID. Geometric checks pass each face's F, N or PlaneByCenter to FaceUtils, PlaneUtils or the
 * point-comparison extension. The named-side properties are aliases over the directional lists,
 * and FindCutPositions, GetFacesByPosition, FaceIsOnSideFace and FindPlaneByNormal apply the same
 * pairing of list to CutPosition. All lists are public and mutable: callers fill them directly,
 * GetFacesByPosition hands out the live list, and GetCopy builds new lists over the same FaceInfo
 * objects.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// Обрамляющие грани для солида
    /// </summary>
    public class BoundingFaces
    {
        /// <summary>
        /// Верхняя сторона
        /// </summary>
        public List<FaceInfo> TopSideFaces
        {
            // This and the five alias properties below store nothing of their own: reading or
            // assigning TopSideFaces reads or replaces the FrontFaces field. TableSideFaces maps
            // to BackFaces, FenceSideFaces to TopFaces, FenceOpSideFaces to BottomFaces,
            // StartFaces to LeftFaces and EndFaces to RightFaces. The CutPosition mapping used
            // further down follows the same pairs.
            get => FrontFaces;
            set => FrontFaces = value;
        }

        /// <summary>
        /// Торцевая сторона
        /// </summary>
        public List<FaceInfo> TableSideFaces
        {
            // Assigning here replaces the BackFaces field, so a list assigned through either name
            // is seen through both.
            get => BackFaces;
            set => BackFaces = value;
        }
        /// <summary>
        /// Сторона со стороны забора
        /// </summary>
        public List<FaceInfo> FenceSideFaces
        {
            get => TopFaces;
            set => TopFaces = value;
        }
        /// <summary>
        /// Сторона со стороны стола
        /// </summary>
        public List<FaceInfo> FenceOpSideFaces
        {
            get => BottomFaces;
            set => BottomFaces = value;
        }
        /// <summary>
        /// Сторона со стороны бруса
        /// </summary>
        public List<FaceInfo> StartFaces
        {
            // LeftFaces matches CutPosition.Left and RightFaces matches CutPosition.Right, so
            // start and end sides are reported as Left and Right in cut positions.
            get => LeftFaces;
            set => LeftFaces = value;
        }
        /// <summary>
        /// Сторона со стороны Пласты
        /// </summary>
        public List<FaceInfo> EndFaces
        {
            get => RightFaces;
            set => RightFaces = value;
        }
        /// <summary>
        /// Верхняя грань
        /// </summary>
        public List<FaceInfo> FrontFaces = new List<FaceInfo>();
        /// <summary>
        /// Нижняя грань
        /// </summary>
        public List<FaceInfo> BackFaces = new List<FaceInfo>();
        /// <summary>
        /// Задняя грань
        /// </summary>
        public List<FaceInfo> TopFaces = new List<FaceInfo>();
        /// <summary>
        /// Передняя грань
        /// </summary>
        public List<FaceInfo> BottomFaces = new List<FaceInfo>();
        /// <summary>
        /// Левая грань
        /// </summary>
        public List<FaceInfo> LeftFaces = new List<FaceInfo>();
        /// <summary>
        /// Правая грань 
        /// </summary>
        public List<FaceInfo> RightFaces = new List<FaceInfo>();
        /// <summary>
        /// Углы
        /// </summary>
        public List<FaceInfo> CornerFaces = new List<FaceInfo>();
        /// <summary>
        /// Непонятная сторона
        /// </summary>
        public List<FaceInfo> UndefinedSideBoundingFaces = new List<FaceInfo>();

        /// <summary>
        /// Возвращает все обрамляющие грани
        /// </summary>
        public List<FaceInfo> AllBoundingFaces
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the result
                // leaves the stored lists unchanged.
                var faces = new List<FaceInfo>();
                // Order of the result is bottom, top, back, front, left, right, then undefined.
                // CornerFaces is not included, and a face stored in two lists appears twice.
                if (!BottomFaces.IsNullOrEmptyIList()) { faces.AddRange(BottomFaces); }
                if (!TopFaces.IsNullOrEmptyIList()) { faces.AddRange(TopFaces); }
                if (!BackFaces.IsNullOrEmptyIList()) { faces.AddRange(BackFaces); }
                if (!FrontFaces.IsNullOrEmptyIList()) { faces.AddRange(FrontFaces); }
                if (!LeftFaces.IsNullOrEmptyIList()) { faces.AddRange(LeftFaces); }
                if (!RightFaces.IsNullOrEmptyIList()) { faces.AddRange(RightFaces); }
                if (!UndefinedSideBoundingFaces.IsNullOrEmptyIList()) { faces.AddRange(UndefinedSideBoundingFaces); }
                return faces;
            }
               
        }

        /// <summary>
        /// Проверить содержит ли данная грань обрамляющие грани
        /// </summary>
        /// <param name="faceInfo"></param>
        /// <returns></returns>
        public bool Contains(FaceInfo faceInfo, bool checkInFront = true, bool checkInBack = true, bool checkInBottom = true,
            bool checkInTop = true, bool checkInLeft = true, bool checkInRight = true, bool checkInUndefined = true, bool checkInCorner = true)
        {
            // Every list is searched by GUID only, so a different FaceInfo instance with the same
            // GUID counts as contained. Each flag set to false skips that list. Unlike
            // AllBoundingFaces, corner faces are searched too.
            if (!FrontFaces.IsNullOrEmptyIList() && checkInFront)
            {
                if (FrontFaces.Any(x=>x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!BackFaces.IsNullOrEmptyIList() && checkInBack)
            {
                if (BackFaces.Any(x=>x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!BottomFaces.IsNullOrEmptyIList() && checkInBottom)
            {
                if (BottomFaces.Any(x=>x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!TopFaces.IsNullOrEmptyIList() && checkInTop)
            {
                if (TopFaces.Any(x => x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!LeftFaces.IsNullOrEmptyIList() && checkInLeft)
            {
                if (LeftFaces.Any(x => x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!RightFaces.IsNullOrEmptyIList() && checkInRight)
            {
                if (RightFaces.Any(x => x.GUID == faceInfo.GUID))
                { return true; }
            }
            // CornerFaces is checked only here. Remove below has no corner flag and never touches
            // this list.
            if (!CornerFaces.IsNullOrEmptyIList() && checkInCorner)
            {
                if (CornerFaces.Any(x => x.GUID == faceInfo.GUID))
                { return true; }
            }
            if (!UndefinedSideBoundingFaces.IsNullOrEmptyIList() && checkInUndefined)
            {
                if (UndefinedSideBoundingFaces.Any(x => x.GUID == faceInfo.GUID))
                { return true; }
            }

            // Reached when no enabled list is non-empty and holds the GUID, including when every
            // flag is false.
            return false;
        }

        /// <summary>
        /// Удаляет грань из обрамляющих граней
        /// </summary>
        /// <param name="faceInfo"></param>
        /// <param name="checkInFront"></param>
        /// <param name="checkInBack"></param>
        /// <param name="checkInBottom"></param>
        /// <param name="checkInTop"></param>
        /// <param name="checkInLeft"></param>
        /// <param name="checkInRight"></param>
        /// <param name="checkInUndefined"></param>

        public bool Remove(FaceInfo faceInfo, bool checkInFront = true, bool checkInBack = true, bool checkInBottom = true, bool checkInTop = true, bool checkInLeft = true, bool checkInRight = true, bool checkInUndefined = true)
        {
            // The lists are scanned in a fixed order, and the method returns after the first list
            // that holds the GUID. If the GUID sits in FrontFaces and BackFaces, one call clears
            // it from FrontFaces only and returns true. A second call is needed to clear
            // BackFaces.
            if (!FrontFaces.IsNullOrEmptyIList() && checkInFront)
            {
                if (FrontFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    // RemoveAll removes every entry in this list with that GUID, not just the
                    // first, so duplicates inside one list go together.
                    FrontFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            if (!BackFaces.IsNullOrEmptyIList() && checkInBack)
            {
                if (BackFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    BackFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            if (!BottomFaces.IsNullOrEmptyIList() && checkInBottom)
            {
                if (BottomFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    BottomFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            if (!TopFaces.IsNullOrEmptyIList() && checkInTop)
            {
                if (TopFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    TopFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            if (!LeftFaces.IsNullOrEmptyIList() && checkInLeft)
            {
                if (LeftFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    LeftFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            if (!RightFaces.IsNullOrEmptyIList() && checkInRight)
            {
                if (RightFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    RightFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }
            // The last list searched; returns false when nothing was removed, so callers can tell
            // a hit from a miss.
            if (!UndefinedSideBoundingFaces.IsNullOrEmptyIList() && checkInUndefined)
            {
                if (UndefinedSideBoundingFaces.Any(x => x.GUID == faceInfo.GUID))
                {
                    UndefinedSideBoundingFaces.RemoveAll(fi => fi.GUID == faceInfo.GUID);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Перечень позиджий которые резал солид
        /// </summary>
        /// <param name="cutFaces"></param>
        /// <returns></returns>
        public List<CutPosition> FindCutPositions(List<FaceInfo> cutFaces)
        {
            // Each CutPosition is added at most once, in the fixed order TopSide, TableSide,
            // FenceOpSide, FenceSide, Left, Right. Null or empty cutFaces give an empty list.
            var res = new List<CutPosition>();
            if (!cutFaces.IsNullOrEmptyIList())
            {
                if (!FrontFaces.IsNullOrEmptyIList())
                {
                    // A side counts as cut when any cut face has a joined face whose GUID equals
                    // one of this side's faces. For example, a cut face joined to a face stored in
                    // FrontFaces yields TopSide.
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => FrontFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.TopSide); }
                }
                if (!BackFaces.IsNullOrEmptyIList())
                {
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => BackFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.TableSide); }
                }
                if (!BottomFaces.IsNullOrEmptyIList())
                {
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => BottomFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.FenceOpSide); }
                }
                if (!TopFaces.IsNullOrEmptyIList())
                {
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => TopFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.FenceSide); }
                }
                if (!LeftFaces.IsNullOrEmptyIList())
                {
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => LeftFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.Left); }
                }
                if (!RightFaces.IsNullOrEmptyIList())
                {
                    if (cutFaces.Any(cf => cf.JoinedFaces.Any(cfj => RightFaces.Any(x => x.GUID == cfj.JoinedFace.GUID))))
                    { res.Add(CutPosition.Right); }
                }
            }
            // Corner and undefined faces never produce a position, so a cut touching only those
            // faces returns an empty list.
            return res;

        }

        /// <summary>
        /// Метод проверяет находится ли грань на одной из боковых сторон
        /// </summary>
        /// <param name="faces">Список грани которые нужно проверить</param>
        /// <param name="fI">Грань которая лежит на одной из сторон</param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool FaceIsOnSideFace(List<FaceInfo> faces, out FaceInfo fI, out CutPosition position)
        {
            // Both out values start as "not found" so a false return always leaves fI null and
            // position None.
            fI = null;
            position = CutPosition.None;
            // Only the bottom, top, back and front lists are checked, in that order; left and
            // right faces are never tested. The first side with a match wins, even if a later side
            // would also match.
            if (!BottomFaces.IsNullOrEmptyIList())
            {
                // Find returns the first face in the caller's list, in list order, that
                // FaceUtils.IsOnFace places on any face of this side.
                fI = faces.Find(x => BottomFaces.Any(f => FaceUtils.IsOnFace(f.F, x.F)));
                if (fI != null)
                {
                    position = CutPosition.FenceOpSide;
                    return true;
                }
            }
            // fI is reassigned by each Find, so a miss on an earlier side leaves it null before
            // this side is tried.
            if (!TopFaces.IsNullOrEmptyIList())
            {
                fI = faces.Find(x => TopFaces.Any(f => FaceUtils.IsOnFace(f.F, x.F)));
                if (fI != null)
                {
                    position = CutPosition.FenceSide;
                    return true;
                }
            }
            if (!BackFaces.IsNullOrEmptyIList())
            {
                fI = faces.Find(x => BackFaces.Any(f => FaceUtils.IsOnFace(f.F, x.F)));
                if (fI != null)
                {
                    position = CutPosition.TableSide;
                    return true;
                }
            }
            if (!FrontFaces.IsNullOrEmptyIList())
            {
                fI = faces.Find(x => FrontFaces.Any(f => FaceUtils.IsOnFace(f.F, x.F)));
                if (fI != null)
                {
                    position = CutPosition.TopSide;
                    return true;
                }
            }
            // No candidate lay on any of the four checked sides, or all four lists were null or
            // empty.
            return false;
        }

        /// <summary>
        /// Метод рисует все грани созданного бокса
        /// </summary>
        /// <param name="doc"></param>
        public void DrawFaces(Document doc)
        {
            // Draws only the six directional lists; corner and undefined faces are not drawn here,
            // and undefined faces have their own method below.
            LeftFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
            RightFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
            BackFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
            FrontFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
            BottomFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
            TopFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
        }

        /// <summary>
        /// Метод рисует грани кторые не были определенны отдельно от общего бокса
        /// </summary>
        /// <param name="doc"></param>
        public void DrawUndefinedFaces(Document doc)
        {
            // Draws the edges of each undefined face on its own, without the six directional
            // lists.
            UndefinedSideBoundingFaces.ForEach(x => DrawUtils.DrawFaceEadges(doc, x.F));
        }

        /// <summary>
        /// Проверяет лежат ли грани на одной из сторон
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public bool CurvesAreOnSideFace(List<Curve> curves)
        {
            // Returns true only when every curve lies on some face of one side; the curves may
            // spread over several faces of that side but not over two sides. Left and right faces
            // are not considered.
            if (!BottomFaces.IsNullOrEmptyIList())
            {
                // All is true for an empty sequence, so an empty curve list returns true as soon
                // as the bottom list is non-empty.
                if (curves.All(x => BottomFaces.Any(f => FaceUtils.IsOnFace(f.F, x))))
                { return true; }
            }
            if (!TopFaces.IsNullOrEmptyIList())
            {
                if (curves.All(x => TopFaces.Any(f => FaceUtils.IsOnFace(f.F, x))))
                { return true; }
            }
            if (!BackFaces.IsNullOrEmptyIList())
            {
                if (curves.All(x => BackFaces.Any(f => FaceUtils.IsOnFace(f.F, x))))
                { return true; }
            }
            if (!FrontFaces.IsNullOrEmptyIList())
            {
                if (curves.All(x => FrontFaces.Any(f => FaceUtils.IsOnFace(f.F, x))))
                { return true; }
            }
            // False when no single side among bottom, top, back and front holds all the curves.
            return false;

        }

        /// <summary>
        /// Tests whether any bottom, top, back or front face lies on the given plane, in that
        /// order, stopping at the first hit; left, right, corner and undefined faces are ignored.
        /// </summary>
        public bool IsAnyFaceOnPlane(Plane p)
        {
            // A null plane returns false without testing any face.
            if (p != null)
            {
                if (!BottomFaces.IsNullOrEmptyIList())
                {
                    if (BottomFaces.Any(f => PlaneUtils.IsFaceOnPlane(f.F, p))) { return true; }
                }
                if (!TopFaces.IsNullOrEmptyIList())
                {
                    if (TopFaces.Any(f => PlaneUtils.IsFaceOnPlane(f.F, p))) { return true; }
                }
                if (!BackFaces.IsNullOrEmptyIList())
                {
                    if (BackFaces.Any(f => PlaneUtils.IsFaceOnPlane(f.F, p))) { return true; }
                }
                if (!FrontFaces.IsNullOrEmptyIList())
                {
                    if (FrontFaces.Any(f => PlaneUtils.IsFaceOnPlane(f.F, p))) { return true; }
                }
            }
            return false;
           
        }
        /// <summary>
        /// Возвращает списко грани определенной позииции
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public List<FaceInfo>GetFacesByPosition(CutPosition pos)
        {
            // The returned list is the live field, not a copy, so adding to it changes this
            // object. The pairs match the alias properties: TopSide gives FrontFaces and FenceSide
            // gives TopFaces.
            switch (pos)
            {
                case CutPosition.TableSide: return BackFaces;
                case CutPosition.FenceOpSide: return BottomFaces;
                case CutPosition.TopSide: return FrontFaces;
                case CutPosition.Left: return LeftFaces;
                case CutPosition.Right: return RightFaces;
                case CutPosition.FenceSide: return TopFaces;
                // None and any value not listed above return null instead of an empty list, so
                // callers must check for null.
                default: return null;
            }
        }

        /// <summary>
        /// Находит плоскость по указанной нормали
        /// </summary>
        /// <param name="normal"></param>
        /// <returns></returns>
        public Plane FindPlaneByNormal(XYZ normal, ref CutPosition position)
        {
            // All six sides are tested, and each match overwrites position and faceInfoRes, so the
            // last matching side in the order left, right, top, bottom, front, back wins. For
            // example, if a Left face and a Front face both match the normal, position ends as
            // TopSide and the plane comes from the Front face.
            FaceInfo faceInfoRes = null;
            // Normals are compared with IsTwoPointsEqualByDoubleComparison. Opposite vectors do
            // not match, so a reversed normal finds the face on the other side, if any.
            if (!LeftFaces.IsNullOrEmptyIList() && LeftFaces.Any(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.Left;
                faceInfoRes = LeftFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            if (!RightFaces.IsNullOrEmptyIList() && RightFaces.Any(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.Right;
                faceInfoRes = RightFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            if (!TopFaces.IsNullOrEmptyIList() && TopFaces.Any(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.FenceSide;
                faceInfoRes = TopFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            if (!BottomFaces.IsNullOrEmptyIList() && BottomFaces.Any(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.FenceOpSide;
                faceInfoRes = BottomFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            if (!FrontFaces.IsNullOrEmptyIList() && FrontFaces.Any(ff=>ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.TopSide;
                faceInfoRes = FrontFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            // Back is tested last, so a matching back face takes precedence over every other side.
            if (!BackFaces.IsNullOrEmptyIList() && BackFaces.Any(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal)))
            {
                position = CutPosition.TableSide;
                faceInfoRes = BackFaces.Find(ff => ff.N.IsTwoPointsEqualByDoubleComparison(normal));
            }
            // With no match, position keeps the value the caller passed in by ref, and null is
            // returned.
            if (faceInfoRes == null)
            {
                return null;
            }
            else
            {
                // Within the winning list, the plane comes from the first face with a matching
                // normal.
                return faceInfoRes.PlaneByCenter;
            }
        }
        /// <summary>
        /// Возвращает копию BoundingFaces
        /// </summary>
        /// <returns></returns>
        public BoundingFaces GetCopy()
        {
            // FindAll builds a new list for each side with null entries dropped. Adding to or
            // removing from the copy's lists leaves this object's lists unchanged. The FaceInfo
            // objects themselves are shared, and a null list stays null in the copy.
            return new BoundingFaces()
            {
                BottomFaces = BottomFaces?.FindAll(x => x != null),
                TopFaces = TopFaces?.FindAll(x => x != null),
                LeftFaces = LeftFaces?.FindAll(x => x != null),
                RightFaces = RightFaces?.FindAll(x => x != null),
                BackFaces = BackFaces?.FindAll(x => x != null),
                FrontFaces = FrontFaces?.FindAll(x => x != null),
                UndefinedSideBoundingFaces = UndefinedSideBoundingFaces?.FindAll(x => x != null),
                CornerFaces = CornerFaces?.FindAll(x => x != null)
            };
        }

        /// <summary>
        /// Тру если срезы находятся на левой стороне
        /// </summary>
        /// <param name="cut"></param>
        /// <returns></returns>
        public bool ContainsLeft(CutInfo cut)
        {
            // Builds a one-element position list and delegates to ContainsSide, so it returns true
            // when FindCutPositions reports Left for the cut's faces.
            return ContainsSide(cut, new List<CutPosition>() { CutPosition.Left });
        }

        /// <summary>
        /// Тру если срезы находятся на правой стороне
        /// </summary>
        /// <param name="cut"></param>
        /// <returns></returns>
        public bool ContainsRight(CutInfo cut)
        {
            // Same as ContainsLeft, but it looks for the Right position instead.
            return ContainsSide(cut, new List<CutPosition>() { CutPosition.Right });
        }

        /// <summary>
        /// Тру если срезы находятся на одной из двух сторон
        /// </summary>
        /// <param name="cut"></param>
        /// <returns></returns>
        public bool ContainsLeftOrRight(CutInfo cut)
        {
            // True when either Left or Right appears among the cut's positions; one of the two is
            // enough.
            return ContainsSide(cut, new List<CutPosition>() { CutPosition.Left, CutPosition.Right });
        }

        /// <summary>
        /// Общий метод проверяет лежит ли срез на одной из сторон позиций
        /// </summary>
        /// <param name="cut"></param>
        /// <param name="positions"></param>
        /// <returns></returns>
        private bool ContainsSide(CutInfo cut, List<CutPosition> positions)
        {
            // A null cut returns false before CutFaces is read; a cut with no faces also returns
            // false.
            if (cut == null || cut.CutFaces.IsEmpty())
            { return false; }
            var cp = FindCutPositions(cut.CutFaces);
            // FindCutPositions maps the cut faces to positions by their joined faces' GUIDs. The
            // result is true when any of those positions is in the requested set.
            return cp.Any(x => positions.Any(position => x == position));
        }

    }
}
