using System;
using System.ComponentModel.Composition;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.SystemWrapper
{
    /// <summary>
    /// A wrap for the .NET DateTime structure
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IDateTime))]
    public class DateTimeWrap : IDateTime
    {
         #region IDateTime members

         /// <summary>
        /// Gets the current date and time on the client's computer
        /// </summary>
         public DateTime Now
         {
             // Local time, so values can jump at daylight saving changes; use UtcNow for
             // intervals.
             get { return DateTime.Now; }
         }

         ///<summary>
         /// Gets a DateTime object that is set to the current date and time 
         /// on this computer, expressed as the Universal Coordinated Time (UTC).
         ///</summary>
         public DateTime UtcNow
         {
            get { return DateTime.UtcNow; }
         }
         
         ///<summary>
         /// Gets the current date
         ///</summary>
         public DateTime Today
         {
            // Local date with the time part at midnight.
            get { return DateTime.Today; }
         }

        #endregion
    }
}
