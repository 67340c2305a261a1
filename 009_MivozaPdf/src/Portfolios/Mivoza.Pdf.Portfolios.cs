namespace Mivoza.Pdf.Portfolios
{
  using Core;
  using Core.Cos;
  using NetStandard;
  using Pdf;
  using System;
  using System.IO;
  using System.Runtime;
  public class PdfPortfolio : PdfDocument
  {
    private PdfVersionExtension versionExtension;
    private PdfCollectionDictionary collectionDictionary;

    private PdfPortfolioItemCollection items;

    public PdfPortfolio()
      : base()
    {
      pdfFile = new PdfFile();
      InitDocument(pdfFile);
    }

    public PdfPortfolio(Stream stream)
      : this(stream, null)
    {
    }
    public PdfPortfolio(Stream stream, string password)
    {
      pdfFile = new PdfFile(stream, password, null);
      InitDocument(pdfFile);
    }

    public PdfVersion PdfVersion
    {
      get
      {
        PdfVersion pdfVersion = PdfVersion.Unknown;

        // Any /Version value not listed below, or a missing one, gives PdfVersion.Unknown.
        string text3 =  QuotePlugin.DocumentCatalog.CleanPath("/Version", "");
        switch (text3)
        {
          case "/1.0":
            {
              pdfVersion = PdfVersion.Version10;
            }
            break;
          case "/1.1":
            {
              pdfVersion = PdfVersion.Version11;
            }
            break;
          case "/1.2":
            {
              pdfVersion = PdfVersion.Version12;
            }
            break;
          case "/1.3":
            {
              pdfVersion = PdfVersion.Version13;
            }
            break;
          case "/1.4":
            {
              pdfVersion = PdfVersion.Version14;
            }
            break;
          case "/1.5":
            {

              pdfVersion = PdfVersion.Version15;
            }
            break;
          case "/1.6":
            {
              pdfVersion = PdfVersion.Version16;
            }
            break;
          case "/1.7":
            {

              pdfVersion = PdfVersion.Version17;
            }
            break;
        }

        return pdfVersion;
      }
      set
      {

        // Unknown is rejected because there is no version name to write for it.
        switch (value)
        {
          case PdfVersion.Unknown:
            {
              throw new ArgumentOutOfRangeException("PdfVersion", "PdfVersion cannot be set to unknown.");
            }
        }

        // "/1.4" is the fallback for any enum value that no case below handles.
        string text2 = "/1.4";
        switch (value)
        {
          case PdfVersion.Version10:
            {
              text2 = "/1.0";
            }
            break;
          case PdfVersion.Version11:
            {
              text2 = "/1.1";
            }
            break;
          case PdfVersion.Version12:
            {
              text2 = "/1.2";
            }
            break;
          case PdfVersion.Version13:
            {
              text2 = "/1.3";
            }
            break;
          case PdfVersion.Version14:
            {
              text2 = "/1.4";
            }
            break;
          case PdfVersion.Version15:
            {
              text2 = "/1.5";
            }
            break;
          case PdfVersion.Version16:
            {
              text2 = "/1.6";
            }
            break;
          case PdfVersion.Version17:
            {
              text2 = "/1.7";
            }
            break;
        }
        QuotePlugin.DocumentCatalog[PdfNames.Version] = new PdfCosName(text2);
      }
    }

    public PdfVersionExtension VersionExtension
    {
      get
      {
        return versionExtension;
      }
      set
      {

        // The setter only acts when the value actually changes. Setting null does not remove the
        // /ADBE dictionary; it only clears its /ExtensionLevel and /BaseVersion.
        if (!(versionExtension == value))
        {
          versionExtension = value;
          if (versionExtension != null)
          {

            PdfCosDictionary pdfCosDictionary = QuotePlugin.DocumentCatalog[PdfNames.Extensions] as PdfCosDictionary;
            if (pdfCosDictionary == null)
            {
              pdfCosDictionary = new PdfCosDictionary();
              QuotePlugin.DocumentCatalog[PdfNames.Extensions] = pdfCosDictionary;
            }
            PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.ADBE] as PdfCosDictionary;
            if (pdfCosDictionary2 == null)
            {
              // If there is no /ADBE entry yet, the extension's own dictionary is stored.
              // Otherwise only its two values are copied into the dictionary that is already
              // there.
              pdfCosDictionary[PdfNames.ADBE] = versionExtension.CosDictionary;
            }
            else
            {

              pdfCosDictionary2[PdfNames.ExtensionLevel] = versionExtension.CosDictionary[PdfNames.ExtensionLevel];
              pdfCosDictionary2[PdfNames.BaseVersion] = versionExtension.CosDictionary[PdfNames.BaseVersion];
            }
          }
          else
          {

            PdfCosDictionary pdfCosDictionary3 = QuotePlugin.DocumentCatalog[PdfNames.Extensions] as PdfCosDictionary;
            if (pdfCosDictionary3 != null)
            {

              PdfCosDictionary pdfCosDictionary4 = pdfCosDictionary3[PdfNames.ADBE] as PdfCosDictionary;
              if (pdfCosDictionary4 != null)
              {

                pdfCosDictionary4[PdfNames.ExtensionLevel] = null;
                pdfCosDictionary4[PdfNames.BaseVersion] = null;
              }
            }
          }
        }
      }
    }

    public PdfPortfolioItemCollection Items
    {
      get
      {
        return items;
      }
    }

    public PdfPortfolioDisplayMode DisplayMode
    {
      get
      {
        return collectionDictionary.DisplayMode;
      }
      set
      {

        collectionDictionary.DisplayMode = value;
      }
    }

    public PdfPortfolioItem StartupDocument
    {
      get
      {
        return collectionDictionary.InitialView;
      }
      set
      {

        collectionDictionary.InitialView = value;
      }
    }

    public PdfPortfolioSortInformation SortInformation
    {
      get
      {
        return collectionDictionary.SortInformation;
      }
      set
      {

        collectionDictionary.SortInformation = value;
      }
    }

    public PdfPortfolioAttributeDefinitions AttributeDefinitions
    {
      get
      {
        return collectionDictionary.AttributeDefinitions;
      }
      set
      {

        collectionDictionary.AttributeDefinitions = value;
      }
    }

    public PdfPortfolioFolderCollection Folders
    {
      get
      {
        // This throws if the collection has no root folder, because Folder is used without
        // a null check.
        return collectionDictionary.Folder.Folders;
      }
    }

    protected override void UpdateFileAttachments()
    {

      if (collectionDictionary.Folder != null)
      {

        // Folder IDs are renumbered depth-first from 0 before names are built, so the "<id>"
        // prefixes written below match the IDs stored in the folder dictionaries.
        int id = 0;
        collectionDictionary.Folder.AssignIds(ref id);
      }

      if (items != null)
      {

        if (items.Count > 0)
        {

          PdfCosDictionary pdfCosDictionary = QuotePlugin.DocumentCatalog[PdfNames.Names] as PdfCosDictionary;
          if (pdfCosDictionary == null)
          {

            pdfCosDictionary = new PdfCosDictionary();
            QuotePlugin.DocumentCatalog[PdfNames.Names] = pdfCosDictionary;
          }
          PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.EmbeddedFiles] as PdfCosDictionary;
          if (pdfCosDictionary2 == null)
          {
            pdfCosDictionary2 = new PdfCosDictionaryContainer();
            pdfCosDictionary[PdfNames.EmbeddedFiles] = pdfCosDictionary2;
          }
          int i = 0;
          // Each item takes two slots in NamesArray, a name string then its file specification, so
          // i steps by 2 and i / 2 is the item index. Three items give a six-slot array and i runs
          // 0, 2, 4.
          for (; i < items.NamesArray.Length; i += 2)
          {

            string text = string.Empty;
            if (items[i / 2].Folder is object)
            {

              // A foldered item's name is prefixed with the folder ID in angle brackets, so folder
              // 3 and "a.pdf" give "<3>a.pdf". LoadCollection parses this prefix back into a
              // folder, so the two formats must stay in step.
              text = string.Concat(new object[] { "<", items[i / 2].Folder.Id, ">" });
            }

            PdfCosString pdfCosString = new PdfCosString(text + items[i / 2].FileName);
            items[i / 2].CosName = pdfCosString;
            items.NamesArray[i] = pdfCosString;

            if (collectionDictionary != null)
            {

              if (collectionDictionary.InitialView != null)
              {

                // The startup file is matched by comparing file specification dictionaries by
                // reference, and its rebuilt name is written to /D so the startup entry follows
                // any renaming.
                if (items.NamesArray[i + 1] == collectionDictionary.InitialView.FileSpecification.Dictionary)
                {

                  collectionDictionary.CosDictionary[PdfNames.D] = pdfCosString;
                }
              }
            }
          }

          // This runs after every name slot has been rewritten, so it sees the final names before
          // the array is stored under /EmbeddedFiles /Names.
          items.EncodeAndSortNames();
          pdfCosDictionary2[PdfNames.Names] = items.NamesArray;
        }
      }
    }

    public override void Save(Stream stream, Core.Security.PdfSecurityHandler securityHandler, bool enableObjectCompression)
    {
      // The attachment name tree and folder IDs are rebuilt just before writing, so edits to items
      // and folders show up in the saved file.
      UpdateFileAttachments();
      pdfFile.SaveDocument(stream, id, securityHandler, enableObjectCompression);
    }

    protected override void InitDocument(PdfFile file)
    {

      base.InitDocument(file);
      Random random = new Random();
      id = new byte[16];
      for (int i = 0; i < id.Length; i++)
      {

        // The 16-byte file ID comes from an unseeded Random, so every load or new document gets a
        // different ID, and Save writes that ID.
        id[i] = (byte)random.Next(256);
      }

      // The extension level is set after base initialisation because the setter writes into the
      // catalog that InitDocument has just loaded.
      VersionExtension = new PdfVersionExtension
      {
        Level = 3,
        PdfVersion = PdfVersion.Version17
      };
      // Opening with UseAttachments makes a viewer show the attachments pane. /Perms is taken out
      // of the catalog.
      file.DocumentCatalog[PdfNames.PageMode] = PdfNames.UseAttachments;
      file.DocumentCatalog[PdfNames.Perms] = null;
      EnsurePageTree();
      LoadCollection();
      pdfFile.DocumentInformationDictionary = null;
    }

    private void EnsurePageTree()
    {

      PdfCosDictionary pdfCosDictionary = pdfFile.DocumentCatalog[PdfNames.Pages] as PdfCosDictionary;
      if (pdfCosDictionary == null)
      {

        pdfCosDictionary = new PdfCosDictionaryContainer();
        pdfCosDictionary[PdfNames.Type] = PdfNames.Pages;
        pdfFile.DocumentCatalog[PdfNames.Pages] = pdfCosDictionary;
      }

      // A missing or zero /Count gets one blank page of 612 x 792 points, with its /Parent
      // pointing back to the page tree.
      if (pdfCosDictionary.EditMenu("/Count", 0) == 0)
      {

        pdfCosDictionary[PdfNames.Count] = new PdfCosNumber(1.0);
        PdfCosArray pdfCosArray = new PdfCosArray();
        pdfCosDictionary[PdfNames.Kids] = pdfCosArray;
        PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer();
        pdfCosDictionaryContainer[PdfNames.Type] = PdfNames.Page;
        pdfCosDictionaryContainer[PdfNames.MediaBox] = new PdfCosArray(new double[] { 0.0, 0.0, 612.0, 792.0 });
        pdfCosDictionaryContainer[PdfNames.Resources] = new PdfCosDictionary();
        pdfCosDictionaryContainer[PdfNames.Parent] = pdfCosDictionary;
        pdfCosArray.Add(pdfCosDictionaryContainer);
      }
    }

    private void LoadCollection()
    {

      items = new PdfPortfolioItemCollection(pdfFile.DocumentCatalog);
      if (pdfFile.DocumentCatalog[PdfNames.Collection] is PdfCosDictionary pdfCosDictionary)
      {

        collectionDictionary = new PdfCollectionDictionary(pdfCosDictionary);
        // /D holds the startup file's name string. The startup item is found by comparing that
        // string with each name slot. If several names match, the last one wins.
        string text = collectionDictionary.CosDictionary.CleanPath("/D", "");
        if (text != string.Empty)
        {

          for (int i = 0; i < items.NamesArray.Length; i += 2)
          {

            if (items.NamesArray[i] is PdfCosString pdfCosString)
            {

              if (pdfCosString.Value == text)
              {

                collectionDictionary.InitialView = items[i / 2];
              }
            }
          }
        }
        if (collectionDictionary.Folder != null)
        {

          for (int j = 0; j < items.NamesArray.Length; j += 2)
          {

            if (items.NamesArray[j] is PdfCosString pdfCosString2)
            {

              string value = pdfCosString2.Value;
              int num = value.IndexOf("<");
              int num2 = value.IndexOf(">");
              // This needs both brackets with at least one character between them and "<" before
              // ">". "<>a.pdf" is skipped, and so is a name with no prefix.
              if (num != -1 && num2 != -1 && num < num2 - 1)
              {

                string text2 = value.Substring(num + 1, num2 - num - 1);
                int index = -1;
                // The ID is parsed with the invariant culture, so the result does not depend on
                // the machine's locale. If the text is not an integer, the item's folder is left
                // unchanged.
                if (int.TryParse(text2, global::System.Globalization.NumberStyles.Integer, global::System.Globalization.CultureInfo.InvariantCulture, out index))
                {

                  // FindFolder returns null when no folder in the tree has this ID, so an
                  // unknown ID sets the item's folder to null.
                  items[j / 2].Folder = collectionDictionary.Folder.FindFolder(index);
                }
              }
            }
          }
        }
      }
      else
      {

        // A document with no /Collection gets a new collection in Details mode, and it is put in
        // the catalog at once, so later setters write straight into the saved structure.
        collectionDictionary = new PdfCollectionDictionary();
        collectionDictionary.DisplayMode = PdfPortfolioDisplayMode.Details;
        pdfFile.DocumentCatalog[PdfNames.Collection] = collectionDictionary.CosDictionary;
      }
    }
  }
}
namespace Mivoza.Pdf.Portfolios
{
  using System;
  using System.Globalization;
  using Core;
  using Core.Cos;
  using Core.Security;
  using NetStandard;
  using Pdf;
  using Graphics;
  using System.Security;
  using System.Collections.Generic;
  /// <summary>
  /// Represents an attribute definition in a portfolio.
  /// </summary>
  public class PdfPortfolioAttributeDefinition
  {
    /// <summary>
    /// Subtype names for the attribute definition types, indexed by type. This array is used to convert from type to subtype name and vice versa.
    /// </summary>
    private static string[] subtypeNames = new string[8]
    {
      "/S",
      "/D",
      "/N",
      "/F",
      "/Desc",
      "/ModDate",
      "/CreationDate",
      "/Size"
    };

