using System;
using System.Security;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

partial class Module1
    {
    /// <summary>
    /// Base destructor: deletes the critical section at offset 8.
    /// </summary>
    internal static unsafe void DestroyStream(XSTREAMBASE* a)
        {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)a + 8));
        }
    /// <summary>
    /// A reader does not own the stream at its slot 32.
    /// </summary>
    internal static unsafe void DestroyRecord(RecordOps* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyRecordRef(RecordRefOps* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyLargeRecord(LargeRecordOps* a)
        {
        ReleaseMemoryStream32Buffer(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyWideRecord(WideRecordOps* a)
        {
        ReleaseMemoryStream64Buffer(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    /// <summary>
    /// Base copy-assign: the flag byte. The kind and the critical section stay the target's own.
    /// </summary>
    internal static unsafe void AssignStreamBase(XSTREAMBASE* a, XSTREAMBASE* b)
        {
        *((byte*)a + 4) = *((byte*)b + 4);
        }
    /// <summary>
    /// Makes a native wide copy of a path, freed with DeleteArray.
    /// </summary>
    internal static unsafe char* CopyPathW(string name)
        {
        var path = (char*)@new((uint)(name.Length + 1) * 2u);
        for (int i = 0; i < name.Length; i++)
            {
            path[i] = name[i];
            }
        path[name.Length] = '\0';
        return path;
        }
    /// <summary>
    /// Closes the C runtime stream; releasePath (the destructor's form) also frees the path at
    /// offset 36.
    /// </summary>
    internal static unsafe void CloseFileStreamW(FileStreamW* a, bool releasePath)
        {
        ReleaseFileStreamBaseHandle((FileStreamBase*)a);
        uint path = *(uint*)((byte*)a + 36);
        if (releasePath && path != 0u)
            {
            DeleteArray((void*)path);
            *(int*)((byte*)a + 36) = 0;
            }
        }
    internal static unsafe void CloseFileStreamA(FileStreamA* a, bool releasePath)
        {
        CloseFileStreamW((FileStreamW*)a, releasePath);
        }
    internal static unsafe void DestroyFileStreamBase(FileStreamBase* a)
        {
        ReleaseFileStreamBaseHandle(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyFileStreamA(FileStreamA* a)
        {
        CloseFileStreamA(a, true);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyFileStreamW(FileStreamW* a)
        {
        CloseFileStreamW(a, true);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe bool ReopenFileStreamA(FileStreamA* a, bool Writable)
        {
        return ReopenFileStream((FileStreamBase*)a, Writable, false);
        }
    internal static unsafe bool ReopenFileStreamW(FileStreamW* a, bool Writable)
        {
        return ReopenFileStream((FileStreamBase*)a, Writable, true);
        }
    /// <summary>
    /// Closes the file and opens the path at offset 36 again, read/write ("r+b") or read-only
    /// ("rb"), and sets flag bit 1 to match. A failed open sets Invalid and returns false.
    /// </summary>
    internal static unsafe bool ReopenFileStream(FileStreamBase* a, bool Writable, bool wide)
        {
        ReleaseFileStreamBaseHandle(a);
        *((sbyte*)a + 4) = unchecked((sbyte)(((Writable ? 1 : 0) << 1 ^ *((byte*)a + 4)) & 2 ^ *((byte*)a + 4)));
        string mode = Writable ? "r+b" : "rb";
        sbyte* narrow = stackalloc sbyte[4];
        void* path = (void*)*(int*)((byte*)a + 36);
        fixed (char* wmode = mode)
            {
            for (int i = 0; i <= mode.Length; i++)
                {
                narrow[i] = (sbyte)wmode[i];
                }
            *(int*)((byte*)a + 32) = (int)(wide ? _wfopen((char*)path, wmode) : fopen((sbyte*)path, narrow));
            }
        if (*(int*)((byte*)a + 32) == 0)
            {
            SetError((XSTREAMBASE*)a, XIO.IOError.Invalid);
            return false;
            }
        return true;
        }
    /// <summary>
    /// OpenR reads, OpenRW reads and writes, Create makes or empties the file and SCreate makes it
    /// only when it is missing; both read and write.
    /// </summary>
    internal static unsafe FileStreamW* OpenFileStreamW(string FileName, XIO.XFileMode Mode)
        {
        bool writable = (Mode & (XIO.XFileMode.OpenRW | XIO.XFileMode.Create)) != 0;
        var a = (FileStreamW*)CreateStream((uint)sizeof(FileStreamW), XIO.XStreamType.FILE, (byte)((byte)(Mode & XIO.XFileMode.Big) | (writable ? 2 : 0)));
        char* path = CopyPathW(FileName);
        *(int*)((byte*)a + 36) = (int)path;
        if ((Mode & XIO.XFileMode.Create) != 0)
            {
            fixed (char* mode = (Mode & XIO.XFileMode.OpenRW) != 0 ? "ab" : "wb")
                {
                _iobuf* file = _wfopen(path, mode);
                if (file != null)
                    {
                    fclose(file);
                    }
                }
            }
        ReopenFileStreamW(a, writable);
        return a;
        }
    /// <summary>
    /// Opens part index of a multi-file stream: the first part's name with its trailing decimal
    /// number counted up by index in the same width. Null when there is no such file or name.
    /// </summary>
    internal static unsafe _iobuf* OpenMultiFilePart(MultiFileStreamBase* a, uint index, bool Writable)
        {
        char* path = (char*)*(int*)((byte*)a + 72);
        int len = 0;
        while (path[len] != 0)
            {
            len++;
            }
        int digits = len;
        while (digits > 0 && path[digits - 1] >= '0' && path[digits - 1] <= '9')
            {
            digits--;
            }
        char* name = stackalloc char[len + 1];
        for (int i = 0; i <= len; i++)
            {
            name[i] = path[i];
            }
        ulong number = 0uL;
        for (int i = digits; i < len; i++)
            {
            number = number * 10uL + (ulong)(path[i] - '0');
            }
        number += index;
        for (int i = len; i > digits; i--)
            {
            name[i - 1] = (char)('0' + (int)(number % 10uL));
            number /= 10uL;
            }
        if (number != 0uL || (index != 0u && digits == len))
            {
            return null;
            }
        fixed (char* mode = Writable ? "r+b" : "rb")
            {
            return _wfopen(name, mode);
            }
        }
    /// <summary>
    /// Counts the parts that exist, sums their sizes, takes the first one's as the partition size
    /// and opens it. Without a first part the stream stays closed with LastError Invalid.
    /// </summary>
    internal static unsafe MultiFileStreamW* OpenMultiFileStreamW(string FileName, XIO.XIOFlags Flags)
        {
        var a = (MultiFileStreamW*)CreateStream((uint)sizeof(MultiFileStreamW), XIO.XStreamType.MULT, (byte)Flags);
        var b = (MultiFileStreamBase*)a;
        *(int*)((byte*)a + 72) = (int)CopyPathW(FileName);
        uint count = 0u;
        _iobuf* part;
        while ((part = OpenMultiFilePart(b, count, false)) != null)
            {
            _fseeki64(part, 0L, 2);
            long size = _ftelli64(part);
            fclose(part);
            if (count++ == 0u)
                {
                *(long*)((byte*)a + 40) = size;
                }
            *(long*)((byte*)a + 56) += size;
            }
        *(long*)((byte*)a + 48) = count;
        *(int*)((byte*)a + 32) = (int)OpenMultiFilePart(b, 0u, CanWriteMultiFileStream(b));
        if (*(int*)((byte*)a + 32) == 0)
            {
            SetError((XSTREAMBASE*)a, XIO.IOError.Invalid);
            }
        return a;
        }
    /// <summary>
    /// Reads or writes at the position (offset 64) within the parts' sizes, switching the open
    /// part (its index at offset 36) as the position crosses a partition boundary.
    /// </summary>
    internal static unsafe ulong CopyMultiFileStream(MultiFileStreamBase* a, void* data, ulong len, bool write)
        {
        ulong pos = *(ulong*)((byte*)a + 64);
        ulong size = *(ulong*)((byte*)a + 40);
        ulong done = 0uL;
        len = Math.Min(len, GetMultiFileStreamLength(a) - pos);
        while (done < len)
            {
            uint part = (uint)(pos / size);
            if (part != *(uint*)((byte*)a + 36))
                {
                CloseMultiFilePart(a);
                *(int*)((byte*)a + 32) = (int)OpenMultiFilePart(a, part, CanWriteMultiFileStream(a));
                *(uint*)((byte*)a + 36) = part;
                }
            var file = (_iobuf*)*(int*)((byte*)a + 32);
            if (file == null)
                {
                break;
                }
            ulong n = Math.Min(size - pos % size, len - done);
            _fseeki64(file, (long)(pos % size), 0);
            ulong got = write ? fwrite((byte*)data + done, 1u, (uint)n, file) : fread((byte*)data + done, 1u, (uint)n, file);
            done += got;
            pos += got;
            if (got < n)
                {
                break;
                }
            }
        *(ulong*)((byte*)a + 64) = pos;
        return done;
        }
    internal static unsafe void CloseMultiFilePart(MultiFileStreamBase* a)
        {
        ReleaseFileStreamBaseHandle((FileStreamBase*)a);
        }
    internal static unsafe void DestroyMultiFileStreamBase(MultiFileStreamBase* a)
        {
        CloseMultiFilePart(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyMultiFileStreamA(MultiFileStreamA* a)
        {
        ReleaseMultiFileStreamA(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe void DestroyMultiFileStreamW(MultiFileStreamW* a)
        {
        ReleaseMultiFileStreamW(a);
        DestroyStream((XSTREAMBASE*)a);
        }
    /// <summary>
    /// Reads or writes at the position within the memory buffer; the buffer does not grow.
    /// </summary>
    internal static unsafe ulong CopyMemoryStream64(WideRecordOps* a, void* data, ulong len, bool write)
        {
        ulong pos = GetMemoryStream64Position(a);
        len = Math.Min(len, GetMemoryStream64Length(a) - pos);
        byte* at = GetMemoryStream64BytePointer(a, pos);
        if (write)
            {
            Buffer.MemoryCopy(data, at, len, len);
            }
        else
            {
            Buffer.MemoryCopy(at, data, len, len);
            }
        *(ulong*)((byte*)a + 48) = pos + len;
        return len;
        }
    /// <summary>
    /// Keeps a narrow copy of the name at offset 52 (a character above 255 sets WChar), opens it
    /// and learns its geometry. A device that cannot be opened sets Invalid.
    /// </summary>
    internal static unsafe DeviceStream* OpenDeviceStream(string DeviceName, XIO.XIOFlags Flags)
        {
        var a = (DeviceStream*)CreateStream((uint)sizeof(DeviceStream), XIO.XStreamType.DEV, (byte)Flags);
        var path = (sbyte*)@new((uint)DeviceName.Length + 1u);
        fixed (char* name = DeviceName)
            {
            if (WStrToStr(name, path, (ulong)DeviceName.Length + 1uL) == ulong.MaxValue)
                {
                DeleteArray(path);
                SetError((XSTREAMBASE*)a, XIO.IOError.WChar);
                return a;
                }
            }
        *(int*)((byte*)a + 52) = (int)path;
        if (!OpenDeviceHandleMode(a, (Flags & XIO.XIOFlags.Writable) != 0) || !PrepareDeviceBuffer(a))
            {
            SetError((XSTREAMBASE*)a, XIO.IOError.Invalid);
            }
        return a;
        }
    /// <summary>
    /// Learns the sector size (offset 36) and the length (offset 40) from the device and makes
    /// the sector buffer at offset 48 when there is none.
    /// </summary>
    internal static unsafe bool PrepareDeviceBuffer(DeviceStream* a)
        {
        var handle = (void*)*(int*)((byte*)a + 32);
        byte* geometry = stackalloc byte[24];
        uint got;
        // IOCTL_DISK_GET_DRIVE_GEOMETRY ends with BytesPerSector; IOCTL_DISK_GET_LENGTH_INFO gives
        // the length in bytes.
        if (DeviceIoControl(handle, 0x70000u, null, 0u, geometry, 24u, &got, null) == 0 || DeviceIoControl(handle, 0x7405Cu, null, 0u, (byte*)a + 40, 8u, &got, null) == 0)
            {
            return false;
            }
        *(uint*)((byte*)a + 36) = *(uint*)(geometry + 20);
        if (*(int*)((byte*)a + 48) == 0)
            {
            *(int*)((byte*)a + 48) = (int)@new(*(uint*)(geometry + 20));
            }
        return true;
        }
    internal static unsafe uint GetSectorSize(DeviceStream* a)
        {
        return *(uint*)((byte*)a + 36);
        }
    /// <summary>
    /// Reads or writes at the handle's position within the length, always whole sectors through
    /// the buffer at offset 48: a partial sector is read, changed and written back.
    /// </summary>
    internal static unsafe ulong CopyDeviceBytes(DeviceStream* a, void* data, ulong len, bool write)
        {
        if (*(int*)((byte*)a + 48) == 0 && !PrepareDeviceBuffer(a))
            {
            return 0uL;
            }
        var handle = (void*)*(int*)((byte*)a + 32);
        var buffer = (byte*)*(int*)((byte*)a + 48);
        uint sector = GetSectorSize(a);
        ulong pos = GetPosition64((SeekStream64Ops*)a);
        ulong done = 0uL;
        len = Math.Min(len, GetDeviceLength(a) - pos);
        while (done < len)
            {
            ulong start = pos - pos % sector;
            uint off = (uint)(pos - start);
            uint n = (uint)Math.Min(sector - off, len - done);
            uint got;
            SetFilePointerEx(handle, new _LARGE_INTEGER { QuadPart = (long)start }, null, 0u);
            if ((!write || n < sector) && (ReadFile(handle, buffer, sector, &got, null) == 0 || got != sector))
                {
                break;
                }
            if (write)
                {
                Buffer.MemoryCopy((byte*)data + done, buffer + off, n, n);
                SetFilePointerEx(handle, new _LARGE_INTEGER { QuadPart = (long)start }, null, 0u);
                if (WriteFile(handle, buffer, sector, &got, null) == 0 || got != sector)
                    {
                    break;
                    }
                }
            else
                {
                Buffer.MemoryCopy(buffer + off, (byte*)data + done, n, n);
                }
            done += n;
            pos += n;
            }
        SetFilePointerEx(handle, new _LARGE_INTEGER { QuadPart = (long)pos }, null, 0u);
        return done;
        }
    /// <summary>
    /// Device destructor: closes the handle, frees the sector buffer and the path.
    /// </summary>
    internal static unsafe void DestroyDeviceStream(DeviceStream* a)
        {
        CloseDeviceHandles(a);
        DeleteArray((void*)*(int*)((byte*)a + 52));
        *(int*)((byte*)a + 52) = 0;
        DestroyStream((XSTREAMBASE*)a);
        }
    /// <summary>
    /// Copies the whole device into a new file at outLocation. progress, when given, counts the
    /// bytes copied; control, when given, stops the copy once it is set. Returns the bytes copied.
    /// </summary>
    internal static unsafe ulong CopyDeviceToFile(DeviceStream* a, sbyte* outLocation, ulong* progress, bool* control)
        {
        sbyte* mode = stackalloc sbyte[] { 119, 98, 0 };
        return CopyDeviceToFile(a, fopen(outLocation, mode), progress, control);
        }
    internal static unsafe ulong CopyDeviceToFile(DeviceStream* a, char* outLocation, ulong* progress, bool* control)
        {
        fixed (char* mode = "wb")
            {
            return CopyDeviceToFile(a, _wfopen(outLocation, mode), progress, control);
            }
        }
    internal static unsafe ulong CopyDeviceToFile(DeviceStream* a, _iobuf* file, ulong* progress, bool* control)
        {
        ulong done = 0uL;
        if (file == null)
            {
            return 0uL;
            }
        byte* chunk = stackalloc byte[4096];
        ulong len = GetDeviceLength(a);
        SeekSet64((STREAM64*)a, 0uL);
        while (done < len && (control == null || !*control))
            {
            ulong n = TransferStream((XSTREAMBASE*)a, chunk, Math.Min(len - done, 4096uL), false);
            if (n == 0uL || fwrite(chunk, 1u, (uint)n, file) != n)
                {
                break;
                }
            done += n;
            if (progress != null)
                {
                *progress = done;
                }
            }
        fclose(file);
        return done;
        }
    }
