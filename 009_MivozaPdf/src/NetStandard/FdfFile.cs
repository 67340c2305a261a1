/*
 * Reads an FDF stream into a flat list of form field entries. Load creates an FdfFile, stores the
 * file name and runs Parse, which opens the stream with PdfFileReader, finds the catalog's /FDF
 * dictionary and passes its /Fields array to LoadFields. LoadFields walks the field tree depth
 * first, joins partial names with dots, and adds to Fields only the fields that have no kids. Each
 * entry carries its /V value and six flag entries, and Int64.MaxValue stands for a flag the FDF
 * does not give.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    // Containes information about one filling form field.
    internal class FdfFieldData
    {
        internal FdfFieldData()
        {
        }

        public string Name
        {
            get
            {
                return name;
            }
            internal set
            {
                name = value;
            }
        }

        public string Value
        {
            get
            {
                return value;
            }
            internal set
            {
                this.value = value;
            }
        }

        internal long FieldFlags
        {
            get
            {
                return fieldFlags;
            }
            set
            {
                fieldFlags = value;
            }
        }

        internal long SetFieldFlags
        {
            get
            {
                return setFieldFlags;
            }
            set
            {
                setFieldFlags = value;
            }
        }

        internal long ClearFieldFlags
        {
            get
            {
                return clearFieldFlags;
            }
            set
            {
                clearFieldFlags = value;
            }
        }

        internal long AnnotationFlags
        {
            get
            {
                return annotationFlags;
            }
            set
            {
                annotationFlags = value;
            }
        }

        internal long SetAnnotationFlags
        {
            get
            {
                return setAnnotationFlags;
            }
            set
            {
                setAnnotationFlags = value;
            }
        }

        internal long ClearAnnotationFlags
        {
            get
            {
                return clearAnnotationFlags;
            }
            set
            {
                clearAnnotationFlags = value;
            }
        }

        internal PdfCosArray Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }

        private string name;
        /// <summary>
        /// The value starts as "" so that an entry whose Value is never set reads as empty rather
        /// than null.
        /// </summary>
        private string value = "";

        private PdfCosArray options;

        /// <summary>
        /// Int64.MaxValue marks each flag as absent; LoadFields stores a real value only when the
        /// matching entry is a PdfCosNumber.
        /// </summary>
        private long fieldFlags = Int64.MaxValue;
        private long setFieldFlags = Int64.MaxValue;
        private long clearFieldFlags = Int64.MaxValue;
        private long annotationFlags = Int64.MaxValue;
        private long setAnnotationFlags = Int64.MaxValue;
        private long clearAnnotationFlags = Int64.MaxValue;
    }

    // Defines collection of fields, which content could be changed.
    internal class FdfFieldDataCollection : List<FdfFieldData>
    {
        internal FdfFieldDataCollection()
        {
        }
    }

    // Defines FDF - form data format file. Contains information about fields in it.
    internal class FdfFile
    {
        /// <summary>
        /// The constructor is protected, so outside subclasses an FdfFile is obtained through Load,
        /// which also fills Fields.
        /// </summary>
        protected FdfFile()
        {
            fileName = "";
            fields = new FdfFieldDataCollection();
        }

        internal string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public FdfFieldDataCollection Fields
        {
            get
            {
                return fields;
            }
        }

        internal string SourceFile
        {
            get
            {
                return sourceFile;
            }
        }

        internal static FdfFile Load(System.IO.Stream stream)
        {
            return Load("", stream);
        }

        /// <summary>
        /// The name is stored before Parse runs because Parse disposes the stream only when
        /// FileName is non-empty; the stream-only overload passes "", which leaves the caller's
        /// stream open.
        /// </summary>
        internal static FdfFile Load(string fileName, System.IO.Stream stream)
        {
            FdfFile returnValue = new FdfFile();
            returnValue.FileName = fileName;
            try
            {
                returnValue.Parse(stream);
            }
            finally
            {
                // Close runs here whether or not Parse throws, but only when the name is not null.
                if (fileName != null)
                {
                    returnValue.Close();
                }
            }
            return returnValue;
        }

        internal void Close()
        {
        }

        private void Parse(System.IO.Stream stream)
        {
            long pPosition = stream.Position;
            PdfFileReader pReader = new PdfFileReader(stream);
            bool isFDF = pReader.BatchBuildImage(pPosition);

            pReader.DisconnectDrive();
            pReader.FormatOutline();
            pReader.QuoteIcon();

            // When the catalog has no /FDF dictionary, or that dictionary has no /Fields array,
            // Fields stays empty and no error is raised.
            PdfCosDictionary fdf = pReader.Catalog[PdfNames.FDF] as PdfCosDictionary;
            if (fdf != null)
            {
                PdfCosArray fieldsArray = fdf[PdfNames.Fields] as PdfCosArray;
                if (fieldsArray != null)
                {
                    LoadFields(fieldsArray, "", fields);
                }
            }

            // sourceFile is read from /F of the /FDF dictionary, and it is "" when that dictionary
            // is absent or has no /F.
            sourceFile = fdf != null ? fdf.CleanPath("/F", "") : "";
            // A stream passed in without a name belongs to the caller and is left open.
            if (this.fileName != "")
            {
                stream.Dispose();
            }
        }

        /// <summary>
        /// Children are appended to the same collection in array order, so a parent's leaves appear
        /// where that parent sits. Example: a field with /T "addr" and kids "city" and "zip" adds
        /// "addr.city" and then "addr.zip", and adds no entry for "addr" itself.
        /// </summary>
        internal void LoadFields(PdfCosArray fieldsArray, string parentName, FdfFieldDataCollection collection)
        {
            for (int i = 0; i < fieldsArray.Length; i++)
            {
                PdfCosDictionary multipleValueStyle = fieldsArray[i] as PdfCosDictionary;
                string newName = multipleValueStyle.CleanPath("/T", "");
                // Top-level fields get no dot prefix because their parentName is "".
                if (parentName != "")
                {
                    newName = parentName + "." + newName;
                }

                PdfCosArray hierarchyKids = multipleValueStyle[PdfNames.Kids] as PdfCosArray;
                // A /Kids array that is present but empty counts as having no kids, so that field
                // is added as a leaf.
                if ((hierarchyKids != null) && (hierarchyKids.Length > 0))
                {
                    LoadFields(hierarchyKids, newName, collection);
                }
                else
                {
                    FdfFieldData currentItem = new FdfFieldData();
                    currentItem.Name = newName;
                    // A missing /V gives "", the same as the field's default value.
                    currentItem.Value = multipleValueStyle.CleanPath("/V", "");
                    // An absent flag entry stays Int64.MaxValue; that value given as a double default
                    // would not convert back to it.
                    currentItem.FieldFlags = multipleValueStyle["/Ff"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/Ff", 0) : Int64.MaxValue;
                    currentItem.SetFieldFlags = multipleValueStyle["/SetFf"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/SetFf", 0) : Int64.MaxValue;
                    currentItem.ClearFieldFlags = multipleValueStyle["/ClrFf"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/ClrFf", 0) : Int64.MaxValue;
                    currentItem.AnnotationFlags = multipleValueStyle["/F"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/F", 0) : Int64.MaxValue;
                    currentItem.SetAnnotationFlags = multipleValueStyle["/SetF"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/SetF", 0) : Int64.MaxValue;
                    currentItem.ClearAnnotationFlags = multipleValueStyle["/ClrF"] is PdfCosNumber ? (long)multipleValueStyle.AttachTemplate("/ClrF", 0) : Int64.MaxValue;
                    collection.Add(currentItem);
                }
            }
        }

        private string fileName;
        private FdfFieldDataCollection fields;
        private string sourceFile;
    }
}
