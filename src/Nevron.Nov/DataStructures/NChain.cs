using System;
using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	//A doubly linked list that can be used as a fast queue
	//Using this collection is more efficient compared to List<T> if you frequently add/remove items from start/end
	public class NChain<T> : INCollection<NChainNode<T>>, INWritableIndexedSet<NChainNode<T>>, INReverseIterable<NChainNode<T>>, INDeque<NChainNode<T>>
	{
		#region Fields

		/// <summary>
		/// Nodes carry their links and owner themselves, so each node belongs to at most one chain
		/// at a time.
		/// </summary>
		internal NChainList<T> ItemList;
		internal int ItemCount;
		internal NChainNode<T> Head;
		internal NChainNode<T> Tail;

		#endregion

		#region Constructors

        //Constructor.
		public NChain()
		{
			ItemList = new NChainList<T>(this);
			Head = null;
			Tail = null;
			ItemCount = 0;
		}

        /// <summary>
        /// Sets only the list; Head, Tail and ItemCount keep their defaults, which is an empty
        /// chain.
        /// </summary>
        internal NChain(NChainList<T> rhs)
        {
            ItemList = rhs;
        }

        #endregion

		#region Public Methods and Properties

        //Gets the count of the nodes.
        public int Count
        {
            get { return ItemCount; }
        }

        //Gets node at a specific index (O-based).
        public NChainNode<T> this[int index]
        {
            get
            {
                CollectionChecks.AssertIndex(index, ItemCount);
                return NodeAt(index);
            }
            set
            {
                // The inclusive check allows index == Count, handled by ReplaceNodeAt.
                CollectionChecks.AssertIndexInclusive(index, ItemCount);
                value.ReplaceNodeAt(this, index);
            }
        }

        //Returns an iterator to the start of the chain.
        public INIterator<NChainNode<T>> GetIterator()
        {
            return new ChainForwardIterator<T>(Head);
        }

        //Returns an iterator to the end of the chain.
        public INIterator<NChainNode<T>> GetReverseIterator()
        {
            return new ChainReverseIterator<T>(Tail);
        }

        //Determines whether this collection contains a specific item.
        public bool Contains(NChainNode<T> node)
        {
            // O(1) ownership test. A null node throws.
            return (object)node.Owner == (object)this;
        }

        //Returns the index of the first node owned by this chain.
        //Returns -1 if the node is not owned by the chain.
        public int IndexOf(NChainNode<T> node)
        {
            // The index is found by walking back to the head, so this costs O(index).
            if ((object)node.Owner != (object)this)
                return -1;

            int ret = 0;
            NChainNode<T> runner = node.PrevLink;
            while (runner != null)
            {
                runner = runner.PrevLink;
                ret++;
            }

            return ret;
        }

        //Add an item to the chain.
        public void Add(NChainNode<T> item)
        {
            PushBack(item);
        }

        //Inserts a node into a particular index (0-based) of the chain.
        public void Insert(int index, NChainNode<T> node)
        {
            // index == Count is allowed and appends.
            CollectionChecks.AssertIndexInclusive(index, ItemCount);

            //handle the trivial cases first
            if (index == 0)
            {
                PushFront(node);
                return;
            }

            if (index == ItemCount)
            {
                PushBack(node);
                return;
            }

            node.InsertBefore(NodeAt(index));
        }

        //Removes the node at the specified index(0-based) of the chain.
        public void RemoveAt(int index)
        {
            CollectionChecks.AssertIndex(index, ItemCount);

            //handle the trivial cases first
            if (index == 0)
            {
                PopFront();
                return;
            }

            if (index == ItemCount - 1)
            {
                PopBack();
                return;
            }

            //we know that there are 3 nodes at least
            NodeAt(index).UnlinkMiddle();
        }

        //Removes a given node from the chain.
        public void Remove(NChainNode<T> node)
        {
            //handle the trivial cases first
            if (node.PrevLink == null)
            {
                PopFront();
                return;
            }

            if (node.NextLink == null)
            {
                PopBack();
                return;
            }

            //we know that there are 3 nodes at least
            node.UnlinkMiddle();
        }

        //Clears the chain.
        public void Clear()
        {
            NChainNode<T> node = Head;
            while (node != null)
            {
                NChainNode<T> next = node.NextLink;
                // The next link is read before Detach, which may clear it.
                node.Detach();
                node = next;
            }

            Head = Tail = null;
            ItemCount = 0;
        }

        //Copies the items of the chain to an array, starting at a particular array index.
        public void CopyTo(NChainNode<T>[] array, int arrayIndex)
        {
            ChainForwardIterator<T> it = new ChainForwardIterator<T>(Head);
            while (it.MoveNext())
            {
                array[arrayIndex++] = it.Current;
            }
        }

        //Converts the chain into a new array.
        public NChainNode<T>[] ToArray()
        {
            return CollectionChecks.ToArray<NChainNode<T>>(this);
        }

        //Insert an item at the beginning of the chain.
        public void PushFront(NChainNode<T> node)
        {
            if (ItemCount == 0)
            {
                // The node's own links are not reset here, so it must not still be linked
                // elsewhere.
                Head = Tail = node;
            }
            else
            {
                // The new head's PrevLink is not cleared; it must already be null.
                node.NextLink = Head;
                Head.PrevLink = node;
                Head = node;
            }

            node.Owner = this;
            ItemCount++;
        }

        //Insert an item at the end of the chain.
        public void PushBack(NChainNode<T> node)
        {
            if (ItemCount == 0)
            {
                Head = Tail = node;
            }
            else
            {
                // The new tail's NextLink is not cleared; it must already be null.
                node.PrevLink = Tail;
                Tail.NextLink = node;
                Tail = node;
            }

            node.Owner = this;
            ItemCount++;
        }

        //Removes the first node and returns it.
        public NChainNode<T> PopFront()
        {
            if (ItemCount == 0)
            {
                throw new System.InvalidOperationException("Cannot RemoveFirst from empty NChain");
            }

            NChainNode<T> ret = Head;
            if (ItemCount == 1)
            {
                // A single node is both head and tail, so the owner chain is reset as a whole
                // instead of being unlinked.
                ret.ResetOwnerChain();
            }
            else
            {
                ret.UnlinkFirst();
            }

            return ret;
        }

        //Removes the last node and returns it.
        public NChainNode<T> PopBack()
        {
            if (ItemCount == 0)
            {
                throw new System.InvalidOperationException("Cannot RemoveLast from empty NChain");
            }

            NChainNode<T> ret = Tail;
            if (ItemCount == 1)
            {
                ret.ResetOwnerChain();
            }
            else
            {
                ret.UnlinkLast();
            }

            return ret;
        }

        //Returns the first node in the chain. NOTE: The node is not removed from the chain!
        public NChainNode<T> PeekFront()
        {
            if (ItemCount == 0)
            {
                throw new System.InvalidOperationException("Cannot GetFirst from empty NChain");
            }

            return Head;
        }

        //Returns the last node in the chain. NOTE: The node is not removed from the chain!
        public NChainNode<T> PeekBack()
        {
            if (ItemCount == 0)
            {
                throw new System.InvalidOperationException("Cannot GetLast from empty NChain");
            }

            return Tail;  
        }

        //Gets the head node of the chain.
        public NChainNode<T> HeadNode
        {
            get { return Head; }
        }

        //Gets the tail node of the chain.
        public NChainNode<T> TailNode
        {
            get { return Tail; }
        }

        //Returns the list wrapper of the chain.
        //Could be used to access the nodes using indexing and to copy them to an array.
        public NChainList<T> Items
        {
            get { return ItemList; }
        }

		//Inserts the node before a chain's node (O(1) operation)
		public void InsertBefore(NChainNode<T> node, NChainNode<T> nodeToInsert)
		{
			 // if at start
            if (node.PrevLink == null)
            {
                PushFront(nodeToInsert);
                return;
            }

            nodeToInsert.InsertBefore(node);
		}

		//Inserts the node after a chain's node (O(1) operation)
		public void InsertAfter(NChainNode<T> node, NChainNode<T> nodeToInsert)
		{
            // if at end
            if (node.NextLink == null)
            {
                PushBack(nodeToInsert);
                return;
            }

            // Inserting after the node is the same as inserting before its successor.
            nodeToInsert.InsertBefore(node.NextLink);
		}

		//Swaps the passed node with the previous one
		public bool SwapWithPrev(NChainNode<T> node)
		{
            // Neighbours are repointed first, then the two nodes swap links, then head and tail
            // are fixed. Reordering these steps uses links that were already overwritten.
            NChainNode<T> prev = node.PrevLink;
            if (prev == null)
                return false;

            // Update prev->prev->next to node
            if (prev.PrevLink != null)
            {
                prev.PrevLink.NextLink = node;
            }

            // Update node->next->prev to prev
            if (node.NextLink != null)
            {
                node.NextLink.PrevLink = prev;
            }

            // Swap node and prev
            prev.NextLink = node.NextLink;
            node.NextLink = prev;
            // prev.PrevLink still holds the old value here, because it is changed on the next
            // line.
            node.PrevLink = prev.PrevLink;
            prev.PrevLink = node;

            // Update tail and head, if necessary
            if ((object)Head == (object)prev)
                Head = node;

            if ((object)Tail == (object)node)
                Tail = prev;

            return true;
		}

		//Swaps the passed node with the next one
		public bool SwapWithNext(NChainNode<T> node)
		{
            // Mirrors SwapWithPrev: neighbours first, then the pair, then head and tail.
            NChainNode<T> next = node.NextLink;
            if (next == null)
                return false;

            // Update next->next->prev to node
            if (next.NextLink != null)
            {
                next.NextLink.PrevLink = node;
            }


            // Update node->prev->next to next
            if (node.PrevLink != null)
            {
                node.PrevLink.NextLink = next;
            }

            // Swap node and next
            next.PrevLink = node.PrevLink;
            node.PrevLink = next;
            // next.NextLink still holds the old value here, because it is changed on the next
            // line.
            node.NextLink = next.NextLink;
            next.NextLink = node;

            // Update tail and head, if necessary
            if ((object)Tail == (object)next)
                Tail = node;

            if ((object)Head == (object)node)
                Head = next;

            return true;
		}
		#endregion

		#region Data

        // Simple helpers to manipulate chains
        
        //Inserts a new element at the beginning of the chain.
        public NChainNode<T> PushFront(T item)
        {
            NChainNode<T> ret = new NChainNode<T>(item);
            PushFront(ret);
            return ret;
        }

        //Inserts a new element at the end of the chain.
        public NChainNode<T> PushBack(T item)
        {
            NChainNode<T> ret = new NChainNode<T>(item);
            PushBack(ret);
            return ret;
        }

        //Finds the first node holding an item, searching in forward direction.
        public NChainNode<T> FindFirst(T item)
        {
            if (ItemCount == 0)
                return null;

            return FindFirst(item, Head);
        }

        //Finds the first node holding an item, searching in forward direction from the given node.
        public NChainNode<T> FindFirst(T item, NChainNode<T> startFrom)
        {
            // startFrom must be non-null, because the do loop reads it before any check.
            NChainNode<T> runner = startFrom;

            // A null search item matches nodes with a null value, and Equals is never called on
            // it.
            if (item == null)
            {
                do
                {
                    if (runner.Value == null)
                        return runner;

                    runner = runner.NextLink;
                }
                while (runner != null);

                return null;
            }
                    
            do
            {
                // The searched item's Equals is used, not the value stored in the node.
                if (item.Equals(runner.Value))
                    return runner;

                runner = runner.NextLink;
            }
            while(runner != null);

            return null;
        }
        
        //Finds the last node holding an item, searching in reverse direction.
        public NChainNode<T> FindLast(T item)
        {
            if (ItemCount == 0)
                return null;

            return FindLast(item, Tail);
        }

        //Finds the last node holding an item, searching in reverse direction from the given node.
        public NChainNode<T> FindLast(T item, NChainNode<T> startFrom)
        {
            // startFrom must be non-null, because the do loop reads it before any check.
            NChainNode<T> runner = startFrom;

            if (item == null)
            {
                do
                {
                    if (runner.Value == null)
                        return runner;

                    runner = runner.PrevLink;
                }
                while (runner != null);

                return null;
            }

            do
            {
                if (item.Equals(runner.Value))
                    return runner;

                runner = runner.PrevLink;
            }
            while (runner != null);

            return null;
        }
        #endregion

        #region Internals

        //internal operations
        internal NChainNode<T> NodeAt(int index)
        {
            NChainNode<T> ret;
            //optimize from which endpoint we start searching
            if (index < ItemCount >> 1)
            {
                ret = Head;
                for (int i = 0; i < index; i++)
                {
                    ret = ret.NextLink;
                }
            }
            else
            {
                ret = Tail;
                for (int i = ItemCount - 1; i > index; i--)
                {
                    ret = ret.PrevLink;
                }
            }
            return ret;
        }        
        #endregion
    }
}
