using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews
{
    /// <summary>
    /// The views copied onto an assembly sheet from its template sheet (legends and the like), kept by
    /// unique id as XML in the sheet's "AssemblyViewInfo" parameter, so an update can take off the ones
    /// the template no longer holds.
    /// </summary>
    [Serializable]
    public class SheetExtendedData
    {
        public const string ParameterName = "AssemblyViewInfo";

        public List<string> CopiedViewUniqueIds { get; set; } = new List<string>();

        public static SheetExtendedData GetPersisted(ViewSheet sheet)
        {
            try
            {
                string xml = sheet?.LookupParameter(ParameterName)?.AsString();
                if (!string.IsNullOrWhiteSpace(xml))
                    return Serializer.DeserializeXml(typeof(SheetExtendedData), xml, true, true) as SheetExtendedData;
            }
            catch
            {
            }

            return null;
        }

        public void Add(View view)
        {
            if (view != null && !CopiedViewUniqueIds.Contains(view.UniqueId))
                CopiedViewUniqueIds.Add(view.UniqueId);
        }

        /// <summary>Deletes the viewports of copied views that are not among the views passed, and forgets those views.</summary>
        public void DeleteViewPortsNotPresentInPassedViews(ViewSheet sheet, List<View> views)
        {
            if (sheet == null)
                return;
            var keep = new HashSet<string>((views ?? new List<View>()).Where(x => x != null).Select(x => x.UniqueId));
            foreach (string uniqueId in CopiedViewUniqueIds.Where(x => !keep.Contains(x)).ToList())
            {
                if (sheet.Document.GetElement(uniqueId) is View view)
                {
                    Viewport viewport = view.GetViewport(sheet);
                    if (viewport != null)
                        DocumentUtils.DeleteElement(viewport);
                }

                CopiedViewUniqueIds.Remove(uniqueId);
            }
        }

        public void PersistOn(ViewSheet sheet)
        {
            sheet?.LookupParameter(ParameterName)?.Set(Serializer.SerializeXml(this));
        }
    }
}