    private PdfCosDictionary dictionary;

    internal PdfCosDictionary CosDictionary
    {
      get
      {
        return dictionary;
      }
    }
    /// <summary>
    /// Gets or sets the type associated with the attribute definition.
    /// </summary>
    /// <returns>The type of the attribute definition.</returns>
    public PdfPortfolioAttributeDefinitionType Type
    {
      get
      {
        PdfPortfolioAttributeDefinitionType result = PdfPortfolioAttributeDefinitionType.NoType;
        string text = dictionary.CleanPath("/Subtype", null);
        if (text != null)
        {

          // The enum value is the subtype's index in subtypeNames. A subtype that is not in the
          // array makes IndexOf return -1, and that is cast to the enum.
          result = (PdfPortfolioAttributeDefinitionType)Array.IndexOf(subtypeNames, text);
        }
        return result;
      }
      set
      {

        if (value == PdfPortfolioAttributeDefinitionType.NoType || value == PdfPortfolioAttributeDefinitionType.Unknown)
        {
          throw new ArgumentOutOfRangeException("Type", "Field type cannot be NoType or Unknown.");
        }

        int num = (int)value;

        // The enum value is used directly as an array index, so every settable type must fall
        // between 0 and 7.
        string value2 = subtypeNames[num];
        dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName(value2);
      }
    }
    /// <summary>
    /// Gets or sets the name of the attribute definition.
    /// </summary>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="value" /> is null or empty string.
    ///   </exception>
    /// <returns>The name of the attribute definition.</returns>
    public string Name
    {
      get
      {

        return dictionary.CleanPath("/N", null);
      }
      set
      {

        if (!string.IsNullOrEmpty(value))
        {

          dictionary[PdfNames.N] = new PdfCosString(value);
        }
        else
        {

          throw new ArgumentNullException("Name", "Name cannot be null or empty.");
        }
      }
    }
    /// <summary>
    /// Gets or sets the order of the attribute definition.
    /// </summary>
    /// <returns>The order of the attribute definition.</returns>
    public int Order
    {
      get
      {

        return dictionary.EditMenu("/O", 0);
      }
      set
      {

        dictionary[PdfNames.O] = new PdfCosNumber(value);
      }
    }
    /// <summary>
    /// Gets or sets how the attribute definition will be displayed.
    /// </summary>
    /// <returns>true - visible, otherwise false.</returns>
    public bool Visible
    {
      get
      {

        return dictionary.InsertDisk("/V", true);
      }
      set
      {

        dictionary[PdfNames.V] = new PdfCosBoolean(value);
      }
    }
    /// <summary>
    /// Gets or sets how the attribute definition can be edited.
    /// </summary>
    /// <returns>true - editable, otherwise false.</returns>
    public bool Editable
    {
      get
      {

        return dictionary.InsertDisk("/E", true);
      }
      set
      {

        dictionary[PdfNames.E] = new PdfCosBoolean(value);
      }
    }
    /// <summary>
    /// Initializes an instance of PdfPortfolioAttributeDefinition.
    /// </summary>
    public PdfPortfolioAttributeDefinition()
    {

      dictionary = new PdfCosDictionary();
      dictionary[PdfNames.Type] = PdfNames.CollectionField;
    }

