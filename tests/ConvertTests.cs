namespace Color2Mif.Tests
{
   using System;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using Xunit;

   /// <summary>
   /// Converting a colour library through the Paradox ODBC driver: data/Colors.db (with
   /// COLORS.MB) holds a customer comment, a customer name, three colours of 31 doubles each
   /// (row r of the table holds r/10 + k/100 at k) and one colour whose BLOB is null;
   /// data/OTHER.DB holds an Alpha and a Number column.  Both were made once with pxlib.
   /// </summary>
   public class ConvertTests
   {
      /// <summary>
      /// The data folder, with its trailing separator, as Form1 passes it.
      /// </summary>
      private static readonly string m_dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data") + "/";

      [Fact]
      public void ConvertWritesEveryColourOfTheLibrary()
      {
         string folder = StartTests.NewFolder();
         CColorFactory factory = new CColorFactory(m_dataFolder, "Colors");
         Assert.True(factory.BuildColorList());
         CMifFactory mifFactory = new CMifFactory(folder + "\\", "colors.mif", "Colors", factory.CustomerName, factory.CustomerComment, factory.ColorList);
         Assert.True(mifFactory.BuildMifFile());

         string[] lines = File.ReadAllLines(Path.Combine(folder, "colors.mif"));
         Assert.Contains("COMP=Acme Paints", lines);
         Assert.Contains("ADD1=Comment for the library", lines);
         Assert.Equal(new[] { "NAME=10 B 6/2.0", "NAME=5 R 4/14", "NAME=N 9.5/" }, lines.Where(line => line.StartsWith("NAME=")));
         string[] angles = lines.Where(line => line.StartsWith("ANGL=")).ToArray();
         Assert.Equal(3, angles.Length);
         Assert.Equal("ANGL=45" + string.Concat(Enumerable.Range(0, 31).Select(k => string.Format(CultureInfo.InvariantCulture, " {0:f3}", 0.5 + k / 100.0))), angles[2]);
      }

      [Fact]
      public void TableOfAnotherShapeOrMissingTableGivesFalse()
      {
         Assert.False(new CColorFactory(m_dataFolder, "OTHER").BuildColorList());
         Assert.False(new CColorFactory(m_dataFolder, "Missing").BuildColorList());
      }
   }
}
