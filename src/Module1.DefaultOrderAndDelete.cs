/*
 * Adapts the typed stream entry points to one calling shape and supplies dispose, assign and
 * delete routines for each stream type. The byte-sized wrappers call ReadBytes or WriteBytes with
 * a count of 1 and count a nonzero result as success. The wider wrappers take bit 0 of the flag
 * byte at offset 4 and pass it as the bool argument of the matching typed overload. Each Delete
 * routine first tears down the object's contents and then frees its memory only when bit 0 of its
 * second argument is set, returning the same address either way.
 */
using System.Security;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

partial class Module1
    {
    /// <summary>
    /// Reads one byte. Returns true only if a nonzero count was read.
    /// </summary>
    internal static unsafe bool ReadByteInto(XSTREAMBASE* a, byte* val)
        {
        return ReadBytes(a, val, 1u) != 0u;
        }
    internal static unsafe bool ReadSByteInto(XSTREAMBASE* a, sbyte* val)
        {
        // As in ReadByteInto, a one-byte read does not consult the flag byte.
        return ReadBytes(a, val, 1u) != 0u;
        }
    internal static unsafe char ReadChar(XSTREAMBASE* a)
        {
        // Bit 0 of the flag byte at offset 4 becomes the bool argument. The same expression recurs
        // in every wider read and write wrapper below, so a change to the meaning of that bit
        // affects all of them.
        return ReadChar(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadCharInto(XSTREAMBASE* a, char* val)
        {
        // The Into form writes the value through val and passes back the bool that the
        // three-argument overload reports.
        return ReadChar(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe short ReadShort(XSTREAMBASE* a)
        {
        return ReadShort(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadShortInto(XSTREAMBASE* a, short* val)
        {
        return ReadShort(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe ushort ReadUShort(XSTREAMBASE* a)
        {
        return ReadUShort(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadUShortInto(XSTREAMBASE* a, ushort* val)
        {
        return ReadUShort(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe int ReadInt(XSTREAMBASE* a)
        {
        return ReadInt(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadIntInto(XSTREAMBASE* a, int* val)
        {
        return ReadInt(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe float ReadFloat(XSTREAMBASE* a)
        {
        return ReadFloat(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadFloatInto(XSTREAMBASE* a, float* val)
        {
        return ReadFloat(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe uint ReadUInt(XSTREAMBASE* a)
        {
        return ReadUInt(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadUIntInto(XSTREAMBASE* a, uint* val)
        {
        return ReadUInt(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe long ReadLong(XSTREAMBASE* a)
        {
        return ReadLong(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadLongInto(XSTREAMBASE* a, long* val)
        {
        return ReadLong(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe ulong ReadULong(XSTREAMBASE* a)
        {
        return ReadULong(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadULongInto(XSTREAMBASE* a, ulong* val)
        {
        return ReadULong(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe double ReadDouble(XSTREAMBASE* a)
        {
        return ReadDouble(a, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool ReadDoubleInto(XSTREAMBASE* a, double* val)
        {
        return ReadDouble(a, val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteByteFrom(XSTREAMBASE* a, byte* val)
        {
        // Writes one byte through WriteBytes; success means a nonzero count came back.
        return WriteBytes(a, val, 1u) != 0u;
        }
    internal static unsafe bool WriteSByteFrom(XSTREAMBASE* a, sbyte* val)
        {
        return WriteBytes(a, val, 1u) != 0u;
        }
    internal static unsafe bool WriteBoolFrom(XSTREAMBASE* a, bool* val)
        {
        // Writes the bool's single in-memory byte exactly as it is stored.
        return WriteBytes(a, val, 1u) != 0u;
        }
    internal static unsafe bool WriteCharFrom(XSTREAMBASE* a, char* val)
        {
        // Unlike the byte writers, the wider writers dereference val here and pass the value by
        // value, together with flag bit 0, to the matching overload.
        return WriteCharFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteShortFrom(XSTREAMBASE* a, short* val)
        {
        return WriteShortFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteUShortFrom(XSTREAMBASE* a, ushort* val)
        {
        return WriteUShortFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteIntFrom(XSTREAMBASE* a, int* val)
        {
        return WriteIntFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteUIntFrom(XSTREAMBASE* a, uint* val)
        {
        return WriteUIntFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteFloatFrom(XSTREAMBASE* a, float* val)
        {
        return WriteFloatFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteLongFrom(XSTREAMBASE* a, long* val)
        {
        return WriteLongFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteULongFrom(XSTREAMBASE* a, ulong* val)
        {
        return WriteULongFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe bool WriteDoubleFrom(XSTREAMBASE* a, double* val)
        {
        return WriteDoubleFrom(a, *val, (*((byte*)a + 4) & 1) != 0);
        }
    internal static unsafe uint WriteStreamBytes(XSTREAMBASE* a, uint size, byte data)
        {
        // The unchecked cast wraps a result that falls outside uint's range instead of throwing.
        return unchecked((uint)FillBlock(a, size, data));
        }
    /// <summary>
    /// The method returns a even after its memory has been deleted. Callers may compare the result,
    /// but must not dereference it after a call with bit 0 set.
    /// </summary>
    internal static unsafe void* DeleteStreamBase(XSTREAMBASE* a, uint b)
        {
        DestroyStream(a);
        // Example: b = 1 destroys the contents and frees the memory. b = 0 only destroys the
        // contents and leaves the memory allocated for the caller.
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    /// <summary>
    /// Disposing the plain 32-bit stream is only the base teardown.
    /// </summary>
    internal static unsafe void DisposePlainStream32(SeekStreamOps* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    /// <summary>
    /// The Assign* methods copy only what AssignStreamBase copies. Some variants also copy the
    /// 4-byte field at offset 32.
    /// </summary>
    internal static unsafe SeekStreamOps* AssignPlainStream32(SeekStreamOps* a, SeekStreamOps* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        // Returns the destination so that calls can chain, as assignment does.
        return a;
        }
    internal static unsafe void DisposeStream32(STREAM32* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe STREAM32* AssignStream32(STREAM32* a, STREAM32* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        return a;
        }
    internal static unsafe void* DeleteStream32(STREAM32* a, uint b)
        {
        // This goes through DisposeStream32 rather than calling DestroyStream directly, so any
        // teardown added to DisposeStream32 also runs here. DeletePlainStream32 below calls
        // DestroyStream itself and would not pick up such a change.
        DisposeStream32(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeletePlainStream32(SeekStreamOps* a, uint b)
        {
        DestroyStream((XSTREAMBASE*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposePlainStream64(SeekStream64Ops* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe SeekStream64Ops* AssignPlainStream64(SeekStream64Ops* a, SeekStream64Ops* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        return a;
        }
    internal static unsafe void DisposeStream64(STREAM64* a)
        {
        DestroyStream((XSTREAMBASE*)a);
        }
    internal static unsafe STREAM64* AssignStream64(STREAM64* a, STREAM64* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        return a;
        }
    internal static unsafe void* DeleteStream64(STREAM64* a, uint b)
        {
        DisposeStream64(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeletePlainStream64(SeekStream64Ops* a, uint b)
        {
        DestroyStream((XSTREAMBASE*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeFileStream32(FileStream32* a)
        {
        // File streams dispose through DisposeStream32, which ends in DestroyStream.
        DisposeStream32((STREAM32*)a);
        }
    internal static unsafe FileStream32* AssignFileStream32(FileStream32* a, FileStream32* b)
        {
        // After the base copy, the 4-byte field at offset 32 is copied as a raw value. Afterwards
        // a and b hold the same value there, the one IsFileStream32Open tests, and nothing it
        // refers to is duplicated.
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteFileStream32(FileStream32* a, uint b)
        {
        DisposeStream32((STREAM32*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeReaderBase32(TEATHER32* a)
        {
        // The 32-bit reader base is torn down as a RecordOps through DestroyRecord, the same call
        // DeleteReaderBase32 makes.
        DestroyRecord((RecordOps*)a);
        }
    internal static unsafe void DisposeFileStream64(FileStream64* a)
        {
        DisposeStream64((STREAM64*)a);
        }
    internal static unsafe FileStream64* AssignFileStream64(FileStream64* a, FileStream64* b)
        {
        // The same raw copy of offset 32 as in the 32-bit file stream; IsFileStream64Open tests
        // this field.
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteFileStream64(FileStream64* a, uint b)
        {
        DisposeStream64((STREAM64*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeReaderBase64(TEATHER64* a)
        {
        // The 64-bit reader base uses DestroyRecordRef, matching DeleteReaderBase64.
        DestroyRecordRef((RecordRefOps*)a);
        }
    internal static unsafe void DisposeWriter64(Writer64* a)
        {
        DisposeStream64((STREAM64*)a);
        }
    internal static unsafe Writer64* AssignWriter64(Writer64* a, Writer64* b)
        {
        // IsWriter64Open tests the field at offset 32 that is copied next.
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteWriter64(Writer64* a, uint b)
        {
        DisposeStream64((STREAM64*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    /// <summary>
    /// Closes the file and keeps its path (releasePath false). The W variant does the same.
    /// </summary>
    internal static unsafe void CloseFileStreamA(FileStreamA* a)
        {
        CloseFileStreamA(a, false);
        }
    internal static unsafe void CloseFileStreamW(FileStreamW* a)
        {
        CloseFileStreamW(a, false);
        }
    internal static unsafe void DisposeWriter32(Writer32* a)
        {
        DisposeStream64((STREAM64*)a);
        }
    internal static unsafe Writer32* AssignWriter32(Writer32* a, Writer32* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteWriter32(Writer32* a, uint b)
        {
        DisposeStream64((STREAM64*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeSink32(Sink32* a)
        {
        // Sinks dispose through DisposeStream32, like 32-bit file streams.
        DisposeStream32((STREAM32*)a);
        }
    internal static unsafe Sink32* AssignSink32(Sink32* a, Sink32* b)
        {
        // IsSink32Open tests the offset 32 field that is copied after the base.
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteSink32(Sink32* a, uint b)
        {
        DisposeStream32((STREAM32*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeMemoryStream32(MemoryStream* a)
        {
        // The 32-bit memory stream is torn down through its LargeRecordOps view.
        // ReleaseMemoryStream32Buffer works on that same view, with the buffer at offset 32.
        DestroyLargeRecord((LargeRecordOps*)a);
        }
    internal static unsafe MemoryStream* AssignMemoryStream32(MemoryStream* a, MemoryStream* b)
        {
        return a;
        }
    internal static unsafe void* DeleteMemoryStream32(MemoryStream* a, uint b)
        {
        DestroyLargeRecord((LargeRecordOps*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeSink64(Sink64* a)
        {
        DisposeStream64((STREAM64*)a);
        }
    internal static unsafe Sink64* AssignSink64(Sink64* a, Sink64* b)
        {
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteSink64(Sink64* a, uint b)
        {
        DisposeStream64((STREAM64*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void DisposeExtendedMemoryStream(MemoryStreamX* a)
        {
        // The extended memory stream is torn down through its WideRecordOps view, matching
        // DeleteMemoryStream64.
        DestroyWideRecord((WideRecordOps*)a);
        }
    internal static unsafe MemoryStreamX* AssignExtendedMemoryStream(MemoryStreamX* a, MemoryStreamX* b)
        {
        return a;
        }
    internal static unsafe void* DeleteExtendedMemoryStream(MemoryStreamX* a, uint b)
        {
        DestroyWideRecord((WideRecordOps*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    /// <summary>
    /// CopyDeviceToFile is called with either a progress counter or a control flag, never both. The
    /// other argument is null.
    /// </summary>
    internal static unsafe ulong CopyDeviceToSBytePath(DeviceStream* a, sbyte* outLocation, ulong* progress)
        {
        return CopyDeviceToFile(a, outLocation, progress, null);
        }
    internal static unsafe ulong CopyDeviceToSBytePathControlled(DeviceStream* a, sbyte* outLocation, bool* control)
        {
        return CopyDeviceToFile(a, outLocation, null, control);
        }
    internal static unsafe ulong CopyDeviceToCharPath(DeviceStream* a, char* outLocation, ulong* progress)
        {
        // The char overloads hand CopyDeviceToFile a wide path, while the sbyte ones above pass a
        // narrow path.
        return CopyDeviceToFile(a, outLocation, progress, null);
        }
    internal static unsafe ulong CopyDeviceToCharPathControlled(DeviceStream* a, char* outLocation, bool* control)
        {
        return CopyDeviceToFile(a, outLocation, null, control);
        }
    internal static unsafe void DisposeBuffered64(Buffered64* a)
        {
        DisposeStream64((STREAM64*)a);
        }
    internal static unsafe Buffered64* AssignBuffered64(Buffered64* a, Buffered64* b)
        {
        // Buffered streams copy offset 32 the same way; IsBuffered64Open tests that field.
        AssignStreamBase((XSTREAMBASE*)a, (XSTREAMBASE*)b);
        *(int*)((byte*)a + 32) = *(int*)((byte*)b + 32);
        return a;
        }
    internal static unsafe void* DeleteBuffered64(Buffered64* a, uint b)
        {
        DisposeStream64((STREAM64*)a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    internal static unsafe void* DeleteDeviceStream(DeviceStream* a, uint b)
        {
        // Device streams use DestroyDeviceStream, not DestroyStream. Their handle at offset 32 and
        // buffer at offset 48 are the fields that CloseDeviceHandles releases.
        DestroyDeviceStream(a);
        if ((b & 1u) != 0u)
            {
            delete(a);
            }
        return a;
        }
    }
