/*
 * Gives a Revit document's elements for a Type fixed at construction, passing both to
 * CollectorUtils.GetElementsOfCategoryClass on every Provide call.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public class ElementsProviderOfType : IValueProvider< Document, List< Element > >
    {
        private Type _type;

        public ElementsProviderOfType( Type type )
        {
            // Stored without any null or kind check.
            _type = type;
        }

        public List< Element > Provide( Document doc )
        {
            return CollectorUtils.GetElementsOfCategoryClass( doc, _type );
        }
    }
}
