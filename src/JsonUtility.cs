/*
 * Converts between object graphs and the loose JSON tree of IDictionary, IList and primitive
 * values, using reflection. JsonToObject walks the target Type recursively: list types are rebuilt
 * element by element, dictionary types entry by entry, other non-primitive types field by field
 * from a dictionary keyed by field name, and primitive-like types are converted or passed through.
 * ObjectToJson walks the same four categories in reverse, producing List<object>,
 * Dictionary<string, object> and raw values. Both directions share MakeFieldList, whose per-type
 * results can be cached in static state switched by IsCached, and IsPrimitiveType, which decides
 * where the class branch stops. Deserialization failures are logged and returned as false, while
 * serialization failures throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Jsonシリアライズ/デシリアライズ用コンバータ.
/// </summary>
/// <remarks>プロジェクト用にカスタマイズ。</remarks>
public static class JsonUtility {
    /// <summary>
    /// Rich-text color tags wrapped around each message passed to Log, LogWarning and LogError, so
    /// the Unity console shows these messages in green.
    /// </summary>
    private static readonly string LogDecorationTop = "<color=green>";
    private static readonly string LogDecorationEnd = "</color>";

    #region Jsonデータ→オブジェクト：デシリアライズ処理
    /// <summary>
    /// Jsonデータに対応するオブジェクトを生成する.
    /// </summary>
    /// <param name="t">保存先のオブジェクトの型情報</param>
    /// <param name="result">デシリアライズ後のオブジェクト（生成に失敗した場合は型の既定値）</param>
    /// <param name="serializable">デシリアライズの際、保存先のオブジェクト側に[Serializable]属性が必要ならば true。Jsonは ==true== で呼ぶ</param>
    /// <param name="data">デシリアライズ前のJsonデータ</param>
    /// <returns>成功ならばtrue</returns>
    public static
    bool JsonToObject(Type t, out object result, bool serializable, object data)
    {
        // Assigned before the try block so the out parameter is set even when the null-type check
        // returns early.
        result = null;

        try
        {
            if (t == null) {
                LogWarning("JsonToObject: null type");
                return false;
            }
            object defaultValue = Utility.GetDefaultValue(t);
            // From here on, any failure that returns false leaves result at the type's default
            // value, not at a partly built object.
            result = defaultValue;

            // This check runs again on every recursive call, so with serializable true each
            // element, dictionary value and field type must also be [Serializable].
            if (serializable == true && t.IsSerializable == false) {
                LogWarning("JsonToObject: not Serializable type=" + t);
                return false;
            }

            // json=nullの場合：参照型ならばnull参照のままtrue復帰とする（値型は不可）
            if (data == null) {
                if (Utility.IsReferenceType(t) == true) {
                    return true;
                }
                LogWarning("JsonToObject: value-type json is null");
                return false;
            }

            // ---- ▽ リストタイプ ▽
            Type _type = t;
            // IList is tested first, so arrays and List<T> take this branch before the dictionary
            // and class checks.
            if (typeof(IList).IsAssignableFrom(_type) == true) {
                IList _list = data as IList;
                if (_list == null) {
                    LogWarning("JsonToObject: array data is not IList type=" + _type);
                    return false;
                }

                Boolean _isArray = _type.IsArray;

                // 配列はサポートする次元を制限する
                if (_isArray == true) {
                    // Only one-dimensional arrays are rebuilt; for example int[,] has rank 2 and
                    // is rejected.
                    if (_type.GetArrayRank() != 1) {
                        LogWarning("JsonToObject: not supported array rank=" + _type.GetArrayRank() + " type=" + _type);
                        return false;
                    }
                }

                ConstructorInfo[] constructors = _type.GetConstructors();
                // For an array the first constructor is called with the source count as its
                // length, so indices 0..Count-1 can be assigned below; for a list it is called
                // with no arguments and the list starts empty.
                IList _toList = (IList)constructors[0].Invoke(_isArray == true ? new Object[] { _list.Count } : null);

                // 配列あるいはList要素用の型を取得
                Type _elementType = (_isArray == true) ? _type.GetElementType() : _type.GetGenericArguments()[0];

                // リストの各要素の処理
                for ( Int32 i = 0; i < _list.Count; ++i ) {
                    // Each element is deserialized recursively into the element type
                    // (GetElementType for arrays, the first generic argument otherwise); one
                    // failing element fails the whole list and its index is logged.
                    object elementData = _list[i];
                    Object elementObject;
                    if (JsonToObject(_elementType, out elementObject, serializable, elementData) == false) {
                        LogWarning("JsonToObject: wrong list item index=" + i + " itemType=" + _elementType + " listType=" + _type);
                        return false;
                    }

                    // Arrays were created at full length and are filled by index, while lists are
                    // appended in source order.
                    if (_isArray == true) {
                        _toList[i] = elementObject;
                    }
                    else {
                        _toList.Add(elementObject);
                    }
                }

                // result is replaced only after every element has succeeded.
                result = _toList;
            }
            // ---- ▽ ディクショナリタイプ ▽
            else if (typeof(IDictionary).IsAssignableFrom(_type) == true) {
                IDictionary _dic = data as IDictionary;
                if (_dic == null) {
                    LogWarning("JsonToObject: class data is not IDictionary type=" + _type);
                    return false;
                }

                // Exactly two generic arguments are required, so a non-generic Hashtable fails
                // here; the throw is caught by the outer catch and reported as false.
                Type[] genericArgs = _type.GetGenericArguments();
                if (genericArgs.Length != 2) {
                    throw new Exception("JsonToObject: not supported dictionary generic argument count=" + genericArgs.Length + " type=" + _type);
                }

                // 変数化
                Type keyType = genericArgs[0];
                Type valueType = genericArgs[1];

                // 指定された型のIDictionary型の変数を生成
                ConstructorInfo[] constructors = _type.GetConstructors();
                IDictionary _toDic = (IDictionary)constructors[0].Invoke(null);

                foreach(DictionaryEntry kvp in _dic) {
                    // Keyは数値の場合に数値が文字列化されている可能性があるためキャスト
                    object key = kvp.Key;
                    // ObjectToJson writes every key through Convert.ToString, so keys are
                    // converted back to the key type, e.g. "3" becomes 3 for Dictionary<int, T>; a
                    // key that cannot convert throws and ends as false.
                    object newKey = Convert.ChangeType(key, keyType);

                    // ValueはJSON用にシリアライズしているので再帰呼び出しでデシリアライズする
                    object _element = kvp.Value;
                    object newValue;
                    if (JsonToObject(valueType, out newValue, serializable, _element) == false) {
                        LogWarning("JsonToObject: wrong dictionary value key=[" + key + "] valueType=" + valueType + " dicType=" + _type);
                        return false;
                    }

                    // Add throws if two source keys convert to the same value, e.g. "1" and "01"
                    // both becoming int 1, which also ends as false.
                    _toDic.Add(newKey, newValue);
                }

                result = _toDic;
            }
            // ---- ▽ クラスタイプ ▽
            else if (IsPrimitiveType(_type) == false) {
                // Class-like types need a dictionary whose keys are field names.
                IDictionary _dic = data as IDictionary;
                if (_dic == null) {
                    LogWarning("JsonToObject: class data is not IDictionary type=" + _type);
                    return false;
                }

                // 指定された型のインスタンスを生成
                object obj = Activator.CreateInstance(_type, true); // JsonFx同様にpublicでないコンストラクタを使う

                // 生成したクラスのフィールドのリスト
                List<FieldInfo> fieldList = MakeFieldList(_type);

                // Each field is read through the keyed overload, so a key missing from the data
                // fails the whole object instead of leaving that field at its default.
                foreach(FieldInfo field in fieldList) {
                    // 変数化
                    Type valueType = field.FieldType;
                    string valueName = field.Name;
                    string valueFullName = _type + "." + valueName;

                    // フィールド名をキーにして値を取得
                    object newValue;
                    if (JsonToObject(valueType, out newValue, serializable, _dic, valueName) == false) {
                        LogWarning("JsonToObject: wrong class field value name=" + valueFullName + " type=" + valueType);
                        return false;
                    }
                    // A null result skips the wrap and is assigned as null.
                    if (Utility.IsNullable(valueType) == true && newValue != null) {
                        // 値は取り出した型でセットしてしまっている. (int? ← int にしてしまうと以下でキャストエラー)
                        ConstructorInfo[] constructors = valueType.GetConstructors();
                        newValue = constructors[0].Invoke(new object[]{ newValue });
                    }

                    // フィールドに値をセット
                    field.SetValue(obj, newValue);
                }

                result = obj;
            }
            // ---- ▽ プリミティブタイプ ▽
            else {
                // 型変換する
                Type _type2 = _type;
                // Nullable is removed first and an enum is then reduced to its integral type, so
                // an int-backed enum field accepts a long 2 from the data and converts it through
                // ChangeType below.
                if (Utility.IsNullable(_type2) == true) {
                    _type2 = Nullable.GetUnderlyingType(_type2);
                }
                if (_type2.IsEnum == true) {
                    _type2 = Enum.GetUnderlyingType(_type2);
                }
                // The runtime type of the data, not the declared type, picks which conversion case
                // applies.
                Type _typeRaw = data.GetType();

                if (typeof(IJsonConvertible).IsAssignableFrom(_type2) == true) {
                    // The constructor must take exactly the data's runtime type, e.g. a string
                    // parameter when the data is a string; if none exists, GetConstructor returns
                    // null and the Invoke throws, which the catch turns into false.
                    ConstructorInfo ci = _type2.GetConstructor( BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {_typeRaw}, null );
                    result = ci.Invoke( new object[] {data} );
                }
                else if ((_type2.IsPrimitive == true) && (_typeRaw.IsPrimitive == true)) {
                    // Primitive-to-primitive values go through Convert.ChangeType, e.g. double 1.0
                    // becomes int 1, and long 300 into byte throws OverflowException, which ends
                    // as false.
                    result = Convert.ChangeType(data, _type2);
                }
                else if (_type2.IsAssignableFrom(_typeRaw) == true) {
                    // Strings and other directly assignable values are stored unchanged.
                    result = data;
                }
                else {
                    // Reached for mismatches such as string data for an int field.
                    LogWarning("JsonToObject not match primitive type. needType=" + _type + " valueType=" + _typeRaw + " data=[" + data + "]");
                    return false;
                }
            }
        }
        catch(Exception e) {
            // Catches anything thrown in this call, including the deliberate throw for dictionary
            // types; nested calls catch their own exceptions and return false.
            LogWarning("JsonToObject fail type=" + t + " data=[" + data + "] e=" + e);
            return false;
        }

        return true;
    }

    /// <summary>
    /// With a non-null key, data must be a dictionary that contains the key, and that entry's value
    /// is deserialized; a null key passes data through unchanged.
    /// </summary>
    public static
    bool JsonToObject(Type t, out object result, bool serializable, object data, object key)
    {
        result = null;

        if (key != null) {
            if (data == null) {
                LogWarning("JsonToObject: data is null key=" + key + " type=" + t);
                return false;
            }
            IDictionary _dic = data as IDictionary;
            if (_dic == null) {
                LogWarning("JsonToObject: data is not IDictionary key=" + key + " type=" + t + " data=[" + data + "]");
                return false;
            }
            // Contains only checks presence, so a key mapped to null passes here and is then
            // handled by the null-data rules of the main overload.
            if (_dic.Contains(key) == false) {
                LogWarning("JsonToObject: not found key=" + key + " type=" + t + " data=[" + data + "]");
                return false;
            }
            data = _dic[key];
        }

        return JsonToObject(t, out result, serializable, data);
    }

    /// <summary>
    /// Jsonデータを指定した型の変数に展開(値コピー).
    /// </summary>
    /// <typeparam name="T">格納先の型.</typeparam>
    /// <param name="result">格納先の変数.</param>
    /// <param name="serializable">デシリアライズの際、保存先のオブジェクト側に[Serializable]属性が必要ならば true。Jsonは ==true== で呼ぶ.</param>
    /// <param name="data">Jsonデータ.</param>
    /// <param name="key">参照するJsonリストのキー.</param>
    /// <returns>成功ならばtrue.</returns>
    public static
    bool JsonToObject<T>(out T result, bool serializable, object data, object key)
    {
        // Preset so the out parameter keeps the type's default when the conversion fails.
        result = (T)Utility.GetDefaultValue(typeof(T));

        // 指定された型に合わせて格納用の変数を生成
        object obj;
        bool isSuccess = JsonUtility.JsonToObject(typeof(T), out obj, serializable, data, key);
        if (isSuccess == true) {
            result = (T)obj;
        }

        return isSuccess;
    }

    /// <summary>
    /// extension.
    /// Dictionaryから指定した型で展開する.
    /// </summary>
    /// <typeparam name="T">格納先の型.</typeparam>
    /// <param name="json">このデータから展開する.</param>
    /// <param name="result">格納先の変数.</param>
    /// <param name="serializable">デシリアライズの際、保存先のオブジェクト側に[Serializable]属性が必要ならば true。Jsonは ==true== で呼ぶ.</param>
    /// <param name="key">参照するJsonリストのキー.</param>
    /// <returns>成功ならばtrue.</returns>
    public static
    bool FromJson<T>(this IDictionary json, out T result, bool serializable, object key=null)
    {
        // With the default null key the whole dictionary is read as T; with a key only that entry
        // is read.
        return JsonToObject<T>(out result, serializable, json, key);
    }
    #endregion

    #region オブジェクト→Jsonデータ：シリアライズ処理
    /// <summary>
    /// Null becomes null, and a non-serializable type throws here, whereas JsonToObject returns
    /// false in the same case.
    /// </summary>
    public static
    object ObjectToJson(object obj, bool serializable)
    {
        if (obj == null) {
            return null;
        }

        Type _type = obj.GetType();

        if (serializable == true && _type.IsSerializable == false) {
            throw new Exception("ObjectToJson: not serializable type=" + _type);
        }

        // ---- ▽ リストタイプ ▽
        Type _type2 = _type;
        if (typeof(IList).IsAssignableFrom(_type2) == true) {
          // 配列はサポートする次元を制限する
          Boolean _isArray = _type2.IsArray;
          if (_isArray == true) {
              if (_type2.GetArrayRank() != 1) {
                  throw new Exception("ObjectToJson: not supported array rank=" + _type2.GetArrayRank() + " type=" + _type2);
              }
          }

          // Any list becomes List<object>, and each item is converted recursively, so nested lists
          // and objects become nested JSON trees and null items stay null.
          List<object> list = new List<object>();
          IList _list = (IList)obj;
          for (int i = 0; i < _list.Count; ++i) {
              object item = _list[i];
              object jsonedChild = ObjectToJson(item, serializable);
              list.Add(jsonedChild);
          }

          return list;
        }
        // ---- ▽ ディクショナリタイプ ▽
        else if (typeof(IDictionary).IsAssignableFrom(_type2) == true) {
            // Same two-generic-argument rule as the reading side, but here the exception reaches
            // the caller.
            Type[] genericArgs = _type2.GetGenericArguments();
            if (genericArgs.Length != 2) {
                throw new Exception("ObjectToJson: not supported dictionary generic argument count=" + genericArgs.Length + " type=" + _type2);
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            IDictionary _dic = obj as IDictionary;
            foreach (DictionaryEntry kvp in _dic) {
                // Keys are turned into text, so two keys with the same text collide on Add and
                // throw, e.g. 1 and "1" in a Dictionary<object, T>.
                string key = Convert.ToString(kvp.Key);
                object v = kvp.Value;
                object jsonedValue = ObjectToJson(v, serializable);
                dic.Add(key, jsonedValue);
            }

            return dic;
        }
        // ---- ▽ クラスタイプ ▽
        else if (IsPrimitiveType(_type2) == false) {
            // Class-like objects become a dictionary from field name to converted field value,
            // matching the keyed lookups in JsonToObject.
            Dictionary<string, object> dic = new Dictionary<string, object>();

            // フィールドのリスト
            List<FieldInfo> fieldList = MakeFieldList(_type2);

            foreach(FieldInfo field in fieldList) {
                object objField = field.GetValue(obj);
                object jsonedValue = ObjectToJson(objField, serializable);
                dic.Add(field.Name, jsonedValue);
            }

            return dic;
        }
        // ---- ▽ プリミティブタイプ ▽
        else {
            Type _type3 = _type2;
            if (Utility.IsNullable(_type3) == true) {
                _type3 = Nullable.GetUnderlyingType(_type3);
            }

            // カスタムJSON変換インターフェースが指定されているならばそれで変換
            if (typeof(IJsonConvertible).IsAssignableFrom(_type3) == true) {
                // IJsonConvertible is checked before the enum case, so the type's own conversion
                // wins.
                return ((IJsonConvertible)obj).ConvertToJson();
            }

            if (_type3.IsEnum == true) {
                // MEMO: MiniJSONはEnumにまだ対応しない
                _type3 = Enum.GetUnderlyingType(_type3);
                // Enums are emitted as their underlying integer, e.g. an int-backed member with
                // value 2 becomes int 2, which JsonToObject's enum handling reads back.
                return Convert.ChangeType(obj, _type3);
            }

            // 上記で変換していないプリミティブ型は現在の値をそのまま登録する
            return obj;
        }
    }

    /// <summary>
    /// Only objects that become a dictionary are accepted, so lists and primitives throw here; a
    /// null obj returns null.
    /// </summary>
    public static
    IDictionary ToJson(this object obj, bool serializable)
    {
        object json = JsonUtility.ObjectToJson(obj, serializable);
        if (obj != null && (json is IDictionary) == false) {
            throw new Exception("ToJson: wrong type obj=[" + obj + "]");
        }
        return json as IDictionary;
    }
    #endregion

    #region JsonUtilityのキャッシュ
    /// <summary>
    /// JsonUtilityのキャッシュ機能制御.
    /// </summary>
    /// <remarks>JsonデータインスタンスからのコンバートやJsonデータインスタンスへのコンバート時に、クラスのFieldInfoのリスト化をキャッシュする機能。
    /// このフラグのリセットは非使用に切り替えるとキャッシュをクリアするので注意。</remarks>
    public static bool IsCached {
        get {
            return IsCachedValue;
        }
        // Setting the same value again leaves the cache untouched; only a change replaces it.
        set {
            // キャッシュフラグを切り替えたタイミングで、
            // 変数は空に初期化しておく.
            bool isChanged = (IsCachedValue != value);
            IsCachedValue = value;
            if (isChanged == true) {
                if (IsCachedValue == true) {   //有効化する際はキャッシュデータは空にしておく.
                    // Enabling starts from an empty cache, so field lists made while caching was
                    // off are not reused.
                    JsonUtility.CacheFieldList = new Dictionary<Type, List<FieldInfo>>();
                }
                else {  // 無効化する際もFull削除しておく.
                    JsonUtility.CacheFieldList = null;
                }
            }
        }
    }
    /// <summary>
    /// Backing flag read directly by MakeFieldList; change it only through IsCached so
    /// CacheFieldList is created before it is used.
    /// </summary>
    private static bool IsCachedValue = false;

    /// <summary>キャッシュ： 指定のTypeに合致するフィールドのリストのキャッシュデータ.</summary>
    /// <remarks>ハッシュにデータ登録されている場合はそのデータで処理する.</remarks>
    private static Dictionary<Type, List<FieldInfo>> CacheFieldList;
    #endregion

    #region Util
    /// <summary>
    /// Collects the instance fields of any visibility that Type.GetFields reports for the type,
    /// minus compiler-generated fields and [NonSerialized] fields.
    /// </summary>
    private static List<FieldInfo> MakeFieldList(Type t)
    {
        // キャッシュフラグが有効かつ、指定のTypeで登録済みのキャッシュリストがある場合はそれを返す.
        if (IsCachedValue == true && JsonUtility.CacheFieldList.ContainsKey(t) == true) {
            // The cached list instance is shared by every later call for the same type.
            return JsonUtility.CacheFieldList[t];
        }

        List<FieldInfo> result = new List<FieldInfo>();

        BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        FieldInfo[] fields = t.GetFields(flags);
        foreach(FieldInfo field in fields) {
            // Auto-property backing fields carry CompilerGeneratedAttribute, so auto-properties
            // are neither written nor read.
            if (Attribute.IsDefined(field, typeof(CompilerGeneratedAttribute))) {
                continue;
            }
            if (field.IsNotSerialized == true) {
                continue;
            }

            result.Add(field);
        }

        //キャッシュフラグが有効の場合は、キャッシュデータ保存.
        if (IsCachedValue == true) {
            // Logged once per type while caching is on, since later calls return from the cache
            // above.
            UnityEngine.Debug.Log("JsonUtility cached field list. type=" + t);
            JsonUtility.CacheFieldList.Add(t, result);
        }

        return result;
    }

    /// <summary>
    /// 指定された型が、プリミティブ系の型かを判定する.
    /// </summary>
    /// <param name="t">判定する型情報</param>
    /// <returns>指定した型がプリミティブ型ならtrue</returns>
    private static
    bool IsPrimitiveType(Type t)
    {
        // Nullable and enum wrappers are removed before testing, so int?, an enum and an enum? all
        // count as primitive like int.
        Type _type = t;

        // 列挙型ならば内部型にキャストして再チェック
        if (Utility.IsNullable(_type) == true) {
            _type = Nullable.GetUnderlyingType(_type);
        }
        if (_type.IsEnum == true) {
            _type = Enum.GetUnderlyingType(_type);
        }

        // IJsonConvertible types count as primitive so they take the primitive branch and are
        // never split into fields.
        if (typeof(IJsonConvertible).IsAssignableFrom(_type) == true) {   //-- カスタムJsonコンバータが指定されている
            return true;
        }
        // .netのIsPrimitiveだとDecimalが入ってないのでstringと合わせてこれで判定を置き換える
        if (_type.IsPrimitive == true || _type == typeof(string)) {  //注.decimalは含まれない.
            return true;
        }

        return false;
    }

    /// <summary>
    /// extension:
    /// Jsonログ：データ構造を取得.
    /// </summary>
    public static void DumpJson(this IDictionary data)
    {
        // Starts with an empty indent and no buffer, which makes this the outermost call: it
        // prints the ===== banners and flushes at the end.
        DumpJson(data, string.Empty, null);
    }

    private static void DumpJson(object data, string left, DumpLog buffer)
    {
        // An empty indent marks the outermost call, and a null buffer means this call owns a new
        // DumpLog; nested calls receive the shared buffer and a longer indent, so only the
        // outermost call flushes.
        bool _isFirstTime = (left.Length == 0);
        bool _autoFlush = (buffer == null);
        buffer = buffer ?? new DumpLog();
        buffer.Append( left + ((_isFirstTime == true) ? "===== START =========================" : "----- start -------------------------") );

        if (data == null) {
            // nullの場合は開始と終了のみ出力
        }
        else if (data is IDictionary) {
            IDictionary _dic = data as IDictionary;

            foreach(DictionaryEntry kvp in _dic) {
                string nextLeft = "";
                string tempBuf = "";

                tempBuf = left + "  key[" + kvp.Key + "] = [" + kvp.Value + "] ";
                if (kvp.Value != null) {
                    tempBuf += kvp.Value.GetType();
                }
                else {
                    tempBuf += "null";
                }
                buffer.Append( tempBuf );

                // Nested dictionaries and lists are dumped recursively, indented four more spaces
                // than the current level.
                if (kvp.Value is ICollection) {
                    nextLeft = left + "    ";
                    DumpJson(kvp.Value, nextLeft, buffer);
                }
            }
        }
        else if (data is IList) {
            IList _list = data as IList;

            for ( int i = 0; i < _list.Count; ++i ) {
                object _e = _list[i];
                string nextLeft = "";
                string tempBuf = "";
                tempBuf = left + "  " + i + " = [" + _e + "] ";
                if (_e != null) {
                    tempBuf += _e.GetType();
                }
                else {
                    tempBuf += "null";
                }
                buffer.Append(tempBuf);

                if (_e is ICollection) {
                    nextLeft = left + "    ";
                    DumpJson(_e, nextLeft, buffer);
                }
            }
        }
        else {
            // Non-collection data reaching the top is written as a single line.
            buffer.Append( Utility.ToDefaultString(data, false) );
        }

        buffer.Append( left + ((_isFirstTime == true) ? "====== END ========================" : "----- end -------------------------") );

        if (_autoFlush == true) {
            buffer.Flush();
        }
    }

    /// <summary>
    /// Each log helper wraps its message in the shared color tags.
    /// </summary>
    private static void Log(object message)
    {
        UnityEngine.Debug.Log( LogDecorationTop + message + LogDecorationEnd );
    }
    private static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning( LogDecorationTop + message + LogDecorationEnd );
    }
    private static void LogError(object message)
    {
        UnityEngine.Debug.LogError( LogDecorationTop + message + LogDecorationEnd );
    }
    #endregion
}
