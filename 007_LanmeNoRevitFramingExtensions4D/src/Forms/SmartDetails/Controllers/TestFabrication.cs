/*
 * Collects fabrication hanger element types and hanger service buttons from one or more Revit
 * documents, and finds the primary or secondary connector in a connector manager. Each list
 * overload flattens its single-document overload with SelectMany. Hanger buttons come from walking
 * every palette and button of each loaded service in a document's fabrication configuration. The
 * hanger-type lookups and the list-based button lookup return an empty list instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public static class TestFabrication
    {
        public static List<ElementType> GetFabricationHangerTypes(List<Document> docs)
        {
            List<ElementType> hangerTypes = new List<ElementType>();

            try
            {
                // The list is assigned only after ToList completes, so any exception, including a
                // null docs list, returns the empty list and keeps no partial results.
                hangerTypes = docs.SelectMany(GetFabricationHangerTypes).ToList();
            }
            catch { }

            return hangerTypes;
        }

        public static List<ElementType> GetFabricationHangerTypes(Document doc)
        {
            List<ElementType> hangerTypes = new List<ElementType>();

            try
            {
                // Keeps only the FabricationPartType elements from the hanger category; any
                // exception falls through to the empty list below.
                return CollectorUtils.GetElementTypesOfCategory(doc, BuiltInCategory.OST_FabricationHangers).Where(x => x is FabricationPartType).Cast<ElementType>()
                     .ToList();
            }

            catch { }

            return hangerTypes;
        }

        public static List<FabricationServiceButton> GetHangerButtons(List<Document> docs)
        {
            List<FabricationServiceButton> hangerButtons = new List<FabricationServiceButton>();

            try
            {
                hangerButtons = docs.SelectMany(GetHangerButtons).ToList();
            }
            catch { }

            return hangerButtons;
        }

        public static List<FabricationServiceButton> GetHangerButtons(Document doc)
        {
            FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(doc);
            // A document without a fabrication configuration gives an empty list instead of
            // failing.
            if (config == null)
            {
                return new List<FabricationServiceButton>();
            }

            // There is no try here, so exceptions reach the caller; the list overload swallows
            // them.
            return config.GetAllLoadedServices().SelectMany(GetHangersInService).ToList();

        }


        public static IEnumerable<FabricationServiceButton> GetHangersInService(FabricationService service)
        {
            // A null service fails this pattern test, so it yields no buttons.
            if (service is FabricationService _service)
            {
                for (int palette = 0; palette < _service.PaletteCount; palette++)
                {
                    for (int button = 0; button < _service.GetButtonCount(palette); button++)
                    {
                        FabricationServiceButton _button = _service.GetButton(palette, button);

                        // Null buttons fail the type pattern and are skipped along with buttons
                        // that are not hangers.
                        if (_button is FabricationServiceButton btn && btn.IsAHanger)
                        {
                            // Results are yielded lazily, so the palette walk runs only as the
                            // caller enumerates.
                            yield return btn;
                        }
                    }
                }
            }
        }

        public static Autodesk.Revit.DB.Connector GetPrimaryConnector(ConnectorManager cm)
        {
            // Returns the first connector marked primary, or null if there is none.
            foreach (Connector c in cm.Connectors)
            {
                if (c.GetMEPConnectorInfo().IsPrimary)
                {
                    return c;
                }
            }
            return null;
        }


        public static Autodesk.Revit.DB.Connector GetSecondaryConnector(ConnectorManager cm)
        {
            // Mirrors the primary search, returning the first secondary connector or null.
            foreach (Connector c in cm.Connectors)
            {
                if (c.GetMEPConnectorInfo().IsSecondary)
                {
                    return c;
                }
            }

            return null;
        }


    }
}
