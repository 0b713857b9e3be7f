using System;
using System.Windows.Forms;

namespace ColorLibrarian {
	public class Program {
		/// <summary>
		/// Opens a window holding one ColorTool; its context menu carries the commands.
		/// </summary>
		[STAThread]
		static void Main() {
			ColorTool tool = new ColorTool();
			Form form = new Form();
			form.Text = Application.ProductName;
			form.ClientSize = tool.Size;
			tool.Dock = DockStyle.Fill;
			form.Controls.Add( tool );
			Application.Run( form );
		}
	}
}
