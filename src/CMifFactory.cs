namespace Color2Mif
{
   using System;
   using System.Collections;
   using System.Data.OleDb;
   using System.IO;
   using System.Data.Odbc;
   using System.Globalization;

   /// <summary>
   /// This object takes care of writing the contents of the ColorList
   /// to a .mif file.  Additionally, it fills out the [FILE INFO],
   /// [MEASUREMENT], [CUSTOMER], and [STANDARD] fields in the .mif file.
   /// </summary>
   public class CMifFactory
   {
      #region Private Variables

      private string m_outputDirectory;
      private string m_mifFilename;
      private string m_databaseName;
      private string m_customerName;
      private string m_customerComment;
      private ArrayList m_colorList;
      private StreamWriter m_fileStream = null;
      #endregion


      /// <summary>
      /// This constructor should be used to build a CMifFactory object.
      /// The parameters supplied should be obtained through
      /// the construction and use of a CColorFactory object.  In this way
      /// the values placed into all of the private variables of this
      /// object will be consistent with the values required for building
      /// the .mif file.
      /// </summary>
      /// <param name="outputDirectory"> The provided directory (including
      /// drive) that the .mif file should be written to.
      /// Example: "C:\Data\Colors"</param>
      /// <param name="mifFilename"> The name of the .mif file to be written
      /// to
      /// Example: "sample.mif"</param>
      /// <param name="databaseName"> The name of the database that the 
      /// reflectance data was obtained from
      /// Example: "sample.db"</param>
      /// <param name="customerName"> The name of the customer in this database.</param>
      /// <param name="customerComment"> The comment associated with the
      /// database by the original vendor.</param>
      /// <param name="colorList"> A colorList that should be in memory
      /// and contain the reflectance data that should be encapsulated 
      /// into the .mif file.
      /// </param>
      public CMifFactory( string outputDirectory, string mifFilename, 
         string databaseName, string customerName, string customerComment, 
         ArrayList colorList)
      {
         m_outputDirectory = outputDirectory;
         m_mifFilename = mifFilename;
         // The list is kept by reference, so changes made to it before BuildMifFile show up in the
         // file.
         m_colorList = colorList;
         m_databaseName = databaseName;
         m_customerName = customerName;
         m_customerComment = customerComment;

         // Now we need to trim off excess spaces.
         m_customerName = m_customerName.Trim();
         m_customerComment = m_customerComment.Trim();
      }
      
      /// <summary>
      /// The default constructor for this object.
      /// </summary>
      private CMifFactory()
      {
      }

      /// <summary>
      /// This method builds a .mif file at the directory specified with
      /// the filename requested.  The build process assumes that the
      /// CColorFactory object that gave it the data has run its
      /// BuildColorList method correctly.
      /// </summary>
      /// <returns>false if an error occurred, true otherwise</returns>
      public bool BuildMifFile()
      {

         // The sections are written in this order: [FILE INFO], [CUSTOMER], then one [STANDARD]
         // per color. Each standard carries its own [MEASUREMENT] lines and one reflectance line.
         // The first step that fails stops the build, and closes the file that it created.
         if (!CreateMifFile())
            return false;

         if (!FileInfoToMif())
            return CloseMifFile();

         if (!CustToMif())
            return CloseMifFile();


         //Iterate through all the .db colors and write them to the .mif file
         foreach (CColor myColor in m_colorList)
         {
            if (!StdToMif(myColor))
               return CloseMifFile();
         }

         // StreamWriter buffers its output, so the file is complete only after Close flushes it.
         if (m_fileStream != null)
            m_fileStream.Close();

         return true;
      }

      /// <summary>
      /// Create the .mif file in the specified directory.
      /// Currently we overwrite the .mif file if one is
      /// in the directory.
      /// </summary>
      /// <returns>true if successful, false otherwise.</returns>
      private bool CreateMifFile()
      {
         try
         {
            // This appends a backslash when one is missing, so "C:\Data\Colors" plus "sample.mif"
            // gives "C:\Data\Colors\sample.mif". An empty directory string makes Substring throw,
            // and the method returns false.
            if (m_outputDirectory.Substring(m_outputDirectory.Length-1,1) != "\\")
            {
               m_outputDirectory += "\\";
            }
            string strFileName = m_outputDirectory + m_mifFilename;

            // to Replace, we can just open the stream with 'false'
            m_fileStream = new StreamWriter(strFileName, false);
            return true;
         }
         catch (Exception)
         {
            return false;
         }
      }
      /// <summary>
      /// Closes the .mif file after a failed step, so that it is not left open and the lines
      /// written so far are flushed.  The build has failed already, so a Close that cannot
      /// flush them is not reported again.
      /// </summary>
      /// <returns>false, the result of the failed build.</returns>
      private bool CloseMifFile()
      {
         try
         {
            m_fileStream.Close();
         }
         catch (Exception)
         {
         }
         return false;
      }
      // Write the [FILE INFO] portion of the mif file; everything in here is some essential
      // header material.
      private bool FileInfoToMif( )
      {
         // Using &= keeps writing the remaining lines after a failed one, but the method still
         // reports failure overall.
         bool bRC = true;

         if (m_fileStream == null)
            return false;

         try
         {
            bRC &= WriteLine("[FILE INFO]");
            bRC &= WriteLine("VERSION=Version 2000");
            bRC &= WriteLine("TIME=0");
            bRC &= WriteLine("ANGLE=45");
            bRC &= WriteLine("SOURCE=ATS200");
            return bRC;
         }
         catch (Exception)
         {
            return false;
         }
      }
      // Write the [CUSTOMER] portion of the mif file.  Here, the important part is putting the
      // m_customerName into the COMP space (the 'name' portion of company).
      private bool CustToMif( )
      {
         bool bRC = true;

         if (m_fileStream == null)
            return false;

         try
         {
            bRC &= WriteLine("[CUSTOMER]");
            bRC &= WriteLine("IDNT=1");
            bRC &= WriteLine("COMP=" + m_customerName);
            // The customer comment is written into ADD1. The remaining address and contact keys
            // are still written, with empty values.
            bRC &= WriteLine("ADD1=" + m_customerComment);
            bRC &= WriteLine("ADD2=");
            bRC &= WriteLine("CITY=");
            bRC &= WriteLine("STAT=");
            bRC &= WriteLine("ZIPC=");
            bRC &= WriteLine("COUN=");
            bRC &= WriteLine("PROV=");
            bRC &= WriteLine("CONT=");
            bRC &= WriteLine("PHON=");
            bRC &= WriteLine("FAXN=");
            bRC &= WriteLine("EMAIL=");

            return bRC;
         }
         catch (Exception)
         {
            return false;
         }
      }
      // Write the [STANDARD] portions of the mif.
      private bool StdToMif( CColor myColor)
      {
         bool bRC = true;
         if (m_fileStream == null)
            return false;

         try
         {
            bRC &= WriteLine("[STANDARD]");
            // This uses the same value as IDNT in the [CUSTOMER] section.
            bRC &= WriteLine("CUST=1");
            bRC &= WriteLine(String.Format("NAME={0}",myColor.ColorName));
            bRC &= WriteLine("DESC=Original Data");
            bRC &= MeasToMif();
            bRC &= ReflToMif(myColor);
            return bRC;
         }
         catch (Exception)
         {
            return false;
         }
      }
      /// <summary>
      /// This routine writes the [MEASUREMENT] section for a standard.
      /// The TIME= value is the number of minutes since Jan 1, 1990, counted
      /// with 31-day months and a fixed day offset.
      /// </summary>
      private bool MeasToMif( )
      {
         bool bRC = true;
         if (m_fileStream == null)
            return false;
         try
         {
            DateTime dt = System.DateTime.Now;
            // The clock reads local time, and it is read again for every standard, so standards in
            // one file can carry different TIME values. For example, 10 years, 2 months, 4 days
            // and 14 h 30 min past the base gives 5,356,800 + 89,280 + 5,760 + 840 + 30 + 46,080 =
            // 5,498,790. One year adds 535,680, so an int holds this value for about 4,000 years.
            int theTime =
             (dt.Year - 1990) * 12 * 31 * 24 * 60 + // convert years
             (dt.Month - 1) * 31 * 24 * 60 +            // convert months
             (dt.Day - 1) * 24 * 60 +                 // convert days
             dt.Hour * 60 +                           // convert hours
             dt.Minute     +                          // convert minutes
             32 *24*60;                               // 32 day offset
            bRC &= WriteLine("[MEASUREMENT]");
            bRC &= WriteLine(String.Format("TIME={0:D}",theTime));
            bRC &= WriteLine("TYPE=S");
            bRC &= WriteLine("APER=0");
            bRC &= WriteLine("CAGE=0");
            bRC &= WriteLine("AVGS=1");
            bRC &= WriteLine("INST=968");
            return bRC;
         }
         catch (Exception)
         {
            return false;
         }
      }
      // Write the reflectance values to the mif.

      private bool ReflToMif( CColor theColor)
      {
         string strRefls;

         bool bRC = true;
         if (m_fileStream == null)
            return false;


         try
         {

            strRefls = "ANGL=45";
            // All 31 values go on the single ANGL line, each preceded by a space, in index order 0
            // to 30.
            for (int i = 0; i < 31; i++)
            {
               theColor.ReflIndex=i;
               strRefls += FormatRefl(theColor.ReflValue);
            }
            bRC &= WriteLine(strRefls);
            return bRC;
         }
         catch (Exception)
         {
            return false;

         }
      }
      /// <summary>
      /// This method gets a value input from an external parameter, where the value should be
      /// between 0 and 1 and reformats it as a string with 3 decimal places that should
      /// be written to the output mif file.
      /// </summary>
      /// <param name="dRefl"> A reflectance value to appear in the mif file</param>
      private string FormatRefl(double dRefl)
      {
         // The invariant culture keeps a period as the decimal separator on any machine locale.
         // Values are rounded, not clamped: 0.4567 gives " 0.457", and 1.2 gives " 1.200".
         return String.Format(NumberFormatInfo.InvariantInfo,
          " {0:f3}", dRefl);
      }

      /// <summary>
      /// Write a string to the output file.  Before it writes, the method checks to 
      /// be sure that the files are open, here represented by m_fileStream.  If that
      /// object references null, it returns false.  Otherwise, it tries to write the line
      /// and returns true or false as appropriate.
      /// </summary>
      /// <param name="sOut">The string to write</param>
      private bool WriteLine(String sOut)
      {
         if (m_fileStream == null)
            return false;
         try
         {
            m_fileStream.WriteLine(sOut);
            return true;
         }
         catch (Exception)
         {
            return false; 
         }
      }
   }

}
