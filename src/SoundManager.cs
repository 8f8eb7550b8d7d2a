/*
 * Plays sound effects from a pool of AudioSources per clip, built from the clips array, and ramps
 * the pitch of one engine source while accelerating. PlaySound reuses an idle source for the clip,
 * or clones the first one when all are busy, so a pool only grows. OpenSound mutes or unmutes
 * every pooled source, clones included, and StopSound stops them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource[] clips;
    private Dictionary<AudioClip, List<AudioSource>> dictionary = new Dictionary<AudioClip, List<AudioSource>>();

    private void Awake()
    {
        foreach (var clip in clips)
        {
            // Dictionary.Add throws if two sources in clips share one clip.
            dictionary.Add(clip.clip, new List<AudioSource>());
            dictionary[clip.clip].Add(clip);
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(AudioClip audioClip)
    {
        AudioSource audioSource = null;
        // Throws KeyNotFoundException for a clip that no source in clips carries.
        foreach (var item in dictionary[audioClip])
        {
            if (!item.isPlaying)
            {
                audioSource = item;
                break;
            }
        }

        if(audioSource == null)
        {
            // The clone keeps the first source's settings and is parented under this object.
            GameObject audio = Instantiate(dictionary[audioClip][0].gameObject, transform);
            audioSource = audio.GetComponent<AudioSource>();
            dictionary[audioClip].Add(audioSource);
        }
        audioSource.Play();
    }
    
    /// <summary>
    /// 重置所有声音状态
    /// </summary>
    public void OpenSound(bool flag)
    {
        foreach (var item in dictionary.Keys)
        {
            foreach (var source in dictionary[item])
            {
                source.mute = !flag;
            }
        }
    }

    /// <summary>
    /// 停止所有声音
    /// </summary>
    public void StopSound()
    {
        foreach (var item in dictionary.Keys)
        {
            foreach (var source in dictionary[item])
            {
                source.Stop();
            }
        }
    }

    private bool isAccelerate = false;

    public void SetAccelerate(bool flag)
    {
        isAccelerate = flag;
    }

    /// <summary>
    /// The source at index 6 of clips is the one ramped; its pitch stays between 1.0 and 1.5.
    /// </summary>
    private int travelIndex = 6;
    private float travelMax = 1.5f;
    private float travelMin = 1.0f;
    private float addTravel = 0.01f;

    private void AccelerateSound()
    {
        if (isAccelerate)
        {
            if (clips[travelIndex].pitch < travelMax)
            {
                // Moves by 0.01 per frame and clamps, so a full ramp from 1.0 to 1.5 takes about
                // 50 frames.
                clips[travelIndex].pitch += addTravel;
                if(clips[travelIndex].pitch >= travelMax)
                {
                    clips[travelIndex].pitch = travelMax;
                }
            }
        }
        else
        {
            if(clips[travelIndex].pitch >travelMin)
            {
                clips[travelIndex].pitch -= addTravel;
                if (clips[travelIndex].pitch <= travelMin)
                {
                    clips[travelIndex].pitch = travelMin;
                }
            }            
        }
    }

    // Update is called once per frame
    void Update()
    {
        AccelerateSound();
    }
}
