/*
 * Wraps a List or a Dictionary in a serializable object so Unity's serializer can store it. The
 * list form only holds the list in a serialized field. The dictionary form flattens its entries
 * into parallel key and value lists just before serialization. After deserialization it rebuilds
 * the dictionary from those lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


// キーなしのJSONを扱うためのクラス
[Serializable]
public class JsonSerialization<T> {
    [SerializeField]
    private List<T> target;
 
    public JsonSerialization( List<T> target ) {
        this.target = target;
    }
 
    public List<T> ToList() {
        return this.target;
    }
}

// Dictionary を扱うためのクラス
[Serializable]
public class JsonSerialization<TKey, TValue> : ISerializationCallbackReceiver {
    [SerializeField]
    private List<TKey> keys;
    [SerializeField]
    private List<TValue> values;
 
    private Dictionary<TKey, TValue> target;
 
    public JsonSerialization( Dictionary<TKey, TValue> target ) {
        this.target = target;
    }
 
    public Dictionary<TKey, TValue> ToDictionary() {
        return this.target;
    }
 
    // Unity がシリアライズの時に呼ぶ
    public void OnBeforeSerialize() {
        // Keys and Values of the same dictionary enumerate in matching order, so keys[i] and
        // values[i] always form one entry.
        this.keys   = new List<TKey>( target.Keys );
        this.values = new List<TValue>( target.Values );
    }
 
    // Unity がデシリアライズの時に呼ぶ
    public void OnAfterDeserialize() {
        // Uses the shorter list if the lengths differ: 3 keys and 2 values give 2 entries. A
        // duplicate key makes Add throw.
        var count = Math.Min( this.keys.Count, this.values.Count );
        this.target = new Dictionary<TKey, TValue>( count );
        for ( var i = 0 ; i < count ; ++i ) {
            this.target.Add( this.keys[i], this.values[i] );
        }
    }
}
