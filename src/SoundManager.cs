/*
 * Registers itself with GameManager on Awake and plays clips from SoundPool by index. Gameplay
 * sounds go to this object's AudioSource and UI sounds to uiAudio, and both are skipped while the
 * saved settings mute sound. Update ties the gameplay source's pitch to the time scale. SOUND and
 * UISOUND give names to some SoundPool indices.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {
    public AudioSource uiAudio;
    public AudioSource music;
    public AudioMixerGroup mixer;
    public AudioClip[] SoundPool;

    private GameManager gameManager = GameManager.Instance;

    void Awake() {
        gameManager.SetSoundManager(this);
    }

    void Update() {
        // The pitch is twice the time scale, so a time scale of 0.5 gives pitch 1 and normal time
        // gives 2; uiAudio is not affected.
        float newPitch = Time.timeScale * 2;
        GetComponent<AudioSource>().pitch = newPitch;
    }

    //Play an sound in sound clip array
    public void PlaySound(int _sndID, float _volume) {
        if (GetComponent<AudioSource>() && !gameManager.saveData.LoadSoundMuted())
            GetComponent<AudioSource>().PlayOneShot(SoundPool[_sndID], _volume);
    }

    public void PlayUISound(int _sndID, float _volume) {
        if (uiAudio && !gameManager.saveData.LoadSoundMuted())
            uiAudio.PlayOneShot(SoundPool[_sndID], _volume);
    }
    /// <summary>
    /// The same as the overload above, with the volume fixed at 0.5.
    /// </summary>
    public void PlayUISound(int _sndID) {
        if (uiAudio && !gameManager.saveData.LoadSoundMuted())
            uiAudio.PlayOneShot(SoundPool[_sndID], 0.5f);
    }
}

public static class SOUND {
    public const int COIN = 1;
    public const int TIMER = 10;
}

public static class UISOUND {
    public const int POPUP_1 = 14;
    public const int POPUP_2 = 17;
    public const int CONGRATULATIONS = 18;
    public const int EMPTYCLICK = 19;
    public const int BUTTON_5 = 20;
}
