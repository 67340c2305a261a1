# Makes layers.pdf: a page with a text in the optional content group "Chimneys" and one outside it.
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [6 0 R] /D << /ON [6 0 R] /Order [6 0 R] >> >> >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> /Properties << /OC1 6 0 R >> >> /Contents 4 0 R >>"
content = b"/OC /OC1 BDC BT /F1 12 Tf 20 100 Td (Layer text) Tj ET EMC BT /F1 12 Tf 20 150 Td (Base text) Tj ET"
objs[4] = stream(b"<<", content)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
objs[6] = b"<< /Type /OCG /Name (Chimneys) >>"
write("layers.pdf", objs, b"1.5")
