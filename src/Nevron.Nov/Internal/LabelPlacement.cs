namespace Nevron.Nov.Internal
{
	/// <summary>
	/// A short line anchored at the start of a text label, used to keep the label inside a
	/// destination area.
	/// </summary>
	struct LabelPlacement
	{
		#region Constructors

		internal LabelPlacement(ScaledFontMetrics owner, Graphics.NPoint start, Graphics.NPoint end, bool isPlaced)
		{
			this.m_Owner = owner;
			this.StartPoint = start;
			this.EndPoint = end;
			this.IsPlaced = isPlaced;
		}
		#endregion

		#region Internal Properties

		// gets the start point
		internal Graphics.NPoint Start
        {
            get
            {
                return this.StartPoint;
            }
        }
        // gets the end point
		internal Graphics.NPoint End
        {
            get
            {
                return this.EndPoint;
            }
        }
		// gets the font metrics the placement was created for
		internal ScaledFontMetrics Owner
		{
			get
			{
				return this.m_Owner;
			}
		}

		#endregion

		#region Internal Methods

		// moves the start point horizontally by dx and the end point vertically by dy
		internal void Nudge(double dx, double dy)
		{
			this.StartPoint.X += dx;
			this.EndPoint.Y += dy;
		}
		// calculates a translation so that the text around the start point stays inside the destination rectangle
		internal Graphics.NPoint ComputeClampOffset(Graphics.NRectangle destination, Graphics.NRectangle destinationClip)
		{
			try
			{
				double baselineOffset = this.m_Owner.BaselineOffset;
				double capHeight = this.m_Owner.CapHeight;
				// Each side is padded by 5% of the destination size. For example, a height of 200
				// gives extraY = 10.
				double extraY = destination.Height * 5 / 100;
				double extraX = destination.Width * 5 / 100;

				// max penetration from the top of the plot rect
				double pTop = NMath.Max(destinationClip.Top, this.StartPoint.Y - baselineOffset - extraY);
				// max penetration from the bottom of the plot rect
				double pBottom = NMath.Min(destinationClip.Bottom, this.StartPoint.Y + capHeight + this.m_Owner.XHeight + extraY);

				double dy = 0;
				if (pBottom > destination.Bottom)
				{
					dy = pBottom - destination.Bottom;
				}
				// The top check runs after the bottom check, so when both sides overflow the top
				// correction wins.
				if (pTop < destination.Y)
				{
					dy = pTop - destination.Y;
				}

				double dx = 0;

				// max penetration from the left of the destination clip rect
				double pLeft = NMath.Max(destinationClip.Left, this.StartPoint.X - extraX);
				// max penetration from the right of the destination clip rect
				double pRight = NMath.Min(destinationClip.Right, this.StartPoint.X + extraX);

				if (pRight > destination.Right)
				{
					dx = pRight - destination.Right;
				}
				// Likewise, the left correction overrides the right one when both sides overflow.
				if (pLeft < destination.X)
				{
					dx = pLeft - destination.X;
				}

				return new Graphics.NPoint(dx, dy);
			}
			catch
			{
				return Graphics.NPoint.Zero;
			}
		}
		// gets a placement for the given font metrics and anchor position
		internal static LabelPlacement Create(ScaledFontMetrics metrics, Graphics.NPoint startAnchorPosition)
		{
			Graphics.NPoint start;
			Graphics.NPoint end;
			ComputeEndpoints(metrics, startAnchorPosition, out start, out end);

			return new LabelPlacement(metrics, start, end, true);
		}
		// computes the start and end points for the given font metrics and anchor position
		internal static void ComputeEndpoints(ScaledFontMetrics metrics, Graphics.NPoint startAnchorPosition, out Graphics.NPoint start, out Graphics.NPoint end)
		{
			TextRotation rotation = metrics.Family;

			double baselineOffset = metrics.BaselineOffset;
			double capHeight = metrics.CapHeight;

			// translate the anchor point based on the rotation
            start.X = startAnchorPosition.X + rotation.Offset - rotation.CosAngle * capHeight;
            start.Y = startAnchorPosition.Y + capHeight;

			// The 0.01 shortens the line slightly. For example, baselineOffset 3 and capHeight 10
			// give a length of 12.99.
			double lenght = baselineOffset + capHeight - 0.01; 

            end.X = start.X + rotation.CosAngle * lenght;
            end.Y = start.Y - rotation.SinAngle * lenght;
		}

		#endregion

		#region Fields

		internal bool IsPlaced;

		// start and end points of the line
		internal Graphics.NPoint StartPoint;
		internal Graphics.NPoint EndPoint;

		ScaledFontMetrics m_Owner;

		#endregion
	}
}
