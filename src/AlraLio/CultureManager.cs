namespace AlraLio.Localization
{
   using System.Globalization;
   using System.Threading;

   /// <summary>
   /// Sets the culture in which the program's resources and messages load.
   /// </summary>
   public class CultureManager
   {
      /// <summary>
      /// Sets the culture and the UI culture of the current thread.
      /// </summary>
      /// <param name="culture"> The culture to use.
      /// Example: "de-DE"</param>
      public static void SetCurrentCulture( CultureInfo culture )
      {
         Thread.CurrentThread.CurrentCulture = culture;
         Thread.CurrentThread.CurrentUICulture = culture;
      }
   }
}
