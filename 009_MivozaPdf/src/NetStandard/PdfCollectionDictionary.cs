/*
 * Wraps the PDF Collection dictionary that holds a portfolio's display mode, sort information,
 * attribute schema and folder tree. Both constructors leave the object backed by a single
 * PdfCosDictionary, and the wrappers for /Sort, /Schema and /Folders are built over its
 * sub-dictionaries. Each property setter writes the wrapped object's own dictionary back under its
 * key, so the fields and the entries stay in step. After either constructor a folder is present:
 * when none is stored, a new one is assigned through the Folder setter, which also adds it to the
 * dictionary.
 */
namespace Mivoza.Pdf.NetStandard
{
    using Core;
    using Core.Cos;
    using Portfolios;
    using System;

    internal class PdfCollectionDictionary
    {
        /// <summary>
        /// Every setter below stores its entry in this dictionary, and the loading constructor
        /// keeps the instance it was given.
        /// </summary>
        PdfCosDictionary m_Dictionary;
        /// <summary>
        /// Neither constructor reads this from the dictionary, so it starts as null even when the
        /// file already has a /D entry.
        /// </summary>
        PdfPortfolioItem m_InitialView;
        PdfPortfolioSortInformation m_SortInformation;
        PdfPortfolioAttributeDefinitions m_AttributeDefinitions;
        PdfPortfolioFolder m_Folder;

        internal PdfCollectionDictionary()
        {
            m_Dictionary = new PdfCosDictionary();
            m_Dictionary[PdfNames.Type] = PdfNames.Collection;
            this.Folder = new PdfPortfolioFolder();
        }

        internal PdfCollectionDictionary(PdfCosDictionary dictionary)
        { 
            m_Dictionary=dictionary;

            PdfCosDictionary sortInformation = m_Dictionary[PdfNames.Sort] as PdfCosDictionary;

            if(sortInformation!=null)
            {
                m_SortInformation = new PdfPortfolioSortInformation(sortInformation);
            }

            PdfCosDictionary attributeDefinitions = m_Dictionary[PdfNames.Schema] as PdfCosDictionary;

            if (attributeDefinitions != null)
            {
                m_AttributeDefinitions = new PdfPortfolioAttributeDefinitions(attributeDefinitions);
            }

            //Document Folders
            PdfCosDictionary folder = m_Dictionary[PdfNames.Folders] as PdfCosDictionary;

            if(folder!=null)
            {
                // The stored folder dictionary is already under /Folders, so the field is set
                // directly rather than through the setter.
                m_Folder = new PdfPortfolioFolder(folder);
            }
            else
            {
                // With no stored folders the setter both creates the field and adds a /Folders
                // entry, so loading such a file changes its dictionary.
                this.Folder = new PdfPortfolioFolder();
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return m_Dictionary; }
        }

        internal PdfPortfolioDisplayMode DisplayMode
        {
            get 
            {
                PdfPortfolioDisplayMode displayMode = PdfPortfolioDisplayMode.Details;

                // The string CleanPath returns for /View and /D is matched below, and any value
                // other than the three codes falls back to Details.
                string displayModeString = m_Dictionary.CleanPath("/View", "/D");

                switch (displayModeString)
                {
                    case "/D":
                        displayMode = PdfPortfolioDisplayMode.Details;
                        break;
                    case "/T":
                        displayMode = PdfPortfolioDisplayMode.Tile;
                        break;
                    case "/H":
                        displayMode = PdfPortfolioDisplayMode.Hidden;
                        break;
                }

                return displayMode; 
            }

            set 
            {
                // The code is a slash plus the first letter of the enum member's name, e.g. Tile
                // gives "/T" and Hidden gives "/H", so it matches the getter only while the member
                // names start with D, T and H.
                string displayMode="/"+value.ToString().Substring(0, 1);
                m_Dictionary[PdfNames.View] = PdfNames.GetMatchingName(displayMode);
            }
        }

        internal PdfPortfolioItem InitialView
        {
            get { return m_InitialView; }
            set
            {
                m_InitialView = value;
                // Saving writes /D for the item set here; clearing it removes a /D read from the file.
                if (m_InitialView == null)
                {
                    m_Dictionary[PdfNames.D] = null;
                }
            }
        }

        internal PdfPortfolioSortInformation SortInformation
        {
            get { return m_SortInformation; }
            set 
            {
                // This compares references, so assigning the object already held writes nothing,
                // and null writes null under /Sort.
                if (m_SortInformation != value)
                {
                    m_SortInformation = value;

                    if(m_SortInformation!=null)
                    {
                        m_Dictionary[PdfNames.Sort] = m_SortInformation.CosDictionary;
                    }
                    else
                    {
                        m_Dictionary[PdfNames.Sort] = null;
                    }
                }
            }
        }

        internal PdfPortfolioAttributeDefinitions AttributeDefinitions
        {
            get { return m_AttributeDefinitions; }
            set 
            {
                // As with SortInformation, a different object replaces the /Schema entry and null
                // writes null there.
                if (m_AttributeDefinitions != value)
                {
                    m_AttributeDefinitions = value;

                    if (m_AttributeDefinitions != null)
                    {
                        m_Dictionary[PdfNames.Schema] = m_AttributeDefinitions.CosDictionary;
                    }
                    else
                    {
                        m_Dictionary[PdfNames.Schema] = null;
                    }
                }
            }
        }

        internal PdfPortfolioFolder Folder
        {
            get { return m_Folder; }
            set 
            {
                // The Folder setter is also used by both constructors, so this is the path that
                // adds a new folder's dictionary under /Folders.
                if (m_Folder != value)
                {
                    m_Folder = value;

                    if (m_Folder != null)
                    {
                        m_Dictionary[PdfNames.Folders] = m_Folder.CosDictionary;
                    }
                    else
                    {
                        m_Dictionary[PdfNames.Folders] = null;
                    }
                }
            }
        }
    }
}
