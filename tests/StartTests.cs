/*
 * Tests of starting the program. One test writes INI files into a temporary folder, points the
 * working folder and WinDir at it, reads the culture through Form1's private GetCultureFromIniFile
 * by reflection and checks the paths the form shows. The other checks how INIFile matches names,
 * trims values and falls back to defaults.
 */
namespace Color2Mif.Tests
{
   using System;
   using System.Globalization;
   using System.IO;
   using System.Reflection;
   using AlraLio.Localization;
   using AlraLio.Utility.IniFile;
   using Xunit;

   /// <summary>
   /// Starting the program: the INI files that Main and Form1 read, and the window they fill.
   /// </summary>
   public class StartTests
   {
      /// <summary>
      /// Makes a new folder for a test's files.
      /// </summary>
      internal static string NewFolder()
      {
         // A new GUID name keeps the folders of different tests and runs apart; ConvertTests uses
         // it too.
         string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
         Directory.CreateDirectory(folder);
         return folder;
      }

      [Fact]
      public void FormShowsTheLibraryPathOfTheIniFiles()
      {
         // The ATS path is upper-cased by Form1, so it is given relative to the working folder.
         string folder = NewFolder();
         Directory.CreateDirectory(Path.Combine(folder, "WIN"));
         Directory.CreateDirectory(Path.Combine(folder, "ATS"));
         File.WriteAllText(Path.Combine(folder, "ATSII.ini"), "[Default]\nCulture=de-DE\n");
         File.WriteAllText(Path.Combine(folder, "WIN", "AlraLio.ini"), "[Applications]\nATS32=ats\\Ats32.exe\n");
         File.WriteAllText(Path.Combine(folder, "ATS", "ATS32.INI"), "[Options]\nLibraryPath=c:\\ats\\lib\n");
         // ATSII.ini lies in the working folder and AlraLio.ini under WIN, so both settings come
         // before the culture is read and the form is built; both change the whole process.
         Environment.CurrentDirectory = folder;
         Environment.SetEnvironmentVariable("WinDir", Path.Combine(folder, "WIN"));

         // NonPublic and Static find the private static method; Invoke with a null target gives
         // the culture name from ATSII.ini.
         MethodInfo getCulture = typeof(Form1).GetMethod("GetCultureFromIniFile", BindingFlags.NonPublic | BindingFlags.Static);
         CultureManager.SetCurrentCulture(new CultureInfo((string)getCulture.Invoke(null, null)));
         Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);
         using (Form1 form = new Form1())
         {
            form.Show();
            Assert.Equal("C:\\ATS\\LIB\\", form.Controls["txtDatabaseFile"].Text);
            Assert.Equal("C:\\", form.Controls["txtMifFileLocation"].Text);
            form.Close();
         }
      }

      [Fact]
      public void IniFileMatchesNamesWithoutCaseAndFallsBackToTheDefault()
      {
         string folder = NewFolder();
         File.WriteAllText(Path.Combine(folder, "test.ini"), "[Other]\nKey=other\n\n[ Options ]\n; comment\nLibraryPath = C:\\Lib \nEmpty=\n");
         INIFile ini = INIFileFactory.CreateSpecifiedDirectoryINIFile(folder, "test.ini");
         // "[ Options ]" trims to Options and matches OPTIONS without case; " C:\Lib " trims to
         // C:\Lib.
         Assert.Equal("C:\\Lib", ini.GetString("OPTIONS", "librarypath", "default"));
         // An empty value after "=" comes back as "", not the default.
         Assert.Equal("", ini.GetString("Options", "Empty", "default"));
         // Key lies only in [Other], so it isn't found in Options.
         Assert.Equal("default", ini.GetString("Options", "Key", "default"));
         Assert.Equal("default", ini.GetString("Missing", "LibraryPath", "default"));
         // With no file, File.Exists fails and the default returns at once.
         Assert.Equal("default", INIFileFactory.CreateSpecifiedDirectoryINIFile(folder, "missing.ini").GetString("Options", "LibraryPath", "default"));
      }
   }
}
