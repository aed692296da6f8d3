/*
 * Settable implementation of a feature source whose constructor marks it as neither having a port
 * nor being a folder; Name stays null and Port zero until assigned.
 */
using System;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Support
{
    public class Source : ISource
    {
        public Source()
        {
            HasPort = false;
            IsFolder = false;
        }

        #region ISource Members

        public string Name { get; set; }

        public UInt16 Port { get; set; }

        public Boolean HasPort { get; set; }

        public Boolean IsFolder { get; set; }

        #endregion
    }
}
