/*
 * Cross-laminated panel layer that adds sheets, raw sheathing boards, beams with cuts, glue lines
 * and nailing results to the base layer data. The private constructor leaves the Create factories
 * as the only way to build it. Both factories pass through SetLayers, so the layers are set from
 * the start.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Описание слоя фрейма
    /// </summary>
    public class ParsedLayerCLT : ParsedLayerBase, IParsedPanelingLayer
    {
        private ParsedLayerCLT()
        { }

        public List<IParsedSheat> Sheets { get; set; } = new();

        public List<ParsedRawSheathingBoard> RawSheathingBoards { get; set; } = new();

        public List<IParsedBeamWithCuts> ParsedBeams { get; set; } = new();

        public List<Curve> GlueLines { get; set; } = new();

        /// <summary>
        /// Линии нэйлинга слоя обшивки
        /// </summary>
        public NailingLinesProviderResult SheathingNailing { get; set; }

        /// <summary>
        /// Unlike the list properties above, stays null until assigned.
        /// </summary>
        public List<Curve> TouchingProfileSides { get; set; }

        public static ParsedLayerCLT Create(FrameLayerM layer) => Create(new List<FrameLayerM> { layer });

        public static ParsedLayerCLT Create(List<FrameLayerM> layers) => new ParsedLayerCLT().SetLayers(layers) as ParsedLayerCLT;
    }
}
