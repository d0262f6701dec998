/*
 * Collection of INI lines that can also be searched and indexed by line name.
 */
namespace SystemUtility.Ini
{
    using System.Collections.Generic;

    public interface IIniFileCollection : ICollection<IIniLine>
    {
        bool Contains(string pLineName);

        IIniLine this[string pLineName] { get; }
    }
}
