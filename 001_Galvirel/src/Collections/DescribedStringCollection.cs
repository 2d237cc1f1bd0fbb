using System;
using System.Collections;

namespace Galvirel.Collections
{
	/// <summary>
	/// A collection of DescribedString objects.
	/// </summary>
	[Serializable()]
	public class DescribedStringCollection : CollectionBase
	{
		#region Class
		#region Implementation
		/// <summary>
		/// Initializes a new DescribedStringCollection.
		/// </summary>
		public DescribedStringCollection()
		{
		}

		/// <summary>
		/// Initializes a new DescribedStringCollection based on an existing DescribedStringCollection.
		/// </summary>
		/// <param name="value">A DescribedStringCollection from which the contents are copied</param>
		public DescribedStringCollection(DescribedStringCollection value)
		{
			// Copies references only, so both collections then share the same DescribedString
			// objects. A null argument throws on its Count.
			this.AddRange(value);
		}

		/// <summary>
		/// Initializes a new DescribedStringCollection based on an existing DescribedString array.
		/// </summary>
		/// <param name="value">A DescribedString array from which the contents are copied</param>
		public DescribedStringCollection(DescribedString[] value)
		{
			// Copies references only. A null array throws on its Length.
			this.AddRange(value);
		}

		/// <summary>
		/// Represents the entry at the specified name of the DescribedStringCollection.
		/// </summary>
		/// <param name="name"><see cref="System.String"/> The name of the DescribedString to get or set.</param>
		/// <value>
		/// The <see cref="DescribedString"/> with the specified name.
		/// </value>
		public DescribedString this[string name]
		{
			// Lookup is a linear, case-sensitive scan that returns the first match, so with
			// duplicate names the later entries are never reached by name.
			get
			{
				for(int a=0;a<this.List.Count;a++)
				{
					if(((DescribedString)this.List[a]).Name == name)
						return (DescribedString)this.List[a];
				}
				// A missing name is not an error: reading it appends a new entry with an empty
				// value and no type, so a plain read grows the collection.
				int i = this.Add(name, "");
				return (DescribedString)this.List[i];
			}
			// Replaces the first entry with a matching name. The stored object keeps its own Name,
			// which need not equal the key used here.
			set
			{
				for(int a=0;a<this.List.Count;a++)
				{
					if(((DescribedString)this.List[a]).Name == name)
					{
						this.List[a] = value;
						return;
					}
				}
				// A missing name first appends a placeholder and then overwrites it with the given
				// value, so the collection always grows by exactly one.
				int i = this.Add(name, "");
				this.List[i] = value;
			}
		}

