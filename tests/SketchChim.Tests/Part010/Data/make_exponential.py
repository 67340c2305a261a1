# Makes exponential.pdf: a 200 x 200 page filled by an axial shading in DeviceGray whose function
# is an exponential function without C1 (so C1 is the default [1]): gray rises from 0 to 1 over
# the page's width.
import os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "Part009Read", "Data"))
from pdfwriter import write, stream
content = b"/Sh sh"
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R /Resources << /Shading << /Sh 5 0 R >> >> >>"
objs[4] = stream(b"<<", content)
objs[5] = (b"<< /ShadingType 2 /ColorSpace /DeviceGray /Coords [0 0 200 0]"
           b" /Function << /FunctionType 2 /Domain [0 1] /C0 [0] /N 1 >> /Extend [true true] >>")
write("exponential.pdf", objs)
