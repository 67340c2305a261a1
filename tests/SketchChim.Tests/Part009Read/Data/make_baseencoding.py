# Makes baseencoding.pdf: text in a simple font whose Encoding dictionary names a base encoding
# the text reader has no table for (MacExpertEncoding); its Differences give the codes 65 to 68
# the glyphs K, e, h and r.
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = b"BT /F1 12 Tf 20 150 Td (ABCD) Tj ET"
objs[4] = stream(b"<<", content)
objs[5] = (b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica"
           b" /Encoding << /Type /Encoding /BaseEncoding /MacExpertEncoding /Differences [65 /K /e /h /r] >> >>")
write("baseencoding.pdf", objs)
