/*
 * Holds one error's details as a COM-visible object that is read through ISSAErrorInfo getters and
 * filled in through ISSACreateErrorInfo setters. The HRESULT and type are fixed at construction,
 * while message, help id and help string can be set later.
 */
using System.Runtime.InteropServices;

namespace DORVODOR.ErrorService
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("5C4468C0-4933-4690-984F-E086F3F63A14")]
    [ComVisible(true)]
    internal class ErrorInfo : ISSAErrorInfo, ISSACreateErrorInfo
    {
        public ErrorInfo(int hresult, string type)
        {
            // ErrorService passes the generated code that it also uses as this object's dictionary
            // key.
            _hresult = hresult;
            _type = type;
        }

        public void Handled()
        {
        }

        public int helpId()
        {
            return _helpId;
        }

        public string helpString()
        {
            return _helpString;
        }

        public int hresult()
        {
            return _hresult;
        }

        public object innerException()
        {
            return null;
        }

        public string message()
        {
            return _message;
        }

        public string type()
        {
            return _type;
        }

        public void SetHelpId(int helpId)
        {
            _helpId = helpId;
        }

        public void SetHelpString(string str)
        {
            _helpString = str;
        }

        public void SetInnerException(int hresult)
        {
        }

        public void SetMessage(string str)
        {
            _message = str;
        }

        // private data
        private string _helpString = "";
        /// <summary>
        /// Stays 0 until SetHelpId is called.
        /// </summary>
        private int _helpId;
        private int _hresult;
        private string _message = "";
        private string _type = "";
    }
}
