using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    internal partial class ActionEditor
    {
        private static readonly int[] logCollection;
        private static readonly int[] uriCount;
        private static readonly int[] wrapperHeader;
        private static readonly byte[] parentTimer;
        private static readonly byte[] variableCache;
        private static readonly byte[] optionsHandle;
        internal PdfBlockStream ReduceTemplate()
        {
            PdfBlockStream result = new PdfBlockStream();
            byte[] workrow = new byte[sessionHeader];
            int idx = -1;
            for(int i = 0; i < variableMap; i++)
            {
                int ft = this.idInitialized != 0 ? i / this.idInitialized : 0;
                if (ft != idx)
                {
                    this.uriHandle = this.propStoreSet[ft];
                    this.parentFilter = 0;
                    this.logLength = this.uriHandle.Length;
                    bool isInit = this.ViewNetwork();
                    this.ChangeImage(0);
                    idx = ft;
                }
                CheckImage(workrow, 0, sessionHeader, 0);
                result.Write(workrow, 0, sessionHeader);
            }
            return result;
        }
        internal bool CopyBookmark()
        {
            bool result = ViewNetwork();
            return result;
        }
        internal bool ChangeImage(short choke)
        {
            this.messageHandle = 0;
            this.previousId = 0;
            this.firstLog = 0;
            this.nameCollection = (this.windowDisposed != 1 ? optionsHandle : variableCache);
            if (this.outputEnabled >= 0)
            {
                this.variableDisposed[this.outputEnabled] = this.firstWindow;
                this.variableDisposed[this.outputEnabled + 1] = 0;
            }
            this.lastCaption = 0;
            return true;
        }
        internal bool CheckImage(byte[] buffer, int offset, int pixels, short choke)
        {
            switch (this.uriInstance)
            {
                case TiffCompression.CcittRle:
                    return this.HideEditor(buffer, offset, pixels);
                case TiffCompression.CcittGroup3Fax:
                    return this.RebuildForm(buffer, offset, pixels);
                case TiffCompression.CcittGroup4Fax:
                    return this.ConnectNetwork(buffer, offset, pixels);
                default:
                    return false;
            }
        }
        internal bool AllocateClient(byte[] buffer, int offset, int pixels, short choke)
        {
            return CheckImage(buffer, offset, pixels, choke);
        }
        internal bool ViewQueue(byte[] buffer, int offset, int pixels, short choke)
        {
            return CheckImage(buffer, offset, pixels, choke);
        }
        private void FindTextFile(ref int x)
        {
            if (activeManager != versionEnabled)
            {
                while (x <= reasonHandle && x < this.firstWindow && this.firstLock >= 0 && this.firstLock + 1 < this.variableDisposed.Length)
                {
                    x += (variableDisposed[firstLock] + variableDisposed[firstLock + 1]);
                    this.firstLock += 2;
                }
            }
        }
        private int GetRunLimit()
        {
            int size = this.outputEnabled >= 0 ? this.variableDisposed.Length / 2 : this.variableDisposed.Length;
            return this.versionEnabled + size;
        }
        private int GetReferenceRun(int index)
        {
            return index >= 0 && index < this.variableDisposed.Length ? this.variableDisposed[index] : 0;
        }
        private static void CheckDirectory(ref int a, ref int b)
        {
            int t = a;
            a = b;
            b = t;
        }
        private static bool FormatOutline(int count)
        {
            bool result = count % 4 == 0;
            return result;
        }
        private static bool AttachTemplate(int count)
        {
            bool result = count % 2 == 0;
            return result;
        }
        private static void EditMenu(int count, byte[] buffer, ref int pixelPos, byte color)
        {
            if(count <= 7)
            {
                if(count > 0)
                {
                    for (int i = count; i > 0; i--)
                        buffer[pixelPos + i - 1] = color;
                    pixelPos += count;
                }
            }
        }
        private static void CleanPath(byte[] buffer, int offset, int[] pixels, int pos, int posEnd, int pixelsCount)
        {
            if((posEnd - pos) % 2 != 0)
            {
                pixels[posEnd] = 0;
                posEnd++;
            }
            int pixelsCur = 0;
            for (; pos < posEnd; pos += 2)
            {
                int runValue = pixels[pos];
                if ((uint)(pixelsCur + runValue) > (uint)pixelsCount || (uint)runValue > (uint)pixelsCount)
                {
                    pixels[pos] = pixelsCount - pixelsCur;
                    runValue = pixels[pos];
                }
                if (runValue != 0)
                {
                    int subPixelPos = offset + (pixelsCur >> 3);
                    int first = pixelsCur & 7;
                    if (runValue > 8 - first)
                    {
                        // current run starts not on byte boundary
                        if (first != 0)
                        {
                            buffer[subPixelPos] &= (byte)(0xff << (8 - first));
                            subPixelPos++;
                            runValue -= 8 - first;
                        }

                        int byteValue = runValue >> 3;
                        if (byteValue != 0)
                        {
                            if (byteValue / 4 > 1)
                            {
                                while (byteValue != 0 && !FormatOutline(subPixelPos))
                                {
                                    buffer[subPixelPos] = 0;
                                    subPixelPos++;
                                    byteValue--;
                                }

                                int sum = byteValue - byteValue % 4;

                                byteValue -= sum;
                                for (int e = sum + subPixelPos; subPixelPos < e; subPixelPos++)
                                    buffer[subPixelPos] = 0;
                            }
                            EditMenu(byteValue, buffer, ref subPixelPos, 0);
                            runValue &= 7;
                        }

                        if (runValue != 0)
                            buffer[subPixelPos] &= (byte)(0xff >> runValue);
                    }
                    else // runValue <= 8 - firstBit
                    {
                        buffer[subPixelPos] &= (byte)~(parentTimer[runValue] >> first);
                    }
                    pixelsCur += pixels[pos];
                }

                runValue = pixels[pos + 1];
                if ((uint)(pixelsCur + runValue) > (uint)pixelsCount || (uint)runValue > (uint)pixelsCount)
                {
                    pixels[pos + 1] = pixelsCount - pixelsCur;
                    runValue = pixels[pos + 1];
                }
                if (runValue != 0)
                {
                    int subPixelPos = offset + (pixelsCur >> 3);
                    int first = pixelsCur & 7;
                    if (runValue > 8 - first)
                    {
                        // current run starts not on byte boundary
                        if (first != 0)
                        {
                            buffer[subPixelPos] |= (byte)(255 >> first);
                            subPixelPos++;
                            runValue -= 8 - first;
                        }

                        int byteValue = runValue >> 3;
                        if (byteValue != 0)
                        {
                            if (byteValue / 4 > 1)
                            {
                                while (byteValue != 0 && !FormatOutline(subPixelPos))
                                {
                                    buffer[subPixelPos] = 255;
                                    subPixelPos++;
                                    byteValue--;
                                }

                                int sum = byteValue - byteValue % 4;

                                byteValue -= sum;
                                for (int e = sum + subPixelPos; subPixelPos < e; subPixelPos++)
                                    buffer[subPixelPos] = 255;
                            }
                            EditMenu(byteValue, buffer, ref subPixelPos, 255);
                            runValue &= 7;
                        }

                        if (runValue != 0)
                            buffer[subPixelPos] |= (byte)(0xff00 >> runValue);
                    }
                    else // runValue <= 8 - firstBit
                    {
                        buffer[subPixelPos] |= (byte)(parentTimer[runValue] >> first);
                    }
                    pixelsCur += pixels[pos + 1];
                }
            }
        }
        private bool InsertDisk()
        {
            return parentFilter >= logLength;
        }
        private int ExtractDatabase(int n)
        {
            return previousId & ((1 << n) - 1);
        }
        private void BatchBuildImage(int n)
        {
            this.messageHandle -= n;
            this.previousId >>= n;
        }
        private bool HideTreeNode(int n)
        {
            if (this.messageHandle < n)
            {
                if (this.InsertDisk())
                {
                    if (this.messageHandle == 0)
                    {
                        return false;
                    }
                    this.messageHandle = n;
                }
                else
                {
                    this.previousId |= this.nameCollection[(int)this.uriHandle[this.parentFilter]] << this.messageHandle;
                    this.parentFilter++;
                    this.messageHandle += 8;
                }
            }
            return true;
        }
        private bool QuoteIcon(int n)
        {
            if (this.messageHandle < n)
            {
                if (this.InsertDisk())
                {
                    if (this.messageHandle == 0)
                    {
                        return false;
                    }
                    this.messageHandle = n;
                }
                else
                {
                    this.previousId |= this.nameCollection[(int)this.uriHandle[this.parentFilter]] << this.messageHandle;
                    this.parentFilter++;
                    this.messageHandle += 8;
                    if (this.messageHandle < n)
                    {
                        if (this.InsertDisk())
                        {
                            this.messageHandle = n;
                        }
                        else
                        {
                            this.previousId |= this.nameCollection[(int)this.uriHandle[this.parentFilter]] << this.messageHandle;
                            this.parentFilter++;
                            this.messageHandle += 8;
                        }
                    }
                }
            }
            return true;
        }
        private bool SearchDockingPane(out ConfigEventArgs vw, int n)
        {
            if (!this.HideTreeNode(n))
            {
                vw = default(ConfigEventArgs);
                return false;
            }
            vw = ConfigEventArgs.DeployAspect(logCollection, this.ExtractDatabase(n));
            this.BatchBuildImage(vw._y);
            return true;
        }
        private bool OpenPath(out ConfigEventArgs vw, int n, bool backwards)
        {
            if (!this.QuoteIcon(n))
            {
                vw = default(ConfigEventArgs);
                return false;
            }
            if (backwards)
            {
                vw = ConfigEventArgs.DeployAspect(wrapperHeader, this.ExtractDatabase(n));
            }
            else
            {
                vw = ConfigEventArgs.DeployAspect(uriCount, this.ExtractDatabase(n));
            }
            this.BatchBuildImage(vw._y);
            return true;
        }
        private bool DeletePackage()
        {
            if (this.firstLog == 0)
            {
                while (true)
                {
                    if (!this.QuoteIcon(11))
                    {
                        return false;
                    }
                    if (this.ExtractDatabase(11) == 0)
                    {
                        break;
                    }
                    this.BatchBuildImage(1);
                }
            }
            while (true)
            {
                if (!this.HideTreeNode(8))
                {
                    return false;
                }
                if (this.ExtractDatabase(8) != 0)
                {
                    break;
                }
                this.BatchBuildImage(8);
            }
            while (this.ExtractDatabase(1) == 0)
            {
                this.BatchBuildImage(1);
            }
            this.BatchBuildImage(1);
            this.firstLog = 0;
            return true;
        }
        private bool ViewNetwork()
        {
            bool forceInit = this.uriInstance == TiffCompression.CcittGroup3Fax || this.uriInstance == TiffCompression.CcittGroup4Fax;
            this.variableDisposed = null;
            int bufferSizeP = (this.firstWindow + 31) / 32 * 32;
            if (forceInit)
            {
                long num = bufferSizeP * 2L;
                if (num > 2147483647L)
                {
                    return false;
                }
                bufferSizeP = (int)num;
            }
            if (bufferSizeP == 0 || bufferSizeP * 2L > 2147483647L)
            {
                return false;
            }
            this.variableDisposed = new int[2 * bufferSizeP];
            this.colorAvailable = 0;
            if (forceInit)
            {
                this.outputEnabled = bufferSizeP;
            }
            else
            {
                this.outputEnabled = -1;
            }
            if (this.uriInstance == TiffCompression.CcittGroup3Fax)
            {
                this.activeOutput = ClientType.Normal;
            }
            if (forceInit)
            {
                this.idToken = new byte[this.sessionHeader + 1];
            }
            else
            {
                this.idToken = null;
            }
            return true;
        }
        private bool HideEditor(byte[] buffer, int offset, int pixels)
        {
            this.versionEnabled = this.colorAvailable;
            while (pixels > 0)
            {
                this.reasonHandle = 0;
                this.firstAddress = 0;
                this.activeManager = this.versionEnabled;
                if (!this.DeletePackage())
                {
                    this.ToggleCondition("Fax3Decode1D");
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    return false;
                }
                if (!this.ResolvePciture("Fax3Decode1D"))
                {
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    return false;
                }
                CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                offset += this.sessionHeader;
                pixels -= this.sessionHeader;
                this.lastCaption++;
            }
            return true;
        }
        private bool RebuildForm(byte[] buffer, int offset, int pixels)
        {
            while (pixels > 0)
            {
                this.reasonHandle = 0;
                this.firstAddress = 0;
                this.activeManager = this.colorAvailable;
                this.versionEnabled = this.colorAvailable;
                bool handled = false;
                if (!this.DeletePackage())
                {
                    handled = true;
                }
                if (!handled)
                {
                    if (!this.HideTreeNode(1))
                    {
                        handled = true;
                    }
                }
                if (!handled)
                {
                    int bit = this.ExtractDatabase(1);
                    this.BatchBuildImage(1);
                    this.firstLock = this.outputEnabled;
                    int count = this.variableDisposed[this.firstLock];
                    this.firstLock++;
                    bool flag2 = false;
                    if (bit != 0)
                    {
                        flag2 = this.ResolvePciture("Fax3Decode2D");
                    }
                    else
                    {
                        flag2 = this.DetachVector("Fax3Decode2D", count);
                    }
                    if (!flag2)
                    {
                        CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                        return false;
                    }
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    this.ToggleDrive(0);
                    CheckDirectory(ref this.colorAvailable, ref this.outputEnabled);
                    offset += this.sessionHeader;
                    pixels -= this.sessionHeader;
                    this.lastCaption++;
                }
                else
                {
                    this.ToggleCondition("Fax3Decode2D");
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    return false;
                }
            }
            return true;
        }
        private void ToggleDrive(int delta)
        {
            if (this.activeManager >= 0 && this.activeManager < this.GetRunLimit())
            {
                this.variableDisposed[this.activeManager] = this.firstAddress + delta;
                this.activeManager++;
            }
            this.reasonHandle += delta;
            this.firstAddress = 0;
        }
        private void ToggleCondition(string current)
        {
            if (this.firstAddress != 0)
            {
                this.ToggleDrive(0);
            }
            if (this.reasonHandle != this.firstWindow)
            {
                while (this.reasonHandle > this.firstWindow && this.activeManager > this.versionEnabled)
                {
                    this.activeManager--;
                    this.reasonHandle -= this.variableDisposed[this.activeManager];
                }
                if (this.reasonHandle < this.firstWindow)
                {
                    if (this.reasonHandle < 0)
                    {
                        this.reasonHandle = 0;
                    }
                    if ((this.activeManager - this.versionEnabled) % 2 != 0)
                    {
                        this.ToggleDrive(0);
                    }
                    this.ToggleDrive(this.firstWindow - this.reasonHandle);
                    return;
                }
                if (this.reasonHandle > this.firstWindow)
                {
                    this.ToggleDrive(this.firstWindow);
                    this.ToggleDrive(0);
                    return;
                }
            }
        }
        private void DisposeBitmap(string current)
        {
            this.ToggleCondition(current);
        }
        private bool ResolvePciture(string current)
        {
            for (; ; )
            {
                ConfigEventArgs vw;
                if (!this.OpenPath(out vw, 12, false))
                {
                    this.ToggleCondition(current);
                    return false;
                }
                bool flag2 = false;
                switch (vw._x)
                {
                    case 12:
                        this.firstLog = 1;
                        this.ToggleCondition(current);
                        return true;
                    case 7:
                        this.ToggleDrive(vw._len);
                        flag2 = true;
                        break;
                    case 9:
                    case 11:
                        this.reasonHandle += vw._len;
                        this.firstAddress += vw._len;
                        break;
                    default:
                        this.ToggleCondition(current);
                        return true;
                }
                if (flag2)
                {
                    if (this.reasonHandle >= this.firstWindow)
                    {
                        this.ToggleCondition(current);
                        return true;
                    }
                    bool flag5;
                    do
                    {
                        if (!this.OpenPath(out vw, 13, true))
                        {
                            this.ToggleCondition(current);
                            return false;
                        }
                        flag5 = false;
                        switch (vw._x)
                        {
                            case 12:
                                this.firstLog = 1;
                                this.ToggleCondition(current);
                                return true;
                            case 8:
                                this.ToggleDrive(vw._len);
                                flag5 = true;
                                break;
                            case 10:
                            case 11:
                                this.reasonHandle += vw._len;
                                this.firstAddress += vw._len;
                                break;
                            default:
                                this.ToggleCondition(current);
                                return true;
                        }
                    }
                    while (!flag5);
                    if (this.reasonHandle >= this.firstWindow)
                    {
                        this.ToggleCondition(current);
                        return true;
                    }
                    if (variableDisposed[activeManager - 1] == 0 && variableDisposed[activeManager - 2] == 0)
                    {
                        activeManager -= 2;
                    }
                }
            }
        }
        private bool DetachVector(string current, int count)
        {
            bool flag = false;
            while (this.reasonHandle < this.firstWindow)
            {
                ConfigEventArgs vw;
                if (!this.SearchDockingPane(out vw, 7))
                {
                    this.DisposeBitmap(current);
                    return false;
                }
                switch (vw._x)
                {
                    case 1:
                        this.FindTextFile(ref count);
                        count += this.GetReferenceRun(firstLock);
                        this.firstLock++;
                        this.firstAddress += count - this.reasonHandle;
                        this.reasonHandle = count;
                        count += this.GetReferenceRun(firstLock);
                        this.firstLock++;
                        break;
                    case 2:
                        if (((this.activeManager - this.versionEnabled) & 1) != 0)
                        {
                            bool condition;
                            do
                            {
                                if (!this.OpenPath(out vw, 13, true))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                condition = false;
                                switch (vw._x)
                                {
                                    case 8:
                                        this.ToggleDrive(vw._len);
                                        condition = true;
                                        break;
                                    case 10:
                                    case 11:
                                        this.reasonHandle += vw._len;
                                        this.firstAddress += vw._len;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!condition && !flag);
                            if (flag)
                            {
                                break;
                            }
                            bool flag3;
                            do
                            {
                                if (!this.OpenPath(out vw, 12, false))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                flag3 = false;
                                switch (vw._x)
                                {
                                    case 7:
                                        this.ToggleDrive(vw._len);
                                        flag3 = true;
                                        break;
                                    case 9:
                                    case 11:
                                        this.reasonHandle += vw._len;
                                        this.firstAddress += vw._len;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            }
                            while (!flag3 && !flag);
                        }
                        else
                        {
                            bool flag2;
                            do
                            {
                                if (!this.OpenPath(out vw, 12, false))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                flag2 = false;
                                switch (vw._x)
                                {
                                    case 7:
                                        this.ToggleDrive(vw._len);
                                        flag2 = true;
                                        break;
                                    case 9:
                                    case 11:
                                        this.reasonHandle += vw._len;
                                        this.firstAddress += vw._len;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!flag2 && !flag);
                            if (flag)
                            {
                                break;
                            }
                            bool condition2;
                            do
                            {
                                if (!this.OpenPath(out vw, 13, true))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                condition2 = false;
                                switch (vw._x)
                                {
                                    case 8:
                                        this.ToggleDrive(vw._len);
                                        condition2 = true;
                                        break;
                                    case 10:
                                    case 11:
                                        this.reasonHandle += vw._len;
                                        this.firstAddress += vw._len;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!condition2 && !flag);
                        }
                        if (!flag)
                        {
                            this.FindTextFile(ref count);
                        }
                        break;
                    case 3:
                        this.FindTextFile(ref count);
                        this.ToggleDrive(count - this.reasonHandle);
                        count += this.GetReferenceRun(firstLock);
                        this.firstLock++;
                        break;
                    case 4:
                        this.FindTextFile(ref count);
                        this.ToggleDrive(count - this.reasonHandle + vw._len);
                        count += this.GetReferenceRun(firstLock);
                        this.firstLock++;
                        break;
                    case 5:
                        this.FindTextFile(ref count);
                        this.ToggleDrive(count - this.reasonHandle - vw._len);
                        this.firstLock--;
                        count -= this.GetReferenceRun(firstLock);
                        break;
                    case 6:
                        if (this.activeManager >= 0 && this.activeManager < this.GetRunLimit())
                        {
                            this.variableDisposed[this.activeManager] = this.firstWindow - this.reasonHandle;
                            this.activeManager++;
                        }
                        flag = true;
                        break;
                    case 12:
                        if (this.activeManager >= 0 && this.activeManager < this.GetRunLimit())
                        {
                            this.variableDisposed[this.activeManager] = this.firstWindow - this.reasonHandle;
                            this.activeManager++;
                        }
                        if (!this.HideTreeNode(4))
                        {
                            this.DisposeBitmap(current);
                            return false;
                        }
                        this.ExtractDatabase(4);
                        this.BatchBuildImage(4);
                        this.firstLog = 1;
                        flag = true;
                        break;
                    default:
                        flag = true;
                        break;
                }
            }
            if (!flag && this.firstAddress != 0)
            {
                if (this.firstAddress + this.reasonHandle < this.firstWindow)
                {
                    if (!this.HideTreeNode(1))
                    {
                        this.DisposeBitmap(current);
                        return false;
                    }
                    if (this.ExtractDatabase(1) == 0)
                    {
                        flag = true;
                    }
                    if (!flag)
                    {
                        this.BatchBuildImage(1);
                    }
                }
                if (!flag)
                {
                    this.ToggleDrive(0);
                }
            }
            this.ToggleCondition(current);
            return true;
        }
        private bool ConnectNetwork(byte[] buffer, int offset, int pixels)
        {
            while (pixels > 0)
            {
                this.reasonHandle = 0;
                this.firstAddress = 0;
                this.versionEnabled = this.colorAvailable;
                this.activeManager = this.colorAvailable;
                this.firstLock = this.outputEnabled;
                int count = this.variableDisposed[this.firstLock];
                this.firstLock++;
                bool flag = this.DetachVector("Fax4Decode", count);
                if (flag && this.firstLog != 0)
                {
                    flag = false;
                }
                if (flag)
                {
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    this.ToggleDrive(0);
                    CheckDirectory(ref this.colorAvailable, ref this.outputEnabled);
                    offset += this.sessionHeader;
                    pixels -= this.sessionHeader;
                    this.lastCaption++;
                }
                else
                {
                    this.QuoteIcon(13);
                    this.BatchBuildImage(13);
                    CleanPath(buffer, offset, this.variableDisposed, this.versionEnabled, this.activeManager, this.firstWindow);
                    return false;
                }
            }
            return true;
        }

        private struct ConfigEventArgs
        {
            internal byte _x;
            internal byte _y;
            internal int _len;
            internal ConfigEventArgs(byte x, byte y, int len)
            {
                _x = x;
                _y = y;
                _len = len;
            }
            internal static ConfigEventArgs DeployAspect(int[] a, int i)
            {
                int num = i * 3;
                return new ConfigEventArgs((byte)a[num], (byte)a[num+1], a[num+2]);
            }
        }

        private enum ClientType
        {
            Interlaced,
            Normal,
            Triad,
            Edge
        }
    }
}
