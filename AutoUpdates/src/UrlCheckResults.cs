/*
 * Fetch outcome reported by Utils.GetPageContent through its pStatus parameter.
 */
namespace AutoUpdates
{
    public enum UrlCheckResults : int
    {
        None,
        Success,
        NotFound404,
        UnknownError
    }
}
