/*
 * Three named colour states, Black, Green and Red, numbered zero to two.
 */
namespace VeldaTro.Britenix.Library
{
   public enum TestValueColour
   {
      Black = 0,
      Green = 1,
      Red = 2,
   }
}
