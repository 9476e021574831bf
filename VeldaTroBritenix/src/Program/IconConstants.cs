/*
 * Holds three 16-by-16 icons made from the system information, warning and error icons, built once
 * in the static constructor.
 */
using System.Drawing;

namespace VeldaTro.Britenix.Program
{
   public class IconConstants
   {
      public static readonly Icon iconInformation;
      public static readonly Icon iconWarning;
      public static readonly Icon iconError;

      static IconConstants()
      {
         try
         {
            // If creating an icon throws, the error is swallowed, and that icon and any later ones
            // stay null.
            iconInformation = System.Drawing.Icon.FromHandle((new Bitmap(SystemIcons.Information.ToBitmap(), 16, 16)).GetHicon());
            iconWarning = System.Drawing.Icon.FromHandle((new Bitmap(SystemIcons.Warning.ToBitmap(), 16, 16)).GetHicon());
            iconError = System.Drawing.Icon.FromHandle((new Bitmap(SystemIcons.Error.ToBitmap(), 16, 16)).GetHicon());
         }
         catch {; }
      }
   }
}
