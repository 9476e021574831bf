/*
 * Turns a WPF Key into the character the current keyboard layout and modifier state would type, by
 * calling three user32 functions through P/Invoke and combining them in GetCharFromKey.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;

namespace VeldaTro.Britenix.Library
{
    public static class NativeMethods
    {
        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms646322(v=vs.85).aspx
        [DllImport("user32.dll")]
        public static extern Int32 ToUnicode(
            UInt32 wVirtKey,
            UInt32 wScanCode,
            Byte[] lpKeyState,
            [Out, MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder pwszBuff,
            Int32 cchBuff,
            UInt32 wFlags);

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms646299(v=vs.85).aspx
        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        //http://msdn.microsoft.com/en-us/library/windows/desktop/ms646306(v=vs.85).aspx
        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Returns '\0' when the key gives no character; otherwise the first character ToUnicode
        /// writes.
        /// </summary>
        public static char GetCharFromKey(Key key)
        {
            char ch = '\0';

            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            // A 256-byte snapshot of every key's state lets Shift, Caps Lock and similar keys
            // affect the result, so Shift with A gives 'A' and A alone gives 'a'.
            Byte[] keyboardState = new Byte[256];
            NativeMethods.GetKeyboardState(keyboardState);

            uint scanCode = NativeMethods.MapVirtualKey((uint)virtualKey, NativeMethods.MapType.MAPVK_VK_TO_VSC);
            StringBuilder stringBuilder = new StringBuilder(2);

            // The buffer holds two characters, and flags of zero ask for the default translation.
            int result = NativeMethods.ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
            switch (result)
            {
                // A dead key (-1) and a key with no translation (0) both leave ch as '\0'.
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    {
                        ch = stringBuilder[0];
                        break;
                    }
                // When ToUnicode returns two or more characters, only the first is kept.
                default:
                    {
                        ch = stringBuilder[0];
                        break;
                    }
            }
            return ch;
        }
        /// <summary>
        /// Only MAPVK_VK_TO_VSC is used here, to get the scan code ToUnicode needs.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }
    }
}
