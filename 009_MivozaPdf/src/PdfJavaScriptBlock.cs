using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents a JavaScript code block.
    /// </summary>
    public class PdfJavaScriptBlock
    {
        private PdfCosDictionary dictionary;
        private PdfCosString scriptName;

        /// <summary>
        /// Initializes a new instance of the PdfJavaScriptBlock class.
        /// </summary>
        public PdfJavaScriptBlock()
        {
            PdfCosStream javaScriptStream = new PdfCosStream();

            dictionary = new PdfCosDictionaryContainer();

            // Every block starts as a JavaScript action whose /JS is a stream, so SourceCode can
            // always cast /JS to a stream.
            dictionary[PdfNames.S] = PdfNames.JavaScript;
            dictionary[PdfNames.JS] = javaScriptStream;

            scriptName = new PdfCosString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfJavaScriptBlock"/> class.
        /// </summary>
        /// <param name="javaScript">The javaScript.</param>
        public PdfJavaScriptBlock(string javaScript) : this()
        {
            SourceCode = javaScript;
        }

        /// <summary>
        /// The wrapped dictionary is kept, so edits reach the document's own script dictionary.
        /// </summary>
        internal PdfJavaScriptBlock(PdfCosDictionary dictionary) : this()
        {
            this.dictionary = dictionary;
            PdfCosObject javaScript = dictionary[PdfNames.JS];

            // A missing /JS gets an empty stream so the SourceCode getter never meets null.
            if (javaScript == null)
            {
                javaScript = new PdfCosStream();
                this.dictionary[PdfNames.JS] = javaScript;
            }
            else
            {
                PdfCosString javaScriptString = javaScript as PdfCosString;

                // A /JS stored as a string is turned into a stream holding the same text, keeping
                // the one-stream rule for SourceCode.
                if (javaScriptString != null)
                {
                    javaScript = new PdfCosStream();
                    this.dictionary[PdfNames.JS] = javaScript;
                    SourceCode = javaScriptString.Value;
                }
                else
                {
                    this.dictionary[PdfNames.JS] = javaScript;
                }
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        internal PdfCosString CosName
        {
            get
            {
                return scriptName;
            }
            set
            {
                scriptName = value;
            }
        }

        /// <summary>
        /// Gets or sets the script name.
        /// </summary>
        /// <value>The script name.</value>
        public string Name
        {
            get
            {
                return scriptName.Value;
            }
            set
            {
                // Null or empty names are rejected, so once set a name is never empty again.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("Name");
                }
                scriptName.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the javaScript code.
        /// </summary>
        /// <value>The script.</value>
        public string SourceCode
        {
            get
            {
                PdfBlockStream decodedScript = ((dictionary[PdfNames.JS] as PdfCosStream).DecodedStream as PdfBlockStream);

                byte[] scriptBin = decodedScript.ResolveDisk();

                return PdfStringHelper.DecodeTextString(scriptBin, 0, scriptBin.Length);
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Script","script cannot be null.");
                }

                // Any existing /JS stream is reused, and only its content and filter change.
                byte[] scriptBin = WinAnsiEncoding.Instance.GetBytes(value);
                
                PdfBlockStream scriptStream = new PdfBlockStream();
                scriptStream.Write(scriptBin, 0, scriptBin.Length);

                scriptBin = null;

                PdfCosStream scriptCos = dictionary[PdfNames.JS] as PdfCosStream;

                // Scripts longer than 32 bytes are compressed and marked /FlateDecode; shorter
                // ones are stored raw, and a filter left from an earlier script is removed.
                if (scriptStream.Length > 32)
                {
                    scriptStream = (PdfBlockStream)StreamFilters.FlateEncode(scriptStream);
                    scriptCos[PdfNames.Filter] = PdfNames.FlateDecode;
                }
                else
                {
                    scriptCos[PdfNames.Filter] = null;
                }

                scriptCos.InternalStream = scriptStream;
            }
        }
    }
}
