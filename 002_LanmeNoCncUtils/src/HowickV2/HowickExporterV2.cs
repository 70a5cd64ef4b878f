/*
 * Extends the base exporter to the version 2 format. It writes a VERSION line after UNIT. On each
 * COMPONENT line, before the commands, it adds a profile block (C, web height, flange width, TF
 * and grade) and two points of the member in the frame's 2D coordinates. The coordinate frame is
 * built once per exporter, from a wall frame and its host or from a truss, and every member's line
 * is mapped through it. Lengths go through the base unit helpers, which depend on InitUnits;
 * ExportDataInner runs it before any member is written.
 */
using System.IO;
using LanmeNo.CncUtils.ScottsdaleCnc.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickExporterV2 : HowickExporter
    {
        #region members
        private readonly IScottsdaleCncFrame _scottsdaleCncFrame;
        #endregion

        #region constructors
        public HowickExporterV2(CNCElementCollection cncElementCollection, Document doc, TotalFrame frame, bool isInverseLabels, bool isInverseCommands, 
            System.Lazy<System.Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists)
            : base(cncElementCollection, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists)
        {
            // The frame manager is looked up from the frame's host in the document. This happens
            // at construction, before any file is opened.
            _scottsdaleCncFrame = new ScottsdaleCncFrame(doc, frame, WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame));
        }
 
        public HowickExporterV2(CNCElementCollection cncElementCollection, Truss truss, bool isInverseLabels, bool isInverseCommands, 
            System.Lazy<System.Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists)
            : base(cncElementCollection, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists)
        {
            _scottsdaleCncFrame = new ScottsdaleTrussCncFrame(truss.Document, truss);
        }
        #endregion

        #region method
        /// <summary>
        /// Adds text such as ,C,89.00,41.00,0.75,none after the COMPONENT fields, where none stands
        /// for a missing material grade. An exception reaches the caller of ExportData, so a missing
        /// or partly written profile block or coordinates fails the export instead of passing.
        /// </summary>
        protected override void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
        {
            var webHeightAsString = ToOutupUnitsRoundedAsString(member.InstanceElement.GetH());
            var flangeWidthAsString = ToOutupUnitsRoundedAsString(BeamUtils.GetBeamBf(member.InstanceElement));
            var tfAsString = ToOutupUnitsRoundedAsString(BeamUtils.GetTF(member.InstanceElement));
            var grade = (new HowickV2GradeProvider()).GetGrade(member);
            writer.Write(Separator + "C" + Separator + webHeightAsString + Separator + flangeWidthAsString + Separator + tfAsString + Separator + grade);

            // Each end point of LenghtenedLine is passed twice, so all four corners start on
            // that line. PrepareBeamModelCoordinates maps them into the frame's coordinates,
            // and only the two bottom corners are written.
            var beamModelInit = new OrcaCnc.Model.BeamModel(
                member.LenghtenedLine.GetEndPoint(0),
                member.LenghtenedLine.GetEndPoint(0),
                member.LenghtenedLine.GetEndPoint(1),
                member.LenghtenedLine.GetEndPoint(1));
            var coordinatesPoints = _scottsdaleCncFrame.PrepareBeamModelCoordinates(beamModelInit);
            var x1 = GetCoord(coordinatesPoints.BottomLeft.X);
            var y1 = GetCoord(coordinatesPoints.BottomLeft.Y);
            var x2 = GetCoord(coordinatesPoints.BottomRight.X);
            var y2 = GetCoord(coordinatesPoints.BottomRight.Y);
            writer.Write($",{To3DigitsDecimalPlace(x1)},{To3DigitsDecimalPlace(y1)},{To3DigitsDecimalPlace(x2)},{To3DigitsDecimalPlace(y2)}");
        }

        private string GetGrade(CNCElement member)
        {
            if (DocumentUtils.GetDocumentDisplayUnits(_cncElementCollection.DocHolder.CurrentProjectDocument) == DisplayUnit.IMPERIAL)
            {
                return member.InstanceElement.Symbol.GetParameterValueString("FM Mils");
            }
            
            return ToOutupUnitsRoundedAsString(member.InstanceElement.Symbol.GetParameterValueAsDoubleNotNullable("FM BMT"));
        }

        /// <summary>
        /// Called by the base header right after UNIT, and only when the file is new.
        /// </summary>
        protected override void AfterUnitsHeader(TextWriter writer)
        {
            writer.WriteLine("VERSION,2.0");
        }

        /// <summary>
        /// Converts from internal units into the unit chosen by InitUnits and rounds to its
        /// precision. To3DigitsDecimalPlace then pads the result, so 1.5 becomes 1.50 in metric.
        /// </summary>
        private double GetCoord(double coord2d)
        {
            var doubleUnitCovertor = MyUnit.CovertFromAPI(_dutForExport, coord2d);
            return Math.Round(doubleUnitCovertor, _numberOfDigitsAfterSeparator);
        }
        #endregion
    }
}
