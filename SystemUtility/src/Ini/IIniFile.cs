/*
 * Contract for an INI document held as a collection of lines. It can add lines, remove or look up
 * properties (with a default for missing ones), export to a string array or dictionary, and write
 * to a path or a stream.
 */
namespace SystemUtility.Ini
{
    using System.Collections;

    public interface IIniFile
    {
        IIniLine NewLine(string pPropName, string pPropValue);
        IIniLine NewLine(string pPropName);
        bool RemoveProperty(string pName);
        string[] ToStringArray();
        IDictionary ToDictionary();
        void Write(string pPath);
        void Write(System.IO.Stream pStream);
        bool HasProperty(string pName);
        string GetProperty(string pName, string pDefaultValue);

        // Properties
        IIniFileCollection Lines { get; }
        string Name { get; }
        string ShortName { get; }
    }
}
