# Makes ccitt-g4.bin (a 77 x 23 group 4 strip, via ppm2tiff from libtiff-tools) and ccitt-expected.bin (its rows, 0 = black).
import random, struct, subprocess
W,H=77,23
random.seed(5)
rows=[]
for y in range(H):
    row=[]
    for x in range(W):
        v = 1 if ((x//7 + y//3) % 2 == 0 and x > y) else 0
        if random.random()<0.05: v ^= 1
        row.append(v)
    rows.append(row)
# PBM: 1 = black
with open('img.pbm','wb') as f:
    f.write(b'P4\n%d %d\n'%(W,H))
    for r in rows:
        b=bytearray((W+7)//8)
        for x,v in enumerate(r):
            if v: b[x>>3] |= 0x80>>(x&7)
        f.write(b)
# expected PDF output with BlackIs1 false: black=0
with open('expected.bin','wb') as f:
    for r in rows:
        b=bytearray(b'\xff'*((W+7)//8))
        for x,v in enumerate(r):
            if v: b[x>>3] &= ~(0x80>>(x&7)) & 0xff
        f.write(b)
def strip(tif):
    d=open(tif,'rb').read()
    le = d[:2]==b'II'
    E='<' if le else '>'
    off=struct.unpack(E+'I',d[4:8])[0]
    n=struct.unpack(E+'H',d[off:off+2])[0]
    tags={}
    for i in range(n):
        t,typ,cnt,val=struct.unpack(E+'HHII',d[off+2+12*i:off+14+12*i])
        if typ==3 and cnt==1: val = struct.unpack(E+'H', d[off+2+12*i+8:off+2+12*i+10])[0]
        tags[t]=(typ,cnt,val)
    so=tags[273]; sb=tags[279]
    assert so[1]==1, 'multiple strips'
    return d[so[2]:so[2]+sb[2]]
for name,opt in [('g4','g4'),('g3','g3:1d'),('g32d','g3:2d')]:
    subprocess.check_call(['ppm2tiff','-r',str(H),'-c',opt,'img.pbm',name+'.tif'])
    open(name+'.bin','wb').write(strip(name+'.tif'))
    print(name, subprocess.check_output(['tiffinfo',name+'.tif']).decode().count('Photometric'), len(open(name+'.bin','rb').read()))
