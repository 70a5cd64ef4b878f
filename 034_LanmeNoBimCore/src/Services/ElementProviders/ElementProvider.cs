/*
 * Hands out the one element it was given, such as the view a command works in.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.ElementProviders
{
    public class ElementProvider<T> : IProvider<Element> where T : Element
    {
        private readonly T _element;

        public ElementProvider(T element)
        {
            _element = element;
        }

        public Element Provide() => _element;
    }
}
