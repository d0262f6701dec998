namespace SystemUtility.Ini
{
    /// <summary>
    /// Lets an object export its state as a named INI document.
    /// </summary>
    public interface IIniable
    {
        IIniFile ToIniFile(string pName);
    }
}
