/*
 * Turns comma-separated text into typed values: arrays of numbers, bytes or strings, a Color, a
 * Font, or an enum value. Every array getter goes through SplitData, then parses each piece on its
 * own with the number format of Misc.EnUk. GetColorARGB builds on GetBytes, and GetFont builds on
 * GetStrings. No parse is guarded, so bad input raises the parser's own exception to the caller.
 */
namespace SystemUtility
{
    using System;
    using System.Drawing;
    using System.Globalization;

    public static class CSVDataConverter
    {
        /// <summary>
        /// The separator is used by every array getter and, through GetStrings, by GetFont. A comma
        /// inside a value, such as a thousands separator, therefore splits that value in two.
        /// </summary>
        public static readonly char CSVDataSeperator = ',';

        /// <summary>
        /// Takes the first four numbers as alpha, red, green and blue, each 0 to 255 because they
        /// parse as bytes. "255,0,128,0" gives an opaque colour with green 128. Fewer than four
        /// numbers throws IndexOutOfRangeException, and any extras are ignored.
        /// </summary>
        public static Color GetColorARGB(string pData)
        {       
            byte[] Cols = GetBytes(pData);
            Color c = Color.FromArgb(Cols[0], Cols[1], Cols[2], Cols[3]);
            return c;
        }

        /// <summary>
        /// Each piece parses with NumberStyles.Any in the Misc.EnUk number format. An empty input
        /// still yields one empty piece, which throws FormatException.
        /// </summary>
        public static double[] GetDoubles(string pData)
        {
            string[] parts = SplitData(pData);
            double[] values = new double[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = double.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        /// <summary>
        /// Fields are read in order by a running index: face name, size, zero or more FontStyle
        /// names, a GraphicsUnit name, a GDI charset byte and a bool. "Arial, 9.75, Bold, Italic,
        /// Point, 0, False" gives 9.75 point bold italic Arial. A missing field throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static Font GetFont(string pData)
        {
            string[] S = GetStrings(pData);
            string strFName;
            // A first token holding '=' is read as key=name, optionally closed by ']'.
            // "Name=Arial]" gives "Arial".
            if (S[0].Contains("="))
            {
                strFName = (S[0].TrimEnd(new[] { ']' })).Split(new[] { '=' })[1];
            }
            else
            {
                strFName = S[0];
            }
            
          
            // Size
           int index=1; 
           string strN = S[index];

            index+=1;

            float fltFSize = float.Parse(strN, Misc.EnUk);

            // Font Options.
            FontStyle FSFontStyle = FontStyle.Regular;

            bool blnMoreFontStyles = true;
            // The first token that is not an exact, case-sensitive style name ends the loop and is
            // left for the unit. With no style listed the style stays Regular, which is zero and
            // changes nothing when ORed in.
            while (blnMoreFontStyles)
            {
                strN = S[index].Trim();

                blnMoreFontStyles = ((strN == FontStyle.Regular.ToString() |
                                          strN == FontStyle.Bold.ToString() |
                                          strN == FontStyle.Italic.ToString() |
                                          strN == FontStyle.Strikeout.ToString() |
                                          strN == FontStyle.Underline.ToString()));
                if (blnMoreFontStyles)
                {
                    FSFontStyle |= (FontStyle)(Enum.Parse(typeof(FontStyle), strN));
                    index += 1;
                }
            }

            // UnitOfMeasureA UnitOfMeasure As GraphicsUnit

            strN = S[index];
            index += 1;

            GraphicsUnit FSUnitOfMeasure = (GraphicsUnit)(Enum.Parse(typeof(GraphicsUnit), strN));

            // GdiVCharSet A GdiVCharSet As Byte

            strN = S[index];
            index += 1;
            byte FSGdiVCharset = byte.Parse(strN, Misc.EnUk);

            // gdiVerticalFont As Boolean
            strN = S[index];
            index += 1;

            bool blnGdiVerticalFont = bool.Parse(strN);

            Font FSFont = new Font(strFName, fltFSize, FSFontStyle, FSUnitOfMeasure, FSGdiVCharset, blnGdiVerticalFont);

            return FSFont;
        }

        public static float[] GetFloats(string pData)
        {
            string[] parts = SplitData(pData);
            float[] values = new float[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = float.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        public static int[] GetInts(string pData)
        {
            string[] parts = SplitData(pData);
            int[] values = new int[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = int.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        /// <summary>
        /// As GetDoubles, but a value outside 0 to 255 throws OverflowException.
        /// </summary>
        public static byte[] GetBytes(string pData)
        {
            string[] parts = SplitData(pData);
            byte[] values = new byte[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = byte.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        /// <summary>
        /// Pieces are not trimmed one by one, so "a, b" yields "a" and " b".
        /// </summary>
        public static string[] GetStrings(string pData)
        {
            return SplitData(pData);
        }

        /// <summary>
        /// Parses the whole string without splitting, so Enum.Parse's own comma-separated flag
        /// names apply. Matching is case-sensitive.
        /// </summary>
        public static T GetEnum<T>(string pData)
        {
            return (T)Enum.Parse(typeof(T), pData);
        }

        public static short[] GetShorts(string pData)
        {
            string[] parts = SplitData(pData);
            short[] values = new short[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = short.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        /// <summary>
        /// A negative value throws OverflowException, and so do values above 65535.
        /// </summary>
        public static ushort[] GetUShorts(string pData)
        {
            string[] parts = SplitData(pData);
            ushort[] values = new ushort[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = ushort.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        public static uint[] GetUInts(string pData)
        {
            string[] parts = SplitData(pData);
            uint[] values = new uint[parts.Length];
            int index = 0;
            foreach (string part in parts)
            {
                values[index] = uint.Parse(part, NumberStyles.Any, Misc.EnUk.NumberFormat);
                index++;
            }
            return values;
        }

        /// <summary>
        /// Trims whitespace, then removes every trailing comma before splitting: " 1,2,3,, " gives
        /// 1, 2 and 3. Empty pieces in the middle stay, so "1,,2" gives three pieces.
        /// </summary>
        private static string[] SplitData(string pData)
        {
            Char[] delim = new[] { CSVDataSeperator };
            return pData.Trim().TrimEnd(delim).Split(delim);
        }
    }
}
