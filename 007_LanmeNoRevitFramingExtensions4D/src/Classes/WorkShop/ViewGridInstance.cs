using System;
using LanmeNo.Common.Persistance;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>A grid annotation placed in a workshop view, with the model grid it marks.</summary>
    [Serializable]
    public class ViewGridInstance
    {
        public PersistableElement GridInModel { get; set; }

        public PersistableElement GridAnnotationInView { get; set; }
    }
}
