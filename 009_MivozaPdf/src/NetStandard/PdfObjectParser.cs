/*
 * Turns the token sequence from a PdfLexer into PDF object values: arrays, dictionaries, names,
 * numbers, strings, booleans, nulls and "n g R" references. ReadIndirectObject handles a whole "n
 * g obj ... endobj" block. It sends the value to ReadArray or ReadDictionary, which call each
 * other for nested containers, and it pulls raw stream bytes through ReadStreamData when a stream
 * keyword follows. The lexer, the underlying PdfStream and the security handler are shared by
 * every call. The caller's byte buffer is reused as token scratch space, so a token's bytes must
 * be used or copied before the next ReadToken. Strings and stream data are decrypted with the
 * current object's number and generation, and parse failures are reported by returning null.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Every Read method pulls from the same lexer and stream, so a call leaves the position after
    /// the last token it consumed and the next call continues from there.
    /// </summary>
    internal class PdfObjectParser
    {
        /// <summary>
        /// The same stream the lexer was built on; ReadIndirectObject and ReadStreamData also read
        /// bytes from it directly, and those reads assume the position sits right after the stream
        /// keyword the lexer returned.
        /// </summary>
        private PdfStream stream;

        private PdfLexer lexer;

        /// <summary>
        /// Consulted at each string token and each stream body, so a replacement takes effect for
        /// the very next value parsed.
        /// </summary>
        private PdfSecurityHandler securityHandler;

        internal PdfObjectParser(PdfStream stream)
        {
            this.stream = stream;

            lexer = new PdfLexer(stream);
            // A default handler is set up so strings and streams can be processed before the
            // document's real security handler is assigned through SecurityHandler.
            securityHandler = new PassThroughSecurityHandler();
        }

        internal PdfStream Stream =>
            stream;

        internal PdfLexer Lexer =>
            lexer;

        /// <summary>
        /// Setting a handler changes decryption only for values parsed afterwards; objects already
        /// returned keep the bytes the previous handler produced.
        /// </summary>
        internal PdfSecurityHandler SecurityHandler
        {
            set
            {
                securityHandler = value;
            }

            get
            {
                return securityHandler;
            }
        }

        /// <summary>
        /// Parses array items up to the closing token. Up to two integer tokens are held back,
        /// because "n g R" must become a PdfCosReference and not two numbers. The counter recoverBoundary
        /// is always 0, 1 or 2 and gives how many are held. Returns null on any read error, bad
        /// token or unterminated reference.
        /// </summary>
        internal PdfCosArray
        ReadArray(byte[]  buffer, long objectNumber, int generation)
        {
            // First held integer, the would-be object number of a reference; parsed values are
            // narrowed to int.
            int dataContractSerializer = 0;
            // Second held integer, the would-be generation of a reference.
            int maxArrayLength = 0;

            int recoverBoundary = 0;

            PdfTokenKind BXmlCommandState_1;
            int idInitialized1;

            var variableMap1 = new PdfCosArray();

            // Each pass reads one token; a token that completes a value continues to the next
            // pass, while structural tokens that cannot appear inside an array break out of the
            // loop.
            while (true)
            {
                // ReadToken writes the token bytes into the buffer and returns their length. A
                // negative length means the read failed, and every caller gives up with null.
                idInitialized1 =
                    this.lexer.ReadToken(buffer, out BXmlCommandState_1);

                if (idInitialized1 < 0)
                {
                    return null;
                }

                // Any token other than an integer or R ends the chance of a reference, so the held
                // integers are flushed as plain numbers in reading order. For "[1 2 /A]", the
                // array gains 1 and 2 at /A, before the name.
                switch (BXmlCommandState_1)
                {
                    case PdfTokenKind.Integer:
                    case PdfTokenKind.Reference:
                        break;
                    default:
                    {
                        if (recoverBoundary > 0)
                        {
                            variableMap1.Add(
                                new PdfCosNumber(dataContractSerializer));
                        }

                        if (recoverBoundary > 1)
                        {
                            variableMap1.Add(
                                new PdfCosNumber(maxArrayLength));
                        }

                        recoverBoundary = 0;
                        break;
                    }
                }

                // A third integer in a row means the oldest held one cannot start a reference: it
                // is emitted and the window slides by one. Trace "[1 2 3 0 R]": at 3 the array
                // gets 1 and holds 2,3; at 0 it gets 2 and holds 3,0; R then yields reference 3 0.
                if (BXmlCommandState_1 == PdfTokenKind.Integer
                    && recoverBoundary == 2)
                {
                    variableMap1.Add(
                        new PdfCosNumber(dataContractSerializer));

                    dataContractSerializer = maxArrayLength;

                    recoverBoundary--;
                }

                switch (BXmlCommandState_1)
                {
                    // These tokens end an object or belong to other syntax; they break out of the
                    // switch and then out of the loop, so the array fails with null.
                    case PdfTokenKind.Trailer:
                    case PdfTokenKind.Obj:
                    case PdfTokenKind.EndObj:
                    case PdfTokenKind.DictionaryEnd:
                    case PdfTokenKind.ProcedureStart:
                    case PdfTokenKind.ProcedureEnd:
                        break;
                    // Held integers were already flushed by the first switch, so trailing numbers
                    // such as "[5 6]" are in the array before it is returned.
                    case PdfTokenKind.ArrayEnd:
                    {
                        variableMap1.IsDirty = false;

                        return variableMap1;
                    }
                    case PdfTokenKind.Integer:
                    {
                        // With 0 held the value goes to the first slot and with 1 held to the
                        // second; 2 cannot occur here because the slide above already lowered it
                        // to 1.
                        if (recoverBoundary == 0)
                        {
                            dataContractSerializer =
                                (int)PdfStringHelper.ParseNumber(buffer, 0, idInitialized1);
                        }

                        if (recoverBoundary == 1)
                        {
                            maxArrayLength =
                                (int)PdfStringHelper.ParseNumber(buffer, 0, idInitialized1);
                        }

                        recoverBoundary++;

                        continue;
                    }
                    // R with fewer than two held integers, as in "[5 R]", cannot form a reference
                    // and fails the whole array.
                    case PdfTokenKind.Reference:
                    {
                        if (recoverBoundary != 2)
                        {
                            return null;
                        }

                        variableMap1.Add(
                            new PdfCosReference(dataContractSerializer,
                                maxArrayLength));

                        recoverBoundary = 0;

                        continue;
                    }
                    case PdfTokenKind.ArrayStart
                        : //[ (start array)
                    {
                        // Nested containers reuse the same buffer and object identity, so strings
                        // inside are decrypted with the outer object's number and generation, and
                        // a failure anywhere inside fails this array too.
                        var registryBackend =
                            ReadArray(buffer,
                                objectNumber, generation);

                        if (registryBackend == null)
                        {
                            return null;
                        }

                        variableMap1.Add(registryBackend);

                        continue;
                    }
                    case PdfTokenKind.DictionaryStart
                        : //< (dictionary " << ")
                    {
                        var engine =
                            ReadDictionary(buffer, objectNumber,
                                generation);

                        if (engine == null)
                        {
                            return null;
                        }

                        variableMap1.Add(engine);

                        continue;
                    }
                    case PdfTokenKind
                        .Name: // / (name(with leading /) e.g. /FontFile3)
                    {
                        // The token text gets a leading slash before lookup, so names are looked
                        // up by GetMatchingName in "/Name" form.
                        variableMap1.Add(
                            PdfNames.GetMatchingName(
                                "/" + WinAnsiEncoding.Instance.GetString(buffer, 0,
                                    idInitialized1)));

                        continue;
                    }
                    case PdfTokenKind.Real: // number
                    {
                        variableMap1.Add(
                            new PdfCosNumber(
                                PdfStringHelper.ParseNumber(buffer, 0, idInitialized1)));

                        continue;
                    }
                    case PdfTokenKind.String: // (string)
                    {
                        // The bytes are copied out because the next ReadToken overwrites the
                        // shared buffer, and only the first idInitialized1 bytes belong to this
                        // token.
                        var idInitialized2 =
                            new byte[idInitialized1];

                        System.Array.Copy(buffer, idInitialized2,
                            idInitialized1);

                        // The object number is narrowed from long to int for the handler.
                        idInitialized2 =
                            this.securityHandler.DecryptData(
                                idInitialized2, (int)objectNumber, generation);

                        // A failed decryption becomes an empty string rather than failing the
                        // whole array.
                        if (idInitialized2 == null)
                        {
                            idInitialized2 = new byte[0];
                        }

                        // The text value is decoded from the decrypted bytes, and BinaryValue
                        // keeps those same decrypted bytes alongside it.
                        var pdfCosNumber =
                            new PdfCosString(
                                PdfStringHelper.DecodeTextString(idInitialized2, 0,
                                    idInitialized2.Length))
                            {
                                BinaryValue = idInitialized2
                            };

                        variableMap1.Add(pdfCosNumber);
                        continue;
                    }
                    case PdfTokenKind.True: // true
                    {
                        variableMap1.Add(new PdfCosBoolean(true));
                        continue;
                    }
                    case PdfTokenKind.False: // false
                    {
                        variableMap1.Add(new PdfCosBoolean(false));
                        continue;
                    }
                    case PdfTokenKind.Null: // null
                    {
                        variableMap1.Add(PdfCosNull.Instance);
                        continue;
                    }
                    // Any token kind not handled above fails the array.
                    default:
                    {
                        return null;
                    }
                }

                break;
            }

            // Reached only through the break that follows the structural-token case.
            return null;
        }

        /// <summary>
        /// Wraps the entry map from ReadDictionaryEntries in a PdfCosDictionary, passing the object
        /// identity through so nested strings decrypt correctly.
        /// </summary>
        internal PdfCosDictionary
        ReadDictionary(byte[] buffer, long objectNumber, int generation)
        {
            return new PdfCosDictionary(
                ReadDictionaryEntries(buffer, objectNumber, generation));
        }

        /// <summary>
        /// Reads key/value pairs after "&lt;&lt;" up to "&gt;&gt;", or up to the two-byte keyword
        /// tested below. It returns the map, or null on any failure. Keys are stored with a leading
        /// slash, and a repeated key keeps its last value.
        /// </summary>
        internal
            Dictionary<PdfCosName, PdfCosObject>
            ReadDictionaryEntries(byte[] buffer, long objectNumber, int generation)
        {
            PdfTokenKind BXmlCommandState_1;

            string dsAccess = null;
            PdfCosObject registryBackend = null;

            int transformList;

            // Set to true, it lets the inner loop examine again a token already read as lookahead
            // instead of reading a fresh one; it is reset to true before each outer read.
            var atom = true;

            var engine =
                new Dictionary<PdfCosName, PdfCosObject>();

            while (true)
            {
                transformList =
                    this.lexer.ReadToken(buffer, out BXmlCommandState_1);

                if (transformList < 0)
                {
                    return null;
                }

                atom = true;

                while (atom)
                {
                    atom = false;

                    if (BXmlCommandState_1 == PdfTokenKind.DictionaryEnd)
                    {
                        return engine;
                    }

                    // A two-byte keyword with exactly these byte values also ends the entries and
                    // returns what was collected so far; the same test appears again after integer
                    // values.
                    if (BXmlCommandState_1 == PdfTokenKind.Keyword &&
                        transformList == 2 &&
                        buffer[0] == 73 && buffer[1] == 68)
                    {
                        return engine;
                    }

                    // Keys must be names; any other token where a key is expected fails the
                    // dictionary.
                    if (BXmlCommandState_1 !=
                        PdfTokenKind.Name)
                    {
                        return null;
                    }

                    // The key text is kept without a slash until it is stored.
                    dsAccess =
                        WinAnsiEncoding.Instance.GetString(buffer, 0, transformList);

                    transformList =
                        this.lexer.ReadToken(buffer, out BXmlCommandState_1);

                    if (transformList < 0)
                    {
                        return null;
                    }

                    switch (BXmlCommandState_1)
                    {
                        case PdfTokenKind.ArrayStart:
                            registryBackend =
                                ReadArray(buffer,
                                    objectNumber, generation);

                            if (registryBackend == null)
                            {
                                return null;
                            }

                            break;
                        case PdfTokenKind.DictionaryStart:

                            registryBackend =
                                ReadDictionary(buffer, objectNumber, generation);

                            if (registryBackend == null)
                            {
                                return null;
                            }

                            break;
                        case PdfTokenKind.Name:
                            registryBackend =
                                PdfNames.GetMatchingName(
                                    "/" + WinAnsiEncoding.Instance.GetString(buffer, 0, transformList));

                            break;
                        case PdfTokenKind.Real
                            : // number
                        {
                            registryBackend =
                                new PdfCosNumber(
                                    PdfStringHelper.ParseNumber(buffer, 0, transformList));

                            break;
                        }
                        case PdfTokenKind.String
                            : // (string)
                        {
                            var idInitialized2
                                = new byte[transformList];

                            System.Array.Copy(buffer, idInitialized2,
                                transformList);

                            idInitialized2 =
                                this.securityHandler.DecryptData(
                                    idInitialized2, (int)objectNumber,
                                    generation);

                            // A failed decryption gives an empty string here, while the top-level
                            // reader in ReadIndirectObject stores null in that case.
                            if (idInitialized2 != null)
                            {
                                registryBackend =
                                    new PdfCosString(
                                        PdfStringHelper.DecodeTextString(idInitialized2, 0,
                                            idInitialized2.Length));

                                ((PdfCosString)registryBackend)
                                    .BinaryValue = idInitialized2;
                            }
                            else
                            {
                                registryBackend = new PdfCosString();
                            }

                            break;
                        }
                        case PdfTokenKind.True: // true
                        {
                            registryBackend = new PdfCosBoolean(true);
                            break;
                        }
                        case PdfTokenKind.False: // false
                        {
                            registryBackend = new PdfCosBoolean(false);
                            break;
                        }
                        case PdfTokenKind.Null: // null
                        {
                            registryBackend = PdfCosNull.Instance;
                            break;
                        }
                        // An integer may be a plain number or the start of "n g R". It is parsed
                        // as long, and one token of lookahead decides which it is.
                        case PdfTokenKind.Integer:
                        {
                            var engine1 =
                                (long)PdfStringHelper.ParseNumber(buffer, 0, transformList);

                            transformList =
                                this.lexer.ReadToken(buffer,
                                    out BXmlCommandState_1);

                            if (transformList < 0)
                            {
                                return null;
                            }

                            // The lookahead shows that the number stands alone. It is stored under
                            // the key, and atom makes the inner loop handle the lookahead token as
                            // the next key or the end without reading again. For "/W 5 /H 7 >>",
                            // the /H read after 5 is reused as the next key.
                            if (BXmlCommandState_1 == PdfTokenKind.DictionaryEnd ||
                                BXmlCommandState_1 == PdfTokenKind.Name ||
                                (BXmlCommandState_1 == PdfTokenKind.Keyword &&
                                 transformList == 2 &&
                                 buffer[0] == 73 &&
                                 buffer[1] == 68))
                            {
                                var pdfCosName =
                                    PdfNames.GetMatchingName("/" + dsAccess);

                                engine[pdfCosName]
                                    = new PdfCosNumber(engine1);

                                atom = true;
                                continue;
                            }

                            // Apart from the cases above, only a second integer may follow, so "/K
                            // 5 [1]" returns null here.
                            if (BXmlCommandState_1 != PdfTokenKind.Integer)
                            {
                                return null;
                            }

                            var dataContractSerializer = (int)PdfStringHelper
                                .ParseNumber(buffer, 0, transformList);

                            transformList =
                                this.lexer.ReadToken(buffer,
                                    out BXmlCommandState_1);

                            if (transformList < 0)
                            {
                                return null;
                            }

                            // "n g" must be closed by R; "/K 5 0 /X" fails.
                            if (BXmlCommandState_1 !=
                                PdfTokenKind.Reference)
                            {
                                return null;
                            }

                            // The object number is narrowed from long to int.
                            registryBackend =
                                new PdfCosReference(
                                    (int)engine1,
                                    dataContractSerializer);

                            break;
                        }
                        default:
                            return null;
                    }

                    // An entry whose key text is empty is dropped, but its value has still been
                    // consumed from the input.
                    if (dsAccess != null)
                    {
                        if (dsAccess.Length > 0)
                        {
                            var variableMap1 =
                                PdfNames.GetMatchingName("/" + dsAccess);

                            engine[variableMap1] = registryBackend;
                        }
                    }

                    // Both are cleared before the next key is processed.
                    dsAccess = null;
                    registryBackend = null;
                }
            }
        }

        /// <summary>
        /// Reads one value at the current position, outside any "obj" wrapper. There is no
        /// reference detection here: integers and reals both become numbers. "3 0 R" therefore
        /// comes back as 3 on the first call, 0 on the next, and null when R is met.
        /// </summary>
        internal PdfCosObject
        ReadValue(byte[] buffer, int objectNumber)
        {
            PdfTokenKind idInitialized;
            PdfCosObject propStoreSet = null;

            int defineItem =
                this.lexer.ReadToken(buffer, out idInitialized);

            if (defineItem < 0)
            {
                return null;
            }

            switch (idInitialized)
            {
                case PdfTokenKind.ArrayStart: // [ (start array)
                {
                    // Nested containers are read with object 0, generation 0, so any strings
                    // inside pass through the handler with those values.
                    propStoreSet = ReadArray(buffer, 0, 0);

                    if (propStoreSet == null)
                    {
                        return null;
                    }

                    break;
                }
                case PdfTokenKind
                    .DictionaryStart: // < (dictionary " << ")
                {
                    var windowDisposed =
                        ReadDictionaryEntries(buffer, 0, 0);

                    if (windowDisposed == null)
                    {
                        return null;
                    }

                    // Dictionaries become a PdfCosDictionaryContainer stamped with objectNumber in
                    // both DeletePackage and OriginalObjectNumber.
                    propStoreSet =
                        new PdfCosDictionaryContainer(windowDisposed)
                        {
                            DeletePackage = objectNumber,
                            OriginalObjectNumber = objectNumber
                        };

                    break;
                }
                case PdfTokenKind
                    .Name: // / (name(with leading /) e.g. /FontFile3)
                {
                    propStoreSet =
                        PdfNames.GetMatchingName(
                            "/" + WinAnsiEncoding.Instance.GetString(buffer, 0, defineItem));

                    break;
                }
                case PdfTokenKind.Integer: // number
                case PdfTokenKind.Real: // number
                {
                    propStoreSet =
                        new PdfCosNumber(
                            PdfStringHelper.ParseNumber(buffer, 0, defineItem));

                    break;
                }
                case PdfTokenKind.String: // (string)
                {
                    // The string is decoded straight from the buffer, with no copy, no call to the
                    // security handler and no BinaryValue.
                    propStoreSet =
                        new PdfCosString(
                            PdfStringHelper.DecodeTextString(buffer, 0, defineItem));

                    break;
                }
                case PdfTokenKind.True: // true
                {
                    propStoreSet = new PdfCosBoolean(true);
                    break;
                }
                case PdfTokenKind.False: // false
                {
                    propStoreSet = new PdfCosBoolean(false);
                    break;
                }
                case PdfTokenKind.Null: // null
                {
                    // A new PdfCosNull is created here, not the shared instance used elsewhere.
                    propStoreSet = new PdfCosNull();
                    break;
                }
                default:
                {
                    return null;
                }
            }

            return propStoreSet;
        }

        /// <summary>
        /// Parses the "n g obj" header, the value and the token after it. Stream data and object
        /// identity are attached to dictionaries, and any mismatch returns null.
        /// </summary>
        internal PdfCosObject
        ReadIndirectObject(byte[] buffer)
        {
            PdfCosObject propStoreSet = null;

            // Object number, parsed as int and then widened to long.
            long variableMap1 = 0;
            // Generation number.
            int reference1 = 0;

            // Offset where stream data begins; it stays 0 when there is no stream, and that later
            // selects the plain container instead of the stream one.
            long reserveList = 0;

            PdfTokenKind idInitialized;

            int defineItem;

            // Decrypted stream bytes; they stay null when there is no stream or when the length
            // lookup gives a negative value.
            PdfBlockStream recoverTransformation = null;

            defineItem = this.lexer.ReadToken(buffer, out idInitialized);

            if (defineItem < 0)
            {
                return null;
            }

            if (idInitialized != PdfTokenKind.Integer)
            {
                return null;
            }
            else
            {
                variableMap1 =
                    (int)PdfStringHelper.ParseNumber(buffer, 0, defineItem);
            }

            defineItem = this.lexer.ReadToken(buffer, out idInitialized);

            if (defineItem < 0)
            {
                return null;
            }

            if (idInitialized != PdfTokenKind.Integer)
            {
                return null;
            }
            else
            {
                reference1 =
                    (int)PdfStringHelper.ParseNumber(buffer, 0, defineItem);
            }

            defineItem = this.lexer.ReadToken(buffer, out idInitialized);

            if (defineItem < 0)
            {
                return null;
            }

            // After the two integers the third token must be obj.
            if (idInitialized != PdfTokenKind.Obj
            ) //obj
            {
                return null;
            }

            defineItem = this.lexer.ReadToken(buffer, out idInitialized);

            if (defineItem < 0)
            {
                return null;
            }

            // Marks that the token after the value has already been read, as lookahead after an
            // integer or as an immediate endobj, so the trailing read below is skipped.
            bool done = false;

            switch (idInitialized)
            {
                // Containers receive this object's number and generation so their strings decrypt
                // with them.
                case PdfTokenKind.ArrayStart: // [ (start array)
                {
                    propStoreSet =
                        ReadArray(buffer, variableMap1, reference1);

                    if (propStoreSet == null)
                    {
                        return null;
                    }

                    break;
                }
                case PdfTokenKind.DictionaryStart: // < (dictionary " << ")
                {
                    propStoreSet =
                        ReadDictionary(buffer, variableMap1, reference1);

                    if (propStoreSet == null)
                    {
                        return null;
                    }

                    break;
                }
                case PdfTokenKind
                    .Name: // / (name(with leading /) e.g. /FontFile3
                {
                    propStoreSet =
                        PdfNames.GetMatchingName(
                            "/" + WinAnsiEncoding.Instance.GetString(buffer, 0, defineItem));

                    break;
                }
                case PdfTokenKind.Real: // number
                {
                    propStoreSet =
                        new PdfCosNumber(
                            PdfStringHelper.ParseNumber(buffer,
                                0, defineItem));

                    break;
                }
                // As in the containers, the token is copied out of the shared buffer before
                // decryption, but this top-level string gets no BinaryValue.
                case PdfTokenKind.String: // (string)
                {
                    var idInitialized2 = new byte[defineItem];

                    System.Array.Copy(buffer, idInitialized2, defineItem);

                    idInitialized2 =
                        this.securityHandler.DecryptData(
                            idInitialized2, (int)variableMap1,
                            reference1);

                    if (idInitialized2 != null)
                    {
                        propStoreSet =
                            new PdfCosString(
                                PdfStringHelper.DecodeTextString(idInitialized2, 0,
                                    idInitialized2.Length));
                    }
                    else
                    {
                        propStoreSet = PdfCosNull.Instance;
                    }

                    break;
                }
                case PdfTokenKind.True: // true
                {
                    propStoreSet = new PdfCosBoolean(true);
                    break;
                }
                case PdfTokenKind.False: // false
                {
                    propStoreSet = new PdfCosBoolean(false);
                    break;
                }
                case PdfTokenKind.Null: // null
                {
                    propStoreSet = PdfCosNull.Instance;
                    break;
                }
                // Integer lookahead: "5 0 obj 42 endobj" gives number 42 with endobj already
                // consumed, and "5 0 obj 7 0 R endobj" gives reference 7 0. Any other follow-up
                // fails.
                case PdfTokenKind.Integer:
                {
                    int engine = (int)
                        PdfStringHelper.ParseNumber(buffer, 0, defineItem);

                    defineItem =
                        this.lexer.ReadToken(buffer, out idInitialized);

                    if (defineItem < 0)
                    {
                        return null;
                    }

                    // A stream or endobj right after the number ends the value; done prevents a
                    // second read that would step past that token.
                    if (idInitialized == PdfTokenKind.Stream ||
                        idInitialized == PdfTokenKind.EndObj)
                    {
                        propStoreSet = new PdfCosNumber(engine);
                        done = true;
                    }
                    else if (idInitialized == PdfTokenKind.Integer)
                    {
                        var reference = (int)
                            PdfStringHelper.ParseNumber(buffer, 0, defineItem);

                        defineItem =
                            this.lexer.ReadToken(buffer, out idInitialized);

                        if (defineItem < 0)
                        {
                            return null;
                        }

                        if (idInitialized != PdfTokenKind.Reference)
                        {
                            return null;
                        }

                        propStoreSet =
                            new PdfCosReference(engine, reference);
                    }
                    else
                    {
                        return null;
                    }

                    break;
                }
                // An empty object such as "5 0 obj endobj" becomes the null object.
                case PdfTokenKind.EndObj:
                {
                    propStoreSet = PdfCosNull.Instance;
                    done = true;
                    break;
                }
                default:
                {
                    return null;
                }
            }

            // Reads the token after the value, normally endobj or stream; its kind decides what
            // follows.
            if (!done)
            {
                defineItem =
                    this.lexer.ReadToken(buffer, out idInitialized);

                if (defineItem < 0)
                {
                    return null;
                }
            }

            if (idInitialized == PdfTokenKind.Stream)
            {
                // Spaces after the keyword are skipped, then a CR is consumed along with a
                // following LF, so CRLF, LF or a lone CR leaves the position on the first data
                // byte.
                int caption = this.stream.ReadByte();

                while (caption == (int)' ')
                {
                    caption = this.stream.ReadByte();
                }

                if (caption == (int)'\r')
                {
                    caption = this.stream.Peek();

                    if (caption == '\n')
                    {
                        caption = this.stream.ReadByte();
                    }
                }

                // The data start is recorded before any bytes are read, so it points at the first
                // data byte.
                reserveList = this.stream.Position;

                // A stream body is handled by treating the value read before it as a dictionary,
                // and the cast relies on that. When the returned length is negative no data is
                // read and the stream data stays null.
                int parameterList =
                    ((PdfCosDictionary)propStoreSet).EditMenu("/Length", -1);

                if (parameterList >= 0)
                {
                    // The parser's current handler is passed in, so stream bytes decrypt with the
                    // same handler as strings.
                    recoverTransformation =
                        ReadStreamData(parameterList, (int)variableMap1, reference1, this.securityHandler,
                            buffer);
                }
            }
            else if (idInitialized == PdfTokenKind.EndObj)
            {
                reserveList = 0;
            }
            else
            {
                // No trailing token other than stream is checked; each is treated like endobj.
                reserveList = 0;
            }

            // Only dictionaries are converted; arrays, names, numbers and other values are
            // returned as parsed, with no identity attached.
            if (propStoreSet.Type == PdfCosObjectType.Dictionary)
            {
                PdfCosDictionaryContainer variableMap2 = null;

                // A stream offset selects HideTreeNode, whose result is used as a PdfCosStream
                // holding the data and its offset in DisposeBitmap; otherwise BatchBuildImage
                // supplies the container.
                if (reserveList > 0)
                {
                    variableMap2 =
                        ((PdfCosDictionary)propStoreSet).HideTreeNode();

                    ((PdfCosStream)variableMap2).InternalStream =
                        recoverTransformation;

                    ((PdfCosStream)variableMap2).DisposeBitmap = reserveList;
                }
                else
                {
                    variableMap2 =
                        ((PdfCosDictionary)propStoreSet).BatchBuildImage();
                }

                // The identity is stamped on either kind: object number in DeletePackage and
                // OriginalObjectNumber, generation in DisableReference.
                variableMap2.DeletePackage = variableMap1;

                variableMap2.OriginalObjectNumber = variableMap1;

                variableMap2.DisableReference = reference1;

                propStoreSet = variableMap2;
            }

            return propStoreSet;
        }

        /// <summary>
        /// Copies up to length bytes from the underlying stream, using
        /// buffer as scratch space, then decrypts the whole copy. For example, with Length
        /// 10000 and a 4096-byte buffer the reads are 4096, 4096 and 1808.
        /// </summary>
        internal PdfBlockStream ReadStreamData(int length, int objectNumber, int generation,
            PdfSecurityHandler handler, byte[] buffer)
        {
            // activeOutput is the byte count requested per read, and syncObjectID is the count the
            // stream actually returned.
            int activeOutput,
                syncObjectID;
            var buildForm =
                new PdfBlockStream();

            do
            {
                // Each pass requests the smaller of the buffer size and the bytes still owed.
                activeOutput =
                    buffer.Length < length
                        ? buffer.Length
                        : length;

                syncObjectID =
                    this.stream.Read(buffer, 0, activeOutput)
                    ;

                buildForm.Write(buffer, 0,
                    syncObjectID);

                // The loop stops when the length is used up or a read returns fewer bytes than
                // asked. With Length 10000, a 4096-byte buffer and only 3000 bytes left, the first
                // read gets 3000 and the loop ends with just those. A length of 0 makes one empty
                // read and stops.
                length -= syncObjectID;
            } while (length > 0 && activeOutput == syncObjectID);

            // The position is rewound and the whole copy is decrypted into a new stream.
            buildForm.Position = 0;

            // The whole copy is decrypted in one call with the handler passed in, using the given
            // object number and generation.
            byte[] decrypted = handler.DecryptData(buildForm.ResolveDisk(), objectNumber, generation);
            // The decrypted bytes go into a fresh stream that is rewound, so the caller reads from
            // the start.
            buildForm = new PdfBlockStream();
            buildForm.Write(decrypted, 0, decrypted.Length);
            buildForm.Position = 0;

            return buildForm;
        }
    }
}
