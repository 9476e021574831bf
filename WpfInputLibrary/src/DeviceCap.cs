/*
 * Two named integer codes, VERTRES and DESKTOPVERTRES, with explicit fixed values.
 */
namespace VeldaTro.Britenix.Library
{
   public enum DeviceCap
   {
      VERTRES = 10,
      DESKTOPVERTRES = 117
   }
}
