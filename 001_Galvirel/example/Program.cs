using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Galvirel.Collections;
using Galvirel.Controls;

namespace Galvirel.Example
{
	/// <summary>
	/// Shows one field of each kind in the editing panel and prints the values when the window
	/// closes, one name=value a line.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			DescribedStringCollection settings = new DescribedStringCollection();
			settings.Add("User", "guest", "text");
			settings.Add("Password", "secret", "password");
			settings.Add("Remember", "yes", "yesno");
			settings.Add("Retries", "3", "int");
			settings.Add("Volume", "0.75", "decimal");

			DescribedStringCollectionControl panel = new DescribedStringCollectionControl();
			panel.Dock = DockStyle.Fill;
			panel.DSCollection = settings;

			Form form = new Form();
			form.Text = "Galvirel example";
			form.ClientSize = new System.Drawing.Size(360, 260);
			form.Controls.Add(panel);

			NameValueCollection values = null;
			form.FormClosing += delegate { values = panel.Values; };
			Application.Run(form);

			foreach (string name in values)
				Console.WriteLine(name + "=" + values[name]);
		}
	}
}
