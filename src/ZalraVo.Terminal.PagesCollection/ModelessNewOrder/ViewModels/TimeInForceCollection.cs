/*
 * Supplies the time-in-force choices of a pending order as a list that controls can bind to. Each
 * item keeps its enum value and looks up its text in the localized strings on every read, using
 * the value's Description attribute as the key. Calling UpdateLanguage on the list makes every
 * item raise a change of Text, so bound controls fetch the text in the new language.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels
{
    /// <summary>
    /// The time-in-force choices of a pending order: good till cancel, good till time and, unless
    /// left out (stop orders), immediate or cancel.
    /// </summary>
    public class TimeInForceCollection : ObservableCollection<TimeInForceItem>
    {
        public TimeInForceCollection(bool withoutIoc)
        {
            Add(new TimeInForceItem(PendingOrderTimeInForce.GoodTillCancel));
            Add(new TimeInForceItem(PendingOrderTimeInForce.GoodTillDate));
            if (!withoutIoc)
                Add(new TimeInForceItem(PendingOrderTimeInForce.ImmediateOrCancel));
        }

        public void UpdateLanguage()
        {
            foreach (var item in this)
                item.UpdateLanguage();
        }
    }

    public class TimeInForceItem : ViewModelBase
    {
        public TimeInForceItem(PendingOrderTimeInForce name)
        {
            Name = name;
        }

        public PendingOrderTimeInForce Name { get; private set; }

        public string Text
        {
            get { return LocalizeDictionary.GetLocalizedString("Strings", ((Enum)Name).GetAttributeOfType<DescriptionAttribute>().Description); }
        }

        public void UpdateLanguage()
        {
            RaisePropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Returning the localized text means a control that shows the item without a template
        /// still shows it in the current language.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
