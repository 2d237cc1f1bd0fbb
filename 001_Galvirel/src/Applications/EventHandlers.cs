/*
 * Declares three delegate types for events whose handlers receive the sender and a matching
 * event-arguments object.
 */
using System.Windows.Forms;

namespace Galvirel.Applications
{
	#region Event Handler Declarations
	public delegate void DescribedEventHandler (object sender, DescribedEventArgs e);
	public delegate void ElementModifiedEventHandler (object sender, ElementModifiedEventArgs e);
	public delegate void ObjectChangeEventHandler (object sender, ObjectChangeEventArgs e);
	#endregion
}
