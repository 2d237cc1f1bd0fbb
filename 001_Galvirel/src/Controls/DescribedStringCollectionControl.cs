/*
 * Builds a labelled editor for each entry of a DescribedStringCollection inside a scrolling panel,
 * and reads or writes the editors' contents as a NameValueCollection. Setting DSCollection, or
 * changing NameByValue, calls dsc_reset. It discards the editors it built before and adds a Label,
 * then an editor, per entry, choosing a TextBox, masked TextBox, CheckBox or NumericUpDown from
 * the entry's Type. Values depends on that layout: entry i's editor sits at panel index ctrlSeed +
 * 2i + 1, after any controls the panel held before the first rebuild. Resizing the panel, or
 * setting TopOffset, restretches every non-label control.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

using Galvirel;
using Galvirel.Collections;

namespace Galvirel.Controls
{
	/// <summary>
	/// Displays an editing control for each entry of a DescribedStringCollection.
	/// </summary>
	public class DescribedStringCollectionControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel ControlPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		DescribedStringCollection dsc = null;
		int iTopOffset = 15;
		bool bNameByValue = false;
		/// <summary>
		/// Number of panel controls present before the first rebuild; dsc_reset keeps those and
		/// treats every later control as one it built.
		/// </summary>
		int ctrlSeed = 0;
		bool seeded = false;

		public DescribedStringCollectionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ControlPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// ControlPanel
			// 
			this.ControlPanel.AutoScroll = true;
			this.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ControlPanel.Location = new System.Drawing.Point(0, 0);
			this.ControlPanel.Name = "ControlPanel";
			this.ControlPanel.Size = new System.Drawing.Size(360, 288);
			this.ControlPanel.TabIndex = 0;
			this.ControlPanel.Resize += new System.EventHandler(this.ControlPanel_Resize);
			// 
			// DescribedStringCollectionControl
			// 
			this.Controls.Add(this.ControlPanel);
			this.Name = "DescribedStringCollectionControl";
			this.Size = new System.Drawing.Size(360, 288);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Assigning a non-null collection rebuilds at once; assigning null leaves the old editors
		/// on the panel, while Values then returns an empty collection and its setter throws.
		/// </summary>
		public DescribedStringCollection DSCollection
		{
			get
			{
				return dsc;
			}
			set
			{
				dsc = value;
				if(dsc != null)
					dsc_reset();
			}
		}

		/// <summary>
		/// Indexes across all panel controls, including those kept before ctrlSeed; entry i's label
		/// is at ctrlSeed + 2i and its editor at ctrlSeed + 2i + 1.
		/// </summary>
		public Control GetPanelControl(int index)
		{
			return this.ControlPanel.Controls[index];
		}

		public int TopOffset
		{
			get
			{
				return iTopOffset;
			}
			// Only resizes existing controls; their positions keep the old offset until the next
			// rebuild.
			set
			{
				iTopOffset = value;
				ResizeAutoComponents();
			}
		}

		/// <summary>
		/// Returns the first exact name match, or null; editors are named after the entry with
		/// spaces and dots removed, and labels add the lbl__ prefix.
		/// </summary>
		public Control GetPanelControl(string ctrlName)
		{
			for(int i = 0;i<ControlPanel.Controls.Count;i++)
			{
				if(this.ControlPanel.Controls[i].Name == ctrlName)
					return this.ControlPanel.Controls[i];
			}
			return null;
		}

		public NameValueCollection Values
		{
			get
			{
				NameValueCollection nc = new NameValueCollection();

				if(dsc == null)
					return nc;

				for(int i = 0;i<dsc.Count;i++)
				{
					string sname = "";
					if(NameByValue)
						sname = dsc[i].Value;
					else
						sname = dsc[i].Name;

					string svalue = "";
					// Example: with ctrlSeed 1, entry 3 reads control 1 + 6 + 1 = 8.
					int ci = ctrlSeed + i*2 + 1;
					string type = dsc[i].Type.ToLower().Trim();
					switch(type)
					{
						case "string":
						case "text":
							svalue = ((TextBox)ControlPanel.Controls[ci]).Text;
							break;
						case "password":
							svalue = ((TextBox)ControlPanel.Controls[ci]).Text;
							break;
						case "bool":
						case "boolean":
						case "truefalse":
						case "yesno":
							svalue = ((CheckBox)ControlPanel.Controls[ci]).Checked.ToString();
							break;
						case "integer":
						case "int":
						case "dec":
						case "decimal":
						case "number":
						case "numeric":
							svalue = ((NumericUpDown)ControlPanel.Controls[ci]).Value.ToString();
							break;
						default:
							svalue = ((TextBox)ControlPanel.Controls[ci]).Text;
							break;
					}
					nc.Add(sname, svalue);
				}
				return nc;
			}
			set
			{
				if(dsc == null)
					throw new System.Exception("Cannot set Values before setting the DSCollection.");
				NameValueCollection nc = this.Values;
				for(int i = 0;i<value.Count;i++)
				{
					int count = nc.Count;
					// Assigning a key nc lacks adds it and raises Count, so that key is removed
					// again; only keys already shown are updated and the rest are ignored.
					nc[value.GetKey(i)] = value[i];
					if(count < nc.Count)
					nc.Remove(value.GetKey(i));
				}

				for(int i = 0;i<nc.Count;i++)
				{
					int ci = ctrlSeed + i*2 + 1;
					string type = dsc[i].Type.ToLower().Trim();
					switch(type)
					{
						case "string":
						case "text":
							((TextBox)ControlPanel.Controls[ci]).Text = nc[i];
							break;
						case "password":
							((TextBox)ControlPanel.Controls[ci]).Text = nc[i];
							break;
						case "bool":
						case "boolean":
						case "truefalse":
						case "yesno":
							((CheckBox)ControlPanel.Controls[ci]).Checked = MiscUtil.CBln(nc[i]);
							break;
						case "integer":
						case "int":
						case "dec":
						case "decimal":
						case "number":
						case "numeric":
							// A value that fails to parse, or lies outside the editor's range,
							// throws and is swallowed, leaving that editor's current value
							// unchanged.
							try
							{
								((NumericUpDown)ControlPanel.Controls[ci]).Value = Decimal.Parse(nc[i]);
							}
							catch
							{
							}
							break;
						default:
							((TextBox)ControlPanel.Controls[ci]).Text = nc[i];
							break;
					}
				}
			}
		}

		public bool NameByValue
		{
			get
			{
				return bNameByValue;
			}
			set
			{
				bool prev = bNameByValue;
				bNameByValue = value;
				// Rebuilds only on a real change with a collection set, since the mode decides
				// both control names and whether editors are prefilled.
				if(prev != value && dsc != null)
					dsc_reset();
			}
		}

		private void dsc_reset()
		{
			if(seeded)
			{
				// Walks backwards so removal does not shift the indexes still to visit, stopping
				// at ctrlSeed so earlier controls survive.
				for(int i = this.ControlPanel.Controls.Count-1;i>=ctrlSeed;i--)
				{
					Control removed = this.ControlPanel.Controls[i];
					this.ControlPanel.Controls.RemoveAt(i);
					removed.Dispose();
				}
			}
			else
			{
				ctrlSeed = this.ControlPanel.Controls.Count;
				seeded = true;
			}

			this.SuspendLayout();
			// Adding each label before its editor produces the even/odd index layout that Values
			// relies on.
			for(int i=0;i<dsc.Count;i++)
			{
				Label lbl = new Label();
				if(NameByValue)
					lbl.Name = "lbl__"+dsc[i].Value.Replace(" ","").Replace(".","");
				else
					lbl.Name = "lbl__"+dsc[i].Name.Replace(" ","").Replace(".","");
				this.ControlPanel.Controls.Add(lbl);
				lbl.Location = new System.Drawing.Point(8, i*45+TopOffset);
				lbl.Size = new System.Drawing.Size(this.ControlPanel.Width-lbl.Left*2 - 15,15);
				lbl.AutoSize = true;
				// The caption always shows Name, even when NameByValue names the controls after
				// Value.
				lbl.Text = dsc[i].Name;

				Control ctrl;
				string type = dsc[i].Type.ToLower().Trim();
				switch(type)
				{
					case "string":
					case "text":
						ctrl = new TextBox();
						// In NameByValue mode editors start empty, because Value serves as the key
						// rather than the content.
						if(!NameByValue)
							((TextBox)ctrl).Text = dsc[i].Value;
						break;
					case "password":
						ctrl = new TextBox();
						((TextBox)ctrl).PasswordChar = '*';
						if(!NameByValue)
							((TextBox)ctrl).Text = dsc[i].Value;
						break;
					case "bool":
					case "boolean":
					case "truefalse":
					case "yesno":
						ctrl = new CheckBox();
						((CheckBox)ctrl).FlatStyle = FlatStyle.System;
						if(!NameByValue)
							((CheckBox)ctrl).Checked = MiscUtil.CBln(dsc[i].Value);
						break;
					// Whole-number fields range from 0 to 1,000,000,000. A value that does not parse,
					// or that lies outside that range, leaves the field at 0, as setting Values does.
					case "integer":
					case "int":
					case "number":
					case "numeric":
						ctrl = new NumericUpDown();
						((NumericUpDown)ctrl).Minimum = 0;
						((NumericUpDown)ctrl).Maximum = 1000000000;
						if(!NameByValue)
						{
							try
							{
								((NumericUpDown)ctrl).Value = Decimal.Parse(dsc[i].Value);
							}
							catch
							{
							}
						}
						break;
					case "dec":
					case "decimal":
						ctrl = new NumericUpDown();
						((NumericUpDown)ctrl).Minimum = 0;
						((NumericUpDown)ctrl).Maximum = 1000000000;
						((NumericUpDown)ctrl).Increment = 1;
						((NumericUpDown)ctrl).DecimalPlaces = 10;
						if(!NameByValue)
						{
							try
							{
								((NumericUpDown)ctrl).Value = Decimal.Parse(dsc[i].Value);
							}
							catch
							{
							}
						}
						break;
					default:
						ctrl = new TextBox();
						if(!NameByValue)
							((TextBox)ctrl).Text = dsc[i].Value;
						break;
				}
				if(NameByValue)
					ctrl.Name = dsc[i].Value.Replace(" ","").Replace(".","");
				else
					ctrl.Name = dsc[i].Name.Replace(" ","").Replace(".","");
				this.ControlPanel.Controls.Add(ctrl);
				ctrl.Location = new System.Drawing.Point(10, i*45+17+TopOffset);
				ctrl.Size = new System.Drawing.Size(this.ControlPanel.Width-50,20);
			}
			ResizeAutoComponents();
			this.ResumeLayout(true);
		}

		void ResizeAutoComponents()
		{
			for(int i = 0;i<this.ControlPanel.Controls.Count;i++)
			{
				Control ctrl = ControlPanel.Controls[i];
				bool label = false;
				// Labels are recognised only by the lbl__ prefix on a name longer than five
				// characters; every other control, including those kept before ctrlSeed, is
				// resized.
				if(ctrl.Name.Length > 5 && ctrl.Name.Substring(0,5) == "lbl__")
					label = true;
				if(!label)
					ctrl.Size = new System.Drawing.Size(this.ControlPanel.Width-ctrl.Left*2 - 15,15);
			}
		}

		private void ControlPanel_Resize(object sender, System.EventArgs e)
		{
			ResizeAutoComponents();
		}
	}
}
