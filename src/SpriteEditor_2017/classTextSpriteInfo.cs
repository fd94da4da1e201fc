using System.Drawing;

namespace SpriteEditor_2017
{
	/// <summary>
	/// Rendering Info for Text Sprites
	/// </summary>
	public class classTextSpriteInfo
	{
		/// <summary>
		/// Plain holder with no checks; Valid starts false and must be set by whoever fills the
		/// fields.
		/// </summary>
		public Font fnt;
		public Color Color_Fore;
		public Color Color_Transparent;
		public bool Valid = false;
	}
}
