namespace AlraLio.Utility.IniFile
{
   using System.IO;

   /// <summary>
   /// Creates INIFile objects for the INI files that the program reads.
   /// </summary>
   public class INIFileFactory
   {
      /// <summary>
      /// Creates the INIFile for a file in the given directory.  An empty directory
      /// stands for the working folder.
      /// </summary>
      /// <param name="directory"> The directory of the file.
      /// Example: "C:\ATS"</param>
      /// <param name="fileName"> The name of the file.
      /// Example: "ATSII.ini"</param>
      public static INIFile CreateSpecifiedDirectoryINIFile( string directory, string fileName )
      {
         return new INIFile(Path.Combine(directory, fileName));
      }
   }
}
