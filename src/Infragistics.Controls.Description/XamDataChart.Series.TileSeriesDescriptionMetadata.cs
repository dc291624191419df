/*
 * Registers "TileSeries" with a context. The static map holds every ShapeSeriesBase entry plus
 * TileImagery. On a context's first sight of the map, EnsureMetadata also registers the
 * GeographicMapImagery description that TileImagery refers to.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
    /// <exclude />
    public class TileSeriesDescriptionMetadata
    {
        private static System.Collections.Generic.Dictionary<string,string> _metadata;
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null) 
            {
                _metadata = new Dictionary<string,string>();
                FillMetadata(_metadata);
            }
    
            if(context.HasMetadata(_metadata)) 
            {
                return;
            }
    
            context.MarkSeen(_metadata);
    
            GeographicMapImageryDescriptionMetadata.Register(context);
        }
    
        internal static void FillMetadata(Dictionary<string,string> metadata)
        {
            // Base entries go in first, so the added key would overwrite any base entry of the
            // same name.
            ShapeSeriesBaseDescriptionMetadata.FillMetadata(metadata);
            // "ExportedType:GeographicMapImagery" ties this property to the description registered
            // in EnsureMetadata.
            metadata["TileImagery"] = "ExportedType:GeographicMapImagery";
        }
    
        /// <exclude />
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("TileSeries", () => new TileSeriesDescription());
            context.Register("TileSeries", _metadata);
        }
    }
}
