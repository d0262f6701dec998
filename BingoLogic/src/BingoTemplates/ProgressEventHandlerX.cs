/*
 * Callback that reports progress as a current count out of a total.
 */
namespace BingoLogic.BingoTemplates
{
    public delegate void ProgressEventHandlerX(object sender, int current, int total);
}
