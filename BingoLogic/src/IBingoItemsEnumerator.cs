using System.Collections.Generic;

namespace BingoLogic
{
    /// <summary>
    /// Marks the enumerators that hand out one card's item list at a time.
    /// </summary>
    public interface IBingoItemsEnumerator : IEnumerator<List<string>>
    {
    }
}
