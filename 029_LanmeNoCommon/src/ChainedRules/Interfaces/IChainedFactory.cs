/*
 * Factory link with a CanConstruct predicate on the helper value and a reference to the Next link.
 */
using System;

using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.Common.ChainedRules.Interfaces {
    public interface IChainedFactory<T, THelper> : IFactory<T, THelper> {
        Predicate<THelper> CanConstruct { get; set; }

        IChainedFactory<T, THelper> Next { get; set; }
    }
}
