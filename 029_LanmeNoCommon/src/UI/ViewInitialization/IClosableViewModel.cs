/*
 * The Close event carries one bool argument to its handlers.
 */
using System;

namespace LanmeNo.Common.UI.ViewInitialization {
    /// <summary>
    /// An interface for view models that allow closing
    /// of a view
    /// </summary>
    public interface IClosableViewModel {
        event Action<bool> Close;
    }
}
