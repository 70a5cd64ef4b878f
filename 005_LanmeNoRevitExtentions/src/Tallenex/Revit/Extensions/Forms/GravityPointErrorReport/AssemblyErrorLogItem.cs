/*
 * Holds one entry of the gravity point report: an element, a message, a report item type and,
 * optionally, a family symbol or a view name. The constructors that take more detail first call
 * the three-argument constructor. That constructor reads the element's assembly name parameter and
 * id once. Later, AssemblyName prefers the live parameter value and falls back to the copy stored
 * here. Read errors are swallowed, so an element that fails to read still gives a row.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public class AssemblyErrorLogItem
    {
        /// <summary>
        /// Built-in parameter that both the constructor and the AssemblyName getter read; only its
        /// value, as a string, is used.
        /// </summary>
        private const BuiltInParameter AssemblyNameParameter = (BuiltInParameter)(-1001203);

        private string _message = "";
        public string Message { get => _message; set => _message = value; }

        private string _viewName = "";

        /// <summary>
        /// A blank or unset view name reads as "All", so items logged without a view sort and
        /// compare under that label.
        /// </summary>
        public string ViewName { get => string.IsNullOrWhiteSpace(_viewName) ? "All" : _viewName; set { _viewName = value; } }

        private string _assemblyName = "";

        public ReportItemType TypeOfLogItem;

        private Element _elem;

        private FamilySymbol _symbol;

        public FamilySymbol Symbol { get => _symbol; set => _symbol = value; }

        /// <summary>
        /// Stays -1 when the item has no element; the view model counts distinct ids, so all
        /// element-less items count as one.
        /// </summary>
        private long _elementId=-1;

        public long ElementIdLong { get => _elementId; set => _elementId = value; }

        private Element Elem { get => _elem; set => _elem = value; }

        private View _v;

        private View V { get => _v; set => _v = value; }

        public string AssemblyName
        {
            get
            {
                try
                {
                    // Reads the parameter again on every get, so a renamed assembly shows its
                    // current name. If the element is null, the parameter has no value or the read
                    // throws, the name captured at construction (or set later) is returned.
                    if (Elem != null)
                    {
                        Parameter param = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter(Elem, AssemblyNameParameter);
                        if (param != null && param.HasValue)
                        {
                            return LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValue(Elem, AssemblyNameParameter).ToString();
                        };
                    }
                }
                catch
                {
                }

                return _assemblyName;
            }
            set { _assemblyName = value; }
        }

        public AssemblyErrorLogItem()
        {

        }

        public AssemblyErrorLogItem(Element elem, string message, ReportItemType typeOfLogItem)
        {
            TypeOfLogItem = typeOfLogItem;
            Elem = elem;
            if (Elem != null)
            {
                Parameter param = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameter(elem, AssemblyNameParameter);
                if (param != null && param.HasValue)
                {
                    _assemblyName = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValue(elem, AssemblyNameParameter).ToString();
                }

                // Taken from the element's id, so items for the same element share one id value in
                // the report counts.
                ElementIdLong = elem.Id.IntOrLong();
            }

            Message = message;
        }

        public AssemblyErrorLogItem(Element elem, string message, FamilySymbol symbol, ReportItemType typeOfLogItem) : this(elem, message, typeOfLogItem)
        {
            _symbol = symbol;
        }

        public AssemblyErrorLogItem(Element elem, string message, View v, ReportItemType typeOfLogItem) : this(elem, message, typeOfLogItem)
        {
            V = v;
            if (V != null)
            {
                // Copies the view's name once; a null view leaves the name blank, which reads as
                // "All".
                ViewName = V.Name;
            }
        }

        public AssemblyErrorLogItem(Element elem, string message, string viewName, ReportItemType typeOfLogItem) : this(elem, message, typeOfLogItem)
        {
            _viewName = viewName;
        }

        public Element GetElementForShowElement()
        {
            try
            {
                return Elem;
            }
            catch
            {
            }

            return null;
        }

        public string GetProjectName()
        {
            try
            {
                if (Elem != null)
                {
                    return Elem.Document.Title;
                }
            }
            catch
            {
            }

            return "";
        }
    }
}
