/*
 * Export rules for optional content groups, ExportWhenVisible being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupExportState
    {
        ExportWhenVisible,
        AlwaysExport,
        NeverExport
    }
}
