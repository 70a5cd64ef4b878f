/*
 * Sheathing or paneling layer that stores sheets, raw boards, panel contours, the main contour,
 * glue lines and nailing lines on top of the base layer data, and is built only through its Create
 * factories.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// Описание слоя фрейма
    /// </summary>
    public class ParsedLayerPaneling : ParsedLayerBase, IParsedPanelingLayer
    {
        private ParsedLayerPaneling()
        { }

        public List<IParsedSheat> Sheets { get; set; } = new();
        /// <summary>
        /// Only Sheets starts as an empty list; this and the other collections stay null until a
        /// caller assigns them.
        /// </summary>
        public List<ParsedRawSheathingBoard> RawSheathingBoards { get; set; }

        public List<ProfileByVectors> PanelingContours { get; set; }

        /// <summary>
        /// Основной профиль прочих панелей
        /// </summary>
        public ProfileByVectors LayerMainContour { get; set; }

        /// <summary>
        /// Линии нэйлинга слоя обшивки
        /// </summary>
        public NailingLinesProviderResult SheathingNailing { get; set; }

        public static ParsedLayerPaneling Create(FrameLayerM layer) => Create(new List<FrameLayerM> { layer });

        /// <summary>
        /// SetLayers returns this same instance, so the as cast always succeeds.
        /// </summary>
        public static ParsedLayerPaneling Create(List<FrameLayerM> layers) => new ParsedLayerPaneling().SetLayers(layers) as ParsedLayerPaneling;

        public List<Curve> GlueLines { get; set; }
    }
}
