/*
 * The marking rule the CNC export applies to an element by its CNC element type (plates, studs,
 * sheathing, details, CLT panels), and whether such elements are marked with their names and
 * with the positions of the members they meet.
 */
using LanmeNo.ElementUtils.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public partial class MarkingConfigVM
    {
        /// <summary>The marking rule of elements of the type; null for a type no rule marks.</summary>
        public CNCMarkingRule GetMarkingConfigForElementType(CNCElementType elementType)
        {
            switch (elementType)
            {
                case CNCElementType.plate:
                    return PlatesMarkingRules;
                case CNCElementType.stud:
                    return StudsMarkingRules;
                case CNCElementType.sheathing:
                    return SheathingMarkingRules;
                case CNCElementType.detail:
                    return WoodenDetailsMarkingRules;
                case CNCElementType.panel:
                    return CltPanelsMarkingRules;
                default:
                    return null;
            }
        }

        /// <summary>Elements of the type are marked with their names.</summary>
        public bool MarkFramingMember(CNCElementType elementType) =>
            GetMarkingConfigForElementType(elementType)?.CommonNamingRule?.MarkMembers == true;

        /// <summary>Elements of the type are marked with the positions of the members they meet.</summary>
        public bool MarkPositionMembers(CNCElementType elementType) =>
            GetMarkingConfigForElementType(elementType)?.CommonNamingRule?.MarkPositionMembers == true;
    }
}
