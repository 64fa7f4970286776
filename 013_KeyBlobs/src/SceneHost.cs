/*
 * Defines map layers, their query results, readers for embedded binary data, and a marker type.
 * SceneHost is a layer tied to a Scene, but its bounds query always throws. ItemSet keeps items in
 * a list guarded by a lock from ListLockFactory, and answers a bounds query by searching that list
 * and passing the matches to a subclass's query. EntryResult wraps the markers a query returns.
 * EmbeddedData and EmbeddedStrings each load a manifest resource once, in a static constructor,
 * and serve values read at fixed offsets; SceneItem takes its default weight and kind from those
 * offsets.
 */
namespace Zalvedor.Draw {
    public sealed class SceneHost : MapLayer {
        private Scene scene;
        public SceneHost ()
        {
        }
        /// <summary>
        /// Does not assign the scene field itself; it passes this host and the scene to
        /// SceneManager.Register, so any setting of Scene has to come through the internal setter.
        /// </summary>
        public void Attach (Scene scene)
        {
            SceneManager.Register (this, scene);
        }
        public Scene Scene {
            get {
                return scene;
            }
            internal set {
                scene = value;
            }
        }
        /// <summary>
        /// Always throws the exception built by Errors.NotSupported, so callers can't query a
        /// SceneHost by bounds.
        /// </summary>
        public override EntryResult Query (Projection projection, Zalvedor.Core.Geo.CylRect bounds)
        {
            throw Errors.NotSupported ();
        }
    }
    /// <summary>
    /// Subclasses only supply the two-argument Query over the items that fall inside the bounds;
    /// the sealed override does the search.
    /// </summary>
    public abstract class ItemSet<T> : MapLayer where T : IIdentifiable, System.IEquatable<T> {
        public abstract EntryResult Query (System.Collections.Generic.IEnumerable<T> items, Projection projection);
		private ItemList<T> list = new ItemList<T>(ListLockFactory.Create ());
        protected ItemSet ()
        {
        }
        public void Add (T item)
        {
	        list.Add (item);
        }
        public void Remove (T item)
        {
	        list.Remove (item);
        }
		
