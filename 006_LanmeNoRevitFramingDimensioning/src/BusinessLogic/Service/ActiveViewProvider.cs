/*
 * Returns the view that was active when the provider was built, passing that same view to the
 * ElementProvider base; switching views later does not change what Provide returns.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Service
{
    public class ActiveViewProvider : ElementProvider<View>, IProvider<View>
    {
        private View _view;

        public ActiveViewProvider(UIDocument uiDoc) : base(uiDoc.ActiveView)
        {
            if (uiDoc == null)
            {
                throw new ArgumentNullException(nameof(uiDoc), "UIDocument cannot be null for ViewCreator");
            }

            _view = uiDoc.ActiveView;
        }

        public View Provide()
        {
            return _view;
        }
    }
}
