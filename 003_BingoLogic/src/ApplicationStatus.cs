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
        Registered
    }
}
