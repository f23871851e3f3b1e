/*
 * Small borderless warning window: shows a message at the top centre of the screen's working area
 * and closes itself after a few seconds. Several may be open at once; each new one sits below the
 * ones already shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TELVANO
{
    public enum AlertType
    {
        Warning
    }

    public enum ShowDirection
    {
        TopCenter
    }

    public class AlertForm : Form
    {
        private AlertForm(string message)
        {
            Text = message;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(255, 244, 214);
            Size = new Size(320, 48);
            Controls.Add(new PictureBox { Image = Properties.Resources.i, SizeMode = PictureBoxSizeMode.Zoom, Location = new Point(10, 8), Size = new Size(32, 32) });
            Controls.Add(new Label { Text = message, ForeColor = Color.DarkOrange, Font = new Font(Font.FontFamily, 11f, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft, Location = new Point(50, 0), Size = new Size(260, 48) });
        }

        public static void ShowAlert(string message, AlertType type, int seconds, ShowDirection direction)
        {
            var alert = new AlertForm(message);
            // 顶部居中，排在已显示的提示下方
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            int shown = Application.OpenForms.OfType<AlertForm>().Count();
            alert.Location = new Point(area.Left + (area.Width - alert.Width) / 2, area.Top + 10 + shown * (alert.Height + 6));
            alert.Show();
            // 到时交给提示窗口自己的线程关闭
            Task.Delay(seconds * 1000).ContinueWith(t => alert.BeginInvoke(new Action(alert.Close)));
        }
    }
}
