/*
 * Builds factory delegates at run time that call a constructor chosen by metadata token, and
 * stores them in static fields of a delegate type. AssignFactoryDelegates resolves the delegate
 * type and the constructor through the module handle captured by the static constructor. For each
 * non-public static field of that delegate type, it emits a small dynamic method that forwards its
 * arguments to the constructor and returns the new object.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace GeoExport
{
    internal sealed class ConstructorBinder
    {
        /// <summary>
        /// Module used to resolve every token in AssignFactoryDelegates; it is assigned only when
        /// the static constructor's type lookup returns non-null.
        /// </summary>
        private static readonly ModuleHandle moduleHandle;

        static ConstructorBinder()
        {
            if (Type.GetTypeFromHandle(MulticastDelegateTypeHandles.GetMulticastDelegateTypeHandle()) != null)
            {
                moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
            }
        }

        public static void AssignFactoryDelegates(int delegateTypeToken, int constructorToken, int declaringTypeToken)
        {
            Type delegateType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(delegateTypeToken));
            object method;
            // 16777215 means no declaring type token was given, so the method is resolved by
            // itself. Otherwise the declaring type handle is passed, which resolving a method on a
            // generic type instantiation requires.
            if (declaringTypeToken == 16777215)
            {
                method = MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(constructorToken));
            }
            else
            {
                RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle(constructorToken);
                method = MethodBase.GetMethodFromHandle(methodHandle, moduleHandle.ResolveTypeHandle(declaringTypeToken));
            }
            ConstructorInfo constructor = ConstructorInfoCast.ToConstructorInfo(method);

            // Each matching field gets its own delegate, but all of them wrap the same
            // constructor.
            FieldInfo[] fields = delegateType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField);
            int fieldIndex = 0;
            while (fieldIndex < (int)ArrayLength.Count(fields))
            {
                FieldInfo field = fields[fieldIndex];
                try
                {
                    ParameterInfo[] parameters = constructor.GetParameters();
                    int parameterCount = (int)ParameterCount.Count(parameters);
                    Type[] parameterTypes = TypeArrayFactory.Create(parameterCount);
                    for (int i = 0; i < parameterCount; i++)
                    {
                        parameterTypes[i] = parameters[i].ParameterType;
                    }

                    // The method returns the constructed type and takes the constructor's
                    // parameter types. It is owned by the delegate type and skips visibility
                    // checks, so non-public constructors can be called.
                    var dynamicMethod = new DynamicMethod(string.Empty, constructor.DeclaringType, parameterTypes, delegateType, true);
                    ILGenerator generator = dynamicMethod.GetILGenerator();
                    // Arguments 0 to 3 have their own load opcodes; from index 4 on, Ldarg_S
                    // carries the index as a byte. Three parameters emit Ldarg_0, Ldarg_1,
                    // Ldarg_2, then Newobj.
                    if (parameterCount > 0)
                    {
                        generator.Emit(OpCodes.Ldarg_0);
                    }

                    if (parameterCount > 1)
                    {
                        generator.Emit(OpCodes.Ldarg_1);
                    }

                    if (parameterCount > 2)
                    {
                        generator.Emit(OpCodes.Ldarg_2);
                    }

                    if (parameterCount > 3)
                    {
                        generator.Emit(OpCodes.Ldarg_3);
                    }

                    if (parameterCount > 4)
                    {
                        for (int argumentIndex = 4; argumentIndex < parameterCount; argumentIndex++)
                        {
                            generator.Emit(OpCodes.Ldarg_S, (byte)argumentIndex);
                        }
                    }

                    generator.Emit(OpCodes.Newobj, constructor);
                    generator.Emit(OpCodes.Ret);
                    // If CreateDelegate or SetValue throws, the catch below ignores it, the field
                    // keeps its value and the loop moves on.
                    Delegate factory = dynamicMethod.CreateDelegate(delegateType);
                    field.SetValue(null, factory);
                }
                catch (Exception)
                {
                }

                fieldIndex++;
            }
        }
    }
}
