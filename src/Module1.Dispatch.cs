/*
 * Dispatches the operations of a native stream record on the kind word at offset 0: kind 1 is a C
 * runtime file, 2 a memory buffer, 3 a multi-file stream and 4 a device handle. CreateStream
 * builds the zeroed record with its kind, flag byte and critical section. TransferStream is the
 * one raw read and write path, and every typed read or write, FillBlock and ReadSource go through
 * it. Failures are not returned as codes but stored through SetError in the high nibble of the
 * flag byte. Seek checks a target against GetExtent64 before moving each kind, and the 32-bit
 * views call the 64-bit ones.
 */
using System;
using System.Security;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

partial class Module1
    {
    /// <summary>
    /// Makes a zeroed native stream of size bytes with its kind at offset 0, its flag byte at
    /// offset 4 and the critical section at offset 8.
    /// </summary>
    internal static unsafe XSTREAMBASE* CreateStream(uint size, uint kind, byte flags)
        {
        // The record is zeroed byte by byte, so every field past the kind and flags starts at 0,
        // including the slot at offset 32 that reads as closed.
        var a = (XSTREAMBASE*)@new(size);
        for (uint i = 0u; i < size; i++)
            {
            *((byte*)a + i) = 0;
            }
        *(uint*)a = kind;
        *((byte*)a + 4) = flags;
        // The critical section at offset 8 is set up here; DestroyStream deletes it, so each
        // record from CreateStream must end in DestroyStream.
        InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)a + 8));
        return a;
        }
    /// <summary>
    /// Stores an XIO.IOError code in the high nibble of the flag byte, as SetParamError does.
    /// </summary>
    internal static unsafe void SetError(XSTREAMBASE* a, byte code)
        {
        *((sbyte*)a + 4) = (sbyte)(*((byte*)a + 4) & 15 | code << 4);
        }
    /// <summary>
    /// Every kind keeps its file, handle or buffer at offset 32; 0 there means closed.
    /// </summary>
    internal static unsafe bool IsStreamOpen(XSTREAMBASE* a)
        {
        // A memory stream is asked through IsMemoryStream64Open instead of through the slot test
        // that the other kinds use.
        return *(uint*)a == XIO.XStreamType.Memory ? IsMemoryStream64Open((WideRecordOps*)a) : *(int*)((byte*)a + 32) != 0;
        }
    /// <summary>
    /// The raw read and write of every kind. A closed stream sets Invalid, a write to a read-only
    /// stream sets Write, and a short transfer sets EndOfFile (read) or Write.
    /// </summary>
    internal static unsafe ulong TransferStream(XSTREAMBASE* a, void* data, ulong len, bool write)
        {
        // Only kinds 1 to 4 have a case below; any other kind leaves done at 0, so a nonzero len
        // ends in an error.
        int kind = *(int*)a;
        if (!IsStreamOpen(a))
            {
            // A closed stream returns 0 without touching data.
            SetError(a, XIO.IOError.Invalid);
            return 0uL;
            }
        // Memory streams are always writable: there flag bit 1 marks an owned buffer.
        if (write && kind != XIO.XStreamType.Memory && (*((byte*)a + 4) & 2) == 0)
            {
            // Flag bit 1 (value 2) is the writable bit that OpenFileStreamW and ReopenFileStream
            // set when the stream is opened for writing.
            SetError(a, XIO.IOError.Write);
            return 0uL;
            }
        // The slot holds a 32-bit value cast back to a pointer; only the file case uses it
        // directly, and the other cases read it themselves.
        var file = (_iobuf*)*(int*)((byte*)a + 32);
        ulong done = 0uL;
        switch (kind)
            {
            case 1: done = write ? fwrite(data, 1u, (uint)len, file) : fread(data, 1u, (uint)len, file); break;
            case 2: done = write ? WriteMemoryStream64((WideRecordOps*)a, data, len) : CopyMemoryStream64((WideRecordOps*)a, data, len, false); break;
            case 3: done = write ? CopyMultiFileStream((MultiFileStreamBase*)a, data, len, true) : ReadMultiFileStream((MultiFileStreamBase*)a, data, len); break;
            case 4: done = write ? WriteDeviceBytes((DeviceStream*)a, data, len) : CopyDeviceBytes((DeviceStream*)a, data, len, false); break;
            }
        // For example, a read of 8 bytes from a memory stream with 3 bytes left is clamped by
        // CopyMemoryStream64, so done is 3, EndOfFile is set and 3 is returned.
        if (done < len)
            {
            SetError(a, write ? XIO.IOError.Write : XIO.IOError.EndOfFile);
            }
        return done;
        }
    /// <summary>
    /// These narrow the count to uint; the result fits, because TransferStream never returns more
    /// than len.
    /// </summary>
    internal static unsafe uint ReadBytes(XSTREAMBASE* a, void* data, uint len)
        {
        return (uint)TransferStream(a, data, len, false);
        }
    internal static unsafe uint WriteBytes(XSTREAMBASE* a, void* data, uint len)
        {
        return (uint)TransferStream(a, data, len, true);
        }
    /// <summary>
    /// Writes len copies of data. Returns the count written.
    /// </summary>
    internal static unsafe ulong FillBlock(XSTREAMBASE* a, ulong len, byte data)
        {
        // The 4096-byte block is filled once and reused for every chunk.
        byte* block = stackalloc byte[4096];
        for (int i = 0; i < 4096; i++)
            {
            block[i] = data;
            }
        ulong done = 0uL;
        while (done < len)
            {
            // For example, len 10000 is written as 4096, 4096 and 1808 bytes.
            ulong n = Math.Min(len - done, 4096uL);
            ulong put = TransferStream(a, block, n, true);
            done += put;
            // The first short write ends the loop; TransferStream has already set the Write error,
            // and the partial total is returned.
            if (put < n)
                {
                break;
                }
            }
        return done;
        }
    /// <summary>
    /// Reverses the bytes of a value when the order asked for is not the machine's.
    /// </summary>
    internal static unsafe void SwapOrder(byte* val, int size, bool bigEndian)
        {
        // Bytes are swapped only when the order asked for differs from the machine's. For example,
        // on a little-endian machine a big-endian int 0x12345678 held as 78 56 34 12 becomes 12 34
        // 56 78. Size 4 swaps the pairs (0,3) and (1,2), and size 1 swaps nothing.
        if (bigEndian == BitConverter.IsLittleEndian)
            {
            for (int i = 0; i < size / 2; i++)
                {
                SwapBytes(val + i, val + size - 1 - i);
                }
            }
        }
    /// <summary>
    /// A short read leaves 0 in val and returns false.
    /// </summary>
    internal static unsafe bool ReadValue<T>(XSTREAMBASE* a, T* val, bool bigEndian) where T : unmanaged
        {
        // A short read may have filled part of val, so it is reset to all zero bytes.
        if (ReadBytes(a, val, (uint)sizeof(T)) != (uint)sizeof(T))
            {
            *val = default;
            return false;
            }
        // The swap runs only after every byte has arrived.
        SwapOrder((byte*)val, sizeof(T), bigEndian);
        return true;
        }
    internal static unsafe T ReadValue<T>(XSTREAMBASE* a, bool bigEndian) where T : unmanaged
        {
        T val;
        // The success flag is dropped, so a short read returns 0 and the caller must look at the
        // stream's error nibble.
        ReadValue(a, &val, bigEndian);
        return val;
        }
    internal static unsafe bool WriteValue<T>(XSTREAMBASE* a, T val, bool bigEndian) where T : unmanaged
        {
        // val is a local copy, so the swap does not reach the caller.
        SwapOrder((byte*)&val, sizeof(T), bigEndian);
        // True only when all sizeof(T) bytes went out.
        return WriteBytes(a, &val, (uint)sizeof(T)) == (uint)sizeof(T);
        }
    internal static unsafe byte ReadByte(XSTREAMBASE* a)
        {
        byte val = 0;
        ReadByteInto(a, &val);
        return val;
        }
    internal static unsafe sbyte ReadSByte(XSTREAMBASE* a)
        {
        sbyte val = 0;
        ReadSByteInto(a, &val);
        return val;
        }
    internal static unsafe bool ReadBool(XSTREAMBASE* a)
        {
        // Any nonzero byte reads as true.
        return ReadByte(a) != 0;
        }
    internal static unsafe char ReadChar(XSTREAMBASE* a, bool bigEndian)
        {
        // char is two bytes, so this reads one UTF-16 code unit in the order asked for.
        return ReadValue<char>(a, bigEndian);
        }
    internal static unsafe bool ReadChar(XSTREAMBASE* a, char* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe short ReadShort(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<short>(a, bigEndian);
        }
    internal static unsafe bool ReadShort(XSTREAMBASE* a, short* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe ushort ReadUShort(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<ushort>(a, bigEndian);
        }
    internal static unsafe bool ReadUShort(XSTREAMBASE* a, ushort* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe int ReadInt(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<int>(a, bigEndian);
        }
    internal static unsafe bool ReadInt(XSTREAMBASE* a, int* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe uint ReadUInt(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<uint>(a, bigEndian);
        }
    internal static unsafe bool ReadUInt(XSTREAMBASE* a, uint* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe float ReadFloat(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<float>(a, bigEndian);
        }
    internal static unsafe bool ReadFloat(XSTREAMBASE* a, float* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe long ReadLong(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<long>(a, bigEndian);
        }
    internal static unsafe bool ReadLong(XSTREAMBASE* a, long* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe ulong ReadULong(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<ulong>(a, bigEndian);
        }
    internal static unsafe bool ReadULong(XSTREAMBASE* a, ulong* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe double ReadDouble(XSTREAMBASE* a, bool bigEndian)
        {
        return ReadValue<double>(a, bigEndian);
        }
    internal static unsafe bool ReadDouble(XSTREAMBASE* a, double* val, bool bigEndian)
        {
        return ReadValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteCharFrom(XSTREAMBASE* a, char val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteShortFrom(XSTREAMBASE* a, short val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteUShortFrom(XSTREAMBASE* a, ushort val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteIntFrom(XSTREAMBASE* a, int val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteUIntFrom(XSTREAMBASE* a, uint val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteFloatFrom(XSTREAMBASE* a, float val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteLongFrom(XSTREAMBASE* a, long val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteULongFrom(XSTREAMBASE* a, ulong val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe bool WriteDoubleFrom(XSTREAMBASE* a, double val, bool bigEndian)
        {
        return WriteValue(a, val, bigEndian);
        }
    internal static unsafe ulong GetPosition64(SeekStream64Ops* a)
        {
        var slot = (void*)*(int*)((byte*)a + 32);
        _LARGE_INTEGER pos;
        switch (*(int*)a)
            {
            // A closed file reports position 0.
            case 1: return slot != null ? (ulong)_ftelli64((_iobuf*)slot) : 0uL;
            case 2: return GetMemoryStream64Position((WideRecordOps*)a);
            // A multi-file stream keeps its own 64-bit position at offset 64, which
            // CopyMultiFileStream advances and Seek sets.
            case 3: return *(ulong*)((byte*)a + 64);
            // A device keeps its position in the handle: FILE_CURRENT (1) with a distance of 0.
            case 4: return SetFilePointerEx(slot, default, &pos, 1u) != 0 ? (ulong)pos.QuadPart : 0uL;
            }
        return 0uL;
        }
    internal static unsafe ulong GetExtent64(SeekStream64Ops* a)
        {
        var file = (_iobuf*)*(int*)((byte*)a + 32);
        switch (*(int*)a)
            {
            case 1:
                if (file == null)
                    {
                    return 0uL;
                    }
                // The length is found by seeking to the end (origin 2) and then back to the saved
                // position (origin 0), so the file position is unchanged afterwards.
                long pos = _ftelli64(file);
                _fseeki64(file, 0L, 2);
                long end = _ftelli64(file);
                _fseeki64(file, pos, 0);
                return (ulong)end;
            case 2: return GetMemoryStream64Length((WideRecordOps*)a);
            case 3: return GetMultiFileStreamLength((MultiFileStreamBase*)a);
            case 4: return GetDeviceLength((DeviceStream*)a);
            }
        return 0uL;
        }
    /// <summary>
    /// seekType is C's SEEK_SET 0, SEEK_CUR 1, SEEK_END 2. A target outside 0 .. Length, or a
    /// closed stream, sets an error and leaves the position.
    /// </summary>
    internal static unsafe void Seek(XSTREAMBASE* a, long loc, byte seekType)
        {
        if (!IsStreamOpen(a))
            {
            SetError(a, XIO.IOError.Invalid);
            return;
            }
        var s = (SeekStream64Ops*)a;
        ulong len = GetExtent64(s);
        // The target is absolute. For example, seekType 1 at position 10 with loc -4 gives 6, and
        // seekType 2 on length 100 with loc -20 gives 80.
        long pos = loc + (seekType == 1 ? (long)GetPosition64(s) : seekType == 2 ? (long)len : 0L);
        // A position equal to the length, just past the last byte, is allowed.
        if (pos < 0L || (ulong)pos > len)
            {
            SetParamError(a);
            return;
            }
        switch (*(int*)a)
            {
            case 1: _fseeki64((_iobuf*)*(int*)((byte*)a + 32), pos, 0); break;
            // The memory stream gets the original loc and seekType rather than pos, and the range
            // check above has already passed.
            case 2: SeekMemoryStream64((WideRecordOps*)a, loc, seekType); break;
            // Only the position is stored; CopyMultiFileStream opens the right part on the next
            // transfer.
            case 3: *(long*)((byte*)a + 64) = pos; break;
            // Method 0 is FILE_BEGIN, so the handle moves to the absolute pos.
            case 4: SetFilePointerEx((void*)*(int*)((byte*)a + 32), new _LARGE_INTEGER { QuadPart = pos }, null, 0u); break;
            }
        }
    internal static unsafe void SeekSet64(STREAM64* a, ulong pos)
        {
        Seek((XSTREAMBASE*)a, (long)pos, 0);
        }
    /// <summary>
    /// Goes pos bytes back from the end.
    /// </summary>
    internal static unsafe void SeekEnd64(STREAM64* a, ulong pos)
        {
        // The distance is negated for SEEK_END: pos 16 seeks to 16 bytes before the end, and pos 0
        // seeks to the end itself.
        Seek((XSTREAMBASE*)a, -(long)pos, 2);
        }
    internal static unsafe void SeekCur64(SeekStream64Ops* a, long pos)
        {
        Seek((XSTREAMBASE*)a, pos, 1);
        }
    /// <summary>
    /// The last position at which dataLen bytes still fit; 0 when they fit nowhere.
    /// </summary>
    internal static unsafe ulong SearchMax64(SeekStream64Ops* a, ulong dataLen)
        {
        ulong len = GetExtent64(a);
        // For example, length 100 and dataLen 8 give 92, and dataLen 120 gives 0.
        return dataLen <= len ? len - dataLen : 0uL;
        }
    /// <summary>
    /// The 32-bit views clamp what they report to uint.MaxValue.
    /// </summary>
    internal static unsafe void SeekSet32(STREAM32* a, uint pos)
        {
        // The uint widens to ulong with no change, so the 32-bit seeks reach only the first 4 GiB
        // as targets.
        SeekSet64((STREAM64*)a, pos);
        }
    internal static unsafe void SeekEnd32(STREAM32* a, uint pos)
        {
        SeekEnd64((STREAM64*)a, pos);
        }
    internal static unsafe void SeekCur32(SeekStreamOps* a, long pos)
        {
        SeekCur64((SeekStream64Ops*)a, pos);
        }
    internal static unsafe uint SearchMax32(SeekStreamOps* a, uint dataLen)
        {
        // For example, a 5 GiB stream reports 4294967295.
        return (uint)Math.Min(SearchMax64((SeekStream64Ops*)a, dataLen), uint.MaxValue);
        }
    internal static unsafe uint GetPosition32(SeekStreamOps* a)
        {
        return (uint)Math.Min(GetPosition64((SeekStream64Ops*)a), uint.MaxValue);
        }
    internal static unsafe uint GetExtent32(SeekStreamOps* a)
        {
        return (uint)Math.Min(GetExtent64((SeekStream64Ops*)a), uint.MaxValue);
        }
    internal static unsafe void CloseStream(XSTREAMBASE* a)
        {
        switch (*(int*)a)
            {
            case 1: CloseFileStreamW((FileStreamW*)a); break;
            case 2: ReleaseMemoryStream64Buffer((WideRecordOps*)a); break;
            case 3: CloseMultiFilePart((MultiFileStreamBase*)a); break;
            case 4: CloseDeviceHandles((DeviceStream*)a); break;
            }
        }
    /// <summary>
    /// Files and part files keep a C runtime stream at offset 32; memory and devices hold nothing
    /// back.
    /// </summary>
    internal static unsafe void FlushStream(XSTREAMBASE* a)
        {
        // Only files and multi-file streams with an open C runtime stream in the slot are flushed.
        if ((*(uint*)a == XIO.XStreamType.FILE || *(uint*)a == XIO.XStreamType.MULT) && *(int*)((byte*)a + 32) != 0)
            {
            fflush((_iobuf*)*(int*)((byte*)a + 32));
            }
        }
    internal static unsafe void DeleteStream(XSTREAMBASE* a)
        {
        switch (*(int*)a)
            {
            case 1: DeleteFileStreamW((FileStreamW*)a, 1u); break;
            case 2: DeleteMemoryStream64((WideRecordOps*)a, 1u); break;
            case 3: DeleteMultiFileStreamW((MultiFileStreamW*)a, 1u); break;
            case 4: DeleteDeviceStream((DeviceStream*)a, 1u); break;
            }
        }
    /// <summary>
    /// Length and bytes left of the stream that a reader's slot 32 holds, and a read from it.
    /// </summary>
    internal static unsafe ulong GetSourceLength32(uint a)
        {
        // The argument is the 32-bit slot value of a reader, cast back to a stream pointer.
        return GetExtent32((SeekStreamOps*)a);
        }
    internal static unsafe ulong GetSourceRemaining32(uint a)
        {
        // Both values are clamped first, so past 4 GiB the difference comes from clamped values;
        // for example, length 100 and position 30 leave 70.
        return GetExtent32((SeekStreamOps*)a) - GetPosition32((SeekStreamOps*)a);
        }
    internal static unsafe ulong GetSourceLength64(uint a)
        {
        return GetExtent64((SeekStream64Ops*)a);
        }
    internal static unsafe ulong GetSourceRemaining64(uint a)
        {
        return GetExtent64((SeekStream64Ops*)a) - GetPosition64((SeekStream64Ops*)a);
        }
    internal static unsafe ulong ReadSource(uint a, void* buff, ulong len)
        {
        // The read goes through TransferStream, so a short read sets EndOfFile on the source
        // stream, not on the reader.
        return TransferStream((XSTREAMBASE*)a, buff, len, false);
        }
    }
