/*
 * Subscription entry: end_date fills EndDate, and Guid picks the catalogue product.
 */
using Newtonsoft.Json;

namespace LanmeNo.Survey.Model;

public class Subscription
{
    [JsonProperty(PropertyName = "end_date")]
    public DateTime EndDate { get; set; }
    public string Guid { get; set; }
}
