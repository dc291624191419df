/*
 * Editor whose expiration date-time input, once loaded, rejects times earlier than the current
 * trading time.
 */
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
  public partial class LadderOrderEditor
  {
    public LadderOrderEditor()
    {
      InitializeComponent();
    }

    private void OcoOrderEditor_OnLoaded(object sender, RoutedEventArgs e)
    {
      SetExpirationTimeValueConstraint();
    }

    private void SetExpirationTimeValueConstraint()
    {
      // The minimum is computed once, at load, so it stays fixed while the editor remains open.
      ExpirationDateTimeEditor.ValueConstraint = new Infragistics.Windows.Editors.ValueConstraint
      {
        MinInclusive = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)
      };
    }
  }
}
