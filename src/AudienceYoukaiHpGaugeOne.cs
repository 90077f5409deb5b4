/*
 * Draws an HP bar that follows a parent object each frame. The bar sits at a fixed offset plus the
 * body's height times Scale. When the HP given through SetHp changes, the bar shrinks
 * horizontally, thins toward half height, shifts left and plays a Damage trigger. Once HP drops to
 * zero or below, the bar hides and ignores further changes. InitSetting must run before the object
 * is active, because Update reads Parent.
 */
using UnityEngine;

public class AudienceYoukaiHpGaugeOne : MonoBehaviour
{
    [SerializeField] private SpriteRenderer Renderer = null;
    [SerializeField] private Animator Animator = null;

    private bool IsSetting = false;

    private GameObject Parent = null;
    private GameObject Body = null;
    private Vector3 BaseAddPos = Vector3.zero;

    private float Scale = 20;
    private readonly float HpMax = 100.0f;
    private float Hp = 100.0f;
    private float HpPre = 100.0f;

    private readonly float HpZeroScaleY = 0.5f;
    private readonly float HpZeroPosX = -0.35f;
    
	internal void InitSetting(Vector3 pos, float scale, GameObject parent, GameObject body, bool isBoss)
    {
        this.Parent = parent;
        this.Body = body;
        this.BaseAddPos = pos;
        this.Scale = scale;
        this.IsSetting = true;

        if (isBoss)
        {
            // Boss gauges get a fixed y rotation of -15 degrees, and other gauges keep their
            // rotation.
            var angle = this.gameObject.transform.localEulerAngles;
            angle.y = -15;
            this.gameObject.transform.localEulerAngles = angle;
        }
    }
    
	public void Update()
    {
        if(this.gameObject.activeSelf)
        {
            this.gameObject.transform.localPosition = this.Parent.transform.localPosition;

            var bodyPos = new Vector3(0, 0, 0);
            if (this.Body != null)
            {
                // The body's local height is multiplied by the same Scale the caller passed.
                bodyPos.y = this.Body.transform.localPosition.y * Scale;
            }

            this.gameObject.transform.localPosition += this.BaseAddPos + bodyPos;
            // Work happens only on a change. The HpPre > 0 guard freezes the gauge after it has
            // reached zero.
            if (this.HpPre > 0 && this.Hp != this.HpPre)
            {
                this.HpPre = this.Hp;

                if (this.HpPre > 0)
                {
                    // For Hp 40: ratioX is 0.4, x scale 0.4, y scale 0.5 + 0.5 × 0.4 = 0.7, and x
                    // position -0.35 × 0.6 = -0.21.
                    float ratioX = this.Hp / this.HpMax;

                    var scale = this.Renderer.gameObject.transform.localScale;
                    scale.x = ratioX;
                    scale.y = this.HpZeroScaleY + (1 - this.HpZeroScaleY) * ratioX;
                    this.Renderer.gameObject.transform.localScale = scale;

                    var pos = this.Renderer.gameObject.transform.localPosition;
                    pos.x = this.HpZeroPosX * (1 - ratioX);
                    this.Renderer.gameObject.transform.localPosition = pos;

                    this.Animator.SetTrigger("Damage");
                }
                else
                {
                    // HpPre is now zero or below, so later SetHp calls no longer change this
                    // gauge.
                    this.SetActive(false);
                }
            }
        }
    }
    
	internal void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }
    
	internal void SetScale(Vector3 scale)
    {
        this.gameObject.transform.localScale = scale;
    }
    
	internal bool GetIsSetting()
    {
        return this.IsSetting;
    }
    
	internal void SetHp(float hp)
    {
        this.Hp = hp;
    }
}
