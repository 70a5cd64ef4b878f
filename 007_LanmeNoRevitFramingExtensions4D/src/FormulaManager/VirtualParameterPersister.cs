/*
 * Persists a beam's virtual lengthenings (the "LB" values its family may not hold as parameters) into the
 * "Lengthen_Start_True"/"Lengthen_End_True" parameters that the CNC export prefers, where the family has them.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.FormulaManager
{
    public class VirtualParameterPersister : IPersistVirtualParameter
    {
        public void PersistVirtualParameters(Element element)
        {
            if (element == null)
            {
                return;
            }

            var manager = new AutoFormulaManager();
            manager.FillPlate(element);
            bool isStud = BeamCreator.IsStudForFormulas(element);

            Persist(element, "Lengthen_Start_True", AutoFormulaManager.PARAM_LB_START, isStud ? manager.Stud_LB_Start() : manager.LB_Start());
            Persist(element, "Lengthen_End_True", AutoFormulaManager.PARAM_LB_END, isStud ? manager.Stud_LB_End() : manager.LB_End());
        }

        private static void Persist(Element element, string target, string lbParameter, double virtualValue)
        {
            if (!element.HasParameter(target))
            {
                return;
            }

            double value = element.HasParameter(lbParameter) ? element.GetParameterValueAsDoubleNotNullable(lbParameter) : virtualValue;
            element.SetParameterValue(target, value);
        }
    }
}
