using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// What a workshop view was made for (its view type, frame layer and view template), kept as XML
    /// in the view's "AssemblyViewInfo" parameter so the view can be matched to its configuration later.
    /// </summary>
    [Serializable]
    public class AssemblyViewInfo
    {
        public const string ParameterName = "AssemblyViewInfo";

        public RevitAssemblyViewType ViewType { get; set; } = RevitAssemblyViewType.Invalid;

        public FrameLayerType LayerType { get; set; } = FrameLayerType.INVALID;

        public int LayerNumber { get; set; }

        public string ViewTemplateId { get; set; }

        public bool IsMakeshiftAssemblyView { get; set; }

        /// <summary>For a free detail (makeshift assembly) view, the unique id of the element it was made for.</summary>
        public string HostUniqueId { get; set; }

        public static AssemblyViewInfo GetPersisted(View view)
        {
            try
            {
                string xml = view?.LookupParameter(ParameterName)?.AsString();
                if (string.IsNullOrWhiteSpace(xml))
                    return null;
                return Serializer.DeserializeXml(typeof(AssemblyViewInfo), xml, true, true) as AssemblyViewInfo;
            }
            catch
            {
                return null;
            }
        }

        public void Persist(View view)
        {
            view?.LookupParameter(ParameterName)?.Set(Serializer.SerializeXml(this));
        }
    }
}
