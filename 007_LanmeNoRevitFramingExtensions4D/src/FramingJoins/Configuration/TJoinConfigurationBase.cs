/*
 * Base of a join's stud configuration: holds the configuration string with the join's directions
 * and sizes, parses the string into its entries and tells from an end layout's name which side stud
 * offsets and blocking settings it uses. Written from its callers and LJoinConfigurationBase.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    public abstract class TJoinConfigurationBase
    {
        // One entry: element count, axis, then where it sits (longest codes first), e.g. "2YSD" or "1XC".
        private static readonly Regex EntryRegex = new Regex(@"(\d)([XY])(SAB|SDR|SD|SA|EC|E|C)", RegexOptions.Compiled);

        protected TJoinConfigurationBase(string configurationString, XYZ yDirection, XYZ xDirection, double sidedWidth, double b,
            double h, double d)
        {
            ConfigurationString = configurationString;
            YDirection = yDirection;
            XDirection = xDirection;
            SidedWidth = sidedWidth;
            B = b;
            H = h;
            Distance = d;
        }

        public string ConfigurationString { get; }

        public XYZ YDirection { get; }

        public XYZ XDirection { get; }

        public double SidedWidth { get; }

        public double B { get; }

        public double H { get; }

        public double Distance { get; }

        public abstract List<JoinConfigurationData> GetData();

        /// <summary>
        /// Reads the entries of the configuration string in order; an entry with count 0 makes no
        /// element and is left out.
        /// </summary>
        protected List<JoinConfigurationSubItems> ParseSubItems()
        {
            var items = new List<JoinConfigurationSubItems>();
            if (string.IsNullOrEmpty(ConfigurationString))
                return items;

            foreach (Match match in EntryRegex.Matches(ConfigurationString))
            {
                var count = int.Parse(match.Groups[1].Value);
                if (count == 0)
                    continue;

                items.Add(new JoinConfigurationSubItems
                {
                    Count = count,
                    Axis = match.Groups[2].Value == "X" ? AxisType.X : AxisType.Y,
                    ConfigurationType = (ConfigType)System.Enum.Parse(typeof(ConfigType), match.Groups[3].Value)
                });
            }

            return items;
        }

        /// <summary>
        /// An end layout with studs along Y has a side stud offset, a second one with two of them;
        /// an end without studs (first virtual beam) has both as end extensions. An additional stud
        /// across the join ("1XA") or a block ("1ZB") is blocking, with its length and bottom offset.
        /// Custom joins, split ends and unchosen ends have none.
        /// </summary>
        public static JoinTypeInfo IsBlockingAndDistance(FrameEndType endType)
        {
            var info = FromLayoutName(endType.ToString());
            if (FrameEndTypeUtils.IsFirstVirtualBeam(endType))
            {
                info.IsDistance = true;
                info.IsDistanceSecond = true;
            }

            return info;
        }

        /// <summary>
        /// The T join's layout read by its name as for the frame ends; a custom join has none.
        /// </summary>
        public static JoinTypeInfo IsBlockingAndDistance(TJoinType joinType) => FromLayoutName(joinType.ToString());

        private static JoinTypeInfo FromLayoutName(string name)
        {
            var info = new JoinTypeInfo();
            var y = Regex.Match(name, @"(\d)Y");
            var yCount = y.Success ? int.Parse(y.Groups[1].Value) : 0;
            var blocking = name.Contains("1XA") || name.Contains("1ZB");

            info.IsDistance = yCount >= 1;
            info.IsDistanceSecond = yCount >= 2;
            info.IsBlocking = blocking;
            info.IsBlockingLength = blocking;
            info.IsBlockingOffset = blocking;
            return info;
        }
    }
}
