using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.CncUtils.BuisnessLogic.FileWritters.Base;
using LanmeNo.CncUtils.BuisnessLogic.FileWritters.Csv;
using LanmeNo.CncUtils.ExportDestination.Model;
using LanmeNo.CncUtils.ExportDestination.Profiles;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Revit.Extentions;

namespace LanmeNo.CncUtils.HowickV2
{
    public interface ICncExporter
    {
        void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType)
            where T : CNCElement;
    }
}
