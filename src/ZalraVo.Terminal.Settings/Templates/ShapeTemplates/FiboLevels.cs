/*
 * Defines one Fibonacci level, a numeric ratio with a text label, and a serializable list of such
 * levels. The Fibonacci shape templates store their levels in this collection. Add, Remove and
 * Clear recreate the inner list if it is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	/// <summary>
	/// The field holding the level is stored under "Value", not "Level", so stored data and the
	/// property name differ.
	/// </summary>
	[DataContract(Namespace = "ZalraVo.Terminal", Name = "Level")]
	public class FiboLevelTemplate
	{
		[DataMember(Name = "Value")]
		double level;
		[DataMember(Name = "Description")]
		string description;

		public double Level
		{
			get { return level; }
			set { level = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}
	}

	/// <summary>
	/// As a collection contract, only the enumerated items are serialized, and they are read back
	/// through Add.
	/// </summary>
	[CollectionDataContract(Namespace = "ZalraVo.Terminal")]
	public class  FiboLevels : IEnumerable< FiboLevelTemplate >, ICloneable
	{
		List< FiboLevelTemplate > _levels;

		public FiboLevels()
		{
			_levels = new List< FiboLevelTemplate >();
		}

		public FiboLevels( IEnumerable< FiboLevelTemplate > collection )
		{
			_levels = new List< FiboLevelTemplate >( collection );
		}

		/// <summary>
		/// Unlike Add, Remove and Clear, this has no null check on _levels.
		/// </summary>
		public int Count => _levels.Count;

	    public void Add( FiboLevelTemplate levelTemplate )
		{
			if( _levels == null )
			{
				_levels = new List< FiboLevelTemplate >();
			}
			_levels.Add( levelTemplate );
		}

	    /// <summary>
	    /// If the list is null, this creates an empty one and removes nothing. Otherwise it removes
	    /// the first match, and since FiboLevelTemplate shows no Equals override, a match means the
	    /// same object, not one with equal values.
	    /// </summary>
	    public void Remove(FiboLevelTemplate levelTemplate)
	    {
	        if (_levels == null)
	        {
	            _levels = new List<FiboLevelTemplate>();
	            return;
	        }
	        _levels.Remove(levelTemplate);
	    }

	    public void Clear()
	    {
            if (_levels == null)
            {
                _levels = new List<FiboLevelTemplate>();
                return;
            }

            _levels.Clear();
        }

        public IEnumerator< FiboLevelTemplate > GetEnumerator()
		{
			return ( IEnumerator< FiboLevelTemplate > ) _levels.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Copies the list but not the levels in it. Editing a level's Description in the clone
		/// also changes the original, while adding or removing levels in the clone does not.
		/// </summary>
		public Object Clone()
		{
			return new FiboLevels( _levels );
		}
	}
}
