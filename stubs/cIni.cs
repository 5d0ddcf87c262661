// Stand-in for aejw's cIni, an outside class that wraps Windows' profile API and can't be had
// here.  It reads the INI file through the program's own AlraLio.Utility.IniFile reading.
namespace aejw
{
   using System.IO;
   using AlraLio.Utility.IniFile;

   /// <summary>
   /// Reads values from one INI file.
   /// </summary>
   public class cIni
   {
      /// <summary>
      /// The INI file that the values are read from.
      /// </summary>
      private INIFile m_iniFile;

      /// <summary>
      /// Constructor for the cIni.
      /// </summary>
      /// <param name="path"> The full path of the INI file.
      /// Example: "C:\ATS\ATS32.INI"</param>
      public cIni( string path )
      {
         m_iniFile = INIFileFactory.CreateSpecifiedDirectoryINIFile(Path.GetDirectoryName(path), Path.GetFileName(path));
      }

      /// <summary>
      /// Returns the value of a key in a section, or the default value where it is missing.
      /// </summary>
      public string ReadValue( string section, string key, string defaultValue )
      {
         return m_iniFile.GetString(section, key, defaultValue);
      }
   }
}
