/*
 * Wraps a signature field lock dictionary, exposing its Action entry as a PdfSignatureLockType and
 * its Fields array as a string array. Reads and writes go straight to the wrapped dictionary,
 * which PdfSignatureField stores under its Lock key.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Forms
{
	public class PdfSignatureLockFieldAction
	{
		private PdfCosDictionary dictionary;

		/// <summary>
		/// A new lock starts with type SigFieldLock and action All.
		/// </summary>
		public PdfSignatureLockFieldAction() : this(new PdfCosDictionaryContainer())
		{
			this.dictionary[PdfNames.Type] = PdfNames.SigFieldLock;
			this.dictionary[PdfNames.Action] = PdfNames.All;
		}

		internal PdfSignatureLockFieldAction(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get
			{
				return this.dictionary;
			}
		}

		public PdfSignatureLockType SignatureLockType
		{
			get
			{
				// All is returned both for /All and for any value that matches none of the three
				// names.
				PdfSignatureLockType lockType = PdfSignatureLockType.All;
				string action = this.dictionary.CleanPath("/Action", "/All");
				if (action == "/All")
				{
					lockType = PdfSignatureLockType.All;
				}
				else if (action == "/Exclude")
				{
					lockType = PdfSignatureLockType.Exclude;
				}
				else if (action == "/Include")
				{
					lockType = PdfSignatureLockType.Include;
				}

				return lockType;
			}

			set
			{
				// Writes the enum member name with a leading slash, so Exclude becomes /Exclude,
				// the same form the getter compares against.
				this.dictionary[PdfNames.Action] = new PdfCosName("/" + value.ToString());
			}
		}

		public string[] Fields
		{
			get
			{
				// A missing or non-array Fields entry yields an empty array, not null.
				List<string> fieldNames = new List<string>();
				PdfCosArray fieldsArray = this.dictionary[PdfNames.Fields] as PdfCosArray;
				if (fieldsArray != null)
				{
					for (int i = 0; i < fieldsArray.Length; i++)
					{
						fieldNames.Add(fieldsArray.GetElementAsString(i));
					}
				}

				return fieldNames.ToArray();
			}

			set
			{
				// Null removes the Fields entry, while an empty array stores an empty Fields
				// array.
				if (value == null)
				{
					this.dictionary[PdfNames.Fields] = null;
					return;
				}

				PdfCosArray fieldsArray = new PdfCosArray();
				for (int i = 0; i < value.Length; i++)
				{
					fieldsArray.Add(new PdfCosString(value[i]));
				}

				this.dictionary[PdfNames.Fields] = fieldsArray;
			}
		}
	}
}