    internal PdfPortfolioAttributeDefinition(PdfCosDictionary cosDictionary)
    {

      dictionary = cosDictionary;
    }
  }
}
namespace Mivoza.Pdf.Portfolios
{
  using System;
  using System.Globalization;
  using Core;
  using Core.Cos;
  using Core.Security;
  using NetStandard;
  using Pdf;
  using System.IO;
  using System.Security;
  using System.Collections.Generic;
  /// <summary>
  /// Represents the collection of attribute definitions in a portfolio.
  /// </summary>
  public class PdfPortfolioAttributeDefinitions
  {
    private PdfCosDictionary dictionary;

    private Dictionary<string, PdfPortfolioAttributeDefinition> definitions;

    internal PdfCosDictionary CosDictionary
    {
      get
      {
        return dictionary;
      }
    }
    /// <summary>
    /// Gets or sets an attribute definition. This property will return null if key is not found.
    /// </summary>
    /// <exception cref="T:System.ArgumentNullException">
    /// <paramref name="key" /> is null or empty string.
    ///   </exception>
    /// <exception cref="T:System.ArgumentException">
    /// <paramref name="key" /> is 'Type'.
    ///   </exception>
    /// <returns>An attribute definition.</returns>
    public PdfPortfolioAttributeDefinition this[string key]
    {
      get
      {

        if (!string.IsNullOrEmpty(key))
        {

          // Lookups and stores both build the same "/"-prefixed key after EscapeName, and
          // Keys reverses this with UnescapeName after removing the "/".
          key = "/" + PdfSyntax.EscapeName(key);
          if (definitions.ContainsKey(key))
          {

            return definitions[key];
          }
          return null;
        }
        else
        {

          throw new ArgumentNullException("key", "key cannot be null or empty.");
        }
      }
      set
      {

        if (key == null || key.Length == 0)
        {

          throw new ArgumentNullException("key", "key cannot be null or empty.");
        }

        // "Type" is checked before any encoding, because the dictionary's own /Type entry must not
        // be overwritten.
        if (!(key == "Type"))
        {

          key = "/" + PdfSyntax.EscapeName(key);
          if (value != null)
          {

            dictionary[key] = value.CosDictionary;
            definitions[key] = value;
          }
          else if (definitions.ContainsKey(key))
          {

            definitions.Remove(key);
            dictionary.ExtractDatabase(key);
          }
          else
          {

            dictionary.ExtractDatabase(key);
          }
          return;
        }
        throw new ArgumentException("key", "'Type' is a reserved key.");
      }
    }
    /// <summary>
    /// Gets a list of keys in the collection.
    /// </summary>
    /// <returns>List of collection keys.</returns>
    public string[] Keys
    {
      get
      {

        string[] array = new string[definitions.Count];
        definitions.Keys.CopyTo(array, 0);
        for (int i = 0; i < array.Length; i++)
        {

          array[i] = PdfSyntax.UnescapeName(array[i].Substring(1));
        }

        return array;
      }
    }
    /// <summary>
    /// Initializes an instance of PdfPortfolioAttributeDefinitions.
    /// </summary>
    public PdfPortfolioAttributeDefinitions()
    {

      dictionary = new PdfCosDictionary();
      dictionary[PdfNames.Type] = PdfNames.CollectionSchema;
      definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
    }

