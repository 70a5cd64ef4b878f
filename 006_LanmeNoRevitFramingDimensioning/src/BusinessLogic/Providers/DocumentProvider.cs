/*
 * Hands the one document given at construction to anything that asks through the provider
 * interface.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class DocumentProvider : IProvider<Document>
    {
        Document _document;
        public DocumentProvider(Document document)
        {
            _document = document;
        }

        public Document Provide() => _document;
    }
}