		/// <summary>
		/// Represents the entry at the specified index of the DescribedString.
		/// </summary>
		/// <param name="index"><see cref="System.Int32"/> The index of the DescribedString to get or set.</param>
		/// <value>
		/// The <see cref="DescribedString"/> at the specified index.
		/// </value>
		public DescribedString this[int index]
		{
			get
			{
				// Rethrowing with "throw e" resets the stack trace to this method. An index out of
				// range still surfaces as ArgumentOutOfRangeException from the list.
				try
				{
					return (DescribedString)this.List[index];
				}
				catch(Exception e)
				{
					throw e;
				}
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Adds a DescribedString with the specified name and value to the 
		/// DescribedStringCollection.
		/// </summary>
		/// <param name="name"><see cref="System.String"/>The name of the DescribedString.</param>
		/// <param name="value"><see cref="System.String"/>The value of the DescribedString.</param>
		/// <param name="type"><see cref="System.String"/>The type of the DescribedString</param>
		/// <returns><see cref="System.Int32"/> The index at which the new DescribedString was added.</returns>
		public int Add(string name, string value, string type)
		{
			// Duplicate names are allowed. Nothing here checks whether the name already exists.
			DescribedString bs = new DescribedString(name, value, type);
			return this.List.Add(bs);
		}

		/// <summary>
		/// Adds a DescribedString with the specified name and value to the 
		/// DescribedStringCollection.
		/// </summary>
		/// <param name="name"><see cref="System.String"/>The name of the DescribedString.</param>
		/// <param name="value"><see cref="System.String"/>The value of the DescribedString.</param>
		/// <returns><see cref="System.Int32"/> The index at which the new DescribedString was added.</returns>
		public int Add(string name, string value)
		{
			// The entry keeps the default empty Type, which the editing panel treats as a plain
			// text field.
			DescribedString bs = new DescribedString(name, value);
			return this.List.Add(bs);
		}

		/// <summary>
		/// Adds the specified DescribedString to the DescribedStringCollection.
		/// </summary>
		/// <param name="value"><see cref="DescribedString"/> The DescribedString to add.</param>
		/// <returns><see cref="System.Int32"/> The index at which the new DescribedString was added.</returns>
		public int Add(DescribedString value)
		{
			// Null and duplicate references are accepted, because OnValidate accepts any value.
			return this.List.Add(value);
		}

		/// <summary>
		/// Adds the elements of a DescribedString array to the DescribedStringCollection
		/// </summary>
		/// <param name="value"><see cref="DescribedString"/>Array of type DescribedString containing DescribedString objects to add</param>
		public void AddRange(DescribedString[] value)
		{
			for(int i = 0; i < value.Length; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Adds the contents of another DescribedStringCollection to the end of the 
		/// DescribedStringCollection.
		/// </summary>
		/// <param name="value"><see cref="DescribedStringCollection"/> The DescribedStringCollection to concatenate.</param>
		public void AddRange(DescribedStringCollection value)
		{
			// Passing this collection to itself keeps looping, because Count grows with each add.
			for(int i = 0; i < value.Count; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the DescribedStringCollection contains the 
		/// specified DescribedString.
		/// </summary>
		/// <param name="value"><see cref="DescribedString"/> The DescribedString to locate.</param>
		/// <returns>
		/// <see langword="true" /> if the DescribedString is contained in the collection; 
		/// otherwise, <see langword="false" />.
		/// </returns>
		public bool Contains(DescribedString value)
		{
			// This uses reference equality: DescribedString does not override Equals, so an entry
			// with the same name and value is not found.
			return this.List.Contains(value);
		}

		/// <summary>
		/// Copies the entire DescribedStringCollection collection to a compatible one-dimensional 
		/// <see cref="System.Array" />, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="System.Array"/> that is the destination of the values copied from DescribedStringCollection.</param>
		/// <param name="index">The index in <paramref name="array" /> where copying begins.</param>
		public void CopyTo(DescribedString[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the index of a specified DescribedString object in the collection.
		/// </summary>
		/// <param name="value"><see cref="DescribedString"/>The DescribedString object whose index is retrieved.</param>
		/// <returns>The index of the DescribedString if it is found in the collection; otherwise, -1.</returns>
		public int IndexOf(DescribedString value)
		{
			return this.List.IndexOf(value);
		}

		/// <summary>
		/// Inserts a DescribedString object into the collection at the specified index.
		/// </summary>
		/// <param name="index"><see cref="System.Int32"/>The zero-based index where the DescribedString object is to be inserted.</param>
		/// <param name="value"><see cref="DescribedString"/>The DescribedString object to insert.</param>
		public void Insert(int index, DescribedString value)
		{
			this.List.Insert(index, value);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the DescribedStringCollection.
		/// </summary>
		/// <returns><see cref="DescribedStringCollection.DescribedStringEnumerator"/></returns>
		new public DescribedStringEnumerator GetEnumerator()
		{
			// Returns the typed enumerator so that foreach yields DescribedString without a cast.
			// Adding or removing entries during enumeration throws InvalidOperationException from
			// the base list.
			return new DescribedStringEnumerator(this);
		}

		/// <summary>
		/// Removes a specific DescribedString object from the DescribedStringCollection.
		/// </summary>
		/// <param name="value"><see cref="DescribedString"/>The DescribedString object to remove from the DescribedStringCollection.</param>
		public void Remove(DescribedString value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Performs additional custom processes when setting a value in the DescribedStringCollection instance.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// Performs additional custom processes when inserting a new DescribedString element into the DescribedStringCollection instance.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the DescribedStringCollection instance.
		/// </summary>
		protected override void OnClear()
		{		
		}

		/// <summary>
		/// Performs additional custom processes when removing a DescribedString element from the DescribedStringCollection instance.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
		}

		/// <summary>
		/// Performs additional custom processes when validating a value.
		/// </summary>
		protected override void OnValidate(object value)
		{
		}
		#endregion
		#region Inner Classes
		/// <summary>
		/// Provides the ability to enumerate the DescribedStringCollection.
		/// </summary>
		public class DescribedStringEnumerator : IEnumerator
		{
			/// <summary>
			/// This wraps the list enumerator of CollectionBase. It carries its version checks and
			/// its before-first and after-last Current behaviour.
			/// </summary>
			private IEnumerator baseEnumerator;
			private IEnumerable temp;
		
			/// <summary>
			/// Initializes a new DescribedStringEnumerator.
			/// </summary>
			/// <param name="mappings"><see cref="DescribedStringCollection"/></param>
			public DescribedStringEnumerator(DescribedStringCollection mappings)
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			/// <summary>
			/// Gets the current DescribedString in the collection.
			/// </summary>
			public DescribedString Current
			{
				get
				{
					// The cast throws InvalidCastException if a non-DescribedString was stored
					// through IList.
					return (DescribedString) (this.baseEnumerator.Current);
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return this.baseEnumerator.Current;
				}
			}

			/// <summary>
			/// Advances the enumerator to the next DescribedString in the collection.
			/// </summary>
			/// <returns><see cref="System.Boolean"/> If the enumerator was successfuly advanced to the next DescribedString </returns>
			/// <exception cref="System.InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			public bool MoveNext()
			{
				return this.baseEnumerator.MoveNext();
			}

			bool IEnumerator.MoveNext()
			{
				return this.baseEnumerator.MoveNext();
			}

			/// <summary>
			/// Sets the enumerator to its initial position, which is before the first element in the collection.
			/// </summary>
			/// <exception cref="System.InvalidOperationException">The collection was modified after the enumerator was created.</exception>
			public void Reset()
			{
				this.baseEnumerator.Reset();
			}

			void IEnumerator.Reset()
			{
				this.baseEnumerator.Reset();
			}
		}
	}
	#endregion
	#endregion
}
