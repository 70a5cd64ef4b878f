using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.GravityPoint;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    /// <summary>
    /// Collects the warnings of an assembly create/update run into the shared report log
    /// (GravityPointErrorLoger's items) and shows the report at the end.
    /// </summary>
    public static class AssemblyErrorLoger
    {
        public static void Init()
        {
            GravityPointErrorLoger.Init();
        }

        public static void InitCurrent(Element mainElement)
        {
            GravityPointErrorLoger.InitCurrent(mainElement);
        }

        public static void Log(ReportItemType typeOfLogItem, View v, string subMessage)
        {
            GravityPointErrorLoger.Log(typeOfLogItem, v, subMessage);
        }

        /// <summary>Logs every element of the assembly whose mass could not be calculated.</summary>
        public static void Log(ReportItemType typeOfLogItem,
            Tuple<AssemblyInstance, List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>> assemblyAndFailedElements)
        {
            if (assemblyAndFailedElements?.Item2 == null)
                return;
            foreach (var failed in assemblyAndFailedElements.Item2)
                GravityPointErrorLoger.Log(typeOfLogItem, failed, assemblyAndFailedElements.Item1);
        }

        public static bool ShowReportIfHasAnyItems()
        {
            return GravityPointErrorLoger.ShowReportIfHasAnyItems();
        }
    }
}
