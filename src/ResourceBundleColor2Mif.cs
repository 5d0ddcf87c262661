namespace Color2Mif
{
   using System.Resources;

   /// <summary>
   /// Gives the program's messages in the current UI culture, from the string resources
   /// of ResourceBundleColor2Mif.resx and its translations.
   /// </summary>
   public class ResourceBundleColor2Mif
   {
      /// <summary>
      /// The one instance of the bundle.
      /// </summary>
      private static ResourceBundleColor2Mif m_resourceBundle;

      /// <summary>
      /// The string resources of the bundle.
      /// </summary>
      private ResourceManager m_resourceManager = new ResourceManager(typeof(ResourceBundleColor2Mif));

      /// <summary>
      /// Returns the one instance of the bundle, creating it on first use.
      /// </summary>
      public static ResourceBundleColor2Mif GetResourceBundleColor2Mif()
      {
         if (m_resourceBundle == null)
            m_resourceBundle = new ResourceBundleColor2Mif();
         return m_resourceBundle;
      }

      /// <summary>
      /// Returns the text that the resources hold for a key in the current UI culture,
      /// or the key itself where they hold none.
      /// </summary>
      /// <param name="key"> The message key.
      /// Example: "You must specify a MIF filename."</param>
      public string GetString( string key )
      {
         string text = m_resourceManager.GetString(key);
         return text == null ? key : text;
      }
   }
}
