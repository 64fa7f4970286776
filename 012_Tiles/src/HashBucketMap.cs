using System;
using System.Collections.Generic;
namespace Tiles {
    /// <summary>
    /// Implementa un Diccionario simple de tamaño fijo
    /// </summary>
    /// <typeparam name="TValue">Tipo del Valor</typeparam>
    /// <typeparam name="TKey">Tipo de la Clave</typeparam>

    public sealed class HashBucketMap<TValue,TKey> where TKey: IEquatable<TKey>{
        int maxSize; //Tamaño máximo de tabla
        RingBuffer<Entry> table; //Tabla de Hashes
        Func<TKey,int> hashFunction; //Función para Obtener los hashes
        /// <summary>
        /// Constructor de Diccionario por defecto
        /// </summary>
        /// <param name="size">Máximo Tamaño del Diccionario</param>    
        public HashBucketMap(int size) : this(size,defaultHashFunction) {}
        /// <summary>
        /// Constructor de Diccionario
        /// </summary>
        /// <param name="size">Máximo Tamaño del Diccionario</param>
        /// <param name="hasher">Función para Obtener los hashes</param>
        public HashBucketMap(int size, Func<TKey,int> hasher){
            // The table is created once at this size and never grows.
            maxSize = size;
            table = new RingBuffer<Entry>(size);
            hashFunction = hasher;
        }        
        /// <summary>
        /// Keys that are equal but produce different GetHashCode results map to different slots, so
        /// TKey should keep Equals and GetHashCode consistent.
        /// </summary>
        private static Func<TKey,int> defaultHashFunction = key => key.GetHashCode();
        /// <summary>
        /// Calcular el hash de una clave con la función provista en el Constructor
        /// </summary>
        /// <param name="key">Clave</param>
        /// <returns>El hash de la Clave</returns>
        public int GetHash(TKey key){
		    return hashFunction(key);
        }
        /// <summary>
        /// Agregar o Actualizar un Valor en el Diccionario
        /// </summary>
        /// <param name="key">Clave</param>
        /// <param name="value">Valor</param>
        public void Set(TKey key,TValue value){
            // A key whose hash lands on an occupied slot replaces that entry, even when the stored
            // key differs, so an earlier key silently drops out of the map.
            SetEntry(GetHash(key),key,value);
        }
        /// <summary>
        /// Calcula el valor para la clave
        /// </summary>
        /// <param name="key">Clave</param>
        /// <returns>Valor Asociado, o el Valor por Defecto si la clave no existe</returns>        
        public TValue Get(TKey key){
            // A missing key and a key stored with the default value both return default(TValue);
            // use TryGetValue when the two must be told apart.
            TryGetValue(key,out TValue value);
            return value;            
        }
        /// <summary>
        /// Intenta obtener el valor de una clave
        /// </summary>
        /// <param name="key">Clave</param>
        /// <param name="value">Valor Asociado, si la clave existe, en cualquier otro caso El Valor por Defecto de Valor</param>
        /// <returns>true si la clave existe en el diccionario</returns>
        public bool TryGetValue(TKey key, out TValue value){
            var index = GetHash(key);            
            var entry = table[index];
            // The slot holds at most one key, so a different key hashed to the same slot counts as
            // a miss here rather than being searched further.
            if(entry.Key != null && entry.Key.Equals(key)){
                value = entry.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }
        /// <summary>
        /// Obtener un valor por el índice
        /// </summary>
        /// <param name="index">Índice</param>
        /// <returns>El Par Clave, Valor para el índice</returns>
        public KeyValuePair<TKey,TValue> GetPair(int index){
            // The slot is read as stored, so an empty slot yields the default key and value rather
            // than failing.
            var entry = table[index];
            return new KeyValuePair<TKey, TValue>(
                entry.Key,table[index].Value
            );
        }
        /// <summary>
        /// Establece un valor a partir de un índice del diccionario
        /// </summary>
        /// <param name="index">Índice</param>
        /// <param name="key">Clave</param>
        /// <param name="value">Valor</param>
        public void SetEntry(int index,TKey key,TValue value){
            // No hashing happens here: a later Get or TryGetValue finds this entry only if index
            // equals GetHash(key) for the same key.
            table[index] = new Entry(key,value);
        }
        /// <summary>
        /// Elimina un elemento del diccionario
        /// </summary>
        /// <param name="key">Clave</param>
        public void Remove(TKey key){
            var index = GetHash(key);
            // The slot is overwritten with a default Entry, which clears whatever key occupies it,
            // not only the given key.
            table[index%maxSize] = default(Entry);
        }
        /// <summary>
        /// Estructura para Almacenar un Elemento de la Tabla
        /// </summary>
        private struct Entry{
            /// <summary>
            /// La Clave del Elemento
            /// </summary>
            public TKey Key;
            /// <summary>
            /// El Valor del Elemento
            /// </summary>
            public TValue Value;
            /// <summary>
            /// Crear un Nuevo Elemento de la Tabla con Clave y Valor
            /// </summary>
            public Entry(TKey key,TValue value){
                Key=key;
                Value=value;
            }
            /// <summary>
            /// Mostar solo la clave y el Valor, sin los metadatos de la estructura
            /// </summary>
            /// <returns>Cadena que Describe la Clave y el Valor del elemento de la tabla</returns>
            public override string ToString(){
                return string.Format(PrefixedStringReader.ReadString(0x0B41),Key,Value);
            }
        }
    }
}