    internal PdfPortfolioAttributeDefinitions(PdfCosDictionary attributeDefinitionsDictionary)
    {

      dictionary = attributeDefinitionsDictionary;
      definitions = new Dictionary<string, PdfPortfolioAttributeDefinition>();
      // Only entries that are dictionaries become definitions, so /Type and other plain values are
      // left out. Keys here keep the raw dictionary key, "/" included.
      foreach (string key in attributeDefinitionsDictionary.Keys)
      {

        if (attributeDefinitionsDictionary[key] is PdfCosDictionary cosDictionary)
        {

          PdfPortfolioAttributeDefinition value = new PdfPortfolioAttributeDefinition(cosDictionary);
          definitions[key] = value;
        }
      }
    }
  }
}
namespace Mivoza.Pdf.Portfolios
{
  using System;
  using Mivoza.Pdf.NetStandard;
  using System.Collections.Generic;
  using Core;
  using Core.Cos;
  using Pdf;
  using Pdf.Graphics;
  /// <summary>
  /// Represents a PDF portfolio folder. Folder is used to create a folder association within a portfolio for each attachment.
  /// </summary>
  public class PdfPortfolioFolder
  {
    private PdfPortfolioFolder parent;

    private PdfPortfolioFolderCollection folders;

    private PdfPortfolioItemAttributes portfolioAttributes;

