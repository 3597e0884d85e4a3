/*
 * Builds a fixed-size About window that cannot be maximized or minimized. It shows the product
 * name with its version, a one-line description and an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Elderen.Win.GUI
{
	/// <summary>
	/// The About dialog: the product's name and version.
	/// </summary>
	public class HelpAbout : Form
	{
		public HelpAbout()
		{
			Text = "About EldeRen";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 140);
			Label product = new Label();
			product.Name = "product";
			// The version is that of the assembly holding this code. Version.ToString joins its
			// defined parts with dots, as in EldeRen 1.0.0.0.
			product.Text = "EldeRen " + Assembly.GetExecutingAssembly().GetName().Version;
			product.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
			product.SetBounds(20, 20, 280, 30);
			Label description = new Label();
			description.Text = "An IDE for knowledge bases of procedures.";
			description.SetBounds(20, 55, 280, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(225, 100, 75, 25);
			Controls.Add(product);
			Controls.Add(description);
			Controls.Add(ok);
			// Enter presses OK, and OK's DialogResult closes the window when it was opened with
			// ShowDialog.
			AcceptButton = ok;
		}
	}
}
