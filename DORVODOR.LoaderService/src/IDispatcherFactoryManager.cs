/*
 * Contract for registering dispatcher factories by name and fetching them again.
 */
namespace DORVODOR.LoaderService
{
    public interface IDispatcherFactoryManager
    {
        void Add(string name, string progid);
        IDispatcherFactory GetDispatcherFactory(string name);
    }
}
