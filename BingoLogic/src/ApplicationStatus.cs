using System.Windows.Forms;

namespace BingoLogic
{
    //TYPEs
    public enum ApplicationStatus
    {
        /// <summary>
        /// Zero value, meaning no status.
        /// </summary>
        None,
        Trial,
        Expired,
        Registered,
        /// <summary>
        /// Registered with a Bingo 1.0 US key; the same value as Registered.
        /// </summary>
        RegisteredGenUS = Registered,
        UnRegistered = Trial
    }
}
