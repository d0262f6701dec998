/*
 * Hosts a fixed-size panel whose only child is a bold red "BINGO" label.
 */
using System.Windows.Forms;

namespace CymeLia.BingoControls
{
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
