// Stand-in for MSVC's std::wstring and std::string, which can't be had here:
// their 24-byte layout that StringConverter reads by offset, and what the native stand-ins need
// to fill and free one.
using System.Runtime.InteropServices;
using System.Text;

namespace std
{
    /// <summary>
    /// std::wstring: up to 7 characters inline, else a pointer to them; length at byte offset 16,
    /// capacity at 20.
    /// </summary>
    public unsafe struct wstring
    {
        public fixed byte m_buffer[16];
        public uint m_size;
        public uint m_capacity;

        internal static void Assign(wstring* target, string value)
        {
            Fill((byte*)target, Encoding.Unicode.GetBytes(value + "\0"), 2);
        }

        /// <summary>
        /// Stores the bytes, which end in a NUL of unitSize, inline when they fit in 16 bytes and
        /// behind a pointer otherwise, then the length and capacity in units.
        /// </summary>
        internal static void Fill(byte* target, byte[] bytes, int unitSize)
        {
            byte* data = target;
            uint length = (uint)(bytes.Length / unitSize - 1);
            uint capacity = (uint)(16 / unitSize - 1);
            if (bytes.Length > 16)
            {
                data = (byte*)NativeMemory.Alloc((nuint)bytes.Length);
                *(byte**)target = data;
                capacity = length;
            }
            Marshal.Copy(bytes, 0, (nint)data, bytes.Length);
            *(uint*)(target + 16) = length;
            *(uint*)(target + 20) = capacity;
        }

        /// <summary>
        /// Frees the characters when they are held behind a pointer.
        /// </summary>
        internal static void Free(byte* target, int unitSize)
        {
            if (*(uint*)(target + 20) >= 16 / unitSize)
            {
                NativeMemory.Free(*(void**)target);
            }
        }
    }

    /// <summary>
    /// std::string: up to 15 bytes inline, else a pointer to them; length at byte offset 16,
    /// capacity at 20.
    /// </summary>
    public unsafe struct @string
    {
        public fixed byte m_buffer[16];
        public uint m_size;
        public uint m_capacity;

        internal static void Assign(@string* target, string value)
        {
            wstring.Fill((byte*)target, Encoding.UTF8.GetBytes(value + "\0"), 1);
        }
    }
}
