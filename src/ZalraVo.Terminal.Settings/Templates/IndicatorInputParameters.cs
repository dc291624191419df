/*
 * Groups an indicator's parameters and inputs into two lists. Both constructors guarantee non-null
 * lists. The second constructor copies the given sequences into new lists, so later changes to the
 * caller's collections do not show up here, and a null argument becomes an empty list. The list
 * items themselves are shared, not cloned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Templates
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorInputParameters
    {
        [DataMember(Name = "Parameters")]
        private List<IndicatorParameter> _parameters;
        public List<IndicatorParameter> Parameters
        {
            get { return _parameters; }
            set { _parameters = value; }
        }

        [DataMember(Name = "Inputs")]
        private List<IndicatorInput> _inputs;
        public List<IndicatorInput> Inputs
        {
            get { return _inputs; }
            set { _inputs = value; }
        }

        public IndicatorInputParameters()
        {
            _parameters = new List<IndicatorParameter>();
            _inputs = new List<IndicatorInput>();
        }

        public IndicatorInputParameters(IEnumerable<IndicatorParameter> parameters, IEnumerable<IndicatorInput> inputs)
        {
            _parameters = new List<IndicatorParameter>(parameters ?? Enumerable.Empty<IndicatorParameter>());
            _inputs = new List<IndicatorInput>(inputs ?? Enumerable.Empty<IndicatorInput>());
        }
    }
}
