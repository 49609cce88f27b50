using System.Reflection;
using System.Windows.Forms;

namespace EvvaFen
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Turns double buffering of a grid on or off (the property is protected, so it is set
        /// through reflection) to stop it flickering while it redraws.
        /// </summary>
        public static void DoubleBuffered(this DataGridView dataGridView, bool setting)
        {
            typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dataGridView, setting, null);
        }
    }
}
