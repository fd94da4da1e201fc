/*
 * Writes a Rectangle into an XML element and reads one back. XML_GetNode builds a Rectangle
 * element whose text is the title, followed by X, Y, Width and Height child elements. Xml_Get
 * reads them back by position, not by name, so it only works on nodes with exactly that layout.
 */
using System;
using System.Drawing;
using System.Xml;

namespace Math3
{
	public class Xml_Rec
	{
		private const string conNode_Rectangle = "Rectangle";
		private const string conNode_Rectangle_X = "X";
		private const string conNode_Rectangle_Y = "Y";
		private const string conNode_Rectangle_Width = "Width";
		private const string conNode_Rectangle_Height = "Height";

		public static XmlNode XML_GetNode (ref XmlDocument xDoc, Rectangle rec, string strTitle)
		{
			XmlNode xNode_Rectangle = xDoc.CreateElement (conNode_Rectangle);
			// Setting InnerText before any child is appended makes the title a text node that
			// becomes the element's first child.
			xNode_Rectangle.InnerText = strTitle;
			XmlElement xNode_X = xDoc.CreateElement (conNode_Rectangle_X);
			xNode_X.InnerText = rec.Location.X.ToString();
			xNode_Rectangle.AppendChild (xNode_X);
			XmlElement xNode_Y = xDoc.CreateElement (conNode_Rectangle_Y);
			xNode_Y.InnerText = rec.Location.Y.ToString();
			xNode_Rectangle.AppendChild (xNode_Y);
			XmlElement xNode_Width = xDoc.CreateElement (conNode_Rectangle_Width);
			xNode_Width.InnerText = rec.Width.ToString();
			xNode_Rectangle.AppendChild (xNode_Width);
			XmlElement xNode_Height = xDoc.CreateElement (conNode_Rectangle_Height);
			xNode_Height.InnerText = rec.Height.ToString();
			xNode_Rectangle.AppendChild (xNode_Height);

			return xNode_Rectangle;
		}

		public static Rectangle Xml_Get (ref XmlNode xNode)
		{
			// The first child is the title text node, so the four numbers are read from the
			// siblings that follow it; a node whose children are in another order or are missing
			// would be read wrongly or fail.
			XmlNode xNode_Title = xNode.FirstChild;
			XmlNode xNode_X = xNode_Title.NextSibling;
			XmlNode xNode_Y = xNode_X.NextSibling;
			XmlNode xNode_Width = xNode_Y.NextSibling;
			XmlNode xNode_Height = xNode_Width.NextSibling;
			// Convert.ToInt32 throws if the text is not a whole number.
			int X = Convert.ToInt32 (xNode_X.InnerText);
			int Y = Convert.ToInt32 (xNode_Y.InnerText);
			int W = Convert.ToInt32 (xNode_Width.InnerText);
			int H = Convert.ToInt32 (xNode_Height.InnerText);
			return new Rectangle (X, Y, W, H);
		}
	}
}
