/*
 * View-model base that lets a view model ask its view to close with a result.
 */
using LanmeNo.Common.UI.ViewInitialization;
using System;

namespace LanmeNo.Revit.FramingDimensioning.UI.Base
{
    public class ViewModelBase : ObservableObject, IClosableViewModel
    {
        public event Action<bool> Close;

        /// <summary>
        /// Does nothing when no view has subscribed to Close.
        /// </summary>
        public void CloseView(bool result)
        {
            if (Close is not null) Close(result);
        }
    }
}
