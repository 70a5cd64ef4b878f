/*
 * Turns a parsed L-join configuration into offset vectors. For each sub-item, GetData picks a
 * direction from the item's axis and a distance from its configuration type, using the sizes given
 * to the constructor. It returns that vector, and also its mirror when the item's count is two.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    public class LJoinConfigurationBase : TJoinConfigurationBase
    {
        public LJoinConfigurationBase(string configurationString, XYZ yDirection, XYZ xDirection, double sidedWidth, double b,
            double h, double d) :
            base(configurationString, yDirection, xDirection, sidedWidth, b, h, d)
        {
        }

        public override List<JoinConfigurationData> GetData()
        {
            var data = new List<JoinConfigurationData>();
            var configItems = ParseSubItems();
            foreach (var item in configItems)
            {
                var direction = XYZ.Zero;
                double dist = 0;
                // An axis other than X or Y leaves the zero vector, so that item's offsets are
                // zero.
                switch (item.Axis)
                {
                    case AxisType.X:
                        direction = XDirection;
                        break;
                    case AxisType.Y:
                        direction = YDirection;
                        break;
                }

                switch (item.ConfigurationType)
                {
                    case ConfigType.E:
                        // With SidedWidth 10 and B 4, dist is 5 + 2 = 7.
                        dist = SidedWidth / 2 + B / 2;
                        break;
                    case ConfigType.EC:
                        dist = SidedWidth / 2;
                        break;
                    case ConfigType.C:
                        dist = 0;
                        break;
                    case ConfigType.SD:
                    case ConfigType.SDR:
                        // Half the sided width less half of B, plus Distance: with SidedWidth 10,
                        // B 4 and Distance 1, this gives 4.
                        dist = (SidedWidth / 2) - B / 2 + this.Distance;
                        break;
                    case ConfigType.SA:
                        // A type that is not listed keeps dist at 0.
                        dist = H / 2 - B / 2;
                        break;
                    case ConfigType.SAB:
                        dist = H / 2 - B / 2;
                        break;
                }

                var vector = direction * dist;
                var child = new List<JoinConfigurationSubItemsSubItem>
                {
                    new JoinConfigurationSubItemsSubItem(vector)
                };
                // A count of 2 adds the negated vector, so the offset applies on both sides.
                if (item.Count == 2)
                {
                    child.Add(new JoinConfigurationSubItemsSubItem(vector.Negate()));
                }

                var configTyp = new JoinConfigurationData(item, child);
                data.Add(configTyp);
            }

            return data;
        }
    }
}
