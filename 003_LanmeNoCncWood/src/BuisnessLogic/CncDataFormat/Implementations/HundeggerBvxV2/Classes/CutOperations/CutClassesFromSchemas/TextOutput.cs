/*
 * Builds text-marking operations for framing elements and serializes them as TextOutput XML
 * attributes. CreateMarkOperation takes the element's marking rule from the exporter configuration
 * and generates the label text. It then picks the reference side and measures the element's cross
 * size between the side planes found for that side. Finally it passes the position, cross size and
 * text height to CreateTextOutput, which converts them to millimetres and fixes the placement.
 * Every failure path yields an empty list instead of throwing.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas;

[Serializable]
[XmlRoot(Namespace = "", IsNullable = false)]
public class TextOutput : OperationBaseBvx
{
    /// <summary>
    /// A new instance sets the inherited Version to this fixed string, so every TextOutput carries
    /// it without the caller setting it.
    /// </summary>
    public TextOutput()
    {
        Version = "2.1.9";
    }

    [XmlAttribute]
    public double X { get; set; }

    [XmlAttribute]
    public double Y { get; set; }

    [XmlAttribute]
    public double Z { get; set; }

    [XmlAttribute]
    public double RotationX { get; set; }

    [XmlAttribute]
    public double RotationY { get; set; }

    [XmlAttribute]
    public double RotationZ { get; set; }

    [XmlAttribute]
    public TextOutputTextDirection TextDirection { get; set; }

    [XmlAttribute]
    public double Height { get; set; }

    [XmlAttribute]
    public TextOutputPlacementX PlacementX { get; set; }

    [XmlAttribute]
    public AlignmentType HAlign { get; set; }

    /// <summary>
    /// HAlign is written only when this flag is true. The flag defaults to false, so alignment is
    /// omitted unless it is set on purpose. VAlignSpecified and PlungeDepthSpecified gate their
    /// values in the same way.
    /// </summary>
    [XmlIgnore]
    public bool HAlignSpecified { get; set; }

    [XmlAttribute]
    public TextOutputPlacementY PlacementY { get; set; }

    [XmlAttribute]
    public TextOutputVAlign VAlign { get; set; }

    [XmlIgnore]
    public bool VAlignSpecified { get; set; }

    [XmlAttribute]
    public string Text { get; set; }

    [XmlAttribute]
    public FontStyleBvxEnum FontStyle { get; set; }

    /// <summary>
    /// This default means a label gets this font family unless the caller overrides it.
    /// </summary>
    [XmlAttribute]
    public string FontFamily { get; set; } = "Arial";

    [XmlAttribute]
    public double PlungeDepth { get; set; }

    [XmlIgnore]
    public bool PlungeDepthSpecified { get; set; }

    /// <summary>
    /// These bools have no Specified flags, so they are always written, as false by default.
    /// </summary>
    [XmlAttribute]
    public bool PrintWithFrame { get; set; }

    [XmlAttribute]
    public bool FrameLocked { get; set; }

    [XmlAttribute]
    public bool PositionXLocked { get; set; }

    [XmlAttribute]
    public bool PositionYLocked { get; set; }

    public static List<TextOutput> CreateMarkOperation(IParsedElement parsedElement,
        FrameAnalyzerConfiguration frameAnalyzerConfig, DocumentContainer docH)
    {
        var listResult = new List<TextOutput>();
        try
        {
            // With no marking configuration there is nothing to mark, so the empty list is
            // returned rather than null.
            if (frameAnalyzerConfig?.MarkingConfig == null) return listResult;
            var cncElementType = HelperUtils.DefineCncElementType(parsedElement.E, null);

            var markingRule = frameAnalyzerConfig.MarkingConfig.GetMarkingConfigForElementType(cncElementType);
            // Marking goes ahead only when MarkMembers is exactly true. Both null and false take
            // the early return.
            if (markingRule?.CommonNamingRule?.MarkMembers != true) return listResult;


            var text = markingRule.GenerateMarkLabelName(parsedElement.E, "", docH);
            // An empty or whitespace-only label produces no operation.
            if (string.IsNullOrWhiteSpace(text)) return listResult;

            var referenceSide = OperationsBuilder.GetTextReferenceSide(markingRule.CommonNamingRule.MarkingSide);
            var cutPos = OperationsBvx.GetCutPosition(referenceSide);
            var boundingPlane = parsedElement.BP.GetBoundingPlaneByPosition(cutPos);


            Plane? pl1 = null;
            Plane? pl2 = null;

            // The two planes are filled in through ref. Their distance, measured below, becomes
            // the cross-axis value and also the cap on text height.
            parsedElement.BP.FindLeftRightSidePlanesForCutPossition(boundingPlane, ref pl1, ref pl2);

            // The configured offset is used unless it is at least the element length; then a tenth
            // of the length is used. For example, with length 3.0 and offset 5.0 the offset is
            // 0.3, while with offset 1.0 it stays 1.0.
            var textOffSet =
                markingRule.MarkLabelNamingRule.TextPositioningRule.TextPositionOffset.IsMoreOrEqual(
                    parsedElement.L_by_Solids)
                    ? parsedElement.L_by_Solids / 10
                    : markingRule.MarkLabelNamingRule.TextPositioningRule.TextPositionOffset;

            TextPositioningType crossAxis =
                markingRule.MarkLabelNamingRule.TextPositioningRule.TextPlacement;

            // Anything thrown before Add, including in this call, reaches the catch below. So the
            // list holds either exactly one operation or none.
            var runTextOutput = CreateTextOutput(parsedElement.Doc, textOffSet,
                pl1.DistanceTo(pl2), referenceSide, text,
                markingRule.MarkLabelNamingRule.TextPositioningRule.HeightOfText
            );
            listResult.Add(runTextOutput);
        }
        catch (Exception ex)
        {
            // Errors are only traced, and the caller gets the empty list.
            System.Diagnostics.Trace.TraceError($"TextOutput.CreateMarkOperation: {ex}");
        }

        return listResult;
    }


    public static TextOutput CreateTextOutput(Document doc, double lengthMeas, double crossMeas, int referenceSide,
        string text, double fontSize = 0.0656167979002625)
    {
        // FrameId carries the reference side. X and Y come from the length offset and the cross
        // measure, both converted through MyUnit to millimetres.
        var runTextOutput = new TextOutput
        {
            FrameId = referenceSide,
            Text = text,
            X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(lengthMeas, doc, 9),
            Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(crossMeas, doc, 9)
        };

        // The text height is capped at the cross measure so the text is no taller than the face.
        // For example, a cross measure of 0.05 cuts the default height down to 0.05. A zero cross
        // measure skips the cap, so the height never collapses to 0.
        if (!DoubleUtilities.IsDoublesEqual(crossMeas, 0) && fontSize > crossMeas)
            fontSize = crossMeas;

        runTextOutput.Height = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(fontSize, doc, 9);
        // The placement is fixed to max along X and min along Y for every label; callers cannot
        // change it through this method.
        runTextOutput.PlacementX = TextOutputPlacementX.pmMax;
        runTextOutput.PlacementY = TextOutputPlacementY.pmMin;

        return runTextOutput;
    }
}
