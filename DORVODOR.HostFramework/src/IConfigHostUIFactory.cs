/*
 * Adds to IHostUIFactory a getter returning a list of initial ConfigChanged handlers.
 */
using DORVODOR.CoreLib;
using DORVODOR.Remoting;
using System.Collections.Generic;

namespace DORVODOR.HostFramework
{
	public interface IConfigHostUIFactory : IHostUIFactory
	{
		List<ConfigChanged> InitialConfigChangedEventHandlers	{ get; }
	}
}
