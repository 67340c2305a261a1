# Makes alpha.pdf: a 200 x 200 page with, in the top left, a red axial shading painted with sh at
# fill alpha 0.5 over white (0 100 100 100) and, in the bottom half, a Square annotation whose
# appearance BBox [10 10 60 30] is filled blue and mapped onto Rect [100 20 200 60], scaled by 2.
import os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "Part009Read", "Data"))
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = (b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R /Annots [7 0 R]"
           b" /Resources << /Shading << /Sh 5 0 R >> /ExtGState << /Half << /ca 0.5 >> >> >> >>")
objs[4] = stream(b"<<", b"q 0 100 100 100 re W n /Half gs /Sh sh Q")
objs[5] = b"<< /ShadingType 2 /ColorSpace /DeviceRGB /Coords [0 0 100 0] /Function 6 0 R /Extend [true true] >>"
objs[6] = b"<< /FunctionType 2 /Domain [0 1] /C0 [1 0 0] /C1 [1 0 0] /N 1 >>"
objs[7] = b"<< /Type /Annot /Subtype /Square /Rect [100 20 200 60] /F 4 /AP << /N 8 0 R >> >>"
objs[8] = stream(b"<< /Type /XObject /Subtype /Form /BBox [10 10 60 30]", b"0 0 1 rg 10 10 50 20 re f")
write("alpha.pdf", objs)
