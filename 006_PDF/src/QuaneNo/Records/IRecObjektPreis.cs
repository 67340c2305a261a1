using System;
using MeldaVex.DBConnection;

namespace QuaneNo.Records
{
    /// <summary>
    /// Read-only price data for an object: Jahr is nullable, Modus, the months, Preisklasse and
    /// Firma are Int16, ObjGeb and Rabatt are floats, and Pauschalbetrag and Saldo are nullable
    /// floats.
    /// </summary>
    public interface IRecObjektPreis
    {
        Int16? Jahr { get; }
        Int16 Modus { get; }
        Int16 AbrMonat { get; }
        Int16 ObjGebMonat { get; }
        string Objekt { get; }
        string Kunde { get; }
        Int16 Preisklasse { get; }
        Int16 Firma { get; }
        float ObjGeb { get; }
        float? Pauschalbetrag { get; }
        float Rabatt { get; }
        float? Saldo { get; }
    }
}
