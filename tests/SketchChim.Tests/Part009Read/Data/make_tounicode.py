# Makes tounicode.pdf: text in a composite (Identity-H) font whose codes map to Unicode through a
# ToUnicode CMap with a bfchar and a bfrange entry.
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>"
content = b"BT /F1 12 Tf 20 150 Td <0001000200030003> Tj ET"
objs[4] = stream(b"<<", content)
objs[5] = (b"<< /Type /Font /Subtype /Type0 /BaseFont /Sweep /Encoding /Identity-H /ToUnicode 7 0 R"
           b" /DescendantFonts [6 0 R] >>")
objs[6] = (b"<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Sweep /CIDSystemInfo << /Registry (Adobe) /Ordering (Identity) /Supplement 0 >>"
           b" /FontDescriptor << /Type /FontDescriptor /FontName /Sweep /Flags 32 /FontBBox [0 -200 1000 800] /ItalicAngle 0 /Ascent 800 /Descent -200 /CapHeight 700 /StemV 80 >>"
           b" /DW 600 >>")
cmap = (b"/CIDInit /ProcSet findresource begin 12 dict begin begincmap /CMapName /Sweep def\n"
        b"1 begincodespacerange <0000> <FFFF> endcodespacerange\n"
        b"1 beginbfchar <0001> <0052> endbfchar\n"
        b"1 beginbfrange <0002> <0003> <0075> endbfrange\n"
        b"endcmap CMapName currentdict /CMap defineresource pop end end\n")
objs[7] = stream(b"<<", cmap)
write("tounicode.pdf", objs)
