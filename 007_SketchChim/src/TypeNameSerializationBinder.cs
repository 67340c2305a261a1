/*
 * Gives Json.NET short, case-insensitive type names for a fixed set of types and limits which
 * types may be resolved when reading JSON. The constructor copies the static table
 * RecordSerializerDictionary into two private dictionaries, one for each direction. On writing,
 * BindToName emits the short name for a mapped type and the full assembly-qualified name for any
 * other type. On reading, BindToType tries the short name first. Otherwise it loads the type by
 * its full name and accepts it only if IsKnownType, backed by IsMappedAssembly, approves it. Any
 * other type raises a SerializationException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json.Serialization;
using SketchChim.Records.Dummies;

namespace SketchChim
{
    /// <summary>
    /// Ordnet den serialisierten Typen kurze Namen zu und umgekehrt.
    /// </summary>
    public class TypeNameSerializationBinder : SerializationBinder, ISerializationBinder
    {
        #region private Data
        /// <summary>
        /// Holds the writing direction of the mapping and uses the default type equality. Each type
        /// can appear only once, because Map adds with Add.
        /// </summary>
        private readonly Dictionary<Type, string> typeToName = new Dictionary<Type, string>();
        /// <summary>
        /// Holds the reading direction of the mapping. Lookups ignore case, so "objekt" and
        /// "OBJEKT" both resolve to the type mapped as "Objekt". Two names that differ only in case
        /// therefore count as duplicates here.
        /// </summary>
        private readonly Dictionary<string, Type> nameToType = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructors
        /// <summary>
        /// Fills both dictionaries from the static table. If that table holds two names that differ
        /// only in case, Map throws an ArgumentException and no binder is created.
        /// </summary>
        public TypeNameSerializationBinder()
        {
            // The static table is read only once, at this point. Later changes to the public field
            // do not reach binders that already exist.
            var mappings = RecordSerializerDictionary;
            // The field is public and writable, so it can be set to null. In that case the binder
            // starts empty until Map is called.
            if (mappings != null)
            {
                foreach (var mapping in mappings)
                {
                    Map(mapping.Key, mapping.Value);
                }
            }
        }
        #endregion

        #region public Methods
        /// <summary>
        /// Adds a pair in both directions. A type or name that is already present makes Add throw
        /// an ArgumentException. If the type was new but the name was taken, the type entry stays
        /// in typeToName while the name entry is rejected.
        /// </summary>
        public void Map(Type type, string name)
        {
            typeToName.Add(type, name);
            nameToType.Add(name, type);
        }

        /// <summary>
        /// For a mapped type, this leaves assemblyName null, so Json.NET writes only the short
        /// name, for example "Sketch". An unmapped type gets its full assembly-qualified name.
        /// BindToType reads both forms back.
        /// </summary>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            typeToName.TryGetValue(serializedType, out string name);
            if (name != null)
            {
                assemblyName = null;
                typeName = name;
                return;
            }
            // Unmapped types are still written by full name. They can only be read back if
            // IsKnownType accepts them.
            assemblyName = serializedType.Assembly.FullName;
            typeName = serializedType.FullName;
        }

        /// <summary>
        /// Reverses BindToName. A null assemblyName marks a short name. A name that is found
        /// returns its type directly, with no further check.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // A short name that is not in nameToType is not rejected here. It falls through to the
            // general lookup below with a null assembly part.
            if (assemblyName == null)
            {
                nameToType.TryGetValue(typeName, out Type type);
                if (type != null)
                {
                    return type;
                }
            }
            // Builds a name of the form "Type, Assembly". With throwOnError set to true, a name
            // that cannot be resolved throws instead of returning null.
            Type resolved = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName), true);
            // Every type reached by the full-name route must pass the allow check, even when the
            // lookup succeeded. A rejected type never reaches the serializer.
            if (!IsKnownType(resolved))
            {
                throw new SerializationException(string.Format("Type '{0}' is not permitted for deserialization.", typeName));
            }
            return resolved;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Decides recursively whether a type may be read. It accepts mapped types, arrays of known
        /// types, and constructed generics whose arguments are all known, but only for Nullable,
        /// enumerable types or types in a mapped assembly. A null input returns false, which ends
        /// the recursion safely.
        /// </summary>
        private bool IsKnownType(Type type)
        {
            if (type == null)
            {
                return false;
            }
            if (typeToName.ContainsKey(type))
            {
                return true;
            }
            // Arrays are judged by their element type. For example, SCPoint[][] unwraps twice to
            // SCPoint, which is mapped, so it is accepted.
            if (type.IsArray)
            {
                return IsKnownType(type.GetElementType());
            }
            // Generic type definitions such as List<> skip this branch and go only through the
            // assembly check at the end. Constructed types such as List<SCPoint> are checked
            // argument by argument.
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (var argument in type.GetGenericArguments())
                {
                    // One unknown argument rejects the whole type. For example, List<object> fails
                    // because object is neither mapped nor in an accepted assembly.
                    if (!IsKnownType(argument))
                    {
                        return false;
                    }
                }
                // Once all arguments are known, containers from the core library can pass.
                // Dictionary<string, SCProperty> passes as an IEnumerable, and SCDrawableType?
                // passes as Nullable. Other generics must live in a mapped assembly.
                return type.GetGenericTypeDefinition() == typeof(Nullable<>)
                    || typeof(System.Collections.IEnumerable).IsAssignableFrom(type)
                    || IsMappedAssembly(type);
            }
            // A non-generic, non-array type that is not mapped passes only through its assembly.
            return IsMappedAssembly(type);
        }

        /// <summary>
        /// Accepts a type that lives in the same assembly as at least one mapped type. The check is
        /// a linear scan over all mapped keys on every call.
        /// </summary>
        private bool IsMappedAssembly(Type type)
        {
            // The core library assembly is excluded on purpose. Because string, int and other
            // primitives are mapped, every type in that assembly would otherwise count as known.
            if (type.Assembly == typeof(string).Assembly)
            {
                return false;
            }
            // The first mapped type from the same assembly is enough. Adding one type from a new
            // assembly to the table therefore opens every type in that assembly to this check.
            foreach (var mapped in typeToName.Keys)
            {
                if (mapped.Assembly == type.Assembly)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region static members
        /// <summary>
        /// This is the table each new binder copies. The names on the right are the values written
        /// as type names in JSON, so renaming an entry stops older JSON that uses the old name from
        /// resolving through the short-name path. A duplicate type key makes the collection
        /// initializer throw when the type is initialized.
        /// </summary>
        public static Dictionary<Type, string> RecordSerializerDictionary = new Dictionary<Type, string>()
        {
            { typeof(Records.SCObjektRecord), "Objekt" },
            { typeof(Records.SCGebaeudeRecord), "Gebaeude" },
            { typeof(Records.SCGrundrissHintergrund), "GrundrissHintergrund" },
            { typeof(Records.SCAufrissHintergrund), "AufrissHintergrund" },
            { typeof(Records.SCFeuerstaetteRecord), "Feuerstaette" },
            { typeof(Records.SCParteiRecord), "Partei" },
            { typeof(Records.SCSketchRecord), "Sketch" },
            { typeof(Records.SCVerbindungsstueck), "Verbindungsstueck" },
            { typeof(Records.SCKehrtuerchen), "Kehrtuerchen" },
            { typeof(Records.SCPutztuerchen), "Putztuerchen" },
            { typeof(Records.SCRauchfangGruppeRecord), "Rauchfanggruppe" },
            { typeof(Records.SCRauchfangRecord), "Rauchfang" },
            { typeof(Records.SCDachfirstRecord), "Dachfirst" },
            { typeof(Records.SCDachlukeRecord), "Dachluke" },
            { typeof(Records.SCFotoRecord), "Foto" },
            { typeof(Records.SCNotizRecord), "Notiz" },
            { typeof(Records.SCStiegeRecord), "Stiege" },
            { typeof(Records.SCStrasseRecord), "Strasse" },
            { typeof(Records.SCTuerRecord), "Tuer" },
            { typeof(Records.SCZeichnungRecord), "Zeichnung" },
            { typeof(Records.SCStockwerkRecord), "Stockwerk" },
            { typeof(Records.SCMuelleimer), "Muelleimer" },
            { typeof(Records.SCNorthArrowRecord), "Nordpfeil" },
            { typeof(Records.SCReserve), "Reserve" },
            { typeof(Records.SCClickMarker), "Clickmarker" },
            { typeof(SCDrawables.Circle.SCBaseCircleContainer), "BaseCircleContainer" },
            { typeof(SCDrawables.SCCClickmarker), "CClickmarker" },
            { typeof(SCDrawables.SCCNorthCircle), "CNorthCircle" },
            { typeof(SCDrawables.SCCircle), "Circle" },
            { typeof(SCDrawables.Circle.SCCircleDrawableData), "CircleDrawableHandler" },
            { typeof(SCDrawables.SCMarkerCircle), "MarkerCircle" },
            { typeof(SCDrawables.CBase), "CBase" },
            { typeof(SCDrawables.Images.SCBaseImageContainer), "BaseImageContainer" },
            { typeof(SCDrawables.Images.SCCBackground), "CBackground" },
            { typeof(SCDrawables.Images.SCCGDachluke), "CDachluke" },
            { typeof(SCDrawables.Images.SCCAFeuerstaette), "CFeuerstaette" },
            { typeof(SCDrawables.Images.SCCFoto), "CFoto" },
            { typeof(SCDrawables.Images.SCCGRauchfang), "CGRauchfang" },
            { typeof(SCDrawables.Images.SCCImage), "CImage" },
            { typeof(SCDrawables.Images.SCCImageRectangle), "CImageRectangle" },
            { typeof(SCDrawables.Images.SCCAKehrtuerchen), "CKehrtuerchen" },
            { typeof(SCDrawables.Images.SCCAPutztuerchen), "CPutztuerchen" },
            { typeof(SCDrawables.Images.SCCReserve), "CReserve" },
            { typeof(SCDrawables.Images.SCCGStiege), "CStiege" },
            { typeof(SCDrawables.Images.SCCMuelleimer), "CMuelleimer" },
            { typeof(SCDrawables.Images.SCImage), "Image" },
            { typeof(SCDrawables.Images.SCImageDrawableData), "ImageDrawableHandler" },
            { typeof(SCDrawables.Images.SCSkiaImage), "SkiaImage" },
            { typeof(SCDrawables.Paths.CBasePath), "CBasePath" },
            { typeof(SCDrawables.Paths.Container.SCCDachfirst), "CDachfirst" },
            { typeof(SCDrawables.Paths.SCCGGebaeude), "CGGebaeude" },
            { typeof(SCDrawables.Paths.SCCStrasse), "CStrasse" },
            { typeof(SCDrawables.Paths.SCCTuer), "CTuer" },
            { typeof(SCDrawables.Paths.SCCVerbindungsstueck), "CVerbindungsstueck" },
            { typeof(SCDrawables.Paths.SCCZeichnung), "CZeichnung" },
            { typeof(SCDrawables.Paths.SCPath), "Path" },
            { typeof(SCDrawables.Paths.SCPathDrawableData), "PathDrawableHandler" },
            { typeof(SCDrawables.Rectangle.CBaseRect), "CBaseRect" },
            { typeof(SCDrawables.Rectangle.SCCARauchfang), "CARauchfang" },
            { typeof(SCDrawables.Rectangle.SCCBoden), "CBoden" },
            { typeof(SCDrawables.Rectangle.SCCLuft), "CLuft" },
            { typeof(SCDrawables.Rectangle.SCCRauchfanggruppe), "CRauchfanggruppe" },
            { typeof(SCDrawables.Rectangle.SCCStockwerk), "CStockwerk" },
            { typeof(SCDrawables.Rectangle.SCCAGebaeude), "CGebaeude" },
            { typeof(SCDrawables.Rectangle.SCRectangle), "Rectangle" },
            { typeof(SCDrawables.Text.CBaseText), "CBaseText" },
            { typeof(SCDrawables.Text.SCCNotiz), "CNotiz" },
            { typeof(SCDrawables.Text.SCCText), "CText" },
            { typeof(SCDrawables.Text.SCText), "Text" },
            { typeof(SCDrawables.Text.SCTextDrawableData), "TextDrawableHandler" },
            { typeof(SCDrawables.SCBaseDrawable), "BaseDrawable" },
            { typeof(SCDrawables.SCBaseDrawableData), "BaseDrawableHandler" },
            { typeof(SCDrawables.SCDrawableType), "DrawableType" },
            { typeof(SCDrawables.SCPaint), "Paint" },
            { typeof(SCDrawables.SCPoint), "Point" },
            { typeof(SCDrawables.SCSize), "Size" },
            { typeof(SCDrawables.SpecialSKPaint), "SpecialSKPaint" },
            { typeof(SCProperties.Appearance), "Appearance" },
            { typeof(SCProperties.Positioning), "Positioning" },
            { typeof(SCProperties.Appearances.SCAImageInProperties), "AImageInProperties" },
            { typeof(SCProperties.Appearances.SCAPropertyCanvas), "APropertyCanvas" },
            { typeof(SCProperties.Color.SCColor), "Color" },
            { typeof(SCProperties.SCColorProperty), "ColorProperty" },
            { typeof(SCProperties.SCNormalizeProperty), "NormalizeProperty" },
            { typeof(SCProperties.CountingInitValue), "InitType" },
            { typeof(SCProperties.MType), "MType" },
            { typeof(SCProperties.RecType), "RecType" },
            { typeof(SCProperties.SCButton), "Button" },
            { typeof(SharedChim.SPParser.FunctionHandlers.SCFunctionHandler), "FunctionHandler" },
            { typeof(SCProperties.SCName), "Name" },
            { typeof(SCProperties.SCPicker), "Picker" },
            { typeof(SCProperties.SCRefIDForPicker), "RefId" },
            { typeof(SCProperties.SCPropertiesConfiguration), "PropertiesConfiguration" },
            { typeof(SCProperties.SCProperty), "Property" },
            { typeof(SCProperties.SCPropertyDescriptor), "PropertyDescriptor" },
            { typeof(SCProperties.SCSeperator), "Seperator" },
            { typeof(SCProperties.SCSharedProperty), "SharedProperty" },
            { typeof(SCProperties.SCSlideable), "Slideable" },
            { typeof(SCProperties.SCNumericUpDown), "NumericUpDown" },
            { typeof(SCProperties.SCValueDescriptor), "ValueDescriptor" },
            { typeof(SCViewData.ViewProperty), "ViewProperty" },
            { typeof(Transformations.SCBaseTransformation), "BaseTransformation" },
            { typeof(Transformations.SCRotation), "Rotation" },
            { typeof(Transformations.SCScale), "Scale" },
            { typeof(Transformations.SCTransformation), "Transformation" },
            { typeof(Transformations.SCTranslation), "Translation" },
            { typeof(Transformations.SCTransRotScale), "TransRotScale" },
            { typeof(SCProperties.SCViewTypeConnector), "ViewTypeConnector" },
            { typeof(SCViewData.SCGrundrissViewData), "GroundplanView" },
            { typeof(SCViewData.SCAufrissViewData), "FrontView" },
            { typeof(SCProperties.SCTypePropertyCombination), "TypePropertyCombination" },
            { typeof(SCDrawables.SCStandardContainer), "StandardContainer" },
            { typeof(Records.SCBaseDrawRecord), "BaseDrawRecord" },
            { typeof(Records.SCBaseRecord), "BaseRecord" },
            { typeof(byte[]), "byte[]" },
            { typeof(string), "string" },
            { typeof(int), "int" },
            { typeof(float), "float" },
            { typeof(double), "double" },
            { typeof(int?), "int?" },
            { typeof(float?), "float?" },
            { typeof(double?), "double?" },
            { typeof(bool), "bool" },
            { typeof(bool?), "bool?" }
        };

        /// <summary>
        /// Holds one ISCDummyRecord instance of each listed kind. The instances are created once
        /// during type initialization, and the same objects are shared by all code that reads this
        /// public, writable list.
        /// </summary>
        public static List<ISCDummyRecord> Dummies = new List<ISCDummyRecord>()
        {
            new Records.SCDummyNorthArrow(),
            new Records.SCDummyClickMarker(),
            new Records.SCDummyFotoRecord(),
            new Records.SCDummyNotizRecord(),
            new Records.SCDummyZeichnungRecord(),
            new Records.SCDummyRauchfangGruppeRecord(),
            new Records.SCDummyTuerRecord(),
            new Records.SCDummyDachfirstRecord(),
            new Records.SCDummyStiegeRecord(),
            new Records.SCDummyDachlukeRecord(),
            new Records.SCDummyGebaeudeRecord(),
            new Records.SCDummyStrasseRecord(),
            new Records.SCDummyGrundrissHintergrund(),
            new Records.SCDummyVerbindungsstueckRecord(),
            new Records.SCDummyKehrtuerchen(),
            new Records.SCDummyPutztuerchen(),
            new Records.SCDummyFeuerstaetteRecord(),
            new Records.SCDummyRauchfangRecord(),
            new Records.SCDummyStockwerkRecord(),
            new Records.SCDummyMuelleimer(),
            new Records.SCDummyAufrissHintergrund(),
            new Records.SCDummyReserve(),
            new Records.SCDummyObjektRecord(),
            new Records.SCDummySymbolMap(),
            new Records.SCDummyHeatmap(),
            new Records.SCDummyOVViewRecord(),
            new Records.SCDummyParteiRecord(),
            new Records.SCDummySketchRecord()
        };
        #endregion
    }
}
