/*
 * Implements the PDF standard security handler's password logic for its RC4 and AES subclasses. It
 * derives the O and U entries and the file key from padded passwords, permissions and the document
 * ID, and it checks a supplied password against values read from an encryption dictionary. When
 * writing, ComputePublicKeyInternal pads both passwords and then computes O, the file key and U in
 * that order, each step feeding the next. When reading, NewClass builds a subclass through
 * GetHandlerTypeDict, tries the password first as the user password and then as the owner
 * password, and for 256-bit keys lets the AES handler finish the file key. The MD5 digest, the RC4
 * state and the key buffers are instance fields reused by these calls, so calls on one handler
 * overwrite each other's state.
 */
using System;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Security
{
    public abstract class PdfStandardSecurityHandler : PdfSecurityHandler
    {
        #region Variables.

        bool encryptMetadata;
        string userPassword;
        string ownerPassword;
        int keySize;
        int revision;
        bool useAes;
        /// <summary>
        /// Permission flags in the low 32 bits, as stored in P; kept as long so the unsigned
        /// default fits as a positive value.
        /// </summary>
        long permissions;
        /// <summary>
        /// File key of 5 or 16 bytes, set by ComputeEncryptionKey and read by ComputeUserKey and
        /// GetObjectEncryptionKey.
        /// </summary>
        byte[] encryptionKey;
        int objectKeyLength;

        /// <summary>
        /// Replaced with a fresh MD5 at the start of ComputePublicKeyInternal and of the legacy
        /// owner check, then reused by every MD5 step.
        /// </summary>
        internal Md5Digest digest;

        /// <summary>
        /// Byte form of the user password read by PadPasswords; OwnerPasswordMatch overwrites it
        /// with the padded user password recovered from O.
        /// </summary>
        byte[] userPasswordBytes;

        /// <summary>
        /// 32-byte fill appended to short passwords and used whole for absent ones; it is also the
        /// input that is RC4-encrypted into U.
        /// </summary>
        readonly byte[] paddingString =
        {
            0x28, 0xBF, 0x4E, 0x5E,0x4E, 0x75,0x8A,0x41,
            0x64, 0x00, 0x4E,0x56,0xFF,0xFA,0x01,0x08,
            0x2E,0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80,
            0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };

        /// <summary>
        /// Shared by SetupRC4 and EncryptRC4; each call to SetupRC4 rebuilds it completely.
        /// </summary>
        protected byte[] stateRC4 = new byte[256];
        /// <summary>
        /// The 32-byte O value, either computed or copied from a file's O entry.
        /// </summary>
        protected byte[] ownerKey = new byte[32];
        byte[] paddedOwnerPassword = new byte[32];
        protected byte[] userKey = new byte[32];
        byte[] paddedUserPassword = new byte[32];
        #endregion

        #region C'Tor.

        public PdfStandardSecurityHandler()
        {
            // Every bit is set except the two lowest, so all permissions start enabled; this value
            // is written to P as the int -4.
            permissions = unchecked((long)0xFFFFFFFC);
            ownerPassword = null;
            userPassword = null;

            keySize = 128;

            encryptMetadata = true;
        }

        #endregion

        #region Properties - public.

        public bool EncryptMetadata
        {
            get { return encryptMetadata; }
            set
            {
                encryptMetadata = value;
                // Turning metadata encryption on raises a 40-bit key to 128 bits; turning it off
                // leaves the key size unchanged.
                if (encryptMetadata)
                {
                    if (keySize == 40)
                    {
                        keySize = 128;
                    }
                }
            }
        }

        public string UserPassword
        {
            get { return userPassword; }
            set
            {
                userPassword = value;
                // Cached as bytes for PadPasswords; a null password clears the cache, so the
                // padding string is used in its place.
                userPasswordBytes = userPassword == null ? null : StringUtils.Bytes.FromString(userPassword);
            }
        }

        public string OwnerPassword
        {
            get { return ownerPassword; }
            set { ownerPassword = value; }
        }

        public virtual int KeySize
        {
            get { return keySize; }
            set { keySize = value; }
        }

        public bool EnablePrint
        {
            // Each permission property tests and toggles one bit of permissions and leaves the
            // other bits as they are.
            get { return (permissions & 0x4) == 0x4; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x4;
                }
                else
                {
                    // ~0x4 is an int that widens to a long with all high bits set, so only bit 0x4
                    // is cleared.
                    permissions = permissions & ~0x4;
                }
            }
        }

        public bool HighQualityPrint
        {
            get { return (permissions & 0x800) == 0x800; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x800;
                }
                else
                {
                    permissions = permissions & ~0x800;
                }
            }
        }

        public bool EnableDocumentChange
        {
            get { return (permissions & 0x8) == 0x8; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x8;
                }
                else
                {
                    permissions = permissions & ~0x8;
                }
            }
        }

        public bool EnableAnnotationsAndFieldsEdit
        {
            get { return (permissions & 0x20) == 0x20; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x20;
                }
                else
                {
                    permissions = permissions & ~0x20;
                }
            }
        }

        public bool EnableFormsFill
        {
            get { return (permissions & 0x100) == 0x100; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x100;
                }
                else
                {
                    permissions = permissions & ~0x100;
                }
            }
        }

        public bool EnableDocumentAssembly
        {
            get { return (permissions & 0x400) == 0x400; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x400;
                }
                else
                {
                    permissions = permissions & ~0x400;
                }
            }
        }

        public bool EnableContentExtraction
        {
            get { return (permissions & 0x10) == 0x10; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x10;
                }
                else
                {
                    permissions = permissions & ~0x10;
                }
            }
        }

        public bool EnableContentExtractionForAccessibility
        {
            get { return (permissions & 0x200) == 0x200; }
            set
            {
                if (value)
                {
                    permissions = permissions | 0x200;
                }
                else
                {
                    permissions = permissions & ~0x200;
                }
            }
        }

        #endregion

        #region Properties - internal.

        internal int Revision
        {
            get { return revision; }
            set { revision = value; }
        }

        internal bool UseAes
        {
            get { return useAes; }
            set { useAes = value; }
        }

        internal long Permissions
        {
            get { return permissions; }
            set { permissions = value; }
        }

        #endregion

        #region Methods - internal override.

        internal override void ComputePublicKeyInternal()
        {
            ComputePublicKeyInternal(null);
        }

        /// <summary>
        /// Runs the derivation steps in a fixed order: padding must exist before O is computed, the
        /// file key hashes O, and U is encrypted with the file key. The parameter shadows the
        /// ownerKey field; when it is non-null, it supplies an O value read from a file in place of
        /// computing one. The object key length is 16 for 128-bit keys and 10 otherwise.
        /// </summary>
        internal virtual void ComputePublicKeyInternal(byte[] ownerKey)
        {
            digest = new Md5Digest();

            PadPasswords();
            ComputeOwnerKey(ownerKey);
            ComputeEncryptionKey();
            ComputeUserKey();

            if (keySize == 128)
            {
                objectKeyLength = 16;
                return;
            }
            objectKeyLength = 10;
        }

        /// <summary>
        /// Fills both 32-byte padded buffers with the password bytes, up to 32, followed by the
        /// start of the padding string. For the user password "abc" that gives 3 password bytes and
        /// then the first 29 padding bytes; a null or empty owner password becomes the padding
        /// string alone.
        /// </summary>
        private void PadPasswords()
        {
            if (userPasswordBytes == null)
            {
                Array.Copy(paddingString, 0, paddedUserPassword, 0, 32);
            }
            else
            {
                Array.Copy(userPasswordBytes, 0, paddedUserPassword, 0, Math.Min(userPasswordBytes.Length, 32));
                if (userPasswordBytes.Length < 32)
                {
                    Array.Copy(paddingString, 0, paddedUserPassword, userPassword.Length, 32 - userPasswordBytes.Length);
                }
            }

            // Unlike the user password, the owner password is converted to bytes afresh on every
            // call.
            byte[] padding = ownerPassword == null ? null : StringUtils.Bytes.FromString(ownerPassword);

            if (padding == null || padding.Length == 0)
            {
                Array.Copy(paddingString, 0, paddedOwnerPassword, 0, 32);
                return;
            }

            Array.Copy(padding, 0, paddedOwnerPassword, 0, Math.Min(padding.Length, 32));

            if (ownerPassword.Length < 32)
            {
                Array.Copy(paddingString, 0, paddedOwnerPassword, ownerPassword.Length, 32 - ownerPassword.Length);
            }
        }

        private void ComputeOwnerKey(byte[] ownerValue)
        {
            if (ownerValue != null)
            {
                Array.Copy(ownerValue, 0, ownerKey, 0, ownerKey.Length);
            }
            else
            {
                // Takes the MD5 of the padded owner password; for 128-bit keys or revision 3 the
                // hash is then rehashed 50 more times.
                byte[] step1 = digest.ComputeHash(paddedOwnerPassword);

                if (keySize == 128 || revision == 3)
                {
                    for (int i = 0; i < 50; ++i)
                    {
                        step1 = digest.ComputeHash(step1);
                    }
                }

                // The first 5 or 16 bytes of that hash form the RC4 key.
                var ownerKeyLocal = new byte[keySize == 128 ? 16 : 5];

                Array.Copy(step1, 0, ownerKeyLocal, 0, ownerKeyLocal.Length);

                // encrypt owner key
                SetupRC4(ownerKeyLocal, 0, ownerKeyLocal.Length);
                // RC4 over the padded user password produces the first form of O.
                EncryptRC4(paddedUserPassword, 0, ownerKey.Length, ownerKey);

                // For 128-bit keys or revision 3, 19 further RC4 passes follow, each keyed by the
                // hash bytes XORed with the pass number, 1 to 19.
                if (keySize == 128 || revision == 3)
                {
                    for (int i = 1; i < 20; i++)
                    {
                        for (int j = 0; j < ownerKeyLocal.Length; j++)
                        {
                            ownerKeyLocal[j] = (byte)(step1[j] ^ i);
                        }

                        SetupRC4(ownerKeyLocal, 0, ownerKeyLocal.Length);
                        EncryptRC4(ownerKey, 0, ownerKey.Length, ownerKey);
                    }
                }
            }
        }

        private void ComputeEncryptionKey()
        {
            // MD5 runs over the padded user password, O, the low four bytes of P in little-endian
            // order, the document ID when it is set, and four 0xFF bytes when metadata stays
            // unencrypted. The first 5 or 16 bytes of that hash become the file key.
            encryptionKey = new byte[keySize == 128 ? 16 : 5];

            MemoryStream ms = new MemoryStream();
            ms.Write(paddedUserPassword, 0, paddedUserPassword.Length);
            ms.Write(ownerKey, 0, ownerKey.Length);
            // This local shadows the field and reads it through the property.
            long permissions = Permissions;
            byte[] b = new byte[4];
            // With the default permissions these four bytes are FC FF FF FF.
            b[0] = (byte)permissions;
            b[1] = (byte)(permissions >> 8);
            b[2] = (byte)(permissions >> 16);
            b[3] = (byte)(permissions >> 24);
            ms.Write(b, 0, 4);

            if (documentID != null)
            {
                ms.Write(documentID, 0, documentID.Length);
            }

            if (!encryptMetadata)
            {
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
                ms.WriteByte(0xFF);
            }

            Array.Copy(digest.ComputeHash(ms.ToArray()), 0, encryptionKey, 0, encryptionKey.Length);

            // For 128-bit keys or revision 3 the key is rehashed 50 times, each time over the key
            // bytes alone.
            if (keySize == 128 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(digest.ComputeHash(encryptionKey), 0, encryptionKey, 0, encryptionKey.Length);
                    digest.Reset();
                }
            }
        }

        private void ComputeUserKey()
        {
            // This path hashes the padding string with the document ID, RC4-encrypts the result
            // with the file key, and then makes 19 passes keyed by the file key XORed with 1 to
            // 19. Only the first 16 bytes of U carry this result.
            if (keySize == 128 || revision == 3)
            {
                MemoryStream ms = new MemoryStream();
                ms.Write(paddingString, 0, paddingString.Length);
                if (documentID != null)
                {
                    ms.Write(documentID, 0, documentID.Length);
                }

                var hash = digest.ComputeHash(ms.ToArray());

                Array.Copy(hash, 0, userKey, 0, 16);

                SetupRC4(encryptionKey, 0, encryptionKey.Length);
                EncryptRC4(userKey, 0, userKey.Length, userKey);

                for (int i = 1; i < 20; i++)
                {
                    for (int j = 0; j < encryptionKey.Length; j++)
                    {
                        hash[j] = (byte)(encryptionKey[j] ^ i);
                    }

                    // hash is reused as scratch space: only its first file-key-length bytes are
                    // overwritten and used as the key.
                    SetupRC4(hash, 0, encryptionKey.Length);
                    EncryptRC4(userKey, 0, 16, userKey);
                }

                // Bytes 16 to 31 get arbitrary values; UserPasswordMatch compares only the first
                // 16 bytes in this mode.
                var gen = new Random();
                for (int i = 16; i < 32; i++)
                {
                    userKey[i] = (byte)gen.Next(256);
                }

                return;
            }

            // For other key sizes and revisions, U is the padding string RC4-encrypted with the
            // file key, all 32 bytes.
            SetupRC4(encryptionKey, 0, encryptionKey.Length);
            EncryptRC4(paddingString, 0, paddingString.Length, userKey);
        }

        /// <summary>
        /// The per-object key is the MD5 of the file key, the low three bytes of the object number
        /// and the low two of the generation number in little-endian order, and then the salt when
        /// one is given, cut to objectKeyLength. Object 0x012345 with generation 0 adds the bytes
        /// 45 23 01 00 00. ComputePublicKeyInternal must run first so that encryptionKey and
        /// objectKeyLength are set.
        /// </summary>
        protected byte[] GetObjectEncryptionKey(int objectID, int generationNumber, byte[] salt)
        {
            byte[] input = new byte[5];
            input[0] = (byte)objectID;
            input[1] = (byte)(objectID >> 8);
            input[2] = (byte)(objectID >> 16);
            input[3] = (byte)generationNumber;
            input[4] = (byte)(generationNumber >> 8);

            MemoryStream ms = new MemoryStream();

            ms.Write(encryptionKey, 0, encryptionKey.Length);
            ms.Write(input, 0, input.Length);

            if (salt != null)
            {
                ms.Write(salt, 0, salt.Length);
            }

            byte[] hash = digest.ComputeHash(ms.ToArray());
            byte[] key = new byte[objectKeyLength];

            Array.Copy(hash, 0, key, 0, objectKeyLength);

            return key;
        }

        /// <summary>
        /// RC4 key scheduling into stateRC4 from key[offset..offset+length). The key bytes are used
        /// cyclically over the 256 steps, so a 5-byte key is read 51 full times and then one byte
        /// more; length must be positive.
        /// </summary>
        protected void SetupRC4(byte[] key, int offset, int length)
        {
            // Set up the RC4 state from a key
            byte[] state = stateRC4;
            int keyIndex = 0;
            int stateIndex = 0;

            for (int index = 0; index < 256; index++)
            {
                state[index] = (byte)index;
            }

            byte tmpVal;
            for (int index = 0; index < 256; index++)
            {
                stateIndex = (key[keyIndex + offset] + state[index] + stateIndex) & 0xFF;
                tmpVal = state[index];
                state[index] = state[stateIndex];
                state[stateIndex] = tmpVal;

                keyIndex = (keyIndex + 1) % length;
            }
        }

        /// <summary>
        /// XORs length bytes of dataIn, starting at offset, with the RC4 keystream and writes them
        /// from dataOut[0]; the same call also decrypts. The multi-pass callers pass one array as
        /// both input and output with offset 0. The indices restart at zero on every call while
        /// stateRC4 keeps its permutation, so each pass here is preceded by SetupRC4.
        /// </summary>
        protected void EncryptRC4(byte[] dataIn, int offset, int length, byte[] dataOut)
        {
            // Encrypt/decrypt using RC4
            byte[] state = stateRC4;
            int stateIndex1 = 0;
            int stateIndex2 = 0;

            // length now becomes the exclusive end index.
            length = length + offset;

            byte tmpVal;

            int val;
            for (int index = offset; index < length; index++)
            {
                stateIndex1 = stateIndex1 + 1 & 0xFF;
                stateIndex2 = state[stateIndex1] + stateIndex2 & 0xFF;

                tmpVal = state[stateIndex1];
                state[stateIndex1] = state[stateIndex2];
                state[stateIndex2] = tmpVal;

                val = dataIn[index] ^ state[state[stateIndex1] + state[stateIndex2] & 0xFF];

                dataOut[index - offset] = (byte)val;
            }
        }

        internal bool UserPasswordMatch(byte[] uKey, byte[] oKey)
        {
            bool match = true;

            // For 256-bit keys, U holds a 32-byte hash, an 8-byte validation salt at offset 32 and
            // an 8-byte key salt at offset 40.
            if (keySize == 256)
            {
                byte[] vsalt = new byte[8];
                byte[] ksalt = new byte[8];

                Array.Copy(uKey, 32, vsalt, 0, 8);
                Array.Copy(uKey, 40, ksalt, 0, 8);

                // The password is SASLprep-normalized, UTF-8 encoded and cut to 127 bytes; a null
                // password counts as empty.
                string normalized = SaslPrep.Prepare(userPassword ?? "");
                var ba = Encoding.UTF8.GetBytes(normalized);
                int normalizedLength = ba.Length > 127 ? 127 : ba.Length;

                var key = new byte[normalizedLength + 8];
                Array.Copy(ba, 0, key, 0, normalizedLength);

                Array.Copy(vsalt, 0, key, normalizedLength, 8);
                // Revision 5 compares the SHA-256 of the password plus the validation salt
                // directly; revision 6 passes that hash to ComputeStrongHash with the truncated
                // password and no U.
                var hash = new Sha256Digest().ComputeHash(key);

                if (revision == 6)
                {
                    if (normalizedLength < ba.Length)
                    {
                        var newba = new byte[normalizedLength];
                        Buffer.BlockCopy(ba, 0, newba, 0, normalizedLength);
                        ba = newba;
                    }

                    hash = ComputeStrongHash(ba, hash, null);
                }

                for (int i = 0; i < 32; i++)
                {
                    if (uKey[i] != hash[i])
                    {
                        match = false;
                        break;
                    }
                }
            }
            else
            {
                // Older revisions recompute U from the current password and the file's O. They
                // then compare 16 bytes for 128-bit keys or revision 3, where the rest is
                // arbitrary, and all 32 bytes otherwise.
                ComputePublicKeyInternal(oKey);

                int num = keySize == 128 || revision == 3 ? 16 : 32;

                for (int i = 0; i < num; i++)
                {
                    if (uKey[i] != userKey[i])
                    {
                        match = false;
                        break;
                    }
                }
            }

            return match;
        }

        internal bool OwnerPasswordMatch(byte[] uKey, byte[] oKey)
        {
            // For 256-bit keys the hash input is the password, the O validation salt and the first
            // 48 bytes of U; the result is compared with the first 32 bytes of O.
            if (keySize == 256)
            {
                byte[] vsalt = new byte[8];
                byte[] ksalt = new byte[8];

                Array.Copy(oKey, 32, vsalt, 0, 8);
                Array.Copy(oKey, 40, ksalt, 0, 8);

                string normalized = SaslPrep.Prepare(ownerPassword ?? "");
                var ba = Encoding.UTF8.GetBytes(normalized);
                int normalizedLength = ba.Length > 127 ? 127 : ba.Length;

                var key = new byte[normalizedLength + 8 + 48];
                Array.Copy(ba, 0, key, 0, normalizedLength);

                Array.Copy(vsalt, 0, key, normalizedLength, 8);
                Array.Copy(uKey, 0, key, normalizedLength + 8, 48);

                var hash = new Sha256Digest().ComputeHash(key);

                if (revision == 6)
                {
                    // Revision 6 also mixes U into every round, limited to 48 bytes.
                    if (uKey.Length > 48)
                    {
                        var temp = new byte[48];
                        Buffer.BlockCopy(uKey, 0, temp, 0, 48);
                        uKey = temp;
                    }

                    if (normalizedLength < ba.Length)
                    {
                        var newba = new byte[normalizedLength];
                        Buffer.BlockCopy(ba, 0, newba, 0, normalizedLength);
                        ba = newba;
                    }

                    hash = ComputeStrongHash(ba, hash, uKey);
                }

                bool match = true;

                for (int i = 0; i < 32; i++)
                {
                    if (oKey[i] != hash[i])
                    {
                        match = false;
                        break;
                    }
                }

                return match;
            }

            // For older revisions, the key derived from the owner password decrypts O back into
            // the padded user password. That value replaces userPasswordBytes and is checked by
            // UserPasswordMatch, so after a match the handler holds the recovered user password.
            digest = new Md5Digest();
            PadPasswords();
            byte[] ownerHash = digest.ComputeHash(paddedOwnerPassword);
            if (keySize == 128 || revision == 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    ownerHash = digest.ComputeHash(ownerHash);
                }
            }

            var algorithm = new byte[keySize == 128 ? 16 : 5];

            Array.Copy(ownerHash, 0, algorithm, 0, algorithm.Length);

            byte[] decrypted = new byte[32];

            if (keySize == 40 && revision != 3)
            {
                SetupRC4(algorithm, 0, algorithm.Length);
                EncryptRC4(oKey, 0, decrypted.Length, decrypted);
            }
            else
            {
                Array.Copy(oKey, 0, decrypted, 0, decrypted.Length);

                // Undoes the 20 writing passes in reverse, with XOR values 19 down to 0; pass 0
                // uses the unmodified hash bytes, which matches the first RC4 pass of
                // ComputeOwnerKey.
                for (int i = 19; i >= 0; i--)
                {
                    for (int k = 0; k < algorithm.Length; k++)
                    {
                        algorithm[k] = (byte)(ownerHash[k] ^ i);
                    }

                    SetupRC4(algorithm, 0, algorithm.Length);
                    EncryptRC4(decrypted, 0, decrypted.Length, decrypted);
                }
            }

            userPasswordBytes = decrypted;

            return UserPasswordMatch(uKey, oKey);
        }

        /// <summary>
        /// Iterated hash for revision 6. Each round repeats the password, k and the optional u 64
        /// times, AES-encrypts the result, and picks SHA-256, SHA-384 or SHA-512 from the first 16
        /// encrypted bytes to produce the next k. At least 64 rounds run, and more follow while the
        /// last encrypted byte exceeds the next round index minus 32; the result is cut to 32
        /// bytes.
        /// </summary>
        protected byte[] ComputeStrongHash(byte[] password, byte[] k, byte[] u)
        {
            HashDigest[] function = { new Sha256Digest(), new Sha2Digest(384), new Sha2Digest(512) };

            // 64 KiB is above the largest round input, which is (127 + 64 + 48) × 64 = 15296
            // bytes.
            byte[] seed = new byte[2048 * 32];
            byte[] vec0 = new byte[16];
            byte[] vec1 = new byte[16];

            int n = 0;
            int stage = 1;
            var buffer = new byte[2048 * 32];

            for (int i = 0; i < 64 || i - 32 < (buffer[stage - 1]); i++)
            {
                n = 0;

                //1. Repeat the following 64 times
                for (int j = 0; j < 64; ++j)
                {
                    System.Buffer.BlockCopy(password, 0, seed, n, password.Length);
                    n += password.Length;
                    System.Buffer.BlockCopy(k, 0, seed, n, k.Length);
                    n += k.Length;

                    if (u != null)
                    {
                        System.Buffer.BlockCopy(u, 0, seed, n, u.Length);
                        n += u.Length;
                    }
                }

                // 64 copies make the length a multiple of 16, so the AES loop covers whole blocks.
                // For example, a 5-byte password, a 32-byte k and no u give 37 × 64 = 2368 bytes,
                // or 148 blocks.
                stage = n;

                // The first 16 bytes of k become the AES key and the next 16 the IV (ISO 32000-2,
                // 7.6.4.3.4), so k must be at least 32 bytes long on entry.
                System.Buffer.BlockCopy(k, 0, vec0, 0, 16);
                System.Buffer.BlockCopy(k, 16, vec1, 0, 16);

                var aes = new AesCipher();
                aes.Init(true, vec0, vec1);

                n = 0;
                while (n < stage)
                {
                    aes.ProcessBlock(seed, n, buffer, n);
                    n += 16;
                }

                int remainder = 0;

                // Computes the sum of the first 16 encrypted bytes modulo 3, reducing at each
                // step; 0, 1 or 2 selects SHA-256, SHA-384 or SHA-512.
                for (int j = 0; j < 16; j++)
                {
                    remainder = remainder % 3;
                    remainder = remainder + (buffer[j]) % 3;
                    remainder = remainder % 3;
                }

                k = function[remainder].ComputeHash(buffer, 0, stage);
            }

            if (k.Length > 32)
            {
                var newk = new byte[32];
                System.Buffer.BlockCopy(k, 0, newk, 0, 32);
                k = newk;
            }

            return k;
        }

        #endregion

        #region Methods - internal stubs.

        internal override byte[] Encrypt(byte[] bytes, int objectId, int generationNumber)
        {
            return bytes;
        }

        internal override byte[] Decrypt(byte[] bytes, int objectId, int generationNumber)
        {
            return bytes;
        }

        #endregion

        #region Methods - internal.

        /// <summary>
        /// Writes the filter, key length, O, U and P; P is cast to int, so the default 0xFFFFFFFC
        /// is written as -4.
        /// </summary>
        internal override PdfCosDictionaryContainer GetEncryptionDictionary()
        {
            PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();
            dict[PdfNames.Filter] = PdfNames.Standard;
            dict[PdfNames.Length] = new PdfCosNumber(keySize);
            dict[PdfNames.O] = new PdfCosString(ownerKey);
            dict[PdfNames.U] = new PdfCosString(userKey);
            dict[PdfNames.P] = new PdfCosNumber((int)Permissions);
            return dict;
        }

        #endregion
        /// <summary>
        /// On opening, a null dictionary yields a handler with no encryption. Otherwise the handler
        /// from GetHandlerTypeDict checks the password as the user password and then as the owner
        /// password, and throws PdfInvalidPasswordException if both fail. For 256-bit keys the AES
        /// handler then derives the file key, with match telling it whether the user check
        /// succeeded.
        /// </summary>
        internal static PdfSecurityHandler NewClass(PdfCosDictionaryContainer encryption, byte[] id, string userPass)
        {
            if (encryption == null)
            {
                return new PdfNoneSecurityHandler();
            }

            byte[] uKey;
            byte[] oKey;
            byte[] uKeyEnc;
            byte[] oKeyEnc;
            byte[] permsKey;

            PdfStandardSecurityHandler handler = GetHandlerTypeDict(encryption, id, userPass, out uKey, out oKey, out uKeyEnc, out oKeyEnc, out permsKey);

            bool match = handler.UserPasswordMatch(uKey, oKey);

            if (!match)
            {
                // Check owner password
                if (!handler.OwnerPasswordMatch(uKey, oKey))
                {
                    throw new PdfInvalidPasswordException("Can not decrypt pdf file. Invalid password.");
                }
            }

            if (handler.KeySize == 256)
            {
                ((PdfAesSecurityHandler)handler).ComputeFileEncryptionKey(match, uKey, uKeyEnc, oKey, oKeyEnc, permsKey);
            }

            return handler;
        }
        /// <summary>
        /// Checks for the Standard filter and an accepted V/R pair, reads P, Length, U, O, UE, OE
        /// and Perms, and builds the handler. For V 4 and 5 the handler depends on the CFM of the
        /// crypt filter named by StmF: AESV2 or AESV3 give the AES handler and any other value
        /// gives RC4. Lower versions always use RC4.
        /// </summary>
        internal static PdfStandardSecurityHandler GetHandlerTypeDict(PdfCosDictionaryContainer encryption, byte[] id, string userPass, out byte[] uKey, out byte[] oKey, out byte[] uKeyEnc, out byte[] oKeyEnc, out byte[] permsKey)
        {
            string filter = encryption.GetStringValue("/Filter", "");

            if (filter != "/Standard")
            {
                throw new PdfEncryptionException("Unknown encryption filter.");
            }

            var v = encryption.GetIntValue("/V", -1);
            var revision = encryption.GetIntValue("/R", -1);

            if (!((v == 1 && revision == 2) || (v == 1 && revision == 3) || (v == 2 && revision == 3) || (v == 2 && revision == 2) || (v == 5 && revision == 5) || (v == 5 && revision == 6) || (v == 4 && revision == 4)))
            {
                throw new PdfEncryptionException("Unknown encryption algorithm.");
            }

            // P is read as a number and truncated to long; a missing P gives -1.
            long perms = (long)encryption.GetNumberValue("/P", -1d);
            var keySize = encryption.GetIntValue("/Length", -1);

            // The user validation salt is composed of bytes 32 through 39 of the U string of the encryption.
            uKey = encryption.GetBytesValue("/U", null);

            if (uKey == null)
            {
                throw new PdfEncryptionException("/U key is mising.");
            }
            // The owner validation salt is composed of bytes 32 through 39 of the O string of the encryption.
            oKey = encryption.GetBytesValue("/O", null);

            uKeyEnc = encryption.GetBytesValue("/UE", null);
            oKeyEnc = encryption.GetBytesValue("/OE", null);
            permsKey = encryption.GetBytesValue("/Perms", null);

            PdfStandardSecurityHandler handler = null;

            if (((v == 4 && revision == 4) || (v == 5 && revision == 6) || (v == 5 && revision == 5)))
            {
                var stmF = encryption.GetStringValue("/StmF", "");

                var cf = encryption[PdfNames.CF] as PdfCosDictionary;

                if (cf != null)
                {
                    var stmFDict = cf[stmF] as PdfCosDictionary;

                    if (stmFDict != null)
                    {
                        var cfm = stmFDict.GetStringValue("/CFM", "");
                        if (cfm == "/AESV2" || cfm == "/AESV3")
                        {
                            handler = new PdfAesSecurityHandler();
                            if (revision == 6)
                            {
                                ((PdfAesSecurityHandler)handler).UseEnhancedPasswordValidation = true;
                            }
                        }
                        else
                        {
                            handler = new PdfRc4SecurityHandler();
                        }
                    }
                }

                // Without a CF entry named by StmF (no CF, or StmF /Identity for streams left
                // unencrypted) no handler here can read the streams.
                if (handler == null)
                {
                    throw new PdfEncryptionException("Unknown stream crypt filter.");
                }
                handler.EncryptMetadata = encryption.GetBoolValue("/EncryptMetadata", true);
            }
            else
            {
                handler = new PdfRc4SecurityHandler();
            }

            handler.Permissions = perms;
            handler.Revision = revision;
            handler.UserPassword = userPass;
            // The single supplied password is set as both the user and the owner password, so
            // NewClass can try it either way.
            handler.OwnerPassword = userPass;
            handler.DocumentId = id;

            // V 1 always means 40 bits, otherwise /Length is used as given. Because KeySize is set
            // after EncryptMetadata, the setter's 40-to-128 change cannot override it.
            if (v == 1)
            {
                handler.KeySize = 40;
            }
            else
            {
                handler.KeySize = keySize;
            }

            if (oKey == null)
            {
                throw new PdfEncryptionException("/O key is missing.");
            }

            // 256-bit U and O entries carry 48 bytes (the hash plus two salts), older ones 32.
            int keyStringLength = handler.KeySize == 256 ? 48 : 32;

            if (uKey.Length < keyStringLength || oKey.Length < keyStringLength)
            {
                throw new PdfEncryptionException("Invalid /U or /O key length.");
            }

            return handler;
        }


    }
}
