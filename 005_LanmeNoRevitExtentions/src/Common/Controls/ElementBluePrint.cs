/*
 * Pairs a Revit element with a list of BluePrint section-view sets through plain get and set
 * properties. The two-argument constructor stores the given list reference itself, so later
 * changes to that list show through BluePrints; the parameterless constructor leaves both
 * properties null.
 */
using Autodesk.Revit.DB;
using sd = System.Drawing;
using swf = System.Windows.Forms;
using System.Collections.Generic;
using a = Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using sdat = System.Data;
using LanmeNo.CommonControls;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Данный класс определяет эскиз сечений элемента.
    /// </summary>
    public class ElementBluePrint
    {
        #region Properties

        private List<BluePrint> _bluePrints;

        public List<BluePrint> BluePrints
        {
            get { return _bluePrints; }
            set { _bluePrints = value; }
        }

        private Element _element;

        public Element Element
        {
            get { return _element; }
            set { _element = value; }
        }

        #endregion Properties

        #region Constructors

        public ElementBluePrint()
        {
        }

        public ElementBluePrint(Element elem, List<BluePrint> bluePrints)
        {
            Element = elem;
            BluePrints = bluePrints;
        }

        #endregion Constructors
    }
}
