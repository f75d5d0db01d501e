using System.Windows.Forms;

namespace MivoZa
{
    /// <summary>
    /// DataGridView used by the 12_1_106 and 12_1_107 viewers; double buffered against flicker
    /// while the viewers refresh cells during a test.
    /// </summary>
    public class MyDataGridView : DataGridView
    {
        public MyDataGridView()
        {
            DoubleBuffered = true;
        }
    }
}
