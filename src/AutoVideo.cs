/*
 * Loads a MovieTexture from Resources under Video/ by filename, shows it on this object's renderer
 * with point filtering, and plays its audio through the attached AudioSource when music or sound
 * is enabled. Awake destroys any object named MobileVideo, and Start hides the Composite Camera.
 * When a target scene is set, Update loads it once the video stops, or on a mouse release after
 * six seconds, and queues a Director event that shows the composite camera again.
 */
using UnityEngine;

public class AutoVideo : MonoBehaviour {
  public string filename;
  public bool Loop;
  public string JumpToSceneOnFinish;

  private float skipTimer;

  private MovieTexture video;
  private AudioSource audioSource;

  private GameObject compositeCamera;

  private bool IsPlaying {
    get {
      return video != null && video.isPlaying;
    }
  }

  // destroy MobileVideo
  void Awake() {
    GameObject mobileVideo = GameObject.Find("MobileVideo");
    if (mobileVideo != null) {
      Destroy(mobileVideo);
    }
  }

  // Use this for initialization
  void Start () {
    ResourceLoad();

    compositeCamera = GameObject.Find("Composite Camera");
    if (compositeCamera != null) {
      compositeCamera.SetActive(false);
    }
  }

  private void ResourceLoad() {
    video = Resources.Load("Video/" + filename, typeof(MovieTexture)) as MovieTexture;
    // With no video loaded, IsPlaying stays false, so Update leaves for the target scene on the
    // first frame.
    if (video == null) { return; }
    video.filterMode = FilterMode.Point;
    this.transform.GetComponent<Renderer>().material.mainTexture = video;

    audioSource = this.GetComponent<AudioSource>();
    
    audioSource.clip = video.audioClip;
    video.loop = Loop;
    video.Play();
    if (Settings.Music || Settings.Sound) {
      audioSource.Play();
    }
  }
	
	// Update is called once per frame
	void Update () {
    skipTimer += Time.deltaTime;

    if (!string.IsNullOrEmpty(JumpToSceneOnFinish)) { 
      if (!IsPlaying ||
          (skipTimer > 6f && Input.GetMouseButtonUp(0))) {
        Application.LoadLevel(JumpToSceneOnFinish);
        Director.Enqueue(ScriptEvent.Do(delegate { 
          if (compositeCamera != null) {
            compositeCamera.SetActive(true);
          }
        }));
      }
    }

	}
}
