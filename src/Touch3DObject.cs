/*
 * Detects a left click or tap on a 3D object by casting a ray from the main camera and comparing
 * the hit collider's name with the name given to Init. IsTouch is true only during the frame of
 * the click, and setting IsEnable to false also clears it.
 */
using UnityEngine;

public class Touch3DObject : MonoBehaviour
{
    
    private string ObjectName = string.Empty;
    public delegate void TouchCallback();
    TouchCallback EventTouchCallback;


    private bool isEnable = false;
    public bool IsTouch { get; private set; }
    public bool IsEnable
    {
        get
        {
            return isEnable;
        }
        set
        {
            isEnable = value;
            if (!isEnable)
            {
                IsTouch = false;
            }
        }
    }



    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="objectName">3Dオブジェクト名</param>
    /// <param name="touchCallback">タッチした時のコールバック</param>
    public void Init(string objectName, TouchCallback touchCallback)
    {
        IsTouch = false;
        IsEnable = true;
        ObjectName = objectName;
        this.EventTouchCallback = touchCallback;
    }

    void Update()
    {
        if(IsEnable == false)
            return;

        IsTouch = false;

        // （マウスクリック、スマートフォンのタップ）
        if (Input.GetMouseButtonDown(0))
        {
            // Rayを飛ばす位置、方向を作る
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Rayを飛ばした結果を受け取る箱
            RaycastHit hit = new RaycastHit();
            // Rayを飛ばす位置、方向に別のゲームオブジェクトが存在するか

            if (Physics.Raycast(ray, out hit))
            {
                // タッチされたオブジェクトが，自身の名前とおなじか
                if (ObjectName == hit.collider.name)
                {
                    IsTouch = true;

                    if (EventTouchCallback != null)
                        EventTouchCallback();   // 登録されているイベントを呼ぶ
                }
            }
        }
    }

}
