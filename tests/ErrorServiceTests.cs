/*
 * Checks the error service that the service factory hands out as "exception". Each CreateException
 * call gets a fresh code whose record names its type. Codes run upward from 0x80040200 with one
 * block skipped. Unknown types or codes throw KeyNotFoundException. IsEquivalent answers 1 or 0
 * for a code and a type name.
 */
using System.Collections.Generic;
using DORVODOR.NetExceptions;
using Xunit;

namespace DORVODOR.Tests
{
    public class ErrorServiceTests
    {
        private static IErrorService Service()
        {
            return (IErrorService)new ServiceFactoryClass().GetService("exception");
        }

        [Fact]
        public void TheExceptionServiceGivesEachRaiseItsOwnCodeAndKeepsTheRecord()
        {
            IErrorService service = Service();
            // Both lookups must give one shared instance, so codes handed out in other tests also
            // count toward it.
            Assert.Same(service, Service());

            int first = service.CreateException("DORVODORException").hresult();
            int second = service.CreateException("DORVODORException").hresult();

            Assert.NotEqual(first, second);
            // Masking with 0xFFFF0000 keeps only the upper half of the code, which must be 0x8004
            // whatever the counter has reached.
            Assert.Equal(unchecked((int)0x80040000), first & unchecked((int)0xFFFF0000));
            Assert.Equal("DORVODORException", service.GetErrorInfo(second).type());
        }

        [Fact]
        public void CodesStartAt0x80040200AndSkipTheRichErrorInfoRange()
        {
            // This uses a fresh instance rather than the shared one, because other tests have
            // already advanced the shared counter, so here the first code is known.
            IErrorService service = new ErrorService.ErrorService();

            Assert.Equal(unchecked((int)0x80040200), service.CreateException("DORVODORException").hresult());
            int code = 0;
            // After 0x80040200 the loop makes 0x7DFF more codes, with n running from 0x201 to
            // 0x7FFF, ending at 0x80047FFF. The next call is then expected to jump to 0x80048101,
            // passing over 0x80048000 through 0x80048100.
            for (int n = 0x201; n < 0x8000; n++)
                code = service.CreateException("DORVODORException").hresult();
            Assert.Equal(unchecked((int)0x80047FFF), code);
            Assert.Equal(unchecked((int)0x80048101), service.CreateException("DORVODORException").hresult());
        }

        [Fact]
        public void UnknownTypesAndCodesRaiseKeyNotFound()
        {
            IErrorService service = Service();

            Assert.Throws<KeyNotFoundException>(() => service.CreateException("NoSuchException"));
            Assert.Throws<KeyNotFoundException>(() => service.GetErrorInfo(12345));
        }

        [Fact]
        public void IsEquivalentFollowsTheHierarchyBothWays()
        {
            IErrorService service = Service();
            int loaderError = service.CreateException("DORVODORLoaderServiceError").hresult();
            int noFactory = service.CreateException("DORVODORNoSuchDispatcherFactoryError").hresult();

            Assert.Equal(1, service.IsEquivalent(loaderError, "DORVODORLoaderServiceError"));
            // The type may be named bare or with its namespace.
            Assert.Equal(1, service.IsEquivalent(loaderError, "DORVODOR.NetExceptions.DORVODORLoaderServiceError"));
            Assert.Equal(1, service.IsEquivalent(noFactory, "DORVODORException"));
            // A code can match a type other than its own. The loader-service code matches
            // DORVODORDispatcherFactoryError here. The no-such-dispatcher-factory code matches
            // DORVODORException but not that type.
            Assert.Equal(1, service.IsEquivalent(loaderError, "DORVODORDispatcherFactoryError"));
            Assert.Equal(0, service.IsEquivalent(noFactory, "DORVODORDispatcherFactoryError"));
            Assert.Equal(0, service.IsEquivalent(noFactory, "NoSuchException"));
        }
    }
}
