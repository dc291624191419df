/*
 * Holds business adapter settings as dynamic values keyed by BusinesAdapterProperty. Get or the
 * public indexer reads them, while Set or the explicit IProperties indexer writes them.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.BusinessAdapter
{
    public class BusinessAdapterProperties : IProperties<BusinesAdapterProperty>, IReadOnlyProperties<BusinesAdapterProperty>
    {
        private readonly IDictionary<BusinesAdapterProperty, dynamic> _properties;

        public BusinessAdapterProperties()
        {
            _properties = new Dictionary<BusinesAdapterProperty, dynamic>();
        }

        /// <summary>
        /// The caller's dictionary is stored itself, not copied, so Set writes land in that same
        /// dictionary and changes made outside show up here.
        /// </summary>
        public BusinessAdapterProperties(IDictionary<BusinesAdapterProperty, dynamic> properties)
        {
            _properties = properties;
        }

        public dynamic Get(BusinesAdapterProperty property)
        {
            dynamic val;
            // A key that is absent returns null instead of throwing.
            return _properties.TryGetValue(property, out val) ? val : null;
        }

        public dynamic this[BusinesAdapterProperty property]
        {
            get { return Get(property); }
        }

        dynamic IProperties<BusinesAdapterProperty>.this[BusinesAdapterProperty propety]
        {
            get { return Get(propety); }
            set { Set(propety, value); }
        }

        public void Set(BusinesAdapterProperty property, dynamic data)
        {
            _properties[property] = data;
        }
    }
}
