namespace Pelrenor.Diagnostics.Logging.Services
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to LoggingResources.resx.
    /// </summary>
    internal class LoggingResources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("Pelrenor.Diagnostics.Logging.Services.LoggingResources", typeof(LoggingResources).Assembly);
                }
                return resourceManager;
            }
        }

        [System.ThreadStatic]
        private static CultureInfo culture;

        /// <summary>Kept per thread, so concurrent requests each read their own culture.</summary>
        internal static CultureInfo Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        /// <summary>The logging service received no log events.</summary>
        internal static string ArgumentNullError
        {
            get { return ResourceManager.GetString("ArgumentNullError", Culture); }
        }

        /// <summary>The logging service failed to log the events.</summary>
        internal static string UnexpectedError
        {
            get { return ResourceManager.GetString("UnexpectedError", Culture); }
        }
    }
}
