/*
 * A named place that features are read from, which may have a port or be a folder.
 */
using System;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface ISource
    {
        string Name { get; set; }
        UInt16 Port { get; set; }
        Boolean HasPort { get; set; }
        Boolean IsFolder { get; set; }
    }
}
