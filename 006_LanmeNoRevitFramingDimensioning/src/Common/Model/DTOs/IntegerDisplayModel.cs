/*
 * Display model specialized to an integer value, passing id, name and value through to the base
 * DisplayModel constructor.
 */
using LanmeNo.Common.Model;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class IntegerDisplayModel : DisplayModel<int>
    {
        public IntegerDisplayModel() : base()
        {

        }
        public IntegerDisplayModel(string id, string name, int value) : base(id, name, value)
        {

        }
    }
}
