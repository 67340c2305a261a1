using System.Runtime.CompilerServices;

// The renderer (010) reads the document's objects, streams and fonts through internal members.
[assembly: InternalsVisibleTo("Mivoza.Pdf.Render")]
