/*
 * Property-grid file picker that lists only .dll files and accepts a file name that does not exist
 * yet.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Telrivio.ActivePublisher
{
    class FilteredFileEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.CheckFileExists = false;
            openFileDialog.Filter = "dlls (*.dll)|*.dll";
        }
    }
}
