/*
 * Holds one note of a music score and its on-screen button: timing, integer position and angle, a
 * tag, an SE name and a hit box. SetPosX, SetPosY and SetAngleZ write both the fields and the
 * transforms. UpdateScore goes the other way and copies transform changes back into the fields.
 * SetScore copies data only, while Copy also takes over the image and moves the object.
 * SetButtonBar draws a bar toward the next note. It first calls GetButtonBarPos, which moves a
 * flick note's start back along its rotation and stores that offset in ButtonBarAddPos for
 * SetButtonBar to reuse.
 */
using UnityEngine;

/// <summary>
/// データ構造用のスクリプト
/// </summary>
public class TapDataInfo : MonoBehaviour
{
    // SE再生リクエストできる最大数
    public const int MUSIC_SCORE_SE_REQUEST_MAX = 8;

    // SE名：空
    public const string SE_NAME_EMPTY = "";

    /// <summary>
    /// Score data; SetScore copies these fields from another note.
    /// </summary>
    [SerializeField]
    public int EventTime;
    [SerializeField]
    public int EventEnd;
    /// <summary>
    /// Integer mirrors of the transform; SetPos* updates them together, and UpdateScore refreshes
    /// them when the transform moves.
    /// </summary>
    public int Xpos;
    public int Ypos;
    public int Angle;
    /// <summary>
    /// Cast to SceneMusicDataEditor.MusicDataTag to pick waza and flick handling.
    /// </summary>
    public int nTag;
    public int nIndex;
    public int CharaNum;
    public string SeRequestName;
    public bool isBpm;
    public int Number;
    public Rect rectBox = new Rect();
    [SerializeField]
    public UnityEngine.UI.Image imageTapButton;
    [SerializeField]
    public GameObject OnlyFlick;
    [SerializeField]
    public UnityEngine.UI.Text TextOrder;
    [SerializeField]
    public UnityEngine.UI.Image ImageAppearNumber;
    [SerializeField]
    public UnityEngine.UI.Text TextAppearNumber;
    [SerializeField]
    public UnityEngine.UI.Image imageButtonBar;
    /// <summary>
    /// Offset from the last GetButtonBarPos call; zero unless the note is a flick.
    /// </summary>
    private Vector3 ButtonBarAddPos;

    /// <summary>
    /// 位置軌跡
    /// </summary>
    private Vector3 posBk = new Vector3();
    /// <summary>
    /// 角度軌跡
    /// </summary>
    private Vector3 rotBk = new Vector3();

	/// <summary>
	/// Negative, so the flick start moves opposite the button's rotation: angle 0 gives x - 200,
	/// angle 90 gives y - 200.
	/// </summary>
	private readonly float FlickRingDistance = -200;

    /// <summary>
    /// 情報の書き換え
    /// </summary>
    /// <param name="info"></param>
    public void SetScore(TapDataInfo info)
    {
        // Data only; the transform, sprites, nIndex, CharaNum and Number are left unchanged.
        EventTime = info.EventTime;
        EventEnd = info.EventEnd;
        Xpos = info.Xpos;
        Ypos = info.Ypos;
        Angle = info.Angle;

        // flick
        this.nTag = info.nTag;

        // SE
        this.SeRequestName = info.SeRequestName;

        // bpm
        this.isBpm = info.isBpm;

        // 当たり判定
        this.rectBox = info.rectBox;
    }

    /// <summary>
    /// タグの書き替え
    /// </summary>
    /// <param name="tag">タグ</param>
    public void SetTag(int tag)
    {
        nTag = tag;
    }

    /// <summary>
    /// オブジェ初期化
    /// </summary>
    public void Init()
    {
        // Resets the local transform and hides the object.
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }

    public void Copy( TapDataInfo info )
    {
        // データベース
        this.SetScore( info );

        // 画像
        UnityEngine.UI.Image img = info.gameObject.GetComponentInParent<UnityEngine.UI.Image>();
        this.SetImage( img );

        // 位置
        this.SetPosX( info.Xpos );
        this.SetPosY( info.Ypos );
        this.SetAngleZ( info.Angle );
    }

    /// <summary>
    /// 画像の書き換え
    /// </summary>
    public void SetImage(UnityEngine.UI.Image imageBase)
    {
        if (imageBase != null)
        {
            // 画像差し込み
            imageTapButton.sprite = imageBase.sprite;

            // サイズ変更
            imageTapButton.rectTransform.sizeDelta = imageBase.rectTransform.sizeDelta;

            // 業の場合は座標の調整を行う
            if ( SceneMusicDataEditor.IsTagWazaButton( (SceneMusicDataEditor.MusicDataTag)nTag ) )
            {
                // Only waza buttons also take over the source image's local position.
                imageTapButton.rectTransform.localPosition = imageBase.rectTransform.localPosition;
            }
        }
        else
        {
            Debug.LogWarning("Invalid argment. imageBase == null");
        }
    }
    public void SetSprite( Sprite spriteBase , bool isFlick = false, bool isSetActiveFalse = false)
    {
        if (spriteBase != null)
        {
            // 画像
            imageTapButton.sprite = spriteBase;

			// isFlick shows the flick marker; otherwise isSetActiveFalse hides it, and with both
			// false the marker is left as it was.
			if (isFlick)
			{
				// フリックのみ矢印を表示
				SetActiveFlickStartTap( true );
			}
			else if (isSetActiveFalse)
			{
				SetActiveFlickStartTap( false );
			}
        }
        else
        {
            Debug.LogWarning("Invalid argment. spriteBase == null");
        }
    }

