/*
 * Each frame, copies the reflector Image's sprite onto the Image on this same object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UiImageMirror : MonoBehaviour {
    Image targetImage;

    public Image reflector;

    void Start() { targetImage = GetComponent<Image>(); }

    void Update() { targetImage.sprite = reflector.sprite; }
}
