/*
 * Record contract giving name, Objekt and address text, toggling changing and setting a date.
 */
using System;

namespace QuaneNo.Records
{
    public interface IRecTel
    {
        string GetName();

        string GetObjekt();

        string GetAdresse();

        void EnableChanging();

        void DisableChanging();

        void SetDatum(DateTime datum);
    }
}
