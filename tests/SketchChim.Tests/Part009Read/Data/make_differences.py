# Makes differences.pdf: an empty text field whose font, a simple font with a font descriptor,
# has an Encoding dictionary without BaseEncoding; its Differences give the codes 65 to 68 the
# glyphs K, e, h and r.
from pdfwriter import write
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R /AcroForm << /Fields [5 0 R] /DR << /Font << /F1 4 0 R >> >> /DA (/F1 10 Tf 0 g) >> >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Annots [5 0 R] >>"
objs[4] = (b"<< /Type /Font /Subtype /Type1 /BaseFont /Sweep /FirstChar 65 /LastChar 68 /Widths [600 600 600 600]"
           b" /FontDescriptor << /Type /FontDescriptor /FontName /Sweep /Flags 32 /FontBBox [0 -200 1000 800] /ItalicAngle 0 /Ascent 800 /Descent -200 /CapHeight 700 /StemV 80 >>"
           b" /Encoding << /Type /Encoding /Differences [65 /K /e /h /r] >> >>")
objs[5] = b"<< /Type /Annot /Subtype /Widget /FT /Tx /T (Name) /Rect [20 100 150 120] /P 3 0 R /DA (/F1 10 Tf 0 g) /F 4 >>"
write("differences.pdf", objs)
