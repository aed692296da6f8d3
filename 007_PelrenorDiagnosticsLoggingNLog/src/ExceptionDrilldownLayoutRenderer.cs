/*
 * Flattens an event's exception and its InnerException chain into one string, each level's full
 * ToString text joined by " => ".
 */
using System;
using System.Collections.Generic;
using System.Text;
using NLog;
using NLog.LayoutRenderers;

namespace Pelrenor.Diagnostics.Logging.NLog
{
    [LayoutRenderer("exceptiondrilldown")]
    public class ExceptionDrilldownLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Events without an exception contribute nothing to the layout.
            if (logEvent.Exception == null)
            {
                return;
            }

            // Get a list of all the messages.
            var exceptionMessages = new List<string>();
            RecursivelyAppendException(exceptionMessages, logEvent.Exception);

            // Append to the output
            builder.Append(string.Join(" => ", exceptionMessages.ToArray()));
        }

        /// <summary>
        /// Walks from outer to inner, so an exception wrapping one inner exception yields "outer
        /// =&gt; inner"; recursion depth equals the chain length.
        /// </summary>
        private static void RecursivelyAppendException(ICollection<string> exceptionMessages, Exception ex)
        {
            exceptionMessages.Add(ex.ToString());
            if (ex.InnerException != null)
            {
                RecursivelyAppendException(exceptionMessages, ex.InnerException);
            }
        }
    }
}
