/*
 * Declares an empty internal class in the contracts namespace.
 */
namespace Pelrenor.Diagnostics.Logging.Services.Contracts
{
    class MessageContracts
    {
    }
}
