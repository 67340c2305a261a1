# Makes paints.pdf: a 200 x 200 page with, from the top left, an axial shading painted with sh
# whose function is a PostScript calculator function (red = t, green = 1 - t), the same shading
# through a shading pattern moved 100 right by its matrix, a coloured tiling pattern (a 10 x 10
# square in each 20 x 20 tile, blue from an indexed space) and a 2 x 1 indexed image (magenta, cyan).
import os, sys
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "Part009Read", "Data"))
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = (b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R /Resources << /Shading << /Sh 5 0 R >>"
           b" /Pattern << /Sp 7 0 R /Tp 8 0 R >> /XObject << /Im 9 0 R >> >> >>")
objs[4] = stream(b"<<", b"q 0 100 100 100 re W n /Sh sh Q /Pattern cs /Sp scn 100 100 100 100 re f"
                 b" /Tp scn 0 0 100 100 re f q 100 0 0 100 100 0 cm /Im Do Q")
objs[5] = b"<< /ShadingType 2 /ColorSpace /DeviceRGB /Coords [0 0 100 0] /Function 6 0 R /Extend [true true] >>"
objs[6] = stream(b"<< /FunctionType 4 /Domain [0 1] /Range [0 1 0 1 0 1]", b"{ dup 1 exch sub 0 }")
objs[7] = b"<< /Type /Pattern /PatternType 2 /Matrix [1 0 0 1 100 0] /Shading 5 0 R >>"
objs[8] = stream(b"<< /Type /Pattern /PatternType 1 /PaintType 1 /TilingType 1 /BBox [0 0 20 20] /XStep 20 /YStep 20"
                 b" /Resources << /ColorSpace << /Ix [/Indexed /DeviceRGB 1 <ff00000000ff>] >> >>", b"/Ix cs 1 sc 0 0 10 10 re f")
objs[9] = stream(b"<< /Type /XObject /Subtype /Image /Width 2 /Height 1 /BitsPerComponent 8 /ColorSpace [/Indexed /DeviceRGB 1 <ff00ff00ffff>]",
                 b"\x00\x01")
write("paints.pdf", objs)
