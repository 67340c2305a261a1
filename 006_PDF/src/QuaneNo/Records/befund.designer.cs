namespace QuaneNo.Records
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using LorleVel;
    using QuaneNo.Base;
    using MeldaVex.DBConnection;

    public class RecordBefundVorlage : RecordBefund, IRecKennung, ISelectable
    {
        private readonly int id;

        public RecordBefundVorlage(
            int id,
            FileInfo fi,
            string printer,
            Dictionary<string, string> filters,
            bool preview,
            bool onlyprint, string version)
        {
            this.id = id;
            FileInfo = fi;
            IsVorlage = true;
            Dateiname = fi.Name;
            DataDir = fi.DirectoryName;
            Name = Dateiname;
            Printer = printer;
            Filters = filters;
            Preview = preview;
            OnlyPrint = onlyprint;
            try
            {
                if (!string.IsNullOrEmpty(version))
                    Version = Convert.ToDouble(version.Replace('.', ','));
            }catch{}
        }
        /// <summary>
        /// Dateistruktur der Datei
        /// </summary>
        public FileInfo FileInfo { get; }

        /// <summary>
        /// Die Filter die ggf der Datadesigner bearbeiten sollte
        /// </summary>
        public Dictionary<string, string> Filters { get; set; }
        /// <summary>
        /// Nur drucken
        /// </summary>
        public bool OnlyPrint { get; set; }

        /// <summary>
        /// Preview der Datei
        /// </summary>
        public bool Preview { get; set; }

        /// <summary>
        /// Druckerpfad
        /// </summary>
        public string Printer { get; set; }

        /// <summary>
        /// Gibt an ob diese Datei ein Formular ist
        /// </summary>
        public bool IsFrm
        {
            get
            {
                return FileInfo.Extension.Equals(".frm", StringComparison.CurrentCultureIgnoreCase);
            }
        }


        public int RecId()
        {
            return id;
        }


        public string Kurz()
        {
            return id.ToString();
        }


        public string Lang()
        {
            return Dateiname;
        }


        public override string ToString()
        {
            return Dateiname;
        }
    }
    public class RecordBefund : EBefund
    {
        public double Version { get; set; } = 1;

        public RecordBefund()
        {
            Datum = DateTime.Now;
            IsVorlage = false;
        }

        public RecordBefund(string dataDirectory)
        {
            DataDir = dataDirectory;
        }


        private FileInfo file;
        
        public bool PossibleModified { get; set; }


        /// <summary>
        /// Hier kann das Datenverzeichnis hinterlegt werden
        /// </summary>
        public string DataDir { get; set; }


        /// <summary>
        /// Gibt an ob diese Datei eine Befundvorlage ist
        /// </summary>
        public bool IsVorlage { get; set; }


        /// <summary>
        /// Vorschauoptionen
        /// </summary>
        public List<IPreview> Previews { get; set; }

        /// <summary>
        /// Die Dateistruktur der Datei
        /// </summary>
        public FileInfo File
        {
            get
            {
                if (file != null)
                    return file;
                file = GetExternalObject("BlobFileName:" + Dateiname) as FileInfo;
                if (file != null)
                    return file;
                if (DataDir == null)
                    return SetNullfile();
                if (string.IsNullOrEmpty(Dateiname))
                {
                    var di = new DirectoryInfo(DataDir);
                    var fileinfos = di.GetFiles(Id + ".*");
                    if (fileinfos.Length == 0)
                        file = SetNullfile();
                    else
                        file = fileinfos[0];
                }
                else
                {
                    file = new FileInfo(Path.Combine(DataDir, Dateiname));
                }
                if (file != null)
                    extension = file.Extension.ToLower();
                return file ?? (file = SetNullfile());
            }
        }

        private FileInfo SetNullfile()
        {
            file = new FileInfo("Kein Dateiname vorhanden");
            dateiVorhanden = false;
            extension = null;
            return file;
        }

        private bool? dateiVorhanden;

        /// <summary>
        /// Gibt an ob die Datei an angegebener Position vorhanden ist
        /// </summary>
        public Boolean DateiVorhanden
        {
            get
            {
                if (dateiVorhanden == null)
                    dateiVorhanden = File != null && File.Exists;
                return Convert.ToBoolean(dateiVorhanden);
            }
        }

        private string extension;

        /// <summary>
        /// Gibt die Dateierweiterung
        /// </summary>
        public string Extension => extension;

        /// <summary>
        /// Gibt den Zeitpunkt des letztendlichen Zugriffes auf die Datei an
        /// </summary>
        public DateTime? LastAccess { get; set; }


        /// <summary>
        /// Den Dateinamen setzen
        /// </summary>
        /// <param name="datei">Wird die Datei eingegeben, wird der Dateiname geändert, bei null wird eine Dateiname vorgeschlagen</param>
        public void SetDateiname(string datei)
        {
            if (!string.IsNullOrEmpty(datei))
            {
                if (datei.Equals(Dateiname))
                    return;
                Dateiname = Path.GetFileName(datei);
                file = null;
                dateiVorhanden = null;
                extension = null;
                var sp = Path.GetDirectoryName(datei);
                if (string.IsNullOrEmpty(sp))
                    return;
                DataDir = sp;
            }
            else
            {
                try
                {
                    var di = new DirectoryInfo(DataDir);
                    var fnd = di.GetFiles(Id + "_" + Name + ".*");
                    if (fnd.Any())
                    {
                        Dateiname = fnd[0].Name;
                        file = new FileInfo(Path.Combine(DataDir, Dateiname));
                        dateiVorhanden = true;
                        extension = file.Extension.ToLower();
                    }
                    else
                        SetNullfile();
                }
                catch (Exception)
                {
                }
            }
        }

        protected override void AfterLoadedProperties(IDataReader reader)
        {
            base.AfterLoadedProperties(reader);
            DataDir = GetExternalObject("DataDir").ToString();
        }
    }
}
