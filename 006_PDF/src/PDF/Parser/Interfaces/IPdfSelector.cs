/*
 * Data module contract loading record lists for PDF context selection: Jahresobjekte by number,
 * name and street; Feuerstaetten, TerminErledigt and Rauchfaenge by party, by object or from all;
 * plus Parteien, Leistungen for a form, and Objekte. FilterTable takes an existing record list, a
 * table name and a dynamic template and returns a list.
 */
using System.Collections.Generic;
using LorleVel;
using MeldaVex.DBConnection;

namespace PDF.Parser.Interfaces
{
    public interface IPdfSelector : IDataModul
    {
        IRecordList LoadJahresobjekte(string nummer, string name, string strasse);
        IRecordList LoadFeuerstaettenFromPartei(string parteiid);
        IRecordList LoadFeuerstaettenFromAll(string objektId);
        IRecordList LoadFeuerstaettenFromObjekt(string objektId);
        IRecordList LoadTerminErledigtFromPartei(string parteiid);
        IRecordList LoadTerminErledigtFromAll(string objektId);
        IRecordList LoadTerminErledigtFromObjekt(string objektId);

        IRecordList LoadParteien(string objektId);
        IRecordList LoadRauchfaengeFromAll(string objektId);
        IRecordList LoadRauchfaengeFromObjekt(string objektId);
        IRecordList LoadRauchfaengeFromPartei(string parteiId);

        IRecordList LoadLeistungenFromAll(string objektId, string formular);
        IRecordList LoadObjekte(string nummer);
        List<IRecBase> FilterTable(List<IRecBase> beforeList, string tablename, dynamic vorlage);
    }
}
