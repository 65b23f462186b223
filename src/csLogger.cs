/*
 * Prints prefixed log lines to the Rhino command line while printDevLog is true. Message and
 * Yes/No dialogs are owned by a new topmost, centred form so they open above other windows.
 */
using System.Windows.Forms;

namespace GarvaVan
{
    internal class csLogger
    {
        /// <summary>
        /// Static and writable, so setting it to false at runtime silences log.
        /// </summary>
        internal static bool printDevLog = true;
        internal static void log(string log)
        {
            if (printDevLog)
            {
                Rhino.RhinoApp.WriteLine("[GarvaVan] " + log);
            }
        }

        internal static void msgBox(string msg)
        {
            var messageBoxTopmostForm = new Form()
            {
                TopMost = true,
                Icon = Properties.Resources.valvivellcon,
                StartPosition = FormStartPosition.CenterScreen
            };

            MessageBox.Show(messageBoxTopmostForm, msg, "GarvaVan");
        }

        internal static DialogResult ask(string msg)
        {

            var messageBoxTopmostForm = new Form()
            {
                TopMost = true,
                Icon = Properties.Resources.valvivellcon,
                StartPosition = FormStartPosition.CenterScreen
            };


            return MessageBox.Show(messageBoxTopmostForm, msg, "GarvaVan", MessageBoxButtons.YesNo);
        }
    }
}
