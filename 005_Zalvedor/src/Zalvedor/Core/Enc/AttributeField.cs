namespace Zalvedor.Core.Enc
{
[Support.InteropMarker]
public struct AttributeField
   : IS57Attribute
{
   readonly ushort code;
   readonly string value;

   public AttributeField(ushort code, string val)
   {
      this.code = code;
      value = val;
   }

   public ushort Code => code;

   public string Value => value;

   /// <summary>
   /// Whether this record (attribute) exists at all in its set or parent.
   /// </summary>
   public bool Exists => code != 0;

   /// <summary>
   /// Whether this attribute has a code and a value that is not blank.
   /// </summary>
   public bool HasValue => Code != 0 && !string.IsNullOrWhiteSpace(Value);
}
}
