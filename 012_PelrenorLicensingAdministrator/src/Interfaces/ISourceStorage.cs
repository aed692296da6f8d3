/*
 * Loads and saves the list of sources through callbacks: loading hands back the sources and an
 * Exception, while saving hands back only an Exception.
 */
using System;
using System.Collections.Generic;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ISourceStorage
    {
        void LoadSources(Action<IEnumerable<ISource>, Exception> callback);
        void SaveSources(IEnumerable<ISource> sources, Action<Exception> callback);
    }
}
