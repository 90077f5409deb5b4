/*
 * Snaps a horizontal ScrollRect's content to fixed-width pages and controls the visibility of the
 * previous and next arrows. Drags, arrow clicks, timed auto-advance and RequestBannerPage all set
 * a target page and a repositioning flag. Each Update then calls SwitchBanner, which eases the
 * content's anchored x toward -index × m_ScrollWidth, snaps it once it is close, records the index
 * and fires the end callback. The page count is the number of active children under the content.
 * Optional callbacks report page changes, drag start and end, and the end of an automatic scroll,
 * and can also block taps.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class cScrollRectSnapController : MonoBehaviour, IBeginDragHandler, IEndDragHandler{

	public delegate void OnCallBackEvent();
	public delegate void PageUpdateCallBackEvent( int page );
	/// <summary> 各パネルの更新前コールバック </summary>
	public OnCallBackEvent	pageUpdateStartCallBack{
		get;
		set;
	}
	/// <summary> 各パネルの更新後コールバック </summary>
	public OnCallBackEvent pageUpdateEndCallBack{
		get;
		set;
	}
	/// <summary> ページの更新時コールバック </summary>
	public PageUpdateCallBackEvent	pageUpdateCallBack{
		get;
		set;
	}
	//ドラッグ開始時コールバック
	public Action OnBeginDragCallback{
		get;
		set;
	}
	//ドラッグ終了時コールバック
	public Action OnEndDragCallback{
		get;
		set;
	}
	//自動スクロール終了時終了時コールバック
	public Action OnEndAutoScroll{
		get;
		set;
	}
	/// <summary> タップ禁止判定用コールバック
	public Func<bool>	IsTapBanCallback{
		get;
		set;
	}
	/// <summary> タップ禁止 実行用コールバック
	public Action<bool>	SetIsTapCallback{
		get;
		set;
	}
	/// <summary> スクロールコンテンツのRectTransform取得用
	public RectTransform	scrollContent{
		get{
			return	m_ScrollContent;
		}
	}

	//! ScrollRectバナーの要素
	[SerializeField]
	protected RectTransform  		m_ScrollContent;
	//! ScrollRect
	[SerializeField]
	protected ScrollRect			m_ScrollRect;
	//! バナーを操作するスライドバー
	[SerializeField]
	protected Scrollbar 			m_Scrollbar;
	//! バナーを戻るボタン
	[SerializeField]
	protected GameObject			m_PrevButtonObject;
	//! バナーを進むボタン
	[SerializeField]
	protected GameObject 			m_NextButtonObject;

	//パネルをループさせるか
	[SerializeField]
	private bool IsInfinityLoop = false;

	//自動でスクロールさせるか
	public bool m_AutoScroll = false;

	//バナーを自動でスクロールさせるときの停滞時間
	protected const float PAUSESECONDS = 5f;

	//バナーの移動速度
	protected const float SCROLLSPEED = 10f;

	//バナーへの介入を無視する許容値
	protected const float IGNORABLEDISTANCE = 10f;

	//バナーの自動スクロールの経過時間
	protected float m_ElapsedTimeSinceLastBannerScrolls = 0f;

	//現在表示中のバナーのインデックス
	protected int m_CurrentBannerIndex  = 0;

	//次に表示しようとしているバナーのインデックス
	private int m_NextBannerIndex = 0;

	//ドラッグ中か
	protected bool m_IsDragging = false;

	//再配置が必要か
	protected bool m_NeedRepositioning = false;

	//オートでスクロールするか
	private bool IsAutoScroll = false;

	//ドラック時間
	protected float m_DragTime = 0f;

	//バナーのスワイプを検知するための最低イベントデータ
	public const float SCROLL_X_MAG = 50.0f;

	//ドラッグをした時にスクロールされる範囲を数倍する倍率。固定値でないとスクロールする位置が変動してしまうので、固定の値を数倍する
	[SerializeField]
	private float FlickSensitivity = 1.0f;

	//ドラックの移動量
	private Vector3 m_TouchPos = Vector3.zero;

	//スクロールの事前リクエストのインデックス
	protected int m_RequestIndex = 0;

	//スクロールするページの幅
	public float m_ScrollWidth = 260f;

	//ドラッグしたときのスクロールとボタンタップ時のスクロールの区別をつける判定を独自に作っているが、ドラッグしたときのスクロール量が大きい方がよさそう。かえって挙動が不安定になる
	public bool IsDragScrollDisplay = false;

    public int currentBannerIndex
	{
		get{
			return m_CurrentBannerIndex;
		}
	}
	public int nextBannerIndex
	{
		get{
			return m_NextBannerIndex;
		}
	}
	public bool IsDragging {
		get {
			return m_IsDragging;
		}
	}

	/// <summary>
	/// Used only in UpdatePage's end-of-range arrow checks; DoInit resets it to zero.
	/// </summary>
	public int indexOffset {
		get;
		set;
	}

	/// <summary>
	/// パネル数分の点表示初期化や戻り進みボタン初期化
	/// </summary>
	public virtual void DoInit()
	{
		indexOffset = 0;

		//スクロール開始前に最も近いインデックスをだす
		CalculateClosest();
		//スクロールバーを初期化
		if(m_Scrollbar != null){
			m_Scrollbar.value = 0;
		}
		if(m_Scrollbar != null){
			// The handle size is one page's share of the bar; for example, 4 active pages give
			// 0.25.
			m_Scrollbar.size = 1f/this.GetActiveChildCount ();
		}
		//戻りボタンを無効化
		m_PrevButtonObject.SetActive(false);
		//進むボタンを有効化
		m_NextButtonObject.SetActive(true);

		// A single page needs no navigation, so the next arrow and the scrollbar are hidden.
		if (this.GetActiveChildCount () <= 1) {
			//ボタンを消す
			m_NextButtonObject.SetActive (false);
			//スクロールバーを消す
			if (m_Scrollbar != null) {
				m_Scrollbar.gameObject.SetActive(false);
			}
		}



	}

	/// <summary>
	/// 毎フレーム呼び出される
	/// </summary>
	private void Update()
	{
		// Drag time accumulates only while dragging; the arrow click handlers ignore clicks once
		// it exceeds 0.5 seconds.
		if (m_IsDragging) {
			m_DragTime += Time.deltaTime;
		}

		//バナーの更新
		UpdateBanner();

        // These scrollbar-based settings are overridden later in the same frame by
        // UpdateArrowButtons, which goes by the page index.
        if (this.GetActiveChildCount() > 1)
        {
            //戻りボタンの表示制御
            if(m_Scrollbar != null){
				m_PrevButtonObject.SetActive(m_Scrollbar.value > 0.05f);
			}
			//進むボタンの表示制御
			if(m_Scrollbar != null){
				m_NextButtonObject.SetActive(m_Scrollbar.value < 0.95f);
			}
        }
        else
        {
            m_NextButtonObject.SetActive(false);
        }

		//位置調整が必要か
		if(m_NeedRepositioning){
			// SwitchBanner returns true while still moving, so the flag stays set and the ease
			// continues on the next frame; IsAutoScroll marks that a move is under way.
			m_NeedRepositioning = SwitchBanner(m_RequestIndex);
			//今からオートスクロールするよ！
			IsAutoScroll = true;
		}else if(IsAutoScroll && !m_IsDragging){
			//オートスクロールするよ！終了したよ！
			if(OnEndAutoScroll != null){
				//スクロール終了通知
				OnEndAutoScroll();
				// Cleared after firing, so this callback runs only once and must be set again for
				// the next scroll.
				OnEndAutoScroll = null;
			}
			IsAutoScroll = false;
		}

		UpdateArrowButtons();
	}
	/// <summary>
	/// 画像を更新
	/// </summary>
	protected void UpdateBanner()
	{
		//自動にならないなら
		if (!m_AutoScroll) {
			return;
		}
		//ドラック中だったら
		if (m_IsDragging) {
			return;
		}
		// 次のバナーを表示
		m_ElapsedTimeSinceLastBannerScrolls += Time.deltaTime;
		// After 5 seconds without dragging, it advances through the same path as the next arrow,
		// so tap bans and the drag-time check also apply. On the last page the request is out of
		// range and no new page is chosen.
		if (m_ElapsedTimeSinceLastBannerScrolls >= PAUSESECONDS)
		{
			OnNextBannerButtonClick();
			m_ElapsedTimeSinceLastBannerScrolls = 0f;
		}
	}

	/// <summary>
	/// 画像を移動
	/// </summary>
	protected bool SwitchBanner(int _index)
	{
		float gapPosX = m_ScrollContent.anchoredPosition.x;
		//Container.localPositionでも作ったけど、Containerのローカル座標は、viewportのローカル座標基準になっています。Contentは左上が基準になってるので、テキストエディタを参考にしてください。
		gapPosX = -1f * _index * m_ScrollWidth;

		//ページ送り量を算出
        float distance = Vector2.Distance( m_ScrollContent.anchoredPosition,
			new Vector2(gapPosX, m_ScrollContent.anchoredPosition.y));

		//SCROLLSPEEDで線形移動
		if(distance > IGNORABLEDISTANCE)
		{
			// Each frame covers deltaTime × SCROLLSPEED of the remaining gap. At 60 fps that is
			// about 0.17, so a 260-unit gap shrinks to about 217, and page 2 with width 260
			// targets x = -520.
			m_ScrollContent.anchoredPosition = Vector2.Lerp(m_ScrollContent.anchoredPosition,
				new Vector2(gapPosX, m_ScrollContent.anchoredPosition.y), Time.deltaTime * SCROLLSPEED);
			return  true;
		}
		//移動後址登録
		m_ScrollContent.anchoredPosition = new Vector2(gapPosX, m_ScrollContent.anchoredPosition.y);
		// The page index is committed and the end callback fires only once the content is within
		// IGNORABLEDISTANCE, so currentBannerIndex lags behind the visible motion.
		m_CurrentBannerIndex = _index;

		if( pageUpdateEndCallBack != null ){
			pageUpdateEndCallBack();
		}
        // 両端のボタンはタップ演出を停止する
        if (m_CurrentBannerIndex <= 0)
            m_PrevButtonObject.GetComponent<UIButtonClickMotion>().Reset();
        // At either end, that arrow's click animation is reset; both arrow objects need a
        // UIButtonClickMotion component for this.
        if (currentBannerIndex >= GetActiveChildCount() - 1)
            m_NextButtonObject.GetComponent<UIButtonClickMotion>().Reset();
		//移動するよって記録してるフラグを戻す
		return false;
	}

	/// <summary>
	/// 一番近いインデックスを計算
	/// </summary>
	protected  void CalculateClosest()
	{
		// Compares the current touch with the drag start. With sensitivity 1 and threshold 50, a
		// 60-unit swipe to the right goes back one page and one to the left goes forward;
		// IsDragScrollDisplay raises the threshold to the page width.
		var distance =  cTouchUtil.GetPos() - m_TouchPos;
		//一定量指が動いたら画像を切り替える(同時にDrag開始)
		distance *= FlickSensitivity;
		float scrollSensitivity = IsDragScrollDisplay ? m_ScrollWidth : SCROLL_X_MAG;
		if( distance .x >  scrollSensitivity) {
			UpdatePage(-1);
		}
		if( distance.x < -scrollSensitivity) {
			UpdatePage(1);
		}

	}

	/// <summary>
	/// ドラッグ開始時
	/// </summary>
	public void OnBeginDrag(PointerEventData _eventData)
	{
		//ドラッグ開始時コールバック
		if(OnBeginDragCallback != null){
			OnBeginDragCallback();
		}

		//ドラッグ開始
		m_IsDragging = true;

		//ドラッグの起点へ移動
		m_TouchPos = cTouchUtil.GetPos();
	}

	/// <summary>
	/// ドラッグ終了
	/// </summary>
	public void OnEndDrag(PointerEventData _eventData)
	{
		//ドラッグ終了時コールバック
		if(OnEndDragCallback != null){
			OnEndDragCallback();
		}

		//ドラッグ終了
		m_IsDragging = false;

		//ドラッグの終点で再配置
		m_NeedRepositioning = true;

		// Repositioning is flagged even when the swipe is too short to change page, so Update
		// eases the content back to the last requested page. Drag time is reset so arrow clicks
		// work again.
		m_DragTime = 0;

		//最も近い配置を計算
		CalculateClosest();
	}

	/// <summary>
	/// 画像を戻る
	/// </summary>
	public void OnPreviousBannerButtonClick()
	{
		//ドラッグ中判定
		if(m_DragTime > 0.5f)
		{
			return;
		}
		if( IsTapBanCallback != null && IsTapBanCallback() ){
			return;
		}

		// A tap-ban callback that returns true blocks the click; otherwise SetIsTapCallback is set
		// to true before the page change and back to false after it.
		if( SetIsTapCallback != null ){
			SetIsTapCallback( true );
		}
		UpdatePage( -1 );
		if( SetIsTapCallback != null ){
			SetIsTapCallback( false );
		}
	}
	/// <summary>
	/// 画像を進む
	/// </summary>
	public  void OnNextBannerButtonClick()
	{
		//ドラッグ中判定
		if(m_DragTime > 0.5f)
		{
			return;
		}
		if( IsTapBanCallback != null && IsTapBanCallback() ){
			return;
		}

		if( SetIsTapCallback != null ){
			SetIsTapCallback( true );
		}
		UpdatePage( +1 );
		if( SetIsTapCallback != null ){
			SetIsTapCallback( false );
		}
	}

	/// <summary>
	/// ページ遷移リクエスト
	/// </summary>
	public void RequestBannerPage( int index ){
		// Only records the target without a range check; the move itself happens in Update.
		m_NeedRepositioning = true;
		m_RequestIndex = index;
	}

	/// <summary>
	/// ページ送り
	/// </summary>
	protected virtual void UpdatePage( int addPage ){
		// While the ScrollRect is disabled, page changes are ignored and no repositioning is
		// flagged.
		if (!m_ScrollRect.enabled) {
			return;
		}

		//再配置が必要か
		m_NeedRepositioning = true;
		//範囲外のページには移動しない
		if( m_CurrentBannerIndex + addPage < 0 || m_CurrentBannerIndex + addPage >=  this.GetActiveChildCount() ){
			// The flag is set before this check, so an out-of-range request still makes Update
			// re-snap to the last requested page.
			return;
		}
		if( pageUpdateStartCallBack != null ){
			pageUpdateStartCallBack();
		}
		m_RequestIndex = m_CurrentBannerIndex + addPage;
		// This first step usually only starts the ease, so m_CurrentBannerIndex keeps the old page
		// until Update finishes the move.
		SwitchBanner(m_RequestIndex);

		//戻すボタンを押したら
		if(addPage<0){
			//先頭まで戻ったなら
			if(m_CurrentBannerIndex - indexOffset==0){
				//戻るボタンをdeactive
				m_PrevButtonObject.SetActive(false);
			}
			//進むボタンをactive
			if(!m_NextButtonObject.activeSelf){
				m_NextButtonObject.SetActive(true);
			}
		}

		//進めるボタンを押したら
		if(addPage>0){
			//末尾まで進んだなら
			if(m_CurrentBannerIndex + indexOffset==GetActiveChildCount()-1){
				//進むボタンをdeactive
				m_NextButtonObject.SetActive(false);
			}
			//戻すボタンをactive
			if(!m_PrevButtonObject.activeSelf){
				m_PrevButtonObject.SetActive(true);
			}
		}

		// Reports the requested page, which may not be committed yet.
		if( pageUpdateCallBack != null ){
			pageUpdateCallBack( m_RequestIndex );
		}

	}

	public void Restart()
	{
		//もう一度このパネルを開かれた時に、次にすすむボタンと戻るボタンしか押せないバグがあったためこの処理を記述する
		m_PrevButtonObject.SetActive(false);
		m_NextButtonObject.SetActive(false);
		// Moves by minus the current index to return to page 0; for example, from page 3 it passes
		// -3.
		UpdatePage (-currentBannerIndex);
	}

    void UpdateArrowButtons()
    {
        // Runs at the end of every Update, so this index-based rule decides the arrows' final
        // visibility each frame.
        m_PrevButtonObject.SetActive(currentBannerIndex >= 1);
        m_NextButtonObject.SetActive(currentBannerIndex < this.GetActiveChildCount() -1);
    }


    /// <summary>
    /// Pages are counted as the content's active children, so hiding a child removes a page from
    /// navigation and range checks.
    /// </summary>
    private int GetActiveChildCount()
    {
		var count = 0;

		Transform t = m_ScrollContent.transform;
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf) {
				count++;
			}
		}
		return count;
    }

	public void EnableHorizontalScroll() {
		m_ScrollRect.horizontal = true;
	}

	public void DisableHorizontalScroll() {
		m_ScrollRect.horizontal = false;
	}

	public Vector2 GetAnchoredPosition() {
		return m_ScrollContent.anchoredPosition;
	}

	public void SetAnchoredPosition(Vector2 pos) {
		m_ScrollContent.anchoredPosition = pos;
	}
}
