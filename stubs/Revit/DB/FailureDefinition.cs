// Stands in for Revit's Autodesk.Revit.DB.FailureDefinition: the registry of failure kinds an add-in may post.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureDefinition
    {
        private static readonly Dictionary<FailureDefinitionId, FailureDefinition> _registered = new Dictionary<FailureDefinitionId, FailureDefinition>();

        private FailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            Id = id;
            Severity = severity;
            MessageString = messageString;
        }

        public FailureDefinitionId Id { get; }

        public FailureSeverity Severity { get; }

        public string MessageString { get; }

        /// <summary>Registers the failure kind; an id registered before is refused, as Revit refuses it.</summary>
        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            if (_registered.ContainsKey(id))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The failure definition id is already used.");
            return _registered[id] = new FailureDefinition(id, severity, messageString);
        }

        /// <summary>The severity the id was registered with; an unregistered id counts as a warning.</summary>
        internal static FailureSeverity GetSeverity(FailureDefinitionId id) =>
            id != null && _registered.TryGetValue(id, out var definition) ? definition.Severity : FailureSeverity.Warning;
    }
}
