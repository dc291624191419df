/*
 * Pairs a value with the scale it was stored at, for rescaling.
 */
using Nevron.Nov.Graphics;

namespace Nevron.Nov.Internal
{
	internal struct ScaledValue
	{
		public ScaledValue(double value, double scale)
		{
			Value = value;
			Scale = scale;
		}

		public double Value;
		public double Scale;
	};
}
