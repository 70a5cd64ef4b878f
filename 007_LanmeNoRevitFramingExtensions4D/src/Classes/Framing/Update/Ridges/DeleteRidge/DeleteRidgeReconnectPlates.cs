/*
 * Defers plate reconnection around ridge blocks that would run into opening elements.
 * IsAllowedToPlace and CornerCrippleRidgeMissesOpeningBottom query the protection zones along a
 * ridge insertion line and pick the opening box nearest the corner. They then queue a
 * DeleteRidgeReconnectPlatesData entry through ReconnectPlates. Nothing in the model changes until
 * Reconnect replays the queue in insertion order. All these calls share the queue and the
 * document, frame vectors and boxes given to the constructor.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge
{
    public class DeleteRidgeReconnectPlates
    {
        public static bool Enable = true;
        /// <summary>
        /// Holds pending reconnections in the order they were found. Entries are only ever added,
        /// so calling Reconnect again replays them.
        /// </summary>
        readonly System.Collections.Generic.List<DeleteRidgeReconnectPlatesData> _cornersToReconnect = [];
        private readonly LanmeNo.GeometryAnalyzer.ValueObjects.FrameVectorBase _fv;
        private readonly ProtectionZones _protectionBounds;

        protected readonly System.Collections.Generic.List<LanmeNo.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> _openingBoxes;
        private readonly Autodesk.Revit.DB.Document _doc;

        /// <summary>
        /// Keeps references to the caller's objects, so later changes to the openingBoxes list are
        /// seen by IsAllowedToPlace.
        /// </summary>
        public DeleteRidgeReconnectPlates(Autodesk.Revit.DB.Document doc, LanmeNo.GeometryAnalyzer.ValueObjects.FrameVectorBase fv, List<OrientedXYZBox> openingBoxes, ProtectionZones protectionBounds)
        {
            _doc = doc;
            _fv = fv;
            _openingBoxes = openingBoxes;
            _protectionBounds = protectionBounds;
        }

        public bool IsAllowedToPlace(Line insertLine, CustomJoinItemAnalyzed item, CornerRidgeHelper connectedPlatesInfo, 
            bool isCrippleRidge = false)
        {
            // b is true when the insert line, sized by the item's symbol and oriented by
            // _fv.LeftToRight, clears every opening box. It is the result unless a reconnection is
            // queued.
            var b = !OrientedXyzBoxUtils
                .IsIntersectingBoxesBySolidBound(insertLine, _openingBoxes, item?.Symbol?.Symbol, item, _fv.LeftToRight);
            try
            {
                if (!b|isCrippleRidge)
                {
                    {
                        var number = item.Item.JoinItemDefinition.Count;
                        // An item counts as last when its group position equals the definition
                        // count, e.g. Count 3 with IndexInGroup 3 and Index 1 or 2. Only the last
                        // higher-side ridge item can trigger reconnection.
                        var isLast = item.Index < number && item.IndexInGroup == number;
                        if (JoinItemPositionUtils.IsRidgeHigherSide(item.Item.JoinItemDefinition.Position) && isLast)
                        {
                            var boxes = _protectionBounds
                                .GetIntersectedSeparateOpeningElementsRidge(insertLine, item?.Symbol?.Symbol, _fv,
                                    item.Item.JoinItemDefinition.Rotate90, false);

                            if (boxes.Any())
                            {
                                var reconnectHigher = true;
                                var offset = ProtectionZones.GetOffset(item?.Symbol?.Symbol,
                                    item.Item.JoinItemDefinition.Rotate90);
                                // The line is shifted toward the lower side by the symbol's
                                // offset, and its end point becomes the reference for measuring
                                // each opening box.
                                var line2 = insertLine.MoveLine(connectedPlatesInfo.VectorToLowerSide * offset);
                                var cornerProfilePoint = line2.EndPoint();

                                var box = boxes.FirstOrDefault();

                                if (boxes.Count>1)
                                {
                                    // Each box is ranked by the signed distance from that point to
                                    // the location-curve start of its first member element,
                                    // measured toward the higher side.
                                    var ranked = boxes.Select(box =>
                                        new
                                        {
                                            box,
                                            dist = cornerProfilePoint.GetDistanceInVerctorWithSign(
                                                LocationUtils.GetLocationCurvesStartPoint(CollectorUtils
                                                    .GetElement(_doc, box.members
                                                        .FirstOrDefault()?.ElemenUid)),
                                                connectedPlatesInfo.VectorToLowerSide.Negate())
                                        }
                                    ).ToList();
                                    // Prefer the nearest box on the higher side: distances 0.3,
                                    // 1.0 and -0.1 pick 0.3. If none is positive, take the largest
                                    // distance and reconnect on the lower side: -0.5 and -0.2 pick
                                    // -0.2.
                                    box = ranked.Where(a => a.dist.IsMoreThenZero()).OrderBy(a => a.dist).Select(a =>
                                        a.box).FirstOrDefault();
                                    if (box == null)
                                    {
                                        box = ranked.OrderByDescending(a => a.dist).Select(a => a.box).FirstOrDefault();
                                        reconnectHigher = false;
                                    }
                                }
                                else
                                {
                                    // With one box, the lower side is used only when its distance
                                    // is negative. A zero or positive distance keeps
                                    // reconnectHigher true.
                                    if (cornerProfilePoint.GetDistanceInVerctorWithSign(
                                            LocationUtils.GetLocationCurvesStartPoint(CollectorUtils.GetElement(_doc,
                                                box.members.FirstOrDefault()
                                                    ?.ElemenUid)),
                                            connectedPlatesInfo.VectorToLowerSide.Negate()).IsLessAndNotEqual(0))
                                    {
                                        reconnectHigher = false;
                                    }
                                }

                                ReconnectPlates(connectedPlatesInfo, box, reconnectHigher, line2);
                                // Once a reconnection is queued, the item is not placed, whatever
                                // b says.
                                return false;
                            }
                        }
                    }
                }
            }
            catch
            {
                
            }
            
            // Reached when no reconnection was queued or the block above threw, so the opening
            // test alone decides.
            return b;
        }



        public void CornerCrippleRidgeMissesOpeningBottom(Line insertLine, 
            CornerRidgeHelper connectedPlatesInfo, CustomConnectionBase ridgeBlock, 
            double currentLayerWidth)
        {
            try
            {
                // Only the first higher-side item with a nonzero count is used. If none exists,
                // item is null, the following access throws into the catch, and nothing is queued.
                var item =ridgeBlock.Definition.Items.FirstOrDefault(x=> x.JoinItemDefinition.Count>0 && JoinItemPositionUtils.IsRidgeHigherSide(x.JoinItemDefinition.Position));
                // The analyzer resolves that item's symbol for the given layer width, and the
                // symbol sizes both the zone query and the offset.
                CustomJoinAnalyzer customjoinAnalyzer = new(ridgeBlock, currentLayerWidth, _doc,null,null,null);
                var symbol = customjoinAnalyzer.GetItemSymbol(item);
                
                var boxes = _protectionBounds.GetIntersectedSeparateOpeningElementsRidge(insertLine, symbol?.Symbol, _fv,
                    item.JoinItemDefinition.Rotate90, false);

                if (boxes.Any())
                {
                    var offset = ProtectionZones.GetOffset(symbol?.Symbol, item.JoinItemDefinition.Rotate90);
                    var line2 = insertLine.MoveLine(connectedPlatesInfo.VectorToLowerSide * offset);
                    var cornerProfilePoint = line2.EndPoint();

                    var box = boxes.FirstOrDefault();

                    if (boxes.Count>1)
                    {
                        // There is no lower-side fallback here. If no box has a positive distance,
                        // box becomes null, ReconnectPlates throws inside its own catch, and
                        // nothing is queued.
                        box = boxes.Select(box =>
                            new
                            {
                                box,
                                dist = cornerProfilePoint.GetDistanceInVerctorWithSign(
                                    LocationUtils.GetLocationCurvesStartPoint(CollectorUtils
                                        .GetElement(_doc, box.members
                                            .FirstOrDefault()?.ElemenUid)),
                                    connectedPlatesInfo.VectorToLowerSide.Negate())
                            }
                        ).Where(a => a.dist.IsMoreThenZero()).OrderBy(a => a.dist).Select(a =>
                            a.box).FirstOrDefault();
                    }

                    // The higher side is always requested here.
                    ReconnectPlates(connectedPlatesInfo, box, true, line2);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Looks up the element of the box's first member and stores it with the corner, side flag
        /// and shifted line. The element is cast to FamilyInstance, which gives null for other
        /// element types.
        /// </summary>
        private void ReconnectPlates(CornerRidgeHelper corner, 
            OrientedBoundingBoxFromElements boxDeletingRidge, bool reconnectHigher, Line cornerProfileLine)
        {
            try
            {
                _cornersToReconnect.Add(new DeleteRidgeReconnectPlatesData(corner,
                    CollectorUtils.GetElement(_doc, boxDeletingRidge.members.FirstOrDefault()?.ElemenUid) as FamilyInstance,
                    reconnectHigher,cornerProfileLine));
            }
            catch
            {
                
            }
        }

        public void Reconnect(Document doc)
        {
            try
            {
                // Entries run in the order they were queued, and an exception in one stops the
                // rest.
                foreach (DeleteRidgeReconnectPlatesData deleteRidgeReconnectPlatesData in _cornersToReconnect)
                {
                    deleteRidgeReconnectPlatesData.Reconnect(doc);
                }
            }
            catch
            {
                
            }
        }
    }
}
