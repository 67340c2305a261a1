/*
 * Wraps a 3D activation dictionary, inherited from Pdf3DEntity, and exposes its activation and
 * deactivation entries as typed properties. Each getter reads a name or boolean from CosDictionary
 * and maps it to an enum or bool. Each setter maps the value back and overwrites the entry, so
 * reads and writes go through the same dictionary. The public constructor fills a fresh dictionary
 * with a full set of values through those setters. The internal constructor wraps a dictionary
 * taken from an existing annotation and writes nothing.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a 3D activation annotation.
    /// </summary>
    public class Pdf3DActivation : Pdf3DEntity
    {
        /// <summary>
        /// Creates new instance of Pdf3DActivation class.
        /// </summary>
        public Pdf3DActivation()
            : base()
        {
            // The base constructor has already created CosDictionary, so these setters can write
            // into it; each assignment stores the matching entry, for example ActivationMode
            // stores /XA under A.
            ActivationMode = Pdf3DActivationMode.ExplicitActivation;
            ActivationState = Pdf3DActivationState.Live;
            DeactivationMode = Pdf3DDeactivationMode.PageInvisible;
            DeactivationState = Pdf3DDeactivationState.Uninstantiated;
            ShowToolbar = true;
            // Stored as false, the same as a dictionary with no NP entry reads back.
            ShowUserInterface = false;
        }

        /// <summary>
        /// Writes no entries, so each property reads whatever the given dictionary already holds.
        /// </summary>
        internal Pdf3DActivation(PdfCosDictionary dictionary)
            : base(dictionary)
        {

        }

        /// <summary>
        /// Gets or sets 3D activation mode.
        /// </summary>
        public Pdf3DActivationMode ActivationMode
        {
            get
            {
                // Any string other than /PO or /PV, including an unexpected name, reads as
                // ExplicitActivation; /XA gets no separate handling from the default.
                Pdf3DActivationMode insertAspect = Pdf3DActivationMode.ExplicitActivation;
                string insertLocale = CosDictionary.CleanPath("/A", "");

                switch (insertLocale)
                {
                    case "/PO":
                        insertAspect = Pdf3DActivationMode.PageOpen;
                        break;
                    case "/PV":
                        insertAspect = Pdf3DActivationMode.PageVisible;
                        break;
                    case "/XA":
                    default:
                        insertAspect = Pdf3DActivationMode.ExplicitActivation;
                        break;
                }
                return insertAspect;
            }
            set
            {
                // Maps back to the three names the getter recognises, so PageVisible is stored as
                // /PV and reads back as PageVisible.
                string insertLocale = "/XA";
                switch (value)
                {
                    case Pdf3DActivationMode.PageOpen:
                        insertLocale = "/PO";
                        break;
                    case Pdf3DActivationMode.PageVisible:
                        insertLocale = "/PV";
                        break;
                    case Pdf3DActivationMode.ExplicitActivation:
                    default:
                        insertLocale = "/XA";
                        break;
                }
                CosDictionary[PdfNames.A] = PdfNames.GetMatchingName(insertLocale);
            }
        }

        /// <summary>
        /// Gets or sets 3D activation state.
        /// </summary>
        public Pdf3DActivationState ActivationState
        {
            get
            {
                // Only the exact name /L yields Live; /I or any other string yields Instantiated.
                // The second argument passed to CleanPath is also /L, the same string the check
                // below tests.
                Pdf3DActivationState insertAspect = Pdf3DActivationState.Instantiated;

                string insertLocale = CosDictionary.CleanPath("/AIS", "/L");

                if (insertLocale == "/L")
                {
                    insertAspect = Pdf3DActivationState.Live;
                }

                return insertAspect;
            }
            set
            {
                // Live is written as /L and every other value as /I, the two names the getter
                // distinguishes.
                string insertLocale = value == Pdf3DActivationState.Live ? "/L" : "/I";
                CosDictionary[PdfNames.AIS] = PdfNames.GetMatchingName(insertLocale);
            }
        }

        /// <summary>
        /// Gets or sets 3D deactivation mode.
        /// </summary>
        public Pdf3DDeactivationMode DeactivationMode
        {
            get
            {
                // /XD has no case of its own: it, like any unknown string, falls through to
                // ExplicitDeactivation, which is also what the setter's default writes.
                Pdf3DDeactivationMode insertAspect = Pdf3DDeactivationMode.ExplicitDeactivation;
                string insertLocale = CosDictionary.CleanPath("/D", "");

                switch (insertLocale)
                {
                    case "/PC":
                        insertAspect = Pdf3DDeactivationMode.PageClose;
                        break;
                    case "/PI":
                        insertAspect = Pdf3DDeactivationMode.PageInvisible;
                        break;
                }
                return insertAspect;
            }
            set
            {
                // Any value other than PageClose or PageInvisible is written as /XD.
                string insertLocale = "/XD";
                switch (value)
                {
                    case Pdf3DDeactivationMode.PageClose:
                        insertLocale = "/PC";
                        break;
                    case Pdf3DDeactivationMode.PageInvisible:
                        insertLocale = "/PI";
                        break;
                    case Pdf3DDeactivationMode.ExplicitDeactivation:
                    default:
                        insertLocale = "/XD";
                        break;
                }
                CosDictionary[PdfNames.D] = PdfNames.GetMatchingName(insertLocale);
            }
        }

        /// <summary>
        /// Gets or sets 3D deactivation state.
        /// </summary>
        public Pdf3DDeactivationState DeactivationState
        {
            get
            {
                // Only /L and /I change the result; /U or any other string reads as
                // Uninstantiated, the value for which the setter writes /U.
                Pdf3DDeactivationState insertAspect = Pdf3DDeactivationState.Uninstantiated;
                string insertLocale = CosDictionary.CleanPath("/DIS", "");

                switch (insertLocale)
                {
                    case "/L":
                        insertAspect = Pdf3DDeactivationState.Live;
                        break;
                    case "/I":
                        insertAspect = Pdf3DDeactivationState.Instantiated;
                        break;
                }
                return insertAspect;
            }
            set
            {
                // Instantiated and Live get their own names; every other value, Uninstantiated
                // included, is stored as /U.
                string insertLocale = "/U";
                switch (value)
                {
                    case Pdf3DDeactivationState.Instantiated:
                        insertLocale = "/I";
                        break;
                    case Pdf3DDeactivationState.Live:
                        insertLocale = "/L";
                        break;
                }
                CosDictionary[PdfNames.DIS] = PdfNames.GetMatchingName(insertLocale);
            }
        }

        /// <summary>
        /// Gets or sets 3D activation toolbar visibility.
        /// </summary>
        public bool ShowToolbar
        {
            get
            {
                // Reads the TB boolean with true as the second argument, the value the public
                // constructor also stores.
                return CosDictionary.InsertDisk("/TB", true);
            }
            set
            {
                // Always stores an explicit boolean, even when it equals the getter's second
                // argument.
                CosDictionary[PdfNames.TB] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets 3D activation user interface visibility.
        /// </summary>
        public bool ShowUserInterface
        {
            get
            {
                return CosDictionary.InsertDisk("/NP", false);
            }
            set
            {
                CosDictionary[PdfNames.NP] = new PdfCosBoolean(value);
            }
        }
    }
}
