/*
 * Holds a display font plus a dim and a bright colour, and leaves the Font null until a name, size
 * or style is set. While no Font exists, the getters fall back to Tahoma, the fontSize field and
 * the fontStyle field. The setters rebuild the Font with one attribute changed. The colours are
 * also exposed as packed ARGB integers.
 */
using System . Drawing ;

namespace AllaFen . Applications . BlackAlarmClock2
{
	public class FontSettings {
		/// <summary>
		/// Null means no font has been chosen yet, and the property getters then report defaults
		/// instead.
		/// </summary>
		private Font font = null ;

		public float fontSize = 8.25f ;
		private FontStyle fontStyle = FontStyle.Regular ;
		/// <summary>
		/// The three-argument FromArgb gives full alpha, so the dim default is opaque dark green.
		/// </summary>
		private Color dimColor = Color.FromArgb ( 0 , 0x40 , 0 ) ;
		private Color brightColor = Color.Lime ;

		public FontSettings () {
			this.font = null ;
		}

		public FontSettings ( Font defaultFont ) {
			this.font = defaultFont ;
		}

		internal System.Drawing.Font Font {
			get { return font ; }
			set { font = value ; }
		}

		public string FontName {
			get { return this.font != null ? this.font.Name : "Tahoma" ; }
			// Builds the new font from the current FontSize and FontStyle, so before any font
			// exists this gives an 8.25-point Regular font.
			set { this.font = new Font ( value , this.FontSize , this.FontStyle ) ; }
		}

		public float FontSize {
			get { return this.font != null ? this.font.Size : this.fontSize ; }
			set {
				// With no font, a Tahoma font is created first so the next line has a family and
				// style to copy.
				if ( this.font == null )
					this.font = new Font ( "Tahoma" , value , this.FontStyle ) ;
				this.font = new Font ( this.font.FontFamily , value , this.font.Style ) ;
				// Keeps the field in step, so the size is still reported if Font is later set to
				// null.
				this.fontSize = this.font.Size ;
			}
		}

		public FontStyle FontStyle {
			get { return this.font != null ? this.font.Style : this.fontStyle ; }
			set {
				// The field is stored even when no font exists, so the style is applied once
				// FontName or FontSize creates one.
				this.fontStyle = value ;
				if ( this.font != null ) this.font = new Font ( this.font , value ) ;
			}
		}

		public bool FontBold {
			get { return ( this.FontStyle & FontStyle.Bold ) != 0 ; }
			set {
				// Italic is read before the style is replaced so that it is kept. Other flags are
				// dropped: for example, Bold|Underline with FontItalic = true becomes Bold|Italic.
				bool FontIsItalic = this.FontItalic ;
				if ( value == true ) {
					if ( FontIsItalic == true ) this.FontStyle = FontStyle.Bold | FontStyle.Italic ;
					else this.FontStyle = FontStyle.Bold ;
				}
				else {
					if ( FontIsItalic == true ) this.FontStyle = FontStyle.Italic ;
					else this.FontStyle = FontStyle.Regular ;
				}
			}
		}

		public bool FontItalic {
			get { return ( this.FontStyle & FontStyle.Italic ) != 0 ; }
			set {
				// Works like FontBold: bold is kept, and every flag other than bold and italic is
				// cleared.
				bool FontIsBold = this.FontBold ;
				if ( value == true ) {
					if ( FontIsBold == true ) this.FontStyle = FontStyle.Bold | FontStyle.Italic ;
					else this.FontStyle = FontStyle.Italic ;
				}
				else {
					if ( FontIsBold == true ) this.FontStyle = FontStyle.Bold ;
					else this.FontStyle = FontStyle.Regular ;
				}
			}
		}

		internal Color DimColor {
			get { return dimColor ; }
			set {
				if ( value != null ) dimColor = value ;
			}
		}

		/// <summary>
		/// Colours round-trip as 32-bit ARGB integers; for example, Color.Lime, the bright default,
		/// reads as 0xFF00FF00, which is -16711936.
		/// </summary>
		public int DimColorARGB {
			get { return this.DimColor.ToArgb () ; }
			set { this.DimColor = Color.FromArgb ( value ) ; }
		}

		internal Color BrightColor {
			get { return brightColor ; }
			set {
				if ( value != null ) brightColor = value ;
			}
		}

		public int BrightColorARGB {
			get { return this.BrightColor.ToArgb () ; }
			set { this.BrightColor = Color.FromArgb ( value ) ; }
		}
	}
}
