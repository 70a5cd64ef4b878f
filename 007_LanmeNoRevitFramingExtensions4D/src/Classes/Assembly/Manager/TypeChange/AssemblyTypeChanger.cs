/*
 * Changes an assembly instance's type in place and can move the copies to follow a shift of the
 * main instance. SetMainAssemblyDelta turns a delta given in the main instance's local coordinates
 * into a model vector. PostChangeType maps that vector into each other instance's local frame and
 * moves the instance by it. PreChangeType does nothing here.
 */
using Ac;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Manager.TypeChange
{
    public class AssemblyTypeChanger : IAssemlyChangeType
    {
        private readonly AssemblyInstance _mainAssemblie;
        private XYZ _deltaOfMainAssemblie;

        public AssemblyTypeChanger(AssemblyInstance mainAssemblie)
        {
            _mainAssemblie = mainAssemblie;
        }


        public void PreChangeType(AssemblyInstance assemblie)
        {
        }

        /// <summary>
        /// Returns the instance it received, so a caller that stores the result gets back the same
        /// object.
        /// </summary>
        public AssemblyInstance ChangeType(AssemblyInstance assemblie,ElementId mainAssemblieType)
        {
            assemblie.ChangeTypeId(mainAssemblieType);
            return assemblie;
        }

        /// <summary>
        /// Expects SetMainAssemblyDelta to have run first; without it the delta is null, and either
        /// no copy is reached or the empty catch ends the loop, so nothing moves.
        /// </summary>
        public void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            try
            {
                foreach (var assemblie in asseembliesWithSameTypeAsMain)
                {
                    if (assemblie.Id != _mainAssemblie.Id)
                    {
                        // A zero delta skips every move.
                        if (!_deltaOfMainAssemblie.IsAlmostEqualTo(XYZ.Zero))
                        {
                            var trans = assemblie.GetTransform().Inverse;
                            // Subtracting the image of the origin cancels the transform's
                            // translation, leaving only its rotation applied to the vector.
                            var deltaAssmblie = trans.OfPoint(_deltaOfMainAssemblie) - trans.OfPoint(XYZ.Zero);
                            ElementTransformUtils.MoveElement(assemblie.Document, assemblie.Id, deltaAssmblie);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        public void SetMainAssemblyDelta(XYZ delta)
        {
            var mainAssembliTrans = _mainAssemblie.GetTransform();
            // Example: if the main instance is rotated 90 degrees about Z, a delta of (1,0,0)
            // becomes (0,1,0). The instance's position does not matter, because the transformed
            // origin is subtracted.
            _deltaOfMainAssemblie = _mainAssemblie.GetTransform().OfPoint(delta) - mainAssembliTrans.OfPoint(XYZ.Zero);
        }
    }
}
