// Stand-in for the ReactiveUI.Fody weaver, which no registry serves. Fody runs it after the build
// of a project that lists it in FodyWeavers.xml; it rewrites the setter of each auto-property
// marked [Reactive] into a call of IReactiveObjectExtensions.RaiseAndSetIfChanged, so that
// ReactiveUI (WhenAnyValue) sees each change.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;

public class ModuleWeaver : BaseModuleWeaver
{
    private const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

    public override IEnumerable<string> GetAssembliesForScanning()
    {
        yield return "ReactiveUI";
    }

    public override void Execute()
    {
        var raiseAndSetIfChanged = ModuleDefinition.ImportReference(FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions")
            .Methods.Single(method => method.Name == "RaiseAndSetIfChanged"));

        foreach (var property in ModuleDefinition.GetTypes().SelectMany(type => type.Properties).ToList())
        {
            var attribute = property.CustomAttributes.SingleOrDefault(a => a.AttributeType.FullName == ReactiveAttributeName);
            if (attribute == null)
                continue;

            var backingField = property.DeclaringType.Fields.SingleOrDefault(field => field.Name == $"<{property.Name}>k__BackingField")
                ?? throw new WeavingException($"[Reactive] {property.DeclaringType.FullName}.{property.Name} is not an auto-property");

            var call = new GenericInstanceMethod(raiseAndSetIfChanged);
            call.GenericArguments.Add(property.DeclaringType);
            call.GenericArguments.Add(property.PropertyType);

            // this.RaiseAndSetIfChanged(ref backingField, value, "Name");
            var setter = property.SetMethod.Body;
            setter.Instructions.Clear();
            var il = setter.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, backingField);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);

            property.CustomAttributes.Remove(attribute);
        }
    }
}
