/*
 * Keeps an error text given at construction and shows it later in a modal error message box with a
 * single OK button.
 */
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
    public class ErrorMessageClass
    {
        private string strError;

        public ErrorMessageClass(string _strError)
        {
            strError = _strError;
        }

        public void ShowError()
        {
            // The box title comes from a resource lookup by key.
            MessageBox.Show(strError, comm.Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
