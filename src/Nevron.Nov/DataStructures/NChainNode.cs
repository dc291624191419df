namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Represents a node in the NChain
	/// </summary>
	/// <typeparam name="T">The type of the node's value.</typeparam>
	public class NChainNode<T>
	{
		#region Internal Fields

		/// <summary>
		/// The next node in the chain
		/// </summary>
		internal NChainNode<T> NextLink;

		/// <summary>
		/// The previous node in the chain
		/// </summary>
		internal NChainNode<T> PrevLink;

		/// <summary>
		/// The owner chain
		/// </summary>
		internal NChain<T> Owner;

		/// <summary>
		/// The item corresponding to the node
		/// </summary>
		internal T Value;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor creating an instance of NChainNode
		/// </summary>
		/// <param name="item">The item the node will wrap</param>
		public NChainNode(T item)
		{
			Value = item;
		}
		/// <summary>
		/// Constructor creating an instance of NChainNode.
		/// </summary>
		internal NChainNode(T item, NChainNode<T> next, NChainNode<T> prev)
		{
			Value = item;
			NextLink = next;
			PrevLink = prev;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/Sets the item contained in the node
		/// </summary>
		public T Item
		{
			get { return Value; }
			set { Value = value; }
		}
		/// <summary>
		/// Gets the next node in the chain
		/// </summary>
		public NChainNode<T> NextNode
		{
			get { return NextLink; }
		}
		/// <summary>
		/// Gets the previous node in the chain
		/// </summary>
		public NChainNode<T> PrevNode
		{
			get { return PrevLink; }
		}
		/// <summary>
		/// Gets the next node in the chain as if the chain were a ring
		/// </summary>
		public NChainNode<T> NextRingNode
		{
			get
			{
				// Wraps from the tail to the head. Needs Owner, so a detached tail node throws
				// NullReferenceException here.
				if (NextLink != null)
					return NextLink;
				else
					return Owner.Head;
			}
		}
		/// <summary>
		/// Gets the previous node in the chain as if the chain were a ring
		/// </summary>
		public NChainNode<T> PrevRingNode
		{
			get
			{
				// Wraps from the head to the tail. Needs Owner in the same way as NextRingNode.
				if (PrevLink != null)
					return PrevLink;
				else
					return Owner.Tail;
			}
		}
		/// <summary>
		/// Gets the owner chain
		/// </summary>
		public NChain<T> OwnerChain
		{
			get { return Owner; }
		}
		/// <summary>
		/// Gets if the node is the first in its chain
		/// </summary>
		public bool IsFirst
		{
			// Owner is checked because a detached node also has null links but is not first in any
			// chain.
			get { return Owner != null && PrevLink == null; }
		}
		/// <summary>
		/// Gets if the node is the last in its chain
		/// </summary>
		public bool IsLast
		{
			get { return Owner != null && NextLink == null; }
		}
		/// <summary>
		/// Gets if the node is in the middle of its chain
		/// </summary>
		public bool IsMiddle
		{
			// No Owner check is needed here: a detached node has both links null, so this is
			// false.
			get { return PrevLink != null && NextLink != null; }
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Resets the state of this node
		/// </summary>
		internal void Detach()
		{
			// Clears all links and the owner, so the node can be reused or inserted elsewhere.
			NextLink = null;
			PrevLink = null;
			Owner = null;
		}
		/// <summary>
		/// Updates the special nodes in the chain when the chain is becoming 
		/// empty and this node is the only node in the chain
		/// </summary>
		internal void ResetOwnerChain()
		{
			// Only valid when this is the sole node. Owner is cleared last because the lines above
			// use it.
			Owner.Head = null;
			Owner.Tail = null;
			Owner.ItemCount = 0;
			Owner = null;
		}
		/// <summary>
		/// Updates the special chain nodes when a front node is removed
		/// </summary>
		internal void UnlinkFirst()
		{
			// Needs a successor (at least two nodes); a sole node goes through ResetOwnerChain
			// instead.
			Owner.Head = NextLink;
			Owner.ItemCount--;
			NextLink.PrevLink = null;

			NextLink = null;
			Owner = null;
		}
		/// <summary>
		/// Updates the special chain nodes when a back node is removed
		/// </summary>
		internal void UnlinkLast()
		{
			// Needs a predecessor (at least two nodes); a sole node goes through ResetOwnerChain
			// instead.
			Owner.Tail = PrevLink;
			Owner.ItemCount--;
			PrevLink.NextLink = null;

			PrevLink = null;
			Owner = null;
		}
		/// <summary>
		/// Updates the specia chain nodes when a middle node is removed
		/// </summary>
		internal void UnlinkMiddle()
		{
			// Needs both neighbours. Head and Tail stay as they are because neither end changes.
			Owner.ItemCount--;
			PrevLink.NextLink = NextLink;
			NextLink.PrevLink = PrevLink;

			NextLink = null;
			PrevLink = null;
			Owner = null;
		}
		/// <summary>
		/// Updates the special chain nodes when other node is specified
		/// </summary>
		/// <param name="node">The node to use it special nodes for the update</param>
		internal void InsertBefore(NChainNode<T> node)
		{
			// set this node's previous to other node's previous
			PrevLink = node.PrevLink;
			// node must already have a predecessor, so this cannot insert before the head. Head is
			// never updated here.
			PrevLink.NextLink = this;

			// set other node's previous to this node
			node.PrevLink = this;

			// set this node's next to other node
			NextLink = node;

			// make sure we're in the same chain
			Owner = node.Owner;

			// The count is raised on the chain that owns node, which this node has just joined.
			Owner.ItemCount++;
		}
		/// <summary>
		/// Updates the special chain nodes with the respective prev and next nodes for this node.
		/// This method assumes that the specified prev/next are next to each other in the chain
		/// </summary>
		/// <param name="chain">The chain that contains the node to replace.</param>
		/// <param name="index">The index of the node to replace.</param>
		internal void ReplaceNodeAt(NChain<T> chain, int index)
		{
			// get the node with the specified index
			NChainNode<T> node = chain.NodeAt(index);

			// The links are copied before node.Detach() below, because Detach clears them.
			Owner = node.Owner;
			PrevLink = node.PrevLink;
			NextLink = node.NextLink;

			// update the prev/next if any
			if (PrevLink != null)
				PrevLink.NextLink = this;

			if (NextLink != null)
				NextLink.PrevLink = this;

			// this node is no longer needed, so reset its state
			node.Detach();

			// update the special chain links
			if (index == 0)
			{
				chain.Head = this;
			}

			// A replacement leaves ItemCount unchanged, so Count - 1 still marks the tail. A
			// one-node chain sets both Head and Tail.
			if (index == chain.ItemCount - 1)
			{
				chain.Tail = this;
			}
		}

		#endregion
	}
}
