# Makes the small form PDF the Part009Read tests read (python3 make_form.py).
# form-objstm.pdf: qpdf --object-streams=generate form.pdf form-objstm.pdf
# form-aes.pdf:    qpdf --allow-weak-crypto --encrypt user owner 128 --use-aes=y -- form.pdf form-aes.pdf
# form-broken.pdf: form.pdf with its startxref pointing nowhere (offset 99)
# form-xmp-aes256.pdf: qpdf --encrypt user owner 256 -- form-xmp.pdf form-xmp-aes256.pdf (qpdf compresses the XMP)
import zlib
from pdfwriter import write, stream
objs = {}
objs[1] = b"<< /Type /Catalog /Pages 2 0 R /AcroForm 8 0 R /Names << /JavaScript 12 0 R >> >>"
objs[2] = b"<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 300 200] >>"
objs[3] = b"<< /Type /Page /Parent 2 0 R /Resources << /Font << /F1 5 0 R >> /XObject << /Im1 13 0 R >> >> /Contents 4 0 R /Annots [9 0 R 10 0 R 11 0 R 14 0 R] >>"
content = b"BT /F1 12 Tf 20 150 Td (Hello Chimney) Tj ET q 20 0 0 20 200 20 cm /Im1 Do Q"
objs[4] = stream(b"<<", content)
objs[5] = b"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
objs[6] = b"<< /Title (Sweep form) /Author (SketchChim) /Producer (handmade) >>"
objs[7] = b"<< /Font << /Helv 5 0 R >> >>"
objs[8] = b"<< /Fields [9 0 R 10 0 R 11 0 R] /DR 7 0 R /DA (/Helv 10 Tf 0 g) >>"
objs[9] = b"<< /Type /Annot /Subtype /Widget /FT /Tx /T (Name) /V (Meier) /Rect [20 100 150 120] /P 3 0 R /DA (/Helv 10 Tf 0 g) /F 4 >>"
objs[10] = b"<< /Type /Annot /Subtype /Widget /FT /Btn /T (Paid) /V /Off /AS /Off /Rect [160 100 175 115] /P 3 0 R /F 4 /MK << /CA (4) >> /AP << /N << /Yes 15 0 R /Off 16 0 R >> >> >>"
objs[11] = b"<< /Type /Annot /Subtype /Widget /FT /Ch /T (Fuel) /Opt [(Oil) (Gas) (Wood)] /V (Gas) /Rect [20 40 150 90] /P 3 0 R /DA (/Helv 10 Tf 0 g) /F 4 >>"
objs[12] = b"<< /Names [(Init) << /S /JavaScript /JS (app.alert\\('hi'\\);) >>] >>"
img = bytes([255,0,0, 0,255,0, 0,0,255, 255,255,255])
cimg = zlib.compress(img)
objs[13] = stream(b"<< /Type /XObject /Subtype /Image /Width 2 /Height 2 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode", cimg)
objs[14] = b"<< /Type /Annot /Subtype /Text /Rect [250 150 270 170] /Contents (Check the chimney) /P 3 0 R >>"
objs[15] = b"<< /Type /XObject /Subtype /Form /BBox [0 0 15 15] /Length 15 >>\nstream\n0 0 15 15 re f\nendstream"
objs[16] = b"<< /Type /XObject /Subtype /Form /BBox [0 0 15 15] /Length 0 >>\nstream\n\nendstream"
write("form.pdf", objs, trailer=b" /Info 6 0 R")
# form-xmp.pdf: the catalog also holds an open action and XMP metadata.
objs[1] = objs[1][:-3] + b" /OpenAction << /S /JavaScript /JS (app.alert\\('open'\\);) >> /Metadata 17 0 R >>"
xmp = b'<?xpacket begin="" id="W5M0MpCehiHzreSzNTczkc9d"?><x:xmpmeta xmlns:x="adobe:ns:meta/"><rdf:RDF xmlns:rdf="http://www.w3.org/1999/02/22-rdf-syntax-ns#"/></x:xmpmeta><?xpacket end="w"?>'
objs[17] = stream(b"<< /Type /Metadata /Subtype /XML", xmp)
write("form-xmp.pdf", objs, trailer=b" /Info 6 0 R")