    /// <summary>
    /// 位置XYの更新
    /// </summary>
    /// <param name="setPos">位置XY</param>
    public void SetPosXY(Vector3 setPos)
    {
        // The int cast truncates toward zero (12.7 becomes 12, -3.5 becomes -3), while the
        // transform keeps the fraction.
        this.Xpos = (int)setPos.x;
        this.Ypos = (int)setPos.y;

        Vector3 m = this.gameObject.transform.localPosition;
        m.x = setPos.x;
        m.y = setPos.y;
        this.gameObject.transform.localPosition = m;
    }
    /// <summary>
    /// 位置Xの更新
    /// </summary>
    /// <param name="posX">位置X</param>
    public void SetPosX(int posX)
    {
        this.Xpos = posX;

        Vector3 m = this.gameObject.transform.localPosition;
        m.x = posX;
        this.gameObject.transform.localPosition = m;
    }
    /// <summary>
    /// 位置Yの更新
    /// </summary>
    /// <param name="posY">位置Y</param>
    public void SetPosY(int posY)
    {
        this.Ypos = posY;

        Vector3 m = this.gameObject.transform.localPosition;
        m.y = posY;
        this.gameObject.transform.localPosition = m;
    }
    /// <summary>
    /// 回転角Zの更新
    /// </summary>
    /// <param name="rotZ">回転角Z</param>
    public void SetAngleZ(int rotZ)
    {
        this.Angle = rotZ;

        // Rotates only the button image, which is the angle GetButtonBarPos reads for flicks.
        Vector3 m = imageTapButton.transform.localEulerAngles;
        m.z = rotZ;
        imageTapButton.transform.localEulerAngles = m;
    }

    /// <summary>
    /// データベースの更新
    /// </summary>
    public void UpdateScore()
    {
        // Fields change only when the transform differs from the values last seen.
        Vector3 m = this.gameObject.transform.localPosition;
        if (m.x != posBk.x || m.y != posBk.y)
        {
            Xpos = (int)m.x;
            Ypos = (int)m.y;
            posBk = m;
        }
        Vector3 r = this.gameObject.transform.localEulerAngles;
        if (r.x != rotBk.x || r.y != rotBk.y || r.z != rotBk.z)
        {
            // localEulerAngles returns values from 0 to 360, so a rotation of -90 is stored as
            // 270.
            Angle = (int)r.z;
            rotBk = r;
        }
    }

    /// <summary>
    /// フリック始動点の表示設定
    /// </summary>
    /// <param name="isActive"></param>
    public void SetActiveFlickStartTap(bool isActive)
    {
        OnlyFlick.SetActive(isActive);
	}

	/// <summary>
	/// 棒の設定
	/// </summary>
	/// <param name="posNext"></param>
	/// <param name="isActive"></param>
	public void SetButtonBar(Vector3 posNext, bool isActive)
	{
		imageButtonBar.gameObject.SetActive(isActive);

		if (!isActive)
		{
			return;
		}

		// GetButtonBarPos must run before ButtonBarAddPos is read below, because it sets that
		// offset.
		Vector3 posNow = GetButtonBarPos();

		float dist = Vector3.Distance(posNow, posNext);
		float aim = GetAim(posNow, posNext);

		// 距離に比例して幅を長くする
		float len = dist / 1000.0f;
		imageButtonBar.gameObject.transform.localScale = new Vector3(len, imageButtonBar.gameObject.transform.localScale.y, imageButtonBar.gameObject.transform.localScale.z);

		// 次のボタンと向く方向を向かせる
		Vector3 m = imageButtonBar.gameObject.transform.localEulerAngles;
		m.z = aim;
		imageButtonBar.gameObject.transform.localEulerAngles = m;

		// 中心に座標をもってくる
		Vector3 mid = posNext - posNow;
		// Half the start-to-next vector; in that example the bar goes to (200,150).
		imageButtonBar.gameObject.transform.localPosition = mid / 2;

		//// ボタンの見かけに合わせて位置修正
		posNow = imageButtonBar.transform.localPosition;
		// Adds the flick offset so the midpoint is measured from the shifted start, not from the
		// note itself.
		posNow.x += ButtonBarAddPos.x;
		posNow.y += ButtonBarAddPos.y;
		imageButtonBar.gameObject.transform.localPosition = posNow;
	}

	/// <summary>
	/// バーの始点取得
	/// </summary>
	/// <returns></returns>
	public Vector3 GetButtonBarPos()
	{
		Vector3 posNow = transform.localPosition;
		// Reset on every call, so a non-flick note leaves no stale offset.
		ButtonBarAddPos = Vector3.zero;

		// フリックの場合はリングのサイズ分ずらした先を始点にする。
		if (SceneMusicDataEditor.IsTagFlick((SceneMusicDataEditor.MusicDataTag)nTag))
		{
			float addX = 0;
			float addY = 0;
			float ang = imageTapButton.gameObject.transform.localEulerAngles.z;
			float rad = ang * Mathf.Deg2Rad;
			addX = Mathf.Cos(rad) * FlickRingDistance;
			addY = Mathf.Sin(rad) * FlickRingDistance;
			posNow.x += addX;
			posNow.y += addY;
			ButtonBarAddPos.x = addX;
			ButtonBarAddPos.y = addY;
		}

		return posNow;
	}

	/// <summary>
	/// ２点から角度を算出
	/// </summary>
	/// <returns>角度</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	float GetAim(Vector3 p1, Vector3 p2)
	{
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;

		// Atan2 gives -180 to 180 degrees; (0,0) to (0,100) gives 90.
		float rad = Mathf.Atan2(dy, dx);

		return rad * Mathf.Rad2Deg;
	}


    /// <summary>
    /// このオブジェクトを削除
    /// </summary>
    public void RemoveThis()
    {
        // Destroys the object immediately rather than at the end of the frame.
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {

    }

}
