/*
 * Event data holding one description string, set by the constructor and readable or replaceable
 * through Description.
 */
using System;

namespace Galvirel.Applications
{
	/// <summary>
	/// Summary description for DescribedEventArgs.
	/// </summary>
	public class DescribedEventArgs : EventArgs
	{
		string desc;
		public DescribedEventArgs(string description)
		{
			desc = description;
		}
		public string Description
		{
			get{return desc;}
			set{desc = value;}
		}
	}
}
