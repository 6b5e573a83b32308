// Stand-in for the native libraries' module functions, which can't be had here: each stand-in
// file adds its part of Module1; this part holds what they share.
using System.IO;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    /// <summary>
    /// Frees what a native call allocated.
    /// </summary>
    public static void delete(void* pointer, ulong size)
    {
        NativeMemory.Free(pointer);
    }

    /// <summary>
    /// The folder, under the system's temp folder, where the stand-ins keep their files.
    /// </summary>
    internal static string Folder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "DllWrapper");
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Copies a string into native memory as a NUL-terminated ASCII string.
    /// </summary>
    internal static sbyte* NewString(string value)
    {
        sbyte* result = (sbyte*)NativeMemory.Alloc((nuint)value.Length + 1);
        for (int i = 0; i < value.Length; i++)
        {
            result[i] = (sbyte)value[i];
        }
        result[value.Length] = 0;
        return result;
    }
}
