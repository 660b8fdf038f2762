// Stand-in for the vendor's interop code generator: the marker attributes it reads. They do nothing here.
using System;

namespace CodeGeneration
{
    /// <summary>Marks an interface the native host calls.</summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class GenerateInteropInterfaceAttribute : Attribute { }

    /// <summary>Marks an interface the native host implements.</summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class GenerateInteropControllerAttribute : Attribute { }

    /// <summary>Marks an enum or class passed across the interop boundary.</summary>
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class)]
    public sealed class GenerateInteropDataObjectAttribute : Attribute { }
}
