/*
 * Implements the per-type members of the stream family over raw object layouts: device streams,
 * plain seekable streams, readers, memory streams, single-file and multi-file streams, plus path,
 * string and error helpers. The streams share a flag byte at offset 4. Its bit 1 marks a writable
 * stream, or a buffer to free for memory streams, and its high nibble holds an error code. Most
 * types keep their handle, buffer or source at offset 32, where nonzero means open. Pointers are
 * mostly stored as 4-byte integers.
 */
using System.Security;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

partial class Module1
    {
    /// <summary>
    /// Each field is zeroed after it is released. A second call therefore does nothing, and
    /// OpenDeviceHandleMode sees the stream as closed.
    /// </summary>
    internal static unsafe void CloseDeviceHandles(DeviceStream* a)
        {
        uint buffer;
        uint handle = *(uint*)((byte*)a + 32);
        if (handle != 0u)
            {
            CloseHandle((void*)handle);
            *(int*)((byte*)a + 32) = 0;
            }
        buffer = *(uint*)((byte*)a + 48);
        if (buffer != 0u)
            {
            // The buffer at offset 48 is released with DeleteArray, the array form, not delete.
            DeleteArray((void*)buffer);
            *(int*)((byte*)a + 48) = 0;
            }
        }
    internal static unsafe bool OpenDeviceHandleMode(DeviceStream* a, bool Writable)
        {
        // The critical section lives 8 bytes into the object. Every return path below leaves it
        // before returning.
        var section = (_RTL_CRITICAL_SECTION*)((byte*)a + 8);
        EnterCriticalSection(section);
        // An already open handle is reused as it is; in that case neither the requested Writable
        // mode nor flag bit 1 changes.
        if (*(int*)((byte*)a + 32) != 0)
            {
            LeaveCriticalSection(section);
            return true;
            }
        // The narrow path pointer at offset 52 is the one GetDevicePath returns. With no path,
        // there is nothing to open.
        uint path = *(uint*)((byte*)a + 52);
        if (path == 0u)
            {
            LeaveCriticalSection(section);
            return false;
            }
        *((sbyte*)a + 4) = unchecked((sbyte)(((Writable ? 1 : 0) << 1 ^ *((byte*)a + 4)) & 2 ^ *((byte*)a + 4)));
        // The flag update just before this line copies Writable into bit 1 of the flag byte f and
        // keeps every other bit: ((W << 1) ^ f) & 2 ^ f. Example: f = 0x05 with Writable true
        // gives (2 ^ 5) & 2 ^ 5 = 0x07, and f = 0x07 with false gives 0x05. Writable also adds one
        // bit to the access mask.
        uint dwDesiredAccess = (!Writable ? 0x80000000u : 0xC0000000u);
        *(int*)((byte*)a + 32) = unchecked((int)CreateFileA((sbyte*)path, dwDesiredAccess, 1u, null, 3u, 2684354624u, null));
        // -1 is the failure result. Storing 0 instead keeps the rule that a nonzero field at
        // offset 32 means an open handle, which the early return above and the final result rely
        // on.
        if (*(int*)((byte*)a + 32) == -1)
            {
            *(int*)((byte*)a + 32) = 0;
            }
        LeaveCriticalSection(section);
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe bool OpenDeviceHandleDefault(DeviceStream* a)
        {
        // Reopens with the mode last recorded in bit 1, so a stream opened writable reopens
        // writable.
        return OpenDeviceHandleMode(a, ((*((byte*)a + 4) & 2) >> 1) != 0);
        }
    internal static unsafe sbyte* GetDevicePath(DeviceStream* a)
        {
        return (sbyte*)*(int*)((byte*)a + 52);
        }
    internal static unsafe bool IsDeviceReadable(DeviceStream* a)
        {
        return true;
        }
    internal static unsafe bool IsDeviceWritable(DeviceStream* a)
        {
        // Bit 1 is the mode that OpenDeviceHandleMode writes.
        return ((*((byte*)a + 4) & 2) >> 1) != 0;
        }
    internal static unsafe bool IsDeviceSeekable(DeviceStream* a)
        {
        return true;
        }
    internal static unsafe uint GetDeviceType(DeviceStream* a)
        {
        return XIO.XStreamType.DEV;
        }
    internal static unsafe ulong WriteDeviceBytes(DeviceStream* a, void* data, ulong len)
        {
        return CopyDeviceBytes(a, data, len, true);
        }
    internal static unsafe ulong GetDeviceLength(DeviceStream* a)
        {
        return *(ulong*)((byte*)a + 40);
        }
    internal static unsafe void SeekPlainStream32(SeekStreamOps* a, long loc, byte seekType)
        {
        }
    internal static unsafe uint GetPlainStream32Position(SeekStreamOps* a)
        {
        return 0u;
        }
    internal static unsafe uint GetPlainStream32Length(SeekStreamOps* a)
        {
        return 0u;
        }
    internal static unsafe void SeekPlainStream64(SeekStream64Ops* a, long loc, byte seekType)
        {
        }
    internal static unsafe ulong GetPlainStream64Position(SeekStream64Ops* a)
        {
        return 0uL;
        }
    internal static unsafe ulong GetPlainStream64Length(SeekStream64Ops* a)
        {
        return 0uL;
        }
    internal static unsafe ulong ReadReader32(RecordOps* a, void* buff, ulong* len)
        {
        // A zero source at offset 32 makes the read report 0 bytes without touching buff.
        // Otherwise the requested count is read from len, and the call passes it by value, so len
        // is not written back.
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return ReadSource(source, buff, *len);
            }
        return 0uL;
        }
    internal static unsafe ulong ReadReader32Alternate(RecordOps* a, void* buff, ulong* len)
        {
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return ReadSource(source, buff, *len);
            }
        return 0uL;
        }
    internal static unsafe RecordOps* AssignReader32(RecordOps* a, RecordOps* b)
        {
        return a;
        }
    /// <summary>
    /// Open means a nonzero value at offset 32, the field AssignFileStream32 copies.
    /// </summary>
    internal static unsafe bool IsFileStream32Open(FileStream32* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe ulong ReadReader64(RecordRefOps* a, void* buff, ulong* len)
        {
        // Uses the same source check as ReadReader32: no source means 0 bytes.
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return ReadSource(source, buff, *len);
            }
        return 0uL;
        }
    internal static unsafe ulong ReadReader64Alternate(RecordRefOps* a, void* buff, ulong* len)
        {
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return ReadSource(source, buff, *len);
            }
        return 0uL;
        }
    internal static unsafe RecordRefOps* AssignReader64(RecordRefOps* a, RecordRefOps* b)
        {
        return a;
        }
    internal static unsafe bool IsFileStream64Open(FileStream64* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    /// <summary>
    /// Writers, sinks and buffered streams also use a nonzero 4-byte field at offset 32 as their
    /// open test.
    /// </summary>
    internal static unsafe bool IsWriter64Open(Writer64* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe bool IsWriter32Open(Writer32* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe uint GetMemoryStream32Size(LargeRecordOps* a)
        {
        // Size is the 32-bit field at offset 40, and position is the 32-bit field at offset 36.
        return *(uint*)((byte*)a + 40);
        }
    internal static unsafe uint GetMemoryStream32Position(LargeRecordOps* a)
        {
        return *(uint*)((byte*)a + 36);
        }
    internal static unsafe void SeekMemoryStream32(LargeRecordOps* a, long Pos, byte SeekType)
        {
        }
    internal static unsafe void ReleaseMemoryStream32Buffer(LargeRecordOps* a)
        {
        // The buffer at offset 32 is freed only when flag bit 1 is set; otherwise it is just
        // dropped. The field is cleared in both cases, so a second call does nothing.
        uint buffer = *(uint*)((byte*)a + 32);
        if (buffer != 0u)
            {
            if ((*((byte*)a + 4) & 2) != 0)
                {
                free((void*)buffer);
                }
            *(int*)((byte*)a + 32) = 0;
            }
        }
    internal static unsafe LargeRecordOps* AssignMemoryStream32Reference(LargeRecordOps* a, LargeRecordOps* b)
        {
        return a;
        }
    internal static unsafe bool IsMemoryStream32Open(LargeRecordOps* a)
        {
        // Open means a buffer is attached at offset 32.
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe bool CanReadMemoryStream32(LargeRecordOps* a)
        {
        return true;
        }
    internal static unsafe bool CanSeekMemoryStream32(LargeRecordOps* a)
        {
        return true;
        }
    internal static unsafe bool CanWriteMemoryStream32(LargeRecordOps* a)
        {
        return true;
        }
    internal static unsafe uint GetMemoryStream32Type(LargeRecordOps* a)
        {
        return XIO.XStreamType.Memory;
        }
    internal static unsafe byte* GetMemoryStream32BytePointer(LargeRecordOps* a, uint idx)
        {
        // Adds idx to the buffer address as a signed 32-bit value. idx must lie inside the buffer,
        // because the address is formed without checking it.
        return (byte*)(*(int*)((byte*)a + 32) + unchecked((int)idx));
        }
    internal static unsafe byte** GetMemoryStream32BufferPointer(LargeRecordOps* a)
        {
        // Returns the address of the buffer field itself, so a caller can replace the buffer in
        // place.
        return (byte**)((byte*)a + 32);
        }
    internal static unsafe uint WriteMemoryStream32(LargeRecordOps* a, void* data, uint len)
        {
        return 0u;
        }
    internal static unsafe bool IsSink32Open(Sink32* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe ulong GetMemoryStream64Position(WideRecordOps* a)
        {
        // Position is the 64-bit field at offset 48, the one SeekMemoryStream64 rewrites.
        return *(ulong*)((byte*)a + 48);
        }
    internal static unsafe ulong GetMemoryStream64Length(WideRecordOps* a)
        {
        // The length at offset 40 is the base SeekMemoryStream64 uses for SeekType 2. With length
        // 100 and Pos -10 the position becomes 90. With SeekType 1, a position of 30 and Pos 5, it
        // becomes 35. SeekType 0 sets the position to Pos itself.
        return *(ulong*)((byte*)a + 40);
        }
    /// <summary>
    /// SeekType is C's SEEK_SET 0, SEEK_CUR 1, SEEK_END 2. Seek has checked that the target lies
    /// within the stream.
    /// </summary>
    internal static unsafe void SeekMemoryStream64(WideRecordOps* a, long Pos, byte SeekType)
        {
        *(long*)((byte*)a + 48) = Pos + (SeekType == 1 ? *(long*)((byte*)a + 48) : SeekType == 2 ? *(long*)((byte*)a + 40) : 0L);
        }
    internal static unsafe void ReleaseMemoryStream64Buffer(WideRecordOps* a)
        {
        // Follows the same bit 1 rule as the 32-bit release, but reads the pointer at full width.
        void* buffer = *(void**)((byte*)a + 32);
        if (buffer != null)
            {
            if ((*((byte*)a + 4) & 2) != 0)
                {
                free(buffer);
                }
            *(void**)((byte*)a + 32) = null;
            }
        }
    internal static unsafe WideRecordOps* AssignMemoryStream64Reference(WideRecordOps* a, WideRecordOps* b)
        {
        return a;
        }
    internal static unsafe bool IsMemoryStream64Open(WideRecordOps* a)
        {
        // Tests all 8 bytes at offset 32, unlike the 4-byte check in the 32-bit stream.
        return *(long*)((byte*)a + 32) != 0;
        }
    internal static unsafe bool CanReadMemoryStream64(WideRecordOps* a)
        {
        return true;
        }
    internal static unsafe bool CanSeekMemoryStream64(WideRecordOps* a)
        {
        return true;
        }
    internal static unsafe bool CanWriteMemoryStream64(WideRecordOps* a)
        {
        return true;
        }
    internal static unsafe uint GetMemoryStream64Type(WideRecordOps* a)
        {
        return XIO.XStreamType.Memory;
        }
    internal static unsafe byte* GetMemoryStream64BytePointer(WideRecordOps* a, ulong idx)
        {
        // idx is added to the buffer at offset 32 as a signed 32-bit offset and must stay inside
        // the buffer.
        return unchecked((int)idx) + *(byte**)((byte*)a + 32);
        }
    internal static unsafe byte** GetMemoryStream64BufferPointer(WideRecordOps* a)
        {
        return (byte**)((byte*)a + 32);
        }
    internal static unsafe ulong WriteMemoryStream64(WideRecordOps* a, void* data, ulong len)
        {
        // Writes pass true to CopyMemoryStream64, as WriteDeviceBytes does for devices.
        return CopyMemoryStream64(a, data, len, true);
        }
    internal static unsafe bool IsSink64Open(Sink64* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe bool IsBuffered64Open(Buffered64* a)
        {
        return *(int*)((byte*)a + 32) != 0;
        }
    internal static unsafe void* DeleteReader32(RecordOps* a, uint b)
        {
        // Follows the destroy-then-maybe-delete pattern: bit 0 of b decides whether the memory is
        // freed.
        DestroyRecord(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteReader64(RecordRefOps* a, uint b)
        {
        DestroyRecordRef(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteMemoryStream32(LargeRecordOps* a, uint b)
        {
        DestroyLargeRecord(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteMemoryStream64(WideRecordOps* a, uint b)
        {
        DestroyWideRecord(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe int DeleteFile(char* lpFileName)
        {
        // Forwards the wide path to DeleteFileW and returns its int result unchanged.
        return DeleteFileW(lpFileName);
        }
    internal static unsafe void* DeleteFileStreamBase(FileStreamBase* a, uint b)
        {
        DestroyFileStreamBase(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteFileStreamA(FileStreamA* a, uint b)
        {
        DestroyFileStreamA(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteFileStreamW(FileStreamW* a, uint b)
        {
        DestroyFileStreamW(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe FileStreamBase* AssignFileStreamBase(FileStreamBase* a, FileStreamBase* b)
        {
        return a;
        }
    internal static unsafe FileStreamA* AssignFileStreamA(FileStreamA* a, FileStreamA* b)
        {
        return a;
        }
    internal static unsafe FileStreamW* AssignFileStreamW(FileStreamW* a, FileStreamW* b)
        {
        return a;
        }
    internal static unsafe void ReleaseFileStreamBaseHandle(FileStreamBase* a)
        {
        // The _iobuf pointer at offset 32 is closed with fclose and the field is cleared, so a
        // repeat call does nothing.
        uint file = *(uint*)((byte*)a + 32);
        if (file != 0u)
            {
            fclose((_iobuf*)file);
            *(int*)((byte*)a + 32) = 0;
            }
        }
    internal static unsafe bool ReopenFileStreamA(FileStreamA* a)
        {
        // Reopens with the mode kept in bit 1 of the flag byte; the W variant reads the same bit.
        return ReopenFileStreamA(a, ((*((byte*)a + 4) & 2) >> 1) != 0);
        }
    internal static unsafe bool ReopenFileStreamW(FileStreamW* a)
        {
        return ReopenFileStreamW(a, ((*((byte*)a + 4) & 2) >> 1) != 0);
        }
    /// <summary>
    /// Returns a pointer into file at the start of the last path component, treating both / and \
    /// as separators. A single trailing separator stays attached to the returned part. Examples:
    /// a/bc gives bc, a\b gives b, a/b/ gives b/, and abc gives abc. Empty input returns file
    /// itself, and null returns null.
    /// </summary>
    internal static unsafe sbyte* GetFileNameA(sbyte* file)
        {
        if (file == null)
            {
            return null;
            }
        uint idx;
        sbyte c;
        sbyte* end = file;
        // Finds the terminating zero to get the length. The loop only advances when the first
        // character is not already the terminator.
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        idx = unchecked((uint)(end - file));
        if (idx == 0u)
            {
            return file;
            }
        idx--;
        c = file[idx];
        // Steps over one trailing / or \ so that a/b/ still names b. At index 0 there is nothing
        // to step back to.
        if ((c == 47 || c == 92) && idx != 0u)
            {
            idx--;
            }
        uint result = idx;
        c = file[idx];
        // Walks back while the character is not a separator, keeping result on the last
        // non-separator seen. It stops at index 0, at /, or at \ through the loop condition. Trace
        // for a/bc: idx 3 is c and result becomes 3; idx 2 is b and result becomes 2; idx 1 is /
        // and the walk stops, so the name starts at 2.
        if (c != 47)
            {
            while (c != 92)
                {
                result = idx;
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                if (c == 47)
                    {
                    break;
                    }
                }
            }
        return file + result;
        }
    /// <summary>
    /// Returns a pointer to the last dot in the final component, or to the terminating zero when
    /// that component has no dot, so non-null input never yields null. The scan stops at / or \, so
    /// dots in directory names are ignored. Examples: dir/f.tar.gz gives .gz, dir.x/f gives an
    /// empty string, and .profile gives .profile.
    /// </summary>
    internal static unsafe sbyte* GetFileExtA(sbyte* file)
        {
        if (file == null)
            {
            return null;
            }
        sbyte c;
        uint idx;
        uint len;
        sbyte* end = file;
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        len = unchecked((uint)(end - file));
        if (len == 0u)
            {
            return file;
            }
        idx = len - 1u;
        c = file[idx];
        // A path that ends in / has no final component, so the result is the empty string at its
        // end.
        if (c != 47)
            {
            do
                {
                if (c == 92)
                    {
                    break;
                    }
                if (c == 46)
                    {
                    return file + idx;
                    }
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                }
            while (c != 47);
            }
        return file + len;
        }
    /// <summary>
    /// Runs the same scan as GetFileNameA but returns the index where the last component starts,
    /// which is the length of the directory part including its separator. Examples: a/bc gives 2
    /// and abc gives 0. Null or empty input gives 0.
    /// </summary>
    internal static unsafe uint GetFilePathLenA(sbyte* file)
        {
        if (file == null)
            {
            return 0u;
            }
        uint idx;
        sbyte c;
        sbyte* end = file;
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        idx = unchecked((uint)(end - file));
        if (idx == 0u)
            {
            return 0u;
            }
        idx--;
        c = file[idx];
        if ((c == 47 || c == 92) && idx != 0u)
            {
            idx--;
            }
        uint result = idx;
        c = file[idx];
        if (c != 47)
            {
            while (c != 92)
                {
                result = idx;
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                if (c == 47)
                    {
                    break;
                    }
                }
            }
        return result;
        }
    /// <summary>
    /// The wide-character form of GetFileNameA, with the same separator rules and results.
    /// </summary>
    internal static unsafe char* GetFileNameW(char* file)
        {
        if (file == null)
            {
            return null;
            }
        uint idx;
        ushort c;
        char* end = file;
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        idx = unchecked((uint)(end - file));
        if (idx == 0u)
            {
            return file;
            }
        idx--;
        c = file[idx];
        if ((c == 47 || c == 92) && idx != 0u)
            {
            idx--;
            }
        uint result = idx;
        c = file[idx];
        if (c != 47)
            {
            while (c != 92)
                {
                result = idx;
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                if (c == 47)
                    {
                    break;
                    }
                }
            }
        return file + result;
        }
    /// <summary>
    /// The wide-character form of GetFileExtA.
    /// </summary>
    internal static unsafe char* GetFileExtW(char* file)
        {
        if (file == null)
            {
            return null;
            }
        ushort c;
        uint idx;
        uint len;
        char* end = file;
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        len = unchecked((uint)(end - file));
        if (len == 0u)
            {
            return file;
            }
        idx = len - 1u;
        c = file[idx];
        if (c != 47)
            {
            do
                {
                if (c == 92)
                    {
                    break;
                    }
                if (c == 46)
                    {
                    return file + idx;
                    }
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                }
            while (c != 47);
            }
        return file + len;
        }
    /// <summary>
    /// The wide-character form of GetFilePathLenA.
    /// </summary>
    internal static unsafe uint GetFilePathLenW(char* file)
        {
        if (file == null)
            {
            return 0u;
            }
        uint idx;
        ushort c;
        char* end = file;
        if (*file != 0)
            {
            do
                {
                end++;
                }
            while (*end != 0);
            }
        idx = unchecked((uint)(end - file));
        if (idx == 0u)
            {
            return 0u;
            }
        idx--;
        c = file[idx];
        if ((c == 47 || c == 92) && idx != 0u)
            {
            idx--;
            }
        uint result = idx;
        c = file[idx];
        if (c != 47)
            {
            while (c != 92)
                {
                result = idx;
                if (idx == 0u)
                    {
                    break;
                    }
                idx--;
                c = file[idx];
                if (c == 47)
                    {
                    break;
                    }
                }
            }
        return result;
        }
    internal static unsafe sbyte* GetFileStreamAPath(FileStreamA* a)
        {
        // The narrow path pointer lives at offset 36 of a FileStreamA. The extension, name and
        // length getters below all parse that one string in place.
        return (sbyte*)*(int*)((byte*)a + 36);
        }
    internal static unsafe sbyte* GetFileStreamAExtension(FileStreamA* a)
        {
        return GetFileExtA((sbyte*)*(int*)((byte*)a + 36));
        }
    internal static unsafe sbyte* GetFileStreamAName(FileStreamA* a)
        {
        return GetFileNameA((sbyte*)*(int*)((byte*)a + 36));
        }
    internal static unsafe uint GetFileStreamAPathLength(FileStreamA* a)
        {
        return GetFilePathLenA((sbyte*)*(int*)((byte*)a + 36));
        }
    internal static unsafe char* GetFileStreamWPath(FileStreamW* a)
        {
        // FileStreamW keeps its wide path at the same offset, 36.
        return (char*)*(int*)((byte*)a + 36);
        }
    internal static unsafe char* GetFileStreamWExtension(FileStreamW* a)
        {
        return GetFileExtW((char*)*(int*)((byte*)a + 36));
        }
    internal static unsafe char* GetFileStreamWName(FileStreamW* a)
        {
        return GetFileNameW((char*)*(int*)((byte*)a + 36));
        }
    internal static unsafe uint GetFileStreamWPathLength(FileStreamW* a)
        {
        return GetFilePathLenW((char*)*(int*)((byte*)a + 36));
        }
    internal static unsafe uint GetFileStreamBaseType(FileStreamBase* a)
        {
        return XIO.XStreamType.FILE;
        }
    internal static unsafe bool IsFileStreamBaseReadable(FileStreamBase* a)
        {
        return true;
        }
    internal static unsafe bool IsFileStreamBaseWritable(FileStreamBase* a)
        {
        // Writable comes from bit 1 of the flag byte, as for device streams.
        return ((*((byte*)a + 4) & 2) >> 1) != 0;
        }
    internal static unsafe bool IsFileStreamBaseSeekable(FileStreamBase* a)
        {
        return true;
        }
    internal static ulong _ULength(long len)
        {
        // Reinterprets the bits, so a length of -1 becomes ulong.MaxValue.
        return unchecked((ulong)len);
        }
    internal static uint _UIntLength(int len)
        {
        // The 32-bit form: -1 becomes uint.MaxValue.
        return unchecked((uint)len);
        }
    internal static bool IndexWithin(byte[] val, ulong idx)
        {
        // Null gives false. Otherwise idx is valid only when it is below the array length, so an
        // empty array rejects every index.
        if (val != null && val.LongLength != -1)
            {
            return idx < (ulong)val.LongLength;
            }
        return false;
        }
    internal static unsafe void* DeleteMultiFileStreamBase(MultiFileStreamBase* a, uint b)
        {
        DestroyMultiFileStreamBase(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteMultiFileStreamA(MultiFileStreamA* a, uint b)
        {
        DestroyMultiFileStreamA(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteMultiFileStreamW(MultiFileStreamW* a, uint b)
        {
        DestroyMultiFileStreamW(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe MultiFileStreamBase* AssignMultiFileStreamBase(MultiFileStreamBase* a, MultiFileStreamBase* b)
        {
        return a;
        }
    internal static unsafe MultiFileStreamA* AssignMultiFileStreamA(MultiFileStreamA* a, MultiFileStreamA* b)
        {
        return a;
        }
    internal static unsafe MultiFileStreamW* AssignMultiFileStreamW(MultiFileStreamW* a, MultiFileStreamW* b)
        {
        return a;
        }
    internal static unsafe void ReleaseMultiFileStreamA(MultiFileStreamA* a)
        {
        // Closes the open part through CloseMultiFilePart, then releases the path array at offset
        // 72 with DeleteArray. The field is zeroed so that a second release does nothing.
        CloseMultiFilePart((MultiFileStreamBase*)a);
        uint path = *(uint*)((byte*)a + 72);
        if (path != 0u)
            {
            DeleteArray((void*)path);
            *(int*)((byte*)a + 72) = 0;
            }
        }
    internal static unsafe void ReleaseMultiFileStreamW(MultiFileStreamW* a)
        {
        CloseMultiFilePart((MultiFileStreamBase*)a);
        uint path = *(uint*)((byte*)a + 72);
        if (path != 0u)
            {
            DeleteArray((void*)path);
            *(int*)((byte*)a + 72) = 0;
            }
        }
    internal static unsafe sbyte* GetMultiFileStreamAPath(MultiFileStreamA* a)
        {
        // Multi-file streams keep their path at offset 72, and the getters below parse it with the
        // same helpers as single-file streams.
        return (sbyte*)*(int*)((byte*)a + 72);
        }
    internal static unsafe sbyte* GetMultiFileStreamAExtension(MultiFileStreamA* a)
        {
        return GetFileExtA((sbyte*)*(int*)((byte*)a + 72));
        }
    internal static unsafe sbyte* GetMultiFileStreamAName(MultiFileStreamA* a)
        {
        return GetFileNameA((sbyte*)*(int*)((byte*)a + 72));
        }
    internal static unsafe uint GetMultiFileStreamAPathLength(MultiFileStreamA* a)
        {
        return GetFilePathLenA((sbyte*)*(int*)((byte*)a + 72));
        }
    internal static unsafe char* GetMultiFileStreamWPath(MultiFileStreamW* a)
        {
        return (char*)*(int*)((byte*)a + 72);
        }
    internal static unsafe char* GetMultiFileStreamWExtension(MultiFileStreamW* a)
        {
        return GetFileExtW((char*)*(int*)((byte*)a + 72));
        }
    internal static unsafe char* GetMultiFileStreamWName(MultiFileStreamW* a)
        {
        return GetFileNameW((char*)*(int*)((byte*)a + 72));
        }
    internal static unsafe uint GetMultiFileStreamWPathLength(MultiFileStreamW* a)
        {
        return GetFilePathLenW((char*)*(int*)((byte*)a + 72));
        }
    internal static unsafe uint GetMultiFileStreamType(MultiFileStreamBase* a)
        {
        return XIO.XStreamType.MULT;
        }
    internal static unsafe bool CanReadMultiFileStream(MultiFileStreamBase* a)
        {
        return true;
        }
    internal static unsafe bool CanWriteMultiFileStream(MultiFileStreamBase* a)
        {
        return ((*((byte*)a + 4) & 2) >> 1) != 0;
        }
    internal static unsafe bool CanSeekMultiFileStream(MultiFileStreamBase* a)
        {
        return true;
        }
    internal static unsafe ulong ReadMultiFileStream(MultiFileStreamBase* a, void* data, ulong len)
        {
        // Reads pass false to CopyMultiFileStream, where device and memory writes pass true to
        // their copy routines.
        return CopyMultiFileStream(a, data, len, false);
        }
    /// <summary>
    /// When the field at offset 32 is zero, the size at offset 40 is reset to 0 before its address
    /// is returned. A closed stream therefore reports a zero size through this pointer, while an
    /// open stream's size is returned untouched.
    /// </summary>
    internal static unsafe ulong* GetMultiFileStreamSizePointer(MultiFileStreamBase* a)
        {
        if (*(int*)((byte*)a + 32) != 0)
            {
            return (ulong*)((byte*)a + 40);
            }
        var ptr = (ulong*)((byte*)a + 40);
        *ptr = 0uL;
        return ptr;
        }
    /// <summary>
    /// Same rule for the file count at offset 48, which OpenMultiFileStreamW writes.
    /// </summary>
    internal static unsafe ulong* GetMultiFileStreamCountPointer(MultiFileStreamBase* a)
        {
        if (*(int*)((byte*)a + 32) != 0)
            {
            return (ulong*)((byte*)a + 48);
            }
        var ptr = (ulong*)((byte*)a + 48);
        *ptr = 0uL;
        return ptr;
        }
    internal static unsafe ulong GetMultiFileStreamLength(MultiFileStreamBase* a)
        {
        return *(ulong*)((byte*)a + 56);
        }
    internal static unsafe void SwapBytes(byte* a, byte* b)
        {
        // Swaps through a local. SwapBytesWithTemp does the same through caller-supplied storage,
        // which is left holding the old value of *a.
        byte t = *a;
        *a = *b;
        *b = t;
        }
    internal static unsafe void SwapBytesWithTemp(byte* a, byte* b, byte* t)
        {
        *t = *a;
        *a = *b;
        *b = *t;
        }
    internal static unsafe void* DeleteReaderBase32(TEATHER32* a, uint b)
        {
        DestroyRecord((RecordOps*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteReaderBase64(TEATHER64* a, uint b)
        {
        DestroyRecordRef((RecordRefOps*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    /// <summary>
    /// Keeps the low 4 flag bits and sets the error nibble to Param (1). Any earlier error is
    /// discarded. Null is ignored.
    /// </summary>
    internal static unsafe void SetParamError(XSTREAMBASE* val)
        {
        // Example: flag byte 0x35 becomes 0x15, keeping the low nibble 5 and replacing the old
        // error 3.
        if (val != null)
            {
            *((sbyte*)val + 4) = (sbyte)(*((byte*)val + 4) & 15 | 16);
            }
        }
    internal static uint IOVersion()
        {
        // Returns a fixed version constant.
        return 16777220u;
        }
    /// <summary>
    /// Narrows a wide string into buff, truncating to blen - 1 characters so that a terminator
    /// always fits, and returns the count written including the terminator. A character above 255
    /// returns ulong.MaxValue and leaves the earlier characters written but unterminated. Example:
    /// abc with blen 2 writes a and a zero and returns 2; with blen 10 it returns 4. An empty
    /// string returns 1.
    /// </summary>
    internal static unsafe ulong WStrToStr(char* str, sbyte* buff, ulong blen)
        {
        // A zero blen, a blen of uint.MaxValue, or a null argument all return ulong.MaxValue.
        if (str != null && buff != null && blen != 0 && blen != uint.MaxValue)
            {
            ushort c;
            char* end = str;
            if (*str != 0)
                {
                do
                    {
                    end++;
                    }
                while (*end != 0);
                }
            ulong len = unchecked((ulong)(end - str));
            len = ((len >= blen) ? (blen - 1) : len);
            ulong i = 0uL;
            if (i < len)
                {
                do
                    {
                    c = str[i];
                    if (c > 255)
                        {
                        return ulong.MaxValue;
                        }
                    buff[i] = unchecked((sbyte)c);
                    i++;
                    }
                while (i < len);
                }
            buff[i] = 0;
            return i + 1;
            }
        return ulong.MaxValue;
        }
    /// <summary>
    /// Widens a narrow string into buff with the same blen rules and return value as WStrToStr. No
    /// byte is rejected, so only the argument checks return ulong.MaxValue. Example: xyz with blen
    /// 3 writes x, y and a zero and returns 3.
    /// </summary>
    internal static unsafe ulong StrToWStr(sbyte* str, char* buff, ulong blen)
        {
        if (str != null && buff != null && blen != 0 && blen != uint.MaxValue)
            {
            ulong len;
            sbyte* end = str;
            if (*str != 0)
                {
                do
                    {
                    end++;
                    }
                while (*end != 0);
                }
            len = unchecked((ulong)(end - str));
            len = ((len >= blen) ? (blen - 1) : len);
            ulong i = 0uL;
            if (i < len)
                {
                do
                    {
                    buff[i] = unchecked((char)(ushort)str[i]);
                    i++;
                    }
                while (i < len);
                }
            buff[i] = '\0';
            return i + 1;
            }
        return ulong.MaxValue;
        }
    internal static unsafe void CloseStreamBase(XSTREAMBASE* a)
        {
        }
    internal static unsafe void ReleaseStreamBase(XSTREAMBASE* a)
        {
        }
    internal static unsafe bool IsStreamBaseLocked(XSTREAMBASE* a)
        {
        return false;
        }
    internal static unsafe bool IsStreamBaseSharedLocked(XSTREAMBASE* a)
        {
        return false;
        }
    internal static unsafe bool HasStreamBaseError(XSTREAMBASE* a)
        {
        return false;
        }
    internal static unsafe bool IsStreamBaseEndOfFile(XSTREAMBASE* a)
        {
        return false;
        }
    internal static unsafe uint GetStreamBaseType(XSTREAMBASE* a)
        {
        return XIO.XStreamType.NONE;
        }
    /// <summary>
    /// The error is the high nibble of the flag byte, as set by SetParamError.
    /// </summary>
    internal static unsafe byte GetStreamBaseError(XSTREAMBASE* a)
        {
        // Example: flag byte 0x1B gives error 1, and the low nibble is ignored.
        return unchecked((byte)(*((byte*)a + 4) >> 4));
        }
    /// <summary>
    /// Zeroes the error nibble and keeps the low four flag bits, so 0x1B becomes 0x0B.
    /// </summary>
    internal static unsafe void ClearStreamBaseError(XSTREAMBASE* a)
        {
        *((sbyte*)a + 4) = (sbyte)(*((byte*)a + 4) & 15);
        }
    internal static unsafe ulong ReadStreamBase(XSTREAMBASE* a, void* b, ulong* s)
        {
        return 0uL;
        }
    internal static unsafe ulong ReadStreamBaseAlternate(XSTREAMBASE* a, void* b, ulong* s)
        {
        return 0uL;
        }
    /// <summary>
    /// Clamps the 64-bit length to 32 bits instead of wrapping, so a 5,000,000,000-byte source
    /// reports uint.MaxValue. With no source at offset 32, the size is 0.
    /// </summary>
    internal static unsafe uint GetReaderBase32Size(TEATHER32* a)
        {
        ulong size;
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            size = GetSourceLength32(source);
            }
        else
            {
            size = 0uL;
            }
        if (size > uint.MaxValue)
            {
            return uint.MaxValue;
            }
        return unchecked((uint)size);
        }
    /// <summary>
    /// With no source this reports uint.MaxValue, not the 0 that GetReaderBase32Size gives. A
    /// missing source therefore looks the same to callers as a remainder of uint.MaxValue or more,
    /// which is also clamped to that value.
    /// </summary>
    internal static unsafe uint GetReaderBase32Remaining(TEATHER32* a)
        {
        ulong left;
        uint source = *(uint*)((byte*)a + 32);
        if (source == 0u)
            {
            return uint.MaxValue;
            }
        left = GetSourceRemaining32(source);
        if (left > uint.MaxValue)
            {
            left = uint.MaxValue;
            }
        return unchecked((uint)left);
        }
    /// <summary>
    /// The 64-bit size needs no clamp; no source gives 0.
    /// </summary>
    internal static unsafe ulong GetReaderBase64Size(TEATHER64* a)
        {
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return GetSourceLength64(source);
            }
        return 0uL;
        }
    /// <summary>
    /// As in the 32-bit version, no source gives the maximum value, here ulong.MaxValue.
    /// </summary>
    internal static unsafe ulong GetReaderBase64Remaining(TEATHER64* a)
        {
        uint source = *(uint*)((byte*)a + 32);
        if (source != 0u)
            {
            return GetSourceRemaining64(source);
            }
        return ulong.MaxValue;
        }
    }
