/*
 * Keeps at most one borderless splash window in a static field. ShowSplash creates and shows it
 * unless one is already open, SetStatus writes text to its bottom label, and CloseForm closes it
 * and clears the field so a later ShowSplash can build a new one. While no splash is open,
 * SetStatus and CloseForm do nothing and Status returns null.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elderen.Win.GUI
{
	/// <summary>
	/// The window shown while the core and the packages load, with a line telling what is loading.
	/// </summary>
	public class SplashScreen : Form
	{
		private static SplashScreen g_SplashForm = null;
		private Label m_Status;

		public static Form SplashForm
		{
			get { return g_SplashForm; }
		}

		public static string Status
		{
			get { return g_SplashForm == null ? null : g_SplashForm.m_Status.Text; }
		}

		private SplashScreen()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			BackColor = Color.FromArgb(58, 110, 165);
			ClientSize = new Size(420, 200);
			Label title = new Label();
			title.Text = "EldeRen";
			title.ForeColor = Color.White;
			title.Font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold);
			title.SetBounds(20, 40, 380, 50);
			m_Status = new Label();
			m_Status.Name = "status";
			m_Status.ForeColor = Color.White;
			m_Status.SetBounds(20, 160, 380, 20);
			Controls.Add(title);
			Controls.Add(m_Status);
		}

		public static void ShowSplash()
		{
			if (g_SplashForm != null)
				return;
			g_SplashForm = new SplashScreen();
			g_SplashForm.Show();
			// DoEvents lets the window paint at once, because the startup code keeps the UI thread
			// busy loading before any message loop runs. SetStatus does the same for each new
			// line.
			Application.DoEvents();
		}

		public static void SetStatus(string text)
		{
			if (g_SplashForm == null)
				return;
			g_SplashForm.m_Status.Text = text;
			Application.DoEvents();
		}

		public static void CloseForm()
		{
			if (g_SplashForm == null)
				return;
			g_SplashForm.Close();
			g_SplashForm = null;
		}
	}
}
