/*
 * Test scene driver. Arrow keys move this object through its Rigidbody, A, S and D fire a copy of
 * Bullet from its position with rising power, and Q to Y trigger one of six appeal-technique
 * attacks through AppealWazaAttack. Bullets and appeal attacks share the AttackNumber counter, so
 * each attack gets its own number, starting at 100.
 */
using UnityEngine;
using System.Collections;

public class testStageAudYoukai : MonoBehaviour
{
    [SerializeField] private testStageAttack Bullet;
    [SerializeField] private AppealWazaAttack AppealWazaAttack;
    [SerializeField] protected Camera MainCamera;
    [SerializeField] private AudienceYoukaiOne[] StageAudienceYoukais;
    [SerializeField] private GameObject[] AudienceYoukais;

    /// <summary>移動速度.</summary>
    private readonly float MoveSpeed = 0.1f;

    private int AttackNumber = 100;

    void Start()
    {
        // StartCoroutine runs CoStart up to its first yield before returning, so master data, the
        // sound manager's parent and its prefabs are set up before the lines below. The sound
        // install then continues over later frames.
        StartCoroutine(CoStart());
        AppealWazaAttack.SetInitSetting();
        for (int i = 0; i < StageAudienceYoukais.Length; ++i)
        {
            // Pairs each stage audience youkai with the AudienceYoukais entry at the same index,
            // so that array must be at least as long.
            StageAudienceYoukais[i].Init(null, null, null, AudienceYoukais[i], null, 0f, 15f);
        }
    }

    private IEnumerator CoStart()
    {
        // 台詞音声データをロード
        Singleton<DatabaseManager>.Instance.LoadMasterDataFromLocal();
        Singleton<SoundManager>.Instance.transform.SetParent( transform );
        Singleton<SoundManager>.Instance.CreateCriPrefabs();
        // 音声管理初期化
        yield return StartCoroutine(Singleton<SoundManager>.Instance.CoInstall( false ));
        // 音付きロード画面再生のためにAtomSource生成
        Singleton<SoundManager>.Instance.CreateAtomSource(1, null, true); // ロード時

        yield break;
    }

    /// <summary>更新.</summary>
    private void Update() {

        Vector3 dir = Vector3.zero;

        if (Input.GetKey(KeyCode.UpArrow))
            dir += Vector3.back;
        if (Input.GetKey(KeyCode.DownArrow))
            dir += Vector3.forward;
        if (Input.GetKey(KeyCode.LeftArrow))
            dir += Vector3.right;
        if (Input.GetKey(KeyCode.RightArrow))
            dir += Vector3.left;

        // Normalizing keeps diagonal speed equal to straight speed. For example, Up plus Left
        // gives (1,0,-1), which normalizes to about (0.71,0,-0.71), so the step is still 0.1
        // units. With no key pressed, the zero vector stays zero and the body does not move.
        MovePosition(dir.normalized, MoveSpeed);

        AttackModeDefine.MusicInpactPower power = AttackModeDefine.MusicInpactPower.None;
        if (Input.GetKeyDown(KeyCode.A))
        {
            power = AttackModeDefine.MusicInpactPower.Low;
        }
        // The checks run in order, so if several keys go down in the same frame the later one
        // wins: A and D together give High.
        if (Input.GetKeyDown(KeyCode.S))
        {
            power = AttackModeDefine.MusicInpactPower.Middle;
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            power = AttackModeDefine.MusicInpactPower.High;
        }

        if (Bullet != null && power != AttackModeDefine.MusicInpactPower.None)
        {
            GameObject obj = Instantiate(Bullet.gameObject);
            // The copy starts from this object's local position and takes the current AttackNumber
            // before it is incremented.
            obj.GetComponent<testStageAttack>().Firing(this.gameObject.transform.localPosition, power, AttackNumber++);
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.Jibanyan));
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.Fubukihime));
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.Through));
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.CenterScaleUp));
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.Cross));
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            if (AppealWazaAttack.IsStartAttack()) StartCoroutine(StartAttackAfter(AppealWazaAttack.AppealWazaAttackType.TargetScaleUp));
        }
    }

    private IEnumerator StartAttackAfter(AppealWazaAttack.AppealWazaAttackType type)
    {
        // 既に演出が動いている場合は抜ける
        if (AppealWazaAttack.IsActiveLandingEffect())
        {
            yield break;
        }

        Vector3 startPos = new Vector3(0f, 0f, -4f);
        AppealWazaAttack.SetCharaLandingEffect(type, startPos);

        // The two waits add up to one second between starting the landing effect and starting the
        // hit collision.
        yield return new WaitForSeconds(0.2f);

        yield return new WaitForSeconds(0.8f);

        AppealWazaAttack.StartHitCollision(new Vector3(0, 0f, -4f), type, AttackModeDefine.MusicInpactPower.Middle, AttackNumber++, 2, 0);

        iTween.ShakePosition(MainCamera.gameObject, iTween.Hash("y", 0.6f, "time", 0.5f));
    }


    /// <summary>移動処理.</summary>
    /// <param name="move">動きベクトル.</param>
    /// <param name="speed">移動速度.</param>
    private void MovePosition(Vector3 move, float speed) {
        GetComponent<Rigidbody>().MovePosition(transform.position + move * speed);
    }
}
