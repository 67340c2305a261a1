/*
 * Static label tables. RECORDTYPES pairs each StaticPropInfo record or view kind with a display
 * name, and MTYPES pairs each type a property can have with a display name. The entries are built
 * once by the field initializers and kept in list order. Both fields carry JsonIgnore.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SketchChim.SCProperties
{
	public static class StaticPropInfos
	{
        /// <summary>
        /// This is a mutable static field, so entries added or removed at runtime are seen by every
        /// user of the class. Each RecType joins a StaticPropInfo constant with the label shown for
        /// it, and the order of this initializer is the order of the list.
        /// </summary>
        [JsonIgnore]
        public static List<RecType> RECORDTYPES =  new List<RecType>(new []{ new RecType(StaticPropInfo.REC_OBJEKT, "Objekt-Eigenschaften"),
			new RecType(StaticPropInfo.REC_GEBAEUDE, "Gebaeude-Eigenschaften"), new RecType(StaticPropInfo.REC_FEUERSTAETTE, "Feuerstätten-Eigenschaften"), new RecType(StaticPropInfo.REC_VERBINDUNGSSTUECK, "Verbindungsstück-Eigenschaften"), new RecType(StaticPropInfo.REC_RAUCHFANG, "Rauchfänge-Eigenschaften"), new RecType(StaticPropInfo.REC_KEHRTUERCHEN, "Kehrtürchen-Eigenschaften"), new RecType(StaticPropInfo.REC_PUTZTUERCHEN, "Putztürchen-Eigenschaften"), new RecType(StaticPropInfo.REC_UBERDACH, "Überdach-Eigenschaften"), new RecType(StaticPropInfo.REC_NORD, "Kompass-Eigenschaften"),
            new RecType(StaticPropInfo.REC_STRASSE, "Strassen-Eigenschaften"), new RecType(StaticPropInfo.REC_STOCKWERK, "Stockwerk-Eigenschaften"), new RecType(StaticPropInfo.REC_STIEGE, "Stiegen-Eigenschaften"), new RecType(StaticPropInfo.REC_FOTO, "Foto-Eigenschaften") ,
			new RecType(StaticPropInfo.REC_NOTIZ, "Notiz-Eigenschaften"), new RecType(StaticPropInfo.REC_DACHLUKE, "Dachluken-Eigenschaften"), 
			new RecType(StaticPropInfo.REC_ZEICHNUNG, "Zeichnung-Eigenschaften"), new RecType(StaticPropInfo.REC_FRONTBACKGROUND, "Frontansichthintergrundbild-Eigenschaften"), new RecType(StaticPropInfo.REC_GOOGLEBACKGROUND, "Satellitenhintergrundbild-Eigenschaften"), new RecType(StaticPropInfo.REC_ENTRY, "Eingangstür-Eigenschaften"), 
			new RecType(StaticPropInfo.REC_RIDGE, "Dachfirst-Eigenschaften"), new RecType(StaticPropInfo.REC_RAUCHFANGGRUPPE, "Rauchfanggruppen-Eigenschaften"),

			new RecType(StaticPropInfo.REC_OVOBJEKT, "Überblick-Objekt-Eigenschaften"), new RecType(StaticPropInfo.REC_OVBACKGROUND, "Überblick-Hintergrund-Eigenschaften"), new RecType(StaticPropInfo.REC_OVFEUERSTAETTE, "Überblick-Feuerstätte-Eigenschaften"), new RecType(StaticPropInfo.SCV_HEATMAP, "Heatmap-Eigenschaften"), new RecType(StaticPropInfo.SCV_SYMBOLMAP, "Symbolmap-Eigenschaften"),
			new RecType(StaticPropInfo.SCV_OVERVIEW, "Überblick-Eigenschaften"), new RecType(StaticPropInfo.REC_OVMESSUNG, "Überblick-Feuerstätte-Eigenschaften"), new RecType(StaticPropInfo.REC_CLICKMARKER, "Klickmarkierung-Eigenschaften")
            , new RecType(StaticPropInfo.REC_PARTEI, "Partei-Eigenschaften") });

	

		/// <summary>
		/// Each entry joins a Type with a label. The list holds plain value types, including int?
		/// rather than int and both bool and bool?, alongside property classes such as SCSlideable,
		/// SCPicker, SCRefIDForPicker, SCSeperator and SCSharedProperty. A chosen entry can
		/// therefore name either a value type or a property class. typeof(float) appears in two
		/// entries with different labels. A search that takes the first entry for a type gets
		/// "kurze Zahl", while a search by label tells the two apart.
		/// </summary>
		[JsonIgnore]
		public static readonly List<MType> MTYPES = new List<MType>() { new MType(typeof(float), "kurze Zahl"), new MType(typeof(int?), "Ganzzahl"), new MType(typeof(double), "Lange Kommazahl"), 
			new MType(typeof(bool), "Ja/Nein"), new MType(typeof(bool?), "Ja/Nein/X"), new MType(typeof(string), "Text"), new MType(typeof(float), "Kurze Kommazahl"), new MType(typeof(byte[]), "File"),
			new MType(typeof(SketchChim.SCDrawables.SCBaseDrawable), "Zeichnung"), new MType(typeof(SCProperties.SCSlideable), "Slider"), new MType(typeof(SCProperties.SCNumericUpDown), "NumericUpDown"), new MType(typeof(SCProperties.SCColorProperty), "Farbe"),
			new MType(typeof(SCProperties.SCNormalizeProperty), "Noemalisierungswert"), new MType(typeof(SCPicker), "Picker"), new MType(typeof(SCRefIDForPicker), "PickerID"), new MType(typeof(SCButton), "Button"), new MType(typeof(SCSeperator), "Trennlinie"), new MType(typeof(SCSharedProperty), "Verteilte Eigenschaft"),
		};


	}

}
