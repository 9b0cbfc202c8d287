/*
 * Keeps a table from names to dispatcher factories: Add creates an object from a ProgID through
 * the COM loader, requires it to be an IDispatcherFactory, and stores it under the name, and
 * GetDispatcherFactory returns it by that name.
 */
using System.Collections.Generic;
using DORVODOR.NetExceptions;

namespace DORVODOR.LoaderService
{
    public class DispatcherFactoryManager : IDispatcherFactoryManager
    {
        private ICOMObjectLoader   _com_loader;       
        private Dictionary<string, IDispatcherFactory>  _dispatcher_factories;

        public DispatcherFactoryManager()
        {
            _com_loader = new COMObjectLoader();
            _dispatcher_factories = new Dictionary<string, IDispatcherFactory>();
        }

        public DispatcherFactoryManager(ICOMObjectLoader com_loader)
        {
            this._com_loader = com_loader;
            _dispatcher_factories = new Dictionary<string, IDispatcherFactory>();
        }

        public void Add(string name, string progid)
        {
            object loader_object = _com_loader.GetObjectFromProgID(progid);
            // The as cast gives null for an object of any other type, which the check below
            // reports as a dispatcher factory error.
            IDispatcherFactory dispatcher_factory = loader_object as IDispatcherFactory;
            if (dispatcher_factory == null)
            {
                throw new DORVODORDispatcherFactoryError(string.Format("The dispatcher factory '{0}' does not implement the IDispatcherFactory interface.",progid));
            }

            // Dictionary.Add throws for a name already registered, so each name can be added only
            // once.
            _dispatcher_factories.Add(name, dispatcher_factory);
        }

        public IDispatcherFactory GetDispatcherFactory(string name)
        {
            IDispatcherFactory factory;

            // Unknown names raise the no-such-factory error rather than KeyNotFoundException.
            if (_dispatcher_factories.ContainsKey(name))
            {
                factory = _dispatcher_factories[name];                        
            }
            else
                throw new DORVODORNoSuchDispatcherFactoryError(string.Format("No dispatcher factory {0} could be found.", name));

            return factory;            
        }
    }
}
