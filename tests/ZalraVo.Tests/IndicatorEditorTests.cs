/*
 * Checks that the indicator editor's int, nullable double and double parameter view models parse
 * typed text into Value. They report parse failures through Error, with a different message code
 * for each kind of failure.
 */
using System.Globalization;
using Xunit;
using ZalraVo.Terminal.PagesCollection.Indicators.Parameters;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Tests
{
    /// <summary>
    /// The indicator editor's parameter fields read typed text and name what is wrong with it.
    /// </summary>
    public class IndicatorEditorTests
    {
        [Fact]
        public void IntParameter_KeepsTheTypedText_AndTellsOverflowFromNotANumber()
        {
            var parameter = new IndicatorParameter { Id = "Period", DataType = "System.Int32", Value = "14" };
            var period = new IndicatorIntParameterViewModel(parameter);
            Assert.Equal(14, period.Value);
            Assert.True(period.IsValid);

            // Unparsable text is still written through to the underlying parameter's Value, so the
            // typed text is kept.
            period.ValueStr = "fourteen";
            Assert.Equal("ErrorMessageCode_NotInteger", period.Error.Message);
            Assert.Equal("fourteen", parameter.Value);

            // Eleven digits exceed Int32, so this is reported as an overflow rather than as not a
            // number.
            period.ValueStr = "99999999999";
            Assert.Equal("ErrorMessageCode_NumberOverflow", period.Error.Message);

            // An empty field for a non-nullable int counts as required but not set.
            period.ValueStr = "";
            Assert.Equal("ErrorMessageCode_RequiredButNotSet", period.Error.Message);
        }

        [Fact]
        public void NullableDoubleParameter_TakesAnEmptyField_ButNotANumberBeyondRange()
        {
            // An empty stored value gives a null Value and is valid for the nullable type.
            var shift = new IndicatorNullableDoubleParameterViewModel(new IndicatorParameter { Id = "Shift", Value = "" });
            Assert.Null(shift.Value);
            Assert.True(shift.IsValid);

            shift.ValueStr = "1.5";
            Assert.Equal(1.5, shift.Value);
            Assert.True(shift.IsValid);

            // 1e400 is beyond double range, so Value is cleared to null and an overflow is
            // reported.
            shift.ValueStr = "1e400";
            Assert.Null(shift.Value);
            Assert.Equal("ErrorMessageCode_NumberOverflow", shift.Error.Message);
        }

        [Fact]
        public void DoubleParameter_UnderACommaDecimalCulture_ReadsTheStoredDotAndATypedComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as its decimal separator. The previous culture is
            // restored in finally so that later tests are not affected.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                var volume = new IndicatorDoubleParameterViewModel(new IndicatorParameter { Id = "Volume", DataType = "System.Double", Value = "0.1" });
                Assert.Equal(0.1, volume.Value);

                volume.ValueStr = "1,5";
                Assert.Equal(1.5, volume.Value);
                Assert.True(volume.IsValid);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
