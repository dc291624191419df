/*
 * Supplies the net-trade grid settings: LoadDefaults, run by the constructor, creates a
 * ToolboxNetTradeColumns set when Columns is null and then has it fill missing columns.
 */
using System.Runtime.Serialization;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxNetTradeConfig : GridConfig
    {
        public ToolboxNetTradeConfig()
        {
            LoadDefaults();
        }


        internal override void LoadDefaults()
        {
            if (Columns == null)
            {
                Columns = new ToolboxNetTradeColumns();
            }


            Columns.LoadDefaults();
        }
    }
}
