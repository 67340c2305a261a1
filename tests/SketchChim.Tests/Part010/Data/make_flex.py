# Makes flex.pdf: a 200 x 200 page showing three glyphs of an embedded CFF font (FontFile3,
# Type1C) at 100 points, on baselines 10, 80 and 150. Each glyph starts at (100, 100), draws a
# hump to (700, 100) with one flex operator, then goes down to (700, 0), left to (100, 0) and
# closes: "!" uses hflex (middle dy 500), '"' hflex1 (dy1 100, dy2 400, dy5 -200) and "#" flex1
# (dy 100 400 0 0 -400 and d6 100 along x, as the deltas run farther along x).
import os, struct, sys, zlib
sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "..", "Part009Read", "Data"))
from pdfwriter import write, stream

def num(v):
    if -107 <= v <= 107:
        return bytes([v + 139])
    if 108 <= v <= 1131:
        return bytes([(v - 108) // 256 + 247, (v - 108) % 256])
    return bytes([(-v - 108) // 256 + 251, (-v - 108) % 256])

def cs(*items):
    # Numbers are operands; a tuple is an operator (one or two bytes).
    return b"".join(num(i) if isinstance(i, int) else bytes(i) for i in items)

def index(items):
    if not items:
        return b"\0\0"
    offs, o = [], 1
    for it in items:
        offs.append(o)
        o += len(it)
    offs.append(o)
    return struct.pack(">HB", len(items), 4) + b"".join(struct.pack(">I", x) for x in offs) + b"".join(items)

def dint(v):
    return b"\x1d" + struct.pack(">i", v)

END = (14,)
TAIL = (-100, (7,), -600, (6,), END)
glyphs = [cs(END), cs(END),
          cs(100, 100, (21,), 100, 100, 500, 100, 100, 100, 100, (12, 34), *TAIL),
          cs(100, 100, (21,), 100, 100, 100, 400, 100, 100, 100, -200, 100, (12, 36), *TAIL),
          cs(100, 100, (21,), 100, 100, 100, 400, 100, 0, 100, 0, 100, -400, 100, (12, 37), *TAIL)]
private = dint(0) + b"\x15"  # nominalWidthX 0
header, name = b"\x01\x00\x04\x04", index([b"T"])
strings, gsubrs, charstrings = index([]), index([]), index(glyphs)
# The top DICT has a fixed size (5-byte offsets), so its own length is known before the offsets.
top_len = len(index([dint(0) + b"\x11" + dint(0) + dint(0) + b"\x12"]))
cs_off = len(header) + len(name) + top_len + len(strings) + len(gsubrs)
priv_off = cs_off + len(charstrings)
top = index([dint(cs_off) + b"\x11" + dint(len(private)) + dint(priv_off) + b"\x12"])
cff = header + name + top + strings + gsubrs + charstrings + private

objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R /Resources << /Font << /F 5 0 R >> >> >>"
objs[4] = stream(b"<<", b"BT /F 100 Tf 0 10 Td (!) Tj ET BT /F 100 Tf 0 80 Td (\") Tj ET BT /F 100 Tf 0 150 Td (#) Tj ET")
objs[5] = (b"<< /Type /Font /Subtype /Type1 /BaseFont /T /FirstChar 33 /LastChar 35 /Widths [800 800 800]"
           b" /Encoding /WinAnsiEncoding /FontDescriptor 6 0 R >>")
objs[6] = (b"<< /Type /FontDescriptor /FontName /T /Flags 32 /FontBBox [0 0 800 700] /ItalicAngle 0 /Ascent 700"
           b" /Descent 0 /CapHeight 700 /StemV 80 /FontFile3 7 0 R >>")
objs[7] = stream(b"<< /Subtype /Type1C /Filter /FlateDecode", zlib.compress(cff))
write("flex.pdf", objs)
