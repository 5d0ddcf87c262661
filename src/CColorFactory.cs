namespace Color2Mif
{
   using System;
   using System.Collections;
   using System.Data;
   using System.Data.OleDb;
   using System.Data.Odbc;

   /// <summary>
   /// This object is responsible for gathering reflectance data from the database
   /// and putting them in the local object's ColorList member for saving
   /// out to a .mif file.
   /// </summary>
   public class CColorFactory
   {
      #region Private Variables

      private string m_databasePath;
      private string m_databaseName;

      public ArrayList ColorList;
      public string CustomerName;
      public string CustomerComment;

      #endregion

      /// <summary>
      /// The constructor for the class.  This constructor will set the
      /// database information and create the ColorList array.
      /// The construction will not try to open the database, build the
      /// ColorList, or do anything else.
      /// </summary>
      /// <param name="databasePath"> The full system path (drive + path) 
      /// of the database.  
      /// Example: "C:\Data\Colors"</param>
      /// <param name="databaseName"> The name of the .db database file to 
      /// access.
      /// Example: "sample.db"</param>
      public CColorFactory( string databasePath, string databaseName )
      {
         m_databasePath = databasePath;
         m_databaseName = databaseName;
         ColorList = new ArrayList();
      }
      /// <summary>
      /// This method uses the database information that was entered through
      /// the constructor to open up the database, find and load the name of
      /// the database and the customer comment, and build the ColorList of
      /// CColor objects.
      /// </summary>
      /// <returns>false if an error occurred, true otherwise</returns>
      public bool BuildColorList()
      {
         OdbcConnection myOdbcConnection = null;
         OdbcDataReader myOdbcDataReader = null;
         try
         {
            myOdbcConnection = new OdbcConnection("Driver={Microsoft Paradox Driver (*.db )};DriverID=538;Fil=Paradox 5.X;DefaultDir=" + m_databasePath + ";Dbq=" + m_databasePath + ";CollatingSequence=ASCII");
            myOdbcConnection.Open();

            OdbcCommand myOdbcCommand = new OdbcCommand("SELECT * FROM " + m_databaseName, myOdbcConnection);
            myOdbcDataReader = myOdbcCommand.ExecuteReader();

            // The table must have exactly two columns, a text column first and a binary column
            // second. Any other shape returns false before any row is read.
            if (myOdbcDataReader.FieldCount != 2)
            {
               return false;
            }
            if (myOdbcDataReader.GetFieldType(0).ToString() != "System.String" ||
               myOdbcDataReader.GetFieldType(1).ToString() != "System.Byte[]")
            {
               return false;
            }

            // i counts the rows taken so far. The first row gives the customer comment, the second
            // gives the customer name, and every later row is one color, all in the order the
            // driver returns them.
            int i = 0;
            while (myOdbcDataReader.Read())
            {
               if (i == 0)
               {
                  CustomerComment = myOdbcDataReader.GetValue(0).ToString();
                  i++;
               }
               else if (i == 1)
               {
                  CustomerName = myOdbcDataReader.GetValue(0).ToString();
                  i++;
               }
               else
               {
                  object obj = myOdbcDataReader.GetValue(1);
                  // A color row whose second column is not a byte array (for example a null blob)
                  // is skipped, and i does not advance.
                  if (obj.GetType().ToString() == "System.Byte[]")
                  {
                     CColor myColor = new CColor(Convert.ToString(myOdbcDataReader.GetValue(0)));
                     byte[] curBytes = (byte[])obj;
                     // Each blob holds 31 doubles back to back, 8 bytes each, in machine byte
                     // order. Value k starts at byte k*8, so value 30 spans bytes 240–247 and a
                     // blob must be at least 248 bytes. A shorter blob makes BitConverter throw,
                     // and the catch below turns the whole build into false.
                     for (int reflIndex=0; reflIndex<31; reflIndex++)
                     {
                        // The index must be set before the value, because ReflValue writes the
                        // slot chosen by ReflIndex.
                        myColor.ReflIndex = reflIndex;
                        myColor.ReflValue = BitConverter.ToDouble( curBytes, reflIndex*8);
                     }
                     ColorList.Add( myColor );
                     i++;
                  }
               }
            }
            myOdbcDataReader.Close();
            myOdbcConnection.Close();

            return true;
         }
         catch (Exception)
         {
            // Any failure in opening, querying or converting ends up here. ColorList may already
            // hold colors from rows read before the failure.
            return false;
         }
         finally
         {
            // An early return or a failure leaves the reader and the connection open otherwise.
            if (myOdbcDataReader != null)
               myOdbcDataReader.Close();
            if (myOdbcConnection != null)
               myOdbcConnection.Close();
         }
      }
   }
}
