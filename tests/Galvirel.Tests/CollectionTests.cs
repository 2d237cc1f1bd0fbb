/*
 * Exercises the two Galvirel collections. DescribedStringCollection holds entries with a name, a
 * value and an optional type, reachable by name or by position. StringCollection is an ordered
 * list of strings. The tests pin down the lookup rules callers rely on: reading an unknown name
 * creates an entry, and copies share entries rather than cloning them.
 */
using System.Collections.Generic;
using Galvirel;
using Galvirel.Collections;
using Xunit;

namespace Galvirel.Tests
{
	public class CollectionTests
	{
		[Fact]
		public void NamedValuesAreAddedLookedUpEnumeratedAndCopied()
		{
			DescribedStringCollection dsc = new DescribedStringCollection();
			dsc.Add("Host", "localhost", "text");
			dsc.Add("Port", "8080");
			dsc.Add(new DescribedString("Secure", "yes", "bool"));

			Assert.Equal("localhost", dsc["Host"].Value);
			Assert.Equal("text", dsc["Host"].Type);
			// Add without a type leaves Type as an empty string, not null.
			Assert.Equal("", dsc["Port"].Type);
			Assert.Equal("Secure", dsc[2].Name);
			List<string> names = new List<string>();
			foreach (DescribedString ds in dsc)
				names.Add(ds.Name);
			Assert.Equal(new[] { "Host", "Port", "Secure" }, names);

			DescribedStringCollection copy = new DescribedStringCollection(dsc);
			Assert.Equal(3, copy.Count);
			// The copy constructor keeps the same DescribedString objects, so changing an entry
			// through one collection shows in the other.
			Assert.Same(dsc[1], copy[1]);
			DescribedString[] array = new DescribedString[3];
			dsc.CopyTo(array, 0);
			Assert.Equal(3, new DescribedStringCollection(array).Count);
			Assert.Equal(1, dsc.IndexOf(dsc["Port"]));
		}

		[Fact]
		public void ReadingAMissingNameAddsAnEmptyEntryAndSettingOneAddsIt()
		{
			DescribedStringCollection dsc = new DescribedStringCollection();
			dsc.Add("a", "1");

			// Reading an unknown name has a side effect: it appends an empty entry named b, so
			// Count goes from 1 to 2.
			DescribedString missing = dsc["b"];
			Assert.Equal(2, dsc.Count);
			Assert.Equal("b", missing.Name);
			Assert.Equal("", missing.Value);

			dsc["c"] = new DescribedString("c", "3");
			Assert.Equal(3, dsc.Count);
			// Setting an existing name replaces that entry, so Count stays at 3.
			dsc["a"] = new DescribedString("a", "9");
			Assert.Equal(3, dsc.Count);
			Assert.Equal("9", dsc["a"].Value);
		}

		[Fact]
		public void DefaultNamesShareOneCounter()
		{
			DescribedString first = new DescribedString();
			DescribedString second = new DescribedString("v");

			Assert.Equal(first.Name, first.Value);
			// The default-name counter is shared across instances, so the test reads the current
			// number from the first name instead of assuming one. For example, describedString7
			// must be followed by describedString8.
			int n = int.Parse(first.Name.Substring("describedString".Length));
			Assert.Equal("describedString" + (n + 1), second.Name);
			Assert.Equal("v", second.Value);
		}

		[Fact]
		public void StringCollectionKeepsOrderAndFindsCaseSensitively()
		{
			StringCollection sc = new StringCollection(new[] { "a", "b" });
			sc.Add("c");
			sc.AddRange(new StringCollection(new[] { "d" }));
			sc.Insert(0, "z");
			sc.Remove("b");

			Assert.Equal(new[] { "z", "a", "c", "d" }, ToList(sc));
			Assert.True(sc.Contains("c"));
			// Lookups are case-sensitive, so C does not match c.
			Assert.False(sc.Contains("C"));
			Assert.Equal(2, sc.IndexOf("c"));
			Assert.Equal(-1, sc.IndexOf("b"));
			string[] array = new string[5];
			// CopyTo at index 1 leaves slot 0 of the target array null.
			sc.CopyTo(array, 1);
			Assert.Equal(new[] { null, "z", "a", "c", "d" }, array);
		}

		static List<string> ToList(StringCollection sc)
		{
			List<string> list = new List<string>();
			foreach (string s in sc)
				list.Add(s);
			return list;
		}
	}
}
