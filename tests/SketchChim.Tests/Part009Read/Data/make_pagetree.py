# Makes pagetree.pdf: a page under an intermediate page tree node, filled in DeviceRGB, with no
# output intent.
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Pages /Parent 2 0 R /Kids [4 0 R] /Count 1 >>"
objs[4] = b"<< /Type /Page /Parent 3 0 R /MediaBox [0 0 300 200] /Resources << >> /Contents 5 0 R >>"
content = b"1 0 0 rg 20 20 100 50 re f"
objs[5] = stream(b"<<", content)
write("pagetree.pdf", objs)
