using System;

namespace Galvirel.Applications
{
    /// <summary>
    /// Generic event args for objects where a user might wish to cancel a change
    /// </summary>
    public class ObjectChangeEventArgs
    {
        /// <summary>The old value of the changing object</summary>
        public Object Previous;
        /// <summary>The new value of the changing object</summary>
        public Object New;

        /// <summary>
        /// Create instance of ObjectChangeEventArgs
        /// </summary>
        /// <param name="previousObject">Previous object</param>
        /// <param name="newObject">New object</param>
        public ObjectChangeEventArgs( Object previousObject, Object newObject )
        {
            // Both values are kept as given, null included; the fields stay public and writable
            // after construction.
            Previous = previousObject;
            New = newObject;
        }
    }
}
