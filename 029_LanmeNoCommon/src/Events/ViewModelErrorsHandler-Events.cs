/*
 * Payload and Prism events for adding or removing an error tied to a property path. Subscribers
 * receive a ViewModelError with the path and, optionally, the error text.
 */
using Prism.Events;

namespace LanmeNo.Common.Events
{
    public class ViewModelError
    {
        public string PropertyPath { get; set; }
        public string ErrorContent { get; set; }

        /// <summary>
        /// ErrorContent stays null with this constructor.
        /// </summary>
        public ViewModelError(string propertyPath)
        {
            PropertyPath = propertyPath;
        }

        public ViewModelError(string propertyPath,string errorContent)
        {
            PropertyPath = propertyPath;
            ErrorContent = errorContent;
        }
    }

    public class AddViewModelErrorEvent : PubSubEvent<ViewModelError> { }
    public class RemoveViewModelErrorEvent : PubSubEvent<ViewModelError> { }
}
