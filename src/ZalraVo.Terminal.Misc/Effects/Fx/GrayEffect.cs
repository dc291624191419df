/*
 * Applies a grayscale pixel shader, loaded from an embedded resource byte stream, to a WPF
 * element. The element's rendered content is fed to the shader through sampler register 0.
 */
using System.Windows;
using System.Windows.Media.Effects;
using ZalraVo.Terminal.Misc.Properties;

namespace ZalraVo.Terminal.Misc.Effects.Fx
{
    public class GrayEffect : ShaderEffect
    {
        public GrayEffect()
        {
            PixelShader pixelShader = new PixelShader();
            pixelShader.SetStreamSource(new System.IO.MemoryStream(Resources.ps_grayTransform));
            this.PixelShader = pixelShader;

            // Pushes the sampler property's current value to the shader, so the element's input is
            // bound as soon as the effect is created.
            this.UpdateShaderValue(WorkBitmapProperty);
        }

        public static readonly DependencyProperty WorkBitmapProperty =
            RegisterPixelShaderSamplerProperty("WorkBitmap", typeof(GrayEffect), 0);
    }
}
