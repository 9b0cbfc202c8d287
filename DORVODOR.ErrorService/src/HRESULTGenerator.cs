using System;
using DORVODOR.CoreLib;

namespace DORVODOR.ErrorService
{
    internal class HRESULTGenerator
    {
        public long GenerateHRESULT()
        {
            long returnCode = 0;

            // Codes run from 512 up to 0xFFFF inclusive, so every result fits in the low 16 bits
            // and converts to an int without overflow.
            if (_lastCode <= 0xFFFF)
            {
                // generate code
                returnCode = GenerateHRESULTFromReturnCode(_lastCode);

                // bump to next code
                ++_lastCode;

                // skip anywhere in between 0x8000 and 0x8100
                // because that mean 'this is a rich error info interface'
                // in the original HRESULT
                if (_lastCode == 0x8000)
                    _lastCode = 0x8101;
            }
            else
            {
                // The counter never wraps, so once the codes are used up every later call throws.
                throw new OverflowException(
                    $"Too many exceptions have been created. Please restart the {ProductGlobalVariables.DORVODOR_NAME} instance.");
            }
            return returnCode;
        }

        // private methods
        private static long GenerateHRESULTFromReturnCode(long returnCode)
        {
            // OR-ing the code into 0x80040000 sets the severity and facility bits, and subtracting
            // 2^32 turns the unsigned value into its negative 32-bit form. For example, 512
            // (0x200) gives 0x80040200, which is 2147746304, minus 4294967296, which is
            // -2147220992.
            return (FACILITY_SEVERITY | returnCode) - (0xFFFFFFFFL + 1);
        }

        private static readonly long FACILITY_SEVERITY = 0x80040000;

        // private data

        // last used code.
        private int _lastCode = 512;
    }
}
