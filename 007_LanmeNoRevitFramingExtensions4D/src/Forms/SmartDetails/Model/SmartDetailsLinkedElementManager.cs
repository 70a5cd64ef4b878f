/*
 * Exposes the linked-elements switch to selection code. The settings file is read on first access
 * and kept in a static field for the rest of the process, so later changes on disk are not seen.
 * SelectionObjectType returns LinkedElement when the switch is on and Element otherwise.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartDetailsLinkedElementManager
    {
        private static LinkedElementsSettings _linkedElementsSettings;

        public static ObjectType SelectionObjectType
        {
            get
            {
                if (LinkedElementsSettings.EnableLinkedElements)
                {
                    return ObjectType.LinkedElement;
                }
                else
                {
                    return ObjectType.Element;
                }
            }
        }

        public static LinkedElementsSettings LinkedElementsSettings
        {
            get
            {
                if (_linkedElementsSettings == null)
                {
                    _linkedElementsSettings = LinkedElementsSettings.Load();
                }

                return _linkedElementsSettings;
            }
        }

        public static bool IsPlacementOnLinkedElementsSupported()
        {
            return LinkedElementsSettings.EnableLinkedElements;
        }
    }
}
