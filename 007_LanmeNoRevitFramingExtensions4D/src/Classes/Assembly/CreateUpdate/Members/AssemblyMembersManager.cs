using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Members;
public static class AssemblyMembersManager
{
    public static List<Element> GetAdditonalElementsForFrameAssembly<T>(List<FramingHost> frameHosts, List<Element> assemblyMembers, List<T> allFrameElements, bool searchForLinked) where T : Element
    {
        return frameHosts.
            SelectMany(frameHost => FrameAssemblyUtilities.GetAdditonalElementsForFrameAssembly<T>(frameHost, assemblyMembers, allFrameElements, searchForLinked)).
            ToList();
    }

    public static List<Element> GetSubComponents<T>(List<T> elements, List<FramingHost> frameHosts, List<Element> superComponents, bool removeElementsAlreadyInAssembly = true, bool filterOutBuildInPlaceAndLinkToConnected = true) where T : Element
    {
        var elementsToIncludeInAssembly = new List<Element>();

        elementsToIncludeInAssembly = FrameAssemblyUtilities.GetAllElementsForAssemblyFromElements(superComponents, false, removeElementsAlreadyInAssembly, true);

        if (elements.Any())
        {
            // in case there is add frame to assembly -> there are frames that need to be extracted first
            if (elements[0].Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralTruss)
            {
                elementsToIncludeInAssembly.RemoveAt(0);
            }
            else
            {
                elementsToIncludeInAssembly.Insert(0, elements.First()); // this is ensuring that the anchor element stays at position 0 which is important for furher analysis
            }
        }


        // Additonal elements with wall hosts in FrameAssembly
        var additonalElements = GetAdditonalElementsForFrameAssembly(frameHosts, elementsToIncludeInAssembly, elements, true);

        if (filterOutBuildInPlaceAndLinkToConnected)
        {
            // additonal
            additonalElements = FrameAssemblyUtilities.FilterOutElementsFromAssembly(additonalElements);
            // superassembly
            elementsToIncludeInAssembly = FrameAssemblyUtilities.FilterOutElementsFromAssembly(elementsToIncludeInAssembly, true);
        }

        // add additonla elments to main elements
        elementsToIncludeInAssembly.AddRange(additonalElements);

        elementsToIncludeInAssembly = elementsToIncludeInAssembly.Distinct().ToList();

        return elementsToIncludeInAssembly;
    }
}
