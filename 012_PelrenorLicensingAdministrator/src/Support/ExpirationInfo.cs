using System;

namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Basic data support class for handling expiration info.
    /// </summary>
    internal class ExpirationInfo
    {
        /// <summary>
        /// Expirations is a plain count with no range check, so zero or negative values are kept as
        /// given.
        /// </summary>
        public ExpirationInfo(string name, DateTime date, int expirations) { Name = name; Date = date; Expirations = expirations; }

        public string Name { get; set; }
        public DateTime Date { get; set; }
        public int Expirations { get; set; }
    }
}
