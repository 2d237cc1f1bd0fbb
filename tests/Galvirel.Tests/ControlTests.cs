/*
 * Tests DescribedStringCollectionControl, which turns each entry of a DescribedStringCollection
 * into a label and an input control chosen by the entry's type. Values reads and writes those
 * controls as a NameValueCollection. The collection must be set before Values can be written, and
 * setting a new collection rebuilds the fields. Panel and OneOfEachKind build the fixture: one
 * entry for each type covered, plus an unknown type that ends up as a text box.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using Galvirel.Collections;
using Galvirel.Controls;
using Xunit;

namespace Galvirel.Tests
{
	public class ControlTests
	{
		static DescribedStringCollectionControl Panel(DescribedStringCollection dsc)
		{
			DescribedStringCollectionControl panel = new DescribedStringCollectionControl();
			panel.DSCollection = dsc;
			return panel;
		}

		static DescribedStringCollection OneOfEachKind()
		{
			DescribedStringCollection dsc = new DescribedStringCollection();
			dsc.Add("User", "guest", "text");
			dsc.Add("Password", "secret", "password");
			dsc.Add("Remember", "yes", "yesno");
			dsc.Add("Retries", "3", "int");
			dsc.Add("Volume", "0.75", "decimal");
			dsc.Add("Note", "hi", "anything");
			return dsc;
		}

		[Fact]
		public void BuildsALabelAndAFieldByTypeAndReadsThemBack()
		{
			DescribedStringCollectionControl panel = Panel(OneOfEachKind());

			// By index, GetPanelControl returns controls in panel order, so index 0 is the first
			// entry's label. By name, it returns the input field.
			Assert.IsType<Label>(panel.GetPanelControl(0));
			Assert.Equal("User", panel.GetPanelControl(0).Text);
			Assert.IsType<TextBox>(panel.GetPanelControl("User"));
			Assert.Equal('*', ((TextBox)panel.GetPanelControl("Password")).PasswordChar);
			// A yesno entry becomes a check box, and the stored yes checks it; it reads back as
			// True or False.
			Assert.True(((CheckBox)panel.GetPanelControl("Remember")).Checked);
			Assert.Equal(0, ((NumericUpDown)panel.GetPanelControl("Retries")).DecimalPlaces);
			// An int entry gets a number field with no decimal places, and a decimal entry gets
			// one with ten, which is why Volume is compared as a parsed decimal.
			Assert.Equal(10, ((NumericUpDown)panel.GetPanelControl("Volume")).DecimalPlaces);
			Assert.IsType<TextBox>(panel.GetPanelControl("Note"));
			Assert.Null(panel.GetPanelControl("Nothing"));

			panel.GetPanelControl("User").Text = "alice";
			((NumericUpDown)panel.GetPanelControl("Retries")).Value = 5;
			NameValueCollection values = panel.Values;
			Assert.Equal("alice", values["User"]);
			Assert.Equal("secret", values["Password"]);
			Assert.Equal("True", values["Remember"]);
			Assert.Equal("5", values["Retries"]);
			Assert.Equal("0.75", decimal.Parse(values["Volume"]).ToString());
			Assert.Equal("hi", values["Note"]);
		}

		[Fact]
		public void SettingValuesWritesKnownNamesAndIgnoresUnknownNamesAndBadNumbers()
		{
			DescribedStringCollectionControl panel = Panel(OneOfEachKind());

			NameValueCollection input = new NameValueCollection();
			input["User"] = "bob";
			input["Remember"] = "no";
			// many is not a number, so Retries keeps its 3. Unknown names no field and is dropped.
			// no reads as an unchecked box.
			input["Retries"] = "many";
			input["Volume"] = "2.5";
			input["Unknown"] = "x";
			panel.Values = input;

			NameValueCollection values = panel.Values;
			// Values lists every field and nothing else, six here, whatever names the input held.
			Assert.Equal(6, values.Count);
			Assert.Null(values["Unknown"]);
			Assert.Equal("bob", values["User"]);
			Assert.Equal("False", values["Remember"]);
			Assert.Equal("3", values["Retries"]);
			Assert.Equal(2.5m, decimal.Parse(values["Volume"]));
			Assert.Equal("secret", values["Password"]);
		}

		[Fact]
		public void AStoredNumberThatIsEmptyBadOrNegativeLeavesTheFieldAtZero()
		{
			DescribedStringCollection dsc = new DescribedStringCollection();
			dsc.Add("Retries", "", "int");
			// Both int and integer become number fields. An empty, negative or unparsable stored
			// value leaves each field at 0 rather than throwing.
			dsc.Add("Offset", "-3", "integer");
			dsc.Add("Volume", "loud", "decimal");
			dsc.Add("User", "guest", "text");

			NameValueCollection values = Panel(dsc).Values;

			Assert.Equal("0", values["Retries"]);
			Assert.Equal("0", values["Offset"]);
			Assert.Equal(0m, decimal.Parse(values["Volume"]));
			Assert.Equal("guest", values["User"]);
		}

		[Fact]
		public void WithoutACollectionValuesIsEmptyAndCannotBeSet()
		{
			DescribedStringCollectionControl panel = new DescribedStringCollectionControl();

			Assert.Empty(panel.Values);
			// With no collection set, reading Values gives an empty result, but writing it throws.
			Assert.Throws<System.Exception>(() => panel.Values = new NameValueCollection());
		}

		[Fact]
		public void NameByValueKeysFieldsByValueAndStartsThemEmpty()
		{
			DescribedStringCollection dsc = new DescribedStringCollection();
			dsc.Add("Your name", "name", "text");
			DescribedStringCollectionControl panel = Panel(dsc);

			// With NameByValue, each entry's value becomes the field's key and its name becomes
			// the label text. The field starts empty, and its label is keyed lbl__ plus the value.
			panel.NameByValue = true;

			TextBox field = (TextBox)panel.GetPanelControl("name");
			Assert.Equal("", field.Text);
			Assert.Equal("Your name", panel.GetPanelControl("lbl__name").Text);
			field.Text = "Ann";
			Assert.Equal("Ann", panel.Values["name"]);
		}

		[Fact]
		public void ANewCollectionRebuildsTheFields()
		{
			DescribedStringCollectionControl panel = Panel(OneOfEachKind());
			DescribedStringCollection other = new DescribedStringCollection();
			other.Add("Only", "1", "text");

			// Replacing the collection removes the old fields, so User is gone and Only is the
			// single remaining entry.
			panel.DSCollection = other;

			Assert.Null(panel.GetPanelControl("User"));
			Assert.Equal("1", panel.Values["Only"]);
			Assert.Single(panel.Values);
		}
	}
}
