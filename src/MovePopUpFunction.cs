/*
 * Makes its object hop in place in a loop. After waiting HOP_TIME seconds it rises at FIRST_SPEED
 * under gravity GRV, lands on its starting local y, bounces again at SECOND_SPEED, lands, and
 * restarts the wait. m_stateMove tracks the phase: 0 waiting, 1 first hop, 2 second hop.
 */
using UnityEngine;

public class MovePopUpFunction : MonoBehaviour
{
    [SerializeField]
    private float HOP_TIME = 2.0f;

    [SerializeField]
    private float FIRST_SPEED = 200f;

    [SerializeField]
    private float SECOND_SPEED = 80f;

    [SerializeField]
    private float GRV = -1000f;

    int m_stateMove;
    float m_hopTime;

    float m_posY;

    float m_spd;
    float m_grv;

    // 初回フレーム更新前処理
    void Start()
    {
        m_hopTime = HOP_TIME;
        // The resting height is read once in Start, and every landing is clamped to it.
        m_posY = this.transform.localPosition.y;
    }

    // 毎フレームの処理
    void Update()
    {
        if (this.gameObject.activeSelf)
        {
            if (m_hopTime <= 0)
            {
                if (m_stateMove == 0)
                {
                    m_stateMove = 1;
                    // The launch frame only sets speed and gravity; movement starts on the next
                    // frame.
                    m_spd = FIRST_SPEED;
                    m_grv = GRV;
                }
                else
                {
                    // Speed is updated by gravity first, then position by the new speed. With the
                    // defaults the first hop peaks about 20 units up after 0.2 s, and the second
                    // about 3.2 units.
                    float deltaSpd = m_grv * Time.deltaTime;
                    m_spd += deltaSpd;
                    float deltaP = m_spd * Time.deltaTime;
                    Vector3 pos = this.transform.localPosition;
                    pos.y += deltaP;
                    if (pos.y <= m_posY)
                    {
                        pos.y = m_posY;
                        if (m_stateMove == 1)
                        {
                            // The second bounce keeps the same gravity and lowers only the launch
                            // speed.
                            m_spd = SECOND_SPEED;
                            m_stateMove++;
                        }
                        else
                        {
                            m_stateMove = 0;
                            m_hopTime = HOP_TIME;
                        }
                    }
                    this.transform.localPosition = pos;
                }
            }
            else
            {
                m_hopTime -= Time.deltaTime;
            }
        }
        else
        {
            // If it was mid-hop, it returns to the resting height and restarts the wait.
            if (m_stateMove != 0)
            {
                Vector3 pos = this.transform.localPosition;
                pos.y = m_posY;
                this.transform.localPosition = pos;

                m_stateMove = 0;
                m_hopTime = HOP_TIME;
            }
        }
    }
}
