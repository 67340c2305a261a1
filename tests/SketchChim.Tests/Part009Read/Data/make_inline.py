# Makes inline.pdf: a Flate-compressed inline RGB image of a red and a green pixel, written with
# the long keys.
import zlib
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << >> /Contents 4 0 R >>"
data = zlib.compress(bytes([255, 0, 0, 0, 255, 0]))
content = (b"q 100 0 0 50 20 20 cm BI /Width 2 /Height 1 /ColorSpace /DeviceRGB /BitsPerComponent 8 "
           b"/Filter /FlateDecode ID " + data + b"\nEI Q")
objs[4] = stream(b"<<", content)
write("inline.pdf", objs)
