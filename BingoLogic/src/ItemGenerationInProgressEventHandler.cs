/*
 * Event callback signature for item-generation progress, passing sender and event arguments.
 */
namespace BingoLogic
{
    public delegate void ItemGenerationInProgressEventHandler(object sender, ItemGenerationInProgressEventArgs e);
}
