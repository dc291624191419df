using System;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Point2D represents a 2D-point (x,y) in a plane.
	/// </summary>
	internal struct Point2D
	{
		#region Fields

		public double X;
		public double Y;

		#endregion

		#region Constructors
		public Point2D(double xval, double yval)
		{
			this.X = xval;
			this.Y = yval;
		}

		#region Static Fields

		/// <summary>
		/// Returns zero point
		/// </summary>
		public static readonly Point2D Zero = new Point2D(0, 0);
		/// <summary>
		/// Returns 1,0 Point2D structure
		/// </summary>
		public static readonly Point2D UnitX = new Point2D(1, 0);
		/// <summary>
		/// Returns 0,1 Point2D structure
		/// </summary>
		public static readonly Point2D UnitY = new Point2D(0, 1);

		#endregion

		#endregion

		#region Object

		/// <summary>
		/// Override for Equals()
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is Point2D))
				return false;

			Point2D value = (Point2D)o;
			return this.X == value.X
				&& this.Y == value.Y;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() ^ Y.GetHashCode();
		}

		public override string ToString()
		{
			return "{X=" + X.ToString() + ",Y=" + Y.ToString() + "}";
		}
        #endregion

        #region Operations

        #region Operator Overloads
        /// <summary>
        /// Compares two Point2D structures. Returns true if they are equal,
        /// otherwise returns false.
        /// </summary>
        public static bool operator ==(Point2D a, Point2D b)
		{
			return a.X == b.X
				&& a.Y == b.Y;
		}   

		/// <summary>
		/// Compares two Point2D structures. Returns true if they are different,
		/// otherwise returns false.
		/// </summary>
		public static bool operator !=(Point2D a, Point2D b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Adds the two Point2D by adding its X and Y values, and returns the resulted Point2D
		/// </summary>
		public static Point2D operator +(Point2D a, Point2D b)
		{
			return new Point2D(a.X + b.X, a.Y + b.Y);
		}

		/// <summary>
		/// Subtracts the two Point2D by subtracting its X and Y values, and returns the resulted Point2D
		/// </summary>
		public static Point2D operator -(Point2D a, Point2D b)
		{
			return new Point2D(a.X - b.X, a.Y - b.Y);
		}

		/// <summary>
		/// Divides the Point2D by a certain number and returns the resulted Point2D
		/// </summary>
		public static Point2D operator /(Point2D a, double b)
		{
			return new Point2D(a.X / b, a.Y / b);
		}

		/// <summary>
		/// Multiplies the Point2D by a certain number and returns the resulted Point2D.
		/// </summary>
		public static Point2D operator *(Point2D a, double b)
		{
			return new Point2D(a.X * b, a.Y * b);
		}

		#endregion Operator Overloads
		#region Public Methods

		/// <summary>
		/// Rotates the Point2D with a specified angle in radians along a center Point2D.
		/// Rotation is performed by first shifting the Point2D and its center to the origin 
		/// of the axes, then performing the rotation and shifting the Point2D by the position 
		/// of the center.
		/// </summary>
		/// <param name="angle">Angle in radians.</param>
		/// <param name="center">Center Point2D.</param>
		public void RotateAround(double angle, Point2D center)
		{
			// An angle of zero skips the trigonometry and keeps the coordinates bit-for-bit
			// unchanged.
			if (angle == 0) return;
			double sine   = Math.Sin(angle);
			double cosine = Math.Cos(angle);

			double xDelta = this.X - center.X;
			double yDelta = this.Y - center.Y;
			// This is a counter-clockwise rotation in standard axes; with a quarter turn around
			// the origin, (1, 0) becomes (0, 1).
			this.X = center.X + xDelta*cosine - yDelta*sine;
			this.Y = center.Y + xDelta*sine   + yDelta*cosine;
		}

		/// <summary>
		/// Rotates the Point2D with a specified angle in radians along the origin of the axes.
		/// </summary>
		/// <param name="angle">Angle in radians.</param>
		public void Rotate(double angle)
		{
			if (angle == 0) return;
			double sine   = Math.Sin(angle);
			double cosine = Math.Cos(angle);

			double x = this.X;
			double y = this.Y;
			this.X = x*cosine - y*sine;
			this.Y = x*sine   + y*cosine;
		}

		public void ScaleAround(double dx, double dy, Point2D center)
		{
			// Each factor scales the distance from the center, and the center itself does not
			// move.
			this.X = center.X + (this.X - center.X) * dx;
			this.Y = center.Y + (this.Y - center.Y) * dy;
		}

		/// <summary>
		/// Multiplies the current values of the Point2D with the specified ones.
		/// </summary>
		public void Scale(double x, double y)
		{
			this.X *= x;
			this.Y *= y;
		}

		/// <summary>
		/// Offsets the current position of the Point2D with the specified amount.
		/// </summary>
		public void Translate(double x, double y)
		{
			this.X += x;
			this.Y += y;
		}

		#endregion
		#endregion Operations

		#region Computations

		/// <summary>
		/// Returns a new Point2D, multiplied by a certain number.
		/// </summary>
		/// <param name="b">The multiplier</param>
		public Point2D Scaled(double b)
		{
			return new Point2D(this.X * b, this.Y * b);
		}

		/// <summary>
		/// Returns a new Point2D, divided by a certain number.
		/// </summary>
		public Point2D Divided(double b)
		{
			return new Point2D(this.X / b, this.Y / b);
		}

		/// <summary>
		/// Calculates the dot product with another Point2D.
		/// </summary>
		public double Dot(Point2D a)
		{
			return this.X * a.X + this.Y * a.Y;
		}

		/// <summary>
		/// Calculates the cross product with another Point2D (for 2D vectors, since the result
		/// only affects the Z axis and it is irrelevant in this case, the method returns a 
		/// number, because the result is a vector, orthogonal to the current one).
		/// </summary>
		public double DotPerpendicular(Point2D a)
		{
			// Equals Y*a.X - X*a.Y, which is the negative of the usual 2D cross product X*a.Y -
			// Y*a.X.
			return this.Perpendicular.Dot(a);
		}

		/// <summary>
		/// Normalizes the vector. The normalization is performed by dividing the 
		/// components of the vector with its modulus.
		/// </summary>
		public void Normalize()
		{
			double mod = this.Length;
			// A zero vector is left as it is instead of being divided into NaN.
			if (mod == 0) return;
			
			this.X /= mod;
			this.Y /= mod;
		}

		/// <summary>
		/// Mirrors the vector.
		/// </summary>
		public void Negate()
		{
			this.X = -this.X;
			this.Y = -this.Y;
		}

		/// <summary>
		/// Calculates the distance between the current Point2D and another Point2D in the Euclidean space.
		/// </summary>
		/// <param name="pt">The other Point2D to which the distance is calculated.</param>
		public double DistanceTo(Point2D pt)
		{
			double xDist = this.X - pt.X;
			double yDist = this.Y - pt.Y;
			return Math.Sqrt(xDist * xDist + yDist * yDist);
		}

		/// <summary>
		/// Returns true if both components of the vector are zeros.
		/// </summary>
		public bool IsZero
		{
			get
			{
				return (this.X == 0 && this.Y == 0);
			}
		}

		/// <summary>
		/// Returns true when the vector is normalized.
		/// </summary>
		public bool IsUnit
		{
			get
			{
				// Exact comparison, so a vector that was just normalized can still report false
				// because of rounding.
				return (this.Length == 1);
			}
		}

		/// <summary>
		/// Modulus of the vector - the distance from the origin of the axes to the vector.
		/// </summary>
		public double Length
		{
			get
			{
				return Math.Sqrt(this.X*this.X + this.Y*this.Y);
			}
		}

		/// <summary>
		/// Returns the square of Length.
		/// </summary>
		public double LengthSquared
		{
			get
			{
				return this.X*this.X + this.Y*this.Y;
			}
		}

		/// <summary>
		/// Returns the orthogonal vector at -90 degress.
		/// </summary>
		public Point2D Perpendicular
		{
			get
			{
				// (x, y) becomes (y, -x); for example (1, 0) becomes (0, -1).
				return new Point2D(this.Y, -this.X);
			}
		}

		/// <summary>
		/// Returns the orthonormal vector at -90 degress.
		/// </summary>
		public Point2D UnitPerpendicular
		{
			get
			{
				Point2D result = new Point2D(this.Y, -this.X);
				// A zero vector stays zero, because Normalize skips a zero length.
				result.Normalize();
				return result;
			}
		}
		#endregion Computations
	}
}
