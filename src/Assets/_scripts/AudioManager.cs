using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Awake gives every Sound entry its own AudioSource on this object, so other scripts can call Play
/// from their own Start.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    
        //This gets called when the script laods
    void Awake() {
        foreach (Sound s in sounds) {
            //Add an audio source to the current game object
            s.source = gameObject.AddComponent<AudioSource>();
            //assign which clip it should use
            s.source.clip = s.clip;

            //Set the volume
            s.source.volume = s.volume;
            //Set the pitch
            s.source.pitch = s.pitch;
            //Set the loop value
            s.source.loop = s.loop;
        }
    }
    void Start()
    {
        //This gets called before the first frame
        Play ("Theme");
    }

    public void Play (string name) {
        // Lookup is by exact, case-sensitive name, and the first match wins if two entries share a
        // name.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        //Find the audio clip by its name, then play the source with the specifed name
        s.source.Play(); 
    }
}
