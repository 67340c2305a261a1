# Makes predictor.pdf: a 4 x 3 RGB image, flate data whose rows carry PNG predictor tags.
import zlib
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Resources << /XObject << /Im1 5 0 R >> >> /Contents 4 0 R >>"
content = b"q 40 0 0 30 10 10 cm /Im1 Do Q"
objs[4] = stream(b"<<", content)
rows = b"".join(b"\x00" + bytes((x * 60 + y * 20) % 256 for x in range(4) for c in range(3)) for y in range(3))
data = zlib.compress(rows)
objs[5] = stream(b"<< /Type /XObject /Subtype /Image /Width 4 /Height 3 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode /DecodeParms << /Predictor 15 /Colors 3 /Columns 4 >>", data)
write("predictor.pdf", objs)
