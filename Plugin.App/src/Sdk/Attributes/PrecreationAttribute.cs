using System;

namespace Plugin.Sdk.Attributes
{
    /// <summary>
    /// The start class creates each registered class with this attribute as soon as the container
    /// is built, so it runs without other code asking for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PrecreationAttribute : Attribute
    {
    }
}
