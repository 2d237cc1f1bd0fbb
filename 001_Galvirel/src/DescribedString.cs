using System;

namespace Galvirel
{
	/// <summary>
	/// The DescribedString is an object placeholder for name/value pair information. It is loosely
	/// typed at this point, and should be treated as a string wrapper.
	/// </summary>
	public class DescribedString
	{
		#region Variables
		public string Name="";
		public string Type="";
		public string Value="";
		/// <summary>
		/// This counter is shared by all instances and is not thread-safe. It is used only to
		/// generate default names.
		/// </summary>
		static int enumerator = 0;
		#endregion Variables

		#region Constructors
		public DescribedString()
		{
			// The name and value share one number; the increment comes after both reads. For
			// example, with a counter of 3, both become "describedString3" and the counter becomes
			// 4.
			Name = "describedString" + enumerator.ToString();
			Value = "describedString" + enumerator++.ToString();
		}

		public DescribedString(string s)
		{
			Name = "describedString" + enumerator++.ToString();
			Value = s;
		}

		/// <summary>
		/// Type stays empty, which the editing panel treats as text.
		/// </summary>
		public DescribedString(string name, string value)
		{
			this.Name = name;
			this.Value = value;
		}

		public DescribedString(string name, string value, string type)
		{
			this.Name = name;
			this.Value = value;
			this.Type = type;
		}
		#endregion Constructors
	}
}
