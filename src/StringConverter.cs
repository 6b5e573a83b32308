/*
 * Turns native strings into .NET strings by reading the object's bytes directly: a length at byte
 * 16 and a capacity at byte 20 decide whether the characters sit inline or behind a pointer.
 */
using System;
using System.Text;

class StringConverter
{
   public static unsafe string ToCSharpString(std.wstring* src)
   {
     char* data = (char*)src;
     // A capacity of 8 or more means the first field points to the characters; 7 or less means
     // they sit inline at the start.
     if (*(uint*)((byte*)src + 20) >= 8)
     {
       data = *(char**)src;
     }
     return new string(data);
   }

   /// <summary>
   /// Reads a NUL-terminated wide string.
   /// </summary>
   public static unsafe string ToCSharpString(char* src)
   {
     return new string(src);
   }

   public static unsafe string ToCSharpString(std.@string* src, uint codePage)
   {
     int length = *(int*)((byte*)src + 16);
     if (length == 0)
     {
       return "";
     }
     byte[] buffer = new byte[length];
     for (int i = 0; i < length; i++)
     {
       sbyte* dest = (sbyte*)src;
       if (*(uint*)((byte*)src + 20) >= 16)
       {
         dest = *(sbyte**)src;
       }
       buffer[i] = (byte)dest[i];
     }
     string result;
     // Only code pages 0, 65000 (UTF-7) and 65001 (UTF-8) are handled; any other throws.
     switch (codePage)
     {
       case 0:
         Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
         result = Encoding.GetEncoding(0).GetString(buffer);
         break;

       case 65000:
         result = Encoding.UTF7.GetString(buffer);
         break;

       case 65001:
         result = Encoding.UTF8.GetString(buffer);
         break;

       default:
         throw new Exception("编码转换未实现");
     }
     return result;
   }
}
