// Stand-in for the 32-bit native caller of CloudProxy: it makes ATL CStrings (header with one
// reference, which the caller keeps, then the UTF-16 text and a zero) in blocks mapped below 4 GB.
using System;
using System.Runtime.InteropServices;
using NativeInterop;

public static unsafe class NativeHost
{
    [DllImport("libc")]
    private static extern byte* mmap(long address, long length, int protection, int flags, int fd, long offset);

    private static long s_nextAddress = 0x10000000;

    public static NativeStringHandle* MakeString(string text)
    {
        // The handle (8 bytes), the header and the text; a fresh mapping is zeroed.
        long length = (24 + 2L * (text.Length + 1) + 0xFFFF) & ~0xFFFFL;
        byte* block = mmap(s_nextAddress, length, 3 /* read, write */, 0x22 /* private, anonymous */, -1, 0);
        s_nextAddress += length;
        CStringData* data = (CStringData*)(block + 8);
        data->nDataLength = data->nAllocLength = text.Length;
        data->nRefs = 1;
        text.CopyTo(new Span<char>(data + 1, text.Length));
        *(CStringData**)block = data + 1;
        return (NativeStringHandle*)block;
    }
}
