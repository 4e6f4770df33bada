/*
 * Holds the sound and music switches. Each change is saved with ES2 and applied at once as an
 * AudioController category volume: SFX at 1 or 0, Music at 0.5 or 0. Awake loads the saved values
 * through the same setters, treating missing ones as on, then starts the main music and the
 * footsteps.
 */
using UnityEngine;

public class Params : SingletonMonoBehaviour<Params>
{
    private bool mSoundEnabled = true;
    private bool mMusicEnabled = true;

    public bool SoundEnabled
    {
        get { return mSoundEnabled; }
        set
        {
            mSoundEnabled = value;
            ES2.Save(mSoundEnabled, "SoundEnabled");

            if (mSoundEnabled)
            {
                AudioController.SetCategoryVolume("SFX", 1.0f);
            }
            else
            {
                AudioController.SetCategoryVolume("SFX", 0.0f);
            }
        }
    }

    public bool MusicEnabled
    {
        get { return mMusicEnabled; }
        set
        {
            bool wasEnabled = mMusicEnabled;
            mMusicEnabled = value;
            ES2.Save(mMusicEnabled, "MusicEnabled");

            if (mMusicEnabled)
            {
                AudioController.SetCategoryVolume("Music", 0.5f);
            }
            else
            {
                AudioController.SetCategoryVolume("Music", 0.0f);
            }

            // Music restarts only on a change from off to on. Because the field starts true,
            // loading true in Awake does not restart it here; Awake plays the music separately.
            if (mMusicEnabled && !wasEnabled)
            {
                AudioController.EnableMusic(true);
                AudioController.PlayMusic("MainMusic");
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (ES2.Exists("SoundEnabled"))
        {
            SoundEnabled = ES2.Load<bool>("SoundEnabled");
        }
        else
        {
            SoundEnabled = true;
        }

        if (ES2.Exists("MusicEnabled"))
        {
            MusicEnabled = ES2.Load<bool>("MusicEnabled");
        }
        else
        {
            MusicEnabled = true;
        }

        // This runs even when music is off; in that case the Music category volume is already 0.
        AudioController.PlayMusic("MainMusic");
        AudioController.Play("FootSteps");

        Debug.Log(AudioController.GetCategoryVolume("Music"));
    }
}
