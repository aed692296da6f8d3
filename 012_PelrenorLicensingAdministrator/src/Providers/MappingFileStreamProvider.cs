/*
 * Supplies a read-only stream for the mapping file. It first tries the file name configured under
 * MappingsFilename, then Mappings.map, both resolved against the executing assembly's directory,
 * and otherwise falls back to an empty in-memory stream. Each call opens a new stream that the
 * caller is responsible for disposing. The provider is exported as a shared IStreamProvider, so
 * one instance serves all imports.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Reflection;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.ApplicationFramework.Configuration;

using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers
{
    [Export( typeof( IStreamProvider) )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    class MappingFileStreamProvider : IStreamProvider
    {
        #region constructor(s)
        /// <summary>
        /// Constructor for MappingFileStreamProvider, takes no parameters.
        /// </summary>
        public MappingFileStreamProvider()
        {
            iLog.TraceFormat( "** {0}()", GetType().Name );
        }
        #endregion

        /// <summary>
        /// Provides a stream over the configured mapping file, the default
        /// mapping file, or an empty stream if neither exists.
        /// </summary>
        /// <returns>Resulting stream.</returns>
        public Stream GetStream()
        {
            iLog.Trace( ">> GetStream()" );
            // When the setting is absent, the configured name defaults to Mappings.map, so the
            // next lookup repeats this same check.
            string tmpFilename = AppSettingsUtil.GetString( "MappingsFilename", "Mappings.map" );
            Stream tmpStream = GetFileStream( tmpFilename );
            if ( tmpStream != null )
            {
                return tmpStream;
            }

            tmpStream = GetFileStream( "Mappings.map" );
            if ( tmpStream != null )
            {
                return tmpStream;
            }

            tmpStream = GetEmptyStream();
            iLog.Trace( ">> GetStream()" );
            return tmpStream;
        }

        /// <summary>
        /// Writing an empty string, flushing and rewinding yields a readable stream positioned at
        /// its start. If any step throws, the memory stream is disposed before the exception is
        /// rethrown.
        /// </summary>
        private Stream GetEmptyStream()
        {
            MemoryStream rs = null;
            StreamWriter writer = null;
            try
            {
                rs = new MemoryStream();
                writer = new StreamWriter( rs );
                writer.Write( String.Empty );
                writer.Flush();
                rs.Seek( 0, SeekOrigin.Begin );
            }
            catch
            {
                if ( rs != null )
                {
                    rs.Dispose();
                }
                throw;
            }
            return rs;
        }

        private Stream GetFileStream( string filename )
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string directory = Path.GetDirectoryName( assembly.Location );
            // Path.Combine returns the second path unchanged when it is rooted, so an absolute
            // configured name ignores the assembly directory.
            string fullfilename = Path.Combine( directory, filename );

            if ( File.Exists( fullfilename ) )
            {
                // Opened for reading only, so a read-only file or folder can still be read.
                FileStream rs = new FileStream( fullfilename, FileMode.Open, FileAccess.Read );
                return rs;
            }
            // A null result tells GetStream to try the next fallback.
            return null;
        }
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
    }
}
