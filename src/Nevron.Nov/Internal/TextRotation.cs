using System;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// Stores the cosine and sine of an angle measured from the x axis, plus a horizontal offset.
	/// Identity has angle pi/2, so cos is 0 and sin is 1.
	/// </summary>
	struct TextRotation
	{
		#region Static

		public static TextRotation Identity = new TextRotation(1, 0, 0);

        #endregion

        #region Constructor

        public TextRotation(double scaleX, double shearY, double offset)
        {
            // calculate the angle between shearY and the y axes
            if (shearY != 0)
            {
                // This takes the arctangent of the ratio and subtracts it from pi/2. A scaleX of zero
                // with a nonzero shearY makes the ratio infinite, and the arctangent becomes +/- pi/2.
                double tan = Math.Atan(shearY / scaleX);
                double angle = Math.PI / 2 - tan;

                this.CosAngle = Math.Cos(angle);
                this.SinAngle = Math.Sin(angle);
            }
            else
            {
                //if the shearY angle is 0 then the angle will Ba 90 degrees in radians
                this.CosAngle = 0;
                this.SinAngle = 1;
            }

            this.Offset = offset;
        }
		#endregion

		#region Fields
		public double CosAngle;
        public double SinAngle;
        public double Offset;
				
		#endregion 
	}
}
