/*
 * Holds the result flag, code and message shared by MelmeZo responses. Public fields let
 * JsonUtility fill them, and the second constructor builds local failure results.
 */
using System;

[Serializable]
public class MelmeZoBaseResponseParameter
{
    //	==============================
    // 公開プロパティ
    //	==============================

    public bool result;
    public int code;
	public string message;

	//	==============================
	// コンストラクタ
	//	==============================
	public MelmeZoBaseResponseParameter()
	{
	}

	public MelmeZoBaseResponseParameter(bool result, int code, string message = "")
	{
        this.result = result;
        this.code = code;
        this.message = message;
	}
}
