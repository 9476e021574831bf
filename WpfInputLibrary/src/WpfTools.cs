/*
 * Small WPF helpers: a filter that tells keyboard handlers which key presses to ignore, and a
 * converter from a hex colour string to a brush.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace VeldaTro.Britenix.Library
{
    public class WpfTools
    {
        /// <summary>
        /// Returns true for modifier keys themselves, for System keys such as Alt combinations, and
        /// for any key while Alt is held. It also returns true for any key except A while Ctrl is
        /// held, so Ctrl+C is ignored but Ctrl+A and Shift+A pass.
        /// </summary>
        public static bool InputIgnoreKey(Key key)
        {
            if (key == Key.System)
            {
                return (true);
            }
            if (key == Key.LeftAlt || key == Key.RightAlt)
            {
                return (true);
            }
            if (key == Key.LeftShift || key == Key.RightShift)
            {
                return (true);
            }
            if (key == Key.LeftCtrl || key == Key.RightCtrl)
            {
                return (true);
            }
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                return (true);
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (key.ToString() != "A")
                {
                    return (true);
                }
            }
            return (false);
        }

        static public SolidColorBrush BrushFromString(string strColour)
        {
            // The "#" is added here, so callers pass only hex digits: "FF0000" gives red, and
            // "80FF0000" gives semi-transparent red. A string that is not a valid colour makes
            // ConvertFromString throw.
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#" + strColour));
        }
    }
}
