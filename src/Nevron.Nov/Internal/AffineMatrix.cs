using System;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Represents a Matrix with elements:
	///   / M11_M12_0 \   / Elem11_Elem12_0 \
	///   | M21_M22_0 | = | Elem21_Elem22_0 |
	///   \  Ox_Oy_1  /   \ OffsetX_OffsetY_1 /
	/// </summary>
	internal struct AffineMatrix
	{
		#region Fields

		/// <summary>
		/// Elements use the row-vector convention: a point (x, y) maps to (x*Elem11 + y*Elem21 +
		/// OffsetX, x*Elem12 + y*Elem22 + OffsetY).
		/// </summary>
		internal double Elem11;
		internal double Elem12;
		internal double Elem21;
		internal double Elem22;
		internal double OffsetX;
		internal double OffsetY;
		/// <summary>
		/// Kind tag that lets transforms and multiplication skip terms known to be zero or one.
		/// Every method that writes the elements must keep it in step, since a stale tag makes the
		/// fast paths drop terms or keep stale ones.
		/// </summary>
		internal int KindCode;

		#endregion

		#region Constants

		public static readonly AffineMatrix IdentityMatrix = new AffineMatrix(1.0, 0.0, // M11_M12_0 
			0.0,  1.0, // M21_M22_0
			0.0,  0.0, // Ox_Oy_1
			KindIdentity // type
		);
		/// <summary>
		/// Constructed through the public constructor, so its kind is derived from the zeros and
		/// comes out as KindScale with zero factors, which is what IsZeroScale tests for.
		/// </summary>
		public static readonly AffineMatrix ZeroMatrix = new AffineMatrix(0.0, 0.0, // M11_M12_0 
			0.0, 0.0, // M21_M22_0
			0.0, 0.0  // Ox_Oy_1
		);
		internal const int KindIdentity = 1;  // Identity
		internal const int KindTranslate = 2;  // Translation
		internal const int KindScale = 4;  // ScaleXY = Scale
		/// <summary>
		/// Equals 6. The kinds are single bits so that a pair of them packs into one switch value
		/// in MultiplyMatrices.
		/// </summary>
		internal const int KindScaleTranslate = KindTranslate | KindScale; // Translation*Scale
		internal const int KindArbitrary = 8;  // Not Identity or Translation or Scale

		// Below are the values that the "type" shifts when multiplied with other.
		private const int KindShift = 4; // Identiy is 00000001 and never used as base

		/// <summary>
		/// Left kind in the high nibble, right kind in the low one. For example Translate then
		/// Scale packs to 2 &lt;&lt; 4 | 4 = 0x24. Identity pairs never reach the switch because
		/// MultiplyMatrices handles identity first.
		/// </summary>
		private const int ComboTranslateTranslate = KindTranslate << KindShift | KindTranslate;
		private const int ComboScaleTranslate = KindScale << KindShift | KindTranslate;
		private const int ComboScaleTranslateTranslate = KindScaleTranslate << KindShift | KindTranslate;
		private const int ComboArbitraryTranslate = KindArbitrary << KindShift | KindTranslate;

		private const int ComboTranslateScale = KindTranslate << KindShift | KindScale;
		private const int ComboScaleScale = KindScale << KindShift | KindScale;
		private const int ComboScaleTranslateScale = KindScaleTranslate << KindShift | KindScale;
		private const int ComboArbitraryScale = KindArbitrary << KindShift | KindScale;

		private const int ComboTranslateScaleTranslate = KindTranslate << KindShift | KindScaleTranslate;
		private const int ComboScaleScaleTranslate = KindScale << KindShift | KindScaleTranslate;
		private const int ComboScaleTranslateScaleTranslate = KindScaleTranslate << KindShift | KindScaleTranslate;
		private const int ComboArbitraryScaleTranslate = KindArbitrary << KindShift | KindScaleTranslate;

		private const int ComboTranslateArbitrary = KindTranslate << KindShift | KindArbitrary;
		private const int ComboScaleArbitrary = KindScale << KindShift | KindArbitrary;
		private const int ComboScaleTranslateArbitrary = KindScaleTranslate << KindShift | KindArbitrary;
		private const int ComboArbitraryArbitrary = KindArbitrary << KindShift | KindArbitrary;

		#endregion

		#region Constructors
		 
		/// <summary>
		/// Constructor an affine transform.
		/// </summary>
		private AffineMatrix(double m11, double m12, double m21, double m22, double dx, double dy, int type)
		{
			this.Elem11 = m11;
			this.Elem12 = m12;
			this.Elem21 = m21;
			this.Elem22 = m22;
			this.OffsetX = dx;
			this.OffsetY = dy;
			KindCode = type;
		}
		
		/// <summary>
		/// Constructor an affine transform.
		/// </summary>
		public AffineMatrix(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			this.Elem11 = m11;
			this.Elem12 = m12;
			this.Elem21 = m21;
			this.Elem22 = m22;
			this.OffsetX = dx;
			this.OffsetY = dy;
			// The kind is set first so that the struct is fully assigned before DeriveKind, an
			// instance method, is called.
			KindCode = KindArbitrary;
			DeriveKind();
		}

		/// <summary>
		/// Constructor a translation transform.
		/// </summary>
		public AffineMatrix(double offsetX, double offsetY)
		{
			Elem11 = 1.0;
			Elem12 = 0.0;
			Elem21 = 0.0;
			Elem22 = 1.0;
			this.OffsetX = offsetX;
			this.OffsetY = offsetY;
			KindCode = (OffsetX == 0.0 && OffsetY == 0.0) ? KindIdentity : KindTranslate;
		}

		/// <summary>
		/// Constructor a scale transformation at a point
		/// </summary>
		public AffineMatrix(double scaleX, double scaleY, Point2D center)
		{
			this.Elem11 = scaleX;
			this.Elem12 = 0.0;
			this.Elem21 = 0.0;
			this.Elem22 = scaleY;
			double cx = center.X;
			double cy = center.Y;
			// Keeps the center fixed: cx*scaleX + OffsetX == cx. With scaleX 2 and cx 10 the
			// offset is -10, so 10 maps to 10.
			this.OffsetX = cx - scaleX * cx;
			this.OffsetY = cy - scaleY * cy;
			KindCode = KindArbitrary;
			DeriveKindNoShear();
		}

		/// <summary>
		/// Constructor a rotate transformation at a point
		/// </summary>
		public AffineMatrix(double angle, Point2D center)
		{
			var cosAngle = Math.Cos(angle);
			var sinAngle = Math.Sin(angle);
			this.Elem11 = cosAngle;
			this.Elem12 = sinAngle;
			this.Elem21 = -sinAngle;
			this.Elem22 = cosAngle;
			double centerX = center.X;
			double centerY = center.Y;
			// Offsets keep the center fixed under rotation; with the row-vector layout, Elem21 =
			// -sin contributes +sin*centerY here.
			this.OffsetX = centerX - cosAngle * centerX + sinAngle * centerY;
			this.OffsetY = centerY - cosAngle * centerY - sinAngle * centerX;
			KindCode = KindArbitrary;
			DeriveKind();
		}
		#endregion

		#region object overrides
		/// <summary>
		/// Hash ignores KindCode while == compares it. Matrices equal under Equals hash equally
		/// because Equals also compares only elements.
		/// </summary>
		public override int GetHashCode()
		{
			return Elem11.GetHashCode() ^ Elem12.GetHashCode() ^ Elem21.GetHashCode() ^ Elem22.GetHashCode() ^ OffsetX.GetHashCode() ^ OffsetY.GetHashCode();
		}

		/// <summary>
		/// Exact element comparison without looking at the kind, so it can disagree with == when
		/// two matrices hold the same values but carry different tags.
		/// </summary>
		public override bool Equals(object o)
		{
			if (!(o is AffineMatrix))
				return false;

			AffineMatrix value = (AffineMatrix)o;
			return (value.Elem11 == Elem11 &&
					value.Elem12 == Elem12 &&
					value.Elem21 == Elem21 &&
					value.Elem22 == Elem22 &&
					value.OffsetX == OffsetX &&
					value.OffsetY == OffsetY);
		}

		public override string ToString()
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append("M11 = ");
			s.AppendLine(this.Elem11.ToString());
			s.Append(", M12 = ");
			s.AppendLine(this.Elem12.ToString());
			s.Append(", M21 = ");
			s.AppendLine(this.Elem21.ToString());
			s.Append(", M22 = ");
			s.AppendLine(this.Elem22.ToString());
			s.Append(", DX = ");
			s.AppendLine(this.OffsetX.ToString());
			s.Append(", DY = ");
			s.AppendLine(this.OffsetY.ToString());
			s.Append(", Type = ");
			s.Append(this.KindCode.ToString());
			return s.ToString();
		}
		#endregion

		#region Operator Overrides
		/// <summary>
		/// Compares two Matrix instances for exact equality.
		/// Note that double values can acquire error when operated upon, such that
		/// an exact comparison between two values which are logically equal may fail.  
		/// Furthermore, using this equality operator, Double.NaN is not equal to itself.
		/// </summary>
        public static bool operator ==(AffineMatrix a, AffineMatrix b)
		{
			// Compares kinds first and then only the elements that the kind uses, so values left
			// in unused elements are ignored.
			return AreEqualRef(ref a, ref b);
		}

		public static bool operator !=(AffineMatrix a, AffineMatrix b)
		{
			return !AreEqualRef(ref a, ref b);
		}

		/// <summary>
		/// Adds the elements of two matrices and returns the result
		/// </summary>
		public static AffineMatrix operator +(AffineMatrix a, AffineMatrix b)
		{
			AddMatrices(ref a, ref b);
			return a;
		}

		/// <summary>
		/// Subtracts the elements of the second matrix from the first and returns the result
		/// </summary>
		public static AffineMatrix operator -(AffineMatrix a, AffineMatrix b)
		{
			SubtractMatrices(ref a, ref b);
			return a;
		}

		/// <summary>
		/// Multiply two matrices together and use the result to update the first
		/// </summary>
		public static AffineMatrix operator *(AffineMatrix a, AffineMatrix b)
		{
			// The parameter a is a copy, so the left operand passed by the caller is not modified.
			MultiplyMatrices(ref a, ref b);
			return a;
		}
		
		public static AffineMatrix operator /(AffineMatrix a, AffineMatrix b)
		{
			// Inverts the local copy of b. This throws InvalidOperationException when b is
			// singular.
			b.Invert();
			MultiplyMatrices(ref a, ref b);
			return a;
		}
		#endregion

		#region Identity Matrix Operations

		/// <summary>
		/// Set the value to identity
		/// </summary>
		public void SetIdentity()
		{
			SetAll(1, 0, 0, 1, 0, 0, KindIdentity);
		}
		
		#endregion

		#region Invert Operation

		/// <summary>
		/// Invert this matrix.  If this matrix is singular, an exception
		/// will be thrown and this matrix will not be changed.
		/// </summary>
		/// <exception cref="InvalidOperationException">This Matrix is not invertible.</exception>
		public void Invert()
		{
			switch (KindCode)
			{
				// A pure translation always inverts by negating the offsets, so no determinant
				// check is needed.
				case KindTranslate: // Translation
					OffsetX = -OffsetX;
					OffsetY = -OffsetY;
					return;
				case KindScale: // Scale
					{
						// Zero on either axis makes the scale non-invertible; the check has to
						// come before the divisions.
						double det = Elem11 * Elem22;
						if (det == 0)
							throw new InvalidOperationException("This matrix is not invertible");
						
						// Equals 1/Elem11. For example with scales 2 and 4, det is 8 and the
						// result is 0.5 and 0.25.
						double invdet = Elem22 / det;
						double invx = Elem11 / det;

						Elem11 = invdet;
						Elem22 = invx;
					}

					return;
				case KindScaleTranslate: // Scale, Translate
					{
						double det = Elem11 * Elem22;
						if (det == 0)
							throw new InvalidOperationException("This matrix is not invertible");

						double invdet = Elem22 / det;
						double invx = Elem11 / det;

						Elem11 = invdet;
						Elem22 = invx;

						// For x' = s*x + t the inverse is x = x'/s - t/s, so the offset becomes
						// -(t/s).
						OffsetX = -(invdet * OffsetX);
						OffsetY = -(invx * OffsetY);
					}

					return;
				case KindIdentity: // Identity
					return; // No work to do.

				default:
					{

						// The arbitrary case uses the full 2x2 inverse. Nothing is written back
						// until every new value has been computed from the old ones, so a throw
						// leaves the matrix unchanged.
						double det = Determinant;
						if (det == 0)
							throw new InvalidOperationException("This matrix is not invertible");

						double invdet = Elem22 / det;
						double invM12 = -Elem12 / det;
						double invM21 = -Elem21 / det;
						double invy = Elem11 / det;
						double offsetX = -invdet * OffsetX - invM21 * OffsetY;
						double offsetY = -invM12 * OffsetX - invy * OffsetY;

						Elem11 = invdet;
						Elem12 = invM12;
						Elem21 = invM21;
						Elem22 = invy;
						OffsetX = offsetX;
						OffsetY = offsetY;
					} break;
			}
		}
		#endregion

		#region Append/Prepend Operations

		/// <summary>
		/// Multiply the passed matrix into this matrix: this = this Matrix
		/// </summary>		
		public void MultiplyBy(AffineMatrix matrix)
		{
			MultiplyMatrices(ref this, ref matrix);
		}

		public void DivideBy(AffineMatrix matrix)
		{
            // Inverts the passed copy only; this throws if the argument is singular, before this
            // matrix changes.
            matrix.Invert();
            MultiplyMatrices(ref this, ref matrix);
		}
		
		#endregion Append/Prepend Operations

		#region Transformation Group Operations

		#region Translate

		/// <summary>
		/// Append the matrix with the translation
		/// </summary>
		public void Translate(double offsetX, double offsetY)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					OffsetX = offsetX;
					OffsetY = offsetY;
					KindCode = (OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate;
					break;

				// Appending a translation to a translation just adds the offsets. Offsets that
				// cancel out collapse the kind back to identity.
				case KindTranslate: // Translation
					OffsetX += offsetX;
					OffsetY += offsetY;
					KindCode = (OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate;
					break;

				// For a scale without shear, the translation is appended after the scale, so the
				// offset is not rescaled.
				case KindScale: // Scaling
					OffsetX += offsetX;
					OffsetY += offsetY;
					KindCode = (OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate;
					break;

				case KindScaleTranslate: // Scaling + Translation
					OffsetX += offsetX;
					OffsetY += offsetY;
					KindCode = (OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate;
					break;

				// The kind stays arbitrary because the shear terms are nonzero and a translation
				// cannot remove them.
				default: // KindArbitrary: Arbitrary Matrix
					OffsetX += offsetX;
					OffsetY += offsetY;
					break;
			}
		}

		
		#endregion

		#region Scale

		/// <summary>
		/// Append the matrix with the scale operation
		/// </summary>
		public void Scale(double scaleX, double scaleY)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					Elem11 = scaleX;
					Elem22 = scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindIdentity : KindScale);
					break;

				// The identity linear part is replaced by the new scale, and the existing offset
				// is scaled because scaling is applied after the translation.
				case KindTranslate: // Translation
					Elem11 = scaleX;
					Elem22 = scaleY;
					OffsetX *= scaleX;
					OffsetY *= scaleY;
					DeriveKindNoShear();
					break;

				case KindScale: // Scaling
					Elem11 *= scaleX;
					Elem22 *= scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindIdentity : KindScale);
					break;

				case KindScaleTranslate: // Scaling + Translation
					Elem11 *= scaleX;
					Elem22 *= scaleY;
					OffsetX *= scaleX;
					OffsetY *= scaleY;
					DeriveKindNoShear();
					break;

				default: // KindArbitrary: Arbitrary Matrix
					Elem11 *= scaleX;
					// Scaling is appended, so each column is multiplied: Elem12 by scaleY and
					// Elem21 by scaleX.
					Elem12 *= scaleY;
					Elem21 *= scaleX;
					Elem22 *= scaleY;
					OffsetX *= scaleX;
					OffsetY *= scaleY;
					DeriveKind();
					break;
			}
		}

		
		#endregion

		#region Scale At

		/// <summary>
		/// Append the matrix with the scale operation at a point
		/// </summary>
		public void ScaleAt(double scaleX, double scaleY, Point2D center)
		{
			AffineMatrix scaleMatrix = new AffineMatrix(scaleX, scaleY, center);
			MultiplyMatrices(ref this, ref scaleMatrix);
		}
		
		#endregion

		#region Rotate

		/// <summary>
		/// Append the matrix with the rotate operation
		/// </summary>
		public void Rotate(double angle)
		{
			AffineMatrix rotateMatrix = CreateRotation(angle);
			MultiplyMatrices(ref this, ref rotateMatrix);
		}

		/// <summary>
		/// Append the matrix with the rotate operation at a point
		/// </summary>
		public void RotateAt(double angle, Point2D center)
		{
			AffineMatrix rotateMatrix = new AffineMatrix(angle, center);
			MultiplyMatrices(ref this, ref rotateMatrix);
		}

		
		#endregion

		#endregion Transformation Group Operations

		#region Derived Prepended Operations

		/// <summary>
		/// Prepend the passed matrix into this matrix: this = Matrix * this
		/// </summary>		
		public void Prepend(AffineMatrix matrix)
		{
			// The product is written into the copy held in the matrix parameter, and then copied
			// back into this matrix.
			MultiplyMatrices(ref matrix, ref this);
			CopyFrom(ref matrix);
		}
		
		#endregion DerivedPrependedOperations
		
		#region Translate Local
		
		/// <summary>
		/// Prepend translate matrix
		/// </summary>
		public void TranslateLocal(double offsetX, double offsetY)
		{
			// The Local variants prepend the operation, so the new offset passes through the
			// existing linear part.
			switch (KindCode)
			{
				case KindIdentity: // Identity
					OffsetX = offsetX;
					OffsetY = offsetY;
					KindCode = ((OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate);
					break;

				case KindTranslate: // Translation
					OffsetX += offsetX;
					OffsetY += offsetY;
					KindCode = ((OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate);
					break;

				case KindScale: // Scaling
					// Replaces rather than adds, because a KindScale matrix always has zero
					// offsets.
					OffsetX = offsetX * Elem11;
					OffsetY = offsetY * Elem22;
					KindCode = ((OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate);
					break;

				case KindScaleTranslate: // Scaling + Translation
					OffsetX += offsetX * Elem11;
					OffsetY += offsetY * Elem22;
					KindCode = ((OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate);
					break;

				default: // KindArbitrary: Arbitrary Matrix
					OffsetX += offsetX * Elem11 + offsetY * Elem21;
					OffsetY += offsetX * Elem12 + offsetY * Elem22;
					break;
			}
		}
		
		
		#endregion

		#region Scale Local

		/// <summary>
		/// Prepend the matrix with the scale operation
		/// </summary>
		public void ScaleLocal(double scaleX, double scaleY)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					Elem11 = scaleX;
					Elem22 = scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindIdentity : KindScale);
					break;

				// Scaling placed before a translation leaves the offset unchanged.
				case KindTranslate: // Translation
					Elem11 = scaleX;
					Elem22 = scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindTranslate : KindScaleTranslate);
					break;

				case KindScale: // Scaling
					Elem11 *= scaleX;
					Elem22 *= scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindIdentity : KindScale);
					break;

				case KindScaleTranslate: // Scaling + Translation
					Elem11 *= scaleX;
					Elem22 *= scaleY;
					KindCode = ((Elem11 == 1 && Elem22 == 1) ? KindTranslate : KindScaleTranslate);
					break;

				default: // KindArbitrary: Arbitrary Matrix
					Elem11 *= scaleX;
					// Prepending a scale multiplies each row: the first row by scaleX and the
					// second row by scaleY.
					Elem12 *= scaleX;
					Elem21 *= scaleY;
					Elem22 *= scaleY;
					DeriveKind();
					break;

			}
		}
		
		#endregion

		#region Scale + Pre and Post Translate

		/// <summary>
		/// Prepend the matrix with a scale at a point
		/// </summary>
		public void PrependScaleAt(double scaleX, double scaleY, Point2D center)
		{
			AffineMatrix scaleMatrix = new AffineMatrix(scaleX, scaleY, center);
			MultiplyMatrices(ref scaleMatrix, ref this);
			CopyFrom(ref scaleMatrix);
		}
		
		#endregion

		#region Rotate + Pre and Post Translate

		/// <summary>
		/// Prepend the matrix with a rotation
		/// </summary>
		public void PrependRotate(double angle)
		{
			AffineMatrix rotateMatrix = CreateRotation(angle);
			MultiplyMatrices(ref rotateMatrix, ref this);
			CopyFrom(ref rotateMatrix);
		}

		public void PrependRotateAt(double angle, Point2D center)
		{
			AffineMatrix rotateMatrix = new AffineMatrix(angle, center);
			MultiplyMatrices(ref rotateMatrix, ref this);
			CopyFrom(ref rotateMatrix);
		}
		#endregion

		/// <summary>
		/// Transform a point by this matrix in place
		/// </summary>
		public void TransformCoordinates(ref double x, ref double y)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					return;

				case KindTranslate: // Translation
					x = x + OffsetX;
					y = y + OffsetY;
					return;

				case KindScale: // Scaling
					x = x * Elem11;
					y = y * Elem22;
					return;

				case KindScaleTranslate: // Scaling + Translation
					x = x * Elem11 + OffsetX;
					y = y * Elem22 + OffsetY;
					return;

				default: // KindArbitrary: Arbitrary Matrix
					// Saves x because the new y still needs the original value.
					double tempX = x;
					x = tempX * Elem11 + y * Elem21 + OffsetX;
					y = tempX * Elem12 + y * Elem22 + OffsetY;
					break;

			}
		}

		/// <summary>
		/// Transform the given Point2D
		/// </summary>
		public Point2D TransformPoint(Point2D point)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					return point;

				case KindTranslate: // Translation
					point.X += OffsetX;
					point.Y += OffsetY;
					return point;

				case KindScale: // Scaling
					point.X *= Elem11;
					point.Y *= Elem22;
					return point;

				case KindScaleTranslate: // Scaling + Translation
					point.X = point.X * Elem11 + OffsetX;
					point.Y = point.Y * Elem22 + OffsetY;
					return point;

				default: // KindArbitrary: Arbitrary Matrix
					// Every field is assigned before the return, so the local struct counts as
					// fully initialized.
					Point2D newpoint;
					newpoint.X = point.X * Elem11 + point.Y * Elem21 + OffsetX;
					newpoint.Y = point.X * Elem12 + point.Y * Elem22 + OffsetY;
					return newpoint;
			}
		}

		/// <summary>
		/// Transform the given Point2D in place
		/// </summary>
		public void TransformPointInPlace(ref Point2D point)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					return;

				case KindTranslate: // Translation
					point.X = point.X + OffsetX;
					point.Y = point.Y + OffsetY;
					return;

				case KindScale: // Scaling
					point.X = point.X * Elem11;
					point.Y = point.Y * Elem22;
					return;

				case KindScaleTranslate: // Scaling + Translation
					point.X = point.X * Elem11 + OffsetX;
					point.Y = point.Y * Elem22 + OffsetY;
					return;

				default: // KindArbitrary: Arbitrary Matrix
					double tempX = point.X;
					point.X = tempX * Elem11 + point.Y * Elem21 + OffsetX;
					point.Y = tempX * Elem12 + point.Y * Elem22 + OffsetY;
					return;

			}
		}

		/// <summary>
		/// Transform an array of Point2D by the target matrix in place
		/// </summary>
		public void TransformPoints(Point2D[] points)
		{
			// Throws NullReferenceException if points is null. The array is modified in place.
			TransformPointArray(points, points.Length);
		}
			
		/// <summary>
		/// Transform an array of Point2D of the given length by the target matrix
		/// </summary>
		public void TransformPointArray(Point2D[] points, int pointsLength)
		{
			switch (KindCode)
			{
				case KindIdentity: // Identity
					return;

				case KindTranslate: // Translation
					for (int i = 0; i < pointsLength; i++)
					{
						Point2D pf = points[i];
						pf.X += OffsetX;
						pf.Y += OffsetY;
						points[i] = pf;
					}
					return;

				case KindScale: // Scaling
					for (int i = 0; i < pointsLength; i++)
					{
						Point2D pf = points[i];
						pf.X *= Elem11;
						pf.Y *= Elem22;
						points[i] = pf;
					}
					return;

				case KindScaleTranslate: // Scaling + Translation
					for (int i = 0; i < pointsLength; i++)
					{
						Point2D pf = points[i];
						pf.X = pf.X * Elem11 + OffsetX;
						pf.Y = pf.Y * Elem22 + OffsetY;
						points[i] = pf;
					}
					return;

				default: // KindArbitrary: Arbitrary Matrix
					for (int i = 0; i < pointsLength; i++)
					{
						Point2D pf = points[i];

						points[i] = new Point2D(pf.X * Elem11 + pf.Y * Elem21 + OffsetX,
														 pf.X * Elem12 + pf.Y * Elem22 + OffsetY);
					}
					return;
			}
		}
		/// <summary>
		/// Transform an array of coordinates in place
		/// </summary>
		public void TransformCoordinateArrays(double[] x, double[] y, int count)
		{
			int type = KindCode;
			switch (type)
			{
				case KindIdentity: // Identity
					return;

				case KindTranslate: // Translation
					for (int i = 0; i < count; i++)
					{
						x[i] += OffsetX;
						y[i] += OffsetY;
					}
					return;

				case KindScale: // Scaling
					for (int i = 0; i < count; i++)
					{
						x[i] *= Elem11;
						y[i] *= Elem22;
					}
					return;

				case KindScaleTranslate: // Scaling + Translation
					for (int i = 0; i < count; i++)
					{
						x[i] = x[i] * Elem11 + OffsetX;
						y[i] = y[i] * Elem22 + OffsetY;
					}
					return;

				default: // KindArbitrary: Arbitrary Matrix
					for (int i = 0; i < count; i++)
					{
						double tempX = x[i];
						double tempY = y[i];

						x[i] = tempX * Elem11 + tempY * Elem21 + OffsetX;
						y[i] = tempX * Elem12 + tempY * Elem22 + OffsetY;
					}
					return;
			}
		}

		/// <summary>
		/// Multiply the Point2D by the inverse of this Matrix, using double precision internally, 
		/// and return the resulting Point2D.  
		/// </summary>
		/// <exception cref="InvalidOperationException">This Matrix is not invertible.</exception>
		public Point2D InverseTransformPoint(Point2D p)
		{
			// Works on a copy so that this matrix is left unchanged. Throws when the matrix is not
			// invertible.
			AffineMatrix copy = this;
			copy.Invert();
			return copy.TransformPoint(p);
		}

		/// <summary>
		/// Multiply each Point2D in the given array by the inverse of this Matrix,
		/// and store the results in place of the original Point2D.
		/// </summary>
		/// <exception cref="InvalidOperationException">This Matrix is not invertible.</exception>
		public void InverseTransformPoints(Point2D[] points)
		{
			AffineMatrix copy = this;
			copy.Invert();
			copy.TransformPoints(points);
		}


		/// <summary>
		/// Gets whether this is a scale matrix with zero scale factors
		/// </summary>
		public bool IsZeroScale
		{
			get
			{
				// Only a tag of exactly KindScale qualifies, so a zero scale that also carries an
				// offset reports false.
				return (KindCode == KindScale) &&
						(Elem11 == 0) &&
						(Elem22 == 0);
			}
		}

		/// <summary>
		/// Gets whether this matrix is the identity matrix
		/// </summary>
		public bool IsIdentity
		{
			get
			{
				return KindCode == KindIdentity;
			}
		}

		public bool IsInvertible
		{
			get
			{
				switch (KindCode)
				{
					case KindIdentity:
					case KindTranslate:
						return true;

					case KindScale:
					case KindScaleTranslate:
						// Scale kinds have no shear, so the determinant reduces to Elem11*Elem22.
						return !(Elem11 == 0 || Elem22 == 0);

					default:
						return !(Determinant == 0);
				}
			}
		}

		/// <summary>
		/// public double Determinant property
		/// </summary>
		public double Determinant
		{
			get
			{
				return ((Elem11 * Elem22) - (Elem12 * Elem21));
			}
		}
		
		#region public Read Only Properties

		/// <summary>
		/// M11
		/// </summary>
		public double M11
		{
			get
			{
				return Elem11;
			}
		}

		/// <summary>
		/// M12
		/// </summary>
		public double M12
		{
			get
			{
				return Elem12;
			}
		}

		/// <summary>
		/// M21
		/// </summary>
		public double M21
		{
			get
			{
				return Elem21;
			}
		}

		/// <summary>
		/// M22
		/// </summary>
		public double M22
		{
			get
			{
				return Elem22;
			}
		}
		
		
		/// <summary>
		/// OffsetX
		/// </summary>
		public double Dx
		{
			get
			{
				return OffsetX;
			}
		}
		
		/// <summary>
		/// OffsetY
		/// </summary>
		public double Dy
		{
			get
			{
				return OffsetY;
			}
		}


		/// <summary>
		/// Gets the kind code of the matrix
		/// </summary>
		internal int Kind
		{
			get
			{
				return KindCode;
			}
		}
		#endregion

		#region Internal Methods

		internal bool HasSameLinearPart(ref AffineMatrix other)
		{
			return (other.Elem11 == Elem11 &&
					other.Elem12 == Elem12 &&
					other.Elem21 == Elem21 &&
					other.Elem22 == Elem22);
		}

		/// <summary>
		/// Private helper to set all the information matrix and type
		/// </summary>
		internal void SetAll(double m11, double m12, double m21, double m22, double dx, double dy, int type)
		{
			this.Elem11 = m11;
			this.Elem12 = m12;
			this.Elem21 = m21;
			this.Elem22 = m22;
			this.OffsetX = dx;
			this.OffsetY = dy;
			this.KindCode = type;

		}

		/// <summary>
		/// Private helper to set all the information matrix and type
		/// This helper should be used when you are unsure what transform type the
		/// matrix represents.
		/// </summary>
		internal void SetFromValues(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			this.Elem11 = m11;
			this.Elem12 = m12;
			this.Elem21 = m21;
			this.Elem22 = m22;
			this.OffsetX = dx;
			this.OffsetY = dy;
			DeriveKind();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Private helper method
		/// </summary>
        internal void CopyFrom(ref AffineMatrix source)
		{
			this.Elem11 = source.Elem11;
			this.Elem12 = source.Elem12;
			this.Elem21 = source.Elem21;
			this.Elem22 = source.Elem22;
			this.OffsetX = source.OffsetX;
			this.OffsetY = source.OffsetY;
			this.KindCode = source.KindCode;
		}


		/// <summary>
		/// Private helper method to update the type.  This method checks all the elements
		/// to determine the type of this matrix
		/// </summary>
		private void DeriveKind()
		{
			// Any nonzero shear term makes the matrix arbitrary, even when its other elements are
			// those of the identity.
			if (Elem12 != 0 || Elem21 != 0)
				KindCode = KindArbitrary;
			else if (Elem11 == 1 && Elem22 == 1)
				KindCode = (OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate;
			else
				KindCode = (OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate;
		}

		/// <summary>
		/// Private helper method to update the type.  This method assumes that 
		/// M12 and M21 are zero, and checks Elem11, Elem22, OffsetX, and OffsetY to determine
		/// the type of this matrix
		/// </summary>
		private void DeriveKindNoShear()
		{
			if (Elem11 == 1 && Elem22 == 1)
				KindCode = (OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate;
			else
				KindCode = (OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate;
		}

		private void DeriveScaleKind()
		{
			KindCode = (OffsetX == 0 && OffsetY == 0) ? KindScale : KindScaleTranslate;
		}

		private void DeriveTranslateKind()
		{
			KindCode = (OffsetX == 0 && OffsetY == 0) ? KindIdentity : KindTranslate;
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Compares two Matrix instances for exact equality.
		/// Note that double values can acquire error when operated upon, such that
		/// an exact comparison between two values which are logically equal may fail.  
		/// Furthermore, using this equality operator, double.NaN is not equal to itself.
		/// <returns>
		/// bool - true if the matrix instances are exactly equal	
		/// </returns>
		/// </summary>
		internal static bool AreEqual(AffineMatrix matrix1, AffineMatrix matrix2)
		{
			return AreEqualRef(ref matrix1, ref matrix2);
		}

		/// <summary>
		/// Non-differenced Compare.
		/// </summary>
		internal static bool AreEqualRef(ref AffineMatrix matrix1, ref AffineMatrix matrix2)
		{
			if (matrix1.KindCode != matrix2.KindCode)
			{
				return false;
			}
			switch (matrix1.KindCode)
			{
				case KindIdentity: // Identity
					return true;

				case KindTranslate: // Translation
					return (matrix1.OffsetX == matrix2.OffsetX) && (matrix1.OffsetY == matrix2.OffsetY);

				case KindScale: // Scaling
					return (matrix1.Elem11 == matrix2.Elem11) && (matrix1.Elem22 == matrix2.Elem22);

				case KindScaleTranslate: // Scaling + Translation
					return (matrix1.Elem11 == matrix2.Elem11) && (matrix1.Elem22 == matrix2.Elem22)
						&& (matrix1.OffsetX == matrix2.OffsetX) && (matrix1.OffsetY == matrix2.OffsetY);

				default: // KindArbitrary: Arbitrary Matrix
					return matrix1.Elem11 == matrix2.Elem11
						&& matrix1.Elem12 == matrix2.Elem12
						&& matrix1.Elem21 == matrix2.Elem21
						&& matrix1.Elem22 == matrix2.Elem22
						&& matrix1.OffsetX == matrix2.OffsetX
						&& matrix1.OffsetY == matrix2.OffsetY;
			}
		}
		
		#region Multiply
		/// <summary>
		/// Multiply two matrices together and store the result in the first
		/// </summary>
		internal static void MultiplyInto(ref AffineMatrix output, AffineMatrix matrix)
		{
			MultiplyMatrices(ref output, ref matrix);
		}

		/// <summary>
		/// Multiply two matrices together and store the result in the first
		/// </summary>
		internal static void MultiplyMatrices(ref AffineMatrix m1, ref AffineMatrix m2)
		{
			// An identity on the right leaves m1 unchanged, and an identity on the left yields m2.
			// After these two checks the packed switch value never contains KindIdentity.
			if (m2.KindCode == KindIdentity)
				return; //Means matrix2 has no effect.
			
			if (m1.KindCode == KindIdentity)
				m1.CopyFrom(ref m2);
			else
			{
				int t = (m1.KindCode << KindShift) | m2.KindCode;
				switch (t)
				{
					case ComboTranslateTranslate: // Translate * Translate
						m1.OffsetX += m2.OffsetX;
						m1.OffsetY += m2.OffsetY;
						m1.KindCode = (m1.OffsetX == 0 && m1.OffsetY == 0) ? KindIdentity : KindTranslate;
						break;
						
					// A KindScale m1 has zero offsets, so the product's offset is simply m2's
					// offset.
					case ComboScaleTranslate: // Scale * Translate
						m1.OffsetX = m2.OffsetX;
						m1.OffsetY = m2.OffsetY;
						m1.KindCode = KindScaleTranslate;
						break;
						
					case ComboTranslateScale: // Translate * Scale
						m1.Elem11 = m2.Elem11;
						m1.Elem22 = m2.Elem22;
						m1.OffsetX *= m2.Elem11;
						m1.OffsetY *= m2.Elem22;
						m1.KindCode = (m1.OffsetX == 0 && m1.OffsetY == 0) ? KindScale : KindScaleTranslate;
						break;
						
					case ComboScaleTranslateTranslate: // Scale + Translate * Translate
						m1.OffsetX += m2.OffsetX;
						m1.OffsetY += m2.OffsetY;
						m1.KindCode = (m1.OffsetX == 0 && m1.OffsetY == 0) ? KindScale : KindScaleTranslate;
						break;
						
					case ComboTranslateScaleTranslate: // Translate * Scale + Translate
						m1.Elem11 = m2.Elem11;
						m1.Elem22 = m2.Elem22;
						m1.OffsetX = m1.OffsetX * m2.Elem11 + m2.OffsetX;
						m1.OffsetY = m1.OffsetY * m2.Elem22 + m2.OffsetY;
                        // The kind is derived again because the scales and offsets may cancel out,
                        // for example when the product scale returns to 1.
                        m1.DeriveKindNoShear();
						break;

					case ComboScaleScaleTranslate: // Scale * Scale + Translate
						m1.Elem11 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.OffsetX = m2.OffsetX;
						m1.OffsetY = m2.OffsetY;
                        m1.DeriveKindNoShear();
						break;
						
					case ComboScaleTranslateScale: // Scale + Translate * Scale
						m1.Elem11 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.OffsetX *= m2.Elem11;
						m1.OffsetY *= m2.Elem22;
                        m1.DeriveKindNoShear();
						break;
						
					case ComboScaleTranslateScaleTranslate: // Scale + Translate * Scale + Translate
						m1.Elem11 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.OffsetX = m1.OffsetX * m2.Elem11 + m2.OffsetX;
						m1.OffsetY = m1.OffsetY * m2.Elem22 + m2.OffsetY;
                        m1.DeriveKindNoShear();
						break;

					case ComboScaleScale: // Scale * Scale
						m1.Elem11 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.KindCode = (m1.Elem11 == 1 && m1.Elem22 == 1) ? KindIdentity : KindScale;
						break;
						
					// Without shear, m2 only adds its offset, and the kind stays arbitrary because
					// m1's shear terms are untouched.
					case ComboArbitraryTranslate: // anything * Translate
						m1.OffsetX += m2.OffsetX;
						m1.OffsetY += m2.OffsetY;
						break;
						
					case ComboArbitraryScale: // anything * Scale
						m1.Elem11 *= m2.Elem11;
						m1.Elem12 *= m2.Elem22;
						m1.Elem21 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.OffsetX *= m2.Elem11;
						m1.OffsetY *= m2.Elem22;
                        m1.DeriveKind();
						break;
						
					case ComboArbitraryScaleTranslate: // anything * Scale + Translate
						m1.Elem11 *= m2.Elem11;
						m1.Elem12 *= m2.Elem22;
						m1.Elem21 *= m2.Elem11;
						m1.Elem22 *= m2.Elem22;
						m1.OffsetX = m1.OffsetX * m2.Elem11 + m2.OffsetX;
						m1.OffsetY = m1.OffsetY * m2.Elem22 + m2.OffsetY;
                        m1.DeriveKind();
						break;

					case ComboTranslateArbitrary: // Translate * anything
						// The row vector (OffsetX, OffsetY) of m1 is mapped through m2's linear
						// part and then m2's offset is added.
						m1.SetFromValues(m2.Elem11, m2.Elem12, m2.Elem21, m2.Elem22, m1.OffsetX * m2.Elem11 + m1.OffsetY * m2.Elem21 + m2.OffsetX, m1.OffsetX * m2.Elem12 + m1.OffsetY * m2.Elem22 + m2.OffsetY);
						break;

					case ComboScaleArbitrary: // Scale * anything
						m1.SetFromValues(m1.Elem11 * m2.Elem11, m1.Elem11 * m2.Elem12, m1.Elem22 * m2.Elem21, m1.Elem22 * m2.Elem22, m2.OffsetX, m2.OffsetY);
						break;

					case ComboScaleTranslateArbitrary: // Scale + Translate * anything
						m1.SetFromValues(m1.Elem11 * m2.Elem11, m1.Elem11 * m2.Elem12, m1.Elem22 * m2.Elem21, m1.Elem22 * m2.Elem22, m1.OffsetX * m2.Elem11 + m1.OffsetY * m2.Elem21 + m2.OffsetX, m1.OffsetX * m2.Elem12 + m1.OffsetY * m2.Elem22 + m2.OffsetY);
						break;

					// The full 3x3 product for the remaining combinations. All arguments are
					// evaluated from the old m1 before SetFromValues writes anything.
					default: // anything * anything
						m1.SetFromValues(m1.Elem11 * m2.Elem11 + m1.Elem12 * m2.Elem21, m1.Elem11 * m2.Elem12 + m1.Elem12 * m2.Elem22, m1.Elem21 * m2.Elem11 + m1.Elem22 * m2.Elem21, m1.Elem21 * m2.Elem12 + m1.Elem22 * m2.Elem22, m1.OffsetX * m2.Elem11 + m1.OffsetY * m2.Elem21 + m2.OffsetX, m1.OffsetX * m2.Elem12 + m1.OffsetY * m2.Elem22 + m2.OffsetY);
						break;
				}
			}

		}
		
		#endregion
		
		#region Add

        /// <summary>
        /// Adding element by element loses the kind, so it is derived again from the summed values.
        /// </summary>
        internal static void AddMatrices(ref AffineMatrix m1, ref AffineMatrix m2)
		{
			m1.Elem11 += m2.Elem11;
			m1.Elem12 += m2.Elem12;
			m1.Elem21 += m2.Elem21;
			m1.Elem22 += m2.Elem22;
			m1.OffsetX += m2.OffsetX;
			m1.OffsetY += m2.OffsetY;
			
			m1.DeriveKind();
		}
		
		#endregion
		
		#region Subtract
		
		internal static void SubtractMatrices(ref AffineMatrix m1, ref AffineMatrix m2)
		{
			m1.Elem11 -= m2.Elem11;
			m1.Elem12 -= m2.Elem12;
			m1.Elem21 -= m2.Elem21;
			m1.Elem22 -= m2.Elem22;
			m1.OffsetX -= m2.OffsetX;
			m1.OffsetY -= m2.OffsetY;
			
			m1.DeriveKind();
		}
		
		#endregion

		public static AffineMatrix CreateScaleAt(double scaleX, double scaleY, Point2D center)
		{
			return new AffineMatrix(scaleX, scaleY, center);
		}

		/// <summary>
		/// Rotate by angle radians counter-clockwise around the origin
		/// </summary>
		public static AffineMatrix CreateRotation(double angle)
		{
			var cos = Math.Cos(angle);
			var sin = Math.Sin(angle);
			// A sine of exactly zero produces a tagged scale of -1 or an identity. The
			// floating-point sine of an angle such as Math.PI is not exactly zero, so that case
			// falls through to an arbitrary matrix.
			if (sin == 0) //Rotation by a multiple of 180 degrees
				return new AffineMatrix(cos, 0, 0, cos, 0, 0, cos == 1 ? KindIdentity : KindScale);
			return new AffineMatrix(cos, sin, -sin, cos, 0, 0, KindArbitrary);
		}

		public static AffineMatrix CreateRotationAt(double angle, Point2D center)
		{
			var cos = Math.Cos(angle);
			var sin = Math.Sin(angle);
			// The public constructor is used here, so the kind is derived from the values,
			// including the center offset.
			if (sin == 0)
				return new AffineMatrix(cos, 0, 0, cos, center.X - cos * center.X, center.Y - cos * center.Y);
			return new AffineMatrix(cos, sin, -sin, cos, center.X - cos * center.X + sin * center.Y, center.Y - cos * center.Y - sin * center.X);
		}
		#endregion Static Methods
	}
}