    private PdfImage thumbnail;

    private PdfCosDictionary dictionary;

    internal PdfCosDictionary CosDictionary
    {
      get
      {

        return dictionary;
      }
      set
      {

        dictionary = value;
      }
    }
    /// <summary>
    /// Gets or sets the folder ID. This property must be set for all folders in the portfolio. Folder ID has to be unique.
    /// </summary>
    /// <returns>Folder ID. Folder ID has to be unique.</returns>
    internal int Id
    {
      get
      {

        // -1 is returned when /ID is missing, which marks a folder that has not been numbered yet.
        return dictionary.EditMenu("/ID", -1);
      }
      set
      {

        dictionary[PdfNames.ID] = new PdfCosNumber(value);
      }
    }
    /// <summary>
    /// Gets or sets the name of the folder is displayed as the subdirectory in the navigation pane.
    /// </summary>
    /// <exception cref="T:System.ArgumentNullException">
    /// Name is null or empty string.
    ///   </exception>
    /// <returns>The name of the folder.</returns>
    public string Name
    {
      get
      {

        return dictionary.CleanPath("/Name", string.Empty);
      }
      set
      {

        if (!string.IsNullOrEmpty(value))
        {

          dictionary[PdfNames.Name] = new PdfCosString(value);
        }
        else
        {

          throw new ArgumentNullException("Name");
        }
      }
    }
    /// <summary>
    /// Gets or sets the description of the folder.
    /// </summary>
    /// <returns>The description of the folder.</returns>
    public string Description
    {
      get
      {

        return dictionary.CleanPath("/Desc", string.Empty);
      }
      set
      {

        if (value != null)
        {

          dictionary[PdfNames.Desc] = new PdfCosString(value);
        }
        else
        {

          dictionary[PdfNames.Desc] = null;
        }
      }
    }
    /// <summary>
    /// Gets or sets the creation date of the folder.
    /// </summary>
    /// <returns>The creation date of the folder.</returns>
    public DateTime CreationDate
    {
      get
      {

        DateTime result = DateTime.MinValue;
        string text = dictionary.CleanPath("/CreationDate", string.Empty);
        if (text != string.Empty)
        {

          result = PdfStringHelper.ParsePdfDate(text);
        }
        return result;
      }
      set
      {

        dictionary[PdfNames.CreationDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
      }
    }
    /// <summary>
    /// Gets or sets the modified date of the folder.
    /// </summary>
    /// <returns>The modified date of the folder.</returns>
    public DateTime ModifyDate
    {
      get
      {

        DateTime result = DateTime.MinValue;
        string text = dictionary.CleanPath("/ModDate", string.Empty);
        if (text != string.Empty)
        {

          result = PdfStringHelper.ParsePdfDate(text);
        }
        return result;
      }
      set
      {

        dictionary[PdfNames.ModDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(value));
      }
    }
    /// <summary>
    /// Gets or sets the folder's parent folder. If null, then this folder is a portfolio's root folder.
    /// </summary>
    /// <returns>The parent folder</returns>
    public PdfPortfolioFolder Parent
    {
      get
      {

        return parent;
      }
      internal set
      {

        // The folder's /Parent points at the parent's dictionary, so the parent link stays in the
        // saved file. Null removes the entry.
        if (parent == value)
        {

          return;
        }

        parent = value;
        if (parent != null)
        {

          dictionary[PdfNames.Parent] = parent.CosDictionary;
        }
        else
        {

          dictionary[PdfNames.Parent] = null;
        }
      }
    }
    /// <summary>
    /// Gets the folders collection. Folders collections can have folders added or removed. All added folders should have its ID property set.
    /// </summary>
    /// <returns>The folder collection.</returns>
    public PdfPortfolioFolderCollection Folders
    {
      get
      {

        return folders;
      }
    }
    /// <summary>
    /// Gets or sets the folder attributes.
    /// </summary>
    /// <returns>The folder attributes.</returns>
    public PdfPortfolioItemAttributes PortfolioAttributes
    {
      get
      {

        return portfolioAttributes;
      }
      set
      {

        if (portfolioAttributes == value)
        {

          return;
        }

        portfolioAttributes = value;
        if (portfolioAttributes != null)
        {

          dictionary[PdfNames.CI] = portfolioAttributes.CosDictionary;
        }
        else
        {

          dictionary[PdfNames.CI] = null;
        }
      }
    }
    /// <summary>
    /// Gets or sets the folder thumbnail.
    /// </summary>
    /// <returns>The folder thumbnail.</returns>
    public PdfImage Thumbnail
    {
      get
      {

        return thumbnail;
      }
      set
      {

        if (thumbnail == value)
        {

          return;
        }

        thumbnail = value;
        if (thumbnail != null)
        {

          dictionary[PdfNames.Thumb] = thumbnail.CosStream;
        }
        else
        {

          dictionary[PdfNames.Thumb] = null;
        }
      }
    }
    /// <summary>
    /// Initializes an instance of PdfPortfolioFolder.
    /// </summary>
    public PdfPortfolioFolder()
        : this(new PdfCosDictionaryContainer())
    {
      // This runs after the internal constructor, so the collection of subfolders already exists
      // when the dates are stamped.
      dictionary[PdfNames.Type] = PdfNames.Folder;
      CreationDate = DateTime.Now;
      ModifyDate = DateTime.Now;
    }
    /// <summary>
    /// Initializes an instance of PdfPortfolioFolder.
    /// </summary>
    /// <param name="name">Folder name.</param>
    public PdfPortfolioFolder(string name) : this()
    {
      Name = name;
    }

    internal PdfPortfolioFolder(PdfCosDictionary cosDictionary)
    {

      dictionary = cosDictionary;
      folders = new PdfPortfolioFolderCollection(this);
    }
    /// <summary>
    /// Finds all folders ids and updates folder collections item indexes.
    /// </summary>
    /// <returns>Next available unused folder ID for child folders.</returns>
    internal int GetMaxId()
    {

      // This returns the largest ID in this subtree, or -1 if every ID there is -1 or missing.
      int num = -1;
      if (num < Id)
      {

        num = Id;
      }

      for (int i = 0; i < folders.Count; i++)
      {

        int num2 = folders[i].GetMaxId();
        if (num < num2)
        {

          num = num2;
        }
      }

      return num;
    }
    /// <summary>
    /// Updates folders ids.
    /// </summary>
    /// <param name="nextId">Next available unused folder ID for child folders.</param>
    internal void AssignIds(ref int nextId)
    {

      // IDs are given depth-first before children: a root with two childless children gets 0, 1
      // and 2, and nextId ends at 3.
      Id = nextId;
      nextId++;
      for (int i = 0; i < folders.Count; i++)
      {

        folders[i].AssignIds(ref nextId);
      }
    }
    /// <summary>
    /// Finds child folders by id.
    /// </summary>
    /// <param name="id">Folder ID</param>
    /// <returns>Folder with specified ID otherwise null.</returns>
    internal PdfPortfolioFolder FindFolder(int id)
    {
      PdfPortfolioFolder result = null;
      // The search is depth-first, and this folder comes first. If IDs repeat, the first match in
      // that order is returned.
      if (Id == id)
      {

        result = this;
      }
      else
      {

        for (int i = 0; i < folders.Count; i++)
        {

          result = folders[i].FindFolder(id);
          if (result != null)
          {

            break;
          }

        }
      }
      return result;
    }
  }
}
