/*
 * Lifecycle pair: CreateLogger starts logging, DisposeLogger returns a task for shutdown.
 */
using CountlySDK.Entities;
using System.Threading.Tasks;

namespace Logger
{
    public interface ILogger
    {
        void CreateLogger();

        Task DisposeLogger();
    }
}
