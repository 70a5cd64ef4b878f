// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarHostData: the bars an element hosts (the document's bars whose host it is).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarHostData
    {
        private readonly Element _host;

        private RebarHostData(Element host) { _host = host; }

        public static RebarHostData GetRebarHostData(Element host) => host == null ? null : new RebarHostData(host);

        public bool IsValidHost() => _host is HostObject || _host is FamilyInstance;

        public IList<Rebar> GetRebarsInHost() => _host.Document.Elements.OfType<Rebar>().Where(r => r.HostId == _host.Id).ToList();
    }
}
