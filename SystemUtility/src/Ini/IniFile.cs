using SystemUtility;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace SystemUtility.Ini
  {
    /// <summary>
    /// The base ini file version
    /// </summary>
    [Serializable]
    public class IniFile
      : SysObject
      , IIniFile 
      , IIniable
      {
        /// <summary>
        /// Creates a <see cref="IIniFile"/> from the given path.
        /// </summary>
        /// <param name="pFile"></param>
        /// <returns></returns>
        public static IIniFile FromIniFile(FileInfo pFile)
          {
            if (pFile == null)
              {
                throw new ArgumentNullException ("pFile");
              }
            return IniFile.FromIniFile (pFile.FullName);
          }

        /// <summary>
        /// Builds the full ini text of the given ini file, one line per ini line.
        /// </summary>
        /// <param name="pIni">The ini file to write out.</param>
        /// <returns>The ini text.</returns>
        public static string ToFullIniString (IIniFile pIni)
          {
          if (pIni == null)
            {
              throw new ArgumentNullException ("pIni");
            }

          StringBuilder lBuilder = new StringBuilder ();            

            foreach (IniLine lLine in pIni.Lines)
              {
                lBuilder.AppendLine (lLine.ToLine ());
              }
          return lBuilder.ToString ();
          }
        
        /// <summary>
        /// Creates a <see cref="IIniFile"/> from the ini file at the given path, using the default separators.
        /// <seealso cref="IniFile.IniTokenSeperators"/>
        /// </summary>
        /// <param name="pPath"></param>
        /// <returns></returns>
        public static IIniFile FromIniFile (string pPath)
          {
            return IniFile.FromIniFile (pPath, IniTokenSeperators);
          }

        public static IIniFile FromIniFile (string pPath, char[] pIniTokenSeperators)
          {
            // throws exceptions
            if (string.IsNullOrEmpty (pPath))
              {
                if (pPath == null)
                  {
                    throw new ArgumentNullException ("pPath");
                  }
                else
                  {
                    throw new ArgumentException ("The path cannot be empty.", "pPath");
                  }
              }
            if (!File.Exists (pPath))
              {
                throw new FileNotFoundException ("The ini file path does not exist");
              }

            // read
            string[] lData = File.ReadAllLines (pPath);

            // create
            return IniFile.FromIniFile (pPath, lData, pIniTokenSeperators);
          }

        public static IIniFile FromIniFile (string pName, string[] pIniLines)
          {
            return FromIniFile (pName, pIniLines, IniFile.IniTokenSeperators);
          }

        public static IIniFile FromIniFile (string pName, string[] pIniLines, char[] pIniTokenSeperators)
          {
            IniFile lFile = new IniFile(pName);
            IniLine lLine;
            string[] lTokens;
            string lName;
            string lData;
            int lLineCount=0;
            int lFileLineNo=0;
            string lMessage;

            foreach (string llData in pIniLines)
              {
                lFileLineNo++;
                string lLineData = llData.Trim ();
                // valid
                if (!(lLineData.Trim () == string.Empty))
                {
                if (lLineData.StartsWith ("["))
                  {
                    // Check to see if it is a section.
                    if (!lLineData.EndsWith ("]"))
                      {
                        lMessage= string.Format ("Line No. {0} in ini file {1} seems to be a section header but does not end with \"]\".", lFileLineNo.ToString(), pName);
                        throw new IniException (lMessage);
                      }
                    // set properties
                    lName = lLineData.Trim ('[', ']');
                    lLine = new IniLine (lLineCount, lName, string.Empty, true);                    
                  }
                else
                  {
                    // Check to see if it is data.
                    lTokens = lLineData.Split (pIniTokenSeperators, 2);
                    if (lTokens.Length != 2)
                      {
                        lMessage = string.Format ("Line No. {0} in ini file {1} seems to be a data line but there is no = token.", lFileLineNo.ToString (), pName);
                        throw new IniException (lMessage);
                      }
                    // set properties
                    lName = lTokens[0];
                    lData = lTokens[1];
                    lLine = new IniLine (lLineCount, lName, lData, false);
                  }

                // Add the line
                lFile.Lines.Add (lLine);        
                lLineCount++;
                }
              }
            
            return lFile;
          }

        /// <summary>
        /// The inner lines collection.
        /// </summary>
        private readonly IniLineCollection mLines = new IniLineCollection ();
        
        /// <summary>
        /// The ini files name.
        /// </summary>
        private string mName;        

        /// <summary>
        /// glazy constructor.
        /// </summary>
        protected IniFile()
          {

          }        

        /// <summary>
        /// Creates a new <see cref="IniFile"/>.
        /// </summary>
        public IniFile (string pName)
          : this ()
          {                        
            this.mName = pName;            
          }        

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="pIni"></param>
        public IniFile(IIniFile pIni)
          : this(pIni, pIni.Name)
          {
          }

        /// <summary>
        /// Copies the lines from the given file into this new file and gives it a new name.        
        /// </summary>
        /// <param name="pIni"></param>
        /// <param name="pName"></param>
        protected IniFile (IIniFile pIni, string pName)
          : this(pName)
          {
            foreach (IIniLine lLine in pIni.Lines)
              {
                IIniLine lSubLine = new IniLine (lLine);
                this.Lines.Add (lSubLine);
              }
          }

        /// <summary>
        /// Gets the collection of lines that this instance has in its file.
        /// </summary>
        public IIniFileCollection Lines 
          {
            get 
              {
                return this.mLines;
              }
          }

        public string Name
          {
            get 
              {
                return this.mName;
              }
          }

        public string ShortName
          {
            get 
              {
                // Only backslash is treated as a separator; "C:\x\conf.ini" gives "conf", while a
                // name without a backslash is returned whole, extension included.
                string lShortName;
                if (string.IsNullOrEmpty (this.mName))
                  {
                    lShortName = this.mName;
                  }
                else
                  {
                    if (this.mName.Contains ("\\"))
                      {
                        string[] lParts = this.mName.Split ('\\');
                        string lFileName = lParts [lParts.Length - 1];
                        int lIndex = lFileName.LastIndexOf ('.');
                        // An index of 0 means a leading dot, as in ".ini", which is kept as the
                        // whole name.
                        if (lIndex > 0)
                          {
                            lShortName = lFileName.Substring (0, lIndex);
                          }
                        else
                          {
                            lShortName = lFileName;
                          }
                      }
                    else
                      {
                        lShortName = this.mName;
                      }
                  }
                return lShortName;
              }
          }

        /// <summary>
        /// Writes this ini file to the given path
        /// </summary>
        /// <param name="pPath"></param>
        public void Write (string pPath)
          {
            using (FileStream oIniFileS = File.Create(pPath))
              {
                this.Write(oIniFileS);
                oIniFileS.Flush();
              }
          }

        public void Write (Stream pStream)
          {
            OnBeforeWrite ();

            // The writer is not disposed so the caller's stream stays open; the Flush below is
            // what pushes the text out.
            StreamWriter oIniStreamW = new StreamWriter(pStream);
            string oIniF;
            // Every line is cast to IniLine, so a collection holding another IIniLine type throws
            // InvalidCastException here.
            foreach(IniLine oIniLine in this.Lines)
              {
                oIniF = oIniLine.ToLine ();
                oIniStreamW.WriteLine(oIniF);
              }
            
            oIniStreamW.Flush ();
          }

        /// <summary>
        /// Return this ini file as a string.
        /// </summary>
        /// <returns></returns>
        public string WriteToString ()
          {
            string lRetVal = string.Empty;

            using (MemoryStream lMstream = new MemoryStream ())
            // box the inifile to a string
              {
                Write (lMstream);
                lMstream.Flush ();
                // use librarys encoding to extrac strings from the memory stream
                byte[] lDataS = lMstream.GetBuffer ();
                // The writer emits UTF-8 without a byte order mark, so it is decoded as UTF-8.
                lRetVal = Encoding.UTF8.GetString (lDataS, 0, (int)lMstream.Position);  
              }

            return lRetVal;
          }

        /// <summary>
        /// Checks to see if there is a property with the given name.
        /// </summary>
        /// <param name="pName"></param>
        /// <returns></returns>
        public bool HasProperty (string pName)
          {
            return (pName!=null) && (Lines.Contains (pName));
          }

        /// <summary>
        /// Gets the string value of a property using its name.
        /// </summary>
        /// <param name="pName">The name of the property</param>
        /// <param name="pDefaultValue">The string that will be returned if the property does not exist</param>
        /// <returns>The string value of a property</returns>
        public string GetProperty(string pName, string pDefaultValue)
          {
            if (pName == null)
              {
                throw new ArgumentNullException ("pName");
              }

            string lVal;
            if (this.HasProperty (pName))
              {
                IIniLine lLine = Lines [pName];
                // Data is trimmed on read, while the default value is also trimmed, so both paths
                // give the same form.
                lVal = lLine.Data== null?string.Empty:lLine.Data.Trim();
              }
            else
              {
                // A null default marks the property as required: its absence is logged as an error
                // and empty text is returned.
                if (pDefaultValue != null)
                  {
                    lVal = pDefaultValue.Trim (); 
                  }
                else
                  {
                    string lMessage = string.Format ("The property '{0}' does not exist in this ini instance.", pName);
                    LogError (lMessage);
                    lVal = string.Empty;
                  }
              }
            return lVal;
          }

        /// <summary>
        /// Removes a given property from the ini file.
        /// </summary>
        /// <param name="pName">The name of a property to remove.</param>
        /// <returns>True if the property existed and was removed, false otherwise.</returns>
        public bool RemoveProperty (string pName)
          {
            bool lSucc = this.HasProperty (pName);
            if (lSucc)
              {
                IIniLine lLine = this.Lines [pName];
                // Removes the first line with this name only; any later duplicates stay.
                lSucc = this.Lines.Remove (lLine);                
              }
            return lSucc;
          }

        /// <summary>
        /// Creates a hashtable of the ini file.
        /// </summary>
        /// <returns></returns>
        public IDictionary ToDictionary ()
          {
            return this.mLines.ToHashtable ();
          }

        /// <summary>
        /// Creates a new line for this ini file instance and adds it to its collection of lines.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <param name="pPropValue"></param>
        /// <returns></returns>
        public IIniLine NewLine (string pPropName, string pPropValue)
          {
            // The ordinal is the current count, so after a removal it can equal an existing key
            // and Add throws.
            IIniLine lIni = new IniLine (this.Lines.Count, pPropName, pPropValue, false);
            this.Lines.Add (lIni);
            return lIni;
          }

        /// <summary>
        /// Overload method. Creates a new line for this ini file instance and adds it to its collection of lines.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        public IIniLine NewLine (string pPropName)
          {
            return NewLine (pPropName, string.Empty);
          }

        /// <summary>
        /// Thids ini file as a string array, with each index being another line in the ini file.
        /// The string is in the proper format for a .ini file.
        /// </summary>
        /// <returns></returns>
        public virtual string[] ToStringArray()
          {
            string[] lArray = new string[this.Lines.Count];
            string lLineStr;
            int i = 0;

            foreach (IniLine lLine in this.Lines)
              {
                lLineStr = lLine.ToLine ();
                lArray [i] = lLineStr;                
                ++i;
              }
            return lArray;
          }

        public void SetName (string pName)
          {
            this.mName = pName;
          }

        /// <summary>
        /// Invoked on this instance before the data is written to the stream.
        /// </summary>
        protected virtual void OnBeforeWrite ()
          {

          }
    
        /// <summary>
        /// Checks to see if a line exists, can be overriden for more checks.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected bool AssertLineExists(string pPropName)
          {
            bool lCheck = (!string.IsNullOrEmpty(pPropName)) && Lines.Contains (pPropName);

            if (!lCheck)
              {
                // The format string has no {0}, so the property name never appears in this
                // warning.
                string lMessage = string.IsNullOrEmpty (pPropName) ? "AssertLineExists :: There is no property name (Empty name was recieved" : string.Format ("AssertLineExists :: the given property name is not in the Ini file", pPropName);
                this.LogWarning (lMessage);
              }

            return lCheck;
          }
        
        #region Getters

        /// <summary>
        /// Retrives a boolean value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual bool GetBool(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            if (AssertLineExists (pPropName))
              {
                string lData = Lines[pPropName].Data;
                // Missing properties give false without throwing, but present text that is neither
                // true nor false throws.
                if (Misc.IsFalseString (lData))
                  {
                    return false;
                  }
                else if (Misc.IsTrueString (lData))
                  {
                    return true;
                  }
                else
                  {
                    throw new ArgumentException (string.Format ("The data is not a boolean value. Given :: {0}", lData));
                  }
              }
            return false;
          }

        /// <summary>
        /// Retrives a integer value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual int GetInt(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);
            
            // get
            int lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                // The parse result is ignored, so text that does not parse returns 0, while a
                // missing property returns -1.
                int.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                lIntValue = -1;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a unsigned integer value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual uint GetUInt(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            uint lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                uint.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                // For unsigned types a missing property and unparsable text both give 0 and cannot
                // be told apart.
                lIntValue = 0;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a unsigned short value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual ushort GetUShort (string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            ushort lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                ushort.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                lIntValue = 0;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a double value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual double GetDouble(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            double lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;
                
                // NumberStyles.Any allows thousands separators and currency symbols in the en-UK
                // format.
                double.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                lIntValue = -1;
              }           

            return lIntValue;
          }

        /// <summary>
        /// Retrives a float value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual float GetFloat (string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            float lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                float.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                lIntValue = -1;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a byte value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual byte GetByte(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            byte lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                byte.TryParse (lStrValue, NumberStyles.Any, Misc.EnUk.NumberFormat, out lIntValue);
              }
            else
              {
                lIntValue = 0;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a DateTime value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual DateTime GetDateTime(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);

            // get
            DateTime lIntValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                string lStrValue = lLine.Data;

                // Unparsable text gives DateTime.MinValue, the same value as a missing property.
                DateTime.TryParse (lStrValue, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out lIntValue);
              }
            else
              {
                lIntValue = DateTime.MinValue;
              }

            return lIntValue;
          }

        /// <summary>
        /// Retrives a string value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual string GetString(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            bool lIsAssert = Lines.Contains (pPropName);
            
            // get
            string lStrValue;
            if (lIsAssert)
              {
                IIniLine lLine = Lines[pPropName];
                lStrValue = lLine.Data;
              }
            else
              {
                lStrValue = string.Empty;
              }

            return lStrValue;
          }

        /// <summary>
        /// Retrives a Guid value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual Guid GetGuid(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            
            // get
            if (this.AssertLineExists (pPropName))
              {
                byte[] lBytes = GetBytes (pPropName);

                // Short input is right-aligned with leading zeros up to 16 bytes; example: bytes
                // {1,2} become fourteen zeros then 1, 2. More than 16, or none, makes the Guid
                // constructor throw.
                if (lBytes.Length > 0 && lBytes.Length < 16)
                  {
                    byte[] lNewBytes = new byte[16];

                    for (int i = 0; i < lBytes.Length; i++)
                      {
                        lNewBytes[16 - lBytes.Length + i] = lBytes[i];
                      }
                    lBytes = lNewBytes;
                  }

                return new Guid (lBytes);
              }

            return Guid.Empty;
          }

        /// <summary>
        /// Retrives a Guid value
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual Guid GetGuidHex (string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }

            // get
            if (this.AssertLineExists (pPropName))
              {
                char[] lData = Lines[pPropName].Data.ToCharArray ();
                byte[] lBytes = new byte[lData.Length / 2];                

                // An odd character count drops the last character; "abc" gives one byte from "ab".
                for (int i = 0; i + 1 < lData.Length; i += 2)
                  {
                    string lStr = new string(lData, i, 2);
                    // A non-hex pair throws FormatException rather than returning Guid.Empty.
                    lBytes[i / 2] = byte.Parse (lStr, NumberStyles.HexNumber, Misc.EnUk.NumberFormat);                    
                  }


                if (lBytes.Length > 0 && lBytes.Length < 16)
                  {
                    byte[] lNewBytes = new byte[16];

                    for (int i = 0; i < lBytes.Length; i++)
                      {
                        lNewBytes[16 - lBytes.Length + i] = lBytes[i];
                      }
                    lBytes = lNewBytes;
                  }


                return new Guid (lBytes);
              }

            return Guid.Empty;
          }

        /// <summary>
        /// Retrives a comma seperated array of integers ('Width=1024,768,1200,128' => int[]{1024,768,1200,128};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual int[] GetInts(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            
            // get
            if(this.AssertLineExists(pPropName))
              {
                return CSVDataConverter.GetInts (Lines[pPropName].Data);
              }

            return new int[]{};
          }

        /// <summary>
        /// Retrives a comma seperated array of unsigned integers ('Width=1024,768,1200,128' => uint[]{1024,768,1200,128};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual uint[] GetUInts(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            // get
            if(this.AssertLineExists(pPropName))
              {
                return CSVDataConverter.GetUInts (Lines[pPropName].Data);
              }

            return new uint[]{};
          }

        /// <summary>
        /// Retrives a comma seperated array of bytes ('Width=122,96,68' => byte[]{122,96,68};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual byte[] GetBytes(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            // get
            if (this.AssertLineExists (pPropName))
              {
                return CSVDataConverter.GetBytes (Lines[pPropName].Data);
              }

            return new byte[]{};
          }

        /// <summary>
        /// Retrives a comma seperated array of strings ('one=1024,768,1200,128' => string[]{"1024","768","1200","128"};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual string[] GetStrings(string pPropName)
          {
            // do checks
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            // get
            if (this.AssertLineExists (pPropName))
              {
                return CSVDataConverter.GetStrings (Lines[pPropName].Data);
              }

            return new string[]{};
          }

        /// <summary>
        /// Retrives a comma seperated array of doubles ('value=1024,768,1200,128' => double[]{1024,768,1200,128};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual double[] GetDoubles (string pPropName)
          {
            // get
            if (this.AssertLineExists (pPropName))
              {
                return CSVDataConverter.GetDoubles (Lines[pPropName].Data);
              }

            return new double[]{};
          }

        /// <summary>
        /// Retrives a comma seperated array of floats ('value=1024,768,1200,128' => float[]{1024f,768f,1200f,128f};).<br />
        /// if the delimeter is not found a 1 sized array is returned containing the raw line.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <returns></returns>
        protected virtual float[] GetFloats (string pPropName)
          {
            // get
            if (this.AssertLineExists (pPropName))
              {
                return CSVDataConverter.GetFloats (Lines[pPropName].Data);
              }

            return new float[]{};
          }

        #endregion
        
        #region Setters

        /// <summary>
        /// Sets the property of the ini file to the value given.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <param name="pVal"></param>
        protected void SetDouble(string pPropName, double pVal)
          {
            this.SetDouble (pPropName, pVal, "");
          }

        /// <summary>
        /// Sets the property of the ini file to the value given with formating.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <param name="pVal"></param>
        protected void SetDouble(string pPropName, double pVal, string pFormat)
          {
            string lorign = pVal.ToString(pFormat, Misc.EnUk.NumberFormat);

            this.SetPropertySafe (pPropName, lorign);
          }

        /// <summary>
        /// Sets the property of the ini file to the value given.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <param name="pVal"></param>
        protected void SetInt(string pPropName, int pVal)
          {
            string lorign = pVal.ToString (Misc.EnUk.NumberFormat);
            this.SetPropertySafe (pPropName, lorign);
          }

        /// <summary>
        /// Sets the property of the ini file to the string provided.
        /// </summary>
        /// <param name="pPropName"></param>
        /// <param name="pValue"></param>
        protected void SetPropertySafe(string pPropName, string pValue)
          {
            if (pPropName == null)
              {
                throw new ArgumentNullException ("pPropName");
              }
            // Null values are stored as empty text so lines never carry null data.
            string lValue = pValue == null ? string.Empty : pValue;

            if (this.Lines.Contains (pPropName))
              {
                this.Lines [pPropName].Data = lValue;                
              }
            else
              {
                // The ordinal is the current count, as in NewLine, so a removal before this can
                // cause a key clash.
                IniLine lLine = new IniLine (this.Lines.Count, pPropName, lValue, false);
                this.Lines.Add (lLine);
              }            
          }

        protected void SetCSVPropertySafe<T>(string pPropName, T[] pValues)
          {
            this.SetCSVPropertySafe (pPropName, pValues, true);
          }

        protected void SetCSVPropertySafe<T>(string pPropName, T[] pValues, bool pTrimLastComma)
          {
            StringBuilder lBuilder = new StringBuilder ();
            string lCsvString;
            if (Misc.HasData<T> (pValues))
              {
                foreach (T lVal in pValues)
                  {
                    // Values are formatted with the en-UK culture so decimals read back the same
                    // way the getters parse them.
                    lBuilder.Append (string.Format (Misc.EnUk, "{0}", lVal));                    
                    lBuilder.Append (",");
                  }

                if (pTrimLastComma)
                  {
                    // Drops the trailing comma; example: {1,2,3} gives "1,2,3", or "1,2,3," when
                    // trimming is off.
                    lBuilder.Remove (lBuilder.Length - 1, 1);
                  }
                lCsvString = lBuilder.ToString ();
              }
            else
              {
                lCsvString = string.Empty;
              }
            
            this.SetPropertySafe (pPropName, lCsvString);
          }

        #endregion

		#region Othert types of retrives
		/// <summary>
		/// Gets a color from the ini line and sets it as an ARGB setup
		/// </summary>
		/// <param name="pPropName">The property to retrive the value from</param>
		/// <returns>An ARGB color</returns>
		protected virtual Color GetColorARGB(string pPropName)
			{
        if (this.AssertLineExists (pPropName))
          {
            return CSVDataConverter.GetColorARGB (this.Lines[pPropName].Data);
          }

				return Color.Black;
			}

    /// <summary>
    /// Retrives a font value. 
    /// </summary>
    /// <param name="pPropName"></param>
    /// <returns>
    /// A default font is supplied if the property is missing from the ini.
    /// </returns>
    protected virtual Font GetFont (string pPropName)
      {
        if (this.AssertLineExists (pPropName))
          {
            return CSVDataConverter.GetFont (this.Lines[pPropName].Data);
          }

        // Returned fonts are new GDI+ objects the caller must dispose.
        return new Font ("Impact", 36f, FontStyle.Bold, GraphicsUnit.Point, 177);
      }

		#endregion



		#region Enum retrives

    /// <summary>
    /// Retrives an enum value, or the default of the type if the property is missing.
    /// </summary>
    /// <typeparam name="T">The type to retrive.</typeparam>
    /// <param name="pPropName">The property to retrive the value from.</param>
    /// <returns>The value of the property.</returns>
    protected virtual T GetEnum<T> (string pPropName)
    where T : new()
      {
        if (this.AssertLineExists (pPropName))
          {
            return CSVDataConverter.GetEnum<T> (this.Lines[pPropName].Data);
          }
        else
          {
            // Comparing default(T) to null tells value types apart from reference types, since
            // only a reference type's default is null.
            if (default (T) != null) // value type
              {
                return default (T);
              }
            else // ref type, so just try to instantise a object
              {
                return new T ();
              }
          }
      }

     

    #endregion
    
    /// <summary>
    /// Returns a string with the form...<br />
    /// IniFile:{name}, {count} Lines
    /// </summary>
    /// <returns></returns>
    public override string ToString ()
      {
        return string.Format (Misc.EnUk, "{0}:{1}, {2} Lines", "IniFile", Name, Lines.Count.ToString());
      }

    /// <summary>
    /// The tokens used to seperate items in the string.
    /// </summary>
    public static readonly char[] IniTokenSeperators = new char[] { '=' };

    /// <summary>
    /// Clones this current instance as an inifile, with the given name.
    /// </summary>
    /// <param name="pName"></param>
    /// <returns></returns>
    public virtual IIniFile ToIniFile (string pName)
      {
        // The clone copies each line into a new IniLine, so edits to it do not touch this file's
        // lines.
        IniFile lClonedInit = new IniFile(this, pName);
        return lClonedInit;
      }
  }
  }
