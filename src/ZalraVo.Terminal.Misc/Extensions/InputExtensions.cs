/*
 * Turns a WPF Key into the character it would type under the current keyboard state and layout,
 * using user32. The Key becomes a virtual-key code, the 256-byte key state is captured, the scan
 * code comes from MapVirtualKey, and ToUnicode produces the text. Any failure returns null.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Input;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public static class InputExtensions
    {
        [DllImport("user32.dll")]
        public static extern int ToUnicode(
         uint wVirtKey,
         uint wScanCode,
         byte[] lpKeyState,
         [Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder pwszBuff,
             int cchBuff,
             uint wFlags);

        [DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);

        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// These values are the Win32 mapping modes passed to MapVirtualKey. Only VK_TO_VSC is used
        /// here.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x00,
            MAPVK_VSC_TO_VK = 0x01,
            MAPVK_VK_TO_CHAR = 0x02,
            MAPVK_VSC_TO_VK_EX = 0x03,
        }

        public static char? GetCharFromKey(this Key key)
        {
            char? result = null;
            try
            {
                int virtualKey = KeyInterop.VirtualKeyFromKey(key);
                byte[] keyboardState = new byte[256];
                // Captures the live shift, caps-lock and similar states, so that, for example, the
                // same key gives 'a' or 'A'.
                GetKeyboardState(keyboardState);

                uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
                // ToUnicode receives the builder's capacity as its buffer length, so at most 2
                // characters are written.
                StringBuilder stringBuilder = new StringBuilder(2);

                int charCount = ToUnicode((uint)virtualKey, scanCode, keyboardState, stringBuilder, stringBuilder.Capacity, 0);
                // A result of -1 (dead key) or 0 (no translation) gives null. A result of one or
                // more gives only the first character.
                switch (charCount)
                {
                    case -1:
                        break;
                    case 0:
                        break;
                    case 1:
                        result = stringBuilder[0];
                        break;
                    default:
                        result = stringBuilder[0];
                        break;
                }
            }
            catch
            {
                // ignored
            }
            return result;
        }
    }
}
