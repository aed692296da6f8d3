namespace Pelrenor.Diagnostics.Logging.Log4Net
{
    using System;
    using System.IO;
    using System.Runtime.Remoting.Messaging;
    using System.Security;
    using log4net.Core;
    using log4net.Layout.Pattern;

    internal class CallContextLayoutConverter : PatternLayoutConverter
    {
        /// <summary>
        /// Set once on the first SecurityException and never cleared, so the converter stays silent
        /// for its lifetime.
        /// </summary>
        private bool isDisabled;

        protected override void Convert(TextWriter writer, LoggingEvent loggingEvent)
        {
            // A null or empty Option names no slot, so the converter writes nothing.
            if (this.isDisabled || this.Option == null || this.Option.Length == 0)
            {
                // As we do not include any output when a converter fails, 
                // we can return from here and skip all those conditionals.
                return;
            }

            try
            {
                // Reads only the plain call context, which does not flow to other threads or
                // calls.
                object value = CallContext.GetData(this.Option);
                
                // A missing slot gives null and adds no output.
                if (value != null)
                {
                    writer.Write(value.ToString());
                }
            }
            catch (SecurityException)
            {
                // Disable this converter after the first failure. This means that the converter
                // includes no output from then on.
                this.isDisabled = true;
            }
        }
    }
}
