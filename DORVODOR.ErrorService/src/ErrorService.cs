using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using DORVODOR.NetExceptions;

namespace DORVODOR.ErrorService
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ErrorService : IErrorService
    {
        public ErrorService()
        {
            // get a Type from the standard NetExceptions
            var baseType = typeof(DORVODORException);
            // get the assembly containing the types (e.g. DORVODOR.NetExceptions)
            _netExceptionsAssembly = Assembly.GetAssembly(baseType);

            // add the base type name to valid list
            _validNames.Add(baseType.Name);
            // scan all we types in the NetExceptions assembly and find all in hierarchy aiming at the base type
            foreach (var type in _netExceptionsAssembly.GetTypes())
            {
                // This also includes indirect subclasses, so the whole hierarchy under the base
                // type is valid.
                if (type.IsClass && type.IsSubclassOf(baseType))
                {
                    _validNames.Add(type.Name);
                }
            }
        }

        public ISSAErrorInfo CreateException(string type)
        {
            ErrorInfo ei = null;

            // Only short type names are accepted, meaning the base type and any class below it in
            // the exceptions assembly.
            if (!_validNames.Contains(type))
            {
                throw new KeyNotFoundException(
                    $"Could not create exception of type {type} because that type is not defined.");
            }
            var hresult = _HRESULTGenerator.GenerateHRESULT();
            // The generated value is already in the negative int range, so this conversion does
            // not throw.
            var code = Convert.ToInt32(hresult);
            ei = new ErrorInfo(code, type);

            // Codes are unique for the lifetime of the service, so this never overwrites an
            // existing record.
            _errors[code] = ei;

            return ei;
        }

        public void CreateType(string type, string baseType)
        {
            throw new NotImplementedException("CreateType");
        }

        public void Flush()
        {
            throw new NotImplementedException("Flush");
        }

        public ISSAErrorInfo GetErrorInfo(int hresult)
        {
            if (!_errors.ContainsKey(hresult))
            {
                throw new KeyNotFoundException(
                    $"Requested error information with HRESULT {hresult} but none was registered.");
            }
            return _errors[hresult];
        }

        public int IsEquivalent(int hresult, string type)
        {
            // This throws KeyNotFoundException when the code was never registered.
            var ei = (ErrorInfo) GetErrorInfo(hresult);

            // The same name counts as related even when no type of that name can be found in the
            // assembly.
            if (type == ei.type())
                return 1;

            var clientSideType = FindExceptionType(type);
            var serviceSideType = FindExceptionType(ei.type());

            // If either name is unknown, the two types are treated as unrelated rather than
            // throwing.
            if (clientSideType == null || serviceSideType == null)
                return 0;

            // The same type, or types related in either direction, count, but siblings that only
            // share a base type do not.
            if (clientSideType == serviceSideType || clientSideType.IsSubclassOf(serviceSideType))
                return 1;
            if (serviceSideType.IsSubclassOf(clientSideType))
                return 1;

            return 0;
        }

        // private methods
        private Type FindExceptionType(string name)
        {
            // registered names are short type names, so match on Name first
            foreach (var candidate in _netExceptionsAssembly.GetTypes())
            {
                // If two types share a short name in different namespaces, the first one GetTypes
                // returns wins.
                if (candidate.Name == name)
                    return candidate;
            }
            // If no short name matches, this tries the name as a full name and returns null when
            // it is not found.
            return _netExceptionsAssembly.GetType(name);
        }

        // private data
        private readonly HRESULTGenerator _HRESULTGenerator = new HRESULTGenerator();
        private readonly Dictionary<int, ErrorInfo> _errors = new Dictionary<int, ErrorInfo>();
        private readonly List<string> _validNames = new List<string>();
        private Assembly _netExceptionsAssembly;
    }
}
