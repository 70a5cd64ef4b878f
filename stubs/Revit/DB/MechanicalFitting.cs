// Stands in for Revit's Autodesk.Revit.DB.MechanicalFitting: the model of a duct or pipe fitting, with its part type.
namespace Autodesk.Revit.DB
{
    public class MechanicalFitting : MEPModel
    {
        /// <summary>Stand-in only: a fitting model of the given part type for the instance.</summary>
        public MechanicalFitting(FamilyInstance owner, PartType partType) : base(owner) { PartType = partType; }

        public PartType PartType { get; }
    }
}
