/*
 * Describes a "TileSeries", a shape series description carrying one extra value: the map imagery
 * description for its tiles.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    [DontHide]
    [DontObfuscate]
    public class TileSeriesDescription 
        : ShapeSeriesBaseDescription
    {
        private GeographicMapImageryDescription _tileImagery;
    
        /// <exclude />
        public override string Type { get { return "TileSeries"; } }
    
    
        
    	/// <exclude />
        [DontObfuscate()]
        [ClientName("tileImagery"), GeneratedCodeAccess()]
        public GeographicMapImageryDescription TileImagery
        {
            get
            {
                return _tileImagery;
            }

            set
            {

                // Stores any value, null or unchanged included, then marks "TileImagery", the same
                // key its metadata uses.
                _tileImagery = value;
                MarkDirty("TileImagery");
            }
        }
    }
}
