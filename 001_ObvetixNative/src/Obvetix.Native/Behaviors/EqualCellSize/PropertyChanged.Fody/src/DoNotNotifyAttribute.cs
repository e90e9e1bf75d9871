using System;

namespace PropertyChanged
{
    /// <summary>
    /// Attribute to tell Fody.PropertyChanged not to call OnPropertyChanged.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class DoNotNotifyAttribute : Attribute
    {
    }
}
