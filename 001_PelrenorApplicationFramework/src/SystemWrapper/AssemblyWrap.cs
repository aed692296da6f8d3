using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// Assembly wrapper for IAssembly interface.
    /// </summary>
    [Export(typeof(IAssembly))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AssemblyWrap : IAssembly
    {
        /// <summary>
        /// Stays null until set by the constructor or Initialize; AssemblyInstance throws while it
        /// is null.
        /// </summary>
        private Assembly _assembly;

        /// <summary>
        /// Can't assume that the given <see cref="System.Reflection.Assembly"/> has been set, but needed for composition.
        /// </summary>
        [ImportingConstructor]
        public AssemblyWrap()
        {
        }

        /// <summary>
        /// Constructor that takes in an assembly and sets it.
        /// </summary>
        /// <param name="assembly">An assembly.</param>
        public AssemblyWrap(Assembly assembly)
        {
            // Same path the composition container leaves to the caller through Initialize.
            Initialize(assembly);
        }

        #region IAssembly members

        /// <summary>
        /// Needed when MEF constructor used to create instances.
        /// </summary>
        /// <param name="assembly"></param>
        public void Initialize(Assembly assembly)
        {
            // May be called again to rewrap a different assembly; null makes later reads throw.
            _assembly = assembly;
        }

        /// <summary>
        /// Gets the <see cref="System.Reflection.Assembly"/>.
        /// </summary>
        public Assembly AssemblyInstance
        {
            get 
            {
                if (_assembly == null)
                {
                    // Parts built by the container through the empty constructor must call
                    // Initialize before any property is read.
                    throw new InvalidOperationException("assembly must be initialized before using");
                }
                return _assembly;
            }
        }

        /// <summary>
        /// Gets the CodeBase of the Assembly.
        /// </summary>
        public string CodeBase
        {
            get { return AssemblyInstance.CodeBase; }
        }

        /// <summary>
        /// Gets the FullName of the Assembly.
        /// </summary>
        public string FullName
        {
            get { return AssemblyInstance.FullName; }
        }

        /// <summary>
        /// Gets the wrapped calling Assembly.
        /// </summary>
        /// <returns>The <see cref="IAssembly"/>.</returns>
        public IAssembly GetCallingAssembly()
        {
            // The calling assembly is found from the stack, so this reports who called this method
            // and can differ when inlined or called through another wrapper.
            return new AssemblyWrap(Assembly.GetCallingAssembly());
        }

        /// <summary>
        /// Gets the wrapped executing Assembly.
        /// </summary>
        /// <returns>The <see cref="IAssembly"/>.</returns>
        public IAssembly GetExecutingAssembly()
        {
            // Always returns the assembly holding this wrapper, not the caller's.
            return new AssemblyWrap(Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Gets the Location of the Assembly.
        /// </summary>
        public string Location
        {
            get { return AssemblyInstance.Location; }
        }

        #endregion
    }
}
