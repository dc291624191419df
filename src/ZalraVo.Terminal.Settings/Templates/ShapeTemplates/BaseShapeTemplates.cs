/*
 * Holds an ordered list of shape templates together with a stack of deleted batches. Items are
 * added one at a time through Add, and the list is read through enumeration, Count and Equals. A
 * collection data contract serializes only the items, so the DeletedShapes stack is not written
 * out with them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	[CollectionDataContract(Namespace = "ZalraVo.Terminal")]
	public class BaseShapeTemplates : IEnumerable< BaseShapeTemplate >, ICloneable, IEquatable< BaseShapeTemplates >
	{
		/// <summary>
		/// The null checks in Count and Add recreate this list on demand. GetEnumerator has no such
		/// check.
		/// </summary>
		private List< BaseShapeTemplate > _objects = new List< BaseShapeTemplate >();
		/// <summary>
		/// Each entry is one batch of shapes removed together, so the last batch pushed is the
		/// first one popped.
		/// </summary>
		private Stack< List< BaseShapeTemplate > > _deletedShapes = new Stack< List< BaseShapeTemplate > >();

		public Stack< List< BaseShapeTemplate > > DeletedShapes
		{
			get { return _deletedShapes; }
			set { _deletedShapes = value; }
		}

		public BaseShapeTemplates()
		{
			_objects = new List< BaseShapeTemplate >();
		}

		public BaseShapeTemplates( IEnumerable< BaseShapeTemplate > collection )
		{
			_objects = new List< BaseShapeTemplate >( collection );
		}

		public int Count
		{
			get
			{
				if( _objects == null )
				{
					_objects = new List< BaseShapeTemplate >();
				}
				return _objects.Count;
			}
		}

		public void Add( BaseShapeTemplate shapeTemplates )
		{
			if( _objects == null )
			{
				_objects = new List< BaseShapeTemplate >();
			}
			_objects.Add( shapeTemplates );
		}

		public IEnumerator< BaseShapeTemplate > GetEnumerator()
		{
			return (IEnumerator< BaseShapeTemplate >)_objects.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public Object Clone()
		{
			// The new collection gets its own list, but it holds the same template objects. It
			// also shares this instance's DeletedShapes stack, so a push on either collection is
			// seen by both.
			return new BaseShapeTemplates( _objects )
			{
				DeletedShapes = this.DeletedShapes
			};
		}

		public bool Equals( BaseShapeTemplates other )
		{
			if( other is null )
				return false;

			// SequenceEqual uses BaseShapeTemplate's IEquatable, so this checks for the same Guids
			// in the same order. For example, [A,B] against [B,A] gives false.
			return this.SequenceEqual( other );
		}

        /// <summary>
        /// Pushes the list reference itself, so later changes made to that list are seen in the
        /// stack.
        /// </summary>
        public void AddDeletedShapes(List<BaseShapeTemplate> deletedShapes)
        {
            _deletedShapes.Push(deletedShapes);
        }
    }
}
