/*
 * Plays one clip picked at random on Start; an empty array throws.
 */
using UnityEngine;

public class LoadAudioInStart : MonoBehaviour {
    public AudioClip[] clip;
    AudioSource source;
    int rand;
    void Start()
    {
        source = GetComponent<AudioSource>();
        source.clip = clip[Random.Range(0, clip.Length)];
        source.Play();
    }
}
