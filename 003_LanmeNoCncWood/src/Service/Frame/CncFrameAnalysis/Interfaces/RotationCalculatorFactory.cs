/*
 * Chooses the rotation strategy from the global Core.SawType, which is read on every Construct
 * call. The two listed CNC types always get the XZ provider; any other type gets the provider that
 * decides by host category and element kind.
 */
namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public class RotationCalculatorFactory
    {
        public static IRotationCalculatorProvider Construct()
        {
            var rotateForCircleSaws = Core.SawType;
            switch (rotateForCircleSaws)
            {
                case ElementExtentions.StorageClasses.CNC.DataClasses.CncType.TenonSlatsCircleSaw:
                case ElementExtentions.StorageClasses.CNC.DataClasses.CncType.OmnimatHiomatic:
                    return new RotationCalculatorXZProvider();
                default:
                    return new RotationCalculatorProvider();
            }
        }
    }
}
