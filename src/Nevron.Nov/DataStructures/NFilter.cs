using System;

namespace Nevron.Nov.DataStructures
{
	#region Combining Filters

    //A filter, which returns TRUE for the items accepted by both of the sub-filters.
    public sealed class NAndFilter<T> : INFilter<T>
	{
		internal INFilter<T> FirstFilter;
		internal INFilter<T> SecondFilter;

        //Constructor which takes 2 filters as parameters.
        //Both passed filters must be non null.
        public NAndFilter(INFilter<T> filter1, INFilter<T> filter2)
		{
			if(filter1 == null) throw new ArgumentNullException("filter1");
			if(filter2 == null) throw new ArgumentNullException("filter2");

			FirstFilter = filter1;
			SecondFilter = filter2;
		}

        //Returns the result from ANDing the results produced by the two filters
		public bool Filter(T item)
		{
			// Short-circuits, so the second filter never runs for items the first rejects.
			return FirstFilter.Filter(item) && SecondFilter.Filter(item);
		}

        //Gets or sets the left hand filter in the AND chain
		public INFilter<T> Filter1
		{
			get { return FirstFilter; }
			set 
			{   
				if(value == null) throw new ArgumentNullException();

				FirstFilter = value; 
			}
		}

        //Gets or sets the right hand filter in the AND chain
		public INFilter<T> Filter2
		{
			get { return SecondFilter; }
			set 
			{
				if(value == null) throw new ArgumentNullException();

				SecondFilter = value; 
			}
		}
	}

    //A filter, which always returns FALSE.
    public sealed class NFalseFilter<T> : INFilter<T>
	{
        //Returns false for every item.
		public bool Filter(T item)
		{
			return false;
		}

		/// <summary>
		/// The constructor is private, so this shared instance is the only way to get this filter.
		/// </summary>
		internal static NFalseFilter<T> Instance = new NFalseFilter<T>();

        //Singleton constructor.
        private NFalseFilter()
        { }
	}
    
    //A filter, which returns the NOT of the result produced by the inner filter.
    public sealed class NNotFilter<T> : INFilter<T>
	{
		internal INFilter<T> Inner;

        //Constructor which takes the inner filter as parameter.
        //The passed filter must be non null.
        public NNotFilter(INFilter<T> filter)
		{
			if(filter == null) throw new ArgumentNullException("filter");

			Inner = filter;
		}

        //Returns the NOT of the result produced from the inner filter.
        public bool Filter(T item)
		{
			return !Inner.Filter(item);
		}

        //Gets or sets the inner filter.
        public INFilter<T> InnerFilter
		{
			get { return Inner; }
			set 
			{
				if(value == null) throw new ArgumentNullException();

				Inner = value; 
			}
		}
	}

    //A filter, which returns TRUE for the items accepted by any of the sub-filters.
    public sealed class NOrFilter<T> : INFilter<T>
	{
		internal INFilter<T> FirstFilter;
		internal INFilter<T> SecondFilter;

        //Constructor which takes 2 filters as parameters.
        //Both passed filters must be non null.
        public NOrFilter(INFilter<T> filter1, INFilter<T> filter2)
		{
			if(filter1 == null) throw new ArgumentNullException("filter1");
			if(filter2 == null) throw new ArgumentNullException("filter2");

			FirstFilter = filter1;
			SecondFilter = filter2;
		}

        //Returns the result from ORing the results produced by the two filters.
        public bool Filter(T item)
		{
			// Short-circuits, so the second filter never runs for items the first accepts.
			return FirstFilter.Filter(item) || SecondFilter.Filter(item);
		}

        //Gets or sets the left hand filter in the OR chain.
		public INFilter<T> Filter1
		{
			get { return FirstFilter; }
			set 
			{   
				if(value == null) throw new ArgumentNullException();

				FirstFilter = value; 
			}
		}

        //Gets or sets the right hand filter in the OR chain.
		public INFilter<T> Filter2
		{
			get { return SecondFilter; }
			set 
			{
				if(value == null) throw new ArgumentNullException();

				SecondFilter = value; 
			}
		}
	}
	
	//A filter, which always returns TRUE.
	public sealed class NTrueFilter<T> : INFilter<T>
	{
        //Returns true for every item.
		public bool Filter(T item)
		{
			return true;
		}

		internal static NTrueFilter<T> Instance = new NTrueFilter<T>();

        //Singleton constructor.
        private NTrueFilter()
        { }
	}
	#endregion

	#region Comparison Filters 
    //A filter which is based on a unique value - used for comparisons.
    public abstract class NComparisonFilter<T>
	{
		internal T ComparisonValue;

        internal NComparisonFilter(T value)
		{
			// Rejects a null value only at construction; the Value setter does not check again.
			if((object)value == null) throw new ArgumentNullException("value");

			ComparisonValue = value;
		}

        //Gets or sets the unique value for the filter.
        public T Value
		{
			get { return ComparisonValue; }
			set { ComparisonValue = value; }
		}
	}

    //A filter, which returns true for the items equal to a certain value.
    public sealed class NEqualsToFilter<T> : NComparisonFilter<T>, INFilter<T> where T : System.IComparable<T>
	{
        //Constructor which takes the filtering value for parameter.
        public NEqualsToFilter(T value)
			: base(value)
		{ }

        //Returns true if the tested value is equal to the one set for comparison.
        public bool Filter(T item)
		{
			// The tested item receives the CompareTo call, so a null item throws.
			return item.CompareTo(ComparisonValue) == 0;
		}
	}

