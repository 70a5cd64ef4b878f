/*
 * Places one family instance along each given curve, using the symbol, level and structural type
 * from the settings, and returns true once every curve has been processed.
 */
#region Namespaces

using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using CreateElementUtils = LanmeNo.ElementUtils.CreateElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Comparers;

using Autodesk.Revit.DB.Structure;


#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.FrameBuilder
{
    public class FrameBuilder
    {
        private FrameBuilderSettings _settings;
        private Document _doc;

        public FrameBuilder(FrameBuilderSettings settings, Document doc)
        {
            _settings = settings;
            _doc = doc;
        }

        public bool Build(IEnumerable<Curve> curves)
        {
            foreach (Curve curve in curves)
            {
                // The settings are queried again for every curve, so the level lookup runs once
                // per placed member.
                var beam = CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(_doc, curve, _settings.GetSymbol(), _settings.GetLevel(_doc), _settings.GetStructuralType());
            }

            return true;
        }
    }
}
