/*
 * Shows the loading screen. vLoading finds the scene object named Loading and reads the image
 * references on its rLoading component. It slides the tractor down from above, and after 1.7
 * seconds it shows the logo with a punch. Open also tells cLoading to start loading, and Close
 * destroys the whole Loading object.
 */
using System.Collections;
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class rLoading : MonoBehaviour
{
    public Image Bg;
    public Image logo;
    public Image tractor;
}

public class vLoading
{

    rLoading loadingRefs;

    public vLoading()
    {

    }

    public void Open()
    {
        loadingRefs = GameObject.Find("Loading").GetComponent<rLoading>();
        PlayStartAnimation();
        Singleton<cLoading>.Instance.StartLoading();
    }

    public void Close()
    {
        Object.Destroy(loadingRefs.gameObject);
    }

    public void PlayStartAnimation()
    {
        loadingRefs.logo.gameObject.SetActive(false);
        Singleton<cAnimation>.Instance.PlayAnimation(AnimationType.TopToBottom, loadingRefs.tractor.transform, 10f, 600f, -1400f);
        // The coroutine is run on the cLoading singleton because vLoading is a plain class and
        // cannot start coroutines itself.
        Singleton<cLoading>.Instance.StartCoroutine(StartLogoAnimation());
    }

    public IEnumerator StartLogoAnimation()
    {
        yield return new WaitForSeconds(1.7f);
        loadingRefs.logo.gameObject.SetActive(true);
        Singleton<cAnimation>.Instance.PlayPunchAnimation(loadingRefs.logo.transform, 0.3f, 0.2f);
    }
}
