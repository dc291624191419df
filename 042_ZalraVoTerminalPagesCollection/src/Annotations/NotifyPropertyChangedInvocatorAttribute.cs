using System;

namespace ZalraVo.Terminal.PagesCollection.Annotations
{
    /// <summary>
    /// Indicates that the method raises PropertyChanged for the property its caller names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute() { }
    }
}
