/*
 * Holds a mutable width and height pair with exact value equality, component-wise addition and
 * subtraction, and a scale factor for fitting one size into another.
 */
namespace Nevron.Nov.Internal
{
	internal struct Dimensions
	{
		public double Width;
		public double Height;

		public Dimensions(double width, double height)
		{
			Width = width;
			Height = height;
		}


		public Dimensions(Point2D point)
		{
			Width = point.X;
			Height = point.Y;
		}


		public override bool Equals(object obj)
		{
			if (obj is Dimensions)
			{
				Dimensions other = (Dimensions)obj;
				return ((other.Width == Width) && (other.Height == Height));
			}
			return false;
		}


		/// <summary>
		/// XOR makes swapped pairs such as 3x5 and 5x3 share a hash; Equals still tells them apart.
		/// </summary>
		public override int GetHashCode()
		{
			return ((Width.GetHashCode() ^ Height.GetHashCode()));
		}


		public override string ToString()
		{
			return ("{Width=" + Width.ToString() + ",Height=" + Height.ToString() + "}");
		}


		public static bool operator==(Dimensions left, Dimensions right)
		{
			return ((left.Width == right.Width) && (left.Height == right.Height));
		}


		public static bool operator!=(Dimensions left, Dimensions right)
		{
			return !(left == right);
		}


		public static Dimensions operator+(Dimensions left, Dimensions right)
		{
			return new Dimensions(left.Width + right.Width, left.Height + right.Height);
		}


		public static Dimensions operator-(Dimensions left, Dimensions right)
		{
			return new Dimensions(left.Width - right.Width, left.Height - right.Height);
		}


		public static readonly Dimensions Empty = new Dimensions(0, 0);


		public Point2D ToPoint()
		{
			return new Point2D(Width, Height);
		}


		public void Swap()
		{
			double width = Width;
			Width = Height;
			Height = width;
		}


		public bool IsEmpty {
			get {
				return ((Width == 0) && (Height == 0));
			}
		}


		/// <summary>
		/// NaN compares unequal to everything, so a pair holding NaN never equals even itself under
		/// Equals or ==.
		/// </summary>
		public bool HasValidValues {
			get {
				return !double.IsNaN(Width) && !double.IsNaN(Height);
			}
		}


		/// <summary>
		/// Compares aspect ratios and scales by the limiting axis so the result fits inside other:
		/// 4x2 into 8x8 gives aspects 2 and 1, so it returns 8/4 = 2. A zero height on either side,
		/// or a zero width here, returns 0.
		/// </summary>
		internal double GetFitScale(Dimensions other)
		{
			if ((other.Height == 0 || Height == 0 || Width == 0))
				return 0;
			double otherAspect = other.Width / other.Height;
			double aspect = Width / Height;
			if (otherAspect > aspect)
				return (other.Height / Height);
			else
				return (other.Width / Width);
		}
	}
}
