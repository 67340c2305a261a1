# Makes layerpages.pdf: the layer "Chimneys" opens inside a text object under a cm on page 1,
# follows a Flate-compressed inline RGB image on page 2, and opens two q levels deep on page 3.
import zlib
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [7 0 R] /D << /ON [7 0 R] /Order [7 0 R] >> >> >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R 4 0 R 9 0 R] /Count 3 >>"
page = b"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 8 0 R >> /Properties << /OC1 7 0 R >> >> /Contents %d 0 R >>"
objs[3] = page % 5
objs[4] = page % 6
objs[5] = stream(b"<<", b"q 1 0 0 1 50 0 cm BT /F1 12 Tf 20 100 Td /OC /OC1 BDC (Layer text) Tj EMC ET Q")
objs[6] = stream(b"<<", b"q 10 0 0 10 20 20 cm BI /W 10 /H 10 /CS /RGB /BPC 8 /F /Fl ID " + zlib.compress(bytes([255, 0, 0] * 100))
                 + b"\nEI Q /OC /OC1 BDC BT /F1 12 Tf 20 100 Td (Layer text) Tj ET EMC")
objs[7] = b"<< /Type /OCG /Name (Chimneys) >>"
objs[8] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
objs[9] = page % 10
objs[10] = stream(b"<<", b"q 1 0 0 1 50 0 cm q 1 0 0 1 0 10 cm /OC /OC1 BDC BT /F1 12 Tf 20 100 Td (Layer text) Tj ET EMC Q Q")
write("layerpages.pdf", objs, b"1.5")
