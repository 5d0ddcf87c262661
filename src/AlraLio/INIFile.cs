namespace AlraLio.Utility.IniFile
{
   using System;
   using System.IO;

   /// <summary>
   /// An INI file of [section] headers and key=value lines.  Section and key names match
   /// without regard to case, as Windows' profile API matches them.
   /// </summary>
   public class INIFile
   {
      /// <summary>
      /// The path of the file.
      /// </summary>
      private string m_path;

      /// <summary>
      /// Constructor for the INIFile.  The file is read by each GetString call.
      /// </summary>
      /// <param name="path"> The path of the INI file.</param>
      public INIFile( string path )
      {
         m_path = path;
      }

      /// <summary>
      /// Returns the value of a key in a section, or the default value where the file,
      /// the section or the key is missing.
      /// </summary>
      public string GetString( string section, string key, string defaultValue )
      {
         if (!File.Exists(m_path))
            return defaultValue;

         bool inSection = false;
         foreach (string fileLine in File.ReadAllLines(m_path))
         {
            string line = fileLine.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
               inSection = String.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0;
            }
            else if (inSection)
            {
               int equalsIndex = line.IndexOf('=');
               if (equalsIndex > 0 && String.Compare(line.Substring(0, equalsIndex).Trim(), key, true) == 0)
                  return line.Substring(equalsIndex + 1).Trim();
            }
         }
         return defaultValue;
      }
   }
}
