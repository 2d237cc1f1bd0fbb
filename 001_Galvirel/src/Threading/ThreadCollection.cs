using System;
using System.Threading;
using System.Collections;
using Microsoft.Win32;

namespace Galvirel.Threading
{
	/// <summary>
	/// Collection of Thread objects.
	/// </summary>
	[Serializable()]
	public class ThreadCollection : System.Collections.CollectionBase
	{
		
		/// <summary>
		/// Empty constructor of collection
		/// </summary>
		public ThreadCollection()
		{
		}
		
		/// <summary>
		/// Constructor supplied with another ThreadCollection instance.  This 
		/// will initialize the collection with its items.
		/// </summary>
		/// <param name="value">ThreadCollection object</param>
		public ThreadCollection( ThreadCollection value )
		{

			// copy values into this collection
			this.AddRange( value );

		}

		/// <summary>
		/// Constructor supplied with an array of Thread objects.  This
		/// will initialize the collection with its items.
		/// </summary>
		/// <param name="value">Array of Thread objects.</param>
		public ThreadCollection( Thread[] value )
		{

			// copy values into this collection
			this.AddRange( value );

		}

		/// <summary>
		/// Gets or sets the element at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the element to get or set.</param>
		public Thread this[int index] 
		{
			get { return ((Thread)List[index]); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Adds a Thread object to collection
		/// </summary>
		/// <param name="value">Thread object</param>
		/// <returns>Index of the added thread</returns>
		public int Add( Thread value ) 
		{
			// insure we don't add the same thread twice.
			foreach ( Thread thread in this.List )
			{
				// Duplicates are detected by reference, so only the very same Thread instance
				// counts as already known.
				if ( thread == value )
					throw new System.ArgumentException( "Thread is already known." );
			}

			// Returns the position the thread was stored at, which is the new last index.
			return( List.Add( value ));
		}

		/// <summary>
		/// Add contents of an array of Thread objects
		/// </summary>
		/// <param name="value">Array of Thread objects.</param>
		public void AddRange( Thread[] value ) 
		{
			// Items are added one by one through Add, so a duplicate throws partway and the items
			// before it stay in the collection.
			for ( int i = 0; i < value.Length; i++ )
			{
				Add( value[ i ] );
			}
		}

		/// <summary>
		/// Add contents of another ThreadCollection object.
		/// </summary>
		/// <param name="value">ThreadCollection object.</param>
		public void AddRange( ThreadCollection value ) 
		{
			// Same rule as the array overload: each item passes the duplicate check, and a throw
			// leaves the earlier items added.
			for ( int i = 0; i < value.Count; i++ )
			{
				Add( value[i] );
			}
		}

		/// <summary>
		/// Returns true if value if found in collection
		/// </summary>
		/// <param name="value">Thread object</param>
		/// <returns>true or false</returns>
		public bool Contains( Thread value ) 
		{
			return List.Contains ( value );
		}

		/// <summary>
		/// Copies collection to array
		/// </summary>
		/// <param name="array">see Array</param>
		/// <param name="index">start index</param>
		public void CopyTo( Thread[] array, int index ) 
		{
			List.CopyTo ( array, index );
		}

		/// <summary>
		/// Gets the index of a Thread object in collection.
		/// </summary>
		/// <param name="value">Thread object</param>
		/// <returns>index</returns>
		public int IndexOf( Thread value ) 
		{
			return( List.IndexOf( value ) );
		}

		public void Insert( int index, Thread value )
		{
			List.Insert( index, value );
		}

		/// <summary>
		/// see IEnumerable
		/// </summary>
		/// <returns>IEnumerator object.</returns>
		new public ThreadEnumerator GetEnumerator() 
		{
			// Hiding the base GetEnumerator lets foreach over a ThreadCollection yield Thread
			// values without a cast.
			return new ThreadEnumerator( this );
		}

		/// <summary>
		/// Removes a Thread object from the collection
		/// </summary>
		/// <param name="value">Thread object</param>
		public void Remove( Thread value ) 
		{
			List.Remove( value );
		}

		/// <summary>
		/// Enumerator for ThreadCollection.
		/// </summary>
		public class ThreadEnumerator : System.Collections.IEnumerator 
		{
			
			#region Variables

			private System.Collections.IEnumerator	baseEnumerator;
			private System.Collections.IEnumerable	temp;

			#endregion Variables


			#region Constructors

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="mappings">The ThreadCollection to enumerate.</param>
			public ThreadEnumerator( ThreadCollection mappings )
			{
				// Enumerates the collection's underlying list, so changing the collection during
				// enumeration makes the next MoveNext throw.
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			#endregion Constructors

			#region Methods

			/// <summary>
			/// Typed view of the current item; calling it before MoveNext or after the end throws
			/// like the base enumerator.
			/// </summary>
			public Thread Current 
			{
				get 
				{
					return (Thread)baseEnumerator.Current;
				}
			}

			object System.Collections.IEnumerator.Current 
			{
				get 
				{
					return baseEnumerator.Current;
				}
			}

			public bool MoveNext() 
			{
				return baseEnumerator.MoveNext();
			}

			bool System.Collections.IEnumerator.MoveNext() 
			{
				return baseEnumerator.MoveNext();
			}

			/// <summary>
			/// Returns to the position before the first element, so MoveNext must be called again
			/// before Current.
			/// </summary>
			public void Reset() 
			{
				baseEnumerator.Reset();
			}

			void System.Collections.IEnumerator.Reset() 
			{
				baseEnumerator.Reset();
			}

			#endregion Methods

		}
	
	}
}
