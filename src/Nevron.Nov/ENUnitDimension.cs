using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	/// <summary>
	/// This enumeration specifies the different base units dimensions. 
	/// </summary>
	public enum ENUnitDimension
	{
		/// <summary>
		/// No dimension (i.e. percent, promile etc).
		/// </summary>
		None,

		/// <summary>
		/// Length dimension (i.e. meter, millimeter, feet, etc).
		/// </summary>
		Length,

		/// <summary>
		/// Time dimension (i.e. second, minute, year, etc).
		/// </summary>
		Time,

		/// <summary>
		/// Mass dimension (i.e. gram, kilogram, tonne etc).
		/// </summary>
		Mass,

		/// <summary>
		/// ThermodynamicTemperature dimension (i.e. kelvin, celcium, etc).
		/// </summary>
		ThermodynamicTemperature,
		
		/// <summary>
		/// ElectricCurrent dimension (i.e. amper).
		/// </summary>
		ElectricCurrent,

		/// <summary>
		/// AmountOfSubstance dimension (i.e. mole).
		/// </summary>
		AmountOfSubstance,

		/// <summary>
		/// Luminosity dimension (i.e. candela).
		/// </summary>
		Luminosity,

		/// <summary>
		/// Derived dimension (i.e. drams per liter, litres per 100 kilometers, dot_per_meter etc).
		/// </summary>
		Derived,
	}
}
