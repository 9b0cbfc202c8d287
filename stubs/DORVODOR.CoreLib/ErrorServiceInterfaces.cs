// Stand-in for the error service's COM interfaces (the core library is not here).
namespace DORVODOR
{
    public interface IErrorService
    {
        ISSAErrorInfo CreateException(string type);
        void CreateType(string type, string baseType);
        void Flush();
        ISSAErrorInfo GetErrorInfo(int hresult);
        int IsEquivalent(int hresult, string type);
    }

    public interface ISSAErrorInfo
    {
        void Handled();
        int helpId();
        string helpString();
        int hresult();
        object innerException();
        string message();
        string type();
    }

    public interface ISSACreateErrorInfo
    {
        void SetHelpId(int helpId);
        void SetHelpString(string str);
        void SetInnerException(int hresult);
        void SetMessage(string str);
    }
}
