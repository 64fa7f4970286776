/*
 * Represents a mobile operator identified by a numeric code and carrying a display name and
 * acronym. Equality compares only the codes, so two instances with different names can still be
 * equal. The code-only constructor fills in name and acronym from resource strings, and As
 * converts the code into a value of a chosen enum type.
 */
namespace Tiles {
    using System;
    
    
    public sealed class MobileOperator : System.IEquatable<MobileOperator> {
        
        private string acronym;
        
        private string name;
        
        private ushort code;
        
        internal MobileOperator(ushort code, string name, string acronym) {
            this.Code = code;
            this.Name = name;
            this.Acronym = acronym;
        }
        
        /// <summary>
        /// Name is a fixed resource string; the acronym is a resource format string with the code
        /// as argument 0.
        /// </summary>
        internal MobileOperator(ushort code) : 
                this(code, PrefixedStringReader.ReadString(82), string.Format(PrefixedStringReader.ReadString(1835), (object)code)) {
        }
        
        public string Acronym {
            get {
                return this.acronym;
            }
            private set {
                this.acronym = value;
            }
        }
        
        public string Name {
            get {
                return this.name;
            }
            private set {
                this.name = value;
            }
        }
        
        public ushort Code {
            get {
                return this.code;
            }
            private set {
                this.code = value;
            }
        }
        
        public static int ToCodeValue(MobileOperator mobileOperator) {
            // Widens the ushort code to int; a null argument causes a NullReferenceException.
            return mobileOperator.Code;
        }
        
        public bool Equals(MobileOperator other) {
            if ((other != null)) {
                return ToCodeValue(other) == ToCodeValue(this);
            }
            else {
                // A null argument does not compare codes; the result depends only on a value read
                // from the resource buffer.
                return ResourceBuffer.ReadInt32(480) != 0;
            }
        }
        
        public override string ToString() {
            return this.Name;
        }
        
        /// <summary>
        /// T must be an enum type, or Enum.ToObject throws ArgumentException; a code with no named
        /// member still yields a value of T.
        /// </summary>
        internal T As<T>() {
            return ((T)(System.Enum.ToObject(typeof(T), ToCodeValue(this))));
        }
    }
}
