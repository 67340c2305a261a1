using System;
using LorleVel;
using MeldaVex.DBConnection;

namespace QuaneNo.Base
{
    /// <summary>
    /// Person record contract combining IRecAnschrift and IRec with OrtId, Adresse, phone numbers,
    /// Fax, Www, Kennwort, email addresses, Emailpermission and SMS flags. Suchname, StrAdresse,
    /// Mobile and Telefon are read-only here, and CopyPerson takes values from another person
    /// record.
    /// </summary>
    public interface IRecPerson : IRecAnschrift, IRec
    {
        int? OrtId { get; set; }
        string Suchname { get; }
        string StrAdresse { get; }
        string Vorwahl { get; set; }
        string Mobile { get; }
        string Telefon { get; }

        int? Adresse { get; set; }

        string Tel1 { get; set; }

        string Tel2 { get; set; }

        string Fax { get; set; }

        string Www { get; set; }

        string Kennwort { get; set; }

        string Tel3 { get; set; }

        Int16? Smsindex { get; set; }

        string Email { get; set; }

        string Email2 { get; set; }

        Int16? Emailpermission { get; set; }

        int? Id { get; set; }

        bool Sms1 { get; set; }

        bool Sms2 { get; set; }

        bool Sms3 { get; set; }

        bool SmsEmail { get; set; }

        void CopyPerson(IRecPerson record);
    }
}
