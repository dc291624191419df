using System.IO;

namespace ZalraVo.Terminal.Misc.Properties
{
    /// <summary>
    /// The assembly's binary resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The gray-transform pixel shader (ps_2_0 bytecode): the sampled color's luminance,
        /// 0.299 R + 0.587 G + 0.114 B, in each color channel, alpha kept. Its HLSL:
        /// float4 main(float2 uv : TEXCOORD) : COLOR { float4 c = tex2D(s0, uv);
        /// return float4(dot(c.rgb, float3(0.299, 0.587, 0.114)).xxx, c.a); }
        /// </summary>
        internal static byte[] ps_grayTransform => Read("ZalraVo.Terminal.Misc.Properties.ps_grayTransform.ps");

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream(name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
