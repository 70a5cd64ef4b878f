/*
 * Pairs a framing layer and a paneling layer under one base object built from the same layers.
 * Create sets the base layers, then SetFramingLayer and SetPartsLayer attach the two parts and
 * return this for chaining.
 */
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.GeometryAnalyzer.Models;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Описание совмещенного слоя фрейма
    /// </summary>
    public class ParsedLayerCombined : ParsedLayerBase
    {
        private ParsedLayerCombined()
        { }

        public IParsedFramingLayer Framings { get; private set; }
        public IParsedPanelingLayer Panels { get; private set; }

        public static ParsedLayerCombined Create(FrameLayerM layer) => Create(new List<FrameLayerM> { layer });

        public static ParsedLayerCombined Create(List<FrameLayerM> layers) => new ParsedLayerCombined().SetLayers(layers) as ParsedLayerCombined;

        public ParsedLayerCombined SetFramingLayer(IParsedFramingLayer framingLayer)
        {
            Framings = framingLayer;
            return this;
        }

        public ParsedLayerCombined SetPartsLayer(IParsedPanelingLayer panelLayer)
        {
            Panels = panelLayer;
            return this;
        }

        /// <summary>
        /// Member outlines come only from the framing part, so SetFramingLayer must run first;
        /// otherwise this throws on the null reference.
        /// </summary>
        public override List<MemberPositionOutline> GetMemberPositionOutlines()
        {
            return Framings.GetMemberPositionOutlines();
        }
    }
}
