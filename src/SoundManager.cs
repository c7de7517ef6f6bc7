/*
 * SoundAssets maps each Sound to a clip; SoundManager takes that map in Awake and plays clips
 * one-shot, so sounds may overlap.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "SoundAssets", menuName = "Calsaza/SoundAssets")]
public class SoundAssets : SerializedScriptableObject
{
    public Dictionary<Sound, AudioClip> soundDict;
}
public class SoundManager : SerializedMonoBehaviour
{
    public static SoundManager Instance;
    private AudioSource audioSource;

    public SoundAssets soundAssets;

    private Dictionary<Sound, AudioClip> soundDict;

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();

        soundDict = soundAssets.soundDict;
    }

    public void PlaySound(Sound sound, float volumeScale = 1f)
    {
        if (sound == Sound.None)
            return;
        // Sound.None is skipped; any other sound missing from the map throws on lookup.
        audioSource.PlayOneShot(soundDict[sound], volumeScale);
    }
}
