// Stands in for Revit's Autodesk.Revit.DB.ChangeType: which kinds of change trigger an updater.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ChangeType
    {
        internal ChangeType(params string[] kinds) { Kinds = kinds; }

        /// <summary>Stand-in only: the names of the changes this type covers.</summary>
        public IReadOnlyCollection<string> Kinds { get; }

        public static ChangeType ConcatenateChangeTypes(ChangeType first, ChangeType second)
            => new ChangeType(first.Kinds.Concat(second.Kinds).Distinct().ToArray());
    }
}
