using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening
{
    /// <summary>
    ///     The horizontal split lines of a sheathing part at the top and bottom of each opening of the splitting
    ///     frames: the opening's top side moved up by the sheathing's top offset for that opening, its bottom side
    ///     moved down by the bottom offset, each stretched over the left and right offsets. A bottom the opening
    ///     has not (a door standing on the frame's bottom) gives no line.
    /// </summary>
    public class SplitHorizontallyOnOpeningTopBottom
    {
        private readonly Document _doc;
        private readonly List<SplitByFrame> _splitByFrames;
        private readonly Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> _additionalOpeningOffset;

        private readonly Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings>
            _getOpeningSettings;

        public SplitHorizontallyOnOpeningTopBottom(Document doc, List<SplitByFrame> splitByFrames,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> additionalOpeningOffset,
            Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> getOpeningSettings)
        {
            _doc = doc;
            _splitByFrames = splitByFrames;
            _additionalOpeningOffset = additionalOpeningOffset;
            _getOpeningSettings = getOpeningSettings;
        }

        public List<SplittingCurve> Generate()
        {
            var result = new List<SplittingCurve>();

            if (_splitByFrames == null)
            {
                return result;
            }

            foreach (SplitByFrame splitByFrame in _splitByFrames)
            {
                var fv = splitByFrame.Frame.CommonWallFrameInfo.FrameV;

                foreach (FrameOpening frameOpening in splitByFrame.Frame.FrameOpenings)
                {
                    foreach (FrameOpening opening in frameOpening.GetSingleFrameOpenings())
                    {
                        try
                        {
                            AddOpeningTopBottomLines(opening, fv, result);
                        }
                        catch
                        {
                            // an opening without a readable outline gives no lines
                        }
                    }
                }
            }

            return result;
        }

        private void AddOpeningTopBottomLines(FrameOpening opening, FrameVectorBase fv, List<SplittingCurve> result)
        {
            var openingType = SheathingAdditionalOpeningOffset.MapCategoryToSheathingOpeningType(opening.OpeningInfo.CategoryOfOpening);
            var settings = _getOpeningSettings?.Invoke(openingType, _additionalOpeningOffset, opening.OpeningInfo.Width, opening.OpeningInfo.OpeningUID);

            double top = settings?.TopOffset ?? 0;
            double bottom = settings?.BottomOffset ?? 0;
            double left = settings?.LeftOffset ?? 0;
            double right = settings?.RightOffset ?? 0;

            opening.OpeningInfo.SetTopPoint(fv.BottomToTop);

            if (opening.OpeningInfo.IsOpeningTopSideValid())
            {
                Line topLine = opening.OpeningInfo.GetTopLine(fv).MoveLine(fv.BottomToTop * top);
                result.Add(new SplittingCurve(topLine.LengthenLine(left, right), "Header"));
            }

            if (opening.OpeningInfo.IsOpeningBottomSideValid())
            {
                Line bottomLine = opening.OpeningInfo.GetBottomLine(fv).MoveLine(fv.BottomToTop.Negate() * bottom);
                result.Add(new SplittingCurve(bottomLine.LengthenLine(left, right), "Sill"));
            }
        }
    }
}
