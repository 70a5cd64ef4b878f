using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ElementAndMessage
    {
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the element.
        /// </summary>
        /// <value>The element.</value>
        public Autodesk.Revit.DB.Element oElement { get; set; }

        public ElementAndMessage(string message, Element element)
        {
            Message = message;
            oElement = element;
        }
    }
}
