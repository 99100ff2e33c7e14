/*
 * Leaves a trail of frozen afterimage copies of a character while its current animation is inside
 * a configured frame range. Each frame, Update checks CanSpawn, takes an inactive copy from the
 * pool via InstanceIllusion, poses it with Sample to match the source Animation, and returns
 * expired copies with ReturnIllusion. The illus and pool lists share the copies: live ones sit in
 * illus, oldest first, and disabled ones wait in pool for reuse. Nothing spawns until
 * GetAnimationReference has supplied the source Animation.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DashShadow : MonoBehaviour
{
    #region Insprector
    public int MaxInstances = 5;
    /// <summary>
    /// Spawns per second; Update turns it into a cooldown of 1/Rate, so 60 gives about 0.0167 s
    /// between copies.
    /// </summary>
    public int Rate = 60;
    /// <summary>
    /// Seconds between samples of the position and rotation that new copies use, so copies trail
    /// the character by up to this long.
    /// </summary>
    public float ReservedTime;
    public float InstanceLiveTime = 1;//the fadeout time looks like increase liflitime, not only extend the alpha less than 0 time.
    public string AlphaName = "_Alpha";
    public GameObject prefab;

    public Material material;
    public AnimationCurve AlphaOverLifeTime;
    [SerializeField]
    public IllusionFrameData[] frameDatas;
    #endregion
    #region Private
    float Cooldown2SpawnInstance;
    float countCD;
    float countReservedTime;
    Animation anim;
    private Vector3 lastPos;
    private Quaternion lastRot;

    /// <summary>
    /// Built in Start from frameDatas and keyed by clip name; a later entry with the same name
    /// overwrites an earlier one.
    /// </summary>
    private Dictionary<string, IllusionFrameData> mapFrameData;

    private int countfind;
    [Serializable]
    public class IllusionFrameData
    {
        public AnimationClip animationClip;
        public int startFrame = 0;
        public int endFrame = 0;
    }
    public class Illusion
    {
        public GameObject go;
        public float duration;
        public float fadeTime;
        public List<Material> mats = new List<Material>();
    }
    /// <summary>
    /// Live copies, oldest at index 0, which is the one recycled first.
    /// </summary>
    List<Illusion> illus = new List<Illusion>();
    List<Illusion> pool = new List<Illusion>();
    #endregion
    private void Start()
    {
        // Negative so the first allowed frame spawns without waiting a full cooldown.
        countCD = -1;
        mapFrameData = new Dictionary<string, IllusionFrameData>();
        if(frameDatas != null)
        {
            for (int i = 0; i < frameDatas.Length; i++)
            {
                mapFrameData[frameDatas[i].animationClip.name] = frameDatas[i];
            }
        }
    }
    /// <summary>
    /// Until this is called, anim stays null and CanSpawn returns false, so no copies appear.
    /// </summary>
    public void GetAnimationReference(Animation anim)
    {
        this.anim = anim;
    }
    private void Update()
    {
        Cooldown2SpawnInstance = 1f / Rate;
        countCD -= Time.deltaTime;
        countReservedTime -= Time.deltaTime;
        // With ReservedTime 0 the counter is reset to 0 and goes negative next frame, so the pose
        // is resampled every frame.
        if (countReservedTime < 0)
        {
            lastPos = this.gameObject.transform.position;
            lastRot = this.gameObject.transform.rotation;
            countReservedTime = ReservedTime;
        }
        if (countCD < 0 && CanSpawn(prefab))
        {
            // The oldest copy is recycled only once the list holds more than MaxInstances, so
            // after the spawn up to MaxInstances + 1 copies are live.
            if (illus.Count > MaxInstances)
            {
                ReturnIllusion(0);
            }
            Illusion ill = InstanceIllusion(lastPos, lastRot);
            Sample(ill.go);
            countCD = Cooldown2SpawnInstance;
        }
        for (int i = 0; i < illus.Count; i++)
        {
            Illusion ill = illus[i];
            ill.duration -= Time.deltaTime;
            ill.fadeTime -= Time.deltaTime;
            if (ill.duration < 0)
            {
                ReturnIllusion(i);
                // Steps back because RemoveAt shifted the next copy into index i.
                --i;
            }
        }
    }
    /// <summary>
    /// If you want to save the sample time, you can use shapekey, frame or vertexcolor to indicate the animation frame.
    /// </summary>
    private bool CanSpawn(GameObject go)
    {
        if (anim)
        {
            Animation ani = go.transform.GetChild(0).GetComponent<Animation>();
            string name = GetCurrentPlayingAnimationClip(anim);
            if (name != null)
            {
                // A state named "Dash-2" is looked up as "Dash", both on the prefab's Animation
                // and in mapFrameData.
                string truncateName = name.Split('-')[0].Trim();
                if (ani[truncateName] == null)
                {
                    return false;
                }
                if (mapFrameData.ContainsKey(truncateName))
                {
                    // Frame numbers are divided by 30 to compare them with clip time in seconds,
                    // so startFrame 15 and endFrame 45 give 0.5 and 1.5.
                    float start = (float)mapFrameData[truncateName].startFrame / 30;
                    float end = (float)mapFrameData[truncateName].endFrame / 30;
                    float clipTime = anim[name].time;
                    // The product is negative only when clipTime lies strictly between start and
                    // end, whichever is larger; with the numbers above, 1.0 gives 0.5 × -0.5 < 0,
                    // so spawning is allowed.
                    return (clipTime - start) * (clipTime - end) < 0;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
    private void Sample(GameObject go)
    {
        if (anim)
        {
            Animation ani = go.transform.GetChild(0).GetComponent<Animation>();
            string name = GetCurrentPlayingAnimationClip(anim);
            if (name != null)
            {
                string truncateName = name.Split('-')[0].Trim();
                if (ani[truncateName] == null)
                {
                    Debug.Log("name: " + name);
                }
                // Copies the source's progress, plays the clip, then sets speed 0 so the copy
                // stays frozen on that pose.
                ani[truncateName].normalizedTime = anim[name].normalizedTime;
                ani.Play(truncateName);
                ani[truncateName].speed = 0f;
            }
        }
    }
    /// <summary>
    /// Returns the first playing state in enumeration order, or null when nothing plays.
    /// </summary>
    private string GetCurrentPlayingAnimationClip(Animation ani)
    {
        foreach(AnimationState state in ani) {
            if (ani.IsPlaying(state.name)) {
                return state.name;
            }
         }
        return null;
    }
    private void OnDisable()
    {
        countCD = -1;
        for (int i = 0; i < illus.Count; i--, i++)
        {
            ReturnIllusion(i);
        }
    }
    /// <summary>
    /// Copies are only disabled and pooled here, so they are reused rather than destroyed.
    /// </summary>
    private void ReturnIllusion(int index)
    {
        GameObject go = illus[index].go;
        go.SetActive(false);
        pool.Add(illus[index]);
        illus.RemoveAt(index);
    }
    /// <summary>
    /// Another way to improve performance is using one SMR, change bone's weight or bone location 
    /// and sample all inherited SMR's origin and current texture to make illusion.
    /// </summary>
    private Illusion InstanceIllusion(Vector3 pos, Quaternion rot)
    {
        // A new copy is built when the pool holds zero or one; with one, the new copy is appended
        // and the older pool[0] is taken, leaving one in reserve.
        if (pool.Count <= 1)
        {
            GameObject go = Instantiate(prefab, pos, rot);
            var smr = findSkinnedMesh(go);
            var smrHead = FindSkinnedMeshOfHead(go);
            Illusion ill = new Illusion();
            // The materials getter hands out a copy of the array, so the filled array is assigned
            // back.
            Material[] mats = smr.materials;
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = new Material(material);
                ill.mats.Add(mats[i]);
            }
            smr.materials = mats;
            Material[] headMats = smrHead.materials;
            for (int i = 0; i < headMats.Length; i++)
            {
                headMats[i] = new Material(material);
                ill.mats.Add(headMats[i]);
            }
            smrHead.materials = headMats;

            ill.go = go;
            go.SetActive(false);
            pool.Add(ill);
        }
        // Position, rotation and both timers are reset because a pooled copy keeps its values from
        // its last use.
        Illusion illusion = pool[0];
        illusion.duration = InstanceLiveTime;
        illusion.fadeTime = InstanceLiveTime;
        illusion.go.transform.position = pos;
        illusion.go.transform.rotation = rot;
        illusion.go.SetActive(true);
        pool.RemoveAt(0);
        illus.Add(illusion);
        return illusion;
    }
    /// <summary>
    /// The prefab must have this child hierarchy: body renderer at child path 0/0/0 and head
    /// renderer at 0/0/7.
    /// </summary>
    private SkinnedMeshRenderer findSkinnedMesh(GameObject parent)
    {
        var chld = parent.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
        if (chld != null)
        {
            return chld;
        }
        return null;
    }
    private SkinnedMeshRenderer FindSkinnedMeshOfHead(GameObject parent)
    {
        return parent.transform.GetChild(0).GetChild(0).GetChild(7).GetComponent<SkinnedMeshRenderer>();
    }
}
