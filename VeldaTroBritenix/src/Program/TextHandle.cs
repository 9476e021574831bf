using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
   /// <summary>
   /// Formats an occurrence count as text followed by ". ", with separate wording for zero, one and
   /// more.
   /// </summary>
   public static class TextHandle
   {
      public static string OccurrencesDot(int Times)
      {
         // The int overload widens to long, so both overloads give the same text.
         return OccurrencesDot((long )Times);
      }

      public static string OccurrencesDot(long Times)
      {
         // Zero and one use fixed phrases; any other value, e.g. 5 or a negative number, is
         // written as the number followed by the plural suffix.
         if (Times == 0)
            return AllTexts.INF_Occurrence_Zero + ". ";
         else if (Times == 1)
            return AllTexts.INF_Occurrence_One + ". ";
         else
            return Times.ToString() + AllTexts.INF_Occurrence_More + ". ";
      }
   }
}
