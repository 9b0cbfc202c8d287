/*
 * Creates an object from a ProgID: ProgIDRegistry resolves the Type, and Activator builds it with
 * its parameterless constructor.
 */
using System;
using DORVODOR.NetExceptions;

namespace DORVODOR.LoaderService
{
    public class COMObjectLoader : ICOMObjectLoader
    {
        public object GetObjectFromProgID(string progid)
        {
            Type t = ProgIDRegistry.GetTypeFromProgID(progid);

            // A null Type is reported as an invalid ProgID before any creation is attempted.
            if (t == null)
                throw new DORVODORDispatchFactoryProgIDNotValidError(string.Format("The provided PROGID {0} appears to be invalid", progid));

            return Activator.CreateInstance(t);
        }
    }
}
