// Stand-in for the ATL CString runtime that the native half of this module linked in.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size=16)]
    [NativeCppClass]
    public struct CStringData
    {
        public int pStringMgr;
        public int nDataLength;
        public int nAllocLength;
        public int nRefs;
    }

    [StructLayout(LayoutKind.Sequential, Size=4)]
    [NativeCppClass]
    public struct CString
    {
    }

    internal static unsafe class CStringRuntime
    {
        internal static CStringData* AddRef(CStringData* data)
        {
            Interlocked.Increment(ref data->nRefs);
            return data;
        }

        internal static void Release(CString* str)
        {
            CStringData* data = (CStringData*)(*(byte**)str - 16);
            // ATL frees the block through pStringMgr once the count reaches zero or below, but
            // this stub calls FreeHGlobal instead.
            if (Interlocked.Decrement(ref data->nRefs) == 0)
            {
                Marshal.FreeHGlobal((System.IntPtr)data);
            }
        }
    }
}
