/*
 * Loads a companion assembly and a byte table from manifest resources of the executing assembly,
 * both decoded by PayloadDecoder with the same constant. AssemblyResolver registers both resolve
 * handlers before it loads the companion by a name made from the simple assembly name plus an
 * ampersand. After that, AssemblyResolve maps any name listed among the companion's resources to
 * the companion. EmbeddedData decodes its table once and serves typed reads and length-prefixed
 * block copies.
 */
using System;
using System.IO;
using System.Reflection;

namespace Licensing
{
    internal sealed class AssemblyResolver
    {
        private static readonly Assembly resourceAssembly;

        static AssemblyResolver() {
            AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
            AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve);
            var executingAssembly = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executingAssembly);
            // OnAssemblyResolve returns null while resourceAssembly is still null, so it cannot
            // supply this load.
            resourceAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// Calling this empty method runs the static constructor, and so registers the handlers, if
        /// it has not yet run.
        /// </summary>
        internal static void WarmUp()
        {
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executingAssembly);
            // Only the ampersand-suffixed name is served; every other name gets null.
            if (string.Equals(args.Name, resourceName))
            {
                var stream = executingAssembly.GetManifestResourceStream(resourceName);
                // The resource stream is decoded with the same constant as EmbeddedData, and the
                // bytes are loaded as an assembly image.
                byte[] array = PayloadDecoder.Decode(97L, stream);

                return Assembly.Load(array);
            }
            return null;
        }

        static string GetResourceName(Assembly assembly)
        {
            string fullName = assembly.FullName;

            // Example: "Lib, Culture=neutral" is cut at the first comma to "Lib", then becomes
            // "Lib&".
            int num = fullName.IndexOf(',');
            if (num >= 0)
            {
                fullName = fullName.Substring(0, num);
            }

            return fullName + "&";
        }

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string str;
            // A name matching one of the companion's resource names is answered with the
            // companion; any other name gets null.
            if (resourceAssembly != null)
            {
                var resourceNames = resourceAssembly.GetManifestResourceNames();
                for (int i = 0; i < resourceNames.Length; i++)
                {
                    str = resourceNames[i];
                    if (string.Equals(str, args.Name))
                    {
                        return resourceAssembly;
                    }
                }
                return null;
            }
            else
            {
                return resourceAssembly;
            }
        }
    }

    internal sealed class EmbeddedData
    {
        /// <summary>
        /// Filled once by the static constructor; each read indexes it directly, so an offset needs
        /// room for the value's size.
        /// </summary>
        internal static readonly byte[] resourceBytes;

        internal readonly int baseOffset;

        static EmbeddedData()
        {
            if (resourceBytes is null)
            {
                // The resource name is stored as Base64 of UTF-8 text and decoded before lookup.
                string resourceName = "Q2hlcnNvZnQuVWNzeC5Db21wcmVzc2lvbiU=";
                byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                resourceBytes = PayloadDecoder.Decode(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// Reads four bytes at the offset in the machine's byte order; BitConverter throws if fewer
        /// remain.
        /// </summary>
        internal static int ReadInt32(int offset)
        {
            return BitConverter.ToInt32(resourceBytes, offset);
        }

        internal static long ReadInt64(int offset)
        {
            return BitConverter.ToInt64(resourceBytes, offset);
        }

        internal static float ReadSingle(int offset)
        {
            return BitConverter.ToSingle(resourceBytes, offset);
        }

        internal static double ReadDouble(int offset)
        {
            return BitConverter.ToDouble(resourceBytes, offset);
        }

        /// <summary>
        /// Reads a length prefix of one, two or four bytes, chosen by the top bits of the first
        /// byte, then copies that many bytes after the prefix.
        /// </summary>
        internal static void CopyCompressedBlock(Array destination, int offset)
        {
            int num = 0;
            if ((resourceBytes[offset] & 128) == 0)
            {
                // Top bit clear: one-byte length; e.g. 0x05 copies 5 bytes.
                num = (int)resourceBytes[offset];
                offset++;
            }
            else if ((resourceBytes[offset] & 64) == 0)
            {
                // Top bit set and next clear: two-byte length with the top bit masked off; e.g.
                // 0x81 0x02 gives 258.
                num = ((int)resourceBytes[offset] & -129) << 8;
                num |= (int)resourceBytes[offset + 1];
                offset += 2;
            }
            else
            {
                // Both top bits set: four-byte big-endian length with those bits cleared; e.g.
                // 0xC0 0x00 0x01 0x00 gives 256.
                num = ((int)resourceBytes[offset] & -193) << 24;
                num |= (int)resourceBytes[offset + 1] << 16;
                num |= (int)resourceBytes[offset + 2] << 8;
                num |= (int)resourceBytes[offset + 3];
                offset += 4;
            }
            // The masks keep the length non-negative, so only zero ends here without copying.
            if (num < 1)
            {
                return;
            }
            // Buffer.BlockCopy counts bytes, so destination must be a primitive array holding at
            // least num bytes.
            Buffer.BlockCopy(resourceBytes, offset, destination, 0, num);
        }
    }
}
