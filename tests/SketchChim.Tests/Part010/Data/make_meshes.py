# Makes meshes.pdf: two 200 x 200 pages, each painted by sh with a Flate-compressed mesh shading in
# DeviceRGB (8 bits per flag, coordinate and component). Page 1: a type 5 lattice of 2 x 2
# vertices, the square 50..150, red on its left side and blue on its right. Page 2: a type 6 (Coons)
# shading of two patches with straight sides: x 20..100, red on the left and blue on the right,
# then, with edge flag 2, x 100..180, which takes the first patch's right side and its colours
# and turns green at x 180.
import os, sys, zlib
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "Part009Read", "Data"))
from pdfwriter import write, stream
R, B, G = [255, 0, 0], [0, 0, 255], [0, 255, 0]
lattice = bytes([50, 50] + R + [150, 50] + B + [50, 150] + R + [150, 150] + B)
# Points in the spec's order: up the left side, along the top, down the right side, back along
# the bottom. A patch with flag 2 gives only its last eight points and two colours.
first = [(20, 50), (20, 83), (20, 117), (20, 150), (47, 150), (73, 150), (100, 150), (100, 117), (100, 83), (100, 50), (73, 50), (47, 50)]
second = [(127, 50), (153, 50), (180, 50), (180, 83), (180, 117), (180, 150), (153, 150), (127, 150)]
patches = bytes([0] + [c for p in first for c in p] + R + R + B + B + [2] + [c for p in second for c in p] + G + G)
head = b" /ColorSpace /DeviceRGB /BitsPerCoordinate 8 /BitsPerComponent 8 /Decode [0 255 0 255 0 1 0 1 0 1] /Filter /FlateDecode"
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 5 0 R /Resources << /Shading << /Sh 6 0 R >> >> >>"
objs[4] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 5 0 R /Resources << /Shading << /Sh 7 0 R >> >> >>"
objs[5] = stream(b"<<", b"/Sh sh")
objs[6] = stream(b"<< /ShadingType 5 /VerticesPerRow 2" + head, zlib.compress(lattice))
objs[7] = stream(b"<< /ShadingType 6 /BitsPerFlag 8" + head, zlib.compress(patches))
write("meshes.pdf", objs)
