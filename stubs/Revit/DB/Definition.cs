// Stands in for Revit's Autodesk.Revit.DB.Definition: a parameter's name and data type.
namespace Autodesk.Revit.DB
{
    public abstract class Definition
    {
        protected Definition(string name, ForgeTypeId dataType)
        {
            Name = name;
            DataType = dataType ?? new ForgeTypeId(string.Empty);
        }

        public string Name { get; }

        /// <summary>Stand-in only: the spec returned by GetDataType.</summary>
        public ForgeTypeId DataType { get; }

        /// <summary>Stand-in only: the group returned by GetGroupTypeId.</summary>
        public ForgeTypeId GroupTypeId { get; set; } = new ForgeTypeId(string.Empty);

        public ForgeTypeId GetDataType() => DataType;

        public ForgeTypeId GetGroupTypeId() => GroupTypeId;
    }
}
