/*
 * Hands out a Stream on request and leaves the source of the stream to the implementation.
 */
using System.IO;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    public interface IStreamProvider
    {
        Stream GetStream();
    }
}
