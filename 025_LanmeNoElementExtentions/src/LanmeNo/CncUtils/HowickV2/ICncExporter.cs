/*
 * Declares one operation that exports a list of CNC elements for a given CNC type.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.CncUtils.HowickV2
{
    public interface ICncExporter
    {
        /// <summary>
        /// filePath is passed by ref, so an implementation can reassign the caller's path.
        /// </summary>
        void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType)
            where T : CNCElement;
    }
}