    //A filter, which returns true for the items greater than a certain value.
    public sealed class NGreaterThanFilter<T> : NComparisonFilter<T>, INFilter<T> where T : System.IComparable<T>
	{
        //Constructor which takes the filtering value for parameter.
        public NGreaterThanFilter(T value)
			: base(value)
		{ }

        //Returns true if the tested value if greater than to the one set for comparison.
        public bool Filter(T item)
		{
			return item.CompareTo(ComparisonValue) > 0;
		}
	}

    //A filter, which returns true for the items greater than or equal to a certain value.
    public sealed class NGreaterThanOrEqualToFilter<T> : NComparisonFilter<T>, INFilter<T> where T : System.IComparable<T>
	{
        //Constructor which takes the filtering value for parameter.
        public NGreaterThanOrEqualToFilter(T value)
			: base(value)
		{ }

        //Returns true if the tested value is greater than or equal to the one set for comparison.
        public bool Filter(T item)
		{
			return item.CompareTo(ComparisonValue) >= 0;
		}
	}

    //A filter, which returns true for the items less than a certain value.
    public sealed class NLessThanFilter<T> : NComparisonFilter<T>, INFilter<T> where T : System.IComparable<T>
	{
        //Constructor which takes the filtering value for parameter.
        public NLessThanFilter(T value)
			: base(value)
		{ }

        //Returns true if the tested value is lest to the one set for comparison.
        public bool Filter(T item)
		{
			return item.CompareTo(ComparisonValue) < 0;
		}
	}

    //A filter, which returns true for the items less than or equal to a certain value.
    public sealed class NLessThanOrEqualToFilter<T> : NComparisonFilter<T>, INFilter<T> where T : System.IComparable<T>
	{
        //Constructor which takes the filtering value for parameter.
        public NLessThanOrEqualToFilter(T value)
			: base(value)
		{ }

        //Returns true if the tested value is less than or equal to the one set for comparison.
        public bool Filter(T item)
		{
			return item.CompareTo(ComparisonValue) <= 0;
		}
	}

    #endregion

    #region Common Utility Filters
    //A wrapper filter which calls a 'FunctionResult' pointer to do the actual filtering .
    public class NFilter<T> : INFilter<T>
	{
        //Constructor which takes the wrapped filtering delegate for parameter.
        public NFilter(Nevron.Nov.DataStructures.FunctionResult<bool, T> function)
		{
			if(function == null) throw new ArgumentNullException("function");

			mDelegate = function;
		}

        //Calls the wrapped filtering delegate and returns its result.
		public bool Filter(T item)
		{
			return mDelegate(item);
		}

		private Nevron.Nov.DataStructures.FunctionResult<bool, T> mDelegate;
	}
	#endregion

	#region Type Filters
    //A filter, which performs a "static cast".
    public sealed class NAsFilter<T, M> : INFilter<T> where M : class
	{
		internal INFilter<M> Inner;

        //Constructor which takes the inner filter for parameter.
        public NAsFilter(INFilter<M> innerFilter)
		{
			// Goes through the property so that the same null check applies.
			InnerFilter = innerFilter;
		}

        //Returns true if the tested item is of a valid type and is accepted by the inner filter.
		public bool Filter(T item)
		{
			M tmp = item as M;
			// Items that cannot be cast, including null, are rejected before the inner filter
			// runs.
			return (object)tmp != null && Inner.Filter(tmp);
		}

        //Gets or sets the inner filter.
		public INFilter<M> InnerFilter
		{
			get { return Inner; }
			set 
			{
				if(value == null) 
                    throw new System.ArgumentNullException();

				Inner = value; 
			}
		}
	}

    //A filter, which performs a "dynamic cast".
    public sealed class NIsFilter<T, M> : INFilter<T>
	{
        //Returns TRUE if the provided item can be cast to the desired type.
        public bool Filter(T item)
		{
			// A null item gives false, because the is test fails on null.
			return (object)item is M;
		}


        //Singleton instance.
		public static readonly NIsFilter<T, M> Instance = new NIsFilter<T, M>(); 

        //Singleton constructor.
        private NIsFilter() { }
	}

    //A filter, which returns TRUE for the items reference equal to a specific item.
    public class NReferenceEqualsFilter<T> : INFilter<T> where T : class
	{
		internal T Reference;

        //Constructor which takes the filtering value for parameter.
        public NReferenceEqualsFilter(T other)
		{
			Reference = other;
		}

        //Returns TRUE if the provided item is the 'other' instance set in the constructor.
        public bool Filter(T item)
		{
			// Reference identity only; an overridden Equals is ignored. A null Reference matches
			// null items.
			return (object)item == (object)Reference;
		}

        //Gets or sets the instance against which to match.
		public T Other
		{
			get { return Reference; }
			set { Reference = value; }
		}
	}

    //A filter, which returns TRUE for the items, whose type is exactly (and not a derived type) the desired type.
    public sealed class NTypeEqualsFilter<T, M> : INFilter<T>
	{
        //Returns TRUE If the provided item is of the exact same type this filter was constructed with.
        public bool Filter(T item)
		{
			// Exact type match: derived types of M and null items are rejected.
			return (object)item != null && item.GetType() == typeof(M);
		}

        //Singleton instance.
		public static readonly NTypeEqualsFilter<T, M> Instance = new NTypeEqualsFilter<T, M>(); 

        //Singleton constructor.
        private NTypeEqualsFilter() { }
	}
	#endregion
}
