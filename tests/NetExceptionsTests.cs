/*
 * Checks the project exceptions. Constructing one registers its type and message with the
 * "exception" service and takes the returned code as its HResult, and a service that cannot be
 * reached leaves a fixed fallback code. Binary serialization keeps the concrete type and its
 * fields, and ThrowMe rethrows the exception as its concrete type.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using DORVODOR.NetExceptions;
using Xunit;

namespace DORVODOR.Tests
{
    public class NetExceptionsTests
    {
        /// <summary>
        /// A service factory whose every lookup throws, used to make the exception service
        /// unreachable.
        /// </summary>
        private class NoServices : IServiceFactory
        {
            public object GetService(string name)
            {
                throw new InvalidOperationException("no services");
            }
        }

        [Fact]
        public void ARaisedExceptionCarriesTheCodeItRegistered()
        {
            DORVODORNullPointerException e = new DORVODORNullPointerException("objcfg is null.");

            // Looking up the HResult in the service returns the type name and message that the
            // constructor registered.
            ISSAErrorInfo info = ((IErrorService)new ServiceFactoryClass().GetService("exception")).GetErrorInfo(e.HResult);
            Assert.Equal("DORVODORNullPointerException", info.type());
            Assert.Equal("objcfg is null.", info.message());
        }

        [Fact]
        public void WithoutTheServiceTheCodeIsUnspecifiedError()
        {
            // SFactory is static, so the finally resets it to null even when the assertion fails,
            // keeping this factory away from other tests.
            DORVODORException.SFactory = new NoServices();
            try
            {
                // When GetService throws, the constructor still succeeds and HResult falls back to
                // 0x80004005.
                Assert.Equal(unchecked((int)0x80004005), new DORVODORConfigException("x").HResult);
            }
            finally
            {
                DORVODORException.SFactory = null;
            }
        }

        [Fact]
        public void SerializationKeepsTypeAndMessage()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, new DORVODORConfigKeyNotFoundException("Key x not found."));
            // Rewinds the stream so Deserialize reads from the start of what was written.
            stream.Position = 0;

            DORVODORException copy = (DORVODORException)formatter.Deserialize(stream);

            Assert.IsType<DORVODORConfigKeyNotFoundException>(copy);
            Assert.Equal("DORVODORConfigKeyNotFoundException", copy.DORVODORExceptionType);
            Assert.Equal("Key x not found.", copy.DORVODORExceptionMessage);
        }

        [Fact]
        public void ThrowMeThrowsTheConcreteType()
        {
            DORVODORException e = new DORVODORNoSuchDispatcherFactoryError("none");

            Assert.Throws<DORVODORNoSuchDispatcherFactoryError>(() => e.ThrowMe());
        }
    }
}
