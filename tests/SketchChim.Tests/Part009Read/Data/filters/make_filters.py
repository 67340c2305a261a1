# Makes the encoded samples of raw.bin for the decoding filter tests (python3 make_filters.py).
import zlib, base64
data = bytes((i*7+3) % 251 for i in range(600)) + b"Hello Chimney " * 20
open('raw.bin','wb').write(data)
open('hex.bin','wb').write(data.hex().upper().encode()+b'>')
a=base64.a85encode(data, adobe=True)  # <~ ... ~>
open('a85.bin','wb').write(a[2:])
# run length
out=bytearray(); i=0
while i < len(data):
    j=i
    while j+1<len(data) and data[j+1]==data[i] and j-i<127: j+=1
    if j>i:
        out.append(257-(j-i+1)); out.append(data[i]); i=j+1
    else:
        k=i
        while k<len(data) and k-i<128 and not (k+1<len(data) and data[k+1]==data[k]): k+=1
        if k==i: k=i+1
        out.append(k-i-1); out+=data[i:k]; i=k
out.append(128)
open('rl.bin','wb').write(out)
# LZW (PDF, EarlyChange 1)
def lzw(d):
    table={bytes([i]):i for i in range(256)}
    nxt=258; bits=9; res=[]; 
    def emit(c):
        res.append((c,bits))
    emit(256)
    w=b''
    for c in d:
        wc=w+bytes([c])
        if wc in table: w=wc
        else:
            emit(table[w]); table[wc]=nxt; nxt+=1
            if nxt+1 > (1<<bits) and bits<12: bits+=1
            if nxt>=4094:
                emit(256); table={bytes([i]):i for i in range(256)}; nxt=258; bits=9
            w=bytes([c])
    if w: emit(table[w])
    emit(257)
    acc=0; n=0; o=bytearray()
    for c,b in res:
        acc=(acc<<b)|c; n+=b
        while n>=8: n-=8; o.append((acc>>n)&0xff)
    if n: o.append((acc<<(8-n))&0xff)
    return bytes(o)
open('lzw.bin','wb').write(lzw(data))
# flate + PNG predictor (Up) columns 10, colors 1, bpc 8
cols=10
rows=[data[i:i+cols] for i in range(0,len(data)//cols*cols,cols)]
pred=bytearray(); prev=bytes(cols)
for r in rows:
    pred.append(2); pred+=bytes((r[i]-prev[i])&0xff for i in range(cols)); prev=r
open('flatepred.bin','wb').write(zlib.compress(bytes(pred)))
open('flatepred_expected.bin','wb').write(b''.join(rows))
