/*
 * Hands out what the function it was given returns, calling it on every Provide.
 * Written from its callers (AddDetailsShow, CutWithBeamEnds, MultiHostAssemblyCreatorService).
 */
using System;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Revit.FramingDimensioning.Common.Providers
{
    public class FuncProvider<T> : IProvider<T>
    {
        private readonly Func<T> _func;

        public FuncProvider(Func<T> func)
        {
            _func = func;
        }

        public T Provide() => _func();
    }
}
