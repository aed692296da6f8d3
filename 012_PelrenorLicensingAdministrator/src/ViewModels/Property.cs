/*
 * One named value shown in a property group. Value is an Object, so strings, counts and dates can
 * share one list.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Common.Logging;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
    public sealed class Property : 
        IProperty 
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger ();

        /// <summary>
        /// The parameterless constructor is for design mode only and throws
        /// InvalidOperationException at run time; code builds instances through the internal
        /// constructor.
        /// </summary>
        public Property()
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (!DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                throw new InvalidOperationException("Don't call this ctor when not in design mode.");
            }
        }

        internal Property(String name, Object value)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            Name = name;
            Value = value;
        }

        public String Name { get; internal set; }

        public Object Value { get; internal set; }
    }

}