		public sealed override EntryResult Query (Projection projection, Zalvedor.Core.Geo.CylRect bounds)
		{
			// bounds is a by-value parameter, so Search taking it by ref cannot change the
			// caller's rectangle.
			return Query (list.Search (ref bounds), projection);
		}
    }
    public sealed class EntryResult {
        /// <summary>
        /// Stores the caller's sequence reference as given, so enumerating Entries walks that same
        /// sequence.
        /// </summary>
        private System.Collections.Generic.IEnumerable<MarkerBase> entries;
        public EntryResult (System.Collections.Generic.IEnumerable<MarkerBase> entries)
        {
            this.entries = entries;
        }
        public System.Collections.Generic.IEnumerable<MarkerBase> Entries {
            get {
                return entries;
            }
        }
    }
    internal sealed class EmbeddedData {
        internal static readonly byte[] data;
        internal readonly int DataLength;
        /// <summary>
        /// Runs once per process before first use: the resource name comes from decoding a Base64
        /// literal as UTF-8, and the resource stream is passed to KeyBlobDecoder.Decode along with
        /// 97.
        /// </summary>
        static EmbeddedData ()
        {
            if (data == null) {
                // decode base64 string into byte[]
                string resourceName = "Q2hlcnNvZnQuRHJhdyU=";
				byte[] buffer = System.Convert.FromBase64String (resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString (buffer, 0, buffer.Length);
				System.IO.Stream input = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourceName);
                data = KeyBlobDecoder.Decode (97, input);
            }
        }
        public EmbeddedData ()
        {
        }
        /// <summary>
        /// These readers use BitConverter, so byte order follows the machine and offset must leave
        /// 4 or 8 bytes before the end of data.
        /// </summary>
        internal static int ReadInt32 (int offset)
        {
            return System.BitConverter.ToInt32 (data, offset);
        }
        internal static long ReadInt64 (int offset)
        {
            return System.BitConverter.ToInt64 (data, offset);
        }
        internal static float ReadSingle (int offset)
        {
            return System.BitConverter.ToSingle (data, offset);
        }
        internal static double ReadDouble (int offset)
        {
            return System.BitConverter.ToDouble (data, offset);
        }
        /// <summary>
        /// Reads a length prefix at offset and then copies that many bytes into the start of
        /// destination. A high bit of 0 means a one-byte length (0-127). Bits 10 mean two bytes
        /// carrying 14 bits: 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258. Bits 11 mean four
        /// bytes carrying 30 bits: 0xC0 0x00 0x01 0x00 gives 256.
        /// </summary>
        internal static void CopyBytes (System.Array destination, int offset)
        {
            int num;
            if ((data [offset] & 0x80) == 0)
            {
                num = data [offset];
                offset++;
            }
            else if ((data [offset] & 0x40) == 0)
            {
                num = (data [offset] & -129) << 8;
                num |= data [offset + 1];
                offset += 2;
            }
            else
            {
                num = ((data [offset] & 0x3f) << 24);
                num |= data [offset + 1] << 16;
                num |= data [offset + 2] << 8;
                num |= data [offset + 3];
                offset += 4;
            }
            // A zero length copies nothing and leaves destination untouched.
            if (num < 1) {
                return;
            }
            // BlockCopy counts bytes, not elements, so destination must be a primitive array
            // holding at least num bytes.
            System.Buffer.BlockCopy ((System.Array)data, offset, destination, 0, num);
        }
    }
    internal sealed class EmbeddedStrings {
        internal static readonly byte[] data;
        static EmbeddedStrings ()
        {
            if (data == null) {
                // decode base64 string into byte[]
                string resourceName = "Q2hlcnNvZnQuRHJhdyQ=";
				byte[] buffer = System.Convert.FromBase64String (resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString (buffer, 0, buffer.Length);
				System.IO.Stream input = System.Reflection.Assembly.GetExecutingAssembly ().GetManifestResourceStream (resourceName);
                data = KeyBlobDecoder.Decode (97, input);
            }
        }
        public EmbeddedStrings ()
        {
        }
        /// <summary>
        /// Uses the same length prefix as CopyBytes. The length counts bytes of UTF-16 text, so 6
        /// bytes decode to 3 characters.
        /// </summary>
        internal static string ReadString (int offset)
        {
            int num = 0;
            if ((data [offset] & 128) == 0)
            {
                num = data [offset++];
            }
            else if ((data [offset] & 64) == 0)
            {
                num = (data [offset] & -129) << 8;
                num |= data [offset + 1];
                offset += 2;
            }
            else
            {
                num = ((data [offset] & 0x3f) << 24);
                num |= data [offset + 1] << 16;
                num |= data [offset + 2] << 8;
                num |= data [offset + 3];
                offset += 4;
            }
            if (num < 1) {
                return string.Empty;
            }
            string result = System.Text.Encoding.Unicode.GetString(data, offset, num);
            // Interning means equal strings read from different offsets come back as one shared
            // instance.
            result = string.Intern(result);
            return result;
        }
    }
    public sealed class SceneItem : MarkerBase {
		
		
        private Container parent;
        private ItemKind kind;
        private int id;
        /// <summary>
        /// This initializer runs only in the constructors that call base directly, which are the
        /// category-only one and the four-argument one.
        /// </summary>
        private double weight = EmbeddedData.ReadDouble (692);
        /// <summary>
        /// Leaves parent null, kind at its default value and Id at 0; weight comes from the
        /// initializer above.
        /// </summary>
        public SceneItem (MarkerCategory category) : base (category) {
        }
        /// <summary>
        /// Each shorter constructor fills one missing argument from EmbeddedData, taking weight at
        /// offset 700 and kind at offset 708.
        /// </summary>
        public SceneItem (Container parent, MarkerCategory category) : this (parent, category, EmbeddedData.ReadDouble (700))
        {
        }
        public SceneItem (Container parent, MarkerCategory category, double weight) : this (parent, category, weight, (ItemKind) EmbeddedData.ReadInt32 (708))
        {
        }
        public SceneItem (Container parent, MarkerCategory category, double weight, ItemKind kind) : base (category)
        {
            this.weight = EmbeddedData.ReadDouble (712);
            this.weight = weight;
            this.parent = parent;
            this.kind = kind;
        }
        public int Id {
            get {
				
                return id;
            }
            set {
                id = value;
            }
        }
        public Container GetParent ()
        {
            return parent;
        }
        public double Weight {
            get {
                return weight;
            }
            set {
                weight = value;
            }
        }
        public ItemKind Kind {
            get {
                return kind;
            }
            set {
                kind = value;
            }
        }
    }
}
