using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel.Composition;

[assembly: ComVisible(false)]
[assembly: Guid("bd1d0d97-222d-477c-91ed-3fb789a9aea3")]
[assembly: AssemblyVersion("17.6.0.8")]
[assembly: InternalsVisibleTo("Tests")]
