/*
 * Fills the public static fields of a type with delegates. Both the type and each target method
 * are looked up by metadata token in this assembly's manifest module, which the static constructor
 * caches before first use.
 */
namespace DelegateBinding {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    
    internal class DelegateBinder {
        
		[MethodImpl(MethodImplOptions.NoInlining)]
		static DelegateBinder() {
            DelegateBinder.CurrentModule = typeof(DelegateBinder).Assembly.ManifestModule;
        }
        
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindDelegateFields(int typemdt) {
            // 0x02000000 is the TypeDef token table prefix, so typemdt is a row number; for
            // example, 5 resolves token 0x02000005.
            System.Type typeToLink = CurrentModule.ResolveType((0x02000000 + typemdt));
            System.Reflection.FieldInfo[] fields = typeToLink.GetFields();
            for (int i = 0; (i < fields.Length); i = (i + 1)) {
                System.Reflection.FieldInfo field = fields[i];
                // Each field's target is the method whose token is the field's own token plus
                // 0x06000000. The delegate is created with typeToLink itself as the delegate type.
                MethodInfo info = ((MethodInfo)(CurrentModule.ResolveMethod((0x06000000 + field.MetadataToken))));
                field.SetValue(null, System.Delegate.CreateDelegate(typeToLink, info));
            }
        }
        
        internal static System.Reflection.Module CurrentModule;

		internal delegate void ObjectCallback(object o);
    }
}
