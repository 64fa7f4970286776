/*
 * Holds a region's numeric code with an acronym and a name. The one-argument constructor fills the
 * acronym and name from stored string resources, and all three values are fixed after
 * construction.
 */
namespace Tiles
{
  public sealed class RegionInfo
  {
    private ushort code;
    private string acronym;
    private string name;
    public RegionInfo(ushort code)
      : this(code, PrefixedStringReader.ReadString(82), PrefixedStringReader.ReadString(95))
    {
    }
    public RegionInfo(ushort code, string acronym, string name)
    {
      this.Code = code;
      this.Acronym = acronym;
      this.Name = name;
    }
    public ushort Code
    {
      get => this.code;
      private set => this.code = value;
    }
    public string Acronym
    {
      get => this.acronym;
      private set => this.acronym = value;
    }
    public string Name
    {
      get => this.name;
      private set => this.name = value;
    }
  }
}
