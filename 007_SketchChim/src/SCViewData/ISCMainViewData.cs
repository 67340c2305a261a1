/*
 * Declares the view kinds a main view can show and the contract for a main view. The view acts as
 * both fan-out and action menu, and raises property change notifications. It exposes zoom and the
 * records currently shown, and lets callers query those records by type.
 */
using SketchChim.Menus;
using SketchChim.Records;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SketchChim.SCViewData
{
    [Flags]
    public enum ViewType
    {
        Grundriss = 0x0001,
        Aufriss = 0x0002,
        /// <summary>
        /// Combines Grundriss and Aufriss: 0x1 | 0x2 = 0x3.
        /// </summary>
        GrundUndAufriss = 0x0003,
        Überblick = 0x0004,
        Current = 0x0005,
        Auto = 0x0006,
        GrundrissExport = 0x0007,
        AufrissExport = 0x0008,
        PDF = 0x0009,
        None = 0x0000
    }

    public interface ISCMainViewData : ISCFanOutMenu, ISCActionMenu, INotifyPropertyChanged
    {
        Zoom Zoom { get; }
        ViewType ViewType { get; }
        void OnZoom();

        SynchronizedCollection<ISCDrawRecord> ShownRecords { get; set; }
        IEnumerable<T> GetShownRecordsOfType<T>();
        T GetShownRecordOfType<T>();
        IEnumerable<ISCDrawRecord> GetShownRecords();

    }
}
