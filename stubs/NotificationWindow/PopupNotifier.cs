// Stand-in for the PopupNotifier of the Tulpep.NotificationWindow package, which NuGet does not
// serve here. It holds only the members LockyWinBlocker sets: a small window at the bottom right
// of the screen with the title and the text, closing itself after Delay milliseconds.
using System.Drawing;
using System.Windows.Forms;

namespace Tulpep.NotificationWindow
{
    public class PopupNotifier
    {
        public string TitleText { get; set; } = "";
        public string ContentText { get; set; } = "";
        public bool IsRightToLeft { get; set; }
        /// <summary>
        /// Kept for the callers that set it; this window appears without sliding in.
        /// </summary>
        public bool Scroll { get; set; }
        public int Delay { get; set; } = 3000;

        /// <summary>
        /// Shows the window without waiting for it to close.
        /// </summary>
        public void Popup()
        {
            Form window = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                TopMost = true,
                StartPosition = FormStartPosition.Manual,
                Size = new Size(320, 140),
                Text = TitleText,
                RightToLeft = IsRightToLeft ? RightToLeft.Yes : RightToLeft.No
            };
            window.Controls.Add(new Label { Dock = DockStyle.Fill, Text = ContentText, AutoSize = false });
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            window.Location = new Point(area.Right - window.Width, area.Bottom - window.Height);

            Timer closeTimer = new Timer { Interval = Delay };
            closeTimer.Tick += (sender, e) =>
            {
                closeTimer.Dispose();
                window.Close();
            };
            window.Show();
            closeTimer.Start();
        }
    }
}
