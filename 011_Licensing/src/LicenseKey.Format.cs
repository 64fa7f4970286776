namespace Licensing
{
    public sealed partial class LicenseKey
    {
        /// <summary>
        /// The permit text, as WriteTo lays it out.
        /// </summary>
        private string Format()
        {
            byte[] text = new byte[EmbeddedData.ReadInt32(4)];
            WriteTo(text);
            return System.Text.Encoding.ASCII.GetString(text);
        }
    }
}
