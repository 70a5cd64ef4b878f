/*
 * Gathers the element types of one host category (walls, floors or roofs) once, in the
 * constructor, and checks them for the "CNC Export Configuration" parameter. The first check
 * passes if at least one type yields the parameter. The second passes only if every type yields a
 * non-blank value. Both read the same list and may be called in any order.
 */
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using System.Linq;
using System;

namespace LanmeNo.CncWood.BuisnessLogic.PreExportDataCollection
{
    public class FrameHostCncConfigParameterManager
    {
        private DocumentContainer _docH;
        private List<Element> _hostElements;

        public FrameHostCncConfigParameterManager(DocumentContainer docH, HostType hostType) 
        {
            _docH = docH;
            // Any HostType other than these three leaves _hostElements null, so both checks then
            // rest on the null-or-empty test.
            switch (hostType)
            {
                case HostType.Wall: _hostElements =  
                        CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Walls);
                    break;
                case HostType.Floor: _hostElements =
                        CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Floors);
                    break;
                case HostType.Roof: _hostElements =
                        CollectorUtils.GetElementTypesOfCategory(_docH.Doc, BuiltInCategory.OST_Roofs);
                    break; 
            }

        }
        public bool CheckIfCncConfigParameterIsAvailable()
        {
            // Any exception thrown during the lookup is swallowed and reported as false, the same
            // answer as an empty list gives.
            try
            {
                // check if null or empty
                if (!_hostElements.IsNullOrEmptyIList())
                    return _hostElements.Any(he => { // any is true stop
                        // check if not null
                        var param = he.GetParameter_InstanceOrType("CNC Export Configuration");
                        // Any stops at the first type that yields the parameter, so one such type
                        // is enough for true.
                        return param != null;
                    });
            }
            catch (Exception)
            {
            }
            return false;
        }
     
        public bool CheckIfCncConfigParameterIsInAllElements()
        {
            try
            {
                // check if null or empty
                if (!_hostElements.IsNullOrEmptyIList())
                    return _hostElements.All(he => { // all has to be true at the end
                        // check that not empty
                        var param = he.GetParameter_InstanceOrType("CNC Export Configuration");
                        // All stops at the first blank value, and a value made only of spaces
                        // counts as blank: types with values "A" and "  " give false.
                        return !string.IsNullOrWhiteSpace(param.GetParameterValueAsStringNotNullable(""));
                    });
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
