using System;
using System.Collections.Generic;

namespace BinTree
{
	/// <summary>
	/// String-keyed binary search tree. Keys compare ordinally (case-sensitive), so "MasterLimb" and
	/// "masterlimb" are two entries; a key inserted twice keeps its first entry.
	/// </summary>
	public class classBinTree
	{
		private classBinTreeNode cRoot = null;

		public classBinTree()
		{
		}

		public bool Insert(ref object data, string key)
		{
			classBinTreeNode cNew = new classBinTreeNode(ref data, key);
			if (cRoot == null)
			{
				cRoot = cNew;
				return true;
			}
			classBinTreeNode cNode = cRoot;
			while (true)
			{
				int intCompare = string.CompareOrdinal(key, cNode.key);
				if (intCompare == 0)
					return false;
				if (intCompare < 0)
				{
					if (cNode.Left == null) { cNode.Left = cNew; return true; }
					cNode = cNode.Left;
				}
				else
				{
					if (cNode.Right == null) { cNode.Right = cNew; return true; }
					cNode = cNode.Right;
				}
			}
		}

		/// <summary>
		/// Returns the data stored under key, or null when there is none.
		/// </summary>
		public object Search(string key)
		{
			if (key == null) return null;
			classBinTreeNode cNode = cRoot;
			while (cNode != null)
			{
				int intCompare = string.CompareOrdinal(key, cNode.key);
				if (intCompare == 0)
					return cNode.data;
				cNode = intCompare < 0 ? cNode.Left : cNode.Right;
			}
			return null;
		}

		/// <summary>
		/// Every stored data object once, in key order.
		/// </summary>
		public List<object> Traverse()
		{
			List<object> lstData = new List<object>();
			Stack<classBinTreeNode> stkNodes = new Stack<classBinTreeNode>();
			classBinTreeNode cNode = cRoot;
			while (cNode != null || stkNodes.Count > 0)
			{
				while (cNode != null)
				{
					stkNodes.Push(cNode);
					cNode = cNode.Left;
				}
				cNode = stkNodes.Pop();
				lstData.Add(cNode.data);
				cNode = cNode.Right;
			}
			return lstData;
		}
	}
}
