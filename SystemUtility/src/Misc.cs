/*
 * Static helpers used across the program: hex and CSV parsing, byte-array counters and comparison,
 * zip extraction and packing, stream piping, XML and binary serialization, hidden child-process
 * runs, assembly lookup by title, and enum parsing that accepts names, numbers and
 * separator-joined sets. A little state lives in static fields: the text editor and zip buffer
 * size, which later calls read, plus an application culture. Number formatting and parsing mostly
 * go through the fixed en-GB culture, not the machine's current one. Depending on the method, a
 * failure is thrown, returned as false with an error logged through AppLogger, or turned into a
 * default value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Logger;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace SystemUtility
{
    public static class Misc
    {
        /// <summary>
        /// Default chunk size in bytes for the shorter Pipe overload; each read copies up to this
        /// many bytes to every output.
        /// </summary>
        public const int PipeBufferSize = 32768;
        /// <summary>
        /// Inclusive bounds used by IsPort(int), so 0 and 65535 both count as valid ports.
        /// </summary>
        public const int MinPortNumber = 0;
        public const int MaxPortNumber = 65535;

        private const string Comma = ",";

        /// <summary>
        /// Fixed culture for the hex, CSV, byte-list, flatten and port helpers, so their output and
        /// parsing don't vary with regional settings.
        /// </summary>
        public static readonly System.Globalization.CultureInfo EnUk = CultureInfo.CreateSpecificCulture("en-GB");
        public static readonly System.Globalization.CultureInfo EnUs = CultureInfo.CreateSpecificCulture("en-Us");

        /// <summary>
        /// Backing store for AppCulture, starting at en-GB; nothing here checks a replacement
        /// value.
        /// </summary>
        private static System.Globalization.CultureInfo mAppCulture = EnUk;
        /// <summary>
        /// Read on each StartTextEditor call, so changing it affects only later launches.
        /// </summary>
        private static string mDefaultTextEditor = "notepad.exe";
       
        /// <summary>
        /// Size of the buffer Extract allocates for each zip entry; the ZipBufferSize setter keeps
        /// it above zero.
        /// </summary>
        private static int mZipBufferSize = 2048;

        #region Getter & Setters
        public static System.Globalization.CultureInfo AppCulture
        {
            get { return mAppCulture; }
            set { mAppCulture = value; }
        }

        public static string DefaultTextEditor
        {
            get { return mDefaultTextEditor; }
            set { mDefaultTextEditor = value; }
        }

        public static int ZipBufferSize
        {
            get { return mZipBufferSize; }
            set
            {
                // Rejects zero and negatives. When the exception is thrown, the previous size
                // stays in place.
                if (value <= 0)
                {
                    throw new ArgumentException("Value must be greater than 0", "value");
                }
                mZipBufferSize = value;
            }
        }
        #endregion


        /// <summary>
        /// Builds the sixteen keypad symbols in the order 0-9, *, #, A-D and numbers them
        /// consecutively from pStart. For pStart 10, "0" gets 10, "*" gets 20 and "D" gets 25. In
        /// an unchecked context the byte post-increment wraps, so pStart 250 gives "5" 255 and "6"
        /// 0.
        /// </summary>
        public static List<PairXPrinted<string, byte>> CreateDTMFList(byte pStart)
        {
            List<PairXPrinted<string, byte>> lRet = new List<PairXPrinted<string, byte>>();

            lRet.Add(new PairXPrinted<string, byte>("0", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("1", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("2", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("3", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("4", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("5", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("6", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("7", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("8", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("9", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("*", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("#", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("A", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("B", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("C", pStart++));
            lRet.Add(new PairXPrinted<string, byte>("D", pStart++));

            return lRet;
        }

        /// <summary>
        /// Looks up a public property by exact name on the runtime type of pSettingsObject. A
        /// missing property gives false with null info. A null settings object or an ambiguous name
        /// throws inside the try, is logged, and also gives false.
        /// </summary>
        public static bool TryGetSettingsPropertyByName(string pPropName, out PropertyInfo pPropertyInfo, object pSettingsObject)
        {
            bool lRet = false;
            try
            {
                Type lType = pSettingsObject.GetType();
                pPropertyInfo = lType.GetProperty(pPropName);
                lRet = (pPropertyInfo != null);
            }
            catch (Exception e)
            {
                lRet = false;
                pPropertyInfo = null;
                AppLogger.Instance.LogError("TryGetSettingsPropertyByName", e);
            }
            return lRet;
        }

        /// <summary>
        /// Writes each byte as two upper-case hex digits with single spaces between them, so {
        /// 0x0A, 0xFF } becomes "0A FF". A null or empty array returns an empty string. Trim drops
        /// the space left after the last byte.
        /// </summary>
        public static string ByteArrayToHexString(byte[] pData)
        {
            StringBuilder lBuilder = new StringBuilder();
            if (pData != null)
            {
                foreach (byte b in pData)
                {
                    string Result = String.Format(EnUk, "{0:X}", b);
                    // "{0:X}" gives no leading zero, so values below 0x10 get one added to keep
                    // two digits per byte.
                    if (Result.Length == 1)
                    {
                        Result = String.Format(EnUk, "0{0}", Result);
                    }
                    lBuilder.AppendFormat(EnUk, "{0} ", Result);
                }
            }
            return lBuilder.ToString().Trim();
        }

        /// <summary>
        /// Accepts either space-separated pairs ("0A FF") or one unbroken run of hex digits
        /// ("0AFF"); both give { 0x0A, 0xFF } and true. Any token that won't parse makes the method
        /// return false with an empty array, never a partial result. Null input also gives false
        /// and an empty array.
        /// </summary>
        public static bool HexStringToByteArray(string pData, out byte[] pBytes)
        {
            //Romove the new line if it has.
            if (pData != null && pData.Contains(Environment.NewLine))
                pData = pData.Replace(Environment.NewLine, string.Empty);

            bool lRet;
            if (pData != null)
            {
                string[] lSplit = pData.Trim().Split(' ');

                // A single token of even length is cut into two-character pairs and split again,
                // so "0AFF" is handled as "0A FF". An odd run such as "ABC" stays one token, which
                // is too large for a byte and fails.
                if (lSplit.Length == 1 && (lSplit[0].Length % 2 == 0))
                {
                    StringBuilder lBuilder = new StringBuilder();

                    string lOe = lSplit[0];

                    for (int i = 0; i < lOe.Length; i += 2)
                    {
                        lBuilder.AppendFormat("{0}{1} ", lOe[i], lOe[i + 1]);
                    }

                    lSplit = lBuilder.ToString().Trim().Split(' ');
                }


                pBytes = new byte[lSplit.Length];

                // Holds the result of the last TryParse. The loop stops at the first failure, so
                // this value decides the return. Empty or all-space input leaves one empty token,
                // which fails to parse.
                bool lFail = true;
                for (int i = 0; i < lSplit.Length; i++)
                {
                    // NumberStyles.HexNumber takes bare hex digits only, so a token written as
                    // "0x0A" fails.
                    lFail = byte.TryParse(lSplit[i], NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out pBytes[i]);
                    if (!lFail)
                    {
                        break;
                    }
                }

                lRet = lFail;
                if (!lFail)
                {
                    pBytes = new byte[0];
                }
            }
            else
            {
                lRet = false;
                pBytes = new byte[0];
            }
            return lRet;
        }

        /// <summary>
        /// Counts as intranet only text whose trimmed form starts with "192.168"; null or empty
        /// gives false. The text is matched, not parsed as an address.
        /// </summary>
        public static bool IsIntranetIP(string pIp)
        {
            return ((!string.IsNullOrEmpty(pIp)) && (pIp.Trim().StartsWith("192.168")));
        }

        /// <summary>
        /// Appends "Thread" to the seed's ToString: a seed "Reader" gives "ReaderThread" and null
        /// gives "UnknownThread".
        /// </summary>
        public static string CreateThreadName(object pThreadNameSeed)
        {
            return string.Format("{0}Thread", (pThreadNameSeed == null ? "Unknown" : pThreadNameSeed.ToString()));
        }

        /// <summary>
        /// Adds ".ext" unless the name already ends with it. The check is case-sensitive, so
        /// GetFileName("a.TXT", "txt") gives "a.TXT.txt". A null pFileName throws.
        /// </summary>
        public static string GetFileName(string pFileName, string pExpectedExt)
        {
            if (!pFileName.EndsWith(string.Format(".{0}", pExpectedExt)))
            {
                return string.Format("{0}.{1}", pFileName, pExpectedExt);
            }
            return pFileName;
        }

        /// <summary>
        /// Replaces each line feed, carriage return and form feed with a space rather than removing
        /// it, so "a\r\nb" becomes "a  b" with two spaces. Null or empty input returns an empty
        /// string.
        /// </summary>
        public static string RemoveNewLines(string pTxt)
        {
            string lRet = string.Empty;
            if (!string.IsNullOrEmpty(pTxt))
            {
                lRet = pTxt.Replace('\n', ' ').Replace('\r', ' ').Replace('\f', ' ');
            }

            return lRet;
        }

        /// <summary>
        /// Cuts the extension that FileInfo reports off the end of the name, so "report.txt" gives
        /// "report". A name with no extension comes back unchanged.
        /// </summary>
        public static string RemoveFileExtention(FileInfo pFile)
        {
            int pTextLen = pFile.Name.Length - pFile.Extension.Length;
            int pLen = pFile.Extension.Length;

            return pFile.Name.Remove(pTextLen, pLen);
        }

        public static List<int> GetCSVInts(string pData)
        {
            return GetCSVInts(pData, new char[] { ',' });
        }

        /// <summary>
        /// Splits on any of the separators, drops empty pieces and parses each piece with
        /// NumberStyles.Any under en-GB. A piece that fails is logged and skipped; the call doesn't
        /// fail, so "1, 2,,x" gives [1, 2]. Null input throws.
        /// </summary>
        public static List<int> GetCSVInts(string pData, char[] pSeperators)
        {
            if (pData == null)
            {
                throw new ArgumentNullException("pData");
            }

            List<int> lRet = new List<int>(20);
            string[] lSplit = pData.Split(pSeperators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lText in lSplit)
            {
                int lValue;
                bool lOk = int.TryParse(lText, NumberStyles.Any, EnUk.NumberFormat, out lValue);
                if (lOk)
                {
                    lRet.Add(lValue);
                }
                else
                {
                    string lErr = string.Format("Parsing the number from the given string failed. Text={0}", lText);
                    AppLogger.Instance.LogError("GetCSVInts", lErr);
                }
            }

            return lRet;
        }


        public static List<float> GetCSVFloats(string pData)
        {
            return GetCSVFloats(pData, new char[] { ',' });
        }

        /// <summary>
        /// Same flow as GetCSVInts but for floats. en-GB uses a dot for decimals, so "1.5,2" split
        /// on commas gives [1.5, 2].
        /// </summary>
        public static List<float> GetCSVFloats(string pData, char[] pSeperators)
        {
            if (pData == null)
            {
                throw new ArgumentNullException("pData");
            }

            List<float> lRet = new List<float>(20);
            string[] lSplit = pData.Split(pSeperators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string lText in lSplit)
            {
                float lValue;
                bool lOk = float.TryParse(lText, NumberStyles.Any, EnUk.NumberFormat, out lValue);
                if (lOk)
                {
                    lRet.Add(lValue);
                }
                else
                {
                    string lErr = string.Format("Parsing the number from the given string failed. Text={0}", lText);
                    AppLogger.Instance.LogError("GetCSVFloats", lErr);
                }
            }

            return lRet;
        }


        /// <summary>
        /// Matches the trimmed, lower-cased text against a fixed set of true spellings. Other text
        /// such as "maybe" returns false here and also false from IsFalseString, so callers need
        /// both checks to tell true, false and unknown apart. Null throws.
        /// </summary>
        public static bool IsTrueString(string pStr)
        {
            string lStr = pStr.Trim().ToLower();
            return ((lStr == "true") || (lStr == "1") || (lStr == "on") || (lStr == "yes") || (lStr == "t") || (lStr == "-t"));
        }


        /// <summary>
        /// Counterpart of IsTrueString for the false spellings; the two sets share no entry.
        /// </summary>
        public static bool IsFalseString(string pStr)
        {
            string lStr = pStr.Trim().ToLower();
            return ((lStr == "false") || (lStr == "0") || (lStr == "off") || (lStr == "no") || (lStr == "f") || (lStr == "-f"));
        }

        /// <summary>
        /// Matches the trailing letters alone after trimming and lower-casing, so " settings.INI "
        /// counts. Null or empty gives false.
        /// </summary>
        public static bool IsIniFilePath(string pPath)
        {
            bool lRet = false;

            if (!string.IsNullOrEmpty(pPath))
            {
                lRet = pPath.Trim().ToLower().EndsWith("ini");
            }

            return lRet;
        }


        /// <summary>
        /// Same test as IsIniFilePath, for the letters "txt".
        /// </summary>
        public static bool IsTextFilePath(string pPath)
        {
            bool lRet = false;

            if (!string.IsNullOrEmpty(pPath))
            {
                lRet = pPath.Trim().ToLower().EndsWith("txt");
            }

            return lRet;
        }

        public static void PrintBytes(string pMessage, byte[] pData)
        {
            Misc.PrintBytes(pMessage, pData, true);
        }

        /// <summary>
        /// With pStartAt0 false, the bytes print from the last index down to the first.
        /// </summary>
        public static void PrintBytes(string pMessage, byte[] pData, bool pStartAt0)
        {
            StringBuilder lBuilder = BytesToStringBuilder(pMessage, pData, pStartAt0);

            Console.WriteLine(lBuilder.ToString());
        }

        /// <summary>
        /// Appends pMessage, then each byte as a decimal number followed by a comma. For "X:" and {
        /// 1, 2, 3 }, pStartAt0 true gives "X:1,2,3" and false gives "X:3,2,1". Null or empty data
        /// leaves only the message.
        /// </summary>
        public static StringBuilder BytesToStringBuilder(string pMessage, byte[] pData, bool pStartAt0)
        {
            StringBuilder lBuilder = new StringBuilder();
            lBuilder.Append(pMessage);
            if (Misc.HasBytes(pData))
            {
                if (pStartAt0)
                {
                    foreach (byte b in pData)
                    {
                        lBuilder.Append(b.ToString(EnUk));
                        lBuilder.Append(",");
                    }
                }
                else
                {
                    for (int i = pData.Length - 1; i >= 0; i--)
                    {
                        byte b = pData[i];
                        lBuilder.Append(b.ToString(EnUk));
                        lBuilder.Append(",");
                    }
                }
                // Removes the trailing comma. This runs only when at least one byte was written,
                // so the message itself is never shortened.
                lBuilder.Remove(lBuilder.Length - 1, 1);
            }
            return lBuilder;
        }

        
        /// <summary>
        /// Treats the array as an unsigned multi-byte counter and adds one in place. pLSBAt0
        /// chooses whether index 0 or the last index is the least significant byte. When the array
        /// is null or empty, or every byte is 0xFF, it returns false and leaves the array
        /// unchanged.
        /// </summary>
        public static bool IncreaseByOne(byte[] pBytes, bool pLSBAt0)
        {
            bool lRet = false;
            if (pBytes != null)
            {
                if (pLSBAt0)
                {
                    for (int i = 0; i < pBytes.Length; i++)
                    {
                        // Finds the lowest byte that can take the carry. For example, { 0xFF, 0x01
                        // } becomes { 0x00, 0x02 }: index 0 is passed over, index 1 is
                        // incremented, then index 0 is zeroed.
                        if (pBytes[i] < 0xFF)
                        {
                            pBytes[i]++;

                            //Reset to 0.
                            for (int rst = i - 1; rst >= 0; rst--)
                            {
                                pBytes[rst] = 0;
                            }
                            lRet = true;

                            break;
                        }
                    }
                }
                else
                {
                    // Mirror of the branch above with the last index least significant, so { 0x01,
                    // 0xFF } becomes { 0x02, 0x00 }.
                    for (int i = pBytes.Length - 1; i >= 0; i--)
                    {
                        if (pBytes[i] < 0xFF)
                        {
                            pBytes[i]++;

                            //Reset to 0.
                            for (int rst = i + 1; rst < pBytes.Length; rst++)
                            {
                                pBytes[rst] = 0;
                            }

                            lRet = true;
                            break;
                        }
                    }
                }
            }
            return lRet;
        }

        /// <summary>
        /// Byte-by-byte equality that throws when either argument is null, unlike AreTheSame, which
        /// treats two nulls as equal. A length mismatch returns false before the reference check.
        /// The same instance returns true without comparing elements.
        /// </summary>
        public static bool AreArraysEqual(byte[] pA, byte[] pB)
        {
            if (pA == null || pB == null)
            {
                throw new ArgumentNullException((pA == null ? "pA" : "pB"));
            }

            if (pA.Length != pB.Length)
            {
                return false;
            }

            if (pA == pB)
            {
                return true;
            }

            for (int i = 0; i < pA.Length; i++)
            {
                if (pA[i] != pB[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when there is no thread, it isn't alive, or its state has the abort-requested,
        /// aborted or stopped flag. ThreadState is a flag set, so each state is tested with a mask,
        /// not with equality.
        /// </summary>
        public static bool IsThreadGiongDown(Thread pThread)
        {
            return ((pThread == null) ||
                    (!pThread.IsAlive) ||
                    ((pThread.ThreadState & System.Threading.ThreadState.AbortRequested) == System.Threading.ThreadState.AbortRequested) ||
                    ((pThread.ThreadState & System.Threading.ThreadState.Aborted) == System.Threading.ThreadState.Aborted) ||
                    ((pThread.ThreadState & System.Threading.ThreadState.Stopped) == System.Threading.ThreadState.Stopped));
        }

        /// <summary>
        /// Extracts with no password set.
        /// </summary>
        public static List<string> Extract(string pZipFileName, string pOutPath)
        {
            return Extract(pZipFileName, pOutPath, "");
        }

        /// <summary>
        /// Unpacks every entry of the zip under pOutPath and returns the full paths of the files
        /// written; directories aren't listed. The output directory must already exist;
        /// subdirectories named in entries are created as needed, and existing files are replaced.
        /// An entry that resolves outside pOutPath stops the whole extraction with
        /// InvalidDataException, and entries written before it stay on disk.
        /// </summary>
        public static List<string> Extract(string pZipFileName, string pOutPath, string pPassword)
        {

            if (pZipFileName == null)
            {
                throw new ArgumentNullException("pZipFileName");
            }

            if (pOutPath == null)
            {
                throw new ArgumentNullException("pOutPath");
            }

            if (!File.Exists(pZipFileName))
            {
                throw new FileNotFoundException("Extract failed.The given zip file was not found.", pZipFileName);
            }

            List<string> lRet = new List<string>(20);

            if (!Directory.Exists(pOutPath))
            {
                string lErr = string.Format("Extract failed.The output directory does not exist.\n{0}", pOutPath);
                throw new DirectoryNotFoundException(lErr);
            }

            using (FileStream lInFile = File.OpenRead(pZipFileName))
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipInputStream lZipReader = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(lInFile))
                {

                    if (pPassword != null && pPassword != string.Empty)
                        lZipReader.Password = pPassword;

                    ICSharpCode.SharpZipLib.Zip.ZipEntry lEntry;
                    while ((lEntry = lZipReader.GetNextEntry()) != null)
                    {
                        string lOut = Path.Combine(pOutPath, lEntry.Name);
                        // Path.Combine followed by full-path resolution catches entries such as
                        // "..\x", which would land beside the output directory rather than inside
                        // it.
                        if (!IsPathInsideDir(pOutPath, lOut))
                        {
                            string lErr = string.Format("Extract failed.The zip entry lies outside the output directory.\n{0}", lEntry.Name);
                            throw new InvalidDataException(lErr);
                        }
                        // File.OpenWrite doesn't truncate, so without this delete a shorter new
                        // file would keep the tail of the old one.
                        if (File.Exists(lOut))
                        {
                            File.Delete(lOut);
                        }
                       
                        // The directory part comes from the relative entry name and is then joined
                        // to pOutPath. Directory entries stop after this step, so no file is
                        // opened for them.
                        string lDir = Path.GetDirectoryName(lEntry.Name);
                        if (lDir != string.Empty) 
                        {
                            lDir = Path.Combine(pOutPath, lDir);
                            Directory.CreateDirectory(lDir);
                        }
                        if (lEntry.IsDirectory)
                        {
                            continue;
                        }

                        using (FileStream lOutFile = File.OpenWrite(lOut))
                        {
                            BinaryWriter lWriter = new BinaryWriter(lOutFile);

                            int lSize = ZipBufferSize;
                            byte[] lData = new byte[lSize];

                            // Read returns 0 at the end of the current entry; that zero-length
                            // write does nothing and ends the loop. GetNextEntry then moves the
                            // stream on to the next entry.
                            while (lSize > 0)
                            {
                                lSize = lZipReader.Read(lData, 0, lData.Length);
                                lWriter.Write(lData, 0, lSize);
                            }

                            lWriter.Flush();
                            lWriter.Close();
                        }

                        // Only files that were actually written reach this point and get recorded.
                        string lFullPath = Path.GetFullPath(lOut);
                        lRet.Add(lFullPath);

                    }
                    lZipReader.Close();
                }
            }
            return lRet;
        }


        /// <summary>
        /// Resolves both paths to full form and compares prefixes ignoring case. The separator
        /// added to the base keeps a sibling from passing: with base "C:\out", "C:\out\a.txt"
        /// passes and "C:\out2\a.txt" fails.
        /// </summary>
        private static bool IsPathInsideDir(string pBaseDir, string pPath)
        {
            string lBase = Path.GetFullPath(pBaseDir);
            if (!lBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lBase += Path.DirectorySeparatorChar;
            }
            string lFull = Path.GetFullPath(pPath);
            return lFull.StartsWith(lBase, StringComparison.OrdinalIgnoreCase);
        }

        public static void Pipe(Stream pIns, params Stream[] pOuts)
        {
            Misc.Pipe(pIns, Misc.PipeBufferSize, pOuts);
        }

        /// <summary>
        /// Copies pIns to every stream in pOuts chunk by chunk until a read returns 0, then flushes
        /// all writers. The finally block closes the reader and every writer, even when a copy
        /// fails. That closes the underlying input and output streams, so callers can't reuse them.
        /// An empty pOuts just drains the input.
        /// </summary>
        public static void Pipe(Stream pIns, int pBuffSz, params Stream[] pOuts)
        {
            if (pIns == null)
            {
                throw new ArgumentNullException("ins");
            }

            if (pOuts == null)
            {
                throw new ArgumentNullException("outs");
            }

            BinaryReader lReader = new BinaryReader(pIns);

            BinaryWriter[] lWriters = new BinaryWriter[pOuts.Length];

            int i = 0;
            foreach (Stream lOut in pOuts)
            {
                lWriters[i] = new BinaryWriter(lOut);
                i++;
            }

            try
            {
                byte[] lData = new byte[pBuffSz];
                int lRead = 1;
                while (lRead > 0)
                {
                    // Each chunk goes to all outputs in array order before the next read, so a
                    // slow or failing output holds back the rest.
                    lRead = lReader.Read(lData, 0, pBuffSz);
                    if (lRead > 0)
                    {
                        foreach (BinaryWriter lWriter in lWriters)
                        {
                            lWriter.Write(lData, 0, lRead);
                        }
                    }
                }

                foreach (BinaryWriter lWriter in lWriters)
                {
                    lWriter.Flush();
                }
            }
            finally
            {

                lReader.Close();

                foreach (BinaryWriter lWriter in lWriters)
                {
                    lWriter.Close();
                }
            }
        }

        /// <summary>
        /// Passes pLink to explorer as its argument and doesn't wait for the process.
        /// </summary>
        public static void StartIExplorer(string pLink)
        {
            Process.Start("explorer", pLink);
        }

        /// <summary>
        /// Launches the editor named by DefaultTextEditor with the file path as its argument,
        /// without waiting.
        /// </summary>
        public static void StartTextEditor(string pTextFilePath)
        {
            Process.Start(Misc.DefaultTextEditor, pTextFilePath);
        }

        /// <summary>
        /// Each HasData overload is true only for a non-null collection with at least one element.
        /// </summary>
        public static bool HasData<T>(T[] pData)
        {
            return ((pData != null) && (pData.Length > 0));
        }

        public static bool HasData(System.Collections.ICollection pData)
        {
            return ((pData != null) && (pData.Count > 0));
        }

        /// <summary>
        /// IList extends ICollection, so an argument that implements IList binds here as the more
        /// specific overload; the result is the same either way.
        /// </summary>
        public static bool HasData(System.Collections.IList pData)
        {
            return ((pData != null) && (pData.Count > 0));
        }

        /// <summary>
        /// Compares element by element through CompareTo. Two nulls count as the same, one null
        /// doesn't, and different lengths return false.
        /// </summary>
        public static bool AreTheSame<T>(T[] pData1, T[] pData2) where T : IComparable
        {
            bool lRet = true;
            if ((pData1 != null) && (pData2 != null))
            {
                lRet = pData1.Length == pData2.Length;

                if (lRet)
                {
                    for (int i = 0; i < pData1.Length; i++)
                    {
                        T l1 = pData1[i];
                        T l2 = pData2[i];
                        if (l1.CompareTo(l2) != 0)
                        {
                            lRet = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                lRet = ((pData1 == null) && (pData2 == null));
            }


            return lRet;
        }

        public static bool HasBytes(byte[] pData)
        {
            return Misc.HasData<byte>(pData);
        }

        /// <summary>
        /// Decodes the bytes as ASCII; null or empty gives an empty string.
        /// </summary>
        public static string StringFromBytes(byte[] pData)
        {
            if (!HasBytes(pData))
            {
                return string.Empty;
            }
            else
            {
                return Encoding.ASCII.GetString(pData);
            }
        }

        public static string Flatten(IEnumerable<string> pStrs)
        {
            return Flatten(pStrs, ",");
        }
        /// <summary>
        /// Appends each string followed by the separator, then removes the final separator, so
        /// ["a", "b"] gives "a,b". A null or empty sequence gives an empty string, and a null item
        /// adds nothing between its separators.
        /// </summary>
        public static string Flatten(IEnumerable<string> pStrs, string pSeperator)
        {
            StringBuilder lBuilder = new StringBuilder();
            if (pStrs != null)
            {
                bool lHadData = false;
                foreach (string lStr in pStrs)
                {
                    if (!lHadData)
                    {
                        lHadData = true;
                    }
                    lBuilder.AppendFormat(EnUk, "{0}{1}", lStr, pSeperator);
                }

                // lHadData guards the removal so an empty sequence doesn't try to cut
                // separator-length text from an empty builder.
                if (lHadData)
                {
                    lBuilder.Remove(lBuilder.Length - pSeperator.Length, pSeperator.Length);
                }
            }

            return lBuilder.ToString();
        }

        /// <summary>
        /// Same replacement as RemoveNewLines, but null input comes back as null, not as an empty
        /// string.
        /// </summary>
        public static string CleanStringNewLines(string pStr)
        {
            if (pStr != null)
            {
                pStr = pStr.Replace('\n', ' ');
                pStr = pStr.Replace('\r', ' ');
                pStr = pStr.Replace('\f', ' ');
            }
            return pStr;
        }

        public static bool IsPort(string pPort)
        {
            int lPortNum;
            return Misc.IsPort(pPort, out lPortNum);
        }

        /// <summary>
        /// Parses with NumberStyles.Any under en-GB, then checks the range. "80" gives true and 80;
        /// "70000" and "abc" give false and -1, so pParsedPort is -1 whenever the result is false.
        /// </summary>
        public static bool IsPort(string pPort, out int pParsedPort)
        {
            bool lRet = int.TryParse(pPort, NumberStyles.Any, EnUk.NumberFormat, out pParsedPort);
            if (lRet)
            {
                lRet = Misc.IsPort(pParsedPort);
            }

            if (!lRet)
            {
                pParsedPort = -1;
            }

            return lRet;
        }

        public static bool IsPort(int pPort)
        {
            return ((pPort >= Misc.MinPortNumber) && (pPort <= Misc.MaxPortNumber));
        }

        /// <summary>
        /// True when IPAddress.Parse accepts the text; any exception from parsing becomes false.
        /// </summary>
        public static bool IsIP(string pIP)
        {
            try
            {
                IPAddress lIp = IPAddress.Parse(pIP);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Returns the DescriptionAttribute text of the enum member, or its ToString when the
        /// member has none. A value that isn't a single named member, such as combined flags, has
        /// no matching field; the exception that follows is caught and ToString is used.
        /// </summary>
        public static string GetDescription(Enum pEnum)
        {
            if (pEnum == null)
            {
                throw new ArgumentNullException("pEnum");
            }

            string lRetValue;

            try
            {
                FieldInfo fieldInfo = pEnum.GetType().GetField(pEnum.ToString());

                DescriptionAttribute[] attributes =
                  (DescriptionAttribute[])fieldInfo.GetCustomAttributes(
                    typeof(DescriptionAttribute), false);

                lRetValue = (attributes.Length > 0) ? attributes[0].Description : pEnum.ToString(); 

            }
            catch (Exception)
            {
                lRetValue = pEnum.ToString(); 
            }

            return lRetValue;

        }


        /// <summary>
        /// Starts msiexec from the system folder with "/x" and the product code, without waiting. A
        /// failure to start is logged, not thrown.
        /// </summary>
        public static void UninstallApp(string pProductCode)
        {
            try
            {
                string msiExecPath = System.Environment.GetFolderPath
                    (Environment.SpecialFolder.System);
                msiExecPath = Path.Combine(msiExecPath, "msiexec.exe");
                string arguments = string.Format("/x {0}", pProductCode);

                Process.Start(msiExecPath, arguments);
            }
            catch (Exception e)
            {
                string lMessage = string.Format("Uninstaller Error : \n{0}", e.Message);
                AppLogger.Instance.LogError("Uninstaller", lMessage, e);
            }
        }

        /// <summary>
        /// Drops any leading dots, so ".txt" and "txt" both give "*.txt".
        /// </summary>
        public static string ExtentionToSearchPattern(string pFileExtention)
        {
            return string.Format("*.{0}", pFileExtention.TrimStart('.'));
        }

        public static bool IsArraySingleValue(byte[] pData, byte pValue)
        {
            return IsArraySingleValue<byte>(pData, pValue);
        }

        /// <summary>
        /// True when every element equals pValue by Equals; an empty array returns true. Null
        /// throws.
        /// </summary>
        public static bool IsArraySingleValue<T>(T[] pData, T pValue)
        {
            if (pData == null)
            {
                throw new ArgumentNullException("pData");
            }

            foreach (T b in pData)
            {
                if (!b.Equals(pValue))
                {
                    return false;
                }
            }

            return true;
        }

        #region Serialization and Deserialization

        /// <summary>
        /// Creates an XML file out of the newly supplied graph.
        /// </summary>
        public static void SerializeXml(string pPath, object pGraph)
        {
            // The serializer is built from pGraph's runtime type, so pGraph must not be null. The
            // file is created or overwritten.
            XmlSerializer serializer = new XmlSerializer(pGraph.GetType());

            using (Stream fs = File.Create(pPath))
            {
                serializer.Serialize(fs, pGraph);
            }
        }

        /// <summary>
        /// Initializes an Object by deserializing from an XML file.
        /// </summary>
        /// <returns>return the deserialized object.</returns>
        public static object DeserializeXml(string pPath, Type pType)
        {
            // pType must match the type that was written. The caller casts the returned object.
            XmlSerializer _serializer = new XmlSerializer(pType);
            object pGraph = null;

            using (StreamReader myStreamReader = File.OpenText(pPath))
            {
                pGraph = _serializer.Deserialize(myStreamReader);
            }

            return pGraph;
        }
        /// <summary>
        /// Writes the graph with BinaryFormatter, creating or overwriting the file.
        /// </summary>
        public static void Serialize(string pPath, object pGraph)
        {
            BinaryFormatter bin = new BinaryFormatter();
            using (Stream fs = File.Create(pPath))
            {
                bin.Serialize(fs, pGraph);
            }
        }
        /// <summary>
        /// GetBuffer returns the stream's whole internal array, which is usually longer than the
        /// data. Copying only Position bytes trims the result to the serialized length.
        /// </summary>
        public static byte[] Serialize(object pGraph)
        {
            BinaryFormatter bin = new BinaryFormatter();
            byte[] lRetBytes;
            using (MemoryStream lStream = new MemoryStream())
            {
                bin.Serialize(lStream, pGraph);
                lStream.Flush();

                byte[] lBuff = lStream.GetBuffer();

                lRetBytes = new byte[lStream.Position];

                System.Array.Copy(lBuff, 0, lRetBytes, 0, lRetBytes.Length);
            }

            return lRetBytes;
        }
        /// <summary>
        /// Opens the file, reads through the stream overload and closes the file once done.
        /// </summary>
        public static object Deserialize(string pPath)
        {
            object lRet;
            using (Stream fs = File.OpenRead(pPath))
            {
                lRet = Misc.Deserialize(fs);
            }

            return lRet;
        }
        /// <summary>
        /// Wraps the array in a non-writable stream and reads through the stream overload.
        /// </summary>
        public static object Deserialize(byte[] pBytes)
        {
            object lRet;
            using (MemoryStream lStream = new MemoryStream(pBytes, false))
            {
                lRet = Misc.Deserialize(lStream);
            }

            return lRet;
        }
        /// <summary>
        /// Reads one object graph starting at the stream's current position.
        /// </summary>
        public static object Deserialize(Stream pStream)
        {
            BinaryFormatter bin = new BinaryFormatter();
            object pGraph = bin.Deserialize(pStream);
            return pGraph;
        }

        #endregion Serialization and Deserialization

        #region PackFiles

        public static void PackFiles(string[] pFilesToZip, string pZipName)
        {

            // A new Zipper is made on each call, so nothing carries over between packs.
            Zipper lZipper = new Zipper("", "");
            lZipper.PackFile(pFilesToZip, pZipName);
        }

        public static void PackDir(string pDirToZip, string pZipName, bool pZipDirAsWell)
        {
            Zipper lZipper = new Zipper("", "");
            lZipper.Pack(pDirToZip, pZipName, pZipDirAsWell);
        }

        #endregion PackFiles

        #region Math

        /// <summary>
        /// False for NaN and for either infinity, true for every finite value.
        /// </summary>
        public static bool IsReal(double pDouble)
        {
            return !(double.IsInfinity(pDouble) || double.IsNaN(pDouble));
        }

        #endregion Math

        /// <summary>
        /// Searches pDir and all its subdirectories for .exe files, loads each for reflection only
        /// and keeps those whose assembly title equals pAsmTitle. Files that aren't .NET assemblies
        /// are skipped; other load errors propagate to the caller.
        /// </summary>
        public static List<Assembly> GetAssembliesWithTitle(DirectoryInfo pDir, string pAsmTitle)
        {
            List<Assembly> lRet = new List<Assembly>();

            List<FileInfo> lExeFiles = new List<FileInfo>();

            FileInfo[] lExes = pDir.GetFiles("*.exe", SearchOption.AllDirectories);
            lExeFiles.AddRange(lExes);

            foreach (FileInfo lFileInf in lExeFiles)
            {
                Assembly lAsm;
                try
                {
                    lAsm = Assembly.ReflectionOnlyLoadFrom(lFileInf.FullName);
                }
                catch (BadImageFormatException)
                {
                    // not a .NET assembly
                    continue;
                }

                // A reflection-only assembly gives its attributes only as CustomAttributeData.
                object[] query = CustomAttributeData.GetCustomAttributes(lAsm).Where(a => a.AttributeType.FullName == typeof(AssemblyTitleAttribute).FullName).Select(a => a.ConstructorArguments[0].Value).ToArray();

                // The title is the attribute's first constructor argument. Only a string title is
                // compared, and the comparison is exact and case-sensitive.
                if (query != null)
                {
                    if ((query.Length != 0))
                    {
                        string atTitle = query[0] as string;
                        if (atTitle != null)
                        {
                            if (atTitle == pAsmTitle)
                            {
                                lRet.Add(lAsm);
                            }
                        }
                    }
                }
            }

            return lRet;
        }

        #region Process routines

        /// <summary>
        /// Matches a ".exe" suffix after trimming and lower-casing; null or empty gives false.
        /// </summary>
        public static bool IsExePath(string pPath)
        {
            bool lRet = false;
            if (!string.IsNullOrEmpty(pPath))
            {
                lRet = pPath.Trim().ToLower().EndsWith(".exe");
            }
            return lRet;
        }

        /// <summary>
        /// The shorter overloads default to no arguments and to logging on.
        /// </summary>
        public static string RunProcessSilentAndReturnOutput(string pFileName, string pWorkingDir, out int pExitCode)
        {
            return RunProcessSilentAndReturnOutput(pFileName, pWorkingDir, out pExitCode, string.Empty, true);
        }

        public static string RunProcessSilentAndReturnOutput(string pFileName, string pWorkingDir, out int pExitCode, bool pLogData)
        {
            return RunProcessSilentAndReturnOutput(pFileName, pWorkingDir, out pExitCode, string.Empty, pLogData);
        }

        public static string RunProcessSilentAndReturnOutput(string pFileName, string pWorkingDir, out int pExitCode, string pArgs)
        {
            return RunProcessSilentAndReturnOutput(pFileName, pWorkingDir, out pExitCode, pArgs, true);
        }

        /// <summary>
        /// Runs the program with no window, collects standard output line by line, waits for exit,
        /// returns the output and sets pExitCode. If Start throws, pExitCode is left at -1. Output
        /// is read to its end before WaitForExit, so a child that writes more than the pipe holds
        /// isn't left blocked. Standard error isn't captured.
        /// </summary>
        public static string RunProcessSilentAndReturnOutput(string pFileName, string pWorkingDir, out int pExitCode, string pArgs, bool pLogData)
        {
            string lRead = "Error";
            pExitCode = -1;

            // When logging is on, the command line and working directory are logged before the
            // start.
            if (pLogData)
            {
                LogInfo("ProcExecution", string.Format("{0} {1}", pFileName, pArgs));
                LogInfo("ProcExecution", string.Format("WorkingDir={0}", pWorkingDir));
            }

            StringBuilder lBuilder = new StringBuilder();
            using (Process lProc = CreateSilentProcess(pFileName, pWorkingDir, pArgs))
            {
                lProc.Start();
                lRead = "Process execution started.";

                while (!lProc.StandardOutput.EndOfStream)
                {
                    // Each pass logs the line read on the pass before. The first pass logs the
                    // start message, and the last line is never logged.
                    if (pLogData)
                        LogInfo("Outer process", lRead);

                    lRead = lProc.StandardOutput.ReadLine();
                    lBuilder.AppendLine(lRead);
                }

                // ExitCode can be read only after the process has exited, hence the wait.
                lProc.WaitForExit();
                pExitCode = lProc.ExitCode;
            }

            return lBuilder.ToString();
        }
  
        public static Process CreateSilentProcess(string pFileName, string pWorkingDir)
        {
            return CreateSilentProcess(pFileName, pWorkingDir, string.Empty);
        }

        /// <summary>
        /// Uses no shell, redirects standard output and opens no window. The working directory is
        /// set only when one is given. The process is created but not started; the caller starts
        /// and disposes it.
        /// </summary>
        public static Process CreateSilentProcess(string pFileName, string pWorkingDir, string pArgs)
        {
            ProcessStartInfo lStartInfo = new ProcessStartInfo(pFileName, pArgs);
            lStartInfo.UseShellExecute = false;
            lStartInfo.RedirectStandardOutput = true;
            lStartInfo.CreateNoWindow = true;

            if (!string.IsNullOrEmpty(pWorkingDir))
            {
                lStartInfo.WorkingDirectory = pWorkingDir;
            }

            Process lRet = new Process();
            lRet.StartInfo = lStartInfo;

            return lRet;
        }

        #endregion Process routines

        #region Logging

        /// <summary>
        /// Every logging wrapper ends up at AppLogger, with "Misc" as the default method tag.
        /// </summary>
        private static void LogInfo(string pMessage)
        {
            Misc.LogInfo("Misc", pMessage);
        }

        private static void LogError(string pMessage)
        {
            Misc.LogError("Misc", pMessage);
        }

        private static void LogInfo(string pMethod, string pMessage)
        {
            AppLogger.Instance.LogInfo(pMethod, pMessage);
        }

        private static void LogError(string pMethod, string pMessage)
        {
            AppLogger.Instance.LogError(pMethod, pMessage);
        }

        #endregion

        #region Enum Parse

        /// <summary>
        /// Any of these characters in the input switches EnumTryParse to multi-part parsing, even
        /// for enums without Flags. Because space is one of them, "A B" is read as two parts.
        /// </summary>
        private static char[] _enumSeperators = new[] { ',', ';', '+', '|', ' ' };

        /// <summary>
        /// Casts the non-generic result to T. The numeric path can return the underlying type
        /// boxed; a cast that fails is caught and turned into false with default(T).
        /// </summary>
        public static bool EnumTryParse<T>(string input, out T value) where T : struct
        {
            var type = typeof(T);
            object obj;
            var success = EnumTryParse(type, input, out obj);
            try
            {
                if (success)
                {
                    value = (T)obj;
                    return true;
                }
                value = default(T);
                return false;
            }
            catch
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Reads input as one enum name (case-insensitive) or number, or as several separated parts
        /// ORed together. Null or blank input, or an enum with no members, returns false with the
        /// enum's zero value. For [Flags] Access { Read = 1, Write = 2 }, "read | Write" gives 3.
        /// For a plain enum, "2" gives the underlying value 2 even when no member has it.
        /// </summary>
        public static bool EnumTryParse(Type type, string input, out object value)
        {
            // validation first
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsEnum)
            {
                throw new ArgumentException(null, "type");
            }
            if (input == null)
            {
                // On an enum type, Activator.CreateInstance gives its zero value, which every
                // failure path returns as the out value.
                value = Activator.CreateInstance(type);
                return false;
            }

            input = input.Trim();
            if (input.Length == 0)
            {
                value = Activator.CreateInstance(type);
                return false;
            }

            var names = Enum.GetNames(type);
            if (names.Length == 0)
            {
                value = Activator.CreateInstance(type);
                return false;

            }

            var underlyingType = Enum.GetUnderlyingType(type);
            var values = Enum.GetValues(type);

            // A plain enum with no separator in the input takes the single-value path. A Flags
            // enum, or any separator, goes through splitting, so "Red,Blue" on a plain enum is
            // ORed too.
            if (!type.IsDefined(typeof(FlagsAttribute), true) && input.IndexOfAny(_enumSeperators) < 0)
            {
                return EnumToObject(type, underlyingType, names, values, input, out value);
            }
            var parts = input.Split(_enumSeperators, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                value = Activator.CreateInstance(type);
                return false;
            }


            // Collects the bits of all parts. A single part that doesn't resolve makes the whole
            // call false.
            ulong ul = 0;
            foreach (var part in parts)
            {
                var tempInput = part.Trim();
                if (tempInput.Length == 0)
                {
                    continue;

                }
                object tempValue;
                if (!EnumToObject(type, underlyingType, names, values, tempInput, out tempValue))
                {
                    value = Activator.CreateInstance(type);
                    return false;
                }
                ulong temp;

                // Convert.GetTypeCode reports the underlying numeric type for enum values too.
                // Signed values go through Int64 so negatives keep their two's-complement bits: -1
                // becomes 0xFFFFFFFFFFFFFFFF before the OR.
                switch (Convert.GetTypeCode(tempValue))
                {
                    case TypeCode.SByte:
                    case TypeCode.Int16:
                    case TypeCode.Int32:
                    case TypeCode.Int64:
                        temp = (ulong)Convert.ToInt64(tempValue, CultureInfo.InvariantCulture);
                        break;
                    default:
                        temp = Convert.ToUInt64(tempValue, CultureInfo.InvariantCulture);
                        break;
                }
                ul |= temp;
            }
            value = Enum.ToObject(type, ul);
            return true;
        }

        /// <summary>
        /// Parses input as the enum's exact underlying type and returns it boxed as that type, not
        /// as the enum. Returns null when the type isn't one of the eight integral types tried, or
        /// when the text doesn't fit, such as "300" for a byte-backed enum.
        /// </summary>
        private static object EnumToObject(Type underlyingType, string input)
        {
            int i;
            if (underlyingType == typeof(int) && int.TryParse(input, out i))
            {
                return i;
            }

            uint u;
            if (underlyingType == typeof(uint) && uint.TryParse(input, out u))
            {
                return u;
            }

            ulong l;
            if (underlyingType == typeof(ulong) && ulong.TryParse(input, out l))
            {
                return l;
            }

            long lg;
            if (underlyingType == typeof(long) && long.TryParse(input, out lg))
            {
                return lg;
            }

            short s;
            if (underlyingType == typeof(short) && short.TryParse(input, out s))
            {
                return s;
            }

            ushort us;
            if (underlyingType == typeof(ushort) && ushort.TryParse(input, out us))
            {
                return us;
            }

            byte by;
            if (underlyingType == typeof(byte) && byte.TryParse(input, out by))
            {
                return by;
            }

            sbyte sb;
            if (underlyingType == typeof(sbyte) && sbyte.TryParse(input, out sb))
            {
                return sb;
            }

            return null;
        }

        /// <summary>
        /// First tries every member name, ignoring case, then tries a numeric parse. Callers pass
        /// only trimmed, non-empty text, so input[0] always exists.
        /// </summary>
        private static bool EnumToObject(Type type, Type underlyingType, string[] names, Array values, string input, out object value)
        {
            for (var j = 0; j < names.Length; j++)
            {
                if (string.Compare(names[j], input, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    value = values.GetValue(j);
                    return true;
                }
            }
            // Only text starting with a digit, '-' or '+' gets a numeric parse; anything else that
            // matched no name fails at once.
            if (char.IsDigit(input[0]) || input[0] == '-' || input[0] == '+')
            {
                var enumValue = EnumToObject(underlyingType, input);
                if (enumValue == null)
                {
                    value = Activator.CreateInstance(type);
                    return false;
                }
                value = enumValue;
                return true;
            }
            value = Activator.CreateInstance(type);
            return false;

        }
        #endregion Enum Parse



    }
}
