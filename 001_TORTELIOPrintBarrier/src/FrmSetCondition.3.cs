/*
 * Event handlers for FrmSetCondition: the end-time box accepts only digits, colons and backspace,
 * and two check boxes switch their option panels on and off.
 */
namespace TORTELIO.PrintBarrier
{
    using TORTELIO.PrintBarrier.comm;
    using System;
    using System.Data.Odbc;
    using System.Windows.Forms;

    public partial class FrmSetCondition : Form
    {
        private void timeEnd_KeyPress(object sender, KeyPressEventArgs e)
        {
            string str = "0123456789:";
            // Marking the key as handled drops it, so typing a letter does nothing while 12:30 can
            // be typed.
            if ((str.IndexOf(e.KeyChar) < 0) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
        }

        private void timeEnd_Leave(object sender, EventArgs e)
        {
            if (!this.IsTime(this.timeEnd.Text))
            {
            }
        }

        private void timeStart_Leave(object sender, EventArgs e)
        {
            if (!this.IsTime(this.timeStart.Text))
            {
            }
        }

        private void chkFlagPB_CheckedChanged(object sender, EventArgs e)
        {
            // The panel's Enabled state follows the check box, so its controls can be used only
            // while the box is ticked.
            this.pnlFPB.Enabled = this.chkFlagPB.Checked;
        }

        private void chkDuplex_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlDuplex.Enabled = this.chkDuplex.Checked;
        }
    }
}
