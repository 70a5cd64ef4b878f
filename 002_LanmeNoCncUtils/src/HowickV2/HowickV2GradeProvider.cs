/*
 * Reads the Material Grade parameter from the member's structural material, or its first material,
 * and returns none when the value is blank. The V2 profile block therefore always has a grade
 * field.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.MaterialUtils;

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickV2GradeProvider
    {
        public string GetGrade(CNCElement member)
        {
            var grade = (member?.InstanceElement).GetStructuralOrFirstElementMaterial().GetParameterValueString("Material Grade");
     
            if (string.IsNullOrWhiteSpace(grade))
            {
                grade = "none";
            }

            return grade;
        }
    }
}
