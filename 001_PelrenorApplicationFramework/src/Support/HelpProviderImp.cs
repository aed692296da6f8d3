using System;
using System.ComponentModel.Composition;
using System.Globalization;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{

    /// <summary>
    /// Wrapper class for the IHelp interface
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IHelpProvider))]
    internal class HelpProviderImp : IHelpProvider
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private IHelp _help;
        private IAssembly _assembly;
        private IPath _path;
        private IFile _file;

        /// <summary>
        /// Constructor that takes in an <see cref="IHelp"/>, <see cref="IAssembly"/> and <see cref="IPath"/>.
        /// </summary>
        /// <param name="help"><see cref="IHelp"/></param>
        /// <param name="assembly"><see cref="IAssembly"/></param>
        /// <param name="path"><see cref="IPath"/></param>
        /// <param name="file"><see cref="IFile"/></param>
        [ImportingConstructor]
        public HelpProviderImp(IHelp help, IAssembly assembly, IPath path, IFile file)
        {
            // Shared part, so this runs once per container.
            iLog.TraceFormat("** HelpProviderImp()");

            if (help == null)
            {
                throw new ArgumentNullException("help");
            }
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            _assembly = assembly;
            _help = help;
            _path = path;
            _file = file;
        }

        /// <summary>
        /// Searches for a help file with <i>filename</i> in <u>currently executing assembly</u>
        /// directory (under 2-digit language code). 
        /// When found, it uses IHelp to display the help associated with <pparamref name="filename"/>
        /// the keyword. 
        /// Note that the help file has to be installed under $(ProjectDir)Release or $(ProjectDir)Debug folders
        /// in order to be found by this class.
        /// Note: 1) Convention on the location of the help files is: &lt;[Release|Debug]&gt;/&lt;<b>2-digit language code</b>&gt;/&lt;Help-File&gt;
        /// Note: 2) The declared &lt;Help-File&gt; must contain the map for &lt;Keyword&gt;
        /// <remarks>
        /// Help files name and structure: <c>&lt;Help-File-Name&gt;.chm|&lt;Sub-Folder&gt;:&lt;Help-File-Name&gt;.htm#&lt;KEY&gt;.htm</c>
        /// where: &lt;Sub-Folder&gt; is optional folder (within .chm file) to locate <c>Help-File-Name</c> &&lt;<c>KEY</c>&gt; htm files.
        /// Example: <c>MapManagerApp-Admin.chm|PanelView:MapManager-Panel.htm#Map_Manager.htm</c>
        /// </remarks>
        /// </summary>
        /// <param name="filename"> Help File Name</param>
        /// <param name="keyword">Help key word</param>
        public void ShowHelp(string filename,string keyword)
        {
            iLog.Trace(">> ShowHelp(filename, keyword)");
            iLog.TraceFormat("fileName=[{0}], keyword=[{1}]", filename, keyword);

            // A null, empty or blank file name shows nothing and raises no error.
            if (string.IsNullOrWhiteSpace(filename)) return;

            // Called from inside this class, so the calling assembly found may be this one rather
            // than the original caller.
            IAssembly callingAssembly = _assembly.GetCallingAssembly();
            var AssemblyPath = _path.GetDirectoryName(callingAssembly.Location);
            // Looks in a folder beside the assembly folder named for the full UI culture, such as
            // "..\de-DE\file.chm".
            var helpFilePath = _path.Combine(AssemblyPath, "..", CultureInfo.CurrentUICulture.Name, filename);
            iLog.TraceFormat("helpFilePath=[{0}]", helpFilePath);
        
            if (!_file.Exists(helpFilePath))
            {
                // Then falls back to the two-letter language folder, such as "..\de\file.chm".
                helpFilePath = _path.Combine(AssemblyPath, "..", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, filename);
                iLog.TraceFormat("helpFilePath=[{0}]", helpFilePath);
            }

            // Last try is the English folder; for an English culture it is not repeated.
            if (!_file.Exists(helpFilePath) && CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "en") //If not found revert back to English, assume file exists
            {
                helpFilePath = _path.Combine(AssemblyPath, "..","en", filename);
                iLog.TraceFormat("helpFilePath=[{0}]", helpFilePath);
            }

            // When no folder holds the file, nothing is shown and nothing is reported.
            if (_file.Exists(helpFilePath))
            {
                if (string.IsNullOrWhiteSpace(keyword))
                {
                    _help.ShowHelp(helpFilePath);
                }
                else
                {
                    // The keyword gains ".htm" to name the topic page, so "Map_Manager" opens
                    // "Map_Manager.htm".
                    _help.ShowHelp(helpFilePath, keyword + ".htm");
                }
            }

            iLog.Trace("<< ShowHelp(filename, keyword)");
        }

        /// <summary>
        /// Searches for a help file with <i>filename</i> in <u>currently executing assembly</u>
        /// directory (under 2-digit language code). 
        /// When found, it uses IHelp to display the help associated with <pparamref name="filename"/>
        /// the keyword. 
        /// Note that the help file has to be installed under $(ProjectDir)Release or $(ProjectDir)Debug folders
        /// in order to be found by this class.
        /// Note: 1) Convention on the location of the help files is: &lt;[Release|Debug]&gt;/&lt;<b>2-digit language code</b>&gt;/&lt;Help-File&gt;
        /// Note: 2) The declared &lt;Help-File&gt; must contain the map for &lt;Keyword&gt;
        /// <remarks>
        /// Help files name and structure: <c>&lt;Help-File-Name&gt;.chm|&lt;Sub-Folder&gt;:&lt;Help-File-Name&gt;.htm#&lt;KEY&gt;.htm</c>
        /// where: &lt;Sub-Folder&gt; is optional folder (within .chm file) to locate <c>Help-File-Name</c> &&lt;<c>KEY</c>&gt; htm files.
        /// Example: <c>MapManagerApp-Admin.chm|PanelView:MapManager-Panel.htm#Map_Manager.htm</c>
        /// </remarks>
        /// </summary>
        /// <param name="filename"></param>
        public void ShowHelp(string filename)
        {
            iLog.Trace(">> ShowHelp(filename)");
            // An empty keyword opens the help file without a topic.
            ShowHelp(filename, String.Empty);
            iLog.Trace("<< ShowHelp(filename)");
        }
    }
}
