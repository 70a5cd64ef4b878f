/*
 * Picks the exporter for a CNC type. HOWICK_USE_V2 gives the extended exporter, which needs frame
 * or truss geometry for member coordinates. Any other type gives the base exporter, which ignores
 * the document, frame and truss. The two overloads serve wall frames and trusses, and all other
 * arguments are passed through unchanged.
 */
using LanmeNo.CncUtils.ScottsdaleCnc.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.CncUtils.HowickV2
{
    public static class HowickExporterFactory
    {
        public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Document doc, TotalFrame frame, bool isInverseLabels, bool isInverseCommands,
            System.Lazy<System.Func<Element,DocumentContainer, string,string>> exportFileNameProvider, bool deleteFileIfExists)
        {
            // The V2 exporter builds its coordinate frame in its constructor, so an exception
            // thrown there reaches the caller of Create.
            if (cncType == CncType.HowickV2)
            {
                return new HowickExporterV2(cncFrame, doc, frame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists);
            }

            return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists);
        }

        public static ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Truss truss, bool isInverseLabels, bool isInverseCommands,
            System.Lazy<System.Func<Element,DocumentContainer, string,string>> exportFileNameProvider, bool deleteFileIfExists)

        {
            // A truss supplies its own document to the V2 exporter, so this overload needs no
            // document argument.
            if (cncType == CncType.HowickV2)
            {
                return new HowickExporterV2(cncFrame, truss, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists);
            }

            return new HowickExporter(cncFrame, isInverseLabels, isInverseCommands, exportFileNameProvider, deleteFileIfExists);
        }
    }
}
