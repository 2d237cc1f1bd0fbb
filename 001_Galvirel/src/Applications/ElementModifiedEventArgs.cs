/*
 * Event data whose public fields name a modified element, describe the change and hold the
 * element, each set from the constructor's arguments.
 */
using System;

namespace Galvirel.Applications
{
	/// <summary>
	/// Summary description for ElementModifiedEventArgs.
	/// </summary>
	public class ElementModifiedEventArgs : EventArgs
	{
		public string ElementName;
		public string ChangeDescription;
		public object Element;
		public ElementModifiedEventArgs(string elementName, string changeDescription, object element)
		{
			Element = element;
			ChangeDescription = changeDescription;
			ElementName = elementName;
		}
	}
}
