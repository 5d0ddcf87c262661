namespace Color2Mif
{
   using System;
   using System.Data.OleDb;
   using System.Data.Odbc;

   /// <summary>
   /// This object holds information about a single color and is used in various places
   /// during the data transfer process.  The reflectance data is treated like a 31-tuple.
   /// </summary>
   public class CColor
   {
      /// <summary>
      /// The name of the color.
      /// </summary>
      private string m_colorName;

      /// <summary>
      /// Constructor for the CColor
      /// </summary>
      /// <param name="colorName"> The name of the color that should be associated 
      /// with this CColor object.
      /// Example: "10 B 6/2.0"</param>
      public CColor( string colorName )
      {
         ColorName = colorName;
      }
      #region Reflectance Index/Value Handling

      /// <summary>
      /// Sets and gets the name of the color associated with this CColor object.
      /// Example: "10 B 6/2.0"
      /// </summary>
      public string ColorName
      {
         get
         {
            return m_colorName;
         }
         set
         {
            m_colorName = value;
         }
      }

      /// <summary>
      ///  An array of 31 double-precision values that hold the reflectances
      ///  of the particular color.
      /// </summary>
      double[] m_refls = new double[31];

      /// <summary>
      /// The index into the reflectances
      /// </summary>
      int m_reflIndex;

      /// <summary>
      /// Sets and returns the index for this reflectance.  0 corresponds
      /// to the first reflectance value, 1 to the second, etc.
      ///
      /// When setting the value, if the value is not between 0 and 30,
      /// inclusive, the index will be left unchanged.
      /// </summary>
      public int ReflIndex
      {
         get
         {
            return m_reflIndex;
         }
         set
         {
            // An out-of-range index is ignored without any error. The previously selected slot
            // stays current, and the next ReflValue call reads or writes that slot. The index
            // starts at 0.
            if (value >= 0 && value < 31)
               m_reflIndex = value;
         }
      }

      /// <summary>
      /// Sets and returns the reflectance value for a specific
      /// ReflIndex.
      /// </summary>
      public double ReflValue
      {
         get
         {
            // This reads the slot chosen by the last accepted ReflIndex. The array has a fixed
            // size of 31, and any slot that was never set reads as 0.
            return m_refls[m_reflIndex];
         }
         set
         {
            // Set ReflIndex first. Writing a value does not move the index, so consecutive writes
            // overwrite the same slot.
            m_refls[m_reflIndex] = value;
         }
      }
      #endregion
   }
}
