/*
 * Disposable command that returns a result and reports errors through an out collection.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.Common.Services.Commands {
    public interface IServiceCommand<T, T1> : IDisposable {
        T1 Execute(T args, out ICollection<string> errors);
    }
}
