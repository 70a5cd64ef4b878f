using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Utilities.Comparers;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers
{
    /// <summary>
    /// Sorts elements as a configuration says and writes their marks: the elements are ordered by
    /// the sort parameters in turn (numbers as numbers, text in natural order), elements equal in
    /// all of them are one kind and the kinds are numbered from 1 in that order. Sub-numbering
    /// numbers the groups of the first sort parameter and the kinds within each ("2.3"). A sort
    /// parameter with an enumeration puts its value's mark in front ("B1").
    /// </summary>
    public static class SMNumbering
    {
        public static void SortMarkElements(DocumentContainer docCont, List<Element> elements, SMConfig config, out List<Element> sortedElements)
        {
            List<SMParameter> sortBy = config.SortParameters.Select(id => new SMParameter(id.InternalName, true)).ToList();
            var sorted = elements.Select(e => (Element: e, Values: sortBy.Select(p => p.GetValue(e)).ToArray()))
                .OrderBy(x => x.Values, new ValuesComparer())
                .ToList();

            bool subnumbering = config.NumberingType != SMNumberingType.Standard && sortBy.Count > 0;
            int group = 0, kind = 0, overall = 0;
            string[] previous = null;
            foreach (var item in sorted)
            {
                if (previous == null || (subnumbering && previous[0] != item.Values[0]))
                {
                    group++;
                    kind = 1;
                    overall++;
                }
                else if (!previous.SequenceEqual(item.Values))
                {
                    kind++;
                    overall++;
                }
                previous = item.Values;
                string number = subnumbering ? group + "." + kind : overall.ToString(CultureInfo.InvariantCulture);
                WriteMark(item.Element, config.PredefinedParameters.ParameterSortMark, EnumMarks(config, sortBy, item.Values) + number, overall);
            }
            sortedElements = sorted.Select(x => x.Element).ToList();
        }

        private static string EnumMarks(SMConfig config, List<SMParameter> sortBy, string[] values)
        {
            string marks = string.Empty;
            for (int i = 0; i < sortBy.Count; i++)
            {
                if (config.Enums.TryGetValue(sortBy[i].Id, out SMEnum smEnum) && int.TryParse(values[i], out int value) && smEnum.Marks.TryGetValue(value, out string mark))
                {
                    marks += mark;
                }
            }
            return marks;
        }

        private static void WriteMark(Element element, SMParameter markParameter, string mark, int number)
        {
            Parameter parameter = markParameter.Find(element);
            if (parameter == null || parameter.IsReadOnly)
            {
                return;
            }
            if (parameter.StorageType == StorageType.Integer)
            {
                parameter.Set(number);
            }
            else
            {
                parameter.Set(mark);
            }
        }

        /// <summary>Compares values position by position: numbers as numbers, other text in natural order.</summary>
        private class ValuesComparer : IComparer<string[]>
        {
            private readonly AlphanumComparatorFast<string> _text = new AlphanumComparatorFast<string>();

            public int Compare(string[] x, string[] y)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    int result = double.TryParse(x[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double a) && double.TryParse(y[i], NumberStyles.Float, CultureInfo.InvariantCulture, out double b)
                        ? a.CompareTo(b)
                        : _text.Compare(x[i], y[i]);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return 0;
            }
        }
    }
}
