namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Behaviors attach once the layout exists and detach before it closes; Initialize and
    /// Uninitialize come in pairs.
    /// </summary>
    public interface IBehavior
    {
        /// <summary>
        /// Called to associate behaviors after the layout has been initialized.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Called before the layout closes to remove behavior association.
        /// </summary>
        void Uninitialize();
    }
}
