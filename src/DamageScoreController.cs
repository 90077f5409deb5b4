/*
 * Shows an integer damage value as a row of textured digit quads. The digit textures come from the
 * score type, and the size from both the type and an affinity level. Leading zeros are hidden, the
 * shown digits are spaced evenly around the center, and a background and telop appear only when
 * affinity is above zero.
 */
using UnityEngine;

public class DamageScoreController : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer[]              digitMeshs;
    [SerializeField]
    private Texture[]                   Numbers;

	[SerializeField]
	private MeshRenderer				ScoreBGMesh;
	[SerializeField]
	private MeshRenderer				ScoreTelopMesh;
	[SerializeField]
	private Texture[]					ScoreBGs;
	[SerializeField]
	private Texture[]					ScoreTelops;

	private readonly int				AffinityLevelMax = 4;
	private readonly float[]			AffinityScales = new float[]{ 1.0f, 1.0f, 1.25f, 1.5f };

    /// <summary>
    /// スコアの表示
    /// </summary>
    internal void SetDamageScore (int damageScore, AttackModeDefine.DamageScoreType type, bool isAppealWaza, int affinityLevel = 0) {
		// Clamped to 0..AffinityLevelMax and to the last index of AffinityScales.
		affinityLevel = Mathf.Clamp (affinityLevel, 0, Mathf.Min (AffinityLevelMax, AffinityScales.Length - 1));

        if (digitMeshs != null && digitMeshs.Length > 0) {
			// Any affinity above zero forces the High type, whatever type was passed in.
			if (type != AttackModeDefine.DamageScoreType.High && affinityLevel > 0) {
				type = AttackModeDefine.DamageScoreType.High;
			}

            // Scale = type scale × affinity scale. For example, affinity 3 multiplies the type
            // scale by 1.5.
            this.gameObject.transform.localScale = AttackModeDefine.DamageScoreTypeScales[(int)type] * AffinityScales[affinityLevel];
			// Numbers is read in blocks of ten per type: type value n uses indices 10n to 10n+9.
			int texBaseNumber = 10 * (int)type;

			// Scores are capped at all nines for the available digits. For example, 4 meshes cap
			// the score at 9999.
			int maxScore = (int)System.Math.Pow (10, digitMeshs.Length) - 1;
			damageScore = System.Math.Min (damageScore, maxScore);

			bool isNotZero = false;
			int showDigitNum = 0;
            for (int i = 0; i < digitMeshs.Length; i++)
            {
                // Digits are read from the most significant down. digitMeshs index 0 holds the
                // units digit.
                int digitNum = digitMeshs.Length - i;

                int digit = (int)System.Math.Pow (10, digitNum);
                int target = (int)System.Math.Pow (10, digitNum - 1);

                int targetNumberValue = (damageScore % digit) / target;

                int screenDigitNo = digitNum - 1;

				// A digit is shown once a nonzero digit has appeared, or if it is the units digit.
				// For example, 405 on 4 meshes hides the thousands and shows 4, 0, 5, and a score
				// of 0 shows a single 0.
				if (isNotZero || targetNumberValue > 0 || i == digitMeshs.Length - 1)
                {
                    digitMeshs [screenDigitNo].gameObject.SetActive (true);
                    digitMeshs [screenDigitNo].material.mainTexture = Numbers [texBaseNumber + targetNumberValue];
					isNotZero = true;
					showDigitNum += 1;
                } else {
                    digitMeshs [screenDigitNo].gameObject.SetActive (false);
                }
            }

			// Shown digits are spaced 0.4 apart around zero, starting with index 0. For example,
			// three digits sit at −0.4, 0 and 0.4.
			float defaultPosX = -0.2f * (showDigitNum - 1);
			for (int i = 0; i < showDigitNum; i++)
			{
				Vector3 pos = digitMeshs [i].gameObject.transform.localPosition;
				pos.x = defaultPosX;
				digitMeshs [i].gameObject.transform.localPosition = pos;
				defaultPosX += 0.4f;
			}

			ScoreBGMesh.gameObject.SetActive (affinityLevel != 0);
			ScoreTelopMesh.gameObject.SetActive (affinityLevel != 0 && !isAppealWaza);
			ScoreBGMesh.material.mainTexture = ScoreBGs [affinityLevel];
			ScoreTelopMesh.material.mainTexture = ScoreTelops [affinityLevel];

			Vector3 bgScale = ScoreBGMesh.gameObject.transform.localScale;
			// The background width factor is 1 for up to 4 digits, 1.5 for 5 and 2 for 6 or more.
			// It multiplies the background's current scale.
			bgScale.x *= 1.0f + 1.0f * Mathf.Clamp(showDigitNum - 4, 0, 2) / 2.0f;
			ScoreBGMesh.gameObject.transform.localScale = bgScale;
        } else {
            Debug.LogWarning("digits setting is required.");
            // Without digit meshes the score object removes itself.
            Destroy(this.gameObject);
        }
    }
}
