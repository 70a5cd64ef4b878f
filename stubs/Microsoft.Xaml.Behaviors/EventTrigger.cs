// Stands in for Microsoft.Xaml.Behaviors.EventTrigger: names the event of its element that fires it; fires nothing here (plain stand-in).
namespace Microsoft.Xaml.Behaviors
{
    public class EventTrigger : TriggerBase
    {
        public string EventName { get; set; }
    }
}
