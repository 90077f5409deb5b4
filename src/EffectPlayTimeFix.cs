/*
 * Lets an effect be jumped to a chosen point in time. An editor menu command collects the
 * Animators and ParticleSystems on this object and its descendants. Awake caches each Animator's
 * current state hash and first clip length in lists kept parallel to the Animator list. After
 * SetCreateTime records when the effect started, SetClipNormalizedTimeFromCurrentCameraTime seeks
 * every animator and particle system to the elapsed time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EffectPlayTimeFix : MonoBehaviour
{
    [SerializeField]
    private List<Animator> EffectAnimatorList = new List<Animator>();
    private List<int> EffectStateHashList = new List<int>();
    private List<float> EffectClipLengthList = new List<float>();
    [SerializeField]
    private List<ParticleSystem> EffectParticleList = new List<ParticleSystem>();
    private float CreateTime;

    [ContextMenu("SetParameter")]
    public void SetParameter()
    {
        EffectAnimatorList.Clear();
        EffectParticleList.Clear();

        Animator tmpAnimator;
        ParticleSystem tmpParticleSystem;
        List<GameObject> children = new List<GameObject>();

        children.Add(gameObject);
        // Inactive children are included, so parts disabled at edit time are still captured.
        children.AddRange(GetChildren(gameObject, true).ToList());

        for (int i = 0; i < children.Count; i++)
        {
            tmpAnimator = children[i].GetComponent<Animator>();
            if (tmpAnimator != null) EffectAnimatorList.Add(tmpAnimator);
            tmpParticleSystem = children[i].GetComponent<ParticleSystem>();
            if (tmpParticleSystem != null) EffectParticleList.Add(tmpParticleSystem);
        }
    }

    void Awake()
    {
        for (int i = 0; i < EffectAnimatorList.Count; i++)
        {
            EffectStateHashList.Add(EffectAnimatorList[i].GetCurrentAnimatorStateInfo(0).fullPathHash);
            RuntimeAnimatorController rac = EffectAnimatorList[i].runtimeAnimatorController;
            // Each Animator needs a controller with at least one clip, and only the first clip's
            // length is used.
            AnimationClip clip = rac.animationClips[0];
            EffectClipLengthList.Add(clip.length);
        }
    }

    internal void SetCreateTime(float createTime)
    {
        CreateTime = createTime;
    }

    internal void SetClipNormalizedTimeFromCurrentCameraTime(float appealTime)
    {
        for (int i = 0; i < EffectAnimatorList.Count; i++)
        {
            // Elapsed seconds over clip length: created at 2.0, with appealTime 3.5 and a 3 s
            // clip, gives 0.5.
            var normalizedTime = (appealTime - CreateTime) / EffectClipLengthList[i];
            // A zero hash cached in Awake is read again here, once the Animator reports a state.
            if (EffectStateHashList[i] == 0)
            {
                EffectStateHashList[i] = EffectAnimatorList[i].GetCurrentAnimatorStateInfo(0).fullPathHash;
            }
            // A zero transition time jumps straight to that point instead of blending.
            EffectAnimatorList[i].CrossFade(EffectStateHashList[i], 0, -1, normalizedTime);
        }
        for (int i = 0; i < EffectParticleList.Count; i++)
        {
            // Simulate restarts the system and advances it by the elapsed seconds, child systems
            // included.
            EffectParticleList[i].Simulate(appealTime - CreateTime, true);
        }
    }

    public static GameObject[] GetChildren(GameObject self, bool includeInactive = false)
    {
        return self.GetComponentsInChildren<Transform>(includeInactive).Where(c => c != self.transform).Select(c => c.gameObject).ToArray();
    }
}
