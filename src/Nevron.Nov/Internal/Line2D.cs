/*
 * Represents a 2D line as A·x − B·y + C = 0. It can build the line from two points so that (A, B)
 * has unit length, intersect two lines by Cramer's rule, and measure a point's signed offset from
 * the line.
 */
using System;

using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal struct Line2D
	{
		#region Public Constructors
		public Line2D(double a, double b, double c)
		{
			A = a;
			B = b;
			C = c;
		}
		#endregion

		#region Public Properties
		public bool IsZero
		{
			get
			{
				return A == 0 && B == 0;
			}
		}
		#endregion

		#region Public Methods
		public bool IsNotParallel(Line2D line)
		{
			return !(A * line.B - B * line.A == 0);
		}

		public bool TryIntersect(Line2D line, out NPoint intersectionPoint)
		{
			double den = A * line.B - B * line.A;
			
			// reject zero denumerator (parallel lines)
			if (den == 0)
			{
				intersectionPoint = NPoint.Zero;
				return false;
			}

			// Solves A·x − B·y = −C for both lines at once, so these formulas follow the same sign
			// convention as Evaluate.
			intersectionPoint.X = (B * line.C - C * line.B) / den;
			intersectionPoint.Y = (A * line.C - C * line.A) / den;
			return true;
		}

		public double Evaluate(NPoint point)
		{
			return A * point.X - B * point.Y + C;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Example: for (0,0) and (2,0), A=0, B=2 and C=0; dividing by the length 2 gives (0, 1,
		/// 0). Evaluate of (0,3) then returns −3, the signed distance from the line.
		/// </summary>
		public static Line2D FromPoints(double x1, double y1, double x2, double y2)
		{
			Line2D line = new Line2D();

			// constants
			line.A = (y2 - y1);
			line.B = (x2 - x1);

			// check for a degenerate line
			if (line.A == 0 && line.B == 0)
			{
				// return a degenerate line
				line.C = 0;
				return line;
			}

			// calculate the constant
			line.C = (y1 * x2 - x1 * y2);

			// Normalize and return the line
			// normalize the constant
			double len = System.Math.Sqrt(line.A * line.A + line.B * line.B);
			line.A /= len;
			line.B /= len;
			line.C /= len;

			return line;
		}
		#endregion

		#region Public Data Members
		public double A, B, C;
		#endregion
	}
}
