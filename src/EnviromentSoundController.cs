/*
 * Creates the countdown and ambient audio players at start and plays them on request. Init finds
 * the object named Main Camera and creates one child AudioSource at its position for each
 * countdown clip. It also creates a looping ambient source that starts playing at once.
 * playAmbientSound then sets that source's volume from the sound setting and its clip from the
 * road type. Checkpoint sounds go through an AudioSource on this object itself.
 */
using UnityEngine;

public class EnviromentSoundController : MonoBehaviour
{


    [Header("CountDown")]
    [SerializeField]
    private AudioClip count_1Sound;
    [SerializeField]
    private AudioClip count_2Sound;
    [SerializeField]
    private AudioClip count_3Sound;
    [SerializeField]
    private AudioClip count_goSound;
    private AudioSource count_1SoundSource;
    private AudioSource count_2SoundSource;
    private AudioSource count_3SoundSource;
    private AudioSource count_goSoundSource;

    [Header("Ambient")]
    [SerializeField]
    private AudioClip CitySound;
    [SerializeField]
    private AudioClip FieldSound;
    [SerializeField]
    private AudioClip TunnelSound;
    [SerializeField]
    private AudioClip MountainSound;
    [SerializeField]
    private AudioClip DesertSound;
    [SerializeField]
    public AudioClip checkpointSound;

    [SerializeField]
    private float _ambientVolumne = 0.5f;

    private AudioSource ambientSoundSource;

    private GameObject camera;

    /// <summary>
    /// The last countdown value played; it keeps playContDown from repeating a number when called
    /// again with the same value on later frames.
    /// </summary>
    private int contCount = 0;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        camera = GameObject.Find("Main Camera");
        count_1SoundSource = CreateAudioSource(count_1Sound, false, false, camera.transform.position);
        // Replaces the "audio" tag that CreateAudioSource gives, so these objects end up untagged.
        count_1SoundSource.transform.gameObject.tag = "Untagged";
        count_2SoundSource = CreateAudioSource(count_2Sound, false, false, camera.transform.position);
        count_2SoundSource.transform.gameObject.tag = "Untagged";
        count_3SoundSource = CreateAudioSource(count_3Sound, false, false, camera.transform.position);
        count_3SoundSource.transform.gameObject.tag = "Untagged";
        count_goSoundSource = CreateAudioSource(count_goSound, false, false, camera.transform.position);
        count_goSoundSource.transform.gameObject.tag = "Untagged";

        ambientSoundSource = CreateAudioSource(FieldSound, true, true, camera.transform.position);
        ambientSoundSource.transform.gameObject.tag = "Untagged";
        playAmbientSound(eRoadType.campo);
    }

    //Create and configure a new AudioSource. The new AudioSource component will be child of this.
    private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
    {
        GameObject newAudio = new GameObject("audio");
        newAudio.transform.tag = "audio";
        newAudio.transform.parent = this.transform;
        // The camera's world position, whatever this object's own place.
        newAudio.transform.position = position;
        newAudio.transform.localRotation = Quaternion.identity;

        newAudio.AddComponent(typeof(AudioSource));
        newAudio.GetComponent<AudioSource>().clip = clip;
        newAudio.GetComponent<AudioSource>().playOnAwake = false;

        if (loop)
        {
            // Looping sources start silent until playAmbientSound sets the real volume.
            newAudio.GetComponent<AudioSource>().volume = 0f;
            newAudio.GetComponent<AudioSource>().loop = true;
        }
        else
        {
            newAudio.GetComponent<AudioSource>().loop = false;
        }

        if (playImmediately)
            newAudio.GetComponent<AudioSource>().Play();

        return newAudio.GetComponent<AudioSource>();

    }

    public void playContDown(int countVal)
    {
        // Plays each step once as the count rises from 1 to 4, and after 4 only a return to 1
        // restarts it. With contCount 2, another 2 plays nothing and 3 plays the third clip. A
        // value above 4 is stored without sound, and from then on only a larger value passes.
        if (contCount < countVal || (contCount == 4 && countVal == 1))
        {
            contCount = countVal;
            switch (countVal)
            {
                case 1: count_1SoundSource.Play(); break;
                case 2: count_2SoundSource.Play(); break;
                case 3: count_3SoundSource.Play(); break;
                case 4: count_goSoundSource.Play(); break;
            }
        }
    }

    public void playAmbientSound(eRoadType val)
    {
		// Volume is set on every call, so a change in the sound setting takes effect at the next
		// call.
		if (Configuration.Instance.getSound() == true) {
			ambientSoundSource.volume = _ambientVolumne;
		} else {
			ambientSoundSource.volume = 0f;
		}
        // Each listed type restarts the loop from its beginning, even when the clip is the same;
        // any other road type keeps the current clip and only updates the volume.
        switch (val)
        {
            case eRoadType.campo: { ambientSoundSource.clip = FieldSound; ambientSoundSource.Play(); } break;
            case eRoadType.ciudad: { ambientSoundSource.clip = CitySound; ambientSoundSource.Play(); } break;
            case eRoadType.bosque: { ambientSoundSource.clip = MountainSound; ambientSoundSource.Play(); } break;
        }
    }

    public void playCheckpointSound()
    {
        // Needs an AudioSource component on this same object; the children created in Init are not
        // used here.
        GetComponent<AudioSource>().PlayOneShot(checkpointSound);
    }
}
