# Makes hscale.pdf: text at 50% horizontal scaling, shown by two Tj and by a TJ whose last adjustment follows its string.
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = b"BT /F1 10 Tf 50 Tz 20 50 Td (AB) Tj (CD) Tj 0 50 Td [(AB) -1000] TJ (CD) Tj ET"
objs[4] = stream(b"<<", content)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
write("hscale.pdf", objs)
