using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// ##### USAGES #####
// MemoryFonts.AddMemoryFont(Resources.mycustomfont);
// font = MemoryFonts.GetFont(index, size, style); // index start from 0
// MemoryFonts.UnicodeToChar(headerStatusEvent1SymbolUnicodeCode); // get string of a single unicode character
//                                                                 // font symbol code must be a single character

namespace PrivoTo
{
    public static class MemoryFonts
    {
        //1) add font to memory and register
        [DllImport("gdi32.dll", EntryPoint = "AddFontMemResourceEx")]
        private static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [System.Runtime.InteropServices.In] ref uint pcFonts);
        private static PrivateFontCollection pfc { get; set; }
        private static readonly List<IntPtr> fontBuffers = new List<IntPtr>();
        static MemoryFonts()
        {
            if (pfc == null)
                pfc = new PrivateFontCollection();
        }

        public static void AddMemoryFont(byte[] fontResource)
        {
            IntPtr fontPtr;
            uint cFonts = 0;
            // Unmanaged copy is needed because both AddFontMemResourceEx and
            // PrivateFontCollection.AddMemoryFont read a native pointer, not a managed array.
            fontPtr = Marshal.AllocCoTaskMem(fontResource.Length);
            Marshal.Copy(fontResource, 0, fontPtr, fontResource.Length);
            // Registers the font with GDI so controls that render through GDI can also use it;
            // cFonts receives how many fonts were installed.
            AddFontMemResourceEx(fontPtr, (uint)fontResource.Length, IntPtr.Zero, ref cFonts);
            pfc.AddMemoryFont(fontPtr, fontResource.Length);
            // Kept for the program's lifetime, because the font collection reads from this memory while fonts are used.
            fontBuffers.Add(fontPtr);
            fontPtr = IntPtr.Zero;
        }

        //2) use registered font family
        public static Font GetFont(int fontIndex, float fontSize = 20, FontStyle fontStyle = FontStyle.Regular)
        {
            // fontIndex follows the order families were added, starting from 0; an index past the
            // count throws.
            return new Font(MemoryFonts.pfc.Families[fontIndex], fontSize, fontStyle);
        }

        public static String UnicodeToChar(String hex)
        {
            // hex must be plain hex digits without a prefix, for example "41" gives 65, which
            // becomes "A".
            int AsInt = int.Parse(hex, NumberStyles.HexNumber);
            return Char.ConvertFromUtf32(AsInt);
        }
    }
}
