/*
 * Fills the static non-public fields of a type with delegates that call one method resolved from
 * metadata tokens. A static method is bound directly to each field's delegate type. An instance
 * method gets a dynamic method whose first parameter is the receiver, followed by the method's own
 * parameters, and which forwards all of them to the call. The module handle, set once by the
 * static constructor, is shared by every call to BindStaticFields.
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

    internal sealed class DelegateBinder
    {
        /// <summary>
        /// Module used for all token lookups; left at its default value when the static check finds
        /// no type.
        /// </summary>
        private static readonly ModuleHandle module;

        static DelegateBinder()
        {
            if ((object)System.Type.GetTypeFromHandle(DelegateBinderTypeHandleProvider.GetHandle()) != null)
            {
                module = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }

        public DelegateBinder()
        {
        }

        /// <summary>
        /// typeToken names the type whose fields are filled and which owns the dynamic methods; a
        /// declaringTypeToken of 16777215 means the method is resolved without a declaring-type
        /// context.
        /// </summary>
        public static void BindStaticFields(int typeToken, int methodToken, int declaringTypeToken)
        {
            ParameterInfo[] parameters;
            DynamicMethod dynamicMethod;
            Type targetType;
            MethodInfo method;
            object resolved;
            FieldInfo field;
            Delegate binding;
            int index;
            ILGenerator il;
            int argument;
            try
            {
                ModuleHandle typeModule = module;
                targetType = System.Type.GetTypeFromHandle(typeModule.ResolveTypeHandle(typeToken));
                if (declaringTypeToken == 16777215)
                {
                    ModuleHandle methodModule = module;
                    resolved = MethodBase.GetMethodFromHandle(methodModule.ResolveMethodHandle(methodToken));
                }
                else
                {
                    ModuleHandle genericModule = module;
                    resolved = MethodBase.GetMethodFromHandle(genericModule.ResolveMethodHandle(methodToken), module.ResolveTypeHandle(declaringTypeToken));
                }

                // Failures while resolving or casting reach the caller, while failures for a
                // single field below are swallowed.
                method = MethodInfoCaster.AsMethodInfo(resolved);
            }
            catch (Exception)
            {
                throw;
            }

            FieldInfo[] fields = targetType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);
            for (int x = 0; x < FieldInfoArrayLength.GetLength(fields); x++)
            {
                field = fields[x];
                try
                {
                    // A static method needs no wrapper: CreateDelegate binds it straight to the
                    // field's delegate type. It throws if the signatures don't match, and the
                    // empty catch absorbs that.
                    if (method.IsStatic)
                    {
                        binding = Delegate.CreateDelegate(field.FieldType, method);
                    }
                    else
                    {
                        parameters = method.GetParameters();
                        // One slot is added for the receiver, so a method with two parameters
                        // gives count 3 and the types object (or the by-ref value type), p1, p2.
                        int count = ParameterInfoArrayLength.GetLength(parameters) + 1;
                        Type[] types = TypeArrayFactory.Create(count);
                        // A value-type receiver is passed by reference so that the call acts on
                        // the caller's storage rather than on a copy; a reference-type receiver is
                        // typed as the type from ObjectTypeHandleProvider.
                        if (method.DeclaringType.IsValueType)
                        {
                            types[0] = method.DeclaringType.MakeByRefType();
                        }
                        else
                        {
                            types[0] = System.Type.GetTypeFromHandle(ObjectTypeHandleProvider.GetHandle());
                        }

                        for (index = 1; index < count; index++)
                        {
                            types[index] = parameters[index - 1].ParameterType;
                        }

                        dynamicMethod = new DynamicMethod(string.Empty, method.ReturnType, types, targetType, true);
                        il = dynamicMethod.GetILGenerator();
                        // ldarg.0 is always emitted because the receiver is always present; the
                        // other arguments follow the same short-form-then-ldarg.s pattern, so
                        // count 6 ends with ldarg.s 4 and ldarg.s 5.
                        il.Emit(OpCodes.Ldarg_0);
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

                        // The field's accessibility picks the opcode. A family-or-assembly field
                        // gets callvirt, which dispatches on the receiver's runtime type; any
                        // other field gets call, which invokes exactly this method.
                        il.Emit((field.IsFamilyOrAssembly ? OpCodes.Callvirt : OpCodes.Call), method);
                        il.Emit(OpCodes.Ret);
                        // Unlike in the static branch, the delegate type here is the field's own
                        // type.
                        binding = dynamicMethod.CreateDelegate(field.FieldType);
                    }

                    field.SetValue(null, binding);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
