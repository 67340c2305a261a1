# Makes redact.pdf: a second line shown with ' (as ghostscript writes it) and a line under a
# flipped, scaled text matrix with a 1 point font (as pdftocairo writes it).
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = (b"BT /F1 10 Tf 12 TL 1 0 0 1 20 150 Tm (Kehrbezirk Nord) Tj (Bahnhofstrasse 12) ' ET\n"
           b"q 1 0 0 -1 0 200 cm BT 10 0 0 -10 20 120 Tm /F1 1 Tf (Bahnhofstrasse 12) Tj ET Q")
objs[4] = b"<< /Length %d >>\nstream\n" % len(content) + content + b"\nendstream"
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
out = bytearray(b"%PDF-1.4\n%\xe2\xe3\xcf\xd3\n")
offs = {}
for n in sorted(objs):
    offs[n] = len(out)
    out += b"%d 0 obj\n" % n + objs[n] + b"\nendobj\n"
x = len(out)
out += b"xref\n0 %d\n0000000000 65535 f \n" % (len(objs) + 1)
for n in sorted(objs):
    out += b"%010d 00000 n \n" % offs[n]
out += b"trailer\n<< /Size %d /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n" % (len(objs) + 1, x)
open("redact.pdf", "wb").write(out)
