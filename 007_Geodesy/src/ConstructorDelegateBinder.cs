/*
 * Fills the static non-public fields of a type with delegates that construct objects.
 * BindConstructors resolves a type and a constructor from metadata tokens in the executing
 * assembly's first module. For each such field it emits a small dynamic method that forwards its
 * arguments to the constructor and returns the new object. The module handle is set once by the
 * static constructor and shared by every call, so token resolution depends on that initializer
 * having found its type.
 */
namespace Geodesy
{
    using Zalvedor.Core;
    using Zalvedor.Core.Geo;
    using Zalvedor.Core.Geo.GeoPix;
    using System;
    using System.Collections.Concurrent;
    using System.Reflection;
    using System.Reflection.Emit;

    internal sealed class ConstructorDelegateBinder
    {
        /// <summary>
        /// Handle of the executing assembly's first module, used for every token lookup; it stays
        /// at its default value if the static constructor's type check yields null.
        /// </summary>
        private static readonly ModuleHandle module;

        static ConstructorDelegateBinder()
        {
            // Runs once before first use; the module handle is captured only when the provider's
            // handle resolves to a non-null Type.
            if ((object)System.Type.GetTypeFromHandle(DelegateBinderTypeHandleProvider.GetHandle()) != null)
            {
                module = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }

        public ConstructorDelegateBinder()
        {
        }

        /// <summary>
        /// typeToken names the type whose fields are filled; it is also the delegate type created.
        /// constructorToken names the constructor. declaringTypeToken is either the sentinel
        /// 16777215 or a type token used as context when resolving the constructor.
        /// </summary>
        public static void BindConstructors(int typeToken, int constructorToken, int declaringTypeToken)
        {
            Type targetType;
            ConstructorInfo constructor;
            object resolved;
            FieldInfo field;
            Delegate binding;
            ParameterInfo[] parameters;
            int count;
            Type[] types;
            int index;
            DynamicMethod dynamicMethod;
            ILGenerator il;
            int argument;
            ModuleHandle typeModule;
            ModuleHandle methodModule;
            RuntimeMethodHandle methodHandle;
            ModuleHandle genericModule;
            ModuleHandle declaringModule;
            try
            {
                typeModule = module;
                targetType = System.Type.GetTypeFromHandle(typeModule.ResolveTypeHandle(typeToken));
                // With the sentinel the constructor is resolved on its own; otherwise the
                // declaring type handle is passed so that a method on a generic type resolves
                // against that type's instantiation.
                if (declaringTypeToken == 16777215)
                {
                    methodModule = module;
                    resolved = MethodBase.GetMethodFromHandle(methodModule.ResolveMethodHandle(constructorToken));
                }
                else
                {
                    genericModule = module;
                    methodHandle = genericModule.ResolveMethodHandle(constructorToken);
                    declaringModule = module;
                    resolved = MethodBase.GetMethodFromHandle(methodHandle, declaringModule.ResolveTypeHandle(declaringTypeToken));
                }

                // Any failure in resolving or casting here reaches the caller, unlike failures
                // inside the field loop below.
                constructor = ConstructorInfoCaster.AsConstructorInfo(resolved);
            }
            catch (Exception)
            {
                throw;
            }

            // Only static non-public fields are filled, and each one gets its own delegate built
            // from the same constructor.
            FieldInfo[] fields = targetType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);
            int x = 0;
            while (x < FieldInfoArrayLength.GetLength(fields))
            {
                field = fields[x];
                try
                {
                    parameters = constructor.GetParameters();
                    count = ParameterInfoArrayLength.GetLength(parameters);
                    types = TypeArrayFactory.Create(count);
                    for (index = 0; index < count; index++)
                    {
                        types[index] = parameters[index].ParameterType;
                    }

                    // The dynamic method returns the constructor's declaring type and takes
                    // exactly the constructor's parameter types. It is owned by targetType and
                    // skips visibility checks, so it can call a non-public constructor.
                    dynamicMethod = new DynamicMethod(string.Empty, constructor.DeclaringType, types, targetType, true);
                    il = dynamicMethod.GetILGenerator();
                    // Arguments are pushed in order, using short forms for the first four and
                    // ldarg.s after that; a constructor with six parameters gets ldarg.0 through
                    // ldarg.3, then ldarg.s 4 and ldarg.s 5, then newobj and ret.
                    if (count > 0)
                    {
                        il.Emit(OpCodes.Ldarg_0);
                    }

                    if (count > 1)
                    {
                        il.Emit(OpCodes.Ldarg_1);
                    }

                    if (count > 2)
                    {
                        il.Emit(OpCodes.Ldarg_2);
                    }

                    if (count > 3)
                    {
                        il.Emit(OpCodes.Ldarg_3);
                    }

                    if (count > 4)
                    {
                        for (argument = 4; argument < count; argument++)
                        {
                            il.Emit(OpCodes.Ldarg_S, (byte)argument);
                        }
                    }

                    il.Emit(OpCodes.Newobj, constructor);
                    il.Emit(OpCodes.Ret);
                    // The delegate is of targetType, not the field's type; SetValue throws for a
                    // field whose type cannot hold it, and the empty catch leaves that field
                    // unchanged and moves on.
                    binding = dynamicMethod.CreateDelegate(targetType);
                    field.SetValue(null, binding);
                }
                catch (Exception)
                {
                }

                x++;
            }
        }
    }
}
