/*
 * Wraps a copied SCObjekt record so a view can show an image for it. The copy constructor takes
 * over the record's identity, address and coordinate values. SetIcon attaches an ImageFileReceiver
 * whose file SCFile exposes, and each change raises PropertyChanged so bound views re-read it.
 */
using System.ComponentModel;
using CloudLibrary;
using SharedChim;
using SkiaSharp;
using Xamarin.Forms;
using MeldaVex.DBConnection;
using SketchChim.Annotations;

namespace SketchChim.SCDrawables.Images
{
    public class SCEObjekt : SCRecords.EntityEnhanced.SCObjekt, INotifyPropertyChanged
    {
        [Newtonsoft.Json.JsonIgnore]
        private ImageFileReceiver img = null;
        private bool scfileAvailable;

        /// <summary>
        /// Copies only the identity, address and coordinate members; every other inherited member
        /// keeps whatever base() leaves it at.
        /// </summary>
        public SCEObjekt(SCRecords.EntityEnhanced.SCObjekt copy) :base()
        {
            Id = copy.Id;
            Nummer = copy.Nummer;
            Titelname = copy.Titelname;
            Strasse = copy.Strasse;
            Hnr = copy.Hnr;
            Plz = copy.Plz;
            Ort = copy.Ort;
            Adresse = copy.Adresse;
            Latitude = copy.Latitude;
            Longitude = copy.Longitude;
        }

        public object SCFile
        {
            get
            {
                // Stays null until SetIcon receives a non-null receiver.
                return img?.File;
            }
        }

        public void SetIcon(ImageFileReceiver img)
        {
            this.img = img;
            OnPropertyChanged("SCFile");
        }

        public void RefreshIcon()
        {
            // Raises the same notification without replacing the receiver, so bindings re-read
            // SCFile when the receiver's file has changed in place.
            OnPropertyChanged("SCFile");
        }


        public new event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool SCFileAvailable { get => scfileAvailable; set {
                // Assigning the current value raises nothing, so setting true twice notifies only
                // once.
                if(scfileAvailable != value)
                {
                    scfileAvailable = value;
                    OnPropertyChanged("SCFileAvailable");
                }
            }}
    }
}
