/*
 * Holds chart object settings for magnet sensitivity (default 10) and single-click selection
 * (default false), with nullable backing fields so missing saved values can be told apart from
 * real ones.
 */
using System.Runtime.Serialization;


namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ObjectsConfig : BaseConfig
    {
        private const int DefaultMagnetSensitivity = 10;

        [DataMember(Name = "MagnetSensitivity")]
        private int? _magnetSensitivity;
        public int MagnetSensitivity
        {
            // Falls back without storing, so a null field stays null until LoadDefaults or the
            // setter fills it.
            get { return _magnetSensitivity ?? DefaultMagnetSensitivity; }
            set { _magnetSensitivity = value; }
        }

        [DataMember(Name = "SelectObjectBySingleClick")]
        private bool? _selectObjectBySingleClick;
        public bool SelectObjectBySingleClick
        {
            get { return _selectObjectBySingleClick ?? false; }
            set { _selectObjectBySingleClick = value; }
        }

        /// <summary>
        /// Writes the defaults into the fields, so they are saved explicitly from then on.
        /// </summary>
        internal override void LoadDefaults()
        {
            if (_magnetSensitivity == null) _magnetSensitivity = DefaultMagnetSensitivity;
            if (_selectObjectBySingleClick == null) _selectObjectBySingleClick = false;
        }
    }
}
