/*
 * Names five line widths, and each member's Display name gives its width as a digit from 1 to 5.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalraVo.Terminal.Settings.Templates
{
    public enum LineWidth
    {
        [Display(Name = "1")]
        OnePixel,
        [Display(Name = "2")]
        TwoPixels,
        [Display(Name = "3")]
        ThreePixels,
        [Display(Name = "4")]
        FourPixels,
        [Display(Name = "5")]
        FivePixels,
    }
}
