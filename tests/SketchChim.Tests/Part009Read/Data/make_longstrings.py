# Makes longstrings.pdf: a page whose flate content shows a literal string and a hex string of
# 20000 bytes each (longer than the content reader's 16384-byte token buffer), each followed by a
# short string.
import zlib
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = (b"BT /F1 12 Tf 20 150 Td (" + b"x" * 20000 + b") Tj 0 -20 Td (Nord) Tj"
           b" 0 -20 Td <" + b"79" * 20000 + b"> Tj 0 -20 Td (Sued) Tj ET")
data = zlib.compress(content)
objs[4] = stream(b"<< /Filter /FlateDecode", data)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
write("longstrings.pdf", objs)
