namespace Pelrenor.Licensing.ShowHostId.Views
{
    /// <summary>
    /// Layout of the ShowHostId window: one region, "MainRegion", for the host-id control.
    /// </summary>
    public partial class ShowHostIdLayoutView
    {
        public ShowHostIdLayoutView()
        {
            InitializeComponent();
        }
    }
}
