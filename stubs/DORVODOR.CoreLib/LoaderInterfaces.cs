// Stand-in for the loader service's interfaces (the core library is not here).
using DORVODOR.ConfigService;
using DORVODOR.CoreLib;

namespace DORVODOR
{
    public interface ILoaderService
    {
        object Load(IConfig objcfg, string expected_interface);
        object LoadWithPaths(IConfig objcfg, string expected_interface, IInteropEnumerable paths);
    }

    public interface IDispatcher
    {
        object DispatchFromConfig(IConfig cfg, string expected_interface);
    }

    public interface IDispatcherFactory
    {
        IDispatcher MakeDispatcher(IConfig objcfg, IInteropEnumerable paths);
    }
}
