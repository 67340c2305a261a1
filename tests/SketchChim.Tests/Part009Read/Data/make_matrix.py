# Makes matrix.pdf: text drawn under two concatenated matrices (translate, then scale by 2).
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = b"1 0 0 1 100 0 cm 2 0 0 2 0 0 cm BT /F1 10 Tf 10 20 Td (Scaled) Tj ET"
objs[4] = stream(b"<<", content)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
write("matrix.pdf", objs)
