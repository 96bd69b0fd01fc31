/*
 * Turns the native contents of a property into a .NET string, choosing the encoding from the
 * datatype code. It returns null when the contents pointer or its content pointer is null, and for
 * any datatype code not handled below. Single-byte and multibyte cases measure the text up to the
 * first zero byte. The UTF-32 and UTF-16 cases scan in whole code units, bounded by the stored
 * length.
 */
using System;
using System.Text;
using BACnetModel;
using Evvebex.BACnet.Bam.Scan;

namespace Evvebex.BACnet.BamCli
{
    public class CUtil
    {
        unsafe public static string ContentsToString(tagBACSTAC_PROPERTY_CONTENTS* cont)
        {
            // Byte count handed to the String constructor; the terminator is never included.
            uint len = 0;

            if (cont != null)
            {
                if (((sbyte*)cont->content) != null)
                {
                    sbyte* pos = ((sbyte*)cont->content);
                    Encoding enc;

                    switch ((int)cont->datatype)
                    {
                        // Code 13 is read as null-terminated ASCII; for the bytes "AB\0", pos
                        // stops at offset 2, so len is 2.
                        case 13:
                            enc = Encoding.ASCII;
                            while (*pos != '\0')
                            {
                                pos++;
                            }
                            len = (uint)(pos - ((sbyte*)cont->content));
                            break;

                        case 14:
                            // Here the content is a structure carrying a charset number and a
                            // separate string pointer; the charset is passed to GetEncoding as a
                            // code page.
                            tagBACSTAC_DBCS_STRING* dbcs = (tagBACSTAC_DBCS_STRING*)((sbyte*)cont->content);
                            enc = Encoding.GetEncoding((int)dbcs->charset);
                            pos = dbcs->str;
                            while (*pos != '\0')
                            {
                                pos++;
                            }
                            // Length is measured from the structure's string pointer up to its
                            // first zero byte.
                            len = (uint)(pos - dbcs->str);
                            break;

                        case 15:
                            // Code 15 is decoded as EUC-JP and measured up to the first zero byte.
                            enc = Encoding.GetEncoding("EUC-JP");
                            pos = ((sbyte*)cont->content);
                            while (*pos != '\0')
                            {
                                pos++;
                            }
                            len = (uint)(pos - ((sbyte*)cont->content));
                            break;

                        case 16:
                            enc = Encoding.UTF32;
                            pos = ((sbyte*)cont->content);
                            // Scanning stops at the stored length, so text without a terminator is
                            // cut at the last whole 4-byte unit, e.g. length 10 checks units at 0
                            // and 4 and gives len 8.
                            uint bufferSize = cont->length;
                            if (4 <= bufferSize)
                            {
                                // len advances in 4-byte units until it finds an all-zero unit;
                                // for length 12 and the bytes "A\0\0\0B\0\0\0\0\0\0\0", len ends
                                // at 8.
                                for (; len + 4 <= bufferSize; len += 4)
                                {
                                    if (pos[len + 0] == 0 && pos[len + 1] == 0 &&
                                        pos[len + 2] == 0 && pos[len + 3] == 0)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;

                        case 17:
                            enc = Encoding.Unicode;
                            pos = ((sbyte*)cont->content);
                            bufferSize = cont->length;
                            uint i;
                            if (2 <= bufferSize)
                            {
                                // i marks the end of the current 2-byte unit and len counts the
                                // bytes before it; for length 6 and the bytes "A\0B\0\0\0", the
                                // zero unit at offset 4 stops the loop with len 4, while an odd
                                // length of 5 also ends at len 4.
                                for (i = 2; i <= bufferSize; i += 2, len += 2)
                                {
                                    if (pos[i - 2] == 0 && pos[i - 1] == 0)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;

                        case 21:
                            // Code 21 is decoded as ISO-8859-1 up to the first zero byte.
                            enc = Encoding.GetEncoding("iso-8859-1");
                            pos = ((sbyte*)cont->content);
                            while ((*pos) != '\0')
                            {
                                pos++;
                            }
                            len = (uint)(pos - ((sbyte*)cont->content));
                            break;

                        // Datatype codes without a case yield null instead of a string.
                        default:
                            return null;
                    }
                    // Decodes exactly len bytes starting at the content pointer with the encoding
                    // picked above.
                    return new String(((sbyte*)cont->content), 0, (int)len, enc);
                }
            }

            return null;
        }
    }
}
