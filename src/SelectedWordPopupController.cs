/*
 * Keeps a static handle to the last awakened instance, caches the background GameObject's Image at
 * Start, and on SetSelectedWordContainerImage activates the container Image and gives it the
 * passed sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedWordPopupController : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake; other code reaches this panel through it, so only the last
	/// awakened instance can be reached.
	/// </summary>
	public static SelectedWordPopupController _instance;

	public GameObject selectedWordPopupBgGo;
	private Image selectedWordPopupBgImage;
	public Sprite[] selectedWordPopupBgSprite;
	public Transform[] selectedWordPopupImageTfArr;

	public Image selectedWordContainerImage;

	void Awake(){
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		selectedWordPopupBgImage = selectedWordPopupBgGo.GetComponent<Image> ();
	}

	public void SetSelectedWordContainerImage(Sprite sprite){
		selectedWordContainerImage.gameObject.SetActive (true);
		selectedWordContainerImage.sprite = sprite;
	}
}
