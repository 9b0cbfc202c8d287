// Stand-in for the suite's test verification: a stress program must carry a valid Authenticode
// signature (PKCS#7 signed data whose digest matches the file, with a trusted chain).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace DORVODOR.TestVerification
{
    public static class VerificationRoutines
    {
        public static bool VerifyStressTest(string path)
        {
            try
            {
                byte[] image = File.ReadAllBytes(path);
                int pe = BitConverter.ToInt32(image, 0x3C);
                int optional = pe + 24;
                bool pe32Plus = BitConverter.ToUInt16(image, optional) == 0x20B;
                int checksum = optional + 64;
                int securityEntry = optional + (pe32Plus ? 144 : 128);
                int tableOffset = BitConverter.ToInt32(image, securityEntry);
                int tableSize = BitConverter.ToInt32(image, securityEntry + 4);
                if (tableOffset == 0 || tableSize <= 8)
                    return false;

                // WIN_CERTIFICATE: length, revision, type, then the PKCS#7 signed data.
                int length = BitConverter.ToInt32(image, tableOffset);
                SignedCms signed = new SignedCms();
                signed.Decode(image.Skip(tableOffset + 8).Take(length - 8).ToArray());
                signed.CheckSignature(false);

                // The signed content ends with the digest of the file without the checksum, the
                // certificate table entry and the table itself.
                byte[] content = signed.ContentInfo.Content;
                foreach (HashAlgorithm algorithm in new HashAlgorithm[] { SHA256.Create(), SHA1.Create() })
                {
                    int size = algorithm.HashSize / 8;
                    if (content.Length < size + 2 || content[content.Length - size - 2] != 0x04 || content[content.Length - size - 1] != size)
                        continue;
                    algorithm.TransformBlock(image, 0, checksum, null, 0);
                    algorithm.TransformBlock(image, checksum + 4, securityEntry - checksum - 4, null, 0);
                    algorithm.TransformFinalBlock(image, securityEntry + 8, tableOffset - securityEntry - 8);
                    return algorithm.Hash.SequenceEqual(content.Skip(content.Length - size));
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
