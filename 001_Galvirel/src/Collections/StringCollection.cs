using System;


namespace Galvirel.Collections
{    
	/// <summary>Represents a collection of <see cref="string"/> objects.</summary>	
	[Serializable()]
	public class StringCollection : System.Collections.CollectionBase
	{
        /// <summary>
        /// Creates new instance of StringCollection
        /// </summary>
		public StringCollection() {}

        /// <summary>
        /// Creates new instance of StringCollection
        /// </summary>
        /// <param name="value">Initial value of the new collection</param>
		public StringCollection(StringCollection value)
		{
			// Items are copied one by one; a null argument throws NullReferenceException.
			this.AddRange(value);
		}

        /// <summary>
        /// Creates new instance of StringCollection
        /// </summary>
        /// <param name="value">Initial value of the new collection</param>
		public StringCollection(string[] value)
		{
			this.AddRange(value);
		}
	
        /// <summary>
        /// Indexer
        /// </summary>
		public string this[int index]
		{
			// Values live in CollectionBase's untyped list. Items added through its IList
			// interface are not type-checked here, and this cast throws InvalidCastException for a
			// non-string.
			get	{ return ((string)(base.List[index])); }
			set	{ base.List[index] = value; }
		}		

		/// <summary>Adds a <see cref="string"/> with the specified value to the <see cref="Galvirel.Collections.StringCollection"/> .</summary>
		public int Add(string value)
		{
			// Returns the index of the new item.
			return base.List.Add(value);
		}
		
		/// <summary>Copies the elements of an array to the end of the <see cref="Galvirel.Collections.StringCollection"/>.</summary>
		public void AddRange(string[] value)
		{
			// A null array throws NullReferenceException; null elements and duplicates are kept.
			for (int i = 0; ((i < value.Length)); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		
		/// <summary>Adds the contents of another <see cref="Galvirel.Collections.StringCollection"/> to the end of the collection.</summary>
		public void AddRange(StringCollection value)
		{
			for (int i = 0; ((i < value.Count)); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		/// <summary>Gets a value indicating whether the <see cref="Galvirel.Collections.StringCollection"/> contains the specified <see cref="string"/>.</summary>
		public bool Contains(string value)
		{
			// Matching uses string equality, so it is case-sensitive. IndexOf and Remove act on
			// the first match only; when the value is absent, IndexOf returns -1 and Remove does
			// nothing.
			return base.List.Contains(value);
		}
		
		/// <summary>Copies the <see cref="Galvirel.Collections.StringCollection"/> values to a one-dimensional <see cref="Array"/> instance at the specified index.</summary>
		public void CopyTo(string[] array, int index)
		{
			((System.Collections.ICollection)(this)).CopyTo(array, index);
		}
		
		/// <summary>Returns the index of a <see cref="string"/> object in the collection.</summary>
		public int IndexOf(string value)
		{
			return base.List.IndexOf(value);
		}
		
		/// <summary>Inserts a <see cref="string"/> object into the <see cref="Galvirel.Collections.StringCollection"/> at the specified index.</summary>
		public void Insert(int index, string value)
		{
			base.List.Insert(index, value);
		}		

		/// <summary>Returns an enumerator that can iterate through the <see cref="Galvirel.Collections.StringCollection"/>.</summary>
		new public StringEnumerator GetEnumerator()
		{
			// This hides the base GetEnumerator, so foreach over a StringCollection variable
			// yields strings; through IEnumerable, the base enumerator is used.
			return new StringEnumerator(this);
		}

		/// <summary>Removes a specific <see cref="string"/> object from the <see cref="Galvirel.Collections.StringCollection"/> .</summary>
		public void Remove(string value)
		{
			base.List.Remove(value);
		}

		/// <summary>Enumerator for the <see cref="Galvirel.Collections.StringCollection"/>.</summary>
		public class StringEnumerator : System.Collections.IEnumerator
		{
			private System.Collections.IEnumerator baseEnumerator;
			private System.Collections.IEnumerable temp;

			/// <summary>Returns the current <see cref="Galvirel.Collections.StringCollection"/> entry.</summary>
			public string Current
			{
				get	{ return (string)(this.baseEnumerator.Current); }
			}
	
			/// <summary>
			/// The explicit members forward to the same base enumerator, so the typed and untyped
			/// views stay in step.
			/// </summary>
			object System.Collections.IEnumerator.Current
			{
				get	{ return (this.baseEnumerator.Current); }
			}
	
            /// <summary>Creates new instance of StringEnumerator</summary>
			public StringEnumerator(StringCollection mappings)
			{
				this.temp = mappings;
				// This wraps the list's own enumerator, so changing the collection during
				// enumeration makes the next MoveNext throw InvalidOperationException.
				this.baseEnumerator = temp.GetEnumerator();
			}
	
			/// <summary>Advances the enumerator to the next <see cref="Galvirel.Collections.StringCollection"/> entry.</summary>
			public bool MoveNext()
			{
				return this.baseEnumerator.MoveNext();
			}
	
			bool System.Collections.IEnumerator.MoveNext()
			{
				return this.baseEnumerator.MoveNext();
			}
	
			/// <summary>Sets the enumerator to its initial position, which is before the first entry in the <see cref="Galvirel.Collections.StringCollection"/>.</summary>
			public void Reset()
			{
				this.baseEnumerator.Reset();
			}
	
			void System.Collections.IEnumerator.Reset()
			{
				this.baseEnumerator.Reset();
			}			
		}		
	}
}
