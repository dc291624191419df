/*
 * Supplies the gross-trade grid settings: LoadDefaults, run by the constructor, creates a
 * ToolboxGrossTradeColumns set when Columns is null and then has it fill missing columns.
 */
using System.Runtime.Serialization;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolboxGrossTradeConfig : GridConfig
    {
        public ToolboxGrossTradeConfig()
        {
            LoadDefaults();
        }


        internal override void LoadDefaults()
        {
            if (Columns == null)
            {
                Columns = new ToolboxGrossTradeColumns();
            }


            Columns.LoadDefaults();
        }
    }
}
