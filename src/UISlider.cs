/*
 * Runs a one-shot floating effect. Create records the start position and the image alpha. Each
 * Update then advances normalized time by deltaTime / Duration and drives position offset, scale,
 * z rotation and alpha from the curves. The GameObject is destroyed once that time passes 1, and
 * Update does nothing before Create.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISlider : MonoBehaviour {

	// アニメーション（インスペクタで手動で設定する）
	[SerializeField]
	private AnimationCurve PosYCurve		= AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField]
	private AnimationCurve PosXCurve		= AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField]
	private AnimationCurve ScaleCurve		= AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField]
	private AnimationCurve RotateZCurve	= AnimationCurve.Linear(0f, 1f, 1f, 0f);
	[SerializeField]
	private AnimationCurve AlphaCurve		= AnimationCurve.Linear(0f, 0f, 1f, 1f);

	// 持続時間（秒）
	[SerializeField]
	private float Duration = 2f;

	// Y軸移動上限値
	[SerializeField]
	private float LimitPositionY = 4f;

	// X軸移動上限値
	[SerializeField]
	private float LimitPositionX = 4f;

	// Z軸回転上限値
	[SerializeField]
	private float LimitRotateZ	= 45f;

	// スケール上限値
	[SerializeField]
	private Vector3 MaxScale	= new Vector3(1f, 1f, 1f);

	// モーションの開始位置
	private Vector3 StartPosition;

	// アルファ値を参照する画像
	private Image ImageAlpha;

	// 開始時のアルファ値
	private float StartAlpha;

	// 現在の経過時間
	private float NowTime;

	// 制御時間
	private float CheckTime;

	// 生成されたかどうか
	private bool IsCreate = false;

	// 生成
	public void Create( Vector3 pos, Image image )
	{
		this.ImageAlpha		= image.GetComponent<Image>();

		this.StartAlpha		= this.ImageAlpha.color.a;

		// 出現場所
		this.gameObject.transform.localPosition	= pos;

		// モーションを開始する位置を自身のインスタンスに保存
		this.StartPosition	= pos;

		// 生成判定
		IsCreate			= true;
	}

	void Update () 
	{
		// 生成されてなかったら処理を送らない
		if( IsCreate == false )
		{
			return;
		}

		if( Duration < 0)
		{
			Debug.Log("Duration is incorrect value! value = " + Duration);
			// With 0, deltaTime / Duration is positive infinity for any nonzero deltaTime, so
			// NowTime exceeds 1 and the object is destroyed in this same Update.
			this.Duration = 0f;
		}

		// 再生時間を加算して進める
		this.NowTime += Time.deltaTime / Duration;

		// 位置
		float PositionY = StartPosition.y + this.LimitPositionY * PosYCurve.Evaluate(this.NowTime);
		float PositionX = StartPosition.x + this.LimitPositionX * PosXCurve.Evaluate(this.NowTime);

		this.gameObject.transform.localPosition =  new Vector3(PositionX, PositionY, this.StartPosition.z);

		// スケール
		this.gameObject.transform.localScale = this.MaxScale * this.ScaleCurve.Evaluate(this.NowTime);

		// 回転
		Vector3 euler = this.gameObject.transform.localEulerAngles;
		// The default rotation curve runs from 1 to 0, so the element turns from 45 degrees back
		// to 0.
		euler.z = LimitRotateZ * RotateZCurve.Evaluate(this.NowTime);
		this.gameObject.transform.localEulerAngles = euler;

		// 透明度
		float Alpha = this.StartAlpha * AlphaCurve.Evaluate(this.NowTime);
		// RGB is forced to white; only alpha comes from StartAlpha times the curve.
		this.ImageAlpha.color = new Color(1, 1, 1, Alpha);

		// アニメーション終了
		if( this.NowTime > 1 )
		{
			Destroy(this.gameObject);
		}
	}
}
