/*
 * Finds the interface that a type implements matching a given interface, walking from the type up
 * through each base type. A generic interface is matched by its generic type definition, so
 * passing IEnumerable<> returns the closed form that was found, such as IEnumerable<int>.
 */
using System;

namespace DRATEREX.Deploy.FullSerializer.Internal {
    public static class fsReflectionUtility {
        public static Type GetInterface(Type type, Type interfaceType) {
            // Only generic definitions or non-generic interfaces are accepted, because closed
            // generic interfaces are compared below by their definition and a closed argument
            // could never match.
            if (fsPortableReflection.Resolve(interfaceType).IsGenericType &&
                fsPortableReflection.Resolve(interfaceType).IsGenericTypeDefinition == false) {
                throw new ArgumentException(
                    "GetInterface requires that if the interface type is generic, then it must be the generic type definition, not a specific generic type instantiation");
            }

            for (; type != null; type = fsPortableReflection.Resolve(type).BaseType) {
                foreach (var inter in type.GetInterfaces()) {
                    if (fsPortableReflection.Resolve(inter).IsGenericType) {
                        if (interfaceType == inter.GetGenericTypeDefinition()) {
                            return inter;
                        }
                    }
                    else if (interfaceType == inter) {
                        return inter;
                    }
                }
            }
            // Reached when no type in the chain lists a matching interface.
            return null;
        }
    }
}
