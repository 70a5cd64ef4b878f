// Stands in for Revit's Autodesk.Revit.UI.ExternalEvent: lets modeless code ask Revit to run a handler in API context.
namespace Autodesk.Revit.UI
{
    public class ExternalEvent
    {
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            if (handler == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("handler");
            return new ExternalEvent(handler);
        }

        /// <summary>Stand-in: there is no host loop to call back later, so the handler runs at once, on an application without document.</summary>
        public void Raise()
        {
            _handler.Execute(new UIApplication());
        }
    }
}
