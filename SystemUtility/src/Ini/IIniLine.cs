/*
 * Describes one INI line, and IniLine implements it. A line is either a section header or a
 * name=data entry. Its ordinal, name and section flag are fixed at construction, and only Data can
 * change. ToLine renders the text form, while HasLegalTextData tells whether the name and data fit
 * on one line as one token.
 */
namespace SystemUtility.Ini
{
    using System;
    using System.Diagnostics;

    public interface IIniLine
    {
        int Ordinal { get; }
        string Name { get; }
        string NameStripped { get; }
        string Data { get; set; }
        bool HasName { get; }
        bool HasData { get; }
        bool IsSection { get; }
        bool HasLegalTextData { get; }
        string ToLine();
    }

    [Serializable]
    public class IniLine : SysObject, IIniLine
    {
        private readonly bool mIsSection;
        private readonly int mOrdinal;
        private readonly string mName;
        private string mData;

        /// <summary>
        /// Gives ordinal 0, an empty name, empty data and a non-section line.
        /// </summary>
        private IniLine() : this(0, string.Empty, false)
        {
        }

        public IniLine(int pOrdinal, string pName, bool pIsSection) : this(pOrdinal, pName, string.Empty, pIsSection)
        {
        }

        public IniLine(int pOrdinal, string pName, string pData, bool pIsSection)
        {
            mOrdinal = pOrdinal;
            mName = pName;
            mData = pData;
            mIsSection = pIsSection;
        }

        /// <summary>
        /// Copies the four values from the source line; later changes to the source's Data do not
        /// reach this copy.
        /// </summary>
        public IniLine(IIniLine pCopy) : this(pCopy.Ordinal, pCopy.Name, pCopy.Data, pCopy.IsSection)
        {
        }

        [Conditional("DEBUG")]
        protected void CheckConstraints()
        {
        }

        /// <summary>
        /// A section named "Main" renders as "[Main]", and a name already beginning with '[' is
        /// used as is. An entry with null or empty data renders as "Key=".
        /// </summary>
        public string ToLine()
        {
            string str;
            if (IsSection)
            {
                str = Name.StartsWith("[") ? Name : string.Format("[{0}]", Name);
            }
            else
            {
                str = string.Format("{0}={1}", Name, HasData ? Data : string.Empty);
            }
            return str;
        }

        public override string ToString()
        {
            return string.Format(Misc.EnUk, "IniLine {0} Ordinal={1}, Name = {2}, Data={3}", IsSection ? "(Section)" : string.Empty, Ordinal, Name, IsSection ? string.Empty : Data);
        }

        public bool HasData
        {
            get
            {
                return !string.IsNullOrEmpty(Data);
            }
        }

        public bool HasLegalTextData
        {
            get
            {
                // Splitting on CR and LF must give one piece, so the data holds no line break.
                // Name.Split() splits on whitespace, so "my key" or " key" gives two pieces and
                // makes the line illegal.
                return ((!HasData || (Data.Split(new char[] { '\n', '\r' }).Length == 1)) && (!HasName || (Name.Split().Length == 1)));
            }
        }

        public bool HasName
        {
            get
            {
                return !string.IsNullOrEmpty(Name);
            }
        }

        public bool IsSection
        {
            get
            {
                return mIsSection;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string NameStripped
        {
            get
            {
                // Trim removes every leading and trailing bracket, so "[Main]" gives "Main".
                return (HasName ? Name.Trim(new char[] { '[', ']' }) : string.Empty);
            }
        }

        public int Ordinal
        {
            get
            {
                return mOrdinal;
            }
        }

        public string Data
        {
            get
            {
                return mData;
            }
            set
            {
                mData = value;
            }
        }
    }
}
