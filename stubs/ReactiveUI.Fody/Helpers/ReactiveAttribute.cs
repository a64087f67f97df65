// Stand-in for the [Reactive] attribute of ReactiveUI.Fody, which no registry serves; the weaver
// beside it (../Weaver) gives the attribute its effect.
using System;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>
    /// Marks an auto-property of a ReactiveObject whose setter is woven to raise the change.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ReactiveAttribute : Attribute
    {
    }
}
