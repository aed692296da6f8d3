/*
 * Supplies the current local time, UTC time and date through an injectable interface instead of
 * static DateTime.
 */
using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IDateTime
    {
        DateTime Now { get; }

        DateTime UtcNow { get; }

        DateTime Today { get; }
    }
}
