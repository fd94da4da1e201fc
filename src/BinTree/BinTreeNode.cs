/*
 * A binary-tree node that pairs a string key and an object payload with Left and Right child
 * links, plus a record that pairs a search key with data.
 */
namespace BinTree
{
	public class classBinTreeNode
	{
		public classBinTreeNode Left;
		public classBinTreeNode Right;
		public string key = "";
		public object data = null;

		public classBinTreeNode(ref object data, string key)
		{
			this.data = data;
			this.key = key;
		}
	}

	public class classTraversalReport_Record
	{
		public object data;
		public string SearchKey;

		public classTraversalReport_Record()
		{
		}
	}
}
