using UnityEngine;

/// <summary>
/// シングルトンの基底
/// </summary>
/// <remarks>
/// Instance はシーンにあればそれを使い、無ければ型名のGameObjectを作って追加する。
/// 作ったものはシーンを跨いで残す。
/// </remarks>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>インスタンス</summary>
	private static T instance;

	/// <summary>
	/// インスタンス取得（無ければ生成）
	/// </summary>
	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is looked up or made again.
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					// Components are made by the engine, so the subclass constructor is not
					// called directly even where it is internal.
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// インスタンスのGameObjectを破棄する
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// 保持しているインスタンスを外す（次の Instance で探し直す）
	/// </summary>
	public void Clear()
	{
		instance = null;
	}

	/// <summary>
	/// インスタンスが存在するか
	/// </summary>
	public static bool IsExists
	{
		get { return instance != null; }
	}
}
