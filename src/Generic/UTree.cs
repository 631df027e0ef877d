using System.Collections.Generic;
namespace Dalrero.Generic
{
	//A universal tree class.
	public class UTree<T>
	{
		//Data to store in the node.
		public T Data;
		//The list to store the child treenodes.
		List<UTree<T>> children;

		//Create a node of the T type.
		public UTree(T p_data)
		{
			this.Data = p_data;
			this.children = null;
			IsEnd = false;
		}

		/// <summary>
		/// True where a stored word ends; the node may still have children.
		/// </summary>
		public bool IsEnd { get; set; }

		public bool IsLeaf
		{
			get
			{
				return (children == null || children.Count <= 0);
			}
		}

		public void Insert(UTree<T> newChild)
		{
			if (children == null)
			{
				children = new List<UTree<T>>();
			}
			children.Add(newChild);
		}

		/// <summary>
		/// Linear search over children; a null reference-type target matches nothing.
		/// </summary>
		public UTree<T> FindNode(T target)
		{
			if (!(target is System.ValueType))
			{
				if (target == null)
				{
					return null;
				}
			}

			if (!IsLeaf)
			{
				foreach (var item in children)
				{
					if (target.Equals(item.Data))
					{
						return item;
					}
				}
			}
			return null;
		}
	}
}
