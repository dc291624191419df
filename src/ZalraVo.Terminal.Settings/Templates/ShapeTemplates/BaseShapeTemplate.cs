/*
 * Defines the serializable base of all chart-shape templates: identity and naming data, plus one
 * visibility flag for each chart timeframe from S1 to Monthly. The concrete shape templates derive
 * from it and add their own colors and anchor points. The KnownType list lets a serializer that
 * meets a field or list typed as this abstract class rebuild the right subclass. Equality is by
 * Guid alone, and BaseShapeTemplates relies on that when it compares collections.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZalraVo.Terminal.Settings.Templates.ShapeTemplates
{
	/// <summary>
	/// The contract name "Object" is what appears in serialized data, so renaming the class does
	/// not break stored templates. A subclass missing from this KnownType list cannot be
	/// deserialized through a base-typed member.
	/// </summary>
	[DataContract(Name = "Object")]
	[KnownType(typeof(VerticalLineTemplate))]
	[KnownType(typeof(HorizontalLineTemplate))]
	[KnownType(typeof(TrendLineTemplate))]
	[KnownType(typeof(TrendLineByAngleTemplate))]
	[KnownType(typeof(RegressionChannelTemplate))]
	[KnownType(typeof(EquidistantChannelTemplate))]
	[KnownType(typeof(StandardDeviationTemplate))]
    [KnownType(typeof(FibonacciChannelTemplate))]
    [KnownType(typeof(RectangleTemplate))]
    [KnownType(typeof(TriangleTemplate))]
    [KnownType(typeof(EllipseTemplate))]
    [KnownType(typeof(AndrewsPitchforkTemplate))]
    [KnownType(typeof(CycleLinesTemplate))]
    [KnownType(typeof(TextTemplate))]
    [KnownType(typeof(LabelTemplate))]
    [KnownType(typeof(SymbolTemplate))]
    [KnownType(typeof(PriceLabelTemplate))]
    [KnownType(typeof(FibonacciRetracementTemplate))]
    [KnownType(typeof(FibonacciTimeZonesTemplate))]
    [KnownType(typeof(FibonacciFanTemplate))]
    [KnownType(typeof(FibonacciArcsTemplate))]
    [KnownType(typeof(FibonacciExpansionTemplate))]
    [KnownType(typeof(GannLineTemplate))]
    [KnownType(typeof(GannFanTemplate))]
    [KnownType(typeof(GannGridTemplate))]
    public abstract class BaseShapeTemplate : ICommonProperties, IVisualizationProperties, IEquatable<BaseShapeTemplate>
    {
        /// <summary>
        /// Guid is the only field Equals looks at, so two templates with the same Guid count as
        /// equal even if every other field differs.
        /// </summary>
        [DataMember(Name = "Guid")]
        string guid;
        [DataMember(Name = "Name")]
        string name;
        [DataMember(Name = "Description")]
        string description;
        [DataMember(Name = "IsSelected")]
        bool isSelected;
        [DataMember(Name = "WindowId")]
        int windowId;

        /// <summary>
        /// Each subclass overrides this with a readable type label, for example "Ellipse" or
        /// "Fibonacci Arcs".
        /// </summary>
        public virtual string ObjectType => "BaseShape";

        public string Guid
        {
            get => guid;
            set => guid = value;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public int WindowId
        {
            get { return windowId; }
            set { windowId = value; }
        }

        /// <summary>
        /// Compares Guid strings only; two templates whose Guid is null are equal, and null other
        /// gives false.
        /// </summary>
        public bool Equals(BaseShapeTemplate other)
        {
            if (other is null)
                return false;

            return other.Guid == this.Guid;
        }

        #region IVisualizationProperties realization

        /// <summary>
        /// The flags are nullable so that an element missing from stored data stays null.
        /// DataContractSerializer runs no constructor or field initializer, so a plain bool would
        /// silently read as false there.
        /// </summary>
        [DataMember(Name = "IsS1Selected")]
        bool? isS1Selected;
        [DataMember(Name = "IsS10Selected")]
        bool? isS10Selected;
        [DataMember(Name = "IsM1Selected")]
        bool? isM1Selected;
        [DataMember(Name = "IsM5Selected")]
        bool? isM5Selected;
        [DataMember(Name = "IsM15Selected")]
        bool? isM15Selected;
        [DataMember(Name = "IsM30Selected")]
        bool? isM30Selected;
        [DataMember(Name = "IsH1Selected")]
        bool? isH1Selected;
        [DataMember(Name = "IsH4Selected")]
        bool? isH4Selected;
        [DataMember(Name = "IsDailySelected")]
        bool? isDailySelected;
        [DataMember(Name = "IsWeeklySelected")]
        bool? isWeeklySelected;
        [DataMember(Name = "IsMonthlySelected")]
        bool? isMonthlySelected;

        public bool IsS1Selected
        {
            // A null flag means the template is visible on this timeframe. The getter writes true
            // back into the field, so the next save stores an explicit value. Every flag below
            // follows the same pattern.
            get
            {
                if (!isS1Selected.HasValue)
                    isS1Selected = true;

                return isS1Selected.Value;
            }
            set => isS1Selected = value;
        }

        public bool IsS10Selected
        {
            get
            {
                if (!isS10Selected.HasValue)
                    isS10Selected = true;

                return isS10Selected.Value;
            }
            set => isS10Selected = value;
        }

        public bool IsM1Selected
        {
            get
            {
                if (!isM1Selected.HasValue)
                    isM1Selected = true;

                return isM1Selected.Value;
            }
            set => isM1Selected = value;
        }

        public bool IsM5Selected
        {
            get
            {
                if (!isM5Selected.HasValue)
                    isM5Selected = true;

                return isM5Selected.Value;
            }
            set => isM5Selected = value;
        }

        public bool IsM15Selected
        {
            get
            {
                if (!isM15Selected.HasValue)
                    isM15Selected = true;

                return isM15Selected.Value;
            }
            set => isM15Selected = value;
        }

        public bool IsM30Selected
        {
            get
            {
                if (!isM30Selected.HasValue)
                    isM30Selected = true;

                return isM30Selected.Value;
            }
            set => isM30Selected = value;
        }

        public bool IsH1Selected
        {
            get
            {
                if (!isH1Selected.HasValue)
                    isH1Selected = true;

                return isH1Selected.Value;
            }
            set => isH1Selected = value;
        }

        public bool IsH4Selected
        {
            get
            {
                if (!isH4Selected.HasValue)
                    isH4Selected = true;

                return isH4Selected.Value;
            }
            set => isH4Selected = value;
        }

        public bool IsDailySelected
        {
            get
            {
                if (!isDailySelected.HasValue)
                    isDailySelected = true;

                return isDailySelected.Value;
            }
            set => isDailySelected = value;
        }

        public bool IsWeeklySelected
        {
            get
            {
                if (!isWeeklySelected.HasValue)
                    isWeeklySelected = true;

                return isWeeklySelected.Value;
            }
            set => isWeeklySelected = value;
        }

        public bool IsMonthlySelected
        {
            get
            {
                if (!isMonthlySelected.HasValue)
                    isMonthlySelected = true;

                return isMonthlySelected.Value;
            }
            set => isMonthlySelected = value;
        }

        #endregion
    }
}
