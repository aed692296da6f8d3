using System.Windows.Controls;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// A container of MDI-style child content; VisualHelper.ContainsFocus judges focus at the closest
    /// one instead of at the window.
    /// </summary>
    public class MdiContainer : ContentControl
    {
    }
}
