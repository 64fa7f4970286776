/*
 * Wraps a 16-bit agency code in a struct laid out as a single ushort. Each descriptive property
 * looks up the code in the S62 agency table and uses a placeholder record when the lookup returns
 * null.
 */
using System.Runtime.InteropServices;

namespace Zalvedor.Core.Enc
{

[Support.InteropMarker]
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = sizeof(ushort))]
public struct Agency
   : IAgencyInfo
{
   readonly ushort code;

   public Agency(ushort code) => this.code = code;

   static readonly AgencyInfo UnknownAgency = new AgencyInfo(0xffff,
      Support.StringTable.GetString(762), Support.StringTable.GetString(762), Support.StringTable.GetString(762), Support.StringTable.GetString(762));

   /// <summary>
   /// The lookup runs again on every access, and it is never cached.
   /// </summary>
   public IAgencyInfo Info => S62.S62Agencies.GetAgencyInfo((S62.S62Agency)code) ?? UnknownAgency;

   public ushort Code => code;

   public bool IsValid => code > 0;

   public string CountryCode => Info.CountryCode;

   public string Name => Info.Name;

   public string Bigram => Info.Bigram;

   public override string ToString()
   {
      IAgencyInfo agency = Info;
      string s = Code.ToString() +
         Support.StringTable.GetString(13911) + agency.Bigram +
         Support.StringTable.GetString(13914) + agency.Name;
      // The country code and name are appended only when a country code is present.
      if (!string.IsNullOrEmpty(agency.CountryCode))
         s += Support.StringTable.GetString(304)
            + agency.CountryCode + Support.StringTable.GetString(13914)
            + agency.CountryName + Support.StringTable.GetString(3121);
      return s;
   }

   /// <summary>
   /// Code 1810 gets a fixed display string instead of its looked-up name.
   /// </summary>
   internal string DisplayName => Code == 1810 ? Support.StringTable.GetString(5430) : Name;

   public string CountryName => Info.CountryName;
}

}
