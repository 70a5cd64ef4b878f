/*
 * Published when a configuration of the join database changes, so the joins that follow it take
 * it over.
 */
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database
{
    public class JoinDatabaseConfigurationChanged : PubSubEvent<CustomConnectionBaseBase>
    {
    }
}
