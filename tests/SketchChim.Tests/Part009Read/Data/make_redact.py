# Makes redact.pdf: a second line shown with ' (as ghostscript writes it) and a line under a
# flipped, scaled text matrix with a 1 point font (as pdftocairo writes it).
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = (b"BT /F1 10 Tf 12 TL 1 0 0 1 20 150 Tm (Kehrbezirk Nord) Tj (Bahnhofstrasse 12) ' ET\n"
           b"q 1 0 0 -1 0 200 cm BT 10 0 0 -10 20 120 Tm /F1 1 Tf (Bahnhofstrasse 12) Tj ET Q")
objs[4] = stream(b"<<", content)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
write("redact.pdf", objs)
